using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using TooEncryption;
using TooEncryption.TooCrypto;

public class RankingUI : MonoBehaviour {

	public GameObject RankPrefab = null;
	private UIGrid m_grid = null;
	private GameObject m_gridObj = null;
	private UIDraggablePanel2 m_DragScript = null;
	Dictionary<int, Ranking> m_RankList = new Dictionary<int, Ranking>();
	Dictionary<string, RankGrade> m_RankGradeList = new Dictionary<string, RankGrade>();
	private int m_rank = 1;
	private int my_Rank = -1;
	List<int> m_IndexList = new List<int> ();
	
	public void InitControl() {

		m_DragScript = transform.FindChild ("PanelRankList").FindChild ("PanelItems").GetComponent<UIDraggablePanel2> ();

		LoadStingXml ();

		transform.FindChild ("Button_Close").GetComponent<UIButtonMessage> ().target = gameObject;
		transform.FindChild ("Label_Title").GetComponent<UILabel> ().text = StringMng.GetInstance().Get(1354);
		transform.FindChild ("PanelExplain").FindChild ("Label_Ranking").GetComponent<UILabel> ().text = StringMng.GetInstance().Get(1348);
		transform.FindChild ("PanelExplain").FindChild ("Label_Point").GetComponent<UILabel> ().text = StringMng.GetInstance().Get(1349);
		transform.FindChild ("PanelExplain").FindChild ("Label_Level").GetComponent<UILabel> ().text = StringMng.GetInstance().Get(1350);
		transform.FindChild ("PanelExplain").FindChild ("Label_Name").GetComponent<UILabel> ().text = StringMng.GetInstance().Get(1351);
		transform.FindChild ("PanelExplain").FindChild ("Label_Rate").GetComponent<UILabel> ().text = StringMng.GetInstance().Get(1910);

		m_gridObj = transform.FindChild ("PanelRankList").FindChild ("PanelItems").FindChild ("Grid").gameObject;
		m_grid = transform.FindChild ("PanelRankList").FindChild ("PanelItems").FindChild ("Grid").GetComponent<UIGrid>();

	}

	void SetGridData(UIListItem item, int index) {		
		item.Target.GetComponent<RankItemData>().SetPrefabData(m_IndexList[index].ToString(),
		                                                       m_RankList[m_IndexList[index]].Rank,
		                                                       Util.GetInstance().GetNumberFormat(m_RankList[m_IndexList[index]].Point),
		                                                       StringMng.GetInstance().Get(1042, new string[]{ (m_RankList[m_IndexList[index]].Level).ToString()}),
		                                                       m_RankList[m_IndexList[index]].Name,
		                                                       GetRankGrade(m_RankList[m_IndexList[index]].Point),
		                                                       m_RankList[m_IndexList[index]].AttackWin,
		                                                       m_RankList[m_IndexList[index]].AttackCount);
	}

	void LoadStingXml() {	
		TextAsset bindata = (TextAsset)Resources.Load ("xml/RankTable");
		var doc = new XmlDocument ();
		if (doc == null) {
			Debug.LogError ("RankTable Xml 로딩 실패!!");
			return;
		}

		doc.XmlResolver = null;
		doc.LoadXml (bindata.text);
		ParsingXml (doc);

		doc.RemoveAll ();
		doc = null;
		#if UNITY_EDITOR
		Debug.Log("Rank Xml Load");
		#endif
	}

	void ParsingXml(XmlDocument data) {
		XmlElement xRoot = data.DocumentElement;
		XmlNodeList xNodelist = xRoot.ChildNodes;
		foreach (XmlElement node in xNodelist) {
			RankGrade rank = new RankGrade();
			rank.topRp = int.Parse(node["TopRP"].InnerText);
			rank.bottomRp = int.Parse (node ["BottomRP"].InnerText);
			m_RankGradeList.Add(node ["Rank"].InnerText, rank);
		}
	}

	string GetRankGrade(int rp) {
		foreach (var iter in m_RankGradeList) {
			if(iter.Value.bottomRp <= rp  && iter.Value.topRp >= rp) {
				return iter.Key;
			}
		}
		return "F";
	}

	void SetMyInfo(int myRanking, int attackSucc, int attackCount) {
		Transform t = transform.FindChild ("PanelMyRanking");
		t.FindChild ("Label_Ranking").GetComponent<UILabel> ().text = Util.GetInstance ().GetNumberFormat(myRanking);
		t.FindChild ("Label_Point").GetComponent<UILabel> ().text = Util.GetInstance ().GetNumberFormat(CollectionMng.GetInstance().GetRP());
		t.FindChild ("Label_Grade").GetComponent<UILabel> ().text = StringMng.GetInstance ().Get (1353, new string[]{GetRankGrade(CollectionMng.GetInstance().GetRP())});
		t.FindChild ("Label_Count").GetComponent<UILabel> ().text = StringMng.GetInstance().Get(1908, new string[]{attackCount.ToString()});
		int rate = 0;
		if(attackCount != 0) {
			rate = (int)(attackSucc / (float)attackCount * 100f);
		}
		t.FindChild ("Label_Rate").GetComponent<UILabel> ().text = StringMng.GetInstance().Get(1909, new string[]{rate.ToString()});
		t.FindChild ("Label_Name").GetComponent<UILabel> ().text = GameMng.m_ID;
		t.FindChild ("Label_Level").GetComponent<UILabel> ().text =  StringMng.GetInstance().Get(1042, new string[]{CollectionMng.GetInstance().GetPlayerLevel().ToString()});
	}

	public void SetData(ArrayList array) {
		m_rank = 1;
		foreach (Hashtable hash in array) {
			AddRank(int.Parse(hash["RANK"].ToString()), hash["NAME"].ToString(), int.Parse(hash["LV"].ToString()), int.Parse(hash["RP"].ToString()), int.Parse(hash["AT"].ToString()), int.Parse(hash["AS"].ToString()));
		}

		m_DragScript.Init (m_RankList.Count, SetGridData);
		m_grid.repositionNow = true;
	}

	public void SetMyData(int _rp, int _updateTime, int _as, int _count) {
		my_Rank = _rp;
		
		SetMyInfo (_rp, _as, _count);
		int nextTime = 60 - _updateTime;
		transform.FindChild ("Label_Ranking").GetComponent<UILabel> ().text = StringMng.GetInstance().Get(1352, new string[]{nextTime.ToString()});

	}

	void AddRank(int _key, string _name, int _level, int _rp, int _atCount, int _atSucc) {
		Ranking rank = new Ranking ();
		rank.Name = _name;
		rank.Level = _level;
		rank.Rank = m_rank;
		rank.Point = _rp;
		rank.AttackCount = _atCount;
		rank.AttackWin = _atSucc;
		m_rank++;
		m_RankList.Add (_key, rank);
		m_IndexList.Add (_key);
	}
	
	void ClosePanel() {
		m_DragScript.RemoveAll ();
		m_IndexList.Clear ();
		m_RankList.Clear ();
		Util.GetInstance().Optimization();
		UIMng.GetInstance().HideRankUI();
	}
	
	class Ranking {
		public int Rank = 0;		
		public string Name = string.Empty;
		public int Point = 0;
		public int Level = 0;
		public int AttackCount = 0;
		public int AttackWin = 0;
		public float Rate = 0;
	}
	
	class RankGrade {
		public int topRp = 0;
		public int bottomRp = 0;
	}
}
