/*
 * Shows the result of an event, with PVP and PVE rank and reward side by side. Awake caches every
 * label and points the close button at this object. InitControl fills the labels from the ranks
 * and reward texts passed in. Quit sets GameMng.bShowEvent before destroying the popup.
 */
using UnityEngine;

public class PanelEventResult : MonoBehaviour
{
	private UILabel m_Title;
	private UILabel m_SubTitle;
	private UILabel m_Date;
	private UILabel m_RewardTitle;

	private UILabel m_PvpResult;
	private UILabel m_PveResult;

	private UILabel m_PvpRank;
	private UILabel m_PveRank;

	private UILabel m_PvpReward;
	private UILabel m_PveReward;

	void Awake () 
	{
		m_Title = transform.FindChild("Panel").FindChild("Label_Title").GetComponent<UILabel>();
		m_SubTitle = transform.FindChild("Panel").FindChild("Label_Message1").GetComponent<UILabel>();
		m_Date = transform.FindChild("Panel").FindChild("Label_Message2").GetComponent<UILabel>();
		m_RewardTitle = transform.FindChild("Panel").FindChild("Label_Message3").GetComponent<UILabel>();

		m_PvpResult = transform.FindChild("Panel_Pvp").FindChild("Label_Title").GetComponent<UILabel>();
		m_PveResult = transform.FindChild("Panel_Pve").FindChild("Label_Title").GetComponent<UILabel>();

		m_PvpRank = transform.FindChild("Panel_Pvp").FindChild("Label_Rank").GetComponent<UILabel>();
		m_PveRank = transform.FindChild("Panel_Pve").FindChild("Label_Rank").GetComponent<UILabel>();

		m_PvpReward = transform.FindChild("Panel_Pvp").FindChild("Label_Reward").GetComponent<UILabel>();
		m_PveReward = transform.FindChild("Panel_Pve").FindChild("Label_Reward").GetComponent<UILabel>();

		transform.FindChild("Panel").FindChild("Button-Close").GetComponent<UIButtonMessage>().target = gameObject;
	}

	void Quit()
	{
		GameMng.bShowEvent = true;
		Destroy(gameObject);
	}

	public void InitControl(string strDate, int nPvpRank, string strPvpItem, int nPveRank, string strPveItem)
	{
		m_Title.text = StringMng.GetInstance().Get(Language.EVENT_RESULT_TITLE);
		m_SubTitle.text = StringMng.GetInstance().Get(Language.EVENT_RESULT_SUBTITLE);
		m_Date.text = StringMng.GetInstance().Get(Language.EVENT_DATE, strDate);
		m_RewardTitle.text = StringMng.GetInstance().Get(1893);

		m_PvpResult.text = StringMng.GetInstance().Get(Language.EVENT_RESULT_TAP_PVP);
		m_PveResult.text = StringMng.GetInstance().Get(Language.EVENT_RESULT_TAP_PVE);

		// Rewards start empty, so a side with no record shows no reward text.
		m_PvpReward.text = string.Empty;
		m_PveReward.text = string.Empty;

		// Rank 0 means no record: the no-record text is shown and the reward text is ignored; any
		// other rank goes into the rank text, e.g. rank 3 passes "3".
		if(nPvpRank == 0)
		{
			m_PvpRank.text = StringMng.GetInstance().Get(Language.EVENT_RESULT_NO_RECORD);
		}
		else
		{
			m_PvpRank.text = StringMng.GetInstance().Get(Language.EVENT_RESULT_RANK, nPvpRank.ToString());
			m_PvpReward.text = strPvpItem;
		}

		if(nPveRank == 0)
		{
			m_PveRank.text = StringMng.GetInstance().Get(Language.EVENT_RESULT_NO_RECORD);
		}
		else
		{
			m_PveRank.text = StringMng.GetInstance().Get(Language.EVENT_RESULT_RANK,nPveRank.ToString());
			m_PveReward.text = strPveItem;
		}
	}

	void Start ()
	{
	}
}
