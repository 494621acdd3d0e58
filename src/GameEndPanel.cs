/*
 * Shows the end-of-match result screen. On Start it finds its child widgets by name, fills both
 * teams' statistics and goal-scorer rows from the main player's match system, and picks the result
 * tip and sprite by comparing the two goal counts. A click on the statistics panel runs a chain of
 * delegates that may show reward animations in turn (good luck, card, level up). Each step calls
 * the next when it closes, and the last step opens the final award panel. That panel plays a chain
 * of TweenPosition animations, each started from the previous one's onFinished, ending with the
 * buttons sliding in. OwnScore and MatchPlayerScore, set in InitPanel, decide the win, draw or
 * loss branch in every later step.
 */
using UnityEngine;


/// <summary>
/// Widget lookups for the statistics side search under this component's gameObject. Lookups for the
/// award side search under m_objFinalAwardPanel.
/// </summary>
public class GameEndPanel : MonoBehaviour
{

    GameObject m_objReChoiceButton = null;	// 换人按钮
    GameObject m_objRePlayButton = null;	// 重新开始按钮

    GameObject m_objStatisticPanel = null;	// 统计面板

    GameObject m_objVictoryPic = null;		// 胜利图片
    GameObject m_objFailPic = null;			// 失败图片
    GameObject m_objDrawPic = null;			// 平局图片
    GameObject m_objAwardPanel = null;		// 奖励泡泡板
    GameObject m_objFinalAwardPanel = null;	// 最终的奖励面板
    GameObject m_objAward = null;			// 奖励图片

    /// <summary>
    /// Created on the first InitPanel with one slot per team member. Later calls keep the first
    /// array because of the null check.
    /// </summary>
    GameObject[] m_objPlayerGoalInfor1 = null;	// 主场球员的进球信息
    GameObject[] m_objPlayerGoalInfor2 = null;	// 客场球员的进球信息

    // 背景
    GameObject m_objBackWidgetPanel = null;
    /// <summary>
    /// Hidden by the first click on the statistics panel and never shown again by this class.
    /// </summary>
    GameObject m_objStatisPanelGoCollider = null;

    /// <summary>
    /// Both goal counts are copied from the match system in InitPanel. For example, 2 against 1
    /// takes the win branch everywhere, 1 against 1 the draw branch, and 0 against 1 the loss
    /// branch.
    /// </summary>
    int OwnScore = 0;
    int MatchPlayerScore = 0;

    /// <summary>
    /// Running counts of goal rows already filled for each side. Each goal adds one, and the count
    /// names the next row object, such as Player1 or PlayerEnemy1.
    /// </summary>
    int nOwnGoalPlayerIndex = 0;
    int nMatchGoalPlayerIndex = 0;

    /// <summary>
    /// Its sprite is chosen per result in InitPanel, and OnNotFaild/OnFaild callbacks bounce it to
    /// (-485, 34, -2).
    /// </summary>
    UISprite m_uiBaby = null;

    GameObject m_objVictoryTitle = null;
    GameObject m_objFaildTitle = null;
    GameObject m_objDrawTitle = null;
    UILabel m_uiVictoryTip = null;
    UILabel m_uiDrawTip = null;
    UILabel m_uiFaildTip = null;

    /// <summary>
    /// The NotFaild pair is used when OwnScore &gt;= MatchPlayerScore, so a draw also takes it; the
    /// Faild pair is used only on a loss.
    /// </summary>
    GameObject m_objNotFaildBabyBack = null;
    GameObject m_objFaildBabyBack = null;
    GameObject m_objNotFaildBlueBack = null;
    GameObject m_objFaildGrayBack = null;

    /// <summary>
    /// The tip groups are tweened to the local origin in OnVictoryTipMoveFinishedtemp. Ladder
    /// matches move money and score, and other matches move exp and money.
    /// </summary>
    GameObject m_objExp = null;
    UILabel m_uiExpText = null;
    GameObject m_objMoney = null;
    UILabel m_uiMoneyText = null;
    GameObject m_objScore = null;
    UILabel m_uiScoreText = null;

    /// <summary>
    /// These buttons slide to fixed positions at the end of the animation chain. Either the
    /// battle-again or the return button moves, never both.
    /// </summary>
    GameObject m_objComparLineUpButton = null;
    GameObject m_objBattleAgainButton = null;
    GameObject m_objReturnButton = null;
    GameObject m_objClosePanelButton = null;

    /// <summary>
    /// InitPanel must run before any click handler, because those handlers rely on the widget
    /// references and scores it sets.
    /// </summary>
    void Start()
    {
        InitPanel();
    }

    void Update()
    {
    }

