/*
 * Blinks the object's alpha without end. PlayForward fades from 1 to 0.1 over m_OnDuration, and
 * PlayBackward fades back over m_OffDuration. Each finished tween calls the other method by name
 * through eventReceiver.
 */
using UnityEngine;

public class FrashAlpha : MonoBehaviour {
	
	public float m_OnDuration = 0.5f;
	public float m_OffDuration = 1.4f;
	
	TweenAlpha m_tweenAlpha;
	
	void Awake () 
	{
		m_tweenAlpha = GetComponent<TweenAlpha>();
		m_tweenAlpha.eventReceiver = gameObject;
		m_tweenAlpha.from = 1;
		m_tweenAlpha.to = 0.1f;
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
