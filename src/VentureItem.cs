/*
 * NGUI message receiver on each list row; it parses the row's GameObject name as the stage or
 * reward index and forwards selection, info and reward clicks to VentureGrid and UIMng.
 */
using UnityEngine;

public class VentureItem : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		CalcBound();
	}
	// Update is called once per frame
	void Update () {
	}
	
	void OnSelectItem()
	{
		VentureGrid.GetInstance().OnSelectItem(transform.name, false);
	}
	
	void OnQuestInfo()
	{
		UIMng.GetInstance().ShowVentureInfo(int.Parse(transform.name));
	}
	
	void OnReward() {
		GameEvent.GetInstance().ShowEventMessage( EventState.EVENT_STATE.VENTURE_4 );
		VentureGrid.GetInstance().OnReward( transform.name );
	}
	
	public void SetActiveChild( bool bFlag ) {
	}
	
	void LateUpdate () {
	}

	void CalcBound() {
	}
}
