/*
 * Shows an event popup for either the invade or the infinite event. Awake caches the labels and
 * binds the close button. InitControl, which writes to those labels and so must come after Awake,
 * fills titles, date, eight reward entries and a hero card. Ticking the checkbox stores a flag for
 * today and this event type in PlayerPrefs and destroys the popup.
 */
using System;
using UnityEngine;

public class PanelEvent : MonoBehaviour
{
	private UILabel m_Title;
	private UILabel m_SubTitle;
	private UILabel m_Date;
	private UILabel m_RewardTitle;
	private UILabel m_LabelAddDamage;
	private UILabel m_Once;

	private TYPE m_Type;

	/// <summary>
	/// Count of reward entries; both id arrays and the children EventItem001 to EventItem008 must
	/// match it.
	/// </summary>
	private const int nMaxItem = 8;
	private GameObject[] m_Items = new GameObject[nMaxItem];

	public enum TYPE : int
	{
		INVADE = 0,
		INFINITE
	}
	
	// Use this for initialization
	void Awake () 
	{
		m_Title = transform.FindChild("Panel").FindChild("Label_Title").GetComponent<UILabel>();
		m_SubTitle = transform.FindChild("Panel").FindChild("Label_Message1").GetComponent<UILabel>();
		m_Date = transform.FindChild("Panel").FindChild("Label_Message2").GetComponent<UILabel>();
		m_RewardTitle = transform.FindChild("Panel").FindChild("Label_Message3").GetComponent<UILabel>();
		m_LabelAddDamage = transform.FindChild("Panel").FindChild("Label_Message4").GetComponent<UILabel>();
		m_Once = transform.FindChild("Panel").FindChild("CheckBox").FindChild("Label").GetComponent<UILabel>();

		transform.FindChild("Panel").FindChild("Button-Close").GetComponent<UIButtonMessage>().target = gameObject;
	}

	void OnOnce(bool bChk)
	{
		// Unticking does nothing; only ticking stores the flag and closes the popup.
		if(bChk)
		{
			// The key is today's date at midnight as a string followed by the type name, e.g. the
			// date text plus "INFINITE"; PlayerPrefs.Save writes it out at once.
			DateTime dateTime = DateTime.Now.Date;
			string stringDate = dateTime.ToString();
			stringDate = StringMng.GetInstance().SumString(stringDate, m_Type.ToString());
			PlayerPrefs.SetInt( stringDate, 1 ); 
			PlayerPrefs.Save();

			Quit();
		}
	}

	void Quit()
	{
		Destroy(gameObject);
	}

	public void InitControl(TYPE type, string strDate, int nHeroId)
	{
		m_Type = type;

		// Any type other than INFINITE gets the invade texts.
		if(m_Type == TYPE.INFINITE)
		{
			m_Title.text = StringMng.GetInstance().Get(Language.EVENT_TITLE_INFINITE);
			m_SubTitle.text = StringMng.GetInstance().Get(Language.EVENT_SUBTITLE_INFINITE);
			m_RewardTitle.text = StringMng.GetInstance().Get(Language.EVENT_REWARD_TITLE_INFINITE);
			m_LabelAddDamage.text = StringMng.GetInstance().Get(Language.EVENT_RANK_ADD_DAMAGE, 
																StringMng.GetInstance().Get(Language.EVENT_TEXT_INFINITE));
		}
		else
		{
			m_Title.text = StringMng.GetInstance().Get(Language.EVENT_TITLE);
			m_SubTitle.text = StringMng.GetInstance().Get(Language.EVENT_SUBTITLE);
			m_RewardTitle.text = StringMng.GetInstance().Get(Language.EVENT_REWARD_TITLE);
			m_LabelAddDamage.text = StringMng.GetInstance().Get(Language.EVENT_RANK_ADD_DAMAGE, 
																StringMng.GetInstance().Get(Language.EVENT_TEXT_INVADE));
		}

		m_Date.text = StringMng.GetInstance().Get(Language.EVENT_DATE, strDate);
		m_Once.text = StringMng.GetInstance().Get(Language.NOTICE_TO_END);

		// Both event types show the same eight titles and descriptions.
		int[] titleIds = new int[nMaxItem] {	Language.INF_EVENT_1_TITLE, 
											Language.INF_EVENT_2_TITLE,
											Language.INF_EVENT_3_TITLE,
											Language.INF_EVENT_4_TITLE,
											Language.INF_EVENT_5_TITLE,
											Language.INF_EVENT_6_TITLE,
											Language.INF_EVENT_7_TITLE,
											Language.INF_EVENT_8_TITLE
											};

		int[] descriptionIds = new int[nMaxItem] {	Language.INF_EVENT_1,
											Language.INF_EVENT_2,
											Language.INF_EVENT_3,
											Language.INF_EVENT_4,
											Language.INF_EVENT_5,
											Language.INF_EVENT_6,
											Language.INF_EVENT_7,
											Language.INF_EVENT_8
											};

		for(int i=0; i<m_Items.Length; ++i)
		{
			// For i from 0 to 7 this builds "EventItem001" up to "EventItem008".
			string strName = "EventItem00" + (i+1).ToString();
			m_Items[i] = transform.FindChild("Panel").FindChild("Quest Log").FindChild("SubPanel").FindChild("Table").FindChild(strName).gameObject;
			m_Items[i].transform.FindChild("Label - Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(titleIds[i]);
			m_Items[i].transform.FindChild("Label - Description").GetComponent<UILabel>().text = StringMng.GetInstance().Get(descriptionIds[i]);
		}
		// The table is laid out again after its label texts change.
		transform.FindChild("Panel").FindChild("Quest Log").FindChild("SubPanel").FindChild("Table").GetComponent<UITable>().repositionNow = true;

		// Shows the hero for nHeroId as a normal card with an empty extra string.
		transform.FindChild("HeroCard").GetComponent<HeroCard>().SetCardData(HeroMng.GetInstance().GetGuessHero(nHeroId, 1, 1), CARD_TYPE.NORMAL ,string.Empty);
	}

	void Start ()
	{
	}
}
