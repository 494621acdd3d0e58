// Replaces the NGUI UI plug-in's panels and scrolling: UIPanel (alpha, clip rectangle), UIDrawCall's
// clipping kinds, UIDraggablePanel and SpringPanel (they move the panel's contents by moving the panel
// and shifting its clip rectangle back), UIScrollBar, UIDragPanelContents, UIAnchor and UICamera.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, HardClip, AlphaClip, SoftClip }
}

public class UIPanel : MonoBehaviour
{
	public bool cullWhileDragging = false;

	[SerializeField] float mAlpha = 1f;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = Vector4.zero;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	public Transform cachedTransform { get { return transform; } }

	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }

	/// <summary>Clip rectangle in the panel's space: x, y its centre; z, w its width and height.</summary>
	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }

	/// <summary>The visible area in the panel's space (the screen when the panel does not clip).</summary>
	void GetArea(out Vector2 min, out Vector2 max)
	{
		Vector4 cr = mClipRange;
		if (mClipping == UIDrawCall.Clipping.None || cr.z == 0f || cr.w == 0f)
		{
			cr = new Vector4(cr.x, cr.y, Screen.width, Screen.height);
		}
		min = new Vector2(cr.x - cr.z * 0.5f, cr.y - cr.w * 0.5f);
		max = new Vector2(cr.x + cr.z * 0.5f, cr.y + cr.w * 0.5f);
	}

	/// <summary>
	/// Whether the widget lies at least partly inside the clip rectangle. Only its place counts, not
	/// whether it is active: pages are switched off while out of view and must be found again when
	/// they scroll back in.
	/// </summary>
	public bool IsVisibleOnPageItem(UIWidget w)
	{
		if (w == null) return false;
		if (mClipping == UIDrawCall.Clipping.None) return true;

		Vector2 areaMin, areaMax;
		GetArea(out areaMin, out areaMax);

		Vector2 half = w.relativeSize * 0.5f;
		Transform wt = w.transform;
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		for (int i = 0; i < 4; ++i)
		{
			Vector3 v = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, 0f);
			v = transform.InverseTransformPoint(wt.TransformPoint(v));
			min = Vector3.Min(min, v);
			max = Vector3.Max(max, v);
		}
		return max.x >= areaMin.x && min.x <= areaMax.x && max.y >= areaMin.y && min.y <= areaMax.y;
	}

	/// <summary>Offset that brings the rectangle (panel space) within the visible area.</summary>
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector2 areaMin, areaMax;
		GetArea(out areaMin, out areaMax);
		return NGUIMath.ConstrainRect(min, max, areaMin, areaMax);
	}
}

public class UIDraggablePanel : IgnoreTimeScale
{
	public enum ShowCondition { Always, OnlyIfNeeded, WhenDragging }

	public delegate void OnDragFinished();

	/// <summary>Axes the contents may move along (0 locks an axis).</summary>
	public Vector3 scale = Vector3.one;
	public float momentumAmount = 35f;
	public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
	public UIScrollBar horizontalScrollBar;
	public UIScrollBar verticalScrollBar;
	public OnDragFinished onDragFinished;

	UIPanel mPanel;
	Vector3 mMomentum = Vector3.zero;

	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

	public Vector3 currentMomentum { get { return mMomentum; } set { mMomentum = value; } }

	/// <summary>Bounds of the contents in the panel's space.</summary>
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	/// <summary>
	/// Scrolls to a relative place: 0,0 shows the top-left end of the contents, 1,1 the bottom-right
	/// end. Without updateScrollbars the panel moves with the clip rectangle so the contents move on
	/// screen.
	/// </summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		if (panel == null) return;
		DisableSpring();

		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;

		Vector4 cr = mPanel.clipRange;
		float hx = cr.z * 0.5f;
		float hy = cr.w * 0.5f;
		float ox = Mathf.Lerp(b.min.x + hx, b.max.x - hx, x);
		float oy = Mathf.Lerp(b.max.y - hy, b.min.y + hy, y);

		Vector3 pos = transform.localPosition;
		if (scale.x != 0f)
		{
			if (!updateScrollbars) pos.x += cr.x - ox;
			cr.x = ox;
		}
		if (scale.y != 0f)
		{
			if (!updateScrollbars) pos.y += cr.y - oy;
			cr.y = oy;
		}
		transform.localPosition = pos;
		mPanel.clipRange = cr;

