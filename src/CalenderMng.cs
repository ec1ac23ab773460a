/*
 * Tracks a daily-gift calendar. SetDayList records which day's gift is due and requests the gift
 * table from the server. SetGiftList fills a day-to-gift map from the reply and opens the
 * calendar. GetItem announces the due day's gift, so it finds nothing until both earlier steps
 * have run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CalenderMng : MonoBehaviour
{
	private static CalenderMng	instance;
	private int m_iGetDayCount = 0;
	
	private Dictionary<int, int> m_DayGiftList = new Dictionary<int, int>();
	
	public static CalenderMng		GetInstance()
	{
		if( instance == null ) 
		{
			instance = FindObjectOfType( typeof( CalenderMng ) ) as CalenderMng;
			if( instance == null ) {
				Debug.LogError("There needs to be one active CalenderMng script on a GameObject in your scene.");
			}
		} 
		return instance;
	}
	
	public void SetDayList(int dayCount)
	{
		bool bRelease = true;
		// The due day is one past the count passed in; e.g. dayCount 4 makes day 5 the key GetItem
		// looks up.
		m_iGetDayCount = dayCount + 1;

		if(bRelease)
		{
			CS_DAILYEVENT_GIFTS p = new CS_DAILYEVENT_GIFTS();
			ConnectMng.GetInstance().SendPacket(p,new string[]{"SC_DAILYEVENT_GIFTS"});
		}

	}
	
	public void SetGiftList(ArrayList array)
	{
		foreach( Hashtable table in array)
		{
			
			int day = int.Parse(table[ "DAY" ].ToString());
			int id = int.Parse(table[ "GIFT" ].ToString());

			// A day already in the map keeps its first gift ID, and later rows for it are logged
			// and skipped.
			if(m_DayGiftList.ContainsKey(day) == true)
			{
				Debug.LogError(" This Day Is Already Init");
				continue;
			}
			
			m_DayGiftList.Add(day, id);
		}
		SceneMng.GetInstance().ShowCaleneder();
	}
	
	public int GetDayCount()
	{
		return m_iGetDayCount;
	}

	public Dictionary<int, int> GetGiftList()
	{
		return m_DayGiftList;
	}

	public void GetItem()
	{
		if(m_DayGiftList.ContainsKey(m_iGetDayCount) == true)
		{
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1835,ShopTable.GetInstance().GetItemName(GiftTable.GetInstance().GetItemID(m_DayGiftList[m_iGetDayCount]))));
			SceneMng.GetInstance().TodayGiftGet();
		}
	}
	
}
