/*
 * Fills a scrolling ranking panel from server rows and shows the player's own rank. InitControl
 * must run first, because it caches the draggable panel and the grid that SetData needs and sets
 * the fixed labels. SetData turns each row into a Ranking keyed by KEY and numbered in arrival
 * order, then gives the count to UIDraggablePanel2, which calls SetGridData to fill each visible
 * item by its position. ClosePanel empties both collections and hides the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VentureRankingUI : MonoBehaviour
{
    UIDraggablePanel2 m_DragScript;
	public GameObject RankPrefab;

	UIGrid m_grid;
	GameObject m_gridObj;
	/// <summary>
	/// Holds keys in arrival order, so a grid position maps to a key, and the key maps to its
	/// Ranking.
	/// </summary>
	List<int> m_IndexList = new List<int>();
	Dictionary<int,Ranking> m_RankList = new Dictionary<int, Ranking>();
	/// <summary>
	/// The next rank to assign. SetData resets it to 1, so ranks follow the row order of each
	/// batch.
	/// </summary>
	int m_rank = 1;
	int my_Rank = -1;

	class Ranking
	{
		public string Name = string.Empty;
		public int Rank;
		public int Point;
		public GameObject obj;
	}

	public void InitControl()
	{
		m_DragScript = transform.FindChild("PanelRankList").FindChild("PanelItems").GetComponent<UIDraggablePanel2>();

		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;

		transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1658);
		transform.FindChild("PanelExplain").FindChild("Label_Ranking").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1348);
		transform.FindChild("PanelExplain").FindChild("Label_Point").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1349);
		transform.FindChild("PanelExplain").FindChild("Label_Name").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1351);

		m_gridObj = transform.FindChild("PanelRankList").FindChild("PanelItems").FindChild("Grid").gameObject;
		m_grid = m_gridObj.GetComponent<UIGrid>();
	}

	void SetMyInfo(int myRanking, int _point)
	{
		Transform obj = transform.FindChild("PanelMyRanking");
		
		obj.FindChild("Label_Ranking").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(myRanking);
		obj.FindChild("Label_Point").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(_point);
		obj.FindChild("Label_Name").GetComponent<UILabel>().text = GameMng.m_ID;
	}

	/// <summary>
	/// m_RankList is not cleared here, so it must be empty, as ClosePanel leaves it, before a
	/// second call. A KEY that is already present makes Dictionary.Add in AddRank throw.
	/// </summary>
	public void SetData(ArrayList array)
	{
		m_rank = 1;
		foreach(Hashtable _val in array)
		{
			AddRank(int.Parse(_val["KEY"].ToString()),
			        _val["NAME"].ToString(),
			        int.Parse(_val["TIME"].ToString()),
			        int.Parse(_val["GOLD"].ToString()),
			        int.Parse(_val["FOOD"].ToString()));
		}
		m_DragScript.Init(m_RankList.Count, new UIDraggablePanel2.ChangeIndexDelegate(SetGridData));
        m_grid.repositionNow = true;
	}

	public void SetMyData(int _rank, int _point, int _uTime)
	{
		my_Rank = _rank;
		SetMyInfo(_rank,_point);
		int min = 60;
		
		// Shows 60 minus _uTime through string 1352. With _uTime 45, the label gets 15.
		transform.FindChild("Label_Ranking").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1352,(min-_uTime).ToString());
	}

	/// <summary>
	/// index is a position in m_IndexList. The key at that position is passed, as a string, as the
	/// first argument.
	/// </summary>
	void SetGridData(UIListItem item, int index)
	{
		item.Target.GetComponent<VentureRankItemData>().SetPrefabData(m_IndexList[index].ToString(),
		                                                              m_RankList[m_IndexList[index]].Rank,
		                                                              Util.GetInstance().GetNumberFormat(m_RankList[m_IndexList[index]].Point),
		                                                              m_RankList[m_IndexList[index]].Name);
	}

	void AddRank(int _key, string _name, int time, int gold, int food)
	{
		Ranking _node = new Ranking();
		_node.Name = _name;
		_node.Rank = m_rank;
		// Point is the plain sum of the three fields: time 30, gold 100 and food 20 give 150.
		_node.Point = time + gold + food;
		m_rank++;
		m_RankList.Add(_key,_node);
		m_IndexList.Add(_key);
	}

	/// <summary>
	/// Clears m_RankList and m_IndexList.
	/// </summary>
	void ClosePanel()
	{
		// Destroys any item object still attached to a ranking before the collections are cleared.
		// It then runs Util's Optimization and asks UIMng to hide this panel.
		foreach(KeyValuePair<int, Ranking> a in m_RankList)
		{
			if(a.Value.obj != null)
			{
				NGUITools.Destroy(a.Value.obj);
				a.Value.obj = null;
			}
		}
		m_RankList.Clear();
		m_IndexList.Clear();
		Util.GetInstance().Optimization();
		UIMng.GetInstance().HideVentureRankUI();
	}

}
