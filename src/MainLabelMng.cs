using UnityEngine;

/// <summary>
/// Fixed captions of the main screen's buttons, filled from the string table once the game has
/// loaded.
/// </summary>
public class MainLabelMng : MonoBehaviour
{
	public UILabel m_StartLabel;
	public UILabel m_HeroLabel;
	public UILabel m_ShopLabel;
	public UILabel m_GearLabel;
	public UILabel m_ResourceLabel;
	public UILabel m_MenuLabel;

	/// <summary>
	/// Each caption reuses the title of the screen its button opens.
	/// </summary>
	public void SetLabel()
	{
		m_StartLabel.text		= StringMng.GetInstance().Get(1050);
		m_HeroLabel.text		= StringMng.GetInstance().Get(1156);
		m_ShopLabel.text		= StringMng.GetInstance().Get(1209);
		m_GearLabel.text		= StringMng.GetInstance().Get(1030);
		m_ResourceLabel.text	= StringMng.GetInstance().Get(1196);
		m_MenuLabel.text		= StringMng.GetInstance().Get(1858);
	}
}
