/*
 * Same one-after-another layout as the BoxCollider variant, but each child is sized from its
 * UIHtmlLabel's GetObjBounds, which reports the BoxCollider on that label's object. Children
 * without a UIHtmlLabel use cellWidth and cellHeight. A label whose object has no BoxCollider
 * reports zero, so the next child advances by spacing only. Deferral before Start and the closing
 * scrollbar refresh work as in UIGridEx, and no slide-in effect is started.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 根据聊天组件的box clider组件的大小、位置进行排版而不是通过cellWidth、 cellHeight进行排版
/// 主要应用于横向动态内容的排版（有些label过长导致自适应纵向排版）
/// </summary>
public class UIGridExForHtmlLabel : UIGridEx
{
    private Vector3 vLastChildPos = Vector3.zero;

    public override void Reposition()
    {
        if (!mStarted)
        {
            repositionNow = true;
            return;
        }

        Transform t = transform;
        int nGridXRow = 0;
        int nGridYRow = 0;
        // Running offset. Vertical, with label heights 40 and 60 and VerticalSpacing 5, places
        // three children at y 0, -45 and -110.
        Vector3 vGridPos = Vector3.zero;
        if (sorted)
        {
            List<Transform> list = new List<Transform>();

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
                // reset width and height
                float fBoxColliderWidth = cellWidth;
                float fBoxColliderheight = cellHeight;
                if (!NGUITools.GetActive(child.gameObject) && hideInactive) continue;

                // set size
                UIHtmlLabel htmlLabel = child.GetComponent<UIHtmlLabel>();
                if (htmlLabel != null)
                {
                    // Only x and y are used, as width and height. A collider added by
                    // UIHtmlLabel.SetCollider exists only from a frame after that label's Start,
                    // so a layout before then reads zero for it.
                    Vector3 vBoxColliderSize = htmlLabel.GetObjBounds();
                    fBoxColliderWidth = vBoxColliderSize.x;
                    fBoxColliderheight = vBoxColliderSize.y;
                }

                float depth = child.localPosition.z;
                // The child is placed before the offset advances, so the first child is at the
                // origin; z is kept.
                child.localPosition = new Vector3(vGridPos.x, vGridPos.y, depth);
                if (arrangement == Arrangement.Horizontal)
                {
                    vGridPos.x += fBoxColliderWidth + HorizontalSpacing;
                }
                else
                {
                    vGridPos.y -= fBoxColliderheight + VerticalSpacing;
                }

                if (++nGridXRow >= maxPerLine && maxPerLine > 0)
                {
                    nGridXRow = 0;
                    nGridYRow++;
                }
            }
        }
        else
        {
            for (int i = 0; i < t.childCount; ++i)
            {
                // Walks hierarchy order with the same sizing rules as the sorted path.
                Transform child = t.GetChild(i);
                // reset width and height
                float fBoxColliderWidth = cellWidth;
                float fBoxColliderheight = cellHeight;
                if (!NGUITools.GetActive(child.gameObject) && hideInactive) continue;

                // set size
                UIHtmlLabel htmlLabel = child.GetComponent<UIHtmlLabel>();
                if (htmlLabel != null)
                {
                    Vector3 vBoxColliderSize = htmlLabel.GetObjBounds();
                    fBoxColliderWidth = vBoxColliderSize.x;
                    fBoxColliderheight = vBoxColliderSize.y;
                }

                float depth = child.localPosition.z;
                child.localPosition = new Vector3(vGridPos.x, vGridPos.y, depth);
                if (arrangement == Arrangement.Horizontal)
                {
                    vGridPos.x += fBoxColliderWidth + HorizontalSpacing;
                }
                else
                {
                    vGridPos.y -= fBoxColliderheight + VerticalSpacing;
                }

                if (++nGridXRow >= maxPerLine && maxPerLine > 0)
                {
                    nGridXRow = 0;
                    nGridYRow++;
                }
            }
        }

        // Update the drag scroll view's scrollbars
        UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        if (drag != null) drag.UpdateScrollbars(true);
    }
}
