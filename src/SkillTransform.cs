/*
 * Temporarily replaces the object's look with an instance of ObjectMng's m_Chicken model. All
 * child skinned meshes are hidden, the model is spawned in their place, and speed and attack power
 * rates of -50 and -100 are added under this skill's handle. After m_fTime seconds the component
 * is destroyed, and OnDestroy removes both rates, destroys the model and shows the meshes again.
 */
using UnityEngine;

public class SkillTransform : SkillBase
{
	private GameObject m_Chicken;
	private SkinnedMeshRenderer[] Array;

	private void OnDestroy()
	{
		this.gameObject.GetComponent<IMover>().RemoveSpeedRate(m_nMyHandle);
		this.gameObject.GetComponent<IMover>().RemoveAttackPowerRate(m_nMyHandle);


		Destroy(m_Chicken.gameObject);


		// 다시 활성화 시키기
		foreach (SkinnedMeshRenderer child in Array)
		{
			// Skips renderers destroyed in the meantime.
			if(child && child.gameObject)
				child.gameObject.SetActive(true);
		}
	}

	public override void Apply(float fRate, float fTime, ISkillButton skillbutton)
	{
		base.Apply(fRate, fTime, skillbutton);

		this.gameObject.GetComponent<IMover>().AddSpeedRate(m_nMyHandle, -50);
		this.gameObject.GetComponent<IMover>().AddAttackPowerRate(m_nMyHandle, -100);


		// Destroy is delayed, so Init below still runs on this component.
		Destroy(this, m_fTime);

		Init();
	}


	void Init()
	{
		Util.GetInstance().ShakePosition(SceneMng.m_ScrollCamera.gameObject, 0, 0.01f, 0.5f);

		// 비활성화 시키기
		Array = GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach (SkinnedMeshRenderer child in Array)
		{
			child.gameObject.SetActive(false);
		}

		//치킨모델 생성
		m_Chicken = Instantiate(ObjectMng.GetInstance().m_Chicken) as GameObject;
		m_Chicken.transform.rotation = gameObject.transform.rotation;
		m_Chicken.transform.position = gameObject.transform.position;
		
		Vector3 vecScale = m_Chicken.transform.localScale;
		// Copies a mirrored host's flip so the model faces the same way.
		if(gameObject.transform.localScale.x < 0)
			vecScale.x = -vecScale.x;
		m_Chicken.transform.localScale = vecScale;
		
		m_Chicken.transform.parent = gameObject.transform;

		InitAnimations();
		PlayAnimation("Move");

	}
	public void PlayAnimation(string str)
	{
		m_Chicken.animation.Play(str);
	}
	/// <summary>
	/// Sets loop or once wrap modes only for the clips the model has.
	/// </summary>
	private void InitAnimations()
	{
		if ( m_Chicken.animation )
		{
			if ( m_Chicken.animation.GetClip("Attack") )
			{
				m_Chicken.animation.GetClip("Attack").wrapMode = WrapMode.Loop;
			}
			if ( m_Chicken.animation.GetClip("Idle") )
			{
				m_Chicken.animation.GetClip("Idle").wrapMode = WrapMode.Loop;
			}
			if ( m_Chicken.animation.GetClip("Death") )
			{
				m_Chicken.animation.GetClip("Death").wrapMode = WrapMode.Once;
			}
			if ( m_Chicken.animation.GetClip("Move") )
			{
				m_Chicken.animation.GetClip("Move").wrapMode = WrapMode.Loop;
			}
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
