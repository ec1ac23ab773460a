/*
 * Stacks message boxes on the 2D UI root. AddMessageBox_None creates a box from a prefab, sets its
 * text and appends it to a list, and CalcPos then tweens every box into a column with the newest
 * at y 0. DestroyMessageBox_None removes the oldest box, which sits at index 0 of the same list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageMng : MonoBehaviour
{
	private static MessageMng	instance;
	
	public GameObject m_MessageBoxNone;

	int m_iMessageCount = 0;

	/// <summary>
	/// Vertical gap added between stacked boxes, in local units.
	/// </summary>
	public float 	iBetweenPixel = 10;

	private List<GameObject> m_MessageList = new List<GameObject>();
	public static MessageMng		GetInstance()
	{
		if( instance == null ) 
		{
			instance = FindObjectOfType( typeof( MessageMng ) ) as MessageMng;
			if( instance == null ) {
				Debug.LogError("There needs to be one active MessageMng script on a GameObject in your scene.");
			}
		} 
		return instance;
	}

	public void AddMessageBox_None(string msg)
	{
		GameObject obj = NGUITools.AddChild(SceneMng.GetInstance().m_UIRoot_2D, m_MessageBoxNone);
		Vector3 pos = obj.transform.localPosition;
		// Every box sits at z -3000, set here and again by CalcPos.
		pos.z = -3000;
		obj.transform.localPosition = pos;

		obj.GetComponent<MessageBox_None>().InitControl(msg);
		
		m_MessageList.Add(obj);

		CalcPos();
	}

	public void CalcPos()
	{
		float height = 0;
		// Walks from the newest box to the oldest, so each older box is placed above the ones
		// after it. E.g. two boxes whose Background scale y is 50, with a gap of 10, end at y 0
		// and y 60.
		for(int i = m_MessageList.Count -1 ; i >= 0 ; i--)
		{
			Vector3 pos = m_MessageList[i].transform.localPosition;
			pos.y = height;
			pos.z = -3000;
			
			TweenPosition tween = m_MessageList[i].GetComponent<TweenPosition>();
			if(tween == null)
			{
				tween = m_MessageList[i].AddComponent<TweenPosition>();
			}
			// Each box tweens over 0.1 seconds from where it currently is, and Reset restarts a
			// tween that is already running.
			tween.from = m_MessageList[i].transform.localPosition;
			tween.to = pos;
			tween.duration = 0.1f;
			tween.delay = 0;
			tween.Reset();
			tween.Play(true);
			
			height += m_MessageList[i].transform.FindChild("Background").localScale.y + iBetweenPixel;
		}
	}

	public void DestroyMessageBox_None()
	{
		// Removes the oldest box. CalcPos is not called here, so the remaining boxes keep their
		// positions until the next add.
		if(m_MessageList[0] != null)
		{
			Destroy(m_MessageList[0]);
			m_MessageList.Remove(m_MessageList[0]);
		}
	}
}
