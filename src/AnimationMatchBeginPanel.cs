/*
 * Plays the pre-match intro as a chain of stages tracked in m_runType: a title reveal with both
 * team names and logos, a team comparison, the two member lists, and a lineup in which player
 * blocks fly onto a grid. GetSingel builds the panel and takes the match system from the main
 * player, and Show starts the first stage; Show does nothing unless both exist. Stages move on
 * through tween finish callbacks, and clicks are acted on only while m_bCanClickJump is set. When
 * the last opponent block has landed, a click runs the close callback, stops a sound and releases
 * the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationMatchBeginPanel : MonoBehaviour
{
    //唯一实例
    static AnimationMatchBeginPanel	g_Instance = null;
    //动画结束调用的方法
    private AnimationPanelClose		m_onPanelClose = null;
    //其它
    private MatchEntitySys			m_sysMatch = null;
    //比赛阵容数量
    static public uint				LINEUPPLAYER_MAX = 11;
    //阵容的坐标数量
    static public uint				LINEUPPOS_MAX = 697;
    //面板对象
    private GameObject				m_objAnimationPanel = null;
    private GameObject				m_objShowLineUp = null;
    private GameObject				m_objShowMember = null;
    private GameObject				m_objShowTeam = null;
    private GameObject				m_objSpriteBgPanel = null;
    private GameObject				m_objUpAndDown = null;
    //执行到当前动画的哪里了
    private eAnimationMatchBeginRunType	m_runType = eAnimationMatchBeginRunType.E_AMBRT_TITEL;
    //是否可以点击跳过
    private bool					m_bCanClickJump = false;
    //我的阵容
    private List<int>				m_listOwnPlayerMemberId = new List<int>();
    private GameObject[]			m_arryLineUpBlockPlayer1 = null;
    //对手阵容
    private List<int>				m_listMatchPlayerMemberId = new List<int>();
    private GameObject[]			m_arryLineUpBlockPlayer2 = null;
    //大阵对象
    private GameObject				m_objPlayerLineUpPanel = null;
    //坐标数组
    private string[]				allPos= new string[LINEUPPLAYER_MAX];
    private string[]				allPos2= new string[LINEUPPLAYER_MAX];

	/// <summary>
	/// Stops every sound that is playing, then starts the "matchbg" track for the intro.
	/// </summary>
	void    Start()
	{
        //播放比赛背景音乐
        AudioManager.GetSingel().StopAllSound();
        AudioManager.GetSingel().PlaySound("matchbg",true);
	}

    void Update()
    {

    }

    //唯一实例
    static public AnimationMatchBeginPanel      GetSingel()
    {
        if (g_Instance == null)
        {
            GameObject objAnchor = GuiMgr.GetSingel().CreatePanelObj("AnimationMathBeginAnchor");
            if (objAnchor != null)
            {
                objAnchor.SetActive(true);
                g_Instance = GuiMgr.GetComponentOnParent<AnimationMatchBeginPanel>(objAnchor, "AnimationMathBeginPanel");
                if (g_Instance != null)
                {
                    if (Global.GetMainPlayer() != null)
                    {
                        g_Instance.m_sysMatch = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
                    }
                    //触发事件
                    tagGuiInitEvent eveInit = new tagGuiInitEvent();
                    eveInit.objWidget = g_Instance.gameObject;
                    eveInit.strWidgetName = g_Instance.gameObject.name;
                    GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_INIT_BEGIN, eveInit);
                    //初始化
                    g_Instance.Init();
                    //触发事件
                    GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_INIT_END, eveInit);
                }
            }
        }

        return g_Instance;
    }

    /// <summary>
    /// Each lookup runs only while its field is still null, so a second Init keeps the objects
    /// already found; the three stage panels start hidden so only the title shows at first.
    /// </summary>
    void    Init()
    {
        //查找面板对象
        if (m_objAnimationPanel == null)
        {
            m_objAnimationPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "AnimationPanel");
        }
        if (m_objShowLineUp == null)
        {
            m_objShowLineUp = GuiMgr.GetSingel().GetPanelObj(gameObject, "objShowLineUp");
            m_objShowLineUp.SetActive(false);
        }
        if (m_objShowMember == null)
        {
            m_objShowMember = GuiMgr.GetSingel().GetPanelObj(gameObject, "objShowMember");
            m_objShowMember.SetActive(false);
        }
        if (m_objShowTeam == null)
        {
            m_objShowTeam = GuiMgr.GetSingel().GetPanelObj(gameObject, "objShowTeam");
            m_objShowTeam.SetActive(false);
        }
        if (m_objSpriteBgPanel == null)
        {
            m_objSpriteBgPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "SpriteBgPanel");
        }
        if (m_objUpAndDown == null)
        {
            m_objUpAndDown = GuiMgr.GetSingel().GetPanelObj(gameObject, "objUpAndDown");
        }
    }

    //释放实例
    public void     Release()
    {
        if (g_Instance != null)
        {
            GuiMgr.GetSingel().ShowPanelObj("AnimationMathBeginAnchor", false, true);
            g_Instance = null;
        }
    }

    /// <summary>
    /// Clears the instance when Unity destroys the object, so GetSingel doesn't hand out a
    /// destroyed component.
    /// </summary>
    public void     OnDestroy()
    {
        if (g_Instance != null)
        {
            g_Instance = null;
        }
    }

    //面板点击
    private void    OnPanelClick()
    {
        if (!m_bCanClickJump)
        {
            return;
        }
        if (m_runType == eAnimationMatchBeginRunType.E_AMBRT_TITEL)
        {
            PlayAnimation(eAnimationMatchBeginRunType.E_AMBRT_TEAM);
        }
        else if (m_runType == eAnimationMatchBeginRunType.E_AMBRT_TEAM)
        {
            PlayAnimation(eAnimationMatchBeginRunType.E_AMBRT_MEMBER);
        }
        else if (m_runType == eAnimationMatchBeginRunType.E_AMBRT_MEMBER)
        {
            PlayAnimation(eAnimationMatchBeginRunType.E_AMBRT_LINEUP);
        }
        else if (m_runType == eAnimationMatchBeginRunType.E_AMBRT_LINEUP)
        {
            // UpdateLineUpPanel touches only inactive blocks, so when the background tween later
            // calls it again, the blocks already flying are left alone.
            UpdateLineUpPanel();
        }
        else if (m_runType == eAnimationMatchBeginRunType.E_AMBRT_MATCH)
        {
            if (m_onPanelClose != null)
            {
                m_onPanelClose();
            }
            AudioManager.GetSingel().StopSound("015");//停止进入球场喊声
            // Release is called after the callback, so the callback still runs while the instance
            // is set.
            Release();
        }
    }

    /// <summary>
    /// Both the instance and the match system must exist; otherwise onClose is not stored and the
    /// intro never starts or closes.
    /// </summary>
    public void Show(AnimationPanelClose onClose)
    {
        if (null != g_Instance && m_sysMatch != null)
        {
            m_onPanelClose = onClose;
            PlayAnimation(eAnimationMatchBeginRunType.E_AMBRT_TITEL);
        }
    }

    /// <summary>
    /// Slides m_objUpAndDown for one second between local y 0 and y 545 at z 8: up (bUp true) goes
    /// 0 to 545 with EaseIn, down goes 545 to 0 with EaseOut. The finish callback lets a stage
    /// update its content while the background is up.
    /// </summary>
    private void PlayBgAnimation(bool bUp, UITweener.OnFinished onFinished)
    {
        Vector3 From = bUp ? new Vector3(0.0f, 0.0f, 8.0f) : new Vector3(0.0f, 545.0f, 8.0f);
        Vector3 laet = bUp ? new Vector3(0.0f, 545.0f, 8.0f) : new Vector3(0.0f, 0.0f, 8.0f);
        if (m_objUpAndDown != null)
        {
            TweenPosition tweenPos = TweenPosition.Begin(m_objUpAndDown, 1.0f, laet);
            if (tweenPos != null)
            {
                // from is set after Begin, so the slide always starts from the fixed end point for
                // its direction and does not start from wherever the object stands.
                tweenPos.from = From;
                tweenPos.method = bUp ? UITweener.Method.EaseIn : UITweener.Method.EaseOut;
                tweenPos.onFinished = onFinished;
            }
        }
    }

    /// <summary>
    /// Runs one stage and sets m_runType first; if any required object is missing, nothing happens
    /// and the stage stays as it was.
    /// </summary>
    private void PlayAnimation(eAnimationMatchBeginRunType runType)
    {
        if (m_sysMatch != null && m_objAnimationPanel != null && m_objShowLineUp != null && m_objShowMember != null && m_objShowTeam != null)
        {
            m_runType = runType;
            //titel
            if (runType == eAnimationMatchBeginRunType.E_AMBRT_TITEL)
            {
                UpdateTitel();
                ShowPanel(runType);
                //匹配球队名称位置
                TweenPanelClipping tweenClipp = TweenPanelClipping.Begin(m_objAnimationPanel, 1.0f, new Vector4(0.0f, 285.0f, 1000.0f, 200.0f));
                if (tweenClipp != null)
                {
                    m_bCanClickJump = false;
                    tweenClipp.from = new Vector4(0.0f, 285.0f, 0.1f, 100.0f);
                    tweenClipp.method = UITweener.Method.EaseOut;
                    tweenClipp.onFinished = delegate(UITweener uiTweener)
                    {
                        PlayAnimation(eAnimationMatchBeginRunType.E_AMBRT_TEAM);
                    };
                }
            }
            else if (runType == eAnimationMatchBeginRunType.E_AMBRT_TEAM)//team
            {
                // Fills both comparison panels, ShowTeam1 from the own team and ShowTeam2 from the
                // enemy.
                UpdateTeamPanel(true);
                UpdateTeamPanel(false);
                ShowPanel(runType);
                // A 0.01-second tween to the full clip size opens the reveal at once, which
                // matters when this stage is entered by a click that cuts the title tween short.
                TweenPanelClipping tweenClipp = TweenPanelClipping.Begin(m_objAnimationPanel, 0.01f, new Vector4(0.0f, 285.0f, 1000.0f, 200.0f));
                PlayBgAnimation(false, null);
                m_bCanClickJump = true;
            }
            else if (runType == eAnimationMatchBeginRunType.E_AMBRT_MEMBER)//member
            {
                // The member lists are filled and shown only once the background has slid up, so
                // the switch happens while the panels are covered; the background then slides down
                // again.
                UITweener.OnFinished onTweenUp =
                delegate(UITweener uiTweenUp)
                {
                    m_bCanClickJump = true;
                    UpdateMember(true);
                    UpdateMember(false);
                    ShowPanel(runType);
                    PlayBgAnimation(false, null);
                };
                m_bCanClickJump = false;
                PlayBgAnimation(true, onTweenUp);
            }
            else if (runType == eAnimationMatchBeginRunType.E_AMBRT_LINEUP)//lineup
            {
                // Same cover-and-reveal pattern as the member stage; the fly-in starts when the
                // background has come back down, unless a click has started it already.
                UITweener.OnFinished onTweenUp =
                delegate(UITweener uiTweenUp)
                {
                    // Clicks are enabled before the down slide, so a click during the slide
                    // triggers the fly-in early through OnPanelClick.
                    m_bCanClickJump = true;
                    CreatePlayerLineUpPanel();
                    ShowPanel(runType);
                    UITweener.OnFinished onTweenDowm =
                    delegate(UITweener uiTweenDown)
                    {
                        UpdateLineUpPanel();
                    };
                    PlayBgAnimation(false, onTweenDowm);
                };
                m_bCanClickJump = false;
                PlayBgAnimation(true, onTweenUp);
            }
        }
    }

    //比较阵容位置（-1小于/1大于等于）
    public int		ComparCardsPosStation(int cardSidOne, int cardSidTwo)
    {
        Cards cardOne = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_PLAYER,(uint)cardSidOne);
        if (cardOne == null)
        {
            return -1;
        }
        Cards cadrTwo = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_PLAYER, (uint)cardSidTwo);
        if (cadrTwo == null)
        {
            return -1;
        }
        int nPosStationOne = cardOne.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.GOOD_LOC);
        int nPosStationTwo = cadrTwo.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.GOOD_LOC);
        return (nPosStationOne < nPosStationTwo) ? -1 : 1;
    }

    private void    CreatePlayerLineUpPanel()
    {
        // The block arrays are built once; later calls reuse the same clones.
        if ((m_arryLineUpBlockPlayer1 == null) || (m_arryLineUpBlockPlayer2 == null))
        {
            m_arryLineUpBlockPlayer1 = new GameObject[LINEUPPLAYER_MAX];
            m_arryLineUpBlockPlayer2 = new GameObject[LINEUPPLAYER_MAX];
            GameObject objCloneSelf = GuiMgr.GetSingel().GetPanelObj(gameObject, "Player1Temp");
            GameObject objCloneMatch = GuiMgr.GetSingel().GetPanelObj(gameObject, "Player2Temp");
            GameObject objPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "objShowLineUp");
            if (objCloneSelf != null && objCloneMatch != null && objPanel != null)
            {
                // Each slot gets one clone of each template under objShowLineUp, hidden. Own
                // blocks wait at local (-932, 367) and opponent blocks at (932, -367), and the
                // fly-in tweens start from there.
                for (int i = 0; i != LINEUPPLAYER_MAX; ++i)
                {
                    {
                        GameObject objBlock = Instantiate(objCloneSelf) as GameObject;
                        objBlock.name = "objBlockCloneOwnPlayer" + i;
                        if (objBlock != null)
                        {
                            objBlock.SetActive(false);
                            objBlock.transform.parent = objPanel.transform;
                            objBlock.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                            objBlock.transform.localPosition = new Vector3(-932.0f, 367.0f, 0.0f);
                            m_arryLineUpBlockPlayer1[i] = objBlock;
                        }
                    }
                    {
                        GameObject objBlock = Instantiate(objCloneMatch) as GameObject;
                        objBlock.name = "objBlockCloneMatchPlayer" + i;
                        if (objBlock != null)
                        {
                            objBlock.SetActive(false);
                            objBlock.transform.parent = objPanel.transform;
                            objBlock.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                            objBlock.transform.localPosition = new Vector3(932.0f, -367.0f, 0.0f);
                            m_arryLineUpBlockPlayer2[i] = objBlock;
                        }
                    }
                }
            }
        }

        //获取数据
        Property propertyLineUpSelf = DataManager.GetSingel().itfLineUpPropertyLoader.GetProperty(m_sysMatch.itfTeamSelf.nLineUpId);
        Property propertyLineUpMatch = DataManager.GetSingel().itfLineUpPropertyLoader.GetProperty(m_sysMatch.itfTeamEnemy.nLineUpId);
        if (propertyLineUpSelf != null && propertyLineUpMatch != null)
        {
            //填充对象
            for (int i = 0; i != LINEUPPLAYER_MAX; ++i)
            {
                // The block must still be inactive, so slots already shown are skipped.
                if (m_arryLineUpBlockPlayer1[i] != null && !m_arryLineUpBlockPlayer1[i].activeSelf && i < m_sysMatch.itfTeamSelf.listMember.Count)
                {
                    m_arryLineUpBlockPlayer1[i].SetActive(false);
                    // Slots beyond the end of listMember get no member id.
                    m_listOwnPlayerMemberId.Add(m_sysMatch.itfTeamSelf.listMember[i].nSid);
                }
                if (m_arryLineUpBlockPlayer2[i] != null && !m_arryLineUpBlockPlayer2[i].activeSelf && i < m_sysMatch.itfTeamEnemy.listMember.Count)
                {
                    m_arryLineUpBlockPlayer2[i].SetActive(false);
                    m_listMatchPlayerMemberId.Add(m_sysMatch.itfTeamEnemy.listMember[i].nSid);
                }
            }
            //坐标信息分割
            string[] allPos1 = propertyLineUpSelf.ToMultiString(4u, "&");
            string[] allPos2 = propertyLineUpSelf.ToMultiString(5u, "&");
            string[] allPos3 = propertyLineUpSelf.ToMultiString(6u, "&");
            string[] allPos4 = propertyLineUpSelf.ToMultiString(7u, "&");
            string[] allPosA = propertyLineUpMatch.ToMultiString(4u, "&");
            string[] allPosB = propertyLineUpMatch.ToMultiString(5u, "&");
            string[] allPosC = propertyLineUpMatch.ToMultiString(6u, "&");
            string[] allPosD = propertyLineUpMatch.ToMultiString(7u, "&");
            //有无空警告
            if ((allPos1 == null) || (allPos2 == null) || (allPos3 == null) || (allPos4 == null))
            {
                NGUIDebug.Log("阵容数据" + propertyLineUpSelf.ToString(2) + "【球员占位有空位】配置错误");
                return;
            }
            //数量是否等于11
            if (allPos1.Length + allPos2.Length + allPos3.Length + allPos4.Length != LINEUPPLAYER_MAX)
            {
                NGUIDebug.Log("阵容数据" + propertyLineUpSelf.ToString(2) + "【球员分配数量】配置错误");
                return;
            }
            //有无空警告
            if ((allPosA == null) || (allPosB == null) || (allPosC == null) || (allPosD == null))
            {
                NGUIDebug.Log("阵容数据" + propertyLineUpMatch.ToString(2) + "【球员占位有空位】配置错误");
                return;
            }
            //数量是否等于11
            if (allPosA.Length + allPosB.Length + allPosC.Length + allPosD.Length != LINEUPPLAYER_MAX)
            {
                NGUIDebug.Log("阵容数据" + propertyLineUpMatch.ToString(2) + "【球员分配数量】配置错误");
                return;
            }
            //填充到数组中　自己的阵型
            allPos1.CopyTo(allPos, 0);
            allPos2.CopyTo(allPos, 0 + allPos1.Length);
            allPos3.CopyTo(allPos, allPos1.Length + allPos2.Length);
            allPos4.CopyTo(allPos, allPos1.Length + allPos2.Length + allPos3.Length);
            //填充到数组中　对方的阵型
            allPosA.CopyTo(this.allPos2, 0);
            allPosB.CopyTo(this.allPos2, 0 + allPosA.Length);
            allPosC.CopyTo(this.allPos2, allPosA.Length + allPosB.Length);
            allPosD.CopyTo(this.allPos2, allPosA.Length + allPosB.Length + allPosC.Length);
        }
    }

    private void    UpdateLineUpPanel()
    {
        // Without the GridLineUp object nothing moves and clicks stay as they were.
        GameObject objLineUp = GuiMgr.GetSingel().GetPanelObj(gameObject, "GridLineUp");
        if (objLineUp != null)
        {
            // Clicks stay off during the fly-in until OnLineUpFlyFinished turns them back on.
            m_bCanClickJump = false;
            //成功
            for (int i = 0; i != LINEUPPLAYER_MAX; ++i)
            {
                // Only inactive blocks with a member id are shown, which makes a second call
                // harmless; if a card can't be created the method returns, leaving later slots
                // hidden.
                if (m_arryLineUpBlockPlayer1[i] != null && !m_arryLineUpBlockPlayer1[i].activeSelf && i < m_listOwnPlayerMemberId.Count)
                {
                    m_arryLineUpBlockPlayer1[i].SetActive(true);
                    Cards card = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_PLAYER, (uint)m_listOwnPlayerMemberId[i]);
                    if (card == null)
                    {
                        return;
                    }
                    UILabel labelName = GuiMgr.GetComponentOnParent<UILabel>(m_arryLineUpBlockPlayer1[i], "LabelName");
                    if (labelName != null)
                    {
                        labelName.text = card.itfDataProperty.ToString((uint)ePlayerCardsDataProperty.NAME);
                    }
                    UISprite spriteBg = GuiMgr.GetComponentOnParent<UISprite>(m_arryLineUpBlockPlayer1[i], "Background");
                    if (spriteBg != null)
                    {
                        int Atk = card.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.STAR_LEVEL);
                        // The background sprite name is "yif_" followed by the card's STAR_LEVEL
                        // value.
                        spriteBg.spriteName = "yif_" + Atk;
                    }
                    //获取最终坐标
                    int nIndex = int.Parse(allPos[i]);
                    Vector3 posNow = objLineUp.transform.localPosition + GetGirdPos(nIndex);
                    TweenPosition tweenPos = TweenPosition.Begin(m_arryLineUpBlockPlayer1[i], 0.5f, new Vector3(posNow.x, posNow.y, -1.0f));
                    tweenPos.method = UITweener.Method.EaseInOut;
                    // Each slot starts 0.1 s after the previous one, so with 11 slots the last
                    // starts at 1.0 s and lands at 1.5 s.
                    tweenPos.delay = 0.1f * i;
                }
                if (m_arryLineUpBlockPlayer2[i] != null && !m_arryLineUpBlockPlayer2[i].activeSelf && i < m_listMatchPlayerMemberId.Count)
                {
                    m_arryLineUpBlockPlayer2[i].SetActive(true);
                    Cards card = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_PLAYER, (uint)m_listMatchPlayerMemberId[i]);
                    if (card == null)
                    {
                        return;
                    }
                    UILabel labelName = GuiMgr.GetComponentOnParent<UILabel>(m_arryLineUpBlockPlayer2[i], "LabelName");
                    if (labelName != null)
                    {
                        labelName.text = card.itfDataProperty.ToString((uint)ePlayerCardsDataProperty.NAME);
                    }
                    UISprite spriteBg = GuiMgr.GetComponentOnParent<UISprite>(m_arryLineUpBlockPlayer2[i], "Background");
                    if (spriteBg != null)
                    {
                        int Atk = card.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.STAR_LEVEL);
                        spriteBg.spriteName = "yif_" + Atk;
                    }
                    //获取最终坐标
                    int nIndex = int.Parse(allPos2[i]);
                    Vector3 posNow = objLineUp.transform.localPosition + GetGirdPos(nIndex);
                    // The opponent uses the same grid but is shifted 515 units right, so the two
                    // formations sit side by side.
                    TweenPosition tweenPos = TweenPosition.Begin(m_arryLineUpBlockPlayer2[i], 0.5f, new Vector3(posNow.x + 515.0f, posNow.y, -1.0f));
                    tweenPos.method = UITweener.Method.EaseInOut;
                    tweenPos.delay = 0.1f * i;
                    // Only the last opponent block with a member gets the finish callback. Its
                    // delay is the longest on that side, so it lands last and
                    // moves the state to E_AMBRT_MATCH. If that block is missing or already
                    // active, the state never advances.
                    if (i == m_listMatchPlayerMemberId.Count - 1)
                    {
                        tweenPos.onFinished = OnLineUpFlyFinished;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Assigned only to the tween of the last opponent block; it reopens clicks and marks the intro
    /// ready to close.
    /// </summary>
    private void OnLineUpFlyFinished(UITweener tween)
    {
        m_bCanClickJump = true;
        m_runType = eAnimationMatchBeginRunType.E_AMBRT_MATCH;
    }

    /// <summary>
    /// Fills the title strip with both team names and, from each team's nLogo number as a string,
    /// both team icons; it does nothing if either team is missing.
    /// </summary>
    private void    UpdateTitel()
    {
        if (m_sysMatch != null && m_sysMatch.itfTeamSelf != null && m_sysMatch.itfTeamEnemy != null)
        {
            UILabel labelName = GuiMgr.GetComponentOnParent<UILabel>(m_objAnimationPanel, "LabelTitelTeamName1");
            if (labelName != null)
            {
                labelName.text = m_sysMatch.itfTeamSelf.strName;
            }
            labelName = GuiMgr.GetComponentOnParent<UILabel>(m_objAnimationPanel, "LabelTitelTeamName2");
            if (labelName != null)
            {
                labelName.text = m_sysMatch.itfTeamEnemy.strName;
            }
            UITexture textureLogo = GuiMgr.GetComponentOnParent<UITexture>(m_objAnimationPanel, "TextureTitelTeamIcon1");
            if (textureLogo != null)
            {
                GuiMgr.SetTeamIconTexture(ref textureLogo, m_sysMatch.itfTeamSelf.nLogo.ToString());
            }
            textureLogo = GuiMgr.GetComponentOnParent<UITexture>(m_objAnimationPanel, "TextureTitelTeamIcon2");
            if (textureLogo != null)
            {
                GuiMgr.SetTeamIconTexture(ref textureLogo, m_sysMatch.itfTeamEnemy.nLogo.ToString());
            }

        }
    }

    /// <summary>
    /// bSelf picks both the team (own or enemy) and the target object (ShowTeam1 or ShowTeam2);
    /// missing labels are skipped one by one.
    /// </summary>
    private void    UpdateTeamPanel(bool bSelf)
    {
        if (m_sysMatch != null && m_objShowTeam != null)
        {
            tagMatchTeam tagTeam = bSelf ? m_sysMatch.itfTeamSelf : m_sysMatch.itfTeamEnemy;
            if (tagTeam != null)
            {
                string strObjName = bSelf ? "ShowTeam1" : "ShowTeam2";
                GameObject objShow = GuiMgr.GetSingel().GetPanelObj(gameObject, strObjName);
                if (objShow != null)
                {
                    UILabel labelName = GuiMgr.GetComponentOnParent<UILabel>(objShow, "LabelLineUp");
                    if (labelName != null)
                    {
                        Property property = DataManager.GetSingel().itfLineUpPropertyLoader.GetProperty(tagTeam.nLineUpId);
                        if (property != null)
                        {
                            // Column 2 of the lineup record is the same value
                            // CreatePlayerLineUpPanel logs as the lineup name.
                            labelName.text = property.ToString(2);
                        }
                    }
                    labelName = GuiMgr.GetComponentOnParent<UILabel>(objShow, "LabelVal1");
                    if (labelName != null)
                    {
                        // Each value label gets a fixed @{…}@ token, a space, and the team's
                        // attack, organization or defend value.
                        labelName.text = "@{814}@ " + tagTeam.nAttackVal.ToString();//进攻
                    }
                    labelName = GuiMgr.GetComponentOnParent<UILabel>(objShow, "LabelVal2");
                    if (labelName != null)
                    {
                        labelName.text = "@{815}@ " + tagTeam.nOrganizationVal.ToString();//组织
                    }
                    labelName = GuiMgr.GetComponentOnParent<UILabel>(objShow, "LabelVal3");
                    if (labelName != null)
                    {
                        labelName.text = "@{816}@ " + tagTeam.nDefendVal.ToString();//防守
                    }
                    UITexture textureLogo = GuiMgr.GetComponentOnParent<UITexture>(objShow, "TextureTeamIcon");
                    if (textureLogo != null)
                    {
                        GuiMgr.SetTeamIconTexture(ref textureLogo, tagTeam.nLogo.ToString());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills one of two fixed grids of 11 items, objMember1 to objMember11; items past the end of
    /// the member list are hidden, e.g. a list of 9 hides objMember10 and objMember11.
    /// </summary>
    private void    UpdateMember(bool bSelf)
    {
        if (m_sysMatch != null && m_objAnimationPanel != null && m_objShowMember != null)
        {
            string strObjName = bSelf ? "objMemberGrid1" : "objMemberGrid2";
            GameObject objGrid = GuiMgr.GetSingel().GetPanelObj(m_objShowMember, strObjName);
            if (objGrid != null)
            {
                List<tagMatchMember> list = bSelf ? m_sysMatch.itfTeamSelf.listMember : m_sysMatch.itfTeamEnemy.listMember;
                if (list != null)
                {
                    for (int i = 0; i != 11; ++i)
                    {
                        GameObject objItem = GuiMgr.GetSingel().GetPanelObj(objGrid, "objMember" + (i + 1));
                        if (objItem != null)
                        {
                            bool bHide = list.Count <= i;
                            objItem.SetActive(!bHide);
                            if (bHide)
                            {
                                continue;
                            }
                            UILabel labelName = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelMemberName");
                            if (labelName != null)
                            {
                                labelName.text = list[i].propertyData.ToString((uint)ePlayerCardsDataProperty.NAME);
                            }
                            labelName = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelMemberType");
                            if (labelName != null)
                            {
                                // GOOD_LOC values 1 to 4 each map to their own token; any other
                                // value leaves the type label's text as it was.
                                int type = list[i].propertyData.ToInt((uint)ePlayerCardsDataProperty.GOOD_LOC);
                                if (type == 1)
                                {
                                    labelName.text = "@{996}@";
                                }
                                else if (type == 2)
                                {
                                    labelName.text = "@{997}@";
                                }
                                else if (type == 3)
                                {
                                    labelName.text = "@{998}@";
                                }
                                else if (type == 4)
                                {
                                    labelName.text = "@{999}@";
                                }
                            }
                            labelName = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelVal");
                            if (labelName != null)
                            {
                                labelName.text = list[i].nAbilityVal.ToString();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hides all three stage panels and then shows the one for runType; the title and match stages
    /// show none of them.
    /// </summary>
    private void    ShowPanel(eAnimationMatchBeginRunType runType)
    {
        if (m_objAnimationPanel != null && m_objShowLineUp != null && m_objShowMember != null && m_objShowTeam != null)
        {
            m_objShowLineUp.SetActive(false);
            m_objShowMember.SetActive(false);
            m_objShowTeam.SetActive(false);
            if (runType == eAnimationMatchBeginRunType.E_AMBRT_TEAM)
            {
                m_objShowTeam.SetActive(true);
            }
            else if (runType == eAnimationMatchBeginRunType.E_AMBRT_MEMBER)
            {
                m_objShowMember.SetActive(true);
            }
            else if (runType == eAnimationMatchBeginRunType.E_AMBRT_LINEUP)
            {
                m_objShowLineUp.SetActive(true);
            }
        }
    }

    //根据阵容坐标索引返回真实坐标
    public Vector3 GetGirdPos(int nIndex)
    {
        int nMaxRowColumn = 41;
        float nRowSpacing = 10.0f;
        float nColumnSpacing = 13.0f;
        int nRow = 0;
        int nColumn = 0;
        for (int i = 0; i < nIndex; i++)
        {
            // Advancing one step at a time and wrapping when the count reaches 41 gives the same
            // result as the division, so the work grows with the index.
            if ((++nRow) >= nMaxRowColumn && nMaxRowColumn > 0)
            {
                nRow = 0;
                nColumn++;
            }
        }
        return new Vector3(nRowSpacing * nRow, -nColumnSpacing * nColumn + 30.0f, -1.0f);
    }
}
