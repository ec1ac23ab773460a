using UnityEngine;

/// <summary>
/// Venture panel: chapter tabs I to VI over the grid of the chosen chapter's stages and milestone
/// rewards. Its close button is routed to UIMng when the panel is created.
/// </summary>
public class VentrueUI : MonoBehaviour
{
	private VentureGrid m_Grid;
	/// <summary>
	/// Indexed by chapter value; index 0 (NONE) stays empty.
	/// </summary>
	private GameObject[] m_ChapterSelected = new GameObject[(int)VentureLoader.VentureType.MAX];
	private bool m_bInit = false;

	void Awake()
	{
		UIMng.AddTweenScale(gameObject, 0.2f);
	}

	void InitControls()
	{
		m_Grid = transform.FindChild("PanelCategory/PanelItems/Grid").GetComponent<VentureGrid>();
		transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1014);

		Transform chapterPanel = transform.FindChild("Panel_Chapter");
		for (int i = (int)VentureLoader.VentureType.I; i < (int)VentureLoader.VentureType.MAX; ++i)
		{
			// Button_1 to Button_6 send OnChapter1 to OnChapter6; their labels are the chapter numerals.
			Transform button = chapterPanel.FindChild(StringMng.GetInstance().SumString("Button_", i));
			button.GetComponent<UIButtonMessage>().target = gameObject;
			button.FindChild("Label").GetComponent<UILabel>().text = ((VentureLoader.VentureType)i).ToString();
			m_ChapterSelected[i] = button.FindChild("Selected").gameObject;
		}
		m_bInit = true;
	}

	/// <summary>
	/// Opens on the current chapter as it is loaded; the tutorial opens the panel without loading
	/// the clear list, so nothing is requested here.
	/// </summary>
	public void SetData()
	{
		UIMng.TweenScaleReset(gameObject);
		ShowChapter((VentureLoader.VentureType)GameMng.m_curChapter);
	}

	/// <summary>
	/// A chapter whose clear list is not loaded yet is asked from the server first; the
	/// SC_SUCC_VENTURELIST reply calls UIMng.ShowChapter, which comes back here with the list
	/// loaded.
	/// </summary>
	public void ClickVenture(VentureLoader.VentureType type)
	{
		int chapter = (int)type;
		if (false == GameMng.m_venLoadflag[chapter])
		{
			CS_SUCC_VENTURELIST packet = new CS_SUCC_VENTURELIST(VentureLoader.VentureEndID[chapter - 1] + 1, VentureLoader.VentureEndID[chapter], chapter, chapter);
			ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_SUCC_VENTURELIST" });
			return;
		}

		ShowChapter(type);
	}

	void ShowChapter(VentureLoader.VentureType type)
	{
		if (false == m_bInit)
		{
			InitControls();
		}

		for (int i = (int)VentureLoader.VentureType.I; i < (int)VentureLoader.VentureType.MAX; ++i)
		{
			m_ChapterSelected[i].SetActive(i == (int)type);
		}

		m_Grid.Refresh(type);
	}

	void OnChapter1()	{ ClickVenture(VentureLoader.VentureType.I); }
	void OnChapter2()	{ ClickVenture(VentureLoader.VentureType.II); }
	void OnChapter3()	{ ClickVenture(VentureLoader.VentureType.III); }
	void OnChapter4()	{ ClickVenture(VentureLoader.VentureType.IV); }
	void OnChapter5()	{ ClickVenture(VentureLoader.VentureType.V); }
	void OnChapter6()	{ ClickVenture(VentureLoader.VentureType.VI); }

	/// <summary>
	/// Asks the server to start the stage of pack in mode (0 normal, 1 hard, 2 extreme). The
	/// SC_RESTARTVENTURE reply uses the acting power, closes this panel and starts the waves, or
	/// explains why the stage cannot start.
	/// </summary>
	public static void OnStart(VenturePack.stPackList pack, int mode)
	{
		if (null == pack)
		{
			Util.CustomErrorLog("VentrueUI.OnStart pack is null");
			return;
		}

		CS_STARTVENTURE packet = new CS_STARTVENTURE(pack.iPackID, mode);
		ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_RESTARTVENTURE" });
	}
}
