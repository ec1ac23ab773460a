/*
 * Shows a message and fits the Background's Y scale to the label's line count.
 */
using UnityEngine;

public class MessageBox_None : MonoBehaviour {

	private float m_fFontWidth = 40;
	public void InitControl(string msg)
	{
		UILabel label = transform.FindChild ("Label").GetComponent<UILabel> ();
		Transform bg = transform.FindChild ("Background");
		
		// Drops one trailing newline so it does not count as an extra line. msg must be non-empty,
		// because its last character is read.
		if (msg [ msg.Length - 1 ].CompareTo ('\n') == 0) {
			msg = msg.Remove(msg.Length - 1); 
		}
		
		label.text = msg;
		
		Vector3 vScale = bg.localScale;
		// Height is 40 per line plus 10, so two lines give 90, and the label sits at half of that,
		// 45.
		vScale.y = label.GetLineCount () * m_fFontWidth + 10;
		bg.localScale = vScale;
		
		Vector3 vPos = label.transform.localPosition;
		vPos.y = vScale.y / 2.0f;
		label.transform.localPosition = vPos;
	}
	
	private void OnClose()
	{
	}
	
	public void OnDestroyObject()
	{
		MessageMng.GetInstance().DestroyMessageBox_None();
	}
}
