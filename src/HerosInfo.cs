/*
 * Drives a hero-information panel. InitControls must run first: it creates the graph child, points
 * every button's message at this object, caches the selected-info node and clears the selection.
 * SelectSlot loads a hero from HeroMng, fills the info widgets, stores m_SelectedIndex and
 * m_SelectedHero, and enables each action button for that hero. The action handlers read those two
 * fields. OnClose clears them, hands the borrowed hero list back to the game UI root and hides the
 * panel. Confirmations use SceneMng yes/no boxes that call "SendMainHero" or "SendRemove" back on
 * this object by name.
 */
using UnityEngine;

public class HerosInfo : MonoBehaviour
{
	private const int SLOT_MAX = 5;

	/// <summary>
	/// -1 means no slot is selected; SendMainHeroReg and SendMainHero test for that value.
	/// </summary>
	private int m_SelectedIndex = -1;
	private GameObject m_HeroHelp;

	/// <summary>
	/// Supplied from outside through SetHeroList and parented under this panel only while it is
	/// open; OnClose moves it back under the game UI root.
	/// </summary>
	private GameObject m_HeroList;
	public GameObject		GraphPrefab;
	public GameObject		HeroHelpPrefab;

	private Transform		m_BtnMain;
	private Transform		m_BtnGrow;
	private Transform		m_BtnEnchant;
	private Transform		m_BtnSkill;
	private Transform		m_BtnEvolution;
	private Transform		m_BtnInfo;
	private Transform		m_BtnDelete;
	private Transform		m_BtnAttack;
	private Transform		m_SelectedHeroInfo;
	private GameObject      m_LabelTime;
	private GameObject		m_HeroGraph;
	private HeroMng.HeroTable m_SelectedHero;

	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void InitControls()
	{
		// Order matters: SetSelectedInfoRelease uses m_HeroGraph, the buttons, m_LabelTime and
		// m_SelectedHeroInfo, so the two init calls and the lookup must come before it.
		InitHeroGraph();
		InitStaticLabels();

		m_SelectedHeroInfo = transform.FindChild("SelectedHeroInfo");

		SetSelectedInfoRelease();
	}

