using UnityEngine;


public static class PoolManager
{
	// Acts like a global variable for all SpawnPools 
	/// <summary>
	/// SpawnPool의 목록을 담고 있는 변수.
	/// SpawnPoolDict를 실제 사용하는 인스턴스를 생성
	/// </summary>
	public readonly static SpawnPoolsDict Pools = new SpawnPoolsDict();
}

// Utility Extensions for common functions that differ between Unity iOS or Android
public static class PoolManagerUtils 
{
	/// <summary>
	/// Activates an object instance.
	/// 오브젝트를 활성화시킵니다.
	/// </summary>
	/// <param name="obj">The object instance.</param>
	/// <param name="state">state True or False to set active.</param>
	internal static void SetActive(GameObject obj, bool state)
	{
		// A null obj throws here. Callers must pass an existing object.
		obj.SetActive(state);
	}

	/// <summary>
	/// Returns an object's active state.
	/// Works for Unity iOS and Android when .activeSelf or .activeInHeirarchy is not available.
	/// </summary>
	/// <returns><c>true</c>, if in heirarchy was activeed, <c>false</c> otherwise.</returns>
	/// <param name="obj">The object instance.</param>
	internal static bool activeInHierarchy(GameObject obj)
	{
		return obj.activeInHierarchy;
	}
	
}
