/*
 * A draggable marker that follows the pointer along X inside its parent Floor while edit mode is
 * on. EditMode shows the guide line and enables the collider that makes dragging possible, and
 * Start turns both off. LateUpdate moves the marker while OnMove has set the drag flag.
 * SendWharfPos reports the floor index and X position to the server.
 */
using UnityEngine;

public class Wharf : MonoBehaviour {

    private bool m_bMove;
    public GameObject m_Line;

    Vector3 startPos = Vector3.zero;
    Vector3 endPos = Vector3.zero;

    void Awake()
    {
    }

    public void SetPosition(float fX)
    {
        Vector3 temp = transform.position;
        temp.x = fX;
        transform.position = temp;
    }

    public float GetPosition()
    {
        return transform.position.x;
    }

	// Use this for initialization
	void Start () {
        EditMode(false);

	}

    public void SendWharfPos()
    {
        // Without a parent there is no Floor to read an index from, so nothing is sent.
        if (transform.parent != null)
        {
            CS_HERO_HOLD p = new CS_HERO_HOLD(transform.parent.GetComponent<Floor>().GetFloorIndex(), transform.position.x);
            ConnectMng.GetInstance().SendPacket(p, new string[] { "SC_HERO_HOLD" });
        }
    }

    public void EditMode(bool bFlag)
    {
        m_Line.gameObject.SetActive(bFlag);
        if (bFlag == true)
        {
            GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// Starts a drag. OnMoveRelease clears the flag.
    /// </summary>
    void OnMove()
    {
        m_bMove = true;
        startPos = SceneMng.m_ScrollCamera.ScreenToWorldPoint(transform.position);
    }

    void OnMoveRelease()
    {
        m_bMove = false;
    }

    void LateUpdate()
    {
        if (m_bMove == true)
        {
            endPos = SceneMng.m_ScrollCamera.ScreenToWorldPoint(Input.mousePosition);

            //오른쪽 영역
            if (transform.parent.GetComponent<Floor>().IsOverFloorRight(endPos.x, GetComponent<BoxCollider>().bounds.size.x ) == true)
            {
                endPos.x = transform.position.x;
            }
            //왼쪽 영역
            else if (transform.parent.GetComponent<Floor>().IsOverFloorLeft(endPos.x, GetComponent<BoxCollider>().bounds.size.x) == true)
            {
                endPos.x = transform.position.x;
            }

            // Only X is copied to the marker. Y and Z keep their current values.
            if (startPos != endPos)
            {
                startPos = endPos;
                Vector3 temp = transform.position;
                temp.x = endPos.x;
                transform.position = temp;
            }
        }
    }
}
