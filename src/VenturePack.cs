/*
 * Loads monster wave definitions from the CombatPack XML resource, picks one for a chosen pack and
 * difficulty, spawns its monsters hidden, then reveals them on timers and reports the result.
 * Start builds the per-slot element names and parses the XML into stPackList records keyed by pack
 * ID, each holding one wave list per difficulty. InitPack must run before RunPack. It selects the
 * list, applies the ORDER or MIX arrangement, and queues the hidden monsters in the same order the
 * timers later reveal them. RunPack chains the StopInvoke and CallMonster invokes,
 * CalcMonsterLiveCount polls for a clear, and ShowQuestFail reports a loss instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

public class VenturePack : MonoBehaviour 
{
	/// <summary>
	/// Holds every wave entry of one pack ID, split by difficulty. PackList is an alias that
	/// SetPackList points at one of the three mode lists, and it stays null until SetPackList runs.
	/// </summary>
	public class stPackList
	{
		public List<VenturePack.stPack> PackList;
		public List<VenturePack.stPack> PackList_N = new List<VenturePack.stPack>();
		public List<VenturePack.stPack> PackList_H = new List<VenturePack.stPack>();
		public List<VenturePack.stPack> PackList_E = new List<VenturePack.stPack>();
		public int			iPackID;		//풀림 맵 ID
		public string		strType;		// 풀림 맵의 몬스터 우물타입(I,II,III)
		public int			iCost;			// 소모되는 행동력
		public string		strType2;		// 몬스터 생성시 타입. ORDER:순서 생성 MIX:섞어서 생성
		public bool			bIsEvent;
		/// <summary>
		/// Difficulty last passed to SetPackList. It is sent with the finish report and used to
		/// index the venture data.
		/// </summary>
		public int			m_curMode;

		/// <summary>
		/// Appends a wave entry to the list for mode 0, 1 or 2. Any other mode only logs an error,
		/// and the entry is dropped.
		/// </summary>
		public void AddList(VenturePack.stPack pack, int mode)
		{
			if (mode == VenturePack.VentureNormal) 
			{
				PackList_N.Add(pack);
			}
			else if (mode == VenturePack.VentureHard) 
			{
				PackList_H.Add(pack);
			}
			else if (mode == VenturePack.VentureExtreme) 
			{
				PackList_E.Add(pack);
			}
			else 
			{
				Debug.LogError("Class stPackList.AddList Mode Error!!!");
			}
		}

		/// <summary>
		/// An unknown mode still records m_curMode but leaves PackList unchanged.
		/// </summary>
		public void SetPackList(int mode)
		{
			m_curMode = mode;
			if (mode == VenturePack.VentureNormal) 
			{
				this.PackList = this.PackList_N;
			}
			else if (mode == VenturePack.VentureHard) 
			{
				this.PackList = this.PackList_H;
			}
			else if (mode == VenturePack.VentureExtreme) 
			{
				this.PackList = this.PackList_E;
			}
			else 
			{
				Debug.LogError("Class stPackList.SetPackList Mode Error!!!");
			}
		}
	};

	/// <summary>
	/// Upper bound on wave slots read from each XML row. Slot names are built for slot numbers 1 to
	/// 50.
	/// </summary>
	private const int	MAX_PACK	= 50;

	public struct	stPack
	{
		public float fTime;				// 몬스터 나오는 시간
		public int iMonsterID;			// 몬스터ID값. 몇번째 몬스터
		public int iCount;				// 몬스터수
		/// <summary>
		/// Zero-based slot position within its XML row, set by ParsingXml.
		/// </summary>
		public int iIndex;				// 리스트. 자동으로 알아서
		public float fRegenTime;		// 몬스터 나오는 텀
		/// <summary>
		/// Copied from the row's Group element. An ORDER pack runs only the entries of one group.
		/// </summary>
		public int iGroup;
	};

	/// <summary>
	/// Difficulty values matching the PackTypeII column. They are static fields, not constants.
	/// </summary>
	public static int VentureNormal		= 0;
	public static int VentureHard		= 1;
	public static int VentureExtreme	= 2;
	public static int VentureModeMax	= 3;


	/// <summary>
	/// Waves still to start and the index of the current wave. Both are -1 while no pack is
	/// running.
	/// </summary>
	int 	m_iCount = -1;
	int		m_iCurCount = -1;
	private string[]	m_strID = new string[ MAX_PACK ];
	private string[]	m_strTime = new string[ MAX_PACK ];
	private string[]	m_strCount = new string[ MAX_PACK ];
	private string[]	m_strSponTime = new string[ MAX_PACK ];
	public List<VenturePack.stPackList>			m_PackList;
	/// <summary>
	/// Pack being played. InitPack may replace it with a new ORDER object or reorder its PackList
	/// for MIX.
	/// </summary>
	VenturePack.stPackList 						m_curPackList;
	/// <summary>
	/// Monsters left to reveal in the current wave.
	/// </summary>
	int 										m_iMcount;
	/// <summary>
	/// Index in m_packMonster of the next monster to reveal, which also equals how many monsters
	/// have appeared.
	/// </summary>
	int											m_nAddMonsterCount;
	public float 								m_fMonsterRegenTime;
	/// <summary>
	/// Spawned, hidden monsters, kept in the exact order CallMonster reveals them.
	/// </summary>
	List<GameObject>							m_packMonster;
	public bool									m_bQuestFail = false;


	private static VenturePack instance;
	/// <summary>
	/// Finds the scene's VenturePack on first use and caches it. When none is active it logs an
	/// error and returns null.
	/// </summary>
	public static VenturePack GetInstance()
	{ 
		if(!instance) 
		{ 
			instance = Object.FindObjectOfType(typeof(VenturePack)) as VenturePack;
			if(!instance) 
			{ 
				Debug.LogError("There needs to be one active VenturePack script on a GameObject in your scene."); 
			} 
		} 
	   
		return instance; 
	} 

	// Use this for initialization
	void Start () 
	{
		m_PackList = new List<VenturePack.stPackList>();
		m_packMonster = new List<GameObject>();
		// Slot names must exist before parsing, because ParsingXml looks up elements by them.
		InitArray();
		LoadXmlPack();
	}

	void InitArray()
	{
		for( int index = 0; index < MAX_PACK; ++index )
		{
			// SumString forms the element names for each slot from a prefix and the 1-based slot
			// number.
			m_strID[ index ] = StringMng.GetInstance().SumString( "MID", index + 1);
			m_strTime[ index ] = StringMng.GetInstance().SumString( "MTime", index + 1);
			m_strCount[ index ] = StringMng.GetInstance().SumString( "MCount", index + 1);
			m_strSponTime[ index ] = StringMng.GetInstance().SumString( "MTimeR", index + 1);
		}
	}

	void LoadXmlPack()
	{
		TextAsset textAsset = (TextAsset)Resources.Load("xml/CombatPack");
		
		XmlDocument Data = new XmlDocument();
		// If the resource is missing, textAsset is null and reading its text throws.
		Data.LoadXml(textAsset.text);    
		
		ParsingXml(Data);
		
		Data.RemoveAll();
		Data = null;
	}

	void ParsingXml(XmlDocument data)
	{
		XmlElement xmlRoot = data.DocumentElement;
		XmlNodeList childNodes =  xmlRoot.ChildNodes;

		// Each child row adds its slots to the stPackList for its PackID, creating that list the
		// first time the ID appears. The header fields PackType, Cost, Type2 and Event are read
		// only from the first row of each ID.
		foreach( XmlElement childNode in childNodes )
		{
			VenturePack.stPackList sTemp = FindBeforePackList( int.Parse(childNode["PackID"].InnerText) );
			int	iGroup		= int.Parse(childNode["Group"].InnerText);
			// PackTypeII chooses the difficulty list that this row's slots go into: 0 is normal, 1
			// hard and 2 extreme.
			int	iPackType2	= int.Parse(childNode["PackTypeII"].InnerText);
			if( sTemp == null )
			{
				sTemp = new VenturePack.stPackList();
				sTemp.iPackID = int.Parse(childNode["PackID"].InnerText);
				sTemp.strType = childNode["PackType"].InnerText;
				sTemp.iCost = int.Parse(childNode["Cost"].InnerText);
				sTemp.strType2 = childNode["Type2"].InnerText;
				// Only the value 1 marks an event pack. Any other number clears the flag.
				if( int.Parse(childNode["Event"].InnerText) == 1 )
				{
					sTemp.bIsEvent = true;
				}
				else
				{
					sTemp.bIsEvent = false;
				}
			}
			// Slots must be numbered without gaps, because the first missing MID element ends the
			// row. A row with MID1 to MID3 and MID5 yields three entries.
			for(int i=0; i<MAX_PACK;++i)
			{
				if(childNode[m_strID[i]] == null)
				{
					break;
				}

				stPack info1;
				info1 = new VenturePack.stPack();
				// Parsing with the invariant culture keeps "1.5" readable on devices whose locale
				// uses a comma as the decimal separator.
				info1.fTime			= float.Parse(childNode[m_strTime[i]].InnerText, CultureInfo.InvariantCulture);
				info1.iMonsterID	= int.Parse(childNode[m_strID[i]].InnerText);
				info1.iCount		= int.Parse(childNode[m_strCount[i]].InnerText);
				info1.fRegenTime	= float.Parse(childNode[m_strSponTime[i]].InnerText, CultureInfo.InvariantCulture);
				info1.iGroup		= iGroup;
				info1.iIndex		= i;

				sTemp.AddList(info1, iPackType2 );
			}
			m_PackList.Add( sTemp );
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Polled every 2 s once all monsters have appeared. A monster counts as gone when its
	/// GameObject is inactive.
	/// </summary>
	void CalcMonsterLiveCount()
	{
		int nMonsterDeathCount = 0;
		foreach( GameObject targetMonster in m_packMonster )
		{
			// Stops at the first active monster, so the count reaches the list size only when
			// every monster is inactive.
			if( targetMonster.activeSelf == true )
				break;
			++nMonsterDeathCount;
		}

		if( nMonsterDeathCount >= m_packMonster.Count )
		{
			// Polling stops before the result is reported, so the success report is sent once.
			CancelInvoke( "CalcMonsterLiveCount" );
			if( NewTutorialMng.bRunning == true )
			{
				UIMng.GetInstance().ShowQuestSuccess(0,0,0,0,0,0,0,0,0, PanelResult.RESULT_TYPE.VENTURE);
			}
			else
			{
				int nKillBossMonster = 0;
				foreach( GameObject targetMonster in m_packMonster )
				{
					// A monster counts as a boss kill when it reports IsDeath and MoverTable marks
					// its mover ID as a boss.
					if( targetMonster.GetComponent<CMonster>().IsDeath() == true && MoverTable.GetInstance().IsBoss( targetMonster.GetComponent<CMonster>().GetMoverID() ) == true )
					{
						++nKillBossMonster;
					}
				}
				// A cleared pack reports success, with every queued monster counted as killed.
				DropGoldMng.GetInstance().SendFinishVenture( m_curPackList.iPackID, true, m_curPackList.m_curMode, m_packMonster.Count, nKillBossMonster );
			}
		}
	}

	public string GetCurVentureType()
	{
		return m_curPackList.strType;
	}

	/// <summary>
	/// Reports a loss once per run. m_bQuestFail blocks repeats until RunPack clears it, and
	/// nothing is sent before a pack was chosen. The tutorial branch sends nothing.
	/// </summary>
	public void ShowQuestFail()
	{
		if( m_bQuestFail == true || m_curPackList == null )
			return;

		m_bQuestFail = true;

		if( NewTutorialMng.bRunning == true )
		{
		}
		else
		{
			int nTotalKill = 0;
			int nKillBossKill = 0;
			// Only monsters that report IsDeath count toward the kill totals sent with the
			// failure.
			foreach( GameObject targetMonster in m_packMonster )
			{
				if( targetMonster.GetComponent<CMonster>().IsDeath() == true )
				{
					nTotalKill += 1;
					if( MoverTable.GetInstance().IsBoss( targetMonster.GetComponent<CMonster>().GetMoverID() ) == true )
						++nKillBossKill;
				}
			}
			
			DropGoldMng.GetInstance().SendFinishVenture( m_curPackList.iPackID, false, m_curPackList.m_curMode, nTotalKill, nKillBossKill );
		}
	}

	/// <summary>
	/// Stops all three timer chains and resets the counters to their idle value of -1. Spawned
	/// monsters stay in m_packMonster until ReleaseMonsterPackModel runs.
	/// </summary>
	public void CancelPack()
	{
		m_iMcount = -1;
		m_iCount = -1;
		m_iCurCount = -1;
		CancelInvoke( "StopInvoke" );
		CancelInvoke( "CallMonster" );
		CancelInvoke( "CalcMonsterLiveCount" );
	}

	/// <summary>
	/// The order of steps matters. Old models are destroyed first, then the pack and difficulty are
	/// selected, then ORDER or MIX reshapes the wave list. Only after that are monsters spawned and
	/// counted from the final list.
	/// </summary>
	public void InitPack(int id, int mode)
	{
		ReleaseMonsterPackModel();

		FindPackList(id, mode);
		if(m_curPackList.strType2.CompareTo("ORDER")==0)
		{
			// 2. 패킷 타입에 따라서 우물을 생성한다(i번째 패킷 컨트롤)
			OrderTypeGen();	
		}
		else if(m_curPackList.strType2.CompareTo("MIX")==0)
		{						
			MixTypeGen();
		}
		else
		{
			Debug.Log("VentureType2의 타입오류");
		}

		// Models spawn one per frame, so the queue keeps filling for several frames after InitPack
		// returns.
		StartCoroutine( PreLoadMonsterPackModel() );

		UIMng.GetInstance().ShowMonsterCountPanel( GetTotalMonster() );
	}

	/// <summary>
	/// Requires InitPack first. Starts the first wave immediately and resets the failure guard for
	/// the new run.
	/// </summary>
	public void RunPack()
	{
		m_iCount = m_curPackList.PackList.Count;
		m_iCurCount = 0;
		RunInvoke(m_curPackList.PackList[m_iCurCount]);
		m_bQuestFail = false;
	}

	/// <summary>
	/// Destroys every spawned monster and rewinds the reveal index, so a new pack starts at the
	/// front of the queue.
	/// </summary>
	public void ReleaseMonsterPackModel()
	{
		for( int index = 0; index < m_packMonster.Count; ++index )
		{
			GameObject.Destroy( m_packMonster[ index ].gameObject );
			m_packMonster[index] = null;
		}
		m_packMonster.Clear();
		m_nAddMonsterCount = 0;
	}

	IEnumerator PreLoadMonsterPackModel()
	{
		// Each monster gets a line-up depth 0.01 lower than the one before it: the first gets
		// -0.1, the second -0.11 and the third -0.12.
		float fLineUpZ = -0.1f;
		VentureLoader.Ventures venture = VentureLoader.GetInstance().GetVenture( m_curPackList.iPackID );
		// Without venture data for the pack no monsters are spawned, so CallMonster has nothing to
		// reveal.
		if( venture == null )
		{
			yield break;
		}

		// Monster level and enchant grade come from the venture's entry for the current
		// difficulty.
		int nMonsterLevel = venture.data[ m_curPackList.m_curMode ].iVentureLv;
		int nEnchantGrade = venture.data[ m_curPackList.m_curMode ].iEnchantGrade;
		for( int index = 0; index < m_curPackList.PackList.Count; ++index )
		{
			for( int monsterCount = 0; monsterCount < m_curPackList.PackList[ index ].iCount; ++monsterCount )
			{
				GameObject monster = ObjectMng.GetInstance().AddMonster( m_curPackList.PackList[ index ].iMonsterID, nMonsterLevel, nEnchantGrade );
				monster.GetComponent<IMover>().SetLineUpZ( fLineUpZ );
				// Monsters stay hidden until CallMonster activates them, in this same order.
				monster.SetActive( false );
				m_packMonster.Add( monster );
				fLineUpZ += -0.01f;
				yield return null;
			}
		}
	}

	/// <summary>
	/// Sums iCount over the current wave list, so after ORDER it counts only the chosen group.
	/// </summary>
	int GetTotalMonster()
	{
		int nCount = 0;
		foreach( VenturePack.stPack sPack in m_curPackList.PackList )
		{
			nCount += sPack.iCount;
		}
		return nCount;
	}

	// 랜덤으로 Order형을 선택하는 타입
	private void OrderTypeGen()
	{
		//그룹별의 몬스터를 넣는다.
		Dictionary<int, List<VenturePack.stPack> > groupMo = new Dictionary<int, List<VenturePack.stPack> >();
		// Buckets the entries by group, keeping their XML order within each group.
		foreach( VenturePack.stPack sPack in m_curPackList.PackList )
		{
			if( groupMo.ContainsKey( sPack.iGroup ) == false )
			{
				List<VenturePack.stPack> list = new List<VenturePack.stPack>();
				groupMo.Add( sPack.iGroup, list );
			}
			groupMo[ sPack.iGroup ].Add( sPack );
		}

		// 랜덤한 패킷을 뽑는다(OrderType만)
		int nPackCount = MersenTwister.RandomRange(0,groupMo.Count);
		// The draw is shifted by one to match group values that start at 1. Groups must be
		// numbered 1 to N, or the dictionary lookup throws KeyNotFoundException.
		nPackCount++;

		// A new stPackList replaces the current one, so the stored pack keeps all of its entries.
		// Only strType, iPackID and the mode are carried over.
		VenturePack.stPackList sPackAddr = new VenturePack.stPackList();
		sPackAddr.PackList = groupMo[ nPackCount ];
		sPackAddr.strType = m_curPackList.strType;
		sPackAddr.iPackID = m_curPackList.iPackID;
		sPackAddr.m_curMode = m_curPackList.m_curMode;
		m_curPackList = sPackAddr;
	}

	// 랜덤으로 몬스터를 섞어서 나타나게 하는 타입
	private void MixTypeGen()
	{
		// Draws random indices and keeps only unseen ones until max distinct indices are held. The
		// list is then rebuilt in the drawn order.
		int max = m_curPackList.PackList.Count;
		List<int> listTemp = new List<int>();
		int tempNum;

		while( true )
		{
			tempNum = MersenTwister.RandomRange(0,max);

			bool isIn = true;
			foreach( int temp in listTemp )
			{
				if( tempNum == temp )
				{
					isIn = false;
					break;
				}
			}
			if( isIn == true )
			{
				listTemp.Add( tempNum );
			}

			if( listTemp.Count == max )
				break;
		}

		List<VenturePack.stPack> listAddr = new List<VenturePack.stPack>();

		for( int index = 0; index < max; ++index )
		{
			listAddr.Add( m_curPackList.PackList[ listTemp[ index ] ] );
		}

		// Assigning a new list changes only the PackList alias. The per-difficulty lists keep
		// their file order for the next InitPack.
		m_curPackList.PackList = listAddr;
	}

	private void WaveSelect()
	{
		int tempmax = m_curPackList.PackList.Count;
		int rtemp = MersenTwister.RandomRange(0,tempmax);
		VenturePack.stPack info = m_curPackList.PackList[rtemp];
		VenturePack.stPackList sPackAddr = new VenturePack.stPackList();
		sPackAddr.iCost = m_curPackList.iCost;
		sPackAddr.iPackID = m_curPackList.iPackID;
		sPackAddr.strType = m_curPackList.strType;
		sPackAddr.PackList = new List<VenturePack.stPack>();
		sPackAddr.PackList.Add( info );
		m_curPackList = sPackAddr;
	}

	//몬스터를 실제 Invoke하는 곳
	public void StopInvoke()
	{
		// Fires once per wave. It starts revealing the current wave, cancels its own repeat, then
		// schedules the next wave until m_iCount reaches zero.
		SetMonster(m_curPackList.PackList[m_iCurCount].iMonsterID, m_curPackList.PackList[m_iCurCount].iCount);
		CancelInvoke("StopInvoke");
		m_iCurCount++;
		m_iCount--;

		if( m_iCount != 0 )
			RunInvoke(m_curPackList.PackList[m_iCurCount]);
	}

	/// <summary>
	/// The first wave starts at once. Each later wave waits for the previous wave's reveal span
	/// plus its own fTime. A previous wave of 5 monsters every 2 s, with fTime 3, gives 5*2+3 = 13
	/// s.
	/// </summary>
	public void RunInvoke(VenturePack.stPack pack)
	{
		float fTime;
		if(m_iCurCount == 0)
			fTime = 0;
		else
		{
			fTime = m_curPackList.PackList[m_iCurCount -1].iCount * m_curPackList.PackList[m_iCurCount -1].fRegenTime ;
			fTime += m_curPackList.PackList[m_iCurCount].fTime;
		}
		//몬스터 리젠, 몬스터 리젠 시간, 몇초마다 리젠
		InvokeRepeating("StopInvoke", fTime, fTime);
	}

	/// <summary>
	/// Begins revealing Mcount monsters, one every fRegenTime of the current wave. The first
	/// appears after one interval.
	/// </summary>
	public void SetMonster(int iID, int Mcount)
	{
		m_iMcount = Mcount;

		InvokeRepeating("CallMonster", m_curPackList.PackList[m_iCurCount].fRegenTime, m_curPackList.PackList[m_iCurCount].fRegenTime);
	}

	/// <summary>
	/// Activates the next queued monster and resumes its movement. The entry at m_nAddMonsterCount
	/// must already be spawned.
	/// </summary>
	public void CallMonster()
	{
		// 등장.
		m_packMonster[ m_nAddMonsterCount ].SetActive( true );
		m_packMonster[ m_nAddMonsterCount ].GetComponent<IMover>().ContinueMove();

		++m_nAddMonsterCount;
		UIMng.GetInstance().SetMonsterCount(m_nAddMonsterCount);
		m_iMcount--;
		
		// 이전 리스트 색인이 넘어간경우 꺼주어야함
		if( m_iMcount <= 0 )
		{
			// Ends this wave's reveals once its count runs out.
			CancelInvoke("CallMonster");
			
		}

		// 풀림 완료 체크
		if( m_nAddMonsterCount == GetTotalMonster() )
		{
			// After the last monster appears, clear checks start 2 s later and repeat every 2 s.
			InvokeRepeating( "CalcMonsterLiveCount", 2.0f, 2.0f );
		}

		
	}

	/// <summary>
	/// Selects the first pack with the ID and points its PackList at the list for the mode. An
	/// unknown ID only logs a message and leaves m_curPackList as it was.
	/// </summary>
	private void FindPackList( int id, int mode )
	{
		foreach(VenturePack.stPackList sTemp in m_PackList)
		{
			if(sTemp.iPackID == id)
			{
				sTemp.SetPackList( mode );
				m_curPackList = sTemp;
				
				return;
			}
		}
		Debug.Log("Not Found Pack");
	}

	// 전 리스트 중 검색
	VenturePack.stPackList FindBeforePackList( int id )
	{
		foreach(VenturePack.stPackList sTemp in m_PackList)
		{
			if(sTemp.iPackID == id)
			{
				return sTemp;
			}
		}
		return null;
	}

	/// <summary>
	/// A pack is open only when its cost is strictly below CollectionMng's mobility value. A cost
	/// of 5 with mobility 5 gives false, and unknown IDs also give false.
	/// </summary>
	public bool IsActiveEnable( int id )
	{
		foreach(VenturePack.stPackList sTemp in m_PackList)
		{
			if(sTemp.iPackID == id)
			{
				//Mobilty mo보다 크면 오픈 안돼
				if( sTemp.iCost < CollectionMng.GetInstance().GetMobilty() )
				{
					return true;		//활성되면 true
				}
				else
				{
					return false;
				}
			}
		}
		return false;
	} 

	// 전리품 출력을 위한 PackList Return.
	public VenturePack.stPackList GetVenturePack( int id )
	{
		foreach(VenturePack.stPackList sTemp in m_PackList)
		{
			if(sTemp.iPackID == id)
			{
				return sTemp;
			}
		}
		return null;
	}

	/// <summary>
	/// Collected gear experience entries, each the _ht2 of a GEAREXP, sent together in one batch.
	/// </summary>
	ArrayList		m_gearExp = new ArrayList();

	public void AddGearExp(int nFloor, int nHandle, int nExp)
	{
		GEAREXP Temp = new GEAREXP( nFloor, nHandle, nExp );
		
		m_gearExp.Add( Temp._ht2 );
	}
	
	/// <summary>
	/// Sends all collected entries with the venture key and clears the list right after the send
	/// call.
	/// </summary>
	public void SendAllGearExp()
	{
		CS_GEAREXPS p = new CS_GEAREXPS( m_gearExp, GameMng.m_VentureKEY );
		ConnectMng.GetInstance().SendPacket( p, new string[] { "SC_GEAREXPS" } );
		m_gearExp.Clear();
	}
}
