/*
 * Runs a food pickup dropped by a defeated mover. Init places it at the dropper, clamped inside
 * the floor, and sets its reward; Start schedules its removal after 10 s. OnClickItem moves it
 * into the GUI camera's space. LateUpdate then flies it with growing speed toward the food label
 * and, on arrival, credits the reward to DropGoldMng and destroys it.
 */
using UnityEngine;


[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class CFood : MonoBehaviour {
    int m_nGold = 0;
    int m_nID = 0;
    protected Floor m_currentFloor;
    /// <summary>
    /// Static, so all foods share the collider from the latest Awake, which Init uses for sizing.
    /// </summary>
    public static BoxCollider boxCollider;
    int m_nMonsterLevel ; // 일퀘 몬스터 잡고 해당 푸드 획득할 경우 자원 획득량이 드랍 레벨 영향 받는다.


    private Vector3 m_vDestPos = Vector3.zero;
    private float m_speed = 3.0F;
    private float m_Acc = 1.0f;

    void Awake()
    {
        GameObject ModelObj = gameObject.GetComponentInChildren<MeshRenderer>().gameObject;
        ModelObj.renderer.sharedMaterial.color = IMover.DefaultMaterialColor;
        boxCollider = this.GetComponent<BoxCollider>();
    }

    // Use this for initialization
    void Start()
    { 
        Destroy(gameObject, 10.0f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickItem()
    {
        SoundMng.GetInstance().PlaySound("gold_get");

        ObjectMng.GetInstance().CreateNumberHUD(transform.position, Color.magenta, m_nGold, "+{0}");

        // Cancels any pending Invoke calls on this component.
        CancelInvoke();
        m_vDestPos = CollectionMng.GetInstance().GetLabelFoodPos();

        // Converts from the scroll camera's world to screen and then to the GUI camera's world, so
        // the item stays where it appeared while moving to the GUI layer.
        Vector3 vNormalCamScreenPos = SceneMng.m_ScrollCamera.WorldToScreenPoint(this.transform.position);

        Vector3 vFixCamPos = SceneMng.m_GUICamera.ScreenToWorldPoint(vNormalCamScreenPos);
        this.gameObject.layer = LayerMask.NameToLayer("GUI");


        vFixCamPos.z = m_vDestPos.z;
        this.transform.position = vFixCamPos;
    }

    void LateUpdate()
    {
        // A non-zero destination means the item has been clicked.
        if (m_vDestPos != Vector3.zero)
        {
            // Speed grows every frame; e.g. the first frame adds about 1.0 to the initial 3,
            // giving 4 units per second.
            m_Acc += 0.005f * Time.deltaTime;
            m_speed += m_Acc;
            this.transform.position = Vector3.MoveTowards(this.transform.position, m_vDestPos, m_speed * Time.deltaTime);

        }

        if (this.transform.position == m_vDestPos)
        {
            // Endless venture credits m_nGold directly; otherwise the mover ID and its level go to
            // AddDropGold with a count of 1.
            if( EndlessVenture.GetInstance().IsEndlessVenture() )
                DropGoldMng.GetInstance().AddGetResource(false, m_nGold);
            else
                DropGoldMng.GetInstance().AddDropGold(m_nID, m_nMonsterLevel, 1);
            Destroy(gameObject);
        }
    }

    public int GetGold()
    {
        return m_nGold;
    }

    public void Init(GameObject masterObject)
    {
        m_nMonsterLevel = masterObject.GetComponent<IMover>().GetLevel();

        Vector3 pos = masterObject.transform.position;

        pos.z = -1.0f;

        m_currentFloor = masterObject.GetComponent<IMover>().GetFloor();
        // Clamps x inside the floor; e.g. floor centre 0, width 10 and food width 1 give limits of
        // 4.5 and -4.5.
        if ( m_currentFloor.GetComponent<Floor>().IsOverFloorRight(pos.x, boxCollider.bounds.size.x))
        {
            float fX = m_currentFloor.GetComponent<Floor>().GetFloorX();
            float fW = m_currentFloor.GetComponent<Floor>().GetFloorWidth() * 0.5f;
            pos.x = fX + fW - boxCollider.bounds.size.x * 0.5f;
        }
        else if (m_currentFloor.GetComponent<Floor>().IsOverFloorLeft(pos.x, boxCollider.bounds.size.x))
        {
            float fX = m_currentFloor.GetComponent<Floor>().GetFloorX();
            float fW = m_currentFloor.GetComponent<Floor>().GetFloorWidth() * 0.5f;
            pos.x = fX - fW + boxCollider.bounds.size.x * 0.5f;
        }
        // Raised by half the food's height so it rests on the dropper's point.
        pos.y += boxCollider.bounds.size.y * 0.5f;
        this.transform.position = pos;

        // The reward below is the drop resource in endless venture and the drop gold otherwise. A
        // non-zero mastery fraction then adds a truncated share, e.g. 50 with 0.2 becomes 60.
        m_nID = masterObject.GetComponent<IMover>().GetMoverID();

        // 071 endless Venture 적용
        if( EndlessVenture.GetInstance().IsEndlessVenture() )
            m_nGold = masterObject.GetComponent<IMover>().GetDropResource();
        else
            m_nGold = masterObject.GetComponent<IMover>().GetDropGold();
		
		// 마스터리 슬롯5, 특성 적용
		if( MasteryMng.GetInstance().GetMasteryAblilty(true).u_DropFood.Equals(0.0f) == false )
			m_nGold += (int)(m_nGold*MasteryMng.GetInstance().GetMasteryAblilty(true).u_DropFood);
    }
}
