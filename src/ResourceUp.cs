/*
 * Shows four upgradeable resource stats (gold production, gold cap, food production and food cap),
 * each with a label and two sliders for the current and next level, and confirms before sending an
 * upgrade packet. InitControl must run first: it caches the four panels and points every button at
 * this object. SetData then fills the rows from the levels in CollectionMng and the amounts in
 * ResourceUpTable. Each upgrade button checks for max level and an affordable cost before a yes/no
 * box is raised with the name of a private Send method. The caller stored by SetData decides which
 * window HidePanel reopens.
 */
using UnityEngine;

public class ResourceUp : MonoBehaviour
{
	/// <summary>
	/// Records which window opened this panel so that closing it can return there. FILL is passed
	/// when refreshing after a fill and leaves the stored caller untouched.
	/// </summary>
	public enum CallType
	{
		NONE,
		FILL,
		HERO_EVO,	// 영웅 승급창에시 호출
		GEAR_EVO	// 보물 유물창에서 호출
	}

	public enum ResouceType
	{
		GOLD_PRODUCT,
		GOLD_MAX,
		FOOD_PRODUCT,
		FOOD_MAX
	}

	private GameObject m_GoldProduct;
	private GameObject m_GoldMax;
	private GameObject m_FoodProduct;
	private GameObject m_FoodMax;
	/// <summary>
	/// Starts as NONE, the enum's zero value, so closing reopens nothing until SetData stores
	/// HERO_EVO or GEAR_EVO.
	/// </summary>
	private CallType m_CallType;

	void Awake()
	{
		UIMng.AddTweenScale(gameObject, 0.2f);
	}

	/// <summary>
	/// Must be called before SetData, SetLabel or any upgrade handler, because the four panel
	/// fields are only assigned here. Each UIButtonMessage target is set to this object so NGUI
	/// sends the button presses to this component's methods.
	/// </summary>
	public void InitControl()
	{ 
		m_GoldProduct	= transform.FindChild( "Panel_GoldProduct").gameObject;
		m_GoldMax		= transform.FindChild( "Panel_GoldMax").gameObject;
		m_FoodProduct	= transform.FindChild( "Panel_FoodProduct").gameObject;
		m_FoodMax		= transform.FindChild( "Panel_FoodMax").gameObject;

		m_GoldProduct.transform.FindChild( "UpgradeBtn" ).GetComponent<UIButtonMessage>().target = gameObject;
		m_GoldMax.transform.FindChild( "UpgradeBtn" ).GetComponent<UIButtonMessage>().target = gameObject;
		m_FoodProduct.transform.FindChild( "UpgradeBtn" ).GetComponent<UIButtonMessage>().target = gameObject;
		m_FoodMax.transform.FindChild( "UpgradeBtn" ).GetComponent<UIButtonMessage>().target = gameObject;

		transform.FindChild( "Panel_Back" ).FindChild( "Button_Help" ).GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild( "Panel_Back" ).FindChild( "Button_Close" ).GetComponent<UIButtonMessage>().target = gameObject;

		SetStaticLabel();
	}

	private void SetStaticLabel()
	{
		transform.FindChild( "Label_Title" ).GetComponent<UILabel>().text = StringMng.GetInstance().Get(1196);

		m_GoldProduct.transform.FindChild( "UpgradeBtn" ).FindChild( "Label" ).GetComponent<UILabel>().text  = StringMng.GetInstance().Get(1201);
		m_GoldMax.transform.FindChild( "UpgradeBtn" ).FindChild( "Label" ).GetComponent<UILabel>().text  = StringMng.GetInstance().Get(1201);
		m_FoodProduct.transform.FindChild( "UpgradeBtn" ).FindChild( "Label" ).GetComponent<UILabel>().text  = StringMng.GetInstance().Get(1201);
		m_FoodMax.transform.FindChild( "UpgradeBtn" ).FindChild( "Label" ).GetComponent<UILabel>().text  = StringMng.GetInstance().Get(1201);
	}

	/// <summary>
	/// Refreshes all four rows and replays the open scale tween. A FILL call does not overwrite
	/// m_CallType, so after a fill panel the original hero or gear evolution caller is still
	/// reopened by HidePanel.
	/// </summary>
	public void SetData( CallType type )
	{
		if ( type != CallType.FILL ) m_CallType = type;

		SetLabel( ResouceType.GOLD_PRODUCT );
		SetLabel( ResouceType.GOLD_MAX );
		SetLabel( ResouceType.FOOD_PRODUCT );
		SetLabel( ResouceType.FOOD_MAX );
		UIMng.TweenScaleReset(gameObject);
	}

