/*
 * Counts down 60 seconds from Init and writes the remaining whole seconds into Label_Message using
 * string 1622. It calls GameMng.CloseQuit when time runs out.
 */
using UnityEngine;

public class OverLookWindow : MonoBehaviour {

	private const float fTimeLeft = 60;
	private static OverLookWindow instance;

	private System.DateTime dAutoExit;
 
	//Text
	private GameObject m_Label;
	private GameObject m_OverLookMng;
	
	private bool bExit;

	public static OverLookWindow GetInstance()
	{
		if (!instance)
		{
			instance = FindObjectOfType(typeof(OverLookWindow)) as OverLookWindow;
			if (!instance)
				Debug.LogError("There needs to be one active OverLookWindow script on a GameObject in your scene.");
		}
		
		return instance;
	}
	
	void Awake() {
		m_Label = transform.FindChild("Label_Message").gameObject;
	}

	// Use this for initialization
	void Start () {

	}
	
	public void Init(GameObject overlookMng) {
		bExit = false;
		dAutoExit = System.DateTime.Now;
		m_OverLookMng = overlookMng;
	}

	// Update is called once per frame
	void Update () {
		// bExit keeps CloseQuit from being called more than once.
		if (bExit) return;
		System.TimeSpan tp = System.DateTime.Now - dAutoExit;
		if (tp.TotalSeconds > fTimeLeft) {
			bExit = true;
			GameMng.CloseQuit();
			return;
		}
		// For example, 12.7 s elapsed shows 60 - 12 = 48.
		int time = (int)fTimeLeft - (int)tp.TotalSeconds;

		m_Label.GetComponent<UILabel>().text = StringMng.GetInstance().Get(1622, new string[] { time.ToString() });
	}

	void OnDestroy() {
		
	}
}
