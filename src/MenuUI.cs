/*
 * Shows a single "new" badge on Button_Menu when either the gift flag or the achievement flag in
 * PlayerPrefs equals 1. The check runs at Start and again each time UpdateNewImage is called.
 */
using UnityEngine;

public class MenuUI : MonoBehaviour {
    // Use this for initialization
    void Awake()
    {
    }

    void Start()
    {
        UpdateNewImage();
    }

    public void UpdateNewImage()
    {
        bool newGift = false;
        bool newAchieve = false;
        if (PlayerPrefs.HasKey("TOO_NEW_GIFT") && PlayerPrefs.GetInt("TOO_NEW_GIFT") == 1)
        {
            newGift = true;
        }
        if (PlayerPrefs.HasKey("TOO_NEW_ACHIEVEMENT") && PlayerPrefs.GetInt("TOO_NEW_ACHIEVEMENT") == 1)
        {
            newAchieve = true;
        }

        // For example, a gift flag of 0 and an achievement flag of 1 give true, so the badge
        // shows.
        if (newGift || newAchieve)
        {
            transform.FindChild("Button_Menu").FindChild("Sprite_New").gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("Button_Menu").FindChild("Sprite_New").gameObject.SetActive(false);
        }
    }
}
