/*
 * Runs the in-game menu list. InitControl fills the title and button captions from StringMng,
 * points each button's UIButtonMessage at this object, and shows or hides the "new" badges on the
 * gift and achievement buttons from two PlayerPrefs flags. Most handlers hide the list through
 * OnClose, then ask SceneMng to open the matching screen. The gift and achievement handlers also
 * clear their flag and call UpdateMenu, so those PlayerPrefs flags are state shared with MenuUI.
 * InitControl has to run before any handler, because it caches the badge objects and wires the
 * button targets.
 */
using UnityEngine;

public class MenuListUI : MonoBehaviour {
    private GameObject Sprite_GiftNew;
    private GameObject Sprite_AchieveNew;
    public void InitControl()
    {
        transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1858);
        base.transform.FindChild("Panel_Buttons").FindChild("Button_Item").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1840);
        base.transform.FindChild("Panel_Buttons").FindChild("Button_Ranking").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1354);
		base.transform.FindChild("Panel_Buttons").FindChild("Button_Friend").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1287);
        base.transform.FindChild("Panel_Buttons").FindChild("Button_Gift").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1331);
        base.transform.FindChild("Panel_Buttons").FindChild("Button_Mastery").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1838);
        base.transform.FindChild("Panel_Buttons").FindChild("Button_Option").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1844);
        base.transform.FindChild("Panel_Buttons").FindChild("Button_Achievement").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1964);
        Sprite_GiftNew = base.transform.FindChild("Panel_Buttons").FindChild("Button_Gift").FindChild("Sprite_New").gameObject;
        Sprite_AchieveNew = base.transform.FindChild("Panel_Buttons").FindChild("Button_Achievement").FindChild("Sprite_New").gameObject;
        // Each button's message is delivered to this GameObject, which is how the private handlers
        // below are reached.
        base.transform.FindChild("Panel_Buttons").FindChild("Button_Back").GetComponent<UIButtonMessage>().target = base.gameObject;
        base.transform.FindChild("Panel_Buttons").FindChild("Button_Item").GetComponent<UIButtonMessage>().target = base.gameObject;
        base.transform.FindChild("Panel_Buttons").FindChild("Button_Ranking").GetComponent<UIButtonMessage>().target = base.gameObject;
        base.transform.FindChild("Panel_Buttons").FindChild("Button_Friend").GetComponent<UIButtonMessage>().target = base.gameObject;
        base.transform.FindChild("Panel_Buttons").FindChild("Button_Gift").GetComponent<UIButtonMessage>().target = base.gameObject;
        base.transform.FindChild("Panel_Buttons").FindChild("Button_Mastery").GetComponent<UIButtonMessage>().target = base.gameObject;
        base.transform.FindChild("Panel_Buttons").FindChild("Button_Option").GetComponent<UIButtonMessage>().target = base.gameObject;
        base.transform.FindChild("Panel_Buttons").FindChild("Button_Achievement").GetComponent<UIButtonMessage>().target = base.gameObject;
        // The badge shows only when the key exists and holds exactly 1. A missing key, 0 or any
        // other value hides it.
        if (PlayerPrefs.HasKey("TOO_NEW_GIFT") && PlayerPrefs.GetInt("TOO_NEW_GIFT") == 1)
        {
            Sprite_GiftNew.SetActive(true);
        }
        else
        {
            Sprite_GiftNew.SetActive(false);
        }
        if (PlayerPrefs.HasKey("TOO_NEW_ACHIEVEMENT") && PlayerPrefs.GetInt("TOO_NEW_ACHIEVEMENT") == 1)
        {
            Sprite_AchieveNew.SetActive(true);
        }
        else
        {
            Sprite_AchieveNew.SetActive(false);
        }
    }

    /// <summary>
    /// Closes the list first through OnClose, then opens the inventory through SceneMng.
    /// </summary>
    private void ShowInventory() {
        OnClose();
        SceneMng.GetInstance().ShowInven();
    }
    private void ShowRanking() {
        OnClose();
        SceneMng.GetInstance().ShowRank();
    }
    /// <summary>
    /// This is the yes target of the guest prompt raised in ShowFriend. Unlike the navigation
    /// handlers, it does not call OnClose.
    /// </summary>
    private void SetWelvevioAccount() {
        WelvevioCallback.SetWelvevioAccountSetting();
    }
    private void ShowFriend() {
        // Guests get a yes/no prompt instead; choosing yes calls SetWelvevioAccount on this object
        // by name, so renaming that method breaks the prompt.
        if (WelvevioCallback.IsGuest) {
            SceneMng.GetInstance().ShowMessageBoxYesNo(base.gameObject, "SetWelvevioAccount", string.Empty, StringMng.GetInstance().Get(1937));
        } else {
            OnClose();
            SceneMng.GetInstance().ShowFriends();
        }
    }

    /// <summary>
    /// After opening the gift screen, this lowers TOO_NEW_GIFT to 0. It only writes if the key
    /// already exists, so no key is created. UpdateMenu runs after the write, so anything it reads
    /// from the flag sees 0.
    /// </summary>
    private void ShowGiftBox() {
        OnClose();
        SceneMng.GetInstance().ShowGift();
        if (PlayerPrefs.HasKey("TOO_NEW_GIFT")) {
            PlayerPrefs.SetInt("TOO_NEW_GIFT", 0);
        }
        SceneMng.GetInstance().UpdateMenu();
    }
    private void ShowMastery() {
        OnClose();
        SceneMng.GetInstance().ShowMastery();
    }
    private void ShowOption() {
        OnClose();
        SceneMng.GetInstance().ShowOption();
    }
    private void ShowMobage() {
        OnClose();
        SceneMng.GetInstance().ShowHomepage();
    }
    /// <summary>
    /// Initialises AchievementMng once if needed, then sends a CS_AR_INFO request with SC_AR_INFO
    /// named alongside it. No screen is opened directly here. The achievement flag is then cleared
    /// the same way ShowGiftBox clears the gift flag.
    /// </summary>
    private void ShowAchievement() {
		OnClose();
        if (!AchievementMng.GetInstance().IsInit()) {
            AchievementMng.GetInstance().Init();
        }
        CS_AR_INFO cs_ar_info = new CS_AR_INFO();
        ConnectMng.GetInstance().SendPacket(cs_ar_info, new string[] { "SC_AR_INFO" });
        if (PlayerPrefs.HasKey("TOO_NEW_ACHIEVEMENT")) {
            PlayerPrefs.SetInt("TOO_NEW_ACHIEVEMENT", 0);
        }
        SceneMng.GetInstance().UpdateMenu();
    }
    /// <summary>
    /// This is the shared first step of the navigation handlers: it hides this list through
    /// SceneMng before the next screen opens.
    /// </summary>
    private void OnClose() {
        SceneMng.GetInstance().HideMenuList();
    }
}
