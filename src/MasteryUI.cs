using UnityEngine;
using System.Collections;

/// <summary>
/// Mastery screen: three columns (hero, gear, utility) of MAX_MASTERY masteries each. Points are
/// spent on a working copy and only sent to the server with Apply; Reset clears every point for
/// crystals.
/// </summary>
public class MasteryUI : MonoBehaviour
{
	private const int TYPE_COUNT = 3;

	/// <summary>
	/// Column order on screen; each column object holds Slot0 .. Slot6 by UnitID.
	/// </summary>
	private MasteryMng.MASTERY_TYPE[] m_Types = new MasteryMng.MASTERY_TYPE[TYPE_COUNT] { MasteryMng.MASTERY_TYPE.Hero, MasteryMng.MASTERY_TYPE.Gear, MasteryMng.MASTERY_TYPE.Utillity };
	private string[] m_PanelNames = new string[TYPE_COUNT] { "Panel_Hero", "Panel_Gear", "Panel_Util" };
	private Transform[,] m_Slot = new Transform[TYPE_COUNT, MasteryMng.MAX_MASTERY];

	private UILabel m_LabelPoint;
	private GameObject m_DescPanel;

	/// <summary>
	/// The player's masteries as last received, plus the points spent here since.
	/// </summary>
	private MasteryMng.MasteryInpo m_MasteryInfo;
	private int m_nAddPoint = 0;
	private int m_nSelectID = -1;

	/// <summary>
	/// Each slot's icon button is renamed to its mastery id, which OnSelectMastery reads back from
	/// the button object that NGUI passes with the message.
	/// </summary>
	public void InitControl()
	{
		transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1838);
		m_LabelPoint = transform.FindChild("Label_Point").GetComponent<UILabel>();

		for (int t = 0; t < TYPE_COUNT; ++t)
		{
			Transform panel = transform.FindChild(m_PanelNames[t]);
			// The type names are the words the "needs points" text uses.
			panel.FindChild("Label_Type").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1739 + t);

