/*
 * Reads the xml/Model resource in Awake into a table of model records keyed by ID, and maps each
 * type number to a Resources folder. Sound-effect models (type 3) with a positive pool size are
 * loaded right away and registered with the shared "Pool" pool of PoolManager. LoadPrefab later
 * spawns those from the pool. It instantiates models with a pool size of 0 from a prefab that is
 * loaded on first use and then cached in the record. GetInstance finds the scene's ModelMng lazily
 * and logs an error when there is none.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class ModelDB {
	// Model Type
	public int m_nType; // 0 == Gear, 1 == Hero, 2 == Monster, 3 == Sfx
	
	// 모델 이름
	public string m_modelFullName;
	/// <summary>
	/// The PREFAB text from the XML. For pooled sound effects it is also the key LoadPrefab uses in
	/// the pool's prefab table.
	/// </summary>
	public string m_preFab;
	
	// 미리 로딩한 리소스를 복사 해 오기 위해
	public GameObject m_gameObject;
	
	// 풀링 개수
	public int m_nPoolSize;
	
	// 우선순위
	public int m_nPriority;
	
	public ModelDB() {
	}
}

public class ModelMng : MonoBehaviour
{
	/// <summary>
	/// Records keyed by the XML ID. When an ID appears twice, the first entry is kept and an error
	/// is logged.
	/// </summary>
	Dictionary<int, ModelDB> m_ModelDB = new Dictionary<int, ModelDB>();
	
	private static ModelMng instance = null;
	
	// 인스턴스를 구하기 위한 프로퍼티
	public static ModelMng GetInstance()
	{
		// Unity's overloaded bool test also treats a destroyed ModelMng as missing, so the scene
		// is searched again in that case.
		if (!instance)
		{
			instance = FindObjectOfType(typeof (ModelMng)) as ModelMng;
			
			if (!instance) 
			{
				Debug.LogError ("There needs to be one active ObjectMng script on a GameObject in your scene.");		
			}
		}
		
		return instance;
	}
	
	void Awake()
	{
		System.DateTime dateStart = System.DateTime.Now;
		LoadStingXml();
		System.TimeSpan span = System.DateTime.Now - dateStart;
		Util.CustomLog("!!! ModelMng XML Loading Time = " + span);
		PreLoadPrefFab();
	}
	
	// Use this for initialization
	void Start()
	{
	}

	void LoadStingXml()
	{
		TextAsset textAsset = (TextAsset)Resources.Load ("xml/Model");
		
		XmlDocument xmldoc = new XmlDocument();		
		if (xmldoc == null) {
			Debug.LogError("Model Xml 로딩 실패!!");
			return;
		}
		
		// With no resolver, loading the document does not fetch external resources such as DTDs.
		xmldoc.XmlResolver = null;
		xmldoc.LoadXml(textAsset.text);
		ParsingXml(xmldoc);
		// The DOM is emptied once parsing is done, because all needed data now sits in m_ModelDB.
		xmldoc.RemoveAll();
		xmldoc = null;
	}	
	
	void ParsingXml(XmlDocument data)
	{
		XmlElement root = data.DocumentElement;
		XmlNodeList childs = root.ChildNodes;
		foreach (XmlElement node in childs) 
		{
			// Each entry needs ID, TYPE, PREFAB, POOL_SIZE and PRIORITY children. A missing child
			// or a non-integer value throws here or in the reads below.
			int nIndex = int.Parse (node["ID"].InnerText);
			
			ModelDB model = new ModelDB ();
			if (m_ModelDB.ContainsKey(nIndex)) {
				Debug.LogError ( "중복 Model ID error!!!!! = " + nIndex);
			}
			else {
				model.m_nType = int.Parse (node["TYPE"].InnerText);
				model.m_preFab = node ["PREFAB"].InnerText;
				
				string preFab = null;
				// The type chooses the Resources folder. For example, type 2 with prefab "Bat"
				// gives "Movers/Monster/Bat". A type outside 0 to 6 leaves the full name null.
				switch (model.m_nType)
				{
				case 0:
					preFab = "Gears/" + model.m_preFab;	
					break;
				case 1:
					preFab = "Movers/Hero/" + model.m_preFab;
					break;
				case 2:
					preFab = "Movers/Monster/" + model.m_preFab;
					break;
				case 3:
					preFab = "Sfx/" + model.m_preFab;
					break;
				case 4:
					preFab = "UI/" + model.m_preFab;
					break;
				case 5:
					preFab = "Resource/" + model.m_preFab;
					break;
				case 6:
					preFab = "Movers/Guardian/" + model.m_preFab;
					break;
				}
				model.m_modelFullName = preFab; 
				model.m_gameObject = null;
				model.m_nPoolSize = int.Parse(node ["POOL_SIZE"].InnerText);
				model.m_nPriority = int.Parse(node ["PRIORITY"].InnerText);
				
				//풀링할 프리팹들 만들기
				if (model.m_nType == 3) { // sfx type 만 있는 것으로..
					int nAmount = model.m_nPoolSize;
					if (nAmount > 0)
					{
						// The prefab is loaded now and wrapped in a PrefabPool that preloads
						// POOL_SIZE copies into "Pool". A path that fails to load leaves
						// m_gameObject null, and the transform read then throws.
						model.m_gameObject = (GameObject)Resources.Load(model.m_modelFullName, typeof(GameObject));
						
						PrefabPool prefabePool = new PrefabPool(model.m_gameObject.transform);
						prefabePool.preloadAmount = nAmount;
						PoolManager.Pools["Pool"].CreatePrefabPool(prefabePool);
					}
				}
			
				m_ModelDB.Add (nIndex, model);
			}
		}
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	// 프리패브 리소스 Preload
	// 이는 게임 초기화 시간이 지연되고 너무 많은 양이어서 필요한 리소스만 Scene Change 마다 로딩 하기로 한다. 
	// 공유해서 사용하는 Asset 들은 제외함.
	void PreLoadPrefFab()
	{
	}
	
	/// <summary>
	/// An unknown ID surfaces as the dictionary's KeyNotFoundException, which is caught and
	/// reported as -1. GetPriority does the same.
	/// </summary>
	public int GetModelType(int nIndex)
	{
		try {
			return m_ModelDB[nIndex].m_nType;
		}
		catch(System.Exception)
		{
			Debug.Log(nIndex + " 인덱스는 model.txt에 없습니다..");
			return -1;
		}
	}
	
	public int GetPriority(int nIndex)
	{
		try {
			return m_ModelDB[nIndex].m_nPriority;
		}
		catch(System.Exception)
		{
			Debug.Log(nIndex + " 인덱스는 model.txt에 없습니다..");
			return -1;
		}
	}
	
	public GameObject LoadPrefab( int nIndex )
	{
		ModelDB model;
		
		try {
			model = m_ModelDB[nIndex];
		}
		catch(System.Exception)
		{
			Debug.Log(nIndex + " 인덱스는 model.txt에 없습니다..");
			return null;
		}
		
		// Loads lazily only for models with no pool, and caches the loaded prefab in the shared
		// record so later calls skip Resources.Load.
		if(model.m_gameObject == null && model.m_nPoolSize == 0)
		{
			model.m_gameObject = (GameObject)Resources.Load ( model.m_modelFullName, typeof(GameObject) );
		}
		
		// Pooled sound effects are spawned from the pool that ParsingXml filled, looked up by
		// their PREFAB name, instead of being instantiated.
		if (model.m_nType == 3 && model.m_nPoolSize > 0)
		{
			string preFab = model.m_preFab;
			Transform prefabPool = PoolManager.Pools["Pool"].prefabs[ preFab ];
			Transform createObj = PoolManager.Pools["Pool"].Spawn (prefabPool);
			return createObj.gameObject;
		}
		else
		{
			if (model.m_gameObject == null) {
				Util.CustomLog(nIndex + " 모델 이름이 잘못 되었습니다.");
				return null;
			}
			else {	
				return GameObject.Instantiate(model.m_gameObject) as GameObject;
			}
		}
	}
	
	// 게임 종료시 Shutdown
	void OnDestroy()
	{
		// Dropping the table removes the references to cached prefabs, so UnloadUnusedAssets can
		// free any that nothing else holds.
		m_ModelDB.Clear();
		m_ModelDB = null;
		
		Resources.UnloadUnusedAssets();
	}
}
