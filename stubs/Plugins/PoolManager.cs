// Stand-in for Path-o-logical PoolManager: spawn pools that reuse deactivated instances of their prefabs instead of creating new ones (the project's src/SpawnPool.cs holds PoolManager.Pools).
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	/// <summary>
	/// Makes the pools' instances.
	/// </summary>
	public static class InstanceHandler
	{
		public static GameObject InstantiatePrefab(GameObject prefab)
		{
			return (GameObject)Object.Instantiate(prefab);
		}
	}
}

/// <summary>
/// The pools by name (one set for the program: PoolManager.Pools). A pool asked for before it
/// exists is made then, on its own object.
/// </summary>
public class SpawnPoolsDict
{
	static Dictionary<string, SpawnPool> m_pools = new Dictionary<string, SpawnPool>();

	public int Count
	{
		get { return m_pools.Count; }
	}

	public SpawnPool this[string key]
	{
		get
		{
			SpawnPool pool;
			if (!m_pools.TryGetValue(key, out pool) || pool == null)
			{
				GameObject go = new GameObject(key + "Pool");
				go.SetActive(false);
				pool = go.AddComponent<SpawnPool>();
				pool.poolName = key;
				go.SetActive(true);
				Add(pool);
			}
			return pool;
		}
	}

	public bool ContainsKey(string key)
	{
		return m_pools.ContainsKey(key);
	}

	/// <summary>
	/// Registers a pool. A pool of the same name made on demand earlier hands its prefabs and
	/// instances over to the new one and goes away.
	/// </summary>
	internal static void Add(SpawnPool pool)
	{
		SpawnPool old;
		if (m_pools.TryGetValue(pool.poolName, out old))
		{
			if (old == pool) return;
			if (old != null) old.MoveTo(pool);
		}
		m_pools[pool.poolName] = pool;
	}

	internal static void Remove(SpawnPool pool)
	{
		SpawnPool current;
		if (m_pools.TryGetValue(pool.poolName, out current) && current == pool) m_pools.Remove(pool.poolName);
	}
}

/// <summary>
/// Prefabs of a pool by name.
/// </summary>
public class PrefabsDict
{
	Dictionary<string, Transform> m_prefabs = new Dictionary<string, Transform>();

	public Transform this[string key]
	{
		get
		{
			Transform prefab;
			if (!m_prefabs.TryGetValue(key, out prefab))
			{
				throw new KeyNotFoundException("A prefab with the name '" + key + "' does not exist in this pool");
			}
			return prefab;
		}
	}

	public int Count
	{
		get { return m_prefabs.Count; }
	}

	public bool ContainsKey(string key)
	{
		return m_prefabs.ContainsKey(key);
	}

	internal void Add(string key, Transform prefab)
	{
		m_prefabs[key] = prefab;
	}
}

/// <summary>
/// The instances of one prefab: spawned (active) and despawned (inactive, ready to reuse).
/// preloadAmount instances are made, despawned, when it joins a pool.
/// </summary>
public class PrefabPool
{
	public Transform prefab;
	public int preloadAmount = 1;

	internal SpawnPool spawnPool;
	internal List<Transform> spawned = new List<Transform>();
	internal List<Transform> despawned = new List<Transform>();

	public PrefabPool(Transform prefab)
	{
		this.prefab = prefab;
	}

	internal void Preload()
	{
		while (spawned.Count + despawned.Count < preloadAmount)
		{
			Transform inst = MakeInstance();
			inst.gameObject.SetActive(false);
			despawned.Add(inst);
		}
	}

	internal Transform SpawnInstance()
	{
		Transform inst;
		if (despawned.Count > 0)
		{
			inst = despawned[0];
			despawned.RemoveAt(0);
		}
		else
		{
			inst = MakeInstance();
		}
		spawned.Add(inst);
		inst.position = Vector3.zero;
		inst.rotation = Quaternion.identity;
		inst.gameObject.SetActive(true);
		return inst;
	}

	internal bool DespawnInstance(Transform inst)
	{
		if (!spawned.Remove(inst)) return false;
		despawned.Add(inst);
		inst.gameObject.SetActive(false);
		return true;
	}

