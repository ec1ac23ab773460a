/*
 * Shows a progress bar above a gear-bearing object that fills over a set time, then sends a named
 * message to that object and destroys itself. SetControlObject supplies the target, the duration
 * and the message name. LateUpdate keeps the bar above the target every frame.
 */
using UnityEngine;



public class GuageSlider : MonoBehaviour
{
	GameObject m_controlObject = null;

    private float m_completeTime;
	private float m_accumTime;


	private string m_functionName;

	void SetCompleteTime(float fTime)
	{
		m_accumTime = 0f;
		m_completeTime = fTime;
	}


	public void SetControlObject(GameObject go, float fCompleteTime, string functionName)
	{
		m_controlObject = go;
		SyncTargetPos();

		SetCompleteTime (fCompleteTime);
		m_functionName = functionName;
	}



	// Use this for initialization
	void Awake()
	{
	}
	
	void Start () {
	}


	// Update is called once per frame
	void Update()
	{
            m_accumTime += Time.deltaTime;

            // If time runs out with no target, the bar removes itself without sending anything.
            // With a target, the elapsed time is clamped so the ratio below comes out exactly 1
            // and triggers the message.
            if (m_accumTime > m_completeTime)
            {
				if(m_controlObject == null)
				{
					Destroy(gameObject);
					return;
				}

                m_accumTime = m_completeTime;
            }

			// For example, 1.5 s into a 3 s wait sets the slider to 0.5.
			transform.FindChild("Slider").GetComponent<UISlider>().sliderValue = m_accumTime / m_completeTime;

        if (m_controlObject)
        {
            if (transform.FindChild("Slider").GetComponent<UISlider>().sliderValue >= 1.0f)
            {
                m_controlObject.SendMessage(m_functionName);
                Destroy(gameObject);
            }
        }
	}

    void LateUpdate()
    {        
        SyncTargetPos();
    }
    
    void SyncTargetPos()
    {
        if (m_controlObject == null)
        {
            return;
        }

		Vector3 vPos = m_controlObject.transform.position;
		vPos.y += m_controlObject.GetComponent<IGear>().GetBoxCollider().y * 1.2f;	// 쉴드때문에 1.2배 적용 반영
		transform.position = vPos;
    }

    public bool IsObjectArrangeing()
    {
		if(m_controlObject != null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
