/*
 * Hero summon panel: buttons choose a pull type and count, and SetPullData checks hero capacity
 * before confirming or proceeding. SendPullHero then sends the pick request, or runs the tutorial
 * path locally, and hides the panel. Pull type, count and the free flag are static, so the static
 * SendPullHero can read them without an instance. Awake resets type and count but keeps m_bFree
 * until InitControls sets it again.
 */
using UnityEngine;

public class PanelHeroBuy : MonoBehaviour 
{
    /// <summary>
    /// None marks that no pull is pending; SendPullHero logs an error for it.
    /// </summary>
    public enum HeroPullType
    {
        None,
        Normal,
        Rare,
        Tuto,
    }

    void Start()
    {
        // Points each button's UIButtonMessage at this GameObject so the clicks reach this
        // component.
        transform.FindChild("PanelBack").FindChild("Button_Back").GetComponentInChildren<UIButtonMessage>().target = gameObject;
        transform.FindChild("PanelBp").FindChild("Button_1").GetComponentInChildren<UIButtonMessage>().target = gameObject;
        transform.FindChild("PanelBp").FindChild("Button_10").GetComponentInChildren<UIButtonMessage>().target = gameObject;
        transform.FindChild("PanelCoin").FindChild("Button_1").GetComponentInChildren<UIButtonMessage>().target = gameObject;
        transform.FindChild("PanelCoin").FindChild("Button_10").GetComponentInChildren<UIButtonMessage>().target = gameObject;
    }

    // 확정 구매 클릭시에 보내는 패킷에 포함될 정보
    static int m_iPullCount = -1;
    static bool m_bFree;
    static HeroPullType m_PullType = HeroPullType.None;

    void Awake()
    {
        m_iPullCount = -1;
        m_PullType = HeroPullType.None;

        //< Scale Animation
        UIMng.AddTweenScaleCallback(gameObject, 0.2f, gameObject, "OnShowDone");
    }

    /// <summary>
    /// Button labels show count and price from HeroBuyTable, with true for the Bp panel and false
    /// for the Coin panel; only the Bp 11-pull label depends on m_bFree.
    /// </summary>
    void SetStaticLabel()
    {
        transform.FindChild("PanelBack").FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1165); // 영웅 뽑기

        // 버튼 상단 문구
        transform.FindChild("PanelBp").FindChild("Button_1").FindChild("Label").GetComponent<UILabel>()
            .text = StringMng.GetInstance().Get(1861, "1", Util.GetInstance().GetNumberFormat(HeroBuyTable.GetInstance().Get(1, true)));  // 일반 1회
        transform.FindChild("PanelCoin").FindChild("Button_1").FindChild("Label").GetComponent<UILabel>()
            .text = StringMng.GetInstance().Get(1860, "1", Util.GetInstance().GetNumberFormat(HeroBuyTable.GetInstance().Get(1,false)));  // 희귀 1회
        transform.FindChild("PanelCoin").FindChild("Button_10").FindChild("Label").GetComponent<UILabel>()
            .text = StringMng.GetInstance().Get(1860, "11", Util.GetInstance().GetNumberFormat(HeroBuyTable.GetInstance().Get(11, false)));  // 희귀 11회
        transform.FindChild("PanelBp").FindChild("Label_Desc").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1863);
        transform.FindChild("PanelCoin").FindChild("Label_Desc").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1864);

        // 버튼가격
        if (false == m_bFree)
        {
            transform.FindChild("PanelBp").FindChild("Button_10").FindChild("Label").GetComponent<UILabel>()
                .text = StringMng.GetInstance().Get(1861, "11", Util.GetInstance().GetNumberFormat(HeroBuyTable.GetInstance().Get(11, true)));  // 일반 11회
        }
        else
        {
            transform.FindChild("PanelBp").FindChild("Button_10").FindChild("Label").GetComponent<UILabel>()
                .text = StringMng.GetInstance().Get(1862);    // 일반 11회 무료
        }
    }

    public void InitControls(bool isFree)
    {
        // Set before the label refresh, since SetStaticLabel reads it.
        m_bFree = isFree;
        SetStaticLabel();
        UIMng.TweenScaleReset(gameObject);
    }

    public static void SendPullHero()
    {
        if (m_PullType == HeroPullType.Normal)
        {
            // FREE applies only when the flag is set and the pull is 11; a single pull pays BP
            // even while free.
            string type = (m_bFree == true && m_iPullCount == 11) ? "FREE" : "BP";
            CS_HERO_PICK packet = new CS_HERO_PICK(type, m_iPullCount, string.Empty);
            ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_HERO_PICK", "SC_PICK_FAIL" });
        }
        else if (m_PullType == HeroPullType.Rare)
        {
            CS_HERO_PICK packet = new CS_HERO_PICK("CRY", m_iPullCount, string.Empty);
            ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_HERO_PICK", "SC_PICK_FAIL" });
        }
        else if (m_PullType == HeroPullType.Tuto)
        {
            // Tutorial summons send no packet: the first adds a hero and spends 1000 BP, the
            // second adds one without spending, and any other count only hides the panel.
            if (NewTutorialMng.m_nSummonedHeroCount == 0)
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
            Debug.LogError("영웅 뽑기 데이터 오류");
        }
        // Runs on every branch, including the error branch.
        UIMng.GetInstance().HideHeroBuy();
    }

    public void SetPullData(HeroPullType type, int count)
    {
        // With 48 of 50 heroes, an 11-pull gives 59 > 50, so the message shows and no pull data is
        // stored.
        if (HeroMng.GetInstance().GetHeroCount() + count > HeroMng.GetInstance().GetMaxHeroCount())
        {
            SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1176));
            return;
        }

        m_PullType = type;
        m_iPullCount = count;

        // Tutorial and rare pulls proceed at once; other pulls wait for the yes/no box, which
        // calls SendPullHeroOK by name on this GameObject, so that method's name must stay.
        if (NewTutorialMng.bRunning)
        {
            SendPullHeroOK();
        }
        else if (type != HeroPullType.Rare)
        {
            SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "SendPullHeroOK", string.Empty, StringMng.GetInstance().Get(1274));
        }
        else
        {
            SendPullHeroOK();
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

    // UI Events
    public void OnRarePull_1()
    {
        SetPullData(HeroPullType.Rare, 1);
    }

    public void OnRarePull_11()
    {
        SetPullData(HeroPullType.Rare, 11);
    }

    public void OnNormalPull_1()
    {
        SetPullData(HeroPullType.Normal, 1);
    }

    public void OnNormalPull_11()
    {
        SetPullData(HeroPullType.Normal, 11);
    }
    public void OnTutorialPull()
    {
        SetPullData(HeroPullType.Tuto, 1);
    }
}
