/*
 * Watches how long the player has been in a game outside the tutorial, restarting the timer while
 * either condition fails. After 1800 s (30 minutes) it shows the overlook window once at a random
 * local position and hands it this object. It stays silent until Reset or ReStart.
 */
using UnityEngine;

//Defense는 방치를 오바해도 된다. 
//일정 시간 후에 방치를 했다는 마음을 남기고 종료하게 하려한다.

public class OverLookMng : MonoBehaviour {

	private const float fOverLookShowTime = 1800.0f;
	private System.DateTime dStart;
	private bool bStartCounter;

	public GameObject m_OverLookWindow;

	void Awake() {
		m_OverLookWindow.SetActive(false);
	}

	// Use this for initialization
	void Start () {
		Reset ();
	}
	
	private void OnContinue() {
		m_OverLookWindow.SetActive(false);
		Reset();
	}

	/// <summary>
	/// Restarts the timer but, unlike Reset, leaves the window as it is.
	/// </summary>
	public void ReStart() {
		bStartCounter = false;
		dStart = System.DateTime.Now;
	}

	public void Reset() {
		m_OverLookWindow.SetActive(false);
		bStartCounter = false;
		dStart = System.DateTime.Now;
	}

	void Update () {
		if (bStartCounter) return;
		if (NewTutorialMng.bRunning || !GameMng.m_bInGame) {
			dStart = System.DateTime.Now;
			return;
		}

		System.TimeSpan tp = System.DateTime.Now - dStart;
		if (tp.TotalSeconds > fOverLookShowTime) {
			bStartCounter = true;
			m_OverLookWindow.SetActive(true);
			Vector3 opos = m_OverLookWindow.transform.localPosition;
			// Offsets are measured back from zero. For example, an x roll of 100 gives -147.
			opos.x = Util.GetInstance().xRandomF(247f) - 247f;
			opos.y = Util.GetInstance().xRandomF(394f) - 394f;
			opos.z = -900f;
			m_OverLookWindow.transform.localPosition = opos;
			m_OverLookWindow.GetComponent<OverLookWindow>().Init(gameObject);
		}
	}

	void OnDestroy() {

	}
}
