// Replaces the NGUI UI plug-in's UIGrid: lays its children out in cells, row by row or column by column.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	/// <summary>
	/// The scroll view's grid directions under the name MainPanel compares them by
	/// (UIGrid.Direction.Horizontal against UIScorllViewEx.m_eGridDirection).
	/// </summary>
	public static class Direction
	{
		public const UIScorllViewEx.eGridDirection Horizontal = UIScorllViewEx.eGridDirection.Horizontal;
		public const UIScorllViewEx.eGridDirection Vertical = UIScorllViewEx.eGridDirection.Vertical;
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	/// <summary>Lay out again on the next Update.</summary>
	public bool repositionNow = false;

	/// <summary>Order children by name instead of by place.</summary>
	public bool sorted = false;

	/// <summary>Skip inactive children.</summary>
	public bool hideInactive = true;

	bool mStarted = false;

	void Start()
	{
		mStarted = true;
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>
	/// Puts child n of a line at n cells right (Horizontal) or down (Vertical); a new line starts after
	/// maxPerLine children when that is above 0. Keeps each child's z. Before Start it waits for Start.
	/// </summary>
	public void Reposition()
	{
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}

		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!hideInactive || NGUITools.GetActive(child.gameObject)) list.Add(child);
		}
		if (sorted) list.Sort(delegate(Transform a, Transform b) { return string.Compare(a.name, b.name); });

		int x = 0;
		int y = 0;
		foreach (Transform child in list)
		{
			float depth = child.localPosition.z;
			child.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y, depth) :
				new Vector3(cellWidth * y, -cellHeight * x, depth);

			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}

		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (drag != null) drag.UpdateScrollbars(true);
	}
}