    /// <summary>
    /// Stops the named result sounds when this panel object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        AudioManager.GetSingel().StopSound("match_win");
        AudioManager.GetSingel().StopSound("match_lose");
        AudioManager.GetSingel().StopSound("match_pingju");
    }

    /// <summary>
    /// Every widget lookup is guarded by a null check, so a repeated call keeps references it
    /// already holds. FinalPanel must be found before the lookups that search under it. Data
    /// filling stops early if the main player or match system is missing, or if a goal row object
    /// is missing.
    /// </summary>
    void InitPanel()
    {
        // 根节点布局
        if (null == m_objStatisticPanel)
        {
            // Each GetPanelObj call here searches by child name under this panel's own gameObject.
            m_objStatisticPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "StatisticsPanel");
        }
        if (null == m_objAwardPanel)
        {
            m_objAwardPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "AwardPanel");
        }
        if (null == m_objAward)
        {
            m_objAward = GuiMgr.GetSingel().GetPanelObj(gameObject, "Award");
        }
        if (null == m_objVictoryPic)
        {
            m_objVictoryPic = GuiMgr.GetSingel().GetPanelObj(gameObject, "SpriteVictory");
        }
        if (null == m_objFailPic)
        {
            m_objFailPic = GuiMgr.GetSingel().GetPanelObj(gameObject, "SpriteFail");
        }
        if (null == m_objDrawPic)
        {
            m_objDrawPic = GuiMgr.GetSingel().GetPanelObj(gameObject, "SpriteDraw");
        }
        if (null == m_objFinalAwardPanel)
        {
            m_objFinalAwardPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "FinalPanel");
        }
        if (null == m_objReChoiceButton)
        {
            m_objReChoiceButton = GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonReChoice");
        }
        if (null == m_objRePlayButton)
        {
            m_objRePlayButton = GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonReBattle");
        }
        // 背景
        if (null == m_objBackWidgetPanel)
        {
            m_objBackWidgetPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "ObjBack");
        }
        if (null == m_objStatisPanelGoCollider)
        {
            m_objStatisPanelGoCollider = GuiMgr.GetSingel().GetPanelObj(gameObject, "LabelTipsClick");
        }

        // 最终的奖励面板布局
        if (null == m_uiBaby)
        {
            // These lookups are scoped to m_objFinalAwardPanel, so they find nothing unless
            // FinalPanel was found above.
            m_uiBaby = GuiMgr.GetComponentOnParent<UISprite>(m_objFinalAwardPanel, "SpriteBaby");
        }
        if( null == m_objVictoryTitle )
        {
            m_objVictoryTitle = GuiMgr.GetSingel().GetPanelObj(m_objFinalAwardPanel, "SpriteVictoryTitle");
        }
        if( null == m_objDrawTitle )
        {
            m_objDrawTitle = GuiMgr.GetSingel().GetPanelObj(m_objFinalAwardPanel, "SpriteDrawTitle");
        }
        if( null == m_objFaildTitle )
        {
            m_objFaildTitle = GuiMgr.GetSingel().GetPanelObj(m_objFinalAwardPanel, "SpriteFaildTitle");
        }
        if (null == m_uiVictoryTip)
        {
            m_uiVictoryTip = GuiMgr.GetComponentOnParent<UILabel>(m_objFinalAwardPanel, "LabelVictoryTipText");
        }
        if (null == m_uiDrawTip)
        {
            m_uiDrawTip = GuiMgr.GetComponentOnParent<UILabel>(m_objFinalAwardPanel, "LabelDrawTipText");
        }
        if (null == m_uiFaildTip)
        {
            m_uiFaildTip = GuiMgr.GetComponentOnParent<UILabel>(m_objFinalAwardPanel, "LabelFaildTipText");
        }
        if( null == m_objNotFaildBabyBack )
        {
            m_objNotFaildBabyBack = GuiMgr.GetSingel().GetPanelObj(m_objFinalAwardPanel, "SpriteBabyNotFaildBack");
        }
        if( null == m_objFaildBabyBack )
        {
            m_objFaildBabyBack = GuiMgr.GetSingel().GetPanelObj(m_objFinalAwardPanel, "SpriteBabyFaildBack");
        }
        if( null == m_objNotFaildBlueBack )
        {
            m_objNotFaildBlueBack = GuiMgr.GetSingel().GetPanelObj(m_objFinalAwardPanel, "SpriteNotFaildMiddleBlueBack");
        }
        if( null == m_objFaildGrayBack )
        {
            m_objFaildGrayBack = GuiMgr.GetSingel().GetPanelObj(m_objFinalAwardPanel, "SpriteFaildMiddleBlueBack");
        }
        if (null == m_objExp)
        {
            m_objExp = GuiMgr.GetSingel().GetPanelObj(m_objFinalAwardPanel, "ExpTip");
        }
        if (null == m_uiExpText)
        {
            m_uiExpText = GuiMgr.GetComponentOnParent<UILabel>(m_objFinalAwardPanel, "LabelExp");
        }
        if (null == m_objScore)
        {
            m_objScore = GuiMgr.GetSingel().GetPanelObj(m_objFinalAwardPanel, "ScoreTip");
        }
        if (null == m_uiScoreText)
        {
            m_uiScoreText = GuiMgr.GetComponentOnParent<UILabel>(m_objFinalAwardPanel, "LabelScore");
        }
        if (null == m_objMoney)
        {
            m_objMoney = GuiMgr.GetSingel().GetPanelObj(m_objFinalAwardPanel, "MoneyTip");
        }
        if (null == m_uiMoneyText)
        {
            m_uiMoneyText = GuiMgr.GetComponentOnParent<UILabel>(m_objFinalAwardPanel, "LabelMoney");
        }
        if (null == m_objComparLineUpButton)
        {
            m_objComparLineUpButton = GuiMgr.GetSingel().GetPanelObj(m_objFinalAwardPanel, "Image ButtonComparLineUp");
        }
        if (null == m_objBattleAgainButton)
        {
            m_objBattleAgainButton = GuiMgr.GetSingel().GetPanelObj(m_objFinalAwardPanel, "Image ButtonBattleAgain");
        }
        if (null == m_objReturnButton)
        {
            m_objReturnButton = GuiMgr.GetSingel().GetPanelObj(m_objFinalAwardPanel, "Image ButtonReturn");
        }
        if (null == m_objClosePanelButton)
        {
            m_objClosePanelButton = GuiMgr.GetSingel().GetPanelObj(m_objFinalAwardPanel, "Image ButtonCancelPanel");
        }

        // 填充数据
        if (null == Global.GetMainPlayer())
        {
            // Without a main player, every label keeps its prefab text and the scores stay 0.
            // Later steps then take the draw branch.
            return;
        }

        // The as-cast yields null when the system is not a MatchEntitySys. The method then returns
        // before any statistic is written.
        MatchEntitySys matchSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
        if (null == matchSys)
        {
            return;
        }

        // Kept in fields so the later animation and sound callbacks can compare results without
        // querying the match system again.
        OwnScore = matchSys.itfTeamSelf.nGoalNum;
        MatchPlayerScore = matchSys.itfTeamEnemy.nGoalNum;

        UILabel uiownplayername = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelOwnPlayerName");
        UITexture uiownteamicon = GuiMgr.GetComponentOnParent<UITexture>(gameObject, "SpriteHeadOne");
        UITexture uiownteamtitleicon = GuiMgr.GetComponentOnParent<UITexture>(gameObject, "SpriteTitleHeadOne");
        // The own team's name and both icons are written only when all three widgets exist. The
        // logo number, turned into a string, is the texture key.
        if (null != uiownteamicon && null != uiownplayername && null != uiownteamtitleicon)
        {
            uiownplayername.text = matchSys.itfTeamSelf.strName;
            GuiMgr.SetTeamIconTexture(ref uiownteamicon, matchSys.itfTeamSelf.nLogo.ToString());
            GuiMgr.SetTeamIconTexture(ref uiownteamtitleicon, matchSys.itfTeamSelf.nLogo.ToString());
        }
        UILabel uiShotNum = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelOwnShotNum");
        if (null != uiShotNum)
        {
            uiShotNum.text = matchSys.itfTeamSelf.nShotNum.ToString();
        }
        UILabel uiShotRightNum = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelOwnShotRightNum");
        if (null != uiShotRightNum)
        {
            uiShotRightNum.text = matchSys.itfTeamSelf.nShotsNum.ToString();
        }
        UILabel uiCutNum = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelOwnCutNum");
        if (null != uiCutNum)
        {
            uiCutNum.text = matchSys.itfTeamSelf.nStealsNum.ToString();
        }
        UILabel uiFoulNum = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelOwnFoulNum");
        if (null != uiFoulNum)
        {
            uiFoulNum.text = matchSys.itfTeamSelf.nFoulNum.ToString();
        }
        UILabel uiYellowCardNum = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelOwnYellowCardNum");
        if (null != uiYellowCardNum)
        {
            uiYellowCardNum.text = matchSys.itfTeamSelf.nYellowCardNum.ToString();
        }
        UILabel uiRedCardNum = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelOwnRedCardNum");
        if (null != uiRedCardNum)
        {
            uiRedCardNum.text = matchSys.itfTeamSelf.nRedCardNum.ToString();
        }
        UILabel uiPassNum = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelOwnPassNum");
        if (null != uiPassNum)
        {
            // The pass value is shown with a percent sign appended, so 78 displays as "78%".
            uiPassNum.text = matchSys.itfTeamSelf.nPassNum.ToString() + "%";
        }
        UILabel uiControlNum = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelOwnControlNum");
        // Possession is read once as a float and truncated for display. The enemy's share is
        // derived from it below: 57.6 shows "57%" for the own team and 100 - 57 = "43%" for the
        // enemy.
        float fOwnControlNum = matchSys.itfTeamSelf.nPossessionPercent;
        if (null != uiControlNum)
        {
            uiControlNum.text = ((int)fOwnControlNum).ToString() + "%";
        }

        UITexture uimatchteamicon = GuiMgr.GetComponentOnParent<UITexture>(gameObject, "SpriteHeadTwo");
        UITexture uimatchteamtitleicon = GuiMgr.GetComponentOnParent<UITexture>(gameObject, "SpriteTitleHeadTwo");
        UILabel uimatchplayername = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelMatchPlayerName");
        UILabel uiOwnGoalNum = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelOwnGoalNUm");
        UILabel uiMatchGoalNum = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelMatchGoalNUm");
        // The enemy's icon and name and both goal totals are written only when these four widgets
        // were all found.
        if (null != uimatchteamicon && null != uimatchplayername && null != uiOwnGoalNum && null != uiMatchGoalNum)
        {
            GuiMgr.SetTeamIconTexture(ref uimatchteamicon, matchSys.itfTeamEnemy.nLogo.ToString());
            GuiMgr.SetTeamIconTexture(ref uimatchteamtitleicon, matchSys.itfTeamEnemy.nLogo.ToString());
            uimatchplayername.text = matchSys.itfTeamEnemy.strName;
            uiOwnGoalNum.text = OwnScore.ToString();
            uiMatchGoalNum.text = MatchPlayerScore.ToString();
        }
        UILabel uiMatchShotNum = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelMatchShotNum");
        if (null != uiMatchShotNum)
        {
            uiMatchShotNum.text = matchSys.itfTeamEnemy.nShotNum.ToString();
        }
        UILabel uiMatchShotRightNum = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelMatchShotRightNum");
        if (null != uiMatchShotRightNum)
        {
            uiMatchShotRightNum.text = matchSys.itfTeamEnemy.nShotsNum.ToString();
        }
        UILabel uiMatchCutNum = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelMatchCutNum");
        if (null != uiMatchCutNum)
        {
            uiMatchCutNum.text = matchSys.itfTeamEnemy.nStealsNum.ToString();
        }
        UILabel uiMatchFoulNum = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelMatchFoulNum");
        if (null != uiMatchFoulNum)
        {
            uiMatchFoulNum.text = matchSys.itfTeamEnemy.nFoulNum.ToString();
        }
        UILabel uiMatchYellowCardNum = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelMatchYellowCardNum");
        if (null != uiMatchYellowCardNum)
        {
            uiMatchYellowCardNum.text = matchSys.itfTeamEnemy.nYellowCardNum.ToString();
        }
        UILabel uiMatchRedCardNum = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelMatchRedCardNum");
        if (null != uiMatchRedCardNum)
        {
            uiMatchRedCardNum.text = matchSys.itfTeamEnemy.nRedCardNum.ToString();
        }
        UILabel uiMatchPassNum = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelMatchPassNum");
        if (null != uiMatchPassNum)
        {
            uiMatchPassNum.text = matchSys.itfTeamEnemy.nPassNum.ToString() + "%";
        }
        UILabel uiMatchControlNum = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelMatchControlNum");
        if (null != uiMatchControlNum)
        {
            // The enemy's share is derived from the own team's truncated value rather than read
            // from the enemy team, so the two labels always add up to 100.
            uiMatchControlNum.text = (100 - (int)fOwnControlNum).ToString() + "%";

        }


        // 显示进球球员信息
        if (null == m_objPlayerGoalInfor1)
        {
            // The array length is the member count, and the scorer loop below writes slots by the
            // goal index j.
            m_objPlayerGoalInfor1 = new GameObject[matchSys.itfTeamSelf.listMember.Count];
        }
        if (null == m_objPlayerGoalInfor2)
        {
            m_objPlayerGoalInfor2 = new GameObject[matchSys.itfTeamEnemy.listMember.Count];
        }
        // Reset on every call so that row numbering restarts at Player1 and PlayerEnemy1.
        nOwnGoalPlayerIndex = 0;
        nMatchGoalPlayerIndex = 0;
        // Only members with at least one goal get rows, and rows are filled in member order.
        for (int i = 0; i < matchSys.itfTeamSelf.listMember.Count; i++)
        {
            if (matchSys.itfTeamSelf.listMember[i].nGoalNum > 0)
            {
                string goaltime = matchSys.itfTeamSelf.listMember[i].strGoalTime;
                // strGoalTime is split on '&', and the j-th piece labels the j-th goal. For
                // example, "12&67" with nGoalNum 2 gives the times 12 and 67.
                string[] GoalTimes = goaltime.Split("&".ToCharArray());
                // Runs nGoalNum times for this member, while the shared counter keeps numbering
                // across members. If one member scores twice and another once, the rows are
                // Player1, Player2 and Player3.
                for (int j = 0; j != matchSys.itfTeamSelf.listMember[i].nGoalNum; j++)
                {
                    m_objPlayerGoalInfor1[j] = GuiMgr.GetSingel().GetPanelObj(
                        gameObject, "Player" + (nOwnGoalPlayerIndex + 1).ToString());
                    // A missing row object ends InitPanel entirely. The enemy rows, the result tip
                    // and the baby sprite are then left unset.
                    if (null == m_objPlayerGoalInfor1[j])
                    {
                        return;
                    }
                    // Rows are activated only as they are filled, so row objects beyond the goal
                    // count keep their prefab state.
                    m_objPlayerGoalInfor1[j].SetActive(true);

                    UILabel uiplayername1 = GuiMgr.GetComponentOnParent<UILabel>(m_objPlayerGoalInfor1[j], "LabelPlayerName");
                    if (null != uiplayername1)
                    {
                        // The player's display name comes from the card property loaded by nSid,
                        // using ToString(2). If no card is found, the name label keeps its old
                        // text.
                        Property sportCard = DataManager.GetSingel().itfPlayerCardsPropertyLoader.GetProperty(matchSys.itfTeamSelf.listMember[i].nSid);
                        if (null != sportCard)
                        {
                            uiplayername1.text = sportCard.ToString(2);
                        }
                    }

                    UILabel uiplayername2 = GuiMgr.GetComponentOnParent<UILabel>(m_objPlayerGoalInfor1[j], "LabelGoalTime");
                    if (null != uiplayername2)
                    {
                        uiplayername2.text = GoalTimes[j];
                    }
                    // Joins name and time with a space on the name label, such as the name
                    // followed by " 67".
                    uiplayername1.text = uiplayername1.text + " " + uiplayername2.text;

                    nOwnGoalPlayerIndex++;
                }
            }
        }
        // Repeats the own-team pass for the enemy, using PlayerEnemy rows and
        // nMatchGoalPlayerIndex.
        for (int i = 0; i < matchSys.itfTeamEnemy.listMember.Count; i++)
        {
            if (matchSys.itfTeamEnemy.listMember[i].nGoalNum > 0)
            {
                string goaltime = matchSys.itfTeamEnemy.listMember[i].strGoalTime;
                string[] GoalTimes = goaltime.Split("&".ToCharArray());
                for (int j = 0; j != matchSys.itfTeamEnemy.listMember[i].nGoalNum; j++)
                {
                    m_objPlayerGoalInfor2[j] = GuiMgr.GetSingel().GetPanelObj(
                        gameObject, "PlayerEnemy" + (nMatchGoalPlayerIndex + 1).ToString());
                    if (null == m_objPlayerGoalInfor2[j])
                    {
                        return;
                    }
                    m_objPlayerGoalInfor2[j].SetActive(true);

                    UILabel uiplayername1 = GuiMgr.GetComponentOnParent<UILabel>(m_objPlayerGoalInfor2[j], "LabelPlayerName");
                    if (null != uiplayername1)
                    {
                        Property sportCard = DataManager.GetSingel().itfPlayerCardsPropertyLoader.GetProperty(matchSys.itfTeamEnemy.listMember[i].nSid);
                        uiplayername1.text = sportCard.ToString(2);
                    }

                    UILabel uiplayername2 = GuiMgr.GetComponentOnParent<UILabel>(m_objPlayerGoalInfor2[j], "LabelGoalTime");
                    if (null != uiplayername2)
                    {
                        uiplayername2.text = GoalTimes[j];
                    }
                    uiplayername1.text = uiplayername1.text + " " + uiplayername2.text;

                    // Advances the enemy row counter, so the next enemy goal fills the following
                    // PlayerEnemy row.
                    nMatchGoalPlayerIndex++;
                }
            }
        }



        // 布局开头
        UIAtlas backatlas = Resources.Load("Prefab/GUI/Atlas/backgroundNew3", typeof(UIAtlas)) as UIAtlas;
        // If this atlas resource fails to load, the method returns before the result tip and baby
        // sprite are set.
        if (null == backatlas)
        {
            return;
        }

        // Each branch formats a language string with the enemy team name (set above on
        // uimatchplayername) as its argument. Win uses entry 831, loss 832 and draw 833. All three
        // write the text into m_uiVictoryTip.
        if (OwnScore > MatchPlayerScore)
        {
            m_uiVictoryTip.text = string.Format(DataManager.GetLanguage(831), uimatchplayername.text);
            m_uiBaby.spriteName = "zulu_baob1";
        }
        else if (OwnScore < MatchPlayerScore)
        {
            m_uiVictoryTip.text = string.Format(DataManager.GetLanguage(832), uimatchplayername.text);
            m_uiBaby.spriteName = "zulu_baob3";
        }
        else if (OwnScore == MatchPlayerScore)
        {
            m_uiVictoryTip.text = string.Format(DataManager.GetLanguage(833), uimatchplayername.text);
            m_uiBaby.spriteName = "zulu_baob2";
        }
    }

    /// <summary>
    /// 统计面板确认按钮点击回调
    /// </summary>
    public void OnStatisPanelGoOnClick()
    {
        // Hides the "click" tip label on the first click. Later clicks skip this step.
        if (m_objStatisPanelGoCollider.activeSelf)
        {
            m_objStatisPanelGoCollider.SetActive(false);
        }

        if (null == Global.GetMainPlayer())
        {
            return;
        }

        MatchEntitySys matchSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
        if (null == matchSys)
        {
            return;
        }

        // The delegates are declared in reverse order because each captures the next one. At run
        // time the order is good luck, then card, then level up, then OnPanelClose. Any step with
        // nothing to show calls its successor directly.
        AnimationPanelClose OnRoleLeveUpPanelClose = delegate()
        {
            OnPanelClose();
        };//-- OnRoleLeveUpPanelClose

        AnimationPanelClose OnGetCardPanelClose = delegate()
        {
            // When a level-up panel is due, it is shown with OnRoleLeveUpPanelClose as its close
            // callback. Otherwise the chain moves straight to OnPanelClose.
            if (AnimationManagersLevelUpPanel.itfNeedShowOnce)
            {
                AnimationManagersLevelUpPanel.AutoCheckShow(OnRoleLeveUpPanelClose);

                // 背景隐藏 统计面板隐藏
                m_objBackWidgetPanel.SetActive(false);
                // The background and statistics are hidden while the level-up panel is up.
                // OnPanelClose later shows the background again.
                m_objStatisticPanel.SetActive(false);
            }
            else
            {
                OnRoleLeveUpPanelClose();
            }
        };//-- OnGetCardPanelClose


        AnimationPanelClose OnGoldCardPanelClose = delegate()
        {
            // When the match gave an award, the card type is filled by reference from m_nItemSid,
            // starting from E_CARDS_NONE. The card is then queued and shown, with the level-up
            // step as its close callback.
            if (matchSys.bAward)
            {
                eCardsType type = eCardsType.E_CARDS_NONE;
                GuiMgr.GetSingel().GetCardsDataProperty(matchSys.m_nItemSid, ref type);

                AnimationGetCardPanel.GetSingel().AddData((uint)matchSys.m_nItemSid, type);
                AnimationGetCardPanel.GetSingel().Show(OnGetCardPanelClose);

                // 背景隐藏 统计面板隐藏
                m_objBackWidgetPanel.SetActive(false);
                m_objStatisticPanel.SetActive(false);
            }
            else
            {
                OnGetCardPanelClose();
            }
        };//-- OnGoldCardPanelClose

        // Entry into the chain. The good-luck panel is shown only when it reports it is needed.
        // Otherwise the card step runs at once.
        if (AnimationGoodLuckPanel.IsNeedShowPanel())
        {
            AnimationGoodLuckPanel.GetSingel().ShowGoodLuck(OnGoldCardPanelClose);

            // 背景隐藏 统计面板隐藏
            m_objBackWidgetPanel.SetActive(false);
            m_objStatisticPanel.SetActive(false);
        }
        else
        {
            OnGoldCardPanelClose();
        }
    }

    // 动画播放完毕回调接口
    public void OnPanelClose()
    {
        // 背景显示 统计面板隐藏
        m_objBackWidgetPanel.SetActive(true);
        // Reached at the end of the reward chain. The statistics panel stays hidden until the
        // close button in OnFinalAwardPanelCloseBtnClick brings it back.
        m_objStatisticPanel.SetActive(false);
        // The final panel must be active before MoveBabyAndBack starts tweens on its children.
        m_objFinalAwardPanel.SetActive(true);

        // 播放小宝宝上升动作
        MoveBabyAndBack();

        // The result sound is picked from the same score comparison, with a draw taking the last
        // branch.
        if (OwnScore > MatchPlayerScore)
        {
            AudioManager.GetSingel().PlaySound("007", false);
        }
        else if (OwnScore < MatchPlayerScore)
        {
            AudioManager.GetSingel().PlaySound("009", false);
        }
        else
        {
            AudioManager.GetSingel().PlaySound("008", false);
        }

        // 对战界面操作需要其他界面控件需要的事件
        tagGuiInitEvent WidgetInit = new tagGuiInitEvent();
        // Fires GUI_EVENT_INIT_END carrying this panel's object and name once the final panel is
        // shown.
        WidgetInit.objWidget = this.gameObject;
        WidgetInit.strWidgetName = gameObject.name;
        GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_INIT_END, WidgetInit);
    }

    /// <summary>
    /// Starts the final panel's animation chain by calling OnBabyMoveFinished directly.
    /// </summary>
    public void MoveBabyAndBack()
    {
        OnBabyMoveFinished();
    }

    /// <summary>
    /// Chooses the back sprites by result, tweens the middle back over 0.3 s to (-300, -4, -2), and
    /// hands off to the next step through onFinished. It then fills the exp and money labels, which
    /// the later tweens slide in.
    /// </summary>
    void OnBabyMoveFinished()
    {
        if( OwnScore >= MatchPlayerScore )
        {
            m_objNotFaildBabyBack.SetActive(true);
            TweenPosition notfaildblueback = TweenPosition.Begin(m_objNotFaildBlueBack,0.3f,new Vector3(-300.0f,-4.0f,-2.0f));
            notfaildblueback.method = UITweener.Method.EaseOut;
            notfaildblueback.onFinished = OnNotFaildMiddleBlueBackMoveFinished;
        }
        else
        {
            m_objFaildBabyBack.SetActive(true);
            TweenPosition faildgrayback = TweenPosition.Begin(m_objFaildGrayBack, 0.3f, new Vector3(-300.0f, -4.0f, -2.0f));
            faildgrayback.method = UITweener.Method.EaseOut;
            faildgrayback.onFinished = OnFaildMiddleGrayBackMoveFinished;
        }

        // A particle effect is created at the objParticle anchor whatever the result.
        GameObject objParticle = GuiMgr.GetSingel().GetPanelObj(gameObject, "objParticle");
        GuiMgr.CreateParticle(ref objParticle , "kapianyanhua");

        if (null == Global.GetMainPlayer())
        {
            return;
        }

        MatchEntitySys matchSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
        if (null == matchSys)
        {
            return;
        }

        int nNeedExp = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.EXP) -
            (int)DataManager.GetSingel().itfRoleExpDataPropertyLoader.GetMinExp(Global.GetMainPlayer().GetLevel());

        // Exp is always shown with a '+' prefix, so 30 displays as "+30".
        m_uiExpText.text = "+" + matchSys.m_nExpNum.ToString();

        // On a loss, money gets a '+' only when it is zero or more, so -20 shows as "-20" and 0
        // shows as "+0". Both match-type branches format money the same way.
        if (OwnScore < MatchPlayerScore)
        {
            if (matchSys.itfMatchType == eMatchType.E_MT_FOOTBALLROAD)
            {
                if (matchSys.m_nMoneyNum >= 0)
                {
                    m_uiMoneyText.text = "+" + matchSys.m_nMoneyNum.ToString();
                }
                else
                {
                    m_uiMoneyText.text = matchSys.m_nMoneyNum.ToString();
                }
            }
            else
            {
                if (matchSys.m_nMoneyNum >= 0)
                {
                    m_uiMoneyText.text = "+" + matchSys.m_nMoneyNum.ToString();
                }
                else
                {
                    m_uiMoneyText.text = matchSys.m_nMoneyNum.ToString();
                }
            }
        }
        else
        {
            // On a win or draw, the money text always gets a '+' prefix.
            m_uiMoneyText.text = "+" + matchSys.m_nMoneyNum.ToString();
        }

        // Bonus labels appear only on a win or draw outside E_MT_RETRIEVER matches. The label
        // found as LabelExpAddition shows the exp bonus from m_arrayAdditions[2].
        // LabelMoneyAddition shows the money bonus from index 3.
        if (OwnScore >= MatchPlayerScore && matchSys.itfMatchType != eMatchType.E_MT_RETRIEVER)
        {
            UILabel uimoneyaddition = GuiMgr.GetComponentOnParent<UILabel>(m_objFinalAwardPanel, "LabelExpAddition");
            UILabel uiexpaddition = GuiMgr.GetComponentOnParent<UILabel>(m_objFinalAwardPanel, "LabelMoneyAddition");
            if (null != uimoneyaddition && null != uiexpaddition)
            {
                BabyEntitySys babySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BABY) as BabyEntitySys;
                if (null != babySys)
                {
                    float fExpAddtion1 = babySys.m_arrayAdditions[2];
                    // The label text is parsed back to a number, and the leading '+' is accepted
                    // as a sign. "+30" gives 30 and shows the bonus, while "+0" gives 0 and leaves
                    // the label hidden.
                    if (fExpAddtion1 > 0 && (int.Parse(m_uiExpText.text) > 0))
                    {
                        uimoneyaddition.gameObject.SetActive(true);
                        // The bonus value is written inside the fixed Chinese prefix and a closing
                        // "%)". An addition of 10 shows 10 followed by "%)".
                        uimoneyaddition.text = "(宝贝加成" + fExpAddtion1.ToString() + "%)";
                    }

                    float fMoneyAddition1 = babySys.m_arrayAdditions[3];
                    if (fMoneyAddition1 > 0 && (int.Parse(m_uiMoneyText.text) > 0))
                    {
                        uiexpaddition.gameObject.SetActive(true);
                        uiexpaddition.text = "(宝贝加成" + fMoneyAddition1.ToString() + "%)";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs after the blue back's tween on a win or draw. The baby bounces in over 0.9 s, and
    /// either the victory title or the draw title eases to (70, 180, -2) over 0.2 s. The title's
    /// onFinished continues the chain.
    /// </summary>
    void OnNotFaildMiddleBlueBackMoveFinished(UITweener tween)
    {
        if( OwnScore > MatchPlayerScore )
        {
            TweenPosition notfaildbaby = TweenPosition.Begin(m_uiBaby.gameObject, 0.9f, new Vector3(-485.0f, 34.0f, -2.0f));
            notfaildbaby.method = UITweener.Method.BounceIn;

            TweenPosition victorytitle = TweenPosition.Begin(m_objVictoryTitle,0.2f,new Vector3(70.0f,180.0f,-2.0f));
            victorytitle.method = UITweener.Method.EaseOut;
            victorytitle.onFinished = OnVictoryTitleMoveFinished;
        }
        else 
        {
            TweenPosition notfaildbaby = TweenPosition.Begin(m_uiBaby.gameObject, 0.9f, new Vector3(-485.0f, 34.0f, -2.0f));
            notfaildbaby.method = UITweener.Method.BounceIn;

            TweenPosition victorytitle = TweenPosition.Begin(m_objDrawTitle, 0.2f, new Vector3(70.0f, 180.0f, -2.0f));
            victorytitle.method = UITweener.Method.EaseOut;
            victorytitle.onFinished = OnDrawTitleMoveFinished;
        }
    }
    
    /// <summary>
    /// The loss counterpart. It moves the baby the same way and slides in the failed title instead.
    /// </summary>
    void OnFaildMiddleGrayBackMoveFinished(UITweener tween)
    {
        TweenPosition notfaildbaby = TweenPosition.Begin(m_uiBaby.gameObject, 0.9f, new Vector3(-485.0f, 34.0f, -2.0f));
        notfaildbaby.method = UITweener.Method.BounceIn;

        TweenPosition victorytitle = TweenPosition.Begin(m_objFaildTitle, 0.2f, new Vector3(70.0f, 180.0f, -2.0f));
        victorytitle.method = UITweener.Method.EaseOut;
        victorytitle.onFinished = OnFaildTitleMoveFinished;
    }

    /// <summary>
    /// Only the victory path adds this second particle before joining the common step.
    /// </summary>
    void OnVictoryTitleMoveFinished(UITweener tween)
    {
        GameObject objVictoryParticle = GuiMgr.GetSingel().GetPanelObj(gameObject, "objVictoryParticle");
        GuiMgr.CreateParticle(ref objVictoryParticle, "Upgrade_effects_two");

        OnVictoryTipMoveFinishedtemp();
    }

    void OnDrawTitleMoveFinished(UITweener tween)
    {
        OnVictoryTipMoveFinishedtemp();
    }

    void OnFaildTitleMoveFinished(UITweener tween)
    {
        OnVictoryTipMoveFinishedtemp();
    }

    /// <summary>
    /// The shared last step for all three results. It slides in the tip, the reward groups and the
    /// buttons, and the close button follows once the lineup button arrives.
    /// </summary>
    void OnVictoryTipMoveFinishedtemp()
    {
        if (null == Global.GetMainPlayer())
        {
            return;
        }

        MatchEntitySys matchSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
        if (null == matchSys)
        {
            return;
        }

        // The tip object that holds the result text eases to (114, 68, -2) over 0.3 s.
        TweenPosition victorytip = TweenPosition.Begin(m_uiVictoryTip.transform.gameObject, 0.3f, new Vector3(114,68.0f, -2.0f));
        victorytip.method = UITweener.Method.EaseOut;

        // Ladder matches show money and ladder score. Every other match type shows exp and money.
        if (matchSys.itfMatchType == eMatchType.E_MT_LADDER)
        {
            TweenPosition moneytip = TweenPosition.Begin(m_objMoney, 0.3f, new Vector3(0.0f, 0.0f, 0.0f));
            moneytip.method = UITweener.Method.EaseOut;

            TweenPosition scoretip = TweenPosition.Begin(m_objScore, 0.3f, new Vector3(0.0f, 0.0f, -2.0f));
            scoretip.method = UITweener.Method.EaseOut;

            // 在这里读取天梯赛要增加的积分
            LadderMatchEntitySys ladderSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LADDERMATCH) as LadderMatchEntitySys;
            // If the ladder system is missing, the method returns here. The score text stays
            // unset, and none of the buttons slide in.
            if (null == ladderSys)
            {
                return;
            }

            // The score line is language entry 584 followed directly by the points added, so a
            // gain of 15 appends "15".
            m_uiScoreText.text = DataManager.GetLanguage(584) + ladderSys.nAddIntegrationNum.ToString();
        }
        else
        {
            TweenPosition exptip = TweenPosition.Begin(m_objExp, 0.3f, new Vector3(0.0f, 0.0f, -2.0f));
            exptip.method = UITweener.Method.EaseOut;

            TweenPosition moneytip = TweenPosition.Begin(m_objMoney, 0.3f, new Vector3(0.0f, 0.0f, 0.0f));
            moneytip.method = UITweener.Method.EaseOut;
        }

        TweenPosition battleagainbutton = null;
        // E_MT_SPORTS matches get the battle-again button. Other types get the return button at
        // the same spot.
        if (matchSys.itfMatchType == eMatchType.E_MT_SPORTS)
        {
            battleagainbutton = TweenPosition.Begin(m_objBattleAgainButton, 0.3f, new Vector3(247.0f, -131.0f, -3.0f));
        }
        else
        {
            battleagainbutton = TweenPosition.Begin(m_objReturnButton, 0.3f, new Vector3(247.0f, -131.0f, -3.0f));
        }
        battleagainbutton.method = UITweener.Method.EaseOut;

        TweenPosition lineupbutton = TweenPosition.Begin(m_objComparLineUpButton, 0.3f, new Vector3(-36.0f, -131.0f, -3.0f));
        lineupbutton.method = UITweener.Method.EaseOut;
        // Chains the close button's 0.2 s slide to the end of the lineup button's tween.
        lineupbutton.onFinished = OnComparLineUpBtnMoveFinished;
    }

    void OnComparLineUpBtnMoveFinished(UITweener tween)
    {
        TweenPosition cancelbutton = TweenPosition.Begin(m_objClosePanelButton, 0.2f, new Vector3(393.0f, 145.0f, 0.0f));
        cancelbutton.method = UITweener.Method.EaseOut;
    }

    // 阵容对比面板按钮点击回调接口
    public void OnFinalAwardPanelCloseBtnClick()
    {
        // Swaps back to the statistics view. The click tip stays hidden because the first click
        // deactivated it.
        m_objFinalAwardPanel.SetActive(false);
        m_objStatisticPanel.SetActive(true);
    }

    // 返回按钮点击回调接口
    public void OnReturnMainPanelBtnClick()
    {
        // Each known match type shows its own anchor and hides GameEndAnchor. A type not listed
        // changes no anchor but still reaches ClearMatch and the main background below.
        if (null == Global.GetMainPlayer())
        {
            return;
        }

        MatchEntitySys matchSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
        if (null == matchSys)
        {
            return;
        }

        // 显示锦标赛对象
        if (matchSys.itfMatchType == eMatchType.E_MT_SPORTS)
        {
            GuiMgr.GetSingel().ShowPanelObj("TournamentAnchor", true);
            GuiMgr.GetSingel().ShowPanelObj("GameEndAnchor", false, true);
        }
        else if (matchSys.itfMatchType == eMatchType.E_MT_TEAMSPIRIT)
        {
            GuiMgr.GetSingel().ShowPanelObj("TeamSpiritMatchAnchor", true);
            GuiMgr.GetSingel().ShowPanelObj("GameEndAnchor", false, true);
        }
        else if (matchSys.itfMatchType == eMatchType.E_MT_FOOTBALLROAD)
        {
            // The current FootBallRoadAnchor object is renamed before the anchor is shown again,
            // so the old object no longer carries the anchor name.
            GameObject objdest = GuiMgr.GetSingel().ShowPanelObj("FootBallRoadAnchor", false, true);
            if (null != objdest)
            {
                objdest.name = "desctObject";
            }
            // 重新加载并显示功能界面
            GameObject obj = GuiMgr.GetSingel().ShowPanelObj("FootBallRoadAnchor", true);
            GuiMgr.GetSingel().ShowPanelObj("GameEndAnchor", false, true);

            if (null != obj)
            {
                FootballRoadPanel footPanel = GuiMgr.GetComponentOnParent<FootballRoadPanel>(obj, "FootBallRoadPanel");
                if (null != footPanel)
                {
                    // After the fresh football road panel is shown, it is told the match ended by
                    // calling OnFootBallRoadMatchEnd(false).
                    footPanel.OnFootBallRoadMatchEnd(false);
                }
            }
        }
        else if (matchSys.itfMatchType == eMatchType.E_MT_RETRIEVER)
        {
            // 显示摇钱树对象
            GuiMgr.GetSingel().ShowPanelObj("TourMatchAnchor", true);

            // If TourMatchPanel is not found, the method returns before GameEndAnchor is hidden
            // and before ClearMatch runs.
            TourMatchPanel tourMatchPanel = GuiMgr.GetComponentOnRoot<TourMatchPanel>("TourMatchPanel");
            if (null == tourMatchPanel)
            {
                return;
            }
            tourMatchPanel.OnMatachSuccessCallBack();

            GuiMgr.GetSingel().ShowPanelObj("GameEndAnchor", false, true);
        }
        else if (matchSys.itfMatchType == eMatchType.E_MT_SUPERLEAGUE)
        {
            // 显示超级联赛对象
            GuiMgr.GetSingel().ShowPanelObj("LeagueMatchAnchor", true);
            GuiMgr.GetSingel().ShowPanelObj("GameEndAnchor", false, true);
        }
        else if (matchSys.itfMatchType == eMatchType.E_MT_MAIL)
        {
            // 显示邮箱对象
            GuiMgr.GetSingel().ShowPanelObj("MailAnchor", true);
            GuiMgr.GetSingel().ShowPanelObj("GameEndAnchor", false, true);
        }
        else if (matchSys.itfMatchType == eMatchType.E_MT_LADDER)
        {
            // 显示天梯赛对象
            GuiMgr.GetSingel().ShowPanelObj("LadderMatchAnchor", true);
            GuiMgr.GetSingel().ShowPanelObj("GameEndAnchor", false, true);
        }
        else if (matchSys.itfMatchType == eMatchType.E_MT_DAY)
        {
            // 显示每日杯对象
            GuiMgr.GetSingel().ShowPanelObj("DailyCupMatchAnchor", true);
            GuiMgr.GetSingel().ShowPanelObj("GameEndAnchor", false, true);
        }

        // Cleared only after every branch has read itfMatchType. The main background is shown for
        // every path that gets this far.
        matchSys.ClearMatch();
        GuiMgr.GetSingel().ShowPanelObj("MainBgAnchor", true);
    }

    // 再打一场按钮点击回调接口
    public void OnRePlayBtnClick()
    {
        if (null == Global.GetMainPlayer())
        {
            return;
        }

        // 没有体力时打开商店界面
        if (Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.POWER) == 0)
        {
            // A POWER value of exactly 0 opens the buy-power shop box and stops. Any other value,
            // including a negative one, continues.
            UIMessageBox.GetSingel().ShowShopUtil(MessageBoxBuyType.E_BOXBUY_POWER);
            return;
        }

        MatchEntitySys matchSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
        if (null == matchSys)
        {
            return;
        }

        // Only E_MT_SPORTS and E_MT_TEAMSPIRIT react to this button. Other match types do nothing
        // here.
        if (matchSys.itfMatchType == eMatchType.E_MT_SPORTS)
        {
            // The match is cleared before the tournament system is looked up, so the early returns
            // below still leave it cleared.
            matchSys.ClearMatch();

            if (null == Global.GetMainPlayer())
            {
                return;
            }

            TournamentEntitySys tournamentSys = Global.GetMainPlayer().GetSystem(
                EntitySystemType.EST_TOURNAMENT) as TournamentEntitySys;
            if (null == tournamentSys)
            {
                return;
            }

            // 显示锦标赛对象
            GuiMgr.GetSingel().ShowPanelObj("TournamentAnchor", true);
            GuiMgr.GetSingel().ShowPanelObj("GameEndAnchor", false, true);
            TournamentPanel tournamentPanel = GuiMgr.GetComponentOnRoot<TournamentPanel>("TournamentPanel");
            if (null != tournamentPanel)
            {
                // The tournament panel's result view is opened only when the panel is found under
                // the GUI root.
                tournamentPanel.OpenResultPanel();
            }

            GuiMgr.GetSingel().ShowPanelObj("MainBgAnchor", true);
        }
        // Team spirit matches swap back to their anchor without clearing the match or showing the
        // main background.
        if (matchSys.itfMatchType == eMatchType.E_MT_TEAMSPIRIT)
        {
            GuiMgr.GetSingel().ShowPanelObj("TeamSpiritMatchAnchor", true);
            GuiMgr.GetSingel().ShowPanelObj("GameEndAnchor", false, true);
        }
    }
}
