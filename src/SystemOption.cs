/*
 * Keeps the player's audio and display options in static fields that start at built-in defaults.
 * Start overwrites them from PlayerPrefs, and Save writes them back. Because the fields are
 * static, other code reads or changes them without an instance. Apply pushes only the gear
 * experience bar flag to ObjectMng.
 */
using UnityEngine;
using TooEncryption;

public class SystemOption : MonoBehaviour
{
    public static float fMusicVolume = 0.5f;
    public static float fSoundVolume = 0.4f;
    public static bool IsShowSFX = true;
    public static bool IsShowGearExpBar = true;
    public static bool IsShowDamage = true;
    /// <summary>
    /// Only keys already stored replace a default, so on a first run the field initializers stand;
    /// for example, with no TOO_ShowDamage key, IsShowDamage stays true.
    /// </summary>
    void Start()
    {
        if (PlayerPrefs.HasKey("TOO_MusicVolume"))
        {
            fMusicVolume = PlayerPrefs.GetFloat("TOO_MusicVolume");
        }

        if (PlayerPrefs.HasKey("TOO_EffectVolume"))
        {
            fSoundVolume = PlayerPrefs.GetFloat("TOO_EffectVolume");
        }

        if (PlayerPrefs.HasKey("TOO_ShowSFX"))
        {
            // PlayerPrefs has no bool type, so flags are stored as ints: any nonzero value reads
            // as true and 0 as false.
            int showSFX = PlayerPrefs.GetInt("TOO_ShowSFX");
            if (showSFX != 0)
            {
                IsShowSFX = true;
            }
            else
            {
                IsShowSFX = false;
            }
        }

        if (PlayerPrefs.HasKey("TOO_ShowGearExpBar"))
        {
            int showBar = PlayerPrefs.GetInt("TOO_ShowGearExpBar");
            if (showBar != 0)
            {
                IsShowGearExpBar = true;
            }
            else
            {
                IsShowGearExpBar = false;
            }
        }

        if (PlayerPrefs.HasKey("TOO_ShowDamage"))
        {
            int showDamage = PlayerPrefs.GetInt("TOO_ShowDamage");
            if (showDamage != 0)
            {
                IsShowDamage = true;
            }
            else
            {
                IsShowDamage = false;
            }
        }
    }

    public static void Apply()
    {
        ObjectMng.GetInstance().GearExpBarActive(IsShowGearExpBar);
    }

    /// <summary>
    /// Writes all five options, with flags as 1 or 0 so that Start reads them back unchanged, then
    /// calls PlayerPrefs.Save to write them to storage.
    /// </summary>
    public static void Save()
    {
        PlayerPrefs.SetFloat("TOO_MusicVolume", fMusicVolume);
        PlayerPrefs.SetFloat("TOO_EffectVolume", fSoundVolume);

        if (IsShowSFX)
        {
            PlayerPrefs.SetInt("TOO_ShowSFX", 1);
        }
        else
        {
            PlayerPrefs.SetInt("TOO_ShowSFX", 0);
        }

        if (IsShowGearExpBar)
        {
            PlayerPrefs.SetInt("TOO_ShowGearExpBar", 1);
        }
        else
        {
            PlayerPrefs.SetInt("TOO_ShowGearExpBar", 0);
        }

        if (IsShowDamage)
        {
            PlayerPrefs.SetInt("TOO_ShowDamage", 1);
        }
        else
        {
            PlayerPrefs.SetInt("TOO_ShowDamage", 0);
        }

        PlayerPrefs.Save();
    }
}
