/*
 * Keeps a pooled HP bar placed above a gear or mover. It refreshes the fill only after
 * ForceUpdate_HPBar is called, which SetParentObject also does. When the mover dies or the target
 * is gone, Update returns the bar to the pool.
 */
using UnityEngine;




public class HPBar : MonoBehaviour
{
	UISlider m_sliderHP;

	GameObject m_controlObject = null;

	bool m_bForceUpdate = false;
	public void ForceUpdate_HPBar()
	{
		m_bForceUpdate = true;
	}

	public void SetParentObject(GameObject go)
	{
		m_controlObject = go;

		gear = m_controlObject.GetComponent<IGear>();
		mover = m_controlObject.GetComponent<IMover>();

		SyncTargetPos ();
		ForceUpdate_HPBar();
	}

	protected Transform  myTransform;

	// Use this for initialization
	void Awake()
	{
		myTransform = transform;
		m_sliderHP = myTransform.FindChild("Slider").GetComponent<UISlider>();
	}

	void Start()
	{
	}

	IGear gear = null;
	IMover mover = null;

	// Update is called once per frame
	void Update()
	{

		if(mover && mover.IsDeath() || m_controlObject == null) // 객체가 사라지면 hpbar 도 없어진다.
		{
			ObjectMng.PoolDespawn(myTransform);
			return;
		}
		
		if (m_bForceUpdate)
		{
			float fMax = 0.0f;
			float fNow = 0.0f;

			// When the object has both components, the gear's HP is used rather than the mover's;
			// for example, 30 of 120 fills a quarter of the bar.
			if(gear)
			{
				fMax = gear.GetMaxHP();
				fNow = gear.GetHP();
			}
			else if(mover)
			{
				fMax = mover.GetMaxHP();
				fNow = mover.GetHP();
			}
			
			m_sliderHP.sliderValue = fNow / fMax;
			
			m_bForceUpdate = false;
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

		Vector3 vTargetPos = m_controlObject.transform.position;
        float fDiff = 0.0f;
		
        if(gear)
        {
		    fDiff = gear.GetBoxCollider().y * 1.2f;
        }
        else if(mover)
        {
		    fDiff = mover.GetBoxCollider().bounds.size.y * 1.2f;
        }

		// The offset is the box height × 1.2 × 0.9, so for example a height of 10 raises the bar
		// by 10.8.
		vTargetPos.y += fDiff * 0.9f;

		myTransform.position = vTargetPos;
	}

}
