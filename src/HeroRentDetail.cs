/*
 * Fills a detail popup for one rental option. SetData stores the cost, duration and hero table,
 * then fills the hero card and skill labels, the rent and cancel buttons, and the description.
 * OnRent checks the crystal balance, the hero count limit and RentAble, in that order, before
 * asking for confirmation. SendRent then sends the stored values in CS_BUYRENTHERO. GoCristalShop
 * opens the crystal shop and hides this popup.
 */
using UnityEngine;

public class HeroRentDetail : MonoBehaviour
{
    static HeroRentDetail instance;
    public static HeroRentDetail GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(HeroRentDetail)) as HeroRentDetail;
            if (!instance)
                Debug.LogError("There needs to be one active HeroRentDetail script on a GameObject in your scene.");
        }

        return instance;
    }


    int m_cp;
    int m_time;
    HeroMng.HeroTable m_hero;

    /// <summary>
    /// Must run before any button handler, because OnRent and SendRent read m_cp, m_time and
    /// m_hero.
    /// </summary>
    public void SetData(int _cp, int _time, HeroMng.HeroTable _hero)
    {
        m_cp = _cp;
        m_time = _time;
        m_hero = _hero;

        SetHero();
        SetButton();
        SetLabels();
    }

    void SetHero()
    {
        GameObject HeroCard = transform.FindChild("HeroPanel").FindChild("HeroCard").gameObject;
        HeroCard.GetComponent<HeroCard>().Init(CARD_TYPE.NORMAL);
        HeroMng.GetInstance().SetHeroSlot(HeroCard.transform, m_hero);

        transform.FindChild("Label_HeroName").GetComponent<UILabel>().text = m_hero.m_HeroXML.strHeroName;
        // The skill level is wrapped in a green color tag ahead of the skill name.
        transform.FindChild("Label_SkillName").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("[00ff00]Lv ", m_hero.m_HeroXML.iSklv, "[-]  ", SkillTable.GetInstance().GetSkillName(m_hero.iSkillID));
        transform.FindChild("Label_SkillDesc").GetComponent<UILabel>().text = SkillTable.GetInstance().GetSkillDesc(m_hero.iSkillID);
        transform.FindChild("Sprite_Skill").GetComponent<UISprite>().spriteName = SkillTable.GetInstance().GetSkillIcon(m_hero.iSkillID);
    }

    void SetButton()
    {
        // Points the button's messages at this object so that OnRent receives the click.
        transform.FindChild("Button_Rent").GetComponent<UIButtonMessage>().target = gameObject;

        // When renting is not allowed, the label changes and the collider is disabled so the
        // button cannot be clicked. OnRent still checks RentAble again.
        if (HeroMng.GetInstance().RentAble())
        {
            transform.FindChild("Button_Rent").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1617);
            transform.FindChild("Button_Rent").GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            transform.FindChild("Button_Rent").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1625);
            transform.FindChild("Button_Rent").GetComponent<BoxCollider>().enabled = false;
        }


        transform.FindChild("Button_Rent").FindChild("Label_CP").GetComponent<UILabel>().text = m_cp.ToString();

        transform.FindChild("Button_Cancle").GetComponent<UIButtonMessage>().target = gameObject;
        transform.FindChild("Button_Cancle").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1122);
    }

    void SetLabels()
    {
        string timeString;

        // Uses the same divisible-by-24 formatting as HeroRent's rental options: 48 gives "2" with
        // string 1626.
        if (m_time % 24 == 0)
        {
            timeString = StringMng.GetInstance().Get(1626, (m_time / 24).ToString());
        }
        else
        {
            timeString = StringMng.GetInstance().Get(1388, m_time.ToString());
        }

        transform.FindChild("Label_Desc").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1616, timeString);
    }

    void OnRent()
    {        
        // The popup is offered only when the cost exceeds the balance; a cost equal to the balance
        // passes.
        if (m_cp> CollectionMng.GetInstance().GetCP())
        {
            SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "GoCristalShop", string.Empty, StringMng.GetInstance().Get(1191));
            return;
        }

        if (HeroMng.GetInstance().GetHeroCount() >= HeroMng.GetInstance().GetMaxHeroCount())
        {
            SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1176));
            return;
        }

        if (!HeroMng.GetInstance().RentAble())
        {
            // Shows the same text, with the argument 2, that HeroRent puts on its description
            // label.
            SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1624, 2.ToString()));
            return;
        }

        SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "SendRent", string.Empty, StringMng.GetInstance().Get(1618));
    }

    void SendRent()
    {
        CS_BUYRENTHERO p = new CS_BUYRENTHERO(m_hero.iMoverId, m_hero.iSkillID, m_cp, m_time);
        // Sends the hero id, skill, cost and duration, naming SC_BUYRENTHERO as the expected
        // reply.
        ConnectMng.GetInstance().SendPacket(p, new[] { "SC_BUYRENTHERO" });
    }

    void OnClose()
    {        
        UIMng.GetInstance().HideHeroRentDetail();
    }

    void GoCristalShop()
    {        
        UIMng.GetInstance().ShowShopCristal();
        // Hides this popup after opening the shop.
        OnClose();
    }
}
