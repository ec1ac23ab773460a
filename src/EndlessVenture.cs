using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The endless tower: rounds of monsters keep coming, one every ROUND_TIME seconds and one level
/// stronger each time, until the base tree falls or the player gives up. Its grade n is the n-th
/// event pack (Event 1) of xml/CombatPack; that pack's cost is the acting power it takes and its
/// normal-mode waves make up every round.
/// </summary>
public class EndlessVenture : MonoBehaviour
{
	private const float ROUND_TIME	= 30.0f;
	private const int SCORE_ROUND	= 100;		// per round survived
	private const int SCORE_KILL	= 10;		// per monster killed

	private static EndlessVenture instance;

	private bool	m_bEndless	= false;
	private bool	m_bGiveUp	= false;
	/// <summary>
	/// True while rounds are sent and the clock runs; SetStopTime and the end of the run clear it.
	/// </summary>
	private bool	m_bRun		= false;
	private int		m_nVentureID = 0;
	private int		m_nRound	= 0;
	private int		m_nScore	= 0;
	private float	m_fPlayTime	= 0f;
	private float	m_fRoundTime = 0f;
	private VenturePack.stPackList	m_Pack;
	private List<GameObject>		m_Monsters = new List<GameObject>();

	/// <summary>
	/// Uses the EndlessVenture placed in the scene, or makes its own object when there is none.
	/// </summary>
	public static EndlessVenture GetInstance()
	{
		if (!instance)
		{
			instance = FindObjectOfType(typeof(EndlessVenture)) as EndlessVenture;
			if (!instance)
			{
				instance = new GameObject("EndlessVenture").AddComponent<EndlessVenture>();
			}
		}
		return instance;
	}

	void Update()
	{
		if (false == m_bRun)
		{
			return;
		}

		m_fPlayTime += Time.deltaTime;
		m_fRoundTime -= Time.deltaTime;

		// Shown like the result panel: 125.37 s reads 02:05:37.
		UIMng.GetInstance().ShowPlayTime((int)(m_fPlayTime / 60), (int)(m_fPlayTime % 60), (int)((m_fPlayTime * 100) % 100));
		UIMng.GetInstance().ShowNextTime(m_fRoundTime, ROUND_TIME);
		UpdateScore();

		if (m_fRoundTime <= 0f)
		{
			NextRound();
		}
	}

	public bool IsEndlessVenture()
	{
		return m_bEndless;
	}

	public bool IsGiveUp()
	{
		return m_bGiveUp;
	}

	public void SetGiveUp()
	{
		m_bGiveUp = true;
	}

	public float GetPlayTime()
	{
		return m_fPlayTime;
	}

	public int GetScore()
	{
		return m_nScore;
	}

	/// <summary>
	/// Acting power the given grade takes; 0 when CombatPack has no such event pack.
	/// </summary>
	public int GetCost(int grade)
	{
		VenturePack.stPackList pack = GetEndlessPack(grade);
		if (null == pack)
		{
			Util.CustomErrorLog("EndlessVenture.GetCost grade Error = " + grade);
			return 0;
		}
		return pack.iCost;
	}

