// Stand-in for NGUI 2.x (project-modified) layout: grids, tables, draggable panels and cameras, the panel spring, NGUITools and NGUIMath, positioning children the way NGUI does.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays its children out in cells, row by row (Horizontal) or column by column (Vertical),
/// maxPerLine to a line (0: one line).
/// </summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;
	public bool sorted = false;
	public bool hideInactive = true;

	protected void Start()
	{
		Reposition();
	}

	protected void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		List<Transform> list = NGUITools.GetChildren(transform, hideInactive, sorted);
		int x = 0;
		int y = 0;
		for (int i = 0; i < list.Count; i++)
		{
			Transform t = list[i];
			float depth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y, depth) :
				new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

/// <summary>
/// Lays its children out in a table, each cell as large as the content it holds plus padding,
/// columns to a row (0: one row), rows going down (or up).
/// </summary>
public class UITable : MonoBehaviour
{
	public enum Direction
	{
		Down,
		Up,
	}

	public int columns = 0;
	public Direction direction = Direction.Down;
	public Vector2 padding = Vector2.zero;
	public bool sorted = false;
	public bool hideInactive = true;
	public bool repositionNow = false;

	protected void Start()
	{
		Reposition();
	}

	protected void LateUpdate()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		List<Transform> list = NGUITools.GetChildren(transform, hideInactive, sorted);
		float x = 0f;
		float y = 0f;
		float rowHeight = 0f;
		int col = 0;
		for (int i = 0; i < list.Count; i++)
		{
			Transform t = list[i];
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t, t);
			Vector3 pos = t.localPosition;
			pos.x = x + padding.x - b.min.x;
			pos.y = (direction == Direction.Down) ? (y - padding.y - b.max.y) : (y + padding.y - b.min.y);
			t.localPosition = pos;

			x += b.size.x + padding.x * 2f;
			rowHeight = Math.Max(rowHeight, b.size.y + padding.y * 2f);
			if (++col >= columns && columns > 0)
			{
				col = 0;
				x = 0f;
				y += (direction == Direction.Down) ? -rowHeight : rowHeight;
				rowHeight = 0f;
			}
		}
	}
}

/// <summary>
/// A clipped panel whose content moves by dragging. The members the project's UIDraggablePanel2
/// overrides are virtual and the fields it uses protected.
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class UIDraggablePanel : MonoBehaviour
{
	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public Vector2 relativePositionOnReset = Vector2.zero;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected Bounds mBounds;
	protected bool mCalculatedBounds = false;
	protected Vector3 mMomentum = Vector3.zero;
	protected float mScroll = 0f;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	/// <summary>
	/// Bounds of the content, in the panel's space.
	/// </summary>
	public virtual Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans, mTrans);
			}
			return mBounds;
		}
	}

	public virtual void Awake()
	{
		mTrans = transform;
		mPanel = GetComponent<UIPanel>();
		if (mPanel == null) mPanel = gameObject.AddComponent<UIPanel>();
	}

	public virtual void Start()
	{
	}

	/// <summary>
	/// Moves the content back inside the clip area: springs there unless instant, or the drag
	/// effect has no spring. True when it had to move.
	/// </summary>
	public virtual bool RestrictWithinBounds(bool instant)
	{
		Bounds b = bounds;
		Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
		if (constraint.magnitude > 0.001f)
		{
			if (!instant && dragEffect == DragEffect.MomentumAndSpring)
			{
				SpringPanel.Begin(panel.gameObject, mTrans.localPosition + constraint, 13f, null);
			}
			else
			{
				MoveRelative(constraint);
				mMomentum = Vector3.zero;
				mScroll = 0f;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Shows the content at x, y of its scrollable range (0: left/top edge, 1: right/bottom edge).
	/// An axis whose content has no extent stays where it is.
	/// </summary>
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Bounds b = bounds;
		Vector4 cr = panel.clipRange;
		float cx = cr.x;
		float cy = cr.y;
		if (b.max.x > b.min.x)
		{
			float left = b.min.x + cr.z * 0.5f;
			float right = b.max.x - cr.z * 0.5f;
			cx = left + (right - left) * x;
		}
		if (b.max.y > b.min.y)
		{
			float top = b.max.y - cr.w * 0.5f;
			float bottom = b.min.y + cr.w * 0.5f;
			cy = top + (bottom - top) * y;
		}
		Move(new Vector3(cr.x - cx, cr.y - cy, 0f));
	}

	/// <summary>
	/// Back to the reset position after the bounds are measured again.
	/// </summary>
	public void ResetPosition()
	{
		mCalculatedBounds = false;
		SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y, false);
	}

	/// <summary>
	/// The finger dragged the content by delta (the camera maps one to one): the content follows it, then springs back
	/// inside the clip area, as when the finger lifts.
	/// </summary>
	public void Drag(Vector2 delta)
	{
		MoveRelative(delta);
		RestrictWithinBounds(false);
	}

	/// <summary>
	/// Moves the content; the clip area moves the other way, so it keeps showing the same place.
	/// </summary>
	public virtual void MoveRelative(Vector3 relative)
	{
		Move(relative);
	}

	void Move(Vector3 relative)
	{
		if (mTrans == null) mTrans = transform;
		mTrans.localPosition = mTrans.localPosition + relative;
		Vector4 cr = panel.clipRange;
		cr.x -= relative.x;
		cr.y -= relative.y;
		panel.clipRange = cr;
	}
}

