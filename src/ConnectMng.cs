/*
 * Tracks one pending request at a time. Sending records which reply packet names end the wait,
 * notes the time and shows a connecting indicator. PacketProcess ends the wait when a matching
 * reply arrives, and Update ends it after 15 seconds; both hide the indicator through the Hide
 * coroutine. A new send replaces any earlier wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ConnectMng : MonoBehaviour
{
	static ConnectMng instance;
	public static ConnectMng GetInstance()
	{
		if(!instance)
		{
			instance = FindObjectOfType(typeof(ConnectMng)) as ConnectMng;
			if (!instance)
			{
				Debug.LogError ("There needs to be one active ConnectMng script on a GameObject in your scene.");
			}
		}
		return instance;
	}

	void Awake()
	{
		
	}
	
	void Start () 
	{
	}
	
	private bool m_bProcess;
	
	private float m_startTime;
	
	private List<string> m_strRecivePacket = new List<string>();
	
	/// <summary>
	/// Null names are skipped. The indicator is shown only when the socket is connected, but the
	/// data is sent either way.
	/// </summary>
	public void SendPacket(PacketWorker p, params string[] strRecivePacket)
	{
		Util.CustomLog("SendPacket SEND_" + p.ToString ());

		m_strRecivePacket.Clear();
		m_startTime = Time.time;
		m_bProcess = true;

		if (  TOOSocket.GetInstance().Sock != null &&  TOOSocket.GetInstance().Sock.ClientSocket != null &&  TOOSocket.GetInstance().Sock.IsConnected  )
		{
			SceneMng.GetInstance().ShowConnect();
		}
		
		for (int i = 0; i < strRecivePacket.Length; i++)
		{
			if (strRecivePacket[i] != null)
			{
				m_strRecivePacket.Add(strRecivePacket[i]);	
			}
		}

		SendJSon.Instance.SendData(  TOOSocket.GetInstance().Sock, p._ht );
	}
	
	/// <summary>
	/// The wait is set up only if the login socket is connected; the packet is passed to SendData
	/// regardless.
	/// </summary>
	public void SendPacketToMaster(PacketWorker p, params string[] strRecivePacket)
	{

		// 로그인 소켓으로 변경 
		if (TOOSocket.GetInstance().LogInSocket.IsConnected)
		{
			Debug.Log ("SEND_" + p.ToString());
			// 패킷을 보내는데 필요한 작업들을 한다.
			m_strRecivePacket.Clear();
			m_startTime = Time.time;
			m_bProcess = true;

			SceneMng.GetInstance().ShowConnect();

			for (int i = 0; i < strRecivePacket.Length; i++)
			{
				m_strRecivePacket.Add(strRecivePacket[i]);
			}
		}

		SendJSon.Instance.SendData( TOOSocket.GetInstance().LogInSocket, p._ht );
	}

	// 패킷이 들어왔을때 그 들어온 패킷으로 검색을 해서.
	// 이미 셋팅되 있던 패킷과 같으면 패킷을 다 받은 것으로 처리.
	// 패킷 도착했다는 아이콘을 꺼줌.
	public void PacketProcess(string strRecivePacket)
	{
		// 프로세스가 있을때만 검색
		if (m_bProcess)
		{
			int i = 0;

			// 모든 패킷을 검색한다.	
			for(i = 0; i < m_strRecivePacket.Count; i++)
			{
				// If comparing one entry throws, its index is logged and the search moves on to
				// the next entry.
				try
				{
					if (m_strRecivePacket[i].Equals(strRecivePacket))
					{
						// SC_BRIDAFEN_MAKE_TRANSACTION clears the list but leaves m_bProcess set, so
						// its indicator stays up until the 15-second timeout in Update.
						if (m_strRecivePacket[i].Equals("SC_BRIDAFEN_MAKE_TRANSACTION") == false)
						{
							m_bProcess = false;
							// 표시.
							float dt = Time.time - m_startTime;
							// A reply that comes back within half a second keeps the indicator up
							// for 0.2 seconds more; slower replies hide it with no extra delay.
							if (dt < 0.5f)
							{
								StartCoroutine(Hide(0.2f));
							}
							else
							{
								StartCoroutine(Hide(0.0f));
							}
						}
						
						m_strRecivePacket.Clear();
						break;
					}
				}
				catch(System.Exception)
				{
					Util.CustomLog("m_strRecivePacket Exception = " + i );
				}
			}
		}
	}

	public void ShowConnectFailMessageBox()
	{
		if( UIMng.IsVailed() )
		{
			UIMng.GetInstance().m_panelPurchaseing.SetActive(false);
			UIMng.GetInstance().m_panelDisable.SetActive(false);
		}

		SceneMng.GetInstance().ShowMessageBox ( StringMng.GetInstance().Get(StringMng.CONTANT_300_1172), SceneMng.GetInstance().m_GameMng, "ReConnect" );
	}
	
	//--------------------------------------------------------------
	void Update() 
	{
		// After 15 seconds with no matching reply, the indicator is hidden and the wait is
		// dropped.
		if (m_bProcess)
		{
			// 프로세스가 진행중입니다.
			float dt = Time.time - m_startTime;
			if (dt > 15.0f)
			{
				StartCoroutine(Hide(0.0f));
				m_bProcess = false;
			}
		}

	}
	
	/// <summary>
	/// Waits the given number of seconds, then hides the connecting indicator.
	/// </summary>
	public IEnumerator Hide(float fShowTime)
	{
		yield return new WaitForSeconds(fShowTime);
		SceneMng.GetInstance().HideConnect();
	}

}
