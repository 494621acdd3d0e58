/*
 * Runs the ladder match screen. The panel stays scaled almost to zero until the global "main
 * background opened title" event arrives. It then builds itself one frame later in a coroutine and
 * fills every section from the main player's LadderMatchEntitySys: player stats, season dates, the
 * cooldown timer, the match-road scroll view and the top-ten ranking. Clicking enter with no
 * active match flag starts a frame-counted ten-step countdown in Update, and when it ends the
 * begin-match message is sent. While the panel is counting down or waiting, most navigation
 * buttons ignore clicks. The cooldown timer's remaining seconds set the diamond cost quoted when
 * the player asks to clear the cooldown.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Child widgets are found by name under this panel the first time they are needed and cached in
/// the fields below, so a second init skips lookups that already succeeded and retries only those
/// that came back null.
/// </summary>
public class LadderMatchPanel : BasePanel
{
    #region 页面控件
    
    //规则详细阐述界面
    private GameObject m_objRulePanel = null;
    
    //奖励弹出界面
    private GameObject m_objAwardPanel = null;

    //购买提示界面
    private GameObject m_ObjOkBuyPanel = null;

    //模板池
    private GameObject m_objMainPageTemp = null;
    /// <summary>
    /// AddMainPanelPlayer clones the two main templates to build scroll pages and match-road items,
    /// so these must be found before RestMainScorllViewPanel runs.
    /// </summary>
    private GameObject m_objMainItemTemp = null;
    private GameObject m_objPageTemp = null;
    private GameObject m_objItemTemp = null;

    //舞台界面UIScorllView窗口
    private UIScorllViewEx m_uiScorllViewMain = null;

    //舞台界面ScorllView Panel窗口
    private GameObject m_objMainScorllPanel = null;

    //录像界面
    private GameObject m_objCompetitionHistoryPanel = null;

    //显示玩家信息
    private GameObject m_objPlayerInforPanel = null;
    //显示玩家信息
    private GameObject m_objMiddleInforPanel = null;

    //显示战场竞技排行信息
    private GameObject m_objLadderRank = null;

    //玩家排名信息显示
    private GameObject[] m_objLadderRankPlayerInfor = null;
    //显示进入匹配按钮
    private GameObject m_objEnterMatch = null;
    //显示退出匹配按钮
    private GameObject m_objExitMatch = null;

    //显示10s进入地图标签
    private UILabel uiLabelTime = null;
    /// <summary>
    /// The time tip is hidden during init, shown by the enter-match click and hidden again by exit,
    /// by reconnection and by a begin-match error.
    /// </summary>
    private GameObject m_objTimeTip = null;
    /// <summary>
    /// This logo is only ever hidden here, by the exit-match path.
    /// </summary>
    private GameObject objSpriteWaitInLogo = null;
    

   
    #endregion
    #region 变量
    /// <summary>
    /// True from the enter-match click until the countdown in Update finishes; OnBtnExitBattleClick
    /// also clears it. While it is true, Update keeps counting and most buttons return early.
    /// </summary>
    public bool itfClickEnterMatch
    {
        get { return m_isClickEnterMatch; }
        set { m_isClickEnterMatch = value; }
    }
    private bool m_isClickEnterMatch = false;
    
    /// <summary>
    /// Set by Update when the countdown ends, just before the begin-match message goes out; only
    /// OnBtnExitBattleClick clears it. Counting down (click flag set) and waiting (this flag set)
    /// are separate phases.
    /// </summary>
    public bool itfWaitingMatch
    {
        get { return m_bWaitingMatch; }
        set { m_bWaitingMatch = value; }
    }
    private bool m_bWaitingMatch = false;
    /// <summary>
    /// Frame counter that Update increments in the counting-down phase; it is never reset. It
    /// starts at 10, so the first tick comes at the 14th frame (10 + 14 = 24), and later ticks come
    /// every 24 frames, carrying over between attempts.
    /// </summary>
    int m_CountTime = 10;
    /// <summary>
    /// Frames per displayed second. Because the countdown counts frames rather than time, its real
    /// length depends on frame rate: at 24 fps one step takes about one second.
    /// </summary>
    int m_baseTime = 24;
    /// <summary>
    /// Number shown in uiLabelTime. It counts down from 10 to 0 and is reset to 10 when the
    /// countdown ends or matching is exited.
    /// </summary>
    int m_showTime = 10;

    #endregion

    #region 阶级竞技CD显示
    /// <summary>
    /// Cooldown widget. UpdateMainPanel shows it when m_nCd is above zero, and
    /// OnSurplusTimeCallBack hides it when the remaining time reaches zero.
    /// </summary>
    GameObject m_objCd;
    UILabel uiLabelCd = null;
    private bool m_bIsCding = false;
    /// <summary>
    /// Remaining cooldown seconds from the last CountDownTool callback. The diamond prices use it,
    /// and it stays 0 until the first callback arrives.
    /// </summary>
    private int m_nSurplusTime = 0;
    #endregion

     //主舞台界面Scorll每页放置的角斗士数
     static int m_nMainMaxNumOfPage = 3;

     //市场界面Scorll每页放置的角斗士数
     static int m_nMaxNumOfPage = 6;

    public LadderMatchPanel()
    {

    }
    // Use this for initialization
    void Start()
    {
        //首先缩放设置为0
        gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        //注册事件
        Global.GetSingel().eventSrv.SubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, new tagEventData.CallBackFuntion(this.OnMainBgPanelOpenTitel));

    }


    //*********************  订阅  ********************************    
    void OnMainBgPanelOpenTitel(tagBaseEvent baseEvent)
    {
        //取消订阅
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, new tagEventData.CallBackFuntion(this.OnMainBgPanelOpenTitel));

        // The handler unsubscribes before starting, so Initialization runs once per event. The
        // coroutine runs on the GameMainObj singleton, not on this panel.
        GameMainObj.GetSingel().StartCoroutine(Initialization());

    }
    //*************************************************************
    //分次渲染任务界面
    IEnumerator Initialization()
    {
        // Waiting one frame spreads the panel build over frames; the panel may be destroyed during
        // that frame.
        yield return null;
        // Unity's overloaded == makes a destroyed component compare equal to null, which stops the
        // build for a panel closed in the meantime.
        if (this == null)
        {
            yield break;
        }
        //初始化界面
        InitPanel();
        //开始进巡绕时进行怎缩放，这样缩放的只是panel
        gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        yield break;
    }

    /// <summary>
    /// Drives the enter-match countdown. With 24 frames per step, the label goes 9, 8, ..., 0, and
    /// on the next frame after 0 the begin-match message is sent.
    /// </summary>
    void Update()
    {
        // Runs only in the counting-down phase: clicked but not yet waiting.
        if (itfClickEnterMatch && !itfWaitingMatch)
        {
            if (m_showTime > 0)
            {
                m_CountTime++;

                // Example: m_CountTime 23 becomes 24, 24 % 24 == 0, so m_showTime drops from 10 to
                // 9 and the label shows "9".
                if (m_CountTime % m_baseTime == 0)
                {
                    m_showTime--;
                    uiLabelTime.text = m_showTime.ToString();
                }
            }
            else
            {
                // The flags change before the player and system checks. If either check fails, the
                // panel ends up waiting without having sent a message.
                itfClickEnterMatch = false;
                itfWaitingMatch = true;
                // Only the counter is reset here. The label keeps showing "0" until
                // OnBtnExitBattleClick writes the value back.
                m_showTime = 10;
                if (Global.GetMainPlayer() == null)
                {
                    return;
                }
                LadderMatchEntitySys ladderMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LADDERMATCH) as LadderMatchEntitySys;
                if (ladderMatchEntitySys == null)
                {
                    return;
                }
                ladderMatchEntitySys.SendBeginLadderMatchMsg();
            }
        }
    }

    /// <summary>
    /// Unsubscribes in case the panel is destroyed before the open-title event ever fired.
    /// </summary>
    void OnDestroy()
    {
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, new tagEventData.CallBackFuntion(this.OnMainBgPanelOpenTitel));
    }

    //初始化界面
    void InitPanel()
    {
        //模板池
        InitTemp();
        //初始化界面中需要更新的元素
        InitPanelWidget();
        //更新主界面
        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        LadderMatchEntitySys ladderMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LADDERMATCH) as LadderMatchEntitySys;
        if (ladderMatchEntitySys == null)
        {
            return;
        }
        // UpdateMainPanel repeats these checks; here they decide whether the first content refresh
        // happens at all after widgets are found.
        UpdateMainPanel();
    }

    //找到界面中的资源模板
    void InitTemp()
    {
        //主界面模板
        if (m_objMainPageTemp == null)
        {
            // A name that is not found leaves the field null, so the next InitTemp call tries
            // again.
            m_objMainPageTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ScorllViewMainPageTemp");
        }

        if (m_objMainItemTemp == null)
        {
            m_objMainItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ScorllViewMainItemTemp");
        }



        //玩家选择界面需要的模板
        if (m_objPageTemp == null)
        {
            m_objPageTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ScorllViewMarketPageTemp");
        }

        if (m_objItemTemp == null)
        {
            m_objItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ScorllViewMarketItemTemp");
        }

        //Cd
        if (m_objCd == null)
        {
            m_objCd = GuiMgr.GetSingel().GetPanelObj(gameObject, "objCdTip");
        }

        //cd时间
        if (uiLabelCd == null)
        {
            // OnSurplusTimeCallBack writes the formatted remaining cooldown into this label.
            uiLabelCd = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelCd");
        }
    }

    //初始化页面资源
    void InitPanelWidget()
    {
        // The info, middle and ranking panels are made visible when first found; the competition
        // history panel starts hidden until OnOpenVideoPanelBtnClick opens it.
        if (m_objPlayerInforPanel == null)
        {
            m_objPlayerInforPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "PlayerInforPanel");
            m_objPlayerInforPanel.SetActive(true);
        }
        if (m_objMiddleInforPanel == null)
        {
            m_objMiddleInforPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "MiddleInforPanel");
            m_objMiddleInforPanel.SetActive(true);
        }
        if (m_objCompetitionHistoryPanel == null)
        {
            m_objCompetitionHistoryPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "CompetitionHistoryPanel");
            m_objCompetitionHistoryPanel.SetActive(false);
        }
        if (m_objLadderRank == null)
        {
            m_objLadderRank = GuiMgr.GetSingel().GetPanelObj(gameObject, "LadderRank");
            m_objLadderRank.SetActive(true);
        }
        if (m_objMainScorllPanel == null)
        {
            m_objMainScorllPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "MainItemPanel");
        }
        if (m_uiScorllViewMain == null)
        {
            m_uiScorllViewMain = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "MatchItemPanelScorllView");
        }

        //打醒详细功能界面
        if (m_objRulePanel == null)
        {
            m_objRulePanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "RulePoPPanel");
        }

        //奖励展示界面
        if (m_objAwardPanel == null)
        {
            m_objAwardPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "AwardPoPPanel");
        }

        //购买提示界面
        if (m_ObjOkBuyPanel == null)
        {
            m_ObjOkBuyPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "BuyItemTipPanel");
        }

        //开始匹配按钮
        if (m_objEnterMatch == null)
        {
            // The enter and exit buttons are swapped by the click handlers, so only one of them
            // shows at a time.
            m_objEnterMatch = GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonIn");
        }
        //退出匹配按钮
        if (m_objExitMatch == null)
        {
            m_objExitMatch = GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonOut");
        }
        //显示10s提示时间标签
        if (uiLabelTime == null)
        {
            uiLabelTime = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelSecondNum");           
        }
        if (m_objTimeTip == null)
        {
            m_objTimeTip = GuiMgr.GetSingel().GetPanelObj(gameObject, "TimeTip");
        }
        // The time tip is hidden on every init, even when the reference was already cached.
        if (m_objTimeTip != null)
        {
            m_objTimeTip.SetActive(false);
        }
        if (objSpriteWaitInLogo == null)
        {
            objSpriteWaitInLogo = GuiMgr.GetSingel().GetPanelObj(gameObject, "SpriteWaitInLogo");
        }
    }
    #region 更新页面
    //更新整个主界面
    public void UpdateMainPanel()
    {
        // Reads the ladder system afresh on every call and rewrites all sections. It ends by
        // rebuilding the scroll view and the ranking, unless the cooldown branch returns early.
        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        LadderMatchEntitySys ladderMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LADDERMATCH) as LadderMatchEntitySys;
        if (ladderMatchEntitySys == null)
        {
            return;
        }

        //更新头像、等级、名字、连胜数、胜利场次、程度
        UITexture uiPlayerIcon = GuiMgr.GetComponentOnParent<UITexture>(m_objPlayerInforPanel, "SpriteHead");

        if (uiPlayerIcon != null)
        {
            GuiMgr.SetTeamIconTexture(ref uiPlayerIcon, Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.LOGO));
        }
        UILabel uiPlayerLevel = GuiMgr.GetComponentOnParent<UILabel>(m_objPlayerInforPanel, "LabelLevelNum");

        if (uiPlayerLevel != null)
        {
            // The level label gets property index 3u of itfBaseProperty, and the name label below
            // gets index 1u.
            uiPlayerLevel.text = Global.GetMainPlayer().itfBaseProperty.ToString(3u);
        }
        UILabel uiPlayerName = GuiMgr.GetComponentOnParent<UILabel>(m_objPlayerInforPanel, "LabelPlayerName");

        if (uiPlayerName != null)
        {
            uiPlayerName.text = Global.GetMainPlayer().itfBaseProperty.ToString(1u);
        }


        UILabel uiPlayerLadderRank = GuiMgr.GetComponentOnParent<UILabel>(m_objPlayerInforPanel, "LabelPlayerRankNum");

        if (uiPlayerLadderRank != null)
        {
            uiPlayerLadderRank.text = ladderMatchEntitySys.m_playerRankNum.ToString();
        }

        UILabel uiPlayerLadderIntegration = GuiMgr.GetComponentOnParent<UILabel>(m_objPlayerInforPanel, "LabelLadderIntegrationNum");

        if (uiPlayerLadderIntegration != null)
        {
            uiPlayerLadderIntegration.text = ladderMatchEntitySys.m_playerIntegrationNum.ToString();
        }

        UILabel uiPlayerWinningNumber = GuiMgr.GetComponentOnParent<UILabel>(m_objPlayerInforPanel, "LabelLadderWinningNum");


        if (uiPlayerWinningNumber != null)
        {
            // The win value is shown as a bare number followed by "%".
            uiPlayerWinningNumber.text = ladderMatchEntitySys.m_playerWinProbabilityNum.ToString() + "%";
        }

        UILabel uiPlayerLadderGlory = GuiMgr.GetComponentOnParent<UILabel>(m_objPlayerInforPanel, "LabelLadderGloryNum");


        if (uiPlayerLadderGlory != null)
        {
            uiPlayerLadderGlory.text = Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.HONOR);
        }

        UILabel uiPlayerLadderForecastTitel = GuiMgr.GetComponentOnParent<UILabel>(m_objPlayerInforPanel, "LabelLadderForecast");
        UILabel uiPlayerLadderForecast = GuiMgr.GetComponentOnParent<UILabel>(m_objPlayerInforPanel, "LabelLadderForecastNum");

        if (uiPlayerLadderForecast != null && uiPlayerLadderForecastTitel != null)
        {
            // A forecast of -1 replaces the number with language text 693 and the "@{842}@"
            // string; any other value shows the "@{4925}@" title and the number itself.
            if (ladderMatchEntitySys.m_playerForcastHonorNum == -1)
            {
                uiPlayerLadderForecastTitel.text = DataManager.GetLanguage(693);
                uiPlayerLadderForecast.text = "@{842}@";
            }
            else
            {

                uiPlayerLadderForecastTitel.text = "@{4925}@";
                uiPlayerLadderForecast.text = ladderMatchEntitySys.m_playerForcastHonorNum.ToString();
            }
        }

        //显示 滚动消息
        UILabel uiRollInforMent = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelRollInfor");
        if (uiRollInforMent != null)
        {
            // The text is language format 4942 filled with the match round, followed by the start
            // date and end date joined by "--". Each date is year, text 843, month, text 844, day,
            // text 845, using Utils.GetTime on the begin and end seconds.
            string pstrEnter = DataManager.GetLanguage(4942);
            DateTime dTime = Utils.GetTime(ladderMatchEntitySys.m_nBeginSecond);
            int nStartYear = dTime.Year;
            int nStartMonth = dTime.Month;
            int nStartDay = dTime.Day;

            DateTime dTimeEnd = Utils.GetTime(ladderMatchEntitySys.m_nEndSecond);
            int nEndYear = dTimeEnd.Year;
            int nEndMonth = dTimeEnd.Month;
            int nEndDay = dTimeEnd.Day;


            uiRollInforMent.text = string.Format(pstrEnter, ladderMatchEntitySys.m_nMatchRound) + nStartYear.ToString() + DataManager.GetLanguage(843) + nStartMonth.ToString() + DataManager.GetLanguage(844) + nStartDay.ToString() + DataManager.GetLanguage(845)
            + "--" + nEndYear.ToString() + DataManager.GetLanguage(843) + nEndMonth.ToString() + DataManager.GetLanguage(844) + nEndDay.ToString() + DataManager.GetLanguage(845);
        }

        //显示cd时间
        if (ladderMatchEntitySys.m_nCd <= 0)
        {
            m_objCd.SetActive(false);

        }
        else
        {
            m_objCd.SetActive(true);
            UILabel uiLabelCdTip = GuiMgr.GetComponentOnParent<UILabel>(m_objCd, "LabelCdTip");
            UILabel uiLabelCdTime = GuiMgr.GetComponentOnParent<UILabel>(m_objCd, "LabelCd");
            UILabel uiLabelArrow = GuiMgr.GetComponentOnParent<UILabel>(m_objCd, "LabelArrow");

            // A missing label returns from the whole method, which also skips the scroll view and
            // ranking refresh below.
            if (uiRollInforMent == null || uiLabelCdTime == null || uiLabelArrow == null)
            {
                return;
            }

            // The red tone is used when the cooldown is over 6600 or m_nMatch is 1, and the blue
            // tone when it is at most 6600 with m_nMatch 0. For example, 7000 gives red and 3000
            // with m_nMatch 0 gives blue; any other m_nMatch keeps the previous colours.
            if (ladderMatchEntitySys.m_nCd > 6600 || ladderMatchEntitySys.m_nMatch == 1)
            {
                Color color = new Color(0.83f, 0.29f, 0.28f);
                uiLabelCdTip.color = color;
                uiLabelCdTime.color = color;
                uiLabelArrow.color = color;
            }
            else if (ladderMatchEntitySys.m_nCd <= 6600 && ladderMatchEntitySys.m_nMatch == 0)
            {
                Color color = new Color(0.47f, 0.72f, 0.98f);
                uiLabelCdTip.color = color;
                uiLabelCdTime.color = color;
                uiLabelArrow.color = color;
            }

            CountDownTool downTool = uiLabelCdTime.GetComponent<CountDownTool>();
            downTool.setTagsTime((long)Time.realtimeSinceStartup);
            // Remaining time is the full cooldown minus the seconds elapsed since fBegingCdTime,
            // truncated to long. Example: m_nCd 3600, begin at 100 s, now 400 s gives 3300.
            downTool.m_fMaxSencends = (long)(ladderMatchEntitySys.m_nCd - (Time.realtimeSinceStartup - ladderMatchEntitySys.fBegingCdTime));
            // The tool reports the remaining seconds to OnSurplusTimeCallBack; reSetInvoke starts
            // false and the callback sets it true when time runs out.
            downTool.onSurplusTimeCallBack = OnSurplusTimeCallBack;
            downTool.reSetInvoke = false;

        }


        //重置当前玩家所在的舞台界面滚动视图
        RestMainScorllViewPanel();

        //重制排行榜界面
        UpdateLadderRankPanel();

    }
    /// <summary>
    /// Splits the seconds into days, hours, minutes and seconds but prints only
    /// hours:minutes:seconds, so whole days drop out. Example: 90061 gives 1 day, 1 h, 1 min, 1 s
    /// and shows "01:01:01".
    /// </summary>
    public void OnSurplusTimeCallBack(GameObject obj, long time)
    {


        m_nSurplusTime = (int)time;
        LadderMatchEntitySys ladderMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LADDERMATCH) as LadderMatchEntitySys;
        if (ladderMatchEntitySys == null)
        {
            return;
        }

        int nDays = (int)((int)time / (3600 * 24));

        int nHours = (int)(((int)time - nDays * 60 * 60 * 24) / 3600);

        int nMin = (int)(((int)time - nDays * 60 * 60 * 24 - nHours * 60 * 60) / 60);

        int nSec = (int)((int)time - nDays * 60 * 60 * 24 - nHours * 60 * 60 - nMin * 60);
        uiLabelCd.text = string.Format("{0}:{1}:{2}", nHours.ToString().PadLeft(2, '0'), nMin.ToString().PadLeft(2, '0'), nSec.ToString().PadLeft(2, '0'));
        // At zero the cooldown display is hidden and m_nMatch is set back to 0. After that, the
        // enter-match click starts the countdown instead of offering to clear the cooldown.
        if (time <= 0)
        {

            CountDownTool downTool = obj.gameObject.GetComponent<CountDownTool>();
            downTool.reSetInvoke = true;
            m_objCd.SetActive(false);

            ladderMatchEntitySys.m_nMatch = (ushort)0;
        }



    }


    //重制舞台界面滚动视图数据
    //1.房间信息显示
    public void RestMainScorllViewPanel()
    {
        // Empties the scroll view, adds one item per match road with a 1-based index, then calls
        // LayOut so the view sizes to the new pages.
        GameObject objStageScorllPanel = null;
        UIScorllViewEx uiScorllViewStage = null;
        List<tagMatchRoadInfor> listMatchRoadInfor = null;
        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        LadderMatchEntitySys ladderMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LADDERMATCH) as LadderMatchEntitySys;
        if (ladderMatchEntitySys == null)
        {
            return;
        }

        //获得舞台界面显示信息
        listMatchRoadInfor = ladderMatchEntitySys.itfListMatchRoadInfor;
        objStageScorllPanel = m_objMainScorllPanel;
        uiScorllViewStage = m_uiScorllViewMain;


        //ScorllView 窗口恢复到原始状态
        uiScorllViewStage.ClearAllItem();

        // An empty list leaves the cleared view with no pages.
        if (listMatchRoadInfor.Count > 0)
        {
            int nIndex = 1;
            foreach (tagMatchRoadInfor matchRoadInfor in listMatchRoadInfor)
            {
                AddMainPanelPlayer(matchRoadInfor, nIndex++, uiScorllViewStage);

            }
        }
        //调整scorllview窗口大小
        uiScorllViewStage.LayOut();
    }
    private void AddMainPanelPlayer(tagMatchRoadInfor matchRoad, int nIndex, UIScorllViewEx uiScorllView)
    {
        GameObject objPage = null;//渲染页

        // Pages hold three items and are named CardsPage1, CardsPage2, and so on. Indexes 1 to 3
        // land on page 1 and index 4 on page 2; a new page is cloned only when the index is 1, 4,
        // 7 and so on (index % 3 == 1).
        int nCounter = (nIndex - 1) / m_nMainMaxNumOfPage + 1;
        string pstrName = "CardsPage" + nCounter.ToString();

        //每当需要新加入页面的时候就新加入
        if (nIndex % m_nMainMaxNumOfPage == 1)
        {
            if (m_objMainPageTemp == null)
            {
                return;
            }
            //克隆页面
            objPage = GameObject.Instantiate(m_objMainPageTemp) as GameObject;
            objPage.name = pstrName;
            objPage.SetActive(true);
            //加入窗口
            uiScorllView.AddItem(objPage);
        }

        //获得当前页面
        if (objPage == null)
        {
            // Items that do not start a page find their page by name under the scroll view. This
            // works because pages are always added in index order after ClearAllItem.
            objPage = GuiMgr.GetSingel().GetPanelObj(uiScorllView.gameObject, pstrName);
        }

        //如果还是没有获得玩家所在的页面则什么都不做
        if (objPage == null)
        {
            return;
        }

        GameObject objItem = GameObject.Instantiate(m_objMainItemTemp) as GameObject;
        if (objItem != null)
        {
            objItem.name = "MatchRoad" + nIndex.ToString();
            objItem.SetActive(true);

            //加入列表
            UIGridEx uiGridItem = GuiMgr.GetComponentOnParent<UIGridEx>(objPage, "GridPage");

            if (uiGridItem != null)
            {
                // The item is reparented into the page grid with its scale and position reset, and
                // repositionNow asks the grid to lay the items out again.
                objItem.transform.parent = uiGridItem.gameObject.transform;
                objItem.transform.localScale = Vector3.one;
                objItem.transform.localPosition = Vector3.zero;
                uiGridItem.repositionNow = true;
            }

            //更新道路玩家属性
            UpdataMatchRoadPlayerPropert(matchRoad, objItem);
        }
    }
    //更新道路玩家属性
    void UpdataMatchRoadPlayerPropert(tagMatchRoadInfor MatchRoad, GameObject objMatchRoad)
    {
        //获取对阵道路上的玩家头像
        UITexture uiPlayerLogo = GuiMgr.GetComponentOnParent<UITexture>(objMatchRoad, "SpriteOwnPlayerHead");

        // Fills the attacking player, the score, the defending player and the battlefield id from
        // the road data; any widget not found is skipped.
        if (uiPlayerLogo != null)
        {
            GuiMgr.SetTeamIconTexture(ref uiPlayerLogo, MatchRoad.attackPlayerLogo);
        }
        //获取对阵道路玩家的名字
        UILabel uiPlayerName = GuiMgr.GetComponentOnParent<UILabel>(objMatchRoad, "LabelOwnPlayerName");

        if (uiPlayerName != null)
        {

            uiPlayerName.text = MatchRoad.attackPlayerName;
        }

        //显示玩家的分数
        UILabel uiPlayerScore = GuiMgr.GetComponentOnParent<UILabel>(objMatchRoad, "LabelScoreeTip");

        if (uiPlayerScore != null)
        {

            uiPlayerScore.text = MatchRoad.score;
        }
        //获取对阵道路上的玩家头像
        UITexture uiPassivePlayerLogo = GuiMgr.GetComponentOnParent<UITexture>(objMatchRoad, "SpriteMatchPlayerHead");

        if (uiPassivePlayerLogo != null)
        {
            GuiMgr.SetTeamIconTexture(ref uiPassivePlayerLogo, MatchRoad.passivePlayerLogo);
        }
        //获取对阵道路玩家的名字
        UILabel uiPassivePlayerName = GuiMgr.GetComponentOnParent<UILabel>(objMatchRoad, "LabelMatchPlayerName");

        if (uiPassivePlayerName != null)
        {

            uiPassivePlayerName.text = MatchRoad.passivePlayerName;
        }


        //获取战场id
        UILabel uiBattelField = GuiMgr.GetComponentOnParent<UILabel>(objMatchRoad, "LabelBattelFieldId");

        if (uiBattelField != null)
        {

            // OnLookBattleVideoBtnClick later reads this label text back as the battlefield id.
            uiBattelField.text = MatchRoad.battleFieldId;
        }
    }

    #region 更新排行榜
    /// <summary>
    /// 更新排行榜
    /// </summary>
    public void UpdateLadderRankPanel()
    {


        // Fills ten fixed slots named PlayerRankInfor1 to PlayerRankInfor10 from itfListRankInfor,
        // in order.
        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        LadderMatchEntitySys ladderMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LADDERMATCH) as LadderMatchEntitySys;
        if (ladderMatchEntitySys == null)
        {
            return;
        }

        //如果窗口没有找到则重新加载

        if (m_objLadderRankPlayerInfor == null)
        {

            // The array is allocated once, but every slot is looked up again on each call.
            m_objLadderRankPlayerInfor = new GameObject[10];
        }
        //更新排行榜
        for (int nPlayerInforNum = 0; nPlayerInforNum < 10; ++nPlayerInforNum)
        {
            m_objLadderRankPlayerInfor[nPlayerInforNum] = GuiMgr.GetSingel().GetPanelObj(gameObject, "PlayerRankInfor" + (nPlayerInforNum + 1).ToString());
            if (m_objLadderRankPlayerInfor[nPlayerInforNum] == null)
            {
                // A missing slot ends the refresh, leaving that slot and all later slots as they
                // were.
                return;
            }

            tagRankInfor tagRankInfor = null;

            // When fewer than ten ranks exist, the extra slots get a null entry and their labels
            // are set to empty.
            if (nPlayerInforNum < ladderMatchEntitySys.itfListRankInfor.Count)
            {
                tagRankInfor = ladderMatchEntitySys.itfListRankInfor[nPlayerInforNum];
            }

            // Only slots 6 to 10 (indexes 5 to 9) get a rank number written; the first five slots'
            // rank labels are not touched here.
            if (nPlayerInforNum > 4)
            {
                UILabel uiPlayerRank = GuiMgr.GetComponentOnParent<UILabel>(m_objLadderRankPlayerInfor[nPlayerInforNum], "LabelRank");
                if (uiPlayerRank != null)
                {
                    uiPlayerRank.text = tagRankInfor == null ? string.Empty : tagRankInfor.rankNum.ToString();
                }
            }

            UILabel uiPlayerName = GuiMgr.GetComponentOnParent<UILabel>(m_objLadderRankPlayerInfor[nPlayerInforNum], "LabelPlayerName");
            if (uiPlayerName != null)
            {
                uiPlayerName.text = tagRankInfor == null ? string.Empty : tagRankInfor.userName.ToString();
            }

            UILabel uiPlayerIntegration = GuiMgr.GetComponentOnParent<UILabel>(m_objLadderRankPlayerInfor[nPlayerInforNum], "LabelPlayerIntegration");
            if (uiPlayerIntegration != null)
            {
                uiPlayerIntegration.text = tagRankInfor == null ? string.Empty : tagRankInfor.integration.ToString();
            }

            // Every slot found is made visible, including blank ones.
            m_objLadderRankPlayerInfor[nPlayerInforNum].SetActive(true);


        }
    }
    #endregion
    #endregion

    #region 页面点击功能函数

    //开始匹配按钮的回调函数
    void OnBtnGoToBattleClick(GameObject objBtn)
    {
        LadderMatchEntitySys ladderMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LADDERMATCH) as LadderMatchEntitySys;
        if (ladderMatchEntitySys == null)
        {
            return;
        }

        // With m_nMatch 0 the countdown starts. Any other value routes to the paid cooldown-clear
        // prompt, which uses the same price formula as OnCdBtnClick.
        if (ladderMatchEntitySys.m_nMatch == (ushort)0)
        {
            itfClickEnterMatch = true;
            itfWaitingMatch = false;

            // Hides the enter button, shows the exit button and the countdown tip; Update then
            // drives the countdown.
            m_objEnterMatch.SetActive(false);
            m_objExitMatch.SetActive(true);
            m_objTimeTip.SetActive(true);
        }
        else
        {

            // Diamonds quoted in the prompt are m_nSurplusTime / 600 + 1, with integer division.
            // Example: 1200 gives 3 and 0 gives 1.
            int nDiamond = (m_nSurplusTime) / 600 + 1;
            // Shows a two-button message box, and OnCdCallBack receives the player's choice.
            UIMessageBox.GetSingel().Show(string.Format(DataManager.GetLanguage(846), nDiamond.ToString()), true, OnCdCallBack, MessageBoxType.E_BUTTON_TYPE_TWO);

        }



    }


    void OnCdCallBack(bool flag)
    {
        // Only a true answer sends the clean-cooldown message; the panel itself is not refreshed
        // here.
        if (flag)
        {
            LadderMatchEntitySys ladderMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LADDERMATCH) as LadderMatchEntitySys;
            if (ladderMatchEntitySys == null)
            {
                return;
            }

            ladderMatchEntitySys.SendCleanCdMsg();
        }
    }

    //退出匹配按钮的回调函数
    void OnBtnExitBattleClick(GameObject objBtn)
    {
        // Cancels both phases and restores the buttons, hides the tip and logo, and writes "10"
        // back into the label. m_CountTime keeps its value.
        itfClickEnterMatch = false;
        itfWaitingMatch = false;
        m_objEnterMatch.SetActive(true);
        m_objExitMatch.SetActive(false);
        m_objTimeTip.SetActive(false);
        objSpriteWaitInLogo.SetActive(false);
        m_showTime = 10;
        uiLabelTime.text = m_showTime.ToString();
    }

    //阶级竞技CD时间点击按钮
    void OnCdBtnClick()
    {
        // Ignored while counting down or waiting; otherwise shows the same diamond prompt as the
        // enter-match click.
        if (itfClickEnterMatch || itfWaitingMatch)
        {
            return;
        }



        int nDiamond = (m_nSurplusTime) / 600 + 1;
        UIMessageBox.GetSingel().Show(string.Format(DataManager.GetLanguage(846), nDiamond.ToString()), true, OnCdCallBack, MessageBoxType.E_BUTTON_TYPE_TWO);
    }
    //打开录像界面按钮
    void OnOpenVideoPanelBtnClick()
    {
        // The history panel can be opened only while the panel is neither counting down nor
        // waiting.
        if (itfClickEnterMatch || itfWaitingMatch)
        {
            return;
        }
        m_objCompetitionHistoryPanel.SetActive(true);
    }

    //关闭录像界面按钮
    void OnCloseVideoPanelBtnClick()
    {

        m_objCompetitionHistoryPanel.SetActive(false);
    }
    //开始匹配界面显示
    public void OnRefreshBattleButton()
    {
        // Restores only the buttons and the tip; the counting and waiting flags are left
        // unchanged.
        m_objEnterMatch.SetActive(true);
        m_objExitMatch.SetActive(false);
        m_objTimeTip.SetActive(false);
    }

    void OnBtnGoToHonorMarketClick(GameObject objBtn)
    {

        if (itfClickEnterMatch || itfWaitingMatch)
        {
            return;
        }


        // Hides this panel, opens the mall and tells it to return to "LadderMatchAnchor" and to
        // open on the honor tab.
        GuiMgr.GetSingel().ShowPanelObj("LadderMatchAnchor", false, true);
        //弹出商城界面
        GameObject objAnchor = GuiMgr.GetSingel().ShowPanelObj("GameMallAnchor", true);
        if (objAnchor != null)
        {
            GameMallPanel gameMallPanel = GuiMgr.GetComponentOnParent<GameMallPanel>(objAnchor, "GameMallPanel");
            if (gameMallPanel != null)
            {
                //设置商城界面的回退界面
                gameMallPanel.itfStrOpenedPanel = "LadderMatchAnchor";
                //设置商城界面为荣誉界面
                gameMallPanel.itfFirstShowPanelType = eMALLType.E_MALL_HONOR;

            }

        }
    }
    //规则详细功能的回调函数
    public void OnRuleButtonClick()
    {
        if (itfClickEnterMatch || itfWaitingMatch)
        {
            return;
        }

        {
            // The rule panel is configured only if it is found. This panel is then hidden, the
            // rule anchor shown again, and the rule panel told where to return and which tab to
            // open.
            GameObject objAnchor = GuiMgr.GetSingel().ShowPanelObj("RuleAndAwardAnchor", true);
            if (objAnchor != null)
            {
                RuleAndAwardPanel ruleAndAwardPanel = GuiMgr.GetComponentOnParent<RuleAndAwardPanel>(objAnchor, "RuleAndAwardPanel");
                if (ruleAndAwardPanel != null)
                {

                    GuiMgr.GetSingel().ShowPanelObj("LadderMatchAnchor", false, false);

                    GuiMgr.GetSingel().ShowPanelObj("RuleAndAwardAnchor", true);

                    ruleAndAwardPanel.itfFromPlaneName = "LadderMatchAnchor";
                    ruleAndAwardPanel.itfFirstShowPlaneType = eRuleAndAwardPanelType.E_RULE_AWARD_PANEL_LADDER_RULE;
                }

            }
        }


    }
    //退出详细功能阐述按钮
    public void OnRuleExitButtonClick()
    {

        // Closes the inline rule popup, which is separate from the RuleAndAwardAnchor panel that
        // OnRuleButtonClick opens.
        m_objRulePanel.SetActive(false);

    }

    //奖励展示的回调
    public void OnAwardPanelBtnClick()
    {
        // The award popup is blocked while counting down or waiting.
        if (m_isClickEnterMatch || itfWaitingMatch)
        {
            return;
        }
        m_objAwardPanel.SetActive(true);
    }
    //退出奖励界面
    public void OnAwardPanelExitBtnClick()
    {
        m_objAwardPanel.SetActive(false);
    }
    //返回主界面
    public void OnReturnMainPanelBtnClick()
    {
        // Only the counting-down phase blocks leaving; a player who is already waiting can return
        // to the match check screen.
        if (m_isClickEnterMatch)
        {
            return;
        }
        //弹出竞技场界面
        GuiMgr.GetSingel().ShowPanelObj("MatchCheckAnchor", true);

        GuiMgr.GetSingel().ShowPanelObj("LadderMatchAnchor", false, true);

    }






    //开始匹配返回信息显示
    public void OnRecBeginMatchErrorMsg(int inforNum)
    {
        // Codes 1, 2 and 3 each show a one-button message. Every code, including unknown ones,
        // then resets the buttons through OnRefreshBattleButton.
        if (inforNum == 1)
        {
            UIMessageBox.GetSingel().Show("@{542}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
        }
        if (inforNum == 2)
        {
            UIMessageBox.GetSingel().Show("@{748}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
        }
        if (inforNum == 3)
        {
            UIMessageBox.GetSingel().Show("@{539}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
        }
        OnRefreshBattleButton();

    }



    //观看战斗录像按钮
    void OnLookBattleVideoBtnClick(GameObject objBtn)
    {
        //获取战场ID
        UILabel objBattelField = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelBattelFieldId");

        // The battlefield id comes from the text of the clicked button's "LabelBattelFieldId"
        // child, which UpdataMatchRoadPlayerPropert filled in.
        if (objBattelField != null)
        {
            LadderMatchEntitySys ladderMatchEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LADDERMATCH) as LadderMatchEntitySys;
            if (ladderMatchEntitySys != null)
            {
                ladderMatchEntitySys.SendLookBattleVideoMsg(objBattelField.text);

            }

        }
    }
    #endregion
    /// <summary>
    /// Runs the exit-match path after a reconnection, looking up the exit button first if init has
    /// not run yet.
    /// </summary>
    public override void OnReConnection()
    {
        if (m_objExitMatch == null)
        {
            m_objExitMatch =
                GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonOut");
        }
        OnBtnExitBattleClick(m_objExitMatch);
    }
   
}
