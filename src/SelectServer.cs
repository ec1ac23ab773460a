/*
 * Lists the game servers for selection and fills a top slot with a recommended server. Awake
 * caches the grid and top-slot objects. AddServerList then adds one item per server and records it
 * in order. TopRecomServerList, called after the list is filled, copies either the server holding
 * the saved nickname or the least-populated server into the top slot. OnServerConnect uses the
 * static SelectServerInfo, which must already be set, to open either character creation or the
 * login check.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectServer : MonoBehaviour {

	private GameObject m_Grid;
	public GameObject ServerItem;
	private GameObject m_TopServer;
	static public SelectServerItem.InfoServer SelectServerInfo;

	private List<GameObject> m_ServerList = new List<GameObject>();
	
	void Awake() {
		m_Grid = transform.FindChild("PanelCategory").FindChild("PanelItems").FindChild("Grid").gameObject;
		m_TopServer = transform.FindChild("TopPanel").FindChild ("#pos").gameObject;
	
		transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1856);
	}

	void Start() {

	}

	void Update() {

	}

	public void OnServerConnect()
	{
		GameMng.m_ID = SelectServerInfo.nick;
		Title.GetInstance().ShowSelectServer(false);
		// A key id of "0" means the server has no user record, so character creation opens instead
		// of the login check.
		if(SelectServerInfo.keyid.Equals("0"))//서버 상에서 유저 정보 자체가 없을 경우(최초시)
		{
			Title.GetInstance().ShowZenvalorCreateWindow();
		}
		else
		{
			Title.GetInstance().ZenvalorLoginCheck();
		}
	}
	
	public void AddServerList( int nNumber, SelectServerItem.InfoServer info ){
		GameObject go = NGUITools.AddChild(m_Grid, ServerItem );
		go.GetComponent<SelectServerItem>().Init( nNumber, info );
		// Asks the grid to lay out its items again and stores the item for the recommendation
		// search.
		m_Grid.GetComponent<UIGrid>().repositionNow = true;

		m_ServerList.Add( go );
	}

	public void TopRecomServerList() {
		if ( m_ServerList.Count < 1 ) {
			return;
		}
		int nCount = 0;

		UILabel lAble = transform.FindChild("TopPanel").FindChild("Label").GetComponent<UILabel>();


		// With a saved nickname, the first server whose user key is not "0" and whose nick matches
		// is copied to the top slot. The copy is numbered by its list position plus 1 and has its
		// status label and sprite hidden.
		if( PlayerPrefs.HasKey( "CONNECT_NICKNAME" )) {
			lAble.text     = StringMng.GetInstance().Get( 1855);
			string nNick = PlayerPrefs.GetString( "CONNECT_NICKNAME" );
			for ( nCount=0;nCount<m_ServerList.Count;nCount++) {
				if ( !m_ServerList[nCount].GetComponent<SelectServerItem>().GetUserKey().Equals("0") && 
					m_ServerList[nCount].GetComponent<SelectServerItem>().GetUserNick().Equals(nNick) ) { 
					GameObject go = NGUITools.AddChild(m_TopServer, ServerItem );
					go.GetComponent<SelectServerItem>().Init( nCount+1, m_ServerList[nCount].GetComponent<SelectServerItem>().GetInfoServer() );
					go.transform.FindChild("Button").FindChild("Label-Status").gameObject.SetActive(false);
					go.transform.FindChild("Button").FindChild("Sprite_Status").gameObject.SetActive(false);
					break;
				}			
			}
		}
		else {
			TopRecomServerList_New();
			return;
		}
		// nCount reaches the list count only when the loop found no match, so the least-populated
		// server is used instead.
		if(nCount == m_ServerList.Count) {
			TopRecomServerList_New();
		}
	}
		
		private void TopRecomServerList_New() {
		UILabel lAble = transform.FindChild("TopPanel").FindChild("Label").GetComponent<UILabel>();
		lAble.text     = StringMng.GetInstance().Get( 1854);

		// Picks the server with the lowest user count, parsed as an integer. Ties keep the earlier
		// item. For example, counts 50, 20, 20 select index 1, shown as number 2.
		SelectServerItem selectItem = m_ServerList[0].GetComponent<SelectServerItem>();
		int userCount = 0;
		for ( int nCount=1;nCount<m_ServerList.Count;nCount++) {
			if ( int.Parse( m_ServerList[nCount].GetComponent<SelectServerItem>().GetUserCount())
				< int.Parse( selectItem.GetUserCount() ) ) { 
				selectItem = m_ServerList[nCount].GetComponent<SelectServerItem>();
				userCount = nCount;
				}
			}
			GameObject go = NGUITools.AddChild(m_TopServer, ServerItem );
			go.GetComponent<SelectServerItem>().Init( userCount+1, selectItem.GetInfoServer() );
			go.transform.FindChild("Button").FindChild("Label-Status").gameObject.SetActive(false);
			go.transform.FindChild("Button").FindChild("Sprite_Status").gameObject.SetActive(false);
		}
}
