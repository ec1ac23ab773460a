/*
 * Runs the same endless fade loop, chaining PlayForward and PlayBackward through callWhenFinished.
 * Unlike FrashAlpha, it keeps the from and to alpha values already set on the TweenAlpha
 * component.
 */
using UnityEngine;

public class FrashAlphaEx : MonoBehaviour {
	
	public float m_OnDuration = 0.5f;
	public float m_OffDuration = 1.4f;
	
	TweenAlpha m_tweenAlpha;
	
	void Awake () 
	{
		m_tweenAlpha = GetComponent<TweenAlpha>();
		m_tweenAlpha.eventReceiver = gameObject;
	}
	
	// Use this for initialization
	void Start () {
		PlayForward();
	}
	
	void PlayForward()
	{
		m_tweenAlpha.duration = m_OnDuration;
		m_tweenAlpha.callWhenFinished = "PlayBackward";
		m_tweenAlpha.Play(true);
	}
	
	void PlayBackward()
	{
		m_tweenAlpha.duration = m_OffDuration;
		m_tweenAlpha.callWhenFinished = "PlayForward";
		m_tweenAlpha.Play(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
