/*
 * Drives the friends tab. SetData asks the server for all friends, and SetFriendList fills a
 * key-to-data map plus a key list whose order sets the row order in the draggable panel. The panel
 * calls SetGridData to fill each row by index. A kick goes OnKick, then a confirm box, then
 * SendKick, and SetKick removes the row. OnInfo and OnHello look keys up in SocialMng's friend
 * list rather than in the local copy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FriendList : MonoBehaviour {

	public GameObject FriendItem;

	private GameObject m_Label;
	private UILabel m_SortKind;
	private GameObject m_SortAscend;
	private GameObject m_SortDescend;
	/// <summary>
	/// Holds the friend chosen in OnKick until SendKick runs, since SendKick takes no argument.
	/// </summary>
	private int m_curKey;

	private UIDraggablePanel2 m_DragScript;
	private GameObject m_DragPanel;
	private Dictionary<int, SocialMng.FriendData> m_FriendList = new Dictionary<int, SocialMng.FriendData>();
	/// <summary>
	/// Row order: entry i is the friend key shown in row i.
	/// </summary>
	private List<int> m_IndexList = new List<int>();

	public void InitControl()
	{
		m_Label = transform.FindChild("Label_Explain").gameObject;
		m_Label.GetComponent<UILabel>().text = StringMng.GetInstance().Get(1288);

		m_SortKind = transform.FindChild("Panel_kind").FindChild("Button_SortKind").FindChild("Label").GetComponent<UILabel>();
		m_SortAscend = transform.FindChild("Button_SortCending").FindChild("Ascend").gameObject;
		m_SortDescend = transform.FindChild("Button_SortCending").FindChild("Descend").gameObject;
		transform.FindChild("Panel_kind").FindChild("Button_SortKind").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_SortCending").GetComponent<UIButtonMessage>().target = gameObject;

		m_DragPanel = transform.FindChild("PanelItems").gameObject;
		m_DragScript = m_DragPanel.GetComponent<UIDraggablePanel2>();
	}

	public void SetData()
	{
		CS_ALL_FRIENDSLIST _packet = new CS_ALL_FRIENDSLIST();
		ConnectMng.GetInstance().SendPacket(_packet, new string[1]{"SC_ALL_FRIENDSLIST"});
	}

	public void SetFriendList(List<KeyValuePair<int, SocialMng.FriendData>> list)
	{
		// Clearing first makes this a replace; otherwise Dictionary.Add would throw on keys
		// already present.
		ClearList();

		foreach(KeyValuePair<int, SocialMng.FriendData> data in list)
		{
			m_FriendList.Add(data.Key, data.Value);
			m_IndexList.Add(data.Key);
		}

		// The panel is told the row count and calls SetGridData for each row it shows.
		m_DragScript.Init(m_IndexList.Count, SetGridData);
		SetLabel(m_FriendList.Count);
		SetSortBtn();
	}

	private void SetGridData(UIListItem item, int index)
	{
		//Logout
		bool bLogin;
		// bLogin is false only when both the stored Day and Month equal today's; e.g. stored day 5
		// and month 3 on March 5 gives false, and on April 5 gives true.
		if(m_FriendList[m_IndexList[index]].Day == DateTime.Now.Day)
		{
			if(m_FriendList[m_IndexList[index]].Month == DateTime.Now.Month)
			{
				bLogin = false;
			}
			else
			{
				bLogin = true;
			}
		}
		else
		{
			bLogin = true;
		}
		
		// The friend key, as text, is the row's id.
		item.Target.GetComponent<FriendItemData>().SetPrefabData(m_IndexList[index].ToString(), bLogin, 
		                                                         StringMng.GetInstance().SumString("Lv", m_FriendList[m_IndexList[index]].Level), 
		                                                         m_FriendList[m_IndexList[index]].Name, 
		                                                         HeroMng.GetInstance().GetHeroImage(m_FriendList[m_IndexList[index]].HeroID),
		                                                         HeroMng.GetInstance().GetGradeColor(m_FriendList[m_IndexList[index]].HeroID));
	}

	private void SetSortBtn()
	{
		bool kind = SocialMng.GetInstance().GetSortKind();
		if(SocialMng.GetInstance().GetSortKind() == false)
		{
			// Sort kind false shows string 1316, true shows 1315.
			m_SortKind.text = StringMng.GetInstance().Get(1316);
		}
		else
		{
			m_SortKind.text = StringMng.GetInstance().Get(1315);
		}

		if(SocialMng.GetInstance().GetSortCending() == false)
		{
			//오르차순
			m_SortAscend.SetActive(true);
			m_SortDescend.SetActive(false);
		}
		else
		{
			//내림차순
			m_SortAscend.SetActive(false);
			m_SortDescend.SetActive(true);
		}
	}

	void SetLabel(int count)
	{
		// The explain text is shown only when the list is empty.
		if(count == 0)
		{
			m_Label.SetActive(true);
		}
		else
		{
			m_Label.SetActive(false);
		}
	}

	void AddList(int key, SocialMng.FriendData data)
	{
	}

	private void ClearList()
	{
		m_FriendList.Clear();
		m_IndexList.Clear();
		m_DragScript.RemoveAll();

		Util.GetInstance().Optimization();
	}

	public void OnKick(int key)
	{
		if(m_FriendList.ContainsKey(key))
		{
			m_curKey = key;
			// Passes this object and the name of SendKick with confirm text 1301.
			SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "SendKick", string.Empty, StringMng.GetInstance().Get(1301));

		}
		else
		{
			Debug.LogError("FriendList.OnKick Not Found Key : " + key);
		}
	}

	void SendKick()
	{
		CS_KICK_FRIEND _packet = new CS_KICK_FRIEND(m_curKey);
		ConnectMng.GetInstance().SendPacket(_packet, new string[1]{"SC_KICK_FRIEND"});
	}

	public void SetKick(int key)
	{
		if(m_FriendList.ContainsKey(key))
		{
			m_FriendList.Remove(key);
			
			// Each removal of a matching key rebuilds the panel with the new count.
			for(int i = 0; i < m_IndexList.Count; ++i)
			{
				if(m_IndexList[i] == key)
				{
					m_IndexList.RemoveAt(i);
					m_DragScript.Init(m_IndexList.Count, SetGridData);
				}
			}
		}
		else
		{
			Debug.LogError("FriendList.SetKick Not Found Key : " + key);
		}
		SetLabel(m_FriendList.Count);
	}

	public void OnInfo (int key)
	{
		Dictionary<int, SocialMng.FriendData> list = SocialMng.GetInstance().GetFriendList();
		if(list.ContainsKey(key))
		{
			// A HeroHandle of 0 means no hero to show, so message 1300 is shown instead of a
			// request.
			if(list[key].HeroHandle == 0)
			{
				//보여줄 무장이 없다.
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
			Debug.LogError("FriendList.OnInfo Not Found Key : " + key);
		}
	}

	public void OnHello(int key)
	{
		Dictionary<int, SocialMng.FriendData> list = SocialMng.GetInstance().GetFriendList();
		if(list.ContainsKey(key))
		{
			CS_BPSENDFRIEND _packet = new CS_BPSENDFRIEND(key);
			ConnectMng.GetInstance().SendPacket(_packet, new string[1]{"SC_BPSENDFRIEND"});
		}
		else
		{
			Debug.LogError("FriendList.OnHello Not Found Key : " + key);
		}
	}

	public void OnSortKind()
	{
		SocialMng.GetInstance().SetSortKind();
	}

	public void OnSortCending()
	{
		SocialMng.GetInstance().SetSortCending();
	}

	public void HelloEnd(int key, bool bSucc)
	{
		if(bSucc)
		{
			if(m_FriendList.ContainsKey(key))
			{
				// Shows message 1778 with the friend's name from SocialMng.
				MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1778, new string[1]{SocialMng.GetInstance().GetFriendName(key)}));
				for(int i = 0; i < m_IndexList.Count; ++i)
				{
					if(m_IndexList[i] == key)
					{
						// Converts data index i to a panel entry with FindListIndex, then greys
						// out that row's Hello button.
						m_DragScript.List[m_DragScript.FindListIndex(i)].Target.transform.FindChild("Button_Hello").GetComponent<UIButton>().isEnabled = false;
					}
				}				
			}
			else
			{
				Debug.LogError("FriendList.HelloEnd not found key = " + key);	
			}
		}
	}
}
