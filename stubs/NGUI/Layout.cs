// Stand-in for NGUI 3 layout: grids and tables that place their children, scroll views, and NGUITools.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		return FindInParents<T>(go.transform);
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.gameObject.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	public static bool GetActive(Behaviour mb)
	{
		return mb != null && mb.enabled && GetActive(mb.gameObject);
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	/// <summary>
	/// NGUI re-finds the panel of the widgets below; nothing is drawn here, so nothing changes.
	/// </summary>
	public static void MarkParentAsChanged(GameObject go)
	{
	}

	internal static List<Transform> Children(Transform parent, bool hideInactive, bool sorted)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform t = parent.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}
}

/// <summary>
/// Places its children on a line of cellWidth cells; the game's only grid (UIDeckGrid) places them itself.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public delegate void OnReposition();

	public float cellWidth = 200f;
	public bool animateSmoothly = false;
	public OnReposition onReposition;

	protected bool mReposition = false;
	protected UIPanel mPanel;
	protected bool mInitDone = false;

	public bool repositionNow
	{
		set
		{
			if (value)
			{
				mReposition = true;
				enabled = true;
			}
		}
	}

	protected virtual void Init()
	{
		mInitDone = true;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
	}

	protected virtual void Start()
	{
		if (!mInitDone) Init();
		bool smooth = animateSmoothly;
		animateSmoothly = false;
		Reposition();
		animateSmoothly = smooth;
		enabled = false;
	}

	protected virtual void Update()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	/// <summary>
	/// Empty in this stub, so a grid moves no child, unlike NGUI's UIGrid, which lays its children
	/// out in cells here.
	/// </summary>
	public virtual void Reposition()
	{
	}
}

/// <summary>
/// Places its children in rows of columns (0: one row), each child as large as its widget plus padding.
/// </summary>
public class UITable : MonoBehaviour
{
	public delegate void OnReposition();

	public int columns = 0;
	public Vector2 padding = Vector2.zero;
	public bool sorted = false;
	public bool hideInactive = true;
	public OnReposition onReposition;

	protected bool mReposition = false;

	public bool repositionNow
	{
		set
		{
			if (value)
			{
				mReposition = true;
				enabled = true;
			}
		}
	}

	protected virtual void Start()
	{
		Reposition();
		enabled = false;
	}

	protected virtual void Update()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	public void Reposition()
	{
		mReposition = false;
		float px = 0f;
		float py = 0f;
		float rowHeight = 0f;
		int x = 0;
		foreach (Transform t in NGUITools.Children(transform, hideInactive, sorted))
		{
			UIWidget w = t.gameObject.GetComponent<UIWidget>();
			float width = (w != null ? w.width : 0f) + padding.x * 2f;
			float height = (w != null ? w.height : 0f) + padding.y * 2f;
			t.localPosition = new Vector3(px + padding.x, py - padding.y, t.localPosition.z);
			px += width;
			if (height > rowHeight) rowHeight = height;
			if (++x >= columns && columns > 0)
			{
				x = 0;
				px = 0f;
				py -= rowHeight;
				rowHeight = 0f;
			}
		}
		if (onReposition != null) onReposition();
	}
}

/// <summary>
/// Moves its panel by the drags that its UIDragScrollView children pass on.
/// </summary>
public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public enum Movement
	{
		Horizontal,
		Vertical,
	}

	public Movement movement = Movement.Horizontal;
	public OnDragNotification onDragFinished;

	protected UIPanel mPanel;
	protected Vector3 mStartPos;
	protected bool mStarted = false;
	protected bool mPressed = false;
	protected bool mDragged = false;

	public UIPanel panel
	{
		get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; }
	}

	protected virtual void Awake()
	{
		mStartPos = transform.localPosition;
		mStarted = true;
	}

	public void ResetPosition()
	{
		if (mStarted) transform.localPosition = mStartPos;
	}

	public void Press(bool pressed)
	{
		if (!enabled) return;
		if (pressed)
		{
			mPressed = true;
			mDragged = false;
		}
		else
		{
			bool dragged = mDragged;
			mPressed = false;
			mDragged = false;
			if (dragged && onDragFinished != null) onDragFinished();
		}
	}

	public void Drag()
	{
		if (!enabled || !mPressed || UICamera.currentTouch == null) return;
		Vector2 delta = UICamera.currentTouch.delta;
		if (movement == Movement.Horizontal) delta.y = 0f;
		else if (movement == Movement.Vertical) delta.x = 0f;
		mDragged = true;
		// This stub adds the raw screen delta to localPosition; NGUI's UIScrollView instead moves
		// its panel through a drag plane, with momentum, and keeps it within its bounds.
		transform.localPosition = transform.localPosition + new Vector3(delta.x, delta.y, 0f);
	}
}

/// <summary>
/// Passes the presses and drags on its object to the scroll view above it.
/// </summary>
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	protected virtual void Start()
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
	}

	protected virtual void OnPress(bool pressed)
	{
		if (enabled && scrollView != null) scrollView.Press(pressed);
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		if (enabled && scrollView != null) scrollView.Drag();
	}
}
