/*
 * Makes a cursor bob on a loop. On Awake it adds a TweenPosition that eases back and forth over
 * 0.5 seconds between its start position and a point 10 units right and 10 down. It restarts
 * itself whenever the tween reports it has finished.
 */
using UnityEngine;

public class TouchCursor : MonoBehaviour
{
	private Vector3 m_Position;

	private void Awake()
	{
		this.TweenStart();
	}

	private void Start()
	{
	}

	private void TweenStart()
	{
		this.m_Position = base.transform.localPosition;
		// The string overload of AddComponent returns a Component, hence the cast.
		TweenPosition tweenPosition = (TweenPosition)base.gameObject.AddComponent("TweenPosition");
		tweenPosition.method = UITweener.Method.EaseInOut;
		tweenPosition.style = UITweener.Style.PingPong;
		tweenPosition.steeperCurves = true;
		tweenPosition.duration = 0.5f;
		tweenPosition.to = this.m_Position;
		tweenPosition.from.x = this.m_Position.x + 10f;
		tweenPosition.from.y = this.m_Position.y - 10f;
		tweenPosition.onFinished = new UITweener.OnFinished(this.OnFinishPosition);
	}

	private void OnFinishPosition(UITweener tween)
	{
		tween.Reset();
		tween.Play(true);
	}
}
