/*
 * Shows a revenge target's level, name, resources and hero counts, then counts down and requests
 * the attack on its own when the count reaches zero. SetAttackData only stores values and raises
 * m_updateFlag. The next Update copies them into the labels found in Start and restarts a
 * one-second repeating timer. OnAttack asks the server whether the attack is allowed, while
 * AttackCancel sends an attack-end packet and closes the panel, which stops the timer.
 */
using UnityEngine;


public class RevangeInfo : MonoBehaviour {
	/// <summary>
	/// The number of seconds the countdown starts from each time new data arrives.
	/// </summary>
	const int		CANCELTIME		= 30;
	private Transform	m_Cancel;
	private Transform	m_Attack;
	private Transform	m_Close;
	private Transform	m_LBLevel;
	private Transform	m_LBName;
	private Transform	m_LBGold;
	private Transform	m_LBFood;
	private Transform	m_LBHero;
	private Transform	m_LBTime;
	
	// Data
	private	int		m_level;
	private string	m_name;
	private int 	m_gold;
	private	int		m_food;
	private int		m_key;
	private	int		m_rKey;
	private	int		m_rp = 0;
	private int m_ur;
	private int m_sr;
	private int m_r;
	private int m_n;
	/// <summary>
	/// Set by SetAttackData and cleared by Update, so the labels are written on the main loop.
	/// Update never runs before Start, so the label fields exist by then.
	/// </summary>
	private bool m_updateFlag = false;
	private int		m_time = 0;
	
	void Awake()
	{
		UIMng.AddTweenScale(gameObject, 0.2f);
	}

	void Start()
	{
		m_Cancel	= transform.FindChild("Button-Cancel");
		m_Attack	= transform.FindChild("Button-Attack");
		m_Close		= transform.FindChild("Button-Close");
		m_Cancel.GetComponentInChildren<UIButtonMessage>().target	= gameObject;
		m_Attack.GetComponentInChildren<UIButtonMessage>().target	= gameObject;
		m_Close.GetComponentInChildren<UIButtonMessage>().target	= gameObject;
		
		InitLabel();
		UIMng.TweenScaleReset(gameObject);
	}
	
	void InitLabel()
	{
		m_Attack.GetComponentInChildren<UILabel>().text		= StringMng.GetInstance().Get(1044);
		m_Cancel.GetComponentInChildren<UILabel>().text		= StringMng.GetInstance().Get(1122);
		transform.FindChild("Label-Title").GetComponentInChildren<UILabel>().text			= StringMng.GetInstance().Get(1054);
		transform.FindChild("Label-Resourec-s").GetComponentInChildren<UILabel>().text		= StringMng.GetInstance().Get(1047);
		transform.FindChild("Label-Hero-s").GetComponentInChildren<UILabel>().text			= StringMng.GetInstance().Get(1048);
		
		m_LBLevel	= transform.FindChild("Label-Level");
		m_LBName	= transform.FindChild("Label-Name");
		m_LBGold	= transform.FindChild("Label-Gold");
		m_LBFood	= transform.FindChild("Label-Food");
		m_LBHero	= transform.FindChild("Label-Hero");
		m_LBTime	= transform.FindChild("Label-Time");
	}

	public void SetAttackData( int rkey, int level, string name, int rp, int gold, int food, int key, int ur, int sr, int r, int n )
	{
		m_rKey	= rkey;
		m_level	= level;
		m_name	= name;
		m_rp	= rp;
		m_gold	= gold;
		m_food	= food;
		m_key	= key;
		m_ur = ur;
		m_sr = sr;
		m_r = r;
		m_n = n;
		
		m_updateFlag	= true;
		
		// Stores the target key in PlayerPrefs under "OTHER_KEY", where it outlives this panel.
		PlayerPrefs.SetInt("OTHER_KEY", m_key);
	}
	
	public void AttackCancel()
	{
		CS_ATTACK_END attackEnd	= new CS_ATTACK_END(m_key);
		SendJSon.Instance.SendData(TOOSocket.GetInstance().Sock, attackEnd._ht);
		ClosePanel();
	}

	public void OnAttack()
	{
		CS_ABLE_ATTACK data = new CS_ABLE_ATTACK("REVENGE",m_key);
		ConnectMng.GetInstance().SendPacket( data, "SC_ABLE_ATTACK" );
	}

	public void OnRevangeStart()
	{                 
		CS_REVENGE_START packet		= new CS_REVENGE_START(m_rKey, m_key, m_level, m_rp, m_gold, m_food, m_name, AttackSelectUI.m_nSupportPlayerKey);
		SendJSon.Instance.SendData(TOOSocket.GetInstance().Sock, packet._ht);
	}
	
	/// <summary>
	/// Cancels the countdown so that it cannot fire OnAttack after the panel is hidden.
	/// </summary>
	void ClosePanel()
	{
		CancelInvoke("SetResetTimeLable");
		UIMng.GetInstance().HideRevangeInfo( true );
	}
	
	void Update()
	{
		if( m_updateFlag == true )
		{
			m_LBLevel.GetComponentInChildren<UILabel>().text	= StringMng.GetInstance().Get(1042, new string[] { m_level.ToString() } );
			m_LBGold.GetComponentInChildren<UILabel>().text		= Util.GetInstance().GetNumberFormat( m_gold );
			m_LBFood.GetComponentInChildren<UILabel>().text		= Util.GetInstance().GetNumberFormat( m_food );
			m_LBName.GetComponentInChildren<UILabel>().text		= m_name;
			m_LBHero.GetComponentInChildren<UILabel>().text		= StringMng.GetInstance().Get(1259, new string[] { m_r.ToString(), m_ur.ToString(), m_n.ToString(), m_sr.ToString()} );

			m_updateFlag = false;
			m_time = CANCELTIME;

			SetTimeLabel();

			// Cancelling first keeps only one timer running when new data arrives during a
			// countdown; otherwise the ticks would double up.
			CancelInvoke("SetResetTimeLable");
			InvokeRepeating("SetResetTimeLable", 1.0f, 1.0f);
		}
	}
	
	/// <summary>
	/// Example: m_time starts at 30 and is shown. After 30 ticks it reaches 0, the label shows 0,
	/// the timer stops and OnAttack sends the attack request without any button press.
	/// </summary>
	void SetResetTimeLable()
	{
		m_time --;
		SetTimeLabel();
		if( m_time <= 0 )
		{
			CancelInvoke("SetResetTimeLable");
			OnAttack();
		}
	}
	
	void SetTimeLabel()
	{
		m_LBTime.GetComponentInChildren<UILabel>().text		= StringMng.GetInstance().Get(1051, new string[] { m_time.ToString(), m_name } );
	}
}
