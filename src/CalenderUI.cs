/*
 * Builds a 28-day calendar grid, marks the days that have gifts, places the highlight on the
 * current day count, and then requests the daily gift state from the server. Cells run in rows of
 * seven from StartPos: x advances by CELL_WIDTH, and each row steps down by CELL_HEIGHT.
 * TodayGiftGet later marks the current day's cell as received.
 */
using UnityEngine;
using System.Collections.Generic;

public class CalenderUI : MonoBehaviour 
{
	const int CELL_WIDTH = 104;
	const int CELL_HEIGHT = 98;

	public GameObject DatePrefab;
	
	private Vector3 m_StartPos;
	private Vector3 m_InitPos;
	private GameObject m_Date;
	private GameObject m_OtherDate;
	
	private Transform m_Select;
	private int m_iDay = -1;
	private List<Transform> m_List = new List<Transform>();
	
	private Dictionary<int,int> m_GiftList = new Dictionary<int,int>();
	public void InitControl()
	{	
		transform.FindChild("Back").FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1834);
		transform.FindChild("Back").FindChild("Button").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1053);
		transform.FindChild("Back").FindChild("Button").GetComponent<UIButtonMessage>().target = gameObject;
		
		m_Select = transform.FindChild("Back").FindChild("Sprite_Select");
		m_Date = transform.FindChild("Date").gameObject;
		m_OtherDate = transform.FindChild("OtherDate").gameObject;
		m_StartPos = transform.FindChild("Back").FindChild("StartPos").localPosition;
		m_InitPos = m_StartPos;
		
		m_GiftList = CalenderMng.GetInstance().GetGiftList();
		m_iDay = CalenderMng.GetInstance().GetDayCount();
		GameObject obj;
		int iDay = 1;
		
		// Runs 6x7 iterations, but cells are created only while iDay is 28 or less, so four full
		// rows are built and the last two rows only move the row start. Day d lands in column
		// (d-1)%7 and row (d-1)/7; day 10, for example, sits at StartPos.x + 2*104 and StartPos.y
		// - 98.
		for(int i=0; i<6; i++)
		{
			for(int k=0; k<7; k++)
			{
				if(iDay <= 28)
				{
					obj = NGUITools.AddChild(m_Date,DatePrefab);
					obj.transform.localPosition = m_InitPos;
					obj.GetComponent<DateItem>().SetBaseData(iDay,true);
					
					if(m_GiftList.ContainsKey(iDay))
						obj.GetComponent<DateItem>().SetSpriteData(true, m_GiftList[iDay]);
					else
						obj.GetComponent<DateItem>().SetSpriteData();
					
					// The highlight is placed at today's cell position shifted by a small fixed
					// offset.
					if(iDay == m_iDay)
					{
						Vector3 pos = m_InitPos;
						pos.x -= 5.41f;
						pos.y += 7.25f;
						m_Select.localPosition = pos;
					}

					m_List.Add(obj.transform);
					
					iDay++;
					m_InitPos.x += CELL_WIDTH;
				}
			}
			// Each row restarts x at the start column, one row lower.
			m_StartPos.y -= CELL_HEIGHT;
			m_InitPos = m_StartPos;
		}
		
		GetItem();
	}
	
	private void GetItem()
	{
		CS_REQ_DAILYGIFT Packet = new CS_REQ_DAILYGIFT();
		ConnectMng.GetInstance().SendPacket(Packet,new string[]{"SC_REQ_DAILYGIFT"});
	}
	
	private void OnClose()
	{
		SceneMng.GetInstance().HideCalender();
	}
	
	/// <summary>
	/// Looks up the child of Date whose name equals the day count, then shows its result sprite set
	/// to UiString.Yes.
	/// </summary>
	public void TodayGiftGet()
	{
		transform.FindChild("Date").FindChild(m_iDay.ToString()).FindChild("Sprite_Result").GetComponent<UISprite>().spriteName = UiString.Yes;
		transform.FindChild("Date").FindChild(m_iDay.ToString()).FindChild("Sprite_Result").gameObject.SetActive(true);
	}
	
}
