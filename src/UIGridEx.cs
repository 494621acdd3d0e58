/*
 * Lays out the children of its GameObject in rows or columns of fixed-size cells, then can slide
 * them into place one after another. Reposition gives each visible child a local position from a
 * running cell counter, keeps its z, and refreshes the scrollbars of any UIDraggablePanel above
 * it. When m_bGirdEffectMove is set, Reposition hides the parent by shrinking its scale, disables
 * that panel, and starts LaterEffectMove. One frame later LaterEffectMove restores the scale and
 * hands each visible child to EffectMove for a staggered position tween. The finish callback on
 * the last tweened child re-enables the panel and raises onEffectMoveFinished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIGridEx : MonoBehaviour
{
    /// <summary>
    /// Grid arrangement.
    /// </summary>
    public enum Arrangement { Horizontal, Vertical, };
    /// <summary>
    /// Raised with the child whose tween finished last, after the drag panel has been re-enabled.
    /// </summary>
    public delegate void EffectMoveFinished(GameObject objGrid);

    // Cell width
    public float cellWidth = 200;

    // Cell height
    public float cellHeight = 200;

    public EffectMoveFinished onEffectMoveFinished;
    // Determines how the widgets will be arranged
    public Arrangement arrangement = Arrangement.Horizontal;
    
    // Maximum children per line. If set to above zero, a new line will be started when the count is reached.
    public int maxPerLine = 0;

    // If 'true', calling Reposition() will trigger this script to reposition its children on the next Update().
    public bool repositionNow = false;

    // If 'true', child transforms will be sorted by name
    public bool sorted = false;

    // If 'true', inactive children will be discarded from the list
    public bool hideInactive = false;

    // Horizontal Space between cells in grid
    public int HorizontalSpacing = 0;

    // Vertical Space between cells in grid
    public int VerticalSpacing = 0;
    	
    // Is this Grid Effect on Move
    public bool m_bGirdEffectMove = false;

    // Last Index to be Effect Move
    public int m_nGirdEffectMoveEndIndex;
    /// <summary>
    /// Start x for the slide-in; -999999 means unset. When set it takes priority over the y offset,
    /// and each child starts at this x with its own y and z.
    /// </summary>
    public float m_fGirdEffectMoveFromX = -999999;
    /// <summary>
    /// Start y, used only when the x offset is unset; with both unset EffectMove starts no tween.
    /// </summary>
    public float m_fGirdEffectMoveFromY = -999999;
    /// <summary>
    /// Stagger step in seconds: the child at index i waits this value times (i + 1).
    /// </summary>
    public float m_fGirdEffectMoveDelay = 0.1f;

	/// <summary>
	/// Set by Start; until then Reposition only raises repositionNow.
	/// </summary>
	protected bool mStarted = false;
	
    void Start()
    {
        mStarted = true;
        // The first layout runs here. A call made before Start left repositionNow true, so Update
        // lays out once more on the next frame.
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
    /// Culture-sensitive comparison of child names, so "Item10" sorts before "Item2".
    /// </summary>
    static public int SortByName(Transform a, Transform b) { return string.Compare(a.name, b.name); }

	public virtual void Reposition()
	{
        if (!mStarted)
        {
            repositionNow = true;
            return;
        }

        Transform t = transform;
		// x counts cells along the current line and y counts lines; both are indices, not units.
		int x = 0, y = 0;
		
		if (sorted)
		{
            List<Transform> list = new List<Transform>();

            // The sorted path first collects children (all of them, or only active ones when
            // hideInactive is set) so they can be ordered by name before placement.
            for (int i = 0; i < t.childCount; ++i)
            {
                Transform child = t.GetChild(i);
                if (!child) continue;
                if (!hideInactive || NGUITools.GetActive(child.gameObject))
                {
                    list.Add(child);
                }
            }

			// Sort the list using the desired sorting logic
            list.Sort(SortByName);

            for (int i = 0, imax = list.Count; i < imax; ++i)
            {
                Transform child = list[i];
                if (!NGUITools.GetActive(child.gameObject) && hideInactive) continue;

                // Only x and y are rewritten; the child's current z is kept.
                float depth = child.localPosition.z;
                // Horizontal fills x first, so cell (x, y) lands at
                // (x*(cellWidth+HorizontalSpacing), -y*(cellHeight+VerticalSpacing)). With
                // 200-unit cells, spacing 10 and maxPerLine 3, the fifth child has x=1 and y=1 and
                // goes to (210, -210). Vertical swaps the roles: x runs down a column and y picks
                // the column.
                child.localPosition = (arrangement == Arrangement.Horizontal) ?
                    new Vector3(cellWidth * x + x * HorizontalSpacing, -cellHeight * y - y * VerticalSpacing, depth) :
                    new Vector3(cellWidth * y + y * HorizontalSpacing, -cellHeight * x - x * VerticalSpacing, depth);
				
                if (++x >= maxPerLine && maxPerLine > 0)
                {
                    x = 0;
                    y++;
                }
            }
		}
		else
		{
            // Uses hierarchy order. Inactive children are skipped only when hideInactive is set,
            // and a skipped child takes no cell.
            for (int i = 0; i < t.childCount; ++i)
            {
                Transform child = t.GetChild(i);
                if (!NGUITools.GetActive(child.gameObject) && hideInactive) continue;

                float depth = child.localPosition.z;
                child.localPosition = (arrangement == Arrangement.Horizontal) ?
                    new Vector3(cellWidth * x + x * HorizontalSpacing, -cellHeight * y - y * VerticalSpacing, depth) :
                    new Vector3(cellWidth * y + y * HorizontalSpacing, -cellHeight * x - x * VerticalSpacing, depth);

                if (++x >= maxPerLine && maxPerLine > 0)
                {
                    x = 0;
                    ++y;
                }
            }
		}
		
        // Update the drag scroll view's scrollbars
        UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        // Scrollbars are refreshed after the children move, so they reflect the new content.
        if (drag != null) drag.UpdateScrollbars(true);
        
        if (m_bGirdEffectMove)
        {
            // The parent, not the grid, is shrunk, which hides the whole grid until
            // LaterEffectMove restores it; this line needs the grid to have a parent.
            transform.parent.localScale = new Vector3(0.00001f, 0.00001f, 0.00001f);
            if (drag != null)
            {
                // The panel stays disabled until the finish callback of the last tween turns it
                // back on, and nothing else here re-enables it.
                drag.enabled = false;
            }
            StartCoroutine(LaterEffectMove());
        }
	}

    IEnumerator LaterEffectMove()
    {
        // Waits one frame before restoring the scale and reading each child's laid-out position as
        // its tween target.
        yield return null;

        // The scale is set to one, not back to its value before the shrink.
        transform.parent.localScale = Vector3.one;
        // The finish callback goes on the last child that EffectMove tweens.
        int nLast = -1;
        // Finds the highest visible child index inside the end-index limit; hidden children still
        // count in i. With end index 5 and all children visible, nLast is 4. If no child
        // qualifies, nLast stays -1 and no callback is attached.
        for (int i = 0; i < transform.childCount; ++i)
        {
            if (!NGUITools.GetActive(transform.GetChild(i).gameObject) && hideInactive) continue;
            if (m_nGirdEffectMoveEndIndex > 0 && i > (m_nGirdEffectMoveEndIndex - 1)) break;
            nLast = i;
        }
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!NGUITools.GetActive(t.gameObject) && hideInactive) continue;
            
            // The hierarchy index is passed on, not a visible-only count, so hidden children still
            // lengthen the stagger.
            EffectMove(t.gameObject, i, i == nLast);
        }
    }

    // 单个的Effect设置
    void EffectMove(GameObject objTarget, int nIndex, bool bCallBackInidex)
    {
        // An end index N > 0 limits the effect to child indices 0..N-1; other children keep their
        // laid-out position and get no tween.
        if (m_nGirdEffectMoveEndIndex > 0 && nIndex > (m_nGirdEffectMoveEndIndex-1))
        {
            return;
        }
        if(m_bGirdEffectMove && objTarget != null)
        {
            // The laid-out position becomes the tween's destination before the child is moved to
            // its start offset.
            Vector3 vTweenTarget = objTarget.transform.localPosition;
            // x from
            if(m_fGirdEffectMoveFromX != -999999)
            {
                objTarget.transform.localPosition = new Vector3(m_fGirdEffectMoveFromX, vTweenTarget.y, vTweenTarget.z);
                // The tween lasts 0.3 s and starts from the offset position assigned just above.
                TweenPosition tweenPosition = TweenPosition.Begin(objTarget, 0.3f, vTweenTarget);
                if(tweenPosition != null)
                {
                    tweenPosition.method = UITweener.Method.EaseOut;
                    tweenPosition.to = vTweenTarget;
                    // The delay grows with the index: with a step of 0.1, child 0 waits 0.1 s and
                    // child 3 waits 0.4 s, so each one finishes 0.1 s after the previous one.
                    tweenPosition.delay = m_fGirdEffectMoveDelay + (nIndex * m_fGirdEffectMoveDelay);
                    if (bCallBackInidex)
                    {
                        // Only the child chosen as nLast gets this callback. It looks up the panel
                        // from the grid's own object, not from the tweened child.
                        tweenPosition.onFinished = delegate(UITweener uiTweener)
                        {
                            if (uiTweener.gameObject != null)
                            {
                                //Re-enable the drag scroll view script
                                UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
                                if (drag != null)
                                {
                                    drag.enabled = true;
                                }
                                if (onEffectMoveFinished != null)
                                {
                                    onEffectMoveFinished(uiTweener.gameObject);
                                }
                            }
                        };
                    }
                }
            }
            // y from
            else if(m_fGirdEffectMoveFromY != -999999)
            {
                // Same as the x branch, but the child starts from the fixed y with its own x and
                // z.
                objTarget.transform.localPosition = new Vector3(vTweenTarget.x, m_fGirdEffectMoveFromY, vTweenTarget.z);
                TweenPosition tweenPosition = TweenPosition.Begin(objTarget, 0.3f, vTweenTarget);
                if(tweenPosition != null)
                {
                    tweenPosition.method = UITweener.Method.EaseOut;
                    tweenPosition.to = vTweenTarget;
                    tweenPosition.delay = m_fGirdEffectMoveDelay + (nIndex * m_fGirdEffectMoveDelay);
                    if (bCallBackInidex)
                    {
                        tweenPosition.onFinished = delegate(UITweener uiTweener)
                        {
                            if (uiTweener.gameObject != null)
                            {
                                //Re-enable the drag scroll view script
                                UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
                                if (drag != null)
                                {
                                    drag.enabled = true;
                                }
                                if (onEffectMoveFinished != null)
                                {
                                    onEffectMoveFinished(uiTweener.gameObject);
                                }
                            }
                        };      
                    }
                }                
            }
        }
    }
}