			for (int unit = 0; unit < MasteryMng.MAX_MASTERY; ++unit)
			{
				MasteryMng.MasteryData data = MasteryMng.GetInstance().GetMasteryData(m_Types[t], unit);
				Transform slot = panel.FindChild(StringMng.GetInstance().SumString("Slot", unit));
				slot.FindChild("Sprite_Icon").GetComponent<UISprite>().spriteName = data.sprite;
				slot.FindChild("Label_Name").GetComponent<UILabel>().text = data.strName;

				UIButtonMessage button = slot.FindChild("Button").GetComponent<UIButtonMessage>();
				button.target = gameObject;
				button.functionName = "OnSelectMastery";
				button.gameObject.name = data.id.ToString();

				m_Slot[t, unit] = slot;
			}
		}

		m_DescPanel = transform.FindChild("Panel_Desc").gameObject;
		m_DescPanel.transform.FindChild("Button_Add").GetComponent<UIButtonMessage>().target = gameObject;

		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Help").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Apply").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Apply").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1000);
		transform.FindChild("Button_Reset").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Reset").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2320);
		transform.FindChild("Button_Buy").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Buy").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2321);
	}

	/// <summary>
	/// Starts over from the server's state, dropping points not yet applied.
	/// </summary>
	public void SetData()
	{
		m_MasteryInfo = MasteryMng.GetInstance().GetMasteryInfo();
		m_nAddPoint = 0;

		UpdatePoint();

		for (int t = 0; t < TYPE_COUNT; ++t)
		{
			for (int unit = 0; unit < MasteryMng.MAX_MASTERY; ++unit)
			{
				SetSlot(t, unit);
			}
		}

		ShowDesc();
	}

	/// <summary>
	/// Remaining points: the server's figure less the points spent here and not yet applied. Called
	/// again when an extra point has been bought.
	/// </summary>
	public void UpdatePoint()
	{
		m_LabelPoint.text = (MasteryMng.GetInstance().GetRemainPoint() - m_nAddPoint).ToString();
	}

	int GetUsePoint(int id)
	{
		if (m_MasteryInfo.useList.ContainsKey(id))
		{
			return m_MasteryInfo.useList[id].iUsePoint;
		}
		return 0;
	}

	int GetTypePoint(MasteryMng.MASTERY_TYPE type)
	{
		switch (type)
		{
			case MasteryMng.MASTERY_TYPE.Hero:		return m_MasteryInfo.accPoint.heroPoint;
			case MasteryMng.MASTERY_TYPE.Gear:		return m_MasteryInfo.accPoint.gearPoint;
			case MasteryMng.MASTERY_TYPE.Utillity:	return m_MasteryInfo.accPoint.utilPoint;
		}
		return 0;
	}

	/// <summary>
	/// A mastery is open once its type holds at least its condition in points; a locked one is
	/// shown greyed.
	/// </summary>
	void SetSlot(int t, int unit)
	{
		MasteryMng.MasteryData data = MasteryMng.GetInstance().GetMasteryData(m_Types[t], unit);
		Transform slot = m_Slot[t, unit];

		slot.FindChild("Label_Point").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(GetUsePoint(data.id), "/", data.iPoint);

		if (GetTypePoint(data.tType) >= data.iCondition)
		{
			slot.FindChild("Sprite_Icon").GetComponent<UISprite>().color = Color.white;
		}
		else
		{
			slot.FindChild("Sprite_Icon").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
		}
	}

	void ShowDesc()
	{
		if (-1 == m_nSelectID)
		{
			m_DescPanel.SetActive(false);
			return;
		}

		MasteryMng.MasteryData data = MasteryMng.GetInstance().GetMasteryData(m_nSelectID);
		m_DescPanel.SetActive(true);
		m_DescPanel.transform.FindChild("Label_Name").GetComponent<UILabel>().text = data.strName;
		m_DescPanel.transform.FindChild("Label_Ability").GetComponent<UILabel>().text = data.strAblilty;
		m_DescPanel.transform.FindChild("Label_Need").GetComponent<UILabel>().text = data.GetNeedString();
		m_DescPanel.transform.FindChild("Label_Point").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(GetUsePoint(data.id), "/", data.iPoint);
	}

	void OnSelectMastery(GameObject button)
	{
		m_nSelectID = int.Parse(button.name);
		ShowDesc();
	}

	/// <summary>
	/// Spends one point on the selected mastery: it needs a remaining point, room below the
	/// mastery's maximum and enough points in its type.
	/// </summary>
	void OnAddPoint()
	{
		if (-1 == m_nSelectID)
		{
			return;
		}

		MasteryMng.MasteryData data = MasteryMng.GetInstance().GetMasteryData(m_nSelectID);

		if (MasteryMng.GetInstance().GetRemainPoint() - m_nAddPoint <= 0)
		{
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(2323));
			return;
		}

		if (GetUsePoint(data.id) >= data.iPoint)
		{
			return;
		}

		if (GetTypePoint(data.tType) < data.iCondition)
		{
			MessageMng.GetInstance().AddMessageBox_None(data.GetNeedString());
			return;
		}

		if (false == m_MasteryInfo.useList.ContainsKey(data.id))
		{
			m_MasteryInfo.useList.Add(data.id, data);
		}
		m_MasteryInfo.useList[data.id].iUsePoint++;
		m_MasteryInfo.UsePoint(data.id, data.tType);
		m_nAddPoint++;

		UpdatePoint();
		// A point can open masteries of the same type, so the whole column is redrawn.
		int t = (int)data.tType - 1;
		for (int unit = 0; unit < MasteryMng.MAX_MASTERY; ++unit)
		{
			SetSlot(t, unit);
		}
		ShowDesc();
	}

	/// <summary>
	/// Sends every mastery's points; SC_MASTERY_INFOS stores them and refreshes this screen.
	/// </summary>
	void OnApply()
	{
		if (0 == m_nAddPoint)
		{
			return;
		}

		ArrayList list = new ArrayList();
		foreach (int id in m_MasteryInfo.useList.Keys)
		{
			MASTERRY_INFO info = new MASTERRY_INFO(id, m_MasteryInfo.useList[id].iUsePoint);
			list.Add(info._ht2);
		}

		CS_MASTERY_INFOS packet = new CS_MASTERY_INFOS(list);
		ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_MASTERY_INFOS" });
	}

	/// <summary>
	/// Resetting costs MasteryMng.INIT_COST crystals; short of them, Yes opens the crystal shop.
	/// </summary>
	void OnReset()
	{
		int cost = MasteryMng.GetInstance().INIT_COST;
		if (CollectionMng.GetInstance().GetCP() < cost)
		{
			SceneMng.GetInstance().ShowMessageBoxYesNo(UIMng.GetInstance().gameObject, "ShowShopCristal", string.Empty, StringMng.GetInstance().Get(1191));
		}
		else
		{
			SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "SendReset", string.Empty, StringMng.GetInstance().Get(2322, cost.ToString()));
		}
	}

	void SendReset()
	{
		CS_RESET_MASTERY packet = new CS_RESET_MASTERY(string.Empty);
		ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_RESET_MASTERY" });
	}

	void OnBuy()
	{
		UIMng.GetInstance().ShowBuyMastery();
	}

	void OnHelp()
	{
		UIMng.GetInstance().ShowMasteryHelp();
	}

	void OnClose()
	{
		UIMng.GetInstance().HideMasteryUI();
	}
}
