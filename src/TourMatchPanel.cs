/*
 * Builds and drives a league screen and its auto-battle (raids) panel.
 * RestTourMatchScorllViewPanel makes one row per league config entry and marks a row locked when
 * every one of its five script ids is above the player's unlock id and none of them has been
 * fought. Tapping an open row slides the other rows away and fills five opponent slots, each
 * tagged in its LabelState text with a state from "0" to "3". Only a state "1" slot opens the
 * comparison panel, whose battle button sends the match request; the success callback then
 * recomputes the slots and the row locks. The raids half sends start, stop, trigger and over
 * requests through the player's tour system and shows a countdown from a CountDownTool whose tick
 * callback formats the time. Rows named "TourMatch"+index, m_itemNum and m_objSelectTourItem link
 * the list, detail and back navigation, and Start must fetch the templates and widgets before it
 * builds the list.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class TourMatchPanel : BasePanel {
    /// <summary>
    /// Raid records per page in the raids scroll view. AddRaidsPanelScript uses it to pick a page
    /// (indexes 1–3 go to page 1, 4–6 to page 2) and to decide when a new page must be
    /// instantiated.
    /// </summary>
    private static int m_nMaxNumOfPage = 3;

    private GameObject m_objPageTemp;
    /// <summary>
    /// Row template that RestTourMatchScorllViewPanel clones once for each league config entry.
    /// </summary>
    private GameObject m_objItemTemp;
    /// <summary>
    /// Scroll view holding the league rows; OnMatachSuccessCallBack walks its grid's children to
    /// refresh the lock icons.
    /// </summary>
    private UIScorllViewEx m_uiTourScorllViewTemp;
    /// <summary>
    /// Scroll view holding the raid record pages; ResetRaidsInforScorllVoew clears and refills it,
    /// and Update recentres its grid.
    /// </summary>
    private UIScorllViewEx m_uiRaidsScorllViewTemp;
    /// <summary>
    /// Page template; AddRaidsPanelScript clones it for the first record of each page and names the
    /// clone "ScriptPage"+page.
    /// </summary>
    private GameObject m_objRaidsPageTemp;
    /// <summary>
    /// Record template; AddRaidsPanelScript clones one per raid record and places it in the
    /// "GridPage" grid of its page.
    /// </summary>
    private GameObject m_objRaidsScriptItemTemp;
    /// <summary>
    /// Backdrop shown while the raids panel is open and hidden whenever that panel is closed.
    /// </summary>
    private GameObject m_objBlackBack;

    private GameObject m_objStartRaidsButton;
    private GameObject m_objStopRaidsButton;
    /// <summary>
    /// Shown by OnRaidsOverBtnRefresh after a raid ends; tapping it runs OnRaidsOverTipBtnClick,
    /// which resets the panel.
    /// </summary>
    private GameObject m_objOverRaidsTipButton;
    private GameObject m_objButtonAllRaids;
    private GameObject m_objRaidsButton;
    private GameObject m_objRefreshButton;
    /// <summary>
    /// Row last tapped. OnTourItemPress sets it, BackMenuList looks up HideTeamView under it, and
    /// OnMatachSuccessCallBack reads its LabelIndex, so it must be set before either of those runs.
    /// </summary>
    private GameObject m_objSelectTourItem;
    /// <summary>
    /// Rows created by the last rebuild. Every loop that finds rows by "TourMatch"+i uses it as the
    /// bound, so it has to match the names RestTourMatchScorllViewPanel hands out.
    /// </summary>
    private int m_itemNum = 0;
    private GameObject m_objRaidsPanel;
    /// <summary>
    /// Shared detail panel holding the five slots "MatchTeamItem0".."MatchTeamItem4".
    /// OnTourItemPress moves it under the tapped row, and OnRefreshSuccess moves it back under
    /// MainPanel.
    /// </summary>
    private GameObject m_objScriptPanel;
    /// <summary>
    /// Bottom backdrop shown while a row's detail is open; the row-return tweens in BackMenuList
    /// hide it again.
    /// </summary>
    private GameObject m_objBootomBack;
    /// <summary>
    /// Button leading back to the row list. Its collider is turned off while the detail slides in
    /// or out, so it only takes taps once the detail is settled.
    /// </summary>
    private GameObject m_objBackButton;

    /// <summary>
    /// Item that Update recentres the raids scroll view on while m_bNewPage is true.
    /// </summary>
    private GameObject m_objRaidScorllPageUpItem;
    private bool m_bNewPage = false;

    //2015.4.10 记录当前时间
    public float m_nRecordTime = 0;
    /// <summary>
    /// Seconds of raid time left, copied from the tour system by RaidsOffLineHook when a running
    /// raid is restored.
    /// </summary>
    public int m_nRaidsRemainTime = 0;
    /// <summary>
    /// Panel copy of the next trigger time. OnSurplusTimeCallBack compares each tick with the tour
    /// system's own value, not with this field.
    /// </summary>
    public int m_nRaidsNextSendMsgTime = 0;

    /// <summary>
    /// RaidsOffLineHook sets this to true. While it is true, OnCloseRaidsBtnClick asks for
    /// confirmation to stop instead of closing, and OnSurplusTimeCallBack may send trigger
    /// requests.
    /// </summary>
    public bool m_bRaiding = false;
    /// <summary>
    /// Countdown label found under m_objRaidsPanel; it carries the CountDownTool that every start
    /// and stop path configures or resets.
    /// </summary>
    private UILabel m_uiLabelRaidsTime;

    /// <summary>
    /// Tip under the raids panel that is shown while a raid runs and hidden before it starts and
    /// after it ends.
    /// </summary>
    private GameObject m_uiLabelRaidsBeginTip;

    /// <summary>
    /// Tip under the raids panel that is shown before a raid starts and hidden once it runs.
    /// </summary>
    private GameObject m_objOpenRaidsTip;

    //对比阵容面板
    private GameObject m_objComparLineUpPanel;

    private bool m_bRaidsOffLineHook = false;

    /// <summary>
    /// Close button of the raids panel. OnRaidsBtnClick shows it and OnRaidsOverBtnRefresh hides it
    /// when a raid has ended.
    /// </summary>
    private GameObject m_objCloseRaidsBtn;
    private GameObject m_objReturnBtn;

    /// <summary>
    /// When true, Start and OnReConnection restore a running raid, and OnRaidsBtnClick leaves the
    /// tip visibility to RaidsOffLineHook.
    /// </summary>
    public bool itfRaidsOffLineHook
    {
        get { return m_bRaidsOffLineHook; }
        set { m_bRaidsOffLineHook = value; }
    }

    // Use this for initialization
    void Start () {
        // Time.time at the moment Start runs.
        m_nRecordTime = Time.time;

        //初始化模板
        InitTemp();
        InitPanelWidget();

        // The rebuild uses m_uiTourScorllViewTemp from InitPanelWidget and m_objItemTemp from
        // InitTemp, so both calls have to come first.
        RestTourMatchScorllViewPanel();

        //适配断线重连
        if (itfRaidsOffLineHook)
        {
            // A raid is restored only after the lookups and the row list are in place, because
            // RaidsOffLineHook uses the raids panel widgets found by InitTemp.
            RaidsOffLineHook();
        }

    }
	
	// Update is called once per frame
    void Update()
    {
        // Recentring is retried every frame until the grid's UICenterOnChildEx and the target item
        // both exist; then the flag is cleared so the recentre happens once per request.
        if (m_bNewPage == true)
        {
            UICenterOnChildEx objUiCenterOn1 = m_uiRaidsScorllViewTemp.objGrid.GetComponent<UICenterOnChildEx>();

            if (objUiCenterOn1 != null && m_objRaidScorllPageUpItem != null)
            {
                objUiCenterOn1.Recenter(m_objRaidScorllPageUpItem);
                m_bNewPage = false;
            }

        }
    }

    /// <summary>
    /// Rebuilds the view of a raid that is already running on the tour system. It opens the raids
    /// panel through OnRaidsBtnClick, switches the buttons and tips to the running state, reloads
    /// the record list, copies the remaining and next-send times, and restarts the countdown. It
    /// returns quietly if there is no main player or no tour system.
    /// </summary>
    public void RaidsOffLineHook()
    {
        if (Global.GetMainPlayer() == null)
        {
            return;
        }

        TourMatchEntitySys tourMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TOUR) as TourMatchEntitySys;
        if (tourMatchEntitySys == null)
        {
            return;
        }

        // Opens the panel through the same path as the raids button, passing the button found by
        // name; if the panel is already open, only the close button and back navigation are
        // handled.
        OnRaidsBtnClick(GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonRaids"));

        // OnRaidsBtnClick skips the tip setup while the hook flag is set, so the running-state
        // tips and buttons are set here.
        m_uiLabelRaidsBeginTip.SetActive(true);

        m_objOpenRaidsTip.SetActive(false);

        m_objStartRaidsButton.SetActive(false);

        m_objStopRaidsButton.SetActive(true);

        // Refills the record pages from the tour system's stored raid records so that earlier
        // results show after the reconnect.
        ResetRaidsInforScorllVoew();

        m_nRaidsRemainTime = tourMatchEntitySys.m_nRaidsRemainTime;

        m_nRaidsNextSendMsgTime = tourMatchEntitySys.m_nRaidsNextSendMsgTime;

        // Marks the raid as running, so a close tap asks to stop it and the ticks may fire trigger
        // requests.
        m_bRaiding = true;

        // Same countdown setup as OnBeginRaidsSucessCallBack, except that the starting seconds
        // come from the tour system's remaining time instead of a server reply.
        CountDownTool objCountDownTool = m_uiLabelRaidsTime.GetComponent<CountDownTool>();

        if (objCountDownTool != null)
        {
            m_uiLabelRaidsTime.gameObject.SetActive(true);

            // The cast to long drops the fraction of realtimeSinceStartup, so 12.7 s becomes a
            // start mark of 12.
            objCountDownTool.setTagsTime((long)Time.realtimeSinceStartup);

            objCountDownTool.m_fMaxSencends = tourMatchEntitySys.m_nRaidsRemainTime;

            objCountDownTool.reSetInvoke = false;

            objCountDownTool.onSurplusTimeCallBack = OnSurplusTimeCallBack;
        }
    }

    /// <summary>
    /// Finds every widget by name under this panel. Each lookup is guarded by a null check, so
    /// later calls keep the references already held. The countdown label and the two tips are
    /// searched under m_objRaidsPanel, so that panel must be found before them, as the order here
    /// does.
    /// </summary>
    private void InitTemp()
    {
        if (m_objPageTemp == null)
            m_objPageTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "MainPanelScorllViewPageTemp");

        if (m_objItemTemp == null)
            m_objItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "MainPanelScorllItem");

        //获取"开始挂机"板子
        if (m_objRaidsPanel == null)
        {
            m_objRaidsPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "RaidsPanel");
        }

        //获取"挂机"按钮
        if (m_objRaidsButton == null)
        {
            m_objRaidsButton = GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonRaids");
        }

        //获取"刷新"按钮
        if (m_objRefreshButton == null)
        {
            m_objRefreshButton = GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonRefresh");
        }

        //获取"对战阵型"板子
        if (m_objScriptPanel == null)
        {
            m_objScriptPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "HidePanel");
        }

        if (m_objStartRaidsButton == null)
        {
            m_objStartRaidsButton = GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonStartRaids");
        }

        if (m_objStopRaidsButton == null)
        {
            m_objStopRaidsButton = GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonStopRaids");
        }

        //结束挂机按钮提示按钮
        if (m_objOverRaidsTipButton == null)
        {
            m_objOverRaidsTipButton = GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonOverRaidsTip");
        }

        //获取"全部挂机"按钮
        if (m_objButtonAllRaids == null)
        {
            m_objButtonAllRaids = GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonAllRaids");
        }

        //获取"一页三个挂机经历板子"模板
        if (m_objRaidsPageTemp == null)
        {
            m_objRaidsPageTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "RaidsScriptInforPageTemp");
        }

        //获取"挂机经历Item板子"模板
        if (m_objRaidsScriptItemTemp == null)
        {
            m_objRaidsScriptItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "RaidsScriptInforItemTemp");
        }

        //获取"挂机经历板子"上的标签时间
        if (m_uiLabelRaidsTime == null)
        {
            // Depends on m_objRaidsPanel having been found above; the same holds for the two tip
            // lookups below.
            m_uiLabelRaidsTime = GuiMgr.GetComponentOnParent<UILabel>(m_objRaidsPanel, "LabelTime");
        }

        //获取"开始挂机板子"上的"选择阵型不可分的挂机提示"
        if (m_uiLabelRaidsBeginTip == null)
        {
            m_uiLabelRaidsBeginTip = GuiMgr.GetSingel().GetPanelObj(m_objRaidsPanel, "LabelRaidsBeginTip");
        }

        //获取开启挂机后提示界面
        if (m_objOpenRaidsTip == null)
        {
            m_objOpenRaidsTip = GuiMgr.GetSingel().GetPanelObj(m_objRaidsPanel, "RaidsTips");
        }

        //获取黑色背景
        if (m_objBlackBack == null)
        {
            m_objBlackBack = GuiMgr.GetSingel().GetPanelObj(gameObject, "SpriteBackGroundBg1Main");
        }

        //比对阵型板子
        if (m_objComparLineUpPanel == null)
        {
            m_objComparLineUpPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "CompLineUpPanel");
        }

        //获取"返回主板子"按钮
        if (m_objReturnBtn == null)
        {
            m_objReturnBtn = GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonMainPanel");
        }

        //获取关闭挂机的按钮
        if (m_objCloseRaidsBtn == null)
        {
            m_objCloseRaidsBtn = GuiMgr.GetSingel().GetPanelObj(gameObject, "SpriteClose");
        }

        //获取底部黑色背景
        if (m_objBootomBack == null)
        {
            m_objBootomBack = GuiMgr.GetSingel().GetPanelObj(gameObject, "SpriteClickBackground");
        }

        //获取出现"回节目列表的返回按钮"
        if (m_objBackButton == null)
        {
            m_objBackButton = GuiMgr.GetSingel().GetPanelObj(gameObject, "BackButton");
        }
    }

    /// <summary>
    /// Finds the two scroll views once, keeping any existing reference;
    /// RestTourMatchScorllViewPanel and the raids methods need them.
    /// </summary>
    private void InitPanelWidget()
    {
        if (m_uiTourScorllViewTemp == null)
            m_uiTourScorllViewTemp = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "MainpanelScorllView");

        if (m_uiRaidsScorllViewTemp == null)
        {
            m_uiRaidsScorllViewTemp = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "RaidsScriptInforScorllView");
        }
    }

    /// <summary>
    /// Clears the league scroll view and adds one row per league config entry, in dictionary order.
    /// Each row gets its name, index, background and logo from config. The lock rule then compares
    /// the row's five script ids (the first '&amp;' part of TOURSCRIPT_1..5) with the tour system's
    /// battled list and unlock id. LayOut is called once, after all rows have been added.
    /// </summary>
    public void RestTourMatchScorllViewPanel()
    {
        UIScorllViewEx objItem = null;
        objItem = m_uiTourScorllViewTemp;

        //清空面板
        objItem.ClearAllItem();

        //获取联赛的配置
        Dictionary<int, Property> objDic = DataManager.GetSingel().itfTourMatchPropertyLoader.GetDictionary();
        if (objDic != null)
        {
            // Row numbering restarts at 0 on every rebuild, so names run "TourMatch0" to
            // "TourMatch"+(n-1).
            m_itemNum = 0;
            foreach (KeyValuePair<int, Property> objItemPer in objDic)
            {
                GameObject objItemMatch = Instantiate(m_objItemTemp) as GameObject;
                if (objItemMatch != null)
                {
                    // The name encodes the row's position. OnTourItemPress parses it back, and the
                    // collider and slide loops find rows through it.
                    objItemMatch.name = "TourMatch" + m_itemNum.ToString();

                    UILabel objUiName = GuiMgr.GetComponentOnParent<UILabel>(objItemMatch, "LabelTourName");
                    UISprite objUiLogoSprite = GuiMgr.GetComponentOnParent<UISprite>(objItemMatch, "MatchLogo");
                    UILabel objUiIndex = GuiMgr.GetComponentOnParent<UILabel>(objItemMatch, "LabelIndex");
                    UISprite objUiBack = GuiMgr.GetComponentOnParent<UISprite>(objItemMatch, "MatchBack");
                    GameObject objUiBackTypeSprite = GuiMgr.GetSingel().GetPanelObj(objItemMatch, "BackType");
                    if (objUiName != null && objUiIndex != null && objUiBack != null && objUiLogoSprite != null && objUiBackTypeSprite != null)
                    {
                        // TOUR_PIC holds two sprite names joined by '&': part 0 is the background
                        // and part 1 the logo, so a value of "back&logo" gives the background
                        // "back" and the logo "logo".
                        string strProMatthId = objItemPer.Value.ToString((int)eTourMatchDataProperty.TOUR_PIC);
                        string[] sArrayCsvIcon = strProMatthId.Split("&".ToCharArray());

                        objUiName.text = objItemPer.Value.ToString((int)eTourMatchDataProperty.TOUR_NAME);
                        int nBackTypeVal = objItemPer.Value.ToInt((int)eTourMatchDataProperty.TOUR_Type);
                        // The type marker shows when TOUR_Type is at least 1: a type of 0 gives -1
                        // and stays hidden, while a type of 2 gives 1 and shows.
                        bool bShow = (nBackTypeVal - 1) >= 0 ? true : false;
                        objUiBackTypeSprite.SetActive(bShow);

                        // This label holds the config key. OnTourItemPress and
                        // OnMatachSuccessCallBack later parse it with int.Parse and pass it to
                        // GetProperty, so it must be an integer key.
                        objUiIndex.text = objItemPer.Value.ToString((int)eTourMatchDataProperty.TOUR_INDEX_ID);
                        objUiBack.spriteName = sArrayCsvIcon[0];
                        objUiLogoSprite.spriteName = sArrayCsvIcon[1];
                        objUiLogoSprite.MakePixelPerfect();
                    }
                    objItemMatch.SetActive(true);

                    //修改锁的状态
                    Property objProperty = DataManager.GetSingel().itfTourMatchPropertyLoader.GetProperty(objItemPer.Key);
                    // Each TOURSCRIPT field is an '&'-separated record; only part 0, the script
                    // id, is used here, and int.Parse below needs it to be an integer.
                    string[] objScriptIdPropertyStr1 = objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_1, "&");
                    string[] objScriptIdPropertyStr2 = objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_2, "&");
                    string[] objScriptIdPropertyStr3 = objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_3, "&");
                    string[] objScriptIdPropertyStr4 = objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_4, "&");
                    string[] objScriptIdPropertyStr5 = objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_5, "&");

                    // The five script ids of this league, in slot order, used by the lock test
                    // below.
                    int[] nScriptIdPropertyStr = new int[5];

                    for (int i = 0; i != 5; ++i)
                    {
                        switch (i)
                        {
                            case 0:
                                nScriptIdPropertyStr[i] = int.Parse(objScriptIdPropertyStr1[0]);
                                break;

                            case 1:
                                nScriptIdPropertyStr[i] = int.Parse(objScriptIdPropertyStr2[0]);
                                break;

                            case 2:
                                nScriptIdPropertyStr[i] = int.Parse(objScriptIdPropertyStr3[0]);
                                break;

                            case 3:
                                nScriptIdPropertyStr[i] = int.Parse(objScriptIdPropertyStr4[0]);
                                break;

                            case 4:
                                nScriptIdPropertyStr[i] = int.Parse(objScriptIdPropertyStr5[0]);
                                break;
                        }
                    }

                    //被打过的阵型信息
                    TourMatchEntitySys objTourMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TOUR) as TourMatchEntitySys;
                    // A missing tour system returns from the whole method, so the rows after this
                    // one are never added and LayOut is not reached.
                    if (objTourMatchEntitySys == null)
                    {
                        return;
                    }

                    // The row is locked only if none of its ids is in the battled list and all
                    // five ids exceed m_nAllUnLockScriptId. For example, with an unlock id of
                    // 10005 and no battles, ids 10006–10010 get the lock sprite, while ids
                    // 10003–10007 keep the logo because 10003 ≤ 10005.
                    if (objTourMatchEntitySys.m_ListHadBattleScriptId.Count > 0)
                    {
                        for (int i = 0; i != objTourMatchEntitySys.m_ListHadBattleScriptId.Count; ++i)
                        {
                            // A battled script belongs to this league, so the logo is kept and no
                            // further entries are checked.
                            if (Array.Exists(nScriptIdPropertyStr, child => child == objTourMatchEntitySys.m_ListHadBattleScriptId[i]))
                            {
                                break;
                            }

                            //如果被打过信息和当前的id匹配不到,当是最后一个元素的时候,还不存在那么表明这是一个未开锁的关卡
                            if (!Array.Exists(nScriptIdPropertyStr,
                                child => child == objTourMatchEntitySys.m_ListHadBattleScriptId[i])
                                && i == objTourMatchEntitySys.m_ListHadBattleScriptId.Count - 1)
                            {
                                // Reached only at the last battled entry when none has matched.
                                // Any id at or below the unlock id breaks out and keeps the logo;
                                // the lock is set only when the last id is reached still above it.
                                for (int j = 0; j != nScriptIdPropertyStr.Length; ++j)
                                {
                                    if ((nScriptIdPropertyStr[j] <= objTourMatchEntitySys.m_nAllUnLockScriptId))
                                    {
                                        break;
                                    }

                                    if ((j == nScriptIdPropertyStr.Length - 1)
                                        &&
                                        (nScriptIdPropertyStr[j]
                                        > objTourMatchEntitySys.m_nAllUnLockScriptId))
                                    {
                                        objUiLogoSprite.spriteName = "xunh_lock";
                                        objUiLogoSprite.MakePixelPerfect();
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // With no battles at all, the same rule applies: the row is locked only if
                        // every one of the five ids is above the unlock id.
                        for (int j = 0; j != nScriptIdPropertyStr.Length; ++j)
                        {
                            if ((nScriptIdPropertyStr[j] <= objTourMatchEntitySys.m_nAllUnLockScriptId))
                            {
                                break;
                            }

                            if ((j == nScriptIdPropertyStr.Length - 1)
                                &&
                                (nScriptIdPropertyStr[j]
                                > objTourMatchEntitySys.m_nAllUnLockScriptId))
                            {
                                objUiLogoSprite.spriteName = "xunh_lock";
                                objUiLogoSprite.MakePixelPerfect();
                            }
                        }
                    }
                }

                // The counter advances once per config entry, so m_itemNum ends equal to the
                // number of entries iterated.
                ++m_itemNum;

                //添加到滚动面板上去
                objItem.AddItem(objItemMatch);
            }
        }

        // Lays the scroll view out once after all rows have been added.
        objItem.LayOut();
    }

    /// <summary>
    /// Row tap handler. A row showing the lock sprite only shows a one-button message. Otherwise it
    /// fills the five opponent slots from the league's config, sets each slot's state, disables
    /// taps on all rows, slides the other rows off screen, moves the shared detail panel under the
    /// tapped row and slides that row into place.
    /// </summary>
    private void OnTourItemPress(GameObject objTour)
    {
        //获取点击的联赛信息
        UISprite objSprite = GuiMgr.GetComponentOnParent<UISprite>(objTour, "MatchLogo");
        // The lock is detected through the logo sprite name alone, as set by
        // RestTourMatchScorllViewPanel and OnMatachSuccessCallBack.
        if (objSprite != null && objSprite.spriteName.CompareTo("xunh_lock") == 0)
        {
            UIMessageBox.GetSingel().Show("@{706}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
        }
        else
        {
            //点击的数据信息填入对应的面板按钮的位置上去
            m_objSelectTourItem = objTour;
            // Stores the tapped row; BackMenuList and OnMatachSuccessCallBack depend on it.
            m_objBootomBack.SetActive(true);

            UILabel objLabelId = GuiMgr.GetComponentOnParent<UILabel>(objTour, "LabelIndex");
            if (objLabelId != null)
            {
                // The row's index label is the config key for this league.
                Property objProperty = DataManager.GetSingel().itfTourMatchPropertyLoader.GetProperty(int.Parse(objLabelId.text));

                string[] objScriptIdPropertyStr1 = objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_1, "&");
                string[] objScriptIdPropertyStr2 = objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_2, "&");
                string[] objScriptIdPropertyStr3 = objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_3, "&");
                string[] objScriptIdPropertyStr4 = objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_4, "&");
                string[] objScriptIdPropertyStr5 = objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_5, "&");

                //获取挑战的阵型列表
                GameObject[] objScriptList = new GameObject[5];
                // Slot i takes the '&' parts of TOURSCRIPT_(i+1): 0 script id, 1 team icon, 2 team
                // name, 3 level, 4 line-up, 5 attack, 6 defend and 7 organize, so each record
                // needs at least eight parts.
                for (int i = 0; i <= 4; ++i)
                {
                    objScriptList[i] = GuiMgr.GetSingel().GetPanelObj(m_objScriptPanel, "MatchTeamItem" + i.ToString());

                    UILabel objLabelShow = GuiMgr.GetComponentOnParent<UILabel>(objScriptList[i], "LabelScriptId");
                    UILabel objLabelTeamName = GuiMgr.GetComponentOnParent<UILabel>(objScriptList[i], "LabelTeamName");
                    UILabel objLabelLevel = GuiMgr.GetComponentOnParent<UILabel>(objScriptList[i], "Label");
                    UILabel objState = GuiMgr.GetComponentOnParent<UILabel>(objScriptList[i], "LabelState");
                    //2015.4.26阵型对比界面新增属性(using)
                    UILabel objComparActionLabelTeamLineUp = GuiMgr.GetComponentOnParent<UILabel>(objScriptList[i], "LabelLineUpValue");
                    UILabel objComparActionLabelTeamAttackValue = GuiMgr.GetComponentOnParent<UILabel>(objScriptList[i], "LabelAttackValue");
                    UILabel objComparActionLabelTeamDefendValue = GuiMgr.GetComponentOnParent<UILabel>(objScriptList[i], "LabelDefendValue");
                    UILabel objComparActionLabelTeamOrganizeValue = GuiMgr.GetComponentOnParent<UILabel>(objScriptList[i], "LabelOrganizeValue");
                    UITexture objComparActionLabelTeamTexture = GuiMgr.GetComponentOnParent<UITexture>(objScriptList[i], "SpriteTeamIcon");

                    // Slots missing one of these labels keep their earlier texts, but the state
                    // logic below still parses LabelScriptId.
                    if (objLabelTeamName != null && objLabelLevel != null && objComparActionLabelTeamLineUp != null
                        && objComparActionLabelTeamAttackValue != null && objComparActionLabelTeamDefendValue != null
                        && objComparActionLabelTeamOrganizeValue != null)
                    {
                        switch (i)
                        {
                            case 0:
                                {
                                    objLabelShow.text = objScriptIdPropertyStr1[0];
                                    GuiMgr.SetTeamIconTexture(ref objComparActionLabelTeamTexture, objScriptIdPropertyStr1[1]);
                                    objLabelTeamName.text = objScriptIdPropertyStr1[2];
                                    objLabelLevel.text = objScriptIdPropertyStr1[3];
                                    objComparActionLabelTeamLineUp.text = objScriptIdPropertyStr1[4];
                                    objComparActionLabelTeamAttackValue.text = objScriptIdPropertyStr1[5];
                                    objComparActionLabelTeamDefendValue.text = objScriptIdPropertyStr1[6];
                                    objComparActionLabelTeamOrganizeValue.text = objScriptIdPropertyStr1[7];

                                    break;
                                }
                            case 1:
                                {
                                    objLabelShow.text = objScriptIdPropertyStr2[0];
                                    GuiMgr.SetTeamIconTexture(ref objComparActionLabelTeamTexture, objScriptIdPropertyStr2[1]);
                                    objLabelTeamName.text = objScriptIdPropertyStr2[2];
                                    objLabelLevel.text = objScriptIdPropertyStr2[3];
                                    objComparActionLabelTeamLineUp.text = objScriptIdPropertyStr2[4];
                                    objComparActionLabelTeamAttackValue.text = objScriptIdPropertyStr2[5];
                                    objComparActionLabelTeamDefendValue.text = objScriptIdPropertyStr2[6];
                                    objComparActionLabelTeamOrganizeValue.text = objScriptIdPropertyStr2[7];

                                    break;
                                }

                            case 2:
                                {
                                    objLabelShow.text = objScriptIdPropertyStr3[0];
                                    GuiMgr.SetTeamIconTexture(ref objComparActionLabelTeamTexture, objScriptIdPropertyStr3[1]);
                                    objLabelTeamName.text = objScriptIdPropertyStr3[2];
                                    objLabelLevel.text = objScriptIdPropertyStr3[3];
                                    objComparActionLabelTeamLineUp.text = objScriptIdPropertyStr3[4];
                                    objComparActionLabelTeamAttackValue.text = objScriptIdPropertyStr3[5];
                                    objComparActionLabelTeamDefendValue.text = objScriptIdPropertyStr3[6];
                                    objComparActionLabelTeamOrganizeValue.text = objScriptIdPropertyStr3[7];

                                    break;
                                }

                            case 3:
                                {
                                    objLabelShow.text = objScriptIdPropertyStr4[0];
                                    GuiMgr.SetTeamIconTexture(ref objComparActionLabelTeamTexture, objScriptIdPropertyStr4[1]);
                                    objLabelTeamName.text = objScriptIdPropertyStr4[2];
                                    objLabelLevel.text = objScriptIdPropertyStr4[3];
                                    objComparActionLabelTeamLineUp.text = objScriptIdPropertyStr4[4];
                                    objComparActionLabelTeamAttackValue.text = objScriptIdPropertyStr4[5];
                                    objComparActionLabelTeamDefendValue.text = objScriptIdPropertyStr4[6];
                                    objComparActionLabelTeamOrganizeValue.text = objScriptIdPropertyStr4[7];

                                    break;
                                }

                            case 4:
                                {
                                    objLabelShow.text = objScriptIdPropertyStr5[0];
                                    GuiMgr.SetTeamIconTexture(ref objComparActionLabelTeamTexture, objScriptIdPropertyStr5[1]);
                                    objLabelTeamName.text = objScriptIdPropertyStr5[2];
                                    objLabelLevel.text = objScriptIdPropertyStr5[3];
                                    objComparActionLabelTeamLineUp.text = objScriptIdPropertyStr5[4];
                                    objComparActionLabelTeamAttackValue.text = objScriptIdPropertyStr5[5];
                                    objComparActionLabelTeamDefendValue.text = objScriptIdPropertyStr5[6];
                                    objComparActionLabelTeamOrganizeValue.text = objScriptIdPropertyStr5[7];

                                    break;
                                }
                        }
                    }


                    //将锁狀態
                    if (Global.GetMainPlayer() == null)
                    {
                        // These early returns leave the method entirely, so the later slots keep
                        // old states and the row slide at the end never runs.
                        return;
                    }

                    TourMatchEntitySys objTourMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TOUR) as TourMatchEntitySys;
                    if (objTourMatchEntitySys == null)
                    {
                        return;
                    }

                    GameObject objLightBackGround = GuiMgr.GetSingel().GetPanelObj(objScriptList[i], "LightBackGround");
                    GameObject objDarkBackGround = GuiMgr.GetSingel().GetPanelObj(objScriptList[i], "DarkBackGround");
                    GameObject objDisableSprite = GuiMgr.GetSingel().GetPanelObj(objScriptList[i], "Disabled");

                    if (objLightBackGround == null || objDarkBackGround == null || objDisableSprite == null || objState == null)
                    {
                        return;
                    }


                    // Slot states: "0" means the script is in the battled list, "1" is open and
                    // may be challenged, "2" is open while the slot before it is still open too,
                    // and "3" is above the unlock id. With an unlock id of 10003, battled [10001]
                    // and ids 10001–10005, the result is 0, 1, 2, 3, 3.
                    if ((int.Parse(objLabelShow.text) <= objTourMatchEntitySys.m_nAllUnLockScriptId))
                    {
                        //如果当前剧本被打过
                        if (objTourMatchEntitySys.m_ListHadBattleScriptId.Count > 0)
                        {
                            for (int j = 0; j != objTourMatchEntitySys.m_ListHadBattleScriptId.Count; ++j)
                            {
                                // A battled script goes dark and gets state "0"; its Disabled
                                // overlay is hidden.
                                if (int.Parse(objLabelShow.text) == (objTourMatchEntitySys.m_ListHadBattleScriptId[j]))
                                {
                                    objLightBackGround.SetActive(false);
                                    objDarkBackGround.SetActive(true);
                                    objDisableSprite.SetActive(false);
                                    objState.text = "0";
                                    break;
                                }

                                // 如果当前的阵型没有被打过,而且当前索引到最后一个还没有被打的那么表明当前这个剧本没被打过但是解锁了
                                if (((int.Parse(objLabelShow.text) != (objTourMatchEntitySys.m_ListHadBattleScriptId[j])))
                                    && (j == objTourMatchEntitySys.m_ListHadBattleScriptId.Count - 1))
                                {
                                    // An open, unbattled slot takes its state from the previous
                                    // slot's LabelState, which was set earlier in this same pass,
                                    // so the slots must be processed in order 0 to 4.
                                    if (i > 0)
                                    {
                                        if (objScriptList[i - 1] != null)
                                        {
                                            UILabel objLabelModifyState = GuiMgr.GetComponentOnParent<UILabel>(objScriptList[i - 1], "LabelState");
                                            if (objLabelModifyState != null)
                                            {
                                                // A previous "1" or "2" gives "2", and a previous
                                                // "0" gives "1". Any other previous state leaves
                                                // this slot's backgrounds and text as they were.
                                                if (objLabelModifyState.text.CompareTo("1") == 0 ||
                                                    objLabelModifyState.text.CompareTo("2") == 0)
                                                {
                                                    objLightBackGround.SetActive(true);
                                                    objDarkBackGround.SetActive(false);
                                                    objState.text = "2";
                                                }
                                                else if (objLabelModifyState.text.CompareTo("0") == 0)
                                                {
                                                    objLightBackGround.SetActive(true);
                                                    objDarkBackGround.SetActive(false);
                                                    objState.text = "1";
                                                }
                                            }
                                        }
                                    }
                                    else if (i == 0)
                                    {
                                        // The first slot has no previous slot, so an open,
                                        // unbattled first script is always the one to challenge.
                                        objLightBackGround.SetActive(true);
                                        objDarkBackGround.SetActive(false);
                                        objState.text = "1";

                                    }
                                }
                            }
                        }
                        else if (objTourMatchEntitySys.m_ListHadBattleScriptId.Count == 0)
                        {
                            // With no battles at all, every open slot follows the same
                            // previous-slot rule, giving "1" for slot 0 and "2" for the open slots
                            // after it.
                            if (i > 0)
                            {
                                if (objScriptList[i - 1] != null)
                                {
                                    UILabel objLabelModifyState = GuiMgr.GetComponentOnParent<UILabel>(objScriptList[i - 1], "LabelState");
                                    if (objLabelModifyState != null)
                                    {
                                        if (objLabelModifyState.text.CompareTo("1") == 0 ||
                                            objLabelModifyState.text.CompareTo("2") == 0)
                                        {
                                            objLightBackGround.SetActive(true);
                                            objDarkBackGround.SetActive(false);
                                            objState.text = "2";
                                        }
                                        else if (objLabelModifyState.text.CompareTo("0") == 0)
                                        {
                                            objLightBackGround.SetActive(true);
                                            objDarkBackGround.SetActive(false);
                                            objState.text = "1";
                                        }
                                    }
                                }

                            }
                            else if (i == 0)
                            {
                                objLightBackGround.SetActive(true);
                                objDarkBackGround.SetActive(false);
                                objState.text = "1";

                            }
                        }

                    }
                    else if (int.Parse(objLabelShow.text) > objTourMatchEntitySys.m_nAllUnLockScriptId)
                    {
                        // A script above the unlock id gets the dark background, the Disabled
                        // overlay and state "3".
                        objLightBackGround.SetActive(false);
                        objDarkBackGround.SetActive(true);
                        objDisableSprite.SetActive(true);
                        objState.text = "3";

                    }
                }

            }

            // The position is recovered from the row name: "TourMatch3" gives 3. An empty
            // remainder leaves -1, and then no slide happens.
            string strTeamItemId = objTour.name;
            string strTourId = strTeamItemId.Replace("TourMatch", string.Empty);
            int nTourId = -1;
            if (!string.IsNullOrEmpty(strTourId))
            {
                nTourId = int.Parse(strTourId);
            }

            // Colliders are turned off on every row so that no other row can be tapped while the
            // detail is open; the BackMenuList tweens turn them back on.
            if (nTourId > -1)
            {
                //打开子面版的时候,将所有的联赛模板设置为不可点击
                for (int i = 0; i < m_itemNum; ++i)
                {
                    string strCurItemName = "TourMatch" + i;
                    GameObject objCurItem = GuiMgr.GetSingel().GetPanelObj(gameObject, strCurItemName);
                    if (objCurItem != null)
                    {
                        objCurItem.GetComponent<BoxCollider>().enabled = false;
                    }
                }

                // Rows with smaller indexes are tweened out to x = -1000.
                HiedeLeftItem(nTourId);

                // Rows with larger indexes are tweened out to the right; HiedeRightItem computes
                // the x.
                HiedeRightItem(nTourId);

                //将[对战阵型]的面板放置到选择的板子上去
                if (objTour != null)
                {
                    // The shared detail panel is reparented onto the tapped row and zeroed
                    // locally, so it moves with the row during the slide.
                    m_objScriptPanel.transform.parent = objTour.transform;
                }

                m_objScriptPanel.transform.localPosition = Vector3.zero;

                MoveToTargetAndShowHide(objTour);
            }
        }
    }

    /// <summary>
    /// Tweens the tapped row over 0.6 s to an x that accounts for the scroll grid's offset, then
    /// shows the opponent view when the tween finishes, provided that view is not already visible.
    /// </summary>
    private void MoveToTargetAndShowHide(GameObject objCur)
    {
        GameObject objSelfGird = GuiMgr.GetSingel().GetPanelObj(gameObject, "MainpanelScorllView");
        // Target x is (-455 - grid x) + 81. A grid at x 0 gives -374, and a grid at -200 gives
        // -174, so the row lands at the same place on screen whatever the scroll offset.
        float x = ((-455 - objSelfGird.transform.localPosition.x) + 81);

        TweenPosition objTweenPosition = TweenPosition.Begin
            (objCur, 0.6f, new Vector3(x, objCur.transform.localPosition.y, objCur.transform.localPosition.z));

        objTweenPosition.method = UITweener.Method.EaseOut;

        //获取[对战阵型]面板
        GameObject objShowOrHideViewPanel = GuiMgr.GetSingel().GetPanelObj(objCur, "HideTeamView");
        // The show is scheduled only if HideTeamView is not active in the hierarchy, so tapping a
        // row whose view is already shown only moves the row.
        if (!objShowOrHideViewPanel.activeInHierarchy)
        {
            if (objTweenPosition != null)
            {
                objTweenPosition.onFinished = delegate(UITweener uiTweener) { ShowHideView(objCur); };
            }
        }
    }

    /// <summary>
    /// Activates the opponent view and its parent, places it at x = -520, slides it to x = 400 over
    /// 0.6 s, and only then shows the back button and enables its collider.
    /// </summary>
    private void ShowHideView(GameObject objCur)
    {
        GameObject objShowOrHideViewPanel = GuiMgr.GetSingel().GetPanelObj(objCur, "HideTeamView");
        // An inactive parent would keep the view hidden in the hierarchy, so the parent is
        // activated as well.
        objShowOrHideViewPanel.transform.parent.gameObject.SetActive(true);
        objShowOrHideViewPanel.gameObject.SetActive(true);

        objShowOrHideViewPanel.transform.localPosition = new Vector3(-520, objCur.transform.localPosition.y,
            objCur.transform.localPosition.z);

        //将[挑战阵型]的位置修改好之后,弹出"对战阵型"模拟面板
        if (objShowOrHideViewPanel != null)
        {
            TweenPosition objTweenPosition = TweenPosition.Begin(objShowOrHideViewPanel, 0.6f,
                new Vector3(400, objCur.transform.localPosition.y, objCur.transform.localPosition.z));

            objTweenPosition.method = UITweener.Method.EaseOut;

            // The back button becomes usable only after the slide ends, which keeps BackMenuList
            // from starting while this tween still runs.
            objTweenPosition.onFinished = delegate(UITweener uiTweener)
            {
                m_objBackButton.SetActive(true);
                if (!m_objBackButton.GetComponent<BoxCollider>().enabled)
                {
                    m_objBackButton.GetComponent<BoxCollider>().enabled = true;
                }
            };
        }
    }

    //隐藏和恢复联赛点击时候的联赛列表Item
    private void HiedeLeftItem(int indexItem)
    {
        // Tweens every row before indexItem to x = -1000 over 0.5 s; an indexItem of 3 moves rows
        // 0, 1 and 2.
        string strCurItemName = null;
        for (int i = 0; i < indexItem; ++i)
        {
            strCurItemName = "TourMatch" + i.ToString();
            GameObject objCurItem = GuiMgr.GetSingel().GetPanelObj(gameObject, strCurItemName);
            if (objCurItem != null)
            {
                TweenPosition objTweenPosition = TweenPosition.Begin
                    (objCurItem, 0.5f, new Vector3(-1000.0f, objCurItem.transform.localPosition.y,
                    objCurItem.transform.localPosition.z));
            }
        }
    }

    /// <summary>
    /// Tweens every row after indexItem, up to m_itemNum - 1, off to the right over 0.5 s, keeping
    /// each row's y and z.
    /// </summary>
    private void HiedeRightItem(int indexItem)
    {
        string strCurItemName = null;

        //当前联赛背景的x坐标一定为-455
        //为了防止关卡不对,所以加上了背景板子的实际位移值
        GameObject objSelfGird = GuiMgr.GetSingel().GetPanelObj(gameObject, "MainpanelScorllView");
        // Target x is (-455 - grid x) + 1800. A grid at x 0 gives 1345, and a grid at -200 gives
        // 1545.
        float x = ((-455 - objSelfGird.transform.localPosition.x) + 1800);

        for (int i = indexItem + 1; i < m_itemNum; ++i)
        {
            strCurItemName = "TourMatch" + i.ToString();
            GameObject objCurItem = GuiMgr.GetSingel().GetPanelObj(gameObject, strCurItemName);
            if (objCurItem != null)
            {
                TweenPosition objTweenPosition = TweenPosition.Begin
                    (objCurItem, 0.5f, new Vector3(x,
                    objCurItem.transform.localPosition.y, objCurItem.transform.localPosition.z));
            }
        }
    }

    //返回联赛列表
    public void BackMenuList(GameObject curButton)
    {
        // Reverses a row tap. The opponent view slides out to (-600, 0, 0) and is hidden, then
        // every row is tweened back to x = 239 * i, and each row's collider is re-enabled as its
        // tween ends. m_objSelectTourItem must already be set by OnTourItemPress.
        GameObject objHideView = GuiMgr.GetSingel().GetPanelObj(m_objSelectTourItem, "HideTeamView");

        // The collider goes off first, so a second tap cannot start another return while the
        // tweens run.
        m_objBackButton.GetComponent<BoxCollider>().enabled = false;

        TweenPosition objTweenPosition = TweenPosition.Begin(objHideView, 0.6f,
            new Vector3(-600, 0, 0));

        //回到菜单联赛列表
        if (objTweenPosition != null)
        {
            objTweenPosition.onFinished = delegate(UITweener uiTweener1)
            {
                objHideView.SetActive(false);
                // Row positions are rebuilt as i + i * 238 = 239 * i: row 0 goes to 0, row 1 to
                // 239, row 2 to 478.
                for (int i = 0; i < m_itemNum; ++i)
                {
                    // tempMenu is declared inside the loop, so each finish callback re-enables the
                    // collider of its own row.
                    string strModifyItemName = "TourMatch" + i;

                    GameObject tempMenu = GuiMgr.GetSingel().GetPanelObj(gameObject, strModifyItemName);
                    if (tempMenu != null)
                    {
                        TweenPosition objTweenPos = TweenPosition.Begin(tempMenu, 0.6f,
                            new Vector3(i + i * 238, 0, 0));

                        if (objTweenPos != null)
                        {
                            objTweenPos.onFinished = delegate(UITweener uiTweener2)
                            {
                                // Every row's callback also hides the bottom backdrop and the back
                                // button; the repeats do no harm because the values are the same
                                // each time.
                                tempMenu.GetComponent<BoxCollider>().enabled = true;
                                m_objBootomBack.SetActive(false);
                                if (m_objBackButton.GetComponent<BoxCollider>().enabled)
                                {
                                    m_objBackButton.GetComponent<BoxCollider>().enabled = false;
                                }
                                m_objBackButton.SetActive(false);
                            };
                        }
                    }
                }
            };
        }
    }

    //挑战面板按钮点击操作
    //点击"重置"按钮
    public void OnRefreshScriptBtnClick(GameObject objBtn)
    {
        // Works out the cost of refreshing the opponent scripts and asks to confirm it, or shows a
        // one-button message when there is nothing battled yet or the money is too low.
        if (Global.GetMainPlayer() == null)
        {
            return;
        }

        TourMatchEntitySys objTourMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TOUR) as TourMatchEntitySys;
        if (objTourMatchEntitySys == null)
        {
            return;
        }

        //未挑战的为0 表名是第一项 只可刷新
        if (objTourMatchEntitySys.m_ListHadBattleScriptId.Count == 0)
        {
            // With an empty battled list, only a one-button message is shown and no cost is
            // computed.
            UIMessageBox.GetSingel().Show("@{712}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
            return;
        }

        //计算刷新钱的消耗
        int nCost = 0;
        // The loop counts how many times 5 can be taken off while more than 5 remain; together
        // with the increment below this gives ceil(count / 5). Counts 5→1, 7→2, 10→2 and 11→3.
        for (int i = objTourMatchEntitySys.m_ListHadBattleScriptId.Count;
            ((i - 5) > 0); i
            -= 5)
        {
            nCost++;
        }

        //计算下一次
        nCost++;
        // Overrides the count to 1 while m_nAllUnLockScriptId - 10001 + 1 is below 5: 10003 gives
        // 3, so the cost stays 1 whatever the battled count.
        if ((objTourMatchEntitySys.m_nAllUnLockScriptId - 10001 + 1) < 5)
        {
            nCost = 1;
        }

        //计算价值
        int nNextRefrshCost = nCost * 50;

        //获取玩家金钱
        int nMainPlayerJbVal = Global.GetMainPlayer().itfBaseProperty.ToInt((int)eRoleBaseProperty.MONEY);

        // The price is 50 per step (7 battled gives 2 × 50 = 100) and is compared against the
        // MONEY property. The confirm text is language entry 862 formatted with the price as {0}.
        if (nNextRefrshCost <= nMainPlayerJbVal)
        {
            //到时跳出提示信息进行用金币刷新
            UIMessageBox.GetSingel().Show(string.Format(DataManager.GetLanguage(862), nNextRefrshCost.ToString()),
                true,
                RefreshScriptCallBack,
                MessageBoxType.E_BUTTON_TYPE_TWO);
        }
        else
        {
            UIMessageBox.GetSingel().Show("@{600}@", true,
                null, MessageBoxType.E_BUTTON_TYPE_ONE);
        }
    }

    /// <summary>
    /// Confirm-dialog callback: on confirm it asks the tour system to send the refresh request; on
    /// cancel nothing happens.
    /// </summary>
    public void RefreshScriptCallBack(bool flag)
    {
        if (flag)
        {
            TourMatchEntitySys objTourMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TOUR) as TourMatchEntitySys;
            if (objTourMatchEntitySys == null)
            {
                return;
            }

            objTourMatchEntitySys.RefreshScriptMsg();
        }
    }

    /// <summary>
    /// Puts the detail state back after a refresh. If the shared script panel is active, it is
    /// hidden and moved back under MainPanel; the back button is then disabled and hidden.
    /// OnReConnection calls this before rebuilding the rows, so an open script panel is moved out
    /// from under its row before the list is cleared.
    /// </summary>
    public void OnRefreshSuccess()
    {
        //重置实现 先刷新面板
        GameObject objMainPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "MainPanel");
        if (objMainPanel != null && m_objScriptPanel.activeSelf)
        {
            //关闭Hide面板
            m_objScriptPanel.SetActive(false);
            m_objScriptPanel.transform.parent = objMainPanel.transform;
        }

        //隐藏“返回按钮”
        if (m_objBackButton.GetComponent<BoxCollider>().enabled)
        {
            m_objBackButton.GetComponent<BoxCollider>().enabled = false;
        }
        m_objBackButton.SetActive(false);
    }

    /// <summary>
    /// Slot tap handler that branches on the slot's LabelState text. State "1" fills and shows the
    /// comparison panel with the player's side and this slot's side; states "0", "2" and "3" each
    /// show a one-button message instead.
    /// </summary>
    public void OnScriptBattleBtnClick(GameObject objScript)
    {
        UILabel objLabelShow = GuiMgr.GetComponentOnParent<UILabel>(objScript, "LabelScriptId");
        if (objLabelShow != null)
        {
            if (Global.GetMainPlayer() == null)
            {
                return;
            }

            TourMatchEntitySys objTourMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TOUR) as TourMatchEntitySys;
            if (objTourMatchEntitySys == null)
            {
                return;
            }

            UILabel objState = GuiMgr.GetComponentOnParent<UILabel>(objScript, "LabelState");
            if (objState != null)
            {
                // The comparison panel is activated before its labels are found, so a missing
                // label returns with the panel already showing whatever was filled so far.
                if (objState.text.CompareTo("1") == 0)
                {
                    //2015.4.26显示双方阵容的属性
                    m_objComparLineUpPanel.SetActive(true);
                    UITexture objComparActionPlayerTexture = GuiMgr.GetComponentOnParent<UITexture>(m_objComparLineUpPanel, "SpriteOnePlayerLogo");
                    if (objComparActionPlayerTexture == null)
                    {
                        return;
                    }

                    UILabel objComparActionLabelPlayerName = GuiMgr.GetComponentOnParent<UILabel>(
                        m_objComparLineUpPanel, "LabelOwnPlayerName");
                    if (objComparActionLabelPlayerName == null)
                    {
                        return;
                    }


                    UILabel objComparActionLabelPlayerLineUp = GuiMgr.GetComponentOnParent<UILabel>(
                        m_objComparLineUpPanel, "LabelOwnPlayerLineUp");
                    if (objComparActionLabelPlayerLineUp == null)
                    {
                        return;
                    }

                    UILabel objComparActionLabelPlayerAttackValue = GuiMgr.GetComponentOnParent<UILabel>(
                        m_objComparLineUpPanel, "LabelOnePlayerAttackVal");
                    if (objComparActionLabelPlayerAttackValue == null)
                    {
                        return;
                    }

                    UILabel objComparActionLabelPlayerDefendValue = GuiMgr.GetComponentOnParent<UILabel>(
                        m_objComparLineUpPanel, "LabelOnePlayerDefendVal");
                    if (objComparActionLabelPlayerDefendValue == null)
                    {
                        return;
                    }

                    UILabel objComparActionLabelPlayerOrganizeValue = GuiMgr.GetComponentOnParent<UILabel>(
                        m_objComparLineUpPanel, "LabelOnePlayerOrganizeVal");
                    if (objComparActionLabelPlayerOrganizeValue == null)
                    {
                        return;
                    }

                    //获取"玩家"自身的阵型
                    Entity playerSelf = Global.GetMainPlayer();
                    // CountTeaamComplexVal writes the player's attack, organize and defend values
                    // into the three labels passed by ref.
                    playerSelf.CountTeaamComplexVal(
                        ref objComparActionLabelPlayerAttackValue,
                        ref objComparActionLabelPlayerOrganizeValue,
                        ref objComparActionLabelPlayerDefendValue);


                    GuiMgr.SetTeamIconTexture(ref objComparActionPlayerTexture,
                        Global.GetMainPlayer().itfBaseProperty.ToString((int)eRoleBaseProperty.LOGO));

                    //修改玩家姓名
                    objComparActionLabelPlayerName.text = Global.GetMainPlayer().itfBaseProperty.ToString((int)eRoleBaseProperty.NAME);

                    //修改玩家的阵型名
                    TeamEntitySys objTeamEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAM) as TeamEntitySys;

                    if (objTeamEntitySys == null)
                    {
                        return;
                    }

                    // The player's line-up name comes from the line-up config entry for the team
                    // system's current line-up id.
                    Property objTeamProperty = DataManager.GetSingel().itfLineUpPropertyLoader.GetProperty(objTeamEntitySys.getLineUpId());
                    objComparActionLabelPlayerLineUp.text = objTeamProperty.ToString((int)eLineUpDataProperty.NAME);

                    //修改双方的队徽
                    UITexture objComparActionSelfTexture = GuiMgr.GetComponentOnParent<UITexture>(
                      m_objComparLineUpPanel, "SpriteBattlePlayerLogo");

                    // The opponent icon reuses the name of the texture already loaded into the
                    // slot's SpriteTeamIcon.
                    GuiMgr.SetTeamIconTexture(ref objComparActionSelfTexture,
                        GuiMgr.GetComponentOnParent<UITexture>(objScript, "SpriteTeamIcon").mainTexture.name);

                    //阵型的名称
                    UILabel objComparActionLabelSelfName = GuiMgr.GetComponentOnParent<UILabel>(
                        m_objComparLineUpPanel, "LabelBattlePlayerName");
                    if (objComparActionLabelSelfName != null)
                    {
                        objComparActionLabelSelfName.text =
                        GuiMgr.GetComponentOnParent<UILabel>(objScript, "LabelTeamName").text;
                    }

                    //修改阵型
                    UILabel objLabelComparTwoLineUp = GuiMgr.GetComponentOnParent<UILabel>(
                    m_objComparLineUpPanel, "LabelTwoPlayerLineUp");

                    objLabelComparTwoLineUp.text =
                        GuiMgr.GetComponentOnParent<UILabel>(objScript, "LabelLineUpValue").text;

                    //修改2攻击力

                    UILabel objLabelComparTwoAttack = GuiMgr.GetComponentOnParent<UILabel>(
                        m_objComparLineUpPanel, "LabelTwoPlayerAttackVal");

                    objLabelComparTwoAttack.text =
                        GuiMgr.GetComponentOnParent<UILabel>(objScript, "LabelAttackValue").text;

                    //修改防御力
                    UILabel objLabelComparTwoDefend = GuiMgr.GetComponentOnParent<UILabel>(
                        m_objComparLineUpPanel, "LabelTwoPlayerDefendVal");

                    objLabelComparTwoDefend.text = GuiMgr.GetComponentOnParent<UILabel>(
                        objScript, "LabelDefendValue").text;

                    //修改组织度
                    UILabel objLabelComparTwoOrganize = GuiMgr.GetComponentOnParent<UILabel>(
                        m_objComparLineUpPanel, "LabelTwoPlayerOrganizeVal");

                    objLabelComparTwoOrganize.text = GuiMgr.GetComponentOnParent<UILabel>(
                        objScript, "LabelOrganizeValue").text;

                    // The slot's script id is stored in the panel's "Labelid" label, which
                    // OnComparPanelBattleBtnClick reads back to send the battle request.
                    UILabel objLabelId = GuiMgr.GetComponentOnParent<UILabel>(m_objComparLineUpPanel, "Labelid");
                    
                    if(objLabelId!=null)
                    {
                        objLabelId.text = objLabelShow.text;
                    }
                    
                }
                else if (objState.text.CompareTo("3") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{568}@",
                        true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                else if (objState.text.CompareTo("0") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{735}@",
                        true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                else if (objState.text.CompareTo("2") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{755}@",
                        true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
            }
        }
    }

    /// <summary>
    /// Sends the battle request for the script id stored in "Labelid", with OnMatachSuccessCallBack
    /// as the callback, then hides the comparison panel whether or not the label was found.
    /// </summary>
    public void OnComparPanelBattleBtnClick()
    {
        if (Global.GetMainPlayer() == null)
        {
            return;
        }

        TourMatchEntitySys objTourMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TOUR) as TourMatchEntitySys;
        if (objTourMatchEntitySys == null)
        {
            return;
        }

        UILabel objLabelId = GuiMgr.GetComponentOnParent<UILabel>(m_objComparLineUpPanel, "Labelid");

        if (objLabelId != null)
        {
            // int.Parse needs "Labelid" to hold the integer id written by OnScriptBattleBtnClick.
            objTourMatchEntitySys.StartTourMatchMsg(int.Parse(objLabelId.text),OnMatachSuccessCallBack);
        }

        m_objComparLineUpPanel.SetActive(false);
    }

    /// <summary>
    /// Runs after a battle request succeeds. It refills the five slots of the selected row,
    /// recomputes each slot's state with the same rules as OnTourItemPress, then walks every row in
    /// the grid and sets either the lock sprite or the config logo. Early returns inside the loops
    /// stop all later updates.
    /// </summary>
    public void OnMatachSuccessCallBack()
    {
        // When no row is selected, the row is found as the parent of HidePanel under the scroll
        // view, relying on OnTourItemPress having moved the detail panel there.
        if (m_objSelectTourItem==null)
        {
            GameObject objTourMatchPanelObj = null;
            objTourMatchPanelObj = GuiMgr.GetSingel().GetPanelObj(gameObject, "MainpanelScorllView");

            GameObject objHideTeamPanel = GuiMgr.GetSingel().GetPanelObj(objTourMatchPanelObj, "HidePanel");
            if (objHideTeamPanel != null)
            {
                m_objSelectTourItem = objHideTeamPanel.transform.parent.gameObject;
            }
            
        }

        // Only parts 0 to 3 (id, icon, name, level) are rewritten here; the line-up and stat
        // labels keep their earlier texts.
        UILabel objLabelId = GuiMgr.GetComponentOnParent<UILabel>(m_objSelectTourItem, "LabelIndex");
        if(objLabelId!=null)
        {
            Property objProperty = DataManager.GetSingel().itfTourMatchPropertyLoader.GetProperty(int.Parse(objLabelId.text));

            string[] objScriptIdPropertyStr1 = objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_1, "&");
            string[] objScriptIdPropertyStr2 = objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_2, "&");
            string[] objScriptIdPropertyStr3 = objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_3, "&");
            string[] objScriptIdPropertyStr4 = objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_4, "&");
            string[] objScriptIdPropertyStr5 = objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_5, "&");

            //获取挑战的阵型列表
            GameObject[] objScriptList = new GameObject[5];
            for (int i = 0; i <= 4; ++i)
            {
                objScriptList[i] = GuiMgr.GetSingel().GetPanelObj(m_objScriptPanel, "MatchTeamItem" + i.ToString());

                UILabel objLabelShow = GuiMgr.GetComponentOnParent<UILabel>(objScriptList[i], "LabelScriptId");
                UILabel objLabelTeamName = GuiMgr.GetComponentOnParent<UILabel>(objScriptList[i], "LabelTeamName");
                UILabel objLabelLevel = GuiMgr.GetComponentOnParent<UILabel>(objScriptList[i], "Label");
                UILabel objState = GuiMgr.GetComponentOnParent<UILabel>(objScriptList[i], "LabelState");
                //2015.4.26阵型对比界面新增属性(using)
                UITexture objComparActionLabelTeamTexture = GuiMgr.GetComponentOnParent<UITexture>(objScriptList[i], "SpriteTeamIcon");

                if (objLabelTeamName != null && objLabelLevel != null)
                {
                    switch (i)
                    {
                        case 0:
                            {
                                objLabelShow.text = objScriptIdPropertyStr1[0];
                                GuiMgr.SetTeamIconTexture(ref objComparActionLabelTeamTexture, objScriptIdPropertyStr1[1]);
                                objLabelTeamName.text = objScriptIdPropertyStr1[2];
                                objLabelLevel.text = objScriptIdPropertyStr1[3];

                                break;
                            }
                        case 1:
                            {
                                objLabelShow.text = objScriptIdPropertyStr2[0];
                                GuiMgr.SetTeamIconTexture(ref objComparActionLabelTeamTexture, objScriptIdPropertyStr2[1]);
                                objLabelTeamName.text = objScriptIdPropertyStr2[2];
                                objLabelLevel.text = objScriptIdPropertyStr2[3];
                                break;
                            }

                        case 2:
                            {
                                objLabelShow.text = objScriptIdPropertyStr3[0];
                                GuiMgr.SetTeamIconTexture(ref objComparActionLabelTeamTexture, objScriptIdPropertyStr3[1]);
                                objLabelTeamName.text = objScriptIdPropertyStr3[2];
                                objLabelLevel.text = objScriptIdPropertyStr3[3];

                                break;
                            }

                        case 3:
                            {
                                objLabelShow.text = objScriptIdPropertyStr4[0];
                                GuiMgr.SetTeamIconTexture(ref objComparActionLabelTeamTexture, objScriptIdPropertyStr4[1]);
                                objLabelTeamName.text = objScriptIdPropertyStr4[2];
                                objLabelLevel.text = objScriptIdPropertyStr4[3];

                                break;
                            }

                        case 4:
                            {
                                objLabelShow.text = objScriptIdPropertyStr5[0];
                                GuiMgr.SetTeamIconTexture(ref objComparActionLabelTeamTexture, objScriptIdPropertyStr5[1]);
                                objLabelTeamName.text = objScriptIdPropertyStr5[2];
                                objLabelLevel.text = objScriptIdPropertyStr5[3];
                                break;
                            }
                    }
                }


                //将锁狀態
                if (Global.GetMainPlayer() == null)
                {
                    return;
                }

                TourMatchEntitySys objTourMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TOUR) as TourMatchEntitySys;
                if (objTourMatchEntitySys == null)
                {
                    return;
                }


                GameObject objLightBackGround = GuiMgr.GetSingel().GetPanelObj(objScriptList[i], "LightBackGround");
                GameObject objDarkBackGround = GuiMgr.GetSingel().GetPanelObj(objScriptList[i], "DarkBackGround");
                GameObject objDisableSprite = GuiMgr.GetSingel().GetPanelObj(objScriptList[i], "Disabled");

                if (objLightBackGround == null || objDarkBackGround == null || objDisableSprite == null || objState == null)
                {
                    return;
                }


                // Same state rules as OnTourItemPress; here states "1" and "2" also hide the
                // Disabled overlay, so a slot that was "3" before the battle is fully cleared.
                if ((int.Parse(objLabelShow.text) <= objTourMatchEntitySys.m_nAllUnLockScriptId))
                {
                    //如果当前剧本被打过
                    if (objTourMatchEntitySys.m_ListHadBattleScriptId.Count > 0)
                    {
                        for (int j = 0; j != objTourMatchEntitySys.m_ListHadBattleScriptId.Count; ++j)
                        {
                            if (int.Parse(objLabelShow.text) == (objTourMatchEntitySys.m_ListHadBattleScriptId[j]))
                            {
                                objLightBackGround.SetActive(false);
                                objDarkBackGround.SetActive(true);
                                objDisableSprite.SetActive(false);
                                objState.text = "0";
                                break;
                            }

                            // 如果当前的阵型没有被打过,而且当前索引到最后一个还没有被打的那么表明当前这个剧本没被打过但是解锁了
                            if (((int.Parse(objLabelShow.text) != (objTourMatchEntitySys.m_ListHadBattleScriptId[j])))
                                && (j == objTourMatchEntitySys.m_ListHadBattleScriptId.Count - 1))
                            {
                                if (i > 0)
                                {
                                    if (objScriptList[i - 1] != null)
                                    {
                                        UILabel objLabelModifyState = GuiMgr.GetComponentOnParent<UILabel>(objScriptList[i - 1], "LabelState");
                                        if (objLabelModifyState != null)
                                        {
                                            if (objLabelModifyState.text.CompareTo("1") == 0 ||
                                                    objLabelModifyState.text.CompareTo("2") == 0)
                                            {
                                                objLightBackGround.SetActive(true);
                                                objDarkBackGround.SetActive(false);
                                                objDisableSprite.SetActive(false);
                                                objState.text = "2";
                                            }
                                            else if (objLabelModifyState.text.CompareTo("0") == 0)
                                            {
                                                objLightBackGround.SetActive(true);
                                                objDarkBackGround.SetActive(false);
                                                objDisableSprite.SetActive(false);
                                                objState.text = "1";
                                            }
                                        }
                                    }
                                }
                                else if (i == 0)
                                {
                                    objLightBackGround.SetActive(true);
                                    objDarkBackGround.SetActive(false);
                                    objDisableSprite.SetActive(false);
                                    objState.text = "1";

                                }
                            }
                        }
                    }
                    else if (objTourMatchEntitySys.m_ListHadBattleScriptId.Count == 0)
                    {
                        if (i > 0)
                        {
                            if (objScriptList[i - 1] != null)
                            {
                                UILabel objLabelModifyState = GuiMgr.GetComponentOnParent<UILabel>(objScriptList[i - 1], "LabelState");
                                if (objLabelModifyState != null)
                                {
                                    if (objLabelModifyState.text.CompareTo("1") == 0 ||
                                            objLabelModifyState.text.CompareTo("2") == 0)
                                    {
                                        objLightBackGround.SetActive(true);
                                        objDarkBackGround.SetActive(false);
                                        objDisableSprite.SetActive(false);
                                        objState.text = "2";
                                    }
                                    else if (objLabelModifyState.text.CompareTo("0") == 0)
                                    {
                                        objLightBackGround.SetActive(true);
                                        objDarkBackGround.SetActive(false);
                                        objDisableSprite.SetActive(false);
                                        objState.text = "1";
                                    }
                                }
                            }
                        }
                        else if (i == 0)
                        {
                            objLightBackGround.SetActive(true);
                            objDarkBackGround.SetActive(false);
                            objDisableSprite.SetActive(false);
                            objState.text = "1";

                        }
                    }

                }
                else if (int.Parse(objLabelShow.text) > objTourMatchEntitySys.m_nAllUnLockScriptId)
                {
                    objLightBackGround.SetActive(false);
                    objDarkBackGround.SetActive(true);
                    objDisableSprite.SetActive(true);
                    objState.text = "3";

                }
            }
        }


        //当前刷新被选中的ToucheItem
        foreach (Transform objTr in m_uiTourScorllViewTemp.ObjGrid.transform)
        {
            // Every row in the league grid is re-evaluated, not just the selected one, because a
            // win can raise the unlock id for other leagues.
            if (objTr != null)
            {
                UILabel objUiIndex = GuiMgr.GetComponentOnParent<UILabel>(objTr.gameObject, "LabelIndex");
                if (objUiIndex == null)
                {
                    // A row without an index label or logo ends the whole method, so the rows
                    // after it keep their old icons.
                    return;
                }

                UISprite objUiLogoSprite = GuiMgr.GetComponentOnParent<UISprite>(objTr.gameObject, "MatchLogo");
                if (objUiLogoSprite == null)
                {
                    return;
                }

                //修改锁的状态
                Property objProperty = DataManager.GetSingel().itfTourMatchPropertyLoader.GetProperty(int.Parse(objUiIndex.text));
                string[] objScriptIdPropertyStr1 = objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_1, "&");
                string[] objScriptIdPropertyStr2 = objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_2, "&");
                string[] objScriptIdPropertyStr3 = objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_3, "&");
                string[] objScriptIdPropertyStr4 = objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_4, "&");
                string[] objScriptIdPropertyStr5 = objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_5, "&");

                int[] nScriptIdPropertyStr = new int[5];

                for (int i = 0; i != 5; ++i)
                {
                    switch (i)
                    {
                        case 0:
                            nScriptIdPropertyStr[i] = int.Parse(objScriptIdPropertyStr1[0]);
                            break;

                        case 1:
                            nScriptIdPropertyStr[i] = int.Parse(objScriptIdPropertyStr2[0]);
                            break;

                        case 2:
                            nScriptIdPropertyStr[i] = int.Parse(objScriptIdPropertyStr3[0]);
                            break;

                        case 3:
                            nScriptIdPropertyStr[i] = int.Parse(objScriptIdPropertyStr4[0]);
                            break;

                        case 4:
                            nScriptIdPropertyStr[i] = int.Parse(objScriptIdPropertyStr5[0]);
                            break;
                    }
                }

                //被打过的阵型信息
                TourMatchEntitySys objTourMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TOUR) as TourMatchEntitySys;
                if (objTourMatchEntitySys == null)
                {
                    return;
                }

                // Unlike the rebuild, this path also puts the config logo back, so a row that was
                // locked becomes open once its ids come within the unlock id.
                if (objTourMatchEntitySys.m_ListHadBattleScriptId.Count > 0)
                {
                    for (int i = 0; i != objTourMatchEntitySys.m_ListHadBattleScriptId.Count; ++i)
                    {
                        // A battled script belongs to this league, so the logo is restored and no
                        // further entries are checked.
                        if (Array.Exists(nScriptIdPropertyStr,
                            child => child == objTourMatchEntitySys.m_ListHadBattleScriptId[i]))
                        {
                            string strProMatthIdModify = objProperty.ToString((int)eTourMatchDataProperty.TOUR_PIC);
                            string[] sArrayCsvIconModify = strProMatthIdModify.Split("&".ToCharArray());
                            objUiLogoSprite.spriteName = sArrayCsvIconModify[1];
                            objUiLogoSprite.MakePixelPerfect();
                            break;
                        }

                        //如果被打过信息和当前的id匹配不到,当是最后一个元素的时候,还不存在那么表明这是一个未开锁的关卡
                        if (!Array.Exists(nScriptIdPropertyStr,
                            child => child == objTourMatchEntitySys.m_ListHadBattleScriptId[i])
                            && i == objTourMatchEntitySys.m_ListHadBattleScriptId.Count - 1)
                        {
                            // Ids are checked in order: any id above the unlock id sets the lock,
                            // and the first id at or below it restores the logo and stops. The
                            // result is the logo if any id is within the unlock id, and the lock
                            // only if all five are above it.
                            for (int j = 0; j != nScriptIdPropertyStr.Length; ++j)
                            {
                                if ((nScriptIdPropertyStr[j] > objTourMatchEntitySys.m_nAllUnLockScriptId))
                                {
                                    objUiLogoSprite.spriteName = "xunh_lock";
                                    objUiLogoSprite.MakePixelPerfect();
                                }

                                if ((nScriptIdPropertyStr[j] <= objTourMatchEntitySys.m_nAllUnLockScriptId))
                                {
                                    string strProMatthIdModify = objProperty.ToString((int)eTourMatchDataProperty.TOUR_PIC);
                                    string[] sArrayCsvIconModify = strProMatthIdModify.Split("&".ToCharArray());
                                    objUiLogoSprite.spriteName = sArrayCsvIconModify[1];
                                    objUiLogoSprite.MakePixelPerfect();
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no battles, the same scan runs: ids 10002–10006 against an unlock id of
                    // 10001 stay locked, while an unlock id of 10004 restores the logo at 10002.
                    for (int j = 0; j != nScriptIdPropertyStr.Length; ++j)
                    {
                        if ((nScriptIdPropertyStr[j] > objTourMatchEntitySys.m_nAllUnLockScriptId))
                        {
                            objUiLogoSprite.spriteName = "xunh_lock";
                            objUiLogoSprite.MakePixelPerfect();
                        }

                        if ((nScriptIdPropertyStr[j] <= objTourMatchEntitySys.m_nAllUnLockScriptId))
                        {
                            string strProMatthIdModify = objProperty.ToString((int)eTourMatchDataProperty.TOUR_PIC);
                            string[] sArrayCsvIconModify = strProMatthIdModify.Split("&".ToCharArray());
                            objUiLogoSprite.spriteName = sArrayCsvIconModify[1];
                            objUiLogoSprite.MakePixelPerfect();
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Closes the comparison panel without sending anything.
    /// </summary>
    public void OnComparPanelReturnBtnClick()
    {
        m_objComparLineUpPanel.SetActive(false);
    }

    //---------------以下是挂机面板的操作函数
    //点击"挂机按钮"
    public void OnRaidsBtnClick(GameObject objBtn)
    {
        // Opens the raids panel. An open row detail is first returned to the list through
        // BackMenuList, and the close button is shown. If the panel is already open it stops
        // there; otherwise it shows the panel and backdrop, hides the refresh button, and sets the
        // pre-start tips unless a raid restore is in progress.
        if (m_objRaidsPanel != null)
        {
            //关闭当前打开的"返回按钮"面板
            if (m_objBackButton.activeSelf)
            {
                // The row detail is closed first so that its back button and backdrop are gone
                // before the raids panel covers the list.
                BackMenuList(GuiMgr.GetSingel().GetPanelObj(gameObject, "BackButton"));
            }

            //活动关闭挂机按钮
            if (!m_objCloseRaidsBtn.activeSelf)
            {
                m_objCloseRaidsBtn.SetActive(true);
            }

            //开启挂机面板
            if (m_objRaidsPanel.activeSelf)
            {
                // Opening twice does nothing more, so the tips and the refresh button are not
                // reset while the panel is open.
                return;
            }

            m_objRaidsPanel.SetActive(true);
            m_objBlackBack.SetActive(true);

            m_objRefreshButton.SetActive(false);

            // During a restore, RaidsOffLineHook sets the running-state tips itself right after
            // this call.
            if (!itfRaidsOffLineHook)
            {
                m_uiLabelRaidsBeginTip.SetActive(false);

                m_objOpenRaidsTip.SetActive(true);
            }
        }
    }


    //"关闭挂机按钮"
    public void OnCloseRaidsBtnClick(GameObject objBtn)
    {
        // While a raid runs, closing needs the stop confirmation, which routes to
        // OnStopRaidsBtnClickEvent; otherwise the panel and backdrop are simply hidden and refresh
        // is shown again.
        if (m_bRaiding)
        {
            UIMessageBox.GetSingel().Show("@{658}@", true,
                OnStopRaidsBtnClickEvent, MessageBoxType.E_BUTTON_TYPE_TWO);
        }
        else
        {
            m_objRaidsPanel.SetActive(false);
            m_objBlackBack.SetActive(false);

            m_objRefreshButton.SetActive(true);
        }
    }

    //"开始挂机按钮"
    public void OnRaidsStartBtnClick(GameObject objBtn)
    {
        // Asks the tour system to send the start request; the UI changes only in
        // OnBeginRaidsSucessCallBack, once the request succeeds.
        if (Global.GetMainPlayer() == null)
        {
            return;
        }

        TourMatchEntitySys objTourMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TOUR) as TourMatchEntitySys;
        if (objTourMatchEntitySys == null)
        {
            return;
        }

        objTourMatchEntitySys.StartRaidsMsg(OnBeginRaidsSucessCallBack);
    }

    /// <summary>
    /// Success callback for the start request. It swaps start for stop, shows the running tip, and
    /// starts the countdown from the given number of seconds, with OnSurplusTimeCallBack as the
    /// tick handler.
    /// </summary>
    public void OnBeginRaidsSucessCallBack(int time)
    {
        m_objStartRaidsButton.SetActive(false);
        m_objStopRaidsButton.SetActive(true);
        m_uiLabelRaidsBeginTip.SetActive(true);
        m_objOpenRaidsTip.SetActive(false);

        CountDownTool objCountDownTool = m_uiLabelRaidsTime.GetComponent<CountDownTool>();
        if (objCountDownTool != null)
        {
            m_uiLabelRaidsTime.gameObject.SetActive(true);

            objCountDownTool.setTagsTime((long)Time.realtimeSinceStartup);

            objCountDownTool.m_fMaxSencends = time;

            objCountDownTool.reSetInvoke = false;

            objCountDownTool.onSurplusTimeCallBack = OnSurplusTimeCallBack;
        }

    }
    //回调处理实时刷新的时间，这里处理发送精英挂机的服务器请求
    public void OnSurplusTimeCallBack(GameObject obj, long time)
    {
        // Countdown tick handler. It stores the remaining seconds on the tour system, shows them
        // as hh:mm:ss, and sends a trigger request when they equal the tour system's next-send
        // time and the raid is marked as running.
        TourMatchEntitySys objTourMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TOUR) as TourMatchEntitySys;
        if (objTourMatchEntitySys == null)
        {
            return;
        }

        objTourMatchEntitySys.m_RecordTriggerTime = (int)(time);

        // Days are split off but not shown. 3725 s gives 0 d, 1 h, 2 min, 5 s and the text
        // "01:02:05"; 90061 s gives 1 d, 1 h, 1 min, 1 s but still shows "01:01:01".
        int day = (int)time / (60 * 60 * 24);
        int hour = (int)(time - day * 60 * 60 * 24) / 3600;
        int min = (int)(time - day * 60 * 60 * 24 - hour * 60 * 60) / 60;
        int sec = (int)(time - day * 60 * 60 * 24 - hour * 60 * 60 - min * 60);

        m_uiLabelRaidsTime.text = (string.Format("{0}:{1}:{2}", hour.ToString().PadLeft(2, '0'),
            min.ToString().PadLeft(2, '0'),
            sec.ToString().PadLeft(2, '0')));

        // The trigger fires only when a tick reports exactly the next-send second; a tick that
        // skips that value sends nothing.
        if (objTourMatchEntitySys.m_nRaidsNextSendMsgTime == time)
        {
            if (m_bRaiding == true)
            {
                objTourMatchEntitySys.TriggerRaidsMsg();
            }
        }
    }

    //“结束挂机按钮“
    public void OnOverRaidsBtnClick(GameObject objBtn)
    {
        // Sends the request that ends a raid; OnRaidsOverBtnRefresh handles the UI once the end
        // comes back.
        if (Global.GetMainPlayer() == null)
        {
            return;
        }

        TourMatchEntitySys objTourMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TOUR) as TourMatchEntitySys;
        if (objTourMatchEntitySys == null)
        {
            return;
        }

        objTourMatchEntitySys.OverRaidsMsg();
    }

    //重置挂机面板所有Item
    public void ResetRaidsInforScorllVoew()
    {
        // Clears the raids scroll view and adds one record per entry of the tour system's raid
        // list, then lays it out once. It returns before clearing if there is no main player or no
        // tour system.
        UIScorllViewEx objItem = null;
        List<tagRaidsInfor> objListTagRaidsInfor = null;

        //获取玩家对象
        if (Global.GetMainPlayer() == null)
        {
            return;
        }

        //判断系统是否有效
        TourMatchEntitySys objTourMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TOUR) as TourMatchEntitySys;
        if (objTourMatchEntitySys == null)
        {
            return;
        }

        //获取物体信息
        objItem = m_uiRaidsScorllViewTemp;
        objListTagRaidsInfor = objTourMatchEntitySys.itfListRaidsInfor;

        //获取挂机的经历的面板
        objItem.ClearAllItem();

        //如果当前挂机胜利记录大于0
        if (objListTagRaidsInfor.Count > 0)
        {
            // Numbering starts at 1 because AddRaidsPanelScript opens a new page when index % 3 ==
            // 1, that is at indexes 1, 4, 7 and so on.
            int nIndex = 1;
            foreach (tagRaidsInfor objTagRaidsInforIdPer in objListTagRaidsInfor)
            {
                AddRaidsPanelScript(objTagRaidsInforIdPer, nIndex++, objItem);
            }
        }

        objItem.LayOut();
    }

    //添加挂机界面的一个剧本
    public void AddRaidsPanelScript(tagRaidsInfor ScriptItem, int nIndex, UIScorllViewEx uiScorllView)
    {
        // Adds one raid record to the page its index falls on. The first record of a page
        // instantiates and adds a new page; later records find that page by name under the scroll
        // view. The record item goes into the page's GridPage grid and is then filled by
        // UpdataMatchRoadPlayerPropert.
        GameObject objRaidsChallagePage1 = null;

        //根据current的nIndex 选择成为第几页
        int nNumPage = (nIndex - 1) / m_nMaxNumOfPage + 1;
        // Page number is (index - 1) / 3 + 1 with integer division: index 3 gives page 1, 4 gives
        // page 2 and 7 gives page 3.
        string strPageName = ("ScriptPage" + nNumPage);

        // Index 1 gives 1 % 3 == 1, so a new page is created; index 2 gives 2, so the existing
        // page is reused.
        if (nIndex % m_nMaxNumOfPage == 1)
        {
            //首先创建第一页
            if (m_objRaidsPageTemp == null)
            {
                return;
            }

            objRaidsChallagePage1 = Instantiate(m_objRaidsPageTemp) as GameObject;
            objRaidsChallagePage1.name = strPageName;

            objRaidsChallagePage1.SetActive(true);

            //添加子项1ScriptPage1
            uiScorllView.AddItem(objRaidsChallagePage1);
        }

        //如果是后续添加子项则会找到之前的ScriptPage
        if (objRaidsChallagePage1 == null)
        {
            // Records after the first on a page rely on that page having been added earlier with
            // the matching "ScriptPage" name; if it is not found, the record is skipped.
            objRaidsChallagePage1 = GuiMgr.GetSingel().
                  GetPanelObj(uiScorllView.gameObject, strPageName);
        }

        if (objRaidsChallagePage1 == null)
        {
            return;
        }

        //创建一个Item
        GameObject objRaidsScriptItem = Instantiate(m_objRaidsScriptItemTemp) as GameObject;
        if (objRaidsScriptItem != null)
        {
            // Records are named "MatchRoad"+index, which gives a unique name across all pages.
            objRaidsScriptItem.name = "MatchRoad" + nIndex.ToString();
            objRaidsScriptItem.SetActive(true);

            //RaidsScriptInforItemTemp添加到ScriptPane1下的Grid
            UIGridEx objGird = GuiMgr.GetComponentOnParent<UIGridEx>(objRaidsChallagePage1, "GridPage");
            if (objGird != null)
            {
                // The item is reparented under the grid, its scale and position are reset, and
                // repositionNow asks the grid to lay its children out again.
                objRaidsScriptItem.transform.parent = objGird.gameObject.transform;
                objRaidsScriptItem.transform.localScale = Vector3.one;
                objRaidsScriptItem.transform.localPosition = Vector3.zero;

                objGird.repositionNow = true;
            }

            //更新ScriptItem
            UpdataMatchRoadPlayerPropert(ScriptItem, objRaidsScriptItem);
        }
    }

    /// <summary>
    /// Fills one record item from a raid record: the turn text, the script name found in league
    /// config, the coin amount, and the last non-coin award's name and count, while the info line
    /// collects every award in list order.
    /// </summary>
    private void UpdataMatchRoadPlayerPropert(tagRaidsInfor ScriptItem, GameObject objRaidsScriptItem)
    {
        UILabel objLabelShow = GuiMgr.GetComponentOnParent<UILabel>(objRaidsScriptItem, "LabelTurn");
        UILabel objLabelScriptName = GuiMgr.GetComponentOnParent<UILabel>(objRaidsScriptItem, "LabelScriptName");
        UILabel objLabelCoinShow = GuiMgr.GetComponentOnParent<UILabel>(objRaidsScriptItem, "LabelGold");
        UILabel objLabelItemNameShow = GuiMgr.GetComponentOnParent<UILabel>(objRaidsScriptItem, "LabelAwardName");
        UILabel objLabelAwardShow = GuiMgr.GetComponentOnParent<UILabel>(objRaidsScriptItem, "LabelAwardNum");
        UILabel objLabelAwardInforShow = GuiMgr.GetComponentOnParent<UILabel>(objRaidsScriptItem, "LabelAwardInfor");

        if (objLabelShow != null && objLabelScriptName != null
            && objLabelCoinShow != null && objLabelItemNameShow != null
            && objLabelAwardShow != null)
        {
            // The turn text is language entry 544, then the turn number, then language entry 625.
            objLabelShow.text = DataManager.GetLanguage(544) + ScriptItem.nRaidsTurnNum.ToString()
                + DataManager.GetLanguage(625);

            //遍历TourMatchList中的数据通过nRaidsScriptID和当前ScriptItem对比，
            //找到所在的pro修改ItemScript中的名称
            Dictionary<int, Property> objTourMatchPropertyLoader =
                DataManager.GetSingel().itfTourMatchPropertyLoader.GetDictionary();

            if (objTourMatchPropertyLoader != null && objTourMatchPropertyLoader.Count > 0)
            {
                // The name is found by matching the record's script id against part 0 of all five
                // TOURSCRIPT fields of every league; the first match supplies part 2 as the name
                // and ends the whole search.
                foreach (KeyValuePair<int, Property> objItemPropertyPer in objTourMatchPropertyLoader)
                {
                    Property objProperty =
                        DataManager.GetSingel().
                        itfTourMatchPropertyLoader.GetProperty(objItemPropertyPer.Key);

                    string[] objScriptIdPropertyStr1 =
                        objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_1, "&");
                    string[] objScriptIdPropertyStr2 =
                        objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_2, "&");
                    string[] objScriptIdPropertyStr3 =
                        objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_3, "&");
                    string[] objScriptIdPropertyStr4 =
                        objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_4, "&");
                    string[] objScriptIdPropertyStr5 =
                        objProperty.ToMultiString((int)eTourMatchDataProperty.TOURSCRIPT_5, "&");

                    string strCurItemRaidsScriptId = ScriptItem.nRaidsScriptId.ToString();

                    if (strCurItemRaidsScriptId.Equals(objScriptIdPropertyStr1[0]))
                    {
                        objLabelScriptName.text = objScriptIdPropertyStr1[2];

                        break;
                    }

                    if (strCurItemRaidsScriptId.Equals(objScriptIdPropertyStr2[0]))
                    {
                        objLabelScriptName.text = objScriptIdPropertyStr2[2];

                        break;
                    }

                    if (strCurItemRaidsScriptId.Equals(objScriptIdPropertyStr3[0]))
                    {
                        objLabelScriptName.text = objScriptIdPropertyStr3[2];

                        break;
                    }

                    if (strCurItemRaidsScriptId.Equals(objScriptIdPropertyStr4[0]))
                    {
                        objLabelScriptName.text = objScriptIdPropertyStr4[2];
                        break;
                    }

                    if (strCurItemRaidsScriptId.Equals(objScriptIdPropertyStr5[0]))
                    {
                        objLabelScriptName.text = objScriptIdPropertyStr5[2];

                        break;
                    }
                }
            }



            // Awards are read in list order, and the info line is rebuilt as they go.
            for (int j = 0; j < ScriptItem.m_ListTagRaidsAwardsInfor.Count; ++j)
            {
                // An award id of -1 is the coin entry. It sets the coin label and resets the info
                // line to language entry 597 plus the amount, so a coin entry that comes later in
                // the list drops any award text added before it.
                if (ScriptItem.m_ListTagRaidsAwardsInfor[j].nRaidsAwardsId.ToString().Equals("-1"))
                {
                    objLabelCoinShow.text = ScriptItem.m_ListTagRaidsAwardsInfor[j].nRaidsNum.ToString();
                    objLabelAwardInforShow.text = DataManager.GetLanguage(597) + " " + objLabelCoinShow.text;
                }
                //当前可能是道具数据,有可能是卡牌数据
                else
                {
                    //找到卡组对应的颜色类型
                    eCardsType nCardsType = eCardsType.E_CARDS_NONE;

                    // GetCardsDataProperty returns the config row for the award id and reports its
                    // kind through nCardsType; the name column used depends on that kind.
                    Property objCardsTypeProperty = GuiMgr.GetSingel().
                        GetCardsDataProperty(
                        ScriptItem.m_ListTagRaidsAwardsInfor[j].nRaidsAwardsId, ref nCardsType);

                    if (objCardsTypeProperty != null)
                    {
                        if (nCardsType == eCardsType.E_CARDS_PLAYER)
                        {
                            if (objLabelItemNameShow != null)
                            {
                                // Player cards read their name from column 2, while the other
                                // kinds use their enum's NAME column.
                                objLabelItemNameShow.text = objCardsTypeProperty.ToString(2);
                            }
                        }

                        else if (nCardsType == eCardsType.E_CARDS_EQUIP)
                        {
                            if (objLabelItemNameShow != null)
                            {
                                objLabelItemNameShow.text = objCardsTypeProperty.ToString((int)eEquipCardsDataProperty.NAME);
                            }
                        }

                        else if (nCardsType == eCardsType.E_CARDS_TEAMICON)
                        {
                            if (objLabelItemNameShow != null)
                            {
                                objLabelItemNameShow.text = objCardsTypeProperty.ToString((int)eTeamIconDataProperty.NAME);
                            }
                        }

                        else if (nCardsType == eCardsType.E_CARDS_BABY)
                        {
                            if (objLabelItemNameShow != null)
                            {
                                objLabelItemNameShow.text = objCardsTypeProperty.ToString((int)eBabyCardsDataProperty.NAME);
                            }
                        }

                        //修改物品的名ID以及卡牌的名字
                        else if (nCardsType == eCardsType.E_CARDS_ITEM)
                        {
                            if (objLabelItemNameShow != null)
                            {
                                objLabelItemNameShow.text = objCardsTypeProperty.ToString((int)eItemDataProperty.NAME);
                            }
                        }

                        //修改对应的数值
                        objLabelAwardShow.text = "+" +
                            ScriptItem.m_ListTagRaidsAwardsInfor[j].nRaidsNum.ToString();

                        // Each non-coin award adds two spaces, its name and "+count" to the info
                        // line. A coin of 100 followed by an item X×2 gives the 597 text, " 100",
                        // then "  X +2".
                        objLabelAwardInforShow.text = objLabelAwardInforShow.text
                            + "  " + objLabelItemNameShow.text + " "
                            + objLabelAwardShow.text;
                    }
                }
            }
        }
    }

    //当结束挂机事件返回时，刷新
    public void OnRaidsOverBtnRefresh()
    {
        // Shows the ended state after an end reply. Only the tip button stays visible, the close
        // button and both tips are hidden, the countdown is flagged to reset, and the time label
        // is hidden and cleared to "00:00:00".
        m_objOverRaidsTipButton.SetActive(true);

        m_objStartRaidsButton.SetActive(false);
        m_objStopRaidsButton.SetActive(false);
        m_objButtonAllRaids.SetActive(false);

        //结束挂机就把Close button也关闭
        if (m_objCloseRaidsBtn.activeSelf)
        {
            m_objCloseRaidsBtn.SetActive(false);
        }

        m_uiLabelRaidsBeginTip.SetActive(false);

        m_objOpenRaidsTip.SetActive(false);

        CountDownTool objCountDownTool = m_uiLabelRaidsTime.GetComponent<CountDownTool>();
        // reSetInvoke is set to true on every path that ends or stops a raid and to false on every
        // start, so it marks whether the countdown is active.
        objCountDownTool.reSetInvoke = true;

        m_uiLabelRaidsTime.gameObject.SetActive(false);

        m_uiLabelRaidsTime.text = "00:00:00";
    }

    //点击结束按钮之后的提示
    public void OnRaidsOverTipBtnClick(GameObject objBtn)
    {
        //关闭面板
        m_objRaidsPanel.SetActive(false);

        // Restores the start and all-raids buttons that OnRaidsOverBtnRefresh hid and hides the
        // ended tip, leaving the panel ready for the next raid.
        m_objStartRaidsButton.SetActive(true);
        m_objButtonAllRaids.SetActive(true);
        m_objOverRaidsTipButton.SetActive(false);

        m_objBlackBack.SetActive(false);
        m_objRefreshButton.SetActive(true);

        //清空挂机面板信息
        TourMatchEntitySys objTourMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TOUR) as TourMatchEntitySys;
        if (objTourMatchEntitySys == null)
        {
            return;
        }

        // The stored raid records are cleared so that the next ResetRaidsInforScorllVoew does not
        // show the finished raid's results.
        objTourMatchEntitySys.m_ListTagRaidsInfor.Clear();

        //刷新界面
        m_uiRaidsScorllViewTemp.ClearAllItem();
    }

    /// <summary>
    /// Asks for confirmation before stopping; the answer goes to OnStopRaidsBtnClickEvent.
    /// </summary>
    public void OnStopRaidsBtnClick(GameObject objBtn)
    {
        UIMessageBox.GetSingel().Show("@{658}@", true,
                OnStopRaidsBtnClickEvent, MessageBoxType.E_BUTTON_TYPE_TWO);
    }

    //终止挂机回调函数
    public void OnStopRaidsBtnClickEvent(bool bClickSubmit)
    {
        // On confirm it sends the stop request and at once closes the raids panel, restores the
        // start button, resets the countdown and clears the records, without waiting for the
        // reply. Cancel does nothing.
        if (bClickSubmit)
        {
            if (Global.GetMainPlayer() == null)
            {
                return;
            }

            TourMatchEntitySys objTourMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TOUR) as TourMatchEntitySys;
            if (objTourMatchEntitySys == null)
            {
                return;
            }
            // The UI reset below runs right after sending, so the panel closes even before the
            // server answers.
            objTourMatchEntitySys.OnRaidsStopMsg();

            //关闭当前面板
            if (m_objRaidsPanel != null)
            {
                m_objRaidsPanel.SetActive(false);
                m_objStartRaidsButton.SetActive(true);
                m_objStopRaidsButton.SetActive(false);
                m_objBlackBack.SetActive(false);

                m_objRefreshButton.SetActive(true);

                CountDownTool objCountDownTool = m_uiLabelRaidsTime.GetComponent<CountDownTool>();
                objCountDownTool.reSetInvoke = true;

                m_uiLabelRaidsTime.text = "00:00:00";
                m_uiLabelRaidsTime.gameObject.SetActive(false);

                m_uiRaidsScorllViewTemp.ClearAllItem();
            }
        }
    }

    /// <summary>
    /// Applies the same panel reset as a confirmed stop when the stop reply arrives, so the state
    /// matches whichever of the two paths runs first.
    /// </summary>
    public void OnReceiveOkStopRaids()
    {
        if (m_objRaidsPanel != null)
        {
            m_objRaidsPanel.SetActive(false);
            m_objStartRaidsButton.SetActive(true);
            m_objStopRaidsButton.SetActive(false);
            m_objBlackBack.SetActive(false);

            m_objRefreshButton.SetActive(true);

            CountDownTool objCountDownTool = m_uiLabelRaidsTime.GetComponent<CountDownTool>();
            objCountDownTool.reSetInvoke = true;

            m_uiLabelRaidsTime.text = "00:00:00";
            m_uiLabelRaidsTime.gameObject.SetActive(false);

            m_uiRaidsScorllViewTemp.ClearAllItem();
        }
    }


    //重置计时器时间函数
    public void ResetCountTime()
    {
        // Restarts the countdown from the tour system's stored remaining time, with the same setup
        // as the start and restore paths.
        TourMatchEntitySys objTourMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TOUR) as TourMatchEntitySys;
        if (objTourMatchEntitySys == null)
        {
            return;
        }

        CountDownTool objCountDownTool = m_uiLabelRaidsTime.GetComponent<CountDownTool>();

        if (objCountDownTool != null)
        {
            m_uiLabelRaidsTime.gameObject.SetActive(true);
            objCountDownTool.setTagsTime((long)Time.realtimeSinceStartup);

            objCountDownTool.m_fMaxSencends = objTourMatchEntitySys.m_nRaidsRemainTime;

            objCountDownTool.reSetInvoke = false;

            objCountDownTool.onSurplusTimeCallBack = OnSurplusTimeCallBack;
        }
    }

    /// <summary>
    /// Leaves this screen by showing the "MatchCheckAnchor" panel and hiding the "TourMatchAnchor"
    /// panel.
    /// </summary>
    public void OnReturnMainPanelBtnClick()
    {
        GuiMgr.GetSingel().ShowPanelObj("MatchCheckAnchor", true);
        GuiMgr.GetSingel().ShowPanelObj("TourMatchAnchor", false, true);
    }

    //重连协议
    public override void OnReConnection()
    {
        // After a reconnect it hides the back button and comparison panel, detaches the detail
        // panel and rebuilds the rows from current data. If the hook flag is set, it also sends a
        // raids trigger request.
        if (m_objBackButton.activeSelf)
        {
            m_objBackButton.SetActive(false);
        }

        if (m_objComparLineUpPanel.activeSelf)
        {
            m_objComparLineUpPanel.SetActive(false);
        }

        // Runs before the rebuild so that the shared script panel is detached and hidden before
        // the rows are cleared.
        OnRefreshSuccess();

        RestTourMatchScorllViewPanel();

        // Only a restore in progress sends the trigger; otherwise the reconnect only refreshes the
        // league list.
        if (itfRaidsOffLineHook)
        {
            TourMatchEntitySys tourMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TOUR) as TourMatchEntitySys;
            if (tourMatchEntitySys == null)
            {
                return;
            }
            tourMatchEntitySys.TriggerRaidsMsg();
        }
    }
}
