/*
 * Drives the reconnect panel's spinner and button through static flags shared with the network
 * code. OnReConnect dials the login or game server and shows the spinner. If five seconds pass
 * before GameMng.bReconnect is cleared, Update brings the button back. OnSendReLogin sends a
 * relogin packet and starts a second five-second timer. OnReSussPacket stops that timer and
 * resends the packet Init stored, while a timeout shows a message box instead.
 */
using UnityEngine;

public class ReConnectPanel : MonoBehaviour
{
    /// <summary>
    /// Packet text saved by Init and resent after a successful relogin; an empty string means there
    /// is nothing to resend.
    /// </summary>
    public static string ReSendPacket = null;
    public GameObject m_span = null;
    public GameObject m_Button = null;
    private System.DateTime dStart;
    /// <summary>
    /// True while a relogin answer is awaited, timed from dReLoginStart; Update times it out.
    /// </summary>
    public static bool m_bReAgainReConnect = false;
    public static System.DateTime dReLoginStart;
    public static bool m_bGameServerConnect = false;

    // Use this for initialization
    void Start()
    {
        m_span.SetActive(false);
        m_bReAgainReConnect = false;
        transform.FindChild("Button").FindChild("Text").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1608);
        transform.FindChild("Button").FindChild("Notice").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1609);
    }

    // Update is called once per frame
    void Update()
    {
        // A forced disconnect hides both the spinner and the button and skips both timeouts on
        // every frame.
        if (GameMng.m_bForceDis)
        {
            m_span.SetActive(false);
            m_Button.SetActive(false);
            return;
        }

        if (m_bReAgainReConnect)
        {
            // The test is strictly greater: for a start at t, a frame at t+5.2s gives 5.2 and
            // fires, while a frame at exactly t+5.0s does not.
            if ((System.DateTime.Now - dReLoginStart).TotalSeconds > 5)
            {
                m_bReAgainReConnect = false;
                SceneMng.GetInstance().HideReConnect();
                Util.CustomLog("ReConnect 5 second");
                SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1172), SceneMng.GetInstance().m_GameMng, "ReConnect");
                return;
            }
        }

        if (GameMng.bReconnect)
        {
            //reconnect 버튼 누르고 5초 지나도 응답없으면 버튼 다시 켜줌.
            if ((System.DateTime.Now - dStart).TotalSeconds > 5)
            {
                m_span.SetActive(false);
                m_Button.SetActive(true);
                GameMng.bReconnect = false;
            }
        }

    }

    public static void OnSendReLogin()
    {
        // Without a game-server connection no packet is sent, but the timer still starts, so
        // Update shows the failure message five seconds later.
        if (!m_bGameServerConnect)
        {
            m_bReAgainReConnect = true;
            dReLoginStart = System.DateTime.Now;
            SceneMng.GetInstance().HideReConnect();
            return;
        }

        if (TOOSocket.GetInstance().Sock == null || TOOSocket.GetInstance().Sock.ClientSocket == null || !TOOSocket.GetInstance().Sock.IsConnected)
        {
            Util.CustomLog("OnSendReLogin Sock NULL");
            SceneMng.GetInstance().HideReConnect();
            SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1172), SceneMng.GetInstance().m_GameMng, "ReConnect");
            return;
        }
        Util.CustomLog("OnSendReLogin");
        int nPlayerKey = GameMng.nPlayerKey;

        CS_RELOGIN packet = new CS_RELOGIN(nPlayerKey);
        SendJSon.Instance.SendData(TOOSocket.GetInstance().Sock, packet._ht);

        // OnReSussPacket clears this; otherwise Update reports failure after five seconds.
        m_bReAgainReConnect = true;
        dReLoginStart = System.DateTime.Now;
    }

    /// <summary>
    /// Resets to the idle state with the button shown and remembers sp for a later resend.
    /// </summary>
    public void Init(string sp)
    {
        GameMng.bReconnect = false;
        m_bReAgainReConnect = false;
        m_span.SetActive(false);
        m_Button.SetActive(true);
        ReSendPacket = sp;
        Util.CustomLog("Init : " + ReSendPacket);
    }

    public static void OnReSussPacket()
    {
        m_bReAgainReConnect = false;
        Util.CustomLog(ReSendPacket);
        {
            if (ReSendPacket.CompareTo(string.Empty) != 0)
            {
                SendJSon.Instance.ReSendData(TOOSocket.GetInstance().Sock, ReSendPacket);
            }
        }

        SceneMng.GetInstance().HideReConnect();
    }

    public void OnReConnect()
    {
        // When m_bGameServerConnect is false, the login server is dialled instead of the game
        // server.
        if (!m_bGameServerConnect)
        {
            dStart = System.DateTime.Now;
            GameMng.bReconnect = true;
            TOOSocket.GetInstance().ConnectLoginServer(GameMng.m_sLoginIp, GameMng.m_nLoginPort);
            m_Button.SetActive(false);
            m_span.SetActive(true);
            return;
        }

        dStart = System.DateTime.Now;
        GameMng.bReconnect = true;
        TOOSocket.GetInstance().ConnectGameServer(GameMng.m_sGameIp, GameMng.m_nPort);
        Util.CustomErrorLog("OnReConnect " + GameMng.m_sGameIp + " " + GameMng.m_nPort);
        m_Button.SetActive(false);
        m_span.SetActive(true);
    }
}
