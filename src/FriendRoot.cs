/*
 * Hosts the friend window with three tabs (friends, search, requests), each a panel whose own
 * script is set up from here. Tab buttons call OnFriend, OnSearch and OnRequest, which switch the
 * visible panel and ask that panel to load data. Friends and requests share a two-second throttle
 * that LateUpdate releases. The window also holds a hero info popup filled by ShowInfo and a
 * total-versus-limit friend count.
 */
using UnityEngine;
using System;

public class FriendRoot : MonoBehaviour {
	
	/// <summary>
	/// Indexed by FRIEND_TYPE, SEARCH_TYPE and REQUEST_TYPE (0, 1, 2).
	/// </summary>
	private GameObject[] m_Category = new GameObject[TYPE_MAX];
	private GameObject[] m_BtnArray = new GameObject[TYPE_MAX];
	/// <summary>
	/// -1 means no tab selected, so the first SelectRequest always applies.
	/// </summary>
	private int m_curType = -1;

	public GameObject HeroPrifab;
	private GameObject m_FriendInfo;
	private GameObject m_FriendPrefab;

	private const int FRIEND_TYPE = 0;
	private const int SEARCH_TYPE = 1;
	private const int REQUEST_TYPE = 2;
	private const int TYPE_MAX = 3;

	/// <summary>
	/// Seconds that must pass before friends or requests can be loaded again.
	/// </summary>
	private const int DELAY_TIME = 2;
	private DateTime m_beforeTime;
	/// <summary>
	/// False while the throttle is active; shared by the friends and requests tabs.
	/// </summary>
	private bool m_bEnableBtn = true;
			
	public void InitControl()
	{
		m_bEnableBtn = true;
		transform.FindChild("Label_Explain").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1360);

		m_Category[0] = transform.FindChild("PanelFriend").gameObject;
		m_BtnArray[0] = transform.FindChild("Button_Friend").gameObject;
		m_BtnArray[0].transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1284);
		m_BtnArray[0].GetComponent<UIButtonMessage>().target = gameObject;
		m_Category[0].GetComponent<FriendList>().InitControl();
		
		m_Category[1] = transform.FindChild("PanelSearch").gameObject;
		m_BtnArray[1] = transform.FindChild("Button_Search").gameObject;
		m_BtnArray[1].transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1285);
		m_BtnArray[1].GetComponent<UIButtonMessage>().target = gameObject;
		m_Category[1].GetComponent<FriendSearch>().InitControl();
		
		m_Category[2] = transform.FindChild("PanelRequest").gameObject;
		m_BtnArray[2] = transform.FindChild("Button_Request").gameObject;
		m_BtnArray[2].transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1309);
		m_BtnArray[2].GetComponent<UIButtonMessage>().target = gameObject;
		m_Category[2].GetComponent<FriendRequest>().InitControl();

		transform.FindChild("Button_Help").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;

		transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1287);

		InitInpo();

		// Opens on the friends tab, which also sends the first list request and starts the
		// throttle.
		OnFriend();
	}

	private void InitInpo()
	{
		m_FriendInfo = transform.FindChild("PanelInfo").gameObject;
		m_FriendInfo.transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
		
		// The hero card is created once here and reused by every ShowInfo call.
		m_FriendPrefab = NGUITools.AddChild(m_FriendInfo, HeroPrifab);
		m_FriendPrefab.transform.localPosition = m_FriendInfo.transform.FindChild("HeroPos").localPosition;		
		m_FriendPrefab.GetComponent<HeroCard>().Init(CARD_TYPE.NORMAL);

		m_FriendInfo.SetActive(false);
	}

	public void ShowInfo(SocialMng.FriendHeroInfo table)
	{
		m_FriendInfo.SetActive(true);

		Transform baseInfo = m_FriendInfo.transform.FindChild("HeroBaseInfo");
		
		baseInfo.FindChild("Label_Name").GetComponent<UILabel>().text = table.name;
		baseInfo.FindChild("Label_SkillLevel").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("Lv",table.skillLv);
		baseInfo.FindChild("Label_SkillName").GetComponent<UILabel>().text = table.skillName;
		baseInfo.FindChild("Label_SkillDesc").GetComponent<UILabel>().text = table.skillDesc;
		
		HeroMng.GetInstance().SetHeroSlot(m_FriendPrefab.transform, table);
	}

	public void SetData()
	{

	}
	
	private void SelectRequest(int type)
	{
		// Reselecting the current tab skips the panel refresh.
		if(m_curType == type)
		{
			return;
		}

		m_curType = type;

		SetCategory();
	}
	
	private void SetCategory()
	{
		for(int i = 0; i < TYPE_MAX; ++i)
		{//Backgrouond
			if(m_curType == i)
			{
				m_Category[i].SetActive(true);
				m_BtnArray[i].transform.FindChild("Background").GetComponent<UISprite>().spriteName = UiString.TabEnable_s;
			}
			else
			{
				m_Category[i].SetActive(false);
				m_BtnArray[i].transform.FindChild("Background").GetComponent<UISprite>().spriteName = UiString.TabsDisable_s;
			}
		}
	}

	public void LateUpdate()
	{
		if(!m_bEnableBtn)
		{
			// Releases the throttle once more than DELAY_TIME seconds pass; e.g. with loads at t
			// and t+1.5 s, the second one is blocked, and loading works again after t+2 s.
			if((DateTime.Now - m_beforeTime).TotalSeconds > DELAY_TIME)
			{
				m_bEnableBtn = true;
			}
		}	
	}

	public void OnFriend()
	{
		// The tab switches even when the throttle then blocks the data request.
		SelectRequest(0);

		if(!m_bEnableBtn)
			return;
		
		m_beforeTime = DateTime.Now;
		m_bEnableBtn = false;

		m_Category[FRIEND_TYPE].GetComponent<FriendList>().SetData();
	}

	public void OnSearch()
	{
		SelectRequest(1);
		// The search tab is not throttled and reloads on every press.
		m_Category[SEARCH_TYPE].GetComponent<FriendSearch>().SetData();
	}

	public void OnRequest()
	{
		SelectRequest(2);

		if(!m_bEnableBtn)
			return;
		
		m_beforeTime = DateTime.Now;
		m_bEnableBtn = false;

		m_Category[REQUEST_TYPE].GetComponent<FriendRequest>().SetData();
	}

	public void OnClose()
	{
		UIMng.GetInstance().HideFriend();
	}

	public GameObject GetSearchObj()
	{
		return m_Category[1];
	}
	
	public GameObject GetRequestObj()
	{
		return m_Category[2];
	}

	public GameObject GetFriendObj()
	{
		return m_Category[0];
	}

	public void OnCloseInfo()
	{
		m_FriendInfo.SetActive(false);
	}

	public void SetFriendCount()
	{
		int friendCount = SocialMng.GetInstance().GetFriendList().Count;
		int searchCount = SocialMng.GetInstance().GetShowList().Count;
		int requestCount = SocialMng.GetInstance().GetRequestList().Count;
		int totalFriendCount = friendCount+searchCount+requestCount ;

		// Limit is player level plus one, capped at 100; e.g. level 30 gives 31 and level 120
		// gives 100.
		int maxFriendCount = CollectionMng.GetInstance().GetPlayerLevel()+1 ;
		if(maxFriendCount > 100)
		{
			maxFriendCount = 100;
		}
		//1361 friendcount:%s/%s명
		transform.FindChild("Label_Count").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1361,totalFriendCount.ToString(),maxFriendCount.ToString());
	}

	public void OnHelp()
	{
		UIMng.GetInstance().ShowFriendHelp();
	}
	
}
