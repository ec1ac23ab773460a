/*
 * Fills one friend-search result row. Awake looks up the request button label, the level and name
 * labels and the hero sprites by child path, and SetPrefabData writes the caption, texts, sprite
 * name and background tint.
 */
using UnityEngine;

public class FriendSearchData : MonoBehaviour
{
    private UILabel Label_Request;
    private UILabel Label_Level;
    private UILabel Label_Name;
    private UISprite Sprite_Hero;
    private UISprite Sprite_HeroBack;

    private void Awake()
    {
        this.Label_Request = this.transform.FindChild("Button_Request").FindChild("Label").GetComponent<UILabel>();
        this.Label_Level = this.transform.FindChild("Label_Level").GetComponent<UILabel>();
        this.Label_Name = this.transform.FindChild("Label_Name").GetComponent<UILabel>();
        this.Sprite_Hero = this.transform.FindChild("Hero").FindChild("Sprite_Hero").GetComponent<UISprite>();
        this.Sprite_HeroBack = this.transform.FindChild("Hero").FindChild("Sprite_HeroBack").GetComponent<UISprite>();
    }

    public void SetPrefabData(string prefabName, string labelName, string labelLevel, string spriteHero, Color backColor)
    {
        this.name = prefabName;
        // The request caption is fetched from StringMng by id. The other texts are used exactly as
        // the caller passes them.
        this.Label_Request.text = StringMng.GetInstance().Get(1286);
        this.Label_Level.text = labelLevel;
        this.Label_Name.text = labelName;
        this.Sprite_Hero.spriteName = spriteHero;
        this.Sprite_HeroBack.color = backColor;
    }
}
