/*
 * Runs the projectile that cannons and crossbows fire. After DestroyTime it hits the attached
 * target with the stored damage and critical flag. With splash on, it also hits nearby enemies
 * beyond the target on the same floor. It removes itself after hitting, or earlier in LateUpdate
 * if the target is gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class CCannonBomb : MonoBehaviour {

	protected GameObject	m_TargetObj;
	protected Transform		myTransform;
	
	public float	DestroyTime = 0.1f;

	private float m_fDamage;
	private bool m_bSplash;
	private bool m_bCritical;
	
	protected GameObject	m_parentGo		=	null;

	private int m_nSFXIndex = -1;

	/// <summary>
	/// Also sets m_parentGo, which onAttack reads, so this must be called before the delay ends.
	/// </summary>
	public void	SetSFXIndex(int nIndex, GameObject pGo)
	{
		m_nSFXIndex = nIndex;
		m_parentGo = pGo;
	}

	public void SetDestroyTime(float	fTime)	{	DestroyTime	=	fTime;	}

	public void SetDamage(float fDamage, bool bSplash, bool bCritical)
	{
		m_fDamage = fDamage;
		m_bSplash = bSplash;
		m_bCritical = bCritical;
	}
	
	/// <summary>
	/// With the default DestroyTime of 0.1 s, the hit lands shortly after Start.
	/// </summary>
	IEnumerator	Destroyrun()
	{
    	yield return new WaitForSeconds(DestroyTime);
    	onAttack();
	}

	// Use this for initialization
	void Start () {
		StartCoroutine(Destroyrun());
	}

	void Awake()
	{
		myTransform = gameObject.transform;
	}

	void onAttack () {
		if(m_TargetObj != null)
		{
			SoundMng.GetInstance().PlaySound ("explosion", myTransform.position);

            StartCoroutine(m_TargetObj.GetComponent<IMover>().AddDamage(m_fDamage, m_parentGo.gameObject, m_bCritical, false, false));

			// -1, as the crossbow passes, skips the impact effect.
			if (m_nSFXIndex != -1)
			{
				ObjectMng.GetInstance().CreateSfx(m_nSFXIndex, m_TargetObj, false,true);
			}


			if (m_bSplash)
			{
				Vector3 vPos = m_TargetObj.gameObject.transform.position;

				List<GameObject> enemyList	= m_TargetObj.GetComponent<IMover>().GetFloor().GetEnemyList();
				for (int i = 0; i < enemyList.Count; i++) 
				{
					if( enemyList[i] == null )
						continue;

					if( enemyList[i].GetComponent<IMover>().IsDeath() )
						continue;

					if (enemyList[i] == m_TargetObj )
						continue;

					if (enemyList[i].GetComponent<IMover>().GetFloor() != m_TargetObj.GetComponent<IMover>().GetFloor())
						continue;
					
					// Splash applies only when the shooter has a CCannon, whose floor direction
					// decides which side of the target counts.
					if( m_parentGo.GetComponent<CCannon>()){
						// On a left-direction floor, enemies left of the target are skipped;
						// otherwise those right of it are.
						if ( m_parentGo.GetComponent<CCannon>().GetFloor().IsDirectionLeft() ){
							if(enemyList[i].gameObject.transform.position.x < m_TargetObj.GetComponent<IMover>().gameObject.transform.position.x) continue;
						} else {
							if(enemyList[i].gameObject.transform.position.x > m_TargetObj.GetComponent<IMover>().gameObject.transform.position.x) continue;
						}

						// The radius is 0.5, scaled by SkillWiden's value when the shooter has it;
						// e.g. a value of 2 widens it to 1.0.
						float fDistance = 0.5f;
						if(m_parentGo.gameObject.GetComponent<SkillWiden>()){
							SkillWiden script = m_parentGo.gameObject.GetComponent<SkillWiden>();
							fDistance *= script.GetSkillValue();
						}

						Vector3  vPos2 =  enemyList[i].gameObject.transform.position;


						if(Vector3.Distance(vPos,vPos2) < fDistance ){
							// Splash deals 85 percent, e.g. 85 from a 100 hit, with the same
							// critical flag as the main hit.
							StartCoroutine(enemyList[i].GetComponent<IMover>().AddDamage(m_fDamage * 0.85f, m_parentGo.gameObject, m_bCritical, false, false));
						}
					}
				}
			}

			Destroy(gameObject);
		}
	}

	// Update is called once per frame
	void Update () {
	}
	void LateUpdate ()
	{
		if(m_TargetObj == null)
		{
			Destroy(gameObject);
		}
	}
	
	public void AttachObject( GameObject obj )
	{
		m_TargetObj = obj;
		myTransform.parent = m_TargetObj.transform;
	}
}
