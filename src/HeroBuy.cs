/*
 * Runs the hero summon popup. Each pull button calls SetPullData with a type and count, which
 * checks hero capacity, stores both in static fields, and then asks for confirmation or, during
 * the tutorial, goes straight on. SendPullHero reads those fields and either sends a CS_HERO_PICK
 * request with the "BP" or "CRY" code or, for the tutorial, adds a hero locally, and then closes
 * the popup. The fields are static so the static SendPullHero can read them, and Awake resets them
 * for each new popup.
 */
using UnityEngine;
using Packet;


public class HeroBuy : MonoBehaviour {
	
	public enum HeroPullType
	{
		None			= 0,
		Normal			= 1,
		Rare			= 2,
		Tuto			= 3,
	}
	
	/// <summary>
	/// Holds the pull request waiting to be sent; None and -1 mean nothing has been chosen.
	/// </summary>
	private static	HeroPullType	m_PullType = HeroPullType.None;
	private			static			int		m_iPullCount	= -1;
	// Use this for initialization
	protected void Start()
	{
		OnShowDone();
		transform.FindChild("Button-CLOSE").GetComponentInChildren< UIButtonMessage >().target = gameObject;
		transform.FindChild("Button-Normal1").GetComponentInChildren< UIButtonMessage >().target = gameObject;
		transform.FindChild("Button-Normal5").GetComponentInChildren< UIButtonMessage >().target = gameObject;
		transform.FindChild("Button-Normal11").GetComponentInChildren< UIButtonMessage >().target = gameObject;
		transform.FindChild("Button-Rare1").GetComponentInChildren< UIButtonMessage >().target = gameObject;
		transform.FindChild("Button-Rare5").GetComponentInChildren< UIButtonMessage >().target = gameObject;
		transform.FindChild("Button-Rare11").GetComponentInChildren< UIButtonMessage >().target = gameObject;
		transform.FindChild("GachaRate").FindChild("Button").GetComponent<UIButtonMessage>().target = gameObject;
	}

    /// <summary>
    /// 초기화
    /// </summary>
    protected void Awake()
    {
        m_iPullCount = -1;
        m_PullType = HeroPullType.None;
        // Registers OnShowDone as the callback for the popup's scale tween.
        UIMng.AddTweenScaleCallback(gameObject, 0.2f, gameObject, "OnShowDone");
    }

    /// <summary>
    /// 팝업이 등장한 후 호출
    /// </summary>
    void OnShowDone()
    {
    }
	
	private void SetStaticLabel()
	{
		transform.FindChild("Label-Name").GetComponent<UILabel>().text								= StringMng.GetInstance().Get( 1165 );
		transform.FindChild("Button-Normal1").FindChild("Label").GetComponent<UILabel>().text		= StringMng.GetInstance().Get( 1169 );
		transform.FindChild("Button-Normal5").FindChild("Label").GetComponent<UILabel>().text		= StringMng.GetInstance().Get( 1170 );
		transform.FindChild("Button-Normal11").FindChild("Label").GetComponent<UILabel>().text		= StringMng.GetInstance().Get( 1171 );
		transform.FindChild("Button-Rare1").FindChild("Label").GetComponent<UILabel>().text			= StringMng.GetInstance().Get( 1166 );
		transform.FindChild("Button-Rare5").FindChild("Label").GetComponent<UILabel>().text			= StringMng.GetInstance().Get( 1167 );
		transform.FindChild("Button-Rare11").FindChild("Label").GetComponent<UILabel>().text		= StringMng.GetInstance().Get( 1168 );
	}
	
	/// <summary>
	/// Fills the fixed texts and the current and maximum hero counts, then resets the popup's tween
	/// scale.
	/// </summary>
	public void	InitControls()
	{
		SetStaticLabel();
		
		transform.FindChild("Label-HeroCount").GetComponent<UILabel>().text		= StringMng.GetInstance().Get( 1144, HeroMng.GetInstance().GetHeroCount().ToString(), HeroMng.GetInstance().GetMaxHeroCount().ToString() );
        UIMng.TweenScaleReset(gameObject);
	}
	
