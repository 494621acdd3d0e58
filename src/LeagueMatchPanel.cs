/*
 * Runs a league-match screen assembled from UI widgets found by name. It draws the player header,
 * the day's two pages of league battles, the group list and an eight-row ranking, plus pop-up
 * lists of the player's own matches and guesses and a panel for placing a guess stake. Setup is
 * deferred: Start shrinks the panel and waits for a global event, then a coroutine one frame later
 * caches widget references and calls UpdateMainPanel. All data is read from the main player's
 * LeagueMatchEntitySys, and button handlers send requests through it; several pass
 * OnChangeTypeCallBack or OnChangeWeekTypeCallBack, which redraw with UpdateMainPanel(true). Three
 * fields remember the last clicked button of each button group so its highlight can be undone.
 * Between the guess steps, the turn number travels in a label and the round number in a field.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class LeagueMatchPanel : BasePanel
{
    private string    strPageName                   = string.Empty;
    static int        m_nMaxNumOfLeagueScorllPage   = 4;
    /// <summary>
    /// Items per page in the My Match list, used by AddMyMatchItem's page arithmetic; e.g. item 3
    /// gives (3 - 1) / 2 + 1 = page 2.
    /// </summary>
    static int        m_nMaxNumOfMyMatchPage        = 2;
    /// <summary>
    /// Rows per page in the My Guess list. AddMyGuessItem clones a new page whenever nIndex % 6 ==
    /// 1 (items 1, 7, 13 …) and finds earlier pages by their CardsPage{n} name.
    /// </summary>
    static int        m_nMaxNumOfMyGuessPage        = 6;

    /// <summary>
    /// Templates cloned with Instantiate: a league page that holds a GridPage grid and a LabelType
    /// label, and a single battle row that is parented into that grid.
    /// </summary>
    private GameObject m_objPageTemp                = null;
    private GameObject m_objItemTemp                = null;

    private GameObject m_objMyMatchPageTemp         = null;
    private GameObject m_objMyMatchItemTemp         = null;

    /// <summary>
    /// Page and row templates for the My Guess list; each page holds a GridPage into which rows are
    /// parented, six per page.
    /// </summary>
    private GameObject m_objMyGuessPageTemp         = null;
    private GameObject m_objMyGuessItemTemp         = null;

    /// <summary>
    /// Sub-panels toggled by the button handlers. OnMyMatchBtnClick and OnLeagueTypeBtnClick swap
    /// m_objMyMatchPanel with the CenterPanel object, so only one of the two is active.
    /// </summary>
    private GameObject m_objMyMatchPanel            = null;
    private GameObject m_objMyGuessPanel            = null;
    private GameObject m_objRuleAndAwardPanel       = null;
    private GameObject m_objGuessPanel              = null;

    private GameObject m_objCurrentPanelPanel       = null;

    /// <summary>
    /// Scroll views that own the page or item clones. Each Rest… method calls ClearAllItem first,
    /// so a rebuild replaces rows instead of appending to them.
    /// </summary>
    private UIScorllViewEx m_uiLeagueScorllViewTemp = null;
    private UIScorllViewEx m_uiMyMatchScorllViewTemp = null;
    private UIScorllViewEx m_uiMyGuessScorllViewTemp = null;

    /// <summary>
    /// Button last highlighted in each exclusive group: league tabs plus the My Match button, day
    /// tabs, and the three guess outcomes. Each handler compares the clicked object with it to
    /// ignore a repeat click, and un-highlights it before highlighting the new one.
    /// </summary>
    private GameObject m_objBtnLastClickLeague      = null;
    private GameObject m_objBtnLastClickWeek        = null;
    private GameObject m_objBtnLastClickGuess       = null;

    /// <summary>
    /// Confirmation sub-panel; it is hidden when a guess is submitted or when its return button is
    /// pressed.
    /// </summary>
    GameObject objGuessSubmitPanel                  = null;

    GameObject[]         m_objLeagueRankPlayerInfor = null;

    /// <summary>
    /// Round number of the battle whose guess button was pressed. OnGuessBtnClick sets it and the
    /// submit callback sends it, because the guess panel itself carries no round label.
    /// </summary>
    int m_RoundNum;

    /// <summary>
    /// Countdown label; UpdateMainPanel reconfigures its CountDownTool on every refresh, so
    /// InitPanelWidget must have cached it first.
    /// </summary>
    UILabel m_uiLabelTime   = null;
    /// <summary>
    /// Stake cap set in UpdateGuessPanel from the player's level; OnGuessPanelAddReduceBtnClick
    /// never raises a stake label above it.
    /// </summary>
    int     m_nCanGuessMoneyMax;
    /// <summary>
    /// The panel is shrunk to near-zero scale so the empty widget tree is not visible, and filling
    /// waits for the main background's title event.
    /// </summary>
    void Start()
    {
        gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);

        //订阅事件
        Global.GetSingel().eventSrv.SubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, new tagEventData.CallBackFuntion(OnMainBgPanelOpenTitel));
    }
    /// <summary>
    /// Handles the title event once: it unsubscribes first, then starts Initialization on
    /// GameMainObj's coroutine host instead of on this component.
    /// </summary>
    void OnMainBgPanelOpenTitel(tagBaseEvent baseEvent)
    {
        // 取消interest.
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, new tagEventData.CallBackFuntion(OnMainBgPanelOpenTitel));

        GameMainObj.GetSingel().StartCoroutine(Initialization());
    }

    /// <summary>
    /// Waits one frame, then checks this != null. With Unity's overloaded equality this is false if
    /// the panel was destroyed during that frame, so only a live panel is filled and restored to
    /// full scale.
    /// </summary>
    IEnumerator Initialization()
    {
        yield return null;
        //判断对象是否创建
        if (this != null)
        {
            InitPanel();

            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }
    // Update is called once per frame

    void Update()
    {
    }

    /// <summary>
    /// InitTemp and InitPanelWidget must run before UpdateMainPanel, which dereferences
    /// m_uiLabelTime and the cached scroll views. If the main player or its league system is
    /// missing, widgets are cached but the screen stays unfilled.
    /// </summary>
    void InitPanel()
    {
        InitTemp();
        InitPanelWidget();

        if (null == Global.GetMainPlayer())
        {
            return;
        }
        LeagueMatchEntitySys RecordkPvpSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LEAGUE) as LeagueMatchEntitySys;
        if (null == RecordkPvpSys)
        {
            return;
        }

        UpdateMainPanel(RecordkPvpSys.m_bInitHaveLeague);
    }

    /// <summary>
    /// Maps a league type to its tab button (Super → MaxGrade, First → SecondGrade, Second →
    /// ThirdGrade, Third → FourthGrade, Amateur → FifthGrade) and only moves the highlight through
    /// OnRefreshLeagueTypeBtnClick. Unlike OnLeagueTypeBtnClick it sends no request. Any other
    /// value, or a button that cannot be found, does nothing.
    /// </summary>
    public void ClickBtnTitel(eLeagueType leagueType)
    {
        if (leagueType == eLeagueType.E_League_Super)
        {
            GameObject RefreshStarBtnObj = GuiMgr.GetSingel().GetPanelObj(gameObject, "MaxGrade");
            if (RefreshStarBtnObj != null)
            {
                OnRefreshLeagueTypeBtnClick(RefreshStarBtnObj);
            }
        }
        else if (leagueType == eLeagueType.E_League_First)
        {
            GameObject RefreshStarBtnObj = GuiMgr.GetSingel().GetPanelObj(gameObject, "SecondGrade");
            if (RefreshStarBtnObj != null)
            {
                OnRefreshLeagueTypeBtnClick(RefreshStarBtnObj);
            }
        }
        else if (leagueType == eLeagueType.E_League_Second)
        {
            GameObject RefreshStarBtnObj = GuiMgr.GetSingel().GetPanelObj(gameObject, "ThirdGrade");
            if (RefreshStarBtnObj != null)
            {
                OnRefreshLeagueTypeBtnClick(RefreshStarBtnObj);
            }
        }
        else if (leagueType == eLeagueType.E_League_Third)
        {
            GameObject RefreshStarBtnObj = GuiMgr.GetSingel().GetPanelObj(gameObject, "FourthGrade");
            if (RefreshStarBtnObj != null)
            {
                OnRefreshLeagueTypeBtnClick(RefreshStarBtnObj);
            }
        }
        else if (leagueType == eLeagueType.E_League_Amateur)
        {
            GameObject RefreshStarBtnObj = GuiMgr.GetSingel().GetPanelObj(gameObject, "FifthGrade");
            if (RefreshStarBtnObj != null)
            {
                OnRefreshLeagueTypeBtnClick(RefreshStarBtnObj);
            }
        }
    }

    /// <summary>
    /// Caches templates by name. Each lookup runs only while its field is null, so calling this
    /// again does not search the hierarchy again.
    /// </summary>
    private void InitTemp()
    {
        if (null == m_objPageTemp)
        {
            m_objPageTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ScorllViewPageTemp");
        }

        if (null == m_objItemTemp)
        {
            m_objItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ScorllViewItemTemp");
        }

        if (null == m_objMyMatchItemTemp)
        {
            m_objMyMatchItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ScorllViewMatchTemp");
        }

        if (null == m_objMyGuessPageTemp)
        {
            m_objMyGuessPageTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ScorllViewGuessPageTemp");
        }

        if (null == m_objMyGuessItemTemp)
        {
            m_objMyGuessItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ScorllViewGuessItemTemp");
        }
    }

    /// <summary>
    /// Caches sub-panels, scroll views and the countdown label in the same lookup-once way.
    /// </summary>
    private void InitPanelWidget()
    {
        if (null == m_objCurrentPanelPanel)
        {
            m_objCurrentPanelPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "ContextMatcheInfos");
        }

        if (null == m_uiLeagueScorllViewTemp)
        {
            m_uiLeagueScorllViewTemp = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "LeagueScorllView");
        }
        // This assignment sits outside the null check, so every call rebinds the scroll view's
        // centre-finished callback to OnPageClick. That callback fills the turn header from the
        // centred page's LabelType.
        m_uiLeagueScorllViewTemp.m_OnCenterMoveFinished = OnPageClick;

        if (null == m_objMyMatchPanel)
        {
            m_objMyMatchPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "MyMatchPanel");
        }

        if (null == m_uiMyMatchScorllViewTemp)
        {
            m_uiMyMatchScorllViewTemp = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "MyMatchScorllView");
        }

        if (null == m_objMyGuessPanel)
        {
            m_objMyGuessPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "MyGuessPanel");
        }

        if (null == m_uiMyGuessScorllViewTemp)
        {
            m_uiMyGuessScorllViewTemp = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "MyGuessScorllView");
        }

        if (null == m_objRuleAndAwardPanel)
        {
            m_objRuleAndAwardPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "RuleAndReward");
        }

        if (null == m_objGuessPanel)
        {
            m_objGuessPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "GuessPanel");
        }

        if (null == objGuessSubmitPanel)
        {
            objGuessSubmitPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ValidateSubmit");
        }

        if (null == m_uiLabelTime)
        {
            m_uiLabelTime = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "EndTimeLabelValue");
        }
    }

    /// <summary>
    /// Rebuilds the group list in PanelCurTeam with one LabelIndexTemp clone per entry of
    /// m_arryGroupId, named teamIndex{i}. Each clone shows the group id in LabelTeamGUID and its
    /// zero-based position in LabelValue. E.g. ids {12, 15} give teamIndex0 showing 12 and 0, and
    /// teamIndex1 showing 15 and 1.
    /// </summary>
    private void RestCurTeamNumScrollView(LeagueMatchEntitySys leagueSys)
    {
        if (null == leagueSys)
        {
            Debug.LogError("当前小组数据非法");
            return;
        }


        int nTeamGroup            = leagueSys.m_nGroupId;
        int[] arryGroupId         = leagueSys.m_arryGroupId;

        // With no group ids yet, the league data is requested again and this call returns before
        // ClearAllItem, so the old list stays as it was.
        if (null == arryGroupId)
        {
            leagueSys.SendInitLeagueMatchMsg();
            return;
        }

        GameObject objLabelTemp = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "LabelIndexTemp");
        UIScorllViewEx uiScorllViewTemp = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "PanelCurTeam");
        // Cleared before filling so repeated refreshes do not stack clones.
        uiScorllViewTemp.ClearAllItem();

        if (null != objLabelTemp || null != uiScorllViewTemp)
        {
            for (int i = 0; i < arryGroupId.Length; ++i)
            {
                GameObject objOnceLabl = Instantiate(objLabelTemp) as GameObject;
                if (null != objOnceLabl)
                {
                    objOnceLabl.name = "teamIndex" + i.ToString();
                    UILabel uiTeamLabel = GuiMgr.GetComponentOnParent<UILabel>(objOnceLabl, "LabelTeamGUID");
                    UILabel uiTeamValueLabel = GuiMgr.GetComponentOnParent<UILabel>(objOnceLabl, "LabelValue");
                    if (null != uiTeamLabel || null != uiTeamValueLabel)
                    {
                        uiTeamLabel.text = arryGroupId[i].ToString();
                        uiTeamValueLabel.text = i.ToString();
                        objOnceLabl.SetActive(true);
                        uiScorllViewTemp.AddItem(objOnceLabl);
                    }
                }
            }
            // LayOut runs once, after every clone is added, so positions are computed in a single
            // pass.
            uiScorllViewTemp.LayOut();
        }
    }

    /// <summary>
    /// Redraws the main screen in a fixed order: countdown, then player header and season range.
    /// Only if openLeagueFlag is true does it continue with the league tab, group list, day tab,
    /// turn captions, battle pages and ranking. With false, the battle scroll view is hidden and
    /// LabelNoLeague is shown. Both change callbacks pass true.
    /// </summary>
    public void UpdateMainPanel(bool openLeagueFlag)
    {
        if (null == Global.GetMainPlayer())
        {
            return;
        }
        LeagueMatchEntitySys leagueSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LEAGUE) as LeagueMatchEntitySys;
        if (null == leagueSys)
        {
            return;
        }

        CountDownTool timer = m_uiLabelTime.GetComponent<CountDownTool>();
        if(timer != null)
        {
            // The countdown restarts now with what remains of the league system's total: the total
            // minus the seconds elapsed since its recorded start. E.g. total 3600, recorded at 100
            // s, now 400 s → 3300 s left.
            timer.setTagsTime((long)Time.realtimeSinceStartup);
            timer.m_fMaxSencends = (long)(leagueSys.m_nCountTotalTime - (Time.realtimeSinceStartup - leagueSys.m_nRecordBeginTime));
            timer.reSetInvoke = false;
            m_uiLabelTime.gameObject.SetActive(true);
        }


        GameObject LeagueScorllView = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "LeagueScorllView");
        GameObject LabelNoLeague    = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "LabelNoLeague");

        {
            UITexture uiHeadIcon = GuiMgr.GetComponentOnParent<UITexture>(gameObject, "SpriteHeadPhoto");
            if (null != uiHeadIcon)
            {
                // The header shows the main player's logo, level and name, each read from base
                // properties as a string.
                GuiMgr.SetTeamIconTexture(ref uiHeadIcon, Global.GetMainPlayer().itfBaseProperty.ToString((uint)eRoleBaseProperty.LOGO));
            }

            UILabel uiMyLevelLabel = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelLevelNum");
            if (null != uiMyLevelLabel)
            {
                uiMyLevelLabel.text = Global.GetMainPlayer().itfBaseProperty.ToString((uint)eRoleBaseProperty.LEVEL);
            }

            UILabel uiMyNameLabel = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelUserName");
            if (null != uiMyNameLabel)
            {
                uiMyNameLabel.text = Global.GetMainPlayer().itfBaseProperty.ToString((uint)eRoleBaseProperty.NAME);
            }

            UILabel uiMyRankDetail = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelCurLeagueMatcheInfo");
            if (null != uiMyRankDetail)
            {
                // The season line formats the localized season template with the season number. It
                // then appends the begin and end dates from Utils.GetTime as year, month and day,
                // each followed by a localized unit suffix, with '--' between the two dates.
                string strSeason = DataManager.GetLanguage((int)eLanguage.E_LEAGUE_SEASON);
                System.DateTime dataTime = Utils.GetTime(leagueSys.m_nSeasonBeginSecond);
                int nStartBeginYear = dataTime.Year;
                int nStartBeginMonth = dataTime.Month;
                int nStartBeginDay = dataTime.Day;

                System.DateTime dataEndTime = Utils.GetTime(leagueSys.m_nSeasonEndSecond);
                int nStartEndYear = dataEndTime.Year;
                int nStartEndMonth = dataEndTime.Month;
                int nStartEndDay = dataEndTime.Day;
                uiMyRankDetail.text = string.Format(strSeason, leagueSys.m_nSeasonNum) +
                    nStartBeginYear.ToString() + DataManager.GetLanguage((int)eLanguage.CHINA_YEAR) +
                    nStartBeginMonth.ToString() + DataManager.GetLanguage((int)eLanguage.CHINA_MOUNTH) +
                    nStartBeginDay.ToString() + DataManager.GetLanguage((int)eLanguage.CHINA_DAY) + "--" +
                    nStartEndYear.ToString() + DataManager.GetLanguage((int)eLanguage.CHINA_YEAR) +
                    nStartEndMonth.ToString() + DataManager.GetLanguage((int)eLanguage.CHINA_MOUNTH) +
                    nStartEndDay.ToString() + DataManager.GetLanguage((int)eLanguage.CHINA_DAY);
            }
        }

        if (openLeagueFlag)
        {

            // Both objects must be found for either to be toggled, which keeps them mutually
            // exclusive.
            if (null != LeagueScorllView && null != LabelNoLeague)
            {
                LeagueScorllView.SetActive(true);
                LabelNoLeague.SetActive(false);
            }

            // Highlights the tab of the player's current league without sending a request; an id
            // outside the five league types leaves the earlier highlight.
            switch (leagueSys.m_nLeagueId)
            {
                case (int)eLeagueType.E_League_Super:
                    {
                        ClickBtnTitel(eLeagueType.E_League_Super);
                    }
                    break;
                case (int)eLeagueType.E_League_First:
                    {
                        ClickBtnTitel(eLeagueType.E_League_First);
                    }
                    break;
                case (int)eLeagueType.E_League_Second:
                    {
                        ClickBtnTitel(eLeagueType.E_League_Second);
                    }
                    break;
                case (int)eLeagueType.E_League_Third:
                    {
                        ClickBtnTitel(eLeagueType.E_League_Third);
                    }
                    break;
                case (int)eLeagueType.E_League_Amateur:
                    {
                        ClickBtnTitel(eLeagueType.E_League_Amateur);
                    }
                    break;
            }

            // Group list first, then the day tab. The switch maps m_nWeekId Monday to Sunday onto
            // the buttons Day1 to Day6 and Day57, and only moves the highlight.
            RestCurTeamNumScrollView(leagueSys);

            switch (leagueSys.m_nWeekId)
            {
                case (int)eWeekType.E_Week_Monday:
                    {
                        GameObject DayWeek = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Day1");
                        if (null != DayWeek)
                        {
                            OnRefreshWeekTypeBtnClick(DayWeek);
                        }
                    }
                    break;
                case (int)eWeekType.E_Week_Tuesday:
                    {
                        GameObject DayWeek = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Day2");
                        if (null != DayWeek)
                        {
                            OnRefreshWeekTypeBtnClick(DayWeek);
                        }
                    }
                    break;
                case (int)eWeekType.E_Week_Wednesday:
                    {
                        GameObject DayWeek = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Day3");
                        if (null != DayWeek)
                        {
                            OnRefreshWeekTypeBtnClick(DayWeek);
                        }
                    }
                    break;
                case (int)eWeekType.E_Week_Thursday:
                    {
                        GameObject DayWeek = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Day4");
                        if (null != DayWeek)
                        {
                            OnRefreshWeekTypeBtnClick(DayWeek);
                        }
                    }
                    break;
                case (int)eWeekType.E_Week_Friday:
                    {
                        GameObject DayWeek = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Day5");
                        if (null != DayWeek)
                        {
                            OnRefreshWeekTypeBtnClick(DayWeek);
                        }
                    }
                    break;
                case (int)eWeekType.E_Week_Saturday:
                    {
                        GameObject DayWeek = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Day6");
                        if (null != DayWeek)
                        {
                            OnRefreshWeekTypeBtnClick(DayWeek);
                        }
                    }
                    break;
                case (int)eWeekType.E_Week_Sunday:
                    {
                        GameObject DayWeek = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Day57");
                        if (null != DayWeek)
                        {
                            OnRefreshWeekTypeBtnClick(DayWeek);
                        }
                    }
                    break;
            }

            // Group and turn captions. OnPageClick overwrites LabelCurDiseText again whenever the
            // battle scroll view centres a page.
            UILabel uiMyTeamIndex = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelCurTeamInfo");
            if (null != uiMyTeamIndex)
            {
                uiMyTeamIndex.text = DataManager.GetLanguage((int)eLanguage.FIELD_TEAM_WEEK_PK) + leagueSys.m_nGroupId.ToString();
            }

            UILabel uiMyTeamMatcheTime = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelMatcheTimes");
            if (null != uiMyTeamMatcheTime)
            {
                uiMyTeamMatcheTime.text = leagueSys.m_strAMTime;
            }

            UILabel uiMyTeamMatcheEpisode = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelCurDiseText");
            if (null != uiMyTeamMatcheEpisode)
            {
                uiMyTeamMatcheEpisode.text = DataManager.GetLanguage((int)eLanguage.FIELD_TEAM_WEEK_PK) + leagueSys.m_nAMTurnNum.ToString() + DataManager.GetLanguage((int)eLanguage.CHINA_QI);
            }

            // Battle pages are rebuilt after the captions, and the ranking is drawn last.
            RestLeagueBattleScorllViewPanel();

            UpdateLeagueRankPanel();
        }
        else
        {
            if (null != LeagueScorllView && null != LabelNoLeague)
            {
                LeagueScorllView.SetActive(false);
                LabelNoLeague.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Public entry points that only rebuild the pop-up lists from data already stored in the
    /// league system; they send nothing.
    /// </summary>
    public void UpdateMyMatchPanel()
    {
        RestMyMatchScorllViewPanel();
    }

    public void UpdateMyGuessPanel()
    {
        RestMyGuessScorllViewPanel();
    }

    /// <summary>
    /// Rebuilds the league scroll view as two pages, CardsPage1 and CardsPage2, whose LabelType
    /// reads 1 and 2; OnPageClick uses that text to choose the AM or PM turn. Battles are then
    /// dealt to the pages in list order, and the view is recentred on page 1.
    /// </summary>
    public void RestLeagueBattleScorllViewPanel()
    {
        GameObject objScorllViewPanel = null;
        UIScorllViewEx uiScorllViewTemp = null;
        List<tagLeagueBattleInfor> objLeagueBattleInforTemp = null;

        if (null == Global.GetMainPlayer())
        {
            return;
        }
        LeagueMatchEntitySys leagueSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LEAGUE) as LeagueMatchEntitySys;
        if (null == leagueSys)
        {
            return;
        }

        objScorllViewPanel      = m_objCurrentPanelPanel;
        uiScorllViewTemp        = m_uiLeagueScorllViewTemp;
        objLeagueBattleInforTemp= leagueSys.itfListLeagueBattleInfor;
        // Old pages are removed before both new pages are cloned.
        uiScorllViewTemp.ClearAllItem();

        GameObject objOncePage1 = null;
        GameObject objOncePage2 = null;

        if (null == m_objPageTemp)
        {
            return;
        }

        objOncePage1 = Instantiate(m_objPageTemp) as GameObject;
        objOncePage1.name = "CardsPage1";
        objOncePage1.SetActive(true);
        uiScorllViewTemp.AddItem(objOncePage1);
        UILabel uiIndex = GuiMgr.GetComponentOnParent<UILabel>(objOncePage1, "LabelType");
        if (null != uiIndex)
        {
            uiIndex.text = "1";
        }

        if (null == objOncePage1)
        {
            objOncePage1 = GuiMgr.GetSingel().GetPanelObj(uiScorllViewTemp.gameObject, this.strPageName);
        }

        if (null == objOncePage1)
        {
            return;
        }


        if (null == m_objPageTemp)
        {
            return;
        }

        objOncePage2 = Instantiate(m_objPageTemp) as GameObject;
        objOncePage2.name = "CardsPage2";
        objOncePage2.SetActive(true);
        uiScorllViewTemp.AddItem(objOncePage2);
        UILabel uiIndex2 = GuiMgr.GetComponentOnParent<UILabel>(objOncePage2, "LabelType");
        if (null != uiIndex2)
        {
            uiIndex2.text = "2";
        }

        if (null == objOncePage2)
        {
            objOncePage2 = GuiMgr.GetSingel().GetPanelObj(uiScorllViewTemp.gameObject, this.strPageName);
        }

        if (null == objOncePage2)
        {
            return;
        }

        // The first m_nAMBattleNum battles go to page 1 and the rest to page 2. E.g. with
        // m_nAMBattleNum = 4 and six battles, indices 0-3 land on page 1 and 4-5 on page 2. nIndex
        // keeps counting across both pages, so row names stay unique.
        if (objLeagueBattleInforTemp.Count > 0)
        {
            int nIndex = 0;
            foreach (tagLeagueBattleInfor itf in objLeagueBattleInforTemp)
            {
                if (nIndex < leagueSys.m_nAMBattleNum)
                {
                    AddBattelItem(itf, nIndex++, uiScorllViewTemp, objOncePage1);
                }
                else
                {
                    AddBattelItem(itf, nIndex++, uiScorllViewTemp, objOncePage2);
                }
            }
        }

        // LayOut must run before Recenter, because centring uses the page positions that LayOut
        // computes.
        uiScorllViewTemp.LayOut();
        UICenterOnChildEx uiCenterOnChild = uiScorllViewTemp.ObjGrid.GetComponent<UICenterOnChildEx>();
        if (null != uiCenterOnChild)
        {
            uiCenterOnChild.Recenter(objOncePage1);
        }

    }

    /// <summary>
    /// Clones a battle row and parents it into the page's GridPage rather than into the scroll
    /// view, so the page scrolls as one item. Setting transform.parent keeps world scale, so
    /// localScale is reset to one afterwards. repositionNow asks the grid to re-lay its rows.
    /// </summary>
    private void AddBattelItem(tagLeagueBattleInfor objBattle, int nIndex, UIScorllViewEx uiScorllView, GameObject objPage)
    {
        GameObject objOnceBattle = Instantiate(m_objItemTemp) as GameObject;
        if (null != objOnceBattle)
        {
            objOnceBattle.name = "LeagueBattle" + nIndex.ToString();
            objOnceBattle.SetActive(true);

            UIGridEx uiGrid = GuiMgr.GetComponentOnParent<UIGridEx>(objPage, "GridPage");
            if (null != uiGrid)
            {
                objOnceBattle.transform.parent = uiGrid.gameObject.transform;
                objOnceBattle.transform.localScale = Vector3.one;

                uiGrid.repositionNow = true;
            }

            UpdataLeagueBattleItemPropert(objBattle, objOnceBattle);
        }
    }

    /// <summary>
    /// Fills the row's round number and both teams' logos and names, then shows parts by battle
    /// state. Unmatched rows get the VS sprite and a guess button; finished rows get the score and
    /// a video button; empty rounds get only the VS sprite. Any other state keeps the template's
    /// defaults.
    /// </summary>
    void UpdataLeagueBattleItemPropert(tagLeagueBattleInfor objBattle, GameObject objLeagueBattleItem)
    {
        UILabel uiCurRoundNum = GuiMgr.GetComponentOnParent<UILabel>(objLeagueBattleItem, "LabelRoundNum");
        if (null != uiCurRoundNum)
        {
            uiCurRoundNum.text = objBattle.nRoundNum.ToString();
        }

        UITexture uiTeamIcon1 = GuiMgr.GetComponentOnParent<UITexture>(objLeagueBattleItem, "SpriteHeadPhoto1");
        if (null != uiTeamIcon1)
        {
            GuiMgr.SetTeamIconTexture(ref uiTeamIcon1, objBattle.strAttackPlayerLogo);
        }

        UILabel uiTeamName1 = GuiMgr.GetComponentOnParent<UILabel>(objLeagueBattleItem, "LabelUserName1");
        if (null != uiTeamName1)
        {
            uiTeamName1.text = objBattle.strAttackPlayerName;
        }

        UITexture uiTeamIcon2 = GuiMgr.GetComponentOnParent<UITexture>(objLeagueBattleItem, "SpriteHeadPhoto2");
        if (null != uiTeamIcon2)
        {
            GuiMgr.SetTeamIconTexture(ref uiTeamIcon2, objBattle.strPassivePlayerLogo);
        }

        UILabel uiTeamName2 = GuiMgr.GetComponentOnParent<UILabel>(objLeagueBattleItem, "LabelUserName2");
        if (null != uiTeamName2)
        {
            uiTeamName2.text = objBattle.strPassivePlayerName;
        }

        if (objBattle.eBattleType == eBattleInforType.E_Battle_INFOR_UNMATCH)
        {
            GameObject objCurrentLabelVs = GuiMgr.GetSingel().GetPanelObj(objLeagueBattleItem, "SpriteVS");
            if (null != objCurrentLabelVs)
            {
                objCurrentLabelVs.SetActive(true);
            }


            // ButtonUnLock is shown first and swapped for ButtonGuess only when both are found, so
            // a row template without ButtonGuess keeps ButtonUnLock visible.
            GameObject objMatchButton = GuiMgr.GetSingel().GetPanelObj(objLeagueBattleItem, "ButtonUnLock");
            if (null != objMatchButton)
            {
                objMatchButton.SetActive(true);
            }

            GameObject objGuessButton = GuiMgr.GetSingel().GetPanelObj(objLeagueBattleItem, "ButtonGuess");
            if (null != objGuessButton && null != objMatchButton)
            {
                objGuessButton.SetActive(true);
                objMatchButton.SetActive(false);
            }
        }
        else if (objBattle.eBattleType == eBattleInforType.E_Battle_INFOR_MATCH)
        {
            GameObject uiLabelScore = GuiMgr.GetSingel().GetPanelObj(objLeagueBattleItem, "LabelAttackScore");
            if (null != uiLabelScore)
            {
                uiLabelScore.SetActive(true);
            }

            UILabel uiLabeAttacklScore = GuiMgr.GetComponentOnParent<UILabel>(objLeagueBattleItem, "LabelAttackScore");
            if (null != uiLabeAttacklScore)
            {
                // The score reads 'nScore1 : nScore2'; e.g. 3 and 1 give '3 : 1'.
                uiLabeAttacklScore.text = objBattle.nScore1.ToString() + " : " + objBattle.nScore2.ToString();
            }

            GameObject objMatchButton = GuiMgr.GetSingel().GetPanelObj(objLeagueBattleItem, "ButtonUnLock");
            if (null != objMatchButton)
            {
                objMatchButton.SetActive(false);
            }

            GameObject objAttachButton = GuiMgr.GetSingel().GetPanelObj(objLeagueBattleItem, "AttachVideo");
            if (null != objAttachButton)
            {
                objAttachButton.SetActive(true);
                // The battle id is stored in a label inside AttachVideo. OnLookBattleVideoBtnClick
                // reads it back from the clicked button, so the label name must match in both
                // places.
                UILabel uiBattleId = GuiMgr.GetComponentOnParent<UILabel>(objAttachButton, "LabelBattleId");
                if (null != uiBattleId)
                {
                    uiBattleId.text = objBattle.nBattleFieldId.ToString();
                }
            }
        }
        else if (objBattle.eBattleType == eBattleInforType.E_Battle_INFOR_ROUNDNULL)
        {
            GameObject objCurrentLabelVs = GuiMgr.GetSingel().GetPanelObj(objLeagueBattleItem, "SpriteVS");
            if (null != objCurrentLabelVs)
            {
                objCurrentLabelVs.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Moves the league-tab highlight without sending anything. A highlighted tab has 'z' appended
    /// to its SpriteBackgroundLight sprite name and its SpriteBackgroundClick hidden; the previous
    /// tab has both undone. Clicking the tab already held in m_objBtnLastClickLeague does nothing.
    /// </summary>
    void OnRefreshLeagueTypeBtnClick(GameObject objBtn)
    {
        if (null != m_objBtnLastClickLeague && m_objBtnLastClickLeague == objBtn)
        {
            return;
        }

        if (null != m_objBtnLastClickLeague)
        {
            UISprite uiLastClickLeageLight = GuiMgr.GetComponentOnParent<UISprite>(m_objBtnLastClickLeague, "SpriteBackgroundLight");
            if (null != uiLastClickLeageLight)
            {
                // Replace strips every 'z' in the name, not only the suffix, so base sprite names
                // in this group must contain no 'z' for the original name to come back. E.g.
                // 'tab1z' → 'tab1'.
                uiLastClickLeageLight.spriteName = uiLastClickLeageLight.spriteName.Replace("z", string.Empty);
            }
            GameObject objSpriteLastClick = GuiMgr.GetSingel().GetPanelObj(m_objBtnLastClickLeague, "SpriteBackgroundClick");
            if (null != uiLastClickLeageLight)
            {
                objSpriteLastClick.SetActive(true);
            }
        }

        UISprite uiCurrentLight = GuiMgr.GetComponentOnParent<UISprite>(objBtn, "SpriteBackgroundLight");
        if (null != uiCurrentLight)
        {
            uiCurrentLight.spriteName = uiCurrentLight.spriteName + "z";
        }


        GameObject objSpriteClick = GuiMgr.GetSingel().GetPanelObj(objBtn, "SpriteBackgroundClick");
        if (null != objSpriteClick)
        {
            objSpriteClick.SetActive(false);
        }


        m_objBtnLastClickLeague = objBtn;
    }

    /// <summary>
    /// Clicking a league tab first closes the My Match view if it had replaced the centre panel. It
    /// then moves the highlight the way OnRefreshLeagueTypeBtnClick does, resets the group label to
    /// 1 and the day tab to Day1, and sends LeagueChangeTypeMsg for the league on the button,
    /// passing OnChangeTypeCallBack to redraw.
    /// </summary>
    void OnLeagueTypeBtnClick(GameObject objBtn)
    {
        GameObject objCenterPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "CenterPanel");
        // This runs before the repeat-click check, so clicking the current tab again still leaves
        // the My Match view.
        if (null != objCenterPanel && !objCenterPanel.activeSelf &&
            m_objMyMatchPanel.activeSelf)
        {
            m_uiMyMatchScorllViewTemp.ClearAllItem();
            m_objMyMatchPanel.SetActive(false);
            objCenterPanel.SetActive(true);
        }

        if (null != m_objBtnLastClickLeague && m_objBtnLastClickLeague == objBtn)
        {
            return;
        }

        if (null != m_objBtnLastClickLeague)
        {
            UISprite uiLastClickLeageLight = GuiMgr.GetComponentOnParent<UISprite>(m_objBtnLastClickLeague, "SpriteBackgroundLight");
            if (null != uiLastClickLeageLight)
            {
                uiLastClickLeageLight.spriteName = uiLastClickLeageLight.spriteName.Replace("z", string.Empty);
            }
            GameObject objSpriteLastClick = GuiMgr.GetSingel().GetPanelObj(m_objBtnLastClickLeague, "SpriteBackgroundClick");
            if (null != uiLastClickLeageLight)
            {
                objSpriteLastClick.SetActive(true);
            }
        }

        UISprite uiCurrentLight = GuiMgr.GetComponentOnParent<UISprite>(objBtn, "SpriteBackgroundLight");
        if (null != uiCurrentLight)
        {
            uiCurrentLight.spriteName = uiCurrentLight.spriteName + "z";
        }


        GameObject objSpriteClick = GuiMgr.GetSingel().GetPanelObj(objBtn, "SpriteBackgroundClick");
        if (null != objSpriteClick)
        {
            objSpriteClick.SetActive(false);
        }


        m_objBtnLastClickLeague = objBtn;

        if (null == Global.GetMainPlayer())
        {
            return;
        }
        LeagueMatchEntitySys leagueSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LEAGUE) as LeagueMatchEntitySys;
        if (null == leagueSys)
        {
            return;
        }

        UILabel uiLabeButtontext = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelButtonText");
        UILabel uiLabelTeamIndex = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelTeamValue");
        if (null != uiLabelTeamIndex)
        {
            // Changing league restarts at group 1; OnChangeGroupBtnClick steps from this label's
            // value.
            uiLabelTeamIndex.text = "1";
        }

        GameObject objBtnWeek = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Day1");
        if (null != objBtn)
        {
            OnRefreshWeekTypeBtnClick(objBtnWeek);
        }


        UILabel uiLabelWeek = GuiMgr.GetComponentOnParent<UILabel>(objBtnWeek, "DayValue");
        // LabelButtonText must hold the league id as an integer, since Int32.Parse throws on
        // anything else.
        leagueSys.LeagueChangeTypeMsg(System.Int32.Parse(uiLabeButtontext.text), OnChangeTypeCallBack);
    }

    /// <summary>
    /// Shared callback for league and group changes; it always redraws as a league member.
    /// </summary>
    public void OnChangeTypeCallBack()
    {
        UpdateMainPanel(true);
    }

    /// <summary>
    /// Steps the group shown in LabelTeamValue. A button whose LabelType is 1 adds one while the
    /// value is below m_nGroupLength; one whose LabelType is 0 subtracts one while the value is
    /// above 1. Each step resets the day tab to Day1 and sends LeagueChangeGroupTypeMsg with the
    /// current league and the new group. E.g. m_nGroupLength 5 and label 5: 'next' sends nothing.
    /// </summary>
    void OnChangeGroupBtnClick(GameObject objBtn)
    {
        if (null == Global.GetMainPlayer())
        {
            return;
        }
        LeagueMatchEntitySys leagueSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LEAGUE) as LeagueMatchEntitySys;
        if (null == leagueSys)
        {
            return;
        }

        UILabel uiLabelTeamIndex = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelTeamValue");
        UILabel uiChangeLabel = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelType");

        if (null != uiChangeLabel)
        {
            if (uiChangeLabel.text == "1")
            {
                if (null != uiLabelTeamIndex)
                {
                    if (System.Int32.Parse( uiLabelTeamIndex.text) < leagueSys.m_nGroupLength)
                    {
                        uiLabelTeamIndex.text = (System.Int32.Parse(uiLabelTeamIndex.text) + 1).ToString();

                        GameObject objBtnWeek = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Day1");
                        if (null != objBtn)
                        {
                            OnRefreshWeekTypeBtnClick(objBtnWeek);
                        }

                        UILabel uiLabelWeek = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "DayValue");

                        leagueSys.LeagueChangeGroupTypeMsg(leagueSys.m_nLeagueId, System.Int32.Parse(uiLabelTeamIndex.text), OnChangeTypeCallBack);
                    }
                }
            }
            else if (uiChangeLabel.text == "0")
            {
                if (null != uiLabelTeamIndex)
                {
                    if (System.Int32.Parse(uiLabelTeamIndex.text) > 1)
                    {
                        uiLabelTeamIndex.text = (System.Int32.Parse(uiLabelTeamIndex.text) - 1).ToString();

                        GameObject objBtnWeek = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Day1");
                        if (null != objBtn)
                        {
                            OnRefreshWeekTypeBtnClick(objBtnWeek);
                        }

                        UILabel uiLabelWeek = GuiMgr.GetComponentOnParent<UILabel>(objBtnWeek, "DayValue");

                        leagueSys.LeagueChangeGroupTypeMsg(leagueSys.m_nLeagueId, System.Int32.Parse(uiLabelTeamIndex.text), OnChangeTypeCallBack);
                    }
                }
            }

        }

    }

    /// <summary>
    /// Moves the day-tab highlight only. Day tabs use the opposite convention to league tabs: the
    /// selected tab shows SpriteBackgroundClick and hides SpriteBg. Clicking the tab already held
    /// does nothing.
    /// </summary>
    void OnRefreshWeekTypeBtnClick(GameObject objBtn)
    {
        if (null != m_objBtnLastClickWeek && m_objBtnLastClickWeek == objBtn)
        {
            return;
        }

        if (null != m_objBtnLastClickWeek)
        {
            GameObject objSpriteLastClick = GuiMgr.GetSingel().GetPanelObj(m_objBtnLastClickWeek, "SpriteBackgroundClick");
            if (null != objSpriteLastClick)
            {
                objSpriteLastClick.SetActive(false);
            }

            GameObject objSpriteBg = GuiMgr.GetSingel().GetPanelObj(m_objBtnLastClickWeek, "SpriteBg");
            if (null != objSpriteBg)
            {
                objSpriteBg.SetActive(true);
            }
        }

        GameObject objSpriteClick = GuiMgr.GetSingel().GetPanelObj(objBtn, "SpriteBackgroundClick");
        if (null != objSpriteClick)
        {
            objSpriteClick.SetActive(true);
        }

        GameObject objCurrbg = GuiMgr.GetSingel().GetPanelObj(objBtn, "SpriteBg");
        if (null != objCurrbg)
        {
            objCurrbg.SetActive(false);
        }

        m_objBtnLastClickWeek = objBtn;
    }

    /// <summary>
    /// A user's day click. It ignores the tab already selected, moves the highlight, then sends
    /// LeagueChangeWeekTypeMsg with the current league, the current group and the day number from
    /// the tab's DayValue label, which must parse as an integer.
    /// </summary>
    void OnWeekTypeBtnClick(GameObject objBtn)
    {
        if (null != m_objBtnLastClickWeek && m_objBtnLastClickWeek == objBtn)
        {
            return;
        }

        OnRefreshWeekTypeBtnClick(objBtn);

        if (null == Global.GetMainPlayer())
        {
            return;
        }
        LeagueMatchEntitySys leagueSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LEAGUE) as LeagueMatchEntitySys;
        if (null == leagueSys)
        {
            return;
        }

        UILabel uiLabelWeek = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "DayValue");
        leagueSys.LeagueChangeWeekTypeMsg(leagueSys.m_nLeagueId, leagueSys.m_nGroupId, System.Int32.Parse(uiLabelWeek.text),
            OnChangeWeekTypeCallBack);
    }
    public void OnChangeWeekTypeCallBack()
    {
        UpdateMainPanel(true);
    }

    /// <summary>
    /// Fills eight fixed rows, RankItem1 to RankItem8, from itfListLeagueRankInfor in order. Rows
    /// beyond the list get an empty name and empty points but are still shown; the loop stops at
    /// the first row object that cannot be found. E.g. three entries → rows 1-3 filled, rows 4-8
    /// blank.
    /// </summary>
    public void UpdateLeagueRankPanel()
    {
        if (null == Global.GetMainPlayer())
        {
            return;
        }
        LeagueMatchEntitySys leagueSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LEAGUE) as LeagueMatchEntitySys;
        if (null == leagueSys)
        {
            return;
        }

        for (int i = 0; i < 8; ++i)
        {
            GameObject objOnceRank = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "RankItem" + (i + 1).ToString());
            if (null == objOnceRank)
            {
                return;
            }

            tagLeagueRankInfor itfInfor = null;
                
            if (i < leagueSys.itfListLeagueRankInfor.Count)
            {
                itfInfor = leagueSys.itfListLeagueRankInfor[i];
            }

            UILabel uiRankUserName = GuiMgr.GetComponentOnParent<UILabel>(objOnceRank, "LabelName");
            if (null != uiRankUserName)
            {
                uiRankUserName.text = (null == itfInfor ? string.Empty : itfInfor.LeagueUserName.ToString());
            }

            UILabel uiRankIntegral = GuiMgr.GetComponentOnParent<UILabel>(objOnceRank, "LabelIntegral");
            if (null != uiRankIntegral)
            {
                uiRankIntegral.text = (null == itfInfor ? string.Empty : itfInfor.LeagueIntegration.ToString());
            }

            objOnceRank.SetActive(true);
        }
    }

    /// <summary>
    /// Rebuilds the My Match list from itfListMyMatchInfor. When the list is empty, the NoHasData
    /// marker is shown instead; items are numbered from 1.
    /// </summary>
    public void RestMyMatchScorllViewPanel()
    {
        GameObject objScorllViewPanel = null;
        UIScorllViewEx uiScorllViewTemp = null;
        List<tagMyMatchInfor> objMyMatchInforTemp = null;

        if (null == Global.GetMainPlayer())
        {
            return;
        }
        LeagueMatchEntitySys leagueSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LEAGUE) as LeagueMatchEntitySys;
        if (null == leagueSys)
        {
            return;
        }

        objScorllViewPanel      = m_objMyMatchPanel;
        uiScorllViewTemp        = m_uiMyMatchScorllViewTemp;
        objMyMatchInforTemp     = leagueSys.itfListMyMatchInfor;
        uiScorllViewTemp.ClearAllItem();


        GameObject objNoHasData     = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "NoHasData");
        if (objMyMatchInforTemp.Count > 0)
        {
            if (null != objNoHasData)
            {
                objNoHasData.SetActive(false);
            }

            int nIndex = 1;
            foreach (tagMyMatchInfor itf in objMyMatchInforTemp)
            {
                AddMyMatchItem(itf, nIndex++, uiScorllViewTemp);
            }
        }
        else
        {
            if (null != objNoHasData)
            {
                objNoHasData.SetActive(true);
            }
        }

        uiScorllViewTemp.LayOut();
    }

    /// <summary>
    /// Clones one My Match row, fills it and adds it straight to the scroll view. nIndex only names
    /// it LeagueBattle{n}; e.g. the third entry becomes LeagueBattle3.
    /// </summary>
    void AddMyMatchItem(tagMyMatchInfor objMyMatch, int nIndex, UIScorllViewEx uiScorllView)
    {
        GameObject objOncePage = null;

        int nMainPage = (nIndex - 1) / m_nMaxNumOfMyMatchPage + 1;
        string strPageName = "CardsPage" + nMainPage.ToString();


        GameObject objOnceMyMatch = Instantiate(m_objMyMatchItemTemp) as GameObject;
        if (null != objOnceMyMatch)
        {
            objOnceMyMatch.name = "LeagueBattle" + nIndex.ToString();
            objOnceMyMatch.SetActive(true);
            // Filled before AddItem, so the scroll view receives a finished row.
            UpdataMyMatchItemPropert(objMyMatch, objOnceMyMatch);
            uiScorllView.AddItem(objOnceMyMatch);
        }
    }

    /// <summary>
    /// Sets the league caption from a token string chosen by league type; E_League_NONE has its own
    /// token, and an unlisted type keeps the template text. It then either shows LabelNoMatch for
    /// an empty round or fills turn, logos, names, score and battle id.
    /// </summary>
    void UpdataMyMatchItemPropert(tagMyMatchInfor objMyMatch, GameObject objMyMatchItem)
    {
        UILabel uiLeagueName = GuiMgr.GetComponentOnParent<UILabel>(objMyMatchItem, "LabelLeagueName");
        if (null != uiLeagueName)
        {
            switch (objMyMatch.nLeagueType)
            {
                case (int)eLeagueType.E_League_Super:
                    {
                        uiLeagueName.text = "@{4943}@";
                    }
                    break;
                case (int)eLeagueType.E_League_First:
                    {
                        uiLeagueName.text = "@{4944}@";
                    }
                    break;
                case (int)eLeagueType.E_League_Second:
                    {
                        uiLeagueName.text = "@{4945}@";
                    }
                    break;
                case (int)eLeagueType.E_League_Third:
                    {
                        uiLeagueName.text = "@{4946}@";
                    }
                    break;
                case (int)eLeagueType.E_League_Amateur:
                    {
                        uiLeagueName.text = "@{4947}@";
                    }
                    break;
                case (int)eLeagueType.E_League_NONE:
                    {
                        uiLeagueName.text = "@{762}@";
                    }
                    break;
            }
        }

        if (objMyMatch.eBattleType == eBattleInforType.E_Battle_INFOR_ROUNDNULL)
        {
            GameObject uiLabelScore = GuiMgr.GetSingel().GetPanelObj(objMyMatchItem, "ScorllViewMatchItem");
            if (null != uiLabelScore)
            {
                uiLabelScore.SetActive(false);
            }

            GameObject objLabelNoMatch = GuiMgr.GetSingel().GetPanelObj(objMyMatchItem, "LabelNoMatch");
            if (null != objLabelNoMatch)
            {
                objLabelNoMatch.SetActive(true);
            }
        }
        else
        {
            UILabel uiEpisode = GuiMgr.GetComponentOnParent<UILabel>(objMyMatchItem, "LabelSomeOnceTitle");
            if (null != uiEpisode)
            {
                string strSomeOnceTitle = DataManager.GetLanguage((int)eLanguage.FIELD_MY_MATCH_WEEK_PK);
                // The localized template receives the turn number as its {0} argument.
                uiEpisode.text = string.Format(strSomeOnceTitle, objMyMatch.nTurnNum.ToString());
            }

            UITexture uiTeamIcon1 = GuiMgr.GetComponentOnParent<UITexture>(objMyMatchItem, "SpriteHeadPhoto1");
            if (null != uiTeamIcon1)
            {
                GuiMgr.SetTeamIconTexture(ref uiTeamIcon1, objMyMatch.strAttackPlayerLogo);
            }

            UILabel uiTeamName1 = GuiMgr.GetComponentOnParent<UILabel>(objMyMatchItem, "LabelUserName1");
            if (null != uiTeamName1)
            {
                uiTeamName1.text = objMyMatch.strAttackPlayerName;
            }

            UILabel uiLabeAttacklScore = GuiMgr.GetComponentOnParent<UILabel>(objMyMatchItem, "LabelAttackScore");
            if (null != uiLabeAttacklScore)
            {
                uiLabeAttacklScore.text = objMyMatch.nScore1.ToString() + " : " + objMyMatch.nScore2.ToString();
            }

            UITexture uiTeamIcon2 = GuiMgr.GetComponentOnParent<UITexture>(objMyMatchItem, "SpriteHeadPhoto2");
            if (null != uiTeamIcon2)
            {
                GuiMgr.SetTeamIconTexture(ref uiTeamIcon2, objMyMatch.strPassivePlayerLogo);
            }

            UILabel uiTeamName2 = GuiMgr.GetComponentOnParent<UILabel>(objMyMatchItem, "LabelUserName2");
            if (null != uiTeamName2)
            {
                uiTeamName2.text = objMyMatch.strPassivePlayerName;
            }

            UILabel uiBattleId = GuiMgr.GetComponentOnParent<UILabel>(objMyMatchItem, "LabelBattleId");
            if (null != uiBattleId)
            {
                // nBattleFieldId is assigned to text directly, so here it is already a string,
                // unlike the integer id in the league battle rows.
                uiBattleId.text = objMyMatch.nBattleFieldId;
            }

        }

    }

    /// <summary>
    /// Rebuilds the My Guess list from itfListMyGuessInfor, numbering items from 1 so that
    /// AddMyGuessItem's page arithmetic starts on page 1. An empty list leaves the view cleared,
    /// with no empty-state marker.
    /// </summary>
    public void RestMyGuessScorllViewPanel()
    {
        GameObject objScorllViewPanel = null;
        UIScorllViewEx uiScorllViewTemp = null;
        List<tagMyGuessInfor> objMyGuessInforTemp = null;

        if (null == Global.GetMainPlayer())
        {
            return;
        }
        LeagueMatchEntitySys leagueSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LEAGUE) as LeagueMatchEntitySys;
        if (null == leagueSys)
        {
            return;
        }

        objScorllViewPanel = m_objMyMatchPanel;
        uiScorllViewTemp = m_uiMyGuessScorllViewTemp;
        objMyGuessInforTemp = leagueSys.itfListMyGuessInfor;
        uiScorllViewTemp.ClearAllItem();

        if (objMyGuessInforTemp.Count > 0)
        {
            int nIndex = 1;
            foreach (tagMyGuessInfor itf in objMyGuessInforTemp)
            {
                AddMyGuessItem(itf, nIndex++, uiScorllViewTemp);
            }
        }

        uiScorllViewTemp.LayOut();
    }

    /// <summary>
    /// Places a guess row into a CardsPage{n} page of six. Items 1, 7, 13 … clone a new page; the
    /// others find their page by name under the scroll view. E.g. nIndex 8 → page (8 - 1) / 6 + 1 =
    /// 2, found as CardsPage2. If no page is found, the row is skipped.
    /// </summary>
    void AddMyGuessItem(tagMyGuessInfor objMyGuess, int nIndex, UIScorllViewEx uiScorllView)
    {
        GameObject objOncePage = null;

        int nMainPage = (nIndex - 1) / m_nMaxNumOfMyGuessPage + 1;
        string strPageName = "CardsPage" + nMainPage.ToString();

        if (nIndex % m_nMaxNumOfMyGuessPage == 1)
        {
            if (null == m_objMyGuessPageTemp)
            {
                return;
            }
            objOncePage = Instantiate(m_objMyGuessPageTemp) as GameObject;
            objOncePage.name = strPageName;
            objOncePage.SetActive(true);
            uiScorllView.AddItem(objOncePage);
        }

        if (null == objOncePage)
        {
            objOncePage = GuiMgr.GetSingel().GetPanelObj(uiScorllView.gameObject, strPageName);
        }

        if (null == objOncePage)
        {
            return;
        }

        GameObject objOnceMyGuess = Instantiate(m_objMyGuessItemTemp) as GameObject;
        if (null != objOnceMyGuess)
        {
            objOnceMyGuess.name = "MyGuess" + nIndex.ToString();
            objOnceMyGuess.SetActive(true);


            UIGridEx uiGrid = GuiMgr.GetComponentOnParent<UIGridEx>(objOncePage, "GridPage");
            if (null != uiGrid)
            {
                objOnceMyGuess.transform.parent = uiGrid.gameObject.transform;
                objOnceMyGuess.transform.localScale = Vector3.one;
                // Position is reset along with scale, and the grid then places the row when
                // repositionNow is set.
                objOnceMyGuess.transform.localPosition = Vector3.zero;

                uiGrid.repositionNow = true;
            }

            UpdataMyGuessItemPropert(objMyGuess, objOnceMyGuess, nIndex);
        }
    }

    /// <summary>
    /// Alternates row colours by index parity: odd rows (1, 3, …) show SpriteRankRed and even rows
    /// show SpriteRankWhite.
    /// </summary>
    void UpdataMyGuessItemPropert(tagMyGuessInfor objMyGuess, GameObject objMyGuessItem, int index)
    {
        if (index % 2 == 0)
        {
            GameObject objrankWhite = GuiMgr.GetSingel().GetPanelObj(objMyGuessItem, "SpriteRankWhite");
            if (null != objrankWhite)
            {
                objrankWhite.SetActive(true);
            }
        }
        else
        {
            GameObject objRankRed = GuiMgr.GetSingel().GetPanelObj(objMyGuessItem, "SpriteRankRed");
            if (null != objRankRed)
            {
                objRankRed.SetActive(true);
            }
        }

        UILabel uiLeagueName = GuiMgr.GetComponentOnParent<UILabel>(objMyGuessItem, "LabelLeagueName");

        switch (objMyGuess.nLeagueType)
        {
            case (int)eLeagueType.E_League_Super:
                if (null != uiLeagueName)
                {
                    uiLeagueName.text = "@{4971}@";
                }
                break;
            case (int)eLeagueType.E_League_First:
                if (null != uiLeagueName)
                {
                    uiLeagueName.text = "@{4968}@";
                }
                break;
            case (int)eLeagueType.E_League_Second:
                if (null != uiLeagueName)
                {
                    uiLeagueName.text = "@{4969}@";
                }
                break;
            case (int)eLeagueType.E_League_Third:
                if (null != uiLeagueName)
                {
                    uiLeagueName.text = "@{4970}@";
                }
                break;
            case (int)eLeagueType.E_League_Amateur:
                if (null != uiLeagueName)
                {
                    uiLeagueName.text = "@{4967}@";
                }
                break;
        }

        UILabel uiLabelGroup = GuiMgr.GetComponentOnParent<UILabel>(objMyGuessItem, "LabelGroup");
        if (null != uiLabelGroup)
        {
            // The group caption joins the group, turn and round numbers, each followed by a token
            // string, with dashes between them, in that order.
            uiLabelGroup.text = objMyGuess.nGroupNum.ToString() + "@{4972}@-" + objMyGuess.nTurnNum.ToString() + "@{4973}@-" + objMyGuess.nRoundNum.ToString() + "@{4974}@";
        }

        UILabel uiLabelMatcheTime = GuiMgr.GetComponentOnParent<UILabel>(objMyGuessItem, "LabelMatcheTime");
        if (null != uiLabelMatcheTime)
        {
            uiLabelMatcheTime.text = objMyGuess.strBattleTime;
        }

        UILabel uiLabelMatcheTeam1 = GuiMgr.GetComponentOnParent<UILabel>(objMyGuessItem, "LabelMatcheTeam1");
        if (null != uiLabelMatcheTeam1)
        {
            uiLabelMatcheTeam1.text = objMyGuess.strAttackPlayerName;
        }

        UILabel uiLabelMatcheTeam2 = GuiMgr.GetComponentOnParent<UILabel>(objMyGuessItem, "LabelMatcheTeam2");
        if (null != uiLabelMatcheTeam2)
        {
            uiLabelMatcheTeam2.text = objMyGuess.strPassivePlayerName;
        }


        GameObject objMatcheTimes = GuiMgr.GetSingel().GetPanelObj(objMyGuessItem, "Score");
        GameObject objLabelGuessReward = GuiMgr.GetSingel().GetPanelObj(objMyGuessItem, "LabelGuessReward");
        // Result widgets change only when both Score and LabelGuessReward are found. An unmatched
        // battle hides both, a finished one fills scores and reward text, and other states keep
        // the template.
        if (null != objMatcheTimes && null != objLabelGuessReward)
        {
            if (objMyGuess.eBattleType == eBattleInforType.E_Battle_INFOR_UNMATCH)
            {

                objMatcheTimes.SetActive(false);
                objLabelGuessReward.SetActive(false);
            }
            else if (objMyGuess.eBattleType == eBattleInforType.E_Battle_INFOR_MATCH)
            {
                UILabel uiLabelScore1 = GuiMgr.GetComponentOnParent<UILabel>(objMyGuessItem, "LabelScore1");
                if (null != uiLabelScore1)
                {
                    uiLabelScore1.text = objMyGuess.nScore1.ToString();
                }

                UILabel uiLabelScore2 = GuiMgr.GetComponentOnParent<UILabel>(objMyGuessItem, "LabelScore2");
                if (null != uiLabelScore2)
                {
                    uiLabelScore2.text = objMyGuess.nScore2.ToString();
                }

                UILabel uiLabelGuessReward2 = GuiMgr.GetComponentOnParent<UILabel>(objMyGuessItem, "LabelGuessReward");
                if (null != uiLabelGuessReward2)
                {
                    uiLabelGuessReward2.text = objMyGuess.strGuessAward;
                }
            }
        }


        // Odds and stake are shown exactly as the strings stored in the guess record; only the
        // guess panel converts odds to a number.
        UILabel uiLabelGuessOdds = GuiMgr.GetComponentOnParent<UILabel>(objMyGuessItem, "LabelGuessOdds");
        if (null != uiLabelGuessOdds)
        {
            uiLabelGuessOdds.text = objMyGuess.strGuessPay;
        }


        UILabel uiLabelGuessSum = GuiMgr.GetComponentOnParent<UILabel>(objMyGuessItem, "LabelGuessSum");
        if (null != uiLabelGuessSum)
        {
            uiLabelGuessSum.text = objMyGuess.strGuessMoney;
        }
    }

    /// <summary>
    /// Opens the My Match view. It requests the player's match data, swaps CenterPanel for
    /// m_objMyMatchPanel, and puts this button into the league-tab highlight group so no league tab
    /// stays lit. Clicking it again while it holds the highlight does nothing; UpdateMyMatchPanel
    /// draws the list.
    /// </summary>
    void OnMyMatchBtnClick(GameObject objBtn)
    {
        if (null != m_objBtnLastClickLeague && m_objBtnLastClickLeague == objBtn)
        {
            return;
        }

        if (null == Global.GetMainPlayer())
        {
            return;
        }
        LeagueMatchEntitySys leagueSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LEAGUE) as LeagueMatchEntitySys;
        if (null == leagueSys)
        {
            return;
        }

        leagueSys.SendInitMyMatchMsg();

        GameObject objCenterPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "CenterPanel");
        if (null != objCenterPanel && objCenterPanel.activeSelf &&
            !m_objMyMatchPanel.activeSelf)
        {
            m_objMyMatchPanel.SetActive(true);
            objCenterPanel.SetActive(false);
        }

        if (null != m_objBtnLastClickLeague)
        {
            UISprite uiLastClickLeageLight = GuiMgr.GetComponentOnParent<UISprite>(m_objBtnLastClickLeague, "SpriteBackgroundLight");
            if (null != uiLastClickLeageLight)
            {
                uiLastClickLeageLight.spriteName = uiLastClickLeageLight.spriteName.Replace("z", string.Empty);
            }
            GameObject objSpriteLastClick = GuiMgr.GetSingel().GetPanelObj(m_objBtnLastClickLeague, "SpriteBackgroundClick");
            if (null != uiLastClickLeageLight)
            {
                objSpriteLastClick.SetActive(true);
            }
        }

        UISprite uiCurrentLight = GuiMgr.GetComponentOnParent<UISprite>(objBtn, "SpriteBackgroundLight");
        if (null != uiCurrentLight)
        {
            uiCurrentLight.spriteName = uiCurrentLight.spriteName + "z";
        }


        GameObject objSpriteClick = GuiMgr.GetSingel().GetPanelObj(objBtn, "SpriteBackgroundClick");
        if (null != objSpriteClick)
        {
            objSpriteClick.SetActive(false);
        }


        m_objBtnLastClickLeague = objBtn;
    }

    void OnMyMatchBtnCloseClick(GameObject objBtn)
    {
        m_objMyMatchPanel.SetActive(false);
    }

    /// <summary>
    /// Requests guess data and shows the My Guess panel, looking the panel up again if it was never
    /// cached. OpenTitel(6) takes this same path.
    /// </summary>
    void OnMyGuessBtnClick(GameObject objBtn)
    {
        if (null == Global.GetMainPlayer())
        {
            return;
        }
        LeagueMatchEntitySys leagueSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LEAGUE) as LeagueMatchEntitySys;
        if (null == leagueSys)
        {
            return;
        }

        leagueSys.SendInitMyGuessMsg();

        if (null == m_objMyGuessPanel)
        {
            m_objMyGuessPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "MyGuessPanel");
        }
        m_objMyGuessPanel.SetActive(true);
    }

    void OnMyGuessBtnCloseClick(GameObject objBtn)
    {
        m_objMyGuessPanel.SetActive(false);
    }

    /// <summary>
    /// Switches to the rules screen: RuleAndAwardAnchor is shown, this anchor is hidden, and the
    /// rules panel is told it came from LeagueMatchAnchor and should open on the league-rule page.
    /// Nothing changes if the rules panel component is not found.
    /// </summary>
    void OnRuleAndAwardBtnClick(GameObject objBtn)
    {
        GameObject rulePanel = GuiMgr.GetSingel().ShowPanelObj("RuleAndAwardAnchor", true);
        if(rulePanel != null)
        {
            RuleAndAwardPanel rApanel = GuiMgr.GetComponentOnParent<RuleAndAwardPanel>(rulePanel, "RuleAndAwardPanel");
            if(rApanel != null)
            {
                GuiMgr.GetSingel().ShowPanelObj("LeagueMatchAnchor", false, false);
                GuiMgr.GetSingel().ShowPanelObj("RuleAndAwardAnchor", true);
                rApanel.itfFromPlaneName = "LeagueMatchAnchor";
                rApanel.itfFirstShowPlaneType = eRuleAndAwardPanelType.E_RULE_AWARD_PANEL_LEAGUE_RULE;
            }
        }
    }

    void OnRuleAndAwardBtnCloseClick(GameObject objBtn)
    {
        m_objRuleAndAwardPanel.SetActive(false);
    }

    /// <summary>
    /// Reads the battle id that UpdataLeagueBattleItemPropert stored in the clicked button's
    /// LabelBattleId and sends it as text.
    /// </summary>
    void OnLookBattleVideoBtnClick(GameObject objBtn)
    {
        UILabel uiBattleId = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelBattleId");
        if (null != uiBattleId)
        {
            LeagueMatchEntitySys leagueSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LEAGUE) as LeagueMatchEntitySys;
            if (null != leagueSys)
            {
                leagueSys.SendLookBattleVideoMsg(uiBattleId.text);
            }
        }
    }

    /// <summary>
    /// Starts a guess. The turn number comes from LabelCurDiseInfo, which OnPageClick fills for the
    /// centred page, and the round comes from the battle row's LabelRoundNum; both must be integer
    /// text. The round is kept in m_RoundNum because the submit step reads the turn from the label
    /// again but has no row to read the round from.
    /// </summary>
    void OnGuessBtnClick(GameObject objBtn)
    {
        if (null == Global.GetMainPlayer())
        {
            return;
        }
        LeagueMatchEntitySys leagueSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LEAGUE) as LeagueMatchEntitySys;
        if (null == leagueSys)
        {
            return;
        }

        UILabel uiCurDiseNum    = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelCurDiseInfo");
        UILabel uiRoundNum      = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelRoundNum");

        if (null != uiRoundNum && null != uiCurDiseNum)
        {
            leagueSys.SendInitGuessPanelMsg(System.Int32.Parse( uiCurDiseNum.text), System.Int32.Parse( uiRoundNum.text));
        }

        m_RoundNum = System.Int32.Parse(uiRoundNum.text);
    }

    public void OnCloseGuessPanel()
    {
        m_objGuessPanel.SetActive(false);
    }

    /// <summary>
    /// Shows and fills the guess panel from GuessPanelInfor: each team's logo, name, level and
    /// three stats, the three odds, the player's gold, and a stake cap that also prefills all three
    /// stake labels. It ends by selecting the CheckOne outcome, which writes the first budget line.
    /// </summary>
    public void UpdateGuessPanel()
    {
        m_objGuessPanel.SetActive(true);


        if (null == Global.GetMainPlayer())
        {
            return;
        }
        LeagueMatchEntitySys leagueSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LEAGUE) as LeagueMatchEntitySys;
        if (null == leagueSys)
        {
            return;
        }

        UITexture uiTeamIcon1 = GuiMgr.GetComponentOnParent<UITexture>(m_objGuessPanel, "SpriteHeadPhoto1");
        if(null != uiTeamIcon1)
        {
            GuiMgr.SetTeamIconTexture(ref uiTeamIcon1, leagueSys.GuessPanelInfor.strAttackPlayerLogo);
        }

        UILabel uiTeamName1 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelUserName1");
        if (null != uiTeamName1)
        {
            uiTeamName1.text = leagueSys.GuessPanelInfor.strAttackPlayerName;
        }


        UILabel uiMyLevelLabel1 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelLevelNum1");
        if (null != uiMyLevelLabel1)
        {
            // The level gets an 'Lv.' prefix; e.g. 12 → 'Lv.12'.
            uiMyLevelLabel1.text = "Lv." + leagueSys.GuessPanelInfor.nAttackPlayerLevel.ToString();
        }

        UILabel uiAttackValue1 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelAttackValue1");
        if(null != uiAttackValue1)
        {
            // A positive stat gets '+' prepended to its text; any other value gets '-' prepended.
            // E.g. 15 → '+15'. The five stat labels that follow use the same rule.
            if (leagueSys.GuessPanelInfor.nAttackPlayerAttackNum > 0)
            {
                uiAttackValue1.text = "+" + leagueSys.GuessPanelInfor.nAttackPlayerAttackNum.ToString();
            }
            else
            {
                uiAttackValue1.text = "-" + leagueSys.GuessPanelInfor.nAttackPlayerAttackNum.ToString();
            }
        }

        UILabel uiOrganizeValue1 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelOrganizeValue1");
        if (null != uiOrganizeValue1)
        {
            if (leagueSys.GuessPanelInfor.nAttackPlayerOrganizeNum > 0)
            {
                uiOrganizeValue1.text = "+" + leagueSys.GuessPanelInfor.nAttackPlayerOrganizeNum.ToString();
            }
            else
            {
                uiOrganizeValue1.text = "-" + leagueSys.GuessPanelInfor.nAttackPlayerOrganizeNum.ToString();
            }
        }

        UILabel uiDefendValue1 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelDefendValue1");
        if (null != uiDefendValue1)
        {
            if (leagueSys.GuessPanelInfor.nAttackPlayerDefendNum > 0)
            {
                uiDefendValue1.text = "+" + leagueSys.GuessPanelInfor.nAttackPlayerDefendNum.ToString();
            }
            else
            {
                uiDefendValue1.text = "-" + leagueSys.GuessPanelInfor.nAttackPlayerDefendNum.ToString();
            }
        }

       
        UITexture uiTeamIcon2 = GuiMgr.GetComponentOnParent<UITexture>(m_objGuessPanel, "SpriteHeadPhoto2");
        if (null != uiTeamIcon2)
        {
            GuiMgr.SetTeamIconTexture(ref uiTeamIcon2, leagueSys.GuessPanelInfor.strPassivePlayerLogo);
        }

        UILabel uiTeamName2 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelUserName2");
        if (null != uiTeamName2)
        {
            uiTeamName2.text = leagueSys.GuessPanelInfor.strPassivePlayerName;
        }


        UILabel uiMyLevelLabel2 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelLevelNum2");
        if (null != uiMyLevelLabel2)
        {
            uiMyLevelLabel2.text = "Lv." + leagueSys.GuessPanelInfor.nPassivePlayerLevel.ToString();
        }

        UILabel uiAttackValue2 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelAttackValue2");
        if (null != uiAttackValue2)
        {
            if (leagueSys.GuessPanelInfor.nPassivePlayerAttackNum > 0)
            {
                uiAttackValue2.text = "+" + leagueSys.GuessPanelInfor.nPassivePlayerAttackNum.ToString();
            }
            else
            {
                uiAttackValue2.text = "-" + leagueSys.GuessPanelInfor.nPassivePlayerAttackNum.ToString();
            }
        }

        UILabel uiOrganizeValue2 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelOrganizeValue2");
        if (null != uiOrganizeValue2)
        {
            if (leagueSys.GuessPanelInfor.nPassivePlayerOrganizeNum > 0)
            {
                uiOrganizeValue2.text = "+" + leagueSys.GuessPanelInfor.nPassivePlayerOrganizeNum.ToString();
            }
            else
            {
                uiOrganizeValue2.text = "-" + leagueSys.GuessPanelInfor.nPassivePlayerOrganizeNum.ToString();
            }
        }

        UILabel uiDefendValue2 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelDefendValue2");
        if (null != uiDefendValue2)
        {
            if (leagueSys.GuessPanelInfor.nPassivePlayerDefendNum > 0)
            {
                uiDefendValue2.text = "+" + leagueSys.GuessPanelInfor.nPassivePlayerDefendNum.ToString();
            }
            else
            {
                uiDefendValue2.text = "-" + leagueSys.GuessPanelInfor.nPassivePlayerDefendNum.ToString();
            }
        }


        UILabel uiOddsNum = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelOdds");
        if (null != uiOddsNum)
        {
            // Odds are stored as integer hundredths in a string: '150' parses to 150, and dividing
            // by 100 gives 1.5. The budget code later parses this label back with float.Parse.
            uiOddsNum.text = ((float)(System.Int32.Parse(leagueSys.GuessPanelInfor.strVictoryPay)) / 100d).ToString();
        }

        UILabel uiPeaceOddNum = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelPeaceOdds");
        if (null != uiPeaceOddNum)
        {
            uiPeaceOddNum.text = ((float)(System.Int32.Parse(leagueSys.GuessPanelInfor.strPeacePay)) / 100d).ToString();
        }

        UILabel uiLostOdds = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelFailOdds");
        if (null != uiLostOdds)
        {
            uiLostOdds.text = ((float)(System.Int32.Parse(leagueSys.GuessPanelInfor.strFailPay)) / 100d).ToString();
        }

        UILabel uiMyGoldLabel = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelCurGoldValue");
        if (null != uiMyGoldLabel)
        {
            uiMyGoldLabel.text = Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.MONEY);
        }

        UILabel uiVictoryMoney = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelVictoryMoney");
        UILabel uiPeaceMoney = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelPeaceMoney");
        UILabel uiFailMoney = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelFailMoney");
        if (null != uiVictoryMoney && null != uiPeaceMoney && null != uiFailMoney)
        {
            // Stake cap by player level: up to 50 → 500, 51-100 → 1000, 101-200 → 2000, above 200
            // → 3000. E.g. level 120 → 2000, and all three stake labels start at 2000.
            int nMyLevel = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.LEVEL);
            if (nMyLevel <= 50)
            {
                m_nCanGuessMoneyMax = 500;
            }
            else if (nMyLevel > 50 && nMyLevel <= 100)
            {
                m_nCanGuessMoneyMax = 1000;
            }
            else if (nMyLevel > 100 && nMyLevel <= 200)
            {
                m_nCanGuessMoneyMax = 2000;
            }
            else if (nMyLevel > 200)
            {
                m_nCanGuessMoneyMax = 3000;
            }

            uiVictoryMoney.text = m_nCanGuessMoneyMax.ToString();
            uiPeaceMoney.text = m_nCanGuessMoneyMax.ToString();
            uiFailMoney.text = m_nCanGuessMoneyMax.ToString();
        }


        // Selects the first outcome. If CheckOne is already held in m_objBtnLastClickGuess, the
        // handler returns early and the budget line is not recomputed.
        OnGuessPanelChoseResultBtnClick(GuiMgr.GetSingel().GetPanelObj(m_objGuessPanel, "CheckOne"));
    }

    /// <summary>
    /// Selects one of three outcomes: the chosen button shows LightBack and SpriteBg, and the
    /// previous one hides them. LabelCheckType 1, 2 or 3 picks the token string written to
    /// LabelCurCheckValue and the stake and odds labels used for the budget line.
    /// </summary>
    void OnGuessPanelChoseResultBtnClick(GameObject objBtn)
    {
        if (null != m_objBtnLastClickGuess && m_objBtnLastClickGuess == objBtn)
        {
            return;
        }

        if (null != m_objBtnLastClickGuess)
        {
            GameObject objBg = GuiMgr.GetSingel().GetPanelObj(m_objBtnLastClickGuess, "SpriteBg");
            if (null != objBg)
            {
                objBg.SetActive(false);
            }

            GameObject objLightBack = GuiMgr.GetSingel().GetPanelObj(m_objBtnLastClickGuess, "LightBack");
            if (null != objLightBack)
            {
                objLightBack.SetActive(false);
            }
        }

        GameObject objCurObjLightBack = GuiMgr.GetSingel().GetPanelObj(objBtn, "LightBack");
        if (null != objCurObjLightBack)
        {
            objCurObjLightBack.SetActive(true);
        }

        GameObject objCurObjBg = GuiMgr.GetSingel().GetPanelObj(objBtn, "SpriteBg");
        if (null != objCurObjBg)
        {
            objCurObjBg.SetActive(true);
        }

        m_objBtnLastClickGuess = objBtn;

        UILabel uiCheckResult = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelCurCheckValue");

        if (null != uiCheckResult)
        {
            UILabel uiType = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelCheckType");
            if (uiType != uiCheckResult)
            {
                UILabel uiBudgetMoney = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelBudgetText");
                string strBudgetStr = DataManager.GetLanguage((int)eLanguage.FIELD_GUESS_BUDGET);
                if (uiType.text == "1")
                {
                    uiCheckResult.text = "@{4955}@";

                    UILabel uiCurMoney = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelVictoryMoney");
                    UILabel uiOddsNum = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelOdds");
                    if (null != uiBudgetMoney && null != uiCurMoney && null != uiOddsNum)
                    {
                        // Budget = stake × odds, truncated to int and placed into the localized
                        // budget template. E.g. stake 1000 and odds '1.5' → 1500; stake 333 and
                        // odds '1.25' → 416.
                        uiBudgetMoney.text = string.Format(strBudgetStr, (int)(System.Int32.Parse(uiCurMoney.text) * float.Parse(uiOddsNum.text)));
                    }
                }
                else if (uiType.text == "2")
                {
                    uiCheckResult.text = "@{4956}@";

                    UILabel uiCurMoney = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelPeaceMoney");
                    UILabel uiOddsNum = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelPeaceOdds");
                    if (null != uiBudgetMoney && null != uiCurMoney && null != uiOddsNum)
                    {
                        uiBudgetMoney.text = string.Format(strBudgetStr, (int)(System.Int32.Parse(uiCurMoney.text) * float.Parse(uiOddsNum.text)));
                    }
                }

                // This is a separate if rather than else-if, but the three texts exclude one
                // another, so at most one branch runs.
                if (uiType.text == "3")
                {
                    uiCheckResult.text = "@{4957}@";

                    UILabel uiCurMoney = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelFailMoney");
                    UILabel uiOddsNum = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelFailOdds");
                    if (null != uiBudgetMoney && null != uiCurMoney && null != uiOddsNum)
                    {
                        uiBudgetMoney.text = string.Format(strBudgetStr, (int)(System.Int32.Parse(uiCurMoney.text) * float.Parse(uiOddsNum.text)));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Changes one stake by 1. LabelCheckId (1, 2 or 3) picks the victory, peace or fail stake;
    /// LabelType 1 adds while the stake is below m_nCanGuessMoneyMax, and any other value subtracts
    /// while it is above 0. The budget line is then recomputed from that stake and its odds. E.g.
    /// cap 500, stake 500: add leaves 500; reduce gives 499, and odds 2 show a budget of 998.
    /// </summary>
    void OnGuessPanelAddReduceBtnClick(GameObject objBtn)
    {
        UILabel uiCheckId = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelCheckId");
        UILabel uiType = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelType");
        UILabel uiMyGuessMoney = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelCurGoldValue");
        UILabel uiBudgetMoney = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelBudgetText");

        if (null != uiCheckId && null != uiBudgetMoney)
        {

            string strBudgetStr = DataManager.GetLanguage((int)eLanguage.FIELD_GUESS_BUDGET);
            if (uiCheckId.text == "1")
            {
                UILabel uiVictoryMoney = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelVictoryMoney");
                if (null != uiVictoryMoney)
                {
                    {
                        if (uiType.text == "1")
                        {
                            if (System.Int32.Parse(uiVictoryMoney.text) < m_nCanGuessMoneyMax)
                            {
                                uiVictoryMoney.text = (System.Int32.Parse(uiVictoryMoney.text) + 1).ToString();
                            }
                        }
                        else
                        {
                            if (System.Int32.Parse(uiVictoryMoney.text) > 0)
                            {
                                uiVictoryMoney.text = (System.Int32.Parse(uiVictoryMoney.text) - 1).ToString();
                            }
                        }

                        UILabel uiOddsNum = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelOdds");
                        if (null == uiOddsNum)
                        {
                            return;
                        }

                        uiBudgetMoney.text = string.Format(strBudgetStr, (int)(System.Int32.Parse(uiVictoryMoney.text) * float.Parse(uiOddsNum.text)));
                    }
                }
            }
            else if (uiCheckId.text == "2")
            {
                UILabel uiPeaceMoney = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelPeaceMoney");
                if (null != uiPeaceMoney)
                {
                    {
                        if (uiType.text == "1")
                        {
                            if (System.Int32.Parse(uiPeaceMoney.text) < m_nCanGuessMoneyMax)
                            {
                                uiPeaceMoney.text = (System.Int32.Parse(uiPeaceMoney.text) + 1).ToString();
                            }
                        }
                        else
                        {
                            if (System.Int32.Parse(uiPeaceMoney.text) > 0)
                            {
                                uiPeaceMoney.text = (System.Int32.Parse(uiPeaceMoney.text) - 1).ToString();
                            }
                        }

                        UILabel uiOddsNum = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelPeaceOdds");
                        if (null == uiOddsNum)
                        {
                            return;
                        }

                        uiBudgetMoney.text = string.Format(strBudgetStr, (int)(System.Int32.Parse(uiPeaceMoney.text) * float.Parse(uiOddsNum.text)));
                    }
                }
            }
            else if (uiCheckId.text == "3")
            {
                UILabel uiFailMoney = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelFailMoney");
                if (null != uiFailMoney)
                {
                    {
                        if (uiType.text == "1")
                        {
                            if (System.Int32.Parse(uiFailMoney.text) < m_nCanGuessMoneyMax)
                            {
                                uiFailMoney.text = (System.Int32.Parse(uiFailMoney.text) + 1).ToString();
                            }
                        }
                        else
                        {
                            if (System.Int32.Parse(uiFailMoney.text) > 0)
                            {
                                uiFailMoney.text = (System.Int32.Parse(uiFailMoney.text) - 1).ToString();
                            }
                        }

                        UILabel uiOddsNum = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelFailOdds");
                        if (null == uiOddsNum)
                        {
                            return;
                        }

                        uiBudgetMoney.text = string.Format(strBudgetStr, (int)(System.Int32.Parse(uiFailMoney.text) * float.Parse(uiOddsNum.text)));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Asks for confirmation in a two-button message box; the choice arrives as the bool passed to
    /// OnGuessSubmitPanelConfirmBtnClickCallBack.
    /// </summary>
    void OnGuessConfirmBtnClick(GameObject objBtn)
    {
        UIMessageBox msgBox = UIMessageBox.GetSingel();
        msgBox.Show("@{659}@", true, OnGuessSubmitPanelConfirmBtnClickCallBack, MessageBoxType.E_BUTTON_TYPE_TWO);
    }

    /// <summary>
    /// On confirm, submits the turn from LabelCurDiseInfo, the round saved in m_RoundNum, the
    /// outcome number and the stake for that outcome. Cancel only returns.
    /// </summary>
    void OnGuessSubmitPanelConfirmBtnClickCallBack(bool flag)
    {
        if (flag)
        {
            if (null == Global.GetMainPlayer())
            {
                return;
            }
            LeagueMatchEntitySys leagueSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LEAGUE) as LeagueMatchEntitySys;
            if (null == leagueSys)
            {
                return;
            }

            UILabel uiCurDiseNum = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelCurDiseInfo");
            UILabel uiCurCheckResult = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelCurCheckValue");
            int nResult = 0;
            int nMoneyNum = 0;

            if (null != uiCurCheckResult)
            {
                // Recovers the chosen outcome by comparing the displayed text with the tokens
                // OnGuessPanelChoseResultBtnClick writes: 1, 2 or 3. If none matches, the result
                // and the stake stay 0.
                if (uiCurCheckResult.text.CompareTo(DataManager.GetLanguage("@{4955}@")) == 0)
                {
                    nResult = 1;

                    UILabel uiVictoryMoney = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelVictoryMoney");
                    if (null != uiVictoryMoney)
                    {
                        nMoneyNum = System.Int32.Parse(uiVictoryMoney.text);
                    }
                }
                else if (uiCurCheckResult.text.CompareTo(DataManager.GetLanguage("@{4956}@")) == 0)
                {
                    nResult = 2;

                    UILabel uiPeaceMoney = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelPeaceMoney");
                    if (null != uiPeaceMoney)
                    {
                        nMoneyNum = System.Int32.Parse(uiPeaceMoney.text);
                    }

                }
                else if (uiCurCheckResult.text.CompareTo(DataManager.GetLanguage("@{4957}@")) == 0)
                {
                    nResult = 3;
                    UILabel uiFailMoney = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelFailMoney");
                    if (null != uiFailMoney)
                    {
                        nMoneyNum = System.Int32.Parse(uiFailMoney.text);
                    }
                }
            }

            // Both panels are hidden before the request is sent.
            m_objGuessPanel.SetActive(false);
            objGuessSubmitPanel.SetActive(false);
            leagueSys.SendSubmitGuessMsg(System.Int32.Parse(uiCurDiseNum.text), m_RoundNum, nResult, nMoneyNum);
        }
        else
        {
            return;
        }
    }

    void OnGuessSubmitPanelReturnBtnClick(GameObject objBtn)
    {
        objGuessSubmitPanel.SetActive(false);
    }

    /// <summary>
    /// Returns to MatchCheckAnchor and hides this anchor. The third argument is true here, while
    /// the rules handler passes false when it hides this anchor.
    /// </summary>
    public void OnReturnMainPanelBtnClick()
    {
        GuiMgr.GetSingel().ShowPanelObj("MatchCheckAnchor", true);
        GuiMgr.GetSingel().ShowPanelObj("LeagueMatchAnchor", false, true);
    }

    /// <summary>
    /// Runs when the league scroll view finishes centring a page. Page '1' shows the AM turn number
    /// and the date from m_nAmSecond; page '2' shows the PM turn and m_nPmSecond. The turn goes
    /// into LabelCurDiseInfo, which the guess steps parse later, and into the caption between the
    /// localized prefix and suffix.
    /// </summary>
    public void OnPageClick(GameObject objPage)
    {
        if (null == Global.GetMainPlayer())
        {
            return;
        }
        LeagueMatchEntitySys leagueSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LEAGUE) as LeagueMatchEntitySys;
        if (null == leagueSys)
        {
            return;
        }

        UILabel uiCurLeaguePage = GuiMgr.GetComponentOnParent<UILabel>(objPage, "LabelType");
        if (null != uiCurLeaguePage)
        {
            UILabel uiShowIndexLabel = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelCurDiseInfo");
            UILabel uiTitleTimeLabel = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelMatcheTimes");
            UILabel uiTitleIndexLabel = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelCurDiseText");

            if (uiCurLeaguePage.text == "1")
            {
                if (null != uiShowIndexLabel && null != uiTitleTimeLabel && null != uiTitleIndexLabel)
                {
                    uiShowIndexLabel.text = leagueSys.m_nAMTurnNum.ToString();

                    System.DateTime dataTime = Utils.GetTime(leagueSys.m_nAmSecond);
                    int nStartBeginYear = dataTime.Year;
                    int nStartBeginMonth = dataTime.Month;
                    int nStartBeginDay = dataTime.Day;
                    uiTitleTimeLabel.text = nStartBeginYear.ToString() + DataManager.GetLanguage((int)eLanguage.CHINA_YEAR) +
                        nStartBeginMonth.ToString() + DataManager.GetLanguage((int)eLanguage.CHINA_MOUNTH) +
                        nStartBeginDay.ToString() + DataManager.GetLanguage((int)eLanguage.CHINA_DAY);

                    uiTitleIndexLabel.text = DataManager.GetLanguage((int)eLanguage.FIELD_TEAM_WEEK_PK) + uiShowIndexLabel.text + DataManager.GetLanguage((int)eLanguage.CHINA_QI);
                }
            }
            else if (uiCurLeaguePage.text == "2")
            {
                if (null != uiShowIndexLabel && null != uiTitleTimeLabel && null != uiTitleIndexLabel)
                {
                    uiShowIndexLabel.text = leagueSys.m_nPMTurnNum.ToString();


                    System.DateTime dataTime = Utils.GetTime(leagueSys.m_nPmSecond);
                    int nStartBeginYear = dataTime.Year;
                    int nStartBeginMonth = dataTime.Month;
                    int nStartBeginDay = dataTime.Day;
                    uiTitleTimeLabel.text = nStartBeginYear.ToString() + DataManager.GetLanguage((int)eLanguage.CHINA_YEAR) +
                        nStartBeginMonth.ToString() + DataManager.GetLanguage((int)eLanguage.CHINA_MOUNTH) +
                        nStartBeginDay.ToString() + DataManager.GetLanguage((int)eLanguage.CHINA_DAY);

                    uiTitleIndexLabel.text = DataManager.GetLanguage((int)eLanguage.FIELD_TEAM_WEEK_PK) + uiShowIndexLabel.text + DataManager.GetLanguage((int)eLanguage.CHINA_QI);
                }
            }
        }
    }

    /// <summary>
    /// Removes the subscription in case the title event never fired before the panel was destroyed.
    /// </summary>
    void OnDestroy()
    {
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, new tagEventData.CallBackFuntion(OnMainBgPanelOpenTitel));
    }

    /// <summary>
    /// After a reconnection, redraws the main screen from the league system and, if the My Match
    /// view is open, requests its data again.
    /// </summary>
    public override void OnReConnection()
    {
        LeagueMatchEntitySys leagueSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LEAGUE) as LeagueMatchEntitySys;
        if (null == leagueSys)
        {
            return;
        }

        UpdateMainPanel(leagueSys.m_bInitHaveLeague);

        if (m_objMyMatchPanel.activeSelf)
        {
            leagueSys.SendInitMyMatchMsg();
        }
    }

    /// <summary>
    /// Only title index 6 is handled: it opens My Guess through the same handler as its button,
    /// provided the object named 'Image ButtonMyGuess' is found.
    /// </summary>
    public override void OpenTitel(int nTitelIndex)
    {
        if (nTitelIndex == 6)
        {
            GameObject objBtn = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Image ButtonMyGuess");
            if (null != objBtn)
            {
                OnMyGuessBtnClick(objBtn);
            }
        }
    }
}
