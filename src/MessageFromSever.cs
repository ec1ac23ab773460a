/*
 * Shows a server notice by restarting its slide-in and label fade tweens from the beginning and
 * playing a sound. SceneMng hides it ten seconds later. strBefore holds the shown text for
 * IsSamemessage until it hides.
 */
using UnityEngine;

public class MessageFromSever : MonoBehaviour {
	
	private string strBefore = string.Empty;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public bool IsSamemessage(string newMessage)
	{
		return (strBefore.CompareTo (newMessage) == 0);
	}
	
	public void SetData(string msg)
	{
		// Cancelling the pending hide first means a new message gets a full ten seconds, instead
		// of being hidden early by the previous message's timer.
		CancelInvoke ("HidePanel");
		this.transform.GetComponent<TweenPosition> ().Reset();
		this.transform.GetComponent<TweenPosition> ().Play(true);
		
		this.transform.FindChild("Label").GetComponent<UILabel>().text = msg;
		this.transform.FindChild("Label").GetComponent<TweenAlpha> ().Reset();
		this.transform.FindChild("Label").GetComponent<TweenAlpha> ().Play(true);	
		this.Invoke ("HidePanel", 10.0f);
		strBefore = msg;
		SoundMng.GetInstance ().PlaySound ("sys_message");
	}
	
	private void HidePanel()
	{
		SceneMng.GetInstance ().HideMessageFromSever ();
		// Clearing the remembered text means IsSamemessage no longer matches the last notice once
		// the panel is gone.
		strBefore = string.Empty;
	}
}
