/*
 * Runs the help overlay. InitControl fills and hides three panels: top bar, side menu and venture.
 * CallHelp shows the top or the venture panel. From the top panel, Next goes to the side menu and
 * then closes; from the venture panel it closes at once. m_CurHelp tracks the panel that is
 * showing, and Quit needs it set by CallHelp.
 */
using UnityEngine;

public class HelpUI : MonoBehaviour {

	public enum HELP_TYPE
	{
		TOP,
		VENTURE,
	};

	GameObject m_CurHelp;

	GameObject m_TopHelp;
	GameObject m_VentureHelp;
	GameObject m_SideMenuHelp;

	void Awake()
	{
	}
	
	/// <summary>
	/// Each Init step ends by deactivating its panel, so nothing shows until CallHelp.
	/// </summary>
	public void InitControl()
	{		
		transform.FindChild( "Button_Touch" ).GetComponent<UIButtonMessage>().target = gameObject;	
		transform.FindChild( "Button_Touch/Label" ).GetComponent<UILabel>().text = StringMng.GetInstance().Get( 1303 );			
		InitTopHelp();
		InitSideMenuHelp();
		VentureHelp();
	}

	void InitSideMenuHelp()
	{
		m_SideMenuHelp = transform.FindChild( "Panel_SideMenu" ).gameObject;

		var node = m_SideMenuHelp.transform.FindChild( "Panel_Menu" );

		node.Find( "Label_1" ).GetComponent<UILabel>().text = StringMng.GetInstance().Get( 1787 );
		node.Find( "Label_2" ).GetComponent<UILabel>().text = StringMng.GetInstance().Get( 1784 );
		node.Find( "Label_3" ).GetComponent<UILabel>().text = StringMng.GetInstance().Get( 1786 );
		node.Find( "Label_4" ).GetComponent<UILabel>().text = StringMng.GetInstance().Get( 1788 );
		node.Find("Label_5").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1859);
		m_SideMenuHelp.SetActive( false );
	}

	void InitTopHelp()
	{		
		m_TopHelp = transform.FindChild( "Panel_Top" ).gameObject;

		var node = m_TopHelp.transform.FindChild( "Panel_A" );
		node.Find("Label_Gold").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1336);
		node.Find("Label_Act").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1337);
		node.Find("Label_Battle").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1338);

		node = m_TopHelp.transform.FindChild("Panel_B");
		node.Find("Label_Food").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1339);
		node.Find("Label_Stamina").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1340);
		node.Find("Label_Cristal").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1341);

		m_TopHelp.SetActive( false );
	}

	void VentureHelp()
	{
		m_VentureHelp = transform.FindChild( "Panel_Venture" ).gameObject;

		m_VentureHelp.transform.FindChild( "Monster/Label" ).GetComponent<UILabel>().text = StringMng.GetInstance().Get(1342);
		m_VentureHelp.transform.FindChild( "GoldGet/Label" ).GetComponent<UILabel>().text = StringMng.GetInstance().Get(1343);
		m_VentureHelp.transform.FindChild( "LevelUp/Label" ).GetComponent<UILabel>().text = StringMng.GetInstance().Get(1344);
		m_VentureHelp.transform.FindChild( "GameSpeed/Label" ).GetComponent<UILabel>().text = StringMng.GetInstance().Get(1345);
		m_VentureHelp.transform.FindChild( "GiveUp/Label" ).GetComponent<UILabel>().text = StringMng.GetInstance().Get(1346);

		m_VentureHelp.SetActive( false );
	}

	// 헬프 컨트롤
	public void CallHelp( HELP_TYPE type )
	{
		// Any other HELP_TYPE leaves m_CurHelp unchanged. TOP leads on to the side menu through
		// Next, while VENTURE ends after one Next.
		if ( type == HELP_TYPE.TOP )
		{
			m_TopHelp.SetActive( true );
			m_CurHelp = m_TopHelp;						
		}
		else if ( type == HELP_TYPE.VENTURE )
		{
			m_VentureHelp.SetActive( true );
			m_CurHelp = m_VentureHelp;
		}
	}

	void Next()
	{
		if ( m_CurHelp == m_TopHelp )
		{
			// m_CurHelp is changed before the panels swap, so the next call to Next reaches the
			// side-menu branch and closes.
			m_CurHelp = m_SideMenuHelp;
			m_TopHelp.SetActive(false);
			m_SideMenuHelp.SetActive(true);
		}
		else if ( m_CurHelp == m_VentureHelp )
		{
			Quit();
		}
		else if (m_CurHelp == m_SideMenuHelp)
		{
			Quit();
		}
	}

	/// <summary>
	/// Hides the current panel before UIMng hides the overlay, so a later CallHelp starts with only
	/// its own panel active.
	/// </summary>
	void Quit()
	{
        m_CurHelp.SetActive(false);
		UIMng.GetInstance().HideHelpUI();
	}
}
