/*
 * Lists achievements one category at a time. Selecting a tab highlights its button, destroys the
 * previous rows and adds one achieveItem child for each achievement of that category that is not
 * hidden, keeping each row's dictionary key and id. Each row's name packs its show type and id
 * into one number; OnAchieveGet unpacks it to find the key, looks up the achievement and sends a
 * claim request. InitControl must run first because it binds the tab buttons and creates the row
 * list. The current tab is static, so SetTab reopens the last chosen category.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelAchievement : MonoBehaviour
{
	/// <summary>
	/// Row name = 100000 * show type + id, e.g. show type 2 and id 15 give "200015"; unpacking
	/// holds only while ids stay below 100000.
	/// </summary>
	private const int GRIDNAMENUM = 100000; //grid 이름을 "종류" + "id" 로 정하기 위해서 사용한다.

	public GameObject achieveItem;

	/// <summary>
	/// One tab per category, indexed by the enum value, with NUM as the count.
	/// </summary>
	private Transform[] TabButton = new Transform[(int)AchievementMng.AchieveType.NUM];

	private GameObject m_grid;
	private List<GridData> m_gridList;
	
	private static AchievementMng.AchieveType m_curTab;

	/// <summary>
	/// Ties a spawned row to its key in the achievement dictionary and its id, so a row event can
	/// be traced back to its data.
	/// </summary>
	private class GridData
	{
		public GameObject m_Obj = null;
		public int m_key = 0;
		public int m_id = 0;
	}

	public void InitControl()
	{
		transform.FindChild("Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(Language.ACHIEVEMENT);

		Transform backPanel = transform.FindChild("BackPanel");
		{
			TabButton[(int)AchievementMng.AchieveType.GRADE] = backPanel.FindChild("Button_Grade");
			TabButton[(int)AchievementMng.AchieveType.PVE] = backPanel.FindChild("Button_PVE");
			TabButton[(int)AchievementMng.AchieveType.PVP] = backPanel.FindChild("Button_PVP");
			TabButton[(int)AchievementMng.AchieveType.SPECIAL] = backPanel.FindChild("Button_Special");

			TabButton[(int)AchievementMng.AchieveType.GRADE].FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(Language.ACHIEVEMENT_GRADE);
			TabButton[(int)AchievementMng.AchieveType.PVE].FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(Language.ACHIEVEMENT_PVE);
			TabButton[(int)AchievementMng.AchieveType.PVP].FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(Language.ACHIEVEMENT_PVP);
			TabButton[(int)AchievementMng.AchieveType.SPECIAL].FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(Language.ACHIEVEMENT_SPECIAL);

			for (int i = 0; i < (int)AchievementMng.AchieveType.NUM; ++i )
			{
				TabButton[i].GetComponent<UIButtonMessage>().target = gameObject;
			}

			backPanel.FindChild("Button_Back").GetComponent<UIButtonMessage>().target = gameObject;
		}

		m_grid = transform.FindChild("PanelItems").FindChild("Grid").gameObject;

		m_gridList = new List<GridData>();
		// Every InitControl resets the remembered tab to GRADE.
		m_curTab = AchievementMng.AchieveType.GRADE;
	}

	public void SetTab()
	{
		SelectTab(m_curTab);
	}

	void OnClose()
	{
		UIMng.GetInstance().HideAchievement();
	}

	void OnGrade()
	{
		SelectTab(AchievementMng.AchieveType.GRADE);
	}

	void OnPVP()
	{
		SelectTab(AchievementMng.AchieveType.PVP);
	}

	void OnPVE()
	{
		SelectTab(AchievementMng.AchieveType.PVE);
	}

	void OnSpecial()
	{
		SelectTab(AchievementMng.AchieveType.SPECIAL);
	}

	void SelectTab(AchievementMng.AchieveType type)
	{
		SetButtonState(type);
		SetList(type);
	}

	void SetButtonState(AchievementMng.AchieveType type)
	{
		m_curTab = type;

		for (int i = 0; i < (int)AchievementMng.AchieveType.NUM; ++i)
		{
			// The selected tab is drawn white and the others in UIMng.DISABLE_COLOR.
			if (type == (AchievementMng.AchieveType)i)
			{
				TabButton[i].FindChild("Background").GetComponent<UISprite>().color = Color.white;
				TabButton[i].FindChild("Label").GetComponent<UILabel>().color = Color.white;
			}
			else
			{
				TabButton[i].FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
				TabButton[i].FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
			}
		}
	}

	void SetList(AchievementMng.AchieveType type)
	{
		ClearList();

		Dictionary<int, AchievementMng.AchieveData> achievementList = AchievementMng.GetInstance().GetAchieveList();

		// Without achievement data the old rows are already gone and the grid stays empty.
		if (achievementList == null)
		{
			return;
		}

		AddToGrid(achievementList, type);

		// After the rows change, the grid relays them out and the scroll bar goes back to the top.
		m_grid.GetComponent<UIGrid>().repositionNow = true;
		transform.FindChild("Scroll_Base").GetComponent<UIScrollBar>().scrollValue = 0;
	}

	void AddToGrid(Dictionary<int, AchievementMng.AchieveData> list, AchievementMng.AchieveType type)
	{
		foreach (KeyValuePair<int, AchievementMng.AchieveData> pair in list)
		{
			// Only entries of the chosen category are added, and HIDDEN ones among them are
			// skipped.
			if (pair.Value.m_type == type)
			{
				// 히든 타입은 넘어간다.
				if (pair.Value.m_ShowType == AchievementMng.AchieveShowType.HIDDEN)
				{
					continue;
				}

				GameObject addObj = NGUITools.AddChild(m_grid, achieveItem);
				addObj.name = MakeGirdName(pair.Value.m_ShowType, pair.Value.m_id);
				addObj.GetComponent<AchievementItem>().SetAchieveItem(pair.Value);

				GridData gData = new GridData();
				gData.m_Obj = addObj;
				gData.m_key = pair.Key;
				gData.m_id = pair.Value.m_id;

				m_gridList.Add(gData);
			}
		}
	}

	/// <summary>
	/// grid 이름을 "종류" + "id" 로 하기 위해 조합
	/// </summary>
	private string MakeGirdName(AchievementMng.AchieveShowType type, int id)
	{
		return (GRIDNAMENUM * (int)type + id).ToString();
	}

	/// <summary>
	/// grid 이름을 파싱하여 id 를 뽑아낸다.
	/// </summary>
	private int GridnameToID(int gridName)
	{
		// Reverses MakeGirdName: 200015 % 100000 gives 15.
		return (gridName % GRIDNAMENUM);
	}

	void ClearList()
	{
		foreach (GridData gData in m_gridList)
		{
			NGUITools.Destroy(gData.m_Obj);
		}

		m_gridList.Clear();
	}

	int GetKey(int id)
	{
		foreach (GridData gData in m_gridList)
		{
			if (gData.m_id == id)
			{
				return gData.m_key;
			}
		}

		// With no match the error is logged and 0 is returned as the key.
		Debug.LogError("PanelAchievement.GetKey id not found. id = " + id);
		return 0;
	}

	public void OnAchieveGet(int id)
	{
		// The argument is the row's numeric name, so the show-type part is stripped before
		// searching the rows by id.
		int achieveId = GridnameToID(id);
		int key = GetKey(achieveId);

		AchievementMng.AchieveData achieveData = AchievementMng.GetInstance().GetAchieveData(key);
		if (achieveData== null)
		{
			Debug.LogError("PanelAchievement.OnAchieveGet key not found. key = " + key);
			return;
		}

		// The claim carries the achievement's type, group and priority, and the reply is expected
		// as "SC_AR_GET".
		CS_AR_GET ch = new CS_AR_GET((int)achieveData.m_type, achieveData.m_group, achieveData.m_priority);
		ConnectMng.GetInstance().SendPacket(ch, "SC_AR_GET");
	}
}
