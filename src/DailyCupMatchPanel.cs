/*
 * Drives the daily cup match screen: it shows the three knockout brackets, a time-of-day progress
 * bar, the signup buttons, up to two recorded guess cards, a personal match history and a guessing
 * dialog. The panel starts shrunk to near-zero scale, waits for a global event, then on the next
 * frame binds its child widgets in Init and either asks DailyCupMatchEntitySys for data or draws
 * what the system already holds. Drawing reads the system's lists, and UpdateMainPanel must run
 * CleanBattleListPanel before UpdateBattleList so both guess card slots start at "0" and are
 * refilled in order. Button handlers send requests through the system and finish in callbacks on
 * this panel. The guessing flow depends on OnGuessBtnClick having stored the selected match row
 * first.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 杯赛主面板
/// </summary>
public class DailyCupMatchPanel : BasePanel
{
    /// <summary>
    /// Bracket containers for round types 2, 3 and 4. Each holds children named Match1, Match2 and
    /// so on, which UpdateBattleList fills and CleanBattleListPanel resets.
    /// </summary>
    private GameObject m_objEightBattlePanel;
    private GameObject m_objFourBattlePanel;
    private GameObject m_objFinalBattlePanel;
    /// <summary>
    /// Guess dialog. It is opened only by OnOpenGuessPanelSuccessCallBack, after the server has
    /// answered the open request.
    /// </summary>
    private GameObject m_objGuessPanel;
    /// <summary>
    /// Card slot inside the guess dialog. Its LabelSid child holds the chosen card id, and its
    /// GuessCard child is the drawn card, which is replaced on each pick.
    /// </summary>
    private GameObject m_objGuessCard;
    /// <summary>
    /// Match row whose guess button was pressed last. OnGuessBtnClick sets it, and both later guess
    /// callbacks read it, so those callbacks must not run before it is set.
    /// </summary>
    private GameObject m_objSelectGuessItem;
    /// <summary>
    /// History dialog, its scroll view and the two templates that AddMatchItem clones: one per page
    /// and one per row.
    /// </summary>
    private GameObject m_objMyCupPanel;
    private UIScorllViewEx m_uiMyCupScorllView;
    private GameObject m_objMyCupPageTemp;
    private GameObject m_objMyCupItemTemp;
    /// <summary>
    /// Signup controls. UpdateJoinAndLookBtn keeps exactly one of the dark, join and look buttons
    /// visible, depending on the signup flag.
    /// </summary>
    private GameObject m_objJoinCupMatchBtn;
    private GameObject m_objDarkCupMatchBtn;
    private GameObject m_objLookMyCupBtn;
    /// <summary>
    /// Their LabelCardId labels hold "0" for an empty slot or hold a guessed card id.
    /// UpdateMainPanel copies the values that are not "0" into the system's guess list.
    /// </summary>
    private GameObject m_objGuessCard1;  //第一张竞猜卡牌
    private GameObject m_objGuessCard2;  //第二张竞猜卡牌
    /// <summary>
    /// Session tip text and the bare session number. OnSeassionChangeBtnClick parses
    /// m_uiSeassionNum back into an int, so that label must always hold digits.
    /// </summary>
    private UILabel m_uiSeassionTip;
    private UILabel m_uiSeassionNum;
    /// <summary>
    /// Day progress bars, a set of three for each side. Update keeps one bar per side active,
    /// chosen by the server time of day.
    /// </summary>
    private UISlider m_uiLeftSlider10;
    private UISlider m_uiLeftSlider8;
    private UISlider m_uiLeftSlider2;
    private UISlider m_uiRightSlider10;
    private UISlider m_uiRightSlider8;
    private UISlider m_uiRightSlider2;
    /// <summary>
    /// Rule and award dialogs. Only their own open and close handlers change them.
    /// </summary>
    private GameObject m_objRulePanel;
    private GameObject m_objAwardPanel;

    /// <summary>
    /// Static, so every instance shares it. AddMatchItem uses it to compute the page number and to
    /// decide when to clone a new page.
    /// </summary>
    private static int m_nMaxNumOfPage = 3;  // 每页的数量
    /// <summary>
    /// Set once in Awake. Update waits until at least one real second has passed since then before
    /// it refreshes the bars.
    /// </summary>
    private float fLastTime = 0;
    /// <summary>
    /// Set at the end of Init, and only when the cup system exists, so the bars are not touched
    /// before the slider fields are bound.
    /// </summary>
    private bool m_bCountTimeFlag = false;

    // Use this for initialization
    void Awake()
    {
        // Unscaled real time, so changing Time.timeScale does not delay the first bar refresh.
        fLastTime = Time.realtimeSinceStartup;
    }

    // Use this for initialization
    void Start()
    {
        // Near-zero scale keeps the panel invisible while its widgets are unbound. Initialization
        // restores scale 1 after Init.
        this.gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        // Initialization is triggered by this event rather than by Start itself. The handler
        // unsubscribes, so it runs only once.
        Global.GetSingel().eventSrv.SubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
    }

    void Update()
    {
        // Refreshes only after Init has set the flag and at least one real second has passed since
        // Awake.
        if (Time.realtimeSinceStartup - fLastTime >= 1 && true == m_bCountTimeFlag)
        {
            // The server time becomes a DateTime and is reduced to seconds since that day's
            // midnight. For example, 13:30:15 gives 13*3600 + 30*60 + 15 = 48615.
            int nTime = Global.GetSingel().GetSrvTime();
            System.DateTime dateTimeDisplay = Utils.GetTime(nTime);
            int day = dateTimeDisplay.Day;
            int hour = dateTimeDisplay.Hour;
            int minute = dateTimeDisplay.Minute;
            int second = dateTimeDisplay.Second;
            int nTodaySecond = hour * 3600 + minute * 60 + second;
            // Up to 36000 seconds (10:00), only the 10 bars show, filled as a fraction of 36000.
            // At 09:00 (32400 s) both get 0.9.
            if (nTodaySecond <= 36000)
            {
                m_uiLeftSlider10.gameObject.SetActive(true);
                m_uiLeftSlider8.gameObject.SetActive(false);
                m_uiLeftSlider2.gameObject.SetActive(false);


                m_uiRightSlider10.gameObject.SetActive(true);
                m_uiRightSlider8.gameObject.SetActive(false);
                m_uiRightSlider2.gameObject.SetActive(false);  

                m_uiLeftSlider10.sliderValue = (float)(nTodaySecond) / 36000;
                m_uiRightSlider10.sliderValue = (float)(nTodaySecond) / 36000;
            }
            else if (nTodaySecond > 36000 && nTodaySecond <= 50400)
            {

                // From just after 36000 up to 50400 seconds (14:00), only the 2 bars show. The
                // fraction uses the seconds since midnight over 50400, so 12:00 (43200 s) gives
                // about 0.857.
                m_uiLeftSlider10.gameObject.SetActive(false);
                m_uiLeftSlider8.gameObject.SetActive(false);
                m_uiLeftSlider2.gameObject.SetActive(true);

                m_uiRightSlider10.gameObject.SetActive(false);
                m_uiRightSlider8.gameObject.SetActive(false);
                m_uiRightSlider2.gameObject.SetActive(true);

                m_uiLeftSlider2.sliderValue = (float)(nTodaySecond) / (50400);
                m_uiRightSlider2.sliderValue = (float)(nTodaySecond) / (50400);
            }
            else if (nTodaySecond > 50400 && nTodaySecond <= 86400)
            {
               
                // After 50400 seconds, only the 8 bars show, divided by 72000. For example, 17:00
                // (61200 s) gives 0.85.
                m_uiLeftSlider10.gameObject.SetActive(false);
                m_uiLeftSlider8.gameObject.SetActive(true);
                m_uiLeftSlider2.gameObject.SetActive(false);


                m_uiRightSlider10.gameObject.SetActive(false);
                m_uiRightSlider8.gameObject.SetActive(true);
                m_uiRightSlider2.gameObject.SetActive(false);

                m_uiLeftSlider8.sliderValue = (float)(nTodaySecond) / (72000);
                m_uiRightSlider8.sliderValue = (float)(nTodaySecond) / (72000);
            }          
            
        }
    }

    /// <summary>
    /// One-shot handler. Unsubscribing first means a repeated event cannot start a second
    /// initialization.
    /// </summary>
    private void OnMainBgPanelOpenTitel(tagBaseEvent baseEvent)
    {
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
        // The coroutine runs on the GameMainObj singleton rather than on this component, so it
        // keeps running even if this panel's object is disabled in the meantime.
        GameMainObj.GetSingel().StartCoroutine(Initialization());
    }

    IEnumerator Initialization()
    {
        // Waits one frame before binding widgets and making the panel visible.
        yield return null;

        Init();

        // Unity's overloaded null check. The panel may have been destroyed during the frame the
        // coroutine waited, and then its transform must not be touched.
        if (this != null)
        {
            this.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
    }

    /// <summary>
    /// Binds each child widget by name, and only when it is still unbound, so repeated calls keep
    /// existing references. The scroll view and both history templates are searched under
    /// m_objMyCupPanel, so that panel must be found before them.
    /// </summary>
    void Init()
    {
        if (m_objGuessPanel == null)
        {
            m_objGuessPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "GuessPanel");
        }

        if (m_objRulePanel == null)
        {
            m_objRulePanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "RulePanel");
        }

        if (m_objAwardPanel == null)
        {
            m_objAwardPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "AwardPanel");
        }

        if (m_objGuessCard == null)
        {
            m_objGuessCard = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Image Buttonplayer");
        }

        if (m_objMyCupPanel == null)
        {
            m_objMyCupPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "MyCupMatchPanel");
        }

        if (m_uiMyCupScorllView == null)
        {
            m_uiMyCupScorllView = GuiMgr.GetComponentOnParent<UIScorllViewEx>(m_objMyCupPanel, "MyCupMatchScorllView");
        }

        if (m_objMyCupPageTemp == null)
        {
            m_objMyCupPageTemp = GuiMgr.GetSingel().GetPanelObj(m_objMyCupPanel, "ScorllViewMyCupMatchPageTemp");
        }

        if (m_objMyCupItemTemp == null)
        {
            m_objMyCupItemTemp = GuiMgr.GetSingel().GetPanelObj(m_objMyCupPanel, "MyCupMatchItemTemp");
        }

        if (m_objJoinCupMatchBtn == null)
        {
            m_objJoinCupMatchBtn = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Image JoinButton");
        }

        if (m_objDarkCupMatchBtn == null)
        {
            m_objDarkCupMatchBtn = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Image JoinButtonDark");
        }

        if (m_objEightBattlePanel == null)
        {
            m_objEightBattlePanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ObjEightBattle");
        }

        if (m_objFourBattlePanel == null)
        {
            m_objFourBattlePanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ObjFourBattle");
        }

        if (m_objFinalBattlePanel == null)
        {
            m_objFinalBattlePanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ObjFinalBattle");
        }

        if (m_objLookMyCupBtn == null)
        {
            m_objLookMyCupBtn = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Image MyCupButton");
        }

        if (m_objGuessCard1 == null)
        {
            m_objGuessCard1 = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "GuessCard1");
        }

        if (m_objGuessCard2 == null)
        {
            m_objGuessCard2 = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "GuessCard2");
        }

        if (m_uiSeassionTip == null)
        {
            m_uiSeassionTip = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelSeasonTip");
        }

        if (m_uiSeassionNum == null)
        {
            m_uiSeassionNum = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelSeason");
        }

        if (m_uiLeftSlider10 == null)
        {
            m_uiLeftSlider10 = GuiMgr.GetComponentOnParent<UISlider>(this.gameObject, "SliderLeft10");
        }

        if (m_uiLeftSlider8 == null)
        {
            m_uiLeftSlider8 = GuiMgr.GetComponentOnParent<UISlider>(this.gameObject, "SliderLeft8");
        }

        if (m_uiLeftSlider2 == null)
        {
            m_uiLeftSlider2 = GuiMgr.GetComponentOnParent<UISlider>(this.gameObject, "SliderLeft2");
        }

        if (m_uiRightSlider10 == null)
        {
            m_uiRightSlider10 = GuiMgr.GetComponentOnParent<UISlider>(this.gameObject, "SliderRight10");
        }

        if (m_uiRightSlider8 == null)
        {
            m_uiRightSlider8 = GuiMgr.GetComponentOnParent<UISlider>(this.gameObject, "SliderRight8");
        }

        if (m_uiRightSlider2 == null)
        {
            m_uiRightSlider2 = GuiMgr.GetComponentOnParent<UISlider>(this.gameObject, "SliderRight2");
        } 



        //未初始化时请求杯赛数据，成功后在回调中显示
        DailyCupMatchEntitySys sys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_CUPMATCH) as DailyCupMatchEntitySys;
        // Without the cup system, Init stops here before m_bCountTimeFlag is set, so the day bars
        // are never refreshed.
        if (null == sys)
        {
            return;
        }

        // The first open asks the server for session 0. Later opens draw the cached data at once.
        if (!sys.m_bInitFlag)
        {
            sys.SendInitDailyCupMatchMsg(0);
        }
        else
        {
            UpdateMainPanel();
        }

        m_bCountTimeFlag = true;

    }

    // 更新主面板的数据
    public void UpdateMainPanel()
    {
        //清空原来的数据
        CleanBattleListPanel(m_objEightBattlePanel);
        // Each clean call also resets both guess card labels to "0". UpdateBattleList's slot logic
        // reads that value to find a free slot.
        CleanBattleListPanel(m_objFourBattlePanel);
        CleanBattleListPanel(m_objFinalBattlePanel);

        //8强赛面板显示
        UpdateBattleList(2);
        //4强赛面板显示
        UpdateBattleList(3);
        //决赛面板显示
        UpdateBattleList(4);


        // If the system is missing, the brackets above were cleared but UpdateBattleList drew
        // nothing. The buttons, session labels and guess list below then keep their old state.
        DailyCupMatchEntitySys sys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_CUPMATCH) as DailyCupMatchEntitySys;
        if (null == sys)
        {
            return;
        }

        //更新 报名/查看 按钮
        UpdateJoinAndLookBtn(sys.m_njoinFlag);

        #region 更新期数
        // Language entry 826 is used as a format string, and its {0} receives the session number.
        m_uiSeassionTip.text = string.Format(DataManager.GetLanguage(826u), sys.m_nSessionsNum.ToString());
        m_uiSeassionNum.text = sys.m_nSessionsNum.ToString(); 
        #endregion

        #region 更新竞猜卡牌
        // Rebuilds the system's guess list from the two slot labels that UpdateBattleList just
        // filled. A slot still at "0" is skipped, so the list holds zero, one or two card ids in
        // slot order.
        UILabel labelCardId1 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessCard1, "LabelCardId1");
        UILabel labelCardId2 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessCard2, "LabelCardId2");
        if (null != labelCardId1 && null != labelCardId2)
        {
            sys.itfListGuessCardIdInfo.Clear();
            if (labelCardId1.text.CompareTo("0") != 0)
            {
               sys.itfListGuessCardIdInfo.Add(labelCardId1.text);
            }

            if (labelCardId2.text.CompareTo("0") != 0)
            {
               sys.itfListGuessCardIdInfo.Add(labelCardId2.text);
            }
        }
        

        #endregion
    }

    //更新对战列表
    public void UpdateBattleList(int nType)
    {
        // Chooses the bracket container by round type 2, 3 or 4. Any other value leaves
        // parentPanelObj null.
        GameObject parentPanelObj = null;

        DailyCupMatchEntitySys sys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_CUPMATCH) as DailyCupMatchEntitySys;
        if (null == sys)
        {
            return;
        }

        if (2 == nType)
        {
            parentPanelObj = m_objEightBattlePanel;
        }
        else if (3 == nType)
        {
            parentPanelObj = m_objFourBattlePanel;
        }
        else if (4 == nType)
        {
            parentPanelObj = m_objFinalBattlePanel;
        }

        // Matches of this round fill Match1, Match2 and so on in list order, counting only entries
        // of this type. For example, list types [2,3,2] with nType 2 put entry 0 in Match1 and
        // entry 2 in Match2.
        int nIndex = 1;
        for (int n = 0; n != sys.itfListBattleInfor.Count; ++n)
        {
            if (sys.itfListBattleInfor[n].nType == nType)
            {
                GameObject ChildObj = GuiMgr.GetSingel().GetPanelObj(parentPanelObj, "Match" + nIndex.ToString());

                if (null != ChildObj)
                {
                    #region 更新主要的数据

                    //显示无选手背景
                    GameObject objsprite1NoMatchBack = GuiMgr.GetSingel().GetPanelObj(ChildObj, "SpriteTeam1NoMatchBack");
                    GameObject objsprite2NoMatchBack = GuiMgr.GetSingel().GetPanelObj(ChildObj, "SpriteTeam2NoMatchBack");
                    if (null != objsprite1NoMatchBack && null != objsprite2NoMatchBack)
                    {
                        // Both sides start with the no-player background. Each side's background
                        // is hidden again only when its role id matches a joined player.
                        objsprite1NoMatchBack.SetActive(true);
                        objsprite2NoMatchBack.SetActive(true);
                    }

                    //刷新选手
                    //刷新选手昵称
                    UILabel labelId1 = GuiMgr.GetComponentOnParent<UILabel>(ChildObj, "LabelId1");
                    if (null != labelId1)
                    {
                        // The role id goes into a label that OnGuessBtnClick and the guess-record
                        // code below read back later.
                        labelId1.text = sys.itfListBattleInfor[n].strRoleId1;
                    }

                    //刷新选手名字和队标
                    UILabel labelTeamName1 = GuiMgr.GetComponentOnParent<UILabel>(ChildObj, "LabelTeam1Name");
                    UITexture spriteLogo1 = GuiMgr.GetComponentOnParent<UITexture>(ChildObj, "SpriteTeam1Logo");
                    if (null != labelTeamName1 && null != spriteLogo1)
                    {
                        labelTeamName1.gameObject.SetActive(false);
                        spriteLogo1.gameObject.SetActive(false);
                        // Linear search of the joined players by role id. The first match wins,
                        // and an id with no match leaves the name and logo hidden.
                        for (int i = 0; i != sys.itfListJoinPlayerInfor.Count; ++i)
                        {
                            if (sys.itfListBattleInfor[n].strRoleId1.CompareTo(sys.itfListJoinPlayerInfor[i].strRoleId) == 0)
                            {
                                labelTeamName1.gameObject.SetActive(true);
                                spriteLogo1.gameObject.SetActive(true);
                                labelTeamName1.text = sys.itfListJoinPlayerInfor[i].strPlayerName;
                                GuiMgr.SetTeamIconTexture(ref spriteLogo1, sys.itfListJoinPlayerInfor[i].nPlayerLogo.ToString());
                                objsprite1NoMatchBack.SetActive(false);
                                break;
                            }
                        }
                    }
                    #endregion

                    #region 是否更新比分
                    //是否更新比分
                    GameObject objSpriteTeam 
                        = GuiMgr.GetSingel().GetPanelObj(ChildObj, "ObjVs");

                    GameObject objImgBtnGuess 
                        = GuiMgr.GetSingel().GetPanelObj(ChildObj, "Image ButtonGuess");

                    GameObject objImgBattleScore 
                        = GuiMgr.GetSingel().GetPanelObj(ChildObj, "ObjScore");

                    // A missing child returns from the whole method, not just this match. Any
                    // later entries of the round are then left undrawn.
                    if (null == objSpriteTeam 
                        || null == objImgBtnGuess
                        || null == objImgBattleScore)
                    {
                        return;
                    }


                    //隐藏竞猜按钮和比分
                    objSpriteTeam.SetActive(false);
                    objImgBtnGuess.SetActive(false);
                    objImgBattleScore.SetActive(false);

                    // A second role id of "-1" marks a match with one entrant. Only VS and the
                    // empty second side show, and no guess is offered.
                    if (sys.itfListBattleInfor[n].strRoleId2.CompareTo("-1") == 0)
                    {
                        //只有一个选手，不能竞猜
                        objSpriteTeam.SetActive(true);
                        objImgBtnGuess.SetActive(false);
                        objsprite2NoMatchBack.SetActive(true);
                    }
                    else if (sys.itfListBattleInfor[n].strRoleId2.CompareTo("-1") != 0)
                    {
                        //刷新选手
                        //刷新选手昵称
                        UILabel labelId2 = GuiMgr.GetComponentOnParent<UILabel>(ChildObj, "LabelId2");
                        if (null != labelId2)
                        {
                            labelId2.text = sys.itfListBattleInfor[n].strRoleId2;
                        }

                        //刷新选手名字和队标
                        UILabel labelTeamName2 = GuiMgr.GetComponentOnParent<UILabel>(ChildObj, "LabelTeam2Name");
                        UITexture spriteLogo2 = GuiMgr.GetComponentOnParent<UITexture>(ChildObj, "SpriteTeam2Logo");
                        if (null != labelTeamName2 && null != spriteLogo2)
                        {
                            // Unlike side one, side two's name and logo are not hidden first here.
                            // An id with no match stays blank only because CleanBattleListPanel
                            // hid them.
                            for (int i = 0; i != sys.itfListJoinPlayerInfor.Count; ++i)
                            {
                                if (sys.itfListBattleInfor[n].strRoleId2.CompareTo(sys.itfListJoinPlayerInfor[i].strRoleId) == 0)
                                {
                                    labelTeamName2.gameObject.SetActive(true);
                                    spriteLogo2.gameObject.SetActive(true);
                                    labelTeamName2.text = sys.itfListJoinPlayerInfor[i].strPlayerName;
                                    GuiMgr.SetTeamIconTexture(ref spriteLogo2, sys.itfListJoinPlayerInfor[i].nPlayerLogo.ToString());
                                    objsprite2NoMatchBack.SetActive(false);
                                    break;
                                }
                            }

                            // An nScore1 of -1 means the match has no score yet. Any other value
                            // takes the score branch below.
                            if (-1 == sys.itfListBattleInfor[n].nScore1)
                            {
                                //比赛还未开始（双方选手都未得到分数）
                                //显示竞猜按钮
                                if (sys.itfListBattleInfor[n].strGuessUid.CompareTo("-1") == 0)
                                {
                                    // A guess uid of "-1" means the player has not guessed this
                                    // match, so the guess button is offered.
                                    objSpriteTeam.SetActive(true);
                                    objImgBtnGuess.SetActive(true);
                                }
                                else/*显示竞猜记录*/
                                {
                                    // Already guessed: the button stays hidden. When a card id is
                                    // stored, the card goes into the first free guess slot.
                                    objSpriteTeam.SetActive(true);
                                    objImgBtnGuess.SetActive(false);
                                    if (sys.itfListBattleInfor[n].strGuessCardId.CompareTo("-1") != 0)
                                    {
                                        UILabel labelCardId1 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessCard1, "LabelCardId1");
                                        UILabel labelCardId2 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessCard2, "LabelCardId2");
                                        if (null != labelCardId1 && null != labelCardId2)
                                        {
                                            // Slot 1 is used when its label is "0". Slot 2 is used
                                            // only when slot 1 is taken by a different card id. So
                                            // the same card is not drawn twice, and a third
                                            // guessed card is not shown.
                                            if (labelCardId1.text.CompareTo("0") == 0)
                                            {
                                                BagEntitySys entity = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
                                                if (null == entity)
                                                {
                                                    return;
                                                }
                                                Cards guessCards = null;
                                                // The card is looked up in the player's bag by id.
                                                // If it is no longer there, the slot stays at "0"
                                                // and is free for a later match.
                                                guessCards = entity.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, sys.itfListBattleInfor[n].strGuessCardId);    

                                                if (null != guessCards)
                                                {
                                                    UISprite spritePlayerBack1 = GuiMgr.GetComponentOnParent<UISprite>(m_objGuessCard1, "SpritePlayerBack1");
                                                    UITexture spriteCardPic1 = GuiMgr.GetComponentOnParent<UITexture>(m_objGuessCard1, "SpriteCardPic1");
                                                    if (null != spritePlayerBack1 && null != spriteCardPic1)
                                                    {
                                                        spritePlayerBack1.gameObject.SetActive(true);
                                                        // The star level picks the card back sprite. For
                                                        // example, level 3 gives the sprite name card_3.
                                                        int nPlayerColoe = guessCards.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.STAR_LEVEL);
                                                        spritePlayerBack1.spriteName = "card_" + nPlayerColoe.ToString();
                                                        GuiMgr.SetPlayerHeadTexture(ref spriteCardPic1, guessCards.itfDataProperty.ToString((uint)ePlayerCardsDataProperty.PIC));
                                                        spriteCardPic1.gameObject.SetActive(true);
                                                    }

                                                    UILabel labelGuessName1 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessCard1, "LabelPlayerName1");
                                                    if (null != labelGuessName1)
                                                    {
                                                        // The guessed side is found by comparing the guess
                                                        // uid with the role ids just written to LabelId1 and
                                                        // LabelId2 for this same match. If neither matches,
                                                        // the name label keeps its previous text.
                                                        if (labelId1.text.CompareTo(sys.itfListBattleInfor[n].strGuessUid) == 0)
                                                        {
                                                            labelGuessName1.text = labelTeamName1.text;
                                                        }
                                                        else if (labelId2.text.CompareTo(sys.itfListBattleInfor[n].strGuessUid) == 0)
                                                        {
                                                            labelGuessName1.text = labelTeamName2.text;
                                                        }
                                                        
                                                        labelGuessName1.gameObject.SetActive(true);
                                                    }
                                                    // Writing the card id marks slot 1 as taken for
                                                    // later matches and for UpdateMainPanel's list
                                                    // rebuild.
                                                    labelCardId1.text = sys.itfListBattleInfor[n].strGuessCardId;
                                                }
                                            }
                                            else if (labelCardId2.text.CompareTo("0") == 0 && labelCardId1.text.CompareTo(sys.itfListBattleInfor[n].strGuessCardId) != 0)
                                            {
                                                // The slot 2 path mirrors slot 1 but fills
                                                // SpritePlayerBack2, SpriteCardPic2 and
                                                // LabelPlayerName2.
                                                BagEntitySys entity = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
                                                if (null == entity)
                                                {
                                                    return;
                                                }
                                                Cards guessCards = null;
                                                guessCards = entity.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, sys.itfListBattleInfor[n].strGuessCardId);

                                                if (null != guessCards)
                                                {
                                                    UISprite spritePlayerBack2 = GuiMgr.GetComponentOnParent<UISprite>(m_objGuessCard2, "SpritePlayerBack2");
                                                    UITexture spriteCardPic2 = GuiMgr.GetComponentOnParent<UITexture>(m_objGuessCard2, "SpriteCardPic2");
                                                    if (null != spritePlayerBack2)
                                                    {
                                                        spritePlayerBack2.gameObject.SetActive(true);
                                                        int nPlayerColoe = guessCards.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.STAR_LEVEL);
                                                        spritePlayerBack2.spriteName = "card_" + nPlayerColoe.ToString();
                                                        GuiMgr.SetPlayerHeadTexture(ref spriteCardPic2, guessCards.itfDataProperty.ToString((uint)ePlayerCardsDataProperty.PIC));
                                                        spriteCardPic2.gameObject.SetActive(true);
                                                    }

                                                    UILabel labelGuessName2 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessCard2, "LabelPlayerName2");
                                                    if (null != labelGuessName2)
                                                    {
                                                        if (labelId1.text.CompareTo(sys.itfListBattleInfor[n].strGuessUid) == 0)
                                                        {
                                                            labelGuessName2.text = labelTeamName1.text;
                                                        }
                                                        else if (labelId2.text.CompareTo(sys.itfListBattleInfor[n].strGuessUid) == 0)
                                                        {
                                                            labelGuessName2.text = labelTeamName2.text;
                                                        }

                                                        labelGuessName2.gameObject.SetActive(true);
                                                    }
                                                    labelCardId2.text = sys.itfListBattleInfor[n].strGuessCardId;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //显示比分
                                UILabel labelScore = GuiMgr.GetComponentOnParent<UILabel>(ChildObj, "LabelScore");
                                if (null != labelScore)
                                {
                                    // Finished match: the score shows as nScore1:nScore2, so 3 and
                                    // 1 give "3:1".
                                    labelScore.text = sys.itfListBattleInfor[n].nScore1.ToString()
                                        + ":" + sys.itfListBattleInfor[n].nScore2.ToString();
                                    objImgBattleScore.SetActive(true);
                                }

                                //显示观看录像按钮
                                UILabel labelBattlId = GuiMgr.GetComponentOnParent<UILabel>(ChildObj, "LabelBattleId");
                                if (null != labelBattlId)
                                {
                                    // The battle id stored here is what OnLookVideoBtnClick reads
                                    // to request the replay.
                                    labelBattlId.text = sys.itfListBattleInfor[n].strBattleId;
                                }

                                //显示竞猜记录
                                if (sys.itfListBattleInfor[n].strGuessCardId.CompareTo("-1") != 0)
                                {
                                    // Guess records for finished matches follow the same two-slot
                                    // rule as pending ones.
                                    UILabel labelCardId1 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessCard1, "LabelCardId1");
                                    UILabel labelCardId2 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessCard2, "LabelCardId2");
                                    if (null != labelCardId1 && null != labelCardId2)
                                    {
                                        if (labelCardId1.text.CompareTo("0") == 0)
                                        {
                                            BagEntitySys entity = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
                                            if (null == entity)
                                            {
                                                return;
                                            }
                                            Cards guessCards = null;
                                            guessCards = entity.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, sys.itfListBattleInfor[n].strGuessCardId);

                                            if (null != guessCards)
                                            {
                                                UISprite spritePlayerBack1 = GuiMgr.GetComponentOnParent<UISprite>(m_objGuessCard1, "SpritePlayerBack1");
                                                UITexture spriteCardPic1 = GuiMgr.GetComponentOnParent<UITexture>(m_objGuessCard1, "SpriteCardPic1");
                                                if (null != spritePlayerBack1)
                                                {
                                                    spritePlayerBack1.gameObject.SetActive(true);
                                                    spriteCardPic1.gameObject.SetActive(true);
                                                    int nPlayerColoe = guessCards.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.STAR_LEVEL);
                                                    GuiMgr.SetPlayerHeadTexture(ref spriteCardPic1, guessCards.itfDataProperty.ToString((uint)ePlayerCardsDataProperty.PIC));
                                                    spritePlayerBack1.spriteName = "card_" + nPlayerColoe.ToString();
                                                }

                                                UILabel labelGuessName1 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessCard1, "LabelPlayerName1");
                                                if (null != labelGuessName1)
                                                {
                                                    if (labelId1.text.CompareTo(sys.itfListBattleInfor[n].strGuessUid) == 0)
                                                    {
                                                        labelGuessName1.text = labelTeamName1.text;
                                                    }
                                                    else if (labelId2.text.CompareTo(sys.itfListBattleInfor[n].strGuessUid) == 0)
                                                    {
                                                        labelGuessName1.text = labelTeamName2.text;
                                                    }

                                                    labelGuessName1.gameObject.SetActive(true);
                                                }
                                                labelCardId1.text = sys.itfListBattleInfor[n].strGuessCardId;
                                            }
                                        }
                                        else if (labelCardId2.text.CompareTo("0") == 0 && labelCardId1.text.CompareTo(sys.itfListBattleInfor[n].strGuessCardId) != 0)
                                        {
                                            BagEntitySys entity = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
                                            if (null == entity)
                                            {
                                                return;
                                            }
                                            Cards guessCards = null;
                                            guessCards = entity.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, sys.itfListBattleInfor[n].strGuessCardId);

                                            if (null != guessCards)
                                            {
                                                UISprite spritePlayerBack2 = GuiMgr.GetComponentOnParent<UISprite>(m_objGuessCard2, "SpritePlayerBack2");
                                                UITexture spriteCardPic2 = GuiMgr.GetComponentOnParent<UITexture>(m_objGuessCard2, "SpriteCardPic2");
                                                if (null != spritePlayerBack2)
                                                {
                                                    spritePlayerBack2.gameObject.SetActive(true);
                                                    spriteCardPic2.gameObject.SetActive(true);
                                                    int nPlayerColoe = guessCards.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.STAR_LEVEL);
                                                    GuiMgr.SetPlayerHeadTexture(ref spriteCardPic2, guessCards.itfDataProperty.ToString((uint)ePlayerCardsDataProperty.PIC));
                                                    spritePlayerBack2.spriteName = "card_" + nPlayerColoe.ToString();
                                                }

                                                UILabel labelGuessName2 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessCard2, "LabelPlayerName2");
                                                if (null != labelGuessName2)
                                                {
                                                    if (labelId1.text.CompareTo(sys.itfListBattleInfor[n].strGuessUid) == 0)
                                                    {
                                                        labelGuessName2.text = labelTeamName1.text;
                                                    }
                                                    else if (labelId2.text.CompareTo(sys.itfListBattleInfor[n].strGuessUid) == 0)
                                                    {
                                                        labelGuessName2.text = labelTeamName2.text;
                                                    }

                                                    labelGuessName2.gameObject.SetActive(true);
                                                }
                                                labelCardId2.text = sys.itfListBattleInfor[n].strGuessCardId;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    #endregion

                }
                // Advances after every entry of this round, even when its Match child is missing,
                // so Match numbering stays tied to list order.
                ++nIndex;
            }
        }
    }


    //更改期数按钮
    public void OnSeassionChangeBtnClick(GameObject objBtn)
    {
        DailyCupMatchEntitySys sys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_CUPMATCH) as DailyCupMatchEntitySys;
        if (null == sys)
        {
            return;
        }

        // The button's LabelType gives the direction: "1" requests the next session, "-1" the
        // previous one, and any other text does nothing.
        UILabel labelType = GuiMgr.GetComponentOnParent<UILabel>(objBtn ,"LabelType");
        if (null == labelType)
        {
            return;
        }

        //根据按钮类型切换期数
        if (labelType.text.CompareTo("1") == 0)
        {
            // int.Parse throws FormatException if the session label is not a number. A label of 5
            // requests session 6.
            int nValue = int.Parse(m_uiSeassionNum.text) + 1;

            if (int.Parse(m_uiSeassionNum.text) == sys.m_nSessionsNum)
            {
                sys.SendInitDailyCupMatchMsg(nValue);
            }
            else
            {
                sys.SendInitDailyCupMatchMsg(nValue);
            }
        }
        else if (labelType.text.CompareTo("-1") == 0)
        {
            // Going back stops at session 1, so this handler never requests session 0 or below.
            // Going forward has no upper check here.
            if (int.Parse(m_uiSeassionNum.text) > 1)
            {
                int nValue = int.Parse(m_uiSeassionNum.text) - 1;
                if (int.Parse(m_uiSeassionNum.text) == sys.m_nSessionsNum)
                {
                    sys.SendInitDailyCupMatchMsg(nValue);
                }
                else
                {
                    sys.SendInitDailyCupMatchMsg(nValue);
                }
            }
        }
    }

    /// <summary>
    /// Sets the buttons from the signup flag. Flag 0 shows only the dark button and hides both
    /// guess cards. Flag 1 shows the look button. Any other value shows the join button. Both guess
    /// cards show whenever the flag is not 0.
    /// </summary>
    public void UpdateJoinAndLookBtn(int nFlag)
    {
        if (nFlag == 0)//未报名杯赛
        {
            m_objDarkCupMatchBtn.SetActive(true);
            m_objJoinCupMatchBtn.SetActive(false);
            m_objLookMyCupBtn.SetActive(false);
            m_objGuessCard1.SetActive(false);
            m_objGuessCard2.SetActive(false);
        }
        else//已报名杯赛
        {
            //界面显示竞猜卡牌
            m_objGuessCard1.SetActive(true);
            m_objGuessCard2.SetActive(true);

            //界面隐藏暗的报名按钮
            m_objDarkCupMatchBtn.SetActive(false);

            //若报名点击报名按钮，若再进入，点击查看显示报名记录
            bool bExit = nFlag == 1 ? true : false;
            // For example, flag 2 gives bExit false, so join shows and look hides.
            m_objJoinCupMatchBtn.SetActive(!bExit);
            m_objLookMyCupBtn.SetActive(bExit);
        }

    }

    //报名杯赛按钮
    public void OnJoinCupMatchBtnClick()
    {
        DailyCupMatchEntitySys sys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_CUPMATCH) as DailyCupMatchEntitySys;
        if (null == sys)
        {
            return;
        }
        // OnJoinCupMatchSuccess is passed as the callback for the join request.
        sys.SendJoinMatchMsg(OnJoinCupMatchSuccess);
    }

    /// <summary>
    /// Shows message 506 and swaps the join button for the look button. This matches what
    /// UpdateJoinAndLookBtn shows for flag 1.
    /// </summary>
    public void OnJoinCupMatchSuccess()
    {
        UIMessageBox.GetSingel().Show("@{506}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
        m_objJoinCupMatchBtn.SetActive(false);
        m_objLookMyCupBtn.SetActive(true);
    }

    //杯赛观看录像按钮
    public void OnLookVideoBtnClick(GameObject objBtn)
    {
        DailyCupMatchEntitySys sys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_CUPMATCH) as DailyCupMatchEntitySys;
        if (null == sys)
        {
            return;
        }
        // The id comes from the LabelBattleId under the pressed button. UpdateBattleList fills it
        // only for matches that have a score.
        UILabel labelBattleId = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelBattleId");
        if (null != labelBattleId)
        {
            sys.SendLookBattleVideoMsg(labelBattleId.text);
        } 
    }


    //查看自己报名杯赛的对阵数据
    public void OnLookMyCupMatchBtnClick()
    {
        DailyCupMatchEntitySys sys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_CUPMATCH) as DailyCupMatchEntitySys;
        if (null == sys)
        {
            return;
        }

        // OnInitMyCupSuccess is passed as the callback that opens the history dialog.
        sys.SendInitMyCupMsg(OnInitMyCupSuccess);
    }

    /// <summary>
    /// Shows the history dialog, then rebuilds its rows from the system's itfListMyCupInfor.
    /// </summary>
    public void OnInitMyCupSuccess()
    {
        m_objMyCupPanel.SetActive(true);
        RestMyCupScorllViewPanel();
    }


    //重置我的杯赛列表
    public void RestMyCupScorllViewPanel()
    {
        UIScorllViewEx uiScorllView = null;
        List<tagMyCupInfor> CupList = null;
        // Returns without touching the list when there is no player or no cup system.
        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        DailyCupMatchEntitySys sys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_CUPMATCH) as DailyCupMatchEntitySys;

        if (null == sys)
        {
            return;
        }        

        CupList = sys.itfListMyCupInfor;
        uiScorllView = m_uiMyCupScorllView;

        // Old pages are removed before rebuilding, so rows never pile up across openings. LayOut
        // still runs for an empty list, so the view reflows after clearing.
        uiScorllView.ClearAllItem();

        if (CupList.Count > 0)
        {
            // Rows are numbered from 1, which AddMatchItem's page arithmetic requires.
            int n = 1;
            foreach (tagMyCupInfor cup in CupList)
            {
                AddMatchItem(cup, n++, uiScorllView);
            }
        }

        uiScorllView.LayOut();
    }

    /// <summary>
    /// Places one history row. The page number is (nIndex - 1) / m_nMaxNumOfPage + 1. A page is
    /// cloned when nIndex % m_nMaxNumOfPage is 1 (rows 1, 4, 7 with three per page), and other rows
    /// find their page by name. For example, row 5 goes to CardsPage2 and is found by lookup, since
    /// 5 % 3 is 2. Each row goes under the page's GridPage.
    /// </summary>
    private void AddMatchItem(tagMyCupInfor myCupChild, int nIndex, UIScorllViewEx uiScorllView)
    {
        GameObject objParent = null;
        int nPanelNum = (nIndex - 1) / m_nMaxNumOfPage + 1;
        string strName = "CardsPage" + nPanelNum.ToString();

        if (nIndex % m_nMaxNumOfPage == 1)
        {
            objParent = Instantiate(m_objMyCupPageTemp) as GameObject;
            objParent.name = strName;
            objParent.SetActive(true);
            uiScorllView.AddItem(objParent);
        }

        // For a row that is not first on its page, the page cloned earlier is found under the
        // scroll view by its CardsPage name. If that lookup fails, the row is not created.
        if (objParent == null)
        {
            objParent = GuiMgr.GetSingel().GetPanelObj(uiScorllView.gameObject, strName);
        }

        if (objParent == null)
        {
            return;
        }

        GameObject obj = Instantiate(m_objMyCupItemTemp) as GameObject;

        if (obj != null)
        {
            obj.name = "MatchRoad" + nIndex.ToString();
            obj.SetActive(true);
            UIGridEx uiGridEx = GuiMgr.GetComponentOnParent<UIGridEx>(objParent, "GridPage");
            if (uiGridEx != null)
            {
                // Unit scale and zero position under the grid leave placement to the grid.
                // repositionNow asks the grid to lay its children out again.
                obj.transform.parent = uiGridEx.gameObject.transform;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;
                uiGridEx.repositionNow = true;
            }
            // The row's fields are filled even if GridPage was not found and the row stayed
            // unparented.
            UpdataMyCupItemPropert(myCupChild, obj);
        }
    }

    /// <summary>
    /// Copies one history entry into a row. Each widget is looked up by name and skipped if
    /// missing. The stored logo values go to SetTeamIconTexture as they are.
    /// </summary>
    private void UpdataMyCupItemPropert(tagMyCupInfor MyCup, GameObject objMyCupChild)
    {
        //更新进攻选手的头像
        UITexture attackPlayerLogo = GuiMgr.GetComponentOnParent<UITexture>(objMyCupChild, "SpriteOwnPlayerHead");
        if (null != attackPlayerLogo)
        {
            GuiMgr.SetTeamIconTexture(ref attackPlayerLogo, MyCup.attackPlayerLogo);
        }

        //更新进攻选手的昵称
        UILabel attackPlayerName = GuiMgr.GetComponentOnParent<UILabel>(objMyCupChild, "LabelOwnPlayerName");
        if (null != attackPlayerName)
        {
            attackPlayerName.text = MyCup.attackPlayerName;
        }

        //更新比分
        UILabel score = GuiMgr.GetComponentOnParent<UILabel>(objMyCupChild, "LabelScoreeTip");
        if (null != score)
        {
            score.text = MyCup.score;
        }

        //更新被进攻选手的的头像
        UITexture passivePlayerLogo = GuiMgr.GetComponentOnParent<UITexture>(objMyCupChild, "SpriteMatchPlayerHead");
        if (null != passivePlayerLogo)
        {
            GuiMgr.SetTeamIconTexture(ref passivePlayerLogo, MyCup.passivePlayerLogo);
        }

        //更新被进攻选手的昵称
        UILabel passivePlayerName = GuiMgr.GetComponentOnParent<UILabel>(objMyCupChild, "LabelMatchPlayerName");
        if (null != passivePlayerName)
        {
            passivePlayerName.text = MyCup.passivePlayerName;
        }

        //更新战场号
        UILabel battleFieldId = GuiMgr.GetComponentOnParent<UILabel>(objMyCupChild, "LabelBattelFieldId");
        if (null != battleFieldId)
        {
            battleFieldId.text = MyCup.battleFieldId;
        }
    }

    //从查看自己比赛的对阵面板返回按钮
    public void OnMyCupReturnBtnClick()
    {
        // Hides the history dialog. Its rows remain until the next RestMyCupScorllViewPanel clears
        // them.
        m_objMyCupPanel.SetActive(false);
    }

    //对战列表中竞猜按钮
    public void OnGuessBtnClick(GameObject objBtn)
    {

        DailyCupMatchEntitySys sys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_CUPMATCH) as DailyCupMatchEntitySys;
        if (null == sys)
        {
            return;
        }

        // The guess button's parent is the match row. Storing it lets the later callbacks read
        // that row's role ids and LabelType.
        m_objSelectGuessItem = objBtn.transform.parent.gameObject;

        UILabel labelId1 = GuiMgr.GetComponentOnParent<UILabel>(m_objSelectGuessItem, "LabelId1");
        UILabel labelId2 = GuiMgr.GetComponentOnParent<UILabel>(m_objSelectGuessItem, "LabelId2");
        if (null != labelId1 && null != labelId2)
        {
            // Both role ids are sent, and OnOpenGuessPanelSuccessCallBack is passed as the reply
            // callback.
            sys.SendOpenGuessPanelMsg(labelId1.text, labelId2.text, OnOpenGuessPanelSuccessCallBack);
        }      
    }

    //打开竞猜面板成功回调
    public void OnOpenGuessPanelSuccessCallBack()
    {      
        // The dialog is shown before the system check, so it opens even when the fields below
        // cannot be filled.
        m_objGuessPanel.SetActive(true);

        DailyCupMatchEntitySys sys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_CUPMATCH) as DailyCupMatchEntitySys;
        if (null == sys)
        {
            return;
        }
        UITexture spriteHeadPhoto1 = GuiMgr.GetComponentOnParent<UITexture>(m_objGuessPanel, "SpriteHeadPhoto1");
        UITexture spriteHeadPhoto2 = GuiMgr.GetComponentOnParent<UITexture>(m_objGuessPanel, "SpriteHeadPhoto2");
        if (null != spriteHeadPhoto1 && null != spriteHeadPhoto2)
        {
            // The numeric player logos are turned into strings for SetTeamIconTexture.
            GuiMgr.SetTeamIconTexture(ref spriteHeadPhoto1, sys.m_tagGuessInfor.nPlayerLogo1.ToString());
            GuiMgr.SetTeamIconTexture(ref spriteHeadPhoto2, sys.m_tagGuessInfor.nPlayerLogo2.ToString());
        }

        UILabel labelUserName1 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelUserName1");
        UILabel labelUserName2 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelUserName2");
        if (null != labelUserName1 && null != labelUserName2)
        {
            labelUserName1.text = sys.m_tagGuessInfor.strPlayerName1;
            labelUserName2.text = sys.m_tagGuessInfor.strPlayerName2;
        }


        UILabel labelLevelNum1 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelLevelNum1");
        UILabel labelLevelNum2 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelLevelNum2");
        if (null != labelLevelNum1 && null != labelLevelNum2)
        {
            // Levels show with an Lv. prefix, so 12 becomes Lv.12.
            labelLevelNum1.text = "Lv." + sys.m_tagGuessInfor.nLeve1.ToString();
            labelLevelNum2.text = "Lv." + sys.m_tagGuessInfor.nLeve2.ToString();
        }

        UILabel labelAttackValue1 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelAttackValue1");
        UILabel labelOrganizeValue1 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelOrganizeValue1");
        UILabel labelDefendValue1 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelDefendValue1");
        UILabel labelAttackValue2 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelAttackValue2");
        UILabel labelOrganizeValue2 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelOrganizeValue2");
        UILabel labelDefendValue2 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelDefendValue2");
        if (null != labelAttackValue1 && null != labelOrganizeValue1 && null != labelDefendValue1  && null != labelAttackValue2 && null != labelDefendValue2)
        {
            labelAttackValue1.text = sys.m_tagGuessInfor.nAttack1.ToString();
            labelAttackValue2.text = sys.m_tagGuessInfor.nAttack2.ToString();
            labelDefendValue1.text = sys.m_tagGuessInfor.nDefend1.ToString();
            labelDefendValue2.text = sys.m_tagGuessInfor.nDefend2.ToString();
            labelOrganizeValue1.text = sys.m_tagGuessInfor.nOrganize1.ToString();
            labelOrganizeValue2.text = sys.m_tagGuessInfor.nOrganize2.ToString();
        }

        // The selected row's role ids are copied into the dialog so OnAddCardBtnClick can take the
        // chosen side's id from them.
        UILabel labelId1 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelId1");
        UILabel labelId2 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessPanel, "LabelId2");

        UILabel labelSelectId1 = GuiMgr.GetComponentOnParent<UILabel>(m_objSelectGuessItem, "LabelId1");
        UILabel labelSelectId2 = GuiMgr.GetComponentOnParent<UILabel>(m_objSelectGuessItem, "LabelId2");
        if (null != labelSelectId1 && null != labelSelectId2 && null != labelId1 && null != labelId2)
        {
            labelId1.text = labelSelectId1.text;
            labelId2.text = labelSelectId2.text;
        }

        // Each opening resets the card slot: the add hint shows and any previously placed
        // GuessCard is destroyed.
        GameObject LabelAddTip = GuiMgr.GetSingel().GetPanelObj(m_objGuessCard, "GameObjectAddTip");
        if (null != LabelAddTip)
        {
            LabelAddTip.SetActive(true);
        }
        GameObject objCard = GuiMgr.GetSingel().GetPanelObj(m_objGuessCard, "GuessCard");
        if (null != objCard)
        {
            Destroy(objCard);
        }
    }

    //竞猜主面板返回按钮
    public void OnGuessPanelReturnPanelClick()
    {
        // Closes the dialog without sending anything. A placed card stays until the next opening
        // resets the slot.
        m_objGuessPanel.SetActive(false);
    }


    /// <summary>
    /// Opens the virtual bag so a player card can be picked for the guess. LabelSid next to the
    /// button holds the current card id, and "-1" is replaced by "1" before it is passed on.
    /// LabelSelectType under the button picks side one ("0") or side two ("1"), and that side's
    /// role id is copied into LabelSelectRoleId for OnGuessAddPlayerSuccessCallBack. Then this
    /// panel's anchor is hidden while the bag is open.
    /// </summary>
    public void OnAddCardBtnClick(GameObject objBtn)
    {
        GameObject objAnchor = GuiMgr.GetSingel().ShowPanelObj("VirtualBagAnchor", true);
         VirtualBagPanel createBagPanel = GuiMgr.GetComponentOnRoot<VirtualBagPanel>("VirtualBagPanel");
        if (null != createBagPanel)
        {
            string strSourceAnchor = "DailyCupMatchAnchor";
            UILabel labelSid = GuiMgr.GetComponentOnParent<UILabel>(objBtn.transform.parent.gameObject, "LabelSid");
            if (null == labelSid)
            {
                return;
            }

            string strCurGuessNum = labelSid.text;
            if (strCurGuessNum.CompareTo("-1") == 0)
            {
                strCurGuessNum = "1";
            }

            UILabel labelSelectType = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelSelectType");
            UILabel labelSelectRoleId = GuiMgr.GetComponentOnParent<UILabel>(objBtn.transform.parent.gameObject, "LabelSelectRoleId");
            if (null != labelSelectType)
            {
                if (labelSelectType.text.CompareTo("0") == 0)
                {
                    UILabel labelId1 = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelId1");
                    if (null != labelId1)
                    {
                        labelSelectRoleId.text = labelId1.text;
                    }
                }
                else if(labelSelectType.text.CompareTo("1") == 0)
                {
                    UILabel labelId2 = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelId2");
                    if (null != labelId2)
                    {
                        labelSelectRoleId.text = labelId2.text;
                    }
                }

            }
            // The bag reports the picked card through OnGuessAddPlayerSuccessCallBack, tagged with
            // the cup-match open event.
            createBagPanel.ShowVirtualBagPanel(strSourceAnchor, eCardsType.E_CARDS_PLAYER, eVirtualBagPanelOpenEvent.E_VBPO_EVENT_CUP_MATCH,
                OnGuessAddPlayerSuccessCallBack, strCurGuessNum);
         
            GuiMgr.GetSingel().ShowPanelObj("DailyCupMatchAnchor", false, false);
        }
        
    }

    /// <summary>
    /// Receives the picked card's id in desGuid and redraws the slot with that card. It then sends
    /// the guess with the side role id set by OnAddCardBtnClick, the card id now in LabelSid and
    /// the LabelType of the row stored by OnGuessBtnClick. A card id not found in the bag returns
    /// before any guess is sent. A missing bag system skips the redraw but still reaches the send.
    /// </summary>
    public void OnGuessAddPlayerSuccessCallBack(string srcGuid, string desGuid, eVirtualBagPanelOpenEvent openEvent)
    {


        BagEntitySys entity = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (null != entity)
        {
            Cards cdCards = entity.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, desGuid);
            if (null == cdCards)
            {
                return;
            }
            #region 更新界面显示
            UILabel labelSid = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessCard, "LabelSid");
            if (null != labelSid)
            {
                // The card id is stored first, because the send below reads it back from this same
                // label.
                labelSid.text = desGuid;
            }
            // The previous card object is destroyed, so the slot holds a single GuessCard child.
            GameObject objCard = GuiMgr.GetSingel().GetPanelObj(m_objGuessCard, "GuessCard");
            if (null != objCard)
            {
                Destroy(objCard);
            }


            GameObject objCardParent = GuiMgr.GetSingel().GetPanelObj(m_objGuessCard, "GameObjectPlayer");
            if (objCardParent == null)
            {
                return;
            }

            GameObject tempobj = GuiMgr.GetSingel().CreateCardEntity(cdCards);
            if (null == tempobj)
            {
                return;
            }

            // The UIPanel that CreateCardEntity attached is removed, leaving the card as plain
            // widgets under the slot.
            UIPanel panel = tempobj.GetComponent<UIPanel>();

            if (panel != null)
            {
                Destroy(panel);
            }


            tempobj.name = "GuessCard";
            tempobj.transform.parent = objCardParent.transform;
            // The card is shown at half size under GameObjectPlayer.
            tempobj.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            tempobj.transform.localRotation = new Quaternion(0, 0, 0, 0);
            tempobj.transform.localPosition = new Vector3(0.5f, 0.5f, -12);

            // The add hint is hidden once a card is in the slot.
            GameObject LabelAddTip = GuiMgr.GetSingel().GetPanelObj(m_objGuessCard, "GameObjectAddTip");
            if (null != LabelAddTip)
            {
                LabelAddTip.SetActive(false);
            }
            #endregion

        }

        // If any of these three labels is missing, the method returns without sending a guess.
        UILabel labelTyle = GuiMgr.GetComponentOnParent<UILabel>(m_objSelectGuessItem, "LabelType");
        if (null == labelTyle)
        {
            return;
        }
        UILabel labelSelectRoleId = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessCard.transform.parent.gameObject, "LabelSelectRoleId");
        if (null == labelSelectRoleId)
        {
            return;
        }
        UILabel labelSidCardId = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessCard, "LabelSid");
        if (null == labelSidCardId)
        {
            return;
        }
        // A card id of "0" shows message 647, but the method does not return here.
        if (labelSidCardId.text.CompareTo("0") == 0)
        {
            UIMessageBox.GetSingel().Show("@{647}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
        }

        DailyCupMatchEntitySys sys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_CUPMATCH) as DailyCupMatchEntitySys;
        if (null == sys)
        {
            return;
        }

        // int.Parse throws FormatException if the row's LabelType is not numeric.
        // OnGuessSuccessCallBack is passed as the callback.
        sys.SendGuessMsg(labelSelectRoleId.text, labelSidCardId.text, int.Parse(labelTyle.text), OnGuessSuccessCallBack);
    }

    /// <summary>
    /// Shows message 612 and closes the dialog. The brackets are not redrawn here, so they change
    /// only on the next UpdateMainPanel.
    /// </summary>
    public void OnGuessSuccessCallBack()
    {
        UIMessageBox.GetSingel().Show("@{612}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
        m_objGuessPanel.SetActive(false);
    }

    //打开规则面板
    public void OnOpenRulePanelBtnClick()
    {
        m_objRulePanel.SetActive(true);
    }

    //关闭规则面板
    public void OnCloseRulePaneBtnClick()
    {
        m_objRulePanel.SetActive(false);
    }

    //打开奖励面板
    public void OnOpenAwardPanelBtnClick()
    {
        m_objAwardPanel.SetActive(true);
    }

    //关闭奖励面板
    public void OnCloseAwardPaneBtnClick()
    {
        m_objAwardPanel.SetActive(false);
    }

    /// <summary>
    /// Resets Match1 to Match4 of a bracket to the empty look: guess button, names, logos and score
    /// hidden; both no-player backgrounds and VS shown. A child missing any of these widgets is
    /// left unchanged. Both guess card labels are also set to "0" to mark the slots free, but the
    /// slots' sprites and names are not reset here.
    /// </summary>
    public void CleanBattleListPanel(GameObject objPanel)
    {
        UILabel labelCardId1 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessCard1, "LabelCardId1");
        UILabel labelCardId2 = GuiMgr.GetComponentOnParent<UILabel>(m_objGuessCard2, "LabelCardId2");
        if (null != labelCardId1 && null != labelCardId2)
        {
            labelCardId1.text = "0";
            labelCardId2.text = "0";
        }

        for (int n = 0; n != 4; ++n)
        {
            GameObject ChildObj = GuiMgr.GetSingel().GetPanelObj(objPanel, "Match" + (n + 1).ToString());

            if (null != ChildObj)
            {
                GameObject objImgBtnGuess = GuiMgr.GetSingel().GetPanelObj(ChildObj, "Image ButtonGuess");
                UILabel labelTeamName1 = GuiMgr.GetComponentOnParent<UILabel>(ChildObj, "LabelTeam1Name");
                UILabel labelTeamName2 = GuiMgr.GetComponentOnParent<UILabel>(ChildObj, "LabelTeam2Name");
                GameObject objsprite1NoMatchBack = GuiMgr.GetSingel().GetPanelObj(ChildObj, "SpriteTeam1NoMatchBack");
                GameObject objsprite2NoMatchBack = GuiMgr.GetSingel().GetPanelObj(ChildObj, "SpriteTeam2NoMatchBack");
                GameObject objScore = GuiMgr.GetSingel().GetPanelObj(ChildObj, "ObjScore");
                GameObject objVs = GuiMgr.GetSingel().GetPanelObj(ChildObj, "ObjVs");
                GameObject objSpriteTeam1Logo = GuiMgr.GetSingel().GetPanelObj(ChildObj, "SpriteTeam1Logo");
                GameObject objSpriteTeam2Logo = GuiMgr.GetSingel().GetPanelObj(ChildObj, "SpriteTeam2Logo");
                if (null != objImgBtnGuess && null != labelTeamName1 && null != labelTeamName2
                    && null != objsprite1NoMatchBack && null != objsprite2NoMatchBack
                    && null != objScore 
                    && null != objVs
                    && null != objSpriteTeam1Logo && null != objSpriteTeam2Logo)
                {
                    objImgBtnGuess.SetActive(false);
                    labelTeamName1.gameObject.SetActive(false);
                    labelTeamName2.gameObject.SetActive(false);
                    objsprite1NoMatchBack.SetActive(true);
                    objsprite2NoMatchBack.SetActive(true);
                    objScore.SetActive(false);
                    objVs.SetActive(true);
                    objSpriteTeam1Logo.SetActive(false);
                    objSpriteTeam2Logo.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Leaves the cup screen by showing the match-check anchor and hiding this panel's anchor.
    /// </summary>
    public void OnReturnMainPanelBtnClick()
    {
        GuiMgr.GetSingel().ShowPanelObj("MatchCheckAnchor", true);
        GuiMgr.GetSingel().ShowPanelObj("DailyCupMatchAnchor", false, true);
    }
}
