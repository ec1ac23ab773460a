/*
 * Drives the build-floor dialog. InitControl looks up the widgets, sends button messages to this
 * object, fills the captions from the string table and prices the next floor in gold. The change
 * button toggles the price between gold and crystal by re-reading the cost table. Confirm and
 * cancel hand the choice to UIMng. myType and m_iCost carry the current pick between these
 * handlers, so InitControl must run before any button is used.
 */
using UnityEngine;

public class BuildingMenu : MonoBehaviour {

	private GameObject ChangeButton;
	private GameObject CrystalImage;
	private GameObject GoldImage;
	private GameObject YesButton;
	private GameObject NoButton;
	private UILabel CostLabel;
	private UILabel ChangeLabel;
	
	private BuildingCostData.ConstructType myType;
	private int m_iCost = 0;

	void Awake()
	{
	}

	/// <summary>
	/// Every widget is found by a fixed child path under "Panel", so renaming a child in the prefab
	/// breaks the lookup chain.
	/// </summary>
	public void	InitControl()
	{
		
		ChangeButton		= transform.FindChild("Panel").FindChild("Button-Change").FindChild("Background").gameObject;
		// Pointing each button's message target at this object is what delivers its clicks to the
		// handlers below.
		ChangeButton.GetComponent<UIButtonMessage>().target = gameObject;
		
		CrystalImage		= transform.FindChild("Panel").FindChild("Description").FindChild("CrystalBg").gameObject;
		
		GoldImage			= transform.FindChild("Panel").FindChild("Description").FindChild("GoldBg").gameObject;
		
		CostLabel			= transform.FindChild("Panel").FindChild("Description").FindChild("Label").gameObject.GetComponent<UILabel>();
		
		YesButton			= transform.FindChild("Panel").FindChild("Button-OK").gameObject;
		YesButton.GetComponent<UIButtonMessage>().target = gameObject;
		
		NoButton			= transform.FindChild("Panel").FindChild("Button-CANCEL").gameObject;
		NoButton.GetComponent<UIButtonMessage>().target = gameObject;
		
		ChangeLabel			= transform.Find("Panel").FindChild("Button-Change").FindChild("Label").gameObject.GetComponent<UILabel>();
		ChangeLabel.text = StringMng.GetInstance().Get(1669);

		UILabel MessageLabel = transform.FindChild("Panel").FindChild("MessageLabel").GetComponent<UILabel>();
		MessageLabel.text = StringMng.GetInstance().Get(1038);

		UILabel YesLabel = YesButton.transform.FindChild("Label_OK").GetComponent<UILabel>();
		YesLabel.text = StringMng.GetInstance().Get(1000);
		
		UILabel NoLabel = NoButton.transform.FindChild("Label_NO").GetComponent<UILabel>();
		NoLabel.text = StringMng.GetInstance().Get(1001);		
		// Runs last because it uses CrystalImage, GoldImage and CostLabel, which are found above.
		InitData();
	}
	
	void InitData()
	{
		CrystalImage.SetActive(false);
		GoldImage.SetActive(true);
		
		myType = BuildingCostData.ConstructType.GOLD;
		// Counts the floors above the base floors, plus one, as the cost-table index; e.g. 7
		// floors with a base count of 5 gives index 3.
		int iNumFloor = (Floor.instances.Count-Floor.BASE_FLOOR_COUNT)+1;
		m_iCost = BuildingCostData.GetInstance().Get(iNumFloor, myType);	
		CostLabel.text = Util.GetInstance().GetNumberFormat(m_iCost);
	}
	
	void OnChangeResource()
	{
		int iNumFloor = (Floor.instances.Count-Floor.BASE_FLOOR_COUNT)+1;

		// Flips between the two currencies and swaps the icon to match; any other type keeps
		// myType, but the cost is still re-read below.
		switch( myType )
		{
		case BuildingCostData.ConstructType.GOLD:
			myType= BuildingCostData.ConstructType.CRYSTAL;
			GoldImage.SetActive(false);
			CrystalImage.SetActive(true);
			break;
		case BuildingCostData.ConstructType.CRYSTAL:
			myType = BuildingCostData.ConstructType.GOLD;
			CrystalImage.SetActive(false);
			GoldImage.SetActive(true);
			break;
		}
		
		m_iCost = BuildingCostData.GetInstance().Get(iNumFloor, myType);
		CostLabel.text = Util.GetInstance().GetNumberFormat(m_iCost);
	}
	
	void OnConstructFloor()
	{
		// Only the chosen currency is passed on; the price shown in CostLabel is not sent with it.
		switch( myType )
		{
		case BuildingCostData.ConstructType.CRYSTAL:
			UIMng.GetInstance().OnConstructCristal();
			break;
		case BuildingCostData.ConstructType.GOLD:
			UIMng.GetInstance().OnConstructGold();
			break;
		}
	}

	void OnCancleConstruct()
	{
		UIMng.GetInstance().HideBuildingMenu();		
	}
}
