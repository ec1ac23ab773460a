/*
 * Drives the friend-search panel, which fills one scrolling list with searched or recommended
 * players, players the user has sent requests to, or Facebook friends who play, and sends friend
 * packets when the player acts on a row. Displayed rows are the keys in m_IndexList, looked up in
 * m_SearchList or m_FacebookList. SetGridData picks the row layout and source dictionary by
 * comparing m_DragScript.TemplatePrefab with the three public prefabs. Each refill calls
 * ClearList, adds entries, then sets the prefab and calls Init with the key count. InitControl
 * must run first, since it resolves every child object used later.
 */
using UnityEngine;
using System.Collections.Generic;
using TooEncryption;
using TooEncryption.TooCrypto;

public class FriendSearch : MonoBehaviour {

	/// <summary>
	/// Indices into m_Btn for the two tab buttons; BTN_MAX sizes the array and bounds the loop in
	/// SetButton.
	/// </summary>
	public const int RECOMMNAD_BTN = 0;
	public const int REQUEST_BTN = 1;
	public const int BTN_MAX = 2;
	/// <summary>
	/// Row prefabs; whichever one is assigned to m_DragScript.TemplatePrefab also tells SetGridData
	/// and RemoveList which list is on screen.
	/// </summary>
	public GameObject SearchItem = null;
	public GameObject RequestedItem = null;
	public GameObject FacebookItem = null;

	GameObject[] m_Btn = new GameObject[BTN_MAX];
	GameObject m_fbButton = null;
	/// <summary>
	/// Row data by player key; m_IndexList holds the same keys in display order, so row i shows the
	/// entry for m_IndexList[i].
	/// </summary>
	Dictionary<int, SocialMng.FriendData> m_SearchList = new Dictionary<int, SocialMng.FriendData>();
	Dictionary<int, FacebookMng.FacebookInfo> m_FacebookList = new Dictionary<int, FacebookMng.FacebookInfo>();
	List<int> m_IndexList = new List<int>();
	GameObject m_LabelExplain = null;
	GameObject m_Input = null;
	UIDraggablePanel2 m_DragScript = null;

	public void InitControl() {

		m_DragScript = transform.FindChild ("PanelItems").GetComponent<UIDraggablePanel2> ();
		m_Input = transform.FindChild ("Input").gameObject;
		m_Input.GetComponent<UIInput>().maxChars = 12;
		m_LabelExplain = transform.FindChild ("Label_Explain").gameObject;
		m_Btn [RECOMMNAD_BTN] = transform.FindChild ("Button_Search").gameObject;
		m_Btn [REQUEST_BTN] = transform.FindChild ("Button_Request").gameObject;

		// Pointing each UIButtonMessage at this object makes button clicks reach this component's
		// methods.
		transform.FindChild ("Button_Find").GetComponent<UIButtonMessage> ().target = gameObject;
		transform.FindChild ("Button_Request").GetComponent<UIButtonMessage> ().target = gameObject;
		transform.FindChild ("Button_Request").FindChild ("Label").GetComponent<UILabel> ().text = StringMng.GetInstance ().Get (1292);

		transform.FindChild ("Button_Search").GetComponent<UIButtonMessage> ().target = gameObject;
		transform.FindChild ("Button_Search").FindChild ("Label").GetComponent<UILabel> ().text = StringMng.GetInstance ().Get (1293);

		m_LabelExplain.SetActive (true);
		m_LabelExplain.GetComponent<UILabel> ().text = StringMng.GetInstance ().Get (1294);

		m_fbButton = transform.FindChild ("Button_Facebooks").gameObject;

		// Only Facebook users get a working Facebook button; for others it is hidden here and
		// stays hidden, because ClearList only reactivates it for Facebook users.
		if (WelvevioCallback.IsFacebookUser ()) {
			m_fbButton.GetComponent<UIButtonMessage> ().target = gameObject;
		} else {
			m_fbButton.SetActive(false);
		}
	}

	/// <summary>
	/// Resets the panel to an empty list with the default explanation text.
	/// </summary>
	public void SetData() {
		ClearList ();
		m_LabelExplain.SetActive (true);
		m_LabelExplain.GetComponent<UILabel> ().text = StringMng.GetInstance ().Get (1294);
	}

