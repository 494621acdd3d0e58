/*
 * Drives a ranking screen with five tabbed sub-panels: friend, ladder, league, max-team and peak.
 * The panel starts shrunk to near-zero scale and waits for a global event. That event starts a
 * one-time setup coroutine, which locates the sub-panels and clicks the first tab. Selecting a tab
 * hides every sub-panel, shows the chosen one, and the first time only, asks the rank system for
 * that type's data and registers RestScorllViewPanel as its update callback. RestScorllViewPanel
 * fills a paged scroll view from the rank system's list, ten rows per page, and the rows
 * themselves are built later through per-page callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

#region 榜单主界面Panel
public class GameRankPanel : BasePanel
{
    public GameObject m_objFriendliesRankPanel = null;
    public GameObject m_objLadderMatchRankPanel = null;
    public GameObject m_objLeagueRankPanel = null;
    public GameObject m_objMaxTeamRankPanel = null;
    public GameObject m_objPeakMaxRankPanel = null;
    /// <summary>
    /// Tab button that is currently selected; its SpriteBtnBg child is hidden to mark the
    /// selection, and clicking it again is ignored.
    /// </summary>
    private GameObject m_objBtnLastSelectTitel = null;
    /// <summary>
    /// Tab opened by InitPanel. It is read only once, during setup, so changing it afterwards does
    /// not switch the visible tab.
    /// </summary>
    private eRankType m_firstShowPlaneType = eRankType.E_RANK_FRIEND;

    bool m_bNeedShowTeamPanel = false;
    public eRankType itfFirstShowPlaneType
    {
        get { return m_firstShowPlaneType; }
        set { m_firstShowPlaneType = value; }
    }
    public bool itfNeedShowTeamPanel
    {
        get { return m_bNeedShowTeamPanel; }
        set { m_bNeedShowTeamPanel = value; }
    }
    private bool m_bInit = false;
    /// <summary>
    /// Indexed by the integer value of eRankType. An entry becomes true once that tab has been
    /// shown and its data requested, so later visits skip the request.
    /// </summary>
    private bool[] m_bInitRestryPanel = null;
    /// <summary>
    /// Payload sent with both the GUI init-begin and init-end events, naming this panel's object.
    /// </summary>
    private tagGuiInitEvent eventInit;

    // Use this for initialization
    void Start()
    {
        // Keeps the panel effectively invisible until the setup coroutine restores full scale.
        gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);

        // Setup is deferred until this global event fires rather than running in Start.
        Global.GetSingel().eventSrv.SubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
    }

    /// <summary>
    /// Unsubscribes first, so a second firing of the event cannot start setup twice.
    /// </summary>
    void OnMainBgPanelOpenTitel(tagBaseEvent baseEvent)
    {
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
        // The coroutine runs on the GameMainObj singleton, so it does not depend on this panel's
        // own object being active.
        GameMainObj.GetSingel().StartCoroutine(Initialization());
    }
    //绘制界面时  在初始化好　策划提供的各种界面资源后　强制刷新
    private IEnumerator Initialization()
    {
        // Waits one frame before building, so setup runs after the event dispatch has returned.
        yield return null;
        // m_bInit guards against repeated setup; a second run would only reach the scale reset
        // below.
        if (!m_bInit)
        {
            m_bInit = true;

            eventInit = new tagGuiInitEvent();
            eventInit.objWidget = (gameObject);
            eventInit.strWidgetName = (gameObject.name);
            // InitPanel runs between the begin and end GUI events, so listeners see the widget
            // before and after its sub-panels are found and the first tab is shown.
            GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_INIT_BEGIN, eventInit);

            InitPanel();
            //重新设置界面

            GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_INIT_END, eventInit);

            if (Global.GetMainPlayer() != null)
            {
            }
        }

        // Restores full scale whether or not setup ran or InitPanel returned early.
        gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Removes the subscription in case the event never fired and setup never ran.
    /// </summary>
    void OnDestroy()
    {
        //移除监听
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);

        RankEntitySys rankSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_RANK) as RankEntitySys;
        if (rankSys != null)
        {
            // Clears the rank system's callback so later data arrivals no longer call
            // RestScorllViewPanel on this destroyed panel.
            rankSys.m_callBackUpdate = null;
        }
    }
    /// <summary>
    /// Finds the five sub-panels by child name. If any is missing it stops before allocating the
    /// per-type flags and before opening the first tab.
    /// </summary>
    private void InitPanel()
    {
        m_objFriendliesRankPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "FriendliesRankPanel");
        m_objLadderMatchRankPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "LadderMatchRankPanel");
        m_objLeagueRankPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "LeagueRankPanel");
        m_objMaxTeamRankPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "MaxTeamRankPanel");
        m_objPeakMaxRankPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "PeakMaxRankPanel");
        if (m_objFriendliesRankPanel == null
            || m_objLadderMatchRankPanel == null
            || m_objLeagueRankPanel == null
            || m_objMaxTeamRankPanel == null
            || m_objPeakMaxRankPanel == null)
        {
            return;
        }

        if (m_bInitRestryPanel == null)
        {
            // Sized E_RANK_MAX, so every eRankType value below that bound has a slot.
            m_bInitRestryPanel = new bool[(int)eRankType.E_RANK_MAX];
            Array.Clear(m_bInitRestryPanel, 0, m_bInitRestryPanel.Length);
        }
        // Opens the first tab through the same button path a user click takes.
        ClickBtnTitel(itfFirstShowPlaneType);
    }



    /// <summary>
    /// Countdown callback for the friend tab. It splits the remaining seconds into days, hours,
    /// minutes and seconds and wraps the result in two language strings. For example, 90061 seconds
    /// gives 1 day and 3661 seconds left, which becomes "01:01:01", prefixed with "1", language
    /// text 686 and a space.
    /// </summary>
    private void OnFriendSurplusTimeCallBack(GameObject obj,long surplusTime)
    {
        UILabel labelCounst = obj.GetComponent<UILabel>();
        if (labelCounst != null)
        {
            string Interim = DataManager.GetLanguage(510u);
            string Endow = DataManager.GetLanguage(570u);

            string strtimes = string.Empty;
            int day = (int)surplusTime / 86400;
            int hour = (int)(surplusTime - day * 60 * 60 * 24) / 3600;
            int minite = (int)(surplusTime - day * 60 * 60 * 24 - hour * 60 * 60) / 60;
            int second = (int)surplusTime - day * 60 * 60 * 24 - hour * 60 * 60 - minite * 60;

            // Each part is padded to two digits. Days appear only when at least one whole day
            // remains.
            strtimes = string.Format("{0}:{1}:{2}", hour.ToString().PadLeft(2, '0'), minite.ToString().PadLeft(2, '0'), second.ToString().PadLeft(2, '0'));
            if (day > 0)
            {
                strtimes = day.ToString() + DataManager.GetLanguage(686u) + " " + strtimes;
            }

            labelCounst.text = Interim + strtimes + Endow;
        }
    }

    /// <summary>
    /// Rank-system update callback that rebuilds one tab. It validates the type, updates that tab's
    /// header label, then clears and refills its scroll view from the rank system's current list.
    /// </summary>
    public void RestScorllViewPanel(eRankType rankType)
    {
        // Rejects E_Rank_NONE and anything below it, and E_RANK_MAX and anything above it, so the
        // branches below and the flag array index stay in range.
        if (rankType <= eRankType.E_Rank_NONE || rankType >= eRankType.E_RANK_MAX)
        {
            return;
        }

        GameObject pageTemplet = null;
        GameObject itemTemplet = null;
        UIScorllViewEx uiScorllView = null;
        List<tagRankInfo> listRankInfo = null;

        if (Global.GetMainPlayer() == null)
        {
            return;
        }

        RankEntitySys rankSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_RANK) as RankEntitySys;
        if (rankSys == null)
        {
            return;
        }

        // The same value list is used whatever rankType is; the rows show whatever the rank system
        // currently holds.
        listRankInfo = rankSys.itfValueList;

        GameObject panel = null;
        if (rankType == eRankType.E_RANK_FRIEND)
        {
            panel = m_objFriendliesRankPanel;
            CountDownTool countDwonComponent = GuiMgr.GetComponentOnParent<CountDownTool>(m_objFriendliesRankPanel, "LabelCounst");
            if (countDwonComponent != null)
            {
                // The friend tab's header is a countdown. It is given the rank system's count time
                // and reset time, and formats each tick through OnFriendSurplusTimeCallBack.
                countDwonComponent.m_fMaxSencends = rankSys.m_CountTime;
                countDwonComponent.m_bNotShouldUnit = true;
                countDwonComponent.onSurplusTimeCallBack = OnFriendSurplusTimeCallBack;
                countDwonComponent.reSetInvoke = false;
                countDwonComponent.enabled = true;
                countDwonComponent.setTagsTime((long)rankSys.restInfoTime);
            }
        }
        else if (rankType == eRankType.E_RANK_LADDER)
        {
            panel = m_objLadderMatchRankPanel;
            UILabel labelCounst = GuiMgr.GetComponentOnParent<UILabel>(m_objLadderMatchRankPanel, "LabelCounst");
            if (labelCounst != null)
            {
                // The literal text below is used only when both numbers are -1. If only one of
                // them is -1, the formatted branch prints that -1.
                if (rankSys.m_CurRankNum == -1
                    && rankSys.m_CurLaddeNum == -1)
                {
                    labelCounst.text = "@{836}@ ";
                }
                else
                {
                    labelCounst.text = string.Format(DataManager.GetLanguage(837u), rankSys.m_CurRankNum.ToString(), rankSys.m_CurLaddeNum.ToString());
                }
            }
        }
        else if (rankType == eRankType.E_RANK_LEAGUE)
        {
            panel = m_objLeagueRankPanel;

        }
        else if (rankType == eRankType.E_RANK_MAXTEAM)
        {
            panel = m_objMaxTeamRankPanel;
            UILabel labelCounst = GuiMgr.GetComponentOnParent<UILabel>(m_objMaxTeamRankPanel, "LabelCounst");
            if (labelCounst != null)
            {
                // Any negative rank number counts as unranked here and shows language text 640
                // instead of text 509 followed by the number.
                if (rankSys.m_CurRankNum <= -1)
                {
                    labelCounst.text = DataManager.GetLanguage(640u);
                }
                else
                {
                    labelCounst.text = DataManager.GetLanguage(509u) + rankSys.m_CurRankNum.ToString();
                }
            }
        }
        else if (rankType == eRankType.E_RANK_PEAKMAX)
        {
            panel = m_objPeakMaxRankPanel;

        }

        // League and peak tabs have no header label, but still reach this step with their panel
        // set.
        if (panel != null)
        {
            pageTemplet = GuiMgr.GetSingel().GetPanelObj(panel, "ScrollViewTemplet");
            itemTemplet = GuiMgr.GetSingel().GetPanelObj(panel, "ScrollViewItemPage");
            uiScorllView = GuiMgr.GetComponentOnParent<UIScorllViewEx>(panel, "ScrollView");
        }
        // Any missing template, scroll view or list leaves the scroll view unchanged.
        if (pageTemplet == null
            || itemTemplet == null
            || uiScorllView == null
            || listRankInfo == null)
        {
            return;
        }

        // Clearing first means a repeated callback for the same tab replaces the rows instead of
        // appending to them. An empty list still clears the view and lays it out empty.
        uiScorllView.ClearAllItem();
        if (listRankInfo.Count > 0)
        {
            // Counts rows from 1 in list order. It drives paging in AddRankInfo, while the
            // displayed rank comes from each entry's rankNum.
            int rankIndex = 1;
            foreach (var itor in listRankInfo)
            {
                // ScrollViewItemPage is passed in AddRankInfo's pageTemplet position and is cloned
                // once per page, and ScrollViewTemplet is cloned once per row.
                AddRankInfo(itor, rankType, rankIndex++, uiScorllView, itemTemplet, pageTemplet);
            }
        }
        uiScorllView.LayOut();
    }

    /// <summary>
    /// Fills one row's widgets for the given tab. The rank badge is shared by all five cases, and
    /// each type then writes its own columns. A case writes nothing when any of its required
    /// widgets is missing.
    /// </summary>
    private void UpdataRankPropert(tagRankInfo rankInfo, eRankType type, GameObject objRandkInfo)
    {
        if (rankInfo == null || objRandkInfo == null)
        {
            return;
        }

        RankEntitySys rankSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_RANK) as RankEntitySys;
        if (rankSys == null)
        {
            return;
        }


        GameObject objRankNum = null;

        UILabel labelTeamName = null;
        UILabel labelTeamOrder = null;
        UILabel labelFraction = null;
        UILabel labelWinRatio = null;
        UILabel labelMaxPlayeName = null;

        GameObject objReward = null;

        switch (type)
        {
            case eRankType.E_RANK_FRIEND:
                objRankNum = GuiMgr.GetSingel().GetPanelObj(objRandkInfo, "Rank");
                labelTeamName = GuiMgr.GetComponentOnParent<UILabel>(objRandkInfo, "LabelTeamName");
                labelTeamOrder = GuiMgr.GetComponentOnParent<UILabel>(objRandkInfo, "LabelTeamOrder");
                labelWinRatio = GuiMgr.GetComponentOnParent<UILabel>(objRandkInfo, "LabelTeamWinRatio");
                objReward = GuiMgr.GetSingel().GetPanelObj(objRandkInfo, "Reward");
                if (objRankNum != null
                    && labelTeamName != null
                    && labelTeamOrder != null
                    && labelWinRatio != null
                    && objReward != null)
                {
                    UISprite spriteTop = GuiMgr.GetComponentOnParent<UISprite>(objRankNum, "SpriteTop");
                    UILabel labelRankValue = GuiMgr.GetComponentOnParent<UILabel>(objRankNum, "LabelRankValue");
                    // rankNum is zero-based. Values 0 to 2 show the sprite "tiant_" plus
                    // rankNum+1, so 0 gives "tiant_1". Larger values show the number instead, so 3
                    // shows "4".
                    if (rankInfo.rankNum < 3)
                    {
                        spriteTop.gameObject.SetActive(true);
                        labelRankValue.gameObject.SetActive(false);

                        spriteTop.spriteName = "tiant_" + (rankInfo.rankNum + 1).ToString();
                    }
                    else
                    {
                        spriteTop.gameObject.SetActive(false);
                        labelRankValue.gameObject.SetActive(true);

                        labelRankValue.text = (rankInfo.rankNum + 1).ToString();

                    }

                    labelTeamName.text = rankInfo.teamName;
                    labelTeamOrder.text = rankInfo.orderNum.ToString();
                    labelWinRatio.text = rankInfo.wining.ToString() + "%";

                    UILabel labelReward = GuiMgr.GetComponentOnParent<UILabel>(objReward, "LabelReward");
                    UILabel labelRewardGuid = GuiMgr.GetComponentOnParent<UILabel>(objReward, "LabelRewardGuid");
                    if (labelReward != null && labelRewardGuid != null)
                    {
                        // The reward name is looked up with the one-based rank. The fixed id
                        // written next is what OnClickReward reads to choose a panel to jump to.
                        labelReward.text = rankSys.GetRewardNameByTypeOrder(type, rankInfo.rankNum + 1);
                        labelRewardGuid.text = "1006";
                    }
                }
                break;
            case eRankType.E_RANK_LADDER:
                objRankNum = GuiMgr.GetSingel().GetPanelObj(objRandkInfo, "Rank");
                labelTeamName = GuiMgr.GetComponentOnParent<UILabel>(objRandkInfo, "LabelTeamName");
                labelFraction = GuiMgr.GetComponentOnParent<UILabel>(objRandkInfo, "LabelFractionNum");
                objReward = GuiMgr.GetSingel().GetPanelObj(objRandkInfo, "Reward");
                if (objRankNum != null
                    && labelTeamName != null
                    && labelFraction != null
                    && objReward != null)
                {
                    UISprite spriteTop = GuiMgr.GetComponentOnParent<UISprite>(objRankNum, "SpriteTop");
                    UILabel labelRankValue = GuiMgr.GetComponentOnParent<UILabel>(objRankNum, "LabelRankValue");
                    // Same badge rule as the friend case: sprite for rankNum 0 to 2, one-based
                    // number otherwise.
                    if (rankInfo.rankNum < 3)
                    {
                        spriteTop.gameObject.SetActive(true);
                        labelRankValue.gameObject.SetActive(false);

                        spriteTop.spriteName = "tiant_" + (rankInfo.rankNum + 1).ToString();
                    }
                    else
                    {
                        spriteTop.gameObject.SetActive(false);
                        labelRankValue.gameObject.SetActive(true);

                        labelRankValue.text = (rankInfo.rankNum + 1).ToString();

                    }

                    labelTeamName.text = rankInfo.teamName;
                    labelFraction.text = rankInfo.fractionValue.ToString();
                    UILabel labelReward = GuiMgr.GetComponentOnParent<UILabel>(objReward, "LabelReward");
                    UILabel labelRewardGuid = GuiMgr.GetComponentOnParent<UILabel>(objReward, "LabelRewardGuid");
                    if (labelReward != null && labelRewardGuid != null)
                    {
                        // Ladder rows use their own fixed jump id for OnClickReward.
                        labelReward.text = rankSys.GetRewardNameByTypeOrder(type, rankInfo.rankNum + 1);
                        labelRewardGuid.text = "1025";
                    }
                }

                break;
            case eRankType.E_RANK_LEAGUE:
                objRankNum = GuiMgr.GetSingel().GetPanelObj(objRandkInfo, "Rank");
                labelTeamName = GuiMgr.GetComponentOnParent<UILabel>(objRandkInfo, "LabelTeamName");
                labelFraction = GuiMgr.GetComponentOnParent<UILabel>(objRandkInfo, "LabelFractionNum");
                objReward = GuiMgr.GetSingel().GetPanelObj(objRandkInfo, "Reward");
                if (objRankNum != null
                    && labelTeamName != null
                    && labelFraction != null
                    && objReward != null)
                {
                    UISprite spriteTop = GuiMgr.GetComponentOnParent<UISprite>(objRankNum, "SpriteTop");
                    UILabel labelRankValue = GuiMgr.GetComponentOnParent<UILabel>(objRankNum, "LabelRankValue");
                    // Same badge rule as the other cases.
                    if (rankInfo.rankNum < 3)
                    {
                        spriteTop.gameObject.SetActive(true);
                        labelRankValue.gameObject.SetActive(false);

                        spriteTop.spriteName = "tiant_" + (rankInfo.rankNum + 1).ToString();
                    }
                    else
                    {
                        spriteTop.gameObject.SetActive(false);
                        labelRankValue.gameObject.SetActive(true);

                        labelRankValue.text = (rankInfo.rankNum + 1).ToString();

                    }

                    labelTeamName.text = rankInfo.teamName;
                    labelFraction.text = rankInfo.fractionValue.ToString();
                    UILabel labelReward = GuiMgr.GetComponentOnParent<UILabel>(objReward, "LabelReward");
                    UILabel labelRewardGuid = GuiMgr.GetComponentOnParent<UILabel>(objReward, "LabelRewardGuid");
                    if (labelReward != null && labelRewardGuid != null)
                    {
                        // League rows use their own fixed jump id for OnClickReward.
                        labelReward.text = rankSys.GetRewardNameByTypeOrder(type, rankInfo.rankNum + 1);
                        labelRewardGuid.text = "1012";
                    }
                }

                break;
            // Max-team rows put the team level into the player-name label and complex into the
            // reward label. They set no jump id, so LabelRewardGuid keeps whatever the template
            // holds.
            case eRankType.E_RANK_MAXTEAM:
                objRankNum = GuiMgr.GetSingel().GetPanelObj(objRandkInfo, "Rank");
                labelTeamName = GuiMgr.GetComponentOnParent<UILabel>(objRandkInfo, "LabelTeamName");
                labelMaxPlayeName = GuiMgr.GetComponentOnParent<UILabel>(objRandkInfo, "LabelPlayerName");
                objReward = GuiMgr.GetSingel().GetPanelObj(objRandkInfo, "Reward");
                if (objRankNum != null
                    && labelTeamName != null
                    && labelMaxPlayeName != null
                    && objReward != null)
                {
                    UISprite spriteTop = GuiMgr.GetComponentOnParent<UISprite>(objRankNum, "SpriteTop");
                    UILabel labelRankValue = GuiMgr.GetComponentOnParent<UILabel>(objRankNum, "LabelRankValue");
                    // Same badge rule as the other cases.
                    if (rankInfo.rankNum < 3)
                    {
                        spriteTop.gameObject.SetActive(true);
                        labelRankValue.gameObject.SetActive(false);

                        spriteTop.spriteName = "tiant_" + (rankInfo.rankNum + 1).ToString();
                    }
                    else
                    {
                        spriteTop.gameObject.SetActive(false);
                        labelRankValue.gameObject.SetActive(true);

                        labelRankValue.text = (rankInfo.rankNum + 1).ToString();

                    }

                    labelTeamName.text = rankInfo.teamName;
                    labelMaxPlayeName.text = rankInfo.teamLvel.ToString();
                    UILabel labelReward = GuiMgr.GetComponentOnParent<UILabel>(objReward, "LabelReward");
                    if (labelReward != null)
                    {
                        labelReward.text = rankInfo.complex.ToString();
                    }
                }
                break;
            // Peak rows show maxPlayerName and complex. Like max-team rows, they leave
            // LabelRewardGuid as the template has it.
            case eRankType.E_RANK_PEAKMAX:
                objRankNum = GuiMgr.GetSingel().GetPanelObj(objRandkInfo, "Rank");
                labelTeamName = GuiMgr.GetComponentOnParent<UILabel>(objRandkInfo, "LabelTeamName");
                labelMaxPlayeName = GuiMgr.GetComponentOnParent<UILabel>(objRandkInfo, "LabelPlayerName");
                objReward = GuiMgr.GetSingel().GetPanelObj(objRandkInfo, "Reward");
                if (objRankNum != null
                    && labelTeamName != null
                    && labelMaxPlayeName != null
                    && objReward != null)
                {
                    UISprite spriteTop = GuiMgr.GetComponentOnParent<UISprite>(objRankNum, "SpriteTop");
                    UILabel labelRankValue = GuiMgr.GetComponentOnParent<UILabel>(objRankNum, "LabelRankValue");
                    // Same badge rule as the other cases.
                    if (rankInfo.rankNum < 3)
                    {
                        spriteTop.gameObject.SetActive(true);
                        labelRankValue.gameObject.SetActive(false);

                        spriteTop.spriteName = "tiant_" + (rankInfo.rankNum + 1).ToString();
                    }
                    else
                    {
                        spriteTop.gameObject.SetActive(false);
                        labelRankValue.gameObject.SetActive(true);

                        labelRankValue.text = (rankInfo.rankNum + 1).ToString();
                    }

                    labelTeamName.text = rankInfo.teamName;
                    labelMaxPlayeName.text = rankInfo.maxPlayerName.ToString();
                    UILabel labelReward = GuiMgr.GetComponentOnParent<UILabel>(objReward, "LabelReward");
                    if (labelReward != null)
                    {
                        labelReward.text = rankInfo.complex.ToString();
                    }
                }
                break;
            default:
                break;
        }
        return;
    }

    /// <summary>
    /// Puts one ranking entry onto its page, creating a page for every tenth row. The row itself is
    /// not built here but in a callback handed to the scroll view for that page.
    /// </summary>
    private void AddRankInfo(tagRankInfo rankInfo, eRankType type, int nIndex, UIScorllViewEx uiScorllView, GameObject pageTemplet, GameObject itemTemplet)
    {
        if (rankInfo == null)
        {
            return;
        }
        GameObject objPage = null;
        // Ten rows per page: nIndex 1 to 10 gives page 1, and 11 to 20 gives page 2.
        int pageIndex = (nIndex - 1) / 10 + 1;
        // The enum name, "ItemPage" and the page number make a name that later rows on the same
        // page use to find it.
        String rankNamePage = type.ToString() + "ItemPage" + pageIndex.ToString();
        // True for nIndex 1, 11, 21 and so on, the first row of each page. Rows must arrive in
        // ascending order so their page already exists.
        if (((nIndex - 1) % 10 + 1) == 1)
        {
            objPage = UnityEngine.GameObject.Instantiate(pageTemplet) as GameObject;
            objPage.name = rankNamePage;
            objPage.SetActive(true);
            uiScorllView.AddItem(objPage);
        }
        if (objPage == null)
        {
            // Rows after the first on a page find it by name under the scroll view's object. If it
            // is missing, the GetComponentOnParent call just below receives a null page.
            objPage = GuiMgr.GetSingel().GetPanelObj(uiScorllView.gameObject, rankNamePage);
        }
        UISprite spriteBgMask = GuiMgr.GetComponentOnParent<UISprite>(objPage, "SpriteBgMask");
        // Without the page's mask sprite the row is dropped and no callback is registered.
        if (spriteBgMask == null)
        {
            return;
        }
        // The closure captures this call's rankInfo, type, nIndex and page, so each registered
        // callback builds its own row when the scroll view invokes it.
        OnPageItemCallFuc pageItemCallFuc = () =>
        {
            GameObject objRandkInfo = UnityEngine.GameObject.Instantiate(itemTemplet) as GameObject;
            if (objRandkInfo != null)
            {
                objRandkInfo.name = type.ToString() + "RankInfo" + nIndex.ToString();
                objRandkInfo.SetActive(true);
                GameObject objSpriteBg = GuiMgr.GetSingel().GetPanelObj(objRandkInfo, "SpriteBg");
                if (objSpriteBg != null)
                {
                    // The row's SpriteBg child is hidden on every built row.
                    objSpriteBg.SetActive(false);
                }
                UIGridEx gridEx = GuiMgr.GetComponentOnParent<UIGridEx>(objPage, "Grid");
                if (gridEx != null)
                {
                    // Reparenting keeps the world transform, so the local scale is reset to one,
                    // and the grid is flagged to reposition its children.
                    objRandkInfo.transform.parent = gridEx.gameObject.transform;
                    objRandkInfo.transform.localScale = Vector3.one;
                    gridEx.repositionNow = true;
                }

                UpdataRankPropert(rankInfo, type, objRandkInfo as GameObject);
            }
        };

        // Registers the deferred row builder with the scroll view for this page and its mask
        // sprite.
        uiScorllView.AddPageItemCallFuc(objPage, ref spriteBgMask, pageItemCallFuc);
        return;
    }

    /// <summary>
    /// Shows or hides one sub-panel. On the first show of a type it requests that type's data and
    /// points the rank system's single callback at RestScorllViewPanel, which rebuilds the tab when
    /// data arrives.
    /// </summary>
    public void ShowPanel(eRankType type, bool bShow)
    {
        if (type == eRankType.E_RANK_FRIEND)
        {
            m_objFriendliesRankPanel.SetActive(bShow);
        }
        else if (type == eRankType.E_RANK_LADDER)
        {
            m_objLadderMatchRankPanel.SetActive(bShow);
        }
        else if (type == eRankType.E_RANK_LEAGUE)
        {
            m_objLeagueRankPanel.SetActive(bShow);
        }
        else if (type == eRankType.E_RANK_MAXTEAM)
        {
            m_objMaxTeamRankPanel.SetActive(bShow);
        }
        else if (type == eRankType.E_RANK_PEAKMAX)
        {
            m_objPeakMaxRankPanel.SetActive(bShow);
        }

        if (bShow)
        {
            RankEntitySys rankSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_RANK) as RankEntitySys;
            if (null != rankSys)
            {
                // Flag is false only until OnBtnTitelClick marks the tab, so later visits reuse
                // the rows already built and send no new request.
                if (!m_bInitRestryPanel[(int)type])
                {
                    rankSys.GetRankInfosByType((byte)type);
                    // The rank system holds one callback, which calls back with the type it is
                    // updating.
                    rankSys.m_callBackUpdate = RestScorllViewPanel;
                }
            }
        }
    }

    /// <summary>
    /// Handles a tab button. Names follow "TitleButton" plus the byte value of the tab's eRankType,
    /// the same pattern ClickBtnTitel looks up.
    /// </summary>
    private void OnBtnTitelClick(GameObject objBtn)
    {
        // Clicking the tab that is already selected does nothing.
        if (m_objBtnLastSelectTitel != null && m_objBtnLastSelectTitel == objBtn)
        {
            return;
        }

        // Every sub-panel is hidden before the chosen one is shown, so exactly one stays visible.
        ShowPanel(eRankType.E_RANK_FRIEND, false);
        ShowPanel(eRankType.E_RANK_LADDER, false);
        ShowPanel(eRankType.E_RANK_LEAGUE, false);
        ShowPanel(eRankType.E_RANK_MAXTEAM, false);
        ShowPanel(eRankType.E_RANK_PEAKMAX, false);

        // For example, a button named "TitleButton3" yields "3", which is cast to the eRankType
        // with that value.
        string szTemp = objBtn.name.Replace("TitleButton", string.Empty);
        if (!string.IsNullOrEmpty(szTemp))
        {
            ShowPanel((eRankType)(byte)int.Parse(szTemp), true);
        }

        // The previous tab gets its background sprite back, and the new tab's sprite is hidden to
        // mark it selected.
        if (m_objBtnLastSelectTitel != null)
        {
            GameObject objSpriteLastSelectTitel = GuiMgr.GetSingel().GetPanelObj(m_objBtnLastSelectTitel, "SpriteBtnBg");
            if (objSpriteLastSelectTitel != null)
            {
                objSpriteLastSelectTitel.SetActive(true);
            }
        }

        GameObject objSpriteSelectTitel = GuiMgr.GetSingel().GetPanelObj(objBtn, "SpriteBtnBg");
        if (objSpriteSelectTitel != null)
        {
            objSpriteSelectTitel.SetActive(false);
        }
        m_objBtnLastSelectTitel = objBtn;
        // Set after ShowPanel has already read the flag, so the data request is made only on the
        // first visit to each tab.
        m_bInitRestryPanel[int.Parse(szTemp)] = true;
    }

    /// <summary>
    /// Opens a tab from code by finding its button by name and running the normal click handling.
    /// Nothing happens if that button does not exist.
    /// </summary>
    public void ClickBtnTitel(eRankType rankType)
    {
        GameObject titelBtn = GuiMgr.GetSingel().GetPanelObj(gameObject, "TitleButton" + (byte)rankType);
        if (titelBtn != null)
        {
            OnBtnTitelClick(titelBtn);
        }
    }

    /// <summary>
    /// Returns to the main screen by showing MainAnchor and hiding this ranking anchor.
    /// </summary>
    public void OnMianPageBtnClick()
    {
        GuiMgr.GetSingel().ShowPanelObj("MainAnchor", true);
        GuiMgr.GetSingel().ShowPanelObj("GameRankAnchor", false, true);
    }

    /// <summary>
    /// Reads the jump id that UpdataRankPropert wrote into the clicked row's LabelRewardGuid. It
    /// does nothing for empty text or -1, and otherwise asks GuiMgr to jump to that panel id.
    /// </summary>
    public void OnClickReward(GameObject btn)
    {
        UILabel labelRewardGuid = GuiMgr.GetComponentOnParent<UILabel>(btn, "LabelRewardGuid");
        if (labelRewardGuid == null)
        {
            return;
        }

        string strRewardGuid = labelRewardGuid.text;
        if (string.IsNullOrEmpty(strRewardGuid))
        {
            return;
        }

        int nReward = int.Parse(strRewardGuid);
        if (nReward == -1)
        {
            return;
        }

        GuiMgr.GetSingel().JumpPanelById(nReward);
    }

    public override void OnReConnection()
    {
    }

    /// <summary>
    /// Only stores the tab to open first. It has effect only if called before the setup coroutine
    /// runs InitPanel.
    /// </summary>
    public override void OpenTitel(int nTitelIndex)
    {
        m_firstShowPlaneType = (eRankType)(byte)nTitelIndex;
    }

}
#endregion
