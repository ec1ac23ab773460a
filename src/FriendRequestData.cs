/*
 * Fills one friend-request row. Awake finds the two button labels, the level and name labels and
 * the hero sprites by fixed child paths, so the prefab must contain those children and Awake must
 * run before SetPrefabData writes to them.
 */
using UnityEngine;

public class FriendRequestData : MonoBehaviour
{
    private UILabel Label_Agree;
    private UILabel Label_Kick;
    private UILabel Label_Level;
    private UILabel Label_Name;
    private UISprite Sprite_Hero;
    private UISprite Sprite_HeroBack;

    private void Awake()
    {
        this.Label_Agree = this.transform.FindChild("Button_Agree").FindChild("Label").GetComponent<UILabel>();
        this.Label_Kick = this.transform.FindChild("Button_Kick").FindChild("Label").GetComponent<UILabel>();
        this.Label_Level = this.transform.FindChild("Label_Level").GetComponent<UILabel>();
        this.Label_Name = this.transform.FindChild("Label_Name").GetComponent<UILabel>();
        this.Sprite_Hero = this.transform.FindChild("Hero").FindChild("Sprite_Hero").GetComponent<UISprite>();
        this.Sprite_HeroBack = this.transform.FindChild("Hero").FindChild("Sprite_HeroBack").GetComponent<UISprite>();
    }

    public void SetPrefabData(string prefabName, string labelLevel, string labelName, string heroSprite, Color backColor)
    {
        // Renames the GameObject to the caller's key. The two button captions come from StringMng
        // by numeric id, not from the arguments.
        this.name = prefabName;
        this.Label_Agree.text = StringMng.GetInstance().Get(1298);
        this.Label_Kick.text = StringMng.GetInstance().Get(1299);
        this.Label_Level.text = labelLevel;
        this.Label_Name.text = labelName;
        this.Sprite_Hero.spriteName = heroSprite;
        this.Sprite_HeroBack.color = backColor;
    }
}
