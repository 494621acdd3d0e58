/*
 * Builds an NGUI scroll list at runtime on its own GameObject. Init, run from Awake, makes sure a
 * clipping UIPanel and a UIDraggablePanel exist, creates a child "Grid" holding a UIGrid, locks
 * dragging to one axis and can build a scroll bar. Callers then add items with AddItem, remove
 * them with ClearItem or ClearAllItem, and call LayOut after changes. LayOut asks the grid to
 * reposition and arms a countdown that Update drains through UpdateLayOut, which then pulls the
 * content back inside the clip area. Inspector fields are read when components are built, so later
 * edits do not update components already built.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIScorllView : MonoBehaviour
{
    private UIPanel m_uiPanel;
    private UIDraggablePanel m_uiDragPanel;
    /// <summary>
    /// Created by Init as a child of this object; AddItem reparents items under it, and the clear
    /// methods and the grid act on its children.
    /// </summary>
    private GameObject m_objGrid;
    private UIGrid m_uiGrid;

    //延迟刷新布局
    private bool m_bNeedLayOut = false;
    /// <summary>
    /// Counts Update calls since the last LayOut, which resets it to 0; UpdateLayOut acts once it
    /// passes 1.
    /// </summary>
    private int nFrameLayout = 0;

    //滚动条方向
    public enum eScorllDirection
    {
        Horizontal,
        Vertical,
    }

    //Grid排列方向
    public enum eGridDirection
    {
        Horizontal,
        Vertical,
    }

    /// <summary>
    /// Cast by value to UIDrawCall.Clipping in Init, so the members must keep the same order as
    /// that NGUI enum.
    /// </summary>
    public enum Clipping
    {
        None,
        HardClip,
        AlphaClip,
        SoftClip,
    }

    /// <summary>
    /// The first three members are cast by value to UIDraggablePanel.ShowCondition; NotShow is
    /// handled separately in Init and CreateScorllBar.
    /// </summary>
    public enum eScorllBarShowCondition
    {
		Always,
		OnlyIfNeeded,
		WhenDragging,
		NotShow,
    }

    //滚动方向
    public eScorllDirection m_eScorllDirection = eScorllDirection.Vertical;
    
    //排列方向
    public eGridDirection m_eGridDirection = eGridDirection.Vertical;

    /// <summary>
    /// Passed unchanged to the grid's maxPerLine.
    /// </summary>
    public int m_uGridPerLine;

    //Panel裁减方式
    public Clipping m_eClipping = Clipping.AlphaClip;

    //拉伸裁剪有效范围
    public float m_fViewX = 100.0f;
    /// <summary>
    /// Size of the clip rectangle, which Init centers on this object's origin, so half of each
    /// value is the distance to an edge; CreateScorllBar places the bar from these halves.
    /// </summary>
    public float m_fViewY = 100.0f;

    //格子拉伸宽和高
    public float m_fCellWidth = 10.0f;
    public float m_fCellHight = 10.0f;

    //拉伸有效
    public bool m_bNeedScorllBar = false;
    public float m_fStretchWidth = 0;
    public float m_fStretchHight = 0;

    /// <summary>
    /// Scale of the bar's Background sprite; the Foreground takes the same width but a fixed height
    /// of 20.
    /// </summary>
    public float m_fScorllBarWidth = 14.0f;
    public float m_fScorllBarHight = 100.0f;

    private GameObject m_objScorllBar;
    public GameObject objScorllBar
    {
        get { return m_objScorllBar; }
    }

    public GameObject objGrid
    {
        get { return m_objGrid; }
    }


    public eScorllBarShowCondition m_ShowCondition = eScorllBarShowCondition.OnlyIfNeeded;

    // Use this for initialization
    void Awake()
    {
        Init();
    }

    void Start()
    {
    }

    void Update()
    {
        UpdateLayOut();
    }

    void Init()
    {
        Camera mUICam = null;
        if (mUICam == null)
        {
            mUICam = NGUITools.FindCameraForLayer(gameObject.layer);
        }

        m_uiPanel = gameObject.GetComponent<UIPanel>();

        if (m_uiPanel == null)
        {
            m_uiPanel = gameObject.AddComponent<UIPanel>();
        }

        // Clip range is (center x, center y, width, height), so the visible area is m_fViewX by
        // m_fViewY around the panel origin.
        m_uiPanel.cullWhileDragging = true;
        m_uiPanel.clipping = (UIDrawCall.Clipping)m_eClipping;
        m_uiPanel.clipRange = new Vector4(0, 0, m_fViewX, m_fViewY);

        m_uiDragPanel = gameObject.GetComponent<UIDraggablePanel>();

        if (m_uiDragPanel == null)
        {
            m_uiDragPanel = gameObject.AddComponent<UIDraggablePanel>();
            // An existing UIDraggablePanel is kept as configured; show condition is applied only
            // to one added here.
            m_uiDragPanel.showScrollBars = (UIDraggablePanel.ShowCondition)m_ShowCondition;

            // NotShow has no drag panel counterpart, so the panel is set to Always and
            // CreateScorllBar hides the bar object instead.
            if (m_ShowCondition == eScorllBarShowCondition.NotShow)
            {
                m_uiDragPanel.showScrollBars = UIDraggablePanel.ShowCondition.Always;
            }
        }

        if (m_objGrid == null)
        {
            m_objGrid = new GameObject("Grid");
            m_objGrid.transform.parent = gameObject.transform;
            m_objGrid.transform.localEulerAngles = Vector3.zero;
            m_objGrid.transform.localPosition = Vector3.zero;
            m_objGrid.transform.localScale = Vector3.one;
            m_uiGrid = m_objGrid.AddComponent<UIGrid>();
        }

        m_uiGrid.cellWidth = m_fCellWidth;
        m_uiGrid.cellHeight = m_fCellHight;
        // Casts by value, so eGridDirection must keep UIGrid.Arrangement's member order.
        m_uiGrid.arrangement = (UIGrid.Arrangement)m_eGridDirection;
        m_uiGrid.maxPerLine = m_uGridPerLine;

        {
            // UIDraggablePanel.scale weights drag movement per axis; a zero component blocks
            // motion on that axis, so (1,0,1) scrolls only horizontally and (0,1,1) only
            // vertically.
            if (m_eScorllDirection == eScorllDirection.Horizontal)
            {
                m_uiDragPanel.scale = new Vector3(1.0f, 0.0f, 1.0f);
            }
            else
            {
                m_uiDragPanel.scale = new Vector3(0.0f, 1.0f, 1.0f);
            }
        }

        // The direction enum is passed as its integer value: Horizontal is 0, Vertical is 1.
        if (m_bNeedScorllBar)
        {
            CreateScorllBar((uint)m_eScorllDirection);
        }
    }

    /// <summary>
    /// Loads a prefab through GuiMgr, parents it beside this object under the same parent and
    /// positions it in that parent's space from this object's local position. Vertical example with
    /// defaults and this object at (0,0): x = 0 + 10/2 + 14/2 = 12 and y = 100/2 = 50, the top edge
    /// of the view. Horizontal example: x = -100/2 = -50 and y = -50 - 100/2 = -100, below the left
    /// bottom corner. Any other value than Vertical's 1 takes the horizontal branch.
    /// </summary>
    public void CreateScorllBar(uint uScorllDir)
    {
        GameObject objPanel = null;

        if ((uint)eScorllDirection.Vertical == uScorllDir)
        {
            objPanel = GuiMgr.GetSingel().CreatePanelObj("PublicVerScrollBar");
            objPanel.transform.parent = gameObject.transform.parent;
            objPanel.transform.localScale = Vector3.one;
            float fPosX = gameObject.transform.localPosition.x + m_fCellWidth / 2 + m_fScorllBarWidth / 2;
            float fPosY = m_fViewY / 2 + gameObject.transform.localPosition.y;
            objPanel.transform.localPosition = new Vector3(fPosX, fPosY, gameObject.transform.localPosition.z);

            GameObject background = null;
            background = GuiMgr.GetSingel().GetPanelObj(objPanel, "Background");

            if (background != null)
            {
                background.transform.localScale = new Vector3(m_fScorllBarWidth, m_fScorllBarHight, 1.0f);
            }

            GameObject foreground = null;
            foreground = GuiMgr.GetSingel().GetPanelObj(objPanel, "Foreground");

            if (foreground != null)
            {
                // Handle length is fixed at 20 units regardless of content size.
                foreground.transform.localScale = new Vector3(m_fScorllBarWidth, 20, 1.0f);
            }

            m_uiDragPanel.verticalScrollBar = objPanel.GetComponent<UIScrollBar>();

        }
        else
        {
            objPanel = GuiMgr.GetSingel().CreatePanelObj("PublicHorScrollBar");
            objPanel.transform.parent = gameObject.transform.parent;
            float fPosX = -m_fViewX / 2 + gameObject.transform.localPosition.x;
            float fPosY = -m_fViewY / 2 + gameObject.transform.localPosition.y - m_fScorllBarHight / 2;
            objPanel.transform.localPosition = new Vector3(fPosX, fPosY, gameObject.transform.localPosition.z);

            GameObject background = null;
            background = GuiMgr.GetSingel().GetPanelObj(objPanel, "Background");

            if (background != null)
            {
                background.transform.localScale = new Vector3(m_fScorllBarWidth, m_fScorllBarHight, 1.0f);
            }

            GameObject foreground = null;
            foreground = GuiMgr.GetSingel().GetPanelObj(objPanel, "Foreground");

            if (foreground != null)
            {
                foreground.transform.localScale = new Vector3(m_fScorllBarWidth, 20, 1.0f);
            }

            m_uiDragPanel.horizontalScrollBar = objPanel.GetComponent<UIScrollBar>();
        }

        // With NotShow the bar is still built and wired to the drag panel, only deactivated.
        if (m_ShowCondition == eScorllBarShowCondition.NotShow)
        {
            objPanel.SetActive(false);
        }

        m_objScorllBar = objPanel;
    }

    //添加条目
    public void AddItem(GameObject objItem)
    {
        // Null items are ignored. The item is shown, moved under the grid, given its own world
        // scale as local scale, and placed at the grid origin until the next LayOut repositions
        // it; UIDragPanelContents lets dragging the item scroll the panel.
        if (objItem != null)
        {
            //显示条目
            objItem.SetActive(true);

            //放入Grid
            objItem.transform.parent = m_objGrid.transform;

            //不跟着父亲缩放
            objItem.transform.localScale = objItem.transform.lossyScale;

            //重置位置
            objItem.transform.localPosition = Vector3.zero;

            //如果没有移动组件，则自动加上
            if (objItem.GetComponent<UIDragPanelContents>() == null)
            {
                objItem.AddComponent<UIDragPanelContents>();
            }
        }
    }

    //清理条目
    public void ClearItem(uint uIndex)
    {
        // The index must be below the child count: with 3 children, index 2 passes (3 >= 3) and
        // index 3 fails (3 >= 4 is false).
        if (m_objGrid != null && m_objGrid.transform.GetChildCount() >= uIndex + 1)
        {
            Transform tfChildItem = m_objGrid.transform.GetChild((int)uIndex);

            if (tfChildItem != null)
            {
                // Destroy takes effect at the end of the frame, so until then the child still sits
                // in the grid under this new name.
                tfChildItem.gameObject.name = "destoryObj";
                GameObject.DestroyObject(tfChildItem.gameObject);
            }
        }
    }

    //清理所有条目
    public void ClearAllItem()
    {
        if (m_objGrid != null && m_objGrid.transform.GetChildCount() > 0)
        {
            // Destruction is deferred, so iterating the children while destroying them does not
            // change the set being walked.
            foreach (Transform tfChildItem in m_objGrid.transform)
            {
                tfChildItem.gameObject.name = "destoryObj";
                GameObject.DestroyObject(tfChildItem.gameObject);
            }
        }
    }


    //延迟修正滚动条
    private void UpdateLayOut()
    {
        if (m_bNeedLayOut == true)
        {
            nFrameLayout++;

            // The first Update after LayOut only counts to 1; the second one clamps, giving the
            // grid a frame to apply its repositioning before bounds are measured.
            if (nFrameLayout > 1)
            {
                // Passing true moves the content into bounds at once instead of springing back.
                m_uiDragPanel.RestrictWithinBounds(true);
                m_bNeedLayOut = false;
            }
        }
    }

    //刷新布局
    public void LayOut()
    {
        // Arms the delayed clamp; calling LayOut again before it fires restarts the count.
        m_bNeedLayOut = true;
        nFrameLayout = 0;

        if (m_uiGrid != null)
        {
            m_uiGrid.repositionNow = true;
        }
    }
}

/// <summary>
/// Entry used by UIScorllViewEx's page mode: the page object, the sprite tested for visibility, and
/// callbacks waiting for the page to become visible.
/// </summary>
public class tagPageItemCallFucData
{
    public GameObject objPage;
    public UISprite uiSprPage;

    /// <summary>
    /// Non-null means callbacks are still pending; UIScorllViewEx.LateUpdate sets it to null after
    /// running them, and a null list marks the page as loaded.
    /// </summary>
    public List<OnPageItemCallFuc> m_listCallFuc = new List<OnPageItemCallFuc>();
}
