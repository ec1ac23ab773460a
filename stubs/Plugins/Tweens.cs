// Stand-in for NGUI 2.x tweens (UITweener, TweenAlpha, TweenPosition, TweenScale, TweenColor, TweenRotation): move a value from `from` to `to` over duration seconds of game time, then report.
using System;
using UnityEngine;

/// <summary>
/// Runs while enabled: after delay, the factor goes 0 to 1 (1 to 0 when played in reverse) over
/// duration. Once stops at the end, calls onFinished, sends callWhenFinished to eventReceiver and
/// disables itself unless one of them played it again. Loop and PingPong keep going.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool steeperCurves = false;
	public float delay = 0f;
	public float duration = 1f;
	// Not filled by the placeholders of missing scene data: unset means no receiver.
	[NonSerialized] public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;

	bool mStarted = false;
	float mDelayLeft = 0f;
	float mDuration = 0f;
	float mAmountPerDelta = 1f;
	float mFactor = 0f;

	float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				float amount = (duration > 0f) ? 1f / duration : 1000f;
				mAmountPerDelta = (mAmountPerDelta < 0f) ? -amount : amount;
			}
			return mAmountPerDelta;
		}
	}

	protected void Update()
	{
		float delta = Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f) return;
			delta = -mDelayLeft;
			mDelayLeft = 0f;
		}

		mFactor += amountPerDelta * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= (float)Math.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - (float)Math.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= (float)Math.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = (mFactor > 1f) ? 1f : 0f;
			Sample(mFactor, true);

			if (onFinished != null) onFinished(this);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}

			// A callback that played it again keeps it running.
			if ((mFactor == 1f && mAmountPerDelta > 0f) || (mFactor == 0f && mAmountPerDelta < 0f))
			{
				enabled = false;
			}
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	/// <summary>
	/// Plays forward (towards `to`) or in reverse (towards `from`) from where it stands.
	/// </summary>
	public void Play(bool forward)
	{
		float amount = Math.Abs(amountPerDelta);
		mAmountPerDelta = forward ? amount : -amount;
		enabled = true;
	}

	/// <summary>
	/// Back to the start of the current direction (with its delay again), showing that value.
	/// </summary>
	public void Reset()
	{
		mStarted = false;
		mFactor = (mAmountPerDelta < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	void Sample(float factor, bool isFinished)
	{
		float val = factor;
		if (val <= 0f) val = 0f;
		else if (val >= 1f) val = 1f;
		else if (method == Method.EaseIn)
		{
			val = 1f - (float)Math.Sin(0.5 * Math.PI * (1f - val));
			if (steeperCurves) val *= val;
		}
		else if (method == Method.EaseOut)
		{
			val = (float)Math.Sin(0.5 * Math.PI * val);
			if (steeperCurves)
			{
				val = 1f - val;
				val = 1f - val * val;
			}
		}
		else if (method == Method.EaseInOut)
		{
			val = val - (float)(Math.Sin(2.0 * Math.PI * val) / (2.0 * Math.PI));
			if (steeperCurves)
			{
				val = val * 2f - 1f;
				float sign = (val < 0f) ? -1f : 1f;
				val = 1f - Math.Abs(val);
				val = 1f - val * val;
				val = sign * val * 0.5f + 0.5f;
			}
		}
		OnUpdate(val, isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}

/// <summary>
/// Alpha of its widget, or of its panel when it has no widget.
/// </summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIWidget mWidget;
	UIPanel mPanel;

	public float alpha
	{
		get
		{
			Find();
			if (mWidget != null) return mWidget.alpha;
			return (mPanel != null) ? mPanel.alpha : 0f;
		}
		set
		{
			Find();
			if (mWidget != null) mWidget.alpha = value;
			else if (mPanel != null) mPanel.alpha = value;
		}
	}

	void Find()
	{
		if (mWidget != null || mPanel != null) return;
		mWidget = GetComponent<UIWidget>();
		if (mWidget == null) mPanel = GetComponent<UIPanel>();
		if (mWidget == null && mPanel == null) mWidget = GetComponentInChildren<UIWidget>();
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		alpha = from * (1f - factor) + to * factor;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from = Vector3.zero;
	public Vector3 to = Vector3.zero;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}
}

/// <summary>
/// Colour of its widget, or of its renderer's material when it has no widget.
/// </summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		Color c = new Color(from.r + (to.r - from.r) * factor, from.g + (to.g - from.g) * factor,
			from.b + (to.b - from.b) * factor, from.a + (to.a - from.a) * factor);
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.color = c;
			return;
		}
		Renderer ren = GetComponent<Renderer>();
		if (ren != null && ren.material != null) ren.material.color = c;
	}
}

/// <summary>
/// Local rotation, from and to as Euler angles.
/// </summary>
public class TweenRotation : UITweener
{
	public Vector3 from = Vector3.zero;
	public Vector3 to = Vector3.zero;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localRotation = Quaternion.Euler(from * (1f - factor) + to * factor);
	}
}
