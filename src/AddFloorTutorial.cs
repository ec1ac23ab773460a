/*
 * Runs the two-step tutorial for adding a floor. Init shows the first highlighted button, and
 * Touch0 opens the building menu and moves the highlight to the second button. Touch1 builds the
 * floor through TutorialFloorConstruct, scrolls the camera and hands control back to
 * NewTutorialMng.
 */
using System.Collections.Generic;
using UnityEngine;

public class AddFloorTutorial : MonoBehaviour
{
	/// <summary>
	/// Static, so every instance shares one count of tutorial floor builds, and the count outlives
	/// this component.
	/// </summary>
	private static int FloorCount = 0;

	private GameMng m_GameMng;

	public int ButtonStep;

	private List<GameObject> m_TouchList = new List<GameObject>();

	public void Init(GameMng mng)
	{
		this.m_GameMng = mng;
		// Needs ButtonStep of at least 2 and children named TT0, TT1 and so on, because Touch0 and
		// Touch1 index the list at 0 and 1. A missing child makes FindChild return null and the
		// .gameObject access throw.
		for (int i = 0; i < this.ButtonStep; i++)
		{
			this.m_TouchList.Add(base.transform.FindChild(StringMng.GetInstance().SumString(new object[]
			{
				"TT",
				i.ToString()
			})).gameObject);
			this.m_TouchList[i].SetActive(false);
			this.m_TouchList[i].transform.FindChild("Button").GetComponent<UIButtonMessage>().target = base.gameObject;
		}
		this.m_TouchList[0].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(this.m_TouchList[0].transform.FindChild("Button").gameObject);
	}

	public void Touch0()
	{
		UIMng.GetInstance().ShowBuildingMenu();
		this.m_TouchList[0].SetActive(false);
		this.m_TouchList[1].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(this.m_TouchList[1].transform.FindChild("Button").gameObject);
	}

	public void Touch1()
	{
		this.TutorialFloorConstruct();
		this.m_TouchList[1].SetActive(false);
		Vector3 localPosition = SceneMng.m_ScrollCamera.transform.localPosition;
		localPosition.y = -958.4f;
        SceneMng.m_ScrollCamera.transform.localPosition = localPosition;
	}

	public void TutorialFloorConstruct()
	{
		UIMng.GetInstance().HideBuildingMenu();
		// The cost is chosen from the top floor's index before AddFloor_GUARDIAN adds the new
		// floor. Index 3 costs 1000 gold, index 4 costs 2100, and any other index costs nothing.
		if (Floor.GetTopFloor().GetFloorIndex() == 3)
		{
			CollectionMng.GetInstance().UseGold(1000);
		}
		else if (Floor.GetTopFloor().GetFloorIndex() == 4)
		{
			CollectionMng.GetInstance().UseGold(2100);
		}
		// Unity's bool test on the grid, so a missing or destroyed grid skips adding the floor but
		// still runs the steps below.
		if (this.m_GameMng.m_floorGrid)
		{
			this.m_GameMng.m_floorGrid.AddFloor_GUARDIAN();
		}
		Floor.AllGearLateUpdate();
		NewTutorialMng.GetInstance().Show();
		AddFloorTutorial.FloorCount++;
	}
}
