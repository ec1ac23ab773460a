/*
 * Drives one deck slot button. It shows its hero's HP on a slider only when a refresh is flagged.
 * It can run an alert colour tween forward and then back. OnBackStep calls the hero's Spawn, with
 * a 15-second cooldown between uses.
 */
using UnityEngine;
using System.Collections;

public class DeckHeroImageButton : MonoBehaviour {

	UISlider m_sliderHP;
	GameObject m_heroGO;
	public TweenColor Alert;
	
	bool	m_bBackStep;
	/// <summary>
	/// Refresh flag. HP is read in Update only while it is set, and it is set by SetHeroGameObject,
	/// ForceUpdate_DeckHP and StartAlert.
	/// </summary>
	bool    m_bForceUpdate;
	
	public void ForceUpdate_DeckHP()
	{
		m_bForceUpdate = true;
	}
	
	public void SetHeroGameObject(GameObject go)
	{
		m_heroGO = go;
		m_bForceUpdate = true;
	}
	
	public GameObject GetHeroGO()
	{
		return m_heroGO;
	}
	
	public void OnBackStep()
	{
		// Ignored while CBaseTree.bLive is false.
		if(CBaseTree.bLive == false)
			return;
		
		if(m_bBackStep == true)
			return;
		
		// Set before Spawn and cleared by CoolTime after 15 seconds. Presses in between do
		// nothing.
		m_bBackStep = true;
		IMover mover = m_heroGO.GetComponent<IMover>();
		mover.Spawn();
		StartCoroutine(CoolTime(15.0f));
	}
	
	public void Select(bool bFlag)
	{
		transform.FindChild("Select").gameObject.SetActive(bFlag);
	}
	
	protected IEnumerator CoolTime(float fShowTime)
	{
		yield return new WaitForSeconds(fShowTime);
		m_bBackStep = false;
	}
	
	void Awake () {
		Alert.enabled = false;
		m_sliderHP = transform.FindChild("DeckHP").FindChild("Slider").GetComponent<UISlider>();
		// 스크롤 카메라 연결.
		GetComponent<UIDragCamera>().draggableCamera = SceneMng.m_ScrollCamera.GetComponent<UIDraggableCamera>();
	}
	
	public void StartAlert()
	{
		m_bForceUpdate = true;
		// An enabled tween means an alert is already running. The HP refresh flag above is still
		// set in that case.
		if(Alert.enabled == true)
			return;
		
		Alert.enabled = true;
		// The tween calls the named method when it finishes. Rewind plays it backward and points
		// the next callback at End, which disables it, so a repeated StartAlert can begin a new
		// cycle.
		Alert.callWhenFinished = "Rewind";
		Alert.Play(true);
	}
	
	public void Rewind()
	{
		Alert.Play(false);
		Alert.callWhenFinished = "End";
	}
	
	public void End()
	{
		Alert.enabled = false;
	}
	
	void onAlertEnd()
	{
			
	}
	
	void Start () {
		Select(false);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(m_bForceUpdate && m_heroGO != null)
		{
			float maxHP = m_heroGO.GetComponent<IMover>().GetMaxHP();
			float nowHP = m_heroGO.GetComponent<IMover>().GetHP();
			
			// HP is shown as a fraction, e.g. 30 of 120 HP gives 0.25.
			m_sliderHP.sliderValue = nowHP/maxHP;
			m_bForceUpdate = false;
		}
	}
	
	void LateUpdate()
	{
	}
}