		if (updateScrollbars) UpdateScrollbars(false);
	}

	/// <summary>Back to the start of the contents.</summary>
	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, false);
		SetDragAmount(0f, 0f, true);
	}

	/// <summary>Sets the scroll bars to the part of the contents that the clip rectangle shows.</summary>
	public void UpdateScrollbars(bool recalculateBounds)
	{
		if (panel == null || (horizontalScrollBar == null && verticalScrollBar == null)) return;

		Bounds b = bounds;
		Vector4 clip = mPanel.clipRange;

		if (horizontalScrollBar != null && b.max.x > b.min.x)
		{
			float extents = clip.z * 0.5f;
			float width = b.max.x - b.min.x;
			float min = Mathf.Clamp01((clip.x - extents - b.min.x) / width);
			float max = Mathf.Clamp01((b.max.x - extents - clip.x) / width);
			float sum = min + max;
			horizontalScrollBar.barSize = 1f - sum;
			horizontalScrollBar.scrollValue = (sum > 0.001f) ? min / sum : 0f;
		}
		if (verticalScrollBar != null && b.max.y > b.min.y)
		{
			float extents = clip.w * 0.5f;
			float height = b.max.y - b.min.y;
			float min = Mathf.Clamp01((clip.y - extents - b.min.y) / height);
			float max = Mathf.Clamp01((b.max.y - extents - clip.y) / height);
			float sum = min + max;
			verticalScrollBar.barSize = 1f - sum;
			verticalScrollBar.scrollValue = (sum > 0.001f) ? 1f - min / sum : 0f;
		}
	}

	/// <summary>
	/// Moves the contents back inside the clip rectangle along the axes that scroll: at once, or by a
	/// spring when not instant. True when they had to move.
	/// </summary>
	public bool RestrictWithinBounds(bool instant)
	{
		if (panel == null) return false;
		Bounds b = bounds;
		Vector3 constraint = mPanel.CalculateConstrainOffset(b.min, b.max);
		if (scale.x == 0f) constraint.x = 0f;
		if (scale.y == 0f) constraint.y = 0f;

		if (constraint.magnitude > 0.001f)
		{
			if (!instant)
			{
				SpringPanel.Begin(gameObject, transform.localPosition + constraint, 13f);
			}
			else
			{
				MoveRelative(constraint);
				mMomentum = Vector3.zero;
			}
			return true;
		}
		return false;
	}

	/// <summary>Moves the contents by the offset: the panel moves, its clip rectangle stays in place.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector4 cr = mPanel.clipRange;
		cr.x -= relative.x;
		cr.y -= relative.y;
		mPanel.clipRange = cr;
		UpdateScrollbars(false);
	}

	void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}
}

public class SpringPanel : IgnoreTimeScale
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	/// <summary>Called when the panel has arrived.</summary>
	public OnFinished onFinished;

	float mThreshold = 0f;

	void Update()
	{
		float delta = UpdateRealTimeDelta();
		Transform t = transform;
		if (mThreshold == 0f) mThreshold = (target - t.localPosition).magnitude * 0.005f;

		bool arrived = false;
		Vector3 before = t.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, delta);

		if (mThreshold >= (after - target).magnitude)
		{
			after = target;
			enabled = false;
			arrived = true;
		}
		t.localPosition = after;

		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector3 offset = after - before;
			Vector4 cr = panel.clipRange;
			cr.x -= offset.x;
			cr.y -= offset.y;
			panel.clipRange = cr;
		}
		UIDraggablePanel drag = GetComponent<UIDraggablePanel>();
		if (drag != null) drag.UpdateScrollbars(false);

		if (arrived && onFinished != null) onFinished();
	}

	/// <summary>Springs the object's panel to the local position pos.</summary>
	static public SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		if (!sp.enabled)
		{
			sp.mThreshold = 0f;
			sp.enabled = true;
		}
		return sp;
	}
}

public class UIScrollBar : MonoBehaviour
{
	public delegate void OnDragFinished();

	public OnDragFinished onDragFinished;

	[SerializeField] float mScroll = 0f;
	[SerializeField] float mSize = 1f;

	/// <summary>Where the bar stands, 0..1.</summary>
	public float scrollValue { get { return mScroll; } set { mScroll = Mathf.Clamp01(value); } }

	/// <summary>Part of the contents shown, 0..1.</summary>
	public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}

public class UIDragPanelContents : MonoBehaviour
{
	// Passes drags on the item to this panel; taps here come without drags.
	public UIDraggablePanel draggablePanel;
}

public class UIAnchor : MonoBehaviour
{
	// Keeps the object at a side of the screen. No screen is drawn here, so objects stay where the
	// view puts them.
	public bool runOnlyOnce = true;
}

public class UICamera : MonoBehaviour
{
	/// <summary>The camera of the UI (the object's camera once a UICamera is set up).</summary>
	static public Camera currentCamera = null;

	void Awake()
	{
		currentCamera = GetComponent<Camera>();
	}

	/// <summary>What lies under the screen point: nothing is drawn here, so nothing is hit.</summary>
	static public bool Raycast(Vector3 inPos, out RaycastHit hit)
	{
		hit = new RaycastHit();
		return false;
	}
}
