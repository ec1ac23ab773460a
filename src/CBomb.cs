/*
 * Runs a timed bomb stuck to a target. Start begins a DestroyTime countdown, and when it ends
 * onAttack plays an explosion, deals the stored power for m_parentGo and spawns the hit effect. If
 * the target vanishes first, LateUpdate removes the bomb without damage.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class CBomb : MonoBehaviour {

	protected GameObject	m_TargetObj = null;
	protected Transform		myTransform;
	
	public float	DestroyTime = 2.5f;
	private float	m_fAttackPower;
	private bool	m_bCritical;
	protected GameObject	m_parentGo = null;

	private int m_nSFXIndex = -1;

	/// <summary>
	/// m_parentGo set here is read when damage is dealt, so this must be called before the
	/// countdown ends.
	/// </summary>
	public void	SetSFXIndex(int nIndex, GameObject pGo, bool bCritical)
	{
		m_nSFXIndex = nIndex;
		m_parentGo = pGo;
		m_bCritical = bCritical;
	}

	public void SetDestroyTime(float	fTime)	{	DestroyTime	=	fTime;	}
	public void SetAttackPower(float fAP) {m_fAttackPower = fAP;}
	
	IEnumerator	Destroyrun()
	{
    	yield return new WaitForSeconds(DestroyTime);
    	onAttack();
	}
		
	
	// Use this for initialization
	void Start () {
		StartCoroutine(Destroyrun());

		// The Attack clip loops only if the prefab has one.
		if (animation.GetClip("Attack"))
		{
			animation.GetClip("Attack").wrapMode = WrapMode.Loop;
			animation.Play("Attack");
		}
	}

	void Awake()
	{
		myTransform = gameObject.transform;
	}
	
	void onAttack () {
		if(m_TargetObj != null)
		{
			SoundMng.GetInstance().PlaySound ("explosion", myTransform.position);

			// The stored m_bCritical flag decides whether this damage is critical.
			StartCoroutine(m_TargetObj.GetComponent<IMover>().AddDamage(m_fAttackPower, m_parentGo.gameObject, m_bCritical, false, false));

			// -1 means no hit effect is spawned.
			if (m_nSFXIndex != -1)
			{
				ObjectMng.GetInstance().CreateSfx(m_nSFXIndex, m_TargetObj, false,true);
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
		// Parenting to the target makes the bomb follow it and makes SetDirection's local offset
		// relative to it.
		myTransform.parent = m_TargetObj.transform;
	}

	public void SetDirection( bool bFloorDirectionLeft )
	{
		Vector3 vLocalPos = Vector3.zero;
		vLocalPos.z += -0.01f;
		vLocalPos.x += 0.1f;
		myTransform.localPosition = vLocalPos;
		

		// Each call with false negates the x scale again, mirroring the bomb on floors that do not
		// face left.
		if (bFloorDirectionLeft == false)
		{
			Vector3 scale = myTransform.localScale;
			scale.x *= -1f;
			myTransform.localScale = scale;
		}
	}
}
