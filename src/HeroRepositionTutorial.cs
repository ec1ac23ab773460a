/*
 * Teaches moving a hero with three TT panels and reuses panel 0 for two steps, so the panels go 0,
 * 1, 0, 2. Touch0 taps the floor m_nSummonedHeroCount stairs below the top and rewires panel 0's
 * button to Touch2. Touch1 enters hold mode and shows panel 0 again. Touch2 moves the hold and
 * animates the cursor, and one second later HoldPositionMoveDone shows panel 2, whose Touch3
 * completes the hold and returns to NewTutorialMng.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroRepositionTutorial : MonoBehaviour
{
	List<GameObject> m_TouchList		= new List<GameObject>();
	public int ButtonStep				= 3;

	// Use this for initialization
	public void Init()
	{
		for (int _i = 0; _i < ButtonStep; ++_i)
		{
			m_TouchList.Add(transform.FindChild(StringMng.GetInstance().SumString("TT", _i.ToString())).gameObject);
			m_TouchList[_i].SetActive(false);
			m_TouchList[_i].transform.FindChild("Button").GetComponent<UIButtonMessage>().target = gameObject;
		}
	
		m_TouchList[0].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[0].transform.FindChild("Button").gameObject);
	}

	void Touch0()
	{
		// Worked example: with the top floor at index 5 and one summoned hero, stair 4 is pressed
		// and then released.
		Floor.GetFloorByStair(Floor.GetTopFloor().GetFloorIndex() - NewTutorialMng.m_nSummonedHeroCount).OnPressUI();
		Floor.GetFloorByStair(Floor.GetTopFloor().GetFloorIndex() - NewTutorialMng.m_nSummonedHeroCount).OnReleaseUI();

		m_TouchList[0].SetActive(false);
		m_TouchList[1].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[1].transform.FindChild("Button").gameObject);
	
		// From now on, a click on panel 0 sends Touch2 instead of Touch0, which is how one panel
		// serves two steps.
		m_TouchList[0].transform.FindChild("Button").GetComponent<UIButtonMessage>().functionName = "Touch2";
	}

	void Touch1()
	{
		FloorMenu.GetInstance().OnHold();

		m_TouchList[1].SetActive(false);
		m_TouchList[0].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[0].transform.FindChild("Button").gameObject);
	}

	void Touch2()
	{
		// Only the button is hidden, so panel 0 and its TouchCursor stay visible while the cursor
		// animates.
		m_TouchList[0].transform.FindChild("Button").gameObject.SetActive(false);
		FloorMenu.GetInstance().TutorialHoldMove();
		// The cursor target depends on the count: with 0 it moves to world x 0.5, with 1 it moves
		// to local x -192.5, and any other count leaves it in place.
		if (NewTutorialMng.m_nSummonedHeroCount == 0)
		{
			iTween.MoveTo(m_TouchList[0].transform.FindChild("TouchCursor").gameObject, iTween.Hash("x", 0.5f, "easeType", "linear", "loopType", iTween.LoopType.none, "time", 1.0f));
		}
		else if (NewTutorialMng.m_nSummonedHeroCount == 1)
		{
			iTween.MoveTo(m_TouchList[0].transform.FindChild("TouchCursor").gameObject, iTween.Hash("x", -192.5f, "easeType", "linear", "loopType", iTween.LoopType.none, "time", 1.0f, "isLocal", true));
		}
		// This delay matches the one-second tween, so panel 2 appears as the cursor arrives.
		Invoke("HoldPositionMoveDone", 1.0f);
	}
	void Touch3()
	{
		FloorMenu.GetInstance().TutorialHoldComplete();

		m_TouchList[2].SetActive(false);

		NewTutorialMng.GetInstance().Show();
	}

	void HoldPositionMoveDone()
	{
		m_TouchList[0].SetActive(false);
		m_TouchList[2].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[2].transform.FindChild("Button").gameObject);
	}
}
