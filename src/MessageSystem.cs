/*
 * Shows a system notice: it slides the panel in with the text and plays a sound, then hides
 * through SceneMng after three seconds. strBefore keeps the shown text for IsSamemessage until the
 * panel hides.
 */
using UnityEngine;

public class MessageSystem : MonoBehaviour {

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
		// Dropping the older timer gives each new message the full three seconds.
		CancelInvoke ("HidePanel");
		this.transform.GetComponent<TweenPosition> ().Reset();
		this.transform.GetComponent<TweenPosition> ().Play(true);
		
		this.transform.FindChild("Label").GetComponent<UILabel>().text = msg;
		this.Invoke ("HidePanel", 3.0f);
		strBefore = msg;
		SoundMng.GetInstance ().PlaySound ("sys_message");
	}
	
	private void HidePanel()
	{
		SceneMng.GetInstance ().HideSystemMessage ();
		strBefore = string.Empty;
	}
}
