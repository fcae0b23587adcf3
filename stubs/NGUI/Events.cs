// Stand-in for NGUI 3 input: UICamera turns clicks and the engine's pointer into NGUI messages; buttons and drag and drop.
using UnityEngine;

/// <summary>
/// Sends the NGUI messages (OnPress, OnClick, OnDragStart, OnDrag, OnDragEnd, OnDrop) to the object under the pointer.
/// Click(go) is a whole touch on go; ProcessPointer() reads the engine's pointer once a frame (from Update here,
/// or from the host).
/// </summary>
public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 lastPos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject current;
		public GameObject pressed;
		public GameObject dragged;
		public bool dragStarted;
	}

	public static float mouseDragThreshold = 4f;
	public static float mouseClickThreshold = 10f;

	public static MouseOrTouch currentTouch;
	public static int currentTouchID = -1;
	public static GameObject hoveredObject;
	/// <summary>Also receives every event sent to an object.</summary>
	public static GameObject genericEventHandler;

	static MouseOrTouch mMouse = new MouseOrTouch();
	static int mLastFrame = -1;

	protected virtual void Update()
	{
		ProcessPointer();
	}

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (!NGUITools.GetActive(go)) return;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		if (genericEventHandler != null && genericEventHandler != go) genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// A touch on go that does not move: OnPress(true), OnPress(false), OnClick.
	/// </summary>
	public static void Click(GameObject go)
	{
		MouseOrTouch touch = new MouseOrTouch();
		touch.current = go;
		touch.pressed = go;
		currentTouch = touch;
		currentTouchID = -1;
		hoveredObject = go;
		Notify(go, "OnPress", true);
		Notify(go, "OnPress", false);
		Notify(go, "OnClick", null);
		currentTouch = null;
	}

	/// <summary>
	/// Reads Input's left button and position and the engine's pointer target, once a frame.
	/// </summary>
	public static void ProcessPointer()
	{
		int frame = Time.frameCount;
		if (frame == mLastFrame) return;
		mLastFrame = frame;

		MouseOrTouch t = mMouse;
		bool down = Input.GetMouseButtonDown(0);
		bool up = Input.GetMouseButtonUp(0);
		if (!down && !up && t.pressed == null) return;

		Vector2 pos = Input.mousePosition;
		GameObject hit = Engine.PointerTarget;
		currentTouch = t;
		currentTouchID = -1;
		hoveredObject = hit;
		t.current = hit;
		t.lastPos = t.pos;
		t.pos = pos;

		if (down)
		{
			t.delta = Vector2.zero;
			t.totalDelta = Vector2.zero;
			t.pressed = hit;
			t.dragged = hit;
			t.dragStarted = false;
			Notify(hit, "OnPress", true);
		}
		else if (t.pressed != null)
		{
			t.delta = pos - t.lastPos;
			if (t.delta.sqrMagnitude > 0f)
			{
				t.totalDelta += t.delta;
				if (!t.dragStarted && t.totalDelta.magnitude > mouseDragThreshold)
				{
					t.dragStarted = true;
					Notify(t.dragged, "OnDragStart", null);
				}
				if (t.dragStarted) Notify(t.dragged, "OnDrag", t.delta);
			}
		}

		if (up)
		{
			if (t.dragStarted)
			{
				Notify(hit, "OnDrop", t.dragged);
				Notify(t.dragged, "OnDragEnd", null);
			}
			Notify(t.pressed, "OnPress", false);
			if (t.pressed != null && hit == t.pressed && t.totalDelta.magnitude < mouseClickThreshold)
				Notify(t.pressed, "OnClick", null);
			t.pressed = null;
			t.dragged = null;
			t.dragStarted = false;
		}
		currentTouch = null;
	}
}

/// <summary>
/// On its trigger, sends functionName with its own object as argument to target (its own object when none).
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnPress,
		OnRelease,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	protected virtual void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}

	protected virtual void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>
/// A UI object that the pointer picks up, carries and lets go onto a UIDragDropContainer.
/// </summary>
public class UIDragDropItem : MonoBehaviour
{
	public enum Restriction
	{
		None,
		Horizontal,
		Vertical,
		PressAndHold,
	}

	public Restriction restriction = Restriction.None;

	protected Transform mTrans;
	protected Transform mParent;
	protected Collider mCollider;
	protected UIRoot mRoot;
	protected UIGrid mGrid;
	protected UITable mTable;
	protected int mTouchID = int.MinValue;
	protected float mPressTime = 0f;
	protected UIDragScrollView mDragScrollView = null;

	protected virtual void Start()
	{
		mTrans = transform;
		mCollider = collider;
		mDragScrollView = GetComponent<UIDragScrollView>();
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (isPressed) mPressTime = RealTime.time;
	}

	/// <summary>
	/// Picks the item up; the game's only item (UIDragDropDeck) does it itself.
	/// </summary>
	protected virtual void OnDragStart()
	{
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		if (!enabled || mTouchID != UICamera.currentTouchID) return;
		OnDragDropMove(new Vector3(delta.x, delta.y, 0f));
	}

	protected virtual void OnDragEnd()
	{
		if (!enabled || mTouchID != UICamera.currentTouchID) return;
		OnDragDropRelease(UICamera.hoveredObject);
		OnDragDropEnd();
	}

	/// <summary>
	/// Lets the grid or table that the item left close the gap.
	/// </summary>
	protected virtual void OnDragDropStart()
	{
		if (mTable != null) mTable.repositionNow = true;
		if (mGrid != null) mGrid.repositionNow = true;
	}

	/// <summary>
	/// The item follows the pointer: the screen delta, through the camera that shows the UI, in its parent's space.
	/// </summary>
	protected virtual void OnDragDropMove(Vector3 delta)
	{
		Camera cam = Camera.main;
		if (cam != null && mTrans.parent != null)
			delta = mTrans.parent.InverseTransformPoint(cam.ScreenToWorldPoint(delta)) - mTrans.parent.InverseTransformPoint(cam.ScreenToWorldPoint(Vector3.zero));
		mTrans.localPosition = mTrans.localPosition + delta;
	}

	/// <summary>
	/// Puts the item where it was dropped; the game's only item (UIDragDropDeck) does it itself.
	/// </summary>
	protected virtual void OnDragDropRelease(GameObject surface)
	{
	}

	/// <summary>
	/// The drag is over: the item takes touches and scrolls its view again.
	/// </summary>
	protected virtual void OnDragDropEnd()
	{
		mTouchID = int.MinValue;
		if (mCollider != null) mCollider.enabled = true;
		if (mDragScrollView != null) mDragScrollView.enabled = true;
	}
}

public class UIDragDropContainer : MonoBehaviour
{
	public Transform reparentTarget;
}

/// <summary>
/// The object that carried items are put under while they are dragged.
/// </summary>
public class UIDragDropRoot : MonoBehaviour
{
	public static Transform root;

	protected virtual void OnEnable()
	{
		root = transform;
	}

	protected virtual void OnDisable()
	{
		if (root == transform) root = null;
	}
}
