/*
 * Popup for buying one shop item in four quantity tiers. InitControl looks up the ShopTable entry
 * by ID, fills four buy panels with each tier's price and count, and shows the item's name, text
 * and sprite. A buy button goes through OnBuyN to OnBuy, which compares the tier price against
 * CollectionMng.GetCP(). OnBuy then opens a yes/no box that calls back BuyCristal or SendBuyItem
 * by name. The chosen tier's count waits in m_buyCount between the prompt and the packet send, and
 * the stored call type picks which UIMng recount CallTypeFunc runs.
 */
using UnityEngine;

public class MiniItemShopUI : MonoBehaviour {


    private const int BTN_COUNT = 4;   // 구매 버튼 생성하는 개수
    public GameObject itemPrefab;
    private GameObject m_ItemGO;
    private GameObject m_lable_Explain;
    private GameObject m_Lable_ItemName;
    private GameObject[] BuyBtn = new GameObject[BTN_COUNT];
    private ShopTable.ShopItem m_myShopItem;
    private CALL_TYPE m_CallType;
    /// <summary>
    /// Set by OnBuy and read by SendBuyItem, so a yes answer sends the count of the most recently
    /// pressed tier.
    /// </summary>
    private int m_buyCount = 0;
    private Vector3 m_vStart = new Vector3(-246,0,0);


    public enum CALL_TYPE
    {
        NONE,   // 기본 상황
        HEROENCHANT,   // 영웅 인챈트
        SKILLENCHANT,    // 영웅 스킬 인챈트
        HEROEVOLUTION,   // 영웅 진화
        GEARLVUP,        // 장비 강화
        FRIEND,	  // 친구

    }
    
	// Use this for initialization

    void Awake()
    {
        // 기어들어가는 Tween
        UIMng.AddTweenScale(base.gameObject, 0.2f);
    }

    public void Init()
    {
        UIMng.TweenScaleReset(base.gameObject);    
    }
    
    
    /// <summary>
    /// itemID must resolve in ShopTable, and its price and count arrays need at least BTN_COUNT
    /// entries, because tiers 0 to 3 are read by index.
    /// </summary>
    public void InitControl(int itemID,CALL_TYPE cType)
    {
        SetStaticLabel();
        m_CallType = cType;
        m_myShopItem = ShopTable.GetInstance().GetShopItem(itemID);
        string name = "Panel_Item";
        for (int i = 0; i < BTN_COUNT; ++i)
        {
            BuyBtn[i] = transform.FindChild(StringMng.GetInstance().SumString(name, i)).gameObject;
            BuyBtn[i].GetComponent<UIButtonMessage>().target = base.gameObject;
            BuyBtn[i].transform.FindChild("Label_CpCount").GetComponent<UILabel>().text = m_myShopItem.price[i].ToString();
            BuyBtn[i].transform.FindChild("Label_ItemCount").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1190, m_myShopItem.count[i].ToString());
        }

        transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = base.gameObject;
        // 아이템 설명, 이름
        m_lable_Explain = transform.FindChild("Panel_Buy").FindChild("Label_Explane").gameObject;
        m_lable_Explain.GetComponent<UILabel>().text = m_myShopItem.strExplain;
        m_Lable_ItemName = transform.FindChild("Panel_Buy").FindChild("Label_ItemName").gameObject;
        m_Lable_ItemName.GetComponent<UILabel>().text = m_myShopItem.strName;
        m_ItemGO = transform.FindChild("ItemInfo").gameObject;
        m_ItemGO.transform.FindChild("ItemSprite").GetComponent<UISprite>().spriteName = m_myShopItem.strSprite;
	}

    void SetStaticLabel()
    {
        transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1189);
    }

    public void OnClose()
    {
        UIMng.GetInstance().HideMiniShop(true);      
    }

    public void CallTypeFunc()
    {
        // NONE has no case here, so it does nothing.
        switch(m_CallType)
        {
            case CALL_TYPE.GEARLVUP:
                UIMng.GetInstance().GearLevelUpItemRecount();
                break;
            case CALL_TYPE.HEROENCHANT:     // 영웅 강화 
                UIMng.GetInstance().HeroEnchantItemRecount();
                break;
            case CALL_TYPE.HEROEVOLUTION:   // 영웅 진화
                UIMng.GetInstance().HeroEvolutionItemRecount();
                break;
            case CALL_TYPE.SKILLENCHANT:   // 스킬 강화
                UIMng.GetInstance().HeroSkillEnchantItemRecount();
                break;
            case CALL_TYPE.FRIEND:
                UIMng.GetInstance().FriendItemRecount();
                break;
        }
    }

    /// <summary>
    /// There is one parameterless entry point per buy panel, and each forwards its tier index to
    /// OnBuy.
    /// </summary>
    public void OnBuy0()
    {
        OnBuy(0);
    }


    public void OnBuy1()
    {
        OnBuy(1);
    }
    public void OnBuy2()
    {
        OnBuy(2);
    }
    public void OnBuy3()
    {
        OnBuy(3);
    }
    
    void OnBuy(int index)
    {
        m_buyCount = m_myShopItem.count[index];
        int needeCristal = m_myShopItem.price[index];
        // For example, a price of 30 with 20 from GetCP() opens the prompt that leads to
        // BuyCristal. With 30 or more, it opens the confirmation that leads to SendBuyItem.
        if (CollectionMng.GetInstance().GetCP() < needeCristal)
        {
            SceneMng.GetInstance().ShowMessageBoxYesNo(base.gameObject, "BuyCristal", string.Empty, StringMng.GetInstance().Get(1191));
        }
        else
        {
            SceneMng.GetInstance().ShowMessageBoxYesNo(base.gameObject, "SendBuyItem", string.Empty, StringMng.GetInstance().Get(1192, needeCristal.ToString()));
        }
    }
    void BuyCristal()
    {
        UIMng.GetInstance().ShowShopCristal();
    }
    /// <summary>
    /// Called by name from the confirmation prompt. It sends the item ID with the stored tier count
    /// and an empty string, naming SC_BUY_ITEM with the packet.
    /// </summary>
    void SendBuyItem()
    {
        CS_BUY_ITEM buyItem = new CS_BUY_ITEM(m_myShopItem.id, m_buyCount, string.Empty);
        ConnectMng.GetInstance().SendPacket(buyItem, new string[] { "SC_BUY_ITEM" });
    }
}
