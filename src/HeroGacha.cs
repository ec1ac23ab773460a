/*
 * Plays a hero summon sequence, then lays out the summoned heroes as a grid of cards. StartGacha
 * drives a timed loop: RunGacha plays the summon effect, and 3.5 seconds later ShowHeroCard shows
 * one hero with a grade effect and schedules the next round from that effect's lifetime. After the
 * last hero, or when the player skips, OnSkip tears down the effects and timers. SetNewHeroList
 * then reveals the result cards one by one, every 0.15 seconds. InitControl must run first,
 * because it creates the single card and the eleven result slots and caches the effect anchors and
 * button positions the other methods use.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroGacha : MonoBehaviour {
	/// <summary>
	/// Only these three result sizes have slot layouts, and SetCardPosition rejects any other
	/// count.
	/// </summary>
	const int GachaCount11 = 11;
	const int GachaCount5 = 5;
	const  int GachaCount1 = 1;	
	Vector3 posGacha;	
	Vector3 posNormal;
	Vector3 posRare;
	Vector3 posSR;
	Vector3 posUR;
	Vector3 posHSR;
	Vector3 posHUR;
	Transform m_HeroCard;
	GameObject m_SfxGacha;
	GameObject m_SfxCard;
	/// <summary>
	/// Index of the hero being summoned in m_HeroList, or -1 while no summon sequence is running.
	/// </summary>
	int m_curGacha = -1;
	List<HeroMng.HeroTable> m_HeroList;
	public enum GachaType {NONE, BP, CR, MIX, ITEM,EVOLUTION, RENT};
	GachaType m_Type;

	public GameObject m_HeroSlotBase;
	public GameObject m_HeroGachaSlotPrefab;
	/// <summary>
	/// The eleven result slots are built once in InitControl and reused for every pull, so smaller
	/// pulls use only the first entries.
	/// </summary>
	GameObject[] m_HeroGachaSlot = new GameObject[GachaCount11];
	Vector3[] SlotPos11 = new Vector3[GachaCount11];		
	Vector3[] SlotPos5 = new Vector3[GachaCount5];
	Vector3 SlotPos1 = new Vector3(0f, 0f, -30f);
	Vector2 startPos11 = new Vector2(-277.4699f, 214.9649f);
	Vector2 startPos5 = new Vector2(-197.4798f, 122.9959f);
	/// <summary>
	/// InitSlotPos subtracts the negative X gap, so each column moves 185 units to the right, while
	/// each row moves 215 units down.
	/// </summary>
	float SlotGapX = -185f;
	float SlotGapY = -215f;	
	/// <summary>
	/// Delay in seconds before the first result card and between each later card.
	/// </summary>
	float m_CardRepeateTime = 0.15f;
	GameObject m_HeroRePullBtn;

	List<HeroMng.HeroTable> m_NewTabel;
	int ShowCount;
	/// <summary>
	/// X position of the close button, captured in InitControl and restored whenever the re-pull
	/// button is shown beside it.
	/// </summary>
	float m_CloseBtnPos;

	bool m_bFreeTypeGacha =false;
	
	Vector3 vClosePos = new Vector3(0f,0f,0f);

	public void SetFreeTypeGacha(bool bFlag)
	{
		m_bFreeTypeGacha = bFlag;
	}

	/// <summary>
	/// Computes the grid positions once. The 11 layout uses four columns, and its third row of
	/// three is shifted right by 92.5 to sit centered. For i = 9, x = -277.4699 + 185 + 92.5 =
	/// 0.0301 and y = 214.9649 - 2 * 215 = -215.0351. The 5 layout uses three columns, and its
	/// second row of two is shifted the same way.
	/// </summary>
	void InitSlotPos()
	{	
		for(int i=0; i<GachaCount11; i++)
		{
			SlotPos11[i].z = -30f;
			SlotPos11[i].x = startPos11.x - ((i%4) * SlotGapX);
			SlotPos11[i].y = startPos11.y + ((i/4) * SlotGapY);

			if((i/4) == 2)
				SlotPos11[i].x -= -92.5f;
		}

		for(int i=0; i<GachaCount5; i++)
		{
			SlotPos5[i].z = -30f;
			SlotPos5[i].x = startPos5.x - ((i%3) * SlotGapX);
			SlotPos5[i].y = startPos5.y + ((i/3) * SlotGapY);

			if((i/3) == 1)
				SlotPos5[i].x -= -92.5f;
		}
	}

	/// <summary>
	/// Moves the first nCount slots into the matching layout; any other count only logs an error
	/// and leaves the slots where they were.
	/// </summary>
	void SetCardPosition(int nCount)
	{
		if(nCount == GachaCount11)
		{
			for (int i = 0; i < GachaCount11; i++)
			{
				m_HeroGachaSlot [i].transform.localPosition = SlotPos11 [i];
			}
		}
		else if(nCount == GachaCount5)
		{
			for (int i = 0; i < GachaCount5; i++)
			{
				m_HeroGachaSlot [i].transform.localPosition = SlotPos5 [i];
			}
		}
		else if(nCount == GachaCount1)
		{
			for (int i = 0; i < GachaCount1; i++)
			{
				m_HeroGachaSlot [i].transform.localPosition = SlotPos1;
			}
		}
		else
		{
			Debug.LogError("HeroGacha.SetCardPosition Error");
		}
	}
	
	/// <summary>
	/// Shows the result screen once the summon sequence ends or is skipped, then starts revealing
	/// the cards.
	/// </summary>
	public void SetNewHeroList()
	{
		this.transform.FindChild("Button-Close").gameObject.SetActive(true);
		this.transform.FindChild("Button-RePull").gameObject.SetActive(true);
		// Pull types without a re-pull option, and free pulls, hide the re-pull button and center
		// the close button at x = 0.
		if(m_Type == GachaType.MIX || m_Type == GachaType.ITEM || m_Type == GachaType.EVOLUTION || m_Type == GachaType.RENT || m_bFreeTypeGacha)
		{
			m_HeroRePullBtn.SetActive(false);			
			vClosePos =  this.transform.FindChild("Button-Close").localPosition;
			vClosePos.x = 0f;
			this.transform.FindChild("Button-Close").localPosition = vClosePos;
		}
		else
		{
			vClosePos = this.transform.FindChild("Button-Close").localPosition;
			vClosePos.x = m_CloseBtnPos;
			this.transform.FindChild("Button-Close").localPosition = vClosePos;	
			m_HeroRePullBtn.SetActive (true);
			// During the tutorial the re-pull button stays visible but cannot be clicked.
			if (NewTutorialMng.bRunning) {
				m_HeroRePullBtn.GetComponent<UIButton> ().isEnabled = false;
			} else {
				m_HeroRePullBtn.GetComponent<UIButton> ().isEnabled = true;
			}
		}

		// 최초 뽑기 튜토리얼 처리
		if(NewTutorialMng.bRunning && m_Type != GachaType.EVOLUTION)
		{
			// The tutorial overlay is shown and its button is animated; StartGacha pointed that
			// button at the gacha tutorial object.
			this.transform.FindChild("Tutorial").gameObject.SetActive (true);
			NewTutorialMng.GetInstance().TweenStart(this.transform.FindChild("Tutorial").FindChild("Button").gameObject);
		}
		// 최초 진화 튜토리얼 처리
		else if(NewTutorialMng.bRunning && m_Type == GachaType.EVOLUTION)
		{
			// In the evolution tutorial the re-pull button is hidden and the close and tutorial
			// buttons are centered. The touch cursor moves to x = 100, and the tutorial button is
			// redirected to call CloseEvolution on the evolution tutorial object.
			m_HeroRePullBtn.SetActive (false);
			vClosePos =  this.transform.FindChild("Button-Close").localPosition;
			vClosePos.x = 0f;
			this.transform.FindChild("Button-Close").localPosition = vClosePos;
			NewTutorialMng.GetInstance().TweenStart(this.transform.FindChild("Tutorial").FindChild("Button").gameObject);

			this.transform.FindChild("Tutorial").gameObject.SetActive (true);
			vClosePos =  this.transform.FindChild("Tutorial").FindChild("Button").localPosition;
			vClosePos.x = 0f;
			this.transform.FindChild("Tutorial").FindChild("Button").localPosition = vClosePos;
			vClosePos =  this.transform.FindChild("Tutorial").FindChild("TouchCursor").localPosition;
			vClosePos.x = 100f;
			this.transform.FindChild("Tutorial").FindChild("TouchCursor").localPosition = vClosePos;
			this.transform.FindChild("Tutorial").FindChild("Button").GetComponent<UIButtonMessage>().target = NewTutorialMng.GetInstance().GetHeroEvolutionTutorial();
			this.transform.FindChild("Tutorial").FindChild("Button").GetComponent<UIButtonMessage>().functionName = "CloseEvolution";		
		}
		
        // The slot layout follows the size of the list fetched here.
        m_NewTabel = HeroMng.GetInstance().GetNewHeroList();
		this.SetCardPosition(m_NewTabel.Count);
		this.ShowCount = 0;

		// SetNewSlot runs every m_CardRepeateTime seconds and cancels itself after the last card.
		InvokeRepeating("SetNewSlot", m_CardRepeateTime, m_CardRepeateTime);
	}
	
	/// <summary>
	/// Reveals the next result card with a sound and a scale tween. Each slot is renamed to its
	/// hero's handle, and OnSelectSlot parses an int from the name it receives.
	/// </summary>
	void SetNewSlot()
	{
		SoundMng.GetInstance().PlaySound("hero_getnmove");
		m_HeroGachaSlot[ShowCount].name = m_NewTabel[ShowCount].iHandle.ToString();
		m_HeroGachaSlot[ShowCount].gameObject.SetActive(true);
		HeroMng.GetInstance().SetHeroSlot(m_HeroGachaSlot[ShowCount].transform, m_NewTabel[ShowCount]);
		m_HeroGachaSlot[ShowCount].transform.GetComponent<TweenScale>().Reset();
		m_HeroGachaSlot[ShowCount].transform.GetComponent<TweenScale>().Play(true);

		ShowCount++;	
		// Repetition stops after the last card; for a 5-pull that is the fifth call, 5 * 0.15 =
		// 0.75 seconds after the result screen opens.
		if(ShowCount == m_NewTabel.Count)
		{
			CancelInvoke("SetNewSlot");
		}
	}
	
	/// <summary>
	/// Hides all eleven slots, whatever the size of the last pull.
	/// </summary>
	void HideSlots()
	{
		for(int i=0; i<GachaCount11; i++)
		{
			m_HeroGachaSlot[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// 다시뽑기 확인하기
	/// </summary>
	public void OnRePull()
    {
		string strTemp = StringMng.GetInstance().Get(1275);	
        // A Yes answer calls SendRePull on this object by name.
        SceneMng.GetInstance().ShowMessageBoxYesNo(this.gameObject, "SendRePull", string.Empty, strTemp);
	}
	
	/// <summary>
	/// 용병 뽑기 다시하기
	/// </summary>
	public void SendRePull()
	{
		// Requests a new pull through the purchase panel; Skip then stops the current effects and
		// timers, and no result screen is opened here.
		PanelHeroBuy.SendPullHero ();
		
		Skip ();
	}

	void SetStaticLabel()
	{
		//닫기
		this.transform.FindChild("Button-Close").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1053);
		//다시 뽑기
		this.transform.FindChild("Button-RePull").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1136);
	}
	
	/// <summary>
	/// Must run once before StartGacha or SetNewHeroList.
	/// </summary>
	public void InitControl()
	{
		this.transform.FindChild("Button_Skip").GetComponent<UIButtonMessage>().target = gameObject;
		
		// World positions of the effect anchors, used when spawning the summon and grade effects.
		posGacha = this.transform.FindChild ("FxPos_Gotcha").position;		
		posNormal = this.transform.FindChild ("FxPos_N").position;
		posRare = this.transform.FindChild ("FxPos_R").position;
		posSR = this.transform.FindChild ("FxPos_SR").position;
		posUR = this.transform.FindChild ("FxPos_UR").position;
		posHSR = this.transform.FindChild ("FxPos_HSR").position;
		posHUR = this.transform.FindChild ("FxPos_HUR").position;
		
		GameObject card = this.transform.FindChild ("HeroCardRoot").gameObject;
		m_HeroCard = NGUITools.AddChild (card ,m_HeroSlotBase).transform;
		m_HeroCard.GetComponent<HeroCard> ().Init (CARD_TYPE.NORMAL);
		m_HeroCard.localPosition = this.transform.FindChild ("CardPos").localPosition;
		m_HeroCard.gameObject.SetActive (false);
		
		for(int i=0; i<GachaCount11; i++)
		{
			// Each slot gets its own parent holding a UIPanel, placed at the local origin with
			// identity rotation and scale and on this object's layer.
			GameObject newGO = new GameObject();
			newGO.AddComponent("UIPanel");
			Transform tr = newGO.transform;
			tr.parent = this.transform;
			tr.localPosition = Vector3.zero;
			tr.localRotation = Quaternion.identity;
			tr.localScale = Vector3.one;
			newGO.layer = gameObject.layer;
			
			this.m_HeroGachaSlot[i] = NGUITools.AddChild(newGO, m_HeroGachaSlotPrefab);			
			this.m_HeroGachaSlot[i].GetComponent<HeroCard> ().Init (CARD_TYPE.TWEEN);
		}		
		// Slots start hidden; InitSlotPos only fills the position arrays, and SetCardPosition
		// applies them later.
		HideSlots();
		InitSlotPos();
		
		//버튼 처리
		this.transform.FindChild("Button-Close").GetComponent<UIButtonMessage>().target = UIMng.GetInstance().gameObject;
		this.transform.FindChild ("Button-RePull").GetComponent<UIButtonMessage> ().target = this.gameObject;
		this.m_HeroRePullBtn = this.transform.FindChild ("Button-RePull").gameObject;
		// Saved before any pull can move the close button to x = 0.
		this.m_CloseBtnPos = this.transform.FindChild ("Button-Close").localPosition.x;
		this.SetStaticLabel ();
	}
	
	/// <summary>
	/// Starts a summon sequence of the given type. It resets the tutorial overlay, stops any result
	/// reveal still running and leaves only the skip button visible.
	/// </summary>
	public void StartGacha(GachaType type)
	{
		this.transform.FindChild("Tutorial").FindChild("Button").GetComponent<UIButtonMessage>().target = NewTutorialMng.GetInstance().GetGachaTutorial();	
		this.transform.FindChild("Tutorial").gameObject.SetActive(false);
		
		CancelInvoke("SetNewSlot");
		HideSlots();
		this.transform.FindChild ("Button_Skip").gameObject.SetActive (true);
		this.transform.FindChild ("Button-Close").gameObject.SetActive (false);
		this.transform.FindChild ("Button-RePull").gameObject.SetActive (false);
		
		// Heroes are shown in this list's order, and m_curGacha starts at its first entry.
		m_HeroList = HeroMng.GetInstance ().GetNewHeroList ();
		m_Type = type;
		m_curGacha = 0;
		RunGacha ();
	}
	
	/// <summary>
	/// One summon step: hide the previous card, play the summon sound and effect (80037 for BP
	/// pulls, 80038 otherwise), then show the card 3.5 seconds later.
	/// </summary>
	void RunGacha()
	{	
		m_HeroCard.gameObject.SetActive (false);
		
		m_SfxGacha = null;
		SoundMng.GetInstance ().PlaySound ("hero_summon");
		if (m_Type == GachaType.BP) {
			m_SfxGacha = ObjectMng.GetInstance ().CreateSfx (80037, posGacha);
		} else {
			m_SfxGacha = ObjectMng.GetInstance ().CreateSfx (80038, posGacha);
		}
		
		Invoke ("ShowHeroCard", 3.5f);
	}
	
	/// <summary>
	/// Shows the current hero and chooses the next step. The wait comes from the grade effect's
	/// lifetime, so in a 5-pull each hero takes 3.5 seconds plus that lifetime. The last hero waits
	/// one extra second before OnSkip opens the result screen.
	/// </summary>
	void ShowHeroCard()
	{
		ShowGradeEffect ();
		
		float lifeTime = m_SfxCard.GetComponent<CSfx>().GetLifeTime();	
		
		m_HeroCard.gameObject.SetActive (true);
		HeroMng.GetInstance ().SetHeroSlot (m_HeroCard, m_HeroList [m_curGacha]);
		
		m_curGacha++;
		if(m_curGacha == m_HeroList.Count)
		{
			Invoke ("OnSkip", lifeTime + 1f);
		}
		else 
		{
			Invoke ("RunGacha", lifeTime);
		}
	}
	
	/// <summary>
	/// Picks the grade effect and its anchor from the current hero's grade; an unknown grade logs
	/// the hero handle and leaves m_SfxCard null.
	/// </summary>
	void ShowGradeEffect()
	{
		SoundMng.GetInstance ().PlaySound ("hero_getnmove");
		m_SfxCard = null;
		HeroMng.HERO_GRADE grade = m_HeroList [m_curGacha].m_HeroXML.Hero_Grade;
		if (grade == HeroMng.HERO_GRADE.N) {
			m_SfxCard = ObjectMng.GetInstance ().CreateSfx (80021, posNormal);
		} 
		else if (grade == HeroMng.HERO_GRADE.R) {
			m_SfxCard = ObjectMng.GetInstance ().CreateSfx (80022, posRare);
		} 
		else if (grade == HeroMng.HERO_GRADE.SR) {
			m_SfxCard = ObjectMng.GetInstance ().CreateSfx (80023, posSR);
		} 
		else if (grade == HeroMng.HERO_GRADE.HSR) {
			m_SfxCard = ObjectMng.GetInstance ().CreateSfx (80045, posHSR);
		} 
		else if (grade == HeroMng.HERO_GRADE.UR) {
			m_SfxCard = ObjectMng.GetInstance ().CreateSfx (80024, posUR);
		} 
		else if (grade == HeroMng.HERO_GRADE.HUR) {
			m_SfxCard = ObjectMng.GetInstance ().CreateSfx (80046, posHUR);
		} 
		else {
			Debug.LogError ("HeroGacha.ShowGradeEffect Error!! Hero Handle = " + m_HeroList [m_curGacha].iHandle);
			m_SfxCard = null;
		}
	}
	
	/// <summary>
	/// 무조건 비활성화 시키기
	/// </summary>
	void DisableGacha()
	{
		// Stops the summon loop at whatever step it is in by cancelling each pending step; the
		// SetNewSlot reveal timer is left running.
		m_HeroCard.gameObject.SetActive (false);
		m_curGacha = -1;
		
		CancelInvoke ("RunGacha");
		CancelInvoke ("ShowHeroCard");
		CancelInvoke ("OnSkip");	
		this.transform.FindChild ("Button_Skip").gameObject.SetActive (false);
	}

	/// <summary>
	/// Closes the result screen and stops both timers. Item pulls then return to the inventory, and
	/// evolution pulls outside the tutorial return to hero evolution; the type resets to NONE.
	/// </summary>
	public void OnClose()
	{
		UIMng.GetInstance ().HideHeroGachaInfo ();
		DisableGacha();
		CancelInvoke ("SetNewSlot");
		HideSlots ();
		if (m_Type == GachaType.ITEM)
			UIMng.GetInstance ().ShowInventory ();
		else if (m_Type == GachaType.EVOLUTION && !NewTutorialMng.bRunning)
			UIMng.GetInstance ().ShowEvolutionHero (HeroMng.CALLTYPE.KEEP);

		m_Type = GachaType.NONE;
	}

	/// <summary>
	/// 결과 출력하기
	/// </summary>
	void EnableGachaResult()
	{
		// Same teardown as DisableGacha except that the summoned card is left as it is; Skip,
		// which OnSkip calls first, has already hidden it.
		m_curGacha = -1;
		
		CancelInvoke ("RunGacha");
		CancelInvoke ("ShowHeroCard");
		CancelInvoke ("OnSkip");	
		this.transform.FindChild ("Button_Skip").gameObject.SetActive (false);

		SetNewHeroList ();
	}

	void Skip()
	{
		// Effects are force-destroyed so a skipped sequence leaves none playing; the checks cover
		// steps where no effect exists yet.
		if(m_SfxCard) {
			m_SfxCard.GetComponent<CSfx>().ForceDestroy();
		}
		if(m_SfxGacha) {
			m_SfxGacha.GetComponent<CSfx>().ForceDestroy();
		}
		m_SfxCard = null;
		m_SfxGacha = null;
		
		DisableGacha ();
	}

	/// <summary>
	/// Called by the skip button and by the last ShowHeroCard step, and ends on the result screen
	/// either way.
	/// </summary>
	public void OnSkip()
	{
		Skip ();
		EnableGachaResult ();
	}

	public void OnSelectSlot(string name)
	{
		// The name is parsed as a hero handle; a non-numeric name makes int.Parse throw.
		UIMng.GetInstance ().ShowHeroGachaInfo (int.Parse (name));
	}
}
