/*
 * Builds the main screen's scrolling list of eleven shortcut buttons from one template. Each frame
 * it raises, enlarges and re-sprites the button nearest the clip centre, and the click handler
 * opens the panel that matches the button's number. Start sets the side buttons (help, target,
 * auction, speculate, first recharge) from player level and entity systems, subscribes to six
 * player events, and starts a delayed Initialization coroutine. Initialization fills the list and
 * asks for the button at index 1 to be centred, which Update does one frame later. The event
 * handlers then keep badges and side buttons current, and OnDestroy removes the same six
 * subscriptions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class MainPanel : BasePanel
{
    /// <summary>
    /// Template item that InitPanelItem clones once per shortcut; Init finds it by name.
    /// </summary>
    GameObject m_objTempItem = null;
    UIScorllViewEx m_uiScorllView = null;
    UIDraggablePanel m_uiDraggablePanel = null;
    /// <summary>
    /// Set once by Initialization; until then Update returns at once, so the effect never runs on
    /// an unbuilt list.
    /// </summary>
    bool m_bInit = false;
    private GameObject m_objLastSelectedItem = null;
    /// <summary>
    /// Twelve slots, but InitPanelItem fills only indices 0 to 10; index 11 stays null and
    /// UpdateTopBtnEffect's null check skips it.
    /// </summary>
    GameObject[] m_objArryBtn = null;//自动创建
    float m_fLastUpdateTime = 0.0f;

    /// <summary>
    /// Centring handshake: Recenter clears this flag and sets m_nUpdateFrame to 0. The next Update
    /// sets the frame to 1, and the one after centres on m_objFirstSelect and sets this flag, so
    /// each request is served once.
    /// </summary>
    bool m_bInitLineUpFirstSelect = false;
    private int m_nUpdateFrame = 0;
    /// <summary>
    /// Button to centre on; Update uses it and then clears it.
    /// </summary>
    private GameObject m_objFirstSelect = null;

    /// <summary>
    /// Write-only; Recenter stores the requested button through it.
    /// </summary>
    public GameObject itfObjFirstSelect
    {
        set { this.m_objFirstSelect = value; }
    }


    /// <summary>
    /// Side buttons found by name in Start; each lookup runs only while its field is still null.
    /// </summary>
    GameObject m_objHelpButton = null;
    GameObject m_ObjBtnAuction = null;
    GameObject m_ObjBtnAchieve = null;
    GameObject m_ObjBtnFirstRecharge = null;
    GameObject m_ObjBtnSpeculate = null;

    public UIScorllViewEx GetMainScrollView()
    {
        return m_uiScorllView;
    }

    void Start()
    {
        GameObject objTipPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "TipPanel");
        UIAnchor tpAchor = objTipPanel.GetComponent<UIAnchor>();
        if (null != tpAchor)
        {
            //设置标记：不仅仅Start时执行一次位置调整
            tpAchor.runOnlyOnce = false;
        }
        // The help button is shown only below level 15.
        if (null == m_objHelpButton)
        {
            m_objHelpButton = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "1HelpBtn");
            if (Global.GetMainPlayer().itfBaseProperty.ToInt((uint)eRoleBaseProperty.LEVEL) >= 15)
            {
                m_objHelpButton.SetActive(false);
            }
            else
            {
                m_objHelpButton.SetActive(true);
            }
        }

        if (null == m_ObjBtnAchieve)
        {
            m_ObjBtnAchieve = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "2TargetBtn");
            // tipbg is searched under the whole panel here. If it is not found, Start returns at
            // once, so the buttons below, the Initialization coroutine and the event subscriptions
            // are not set up.
            GameObject objTipBg = GuiMgr.GetSingel().GetPanelObj(gameObject, "tipbg");
            if (null == objTipBg)
            {
                return;
            }
            // From level 5 the target button shows, and tipbg follows the achievement system's
            // ChargeCanGet. Below 5 the button hides and tipbg keeps its current state.
            if (Global.GetMainPlayer().itfBaseProperty.ToInt((uint)eRoleBaseProperty.LEVEL) >= 5)
            {

                m_ObjBtnAchieve.SetActive(true);
                AchievementEntitySys sysQuiz = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ACHIEVE) as AchievementEntitySys;
                if (null != sysQuiz)
                {
                    objTipBg.SetActive(sysQuiz.ChargeCanGet());
                }
            }
            else
            {
                m_ObjBtnAchieve.SetActive(false);
            }
        }
        if (null == m_ObjBtnAuction)
        {
            m_ObjBtnAuction = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "3AuctionBtn");
            AuctionEntitySys sysEnitty = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_AUCTION) as AuctionEntitySys;
            if (null != sysEnitty)
            {
                // Visible exactly while the auction system reports an auction running;
                // OnUpdateAuctionChangeEvent keeps it current afterwards.
                m_ObjBtnAuction.SetActive(sysEnitty.itfIsStartingAuction);
            }
        }
        if (null == m_ObjBtnSpeculate)
        {
            m_ObjBtnSpeculate = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "4Speculate");
            ChampionEntitySys sysChampion = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_WORLCUP_CHAMPION) as ChampionEntitySys;
            if (null != sysChampion)
            {
                // Shown from level 20. Without the champion system the button keeps its scene
                // state; OnRoleLevelChange updates it later.
                m_ObjBtnSpeculate.SetActive(Global.GetMainPlayer().GetLevel() >= 20);
            
            }
        }
        if (null == m_ObjBtnFirstRecharge)
        {
            m_ObjBtnFirstRecharge = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "5PunchBtn");
            ActivityEntitySys sysActivity = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
            if (null == sysActivity)
            {

                // Without the activity system the first-recharge shortcut is left as it is.
            }
            // Each pass runs the same Exists test over the whole list. The net result: shown when
            // any title has nMType 9, hidden otherwise, and untouched when the list is empty or
            // the system is absent.
            for (int i = 0; null != sysActivity && i != sysActivity.itfListtagActivityTitle.Count; ++i)
            {
                if(sysActivity.itfListtagActivityTitle.Exists(child =>{
                    return child.nMType == 9;
                }))
                {
                    m_ObjBtnFirstRecharge.SetActive(true);
                }
                else
                {
                    m_ObjBtnFirstRecharge.SetActive(false);
                }
            }
        }


        // Runs on GameMainObj rather than on this component; after its wait, Initialization checks
        // this != null in case the panel was destroyed meanwhile.
        GameMainObj.GetSingel().StartCoroutine(Initialization());
        // 监听事件

        if (Global.GetMainPlayer() != null)
        {
            // Each subscription has a matching UnSubscribeEvent in OnDestroy; a handler added here
            // must also be removed there.
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CHAT_ADD, OnChatRestStutsEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.Entity_EVENT_ACTIVITY_ACTIVE, OnUpdateActivityNumEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_AUCTION_CHANGE, OnUpdateAuctionChangeEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ADD, OnCardsAddEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.Entity_EVENT_RECHARGE_SUCCESS, OnUpdateRechargeSuccessEvent);

            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_LEVEL_CHANGE, OnRoleLevelChange);


        }

        
    }

    void OnDestroy()
    {
        if (Global.GetMainPlayer() != null)
        {
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CHAT_ADD, OnChatRestStutsEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.Entity_EVENT_ACTIVITY_ACTIVE, OnUpdateActivityNumEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.Entity_EVENT_RECHARGE_SUCCESS, OnUpdateRechargeSuccessEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_AUCTION_CHANGE, OnUpdateAuctionChangeEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ADD, OnCardsAddEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_LEVEL_CHANGE, OnRoleLevelChange);
        }
    }

    IEnumerator Initialization()
    {
        // Because of this 0.8 second wait, the list stays empty and Update idle for at least that
        // long after Start.
        yield return new WaitForSeconds(0.8f);

        // Unity's overloaded null check is true once this component is destroyed. m_bInit keeps
        // the build to one run even if the coroutine is started again.
        if (this != null && !m_bInit)
        {
            m_bInit = true;
            tagGuiInitEvent eventInit = new tagGuiInitEvent();
            eventInit.objWidget = this.gameObject;
            eventInit.strWidgetName = this.gameObject.name;
            // The begin and end GUI events share one eventInit object and bracket both the build
            // and the centring request.
            GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_INIT_BEGIN, eventInit);

            Init();


            // Requests centring on the second button (array index 1); the centring itself happens
            // in Update.
            Recenter(1);

            GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_INIT_END, eventInit);
        }
    }

    public void Recenter(int index)
    {
        // Rejects a null array or an index past its end; for example, index 12 fails with 12 slots
        // because 12 < 13.
        if (m_objArryBtn == null || m_objArryBtn.Length < index + 1)
        {
            return;
        }

        m_bInitLineUpFirstSelect = false;
        itfObjFirstSelect = m_objArryBtn[index];

        // Resetting to 0 makes Update wait one more frame before centring.
        m_nUpdateFrame = 0;
    }

    void Update()
    {
        if (!m_bInit)
        {
            return;
        }
        // Runs on the Update after the one that moved m_nUpdateFrame from 0 to 1. This gives the
        // newly laid-out grid one frame before UICenterOnChildEx.Recenter is called.
        if (!m_bInitLineUpFirstSelect && m_nUpdateFrame == 1)
        {
            UICenterOnChildEx CenterChild = m_uiScorllView.ObjGrid.GetComponent<UICenterOnChildEx>();
            if (CenterChild != null && m_uiScorllView != null)
            {
                CenterChild.Recenter(m_objFirstSelect);
            }
            // Set whether or not centring happened, so a missing component is not retried every
            // frame.
            m_bInitLineUpFirstSelect = true;
            m_objFirstSelect = null;
        }

        if (m_nUpdateFrame == 0)
        {
            m_nUpdateFrame = 1;
        }

        if (!m_bInit)
        {
            return;
        }

        // Runs every frame after initialisation, including the frames spent waiting to centre.
        UpdateTopBtnEffect();
    }

    public void Init()
    {
        // Lookups are cached, so a repeated Init reuses them, while InitPanelItem instantiates a
        // fresh set of buttons on every call.
        if (m_objTempItem == null)
        {
            m_objTempItem = GuiMgr.GetSingel().GetPanelObj(gameObject, "ScorllItemButton");
        }

        if (m_uiScorllView == null)
        {
            // The scroll view and the draggable panel both come from the object named
            // ScorllViewPanel; UpdateTopBtnEffect needs both.
            m_uiScorllView = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "ScorllViewPanel");
        }
        if (m_uiDraggablePanel == null)
        {
            m_uiDraggablePanel = GuiMgr.GetComponentOnParent<UIDraggablePanel>(gameObject, "ScorllViewPanel");
        }
        m_fLastUpdateTime = Time.time;
        InitPanelItem();
    }

    public void OnCardsAddEvent(tagBaseEvent baseEvent)
    {
        tagEntityCardsAddEvent eventCards = baseEvent as tagEntityCardsAddEvent;
        if (null != eventCards)
        {
            ActivityEntitySys sysActivity = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
            if (null == sysActivity)
            {
                return;
            }
        }
        
    }
    public void InitPanelItem()
    {
        if (m_objArryBtn == null)
        {
            m_objArryBtn = new GameObject[12];
        }
        // Builds eleven buttons for i = 0 to 10; each button's number and UpBtnIndexLabel are i +
        // 1.
        for (int i = 0; i != 11; ++i)
        {
            GameObject newChild = GameObject.Instantiate(m_objTempItem) as GameObject;
            if (newChild != null)
            {
                // Instantiate names a clone after its template plus (Clone), so the first button
                // is ScorllItemButton(Clone)1, the name OnUpdateActivityNumEvent looks up.
                newChild.name = newChild.name + (1 + i).ToString();

                // 修改名称
                UILabel lblName = GuiMgr.GetComponentOnParent<UILabel>(newChild, "Label");
                if (null != lblName)
                {
                    // Only the first button has its PanelTitel badge turned on here; the count
                    // further down decides whether it stays visible.
                    if (i == 0)
                    {
                        lblName.text = "@{7012}@";
                        //激活红点
                        GameObject objTitle = GuiMgr.GetSingel().GetPanelObj(newChild, "PanelTitel");
                        if (null != objTitle)
                        {
                            objTitle.SetActive(true);
                        }
                    }
                    else if (i == 1)
                    {
                        lblName.text = "@{7000}@";
                    }
                    else if (i == 2)
                    {
                        lblName.text = "@{7001}@";
                    }
                    else if (i == 3)
                    {
                        lblName.text = "@{7002}@";
                    }
                    else if (i == 4)
                    {
                        lblName.text = "@{7003}@";
                    }
                    else if (i == 5)
                    {
                        lblName.text = "@{7004}@";
                    }
                    else if (i == 6)
                    {
                        lblName.text = "@{7005}@";

                    }
                    else if (i == 7)
                    {
                        lblName.text = "@{7006}@";
                    }
                    else if (i == 8)
                    {
                        lblName.text = "@{7007}@";
                    }
                    else if (i == 9)
                    {
                        lblName.text = "@{7008}@";
                    }
                    else if (i == 10)
                    {
                        lblName.text = "@{7009}@";
                    }
                }
                // Sprites are zhu_ plus the index; for example, i = 3 uses zhu_3, and
                // UpdateTopBtnEffect switches it to zhu_3z while that button is centred.
                int nSprIndex = i;
                if (nSprIndex == 11)
                {
                    nSprIndex = 10;
                }
                UIImageButton uiImageBtn = GuiMgr.GetComponentOnParent<UIImageButton>(newChild, "UpButton");
                if (uiImageBtn != null)
                {
                    // For sprite index 4 the button target's atlas is replaced by widgetNew2 from
                    // Resources; if that load fails, the existing atlas stays.
                    if (nSprIndex == 4)
                    {
                        UIAtlas atlasNew2 = Resources.Load(GuiMgr.strAtLasPath + "widgetNew2", typeof(UIAtlas)) as UIAtlas;
                        if (atlasNew2 != null)
                        {
                            uiImageBtn.target.atlas = atlasNew2;
                        }
                    }
                    uiImageBtn.disabledSprite = string.Empty;
                    uiImageBtn.hoverSprite = "zhu_" + nSprIndex.ToString();
                    uiImageBtn.normalSprite = "zhu_" + nSprIndex.ToString();
                    uiImageBtn.pressedSprite = "zhu_" + nSprIndex.ToString();
                    uiImageBtn.UpdateImage();
                }
                // Any return in this block leaves InitPanelItem entirely, so later buttons are not
                // created and LayOut is not called.
                if (i == 0)
                {
                    GameObject objTitle = GuiMgr.GetSingel().GetPanelObj(newChild, "PanelTitel");
                    if (null == objTitle)
                    {
                        return;
                    }
                    UILabel lblTitle = GuiMgr.GetComponentOnParent<UILabel>(newChild, "LabelTitel");
                    if (null != lblTitle)
                    {
                        if (null == Global.GetMainPlayer())
                        {
                            return;
                        }
                        ActivityEntitySys sysActivity = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
                        if (null == sysActivity)
                        {
                            return;
                        }
                        // The badge number counts titles whose itfActiveNum is above 0; for
                        // example, titles with 2, 0 and 1 give 2, and a count of 0 hides the
                        // badge. OnUpdateActivityNumEvent later overwrites it with the event's
                        // count.
                        int nCanActive = 0;
                        for (int j = 0; j != sysActivity.itfListtagActivityTitle.Count; ++j)
                        {
                            if (sysActivity.itfListtagActivityTitle[j].itfActiveNum > 0)
                            {
                                nCanActive++;
                            }
                        }
                        lblTitle.text = nCanActive.ToString();
                        if (nCanActive == 0)
                        {
                            objTitle.SetActive(false);
                        }
                        else
                        {
                            objTitle.SetActive(true);
                        }
                    }
                }
                UILabel lblNumber = GuiMgr.GetComponentOnParent<UILabel>(newChild, "UpBtnIndexLabel");
                if (lblNumber != null)
                {
                    // This text, 1 to 11, is the key OnScorllUpItemClick compares to choose which
                    // panel to open.
                    lblNumber.text = (i + 1).ToString();
                }
                // Stored at index i, so slot i holds the button whose sprite is zhu_i;
                // UpdateTopBtnEffect relies on that match.
                m_objArryBtn[i] = newChild;
                AddItem(newChild);
            }
        }
        // Called once, after every item has been added.
        m_uiScorllView.LayOut();
    }

    public void AddItem(GameObject objBtn)
    {
        if (objBtn != null && m_uiScorllView != null)
        {
            m_uiScorllView.AddItem(objBtn);
        }
    }

    public void OnScorllItemClick(GameObject objBtn)
    {
        // m_objLastSelectedItem is only stored here.
        m_objLastSelectedItem = objBtn;

        // Copies the clicked item's Label text into SelectedInoLabel when both labels exist.
        UILabel lblSelectInfo = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "SelectedInoLabel");
        if (lblSelectInfo != null)
        {
            UILabel lblItem = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "Label");
            if (lblItem != null)
            {
                lblSelectInfo.text = lblItem.text;
            }
        }
    }

    private void UpdateTopBtnEffect()
    {
        if ((Time.time - m_fLastUpdateTime) >= 0.05f)
        {
            m_fLastUpdateTime = Time.time;
        }

        // The target point, in the panel parent's space, is the panel's local position plus
        // clipRange x and y, which give the clip area's centre offset.
        Vector4 cdrange = m_uiDraggablePanel.panel.clipRange;
        Transform tr = m_uiDraggablePanel.panel.cachedTransform;

        Vector3 vClipPos = tr.localPosition;

        float fDelatX = 0.0f;
        float fDelatY = 0.0f;
        // When the scroll view centres with an offset, the target moves that many cells along the
        // grid direction. For example, offset 2 with cell width 150 on a horizontal grid shifts it
        // 300 units on x.
        if (m_uiScorllView != null && m_uiScorllView.m_bNeedOnCenterChild && m_uiScorllView.m_nCenterOffestChildNum != 0)
        {
            if (m_uiScorllView.m_eGridDirection == UIGrid.Direction.Horizontal)
            {
                fDelatX = m_uiScorllView.m_nCenterOffestChildNum * m_uiScorllView.m_fCellWidth;
            }
            else
            {
                fDelatY = m_uiScorllView.m_nCenterOffestChildNum * m_uiScorllView.m_fCellHight;
            }
        }

        vClipPos.x += cdrange.x + fDelatX;
        vClipPos.y += cdrange.y + fDelatY;

        Transform CTParent = m_uiScorllView.ObjGrid.transform;

        // Walks all twelve slots; unfilled ones are skipped.
        for (int i = 0; i != 12; ++i)
        {
            if (this.m_objArryBtn[i] == null || this.m_objArryBtn[i].transform == null)
            {
                continue;
            }

            Transform tr1 = this.m_objArryBtn[i].transform;
            // Converts the item's world position into the panel parent's space, the same space as
            // vClipPos, so the distance is measured in those units.
            Vector3 vOldPos = tr.parent.InverseTransformPoint(tr1.position);

            float fDis = Mathf.Abs(Vector3.Distance(vOldPos, vClipPos));
            GameObject objUpButton = GuiMgr.GetSingel().GetPanelObj(tr1.gameObject, "UpButton");
            if (objUpButton != null)
            {
                // Falloff radius r is one cell width times the x scale of the scroll view's
                // parent; for example, 200 × 1 = 200.
                float fScaleX = m_uiScorllView.m_fCellWidth * m_uiScorllView.gameObject.transform.parent.transform.localScale.x;
                if (fDis < fScaleX)
                {
                    // Inside the radius the button rises by (1 - d/r) × 100 and scales by (1 -
                    // d/r) × 1.3, never below 1. With r = 200, d = 0 gives y 100 and scale 1.3,
                    // while d = 50 gives y 75 and scale 0.975, raised to 1. The scale exceeds 1
                    // only when d is below about 0.23 r.
                    objUpButton.transform.localPosition = new Vector3(objUpButton.transform.localPosition.x, (1 - fDis / fScaleX) * 100, objUpButton.transform.localPosition.z);
                    float fScale1 = (1 - fDis / fScaleX) * 1.3f;
                    if (fScale1 < 1.0f)
                    {
                        fScale1 = 1.0f;
                    }
                    objUpButton.transform.localScale = new Vector3(fScale1, fScale1, 1.0f);
                }
                else
                {
                    // Outside the radius the button goes back to y 0 and scale 1.
                    objUpButton.transform.localPosition = new Vector3(objUpButton.transform.localPosition.x, 0, objUpButton.transform.localPosition.z);
                    objUpButton.transform.localScale = new Vector3(1, 1, 1);
                }

                // The item's BoxCollider doubles as a "centred" marker. Within 10 units it is
                // switched off once, with the btn sound and the z sprite; farther away it is
                // switched back on with the plain sprite. Each change therefore happens once per
                // entry or exit, not every frame.
                if (fDis <= 10.0f)
                {

                    BoxCollider btcClider = tr1.GetComponent<BoxCollider>();

                    if (btcClider != null && btcClider.enabled)
                    {
                        btcClider.enabled = false;

                        AudioManager.GetSingel().PlaySound("btn", false);

                        UILabel lblIndex = GuiMgr.GetComponentOnParent<UILabel>(objUpButton, "UpBtnIndexLabel");
                        if (lblIndex != null)
                        {
                            int nIndex = int.Parse(lblIndex.text);

                            UIImageButton btn = objUpButton.GetComponent<UIImageButton>();
                            if (btn != null)
                            {
                                // Sprite names use the loop index i, which is the button's label
                                // number minus one.
                                btn.hoverSprite = "zhu_" + i.ToString() + "z";
                                btn.normalSprite = "zhu_" + i.ToString() + "z";
                                btn.pressedSprite = "zhu_" + i.ToString() + "z";
                                btn.UpdateImage();
                            }
                        }
                    }
                }

                else
                {

                    BoxCollider btcClider = tr1.GetComponent<BoxCollider>();

                    if (btcClider != null && btcClider.enabled == false)
                    {
                        btcClider.enabled = true;

                        UILabel lblIndex = GuiMgr.GetComponentOnParent<UILabel>(objUpButton, "UpBtnIndexLabel");
                        if (lblIndex != null)
                        {
                            int nIndex = int.Parse(lblIndex.text);
                            UIImageButton btn = objUpButton.GetComponent<UIImageButton>();
                            if (btn != null)
                            {
                                btn.hoverSprite = "zhu_" + i.ToString();
                                btn.normalSprite = "zhu_" + i.ToString();
                                btn.pressedSprite = "zhu_" + i.ToString();
                                btn.UpdateImage();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// key is the UpBtnIndexLabel text set by InitPanelItem (1 to 11). Most keys show a panel and
    /// hide MainAnchor; any other text does nothing.
    /// </summary>
    private void OnScorllUpItemClick(GameObject objUpBtn)
    {
        UILabel lblIndex = GuiMgr.GetComponentOnParent<UILabel>(objUpBtn, "UpBtnIndexLabel");
        if (lblIndex != null)
        {
            string key = lblIndex.text;
            if (key == "1")
            {
                GuiMgr.GetSingel().ShowPanelObj("ActivityAnchor", true);
                GuiMgr.GetSingel().ShowPanelObj("MainAnchor", false, true);
            }
            else if (key == "2")
            {
                GuiMgr.GetSingel().ShowPanelObj("FootBallRoadAnchor", true);
                GuiMgr.GetSingel().ShowPanelObj("MainAnchor", false, true);
            }
            else if (key == "3")
            {
                GuiMgr.GetSingel().ShowPanelObj("MatchCheckAnchor", true);
                GuiMgr.GetSingel().ShowPanelObj("MainAnchor", false, true);
            }
            else if (key == "4")
            {
                GuiMgr.GetSingel().ShowPanelObj("TeamAnchor", true);
                GuiMgr.GetSingel().ShowPanelObj("MainAnchor", false, true);
            }
            else if (key == "5")
            {
                // Key 5 needs both the strengthen and bag systems. It opens the strengthen panel
                // for the first card in the player's card list, passing MainAnchor, and hides
                // MainAnchor only when that card is not null.
                StrengthenEntitySys pSystem = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_STRENGTHEN) as StrengthenEntitySys;
                if (pSystem == null)
                {
                    return;
                }
                BagEntitySys pSysBag = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
                if (pSysBag == null)
                {
                    return;
                }

                Cards pCards = pSysBag.itfCardsMgr.itfListPlayerCrads[0];
                if (pCards != null)
                {

                    pSystem.ShowStrengthenPanel(true, pCards, "MainAnchor");
                    GuiMgr.GetSingel().ShowPanelObj("MainAnchor", false, true);
                }
            }
            else if (key == "6")
            {
                GuiMgr.GetSingel().ShowPanelObj("BagAnchor", true);
                GuiMgr.GetSingel().ShowPanelObj("MainAnchor", false, true);
            }
            else if (key == "7")
            {
                GuiMgr.GetSingel().ShowPanelObj("FriendsAnchor", true);
                GuiMgr.GetSingel().ShowPanelObj("MainAnchor", false, true);

            }
            else if (key == "8")
            {
                GuiMgr.GetSingel().ShowPanelObj("BabyCheerleaderAnchor", true);
                GuiMgr.GetSingel().ShowPanelObj("MainAnchor", false, true);

            }
            else if (key == "9")
            {
                // After the achievement panel is shown, the achievement system's m_nType and
                // m_nOpenId are reset to 0.
                GuiMgr.GetSingel().ShowPanelObj("AchievementAnchor", true);
                GuiMgr.GetSingel().ShowPanelObj("MainAnchor", false, true);
                AchievementEntitySys sysAchievement = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ACHIEVE) as AchievementEntitySys;
                if (null != sysAchievement)
                {
                    sysAchievement.m_nType = 0;
                    sysAchievement.m_nOpenId = 0;
                }
                
            }
            else if (key == "10")
            {
                GuiMgr.GetSingel().ShowPanelObj("GameRankAnchor", true);
                GuiMgr.GetSingel().ShowPanelObj("MainAnchor", false, true);

            }

            else if (key == "11")
            {
                GuiMgr.GetSingel().ShowPanelObj("SettingAnchor", true, false);
                GuiMgr.GetSingel().ShowPanelObj("MainAnchor", false, true);
            }
        }
    }
    public void OnTitleOpenManagers(GameObject objBtn)
    {
        GuiMgr.GetSingel().ShowPanelObj("ManagersAnchor", true,false);
        GuiMgr.GetSingel().ShowPanelObj("MainAnchor", false, true);
    }
    private void OnHelpBtnClick(GameObject btn)
    {
        GuiMgr.GetSingel().JumpToPanel("HelpAnchor");
    }

    private void OnAuctionBtnClick(GameObject btn)
    {
        GuiMgr.GetSingel().JumpToPanel("AuctionAnchor");
    }
    /// <summary>
    /// Opens the activity panel; then, if GuiMgr returns it as a BasePanel, opens its
    /// first-recharge title.
    /// </summary>
    private void OnPunchBtnClick(GameObject btn)
    {
        GuiMgr.GetSingel().JumpToPanel("ActivityAnchor");
        BasePanel pPanel = GuiMgr.GetSingel().GetBasePanelOnList("ActivityAnchor");
        if (pPanel != null)
        {
            pPanel.OpenTitel((int)eActivityType.E_Activity_FirstRecharge);
        }
    }
    private void OnSpeculateBtnClick(GameObject btn)
    {
        GuiMgr.GetSingel().ShowPanelObj("FootBallGamePlayAnchor", true);
        GuiMgr.GetSingel().ShowPanelObj("MainAnchor", false, true);
    }

    /// <summary>
    /// Hides the main panel and shows achievements. SetDoingTypeAndItem runs only when tipbg exists
    /// and is inactive, and here tipbg is searched under m_ObjBtnAchieve rather than under the
    /// whole panel as in Start.
    /// </summary>
    private void OnTargetBtnClick(GameObject btn)
    {
        
        GuiMgr.GetSingel().ShowPanelObj("MainAnchor", false, true);
        GuiMgr.GetSingel().ShowPanelObj("AchievementAnchor", true);
        GameObject objTipbg = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnAchieve, "tipbg");
        if (null == objTipbg)
        {
            return;
        }
        if (!objTipbg.activeSelf)
        {
            AchievementEntitySys sysAchievement = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ACHIEVE) as AchievementEntitySys;
            if (null != sysAchievement)
            {
                sysAchievement.SetDoingTypeAndItem();
            }
        }
    }
    private void OnChatRestStutsEvent(tagBaseEvent baseEvent)
    {
        tagEntityChatAddEvent evenEntityChat = baseEvent as tagEntityChatAddEvent;
        if (null != evenEntityChat)
        {
            // The chat button's TweenAlpha is enabled or disabled to match the event's bShow.
            TweenAlpha TweenOrigin = GuiMgr.GetComponentOnParent<TweenAlpha>(this.gameObject, "ChatBtn");
            if (TweenOrigin != null)
            {
                TweenOrigin.enabled = evenEntityChat.bShow;
            }
        }
    }

    private void OnUpdateAuctionChangeEvent(tagBaseEvent baseEvent)
    {
        tagEntityCAuctionChangeEvent evenAuctionChange = baseEvent as tagEntityCAuctionChangeEvent;
        if (null != evenAuctionChange)
        {
            m_ObjBtnAuction.SetActive(evenAuctionChange.bStarted);
        }

        // This VGrid reposition runs even when the event is not an auction change, so the side
        // buttons are rearranged on every call.
        UIGrid pgrid = GuiMgr.GetComponentOnParent<UIGrid>(this.gameObject, "VGrid");

        if (pgrid != null)
        {
            pgrid.repositionNow = true;
        }
    }

    private void OnRoleLevelChange(tagBaseEvent e)
    {
        // Uses the same level 20 threshold as Start, but does not check for the champion system.
        bool bIsShow =  Global.GetMainPlayer().GetLevel() >= 20;

        // bed is true when visibility is unchanged, so VGrid is repositioned only on an actual
        // change, such as on reaching level 20.
        bool bed = bIsShow == m_ObjBtnSpeculate.activeSelf;
        m_ObjBtnSpeculate.SetActive(bIsShow);
        if (!bed)
        {
            UIGrid pgrid = GuiMgr.GetComponentOnParent<UIGrid>(this.gameObject, "VGrid");
            
            if (pgrid != null)
			{
				pgrid.repositionNow = true;
			}
        }
			
    }

    public void OnUpdateActivityNumEvent(tagBaseEvent baseEvent)
    {
        tagEntityActivityActiveEvent evenActive = baseEvent as tagEntityActivityActiveEvent;
        if (null != evenActive)
        {
            //找到活动按钮的位置
            GameObject objParent = GuiMgr.GetSingel().GetPanelObj(gameObject, "ScorllItemButton(Clone)1");
            if (null == objParent)
            {
                return;
            }
            GameObject objTitle = GuiMgr.GetSingel().GetPanelObj(objParent, "PanelTitel");
            if (null == objTitle)
            {
                return;
            }
            //修改标题
            UILabel lblTitle = GuiMgr.GetComponentOnParent<UILabel>(objTitle, "LabelTitel");
            if (null != lblTitle)
            {
                lblTitle.text = evenActive.nActiveActivityNum.ToString();
            }
            // Zero hides the badge; any other number shows it with that number.
            if (evenActive.nActiveActivityNum == 0)
            {
                objTitle.SetActive(false);
            }
            else
            {
                objTitle.SetActive(true);
            }
        }
    }

    public void OnUpdateRechargeSuccessEvent(tagBaseEvent baseEvent)
    {
        tagEntityRechargeSuccessEvent evenRecharge = baseEvent as tagEntityRechargeSuccessEvent;
        if (null != evenRecharge)
        {
            // Only a successful recharge hides the first-recharge button; nothing in this class
            // shows it again.
            if(evenRecharge.bRecharge)
            {
                m_ObjBtnFirstRecharge.SetActive(false);
            }
        }
    }
}
