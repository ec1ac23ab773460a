/*
 * Two NGUI list item components, one for a Facebook entry and one for a friend entry. Each caches
 * its child labels and sprites in Awake, and SetPrefabData then renames the GameObject and fills
 * those cached widgets, so SetPrefabData works only after Awake has run.
 */
using UnityEngine;

public class FacebookData : MonoBehaviour
{
	private UILabel Label_Request;
	private UILabel Label_Level;
	private UILabel Label_Name;

	private void Awake () 
	{
		Label_Request = transform.FindChild ("Button_Request").FindChild ("Label").GetComponent<UILabel>();
		Label_Level = transform.FindChild ("Label_Level").GetComponent<UILabel>();
		Label_Name = transform.FindChild ("Label_Name").GetComponent<UILabel>();
	}
	
	/// <summary>
	/// Sets the GameObject name to prefabName, shows a fixed localized request label, and assigns
	/// the texture as the main texture of the UITexture's material.
	/// </summary>
	public void SetPrefabData (string prefabName, string labelName, string labelLevel, Texture2D texture)
	{
		name = prefabName;
		Label_Request.text = StringMng.GetInstance().Get(1286);
		Label_Level.text = labelLevel;

		Label_Name.text = labelName;

		transform.FindChild ("FacebookImage").GetComponent<UITexture>().material.mainTexture = texture;
	}
}

public class FriendItemData : MonoBehaviour
{
	private UIButton Btn_Hello;
	private UILabel Label_Hello;
	private UILabel Label_Kick;
	private UILabel Label_Level;
	private UILabel Label_Name;
	private UISprite Sprite_Hero;
	private UISprite Sprite_HeroBack;

	private void Awake ()
	{
		Btn_Hello = transform.FindChild ("Button_Hello").GetComponent<UIButton>();
		Label_Hello = transform.FindChild ("Button_Hello").FindChild ("Label").GetComponent<UILabel>();
		Label_Kick = transform.FindChild ("Button_Kick").FindChild ("Label").GetComponent<UILabel>();
		Label_Level = transform.FindChild ("Label_Level").GetComponent<UILabel>();
		Label_Name = transform.FindChild ("Label_Name").GetComponent<UILabel>();
		Sprite_Hero = transform.FindChild ("Hero").FindChild ("Sprite_Hero").GetComponent<UISprite>();
		Sprite_HeroBack = transform.FindChild ("Hero").FindChild ("Sprite_HeroBack").GetComponent<UISprite>();
	}

	/// <summary>
	/// helloEnable turns the Hello button on or off, and backSprite tints the hero background
	/// sprite.
	/// </summary>
	public void SetPrefabData (string prefabName, bool helloEnable, string labelLevel, string labelName, string heroSprite, Color backSprite)
	{
		name = prefabName;
		Btn_Hello.isEnabled = helloEnable;
		Label_Hello.text = StringMng.GetInstance().Get(1289);
		Label_Kick.text = StringMng.GetInstance().Get(1291);
		Label_Level.text = labelLevel;
		Label_Name.text = labelName;
		Sprite_Hero.spriteName = heroSprite;
		Sprite_HeroBack.color = backSprite;
	}
}
