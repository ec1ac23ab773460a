/*
 * Confirm dialog for raising a gear's level with crystals. InitControl stores the floor index,
 * gear handle and level, fills in the panel text and looks up the crystal cost from the gear's
 * level and grade. CrystalLvUp then either offers the crystal shop when CP is short or sends a
 * level-up request with the stored values. Both paths close the panel.
 */
using UnityEngine;

public class GearCrystalUp : MonoBehaviour 
{	
	GameObject m_Panel;
	UILabel m_CostLabel;

	// helper data
	int m_floorIndex;
	
	int m_handle;			// 기어의 handle
	int m_level;
	
	// cost
	int m_iCostCrystal;

	void Awake () 
	{
	}

	public void InitControl( int floorIndex, int handle, int gearLevel, int gearGrade)
	{
		m_floorIndex = floorIndex;
		m_handle = handle;
		m_level = gearLevel;

		m_Panel = transform.FindChild("Panel").gameObject;
		m_Panel.transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1029); // 업그레이드
		m_Panel.transform.FindChild("Label_GearLvUp").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1691); //잼으로 상급 기어 한계돌파
		m_Panel.transform.FindChild("Button_NO").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1001); // 취소
		m_Panel.transform.FindChild("Button_NO").GetComponent<UIButtonMessage>().target = gameObject;
		m_Panel.transform.FindChild("Button_YES").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1000); // 업그레이드
		m_Panel.transform.FindChild("Button_YES").GetComponent<UIButtonMessage>().target = gameObject;
		
		// CrystalLvUp compares CP against this cost, so InitControl must run before it.
		m_iCostCrystal = GearCPUpTable.GetInstance().Get( gearLevel, gearGrade );
		m_CostLabel = m_Panel.transform.FindChild("Label_Cost").GetComponent<UILabel>();
		m_CostLabel.text = m_iCostCrystal.ToString();
	}

	void Start () 
	{
	}
	
	void Update () 
	{
	}
	
	public void HidePanel()
	{
		UIMng.GetInstance().HideGearCrystalLvUp();
	}


	public void CrystalLvUp()
	{
		// Equal CP counts as enough: with a cost of 30 and CP of 30 the request is sent.
		if( CollectionMng.GetInstance().GetCP() < m_iCostCrystal )
		{
			// 보석이 부족합니다. 보석상점 팝업 출력
			SceneMng.GetInstance().ShowMessageBoxYesNo(
				UIMng.GetInstance().gameObject, 
				"ShowShopCristal", 
				string.Empty, 
			    StringMng.GetInstance().Get(1191));
		}
		else
		{
			CS_GEARLV pack = new CS_GEARLV( m_floorIndex, m_handle, m_level, true, string.Empty );
			ConnectMng.GetInstance().SendPacket(pack, new string[]{"SC_GEARLV"});
		}
		
		UIMng.GetInstance().HideGearCrystalLvUp();
	}
}