	/// <summary>
	/// Sends or runs the stored pull. The popup is hidden in every case, including the error case
	/// where no type was stored.
	/// </summary>
	public static void	SendPullHero()
	{
		if ( m_PullType == HeroPullType.Normal )
		{
			CS_HERO_PICK	hero_pull_packet	= new CS_HERO_PICK( "BP", m_iPullCount, "" );
			ConnectMng.GetInstance().SendPacket( hero_pull_packet, "SC_HERO_PICK", "SC_PICK_FAIL" );
		}
		else if ( m_PullType == HeroPullType.Rare )
		{
			CS_HERO_PICK	hero_pull_packet	= new CS_HERO_PICK( "CRY", m_iPullCount, "" );
			ConnectMng.GetInstance().SendPacket( hero_pull_packet, "SC_HERO_PICK", "SC_PICK_FAIL" );
		}
		else if(m_PullType == HeroPullType.Tuto)
		{
			// Tutorial pulls send no packet. The first summon adds a hero, spends 1000 through
			// UseBP and shows the BP gacha, and the second adds a hero and shows the CR gacha. Any
			// other summon count does nothing.
			if(NewTutorialMng.m_nSummonedHeroCount == 0)
			{
				HeroMng.GetInstance().AddTutorialHero();
				CollectionMng.GetInstance().UseBP(1000);
				UIMng.GetInstance().ShowHeroGacha(HeroGacha.GachaType.BP);
			}
			else if(NewTutorialMng.m_nSummonedHeroCount == 1)
			{
				HeroMng.GetInstance().AddTutorialHero();
				UIMng.GetInstance().ShowHeroGacha(HeroGacha.GachaType.CR);
			}
		}
		else
		{
			Debug.LogError( "영웅 뽑기 데이터 오류" );
		}
		
        UIMng.GetInstance().HideHeroBuy();
	}
	
	/// <summary>
	/// Rejects pulls that would exceed capacity before anything is stored. With 48 of 50 heroes, a
	/// count of 5 gives 53 and shows text 1176, while a count of 2 gives exactly 50 and is allowed.
	/// </summary>
	public void SetPullData( HeroPullType type, int count )
	{
		if ( HeroMng.GetInstance().GetHeroCount() + count > HeroMng.GetInstance().GetMaxHeroCount() )
		{
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1176));
			return;
		}

		m_PullType		= type;
		m_iPullCount	= count;

		if (NewTutorialMng.bRunning == true)
		{
			SendPullHeroOK();
		}
		else
		{
			// Outside the tutorial, the pull waits for the player's yes, and SendPullHeroOK on
			// this object is named as the action to run.
			SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "SendPullHeroOK", "",StringMng.GetInstance().Get(1274));
		}
		
	}

	private void SendPullHeroOK()
	{
		SendPullHero();
	}
	
	public void HidePanel()
	{
		UIMng.GetInstance().HideHeroBuy();
	}
	
	/// <summary>
	/// Pull buttons: each passes its type and a count of 1, 5 or 11 to SetPullData, and the
	/// tutorial button passes Tuto with 1.
	/// </summary>
	public void	OnRarePull_1()
	{
		SetPullData( HeroPullType.Rare, 1 );
	}
	
	public void	OnRarePull_5()
	{
		SetPullData( HeroPullType.Rare, 5 );
	}
	
	public void	OnRarePull_11()
	{
		SetPullData( HeroPullType.Rare, 11 );
	}
	
	public void	OnNormalPull_1()
	{
		SetPullData( HeroPullType.Normal, 1 );
	}
	
	public void	OnNormalPull_5()
	{
		SetPullData( HeroPullType.Normal, 5 );
	}
	
	public void	OnNormalPull_11()
	{
		SetPullData( HeroPullType.Normal, 11 );
	}
	
	public void	OnTutorialPull()
	{
		SetPullData(HeroPullType.Tuto, 1); 
	}
};
