/*
 * Runs a hero rental offer panel. SetRent fills three rental options with a crystal cost and a
 * duration, builds a hero table for the offered hero at its grade's maximum level, starts a
 * countdown and moves the panel to x = 0. LateUpdate checks the countdown against wall-clock time
 * on every 20th frame and rewrites the remaining-minutes label only when the minute changes.
 * ShowRent toggles the panel's child objects, and m_CloseFlag lets a confirmed close block later
 * non-server show requests. Start must run before SetRent, because it creates the rent conditions
 * and finds their label objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroRent : MonoBehaviour
{
    const int RENT_TYPE_MAX = 3;

    /// <summary>
    /// One rental option: the two labels it writes to, plus the cost and duration it last showed,
    /// which ShowDetail reads back.
    /// </summary>
    class RentCondition
    {
        public GameObject LabelCristal;
        public GameObject LabelTime;

        public int Cristal;
        public int time;

        public RentCondition()
        {
            
        }

        /// <summary>
        /// LabelCristal and LabelTime must already be assigned, which Start does, or the
        /// GetComponent calls fail.
        /// </summary>
        public void SetData(int _Cp, int _Time)
        {
            Cristal = _Cp;
            time = _Time;

            LabelCristal.GetComponent<UILabel>().text = _Cp.ToString();

            // A duration that divides by 24 is shown divided by 24 with string 1626, so 48 shows
            // "2". Otherwise it is shown raw with string 1388, so 36 shows "36".
            if (time%24 ==0)
            {
                LabelTime.GetComponent<UILabel>().text = StringMng.GetInstance().Get(1626, (_Time / 24).ToString());
            }
            else
            {
                LabelTime.GetComponent<UILabel>().text = StringMng.GetInstance().Get(1388, _Time.ToString());                
            }

        }
    }

    static HeroRent instance;
    /// <summary>
    /// Caches the first HeroRent found in the scene. If there is none, it logs an error and returns
    /// null.
    /// </summary>
    public static HeroRent GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(HeroRent)) as HeroRent;
            if (!instance)
                Debug.LogError("There needs to be one active HeroRent script on a GameObject in your scene.");
        }

        return instance;
    }

    GameObject m_LabelRemainTime;


    GameObject m_HeroCard;


    System.DateTime m_StartTime;
    /// <summary>
    /// -1 means no countdown is running. LateUpdate ignores any value of 0 or below.
    /// </summary>
    int m_RemainSec = -1;

    HeroMng.HeroTable m_HeroTable;

    /// <summary>
    /// Holds the last minute value written to the label, so the label is rewritten only when that
    /// value changes.
    /// </summary>
    int m_ShowMin;

    RentCondition[] m_RentCondtion;

	/// <summary>
	/// Set by a confirmed close. While it is set, ShowRent(true, false) does nothing until a
	/// server-driven show clears it.
	/// </summary>
	bool m_CloseFlag;
    
    // Use this for initialization
    void Start()
    {                
        m_RentCondtion = new RentCondition[RENT_TYPE_MAX];

        string strRent = "Button_";

        for (int i = 0; i < RENT_TYPE_MAX; ++i)
        {
            m_RentCondtion[i] = new RentCondition();
            // Each option is found as a child named by SumString of "Button_" and the index, with
            // Label_CP and Label_Time children under it.
            m_RentCondtion[i].LabelCristal = transform.FindChild(StringMng.GetInstance().SumString(strRent,i)).FindChild("Label_CP").gameObject;
            m_RentCondtion[i].LabelTime = transform.FindChild(StringMng.GetInstance().SumString(strRent, i)).FindChild("Label_Time").gameObject;
        }
        
        m_LabelRemainTime = transform.FindChild("LabelPanel").FindChild("Label_Time").gameObject;

        m_HeroCard = transform.FindChild("HeroPanel").FindChild("HeroCard").gameObject;
        m_HeroCard.GetComponent<HeroCard>().Init(CARD_TYPE.NORMAL);

        transform.FindChild("LabelPanel").FindChild("Label_Desc").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1624, 2.ToString());
    }

    void InitTime(int time)
    {        
        m_StartTime = System.DateTime.Now;
        m_RemainSec = time;
    }

    public void LateUpdate()
    {
        // Elapsed time comes from m_StartTime and the system clock, not frame deltas, so checking
        // only every 20th frame loses no time.
        if (m_RemainSec > 0)
        {
            if (Time.frameCount % 20 == 0)
            {
                System.TimeSpan RemainTime = System.DateTime.Now - m_StartTime;

                                
                if (RemainTime.TotalSeconds < m_RemainSec)
                {                    
                    // For example, with m_RemainSec 3600 and 125 seconds elapsed, (3600 - 125) /
                    // 60 = 57 minutes.
                    int RemainMin = (m_RemainSec - (int)RemainTime.TotalSeconds) / 60;

                    if (m_ShowMin != RemainMin)
                    {
                        m_ShowMin = RemainMin;
                        SetTimeLabel(m_ShowMin);
                    }                    
                }
                else
                {
                    // Resetting to -1 stops further checks, so the expiry text (string 1396) is
                    // written once.
                    m_RemainSec = -1;
                    m_LabelRemainTime.GetComponent<UILabel>().text = StringMng.GetInstance().Get(1396);
                }
            }
        }
    }

    void SetTimeLabel(int min)
    {
        // A value of 0 means less than a full minute remains.
        if (min == 0)
        {
            m_LabelRemainTime.GetComponent<UILabel>().text = StringMng.GetInstance().Get(1394);
        }
        else
        {
            m_LabelRemainTime.GetComponent<UILabel>().text = StringMng.GetInstance().Get(1395, min.ToString());
        }        
    }

    /// <summary>
    /// _time is in seconds: it becomes m_RemainSec and is shown as _time / 60 minutes. The label is
    /// set here directly, so it updates even if m_ShowMin already holds that minute.
    /// </summary>
    public void SetRent(int _id, int _skill, int _time, int _RTime1, int _CR1, int _RTime2, int _CR2, int _RTime3, int _CR3)
    {
        m_RentCondtion[0].SetData(_CR1, _RTime1);
        m_RentCondtion[1].SetData(_CR2, _RTime2);
        m_RentCondtion[2].SetData(_CR3, _RTime3);

        InitTime(_time);
        SetHeroTable(_id, _skill);
        SetTimeLabel(_time/60);

        // Only x changes; y and z of the local position are kept.
        Vector3 pos = transform.localPosition;
        pos.x = 0.0f;
        transform.localPosition = pos;
    }

    /// <summary>
    /// An unknown id logs an error, deactivates the whole panel and leaves m_HeroTable unchanged.
    /// </summary>
    void SetHeroTable(int id, int skillID)
    {
        Dictionary<int, HeroMng.HeroXML> heroDic = HeroMng.GetInstance().GetHeroXML();

        if (!heroDic.ContainsKey(id))
        {
            Debug.LogError("HeroRent.SetHeroTable ID not found. ID = " + id);
            gameObject.SetActive(false);
            return;
        }

        var heroXML = heroDic[id];

        m_HeroTable = new HeroMng.HeroTable();
        m_HeroTable.iMoverId = id;
        m_HeroTable.m_HeroXML = heroXML;
        m_HeroTable.iSkillID = skillID;
        m_HeroTable.bMainHero = false;
        // The rented hero is shown at the maximum level for its Hero_Grade.
        m_HeroTable.iLV = HeroMng.GetInstance().GetHeroMaxLevel(m_HeroTable.m_HeroXML.Hero_Grade);

        HeroMng.GetInstance().SetHeroSlot(m_HeroCard.transform, m_HeroTable);
    }

    public void ShowRent(bool bShow,bool bServer)
    {
		if(bShow)
		{
			if(bServer)
			{
				m_CloseFlag = false;

				// A server show during the ATTACK game type, or while UIMng.RunningPack() is true,
				// is dropped, but only after m_CloseFlag has been cleared.
				if((GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)||(UIMng.RunningPack()))
				{
					return;
				}
			}
			else if(m_CloseFlag)
			{
				return;
			}
		}
        // Hiding always gets here. Only these children are toggled, so the HeroRent object stays
        // active and its countdown keeps running while hidden.
        transform.FindChild("BackGround").gameObject.SetActive(bShow);

        transform.FindChild("Button_0").gameObject.SetActive(bShow);
        transform.FindChild("Button_1").gameObject.SetActive(bShow);
        transform.FindChild("Button_2").gameObject.SetActive(bShow);
        
        transform.FindChild("HeroPanel").gameObject.SetActive(bShow);
        transform.FindChild("LabelPanel").gameObject.SetActive(bShow);
        transform.FindChild("Button_Close").gameObject.SetActive(bShow);
    }

    

    void OnDetail_0()
    {
        ShowDetail(0);
    }

    void OnDetail_1()
    {
        ShowDetail(1);
    }

    void OnDetail_2()
    {
        ShowDetail(2);
    }

    void ShowDetail(int index)
    {
        // Passes the cost and duration last set by SetData for that option, together with the
        // shared hero table.
        UIMng.GetInstance().ShowHeroRentDetail(m_RentCondtion[index].Cristal, m_RentCondtion[index].time, m_HeroTable);
    }

    void OnClose()
    {
        // Asks for confirmation, naming this object and RealClose as the handler for the yes
        // answer.
        SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "RealClose", string.Empty, StringMng.GetInstance().Get(1627));
    }

	void RealClose()
	{
		m_CloseFlag = true;
		ShowRent(false, false);
	}
}
