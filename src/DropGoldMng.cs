/*
 * Collects the rewards of one run. AddDropGold records per-kill monster ID, level and gold, and
 * AddGetResource keeps gold and food totals. Both are ignored while the tutorial runs. At the end,
 * SendFinishVenture sends the kill records, while SendEndlessVenture sends the totals.
 * ClearDropGold resets everything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using msg_ventures;
using msg_structure;
using msg_base;
using rest_pwork;

public class DropGoldMng : MonoBehaviour {

	static DropGoldMng instance;
	private int	m_nTotalGold;
	private int	m_nTotalFood;
	
	public DropGoldMng()
	{
	}

	/// <summary>
	/// These three lists run in parallel, so one index is one drop. Only AddDropGold appends, and
	/// it adds to all three at once, so their lengths stay equal.
	/// </summary>
	List<int> MonsterID    = new List<int>();
	List<int> MonsterLevel = new List<int>();
	List<int> MonsterGold  = new List<int>();
	
	public static DropGoldMng GetInstance() {
		if(!instance) {
			instance = FindObjectOfType(typeof(DropGoldMng)) as DropGoldMng;
			if (!instance) 
				Debug.LogError ("There needs to be one active DropGoldMng script on a GameObject in your scene.");
		}
		return instance;
	}
	
	public void ClearDropGold()
	{
		MonsterID.Clear();
		MonsterLevel.Clear();
		MonsterGold.Clear();
		m_nTotalGold = 0;
		m_nTotalFood = 0;
	}
	
	public int GetTotalGold()
	{
		return m_nTotalGold;
	}
	
	public int GetTotalFood()
	{
		return m_nTotalFood;
	}
	
	public int GetTotalResource()
	{
		return m_nTotalFood + m_nTotalGold;
	}
	
	public void AddGetResource(bool bGold, int nValue)
	{
		// Nothing is accumulated while the tutorial is running.
		if(NewTutorialMng.bRunning != false)
			return;
		
		if(bGold)
		{
		   m_nTotalGold += nValue;
		}
		else
		{
		   m_nTotalFood += nValue;
		}
	}
	
	public void AddDropGold(int nID, int nLevel, int nGold)
	{
		if(NewTutorialMng.bRunning != false)
			return;
		
		MonsterID.Add		(nID);
		MonsterLevel.Add	(nLevel);
		MonsterGold.Add		(nGold);
	}
	
	/// <summary>
	/// Each kill becomes a MONSTER entry whose _ht2 goes into the packet list in recording order.
	/// Neither this method nor SendEndlessVenture clears the kill records or totals, except on
	/// give-up.
	/// </summary>
	public void SendFinishVenture(int nVentureID, bool bSuccess, int nMode, int deadCount, int bossCount)
	{
		System.Collections.ArrayList arrList = new System.Collections.ArrayList();
		for(int i=0;i<MonsterID.Count;i++)
		{
			MONSTER MonstelInfo = new MONSTER(MonsterID[i], MonsterLevel[i], MonsterGold[i]);
			arrList.Add(MonstelInfo._ht2);
		}
		
		CS_FINISHVENTURE FinishVenture = new CS_FINISHVENTURE(nVentureID, bSuccess, nMode, arrList, deadCount, bossCount);
		ConnectMng.GetInstance ().SendPacket (FinishVenture, new string[] { "SC_REFINISHVENTURE" } );
		
		arrList.Clear ();
		arrList = null;
	}
	
	public void SendEndlessVenture(int ventureID, float time, int deadCount, int bossCount, int clearCount)
	{
		// Time is scaled by 100 and truncated, so 12.345 seconds becomes 1234.
		int nTime = (int)(time * 100f);
		// On give-up, the accumulated rewards are cleared and every packet field except the
		// venture ID is sent as 0.
		if(EndlessVenture.GetInstance().IsGiveUp())
		{
			ClearDropGold();
			CS_INFINITE_RESULT packet = new CS_INFINITE_RESULT(ventureID, 0, 0, 0, 0, 0, 0);
			ConnectMng.GetInstance().SendPacket(packet, new string[]{"SC_INFINITE_RESULT"});
		}
		else
		{
			CS_INFINITE_RESULT packet = new CS_INFINITE_RESULT(ventureID, clearCount, nTime, GetTotalGold(), GetTotalFood(), deadCount, bossCount);
			ConnectMng.GetInstance().SendPacket(packet, new string[]{"SC_INFINITE_RESULT"});
		}
	}
	
	void Start () {
	
	}
	
	void Update () {
	}
}
