/*
 * Extends the plain scroll list with a choosable grid type, spacing and an entry animation passed
 * to the grid, optional centering on a child with a page counter label, click-to-center items and
 * lazy page loading. Init builds or reuses the panel, drag panel, "Grid" child and centering
 * component; AddItem and the clear methods keep m_nItemNum in step with the children. When
 * centering finishes, OnSelectedMoveFinish records the centered child, raises
 * m_OnCenterMoveFinished, refreshes the counter through UpdatePageTitel and forwards the item's
 * button message. In page mode LateUpdate runs pending page callbacks once a page is visible and
 * deactivates pages that leave view, handling at most one page change per frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIScorllViewEx : MonoBehaviour
{
    private UIPanel m_uiPanel;
    private UIDraggablePanel m_uiDragPanel;
    /// <summary>
    /// Receives the newly centered child; raised only when it differs from the previous one.
    /// </summary>
    public delegate void OnCenterMoveFinished(GameObject objMove);
    public OnCenterMoveFinished m_OnCenterMoveFinished = null;
    private GameObject m_objGrid;
    /// <summary>
    /// Item count kept by AddItem, ClearItem and ClearAllItem, and shown as the total in the page
    /// counter.
    /// </summary>
    private int m_nItemNum = 0;
    /// <summary>
    /// Child last reported by OnSelectedMoveFinish; UpdatePageTitel uses its position among the
    /// grid children as the current page.
    /// </summary>
    private GameObject m_objLastCentertMove;
    private UIGridEx m_uiGrid;

    //延迟刷新布局
    private bool m_bNeedLayOut = false;
    private int nFrameLayout = 0;
    /// <summary>
    /// Counter object made by CreatePageTitel beside this object; stays null unless both page title
    /// and centering are enabled at Init.
    /// </summary>
    private GameObject m_objPageTitel = null;
    /// <summary>
    /// Page entries for page mode; created on first AddPageItemCallFuc and set to null by
    /// ClearAllItem.
    /// </summary>
    private List<tagPageItemCallFucData> m_listPageItemCallFuc = null; 
    public GameObject ObjGrid
    {
        get { return m_objGrid; }
    }

    public UIDraggablePanel DragPanel
    {
        get { return m_uiDragPanel; }
    }

    public GameObject itfLastCentertMove
    {
        get { return m_objLastCentertMove; }
    }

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

    public enum Clipping
    {
        None,
        HardClip,
        AlphaClip,
        SoftClip,
    }
    //滚动方向
    public eScorllDirection m_eScorllDirection = eScorllDirection.Vertical;

    //排列方向
    public eGridDirection m_eGridDirection = eGridDirection.Vertical;

    //Panel裁减方式
    public Clipping m_eClipping = Clipping.AlphaClip;

    //拉伸裁剪有效范围
    public float m_fViewX = 100.0f;
    public float m_fViewY = 100.0f;

    //格子拉伸宽和高
    public float m_fCellWidth = 10.0f;
    public float m_fCellHight = 10.0f;

    public int m_uGridPerLine;

    /// <summary>
    /// Checked in order in Init: the label variant wins over the collider variant, and neither
    /// applies to a reused grid.
    /// </summary>
    public bool m_bAutoCellForUiLabel;              //自动宽和高的
    public bool m_bAutoCellForBoxCollider;          //自动触发碰撞体的大小适应长宽
    /// <summary>
    /// Copied to the grid's spacing properties in Init.
    /// </summary>
    public int m_nHorizontalSpacing;                //横向偏移
    public int m_nVerticalSpacing;                  //纵向偏移

    //拉伸有效
    public bool m_bNeedScorllBar = false;
    public float m_fStretchWidth = 0;
    public float m_fStretchHight = 0;
    /// <summary>
    /// Takes effect only together with m_bNeedOnCenterChild, checked in Init and UpdatePageTitel.
    /// </summary>
    public bool m_bNeedShowPageTitel = false;

    /// <summary>
    /// Adds UICenterOnChildEx to a newly created grid and enables recentering in LayOut,
    /// click-to-center in AddItem and the page counter.
    /// </summary>
    public bool m_bNeedOnCenterChild = false;

    public int m_nCenterOffestChildNum = 0;

    public float m_fCenterOffestChildPixel = 0f;

    /// <summary>
    /// With centering on, AddItem makes clicks on items that have a UIButtonMessage center them
    /// instead of sending their message right away.
    /// </summary>
    public bool m_bNeedSelectedMove = false;

    /// <summary>
    /// This and the entry-animation fields below are copied to the grid in Init only.
    /// </summary>
    public bool m_bGirdEffectMove = false;
    public int m_nGirdEffectMoveEndIndex = -1;                                //需要确定开始初始化的最后一格为止


    /// <summary>
    /// Applied only to a drag panel added by Init, not to one already present.
    /// </summary>
    public float momentumAmount = 50;
    /// <summary>
    /// When false, LayOut never arms the delayed clamp, so content may stay outside the view.
    /// </summary>
    public bool m_bRestrictWithinBounds = true;

    //动态触发是否需要处理min，max超出是否重置的问题
    public bool m_bNeedCenterOnChildEnableCenter = true;
    /// <summary>
    /// Enables the page visibility work in LateUpdate and registration in AddPageItemCallFuc.
    /// </summary>
    public bool m_bPageItemModl = false;

    public float m_fGirdEffectMoveFromX = -999999;
    public float m_fGirdEffectMoveFromY = -999999;
    public float m_fGirdEffectMoveDelay = 0.1f;

    private GameObject m_objScorllBar;
	public eScorllBarShowCondition m_ShowCondition = eScorllBarShowCondition.OnlyIfNeeded;

    public float m_fScorllBarWidth = 14.0f;
    public float m_fScorllBarHight = 100.0f;

    public GameObject objScorllBar
    {
        get { return m_objScorllBar; }
    }

    public GameObject objGrid
    {
        get { return m_objGrid; }
    }

    public UIGridEx UIGrid
    {
        get { return m_uiGrid; }
    }

    public enum eScorllBarShowCondition
    {
		Always,
		OnlyIfNeeded,
		WhenDragging,
		NotShow,
    }

    //初始位置
    private Vector3 m_vStartPos = Vector3.zero;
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

    /// <summary>
    /// Walks page entries in order with a 1-based index. A visible page with pending callbacks runs
    /// them all, is marked loaded by nulling its list, and ends the pass; a visible loaded page is
    /// reactivated if needed. A hidden loaded page other than the first or last entry is
    /// deactivated, also ending the pass. So at most one page loads or unloads per frame; with 5
    /// pages, entries 1 and 5 are never deactivated here.
    /// </summary>
    void LateUpdate()
    {
        if (m_bPageItemModl && m_listPageItemCallFuc != null
            && m_listPageItemCallFuc.Count > 0
            )
        {
            int nIndex = 0;

            foreach (tagPageItemCallFucData pageItemCallFuc in m_listPageItemCallFuc)
            {
                nIndex++; 
             
                //显示
                if (m_uiPanel.IsVisibleOnPageItem(pageItemCallFuc.uiSprPage) == true)
                {
                    if (pageItemCallFuc.m_listCallFuc != null)
                    {
                        foreach (OnPageItemCallFuc  itemFuc in pageItemCallFuc.m_listCallFuc)
                        {
                            itemFuc();
                        }

                        // Null marks the page as loaded, so later AddPageItemCallFuc calls run
                        // their callback at once.
                        pageItemCallFuc.m_listCallFuc = null;

                        break;
                    }
                    else
                    {
                        if (pageItemCallFuc.objPage.activeSelf == false)
                        {
                            pageItemCallFuc.objPage.SetActive(true);
                        }
                    }
                }
                else
                {
                    if (pageItemCallFuc.m_listCallFuc == null)
                    {
                        // Pages still waiting for callbacks are never deactivated here; only
                        // loaded ones are.
                        if (pageItemCallFuc.objPage.activeSelf == true && nIndex != 1 && nIndex != m_listPageItemCallFuc.Count)
                        {
                            pageItemCallFuc.objPage.SetActive(false);

                            break;
                        }
                    }
                }
            }
        }
    }

    void Init()
    {
        m_uiPanel = gameObject.GetComponent<UIPanel>();

        if (m_uiPanel == null)
        {
            m_uiPanel = gameObject.AddComponent<UIPanel>();
        }

        m_uiPanel.cullWhileDragging = true;
        m_uiPanel.clipping = (UIDrawCall.Clipping)m_eClipping;
        m_uiPanel.clipRange = new Vector4(0, 0, m_fViewX, m_fViewY);

        m_uiDragPanel = gameObject.GetComponent<UIDraggablePanel>();

        if (m_uiDragPanel == null)
        {
            m_uiDragPanel = gameObject.AddComponent<UIDraggablePanel>();
            m_uiDragPanel.showScrollBars = (UIDraggablePanel.ShowCondition)m_ShowCondition;

            // NotShow is turned into Always on the drag panel; the bar object itself is hidden by
            // CreateScorllBar.
            if (m_ShowCondition == eScorllBarShowCondition.NotShow)
            {
                m_uiDragPanel.showScrollBars = UIDraggablePanel.ShowCondition.Always;
            }

            m_uiDragPanel.momentumAmount = momentumAmount;
        }

        // Unlike the base class, an existing "Grid" child is reused; in that case the grid type
        // and centering component are not added here, and m_uiGrid is taken from its UIGridEx
        // component.
        m_objGrid = GuiMgr.GetSingel().GetPanelObj(gameObject,"Grid");

        // Grid type and centering are set up only when the grid is created here.
        if (m_objGrid == null)
        {
            m_objGrid = new GameObject("Grid");
            m_objGrid.transform.parent = gameObject.transform;
            m_objGrid.transform.localEulerAngles = Vector3.zero;
            m_objGrid.transform.localPosition = Vector3.zero;
            m_objGrid.transform.localScale = Vector3.one;

            if (m_bAutoCellForUiLabel == true)
            {
                m_uiGrid = m_objGrid.AddComponent<UIGridExForHtmlLabel>();
            }
            else if (m_bAutoCellForBoxCollider == true)
            {
                m_uiGrid = m_objGrid.AddComponent<UIGridExForBoxClider>();
            }
            else
            {
                m_uiGrid = m_objGrid.AddComponent<UIGridEx>();
            }

            if (m_bNeedOnCenterChild == true)
            {
                UICenterOnChildEx objUICenterOnChild = m_objGrid.AddComponent<UICenterOnChildEx>();

                if (objUICenterOnChild != null)
                {
                    // Centering completion is routed to OnSelectedMoveFinish, which drives the
                    // page counter and the change callback.
                    objUICenterOnChild.onFinished = OnSelectedMoveFinish;
                    objUICenterOnChild.m_bNeedCenterOnChildEnableCenter = m_bNeedCenterOnChildEnableCenter;
                }
            }
        }

        // For a reused grid the component is read back, so it must carry a UIGridEx or a subclass
        // for the settings below.
        if (m_uiGrid == null)
        {
            m_uiGrid = m_objGrid.GetComponent<UIGridEx>();
        }

        m_uiGrid.cellWidth = m_fCellWidth;
        m_uiGrid.cellHeight = m_fCellHight;
        m_uiGrid.arrangement = (UIGridEx.Arrangement)m_eGridDirection;
        m_uiGrid.maxPerLine = m_uGridPerLine;
        m_uiGrid.HorizontalSpacing = m_nHorizontalSpacing;
        m_uiGrid.VerticalSpacing = m_nVerticalSpacing;
        m_uiGrid.m_bGirdEffectMove = m_bGirdEffectMove;

        m_uiGrid.m_fGirdEffectMoveFromX = m_fGirdEffectMoveFromX;
        m_uiGrid.m_fGirdEffectMoveFromY = m_fGirdEffectMoveFromY;
        m_uiGrid.m_fGirdEffectMoveDelay = m_fGirdEffectMoveDelay;
        m_uiGrid.m_nGirdEffectMoveEndIndex = m_nGirdEffectMoveEndIndex;
        {
            // A zero scale component blocks drag motion on that axis, leaving one scroll
            // direction.
            if (m_eScorllDirection == eScorllDirection.Horizontal)
            {
                m_uiDragPanel.scale = new Vector3(1.0f, 0.0f, 1.0f);
            }
            else
            {
                m_uiDragPanel.scale = new Vector3(0.0f, 1.0f, 1.0f);
            }
        }

        if (m_bNeedScorllBar)
        {
            CreateScorllBar((uint)m_eScorllDirection);
        }

        // The counter needs centering because its page number comes from the centered child.
        if (m_bNeedShowPageTitel == true && m_bNeedOnCenterChild == true)
        {
            CreatePageTitel();
        }

        // Stored after setup; UpdatePageTitel places the counter at this x.
        m_vStartPos = transform.localPosition;
    }

    /// <summary>
    /// 创建页面指示
    /// </summary>
    public void CreatePageTitel()
    {
        // Builds the counter only once and leaves it inactive; UpdatePageTitel shows it when there
        // are items.
        if (m_objPageTitel == null)
        {
            m_objPageTitel = GuiMgr.GetSingel().CreatePanelObj("ScorlViewPageTitel");
            m_objPageTitel.transform.parent = gameObject.transform.parent;
            m_objPageTitel.transform.localPosition = Vector3.zero;
            m_objPageTitel.transform.localScale = Vector3.one;
            m_objPageTitel.transform.localEulerAngles = Vector3.zero;
            m_objPageTitel.SetActive(false);
        }
    }

    //创建滚动条
    public void CreateScorllBar(uint uScorllDir)
    {
        GameObject objPanel = null;

        // Same placement as UIScorllView: a vertical bar goes at half a cell plus half the bar
        // width to the right of this object and at the view's top edge; any other direction is
        // horizontal, left of the view and half a bar height below its bottom edge.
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

        if (m_ShowCondition == eScorllBarShowCondition.NotShow)
        {
            objPanel.SetActive(false);
        }

        m_objScorllBar = objPanel;
    }

    //添加条目
    public void AddItem(GameObject objItem)
    {
        if (objItem != null)
        {
            // Counted before any other step, so the count always follows accepted items.
            m_nItemNum++;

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

            //绑定事件
            if(m_bNeedSelectedMove == true && m_bNeedOnCenterChild == true) 
            {            
                // Only items that already have a UIButtonMessage get click-to-center; their
                // message is disabled here and later sent by OnSelectedMoveFinish once centering
                // ends.
                UIButtonMessage objUIButtonMessage = objItem.GetComponent<UIButtonMessage>();

                if (objUIButtonMessage != null)
                {
                    objUIButtonMessage.enabled = false;
                    UIEventListener.Get(objItem).onClick = OnClickSelectedMove;
                }
            }
        }
    }

    //清理条目
    public void ClearItem(uint uIndex)
    {
        // Index must be below the child count, so with 4 children index 3 is the last accepted.
        if (m_objGrid != null && m_objGrid.transform.childCount >= uIndex + 1)
        {
            Transform tfChildItem = m_objGrid.transform.GetChild((int)uIndex);

            if (tfChildItem != null)
            {
                tfChildItem.gameObject.name = "destoryObj";
                GameObject.DestroyObject(tfChildItem.gameObject);
                // Count and counter change now, though the child leaves the grid only at the end
                // of the frame.
                m_nItemNum--;
                UpdatePageTitel();
            }
        }
    }

    //清理所有条目
    public void ClearAllItem()
    {
        if (m_objGrid != null && m_objGrid.transform.childCount > 0)
        {
            foreach (Transform tfChildItem in m_objGrid.transform)
            {
                // Deactivated first so the items vanish this frame, while destruction waits for
                // the frame end.
                tfChildItem.gameObject.SetActive(false);
                tfChildItem.gameObject.name = "destoryObj";
                GameObject.DestroyObject(tfChildItem.gameObject);
            }

			// Drops page entries and the last centered child, so the next centering always raises
			// the change callback.
			m_listPageItemCallFuc = null;
			m_nItemNum = 0;
            m_objLastCentertMove = null;
            UpdatePageTitel();
        }
    }

    //延迟修正滚动条
    private void UpdateLayOut()
    {
        if (m_bNeedLayOut == true)
        {
            nFrameLayout++;

            // Clamping waits until the second Update after LayOut so the grid has repositioned
            // first.
            if (nFrameLayout > 1)
            {
                m_uiDragPanel.RestrictWithinBounds(true);
                m_bNeedLayOut = false;
            }
        }
    }

    //刷新布局
    public void LayOut()
    {
        // The grid is repositioned first, then recentered, so centering targets the new layout.
        if (m_uiGrid != null)
        {
            m_uiGrid.repositionNow = true;
        }

        if (m_bNeedOnCenterChild)
        {
            UICenterOnChildEx uiCenterOnChild = m_objGrid.GetComponent<UICenterOnChildEx>();

            if (uiCenterOnChild != null)
            {
                uiCenterOnChild.Recenter();
            }
        }

        if (m_bRestrictWithinBounds == true)
        {
            m_bNeedLayOut = true;
            nFrameLayout = 0;
        }

        // Refreshed now with the last centered child; a recentering that finishes later refreshes
        // it again through OnSelectedMoveFinish.
        UpdatePageTitel();
    }

	/// <summary>
	/// Clearing both the component's centered object and the last centered child makes the next
	/// finished centering count as a change.
	/// </summary>
	public void ClearCenterCurrentObj()
	{
		UICenterOnChildEx uiCenterOnChild = m_objGrid.GetComponent<UICenterOnChildEx>();
		if (uiCenterOnChild !=null)
		{
			uiCenterOnChild.centeredObject = null;
            m_objLastCentertMove = null;
		}
	}

    //更新选择内容
    public void OnClickSelectedMove(GameObject objBtn)
    {
        // Bound as the click handler by AddItem; centers the clicked item, whose completion then
        // reaches OnSelectedMoveFinish.
        UICenterOnChildEx centerOnChild = m_uiGrid.GetComponent<UICenterOnChildEx>();

        if (centerOnChild != null)
        {
            centerOnChild.Recenter(objBtn);
        }
    }

    //调筛选完成
    public void OnSelectedMoveFinish()
    {
        // Completion handler for UICenterOnChildEx; does nothing if no child is centered.
        UICenterOnChildEx centerOnChild = m_uiGrid.GetComponent<UICenterOnChildEx>();

        if (centerOnChild != null)
        {
            GameObject objCenter = centerOnChild.centeredObject;

            if (objCenter != null)
            {
                if (m_OnCenterMoveFinished != null)
                {
                    // Fires only on change: centering the same child twice raises the callback
                    // once.
                    if (m_objLastCentertMove == null || m_objLastCentertMove != objCenter)
                    {
                        m_OnCenterMoveFinished(objCenter);
                    }
                }

                // Recorded before the counter update so the new page index is shown.
                m_objLastCentertMove = objCenter;

                UpdatePageTitel();

                UIButtonMessage objUIButtonMessage = objCenter.GetComponent<UIButtonMessage>();

                if (objUIButtonMessage != null)
                {
                    // The message disabled in AddItem is sent here instead, with the centered
                    // child as argument; an empty function name means no message is sent.
                    if (string.IsNullOrEmpty(objUIButtonMessage.functionName))
                    {
                        return;
                    }

                    if (objUIButtonMessage.target == null)
                    {
                        // The target is stored on the component, so later sends keep using this
                        // child.
                        objUIButtonMessage.target = objCenter;
                    }
                    
                    if (objUIButtonMessage.includeChildren == true)
                    {
                        // Includes the target itself and sends to each transform found; a missing
                        // receiver is not an error.
                        Transform[] transforms = objUIButtonMessage.target.GetComponentsInChildren<Transform>();
                        for (int i = 0, imax = transforms.Length; i < imax; ++i)
                        {
                            Transform t = transforms[i];
                            t.gameObject.SendMessage(objUIButtonMessage.functionName, objCenter, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                    else 
                    {
                        objUIButtonMessage.target.SendMessage(
                            objUIButtonMessage.functionName, objCenter, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }

    //更新页面指示
    public void UpdatePageTitel()
    {
        // With no items the counter is hidden and left alone.
        if (m_nItemNum == 0 && m_objPageTitel != null)
        {
            m_objPageTitel.SetActive(false);
            return;
        }

        //可以见面指示
        if (m_bNeedOnCenterChild == true && m_bNeedShowPageTitel == true && m_objPageTitel != null 
            && m_uiGrid != null
            )
        {
            m_objPageTitel.SetActive(true);

            int nIndex = 0;

            // Position among the grid children gives the page number; with no centered child it
            // stays 0, shown as page 1.
            if (m_objLastCentertMove != null)
            {
                foreach (Transform childTf in m_uiGrid.gameObject.transform)
                {
                    if (childTf.gameObject == m_objLastCentertMove)
                    {
                        break;
                    }

                    nIndex++;
                }
            }

            UILabel uiLabPageTitel = GuiMgr.GetComponentOnParent<UILabel>(m_objPageTitel, "Label");

            if (uiLabPageTitel == null)
            {
                return;
            }
            // Example: centered child is the third of 5 items, so nIndex is 2 and the text is
            // "3/5".
            uiLabPageTitel.text = (nIndex + 1).ToString() + "/" + m_nItemNum.ToString();

            // Placed 30 units under the view's bottom edge; with m_fViewY 100 the y is -80.
            m_objPageTitel.transform.localPosition = new Vector3(m_vStartPos.x, -m_fViewY / 2 - 30, 0);
        }
    }

    //添加标签页调用曲线
    public void AddPageItemCallFuc(GameObject objPage, ref UISprite uiSpritePage, OnPageItemCallFuc callFuc)
    {
        // Registers a callback for a page; any null argument or page mode off ignores the call.
        if (m_bPageItemModl == true && objPage != null && uiSpritePage != null && callFuc != null)
        {
            if (m_listPageItemCallFuc == null)
            {
                m_listPageItemCallFuc = new List<tagPageItemCallFucData>();
            }

            tagPageItemCallFucData pageItemCallFucData = null;

            if (m_listPageItemCallFuc.Count > 0)
            {
                // Entries are matched by page object, so repeated calls for one page share a
                // single entry and its first sprite.
                pageItemCallFucData = m_listPageItemCallFuc.Find(child => child.objPage == objPage);
            }

            if(pageItemCallFucData == null)
            {
                pageItemCallFucData = new tagPageItemCallFucData();
                pageItemCallFucData.objPage = objPage;
                pageItemCallFucData.uiSprPage = uiSpritePage;

                m_listPageItemCallFuc.Add(pageItemCallFucData);
            }     
            
            // A non-null list means the page has not been shown yet, so the callback waits for
            // LateUpdate.
            if (pageItemCallFucData.m_listCallFuc != null)
            {
                pageItemCallFucData.m_listCallFuc.Add(callFuc);
            }
            else
            {
                // The page is already loaded, so the callback runs at once.
                callFuc();
            }
        }
    }
}
