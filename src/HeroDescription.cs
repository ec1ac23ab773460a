/*
 * Shows the details of one hero in a panel. SetData looks the hero up by index, binds and
 * localizes the panel's child controls, and fills in name, level, grade, class, skill and
 * portrait. It then draws a green stat graph line for the hero and, unless the hero is already at
 * both max limit and max level, a red line for a projected hero. Button states come from HeroMng
 * checks on the hero. The Go methods reject a null or rented hero, hide this panel through UIMng,
 * and open the matching grow, enchant or skill-up panel with the stored Floor and the DETAIL call
 * type.
 */
using UnityEngine;

public class HeroDescription : MonoBehaviour
{
    // 선언
    public GameObject m_LinePrefabs;
    private GameObject m_BackButton;

    private GameObject m_NowInfo;
    private GameObject m_HeroPromote;
    private GameObject m_HeroReinforce;
    private GameObject m_SkillReinforce;
    private GameObject m_HeroEvolution;

    private GameObject m_NowStat;
    private GameObject m_StrongStat;

    private UILabel m_HeroName;
    private UILabel m_HeroSkillName;
    private UILabel m_HeroSkillInfo;
    private UILabel m_HeroLevel;

    private UISprite m_SkillSprite;
    private UISprite m_HeroSprite;
    private UISprite m_GradeSprite;
    private UISprite m_ClassSprite;

    /// <summary>
    /// Set only by SetData and stays null until then; every other method reads it.
    /// </summary>
    private HeroMng.HeroTable m_SelectedHero;
    /// <summary>
    /// Not used here except to pass it on unchanged to whichever panel a Go method opens.
    /// </summary>
    private Floor m_Floor;
	
	// Use this for initialization
    private void InitControl()
    {
        m_NowInfo = transform.FindChild("Panel").gameObject;

        m_BackButton = transform.FindChild("Panel").FindChild("BackButton").gameObject;
        // With its target set to this object, the button's message is delivered to this component.
        m_BackButton.GetComponent<UIButtonMessage>().target = this.gameObject;
        transform.FindChild("Panel").FindChild("BackImage").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1758);
        
