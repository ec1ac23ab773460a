/*
 * Builds the player's attack lineup from HeroMng's backup slots plus an optional friend hero. For
 * each hero it spawns a stopped hero object and a deck slot button. After a 5.3-second intro the
 * heroes are released one per second. Removed heroes are nulled in m_CallHeroList rather than
 * taken out, so the list keeps its spawn order and length. Update lays out the slots once after
 * Init, then every 30 frames reports failure when every entry is null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Deck : MonoBehaviour {
	
	static Deck instance;
	/// <summary>
	/// Hero records from HeroMng's backup table, searched by handle in GetHeroInfoHandle.
	/// </summary>
	List<HeroMng.HeroTable> m_hTable;
	/// <summary>
	/// Slot handles. A value of -1 marks an empty slot and is skipped.
	/// </summary>
	int[] m_attackSlot;
	/// <summary>
	/// Entries are set to null on removal, so Count stays the number spawned. Update compares the
	/// null count against Count.
	/// </summary>
	private List<GameObject>	m_CallHeroList = new List<GameObject>();
	public GameObject			m_DeckSlotPrefab;
	public GameObject			 m_Deck;
	private List<GameObject>	m_DeckSlotList = new List<GameObject>();
	/// <summary>
	/// Set only once the intro delay ends, so the failure check cannot fire earlier. After start,
	/// an empty list also counts as all dead.
	/// </summary>
	private bool				m_bStart;
	/// <summary>
	/// Z for the next hero. It starts at -0.1 and drops 0.02 per hero, so the third hero sits at
	/// -0.14.
	/// </summary>
	private float				m_fLineUpZ;
	
	private bool m_bUpdate;
	
	void Awake () {
	}
	
	// Use this for initialization
	void Start () {
	}
	
	public static Deck GetInstance()
	{
		if(!instance) {
			instance = FindObjectOfType(typeof(Deck)) as Deck;
			if (!instance) 
				Debug.LogError ("There needs to be one active Deck script on a GameObject in your scene.");
		}
		return instance;
	}
	
	public List<GameObject> GetHeroList()
	{
		return m_CallHeroList;
	}
	
	/// <summary>
	/// Each live hero is forced to die and then removed. RemoveCallHero nulls entry i itself, which
	/// does not disturb the index loop.
	/// </summary>
	public void ForceAllDie()
	{
		ObjectMng.GetInstance().AllStop ();
		
		for(int i=0; i<m_CallHeroList.Count; i++)
		{
			if(m_CallHeroList[i])
			{
				m_CallHeroList[i].GetComponent<IMover>().ForceDie();
				RemoveCallHero(m_CallHeroList[i].gameObject);
			}
		}
	}
	
	public void Reset()
	{
		m_CallHeroList.Clear();
		m_bStart = false;
		
		for(int i=0; i<m_DeckSlotList.Count;i++)
		{
			if(m_DeckSlotList[i] == null)
				continue;
			
			// Each slot's skill button goes back to its pool before the slot object is destroyed.
			m_DeckSlotList[i].transform.FindChild("SkillButton").GetComponent<DockSkillButton>().ReturnPool();
			NGUITools.Destroy(m_DeckSlotList[i]);
			m_DeckSlotList[i] = null;
		}
		
		m_DeckSlotList.Clear();
	}
	
	/// <summary>
	/// Linear search that returns the first record with a matching handle, or null when none
	/// matches.
	/// </summary>
	HeroMng.HeroTable GetHeroInfoHandle(int handle)
	{
		foreach(HeroMng.HeroTable info in m_hTable)
		{
			if(info.iHandle == handle)
				return info;
		}
		return null;
	}
	
	void SetButtonImage(GameObject buttonGo, GameObject heroGo)
	{
		HeroMng.HeroTable heroTable = heroGo.GetComponent<IMover>().GetHeroTable();
		string abName		= heroTable.m_HeroXML.strImageName;
		
		Transform buttonTr 	= buttonGo.transform.FindChild ("HeroButton");
		
		// Background.
		buttonTr.FindChild ("Background").GetComponent<UISlicedSprite>().spriteName = abName;
		
		// Frame.
		buttonTr.FindChild ("Panel").FindChild ("Frame").GetComponent<UISlicedSprite>().spriteName = 
								HeroMng.GetInstance ().GetGradeSpriteName (heroTable.m_HeroXML.Hero_Grade);
		
		// Roll.
		buttonTr.FindChild ("Sprite_Roll").GetComponent<UISlicedSprite>().spriteName 
								= HeroMng.GetInstance().GetRoleSpriteName (heroTable.m_HeroXML.Hero_Role);
		
		// Attribute.
		buttonTr.FindChild ("Label_Attribute").GetComponent<UILabel>().text 
								= HeroMng.GetInstance().GetHeroTypeName (heroTable.m_HeroXML.Hero_Type);
		
		// Level.
		buttonTr.FindChild ("Label_Level").GetComponent<UILabel>().text 
								= StringMng.GetInstance().SumString ("Lv", heroTable.iLV);
		
		// Grade.
		buttonTr.FindChild ("Label_Grade").GetComponent<UILabel>().text 
								= heroTable.m_HeroXML.Hero_Grade.ToString ();
		
		// heroTable.iLimit is used as an index into UiString.Enchant, so it must lie within that
		// array.
		buttonTr.FindChild ("Sprite_Enchant").GetComponent<UISprite>().spriteName 	
								= UiString.Enchant [heroTable.iLimit];
		
		// Cost.
		buttonTr.FindChild ("Label_Cost").GetComponent<UILabel> ().text
								= heroTable.m_HeroXML.iCost.ToString ();
	}
	
	/// <summary>
	/// HeroMng's backup table and attack slot must already be filled. The m_bUpdate flag set here
	/// causes the next Update to lay out the slots.
	/// </summary>
	public void Init()
	{
		m_bUpdate = true;
		m_hTable = HeroMng.GetInstance().GetBackupTable();
		m_attackSlot = HeroMng.GetInstance().GetBackupAttackSlot();
		m_fLineUpZ = -0.1f;
		
		foreach (int handle in m_attackSlot)
		{
			if(handle == -1)
				continue;
			
			// Heroes start stopped via ACTION_MOVE_STOP and are released later by StartHero.
			GameObject go = ObjectMng.GetInstance().AddHeroObj(Floor.GetTopFloor(), GetHeroInfoHandle(handle), false);
			go.gameObject.tag = "Enemy";
			Vector3 v3_position = go.transform.position;
			v3_position.z = m_fLineUpZ;
			go.transform.position = v3_position;
			
			// Deck Instantiate : A Unit Image.
			GameObject appendedObject = NGUITools.AddChild(m_Deck.gameObject, m_DeckSlotPrefab);
			
			SetButtonImage (appendedObject, go);
			
			// Target 설정.
			appendedObject.transform.FindChild("HeroButton").GetComponent<DeckHeroImageButton>().SetHeroGameObject(go);
			
			// Skill 설정.
			appendedObject.transform.FindChild("SkillButton").GetComponent<DockSkillButton>().InitSkill(go.gameObject, go.GetComponent<CHero>().GetHeroTable().iSkillID);
			
			m_DeckSlotList.Add(appendedObject);
			
			go.GetComponent<CHero>().SetLineUpZ(m_fLineUpZ);
			go.GetComponent<CHero>().BackupScale();
			go.GetComponent<CHero>().SetAction(Action.ActionType.ACTION_MOVE_STOP);
			
			m_CallHeroList.Add(go);
			m_fLineUpZ += -0.02f;
		}
		
		// The friend hero is added after the slot heroes, so it is placed furthest back and
		// released last.
		SetFriendHero();
		StartCoroutine(StartCallHero());
		SceneMng.GetInstance().ShowMessageFromSever(StringMng.GetInstance().Get(1614));
	}
	
	/// <summary>
	/// Repeats the loop body of Init for HeroMng's friend hero. It does nothing when there is no
	/// friend.
	/// </summary>
	void SetFriendHero()
	{
		HeroMng.HeroTable heroTable = HeroMng.GetInstance().GetFriendHero();
		
		if(heroTable == null)
			return;
		
		GameObject go = ObjectMng.GetInstance().AddHeroObj(Floor.GetTopFloor(), heroTable, false);
		go.gameObject.tag = "Enemy";
		Vector3 v3_position = go.transform.position;
		v3_position.z = m_fLineUpZ;
		go.transform.position = v3_position;
		
		// Deck Instantiate : A Unit Image.
		GameObject appendedObject = NGUITools.AddChild(m_Deck.gameObject, m_DeckSlotPrefab);
		
		SetButtonImage (appendedObject, go);
		
		// Target 설정.
		appendedObject.transform.FindChild("HeroButton").GetComponent<DeckHeroImageButton>().SetHeroGameObject(go);
		
		// Skill 설정.
		appendedObject.transform.FindChild("SkillButton").GetComponent<DockSkillButton>().InitSkill(go.gameObject, go.GetComponent<CHero>().GetHeroTable().iSkillID);
		
		m_DeckSlotList.Add(appendedObject);
		
		go.GetComponent<CHero>().SetLineUpZ(m_fLineUpZ);
		go.GetComponent<CHero>().BackupScale();
		go.GetComponent<CHero>().SetAction(Action.ActionType.ACTION_MOVE_STOP);
		
		m_CallHeroList.Add(go);
		m_fLineUpZ += -0.02f;
	}
	
	/// <summary>
	/// Heroes are released one second apart. Entries already nulled are skipped without waiting.
	/// </summary>
	private IEnumerator StartHero()
	{
		for(int i=0; i<m_CallHeroList.Count; i++)
		{
			if(m_CallHeroList[i] == null)
				continue;
			
			m_CallHeroList[i].SetActive(true);
			m_CallHeroList[i].GetComponent<IMover>().ContinueMove();
			yield return new WaitForSeconds(1f);
		}
	}
	
	/// <summary>
	/// The wait is 2.3 seconds, then music starts, then 3 more seconds pass before the failure
	/// check is armed and heroes begin moving.
	/// </summary>
	private IEnumerator StartCallHero()
	{
		yield return new WaitForSeconds(2.3f);
		SoundMng.GetInstance().SendMessage("PlayMusic", "pvp");
		yield return new WaitForSeconds(3f);
		m_bStart = true;
		StartCoroutine(StartHero());
	}
	
	/// <summary>
	/// Only the first slot whose button holds go is refreshed.
	/// </summary>
	public void UpdateDeckHP(GameObject go)
	{
		for(int i=0; i<m_DeckSlotList.Count; i++)
		{
			if(m_DeckSlotList[i] == null)
				continue;
			
			DeckHeroImageButton deckImg	= m_DeckSlotList[i].transform.FindChild("HeroButton").GetComponent<DeckHeroImageButton>();
			GameObject deckGo 			= deckImg.GetHeroGO();
			if(deckGo == go)
			{
				deckImg.ForceUpdate_DeckHP();
				break;
			}
		}
	}
	
	public void StartAlert(GameObject go)
	{
		for(int i=0; i<m_DeckSlotList.Count; i++)
		{
			if(m_DeckSlotList[i] == null)
				continue;
			
			DeckHeroImageButton deckImg	= m_DeckSlotList[i].transform.FindChild("HeroButton").GetComponent<DeckHeroImageButton>();
			GameObject deckGo 			= deckImg.GetHeroGO();
			if(deckGo == go)
			{
				deckImg.StartAlert();
				break;
			}
		}
	}
	
	/// <summary>
	/// The hero entry is nulled rather than removed, keeping indices and Count stable. Its slot
	/// stays in the layout but its button is disabled and its skill button is returned to the pool.
	/// </summary>
	public void RemoveCallHero(GameObject go)
	{
		for(int i=0; i<m_CallHeroList.Count; i++)
		{
			if(m_CallHeroList[i] == go)
			{
				m_CallHeroList[i] = null;
				break;
			}
		}
		
		for(int i=0; i<m_DeckSlotList.Count; i++)
		{
			if(m_DeckSlotList[i] == null)
				continue;
			
			GameObject heroGo = m_DeckSlotList[i].transform.FindChild("HeroButton").GetComponent<DeckHeroImageButton>().GetHeroGO();
			if(heroGo == go)
			{
				m_DeckSlotList[i].transform.FindChild("SkillButton").GetComponent<DockSkillButton>().ReturnPool();
				m_DeckSlotList[i].transform.FindChild("HeroButton").GetComponent<UIButton>().isEnabled = false;
				break;
			}
		}
	}
	
	public void DisableDisp(GameObject go)
	{
	}
	
	void Update () {
		// 왼쪽에서부터 차례대로 배치.
		if(m_bUpdate == true)
		{
			// Slots are placed 112 apart from x = 0, then the deck is shifted to centre them. With
			// three slots, x = 0, 112, 224 and pt.x = -168 + 56 = -112, giving -112, 0 and 112.
			float fPosition_x = 0f;
			
			float fXOffset = 112f;
			foreach(GameObject slot in m_DeckSlotList)
			{
				Vector3 localPosition = slot.transform.localPosition;
				localPosition.x = fPosition_x;
				slot.transform.localPosition = localPosition;
				fPosition_x+=fXOffset;
			}
			
			Vector3 pt = m_Deck.transform.localPosition;
			pt.y = -140f;
			pt.x = -fPosition_x * 0.5f + fXOffset*0.5f;
			m_Deck.transform.localPosition = pt;
			
			m_bUpdate = false;
		}
		
		// Checks for defeat every 30 frames. Clearing m_bStart makes AttackFail start only once.
		if(Time.frameCount % 30 == 0)
		{
			int deadCount = 0;
			for (int i=0; i<m_CallHeroList.Count; i++)
			{
				if (m_CallHeroList[i] == null)
				{
					deadCount ++;
				}
			}
			if(m_bStart && m_CallHeroList.Count == deadCount)
			{
				m_bStart = false;
				StartCoroutine(AttackFail(2.0f));
			}
		}
	}
	
	/// <summary>
	/// After the delay, all objects stop, the music stops and the failure result is shown.
	/// </summary>
	private IEnumerator AttackFail(float fTime)
	{
		yield return new WaitForSeconds(fTime);
		ObjectMng.GetInstance().AllStop ();
		SoundMng.GetInstance().SendMessage("StopMusic");
		UIMng.GetInstance().ShowAttackResult_Fail();
	}
}
