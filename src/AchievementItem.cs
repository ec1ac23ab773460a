/*
 * Fills one achievement row from an AchieveData and sends its claim button back to the achievement
 * panel. SetAchieveItem picks one of three layouts from m_ShowType. CURRENT shows a progress
 * slider. COMPLETE shows the Get button, with its UIButtonMessage aimed at this object. Any other
 * type hides both and shows only the completed label. When Get is pressed, OnAchieveGet passes the
 * row's id, read from its GameObject name, to PanelAchievement.
 */
using UnityEngine;

public class AchievementItem : MonoBehaviour
{
    public void SetAchieveItem(AchievementMng.AchieveData data)
    {
        Transform LabelComplete = transform.FindChild("Label_Completed");
        Transform InProgress    = transform.FindChild("InProgress");
        Transform ButtonGet     = transform.FindChild("Button_Get");

        ButtonGet.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1965);

        // CURRENT and COMPLETE share the reward display below; they differ only in showing the
        // slider or the button.
        if (data.m_ShowType == AchievementMng.AchieveShowType.CURRENT || data.m_ShowType == AchievementMng.AchieveShowType.COMPLETE)
        {
            LabelComplete.gameObject.SetActive(false);

            if (data.m_ShowType == AchievementMng.AchieveShowType.COMPLETE)
            {
                InProgress.FindChild("Slider").gameObject.SetActive(false);
                ButtonGet.GetComponent<UIButtonMessage>().target = gameObject;
            }
            else
            {
                ButtonGet.gameObject.SetActive(false);
                InProgress.FindChild("Slider").GetComponent<UISlider>().sliderValue = data.GetSliderValue();

                // Gauge achievements pass the current and max values to SumString with a slash
                // between them; all others pass 0 and 1.
                if (data.m_isGauge)
                    InProgress.FindChild("Slider").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(data.m_curValue, "/", data.m_maxValue);
                else
                    InProgress.FindChild("Slider").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(0, "/", 1);
            }

            string strReward = string.Empty;

            switch(data.m_rewardType)
            {
                case AchievementMng.AchieveReward.BP:           strReward = "Reward_Bp";        break;
                case AchievementMng.AchieveReward.CP:           strReward = "Reward_Cp";        break;
                case AchievementMng.AchieveReward.FOOD:         strReward = "Reward_Food";      break;
                case AchievementMng.AchieveReward.GOLD:         strReward = "Reward_Gold";      break;
                case AchievementMng.AchieveReward.GOLD_FOOD:    strReward = "Reward_GoldFood";  break;
                case AchievementMng.AchieveReward.ITEM:         strReward = "Reward_Item";      break;
            }

            // Only the reward node that matches m_rewardType is turned on here; this code never
            // turns the other reward nodes off.
            InProgress.FindChild(strReward).gameObject.SetActive(true);

            // Item rewards show a gift name looked up by m_rewardValue; every other reward type
            // shows m_rewardValue as a formatted number.
            if (data.m_rewardType == AchievementMng.AchieveReward.ITEM)
                InProgress.FindChild(strReward).FindChild("Label").GetComponent<UILabel>().text = GiftTable.GetInstance().GetGiftStringName(data.m_rewardValue);
            else
                InProgress.FindChild(strReward).FindChild("Label").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(data.m_rewardValue);
        }
        else
        {
            ButtonGet.gameObject.SetActive(false);
            InProgress.gameObject.SetActive(false);
            LabelComplete.GetComponent<UILabel>().text = StringMng.GetInstance().Get(1970);
        }
        transform.FindChild("Label_Name").GetComponent<UILabel>().text      = data.m_strName;
        transform.FindChild("Label_NameSub").GetComponent<UILabel>().text   = data.m_strDesc;
    }

    void OnAchieveGet()
    {
        // The row's GameObject name must be an integer id, because int.Parse throws on anything
        // else. The row must also sit exactly three levels below the PanelAchievement object.
        transform.parent.parent.parent.GetComponent<PanelAchievement>().OnAchieveGet(int.Parse(gameObject.name));
    }
}