	/// <summary>
	/// VenturePack keeps one list entry per XML row, so a pack with several rows is counted once.
	/// </summary>
	VenturePack.stPackList GetEndlessPack(int grade)
	{
		List<int> packIDs = new List<int>();
		foreach (VenturePack.stPackList pack in VenturePack.GetInstance().m_PackList)
		{
			if (pack.bIsEvent && false == packIDs.Contains(pack.iPackID))
			{
				packIDs.Add(pack.iPackID);
				if (packIDs.Count == grade)
				{
					return pack;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// bEndless true starts a run; false, after the result, returns to ordinary play. Either way
	/// the rounds, clock, score and monsters of the last run are dropped.
	/// </summary>
	public void InitData(bool bEndless)
	{
		StopAllCoroutines();
		ReleaseMonsters();

		m_bEndless = bEndless;
		m_bGiveUp = false;
		m_bRun = false;
		m_nRound = 0;
		m_nScore = 0;
		m_fPlayTime = 0f;
		m_fRoundTime = 0f;
	}

	/// <summary>
	/// ventureID is the grade the server started (SC_INFINITE_START ID). Monsters come with
	/// CallMonster, after the start message.
	/// </summary>
	public void StartVenture(int ventureID)
	{
		InitData(true);
		m_nVentureID = ventureID;
		m_Pack = GetEndlessPack(ventureID);
		if (null == m_Pack)
		{
			Util.CustomErrorLog("EndlessVenture.StartVenture pack not found, grade = " + ventureID);
		}

		DropGoldMng.GetInstance().ClearDropGold();
		ObjectMng.GetInstance().GearLevelUpButton(false);
	}

	public void CallMonster()
	{
		m_bRun = true;
		UIMng.GetInstance().ShowCurWave(1);
		UIMng.GetInstance().ShowScore(0);
		NextRound();
	}

	void NextRound()
	{
		++m_nRound;
		m_fRoundTime = ROUND_TIME;
		UIMng.GetInstance().SetCurWave(m_nRound);

		if (null != m_Pack)
		{
			StartCoroutine(RunRound(m_nRound));
		}
	}

	/// <summary>
	/// Sends the pack's waves in order, each after its delay, one monster per spawn interval, at the
	/// round's level.
	/// </summary>
	IEnumerator RunRound(int round)
	{
		float fLineUpZ = -0.1f;
		foreach (VenturePack.stPack pack in m_Pack.PackList_N)
		{
			yield return new WaitForSeconds(pack.fTime);

			for (int i = 0; i < pack.iCount; ++i)
			{
				GameObject monster = ObjectMng.GetInstance().AddMonster(pack.iMonsterID, round, 0);
				if (null != monster)
				{
					monster.GetComponent<IMover>().SetLineUpZ(fLineUpZ);
					monster.GetComponent<IMover>().ContinueMove();
					fLineUpZ += -0.01f;
					m_Monsters.Add(monster);
				}
				yield return new WaitForSeconds(pack.fRegenTime);
			}
		}
	}

	int GetKillCount(bool bBossOnly)
	{
		int nCount = 0;
		foreach (GameObject monster in m_Monsters)
		{
			if (monster && monster.GetComponent<IMover>().IsDeath())
			{
				if (false == bBossOnly || MoverTable.GetInstance().IsBoss(monster.GetComponent<IMover>().GetMoverID()))
				{
					++nCount;
				}
			}
		}
		return nCount;
	}

	/// <summary>
	/// Rounds survived and monsters killed, e.g. round 3 with 12 kills gives 2*100 + 12*10 = 320.
	/// </summary>
	void UpdateScore()
	{
		int score = SCORE_ROUND * (m_nRound - 1) + SCORE_KILL * GetKillCount(false);
		if (score != m_nScore)
		{
			m_nScore = score;
			UIMng.GetInstance().ShowScore(m_nScore);
		}
	}

	/// <summary>
	/// The base tree is falling: the clock and the rounds stop where they are.
	/// </summary>
	public void SetStopTime()
	{
		m_bRun = false;
		StopAllCoroutines();
	}

	/// <summary>
	/// The base tree is down (or the player gave up): reports the run. Only rounds fully survived
	/// count as cleared; a give-up reports zeros (DropGoldMng).
	/// </summary>
	public void VentureFail()
	{
		SetStopTime();
		UpdateScore();
		DropGoldMng.GetInstance().SendEndlessVenture(m_nVentureID, m_fPlayTime, GetKillCount(false), GetKillCount(true), m_nRound - 1);
	}

	/// <summary>
	/// After SC_INFINITE_RESULT: the run is over and its HUD goes, but the mode, play time and
	/// score stay for the result panel until InitData(false).
	/// </summary>
	public void Reset()
	{
		m_bRun = false;
		StopAllCoroutines();
		ReleaseMonsters();

		UIMng.GetInstance().HideCurWave();
		UIMng.GetInstance().DestoryPlayTime();
		UIMng.GetInstance().DestoryScore();
	}

	void ReleaseMonsters()
	{
		foreach (GameObject monster in m_Monsters)
		{
			if (monster)
			{
				Destroy(monster);
			}
		}
		m_Monsters.Clear();
	}
}
