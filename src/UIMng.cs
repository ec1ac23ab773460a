/*
 * Manages the game's NGUI panels. Each panel kind has a prefab field set in the inspector and a
 * private field that holds its live instance, which is created as a child of m_Game by
 * NGUITools.AddChild and given a fixed local z. Most Show methods build a panel on first use and
 * reactivate it later, then push data into the panel's own component. Hide methods either
 * deactivate a panel for reuse or destroy it and clear the field, so the next Show rebuilds it and
 * runs its init again. The static GetInstance finds and caches the single scene instance, and a
 * static running flag blocks some menus while a pack runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIMng : MonoBehaviour
{
    /// <summary>
    /// Prefab references assigned in the inspector. Each one is only a template: the matching Show
    /// method instantiates it under m_Game and keeps the copy in a private field below.
    /// </summary>
    public GameObject m_floorSummon;
    public GameObject m_panelBuildingMenu;
    public GameObject m_panelStorePrefab;
    public GameObject m_panelVenturePrefab;
    /// <summary>
    /// Receives AddFloor_Packet from OnConstructGold and OnConstructCristal once the building menu
    /// has been closed.
    /// </summary>
    public FloorGrid m_floorGrid;
    public GameObject m_VentureSelectPrefab;
    public GameObject m_RevangeInfoPrefab;
    /// <summary>
    /// Parent object for every panel this class instantiates. It must be assigned before Awake,
    /// because Awake already builds the hero list under it.
    /// </summary>
    public GameObject m_Game;

    public GameObject m_panelDisable;
    /// <summary>
    /// Scene object rather than a prefab. HidePurchaseSelect deactivates it together with the
    /// purchase selection panel.
    /// </summary>
    public GameObject m_panelPurchaseing;
    public GameObject m_BuyMasteryPrefab;

    public GameObject m_PanelLevelUpPrefab;

    public GameObject m_EventFlashLabel;
    public GameObject m_VentureInfoPrefab;
    public GameObject m_HeroListPrefab;
    public GameObject m_HeroFloorBachPrefab;
    public GameObject m_HeroAttackBachPrefab;
    public GameObject m_HeroBuyPrefab;
    public GameObject m_HeroCombineResultPrefab;
    public GameObject m_HeroGrowPrefab;
    public GameObject m_RevangePrefab;
    public GameObject m_HeroGachaPrefab;
    public GameObject m_ResourceUpPrefab;
    public GameObject m_ShopSelectPrefab;
    public GameObject m_ShopCristalPrefab;
    public GameObject m_HeroManageMentPrefab;
    public GameObject m_BlackCurtain;
    public GameObject m_ResourceFillPrefab;
    public GameObject m_ItemShopUIPrefab;
    public GameObject m_InventoryPrefab;
    public GameObject m_OptionPrefab;
    public GameObject m_PausePrefab;
    public GameObject m_AttackSelectPrefab;
    public GameObject m_HeroGachaInfoPrefab;
    public GameObject m_AddRewardPrefab;
    public GameObject m_FriendPrefab;
    public GameObject m_MonsterCountPrefab;
    public GameObject m_GiftUIPrefab;
    public GameObject m_HelpPrefab;
    public GameObject m_RankPrefab;
    public GameObject m_VentureRankPrefab;
    public GameObject m_AttackSupportPrefab;
    public GameObject m_EvolutionHeroPrefab;
    public GameObject m_EvolutionGearPrefab;
    public GameObject m_HeroRentDetailPrefab;
    public GameObject m_CurWavePrefab;
    public GameObject m_PlayTimePrefab;
    public GameObject m_ScorePrefab;
    public GameObject m_RankSelectPrefab;
    public GameObject m_BuildMenuPrefab;
    public GameObject m_HerosInpoPrefab;
    public GameObject m_HeroSkillUpPrefab;
    public GameObject m_HeroEnchantPrefab;
    public GameObject m_PanelHeroDescriptionPrefab;
    public GameObject m_GearCrystalLvUpPrefab;
    public GameObject m_GearSelectPrefab;
    public GameObject m_GearLevelUpPrefab;
    public GameObject m_MasteryUIPrefab;
    public GameObject m_MiniShopPrefab;
    public GameObject m_HeroManagementHelpPrefab;
    public GameObject m_HeroEvolutionHelpPrefab;
    public GameObject m_HeroEnchantHelpPrefab;
    public GameObject m_GearSelectHelpPrefab;
    public GameObject m_GearEvolutionHelpPrefab;
    public GameObject m_ResourceHelpPrefab;
    public GameObject m_FriendHelpPrefab;
    public GameObject m_MasteryHelpPrefab;
    public GameObject m_GearRatePrefab;
    public GameObject m_PurchaseSelectPrefab;
    public GameObject m_PanelEventPrefab;
    public GameObject m_PanelEventResultPrefab;
    public GameObject m_PanelCouponPrefab;
    public GameObject m_GearShopHelpPrefab;
    public GameObject m_HeroCombineMessagePrefab;
    public GameObject m_AchievementPrefab;


    /// <summary>
    /// Live panel instances, each paired with one prefab field. A null value, or a destroyed object
    /// that Unity's equality operator reports as null, makes the next Show call instantiate a fresh
    /// copy.
    /// </summary>
    private GameObject m_BuyMastery;
    private GameObject m_GearRate;
    private GameObject m_MasteryHelp;
    private GameObject m_FriendHelp;
    private GameObject m_ResourceHelp;
    private GameObject m_GearEvolutionHelp;
    private GameObject m_GearSelectHelp;
    private GameObject m_HeroEnchantHelp;
    private GameObject m_HeroEvolutionHelp;
    private GameObject m_HeroManagementHelp;
    private GameObject m_MiniShop;
    private GameObject m_GearLevelUp;
    private GameObject m_GearSelect;
    private GameObject m_GearCrystalLvUp;


    private GameObject m_panelHeroDes;
    private GameObject m_panelBuildMenu;
    private GameObject m_panelVenture;
    private GameObject m_panelStore;
    private GameObject m_panelVentureSelect;
    private GameObject m_panelRevangeInfo;
    private GameObject m_PanelLevelUp;

    private GameObject m_VentureInfo;
    private GameObject m_HeroList;
    private GameObject m_HeroFloorBach;
    private GameObject m_HeroAttackBach;
    private GameObject m_HeroBuy;
    private GameObject m_HeroCombineResult;
    private GameObject m_HeroGrow;
    private GameObject m_Revange;
    private GameObject m_HeroGacha;
    private GameObject m_ResourceUp;
    private GameObject m_ShopSelect;
    private GameObject m_ShopCristal;
    private GameObject m_HeroManageMent;
    private GameObject m_ResourceFill;
    private GameObject m_ItemShopUI;
    private GameObject m_Inventory;
    private GameObject m_Option;
    private GameObject m_Pause;
    private GameObject m_AttackSelect;
    private GameObject m_HeroGachaInfo;
    private GameObject m_AddReward;
    private GameObject m_Friend;
    private GameObject m_MonsterCount;
    private GameObject m_GiftUI;
    private GameObject m_HelpUI;
    private GameObject m_RankUI;
    private GameObject m_VentureRankUI;
    private GameObject m_AttackSupport;
    private GameObject m_EvolutionHero;
    private GameObject m_EvolutionGear;
    private GameObject m_HeroRentDetail;
    private GameObject m_CurWave;
    private GameObject m_PlayTime;
    private GameObject m_Score;
    private GameObject m_RankSelect;
    private GameObject m_HerosInpo;
    private GameObject m_HeroSkillUp;
    private GameObject m_HeroEnchant;
    private GameObject m_MasteryUI;
    private GameObject m_PurchaseSelect;
    private GameObject m_PanelEvent;
    private GameObject m_PanelEventResult;
    private GameObject m_PanelCoupon;
    private GameObject m_GearShopHelp;
    private GameObject m_HeroCombineMessage;
    private GameObject m_Achievement;

    /// <summary>
    /// Cached result of GetInstance. Start clears it, so the next GetInstance call searches the
    /// scene again.
    /// </summary>
    private static UIMng instance;

    /// <summary>
    /// Grey used for disabled elements, with all three channels at 0.6.
    /// </summary>
    public static Color DISABLE_COLOR = new Color(0.6f, 0.6f, 0.6f);
    /// <summary>
    /// Built from byte values divided by 255. For example, 0x55 / 255 is about 0.333 and 0x54 / 255
    /// is about 0.329, so the colour is a dark grey with slightly less blue.
    /// </summary>
    public static Color DEFAULT_COLOR = new Color(0x55 / 255.0f, 0x55 / 255.0f, 0x54 / 255.0f);
    public static Color ENABLE_GREEN_COLOR = new Color(0.15f, 0.67f, 0.24f);
    public static Color GRAY_COLOR = new Color(0.33f, 0.33f, 0.33f);


    /// <summary>
    /// Static, so every caller shares it. SetRunningPack writes it, and while it is true
    /// ShowBuildingMenu, ShowVenture and ShowShopCristal return at once, and ShowVentureSelect
    /// skips building its panel.
    /// </summary>
    private static bool IsRunningPack = false;

    /// <summary>
    /// Freya's face in the tutorial dialogue, passed as an int to the tutorial messages.
    /// </summary>
    public enum TUTORIAL_FACE
    {
        /// <summary>
        /// Values are 0, 1 and 2, because C# numbers the later members on from the first explicit
        /// value.
        /// </summary>
        FREYA_DEFAULT = 0,
        FREYA_SMILE,
        FREYA_SURPRISE
    }

    /// <summary>
    /// Lazily locates the component. The !instance test uses Unity's object truthiness, so a
    /// destroyed instance also triggers a new FindObjectOfType search. If none is found it logs an
    /// error and returns null, so callers dereferencing the result will then fail.
    /// </summary>
    public static UIMng GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(UIMng)) as UIMng;

            if (!instance)
            {
                Debug.LogError("There needs to be one active UIMng script on a GameObject in your scene.");
            }
        }

        return instance;
    }

    /// <summary>
    /// Writes the flag before CollectionMng refreshes its product buttons, so the refresh happens
    /// after the new running state is in place.
    /// </summary>
    public static void SetRunningPack(bool bRun)
    {
        IsRunningPack = bRun;
        CollectionMng.GetInstance().SetProductButton();
    }

    public static bool RunningPack()
    {
        return IsRunningPack;
    }

    /// <summary>
    /// Reads only the cached field and never searches the scene. It stays false until GetInstance
    /// has cached an object, and again after Start clears the cache. Unity's overloaded != also
    /// reports a destroyed instance as not valid.
    /// </summary>
    public static bool IsVailed()
    {
        if (instance != null)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Runs before any Start, so the shared hero list exists before panels such as HeroFloorBatch,
    /// HeroAttackBatch or HerosInfo receive it.
    /// </summary>
    private void Awake()
    {
        InitHeroListPanel();
    }

    /// <summary>
    /// Resets the shared static state when this component starts. Clearing instance makes the next
    /// GetInstance call find the object again through FindObjectOfType.
    /// </summary>
    private void Start()
    {
        IsRunningPack = false;
        instance = null;
    }

    /// <summary>
    /// Builds the building menu only once while it exists, at z -700, and runs its InitControl only
    /// on that creation.
    /// </summary>
    private void InitBuildingMenu()
    {
        if (m_panelBuildMenu == null)
        {
            m_panelBuildMenu = NGUITools.AddChild(m_Game, m_BuildMenuPrefab);
            Vector3 vPos = m_panelBuildMenu.transform.localPosition;
            vPos.z = -700.0f;
            m_panelBuildMenu.transform.localPosition = vPos;
            m_panelBuildMenu.GetComponent<BuildingMenu>().InitControl();
        }
    }

    void Update()
    {
    }


    /// <summary>
    /// x is the position of the next floor past the base floors, so the first floor built beyond
    /// them gives x = 1. The gold cost is 100 times MyPow(x, 2) plus 1900 times x, so the linear
    /// part alone grows by 1900 for each extra floor.
    /// </summary>
    public int GetBuildCostGold()
    {
        int x = Floor.instances.Count - Floor.BASE_FLOOR_COUNT + 1;
        int cost = 100 * Util.GetInstance().MyPow((x), 2) + 1900 * (x);
        return cost;
    }

    /// <summary>
    /// Uses the same x as the gold cost but smaller factors: 10 times MyPow(x, 2) plus 90 times x.
    /// </summary>
    private int GetBuildCostMetal()
    {
        int x = Floor.instances.Count - Floor.BASE_FLOOR_COUNT + 1;
        int cost = 10 * Util.GetInstance().MyPow((x), 2) + 90 * (x);
        return cost;
    }

    /// <summary>
    /// Guards run in order: the title view, a running pack or attack mode, and object arranging
    /// each return silently. Only the floor-limit case shows a message.
    /// </summary>
    public void ShowBuildingMenu()
    {
        if (SceneMng.GetInstance().IsViewTitle())
            return;

        if (IsRunningPack || GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
        {
            return;
        }

        if(ObjectArrangeControl.GetInstance().IsObjectArrangeing())
        {
            return;
        }

        // x is the number the new floor would get. With Count equal to BASE_FLOOR_COUNT +
        // MAX_FLOOR, x becomes MAX_FLOOR + 1, so the menu is refused and message 1224 is shown.
        int x = Floor.instances.Count - Floor.BASE_FLOOR_COUNT + 1;
        if (x > Floor.MAX_FLOOR)
        {
            SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1224));
            return;
        }

        InitBuildingMenu();

    }

    /// <summary>
    /// Destroys the menu rather than hiding it and clears the field, so the next ShowBuildingMenu
    /// builds a fresh one and runs InitControl again.
    /// </summary>
    public void HideBuildingMenu()
    {
        if (null == m_panelBuildMenu)
            return;
        Destroy(m_panelBuildMenu.gameObject);

        Util.GetInstance().Optimization();

        m_panelBuildMenu = null;
    }

    /// <summary>
    /// Closes the menu before sending the floor request. The false argument selects the gold path,
    /// and OnConstructCristal passes true for the crystal path.
    /// </summary>
    public void OnConstructGold()
    {
        HideBuildingMenu();
        m_floorGrid.AddFloor_Packet(false);
    }

    public void OnConstructCristal()
    {
        HideBuildingMenu();
        m_floorGrid.AddFloor_Packet(true);
    }

    /// <summary>
    /// Builds the panel once, points its close button's message target at this object, and on every
    /// call refreshes the data and resets the TOO_NEW_VENTURE preference to 0.
    /// </summary>
    public void ShowVenture()
    {
        if (IsRunningPack)
        {
            return;
        }

        if (null == m_panelVenture)
        {
            m_panelVenture = NGUITools.AddChild(m_Game, m_panelVenturePrefab);
            if (null == m_panelVenture)
                return;
            // The UIButtonMessage under Button-CLOSE is retargeted so its click message is
            // delivered to this component instead of the prefab's own target.
            GameObject BtnClickClose = m_panelVenture.transform.FindChild("Button-CLOSE").GetComponentInChildren<UIButtonMessage>().gameObject;
            UIButtonMessage bm_close = BtnClickClose.GetComponent<UIButtonMessage>();
            bm_close.target = this.gameObject;

            Vector3 vPos = m_panelVenture.transform.localPosition;
            vPos.z = -500.0f;
            m_panelVenture.transform.localPosition = vPos;
        }

        m_panelVenture.SetActive(true);

        m_panelVenture.GetComponent<VentrueUI>().SetData();

        PlayerPrefs.SetInt("TOO_NEW_VENTURE", 0);

    }
    public void HideVenture()
    {
        m_panelVenture.SetActive(false);
    }
    /// <summary>
    /// Does nothing until ShowVenture has created the venture panel.
    /// </summary>
    public void ShowChapter(VentureLoader.VentureType type)
    {
        if(m_panelVenture)
            m_panelVenture.GetComponent<VentrueUI>().ClickVenture(type);
    }


    /// <summary>
    /// Same pattern as ShowVenture: build once, retarget the close button, set z to -500, then
    /// refresh the gear shop through IfNewRefresh on each show.
    /// </summary>
    public void ShowStorePanel()
    {
        if (null == m_panelStore)
        {
            m_panelStore = NGUITools.AddChild(m_Game, m_panelStorePrefab);
            GameObject BtnClickClose = m_panelStore.transform.FindChild("Button-CLOSE").GetComponentInChildren<UIButtonMessage>().gameObject;
            UIButtonMessage bm_close = BtnClickClose.GetComponent<UIButtonMessage>();
            bm_close.target = this.gameObject;

            Vector3 vPos = m_panelStore.transform.localPosition;
            vPos.z = -500.0f;
            m_panelStore.transform.localPosition = vPos;
        }

        m_panelStore.SetActive(true);
        m_panelStore.GetComponentInChildren<GearShopUI>().IfNewRefresh();
    }

    public void HideStorePanel()
    {
        m_panelStore.SetActive(false);
    }

    public GameObject GetGearShopObject()
    {
        return m_panelStore;
    }

    /// <summary>
    /// RefreshGearStore, GearShopBuy and ShowLineGear all reach into the store panel without a
    /// check, so ShowStorePanel must have run first.
    /// </summary>
    public void RefreshGearStore()
    {
        m_panelStore.GetComponentInChildren<GearShopUI>().RefreshItem();
    }
    public void GearShopBuy()
    {
        m_panelStore.GetComponentInChildren<GearShopUI>().OnBuyClick();
    }

    public void ShowLineGear()
    {
        m_panelStore.GetComponentInChildren<GearShopUI>().OnLineClick();
    }

    /// <summary>
    /// Hands the totals to the shared result panel and names HideQuestSuccess as the method it
    /// calls on this object when closed. The constant 0 fills the argument slot between nBP and
    /// UseItem1.
    /// </summary>
    public void ShowQuestSuccess(int nGold, int nFood, int nExp, int nBP, int UseItem1, int UseItem2, int nTotalExp, int mGold, int mFood, PanelResult.RESULT_TYPE type)
    {
        PanelResult.GetInstance().Play(this.gameObject, "HideQuestSuccess", true, nGold, nFood, nExp, nBP, 0, UseItem1, UseItem2, nTotalExp, mGold, mFood, type);
    }

    /// <summary>
    /// Recreates the base tree only when CBaseTree reports it is not alive, then frees resources
    /// and switches the music back to the basic track.
    /// </summary>
    public void HideQuestSuccess()
    {
        if (CBaseTree.bLive == false)
        {
            ObjectMng.GetInstance().CreateBaseTree();
        }

        Util.GetInstance().Optimization();

        SoundMng.GetInstance().SendMessage("PlayMusic", "basic");
    }

    /// <summary>
    /// Uses the same result panel with the success flag false, zeros for the item and total-exp
    /// slots, and HideQuestFail as the close callback.
    /// </summary>
    public void ShowQuestFail(int nGold, int nFood, int nExp, int nBP, int mGold, int mFood, PanelResult.RESULT_TYPE type)
    {
        PanelResult.GetInstance().Play(this.gameObject, "HideQuestFail", false, nGold, nFood, nExp, nBP, 0,0,0,0, mGold, mFood, type);
    }

    /// <summary>
    /// Unlike HideQuestSuccess, calls CreateBaseTree without checking whether a tree is already
    /// alive.
    /// </summary>
    public void HideQuestFail()
    {
        SoundMng.GetInstance().SendMessage("PlayMusic", "basic");

        ObjectMng.GetInstance().CreateBaseTree();

        Util.GetInstance().Optimization();
    }

    /// <summary>
    /// FloorMenu is reset before any guard, so even a refused call leaves the floor menu reset. The
    /// panel needs at least one floor beyond the base floors; with exactly BASE_FLOOR_COUNT floors,
    /// message 1821 is shown instead.
    /// </summary>
    public void ShowVentureSelect()
    {
        FloorMenu.GetInstance().Reset();

        if(ObjectArrangeControl.GetInstance().IsObjectArrangeing())
        {
            return;
        }

        if (FloorMenu.GetInstance().IsEditMode())
        {
            return;
        }

        if (Floor.instances.Count <= Floor.BASE_FLOOR_COUNT)
        {
            SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1821));
            return;
        }

        // Only one selection panel may exist, so a repeated call returns while it is open.
        if (null != m_panelVentureSelect) return;


        // When a pack runs during the tutorial, nothing further happens. When a pack runs outside
        // the tutorial, the panel is skipped but the start image is still cleared and the BP check
        // still runs.
        if (IsRunningPack && NewTutorialMng.bRunning) return;

        if (!IsRunningPack)
        {
            VentureSelect();
        }

        SceneMng.GetInstance().SetStartNewImage(false);

        // A BP of 100000 or more adds a server-style message, with that same threshold formatted
        // into string 1652.
        if(CollectionMng.GetInstance().GetBP() >= 100000)
        {
            SceneMng.GetInstance().ShowMessageFromSever(StringMng.GetInstance().Get(1652, Util.GetInstance().GetNumberFormat(100000)));
        }

    }

    /// <summary>
    /// Creates the selection panel at z -410 without a null check. ShowVentureSelect makes that
    /// check before calling it.
    /// </summary>
    private void VentureSelect()
    {
        m_panelVentureSelect = NGUITools.AddChild(m_Game, m_VentureSelectPrefab);
        Vector3 vPos = m_panelVentureSelect.transform.localPosition;
        vPos.z = -410.0f;
        m_panelVentureSelect.transform.localPosition = vPos;
    }

    /// <summary>
    /// The Yes button invokes GiveUp on this object by name, which is how that private method is
    /// reached. The endless-venture state picks string 1661 over 1266, and during the tutorial no
    /// box is shown.
    /// </summary>
    private void GiveUpMessageBox()
    {
        if (NewTutorialMng.bRunning)
            return;

        string strMsg;
        if(EndlessVenture.GetInstance().IsEndlessVenture())
            strMsg = StringMng.GetInstance().Get(1661);
        else
            strMsg = StringMng.GetInstance().Get(1266);

        SceneMng.GetInstance().ShowMessageBoxYesNo(this.gameObject, "GiveUp", string.Empty, strMsg);
    }

    /// <summary>
    /// In attack mode every deck unit is forced to die. Otherwise the current chapter is cleared,
    /// the base tree is killed through its IMover, and an endless venture is also marked as given
    /// up.
    /// </summary>
    private void GiveUp()
    {
        if (GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
        {
            Deck.GetInstance().ForceAllDie();
        }
        else
        {
            VentureLoader.GetInstance().SetCurrentChapter(VentureLoader.VentureType.NONE);
            CBaseTree.g_BaseTree.GetComponent<IMover>().DoDie();
            if(EndlessVenture.GetInstance().IsEndlessVenture())
            {
                EndlessVenture.GetInstance().SetGiveUp();
            }
        }
    }

    /// <summary>
    /// Destroys the selection panel without clearing the field. Unity's equality treats the
    /// destroyed object as null, so the guard in ShowVentureSelect lets a new panel be built once
    /// destruction completes.
    /// </summary>
    public void HideVentureSelect()
    {
        if (null != m_panelVentureSelect)
            Destroy(m_panelVentureSelect.gameObject);

        Util.GetInstance().Optimization();
    }

    /// <summary>
    /// Creates the panel once but re-applies z -410 and the attack data on every call, so a second
    /// call overwrites the shown target.
    /// </summary>
    public void ShowRevangeInfo(int rkey, int level, string name, int rp, int gold, int food, int key, int ur, int sr, int r, int n)
    {
        if (null == m_panelRevangeInfo)
        {
            m_panelRevangeInfo = NGUITools.AddChild(m_Game, m_RevangeInfoPrefab);
        }
        Vector3 vPos = m_panelRevangeInfo.transform.localPosition;
        vPos.z = -410.0f;
        m_panelRevangeInfo.transform.localPosition = vPos;

        m_panelRevangeInfo.transform.GetComponentInChildren<RevangeInfo>().SetAttackData(rkey, level, name, rp, gold, food, key, ur, sr, r, n);
    }

    public void SetVentureClearList(ArrayList venture, int chapter)
    {
        VentureLoader.GetInstance().SetClearList(venture, chapter);
    }

    /// <summary>
    /// Both venture entry points reach into the selection panel without a check, so
    /// ShowVentureSelect must have built it.
    /// </summary>
    public void ShowVentureUI()
    {
        m_panelVentureSelect.GetComponentInChildren<VentureSelect>().OnVenture();        
    }

    public void ShowTutorialVentureUI()
    {
        m_panelVentureSelect.GetComponentInChildren<VentureSelect>().OnTutorialVenture();
    }

    /// <summary>
    /// Destroys the info panel and, when it was cancelled, reactivates the existing revenge list.
    /// The private ShowRevange does nothing if that list was never created.
    /// </summary>
    public void HideRevangeInfo(bool bCancel)
    {
        Destroy(m_panelRevangeInfo.gameObject);
        Util.GetInstance().Optimization();

        if(bCancel)
            ShowRevange();
    }

    /// <summary>
    /// OnRevangeStart must run before HideRevangeInfo, which destroys the panel. Passing false
    /// keeps the revenge list hidden once the attack starts.
    /// </summary>
    public void StartRevange()
    {
        m_panelRevangeInfo.transform.GetComponentInChildren<RevangeInfo>().OnRevangeStart();
        HideRevangeInfo(false);
    }

    /// <summary>
    /// Stores GAME_TYPE 1 in preferences and sends a WIN result at factor 1.0, registering
    /// SC_ATTACK_RESULT as the expected reply. ShowAttackResult_Fail differs only in sending LOSE.
    /// </summary>
    public void ShowAttackResult_Success()
    {
        PlayerPrefs.SetInt("GAME_TYPE", 1);
        CS_ATTACK_RESULT packet = new CS_ATTACK_RESULT("WIN", 1.0f);
        ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_ATTACK_RESULT" });
    }

    /// <summary>
    /// Shows the restore loading image, switches the game type to RESTORE before running the
    /// restore, then writes CS_GOHOME straight to the socket instead of going through ConnectMng.
    /// CloseAttackResult_Fail repeats the same sequence.
    /// </summary>
    public void CloseAttackResult_Success()
    {        
        SceneMng.GetInstance().ShowLoadingImage(GAMETYPE.GameType.RESTORE);

        GameMng.SetGameType(GAMETYPE.GameType.RESTORE);

        Restore.GetInstance().GameRestore();

        CS_GOHOME packet = new CS_GOHOME();
        SendJSon.Instance.SendData(TOOSocket.GetInstance().Sock, packet._ht);
    }

    public void ShowAttackResult_Fail()
    {
        PlayerPrefs.SetInt("GAME_TYPE", 1);
        CS_ATTACK_RESULT packet = new CS_ATTACK_RESULT("LOSE", 1.0f);
        ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_ATTACK_RESULT" });
    }

    public void CloseAttackResult_Fail()
    {
        SceneMng.GetInstance().ShowLoadingImage(GAMETYPE.GameType.RESTORE);

        GameMng.SetGameType(GAMETYPE.GameType.RESTORE);

        Restore.GetInstance().GameRestore();

        CS_GOHOME packet = new CS_GOHOME();
        SendJSon.Instance.SendData(TOOSocket.GetInstance().Sock, packet._ht);
    }

    /// <summary>
    /// InitControl runs only when the panel is first built at z -2000; Init and SetUnlockdata
    /// refresh its contents on every show.
    /// </summary>
    public void ShowUnLockList()
    {
        if(null == m_PanelLevelUp)
        {
            m_PanelLevelUp = NGUITools.AddChild(m_Game, m_PanelLevelUpPrefab);
            Vector3 vPos = m_PanelLevelUp.transform.localPosition;
            vPos.z = -2000.0f;
            m_PanelLevelUp.transform.localPosition = vPos;
            m_PanelLevelUp.GetComponent<PanelLevelUp>().InitControl();
        }
        else m_PanelLevelUp.SetActive(true);

        m_PanelLevelUp.GetComponent<PanelLevelUp>().Init();
        m_PanelLevelUp.GetComponent<PanelLevelUp>().SetUnlockdata();
    }

    public void HideUnLockList()
    {
        m_PanelLevelUp.SetActive(false);
    }

    /// <summary>
    /// The panel is reused between calls, with SetVentureInfo refreshing it for the given id before
    /// the matching guide event is chosen.
    /// </summary>
    public void ShowVentureInfo(int id)
    {
        if (null == m_VentureInfo)
        {
            m_VentureInfo = NGUITools.AddChild(m_Game, m_VentureInfoPrefab);
            Vector3 vPos = m_VentureInfo.transform.localPosition;
            vPos.z = -800.0f;
            m_VentureInfo.transform.localPosition = vPos;
        }
        else m_VentureInfo.SetActive(true);

        m_VentureInfo.GetComponentInChildren<VentureInfo>().SetVentureInfo(id);

        // 퀘스트 안내를 해 준다.
        switch(id)
        {
                // Only the listed ids raise an event, and the mapping is not one to one by number:
                // id 7 raises VENTURE_3 and id 8 raises VENTURE_5. Any other id opens the panel
                // with no event.
                case 1:
                    GameEvent.GetInstance().ShowEventMessage(EventState.EVENT_STATE.VENTURE_1);
                break;

                case 2:
                    GameEvent.GetInstance().ShowEventMessage(EventState.EVENT_STATE.VENTURE_2);
                break;

                case 7:
                    GameEvent.GetInstance().ShowEventMessage(EventState.EVENT_STATE.VENTURE_3);
                break;

                case 8:
                    GameEvent.GetInstance().ShowEventMessage(EventState.EVENT_STATE.VENTURE_5);
                break;

                case 14:
                    GameEvent.GetInstance().ShowEventMessage(EventState.EVENT_STATE.VENTURE_6);
                break;

                case 15:
                    GameEvent.GetInstance().ShowEventMessage(EventState.EVENT_STATE.VENTURE_7);
                break;

                case 33:
                    GameEvent.GetInstance().ShowEventMessage(EventState.EVENT_STATE.VENTURE_8);
                break;

                case 34:
                    GameEvent.GetInstance().ShowEventMessage(EventState.EVENT_STATE.VENTURE_9);
                break;
        }
    }

    public void HideVentureInfo()
    {
        m_VentureInfo.SetActive(false);
    }

    /// <summary>
    /// InitControl runs only on first build. Every call then hands the panel the floor and the
    /// shared hero list created in Awake, rather than a list of its own.
    /// </summary>
    public void ShowHeroFloorBatch(Floor floor)
    {
        if (m_HeroFloorBach == null)
        {
            m_HeroFloorBach = NGUITools.AddChild(m_Game, m_HeroFloorBachPrefab);
            Vector3 vPos = m_HeroFloorBach.transform.localPosition;
            vPos.z = -500.0f;
            m_HeroFloorBach.transform.localPosition = vPos;
            m_HeroFloorBach.GetComponent<HeroFloorBatch>().InitControl();
        }
        else m_HeroFloorBach.SetActive(true);

        m_HeroFloorBach.GetComponentInChildren<HeroFloorBatch>().SetHeroList(floor, m_HeroList);
    }

    public void HideHeroFloorBatch()
    {
        if (null != m_HeroFloorBach)
        {
            m_HeroFloorBach.SetActive(false);
        }
    }

    /// <summary>
    /// Needs ShowHeroFloorBatch to have created the panel, since it is used without a check.
    /// </summary>
    public void HeroFloorBatchTutorial()
    {
        m_HeroFloorBach.GetComponentInChildren<HeroFloorBatch>().TutorialBatch();
    }

    /// <summary>
    /// SetData is looked up on the root object and SetHeroList through GetComponentInChildren; both
    /// reach the same shared hero list. ShowBackStage is called with false on open and with true by
    /// HideHeroAttackBatch.
    /// </summary>
    public void ShowHeroAttackBatch(HeroMng.CALLTYPE type)
    {
        if (null == m_HeroAttackBach)
        {
            m_HeroAttackBach = NGUITools.AddChild(m_Game, m_HeroAttackBachPrefab);
            Vector3 vPos = m_HeroAttackBach.transform.localPosition;
            vPos.z = -500.0f;
            m_HeroAttackBach.transform.localPosition = vPos;
            m_HeroAttackBach.GetComponent<HeroAttackBatch>().InitControls();
        }
        else m_HeroAttackBach.SetActive(true);

        m_HeroAttackBach.GetComponent<HeroAttackBatch>().SetData(type);
        m_HeroAttackBach.GetComponentInChildren<HeroAttackBatch>().SetHeroList(m_HeroList);

        ShowBackStage(false);
    }

    /// <summary>
    /// Optimization runs both before and after the panel is deactivated and the back stage flag is
    /// restored.
    /// </summary>
    public void HideHeroAttackBatch()
    {
        Util.GetInstance().Optimization();

        if (null != m_HeroAttackBach)
        {
            m_HeroAttackBach.SetActive(false);
        }

        ShowBackStage(true);

        Util.GetInstance().Optimization();
    }

    /// <summary>
    /// The one hero list instance is created here, placed at z -510, initialised and left inactive.
    /// The floor batch, attack batch and heroes info panels all receive this same object.
    /// </summary>
    private void InitHeroListPanel()
    {
        m_HeroList = NGUITools.AddChild(m_Game, m_HeroListPrefab);

        Vector3 vPos = m_HeroList.transform.localPosition;
        vPos.z = -510.0f;
        m_HeroList.transform.localPosition = vPos;
        m_HeroList.GetComponent<HeroList>().InitControl();

        m_HeroList.SetActive(false);
    }

    /// <summary>
    /// Forwards a slot choice to the shared list. The list is always built in Awake, but the null
    /// check still covers a failed instantiate.
    /// </summary>
    public void OnSelectHeroList(int index)
    {
        if (null != m_HeroList)
            m_HeroList.GetComponent<HeroList>().OnSelectSlot(index);
    }

    /// <summary>
    /// Besides z, the first build also sets a fixed local y. InitControls runs on every show with
    /// the free flag, so each opening resets the panel for the current mode.
    /// </summary>
    public void ShowHeroBuy(bool isFree)
    {
        Util.GetInstance().Optimization();
        if (null == m_HeroBuy)
        {
            m_HeroBuy = NGUITools.AddChild(m_Game, m_HeroBuyPrefab);
            Vector3 vPos = m_HeroBuy.transform.localPosition;
            vPos.z = -500.0f;
            vPos.y = 38.06198f;
            m_HeroBuy.transform.localPosition = vPos;
        }
        else m_HeroBuy.SetActive(true);

        m_HeroBuy.GetComponentInChildren<PanelHeroBuy>().InitControls(isFree);
    }

    public void HideHeroBuy()
    {
        Util.GetInstance().Optimization();
        m_HeroBuy.SetActive(false);
    }

    /// <summary>
    /// HeroBuy_Tutorial reads PanelHeroBuy, while HeroBuy_Normal1 reads a HeroBuy component; both
    /// need the buy panel to exist already.
    /// </summary>
    public void HeroBuy_Tutorial()
    {
        m_HeroBuy.GetComponentInChildren<PanelHeroBuy>().OnTutorialPull();
    }


    public void HeroBuy_Normal1()
    {
        m_HeroBuy.GetComponentInChildren<HeroBuy>().OnNormalPull_1();
    }

    //Data->HeroMng->HeroSlot
    public void SetHeroAttackInsert(int HeroIndex, int slotNum)
    {
        // Both slot operations act on the attack batch panel without a check, so
        // ShowHeroAttackBatch must have run first.
        m_HeroAttackBach.GetComponentInChildren<HeroAttackBatch>().SetRegisterSlot(HeroIndex, slotNum);
    }

    public void SetHeroAttackPop(int slotNum)
    {
        m_HeroAttackBach.GetComponentInChildren<HeroAttackBatch>().SetAttackPop(slotNum);
    }

    private void ShowBackStage(bool bflag)
    {
    }

    /// <summary>
    /// Shared by the combine, enchant and skill-up result calls: builds the result panel once at z
    /// -500, otherwise reactivates it.
    /// </summary>
    private void ShowHeroCombineResult()
    {
        if (null == m_HeroCombineResult)
        {
            m_HeroCombineResult = NGUITools.AddChild(m_Game, m_HeroCombineResultPrefab);
            Vector3 vPos = m_HeroCombineResult.transform.localPosition;
            vPos.z = -500.0f;
            m_HeroCombineResult.transform.localPosition = vPos;
            m_HeroCombineResult.GetComponentInChildren<HeroCombineResult>().InitControls();
        }
        else m_HeroCombineResult.SetActive(true);
    }

    /// <summary>
    /// Copies the updated hero table onto the summoned hero only when the hero's floor exists, that
    /// floor has a summoned hero, and its handle matches. A hero not standing on a floor is left
    /// alone.
    /// </summary>
    void ChangeHeroStatus(int handle)
    {
        HeroMng.HeroTable temp = HeroMng.GetInstance().GetHeroInfoHandle(handle);

        Floor floor = Floor.GetFloorByStair(temp.iFloorNum);
        if (floor && floor.GetSummonHero() && floor.GetSummonHeroHandle() == temp.iHandle)
        {
            floor.GetSummonHero().GetComponent<CHero>().SetHeroTable(temp);
        }
    }

    /// <summary>
    /// beforeLevel -1 means the previous level is unknown and the gain defaults to 1. Otherwise the
    /// gain is the difference; for example, Level 7 after beforeLevel 4 gives 3.
    /// </summary>
    public void ShowHeroCombineResult(int handle, bool Succ, HeroMng.CombineType type, int Level, int beforeLevel)
    {
        ShowHeroCombineResult();
        int nUpLevel = 1;
        if(beforeLevel != -1)
        {
            nUpLevel = Level - beforeLevel;
        }
        
        m_HeroCombineResult.GetComponentInChildren<HeroCombineResult>().SetHeroInfo(handle, Succ, type, Level, nUpLevel);
        ChangeHeroStatus(handle);
    }
    
    /// <summary>
    /// Looks the result component up on the panel root itself, unlike ShowHeroCombineResult which
    /// searches the children. The floor hero is refreshed afterwards through ChangeHeroStatus.
    /// </summary>
    public void ShowHeroEnchantResult(int handle, bool succ)
    {
        ShowHeroCombineResult();
        m_HeroCombineResult.GetComponent<HeroCombineResult>().SetHeroInfoEnchant(handle, succ);
        ChangeHeroStatus(handle);
    }

    public void ShowHeroSkillUpResult(int handle, bool succ, HeroMng.CombineType type)
    {
        ShowHeroCombineResult();
        m_HeroCombineResult.GetComponent<HeroCombineResult>().SetHeroInfoSkillUp(handle, succ);
        ChangeHeroStatus(handle);
    }

    /// <summary>
    /// HidePanel runs before deactivation so the result component can clean up while it is still
    /// active.
    /// </summary>
    public void HideHeroCombineResult()
    {
        m_HeroCombineResult.GetComponentInChildren<HeroCombineResult>().HidePanel();
        m_HeroCombineResult.SetActive(false);
    }

    public GameObject GetHeroGrow()
    {
        return m_HeroGrow;
    }

    /// <summary>
    /// Both public overloads go through the private ShowHeroGrow, which builds or reactivates the
    /// panel, and then load it with or without a floor.
    /// </summary>
    public void ShowHeroGrow(int index, Floor floor, HeroMng.CALLTYPE type)
    {
        ShowHeroGrow();
        m_HeroGrow.GetComponentInChildren<HeroGrow>().SetHeroInfo(index, floor, type);
    }

    private void ShowHeroGrow()
    {
        if (null == m_HeroGrow)
        {
            m_HeroGrow = NGUITools.AddChild(m_Game, m_HeroGrowPrefab);
            Vector3 vPos = m_HeroGrow.transform.localPosition;
            vPos.z = -500.0f;
            m_HeroGrow.transform.localPosition = vPos;
            m_HeroGrow.GetComponentInChildren<HeroGrow>().InitControls();

        }
        else m_HeroGrow.SetActive(true);
    }

    public void ShowHeroGrow(int index, HeroMng.CALLTYPE type)
    {
        ShowHeroGrow();
        m_HeroGrow.GetComponentInChildren<HeroGrow>().SetHeroInfo(index, type);
    }

    /// <summary>
    /// Silently skips when the grow panel was never built; GrowMaxBtn, GrowBtn and TutorialGrowBtn
    /// have no such check.
    /// </summary>
    public void UpdateHeroGrow()
    {
        if (null != m_HeroGrow)
        {
            m_HeroGrow.GetComponentInChildren<HeroGrow>().UpdateHeroInfo();
        }
    }

    public void GrowMaxBtn()
    {
        m_HeroGrow.GetComponentInChildren<HeroGrow>().SetMax();
    }

    public void GrowBtn()
    {
        m_HeroGrow.GetComponentInChildren<HeroGrow>().OnGetExp();
    }

    public void TutorialGrowBtn()
    {
        m_HeroGrow.GetComponentInChildren<HeroGrow>().TutorialGetExp();
    }

    public void HideHeroGrow()
    {
        m_HeroGrow.SetActive(false);
    }

    /// <summary>
    /// InitControls runs only on first build, while SetRevange replaces the shown list on every
    /// call.
    /// </summary>
    public void ShowRevange(ArrayList array)
    {
        if (null == m_Revange)
        {
            m_Revange = NGUITools.AddChild(m_Game, m_RevangePrefab);
            Vector3 vPos = m_Revange.transform.localPosition;
            vPos.z = -500.0f;
            m_Revange.transform.localPosition = vPos;
            m_Revange.GetComponentInChildren<RevangeUI>().InitControls();
        }
        else m_Revange.SetActive(true);

        m_Revange.GetComponentInChildren<RevangeUI>().SetRevange(array);
    }

    private void ShowRevange()
    {
        if (null != m_Revange)
        {
            m_Revange.SetActive(true);
        }
    }

    public void HideRevange()
    {
        if (null != m_Revange)
        {
            m_Revange.SetActive(false);
        }
    }

    /// <summary>
    /// Passes the key and reason text to the revenge list if it exists; otherwise the result is
    /// dropped.
    /// </summary>
    public void RevangeGoResult(int key, string strReason)
    {
        if (null != m_Revange)
        {
            m_Revange.GetComponentInChildren<RevangeUI>().SetExplain(key, strReason);
        }
    }


    /// <summary>
    /// InitControl runs only when the panel is first built at z -1500, and StartGacha starts the
    /// chosen type on every call.
    /// </summary>
    public void ShowHeroGacha(HeroGacha.GachaType type)
    {
        Util.GetInstance().Optimization();
        ShowBackStage(false);
        if (null == m_HeroGacha)
        {
            m_HeroGacha = NGUITools.AddChild(m_Game, m_HeroGachaPrefab);
            Vector3 vPos = m_HeroGacha.transform.localPosition;
            vPos.z = -1500.0f;
            m_HeroGacha.transform.localPosition = vPos;
            m_HeroGacha.GetComponentInChildren<HeroGacha>().InitControl();
        }
        else
        {
            m_HeroGacha.SetActive(true);
        }

        m_HeroGacha.GetComponentInChildren<HeroGacha>().StartGacha(type);
    }

    /// <summary>
    /// True only when the panel exists and is active in the hierarchy, so a built but hidden gacha
    /// panel reports false.
    /// </summary>
    public bool IsHeroGacha()
    {
        if(null != m_HeroGacha)
        {
            if(m_HeroGacha.activeInHierarchy)
                return true;
        }

        return false;
    }

    public void SetFreeTypeGacha(bool bFlag)
    {
        if(m_HeroGacha)
            m_HeroGacha.GetComponentInChildren<HeroGacha>().SetFreeTypeGacha(bFlag);
    }

    /// <summary>
    /// OnClose runs while the panel is still active, then the panel is deactivated and the back
    /// stage flag restored.
    /// </summary>
    public void HideHeroGacha()
    {
        m_HeroGacha.GetComponentInChildren<HeroGacha>().OnClose();
        m_HeroGacha.SetActive(false);
        
        ShowBackStage(true);
    }

    public void ShowResourceUp()
    {
        ShowResourceUp(ResourceUp.CallType.NONE);
    }

    /// <summary>
    /// FIRST_RESOURCE is raised on every opening. Because HideResourceUp destroys the panel, each
    /// reopening builds a new copy and runs InitControl again.
    /// </summary>
    public void ShowResourceUp(ResourceUp.CallType type)
    {
        Util.GetInstance().Optimization();
        if (null == m_ResourceUp)
        {
            m_ResourceUp = NGUITools.AddChild(m_Game, m_ResourceUpPrefab);
            Vector3 vPos = m_ResourceUp.transform.localPosition;
            vPos.z = -500.0f;
            m_ResourceUp.transform.localPosition = vPos;
            m_ResourceUp.GetComponentInChildren<ResourceUp>().InitControl();
        }
        else m_ResourceUp.SetActive(true);

        m_ResourceUp.GetComponentInChildren<ResourceUp>().SetData(type);

        GameEvent.GetInstance().ShowEventMessage(EventState.EVENT_STATE.FIRST_RESOURCE);
    }

    public void HideResourceUp()
    {
        Destroy(m_ResourceUp);
        m_ResourceUp = null;
    }

    public GameObject GetResourceUp()
    {
        return m_ResourceUp;
    }

    /// <summary>
    /// Requires an open resource panel; the label type is forwarded without a check.
    /// </summary>
    public void SetResourceUp(ResourceUp.ResouceType type)
    {
        m_ResourceUp.GetComponentInChildren<ResourceUp>().SetLabel(type);
    }

    /// <summary>
    /// InitControl runs only on first build and Init on every show. ShowHeroShop then needs this
    /// panel to exist.
    /// </summary>
    public void ShowShopSelect()
    {
        if (null == m_ShopSelect)
        {
            m_ShopSelect = NGUITools.AddChild(m_Game, m_ShopSelectPrefab);
            Vector3 vPos = m_ShopSelect.transform.localPosition;
            vPos.z = -500.0f;
            m_ShopSelect.transform.localPosition = vPos;
            m_ShopSelect.GetComponentInChildren<ShopSelectUI>().InitControl();
        }
        else m_ShopSelect.SetActive(true);

        m_ShopSelect.GetComponentInChildren<ShopSelectUI>().Init();
    }
    public void HideShopSelect()
    {
        m_ShopSelect.SetActive(false);
    }
    public void ShowHeroShop()
    {
        m_ShopSelect.GetComponentInChildren<ShopSelectUI>().OnHero();
    }

    /// <summary>
    /// Builds a new crystal shop at z -800 from the given array on every call, replacing the field
    /// without checking for an existing panel. FIRST_CRISTALSHOP is raised first.
    /// </summary>
    public void ShowShopCristalArray(ArrayList array)
    {
        GameEvent.GetInstance().ShowEventMessage(EventState.EVENT_STATE.FIRST_CRISTALSHOP);
        
        m_ShopCristal = NGUITools.AddChild(m_Game, m_ShopCristalPrefab);
        Vector3 vPos = m_ShopCristal.transform.localPosition;
        vPos.z = -800.0f;
        m_ShopCristal.transform.localPosition = vPos;
        m_ShopCristal.GetComponentInChildren<ShopCristal>().InitControl(array);
    }

    /// <summary>
    /// Refuses while a pack runs, shows message 1948 in test mode, and routes guests to an account
    /// prompt. Without a panel it only requests the crystal list, so the final Init is skipped
    /// until the panel exists.
    /// </summary>
    public void ShowShopCristal()
    {
        if (IsRunningPack)
        {
            return;
        }

        if (GameMng.bTest == GameMng.TEST.TEST)
        {
            SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1948));
            return;
        }

        if (WelvevioCallback.IsGuest)
        {
            GuestBuyCristalMessage();
            return;
        }

        if (null == m_ShopCristal)
        {
            RequestCristalInfo();
        }
        else m_ShopCristal.SetActive(true);

        if(m_ShopCristal)
            m_ShopCristal.GetComponentInChildren<ShopCristal>().Init();
    }

    /// <summary>
    /// The static call type is set after the panel opens or the request is sent, so it is in place
    /// once the panel is built.
    /// </summary>
    public void ShowShopCristal(ShopCristal.CALL_TYPE type)
    {
        ShowShopCristal();
        ShopCristal.SetCallType(type);
    }

    public void HideShopCristal()
    {
        m_ShopCristal.SetActive(false);
    }

    /// <summary>
    /// Sends CS_REQ_CRINFOS with the purchase platform type and registers SC_REQ_CRINFOS as the
    /// reply. When a panel already exists it reopens it; that cannot loop, because ShowShopCristal
    /// calls back here only while the panel is null.
    /// </summary>
    public void RequestCristalInfo()
    {
        if (null == m_ShopCristal)
        {
            CS_REQ_CRINFOS packet = new CS_REQ_CRINFOS((int)Purchase.PS_TYPE);
            ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_REQ_CRINFOS" });

            Util.CustomLog("Purchase Tye = " + (int)Purchase.PS_TYPE);
        }
        else 
            ShowShopCristal();
    }


    /// <summary>
    /// Because HideHeroManagement destroys the panel, the else branch is reached only if the panel
    /// was deactivated elsewhere. Init runs on every show.
    /// </summary>
    public void ShowHeroManagement()
    {
        if (null == m_HeroManageMent)
        {
            m_HeroManageMent = NGUITools.AddChild(m_Game, m_HeroManageMentPrefab);
            Vector3 vPos = m_HeroManageMent.transform.localPosition;
            vPos.z = -500.0f;
            m_HeroManageMent.transform.localPosition = vPos;
            m_HeroManageMent.GetComponentInChildren<HeroManageMent>().InitControl();
        }
        else m_HeroManageMent.SetActive(true);
        m_HeroManageMent.GetComponentInChildren<HeroManageMent>().Init();
    }

    public void HideHeroManagement()
    {
        Destroy(m_HeroManageMent);
        m_HeroManageMent = null;
    }

    /// <summary>
    /// Reuses the fill panel while it exists and sets the fill type on every call. HideResourceFill
    /// destroys it, so the next show calls InitControl again.
    /// </summary>
    public void ShowResourceFill(ResourceFill.FILL_TYPE type)
    {
        if (null == m_ResourceFill)
        {
            m_ResourceFill = NGUITools.AddChild(m_Game, m_ResourceFillPrefab);
            Vector3 vPos = m_ResourceFill.transform.localPosition;
            vPos.z = -500.0f;
            m_ResourceFill.transform.localPosition = vPos;
            m_ResourceFill.GetComponentInChildren<ResourceFill>().InitControl();
        }
        else m_ResourceFill.SetActive(true);

        m_ResourceFill.GetComponentInChildren<ResourceFill>().SetType(type);
    }

    public void HideResourceFill()
    {
        Destroy(m_ResourceFill);
        m_ResourceFill = null;
    }
    
    /// <summary>
    /// The public overloads share the private builder below and differ only in whether a hero index
    /// reaches ItemShopUI.Init.
    /// </summary>
    public void ShowItemShop()
    {
        ShowItemShopUI(ItemShopUI.CALL_TYPE.NONE);
    }
    public void ShowItemShopUI(ItemShopUI.CALL_TYPE type, int heroIndex)
    {
        ShowItemShopUI();
        
        m_ItemShopUI.GetComponentInChildren<ItemShopUI>().Init(type, heroIndex);
    }

    public void ShowItemShopUI(ItemShopUI.CALL_TYPE type)
    {
        ShowItemShopUI();

        m_ItemShopUI.GetComponentInChildren<ItemShopUI>().Init(type);
    }

    void ShowItemShopUI()
    {
        if (null == m_ItemShopUI)
        {
            m_ItemShopUI = NGUITools.AddChild(m_Game, m_ItemShopUIPrefab);
            Vector3 vPos = m_ItemShopUI.transform.localPosition;
            vPos.z = -500.0f;
            m_ItemShopUI.transform.localPosition = vPos;
            m_ItemShopUI.GetComponentInChildren<ItemShopUI>().InitControl();
        }
        else m_ItemShopUI.SetActive(true);
    }
    public void HideItemShopUI()
    {
        m_ItemShopUI.SetActive(false);
    }

    public void ShowInventory()
    {
        if (null == m_Inventory)
        {
            m_Inventory = NGUITools.AddChild(m_Game, m_InventoryPrefab);
            Vector3 vPos = m_Inventory.transform.localPosition;
            vPos.z = -500.0f;
            m_Inventory.transform.localPosition = vPos;
            m_Inventory.GetComponentInChildren<InventoryUI>().InitControl();
        }
        else m_Inventory.SetActive(true);

        m_Inventory.GetComponentInChildren<InventoryUI>().SetData();
    }
    public void HideInventory()
    {
        m_Inventory.SetActive(false);
    }

    /// <summary>
    /// A STAMINA or ACTINGPOINT use type first queues its message box. The inventory opens only for
    /// an inventory-type item whose item type is USE_INVENTORY or NOT_BUY and whose use type is not
    /// NONE, so a stamina item can raise both the message and the inventory.
    /// </summary>
    public void ItemUseProcess(int itemID)
    {
        bool bShow = ShopTable.GetInstance().IsInventoryType(itemID);
        ShopTable.USE_TYPE useType = ShopTable.GetInstance().GetUseType(itemID);

        switch (useType)
        {
            case ShopTable.USE_TYPE.STAMINA:
                MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1223));
                break;
            case ShopTable.USE_TYPE.ACTINGPOINT:
                MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1222));
                break;
            default:
                break;
        }

        if (ShopTable.GetInstance().IsInventoryType(itemID))
        {
            if (ShopTable.GetInstance().GetItemType(itemID) == ShopTable.ITEM_TYPE.USE_INVENTORY
                || ShopTable.GetInstance().GetItemType(itemID) == ShopTable.ITEM_TYPE.NOT_BUY)
            {
                if (useType != ShopTable.USE_TYPE.NONE)
                {
                    ShowInventory();
                }
            }
        }
    }

    /// <summary>
    /// Adds a TweenScale by type name that eases from near-zero scale on every axis to the
    /// component's own target scale over fDuration seconds. The tween is added and not removed
    /// here, so repeated calls stack components.
    /// </summary>
    static public void AddTweenScale(GameObject parent, float fDuration)
    {
        TweenScale tweenScale = (TweenScale)parent.AddComponent("TweenScale");
        tweenScale.method = UITweener.Method.EaseInOut;
        tweenScale.duration = fDuration;
        tweenScale.from.x = 0.0001f;
        tweenScale.from.y = 0.0001f;
        tweenScale.from.z = 0.0001f;
    }

    /// <summary>
    /// Same tween as AddTweenScale, but when it finishes it calls the named method on recGO.
    /// </summary>
    static public void AddTweenScaleCallback(GameObject parent, float fDuration, GameObject recGO, string callbackFun)
    {
        TweenScale tweenScale = (TweenScale)parent.AddComponent("TweenScale");
        tweenScale.eventReceiver = recGO;
        tweenScale.callWhenFinished = callbackFun;
        tweenScale.method = UITweener.Method.EaseInOut;
        tweenScale.duration = fDuration;
        tweenScale.from.x = 0.0001f;
        tweenScale.from.y = 0.0001f;
        tweenScale.from.z = 0.0001f;
    }

    /// <summary>
    /// Needs a TweenScale already on parent, such as one added by the methods above. It rewinds the
    /// tween and plays it forward again.
    /// </summary>
    static public void TweenScaleReset(GameObject parent)
    {
        TweenScale tweenScale = parent.GetComponent<TweenScale>();
        tweenScale.Reset();
        tweenScale.Play(true);
    }

    /// <summary>
    /// InitControl is looked up in the children but Init on the root. HideOption destroys the
    /// panel, so each opening runs InitControl again and raises FIRST_OPTION.
    /// </summary>
    public void ShowOption()
    {
        if (null == m_Option)
        {
            m_Option = NGUITools.AddChild(m_Game, m_OptionPrefab);
            Vector3 vPos = m_Option.transform.localPosition;
            vPos.z = -500.0f;
            m_Option.transform.localPosition = vPos;
            m_Option.GetComponentInChildren<OptionUI>().InitControl();
        }
        else m_Option.SetActive(true);

        m_Option.GetComponent<OptionUI>().Init();

        GameEvent.GetInstance().ShowEventMessage(EventState.EVENT_STATE.FIRST_OPTION);

    }

    public void HideOption()
    {
        Destroy(m_Option);
        m_Option = null;
    }

    /// <summary>
    /// Creates the pause panel once at z -400; later calls return while it exists.
    /// </summary>
    public void CreatePause()
    {
        if (null != m_Pause)
            return;

        m_Pause = NGUITools.AddChild(m_Game, m_PausePrefab);
        Vector3 vPos = m_Pause.transform.localPosition;
        vPos.z = -400.0f;
        m_Pause.transform.localPosition = vPos;
    }

    /// <summary>
    /// An empty list opens nothing. Otherwise the panel is built or reactivated and filled, and
    /// StartAttack then works on this panel without a check.
    /// </summary>
    public void ShowAttackSelectUI(ArrayList array)
    {
        if (array.Count <= 0)
            return;

        if (null == m_AttackSelect)
        {
            m_AttackSelect = NGUITools.AddChild(m_Game, m_AttackSelectPrefab);
            Vector3 vPos = m_AttackSelect.transform.localPosition;
            vPos.z = -500.0f;
            m_AttackSelect.transform.localPosition = vPos;
            m_AttackSelect.GetComponentInChildren<AttackSelectUI>().InitControl();
        }
        else m_AttackSelect.SetActive(true);

        m_AttackSelect.GetComponentInChildren<AttackSelectUI>().SetList(array);
    }

    public void HideAttackSelectUI()
    {
        if (null != m_AttackSelect)
        {
            m_AttackSelect.SetActive(false);
        }
    }

    public void StartAttack()
    {
        m_AttackSelect.GetComponentInChildren<AttackSelectUI>().StartAttack();
    }

    /// <summary>
    /// The info panel sits at z -2000, the same depth as the unlock list. It is reused and reloaded
    /// for the given hero handle on each call.
    /// </summary>
    public void ShowHeroGachaInfo(int handle)
    {
        if (null == m_HeroGachaInfo)
        {
            m_HeroGachaInfo = NGUITools.AddChild(m_Game, m_HeroGachaInfoPrefab);
            Vector3 vPos = m_HeroGachaInfo.transform.localPosition;
            vPos.z = -2000.0f;
            m_HeroGachaInfo.transform.localPosition = vPos;
            m_HeroGachaInfo.GetComponentInChildren<HeroGachaInfo>().InitControl();
        }
        else m_HeroGachaInfo.SetActive(true);

        m_HeroGachaInfo.GetComponentInChildren<HeroGachaInfo>().SetHeroInfo(handle);
    }

    public void HideHeroGachaInfo()
    {
        if(m_HeroGachaInfo)
            m_HeroGachaInfo.SetActive(false);
    }

    /// <summary>
    /// The pack is initialised at once with the currently selected grid index and mode. It runs
    /// only after the start message has shown for 3.5 seconds, through ShowStartMessage.
    /// </summary>
    public void StartWave(int mode)
    {
        SoundMng.GetInstance().SendMessage("StopMusic");
        SceneMng.GetInstance().ShowGameStartMessage(GameStartMessage.TYPE.VENTURE, 0);
        SoundMng.GetInstance().PlaySound("mission_start");

        VenturePack.GetInstance().InitPack(VentureGrid.SelectedIndex, mode);

        StartCoroutine(ShowStartMessage(3.5f));
    }

    /// <summary>
    /// After the wait, the start message is removed before the pack runs, and the music switches to
    /// the pve track.
    /// </summary>
    IEnumerator ShowStartMessage(float fShowTime)
    {
        yield return new WaitForSeconds(fShowTime);

        SceneMng.GetInstance().DestroyGameStartMessage();

        VenturePack.GetInstance().RunPack();
        SetVentureMusic();
    }


    /// <summary>
    /// Closes the selection panel and marks a pack as running before the start message, so menus
    /// blocked by the running flag stay closed during the countdown.
    /// </summary>
    public void StartEndlessVenture(int ventureID)
    {
        GetInstance().HideVentureSelect();

        SetRunningPack(true);

        SoundMng.GetInstance().SendMessage("StopMusic");
        SceneMng.GetInstance().ShowGameStartMessage(GameStartMessage.TYPE.VENTURE, 0);
        SoundMng.GetInstance().PlaySound("mission_start");

        StartCoroutine(ShowEndlessVentureStart(3.5f, ventureID));

    }

    /// <summary>
    /// StartVenture runs immediately when StartCoroutine is called, because code before the first
    /// yield executes synchronously. Monsters are called only after the 3.5 second wait.
    /// </summary>
    IEnumerator ShowEndlessVentureStart(float fShowTime, int ventureID)
    {
        EndlessVenture.GetInstance().StartVenture(ventureID);

        yield return new WaitForSeconds(fShowTime);
        SceneMng.GetInstance().DestroyGameStartMessage();
        
        EndlessVenture.GetInstance().CallMonster();
        SetVentureMusic();
    }


    private void SetVentureMusic()
    {
        SoundMng.GetInstance().SendMessage("PlayMusic", "pve");
    }

    /// <summary>
    /// InitControl runs only on first build; SetData refreshes the reward panel on every show.
    /// </summary>
    public void ShowAddReward()
    {
        if (null == m_AddReward)
        {
            m_AddReward = NGUITools.AddChild(m_Game, m_AddRewardPrefab);
            Vector3 vPos = m_AddReward.transform.localPosition;
            vPos.z = -500.0f;
            m_AddReward.transform.localPosition = vPos;
            m_AddReward.GetComponentInChildren<AddReward>().InitControl();
        }
        else m_AddReward.SetActive(true);

        m_AddReward.GetComponentInChildren<AddReward>().SetData();
    }

    /// <summary>
    /// A pending level-up flag makes the unlock list open before this panel closes, and the flag is
    /// cleared so it shows only once.
    /// </summary>
    public void HideAddReward()
    {
        if(PanelLevelUp.bShow)
        {
            GetInstance().ShowUnLockList();
            PanelLevelUp.bShow = false;
        }

        m_AddReward.SetActive(false);
    }

    /// <summary>
    /// Updates the main hero slot only when the heroes info panel exists and is active; otherwise
    /// the change is not shown.
    /// </summary>
    public void SetMainHero(bool bMain, int handle)
    {
        if (m_HerosInpo && m_HerosInpo.activeInHierarchy)
        {
            m_HerosInpo.GetComponentInChildren<HerosInfo>().SetMainHeroSlot(bMain, handle);
        }
    }

    /// <summary>
    /// FIRST_FRIENDS is raised on each opening. HideFriend destroys the panel, so InitControl and
    /// SetData run again on the next show.
    /// </summary>
    public void ShowFriend()
    {
        if(null == m_Friend)
        {
            m_Friend = NGUITools.AddChild(m_Game, m_FriendPrefab);
            Vector3 vPos = m_Friend.transform.localPosition;
            vPos.z = -500.0f;
            m_Friend.transform.localPosition = vPos;
            m_Friend.GetComponentInChildren<FriendRoot>().InitControl();
        }
        else m_Friend.SetActive(true);

        m_Friend.GetComponentInChildren<FriendRoot>().SetData();

        GameEvent.GetInstance().ShowEventMessage(EventState.EVENT_STATE.FIRST_FRIENDS);
    }

    public void HideFriend()
    {
        Destroy(m_Friend);
        m_Friend = null;
    }

    /// <summary>
    /// Returns null when the friend panel is absent, so callers can test the result.
    /// </summary>
    public FriendRoot GetFriendScript()
    {
        if (m_Friend)
            return m_Friend.GetComponent<FriendRoot>();

        return null;
    }




    // 몬스터 카운트 보여줌
    public void ShowMonsterCountPanel(int totalMoster)
    {
        // The label is looked up once on creation and cached in MonsterCountLabel. The total is
        // replaced on every call and the count restarts at 0.
        if (null == m_MonsterCount)
        {
            m_MonsterCount = NGUITools.AddChild(m_Game, m_MonsterCountPrefab);
            
            Vector3 vPos = m_MonsterCount.transform.localPosition;
            vPos.z = -400.0f;
            m_MonsterCount.transform.localPosition = vPos;

            MonsterCountLabel = m_MonsterCount.transform.FindChild("Label").GetComponent<UILabel>();
        }
        else
            m_MonsterCount.SetActive(true);

        MonsterTotal = totalMoster;
        SetMonsterCount(0);
    }

    public void HideMonsterCountPanel()
    {
        if (m_MonsterCount)
        {
            m_MonsterCount.SetActive(false);
        }
    }

    /// <summary>
    /// Uses the label cached by ShowMonsterCountPanel, so that method must have run once. D2 pads
    /// to two digits: 3 of 20 shows as 03/20, while 120 stays 120.
    /// </summary>
    public void SetMonsterCount(int curCount)
    {
        MonsterCountLabel.text = StringMng.GetInstance().SumString(string.Format("{0:D2}", curCount), "/",
                                                            string.Format("{0:D2}", MonsterTotal));
    }
    /// <summary>
    /// MonsterCountLabel and MonsterTotal are set in ShowMonsterCountPanel and read by
    /// SetMonsterCount.
    /// </summary>
    private UILabel MonsterCountLabel;
    private int MonsterTotal;


    //반복웨이브
    public void ShowCurWave(int waveNum)
    {
        // Creates a new wave panel on each call at z -400 and sets its label at once.
        m_CurWave = NGUITools.AddChild(m_Game, m_CurWavePrefab);
        
        Vector3 vPos = m_CurWave.transform.localPosition;
        vPos.z = -400.0f;
        m_CurWave.transform.localPosition = vPos;

        SetCurWave(waveNum);
    }
    /// <summary>
    /// Skips when the panel is absent or destroyed; Unity's object truthiness reports a destroyed
    /// panel as false.
    /// </summary>
    public void SetCurWave(int WaveNum)
    {
        if (m_CurWave)
        {
            m_CurWave.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("Wave ", WaveNum);
        }
    }
    /// <summary>
    /// Destroys the panel but leaves the field set. The truthiness checks in SetCurWave and
    /// ShowNextTime still treat it as gone once destruction completes.
    /// </summary>
    public void HideCurWave()
    {
        if (m_CurWave)
        {
            NGUITools.Destroy(m_CurWave);
        }
    }

    /// <summary>
    /// Sets the slider to the ratio of its two arguments: 1.5 and 3 give 0.5. A zero second
    /// argument gives infinity or NaN under float division rather than an exception.
    /// </summary>
    public void ShowNextTime(float sec, float milSec)
    {
        if (m_CurWave)
        {
            m_CurWave.transform.FindChild("HpSlider").GetComponent<UISlider>().sliderValue = sec / milSec;
        }
    }

    /// <summary>
    /// Builds the timer once and rewrites its label each call as three two-digit fields: 1, 5 and 7
    /// show as 01:05:07.
    /// </summary>
    public void ShowPlayTime(int min, int sec, int milSec)
    {
        if (null == m_PlayTime)
        {
            m_PlayTime = NGUITools.AddChild(m_Game, m_PlayTimePrefab);
            Vector3 vPos = m_PlayTime.transform.localPosition;
            vPos.z = -400.0f;
            m_PlayTime.transform.localPosition = vPos;
        }
        m_PlayTime.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(string.Format("{0:D2}", min), ":", string.Format("{0:D2}", sec), ":", string.Format("{0:D2}", milSec));
    }

    public void DestoryPlayTime()
    {
        if (m_PlayTime)
        {
            NGUITools.Destroy(m_PlayTime);
            m_PlayTime = null;
        }
    }

    /// <summary>
    /// Builds the score panel once at z -400 and writes the score through Util's number formatting
    /// on every call. DestoryScore destroys it and clears the field.
    /// </summary>
    public void ShowScore(int score)
    {
        if (null == m_Score)
        {
            m_Score = NGUITools.AddChild(m_Game, m_ScorePrefab);
            Vector3 vPos = m_Score.transform.localPosition;
            vPos.z = -400.0f;
            m_Score.transform.localPosition = vPos;
        }
        m_Score.transform.FindChild("Label").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(score);
    }

    public void DestoryScore()
    {
        if (m_Score)
        {
            NGUITools.Destroy(m_Score);
            m_Score = null;
        }

    }


    /// <summary>
    /// Always activates the panel, even right after building it, then calls IsNew on the root
    /// component. UseGiftBox also expects the panel to exist.
    /// </summary>
    public void ShowGiftUI()
    {
        if (null == m_GiftUI)
        {
            m_GiftUI = NGUITools.AddChild(m_Game, m_GiftUIPrefab);
            Vector3 vPos = m_GiftUI.transform.localPosition;
            vPos.z = -500.0f;
            m_GiftUI.transform.localPosition = vPos;
            m_GiftUI.GetComponentInChildren<GiftUI>().InitControl();
        }
        m_GiftUI.SetActive(true);
        m_GiftUI.GetComponent<GiftUI>().IsNew();
    }

    public void HideGiftUI()
    {
        m_GiftUI.SetActive(false);
    }

    public void UseGiftBox(int key)
    {
        m_GiftUI.GetComponent<GiftUI>().RemoveItem(key);
    }

    /// <summary>
    /// The help panel sits at z -1500, the same depth as the gacha and the separate help panels,
    /// and is reused for every help type.
    /// </summary>
    public void ShowHelpUI(HelpUI.HELP_TYPE type)
    {
        if (null == m_HelpUI)
        {
            m_HelpUI = NGUITools.AddChild(m_Game, m_HelpPrefab);
            Vector3 vPos = m_HelpUI.transform.localPosition;
            vPos.z = -1500.0f;
            m_HelpUI.transform.localPosition = vPos;
            m_HelpUI.GetComponentInChildren<HelpUI>().InitControl();
        }
        else m_HelpUI.SetActive(true);
        m_HelpUI.GetComponentInChildren<HelpUI>().CallHelp(type);
    }

    public void HideHelpUI()
    {
        m_HelpUI.SetActive(false);
    }

    /// <summary>
    /// PanelResult's previous venture is set to -1, -1 first. If item 50003 is held, Yes calls
    /// HideVentureShowInven; otherwise Yes calls HideVentureShowShop. Both are called by name.
    /// </summary>
    public void LowActingPowerMessage()
    {
        PanelResult.GetInstance().SetBeforeVenture(-1,-1);
        if (ShopTable.GetInstance().GetItemCount(50003) != 0)
            SceneMng.GetInstance().ShowMessageBoxYesNo(this.gameObject, "HideVentureShowInven", string.Empty, StringMng.GetInstance().Get(1961));
        else
            SceneMng.GetInstance().ShowMessageBoxYesNo(this.gameObject, "HideVentureShowShop", string.Empty, StringMng.GetInstance().Get(1017));

    }

    /// <summary>
    /// Same choice for the invasion side, based on item 50004: Yes calls HideInvasionShowInven or
    /// HideInvasionShowShop.
    /// </summary>
    public void LowStaminaMessage()
    {
        if (ShopTable.GetInstance().GetItemCount(50004) != 0)
            SceneMng.GetInstance().ShowMessageBoxYesNo(this.gameObject, "HideInvasionShowInven", string.Empty, StringMng.GetInstance().Get(1962));
        else
            SceneMng.GetInstance().ShowMessageBoxYesNo(this.gameObject, "HideInvasionShowShop", string.Empty, StringMng.GetInstance().Get(1963));
    }

    // 아이템 상점 부를때는 어느 정보에 대해서 보고 있었는지 닫고 리턴 옵션을 빼주는것이 필요하다.
    void HideInvasionShowInven()
    {
        // These four private methods are reached only by name from the message boxes above. Each
        // closes the panels of its flow before opening the inventory or item shop.
        HideRevange();
        HideAttackSelectUI();
        HideVentureSelect();
        ShowInventory();
    }

    void HideVentureShowInven()
    {
        HideVenture();
        HideVentureSelect();
        HideVentureInfo();
        ShowInventory();
    }

    void HideInvasionShowShop()
    {
        HideRevange();
        HideAttackSelectUI();
        HideVentureSelect();
        ShowItemShopUI(ItemShopUI.CALL_TYPE.NONE);
    }

    void HideVentureShowShop()
    {
        HideVenture();
        HideVentureSelect();
        HideVentureInfo();
        ShowItemShopUI(ItemShopUI.CALL_TYPE.NONE);
    }

    /// <summary>
    /// Only sends the rank request and registers SC_RANK as the reply. The panel is built by the
    /// ArrayList and four-int overloads.
    /// </summary>
    public void ShowRankUI()
    {
        CS_RANK packet = new CS_RANK();
        ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_RANK" });
    }

    public void RequestVentureRank()
    {
        CS_PVERANK packet = new CS_PVERANK();
        ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_PVERANK" });
    }

    /// <summary>
    /// Both data overloads build the same ranking panel once at z -600 if needed, then fill either
    /// the list or the player's own row.
    /// </summary>
    public void ShowRankUI(ArrayList array)
    {
        if (null == m_RankUI)
        {
            m_RankUI = NGUITools.AddChild(m_Game, m_RankPrefab);
            Vector3 vPos = m_RankUI.transform.localPosition;
            vPos.z = -600.0f;
            m_RankUI.transform.localPosition = vPos;
            m_RankUI.GetComponent<RankingUI>().InitControl();
        }
        m_RankUI.GetComponent<RankingUI>().SetData(array);
    }

    public void ShowRankUI(int myRank, int rTime, int AttackSucc, int AttackCount)
    {
        
        if (null == m_RankUI)
        {
            m_RankUI = NGUITools.AddChild(m_Game, m_RankPrefab);
            Vector3 vPos = m_RankUI.transform.localPosition;
            vPos.z = -600.0f;
            m_RankUI.transform.localPosition = vPos;
            m_RankUI.GetComponent<RankingUI>().InitControl();
        }
        m_RankUI.GetComponent<RankingUI>().SetMyData(myRank, rTime, AttackSucc, AttackCount);
    }

    /// <summary>
    /// Destroys the panel and clears the field, so the next data call builds and initialises a new
    /// one.
    /// </summary>
    public void HideRankUI()
    {
        NGUITools.Destroy(m_RankUI);
        m_RankUI = null;
        Util.GetInstance().Optimization();
    }

    public void ShowVentureRankUI(ArrayList array)
    {
        if (null == m_VentureRankUI)
        {
            m_VentureRankUI = NGUITools.AddChild(m_Game, m_VentureRankPrefab);
            Vector3 vPos = m_VentureRankUI.transform.localPosition;
            vPos.z = -600.0f;
            m_VentureRankUI.transform.localPosition = vPos;
            m_VentureRankUI.GetComponent<VentureRankingUI>().InitControl();
        }
        m_VentureRankUI.GetComponent<VentureRankingUI>().SetData(array);
    }

    /// <summary>
    /// The time, gold and food values are added and passed as one number: 10, 20 and 30 give 60.
    /// </summary>
    public void ShowVentureRankUI(int _rank, int _time, int _gold, int _food, int _updateTime)
    {
        if (null == m_VentureRankUI)
        {
            m_VentureRankUI = NGUITools.AddChild(m_Game, m_VentureRankPrefab);
            Vector3 vPos = m_VentureRankUI.transform.localPosition;
            vPos.z = -600.0f;
            m_VentureRankUI.transform.localPosition = vPos;
            m_VentureRankUI.GetComponent<VentureRankingUI>().InitControl();
        }
        m_VentureRankUI.GetComponent<VentureRankingUI>().SetMyData(_rank,_time+_gold+_food,_updateTime);
    }

    public void HideVentureRankUI()
    {
        NGUITools.Destroy(m_VentureRankUI);
        m_VentureRankUI = null;
        Util.GetInstance().Optimization();
    }

    /// <summary>
    /// KEEP leaves the static current type unchanged; any other type replaces it before
    /// CS_ALL_HELPERS is sent with SC_ALL_HELPERS as the expected reply.
    /// </summary>
    public void ShowAttackSupport(AttackSupportUI.Type type)
    {
        if (type != AttackSupportUI.Type.KEEP)
            AttackSupportUI.m_curType = type;
        CS_ALL_HELPERS packet = new CS_ALL_HELPERS();
        ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_ALL_HELPERS" });
    }

    /// <summary>
    /// Creates a new support panel on every call and overwrites the field, then loads the friend
    /// and helper lists.
    /// </summary>
    public void ShowAttackSupport(ArrayList friend, ArrayList helper)
    {
        m_AttackSupport = NGUITools.AddChild(m_Game, m_AttackSupportPrefab);
        Vector3 vPos = m_AttackSupport.transform.localPosition;
        vPos.z = -600.0f;
        m_AttackSupport.transform.localPosition = vPos;
        m_AttackSupport.GetComponent<AttackSupportUI>().InitControl();
        m_AttackSupport.GetComponent<AttackSupportUI>().SetData( friend, helper);
    }

    public void HideAttackSupport()
    {
        NGUITools.Destroy(m_AttackSupport);
        m_AttackSupport = null;
        Util.GetInstance().Optimization();
    }

    /// <summary>
    /// AttackSupportHeroInfo, CompleteAttackSupport, UseFriendTime and FriendItemRecount do nothing
    /// when the support panel is absent.
    /// </summary>
    public void AttackSupportHeroInfo(SocialMng.FriendHeroInfo inpo)
    {
        if (m_AttackSupport)
        {
            m_AttackSupport.GetComponent<AttackSupportUI>().SetHeroInfo(inpo);
        }
    }

    public void CompleteAttackSupport()
    {
        if (m_AttackSupport)
        {
            m_AttackSupport.GetComponent<AttackSupportUI>().Complete();
        }
    }


    public void UseFriendTime(int key)
    {
        if (m_AttackSupport)
        {
            m_AttackSupport.GetComponent<AttackSupportUI>().UseTimeReset(key);
        }
    }

    /// <summary>
    /// All three overloads build a new evolution panel through the private ShowEvolutionHero and
    /// differ only in which SetData overload receives the data.
    /// </summary>
    public void ShowEvolutionHero(HeroMng.CALLTYPE type, int heroHandle, Floor floor)
    {
        ShowEvolutionHero();
        m_EvolutionHero.GetComponent<HeroEvolutionUI>().SetData(type, heroHandle, floor);
    }

    public void ShowEvolutionHero(HeroMng.CALLTYPE type, int heroHandle)
    {
        ShowEvolutionHero();
        m_EvolutionHero.GetComponent<HeroEvolutionUI>().SetData(type, heroHandle);
    }

    public void ShowEvolutionHero(HeroMng.CALLTYPE type)
    {
        ShowEvolutionHero();
        m_EvolutionHero.GetComponent<HeroEvolutionUI>().SetData(type);
    }

    /// <summary>
    /// Has no existing-panel check, so each call adds another panel and the field points at the
    /// newest one.
    /// </summary>
    void ShowEvolutionHero()
    {
        m_EvolutionHero = NGUITools.AddChild(m_Game, m_EvolutionHeroPrefab);
        Vector3 vPos = m_EvolutionHero.transform.localPosition;
        vPos.z = -600.0f;
        m_EvolutionHero.transform.localPosition = vPos;
        m_EvolutionHero.GetComponent<HeroEvolutionUI>().InitControl();
    }

    public void HideEvolutionHero()
    {
        NGUITools.Destroy(m_EvolutionHero);
        m_EvolutionHero = null;
        Util.GetInstance().Optimization();
    }

    public GameObject GetEvolutionHero()
    {
        return m_EvolutionHero;
    }

    /// <summary>
    /// ShowEvolutionGear already ran SetData during creation; SelectGear then marks the gear
    /// identified by the time value.
    /// </summary>
    public void ShowEvolutionGear(long time)
    {
        ShowEvolutionGear();
        m_EvolutionGear.GetComponent<GearEvoutionUI>().SelectGear(time);
    }

    public void ShowEvolutionGear()
    {
        m_EvolutionGear = NGUITools.AddChild(m_Game, m_EvolutionGearPrefab);
        Vector3 vPos = m_EvolutionGear.transform.localPosition;
        vPos.z = -600.0f;
        m_EvolutionGear.transform.localPosition = vPos;
        m_EvolutionGear.GetComponent<GearEvoutionUI>().InitControl();
        m_EvolutionGear.GetComponent<GearEvoutionUI>().SetData();
    }

    public void HideEvolutionGear()
    {
        NGUITools.Destroy(m_EvolutionGear);
        m_EvolutionGear = null;
        Util.GetInstance().Optimization();
    }

    public GameObject GetEvolutionGear()
    {
        return m_EvolutionGear;
    }

    /// <summary>
    /// Creates a new detail panel on every call at z -600 and passes the values and hero table to
    /// it.
    /// </summary>
    public void ShowHeroRentDetail(int _cp, int _time, HeroMng.HeroTable _hero)
    {
        m_HeroRentDetail = NGUITools.AddChild(m_Game, m_HeroRentDetailPrefab);
        Vector3 vPos = m_HeroRentDetail.transform.localPosition;
        vPos.z = -600.0f;
        m_HeroRentDetail.transform.localPosition = vPos;
        m_HeroRentDetail.GetComponent<HeroRentDetail>().SetData(_cp, _time, _hero);
    }

    public void HideHeroRentDetail()
    {
        if (m_HeroRentDetail)
        {
            NGUITools.Destroy(m_HeroRentDetail);
            m_HeroRentDetail = null;
            Util.GetInstance().Optimization();
        }
    }

    public void ShowRankSelect()
    {
        m_RankSelect = NGUITools.AddChild(m_Game, m_RankSelectPrefab);
        Vector3 vPos = m_RankSelect.transform.localPosition;
        vPos.z = -500.0f;
        m_RankSelect.transform.localPosition = vPos;
        m_RankSelect.GetComponentInChildren<RankSelectUI>().InitControl();
    }

    /// <summary>
    /// Destroys the panel but keeps the field. ShowRankSelect does not read the field before
    /// creating a new panel.
    /// </summary>
    public void HideRankSelect()
    {
        if (m_RankSelect)
        {
            Destroy(m_RankSelect);
        }
    }

    /// <summary>
    /// Built once and reused. Every show passes the shared hero list again, so the panel reflects
    /// the list's current state.
    /// </summary>
    public void ShowHerosInfo()
    {
        if (null == m_HerosInpo)
        {
            m_HerosInpo = NGUITools.AddChild(m_Game, m_HerosInpoPrefab);
            Vector3 vPos = m_HerosInpo.transform.localPosition;
            vPos.z = -500.0f;
            m_HerosInpo.transform.localPosition = vPos;
            m_HerosInpo.GetComponent<HerosInfo>().InitControls();
        }
        else m_HerosInpo.SetActive(true);

        m_HerosInpo.GetComponentInChildren<HerosInfo>().SetHeroList(m_HeroList);

        ShowBackStage(false);
    }

    public void HideHerosInfo()
    {
        if (null != m_HerosInpo)
        {
            m_HerosInpo.SetActive(false);
        }

        ShowBackStage(true);

        Util.GetInstance().Optimization();
    }

    public void ShowHeroSkillUp(int index, HeroMng.CALLTYPE type)
    {
        ShowHeroSkillUp();
        m_HeroSkillUp.GetComponentInChildren<HeroSkillEnchant>().SetHeroInfo(index, type);
    }

    public void ShowHeroSkillUp(int index, HeroMng.CALLTYPE type, Floor floor)
    {
        ShowHeroSkillUp();
        m_HeroSkillUp.GetComponentInChildren<HeroSkillEnchant>().SetHeroInfo(index, type, floor);
    }

    /// <summary>
    /// Creates a new skill-up panel on each call without checking for an existing one.
    /// HideHeroSkillUp destroys only the one held in the field.
    /// </summary>
    void ShowHeroSkillUp()
    {
        m_HeroSkillUp = NGUITools.AddChild(m_Game, m_HeroSkillUpPrefab);
        Vector3 vPos = m_HeroSkillUp.transform.localPosition;
        vPos.z = -500.0f;
        m_HeroSkillUp.transform.localPosition = vPos;
        m_HeroSkillUp.GetComponentInChildren<HeroSkillEnchant>().InitControl();
    }

    /// <summary>
    /// Refreshes only when the panel is active. Note that this looks the component up on the root,
    /// while the show path searches the children.
    /// </summary>
    public void UpdateHeroSkillUp()
    {
        if (null != m_HeroSkillUp && m_HeroSkillUp.activeInHierarchy)
        {
            m_HeroSkillUp.GetComponent<HeroSkillEnchant>().UpdateHeroSkill();
        }
    }

    public void HideHeroSkillUp()
    {
        if (null != m_HeroSkillUp)
        {
            NGUITools.Destroy(m_HeroSkillUp);
            m_HeroSkillUp = null;
        }
    }

    public void ShowHeroEnchant(int index, HeroMng.CALLTYPE type, Floor floor)
    {
        ShowHeroEnchant();
        m_HeroEnchant.GetComponent<HeroEnchant>().SetHeroInfo(index, type, floor);
    }

    public void ShowHeroEnchant(int index, HeroMng.CALLTYPE type)
    {
        ShowHeroEnchant();
        m_HeroEnchant.GetComponent<HeroEnchant>().SetHeroInfo(index, type);
    }

    public void UpdateHeroEnchant()
    {
        if (null != m_HeroEnchant && m_HeroEnchant.activeInHierarchy)
        {
            m_HeroEnchant.GetComponent<HeroEnchant>().UpdateHeroEnchant();
        }
    }

    /// <summary>
    /// Reused while it exists. HideHeroEnchant destroys it and clears the field, so the next show
    /// runs InitControls again.
    /// </summary>
    public void ShowHeroEnchant()
    {
        if (null == m_HeroEnchant)
        {
            m_HeroEnchant = NGUITools.AddChild(m_Game, m_HeroEnchantPrefab);
            Vector3 vPos = m_HeroEnchant.transform.localPosition;
            vPos.z = -500.0f;
            m_HeroEnchant.transform.localPosition = vPos;
            m_HeroEnchant.GetComponent<HeroEnchant>().InitControls();
        }
        else m_HeroEnchant.SetActive(true);
    }

    public void HideHeroEnchant()
    {
        if (null != m_HeroEnchant)
        {
            NGUITools.Destroy(m_HeroEnchant);
            m_HeroEnchant = null;
        }
    }

    public GameObject GetHeroEnchant()
    {
        return m_HeroEnchant;
    }

    /// <summary>
    /// Only one description panel may exist. While it is open, later calls are ignored, so new
    /// index or floor values are not applied until HideHeroDescription runs.
    /// </summary>
    public void ShowHeroDescription(int index, Floor floor)
    {
        if(null != m_panelHeroDes)
        {
            return;
        }

        if (null == m_panelHeroDes)
        {
            m_panelHeroDes = NGUITools.AddChild(m_Game, m_PanelHeroDescriptionPrefab);
            // Starts from Vector3.zero, so x and y are reset to the parent's origin instead of
            // keeping the prefab's offset. The gear, mastery and mini-shop panels below do the
            // same.
            Vector3 vPos = Vector3.zero;
            vPos.z = -500.0f;
            m_panelHeroDes.transform.localPosition = vPos;
            m_panelHeroDes.GetComponent<HeroDescription>().SetData(index, floor);
        }
    }

    public void HideHeroDescription()
    {
        if(null != m_panelHeroDes)
        {
            Destroy(m_panelHeroDes);
            m_panelHeroDes = null;
        }
    }

    public GameObject GetHeroDescription()
    {
        return m_panelHeroDes;
    }

    /// <summary>
    /// The arguments are used only when the panel is first created; while it exists, calls are
    /// ignored.
    /// </summary>
    public void ShowGearCrystalLvUp(int floorIndex, int handle, int gearLevel, int gearGrade)
    {
        if (null == m_GearCrystalLvUp)
        {
            m_GearCrystalLvUp = NGUITools.AddChild(m_Game, m_GearCrystalLvUpPrefab);
            Vector3 vPos = Vector3.zero;
            vPos.z = -500.0f;
            m_GearCrystalLvUp.transform.localPosition = vPos;
            m_GearCrystalLvUp.GetComponent<GearCrystalUp>().InitControl(floorIndex, handle, gearLevel, gearGrade);
        }
    }

    public void HideGearCrystalLvUp()
    {
        if (null != m_GearCrystalLvUp)
        {
            Destroy(m_GearCrystalLvUp);
            m_GearCrystalLvUp = null;
        }
    }

    public void ShowGearSelect()
    {
        if (null == m_GearSelect)
        {
            m_GearSelect = NGUITools.AddChild(m_Game, m_GearSelectPrefab);
            Vector3 vPos = Vector3.zero;
            vPos.z = -500.0f;
            m_GearSelect.transform.localPosition = vPos;
            m_GearSelect.GetComponent<GearSelectUI>().InitControl();
        }
    }

    public void HideGearSelect()
    {
        if (null != m_GearSelect)
        {
            Destroy(m_GearSelect);
            m_GearSelect = null;
            Util.GetInstance().Optimization();
        }
    }

    /// <summary>
    /// SelectGear runs on every call, whether the panel was just built or already open.
    /// </summary>
    public void ShowGearLevelUp(long time)
    {
        ShowGearLevelUp();
        m_GearLevelUp.GetComponent<GearLevelUpUI>().SelectGear(time);
    }

    public void ShowGearLevelUp()
    {
        if (null == m_GearLevelUp)
        {
            m_GearLevelUp = NGUITools.AddChild(m_Game, m_GearLevelUpPrefab);
            Vector3 vPos = Vector3.zero;
            vPos.z = -500.0f;
            m_GearLevelUp.transform.localPosition = vPos;
            m_GearLevelUp.GetComponent<GearLevelUpUI>().InitControl();
        }
    }

    public void HideGearLevelUp()
    {
        if (null != m_GearLevelUp)
        {
            Destroy(m_GearLevelUp);
            m_GearLevelUp = null;
            Util.GetInstance().Optimization();
        }
    }

    /// <summary>
    /// InitControl runs only on first build; SetData refreshes the mastery panel on every call.
    /// </summary>
    public void ShowMasteryUI()
    {
        if (null == m_MasteryUI)
        {
            m_MasteryUI = NGUITools.AddChild(m_Game, m_MasteryUIPrefab);
            Vector3 vPos = Vector3.zero;
            vPos.z = -500.0f;
            m_MasteryUI.transform.localPosition = vPos;
            m_MasteryUI.GetComponent<MasteryUI>().InitControl();
        }

        m_MasteryUI.GetComponent<MasteryUI>().SetData();
    }

    /// <summary>
    /// Updates points only when the mastery panel is active; SetMasteryRefresh reloads it whenever
    /// it exists, active or not.
    /// </summary>
    public void UpdatePoint()
    {
        if (null != m_MasteryUI && m_MasteryUI.activeInHierarchy)
        {
            m_MasteryUI.GetComponent<MasteryUI>().UpdatePoint();
        }
    }

    public void HideMasteryUI()
    {
        if (null != m_MasteryUI)
        {
            Destroy(m_MasteryUI);
            m_MasteryUI = null;
            Util.GetInstance().Optimization();
        }
    }

    public void SetMasteryRefresh()
    {
        if (m_MasteryUI)
        {
            m_MasteryUI.GetComponent<MasteryUI>().SetData();
        }
    }

    /// <summary>
    /// The id and call type are applied only when the panel is first built; while one is open,
    /// later calls are ignored.
    /// </summary>
    public void ShowMiniShop(int id, MiniItemShopUI.CALL_TYPE cType)
    {
        if (null == m_MiniShop)
        {
            m_MiniShop = NGUITools.AddChild(m_Game, m_MiniShopPrefab);
            Vector3 vPos = Vector3.zero;
            vPos.z = -800.0f;
            m_MiniShop.transform.localPosition = vPos;
            m_MiniShop.GetComponent<MiniItemShopUI>().InitControl(id, cType);
        }
    }

    /// <summary>
    /// Without a cancel, the panel's call-type action runs before Destroy, while its component is
    /// still reachable.
    /// </summary>
    public void HideMiniShop(bool bCancle)
    {
        if (null != m_MiniShop)
        {
            if(!bCancle)
                m_MiniShop.GetComponent<MiniItemShopUI>().CallTypeFunc();

            Destroy(m_MiniShop);
            m_MiniShop = null;
            Util.GetInstance().Optimization();
        }
    }


    /// <summary>
    /// Counts the enchant items, clears the slot list, then adds the hero slots again in that
    /// order.
    /// </summary>
    public void HeroEnchantItemRecount()
    {
        if (null != m_HeroEnchant)
        {
            m_HeroEnchant.GetComponent<HeroEnchant>().EnchantItemCount();
            m_HeroEnchant.GetComponent<HeroEnchant>().ResetList();
            m_HeroEnchant.GetComponent<HeroEnchant>().AddHeroSlotList();
        }
    }

    public void HeroEvolutionItemRecount()
    {
        if (null != m_EvolutionHero)
        {
            m_EvolutionHero.GetComponent<HeroEvolutionUI>().EvolutionItemCount();
        }
    }

    public void GearLevelUpItemRecount()
    {
        if (null != m_GearLevelUp)
        {
            m_GearLevelUp.GetComponent<GearLevelUpUI>().LevelUpItemCount();
        }
    }

    public void HeroSkillEnchantItemRecount()
    {
        if (null != m_HeroSkillUp)
        {
            m_HeroSkillUp.GetComponent<HeroSkillEnchant>().SkillItemCount();
        }
    }

    public void FriendItemRecount()
    {
        if (null != m_AttackSupport)
        {
            m_AttackSupport.GetComponent<AttackSupportUI>().ItemRecount();
        }
    }


    /// <summary>
    /// Uses Unity's equality, so a destroyed but still referenced panel reports false.
    /// </summary>
    public bool IsMiniShopExist()
    {
        if (null != m_MiniShop)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Each help Show method below creates a new panel at z -1500 on every call and keeps only the
    /// newest in its field. The matching Hide method destroys that panel, clears the field and runs
    /// Optimization.
    /// </summary>
    public void ShowHeroManageHelp()
    {
        m_HeroManagementHelp = NGUITools.AddChild(m_Game, m_HeroManagementHelpPrefab);
        Vector3 vPos = m_HeroManagementHelp.transform.localPosition;
        vPos.z = -1500.0f;
        m_HeroManagementHelp.transform.localPosition = vPos;
        m_HeroManagementHelp.GetComponent<HeroManegementHelpUI>().InitControl();
    }

    public void HideHeroManageHelp()
    {
        if (null != m_HeroManagementHelp)
        {
            Destroy(m_HeroManagementHelp);
            m_HeroManagementHelp = null;
            Util.GetInstance().Optimization();
        }
    }

    public void ShowHeroEvolutionHelp()
    {
        m_HeroEvolutionHelp = NGUITools.AddChild(m_Game, m_HeroEvolutionHelpPrefab);
        Vector3 vPos = m_HeroEvolutionHelp.transform.localPosition;
        vPos.z = -1500.0f;
        m_HeroEvolutionHelp.transform.localPosition = vPos;
        m_HeroEvolutionHelp.GetComponent<HeroEvolutionHelpUI>().InitControl();
    }

    public void HideHeroEvolutionHelp()
    {
        if (null != m_HeroEvolutionHelp)
        {
            Destroy(m_HeroEvolutionHelp);
            m_HeroEvolutionHelp = null;
            Util.GetInstance().Optimization();
        }
    }

    public void ShowHeroEnchantHelp()
    {
        m_HeroEnchantHelp = NGUITools.AddChild(m_Game, m_HeroEnchantHelpPrefab);
        Vector3 vPos = m_HeroEnchantHelp.transform.localPosition;
        vPos.z = -1500.0f;
        m_HeroEnchantHelp.transform.localPosition = vPos;
        m_HeroEnchantHelp.GetComponent<HeroEnchantHelpUI>().InitControl();
    }

    public void HideHeroEnchantHelp()
    {
        if (null != m_HeroEnchantHelp)
        {
            Destroy(m_HeroEnchantHelp);
            m_HeroEnchantHelp = null;
            Util.GetInstance().Optimization();
        }
    }

    public void ShowGearSelectHelp()
    {
        m_GearSelectHelp = NGUITools.AddChild(m_Game, m_GearSelectHelpPrefab);
        Vector3 vPos = m_GearSelectHelp.transform.localPosition;
        vPos.z = -1500.0f;
        m_GearSelectHelp.transform.localPosition = vPos;
        m_GearSelectHelp.GetComponent<GearSelectHelpUI>().InitControl();
    }

    public void HideGearSelectHelp()
    {
        if (null != m_GearSelectHelp)
        {
            Destroy(m_GearSelectHelp);
            m_GearSelectHelp = null;
            Util.GetInstance().Optimization();
        }
    }

    public void ShowGearEvolutionHelp()
    {
        m_GearEvolutionHelp = NGUITools.AddChild(m_Game, m_GearEvolutionHelpPrefab);
        Vector3 vPos = m_GearEvolutionHelp.transform.localPosition;
        vPos.z = -1500.0f;
        m_GearEvolutionHelp.transform.localPosition = vPos;
        m_GearEvolutionHelp.GetComponent<GearEvolutionHelpUI>().InitControl();
    }

    public void HideGearEvolutionHelp()
    {
        if (null != m_GearEvolutionHelp)
        {
            Destroy(m_GearEvolutionHelp);
            m_GearEvolutionHelp = null;
            Util.GetInstance().Optimization();
        }
    }

    public void ShowResourceHelp()
    {
        m_ResourceHelp = NGUITools.AddChild(m_Game, m_ResourceHelpPrefab);
        Vector3 vPos = m_ResourceHelp.transform.localPosition;
        vPos.z = -1500.0f;
        m_ResourceHelp.transform.localPosition = vPos;
        m_ResourceHelp.GetComponent<ResourceHelpUI>().InitControl();
    }

    public void HideResourceHelp()
    {
        if (null != m_ResourceHelp)
        {
            Destroy(m_ResourceHelp);
            m_ResourceHelp = null;
            Util.GetInstance().Optimization();
        }
    }

    public void ShowFriendHelp()
    {
        m_FriendHelp = NGUITools.AddChild(m_Game, m_FriendHelpPrefab);
        Vector3 vPos = m_FriendHelp.transform.localPosition;
        vPos.z = -1500.0f;
        m_FriendHelp.transform.localPosition = vPos;
        m_FriendHelp.GetComponent<FriendHelpUI>().InitControl();
    }

    public void HideFriendHelp()
    {
        if (null != m_FriendHelp)
        {
            Destroy(m_FriendHelp);
            m_FriendHelp = null;
            Util.GetInstance().Optimization();
        }
    }

    public void ShowMasteryHelp()
    {
        m_MasteryHelp = NGUITools.AddChild(m_Game, m_MasteryHelpPrefab);
        Vector3 vPos = m_MasteryHelp.transform.localPosition;
        vPos.z = -1500.0f;
        m_MasteryHelp.transform.localPosition = vPos;
        m_MasteryHelp.GetComponent<MasteryHelpUI>().InitControl();
    }

    public void HideMasteryHelp()
    {
        if (null != m_MasteryHelp)
        {
            Destroy(m_MasteryHelp);
            m_MasteryHelp = null;
            Util.GetInstance().Optimization();
        }
    }

    public void ShowGearRate()
    {
        m_GearRate = NGUITools.AddChild(m_Game, m_GearRatePrefab);
        Vector3 vPos = m_GearRate.transform.localPosition;
        vPos.z = -1500.0f;
        m_GearRate.transform.localPosition = vPos;
        m_GearRate.GetComponent<GearRateUI>().InitControl();
    }

    public void HideGearRate()
    {
        if (null != m_GearRate)
        {
            Destroy(m_GearRate);
            m_GearRate = null;
            Util.GetInstance().Optimization();
        }
    }

    /// <summary>
    /// Creates a new purchase selection at z -1000 for the chosen crystal entry.
    /// </summary>
    public void ShowPurchaseSelect(ShopCristal.Cristal count)
    {
        m_PurchaseSelect = NGUITools.AddChild(m_Game, m_PurchaseSelectPrefab);
        Vector3 vPos = m_PurchaseSelect.transform.localPosition;
        vPos.z = -1000.0f;
        m_PurchaseSelect.transform.localPosition = vPos;
        m_PurchaseSelect.GetComponent<PurchaseSelectWelvevio>().InitControl(count);
    }

    /// <summary>
    /// Deactivates the purchasing panel even when no selection panel was open.
    /// </summary>
    public void HidePurchaseSelect()
    {
        if (null != m_PurchaseSelect)
        {
            Destroy(m_PurchaseSelect);
            m_PurchaseSelect = null;
            Util.GetInstance().Optimization();
        }
        if (m_panelPurchaseing)
        {
            m_panelPurchaseing.SetActive(false);
        }
    }


    /// <summary>
    /// The message box calls RunReStartGame by name when confirmed.
    /// </summary>
    public void ReStartGame()
    {
        SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1906), gameObject, "RunReStartGame");
    }

    /// <summary>
    /// Works only if GameRoot has a child named ReStart. Sound is stopped first; with an open
    /// socket, the login count is reset and CS_CLOSECLIENT carrying the stored PLAYER_KEY is sent
    /// before the socket is closed. The ReStart object is activated last.
    /// </summary>
    void RunReStartGame()
    {
        Transform forRestart = GameMng.GameRoot.transform.Find("ReStart");
        if (null != forRestart)
        {
            SoundMng.GetInstance().ForceStop();
            Util.CustomErrorLog(" RunReStartGame!!! ");
            if (TOOSocket.GetInstance().Sock != null)
            {
                WelvevioCallback.loginCount = 0;
                
                CS_CLOSECLIENT packet = new CS_CLOSECLIENT(PlayerPrefs.GetInt("PLAYER_KEY"));
                SendJSon.Instance.SendData(TOOSocket.GetInstance().Sock, packet._ht);

                TOOSocket.GetInstance().Sock.Close();
                
            }
            forRestart.gameObject.SetActive(true);
        }
        else { Util.CustomErrorLog(" NOT Fount ReStart "); }
    }

    void GuestBuyCristalMessage()
    {
        // Yes calls "SetWelvevioAccount" by name.
        SceneMng.GetInstance().ShowMessageBoxYesNo(this.gameObject, "SetWelvevioAccount", string.Empty, StringMng.GetInstance().Get(1905));
    }

    /// <summary>
    /// Called by name from the guest prompt and passes straight to WelvevioCallback.
    /// </summary>
    void SetWelvevioAccount()
    {
        WelvevioCallback.SetWelvevioAccountSetting();
    }

    /// <summary>
    /// The preference key joins today's date string with the type name, so it changes each day.
    /// This method only reads the key: an existing key, or GameMng.bShowEvent being set, means no
    /// panel.
    /// </summary>
    public void ShowEvent(PanelEvent.TYPE type, string date, int nHeroHandle)
    {
        string strEvent = System.DateTime.Now.Date.ToString();
        strEvent = StringMng.GetInstance().SumString(strEvent, type.ToString());

        if (PlayerPrefs.HasKey(strEvent))
        {
            return;
        }

        if (GameMng.bShowEvent)
        {
            return;
        }

        m_PanelEvent = NGUITools.AddChild(m_Game, m_PanelEventPrefab);
        Vector3 vPos = m_PanelEvent.transform.localPosition;
        // INFINITE events use z -600 and all others -800.
        if (type == PanelEvent.TYPE.INFINITE)
        {
            vPos.z = -600.0f;
        }
        else
        {
            vPos.z = -800.0f;
        }
        m_PanelEvent.transform.localPosition = vPos;
        m_PanelEvent.GetComponent<PanelEvent>().InitControl(type, date, nHeroHandle);
    }

    /// <summary>
    /// Skips when GameMng.bShowEvent is set; otherwise creates a new result panel on each call.
    /// </summary>
    public void ShowEventResult(string date, int nPvpRank, string strPvpItem, int nPveRank, string strPveItem)
    {
        if (GameMng.bShowEvent)
        {
            return;
        }

        m_PanelEventResult = NGUITools.AddChild(m_Game, m_PanelEventResultPrefab);
        Vector3 vPos = m_PanelEventResult.transform.localPosition;
        vPos.z = -500.0f;
        m_PanelEventResult.transform.localPosition = vPos;
        m_PanelEventResult.GetComponent<PanelEventResult>().InitControl(date, nPvpRank, strPvpItem, nPveRank, strPveItem);
    }

    public void ShowCouponUI()
    {
        m_PanelCoupon = NGUITools.AddChild(m_Game, m_PanelCouponPrefab);
        Vector3 vPos = m_PanelCoupon.transform.localPosition;
        vPos.z = -600.0f;
        m_PanelCoupon.transform.localPosition = vPos;
        m_PanelCoupon.GetComponent<CouponUI>().InitControl();
    }

    /// <summary>
    /// Destroys the coupon panel but keeps the field; GetCouponScript then returns an object that
    /// Unity reports as null once destruction completes.
    /// </summary>
    public void HideCouponUI()
    {
        if (m_PanelCoupon)
            Destroy(m_PanelCoupon);
    }

    public GameObject GetCouponScript()
    {
        return m_PanelCoupon;
    }

    public void ShowGearShopHelp()
    {
        m_GearShopHelp = NGUITools.AddChild(m_Game, m_GearShopHelpPrefab);
        Vector3 vPos = m_GearShopHelp.transform.localPosition;
        vPos.z = -1500.0f;
        m_GearShopHelp.transform.localPosition = vPos;
        m_GearShopHelp.GetComponent<GearShopHelp>().InitControl();
    }

    public void HideGearShopHelp()
    {
        if (null != m_GearShopHelp)
        {
            Destroy(m_GearShopHelp);
            m_GearShopHelp = null;
            Util.GetInstance().Optimization();
        }
    }

    /// <summary>
    /// While a message is open, it is destroyed and the method calls itself once. Because the field
    /// is now null, that second call takes the creation branch, which is also where the floor hero
    /// is refreshed.
    /// </summary>
    public void ShowHeroCombineMessage(int handle, HeroCombineMessage.COMBINE_TYPE type, bool succ, string strBefore, string strAfter)
    {
        if (null == m_HeroCombineMessage)
        {
            m_HeroCombineMessage = NGUITools.AddChild(m_Game, m_HeroCombineMessagePrefab);
            Vector3 vPos = m_HeroCombineMessage.transform.localPosition;
            vPos.z = -1500.0f;
            m_HeroCombineMessage.transform.localPosition = vPos;
            m_HeroCombineMessage.GetComponent<HeroCombineMessage>().InitControl(handle, type, succ, strBefore, strAfter);
            ChangeHeroStatus(handle); 
        }
        else
        {
            HideHeroCombineMessage();
            ShowHeroCombineMessage(handle, type, succ, strBefore, strAfter);
        }
    }

    public void HideHeroCombineMessage()
    {
        if (null != m_HeroCombineMessage)
        {
            Destroy(m_HeroCombineMessage);
            m_HeroCombineMessage = null;
        }
    }

    /// <summary>
    /// Creates the panel once at z -900; while it exists, later calls are ignored.
    /// </summary>
    public void ShowBuyMastery()
    {
        if ( null == m_BuyMastery)
        {
            m_BuyMastery = NGUITools.AddChild(m_Game, m_BuyMasteryPrefab);
            Vector3 vPos = m_BuyMastery.transform.localPosition;
            vPos.z = -900.0f;
            m_BuyMastery.transform.localPosition = vPos;
            m_BuyMastery.GetComponent<BuyMastery>().InitControl();
        }
    }

    public void HideBuyMastery()
    {
        if(null != m_BuyMastery)
        {
            Destroy(m_BuyMastery);
            m_BuyMastery = null;
            Util.GetInstance().Optimization();
        }
    }

    /// <summary>
    /// Built once and reused; SetTab runs on every show. HideAchievement destroys it and clears the
    /// field.
    /// </summary>
    public void ShowAchievement()
    {
        if(null == m_Achievement)
        {
            m_Achievement = NGUITools.AddChild(m_Game, m_AchievementPrefab);
            Vector3 vPos = m_Achievement.transform.localPosition;
            vPos.z = -500.0f;
            m_Achievement.transform.localPosition = vPos;
            m_Achievement.GetComponent<PanelAchievement>().InitControl();
        }

        m_Achievement.GetComponent<PanelAchievement>().SetTab();
    }

    public void HideAchievement()
    {
        if (null != m_Achievement)
        {
            Destroy(m_Achievement);
            m_Achievement = null;
            Util.GetInstance().Optimization();
        }
    }
}
