/*
 * Dialog for buying one extra mastery point with CP. InitControl reads how many points were
 * already bought. At the maximum it shows a message and closes; otherwise it fills the labels and
 * stores the price of the next purchase in m_iBuyCost. OnBuy compares CP with that price and
 * either offers the crystal shop through a yes/no box on UIMng or sends CS_EXTRAMASTERY.
 */
using UnityEngine;

public class BuyMastery : MonoBehaviour {
	int m_iBuyCount = 0;
	/// <summary>
	/// Stays -1 until InitControl prices the next purchase.
	/// </summary>
	int m_iBuyCost = -1;
	public void InitControl()
	{
		m_iBuyCount = MasteryMng.GetInstance().GetExtraMasteryCount();
		if(m_iBuyCount >= MasteryMng.GetInstance().GetMaxBuyMasteryPoint())
		{
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1976));
			OnClose();
			return;
		}
		transform.FindChild("Panel").FindChild("Label_Message").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1958);
		transform.FindChild("Panel").FindChild("Label_Point").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1959,m_iBuyCount.ToString(),MasteryMng.GetInstance().GetMaxBuyMasteryPoint().ToString());
		transform.FindChild("Panel").FindChild("Button_Confirm").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1000);
		transform.FindChild("Panel").FindChild("Button_Cancel").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1001);
		
		// Priced by purchase number: with 2 points already bought, this asks for the cost of
		// purchase 3.
		m_iBuyCost = MasteryMng.GetInstance().GetBuyMasteryCost(m_iBuyCount + 1);
		transform.FindChild("Panel").FindChild("Description").FindChild("Label").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_iBuyCost);
	}
	
	public void OnClose()
	{
		UIMng.GetInstance().HideBuyMastery();
	}
	
	public void OnBuy()
	{
		if(CollectionMng.GetInstance().GetCP() < m_iBuyCost)
		{
			SceneMng.GetInstance().ShowMessageBoxYesNo(UIMng.GetInstance().gameObject,"ShowShopCristal",string.Empty, StringMng.GetInstance().Get(1191));
		}
		else
		{
			CS_EXTRAMASTERY Packet = new CS_EXTRAMASTERY();
			ConnectMng.GetInstance().SendPacket(Packet, new string[]{"SC_EXTRAMASTERY"});
		}
	}
}