	/// <summary>
	/// Every case reads the current level, then the amounts at that level, at the next level and at
	/// the table's max level, and sets both sliders as fractions of the max amount. Example: 100
	/// now, 150 next and 400 at max give Slider 0.25 and SliderNext 0.375. Production rows add " /
	/// Min" to the shown amount, while cap rows show the bare amount.
	/// </summary>
	public void SetLabel( ResouceType type )
	{
		switch( type )
		{
		case ResouceType.GOLD_PRODUCT:
			{
				int level = CollectionMng.GetInstance().GetGoldProductLevel();
				int amo1 = ResourceUpTable.GetInstance().GetGoldProduct( level ).amount;
				int amo2 = ResourceUpTable.GetInstance().GetGoldProduct( level+1 ).amount;
				string str  = StringMng.GetInstance().SumString( Util.GetInstance().GetNumberFormat( amo1 ) ," / Min" );
				int max = ResourceUpTable.GetInstance().GetGoldProduct( ResourceUpTable.GetInstance().GetMaxLevel() ).amount;
                string mess = StringMng.GetInstance().SumString(StringMng.GetInstance().Get(1197), " : ", str);

				m_GoldProduct.transform.FindChild("PanelSlider").FindChild("Label").GetComponent<UILabel>().text = mess;

				// The cast makes this a float division; with integers every level below max would
				// give 0.
				float val = (float)amo1 / max;
				m_GoldProduct.transform.FindChild("PanelSlider").FindChild("Slider").GetComponent<UISlider>().sliderValue = val;

				val = (float)amo2 / max;
				m_GoldProduct.transform.FindChild("PanelSlider").FindChild("SliderNext").GetComponent<UISlider>().sliderValue = val;
			}
			break;
		case ResouceType.GOLD_MAX:
			{
				int level = CollectionMng.GetInstance().GetGoldMaxLevel();
				int amo1 = ResourceUpTable.GetInstance().GetGoldMax( level ).amount;
				int amo2 = ResourceUpTable.GetInstance().GetGoldMax( level + 1 ).amount;

				int max = ResourceUpTable.GetInstance().GetGoldMax( ResourceUpTable.GetInstance().GetMaxLevel() ).amount;
                string mess = StringMng.GetInstance().SumString(StringMng.GetInstance().Get(1198), " : ", Util.GetInstance().GetNumberFormat(amo1));

				m_GoldMax.transform.FindChild("PanelSlider").FindChild("Label").GetComponent<UILabel>().text = mess;

				float val = amo1 / (float)max;
				m_GoldMax.transform.FindChild("PanelSlider").FindChild("Slider").GetComponent<UISlider>().sliderValue = val;

				val = amo2 / (float)max;
				m_GoldMax.transform.FindChild("PanelSlider").FindChild("SliderNext").GetComponent<UISlider>().sliderValue = val;
			}
			break;

		case ResouceType.FOOD_PRODUCT:
			{
				int level = CollectionMng.GetInstance().GetFoodProductLevel();
				int amo1 = ResourceUpTable.GetInstance().GetFoodProduct( level ).amount;
				int amo2 = ResourceUpTable.GetInstance().GetFoodProduct( level+1 ).amount;
				string str  = StringMng.GetInstance().SumString( Util.GetInstance().GetNumberFormat( amo1 ) , " / Min" );
				int max = ResourceUpTable.GetInstance().GetFoodProduct( ResourceUpTable.GetInstance().GetMaxLevel() ).amount;
                string mess = StringMng.GetInstance().SumString(StringMng.GetInstance().Get(1199), " : ", str);

				m_FoodProduct.transform.FindChild("PanelSlider").FindChild("Label").GetComponent<UILabel>().text = mess;

				float val = (float)amo1 / max;
				m_FoodProduct.transform.FindChild("PanelSlider").FindChild("Slider").GetComponent<UISlider>().sliderValue = val;

				val = (float)amo2 / max;
				m_FoodProduct.transform.FindChild("PanelSlider").FindChild("SliderNext").GetComponent<UISlider>().sliderValue = val;
			}
			break;
		case ResouceType.FOOD_MAX:
			{
				int level = CollectionMng.GetInstance().GetFoodMaxLevel();
				int amo1 = ResourceUpTable.GetInstance().GetFoodMax( level ).amount;
				int amo2 = ResourceUpTable.GetInstance().GetFoodMax( level + 1 ).amount;
				int max = ResourceUpTable.GetInstance().GetFoodMax( ResourceUpTable.GetInstance().GetMaxLevel() ).amount;
                string mess = StringMng.GetInstance().SumString(StringMng.GetInstance().Get(1200), " : ", Util.GetInstance().GetNumberFormat(amo1));

				m_FoodMax.transform.FindChild("PanelSlider").FindChild("Label").GetComponent<UILabel>().text = mess;

				float val = amo1 / (float)max;
				m_FoodMax.transform.FindChild("PanelSlider").FindChild("Slider").GetComponent<UISlider>().sliderValue = val;

				val = amo2 / (float)max;
				m_FoodMax.transform.FindChild("PanelSlider").FindChild("SliderNext").GetComponent<UISlider>().sliderValue = val;
			}
			break;
		}
	}