	/// <summary>
	/// Paints every tab disabled, then enables the one at BtnType; -1 leaves all disabled, and any
	/// value other than -1, 0 or 1 indexes outside m_Btn.
	/// </summary>
	public void SetButton(int BtnType) {

		for(int i = 0; i < BTN_MAX; i++) {
			m_Btn[i].transform.FindChild("Background").GetComponent<UISprite>().spriteName = UiString.FriendBtnDisable;
		}

		if (BtnType != -1) {
			m_Btn [BtnType].transform.FindChild ("Background").GetComponent<UISprite> ().spriteName = UiString.FriendBtnEnable;
		}
	}

	/// <summary>
	/// Dictionary.Add throws on a duplicate key, so callers clear the lists before adding;
	/// AddRequestList fills the same two collections the same way.
	/// </summary>
	public void AddFindList(int key, SocialMng.FriendData data) {
		m_SearchList.Add (key, data);
		m_IndexList.Add (key);
	}

	public void AddRequestList(int key, SocialMng.FriendData data) {
		m_SearchList.Add (key, data);
		m_IndexList.Add (key);
	}

	/// <summary>
	/// Unlike the other add methods, a repeated key is ignored, so a player key that appears in two
	/// Facebook entries is listed once.
	/// </summary>
	public void AddFacebookList(int key, FacebookMng.FacebookInfo data) {
		if (m_FacebookList.ContainsKey (key)) {
			return;
		} else {
			m_FacebookList.Add (key, data);
			m_IndexList.Add (key);
		}
	}

	/// <summary>
	/// Empties all three collections and the scroll list's rows before a new list is built, then
	/// calls Util.Optimization. It also re-shows the Facebook button for Facebook users, which
	/// RequestFacebooks hides.
	/// </summary>
	void ClearList() {
		m_IndexList.Clear ();
		m_SearchList.Clear ();
		m_FacebookList.Clear ();
		m_DragScript.RemoveAll ();
		Util.GetInstance ().Optimization ();

		if(WelvevioCallback.IsFacebookUser()) {
			m_fbButton.SetActive(true);
		}
	}

	public void OnFind() {
		string Name = m_Input.transform.FindChild ("Label").GetComponent<UILabel> ().text;

		// A name shorter than Title.MIN_SIZE or longer than Title.MAX_SIZE shows a message and
		// sends nothing; searching for the player's own ID is ignored without a message.
		if (Name.Length < Title.MIN_SIZE || Name.Length > Title.MAX_SIZE) {
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance ().Get (1177));
			return;
		}

		if (Name.CompareTo (GameMng.m_ID) == 0) {
			return;
		}

		CS_LOOKFRIEND cs = new CS_LOOKFRIEND (Name);
		ConnectMng.GetInstance ().SendPacket (cs, new string[]{"SC_LOOKFRIEND"});