	private void InitStaticLabels()
	{
		// UIButtonMessage sends its message to its target, so each click reaches a public method
		// of this component, such as OnClose.
		transform.FindChild("Button-Close").GetComponent<UIButtonMessage>().target = gameObject;

		m_BtnInfo = transform.FindChild("Button-Info");
		m_BtnDelete = transform.FindChild("Button-Delete");
		m_BtnGrow = transform.FindChild("Button-Grow");
		m_BtnAttack = transform.FindChild("Button-AtkBatch");
		m_BtnMain = transform.FindChild("Button-MainHero");
		m_BtnEnchant = transform.FindChild("Button-Enchant");
		m_BtnSkill = transform.FindChild("Button-Skill");
		m_BtnEvolution = transform.FindChild("Button-Evolution");

		m_BtnInfo.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1670);
		m_BtnDelete.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1777);
		m_BtnGrow.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1671);
		m_BtnAttack.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1668);
		m_BtnMain.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1281);
		m_BtnEnchant.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1672);
		m_BtnSkill.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1673);
		m_BtnEvolution.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1368);

		m_BtnInfo.GetComponent<UIButtonMessage>().target = gameObject;
		m_BtnGrow.GetComponent<UIButtonMessage>().target = gameObject;
		m_BtnDelete.GetComponent<UIButtonMessage>().target = gameObject;
		m_BtnAttack.GetComponent<UIButtonMessage>().target = gameObject;
		m_BtnMain.GetComponent<UIButtonMessage>().target = gameObject;
		m_BtnEnchant.GetComponent<UIButtonMessage>().target = gameObject;
		m_BtnSkill.GetComponent<UIButtonMessage>().target = gameObject;
		m_BtnEvolution.GetComponent<UIButtonMessage>().target = gameObject;

		transform.FindChild("Button-MainHero").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button-MainHero").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1281);

		transform.FindChild("Button_Help").GetComponent<UIButtonMessage>().target = gameObject;

		transform.FindChild("Label-Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1111);

		// The time label stays hidden until SetAbleLabel finds rent data for the selected hero.
		m_LabelTime = transform.FindChild("Label-Time").gameObject;
		m_LabelTime.SetActive(false);
	}


	private void SetSelectiedIndex(int index)
	{
		m_SelectedIndex = index;
	}

	/// <summary>
	/// Brings the panel back to its empty state: it clears both selection fields, hides the hero
	/// widgets, shows the "nothing selected" text, disables the action buttons and hides the graph.
	/// </summary>
	private void SetSelectedInfoRelease()
	{
		SetSelectiedIndex(-1);
		m_SelectedHero = null;
		m_SelectedHeroInfo.transform.FindChild("Sprite").gameObject.SetActive(false);
		m_SelectedHeroInfo.transform.FindChild("Sprite_Skill").gameObject.SetActive(false);
		m_SelectedHeroInfo.transform.FindChild("Label-Name").gameObject.SetActive(false);
		m_SelectedHeroInfo.transform.FindChild("Sprite_Grade").gameObject.SetActive(false);
		m_SelectedHeroInfo.FindChild("Sprite_Class").gameObject.SetActive(false);

		m_SelectedHeroInfo.transform.FindChild("Label-Selected").GetComponent<UILabel>().text 
			= StringMng.GetInstance().Get(1114);
		m_SelectedHeroInfo.FindChild("Label-Level").GetComponent<UILabel>().text = string.Empty;

		m_LabelTime.SetActive(false);
		
		// m_BtnAttack is not in the disabled set, so batch attack stays usable with nothing
		// selected.
		SetButtonDisable();
		m_HeroGraph.SetActive(false);
	}

	// 선택된 슬롯의 인덱스를 벗어나면 모두 액션에 대한 버튼 비활성화
	private void SetButtonDisable()
	{
		m_BtnEnchant.GetComponent<UIButton>().isEnabled = false;
		m_BtnEvolution.GetComponent<UIButton>().isEnabled = false;
		m_BtnGrow.GetComponent<UIButton>().isEnabled = false;
		m_BtnInfo.GetComponent<UIButton>().isEnabled = false;
		m_BtnDelete.GetComponent<UIButton>().isEnabled = false;
		m_BtnMain.GetComponent<UIButton>().isEnabled = false;
		m_BtnSkill.GetComponent<UIButton>().isEnabled = false;
	}


	/// <summary>
	/// An index of -1 clears the selection. If HeroMng returns no hero, the method exits early and
	/// the previous selection, buttons and widgets stay as they were.
	/// </summary>
	public void SelectSlot(int index)
	{
		if (index == -1)
		{
			SetSelectedInfoRelease();
			return;
		}

		HeroMng.HeroTable hero = HeroMng.GetInstance().GetHeroInfo(index);
		if (hero == null)
		{
			return;
		}

		m_SelectedHeroInfo.FindChild("Sprite").gameObject.SetActive(true);
		m_SelectedHeroInfo.transform.FindChild("Sprite_Skill").gameObject.SetActive(true);
		m_SelectedHeroInfo.transform.FindChild("Label-Name").gameObject.SetActive(true);
		m_SelectedHeroInfo.transform.FindChild("Sprite_Grade").gameObject.SetActive(true);
		m_SelectedHeroInfo.FindChild("Sprite_Class").gameObject.SetActive(true);

		m_SelectedHeroInfo.FindChild("Sprite").GetComponent<UISprite>().spriteName = hero.m_HeroXML.strImageName;
		m_SelectedHeroInfo.FindChild("Label-Name").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(
						hero.GetHeroGradeColorTag(),
						hero.m_HeroXML.strHeroName, 
						" ", 
						hero.m_HeroXML.Hero_Grade.ToString());
		m_SelectedHeroInfo.FindChild("Label-Selected").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(
			"                ",
			"[00ff00]Lv",
			hero.m_HeroXML.iSklv,
			"[-] ",
			StringMng.GetInstance().Get(1115, SkillTable.GetInstance().GetSkillName(hero.iSkillID), SkillTable.GetInstance().GetSkillDesc(hero.iSkillID))
			);

		m_SelectedHeroInfo.transform.FindChild("Sprite_Skill").GetComponent<UISprite>().spriteName =	SkillTable.GetInstance().GetSkillIcon(hero.iSkillID);

		m_SelectedHeroInfo.FindChild("Label-Level").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1042, hero.iLV.ToString());

		// iLimit is used directly as an index into UiString.Enchant, so it must fall inside that
		// array's range.
		m_SelectedHeroInfo.FindChild("Sprite_Grade").GetComponent<UISprite>().spriteName = UiString.Enchant[hero.iLimit];
		m_SelectedHeroInfo.FindChild("Sprite_Class").GetComponent<UISprite>().spriteName = HeroMng.GetInstance().GetRoleSpriteName(hero.m_HeroXML.Hero_Role);

		// The index and hero are stored only after every widget is filled, so a lookup that fails
		// higher up never leaves a half-set selection.
		SetSelectiedIndex(index);
		m_SelectedHero = hero;

		SetAbleLabel(index);
		SetHeroGraph(hero);
	}


	private void InitHeroGraph()
	{
		// The graph is created once, hidden, as a child of this panel. Later calls only switch it
		// on or off and refill it.
		m_HeroGraph = NGUITools.AddChild(gameObject, GraphPrefab);
		Vector3 v = Vector3.zero;
		v.y = -303f;
		v.z = -300f;
		m_HeroGraph.transform.localPosition= v;
		m_HeroGraph.GetComponent<HeroGraph>().InitControl();
		m_HeroGraph.SetActive(false);
	}

	private void SetHeroGraph(HeroMng.HeroTable hero)
	{
		// The graph refreshes only while it is visible. Selecting another slot therefore updates
		// it only after GoDescription has shown it, and a release hides it again.
		if (m_HeroGraph.gameObject.activeSelf)
		{
			// The comparison hero is built from the same mover id at the maximum level for this
			// hero's grade. It is drawn against the current hero in two colours.
			HeroMng.HeroTable guess = HeroMng.GetInstance().GetGuessHero(
				hero.iMoverId, HeroMng.GetInstance().GetHeroMaxLevel(hero.m_HeroXML.Hero_Grade), 5);
			m_HeroGraph.GetComponent<HeroGraph>().SetHeroDouble(hero, guess, 230, 0.008f, Color.green, Color.red);
		}
	}


	/// <summary>
	/// The hero is fetched again by index, not taken from m_SelectedHero. Each button's enabled
	/// state comes from a rule on that hero or a HeroMng check.
	/// </summary>
	private void SetAbleLabel(int index)
	{
		HeroMng.HeroTable hero = HeroMng.GetInstance().GetHeroInfo(index);
		if (hero == null)
		{
			m_LabelTime.SetActive(false);
			return;
		}

		m_BtnGrow.GetComponent<UIButton>().isEnabled = !hero.IsMaxLevel();
		m_BtnMain.GetComponent<UIButton>().isEnabled = !hero.bMainHero;
		m_BtnEnchant.GetComponent<UIButton>().isEnabled = HeroMng.GetInstance().IsLimitUpable(index);
		m_BtnSkill.GetComponent<UIButton>().isEnabled = HeroMng.GetInstance().IsSkillUpable(index);
		m_BtnEvolution.GetComponent<UIButton>().isEnabled = hero.IsEvolutionAble();
		m_BtnInfo.GetComponent<UIButton>().isEnabled = true;
		m_BtnDelete.GetComponent<UIButton>().isEnabled = hero.IsRemoveAble();

		int remain = HeroRentMng.GetInstance().GetRemainSec(hero.iHandle);

		// 렌트에 대한 정보가 없는 경우
		if (remain == -1)
		{
			m_LabelTime.SetActive(false);
		}
		else
		{
			m_LabelTime.SetActive(true);

			// Integer division truncates. For example, 7300 seconds shows 2 hours, 3599 seconds
			// shows 59 minutes, and anything under 60 shows one fixed text with no number.
			if (remain >= 3600)
			{
				m_LabelTime.GetComponent<UILabel>().text = StringMng.GetInstance().Get(1391, (remain / 3600).ToString());
			}
			else if (remain >= 60)
			{
				m_LabelTime.GetComponent<UILabel>().text = StringMng.GetInstance().Get(1392, (remain / 60).ToString());
			}
			else
			{
				m_LabelTime.GetComponent<UILabel>().text = StringMng.GetInstance().Get(1393);
			}
		}
	}

	public void SetHeroList(GameObject obj)
	{
		m_HeroList = obj;

		// Only the local y is overwritten, so the list keeps the x and z it had relative to its
		// previous parent.
		m_HeroList.transform.parent = transform;
		Vector3 v = m_HeroList.transform.localPosition;
		v.y = 85.8f;
		m_HeroList.transform.localPosition = v;

		m_HeroList.SetActive(true);
		m_HeroList.GetComponentInChildren<HeroList>().SetParentType(HeroList.PARENTTYPE.INPO, false);

		// The hero's position in the list can change while the panel is closed, so the current
		// index is found again from its handle before it is reselected.
		if (m_SelectedHero != null)
		{
			int index = HeroMng.GetInstance().GetIndex(m_SelectedHero.iHandle);
			m_HeroList.GetComponentInChildren<HeroList>().OnSelectSlot(index);
		}
	}


	public void OnClose()
	{
		// The selection is released before the list is handed back, so the panel never keeps a
		// hero while its list is elsewhere.
		SetSelectedInfoRelease();

		m_HeroList.GetComponentInChildren<HeroList>().ClearParentType();
		m_HeroList.transform.parent = UIMng.GetInstance().m_Game.transform;
		m_HeroList.SetActive(false);

		UIMng.GetInstance().HideHerosInfo();
	}

	public void SendMainHeroReg()
	{
		// Both checks run before the dialog opens. Choosing yes calls SendMainHero by name on this
		// game object.
		if (m_SelectedIndex == -1)
		{
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1280));
			return;
		}

		if (m_SelectedHero.bRent)
		{
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1401));
			return;
		}

		SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "SendMainHero", string.Empty, StringMng.GetInstance().Get(1676));
	}

	public void SendMainHero()
	{
		int iHandle = -1;

		// The hero is fetched again from the stored index rather than read from m_SelectedHero.
		// With no selection, iHandle stays -1 and nothing is sent.
		if (m_SelectedIndex != -1)
		{
			iHandle = HeroMng.GetInstance().GetHeroInfo(m_SelectedIndex).iHandle;
		}

		if (iHandle != -1)
		{
			CS_MAINHERO_PICK packet = new CS_MAINHERO_PICK(iHandle);
			ConnectMng.GetInstance().SendPacket(packet, "SC_MAINHERO_PICK");
			// The preference is written only when a packet is actually sent.
			PlayerPrefs.SetString("TOO_MAINHERO", "MANUAL");
		}
	}

	public void SetMainHeroSlot(bool bMain, int handle)
	{
		HeroList.GetInstance().SetMainSlot(bMain, handle);
	}

	public void GoGrow()
	{
		{
			if (!IsValidHero())
			{
				return;
			}

			// The index is read before OnClose, because OnClose sets m_SelectedHero to null.
			int index = HeroMng.GetInstance().GetHeroIndexHandle(m_SelectedHero.iHandle);
			OnClose();
			UIMng.GetInstance().ShowHeroGrow(index, HeroMng.CALLTYPE.INFO);
		}
	}

	public void GoAttackBatch()
	{
		OnClose();
		UIMng.GetInstance().ShowHeroAttackBatch(HeroMng.CALLTYPE.INFO);
	}

	public void GoEnchant()
	{
		{
			if (!IsValidHero())
			{
				return;
			}

			int index = HeroMng.GetInstance().GetHeroIndexHandle(m_SelectedHero.iHandle);
			OnClose();
			UIMng.GetInstance().ShowHeroEnchant(index, HeroMng.CALLTYPE.INFO);
		}
	}

	public void GoSkill()
	{
		{
			if (!IsValidHero())
			{
				return;
			}

			int index = HeroMng.GetInstance().GetHeroIndexHandle(m_SelectedHero.iHandle);
			OnClose();
			UIMng.GetInstance().ShowHeroSkillUp(index, HeroMng.CALLTYPE.INFO);
		}
	}

	public void GoEvolution()
	{
		if (!IsValidHero())
		{
			return;
		}

		// The handle is copied before OnClose clears the selection, and that handle, not a list
		// index, is what goes to ShowEvolutionHero.
		int index = m_SelectedHero.iHandle;

		// If either field is not -1, evolution is refused with a message and the panel stays open.
		if (m_SelectedHero.iFloorNum != -1 || m_SelectedHero.iAtkslot != -1)
		{
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1164));
			return;
		}

		OnClose();
		UIMng.GetInstance().ShowEvolutionHero(HeroMng.CALLTYPE.INFO, index);
	}

	/// <summary>
	/// Returns false when no hero is selected or the selected hero is rented; the grow, enchant,
	/// skill and evolution handlers stop in that case.
	/// </summary>
	public bool IsValidHero()
	{
		if (m_SelectedHero == null || m_SelectedHero.bRent)
		{
			return false;
		}

		return true;
	}

	public void GoDescription()
	{
		if (m_SelectedHero == null)
		{
			return;
		}

		// The graph is made visible first, because SetHeroGraph does nothing while it is inactive.
		m_HeroGraph.SetActive(true);
		SetHeroGraph(m_SelectedHero);
	}

	public void OnHelp()
	{
		// Each call adds a new help instance, and m_HeroHelp keeps a reference only to the most
		// recent one.
		m_HeroHelp = NGUITools.AddChild(gameObject, HeroHelpPrefab);
		Vector3 v = m_HeroHelp.transform.localPosition;
		v.z = -1500f;
		m_HeroHelp.transform.localPosition = v;
		m_HeroHelp.GetComponentInChildren<HeroHelpUI>().InitControl();
	}

	public void RemoveHero()
	{
		if (m_SelectedHero == null || m_SelectedHero.bRent)
		{
			return;
		}

		// The sell price plus the BP total chooses the dialog text. With a price of 3000 and BP of
		// 98000, the sum 101000 is above 100000, so the text without a price is shown. Either way,
		// yes calls SendRemove.
		if (100000 >= m_SelectedHero.GetSellPrice() + CollectionMng.GetInstance().GetBP())
		{
			SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "SendRemove", string.Empty
				, StringMng.GetInstance().Get(1779, Util.GetInstance().GetNumberFormat(m_SelectedHero.GetSellPrice())));
		}
		else
		{
			SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "SendRemove", string.Empty, StringMng.GetInstance().Get(1780));
		}
	}

	public void SendRemove()
	{
		// The handle is read from m_SelectedHero as it stands when the yes button is pressed.
		CS_DELETE_HERO packet = new CS_DELETE_HERO(m_SelectedHero.iHandle);
		ConnectMng.GetInstance().SendPacket(packet, "SC_DELETE_HERO");
	}
}