/// <summary>
/// Content of a draggable panel: a drag on it drags the panel.
/// </summary>
public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void OnDrag(Vector2 delta)
	{
		if (enabled && draggablePanel != null) draggablePanel.Drag(delta);
	}
}

public class UIDraggableCamera : MonoBehaviour
{
}

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}

/// <summary>
/// Springs a panel to a target position (strength: how fast), moving its clip area the other way,
/// then calls onFinished.
/// </summary>
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength, OnFinished onFinished)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = onFinished;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Transform trans = transform;
		Vector3 before = trans.localPosition;
		float t = Math.Min(1f, strength * Time.deltaTime);
		Vector3 after = before + (target - before) * t;
		bool done = (after - target).magnitude < 0.01f;
		if (done) after = target;
		trans.localPosition = after;

		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			cr.x -= after.x - before.x;
			cr.y -= after.y - before.y;
			panel.clipRange = cr;
		}

		if (done)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}
}

public static class NGUITools
{
	/// <summary>
	/// An instance of prefab as a child of parent, at its origin, unscaled, on its layer.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Place(go, parent);
		}
		return go;
	}

	/// <summary>
	/// An empty child of parent.
	/// </summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		if (parent != null)
		{
			Place(go, parent);
		}
		return go;
	}

	static void Place(GameObject go, GameObject parent)
	{
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	/// <summary>
	/// Takes an object out of its parent at once, then destroys it.
	/// </summary>
	public static void Destroy(UnityEngine.Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		UnityEngine.Object.Destroy(obj);
	}

	/// <summary>
	/// The children of t (active ones only when activeOnly), sorted by name when sorted.
	/// </summary>
	internal static List<Transform> GetChildren(Transform t, bool activeOnly, bool sorted)
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in t)
		{
			if (!activeOnly || child.gameObject.activeSelf) list.Add(child);
		}
		if (sorted) list.Sort(delegate(Transform a, Transform b) { return string.Compare(a.name, b.name); });
		return list;
	}
}

/// <summary>
/// Bounds of content relative to a root: the rectangles of the widgets it holds (a widget's size is
/// its transform's scale, centred on its position).
/// </summary>
public static class NGUIMath
{
	/// <summary>
	/// Bounds, in root's space, of the active widgets under content (content's position when it holds none).
	/// </summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform content)
	{
		List<Vector3> points = new List<Vector3>();
		Collect(root, content, false, points);
		if (points.Count == 0) points.Add(root.InverseTransformPoint(content.position));
		return Measure(points);
	}

	/// <summary>
	/// Bounds, in root's space, of the widgets under first and last, active or not (the project
	/// measures a list between two hidden template rows); a template holding none counts by its position.
	/// </summary>
	public static Bounds CalculateRelativeWidgetBounds2(Transform root, Transform first, Transform last)
	{
		List<Vector3> points = new List<Vector3>();
		Transform[] templates = new Transform[]{ first, last };
		for (int i = 0; i < templates.Length; i++)
		{
			if (templates[i] == null) continue;
			int count = points.Count;
			Collect(root, templates[i], true, points);
			if (points.Count == count) points.Add(root.InverseTransformPoint(templates[i].position));
		}
		if (points.Count == 0) points.Add(Vector3.zero);
		return Measure(points);
	}

	// the corners, in root's space, of each widget's rectangle under content
	static void Collect(Transform root, Transform content, bool includeInactive, List<Vector3> points)
	{
		UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>(includeInactive);
		for (int i = 0; i < widgets.Length; i++)
		{
			Transform t = widgets[i].transform;
			Vector3 half = t.lossyScale * 0.5f;
			half.z = 0f;
			points.Add(root.InverseTransformPoint(t.position - half));
			points.Add(root.InverseTransformPoint(t.position + half));
		}
	}

	static Bounds Measure(List<Vector3> points)
	{
		Vector3 min = points[0];
		Vector3 max = min;
		for (int i = 1; i < points.Count; i++)
		{
			Vector3 p = points[i];
			min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
			max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}
}
