/*
 * Holds the player's friend data, parsed from server rows (ArrayLists of Hashtables), and passes
 * each change to the friend UI through UIMng. Each Set method clears or fills one of four keyed
 * dictionaries and then calls the matching FriendSearch, FriendRequest or FriendList component.
 * The confirmed friend list is also sorted into m_sortList, by level or by name, whenever it is
 * loaded or a sort toggle flips. Search results collect in the find pool through AddFindList, and
 * MakeShowList moves them into the show list five at a time. MakeShowList, SetFindedFriend and
 * SetMyReqList each clear the show list, so it holds only the result of whichever ran last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SocialMng : MonoBehaviour
{
	/// <summary>
	/// Values for the two sort toggles. SORT_LEVEL and SORT_NAME match m_SortKind, and SORT_ASCEND
	/// and SORT_DESCEND match m_SortCending, in the same way SortFriendList branches on them.
	/// </summary>
	public const bool SORT_LEVEL = false;
	public const bool SORT_NAME = true;
	public const bool SORT_ASCEND = false;
	public const bool SORT_DESCEND = true;

	/// <summary>
	/// Page size for MakeShowList: each call moves at most this many search results from the find
	/// pool to the show list.
	/// </summary>
	const int SHOW_MAX = 5;
	static SocialMng instance = null;
	Dictionary<int,FriendData> m_FriendList = new Dictionary<int, FriendData>();
	/// <summary>
	/// Pool of search results not yet shown. AddFindList adds to it without clearing it, and
	/// MakeShowList drains it.
	/// </summary>
	Dictionary<int,FriendData> m_FindList = new Dictionary<int, FriendData>();
	Dictionary<int,FriendData> m_ShowList = new Dictionary<int, FriendData>();
	/// <summary>
	/// Received friend requests keyed by sender key. SetAgree removes each entry once it is
	/// answered.
	/// </summary>
	Dictionary<int,FriendData> m_RequestList = new Dictionary<int, FriendData>();
	/// <summary>
	/// Sorted snapshot of m_FriendList that is handed to FriendList. It is null until the first
	/// SortFriendList call. Each sort builds a new list, so later changes to m_FriendList show up
	/// only after the next sort.
	/// </summary>
	List<KeyValuePair<int,FriendData>> m_sortList;
	/// <summary>
	/// A single instance is reused for every hero-info response, so any UI holding it sees its
	/// values change on the next call.
	/// </summary>
	FriendHeroInfo m_FriendHeroInfo = new FriendHeroInfo();
	bool m_SortKind;				// false : 레벨순, true : 가나다순
	bool m_SortCending = true;		// false : 오름차순, true : 내림차순
	HeroMng.HeroTable m_friendTable;

	/// <summary>
	/// Looks up the scene's SocialMng once and caches it. Unity's bool test also treats a destroyed
	/// object as missing, so in that case a fresh search runs. If none is active, it logs an error
	/// and returns null.
	/// </summary>
	public static SocialMng GetInstance()
	{
		if (!instance) 
		{
			instance = FindObjectOfType(typeof(SocialMng)) as SocialMng;
			if (!instance)
			{
				Debug.LogError ("There needs to be one active SocialMng script on a GameObject in your scene.");
			}
		} 
		
		return instance;
	}

	/// <summary>
	/// Updates a friend's stored month and day, then calls FacebookMng.OnHello with the same key.
	/// An unknown key only logs an error and skips the call.
	/// </summary>
	public void ChangeDayTime(int key,int Month, int Day)
	{
		if(m_FriendList.ContainsKey(key))
		{
			m_FriendList[key].Month = Month;
			m_FriendList[key].Day = Day;
			FacebookMng.GetInstance().OnHello(key);
		}else{
			Debug.LogError("SocialMng.ChangeDayTime key not found. Key = "+key);
		}
	}

	/// <summary>
	/// Logs and returns an empty string when the key is not a confirmed friend.
	/// </summary>
	public string GetFriendName(int key)
	{
		if(m_FriendList.ContainsKey(key))
		{
			return m_FriendList[key].Name;
		}else{
			Debug.LogError("SocialMng.ChangeDayTime key not found. Key = "+key);
		}
		return string.Empty;
	}

	/// <summary>
	/// Moves up to SHOW_MAX entries out of the find pool, in the dictionary's enumeration order,
	/// into a freshly cleared show list and returns that list. With 12 pooled results, successive
	/// calls return 5, 5 and 2 entries, and after that an empty list.
	/// </summary>
	public Dictionary<int,FriendData> MakeShowList()
	{
		m_ShowList.Clear();
		int count = 0;
		foreach(KeyValuePair<int,FriendData> a in m_FindList)
		{
			m_ShowList.Add(a.Key,a.Value);
			count++;
			if(count == SHOW_MAX) break;
		}
		// Removal happens in a second pass because m_FindList cannot be changed while the first
		// loop is enumerating it.
		foreach(KeyValuePair<int,FriendData> d in m_ShowList)
		{
			m_FindList.Remove(d.Key);
		}
		return m_ShowList;
	}

	/// <summary>
	/// Replaces the show list with one direct search result set and leaves the find pool untouched.
	/// Month and day are set to 0. A repeated FKEY makes Dictionary.Add throw, and a non-numeric
	/// field makes int.Parse throw.
	/// </summary>
	public void SetFindedFriend(ArrayList _array)
	{
		m_ShowList.Clear();
		foreach( Hashtable ns in _array)
		{
			FriendData m_Node = new FriendData(int.Parse(ns["FKEY"].ToString()),ns["FNAME"].ToString(),int.Parse(ns["LV"].ToString()),
			                                   int.Parse(ns["HHANDLE"].ToString()),int.Parse(ns["HID"].ToString()),0,0);
			m_ShowList.Add(m_Node.FriendKey, m_Node);
		}
		UIMng.GetInstance().GetFriendScript().GetSearchObj().GetComponent<FriendSearch>().SetFindFriend();
	}

	public void RemoveFindedFriend(int key)
	{
		if(m_ShowList.ContainsKey(key))
			m_ShowList.Remove(key);
	}

	/// <summary>
	/// SetData runs before the check, so the shared info is overwritten even when id or grade is 0.
	/// In that case only the UI update is skipped.
	/// </summary>
	public void SetFriendHeroInfo(int id, int lv, int sklv, int limit, int skill, int grade)
	{
		m_FriendHeroInfo.SetData(id,lv,sklv,limit,skill,grade);
		if(id == 0 || grade == 0)
		{
			Debug.LogError("SocialMng.SetFriendHeroInfo Error");
		}else{
			UIMng.GetInstance().GetFriendScript().ShowInfo(m_FriendHeroInfo);
		}
	}
	/// <summary>
	/// Works like SetFriendHeroInfo, but also stores the HeroTable from HeroMng.GetGuessHero for
	/// GetFriendTable, and sends the info to the attack-support view instead.
	/// </summary>
	public void SetAttackSupportHeroInfo(int id, int lv, int sklv, int limit, int skill, int grade)
	{
		m_FriendHeroInfo.SetData(id,lv,sklv,limit,skill,grade);
		m_friendTable = HeroMng.GetInstance().GetGuessHero(id,lv,limit);
		if(id == 0 || grade == 0)
		{
			Debug.LogError("SocialMng.SetFriendHeroInfo Error");
		}else{
			UIMng.GetInstance().AttackSupportHeroInfo(m_FriendHeroInfo);
		}
	}

	/// <summary>
	/// Merges rows into the find pool without clearing it. A key that is already pooled is skipped
	/// before the rest of its row is parsed, so the first copy is kept.
	/// </summary>
	public void AddFindList(ArrayList array)
	{
		foreach(Hashtable ns in array)
		{
			if(m_FindList.ContainsKey(int.Parse(ns["FKEY"].ToString()))) continue;
			FriendData m_Node = new FriendData(int.Parse(ns["FKEY"].ToString()),ns["FNAME"].ToString(),int.Parse(ns["LV"].ToString()),
			                                   int.Parse(ns["HHANDLE"].ToString()),int.Parse(ns["HID"].ToString()),0,0);
			if(!m_FindList.ContainsKey(m_Node.FriendKey))
				m_FindList.Add(m_Node.FriendKey, m_Node);
		}
		// The search view is refreshed whenever the pool is non-empty, even when every row in this
		// batch was already pooled.
		if(m_FindList.Count != 0)
			UIMng.GetInstance().GetFriendScript().GetSearchObj().GetComponent<FriendSearch>().OnSearch();
	}
	/// <summary>
	/// Rebuilds the show list from the player's own sent requests. A repeated FKEY is logged and
	/// the first entry is kept.
	/// </summary>
	public void SetMyReqList(ArrayList array)
	{
		m_ShowList.Clear();
		foreach(Hashtable ns in array)
		{
			FriendData m_Node = new FriendData(int.Parse(ns["FKEY"].ToString()),ns["FNAME"].ToString(),int.Parse(ns["LV"].ToString()),
			                                   int.Parse(ns["HHANDLE"].ToString()),int.Parse(ns["HID"].ToString()),0,0);	
			if(m_ShowList.ContainsKey(m_Node.FriendKey))
				Debug.LogError("SocialMng.SetMyReqList FKEY 중복 : "+m_Node.FriendKey);
			else m_ShowList.Add(m_Node.FriendKey, m_Node);
		}
		UIMng.GetInstance().GetFriendScript().GetSearchObj().GetComponent<FriendSearch>().OnMyRequest(m_ShowList);
	}

	/// <summary>
	/// Rebuilds the request list from received requests. Entries are keyed by the sender fields
	/// SKEY and SNAME, and the row's KEY is stored as MailKey.
	/// </summary>
	public void SetRequestList(ArrayList array)
	{
		m_RequestList.Clear();
		foreach(Hashtable ns in array)
		{
			FriendData m_Node = new FriendData(int.Parse(ns["SKEY"].ToString()),ns["SNAME"].ToString(),int.Parse(ns["LV"].ToString()),
			                                   int.Parse(ns["HHANDLE"].ToString()),int.Parse(ns["HID"].ToString()),0,0);
			m_Node.MailKey = int.Parse(ns["KEY"].ToString());
			if(m_RequestList.ContainsKey(m_Node.FriendKey))
				Debug.LogError("SocialMng.SetRequestList SKEY 중복 : "+m_Node.FriendKey);
			else m_RequestList.Add(m_Node.FriendKey, m_Node);
		}
		UIMng.GetInstance().GetFriendScript().GetRequestObj().GetComponent<FriendRequest>().SetRequestList(m_RequestList);
	}

	/// <summary>
	/// Acts only if the sender key is still listed. On success it shows message 1307 with the
	/// sender's name. On failure, the reason chooses message 1362, 1363 or 1666, and any other
	/// reason shows nothing. In every listed case the entry is removed and the request view is
	/// updated.
	/// </summary>
	public void SetAgree(int key,string reason,bool bSucc)
	{
		if(m_RequestList.ContainsKey(key))
		{
			if(bSucc)
			{
				MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1307,m_RequestList[key].Name));
			}else{
				if(reason.CompareTo("Over") == 0)
					MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1362));
				else if(reason.CompareTo("fOver") == 0)
					MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1363,m_RequestList[key].Name));
				else if(reason.CompareTo("DELETE") == 0)
					MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1666,m_RequestList[key].Name));
			}
			// Removal has to come after the messages, because they read the sender's name from
			// this entry.
			m_RequestList.Remove(key);
			UIMng.GetInstance().GetFriendScript().GetRequestObj().GetComponent<FriendRequest>().SetAgree(key,bSucc);
		}
	}

	/// <summary>
	/// An unknown key is ignored silently, with no UI update.
	/// </summary>
	public void SetKickFriend(int key)
	{
		if(m_FriendList.ContainsKey(key))
		{
			m_FriendList.Remove(key);
			UIMng.GetInstance().GetFriendScript().GetFriendObj().GetComponent<FriendList>().SetKick(key);
			UIMng.GetInstance().GetFriendScript().SetFriendCount();
		}
	}

	/// <summary>
	/// Rebuilds the confirmed friend list with the eight-argument constructor, so each row must
	/// have MONTH, DAY and FUID. Duplicates are logged and skipped. The list is then sorted and
	/// pushed to the UI before the count is refreshed.
	/// </summary>
	public void SetFriendList(ArrayList array)
	{
		m_FriendList.Clear();
		foreach(Hashtable ns in array)
		{
			FriendData m_Node = new FriendData(int.Parse(ns["FKEY"].ToString()),ns["FNAME"].ToString(),int.Parse(ns["LV"].ToString()),
			                                   int.Parse(ns["HHANDLE"].ToString()),int.Parse(ns["HID"].ToString()),int.Parse(ns["MONTH"].ToString()),int.Parse(ns["DAY"].ToString()),long.Parse(ns["FUID"].ToString()));
			if(m_FriendList.ContainsKey(m_Node.FriendKey))
				Debug.LogError("SocialMng.SetFriendList FKEY 중복 : "+m_Node.FriendKey);
			else m_FriendList.Add(m_Node.FriendKey, m_Node);
		}		
		SortFriendList();
		UIMng.GetInstance().GetFriendScript().SetFriendCount();
	}

	public string GetShowListName(int key)
	{
		if(m_ShowList.ContainsKey(key))
		{
			return m_ShowList[key].Name;
		}else{
			Debug.LogError("SocialMng.GetShowListName Not Fount key : "+key);
			return string.Empty;
		}
	}

	public bool IsFriend(int key)
	{
		return m_FriendList.ContainsKey(key);
	}

	/// <summary>
	/// This getter and the next two return the live dictionaries, so any change a caller makes
	/// alters this manager's state.
	/// </summary>
	public Dictionary<int,FriendData> GetFriendList()
	{
		return m_FriendList;
	}
	
	public Dictionary<int,FriendData> GetShowList()
	{
		return m_ShowList;
	}
	
	public Dictionary<int,FriendData> GetRequestList()
	{
		return m_RequestList;
	}

	public int GetFindListCount()
	{
		return m_FindList.Count;
	}

	/// <summary>
	/// Switches between level order and name order and re-sorts at once.
	/// </summary>
	public void SetSortKind()
	{
		m_SortKind = !m_SortKind;
		SortFriendList();
	}

	public bool GetSortKind()
	{
		return m_SortKind;
	}
	public bool GetSortCending()
	{
		return m_SortCending;
	}

	public void SetSortCending()
	{
		m_SortCending = !m_SortCending;
		SortFriendList();
	}

	/// <summary>
	/// Picks one of four sorts from the two flags and sends the result to FriendList. With the
	/// defaults (m_SortKind false, m_SortCending true), the level branch runs SortLevelDescend,
	/// which puts the highest level first.
	/// </summary>
	void SortFriendList()
	{
		if(m_SortKind)
		{
			if(!m_SortCending)
				SortNameAscend();
			else
				SortNameDescend();
		}else{
			if(!m_SortCending)
				SortLevelAscend();
			else
				SortLevelDescend();
		}
		UIMng.GetInstance().GetFriendScript().GetFriendObj().GetComponent<FriendList>().SetFriendList(m_sortList);
	}

	/// <summary>
	/// Compares n1's name to n2's, so names run in ascending string.CompareTo order. This is the
	/// branch taken when m_SortCending is true.
	/// </summary>
	void SortNameDescend()
	{
		m_sortList = new List<KeyValuePair<int, FriendData>>(m_FriendList); 
		m_sortList.Sort(
			delegate(KeyValuePair<int, FriendData> n1, KeyValuePair<int, FriendData> n2){
			return n1.Value.Name.CompareTo(n2.Value.Name);
		}
		);
	}
	
	/// <summary>
	/// Reverses the comparison (n2 against n1), which gives reverse name order. This is the branch
	/// taken when m_SortCending is false.
	/// </summary>
	void SortNameAscend()
	{
		m_sortList = new List<KeyValuePair<int, FriendData>>(m_FriendList); 
        m_sortList.Sort(
            delegate(KeyValuePair<int, FriendData> n1, KeyValuePair<int, FriendData> n2){
            	return n2.Value.Name.CompareTo(n1.Value.Name);
			}
		);
	}
	
	/// <summary>
	/// Compares n2's level to n1's, so higher levels come first: levels 3, 10 and 7 become 10, 7,
	/// 3.
	/// </summary>
	void SortLevelDescend()
	{
		m_sortList = new List<KeyValuePair<int, FriendData>>(m_FriendList); 
        m_sortList.Sort(
            delegate(KeyValuePair<int, FriendData> n1, KeyValuePair<int, FriendData> n2){
            	return n2.Value.Level.CompareTo(n1.Value.Level);
			}
		);
	}
	
	/// <summary>
	/// Puts lower levels first, so the same input becomes 3, 7, 10. List.Sort is not stable, so
	/// friends with equal levels may appear in any order.
	/// </summary>
	void SortLevelAscend()
	{
		m_sortList = new List<KeyValuePair<int, FriendData>>(m_FriendList); 
        m_sortList.Sort(
            delegate(KeyValuePair<int, FriendData> n1, KeyValuePair<int, FriendData> n2){
            	return n1.Value.Level.CompareTo(n2.Value.Level);
			}
		);
	}

	public HeroMng.HeroTable GetFriendTable()
	{
		return m_friendTable;
	}

	/// <summary>
	/// One entry of any of the four lists. MailKey is set only by SetRequestList and stays 0
	/// everywhere else.
	/// </summary>
	public class FriendData
	{
		public string Name;
		public int Level;
		public int HeroID;
		public int HeroHandle;
		public int FriendKey;
		public int MailKey;
		public int Month;
		public int Day;
		public long fID;

		public FriendData(int _key,string _name,int _level, int _heroHandle, int _heroID, int _Month, int _Day, long _fID)
		{
			Name = _name;
			Level = _level;
			HeroID = _heroID;
			HeroHandle = _heroHandle;
			FriendKey = _key;
			Month = _Month;
			Day = _Day;
			fID = _fID;
		}
		/// <summary>
		/// Leaves fID at 0. Every list except the confirmed friend list uses this constructor.
		/// </summary>
		public FriendData(int _key,string _name,int _level, int _heroHandle, int _heroID, int _Month, int _Day)
		{
			Name = _name;
			Level = _level;
			HeroID = _heroID;
			HeroHandle = _heroHandle;
			FriendKey = _key;
			Month = _Month;
			Day = _Day;
		}
	}

	/// <summary>
	/// Display data for one friend's hero, looked up by id through SkillTable and HeroMng.
	/// </summary>
	public class FriendHeroInfo
	{
		public string name = string.Empty;
		public string skillName;
		public string skillDesc;
		public string heroSprite;
		public HeroMng.HERO_TYPE type;
		public HeroMng.HERO_ROLE role;
		public int cost;
		public HeroMng.HERO_GRADE Grade;
		public int id;
		public int level;
		public int skillLv;
		public int limit;

		public FriendHeroInfo()
		{

		}

		/// <summary>
		/// name is cleared first, but the skill texts, Grade, type, role and cost are reassigned
		/// only when _id is nonzero. With id 0 they keep the previous hero's values.
		/// </summary>
		public void SetData(int _id, int _level, int _skillLv, int _limit, int _skillid, int _grade)
		{
			name = string.Empty;
			id = _id;
			level = _level;
			skillLv = _skillLv;
			limit = _limit;
			if(_id != 0)
			{
				skillName = SkillTable.GetInstance().GetSkillName(_skillid);
				skillDesc = SkillTable.GetInstance().GetSkillDesc(_skillid);
				
				name = HeroMng.GetInstance().GetHeroName(id);
				Grade = HeroMng.GetInstance().GetHeroGrade(_id);
				type = HeroMng.GetInstance().GetHeroType(id);
				role = HeroMng.GetInstance().GetHeroRole(id);
				cost = HeroMng.GetInstance().GetHeroCost(id);
			}
			// The sprite is looked up for every id, including 0.
			heroSprite = HeroMng.GetInstance().GetHeroImage(id);
		}
	}
}
