/*
 * Sets the rank-choice popup's title and button labels and sends clicks from its three buttons to
 * this object. Either choice asks UIMng to open attack ranking or to request venture ranking and
 * then hides the popup; closing only hides it.
 */
using UnityEngine;
using TooEncryption;
using TooEncryption.TooCrypto;

public class RankSelectUI : MonoBehaviour {
	
	public void InitControl() {

		transform.FindChild ("Button_Close").GetComponent<UIButtonMessage> ().target = gameObject;
		transform.FindChild ("Button_Venture").GetComponent<UIButtonMessage> ().target = gameObject;
		transform.FindChild ("Button_Attack").GetComponent<UIButtonMessage> ().target = gameObject;
		transform.FindChild ("Label_Title").GetComponent<UILabel> ().text = StringMng.GetInstance().Get(1656);
		transform.FindChild ("Button_Venture").FindChild ("Label").GetComponent<UILabel> ().text = StringMng.GetInstance().Get(1658);
		transform.FindChild ("Button_Attack").FindChild ("Label").GetComponent<UILabel> ().text = StringMng.GetInstance().Get(1657);

	}
	
	/// <summary>
	/// The next view is requested before this popup is hidden.
	/// </summary>
	public void OnAttackRank() {	
		UIMng.GetInstance ().ShowRankUI();
		UIMng.GetInstance ().HideRankSelect ();
	}

	public void OnVentureRank() {
		UIMng.GetInstance().RequestVentureRank();
		UIMng.GetInstance ().HideRankSelect ();
	}

	public void OnClose() {
		UIMng.GetInstance ().HideRankSelect ();
	}
}