        m_HeroPromote = transform.FindChild("Panel").FindChild("Buttons").FindChild("Button-Promote").gameObject;
        m_HeroPromote.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1671);
        m_HeroPromote.GetComponent<UIButtonMessage>().target = this.gameObject;
        
        m_HeroReinforce = transform.FindChild("Panel").FindChild("Buttons").FindChild("Button-Reinforce").gameObject;
        m_HeroReinforce.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1672);
        m_HeroReinforce.GetComponent<UIButtonMessage>().target = this.gameObject;
        
        m_SkillReinforce = transform.FindChild("Panel").FindChild("Buttons").FindChild("Button-SkillReinforce").gameObject;
        m_SkillReinforce.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1673);
        m_SkillReinforce.GetComponent<UIButtonMessage>().target = this.gameObject;
        
        m_HeroEvolution = transform.FindChild("Panel").FindChild("Buttons").FindChild("Button-Evolution").gameObject;
        m_HeroEvolution.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1368);
        m_HeroEvolution.GetComponent<UIButtonMessage>().target = this.gameObject;
       
        m_HeroName = m_NowInfo.transform.FindChild("Name").FindChild("Label").GetComponent<UILabel>();
        

        // Fills the eleven labels whose names SumString builds from "Status" and i with strings
        // 1701 to 1711; for example, i = 3 gets string 1704.
        string strStats = "Status";
        for (int i = 0; i < 11; i++)
        {
            m_NowInfo.transform.FindChild("AbilityLabel").FindChild(StringMng.GetInstance().SumString(strStats, i)).GetComponent<UILabel>().text = StringMng.GetInstance().Get(1701 + i) ;
        }
        
        m_HeroLevel = transform.FindChild("Panel").FindChild("HeroInfo").FindChild("Label_Level").GetComponent<UILabel>();
        m_HeroName = transform.FindChild("Panel").FindChild("Name").FindChild("Label").GetComponent<UILabel>();
        m_HeroSkillName = transform.FindChild("Panel").FindChild("HeroInfo").FindChild("Label_SkillName").GetComponent<UILabel>();
        m_HeroSkillInfo = transform.FindChild("Panel").FindChild("HeroInfo").FindChild("Label_SkillInfo").GetComponent<UILabel>();

        m_SkillSprite = transform.FindChild("Panel").FindChild("HeroInfo").FindChild("SkillImage").GetComponent<UISprite>();
        m_HeroSprite = transform.FindChild("Panel").FindChild("HeroInfo").FindChild("HeroImage").GetComponent<UISprite>();
        m_GradeSprite = transform.FindChild("Panel").FindChild("HeroInfo").FindChild("Sprite_Grade").GetComponent<UISprite>();
        m_ClassSprite = transform.FindChild("Panel").FindChild("HeroInfo").FindChild("Sprite_Class").GetComponent<UISprite>();
    }
    

    /// <summary>
    /// The hero lookup must come first, because InitControl and SetHeroSkillData both read
    /// m_SelectedHero. InitControl must also run before any label or sprite below is assigned.
    /// </summary>
    public void SetData(int index, Floor floor )
    {
        m_SelectedHero = HeroMng.GetInstance().GetHeroInfo(index);
        
        InitControl();
        SetHeroSkillData();
        m_Floor = floor;
        m_HeroName.text = StringMng.GetInstance().SumString(m_SelectedHero.GetHeroGradeColorTag(), m_SelectedHero.m_HeroXML.strHeroName);
        m_HeroLevel.text = StringMng.GetInstance().Get(1042, m_SelectedHero.iLV.ToString());
        // iLimit is used directly as an index into UiString.Enchant.
        m_GradeSprite.spriteName = UiString.Enchant[m_SelectedHero.iLimit];
        m_ClassSprite.spriteName = HeroMng.GetInstance().GetRoleSpriteName(m_SelectedHero.m_HeroXML.Hero_Role);
        // Each call adds a new line object under PanelGraph; this one draws the current stats.
        m_NowStat = NGUITools.AddChild(transform.FindChild("Panel").FindChild("PanelGraph").gameObject, m_LinePrefabs);
        m_NowStat.GetComponent<GraphLineDraw>().InitDataForHero(250.0f, m_SelectedHero, 0.008f, Color.green, false);
        transform.FindChild("Label_Before").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1751, m_SelectedHero.iLV.ToString(), m_SelectedHero.iLimit.ToString());
        
        // The projection is skipped only when both the limit and the level are already at their
        // maximum.
        if (m_SelectedHero.IsLimitMax() == false || m_SelectedHero.IsMaxLevel() == false)
        {
            // Projects this mover at its grade's maximum level with a limit of 5, matching the
            // numbers shown in Label_After below.
            HeroMng.HeroTable Strong = HeroMng.GetInstance().GetGuessHero(m_SelectedHero.iMoverId, HeroMng.GetInstance().GetHeroMaxLevel(m_SelectedHero.m_HeroXML.Hero_Grade), 5);
            m_StrongStat = NGUITools.AddChild(transform.FindChild("Panel").FindChild("PanelGraph").gameObject, m_LinePrefabs);
            m_StrongStat.GetComponent<GraphLineDraw>().InitDataForHero(250.0f, Strong, 0.008f, Color.red, true);
            transform.FindChild("Label_After").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1751, HeroMng.GetInstance().GetHeroMaxLevel(m_SelectedHero.m_HeroXML.Hero_Grade).ToString(), (5).ToString());
        }
        else
        {
            // With nothing to project, the "after" label and sprite are hidden instead of being
            // left empty.
            transform.FindChild("Label_After").gameObject.SetActive(false);
            transform.FindChild("Sprite_After").gameObject.SetActive(false);
        }

        transform.FindChild("Panel").FindChild("HeroInfo").FindChild("HeroBack").GetComponent<UISprite>().color = m_SelectedHero.GetHeroGradeColor();

        SetButton();
    }

    /// <summary>
    /// Promote is enabled only below max level. Reinforce and skill-up convert the hero's handle to
    /// an index and ask HeroMng whether each step is allowed.
    /// </summary>
    void SetButton()
    {
        m_HeroPromote.GetComponent<UIButton>().isEnabled = !m_SelectedHero.IsMaxLevel();
        m_HeroReinforce.GetComponent<UIButton>().isEnabled = HeroMng.GetInstance().IsLimitUpable( HeroMng.GetInstance().GetIndex(m_SelectedHero.iHandle));
        m_SkillReinforce.GetComponent<UIButton>().isEnabled = HeroMng.GetInstance().IsSkillUpable(HeroMng.GetInstance().GetIndex(m_SelectedHero.iHandle));
        m_HeroEvolution.GetComponent<UIButton>().isEnabled = m_SelectedHero.IsEvolutionAble();
    }

    void SetHeroSkillData()
    {
        m_SkillSprite.spriteName = SkillTable.GetInstance().GetSkillIcon(m_SelectedHero.iSkillID);
        // Wraps "Lv" and the skill level in an NGUI colour tag, where "[-]" ends the green before
        // the skill name.
        m_HeroSkillName.text = StringMng.GetInstance().SumString("[00ff00]Lv", m_SelectedHero.m_HeroXML.iSklv, " [-]", SkillTable.GetInstance().GetSkillName(m_SelectedHero.iSkillID));
        m_HeroSkillInfo.text = SkillTable.GetInstance().GetSkillDesc(m_SelectedHero.iSkillID);
        m_HeroSprite.spriteName = m_SelectedHero.m_HeroXML.strImageName;
    }

    public void HidePanel()
    {
        UIMng.GetInstance().HideHeroDescription();
    }

    /// <summary>
    /// Gets the hero's index from its handle, then hides this panel and opens the grow panel.
    /// </summary>
    public void GoGrow()
    {
        if (false == IsValidHero())
        {
            return;
        }

        int iHeroIndex = HeroMng.GetInstance().GetHeroIndexHandle(m_SelectedHero.iHandle);
        this.HidePanel();
        UIMng.GetInstance().ShowHeroGrow(iHeroIndex, m_Floor, HeroMng.CALLTYPE.DETAIL);
    }

    /// <summary>
    /// Works the same way as GoGrow but opens the enchant panel; note the different argument order.
    /// </summary>
    public void GoEnchant()
    {
        if (false == IsValidHero())
        {
            return;
        }

        int iHeroIndex = HeroMng.GetInstance().GetHeroIndexHandle(m_SelectedHero.iHandle);
        this.HidePanel();
        UIMng.GetInstance().ShowHeroEnchant(iHeroIndex, HeroMng.CALLTYPE.DETAIL, m_Floor);
    }


    /// <summary>
    /// Works the same way as GoGrow but opens the skill-up panel.
    /// </summary>
    public void GoSkill()
    {
        if (false == IsValidHero())
        {
            return;
        }

        int iHeroIndex = HeroMng.GetInstance().GetHeroIndexHandle(m_SelectedHero.iHandle);
        this.HidePanel();
        UIMng.GetInstance().ShowHeroSkillUp(iHeroIndex, HeroMng.CALLTYPE.DETAIL, m_Floor);
    }

    /// <summary>
    /// Shows only message 1164 and opens nothing; unlike the other Go methods, it does no hero
    /// check.
    /// </summary>
    public void GoEvolution()
    {
        SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1164));
    }
    
    /// <summary>
    /// Returns false when SetData has not yet set a hero or when the hero is rented, so the Go
    /// methods stop before hiding the panel.
    /// </summary>
    public bool IsValidHero()
    {

        if (m_SelectedHero == null || m_SelectedHero.bRent == true)   
        {
            return false;
        }

        return true;
    }
}