	/// <summary>
	/// A new instance under the pool, named as the clone with its number: "Laser(Clone)001".
	/// </summary>
	Transform MakeInstance()
	{
		GameObject go = PathologicalGames.InstanceHandler.InstantiatePrefab(prefab.gameObject);
		go.name = prefab.name + "(Clone)" + (spawned.Count + despawned.Count + 1).ToString("000");
		go.transform.parent = spawnPool.transform;
		return go.transform;
	}
}

/// <summary>
/// A pool of instances under this object. On Awake it joins PoolManager.Pools as poolName (the
/// object's name without "Pool" when unset).
/// </summary>
public class SpawnPool : MonoBehaviour
{
	public string poolName = "";
	public PrefabsDict prefabs = new PrefabsDict();

	List<PrefabPool> m_prefabPools = new List<PrefabPool>();

	void Awake()
	{
		if (poolName.Length == 0) poolName = gameObject.name.Replace("Pool", "");
		SpawnPoolsDict.Add(this);
	}

	void OnDestroy()
	{
		SpawnPoolsDict.Remove(this);
	}

	public void CreatePrefabPool(PrefabPool prefabPool)
	{
		if (GetPrefabPool(prefabPool.prefab) != null)
		{
			Debug.LogWarning("SpawnPool " + poolName + ": prefab " + prefabPool.prefab.name + " already has a PrefabPool");
			return;
		}
		prefabPool.spawnPool = this;
		m_prefabPools.Add(prefabPool);
		prefabs.Add(prefabPool.prefab.name, prefabPool.prefab);
		prefabPool.Preload();
	}

	/// <summary>
	/// An instance of prefab at the origin: a despawned one when there is one, else a new one. A
	/// prefab the pool doesn't know gets a PrefabPool of its own.
	/// </summary>
	public Transform Spawn(Transform prefab)
	{
		PrefabPool prefabPool = GetPrefabPool(prefab);
		if (prefabPool == null)
		{
			prefabPool = new PrefabPool(prefab);
			prefabPool.preloadAmount = 0;
			CreatePrefabPool(prefabPool);
		}
		return prefabPool.SpawnInstance();
	}

	public bool IsSpawned(Transform instance)
	{
		for (int i = 0; i < m_prefabPools.Count; i++)
		{
			if (m_prefabPools[i].spawned.Contains(instance)) return true;
		}
		return false;
	}

	/// <summary>
	/// Deactivates the instance and keeps it for the next Spawn.
	/// </summary>
	public void Despawn(Transform instance)
	{
		for (int i = 0; i < m_prefabPools.Count; i++)
		{
			if (m_prefabPools[i].DespawnInstance(instance)) return;
		}
		Debug.LogWarning("SpawnPool " + poolName + ": " + instance.name + " was not spawned by this pool");
	}

	public void DespawnAll()
	{
		for (int i = 0; i < m_prefabPools.Count; i++)
		{
			List<Transform> list = new List<Transform>(m_prefabPools[i].spawned);
			for (int j = 0; j < list.Count; j++)
			{
				m_prefabPools[i].DespawnInstance(list[j]);
			}
		}
	}

	PrefabPool GetPrefabPool(Transform prefab)
	{
		for (int i = 0; i < m_prefabPools.Count; i++)
		{
			if (m_prefabPools[i].prefab == prefab) return m_prefabPools[i];
		}
		return null;
	}

	/// <summary>
	/// Hands every prefab pool and its instances to another pool of the same name, then destroys
	/// this pool's object.
	/// </summary>
	internal void MoveTo(SpawnPool other)
	{
		for (int i = 0; i < m_prefabPools.Count; i++)
		{
			PrefabPool prefabPool = m_prefabPools[i];
			if (other.GetPrefabPool(prefabPool.prefab) != null) continue;
			prefabPool.spawnPool = other;
			other.m_prefabPools.Add(prefabPool);
			other.prefabs.Add(prefabPool.prefab.name, prefabPool.prefab);
			for (int j = 0; j < prefabPool.spawned.Count; j++) prefabPool.spawned[j].parent = other.transform;
			for (int j = 0; j < prefabPool.despawned.Count; j++) prefabPool.despawned[j].parent = other.transform;
		}
		m_prefabPools.Clear();
		Destroy(gameObject);
	}
}
