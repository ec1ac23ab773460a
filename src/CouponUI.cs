/*
 * Coupon entry with four input boxes of four characters each. OnSend reads every box, rejects the
 * input if any box is not exactly four characters, joins them into one 16-character code and sends
 * CS_COUPON, expecting SC_COUPON. InvalidCoupon shows a reason and clears the boxes. ValidCoupon
 * records the item, reports it and closes the dialog.
 */
using UnityEngine;

public class CouponUI : MonoBehaviour 
{
	const int MaxInput = 4;
	const int MaxInputPerBox = 4;
	
	GameObject[] m_Input;
	string[] m_InputString;
	string m_SendString;
	public void InitControl()
	{
		transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1919);
		transform.FindChild("Label_Input").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1920);
		
		Transform Panel = transform.FindChild("Panel");
		Panel.FindChild("Btn_Close").GetComponent<UIButtonMessage>().target = gameObject;
		Panel.FindChild("Btn_Send").GetComponent<UIButtonMessage>().target = gameObject;
		Panel.FindChild("Btn_Send").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1921);
		
		
		m_Input = new GameObject[MaxInput];
		m_InputString = new string[MaxInput];
		
		string strText = "Input_";
		for(int i=0; i<MaxInput; i++)
		{
			// Input boxes are found as children named Input_0 through Input_3.
			m_Input[i] = transform.FindChild(StringMng.GetInstance().SumString(strText, i)).gameObject;
		}
	}
	
	private void OnClose()
	{
		UIMng.GetInstance().HideCouponUI();
	}
	
	private void OnSend()
	{
		// Reset on every send, so text from an earlier aborted attempt never carries over.
		m_SendString = string.Empty;
		for(int i=0; i<MaxInput; i++)
		{
			m_InputString[i] = m_Input[i].transform.FindChild("Label").GetComponent<UILabel>().text;
			// The first box whose text is not exactly four characters shows a message and stops
			// the send, so nothing is transmitted.
			if(m_InputString[i].Length != MaxInputPerBox)
			{
				SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1922));
				return;
			}
			m_SendString = StringMng.GetInstance().SumString(m_SendString, m_InputString[i]);
		}
	
		CS_COUPON Packet = new CS_COUPON(m_SendString);
		ConnectMng.GetInstance().SendPacket(Packet, new string[]{"SC_COUPON"});
	}
	
	private void AllClear()
	{
		for(int i=0; i<MaxInput; i++)
		{
			m_Input[i].transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
		}
	}
	
	public void InvalidCoupon(string Msg)
	{
		// "END" and "USE" each get their own message and any other reply gets a general one; in
		// every case the boxes are then cleared.
		if(Msg.CompareTo("END") == 0)
		{
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1926));
		}
		else if(Msg.CompareTo("USE") == 0)
		{
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1925));
		}
		else
		{
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1924));
		}
		
		AllClear();
	}
	
	public void ValidCoupon(int itemID, int itemCount, int itemTotalCount, string Msg)
	{
		// Stores the new total count for the item; the message shows the item name and the amount
		// just granted.
		ShopTable.GetInstance().SetItem(itemID, itemTotalCount);
		string strMsg = StringMng.GetInstance().SumString(Msg, "\n\n", ShopTable.GetInstance().GetItemName(itemID), " ", itemCount);
		SceneMng.GetInstance().ShowMessageBox(strMsg);
		OnClose();
	}
}
