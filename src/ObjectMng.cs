/*
 * Spawns the scene's monsters, heroes and gears from ModelMng prefabs, tracks them in three lists,
 * and sends bulk commands to them. Each spawned unit is parented under m_ObjectRoot and added to
 * its list. Reset, AllStop and the All* methods walk those lists and call IMover or IGear on every
 * live entry. Effects, drop items, bombs, the base tree and UI widgets are also created here but
 * are not tracked. Effects pass a visibility filter first, and widgets are spawned from the pool
 * named "Pool".
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectMng : MonoBehaviour {
	
	/// <summary>
	/// Instantiated directly by CreateGuagebar, not taken from the pool.
	/// </summary>
	public GameObject m_GearGuageSlider;
	public GameObject m_HeroSkillButton;
	/// <summary>
	/// Template that CreateNumberHUD copies under the UI root.
	/// </summary>
	public GameObject m_NumberHUD;
	public GameObject m_Chicken;

	//List<GameObject> object list.
	public GameObject m_ObjectRoot;
	/// <summary>
	/// Filled by both AddMonster overloads. Entries can turn into destroyed objects, so every loop
	/// tests an entry before using it.
	/// </summary>
	private List<GameObject> m_MonsterObject;
	/// <summary>
	/// Filled by AddHeroObj with both friendly and non-friendly heroes.
	/// </summary>
	private List<GameObject> m_HeroObject;
	/// <summary>
	/// Filled by AddGear.
	/// </summary>
	private List<GameObject> m_GearObject;

	//instance 
	static ObjectMng instance;
	/// <summary>
	/// Caches the first ObjectMng found in the scene and searches again once the cached one is
	/// destroyed. When none exists, it logs an error and returns null.
	/// </summary>
	public static ObjectMng GetInstance()
	{
		if (!instance)
		{
			instance = FindObjectOfType(typeof(ObjectMng)) as ObjectMng;
			if (!instance)
				Debug.LogError("There needs to be one active ObjectMng script on a GameObject in your scene.");
		}
		
		return instance;
	}
	
	/// <summary>
	/// The lists are created only here, so adding units or sending bulk calls before this Awake
	/// runs would find null lists.
	/// </summary>
	void Awake() {
		m_MonsterObject = new List<GameObject>();
		m_HeroObject = new List<GameObject>();
		m_GearObject = new List<GameObject>();
	}

	void OnDestroy() {
		
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Returns the live list, not a copy, so changes made by a caller are seen by Reset and
	/// AllStop.
	/// </summary>
	public List<GameObject> GetMonsterList() {
		return m_MonsterObject;
	}

	/// <summary>
	/// Kills every tracked monster and hero with ForceDie and tears down gears with DestroyGear,
	/// then empties each list. The order is monsters, heroes, gears. Slots already destroyed are
	/// skipped.
	/// </summary>
	public void Reset() {
		//eMonster list destory.
		for (int i = m_MonsterObject.Count-1; i >= 0; i--) {
			if (m_MonsterObject[i]) {
				m_MonsterObject[i].GetComponent<IMover>().ForceDie();
				m_MonsterObject[i] = null;
			}
		}
		m_MonsterObject.Clear ();
		
		//Hero list destroy.
		for (int i = m_HeroObject.Count-1; i >= 0; i--) {
			if (m_HeroObject[i]) {
				m_HeroObject[i].GetComponent<IMover>().ForceDie();
				m_HeroObject[i] = null;
			}
		}
		m_HeroObject.Clear ();
		//Gear list destroy
		for (int i = m_GearObject.Count-1; i >= 0; i--) {
			if (m_GearObject[i]) {
				m_GearObject[i].GetComponent<IGear>().DestroyGear();
				m_GearObject[i] = null;
			}
		}
		m_GearObject.Clear ();
	}
	//it's RePlay
	public void MoverContinueMove() {
		foreach(GameObject obj in m_HeroObject) {
			if (obj != null) {
				obj.GetComponent<IMover>().ContinueMove();
			}
		}
	}

	public void AllGearSkillForceReady() {
			foreach(GameObject obj in m_GearObject) {
				if (obj != null) {
					obj.GetComponent<IGear>().SkillForceReady();
				}
			}
	}

	/// <summary>
	/// For each hero, releases the hold, restores HP, resumes movement and then readies the skill.
	/// The last step needs every tracked hero to carry a CHero component.
	/// </summary>
	public void AllHeroRecovery() {
		foreach(GameObject obj in m_HeroObject) {
			if (obj != null) {
				obj.GetComponent<IMover>().SetHoldPosition(false);
				obj.GetComponent<IMover>().RecoveryHP();
				obj.GetComponent<IMover>().ContinueMove();
					obj.GetComponent<CHero>().SkillForceReady();
			}
		}
	}

	//SellGear All action
	public void RemoveAllMonster() {
		// Monsters are killed and their list is emptied.
		foreach(GameObject obj in m_MonsterObject) {
			if (obj != null) {
				obj.GetComponent<IMover>().ForceDie();
			}
		}
		m_MonsterObject.Clear();
		// Among heroes, only those whose mover type is MILITIAMAN are killed. The hero list itself
		// is left as it is.
		foreach(GameObject obj in m_HeroObject) {
			if (obj != null) {
				if (obj.GetComponent<IMover>().GetMoverTypeX() == OType.MoverType.MILITIAMAN) {
					obj.GetComponent<IMover>().ForceDie();
				}
			}
		}
	}

	/// <summary>
	/// Every unit drops its target. Units mid-attack keep their current action, and all others get
	/// ACTION_MOVE_STOP. Gears also stop their attack invoke, which RestartGearAttackInvoke starts
	/// again.
	/// </summary>
	public void AllStop() {
		//Monster
		foreach(GameObject obj in m_MonsterObject) {
			if (obj != null) {
				obj.GetComponent<IMover>().RemoveTargetObj();
				if (!obj.GetComponent<IMover>().IsAttack()) {
					obj.GetComponent<IMover>().SetAction(Action.ActionType.ACTION_MOVE_STOP);
				}
			}
		}
		//Hero
		foreach(GameObject obj in m_HeroObject) {
			if (obj != null) {
				obj.GetComponent<IMover>().RemoveTargetObj();
				if (!obj.GetComponent<IMover>().IsAttack()) {
					obj.GetComponent<IMover>().SetAction(Action.ActionType.ACTION_MOVE_STOP);
				}
			}
		}
		//Gear
		foreach(GameObject obj in m_GearObject) {
			if (obj != null) {
				obj.GetComponent<IGear>().RemoveAllTargetObj();
				obj.GetComponent<IGear>().StopAttackInvoke();
			}
		}
	}

	public void GearExpBarActive(bool bFlag) {
		foreach(GameObject obj in m_GearObject) {
			if (obj != null) {
				obj.GetComponent<IGear>().OnHPBarActive(bFlag);
			}
		}
	}

	/// <summary>
	/// AddMonster() calls this with false, hiding the gear level-up buttons whenever a monster
	/// spawns that way.
	/// </summary>
	public void GearLevelUpButton(bool bFlag) {
		foreach(GameObject obj in m_GearObject) {
			if (obj != null) {
				obj.GetComponent<IGear>().SetLevelUpActive(bFlag);
			}
		}
	}

	public void RestartGearAttackInvoke() {
		foreach(GameObject obj in m_GearObject) {
			if (obj != null) {
				obj.GetComponent<IGear>().StartAttackInvoke();
			}
		}
	}

	/// <summary>
	/// Works as a toggle. The first call runs AddMonster every 0.25 s after a 0.25 s delay, and the
	/// next call cancels it.
	/// </summary>
	public void AutoAddMonster() {
		float time = 0.25f;
		if (IsInvoking("AddMonster")) {
			CancelInvoke("AddMonster");
		}
		else {
			InvokeRepeating("AddMonster", time, time);
		}
	}

	/// <summary>
	/// Spawns model 70002 at level 1, enchant 0, on the top floor. It returns null before any side
	/// effect when there is no top floor. Unlike the other overload, it marks the running pack
	/// through UIMng, hides gear level-up buttons and sets a line-up Z of -0.02.
	/// </summary>
	public GameObject AddMonster() {
		Floor floorObj = Floor.GetTopFloor();
		if (floorObj == null) {
			return null;
		}
		UIMng.SetRunningPack(true);

		GetInstance().GearLevelUpButton(false);

		GameObject obj = ModelMng.GetInstance().LoadPrefab(70002);
		IMover moverObj = obj.GetComponent<IMover>();
		moverObj.SetMoverData(70002, 1, MoverTable.GetInstance().GetData(70002), 0);
		
		moverObj.SetFloor(floorObj);
		moverObj.SetLineUpZ(-0.02f);
		m_MonsterObject.Add(obj);
		obj.transform.parent = m_ObjectRoot.transform;

		return obj;
	}

	/// <summary>
	/// Same spawn as the overload above with caller-given id, level and enchant grade, but without
	/// the UI side effects or the line-up Z.
	/// </summary>
	public GameObject AddMonster(int iID, int nLevel, int nEnchantGrade) {
		Floor floorObj = Floor.GetTopFloor();
		if (floorObj == null) {
			return null;
		}
		GameObject obj = ModelMng.GetInstance().LoadPrefab(iID);
		IMover moverObj = obj.GetComponent<IMover>();
		moverObj.SetMoverData(iID, nLevel, MoverTable.GetInstance().GetData(iID), nEnchantGrade);

		moverObj.SetFloor(floorObj);
		m_MonsterObject.Add(obj);
		obj.transform.parent = m_ObjectRoot.transform;
		
		return obj;
	}

	public void CreateBaseTree() {
		//기존에 살아 있는지 검사
		if (!CBaseTree.bLive) {
			AddBaseTree(Floor.GetFloorByStair(Floor.BASE_FLOOR_COUNT).GetComponent<Floor>(), 60003);
		}
	}

	/// <summary>
	/// The tree is not added to any list, so Reset and the bulk methods never reach it.
	/// </summary>
	private GameObject AddBaseTree(Floor floor, int iID) {
		if (floor == null) {
			return null;
		}
		GameObject obj = ModelMng.GetInstance().LoadPrefab(iID);
		IMover moverObj = obj.GetComponent<IMover>();
		moverObj.SetMoverData(iID, 1, MoverTable.GetInstance().GetData(iID), 0);
		
		moverObj.SetFloor(floor);
		obj.transform.parent = m_ObjectRoot.transform;
		
		return obj;
	}
	
	/// <summary>
	/// Returns null on a null floor or table, or when the model index fails to load. Friendly
	/// heroes go on the given floor, and others go on the top floor where monsters spawn. Both
	/// kinds share the hero list.
	/// </summary>
	public GameObject AddHeroObj(Floor floor, HeroMng.HeroTable heroTable, bool bFriendly) {
		if (floor == null || heroTable == null) {
			return null;
		}
		GameObject obj = ModelMng.GetInstance().LoadPrefab(heroTable.iMoverId);
		if (obj == null) {
			Debug.LogError("해당 인덱스가 model.xml에 없습니다. " + heroTable.iMoverId);
			return null;
		}
		IMover moverObj = obj.GetComponent<IMover>();
		moverObj.SetFriendly(bFriendly);
		moverObj.SetHeroTable(heroTable);
		if (bFriendly) moverObj.SetFloor(floor);
		else moverObj.SetFloor(Floor.GetTopFloor());
		
		m_HeroObject.Add(obj);
		obj.transform.parent = m_ObjectRoot.transform;
		
		return obj;
	}

	/// <summary>
	/// A null floor returns null. Otherwise the bomb is attached to targetObj and is not tracked.
	/// </summary>
	public GameObject AddBomb(Floor floor, GameObject targetObj) {
		if (floor == null) {
			return null;
		}
		GameObject obj = ModelMng.GetInstance().LoadPrefab(24004);
		CBomb bomb = obj.GetComponent<CBomb>();
		bomb.AttachObject(targetObj);

		return obj;
	}
	
	public GameObject AddCannonBomb(Floor floor, GameObject targetObj) {
		if (floor == null) {
			return null;
		}
		
		GameObject obj = ModelMng.GetInstance().LoadPrefab(22005);
		CCannonBomb bomb = obj.GetComponent<CCannonBomb>();
		bomb.AttachObject(targetObj);
		
		return obj;
	}

	/// <summary>
	/// bGold picks a gold drop (model 100001) or a food drop (model 100002).
	/// </summary>
	public GameObject AddDropResource(Floor floor, GameObject targetObj, bool bGold) {
		if (bGold) return DropGoldItem(floor, targetObj);
		else return DropFoodItem(floor, targetObj);
	}

	private GameObject DropGoldItem(Floor floor, GameObject targetObj) {
		if (floor == null) {
			return null;
		}
		
		GameObject obj = ModelMng.GetInstance().LoadPrefab(100001);
		CGold gold = obj.GetComponent<CGold>();
		gold.Init(targetObj);

		// Points the item's UIButtonMessage at this ObjectMng, so its click message is delivered
		// to this object, where ClickGoldItem or ClickFoodItem can receive it.
		obj.GetComponent<UIButtonMessage>().target = gameObject;
		
		return obj;
	}

	private GameObject DropFoodItem(Floor floor, GameObject targetObj) {
		if (floor == null) {
			return null;
		}
		
		GameObject obj = ModelMng.GetInstance().LoadPrefab(100002);
		CFood food = obj.GetComponent<CFood>();
		food.Init(targetObj);
		
		obj.GetComponent<UIButtonMessage>().target = gameObject;
		
		return obj;
	}

	/// <summary>
	/// Forwards the click to the clicked item's own CGold component.
	/// </summary>
	public void ClickGoldItem(GameObject pGo) {
		pGo.GetComponent<CGold>().OnClickItem();
	}
	
	public void ClickFoodItem(GameObject pGo) {
		pGo.GetComponent<CFood>().OnClickItem();
	}

	/// <summary>
	/// The same nIndex serves as model index and data index. The gear joins m_GearObject, so Reset,
	/// AllStop and the gear toggles reach it.
	/// </summary>
	public GameObject AddGear(Floor floor, int nIndex, int level, int nGearExp) {
		if (floor == null) {
			return null;
		}
		GameObject obj = ModelMng.GetInstance().LoadPrefab(nIndex);
		IGear gearObj = obj.GetComponent<IGear>();
		gearObj.SetFloor(floor);
		gearObj.SetModelIndex(nIndex);
		gearObj.SetData(nIndex, level, nGearExp);
		m_GearObject.Add(obj);
		obj.transform.parent = m_ObjectRoot.transform;
		return obj;
	}

	public GameObject CreateSfxRandomPos(int nSfxIndex, GameObject attachObject, bool bAttach) {
		// Creates an unattached-or-attached, non-centered effect. The result is null when the
		// effect is filtered out or off screen.
		GameObject newObj = CreateSfx(nSfxIndex, attachObject, bAttach, false);
		if (newObj == null) 
			return null;
		Vector3 pos = newObj.transform.position;
		// Offsets by xRandomF(0.4) minus 0.2 on each axis. For example, a roll of 0.1 moves the
		// effect 0.1 left.
		pos.x += Util.GetInstance().xRandomF(0.4f) - 0.2f;
		pos.y += Util.GetInstance().xRandomF(0.4f) - 0.2f;

		newObj.transform.position = pos;
		return newObj;
	}

	//it's NO Attach SFX FUNC
	public GameObject CreateSfx(int nSfxIndex, Vector3 vPos) {
		// This overload has no viewport check and adds a CSfx when the prefab lacks one.
		if (!IsShowSfx(nSfxIndex)) 
			return null;
		GameObject tkEffect = null;
		tkEffect = ModelMng.GetInstance().LoadPrefab(nSfxIndex);		
		if (tkEffect == null) 
			return null;
		
		CSfx tkSfxObj = tkEffect.GetComponent<CSfx>();
		if (tkSfxObj == null)
		{
			tkSfxObj = tkEffect.AddComponent<CSfx>();
		}
		tkSfxObj.InitPlay(vPos, nSfxIndex);
		return tkEffect;
	}
	
	/// <summary>
	/// With the SFX option on, every effect shows. With it off, only priority 0 effects show, so a
	/// priority 2 effect makes the caller return null.
	/// </summary>
	private bool IsShowSfx(int nModelIndex) {
		if (SystemOption.IsShowSFX)
			return true;
		int priority = ModelMng.GetInstance().GetPriority(nModelIndex);
		if (priority == 0) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same as the position overload, but passes callObj and func on to InitPlay.
	/// </summary>
	public GameObject CreateSfx(int nSfxIndex, Vector3 vPos, GameObject callObj, string func) {
		if (!IsShowSfx(nSfxIndex)) 
			return null;
		GameObject tkEffect = null;
		tkEffect = ModelMng.GetInstance().LoadPrefab(nSfxIndex);		
		if (tkEffect == null) 
			return null;
		
		CSfx tkSfxObj = tkEffect.GetComponent<CSfx>();
		if (tkSfxObj == null)
		{
			tkSfxObj = tkEffect.AddComponent<CSfx>();
		}
		tkSfxObj.InitPlay(vPos, nSfxIndex, callObj, func);
		return tkEffect;
	}

	public GameObject CreateSfx(int nSfxIndex, GameObject attachObject, bool bAttach, bool bCenter) {
		if (!IsShowSfx(nSfxIndex))
			return null;
		//최적화 
		if (attachObject) {
			Axis axis = Axis.Y;
			if (!Util.GetInstance().IsInCameraViewPort(attachObject.transform.position, axis)) {
				return null;
			}
		}

		GameObject tkEffect = null;
		tkEffect = ModelMng.GetInstance().LoadPrefab(nSfxIndex);		
		if (tkEffect == null) 
			return null;
		
		CSfx tkSfxObj = tkEffect.GetComponent<CSfx>();
		if (tkSfxObj == null)
		{
			tkSfxObj = tkEffect.AddComponent<CSfx>();
		}
		tkSfxObj.InitPlay(attachObject, bAttach, nSfxIndex, bCenter);
		return tkEffect;
	}
	
	/// <summary>
	/// Timed variant of the attached overload, with the same filter and viewport check.
	/// </summary>
	public GameObject CreateSfx(int nSfxIndex, GameObject attachObject, float fTime)
	{
		if (!IsShowSfx(nSfxIndex))
			return null;
		//최적화 
		if (attachObject) {
			Axis axis = Axis.Y;
			if (!Util.GetInstance().IsInCameraViewPort(attachObject.transform.position, axis)) {
				return null;
			}
		}
		
		GameObject tkEffect = null;
		tkEffect = ModelMng.GetInstance().LoadPrefab(nSfxIndex);		
		if (tkEffect == null) 
			return null;

		CSfx tkSfxObj = tkEffect.GetComponent<CSfx>();
		if (tkSfxObj == null)
		{
			tkSfxObj = tkEffect.AddComponent<CSfx>();
		}
		tkSfxObj.InitPlay(attachObject, nSfxIndex, fTime);
		
		return tkEffect;
	}
	
	/// <summary>
	/// Always loads the model noted below and hands nSfxIndex to CSfx_ instead. It uses no option
	/// filter and no viewport check.
	/// </summary>
	public GameObject CreateTestSfx(int nSfxIndex, GameObject attachObject, bool bAttach)
	{
		GameObject tkEffect = null;
		tkEffect = ModelMng.GetInstance().LoadPrefab(80020);//MODEL TABLE 인덱스는 80020으로 SAMPLE 이펙트 사용. 
		
		tkEffect.transform.position = attachObject.transform.position;//CHANGE POSITION.
		
		CSfx_ tkSfxObj 				= tkEffect.GetComponent<CSfx_>();
		tkSfxObj.InitPlay(attachObject, bAttach, nSfxIndex);
		
		return tkEffect;
	}
	

	
	/// <summary>
	/// Plain Instantiate, so the slider is not a pooled object.
	/// </summary>
	public GameObject CreateGuagebar() {
		GameObject guageSlider = Instantiate(m_GearGuageSlider) as GameObject;
		return guageSlider;
	}
	
	/// <summary>
	/// Spawns from the pool and tints the Slider/Foreground sprite on every spawn, since a reused
	/// instance keeps its old color.
	/// </summary>
	public GameObject CreateHPbar(Color color) {
		Transform Prefab = PoolManager.Pools["Pool"].prefabs["HP"];
		Transform spawnTran = PoolManager.Pools["Pool"].Spawn(Prefab);
		
		spawnTran.transform.FindChild("Slider").FindChild("Foreground").GetComponent<UISlicedSprite>().color = color;
		return spawnTran.gameObject;
	}

	/// <summary>
	/// This spawner and the ones below all draw from the pool named "Pool" by prefab key. Return
	/// them with PoolDespawn.
	/// </summary>
	public GameObject CreateHeroPlusEffectSR() {
		Transform Prefab = PoolManager.Pools["Pool"].prefabs["hero_plus_effectSR"];
		Transform spawnTran = PoolManager.Pools["Pool"].Spawn(Prefab);
		
		return spawnTran.gameObject;
	}

	public GameObject CreateHeroPlusEffectUR() {
		Transform Prefab = PoolManager.Pools["Pool"].prefabs["hero_plus_effectUR"];
		Transform spawnTran = PoolManager.Pools["Pool"].Spawn(Prefab);
		
		return spawnTran.gameObject;
	}

	public GameObject CreateHeroSkillButton() {
		Transform Prefab = PoolManager.Pools["Pool"].prefabs["HeroSkillButton"];
		Transform spawnTran = PoolManager.Pools["Pool"].Spawn(Prefab);
		return spawnTran.gameObject;
	}

	public GameObject CreateLaser() {
		Transform Prefab = PoolManager.Pools["Pool"].prefabs["Laser"];
		Transform spawnTran = PoolManager.Pools["Pool"].Spawn(Prefab);
		return spawnTran.gameObject;
	}

	public GameObject CreateGearSkillButton() {
		Transform Prefab = PoolManager.Pools["Pool"].prefabs["GearSkillButton"];
		Transform spawnTran = PoolManager.Pools["Pool"].Spawn(Prefab);
		return spawnTran.gameObject;
	}
	
	public GameObject CreateEvolutionButton() {
		Transform Prefab = PoolManager.Pools["Pool"].prefabs["EvolutionButton"];
		Transform spawnTran = PoolManager.Pools["Pool"].Spawn(Prefab);
		return spawnTran.gameObject;
	}
	
	
	/// <summary>
	/// Uses the pool key "RepairButton".
	/// </summary>
	public GameObject CreateGearLevelUpButton() {
		Transform Prefab = PoolManager.Pools["Pool"].prefabs["RepairButton"];
		Transform spawnTran = PoolManager.Pools["Pool"].Spawn(Prefab);
		return spawnTran.gameObject;
	}

	//HaveSkill에 따라 width가 다르므로 구분해야 한다.
	public GameObject CreateLevel(bool bHaveSkill) {
		Transform Prefab = PoolManager.Pools["Pool"].prefabs["LEVEL"];
		Transform spawnTran = PoolManager.Pools["Pool"].Spawn(Prefab);
		// Set on every spawn because a reused pooled instance keeps its previous setting.
		spawnTran.FindChild("GearSkill").gameObject.SetActive(bHaveSkill);
		return spawnTran.gameObject;
	}


	public GameObject CreateNumberHUD(Vector3 vPos, Color color, int nGold, string format) {
		GameObject tkGoldObj;
		// Added as a child of the UI root, not pooled. It is destroyed after 2 seconds.
		tkGoldObj 			= NGUITools.AddChild(SceneMng.m_UIRootResource, m_NumberHUD);
		
		tkGoldObj.transform.position 	= vPos;
		tkGoldObj.GetComponent<UILabel>().color 	= color;
		// For example, format "+{0}" with nGold 50 shows "+50".
		tkGoldObj.GetComponent<UILabel>().text 		= string.Format(format, nGold);
		
		Destroy (tkGoldObj, 2.0f);
		return tkGoldObj;
	}
	
	public GameObject GetObjectPool(int nModelIndex)
	{
		return null;
	}
	
	public void ReleaseObjectPool(int nModelIndex, GameObject gameObj)
	{

	}


	/// <summary>
	/// Returns false while no pools are registered. Otherwise it asks the pool named "Pool".
	/// </summary>
	public static bool IsSpawned(Transform transform)
	{
		if (PoolManager.Pools.Count > 0)
			return PoolManager.Pools["Pool"].IsSpawned(transform);
		else 
			return false;
	}
	
	/// <summary>
	/// Despawns only instances the pool reports as spawned, so objects created with Instantiate are
	/// left alone.
	/// </summary>
	public static void PoolDespawn(Transform transform)
	{
		if (IsSpawned(transform) && PoolManager.Pools.Count > 0)
			PoolManager.Pools["Pool"].Despawn(transform);
	}
}
