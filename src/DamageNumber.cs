/*
 * Pooled floating text that shows a damage value near a target object. Init must run after each
 * spawn. It sets the text, colour and scale tween by damage type, then schedules the instance's
 * return to the pool one second later. While it is alive, LateUpdate keeps it above the target and
 * lets it drift slowly upward.
 */
using UnityEngine;
using System.Collections;

public class DamageNumber : MonoBehaviour {
	
	GameObject m_TargetObject;
	/// <summary>
	/// Upward drift accumulated at 0.1 per second. Init resets it to zero because pooled instances
	/// are reused.
	/// </summary>
	float		m_UpScrool;
	public float fOffsetZ = -0.05f;
	
#region CACHED TRANSFORM
	protected Transform myTransform;
    protected tk2dTextMesh m_tk2dText;
    protected TweenScale m_tScale;
    
    private void Awake() {
        myTransform = transform;
		m_tk2dText = GetComponent<tk2dTextMesh>();
		m_tScale = GetComponent<TweenScale>();
    }
#endregion
	
	// Use this for initialization
	void Start () {
	}
	
	public void Init(GameObject go, string strDamage, DAMAGE_TYPE type)
	{
		m_UpScrool = 0.0f;
		m_TargetObject = go;
		m_tk2dText.text = strDamage;
		// Default tween target scale is 0.6. CRI and REC raise it to 0.7.
		m_tScale.to.x = 0.6f;
		m_tScale.to.y = 0.6f;
		m_tScale.to.z = 0.6f;
		
		
		switch(type)
		{
		case DAMAGE_TYPE.MISS:
			m_tk2dText.color = Color.yellow;
			m_tScale.to.x = 0.6f;
			m_tScale.to.y = 0.6f;
			m_tScale.to.z = 0.6f;
			break;
		case DAMAGE_TYPE.NOR:
			m_tk2dText.color = Color.white;
			break;
		case DAMAGE_TYPE.CRI:
			m_tk2dText.color = Color.yellow;
			m_tScale.to.x = 0.7f;
			m_tScale.to.y = 0.7f;
			m_tScale.to.z = 0.7f;
			break;
		case DAMAGE_TYPE.REC:
			m_tk2dText.color = Color.green;
			m_tScale.to.x = 0.7f;
			m_tScale.to.y = 0.7f;
			m_tScale.to.z = 0.7f;
			
			// REC requires strDamage to be integer text, since int.Parse throws otherwise. Only
			// positive values get a "+", so "15" shows "+15" and "0" stays "0".
			int value = int.Parse(strDamage);
			if (value > 0)
			{
				m_tk2dText.text = StringMng.GetInstance().SumString("+", strDamage);
			}
			break;
		case DAMAGE_TYPE.SKILL_DAMAGE:
			m_tk2dText.color = Color.red;
			break;
		}
		
		// Commit pushes the new text and colour to the mesh. Reset before Play restarts the scale
		// tween from its start on a reused instance.
		m_tk2dText.Commit();
		m_tScale.Reset();
		m_tScale.Play(true);
		StartCoroutine(ReturnSpawn(1.0f));
	}
	
	IEnumerator ReturnSpawn(float fShowTime)
	{
		yield return new WaitForSeconds(fShowTime);
		ObjectMng.PoolDespawn(myTransform);
	}
	
	void LateUpdate()
	{
		// Without a target, the text stays wherever it last was.
		if(m_TargetObject == null)
			return;
		
		IMover mover		= m_TargetObject.GetComponent<IMover>();
		Vector3 v3_Position	= m_TargetObject.transform.position;
		float afterYvalue 	= 0;
		
		// The height offset is collider height × 1.2 × 0.9 plus the drift. A collider 1.0 high,
		// two seconds in, gives 1.08 + 0.2 = 1.28 above the target.
		afterYvalue			= mover.GetBoxCollider().bounds.size.y * 1.2f;
		
		v3_Position.x 		= mover.GetX();
		m_UpScrool			+= 0.1f * Time.deltaTime;
		
		v3_Position.y 		+= afterYvalue * 0.9f + m_UpScrool;
		v3_Position.z		+= fOffsetZ;
		
		myTransform.position = v3_Position;
	}
}
