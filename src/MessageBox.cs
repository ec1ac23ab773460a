/*
 * Runs a modal box whose Background fades in while its Panel scales in. OK quits through GameMng.
 * Cancel plays both tweens in reverse and removes the panel only after both tweens have reported
 * finishing through OnHide.
 */
using UnityEngine;

public class MessageBox : MonoBehaviour {
	
	private int m_nDestroyCount;
	private TweenAlpha tweenAlpha;
	private TweenScale tweenScale;
	
	/// <summary>
	/// Clears the finish receivers that OnCancel sets and disables both tweens, so showing the box
	/// again sends no OnHide.
	/// </summary>
	private void InitMessageBox() {
		tweenAlpha.eventReceiver = null;
		tweenScale.eventReceiver = null;
		tweenAlpha.enabled = false;
		tweenScale.enabled = false;
	}
	
	void Awake() {
		// Centres the box at world X and Y zero and keeps its Z.
		Vector3 vPos = transform.position;
		vPos.x = vPos.y = 0.0f;
		transform.position = vPos;
		
		tweenAlpha = transform.FindChild("Background").gameObject.GetComponent<TweenAlpha>();
		tweenScale = transform.FindChild("Panel").gameObject.GetComponent<TweenScale>();
		InitMessageBox();
		InitLabel();
	}
	
	void InitLabel() {
		transform.FindChild("Panel").FindChild("Button-OK").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1000);
		transform.FindChild("Panel").FindChild("Button-CANCEL").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1001);
		transform.FindChild("Panel").FindChild("Label_Message").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1031);
	}
	
	public void ShowMessageBox()
	{
		// Restarts the count of finished hide tweens that OnHide waits on.
		m_nDestroyCount = 0;
		tweenAlpha.Play(true);
		tweenScale.Play(true);
	}
	
	public bool IsShow()
	{
		return false;
	}
	
	void Start() {
	}
	
	void Update() {
	}
	
	public void OnOK()
	{
		GameMng.CloseQuit();
	}
	
	public void OnCancel()
	{
		tweenAlpha.eventReceiver = this.gameObject;
		tweenAlpha.callWhenFinished = "OnHide";
		tweenAlpha.Play(false);
		
		tweenScale.eventReceiver = this.gameObject;
		tweenScale.callWhenFinished = "OnHide";
		tweenScale.Play(false);
	}
	
	/// <summary>
	/// Each of the two tweens reversed in OnCancel calls this once. When the count reaches 2, both
	/// animations are done, so the panel is reset and removed once, not after the first tween.
	/// </summary>
	void OnHide() {
		m_nDestroyCount++;
		
		if (m_nDestroyCount >= 2) {
			InitMessageBox();
			GameMng.RemoveExistPanel();
		}
	}
}
