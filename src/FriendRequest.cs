/*
 * Drives the friend-request tab. SetData asks the server for request mail, and SetRequestList
 * fills a key-to-data map and a row-order key list for the draggable panel, which calls
 * SetGridData per row. AgreeFriend sends an accept or decline built from SocialMng's request list.
 * SetAgree later removes the handled row. The Facebook invite button is shown only for Facebook
 * users.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendRequest : MonoBehaviour {

	public GameObject RequestItem;

	private GameObject m_Label;

	private UIDraggablePanel2 m_DragScript;
	private Dictionary<int, SocialMng.FriendData> m_RequestList = new Dictionary<int, SocialMng.FriendData>();
	/// <summary>
	/// Row order: entry i is the request key shown in row i.
	/// </summary>
	private List<int> m_IndexList = new List<int>();

	public void InitControl()
	{
		m_Label = transform.FindChild("Label_Explain").gameObject;
		m_Label.GetComponent<UILabel>().text = StringMng.GetInstance().Get(1297);
		
		m_DragScript = transform.FindChild("PanelItems").GetComponent<UIDraggablePanel2>();

		//Facebook
		if(WelvevioCallback.IsFacebookUser())
		{
			// Routes the button's message to this object (RequestFacebook).
			transform.FindChild("Button_Facebook").GetComponent<UIButtonMessage>().target = gameObject;
		}
		else
		{
			// Hidden for non-Facebook users.
			transform.FindChild("Button_Facebook").gameObject.SetActive(false);
		}
	}

	public void SetData()
	{
		CS_MAIL_FRIEND_LIST _packet = new CS_MAIL_FRIEND_LIST();
		ConnectMng.GetInstance().SendPacket(_packet, new string[1]{"SC_MAIL_FRIEND_LIST"});
	}

	public void SetRequestList(Dictionary<int, SocialMng.FriendData> list)
	{
		// Clearing first keeps AddRequestList's Dictionary.Add from throwing on keys already
		// present.
		ClearList();

		foreach(KeyValuePair<int, SocialMng.FriendData> data in list)
		{
			AddRequestList(data.Key, data.Value);
		}

		m_DragScript.Init(m_RequestList.Count, SetGridData);

		// Uses the incoming count, which matches the map after filling unless keys repeat.
		SetLabel(list.Count);
	}

	private void SetGridData(UIListItem item, int index)
	{		
		item.Target.GetComponent<FriendRequestData>().SetPrefabData(m_IndexList[index].ToString(), StringMng.GetInstance().SumString("Lv", m_RequestList[m_IndexList[index]].Level), 
		                                                         m_RequestList[m_IndexList[index]].Name, 
		                                                         HeroMng.GetInstance().GetHeroImage(m_RequestList[m_IndexList[index]].HeroID),
		                                                         HeroMng.GetInstance().GetGradeColor(m_RequestList[m_IndexList[index]].HeroID));
	}

	void SetLabel(int count)
	{
		if(count == 0)
		{
			m_Label.SetActive(true);
		}
		else
		{
			m_Label.SetActive(false);
		}
	}

	public void AddRequestList(int key, SocialMng.FriendData data)
	{
		// Throws on a key already in the map.
		m_RequestList.Add(key, data);
		m_IndexList.Add(key);
	}

	private void ClearList()
	{
		m_IndexList.Clear();
		m_DragScript.RemoveAll();

		m_RequestList.Clear();

		Util.GetInstance().Optimization();
	}

	public void SetAgree(int key, bool bSucc)
	{
		if(m_RequestList.ContainsKey(key))
		{
			for(int i = 0; i < m_IndexList.Count; ++i)
			{
				if(m_IndexList[i] == key)
				{
					// The row is removed and the panel is rebuilt with the shorter count before
					// the map entry is dropped.
					m_IndexList.RemoveAt(i);
					m_DragScript.Init(m_IndexList.Count, SetGridData);
				}
			}
			m_RequestList.Remove(key);
		}
		else
		{
			Debug.LogError("FriendRequest.SetAgree Not Fount Key : " + key);
		}

		// Shows the empty-list text once the last request is handled.
		SetLabel(m_RequestList.Count);
	}

	public void AgreeFriend(int key, bool bFlag)
	{
		Dictionary<int, SocialMng.FriendData> list = SocialMng.GetInstance().GetRequestList();
		if(list.ContainsKey(key))
		{
			SocialMng.FriendData data = list[key];

			// The request's mail key, friend key and name go with bFlag, which selects accept or
			// decline.
			CS_FRIEND_OK_NO _packet = new CS_FRIEND_OK_NO(data.MailKey, data.FriendKey, data.Name, bFlag);
			ConnectMng.GetInstance().SendPacket(_packet, new string[1]{"SC_FRIEND_OK_NO"});
		}
		else
		{
			Debug.LogError("FriendRequest.AgreeFriend Not Fount Key : " + key);
		}
	}

	public void ShowInfo(int key)
	{
		Dictionary<int, SocialMng.FriendData> list = SocialMng.GetInstance().GetRequestList();
		if(list.ContainsKey(key))
		{
			// A HeroHandle of 0 means there is no hero to show, so message 1300 appears instead.
			if(list[key].HeroHandle == 0)
			{
				SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1300));
			}
			else
			{
				CS_FRIENDHERO _packet = new CS_FRIENDHERO(list[key].HeroHandle);
				ConnectMng.GetInstance().SendPacket(_packet, new string[1]{"SC_FRIENDHERO"});					
			}
		}
		else
		{
			Debug.LogError("FriendRequest.ShowInfo Not Fount Key : " + key);
		}
	}

	void RequestFacebook()
	{
		WelvevioCallback.ShowFacebookInvite();
	}
}
