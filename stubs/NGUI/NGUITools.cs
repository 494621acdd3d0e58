// Replaces the NGUI UI plug-in's NGUITools, NGUIMath and NGUIDebug: the helpers the game and the
// other NGUI replacements call (activity, parent search, camera for a layer, widget collider, widget
// bounds, rectangle constraint, spring step) and the debug log, which prints to standard error.
using System;
using UnityEngine;

static public class NGUITools
{
	/// <summary>Active in the hierarchy, as NGUI asks it.</summary>
	static public bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	/// <summary>The component on the object itself or on the nearest parent that has one.</summary>
	static public T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		T comp = go.GetComponent<T>();
		Transform t = go.transform.parent;
		while (t != null && comp == null)
		{
			comp = t.gameObject.GetComponent<T>();
			t = t.parent;
		}
		return comp;
	}

	/// <summary>The first camera whose culling mask draws the layer.</summary>
	static public Camera FindCameraForLayer(int layer)
	{
		int layerMask = 1 << layer;
		foreach (Camera cam in Camera.allCameras)
		{
			if ((cam.cullingMask & layerMask) != 0) return cam;
		}
		return null;
	}

	/// <summary>Adds (or reuses) a box collider sized to the widgets under the object.</summary>
	static public BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null) return null;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform, go.transform);
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, 0f);
		return box;
	}
}

static public class NGUIMath
{
	/// <summary>
	/// Bounds of the active widgets under child, in root's local space. A widget covers
	/// relativeSize around its centre, scaled by its transform (NGUI 2 widgets carry their pixel size in
	/// localScale).
	/// </summary>
	static public Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);

		Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);

		foreach (UIWidget w in widgets)
		{
			Vector2 half = w.relativeSize * 0.5f;
			Transform wt = w.transform;
			for (int i = 0; i < 4; ++i)
			{
				Vector3 v = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, 0f);
				v = root.InverseTransformPoint(wt.TransformPoint(v));
				vMin = Vector3.Min(vMin, v);
				vMax = Vector3.Max(vMax, v);
			}
		}
		Bounds b = new Bounds(vMin, Vector3.zero);
		b.Encapsulate(vMax);
		return b;
	}

	/// <summary>
	/// Offset that brings the rectangle inside the area; a rectangle larger than the area only has to
	/// cover it.
	/// </summary>
	static public Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		Vector2 offset = Vector2.zero;
		float contentX = maxRect.x - minRect.x;
		float contentY = maxRect.y - minRect.y;
		float areaX = maxArea.x - minArea.x;
		float areaY = maxArea.y - minArea.y;

		if (contentX > areaX)
		{
			float diff = contentX - areaX;
			minArea.x -= diff;
			maxArea.x += diff;
		}
		if (contentY > areaY)
		{
			float diff = contentY - areaY;
			minArea.y -= diff;
			maxArea.y += diff;
		}

		if (minRect.x < minArea.x) offset.x += minArea.x - minRect.x;
		if (maxRect.x > maxArea.x) offset.x -= maxRect.x - maxArea.x;
		if (minRect.y < minArea.y) offset.y += minArea.y - minRect.y;
		if (maxRect.y > maxArea.y) offset.y -= maxRect.y - maxArea.y;
		return offset;
	}

	/// <summary>
	/// Spring step: one millisecond at a time each step closes 0.001 * strength of the distance.
	/// </summary>
	static public Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		float keep = Mathf.Pow(1f - Mathf.Clamp01(0.001f * strength), ms);
		return Vector3.Lerp(from, to, 1f - keep);
	}
}

public class NGUIDebug : MonoBehaviour
{
	/// <summary>The debug overlay's component, once one exists.</summary>
	static public NGUIDebug mInstance = null;

	/// <summary>Whether the overlay is wanted (set by GameMainObj: off on phones).</summary>
	static public bool mBShow = true;

	static public void Log(string text)
	{
		Console.Error.WriteLine(text);
	}

	void Awake()
	{
		mInstance = this;
	}
}
