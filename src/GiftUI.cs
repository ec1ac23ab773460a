/*
 * Shows the gift box. IsNew copies the received gifts from GiftTable, newest first, into
 * m_giftList (keyed by gift key) and m_IndexList (display order), then gives the count to
 * UIDraggablePanel2, which calls SetData for each row. OnGetGift sends a claim for a key, and
 * RemoveItem drops a key from both collections, re-initialises the panel, tells GiftTable and
 * rewrites the saved key list. Rows are indexed through m_IndexList into the dictionary, so the
 * two must hold the same keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiftUI : MonoBehaviour {
	
	public GameObject prefab;
	private UILabel m_LabelMessage;
	private GameObject m_Grid;
	private GameObject m_DragPanel;
	private UIDraggablePanel2 m_DragScript;
	
	class GiftData
	{
		public int giftKey;
		public int giftID;
		public int itemID;
		public int itemCount;
		public System.DateTime getTime;
		public string strMail;
		public string strFrom;
		public string strName;
	}
	
	private Dictionary<int, GiftData> m_giftList = new Dictionary<int, GiftData>();
	
	/// <summary>
	/// Gift keys in display order; row i shows m_giftList[m_IndexList[i]].
	/// </summary>
	private List<int> m_IndexList = new List<int>();
	
	public void InitControl()
	{
		m_Grid = transform.FindChild( "PanelCategory/PanelItems/Grid" ).gameObject;
		m_DragPanel = transform.FindChild( "PanelCategory/PanelItems" ).gameObject;

		m_DragScript = m_DragPanel.GetComponent<UIDraggablePanel2>();

		m_LabelMessage = transform.FindChild( "Label_Message" ).GetComponent<UILabel>();

		transform.FindChild( "Button_Close" ).GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild( "Label_Title" ).GetComponent<UILabel>().text = StringMng.GetInstance().Get( 1331 );

		m_LabelMessage.text = StringMng.GetInstance().Get( 1320 );

		transform.FindChild( "Button_Coupon" ).GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild( "Button_Coupon/Label" ).GetComponent<UILabel>().text = StringMng.GetInstance().Get( 1919 );
	}
	
	/// <summary>
	/// The collections change only when GiftTable has gifts. Comparing n2 to n1 puts later getTime
	/// first. After copying, RemoveGetGiftList empties GiftTable's list, and the panel is
	/// re-initialised with the dictionary count even when nothing new arrived.
	/// </summary>
	public void IsNew()
	{
		List<GiftTable.GetGiftBox>  list = GiftTable.GetInstance().GetGiftList();
		
		if( list.Count > 0 )
		{
			list.Sort( (n1, n2) => ( n2.getTime.Ticks.CompareTo( n1.getTime.Ticks ) ) );
			m_giftList.Clear();
			
			foreach( GiftTable.GetGiftBox box in list )
			{
				AddGiftBox( box.key, box.strFrom, box.giftID, box.strMail, box.getTime );
			}
			GiftTable.GetInstance().RemoveGetGiftList();
			
			m_Grid.GetComponent<UIGrid>().repositionNow = true;

			SaveBoxList();
		}

		CheckListEmpty();
		m_DragScript.Init( m_giftList.Count , SetData );
	}

	/// <summary>
	/// The sender shows as "From(mail)" when a mail string exists and as the sender alone
	/// otherwise. The time reads year/month/day/ followed by TimeOfDay, and the first argument is
	/// the gift key as text.
	/// </summary>
	public void SetData(UIListItem item, int index)
	{
		string strFrom;

		if( m_giftList[ m_IndexList[index] ].strMail.CompareTo( string.Empty ) == 0 )
			strFrom = m_giftList[m_IndexList[index]].strFrom;
		else
			strFrom = StringMng.GetInstance().SumString( new object[] { m_giftList[ m_IndexList[index] ].strFrom, "(", m_giftList[ m_IndexList[index] ].strMail, ")" } );

		string stTime = StringMng.GetInstance().SumString( new object[] { m_giftList[ m_IndexList[index] ].getTime.Year, "/", m_giftList[m_IndexList[index]].getTime.Month, "/",
																		m_giftList[ m_IndexList[index] ].getTime.Day, "/ ", m_giftList[ m_IndexList[index] ].getTime.TimeOfDay } );

		item.Target.GetComponent<InventorySlotData>().SetPrefabData( m_IndexList[index].ToString(),  
																	ShopTable.GetInstance().GetItemName( m_giftList[ m_IndexList[index] ].itemID ),
																	ShopTable.GetInstance().GetSpriteName( m_giftList[ m_IndexList[index] ].itemID ),
       																StringMng.GetInstance().SumString( new object[] { m_giftList[ m_IndexList[index] ].strName , "[ffff00] x" , m_giftList[ m_IndexList[index] ].itemCount } ),
																	strFrom,
																	StringMng.GetInstance().Get( 1330 ),
																	stTime
																	);
	}
	
	private void CheckListEmpty()
	{
		if( m_giftList.Count == 0 )
		{
			m_LabelMessage.gameObject.SetActive( true );
		}
		else
		{
			m_LabelMessage.gameObject.SetActive( false );
		}
	}
	
	/// <summary>
	/// Gifts whose id maps to item -1 are dropped, and duplicate keys are logged and dropped. A key
	/// is appended to m_IndexList only if it is not already there, so the display order follows
	/// call order.
	/// </summary>
	private void AddGiftBox( int _GiftKey, string _From, int _nItemId, string _Mail, System.DateTime time )
	{
		GiftData temp = new GiftData();
		
		temp.giftKey = _GiftKey;
		temp.strFrom = _From;
		temp.giftID = _nItemId;
		temp.strMail = _Mail;
		temp.itemID = GiftTable.GetInstance().GetItemID( temp.giftID );

		if( -1 == temp.itemID )
		{
			return;
		}

		temp.itemCount = GiftTable.GetInstance().GetItemCount(temp.giftID);
		temp.strName = ShopTable.GetInstance().GetItemName( temp.itemID );
		temp.getTime = time;
		
		if( m_giftList.ContainsKey( temp.giftKey ) )
		{
			Debug.LogError( "GiftUI.AddGiftBox 키 중복 : " + temp.giftKey );
			return;
		}
		
		m_giftList.Add( temp.giftKey , temp );

		for( int i = 0; i < m_IndexList.Count; ++i )
		{
			if( m_IndexList[i] == temp.giftKey )
			{
				return;
			}
		}

		m_IndexList.Add( temp.giftKey );
	}
	
	/// <summary>
	/// Announces the removed item's name and count, removes the key from both collections,
	/// re-initialises the panel with the new count, shows the empty label when nothing remains,
	/// then updates GiftTable and the saved list.
	/// </summary>
	public void RemoveItem( int key )
	{
		if( !m_giftList.ContainsKey( key ) )
		{
			Debug.LogError( "Gift Key is Not Found!" );
			return;
		}

		MessageMng.GetInstance().AddMessageBox_None( StringMng.GetInstance().Get( 1334, new string[] { m_giftList[ key ].strName, m_giftList[ key ].itemCount.ToString() } ) );

		m_giftList.Remove( key );

		for( int i = 0; i < m_IndexList.Count; ++i )
		{
			if( m_IndexList[i] == key )
			{
				m_IndexList.RemoveAt(i);
				m_DragScript.Init( m_IndexList.Count , SetData );
			}
		}

		m_Grid.GetComponent<UIGrid>().repositionNow = true;

		if( m_giftList.Count == 0 )
		{
			m_LabelMessage.gameObject.SetActive( true );
		}

		GiftTable.GetInstance().RemoveGiftBox( key );
		SaveBoxList();
	}

	/// <summary>
	/// Moves the scroll bar value back by 0.001.
	/// </summary>
	private void RemovePosition()
	{
		transform.FindChild( "PanelCategory/Scroll Bar" ).GetComponent<UIScrollBar>().scrollValue = transform.FindChild( "PanelCategory/Scroll Bar" ).GetComponent<UIScrollBar>().scrollValue - 0.001f;
	}
	
	void OnClose()
	{
		UIMng.GetInstance().HideGiftUI();
	}
	
	/// <summary>
	/// -1 and unknown keys are ignored. Otherwise the key and gift id go to the server, and any of
	/// the four listed replies is awaited.
	/// </summary>
	public void OnGetGift( int nIndex )
	{
		if( nIndex == -1)
		{
			return;
		}

		if( !m_giftList.ContainsKey( nIndex ) )
		{
			Debug.LogError( "GiftUI.OnGetGift Not Found key = " + nIndex );
			return;
		}
		
		CS_GET_GIFTBOX csPacket = new CS_GET_GIFTBOX( m_giftList[nIndex].giftKey, m_giftList[nIndex].giftID );
		ConnectMng.GetInstance().SendPacket(csPacket, new string[4]{"SC_GET_GIFTBOX", "SC_OVER_BP", "SC_ADD_GOLD_FAIL", "SC_ADD_FOOD_FAIL"});		
	}

	///  PlayerPrefs save

	private void SaveBoxList()
	{
		// Writes the dictionary keys, in enumeration order, as a comma list with no trailing
		// comma: keys 7, 9 and 12 become "7,9,12". An empty dictionary stores an empty string.
		string strSave = string.Empty;

		int iIndex = 0;

		foreach( KeyValuePair<int, GiftData> item in m_giftList )
		{
			if( m_giftList.Count - 1 == iIndex )
			{
				strSave = StringMng.GetInstance().SumString( new object[] { strSave, item.Key.ToString() });
			}
			else
			{
				strSave = StringMng.GetInstance().SumString( new object[] { strSave, item.Key.ToString(), ',' });
			}

			iIndex++;
		}

		PlayerPrefs.SetString( "TOO_NEW_GIFTLIST", strSave );
	}

	void OnCoupon()
	{
		UIMng.GetInstance().ShowCouponUI();
	}
}
