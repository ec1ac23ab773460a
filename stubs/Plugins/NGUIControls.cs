// Stand-in for NGUI 2.x (project-modified) controls: buttons, messages, checkboxes, sliders, scroll bars, pop-up lists, inputs and sprite animations, driven by the messages NGUI's camera sends (OnClick, OnPress, OnInput).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A button is enabled while its collider is: without an enabled collider no touch reaches it.
/// </summary>
public class UIButton : MonoBehaviour
{
	bool mEnabled = true;

	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return (col != null) ? col.enabled : mEnabled;
		}
		set
		{
			mEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
		}
	}
}

/// <summary>
/// Sends functionName to target (its own object when target is null), with its own object as the
/// argument, when the trigger happens and the component is enabled.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}

	// Not filled by the placeholders of missing scene data: unset means its own object.
	[NonSerialized] public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	void OnDoubleClick()
	{
		if (enabled && trigger == Trigger.OnDoubleClick) Send();
	}

	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}

	void OnHover(bool isOver)
	{
		if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))) Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;

		if (includeChildren)
		{
			Transform[] list = target.GetComponentsInChildren<Transform>();
			for (int i = 0; i < list.Length; i++)
			{
				list[i].gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}

/// <summary>
/// A click toggles it; a change of state is sent as functionName to eventReceiver (prefab data: kept by clones).
/// </summary>
public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	[SerializeField] bool mChecked = true;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value) return;
			mChecked = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}
}

/// <summary>
/// A change of value is sent as functionName to eventReceiver (prefab data: kept by clones). A drag sets the
/// value where the touch is along its collider, left to right.
/// </summary>
public class UISlider : MonoBehaviour
{
	public int numberOfSteps = 0;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";

	[SerializeField] float mValue = 1f;

	/// <summary>
	/// 0..1; with two or more steps it snaps to the nearest step.
	/// </summary>
	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float val = Math.Max(0f, Math.Min(1f, value));
			if (numberOfSteps > 1)
			{
				val = (float)Math.Round(val * (numberOfSteps - 1)) / (numberOfSteps - 1);
			}
			bool changed = mValue != val;
			mValue = val;
			if (changed && eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, mValue, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void OnDrag(Vector2 delta)
	{
		BoxCollider col = GetComponent<BoxCollider>();
		if (!enabled || col == null) return;
		Bounds b = col.bounds;
		sliderValue = (Input.mousePosition.x - b.min.x) / b.size.x;
	}
}

public class UIScrollBar : MonoBehaviour
{
	[SerializeField] float mScroll = 0f;

	public float scrollValue
	{
		get { return mScroll; }
		set { mScroll = Math.Max(0f, Math.Min(1f, value)); }
	}
}

/// <summary>
/// Choosing an item shows it in textLabel and sends functionName to eventReceiver.
/// </summary>
public class UIPopupList : MonoBehaviour
{
	public UILabel textLabel;
	public List<string> items = new List<string>();
	[NonSerialized] public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";

	[SerializeField] string mSelection;

	public string selection
	{
		get { return mSelection; }
		set
		{
			if (mSelection == value) return;
			mSelection = value;
			if (textLabel != null) textLabel.text = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, mSelection, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}

/// <summary>
/// Text input shown in its label. Typed characters arrive as OnInput: '\b' deletes, Enter submits
/// (functionName to eventReceiver), anything else is appended up to maxChars.
/// </summary>
public class UIInput : MonoBehaviour
{
	public int maxChars = 0;
	[NonSerialized] public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	UILabel mLabel;

	/// <summary>
	/// The label it writes to; the first label in its children unless set.
	/// </summary>
	public UILabel label
	{
		get
		{
			if (mLabel == null) mLabel = GetComponentInChildren<UILabel>();
			return mLabel;
		}
		set { mLabel = value; }
	}

	public string text
	{
		get { return (label != null) ? label.text : ""; }
		set { if (label != null) label.text = value; }
	}

	void OnInput(string input)
	{
		if (!enabled || label == null) return;
		string s = label.text;
		for (int i = 0; i < input.Length; i++)
		{
			char c = input[i];
			if (c == '\b')
			{
				if (s.Length > 0) s = s.Substring(0, s.Length - 1);
			}
			else if (c == '\r' || c == '\n')
			{
				label.text = s;
				if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				{
					eventReceiver.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
				}
			}
			else if (maxChars <= 0 || s.Length < maxChars)
			{
				s += c;
			}
		}
		label.text = s;
	}
}

/// <summary>
/// Frame animation settings of a sprite. The atlases carry no sprite lists here, so there are no
/// frames to step through.
/// </summary>
public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField] int mFPS = 30;
	[SerializeField] string mPrefix = "";
	[SerializeField] bool mLoop = true;
	int mIndex = 0;

	public int framesPerSecond
	{
		get { return mFPS; }
		set { mFPS = value; }
	}

	public string namePrefix
	{
		get { return mPrefix; }
		set { mPrefix = value; mIndex = 0; }
	}

	public bool loop
	{
		get { return mLoop; }
		set { mLoop = value; }
	}

	/// <summary>
	/// Back to the first frame.
	/// </summary>
	public void Reset()
	{
		mIndex = 0;
	}
}
