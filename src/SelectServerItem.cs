/*
 * One row in the server selection list. Init stores the server record and fills the row's labels.
 * Awake routes button clicks to OnSelectServer. That method records the choice and sets the player
 * key. It sends a close packet over the login socket if it is connected, then connects to the
 * chosen game server.
 */
using UnityEngine;

public class SelectServerItem : MonoBehaviour
{
    /// <summary>
    /// Every field is kept as a string, and keyid and port are parsed to integers only when the row
    /// is selected.
    /// </summary>
    public struct InfoServer
    {
        public string groupname;
        public string state;
        public string ip;
        public string port;
        public string usercount;
        public string ver;
        public string keyid;
        public string nick;
        public string lv;
        public string logouttime;
    }

    /// <summary>
    /// Holds the default value until Init runs. Since it is a struct, GetInfoServer hands out a
    /// copy.
    /// </summary>
    InfoServer m_InfoServer;

    public InfoServer GetInfoServer()
    {
        return m_InfoServer;
    }
    public string GetUserNick()
    {
        return m_InfoServer.nick;
    }
    public string GetUserCount()
    {
        return m_InfoServer.usercount;
    }
    public string GetUserKey()
    {
        return m_InfoServer.keyid;
    }
    void Awake()
    {
        // The NGUI UIButtonMessage sends the named method to this object when the child Button is
        // clicked.
        transform.FindChild("Button").GetComponent<UIButtonMessage>().target = gameObject;
        transform.FindChild("Button").GetComponent<UIButtonMessage>().functionName = "OnSelectServer";
    }

    void OnSelectServer()
    {
        SelectServer.SelectServerInfo = m_InfoServer;
        // int.Parse throws FormatException if keyid is empty or not numeric, which stops the
        // connection attempt.
        GameMng.nPlayerKey = int.Parse(m_InfoServer.keyid);
        if (TOOSocket.GetInstance().LogInSocket.IsConnected == true)
        {
            // Closes the login session before switching to the game server connection.
            CL_CLOSE packet = new CL_CLOSE ();
            SendJSon.Instance.SendData(TOOSocket.GetInstance().LogInSocket, packet._ht);
        }
        TOOSocket.GetInstance().ConnectGameServer(m_InfoServer.ip, int.Parse(m_InfoServer.port));
    }

    public void Init(int nNumber, InfoServer info)
    {
        m_InfoServer = info;
        // For example, number 3 and group "East" produce "Server3 : East".
        transform.FindChild("Button").FindChild("Label-Info").GetComponent<UILabel>().text = "Server" + nNumber + " : " + m_InfoServer.groupname;
        transform.FindChild("Button").FindChild("Label-Nick").GetComponent<UILabel>().text = m_InfoServer.nick;
        transform.FindChild("Button").FindChild("Label-Lavel").GetComponent<UILabel>().text = m_InfoServer.lv + "Lv";
        transform.FindChild("Button").FindChild("Label-Status").GetComponent<UILabel>().text = m_InfoServer.state;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