		// While a name search is pending, neither tab is shown as selected.
		SetButton (-1);
	}

	public void SetFindFriend(int key) {
		m_LabelExplain.SetActive (false);

		// A key of 0 means no match, so the message quotes the typed name and the current rows are
		// kept. Otherwise the list is rebuilt with the single matching entry from SocialMng's show
		// list.
		if (key == 0) {
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance ().Get (1295, new string[]{m_Input.transform.FindChild ("Label").GetComponent<UILabel> ().text}));
		}
		else {
			ClearList();
			Dictionary<int, SocialMng.FriendData> dic = SocialMng.GetInstance().GetShowList();
			if (dic.ContainsKey(key)) {
				AddFindList(key, dic[key]);
			}
			else {
				Debug.LogError("SetFindFriend.SetFindFriend Not Found Key : " + key );
			}

			m_DragScript.TemplatePrefab = SearchItem;
			m_DragScript.Init (m_IndexList.Count, SetGridData);
		}
	}

	/// <summary>
	/// Shows every entry of SocialMng's show list; an empty show list only queues the not-found
	/// message and keeps the current rows.
	/// </summary>
	public void SetFindFriend() {
		m_LabelExplain.SetActive (false);

		Dictionary<int, SocialMng.FriendData> dic = SocialMng.GetInstance().GetShowList();
		if (dic.Count == 0) {
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance ().Get (1295, new string[]{m_Input.transform.FindChild ("Label").GetComponent<UILabel> ().text}));	
		}
		else {
			ClearList();
			foreach(var iter in dic) {
				AddFindList(iter.Key, iter.Value);
			}
			
			m_DragScript.TemplatePrefab = SearchItem;
			m_DragScript.Init (m_IndexList.Count, SetGridData);
		}
	}

	public void OnSearch() {

		ClearList ();
		
		SetButton (RECOMMNAD_BTN);

		m_LabelExplain.SetActive (false);

		// With no cached candidates a CS_RANDOMFRIENDS packet is sent and the list is left empty;
		// otherwise the rows come from MakeShowList.
		if (SocialMng.GetInstance().GetFindListCount() == 0)
		{
			CS_RANDOMFRIENDS cs = new CS_RANDOMFRIENDS();
			ConnectMng.GetInstance().SendPacket(cs, new string[]{"SC_RANDOMFRIENDS"});
		}
		else {
			Dictionary<int, SocialMng.FriendData> dic = SocialMng.GetInstance().MakeShowList();
			
			foreach(var iter in dic) {
				AddFindList(iter.Key, iter.Value);
			}
			
			m_DragScript.TemplatePrefab = SearchItem;
			m_DragScript.Init (m_IndexList.Count, SetGridData);
		}
	}

	public void OnRequest() {
		CS_REQ_FRIEND_LIST cs = new CS_REQ_FRIEND_LIST ();
		ConnectMng.GetInstance().SendPacket(cs, new string[]{"SC_REQ_FRIEND_LIST"});
	}

	/// <summary>
	/// A HeroHandle of 0 shows a message instead of sending a hero-details request.
	/// </summary>
	public void ShowInfo(int key) {

		Dictionary<int, SocialMng.FriendData> dic = SocialMng.GetInstance().GetShowList();
		if (dic.ContainsKey(key)) {
			if (dic[key].HeroHandle == 0) {
				SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance ().Get(1300));
			}
			else {
				CS_FRIENDHERO cs = new CS_FRIENDHERO(dic[key].HeroHandle);
				ConnectMng.GetInstance().SendPacket(cs, new string[]{"SC_FRIENDHERO"});
			}
		}
		else {
			Debug.LogError("SetFindFriend.ShowInfo Not Found Key : " + key );
		}
	}

	/// <summary>
	/// The packet carries the entry's FriendKey, not the row key.
	/// </summary>
	public void CancleReqFriend(int key) {
		Dictionary<int, SocialMng.FriendData> dic = SocialMng.GetInstance().GetShowList();
		if (dic.ContainsKey(key)) {
			CS_DELETE_FREQ cs = new CS_DELETE_FREQ(dic[key].FriendKey);
			ConnectMng.GetInstance().SendPacket(cs, new string[]{"SC_REMOVE_REQFRIEND"});
		}
		else {
			Debug.LogError("SetFindFriend.ShowInfo Not Found Key : " + key );
		}
	}

	/// <summary>
	/// Removes the key from SocialMng, from the displayed keys and from m_SearchList, and re-inits
	/// the scroll list with the new count; a Facebook entry with that key is only marked cancelled
	/// through its FUID and stays in m_FacebookList.
	/// </summary>
	public void RemoveReqFriend(int key) {
		SocialMng.GetInstance().RemoveFindedFriend(key);
		
		for(int i=0; i<m_IndexList.Count; i++ ) {
			if (m_IndexList[i] == key) {
				m_IndexList.RemoveAt(i);
				m_DragScript.Init(m_IndexList.Count, SetGridData);
			}
		}

		if (m_SearchList.ContainsKey (key)) {
			m_SearchList.Remove(key);
		}

		if (m_FacebookList.ContainsKey (key)) {
			FacebookMng.GetInstance().SetCancleRequest(m_FacebookList[key].FUID);
		}
	}

	/// <summary>
	/// Players who are already friends get a message; for others a CS_MAKEFRIEND is built from the
	/// show-list entry, with an empty final string.
	/// </summary>
	public void RequestFriend(int key) {
		Dictionary<int, SocialMng.FriendData> dic = SocialMng.GetInstance().GetShowList();
		if (dic.ContainsKey(key)) {
			if (SocialMng.GetInstance ().IsFriend (key)) {
				MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance ().Get(1310, new string[]{dic[key].Name}));
			} else {
				CS_MAKEFRIEND cs = new CS_MAKEFRIEND (key, dic [key].Name, dic [key].Level, dic [key].HeroHandle, dic [key].HeroID, "");
				ConnectMng.GetInstance ().SendPacket (cs, new string[]{"SC_MAKEFRIEND"});
			}
		}
		else {
			Debug.LogError("SetFindFriend.RequestFriend Not Found Key : " + key );
		}
	}

	/// <summary>
	/// Works like RequestFriend but reads the Facebook list, sending the character name plus the
	/// user's Facebook name; the already-friend message uses strName instead.
	/// </summary>
	public void RequestFriend_Facebook(int key) {
		if (m_FacebookList.ContainsKey (key)) {
			if (SocialMng.GetInstance ().IsFriend (key)) {
				MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance ().Get(1310, new string[]{m_FacebookList [key].strName}));
			} else {
				CS_MAKEFRIEND cs = new CS_MAKEFRIEND (key, m_FacebookList [key].strCharName, m_FacebookList [key].Level, m_FacebookList [key].heroHandle, m_FacebookList [key].heroID, WelvevioCallback.facebookName);
				ConnectMng.GetInstance ().SendPacket (cs, new string[]{"SC_MAKEFRIEND"});
			}
		} else {
			Debug.LogError("SetFindFriend.RequestFriend_Facebook Not Found Key : " + key );
		}
	}

	/// <summary>
	/// Reports the result of a friend request for the list now on screen. bSucc shows the success
	/// message; otherwise reason selects one of five messages, and any other reason shows none. The
	/// row is removed in both cases: key 5 in keys [3, 7, 5] leaves [3, 7], and Init redraws 2
	/// rows. A key missing from the current list only logs an error, and nothing is done while the
	/// requested-list prefab is showing.
	/// </summary>
	public void RemoveList(int key, bool bSucc, string reason) {

		if (m_DragScript.TemplatePrefab == SearchItem) {
			if (m_SearchList.ContainsKey (key)) {

				string strname = SocialMng.GetInstance ().GetShowListName (key);

				if (bSucc) {
					MessageMng.GetInstance ().AddMessageBox_None (StringMng.GetInstance ().Get (1304, new string[]{strname}));
				} else if (reason.CompareTo ("already") == 0) {
					MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance ().Get(1364, new string[]{strname}));
				} else if (reason.CompareTo ("Ralready") == 0) {
					MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance ().Get(1365, new string[]{strname}));
				} else if (reason.CompareTo ("Over") == 0) {
					MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance ().Get(1362, new string[]{strname}));
				} else if (reason.CompareTo ("fOver") == 0) {
					MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance ().Get(1363, new string[]{strname}));
				} else if (reason.CompareTo ("ten") == 0) {
					MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance ().Get(1366, new string[]{strname}));
				}

				m_SearchList.Remove (key);

				for (int i = 0; i < m_IndexList.Count; i++) {
					if (m_IndexList [i] == key) {
						m_IndexList.RemoveAt (i);
						m_DragScript.Init (m_IndexList.Count, SetGridData);
					}
				}
			} else {
				Debug.LogError ("SetFindFriend.RemoveList Not Found Key : " + key);
			}
		} else if (m_DragScript.TemplatePrefab == FacebookItem) {
			string strname = FacebookMng.GetInstance().GetFriendNameforPlayerKey(key);

			// notFoundTag marks a key with no matching Facebook friend; only found keys are
			// removed from the list and flagged as requested in FacebookMng.
			if(strname.CompareTo(FacebookMng.GetInstance().notFoundTag) != 0) {
				if (bSucc) {
					MessageMng.GetInstance ().AddMessageBox_None (StringMng.GetInstance ().Get (1304, new string[]{strname}));
				} else if (reason.CompareTo ("already") == 0) {
					MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance ().Get(1364, new string[]{strname}));
				} else if (reason.CompareTo ("Ralready") == 0) {
					MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance ().Get(1365, new string[]{strname}));
				} else if (reason.CompareTo ("Over") == 0) {
					MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance ().Get(1362, new string[]{strname}));
				} else if (reason.CompareTo ("fOver") == 0) {
					MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance ().Get(1363, new string[]{strname}));
				} else if (reason.CompareTo ("ten") == 0) {
					MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance ().Get(1366, new string[]{strname}));
				}

				m_FacebookList.Remove (key);
				
				for (int i = 0; i < m_IndexList.Count; i++) {
					if (m_IndexList [i] == key) {
						m_IndexList.RemoveAt (i);
						m_DragScript.Init (m_IndexList.Count, SetGridData);
					}
				}

				FacebookMng.GetInstance().SetRequested(key);
			} else {
				Debug.LogError ("SetFindFriend.RemoveList Not Found Key : " + key);
			}
		}
	}

	/// <summary>
	/// Fills the list with sent requests and selects the request tab; an empty dictionary shows
	/// explanation string 1296 instead of rows.
	/// </summary>
	public void OnMyRequest(Dictionary<int, SocialMng.FriendData> list) {
		ClearList ();
		
		if (list.Count == 0) {
			m_LabelExplain.SetActive(true);
			m_LabelExplain.GetComponent<UILabel> ().text = StringMng.GetInstance ().Get (1296);
		} else {
			m_LabelExplain.SetActive (false);
			
			foreach(var iter in list) {
				AddRequestList(iter.Key, iter.Value);
			}
			
			m_DragScript.TemplatePrefab = RequestedItem;
			m_DragScript.Init (m_IndexList.Count, SetGridData);
		}

		SetButton (1);
	}

	public void RequestFacebooks() {

		ClearList ();

		// A null friend list only logs and returns, after ClearList has already emptied the panel
		// and before the button is hidden.
		Dictionary<long, FacebookMng.FacebookInfo> list = FacebookMng.GetInstance ().GetFriendList ();
		if (list == null)  {
			Debug.Log("RequestFacebooks");
			return;
		}

		if (list.Count == 0) {
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance ().Get(1902));
		} else {
			m_LabelExplain.SetActive (false);
			
			foreach(var iter in list) {
				// Only app users who are not yet requested and have a non-zero player key are
				// listed, keyed by PlayerKey rather than by the dictionary's long key.
				if(iter.Value.bisAppUser && !iter.Value.bisRequested && iter.Value.PlayerKey != 0) {
					AddFacebookList(iter.Value.PlayerKey, iter.Value);
				}
			}
			
			m_DragScript.TemplatePrefab = FacebookItem;
			m_DragScript.Init (m_IndexList.Count, SetGridData);

			// If the filter removed every friend, the same message as for an empty friend list is
			// shown over the empty grid.
			if(m_IndexList.Count == 0) {
				SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance ().Get(1902));
			}
		}

		m_fbButton.SetActive (false);
	}
	
	/// <summary>
	/// Row callback for m_DragScript, where index is a display position: index 1 with keys [12, 40]
	/// fills the row from entry 40. Any prefab other than SearchItem or FacebookItem is treated as
	/// the requested-list layout and reads m_SearchList.
	/// </summary>
	void SetGridData(UIListItem item, int index) {
		if (m_DragScript.TemplatePrefab == SearchItem) {
			item.Target.GetComponent<FriendSearchData>().SetPrefabData(m_IndexList[index].ToString(),
			                                                           m_SearchList[m_IndexList[index]].Name,
			                                                           StringMng.GetInstance().SumString("Lv", m_SearchList[m_IndexList[index]].Level),
			                                                           HeroMng.GetInstance().GetHeroImage(m_SearchList[m_IndexList[index]].HeroID),
			                                                           HeroMng.GetInstance().GetGradeColor(m_SearchList[m_IndexList[index]].HeroID));
		}
		else if(m_DragScript.TemplatePrefab == FacebookItem) {
			item.Target.GetComponent<FacebookData>().SetPrefabData(m_IndexList[index].ToString(),
			                                                       m_FacebookList[m_IndexList[index]].strName,
			                                                       StringMng.GetInstance().SumString("Lv", m_FacebookList[m_IndexList[index]].Level),
			                                                       m_FacebookList[m_IndexList[index]].image);
		}
		else {
			item.Target.GetComponent<FriendRequestedData>().SetPrefabData(m_IndexList[index].ToString(),
			                                                              m_SearchList[m_IndexList[index]].Name,
			                                                              StringMng.GetInstance().SumString("Lv", m_SearchList[m_IndexList[index]].Level),
			                                                              HeroMng.GetInstance().GetHeroImage(m_SearchList[m_IndexList[index]].HeroID),
			                                                              HeroMng.GetInstance().GetGradeColor(m_SearchList[m_IndexList[index]].HeroID));
		}
	}
}