	/// <summary>
	/// Gold upgrades are priced against the player's food here, while food upgrades below are
	/// priced against gold. At max level only a notice appears. If nextCost exceeds the food held,
	/// a notice with the formatted cost appears. Otherwise a yes/no box shows the current amount,
	/// the next amount and the cost, and receives this object together with func, the name of the
	/// Send method for this upgrade.
	/// </summary>
	private void ShowMessageGold( string func, ResourceUpTable.Resouce resCur, ResourceUpTable.Resouce resNext,  int level)
	{
		if (ResourceUpTable.GetInstance().IsMaxLevel(level))
		{
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1202));
		}
		else if ( resCur.nextCost > CollectionMng.GetInstance().GetFood() )
		{
			MessageMng.GetInstance().AddMessageBox_None( StringMng.GetInstance().Get(1203,new string[]{Util.GetInstance().GetNumberFormat(resCur.nextCost)}));
		}
		else
		{
			SceneMng.GetInstance().ShowMessageBoxYesNo( gameObject , func, string.Empty, StringMng.GetInstance().Get(1204,new string[] { Util.GetInstance().GetNumberFormat(resCur.amount), Util.GetInstance().GetNumberFormat(resNext.amount),Util.GetInstance().GetNumberFormat(resCur.nextCost) }) );
		}
	}

	/// <summary>
	/// Same three-way check as ShowMessageGold, but the cost is compared with gold held and
	/// different message strings are used.
	/// </summary>
	private void ShowMessageFood( string func, ResourceUpTable.Resouce resCur, ResourceUpTable.Resouce resNext, int level )
	{
		if (ResourceUpTable.GetInstance().IsMaxLevel(level))
		{
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1202));
		}
		else if ( resCur.nextCost > CollectionMng.GetInstance().GetGold() )
		{
			MessageMng.GetInstance().AddMessageBox_None( StringMng.GetInstance().Get(1205,new string[]{ Util.GetInstance().GetNumberFormat(resCur.nextCost)}) );
		}
		else
		{
			SceneMng.GetInstance().ShowMessageBoxYesNo( gameObject, func, string.Empty, StringMng.GetInstance().Get(1206,new string[] { Util.GetInstance().GetNumberFormat(resCur.amount), Util.GetInstance().GetNumberFormat(resNext.amount), Util.GetInstance().GetNumberFormat(resCur.nextCost) } ) );
		}

	}

	public void OnGoldProductUp()
	{
		int level = CollectionMng.GetInstance().GetGoldProductLevel();
		ShowMessageGold( "SendGoldProductUp", ResourceUpTable.GetInstance().GetGoldProduct( level), ResourceUpTable.GetInstance().GetGoldProduct( level + 1), level );
	}

	/// <summary>
	/// Same flow as OnGoldProductUp, but it logs the level and gives the confirmation box an empty
	/// method name.
	/// </summary>
	public void OnTutorialGoldUp()
	{
		int level = CollectionMng.GetInstance().GetGoldProductLevel();

		Debug.Log("GoldLevel : " + level.ToString());

		ShowMessageGold( string.Empty, ResourceUpTable.GetInstance().GetGoldProduct( level), ResourceUpTable.GetInstance().GetGoldProduct( level + 1), level );
	}

	void SendGoldProductUp()
	{
		CS_GOLDLVUP data = new CS_GOLDLVUP();
		ConnectMng.GetInstance().SendPacket( data, "SC_GOLDLVUP" );
	}

	public void OnGoldMaxUp()
	{
		int level = CollectionMng.GetInstance().GetGoldMaxLevel();
		ShowMessageGold( "SendGoldMaxUp", ResourceUpTable.GetInstance().GetGoldMax( level), ResourceUpTable.GetInstance().GetGoldMax( level + 1), level );
	}

	/// <summary>
	/// Like SendGoldProductUp, it is reached only by name, here from OnGoldMaxUp.
	/// </summary>
	void SendGoldMaxUp()
	{
		CS_GOLD_CAPALVUP data = new CS_GOLD_CAPALVUP();
		ConnectMng.GetInstance().SendPacket( data, "SC_GOLD_CAPALVUP" );
	}

	public void OnFoodProductUp()
	{
		int level = CollectionMng.GetInstance().GetFoodProductLevel();
		ShowMessageFood( "SendFoodProductUp", ResourceUpTable.GetInstance().GetFoodProduct( level), ResourceUpTable.GetInstance().GetFoodProduct( level + 1 ), level );
	}

	void SendFoodProductUp()
	{
		CS_FOODLVUP data = new CS_FOODLVUP();
		ConnectMng.GetInstance().SendPacket( data, "SC_FOODLVUP" );
	}

	public void OnFoodMaxUp()
	{
		int level = CollectionMng.GetInstance().GetFoodMaxLevel();
		ShowMessageFood( "SendFoodMaxUp", ResourceUpTable.GetInstance().GetFoodMax( level), ResourceUpTable.GetInstance().GetFoodMax( level + 1 ), level );
	}

	void SendFoodMaxUp()
	{
		CS_FOOD_CAPALVUP data = new CS_FOOD_CAPALVUP();
		ConnectMng.GetInstance().SendPacket( data, "SC_FOOD_CAPALVUP" );
	}

	/// <summary>
	/// When GetCP returns zero or less, a yes/no box offers CallCristalShop instead. Otherwise the
	/// gold fill panel opens and this panel is hidden directly, not through HidePanel, so the
	/// stored caller is not reopened at this point.
	/// </summary>
	public void OnGoldFill()
	{
		if ( CollectionMng.GetInstance().GetCP() <= 0 ) CheckCristal();
		else
		{
			UIMng.GetInstance().ShowResourceFill( ResourceFill.FILL_TYPE.GOLD );
			UIMng.GetInstance().HideResourceUp();
		}
	}

	public void OnFoodFill()
	{
		if ( CollectionMng.GetInstance().GetCP() <= 0 ) CheckCristal();
		else
		{
			UIMng.GetInstance().ShowResourceFill( ResourceFill.FILL_TYPE.FOOD );
			UIMng.GetInstance().HideResourceUp();
		}
	}

	/// <summary>
	/// Gives the yes/no box this object and the name CallCristalShop, the same pattern the upgrade
	/// confirmations use.
	/// </summary>
	void CheckCristal()
	{
		SceneMng.GetInstance().ShowMessageBoxYesNo( gameObject, "CallCristalShop", string.Empty, StringMng.GetInstance().Get(1191) );
	}

	public void CallCristalShop()
	{
		UIMng.GetInstance().ShowShopCristal();
	}

	/// <summary>
	/// Reopens the window recorded in m_CallType before hiding this panel. NONE reopens nothing,
	/// and so would FILL, which SetData never stores.
	/// </summary>
	public void HidePanel()
	{
		ShowCalled();
		UIMng.GetInstance().HideResourceUp();
	}

	void ShowCalled()
	{
		switch ( m_CallType )
		{
		case CallType.NONE:
			break;
		case CallType.HERO_EVO:
			UIMng.GetInstance().ShowEvolutionHero( HeroMng.CALLTYPE.KEEP );
			break;
		case CallType.GEAR_EVO:
			UIMng.GetInstance().ShowEvolutionGear();
			break;
		}
	}

	public void OnHelp()
	{
		UIMng.GetInstance().ShowResourceHelp();
	}
}
