/*
 * Shows one calendar day cell. SetBaseData sets the date sprite from the day number and dims days
 * that are not enabled. SetSpriteData then either fills in the gift and yes/no result sprites or
 * hides both. Result markers are hidden for days not yet reached, compared against the calendar
 * manager's day count.
 */
using UnityEngine;

public class DateItem : MonoBehaviour 
{
	UISprite Sprite_Date;
	UISprite Sprite_Gift;
	UISprite Sprite_Result;

	void Awake () 
	{
		this.Sprite_Date = this.transform.FindChild("Sprite_Date").GetComponent<UISprite>();
		this.Sprite_Gift = this.transform.FindChild("Sprite_Gift").GetComponent<UISprite>();
		this.Sprite_Result = this.transform.FindChild("Sprite_Result").GetComponent<UISprite>();
	}
	
	public void SetBaseData( int dayCount, bool isEnable )
	{
		// The day number is kept as the object name because SetSpriteData reads it back with
		// int.Parse, so SetBaseData must run before it.
		this.name = dayCount.ToString();
		this.Sprite_Date.spriteName = dayCount.ToString();
		this.Sprite_Date.MakePixelPerfect();

		if( dayCount > CalenderMng.GetInstance().GetDayCount())
		{
			this.Sprite_Result.gameObject.SetActive(false);
		}

		if( false == isEnable )
		{
			this.Sprite_Date.color = Color.gray;
			this.Sprite_Gift.gameObject.SetActive(false);
			this.Sprite_Result.gameObject.SetActive(false);
		}
	}

	public void SetSpriteData( bool getGift, int giftID )
	{
		this.Sprite_Gift.spriteName = ShopTable.GetInstance().GetSpriteName(GiftTable.GetInstance().GetItemID(giftID));
		this.Sprite_Result.spriteName = getGift == true ? UiString.Yes : UiString.No;

		// This check uses >= while SetBaseData uses >, so the current day also loses its result
		// marker. With a day count of 5, day 5 is hidden here but was left visible by SetBaseData.
		if( int.Parse(this.name) >= CalenderMng.GetInstance().GetDayCount())
		{
			this.Sprite_Result.gameObject.SetActive(false);
		}
	}

	public void SetSpriteData()
	{
		this.Sprite_Gift.gameObject.SetActive(false);
		this.Sprite_Result.gameObject.SetActive(false);
	}
}
