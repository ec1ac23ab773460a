using UnityEngine;
using System.Collections;

/// <summary>
/// Singleton that spawns DamageNumber instances from the "Pool" pool. Each new number gets a Z
/// offset 0.01 more negative than the last, and the offset is applied after Init. Nothing is shown
/// when SystemOption.IsShowDamage is false.
/// </summary>
public class DamageNumberMng : MonoBehaviour {
	
	static DamageNumberMng instance;
	private int		nDamageCount;
	private float	fDamageOffsetZ;
	
	public static DamageNumberMng GetInstance()
	{
		if(!instance) {
			instance = FindObjectOfType(typeof(DamageNumberMng)) as DamageNumberMng;
			if (!instance) 
				Debug.LogError ("There needs to be one active DamageNumberMng script on a GameObject in your scene.");
		}
		return instance;
	}
	
	public void Reset()
	{
		nDamageCount	= 0;
		fDamageOffsetZ	= 0.0f;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void LateUpdate () {
		
	}
	
	public IEnumerator ShowDamage(string strDamage, GameObject go, DAMAGE_TYPE type, bool IsFriendly)
	{
		if (SystemOption.IsShowDamage == false)
			yield break;
		
		// The counter wraps after 61 spawns. Offsets run from -0.01 to -0.61, and the 62nd call
		// starts again at -0.01.
		if(nDamageCount > 60)
		{
			nDamageCount = 0;
		   	fDamageOffsetZ = 0.0f;
		}
		
		nDamageCount++;
		fDamageOffsetZ += -0.01f;
		
		Transform Prefab	= PoolManager.Pools["Pool"].prefabs["DamageNumber"];
		Transform myInstance=PoolManager.Pools["Pool"].Spawn(Prefab);
		DamageNumber damageNumber = myInstance.gameObject.GetComponent<DamageNumber>();
		damageNumber.Init(go, strDamage, type);
		damageNumber.fOffsetZ = fDamageOffsetZ;
		yield return null;
	}
	
	public IEnumerator ShowDamage(float fDamage, GameObject go, DAMAGE_TYPE type, bool IsFriendly)
	{
		// The cast truncates toward zero, so 12.9 shows "12" and -3.7 shows "-3". The string
		// overload runs as a separate coroutine.
		StartCoroutine(ShowDamage (((int)fDamage).ToString(), go, type, IsFriendly));
		yield return null;
	}
}
