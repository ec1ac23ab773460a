/*
 * Fills one sent-request row with a cancel caption, level, name, hero sprite and background tint.
 * Awake caches the children by path, so it must run before SetPrefabData.
 */
using UnityEngine;

public class FriendRequestedData : MonoBehaviour
{
    private UILabel Button_Cancle;
    private UILabel Label_Level;
    private UILabel Label_Name;
    private UISprite Sprite_Hero;
    private UISprite Sprite_HeroBack;

    private void Awake()
    {
        this.Button_Cancle = this.transform.FindChild("Button_Cancle").FindChild("Label").GetComponent<UILabel>();
        this.Label_Level = this.transform.FindChild("Label_Level").GetComponent<UILabel>();
        this.Label_Name = this.transform.FindChild("Label_Name").GetComponent<UILabel>();
        this.Sprite_Hero = this.transform.FindChild("Hero").FindChild("Sprite_Hero").GetComponent<UISprite>();
        this.Sprite_HeroBack = this.transform.FindChild("Hero").FindChild("Sprite_HeroBack").GetComponent<UISprite>();
    }

    /// <summary>
    /// The name comes before the level here, the reverse of FriendRequestData.SetPrefabData, so
    /// callers must pass them in this order.
    /// </summary>
    public void SetPrefabData(string prefabName, string labelName, string labelLevel, string spriteHero, Color colorBack)
    {
        this.name = prefabName;
        this.Button_Cancle.text = StringMng.GetInstance().Get(0x462);
        this.Label_Level.text = labelLevel;
        this.Label_Name.text = labelName;
        this.Sprite_Hero.spriteName = spriteHero;
        // The background sprite is tinted, not swapped.
        this.Sprite_HeroBack.color = colorBack;
    }
}
