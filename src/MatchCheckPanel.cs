/*
 * Builds and drives the match selection list. The panel starts at near-zero scale and waits for
 * the global title-open event, then one frame later fills a scroll view with one cloned item per
 * row of a fixed table and restores full scale. Each row supplies an item's label, sprites,
 * description, required level and a type index, and that index becomes both a visible label and
 * the item name "MatchItem<n>". ClickBackGround reads the label back to find the row and checks
 * the player's level, then dispatches on the item name to open the matching anchor panel after a
 * short delay and hide this one.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

//比赛选择界面
public class MatchCheckPanel : MonoBehaviour
{
    /// <summary>
    /// Item most recently accepted past the level check; clicking the same item again is ignored.
    /// </summary>
    private GameObject m_objLastSelectMatch;
    /// <summary>
    /// Switched on while a selection is opening another panel, and off again by CloseSelfAnchor or
    /// CupMatchMsgBoxCallBack; Init stops early if it is missing.
    /// </summary>
    private GameObject m_objSpriteBackGroundCollider;
    private UIScorllViewEx m_scrollViewMatchCheck;
    /// <summary>
    /// Template item that is cloned once per table row; each clone is activated and parented to the
    /// grid.
    /// </summary>
    private GameObject m_objTemplet;
    /// <summary>
    /// Makes Initialization build the list at most once, even if the event-driven coroutine is
    /// started again.
    /// </summary>
    private bool m_bInit;

    /// <summary>
    /// One row per match, with columns 0 name text, 1 colour string (not applied), 2 background
    /// sprite, 3 icon sprite, 4 description, 5 required level and 6 type index. Column 6 must equal
    /// the row's position, because ClickBackGround indexes this array with it.
    /// </summary>
    private string[][] m_arrayMatchesContent;

    void Start()
    {
        // Near-zero scale keeps the panel effectively invisible until Initialization has built the
        // list and sets the scale back to 1.
        gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);

        // Building the list waits for this event; the handler unsubscribes itself, so it runs only
        // on the first event.
        Global.GetSingel().eventSrv.SubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
    }

    void OnMainBgPanelOpenTitel(tagBaseEvent baseEvent)
    {
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);

        // Runs on the GameMainObj singleton rather than on this component, which is why
        // Initialization checks that this panel still exists.
        GameMainObj.GetSingel().StartCoroutine(Initialization());
    }

    void OnDestroy()
    {
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
    }

    private IEnumerator Initialization()
    {
        // Waits one frame before building.
        yield return null;

        // The this != null test uses Unity's overloaded equality, which reports a destroyed
        // component as null.
        if (!m_bInit && this != null)
        {
            m_bInit = true;
            tagGuiInitEvent eventInit = new tagGuiInitEvent();
            eventInit.objWidget = gameObject;
            eventInit.strWidgetName = gameObject.name;

            m_arrayMatchesContent = new string[][] 
            {
                new string[]{ "@{614}@", "196,187,136", "bis_jingj", "bis_jingji", "@{849}@", "1" , "0" },
                new string[]{ "@{549}@", "78,140,121", "bis_duih", "bis_duihun", "@{850}@", "3" , "1" },
                new string[]{ "@{690}@", "165,136,77", "bis_tiant", "bis_tianti", "@{851}@", "8" , "2" },
                new string[]{ "@{626}@", "144,68,55", "bis_qit", "bis_beisai", "@{852}@", "15" , "3" },
                new string[]{ "@{724}@", "144,68,55", "bis_tiant", "bis_xunhui", "@{853}@", "20" , "4" },
                new string[]{ "@{621}@", "165,136,77", "bis_qit", "bis_liansai", "@{854}@", "30" , "5" },
            };

            // Init runs between the begin and end GUI init events, and both events carry this
            // panel's object and name.
            GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_INIT_BEGIN, eventInit);
            Init();
            GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_INIT_END, eventInit);

            // Scale is restored even if Init returned early because a child object was missing.
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    private void Init()
    {
        m_objSpriteBackGroundCollider = GuiMgr.GetSingel().GetPanelObj(gameObject, "SpriteBackGroundCollider");
        m_scrollViewMatchCheck = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "MatchCheckListScorllView");
        m_objTemplet = GuiMgr.GetSingel().GetPanelObj(gameObject, "CheckItemTemplet");
        // If any of the three children is missing, no items are created.
        if (m_objSpriteBackGroundCollider == null || m_scrollViewMatchCheck == null || m_objTemplet == null )
        {
            return;
        }

        InitMatchesStatus();
    }

    private void InitMatchesStatus()
    {
        // Removes existing items first, so a rebuild does not duplicate rows.
        m_scrollViewMatchCheck.ClearAllItem();
        int iPlayerLevel = Global.GetMainPlayer().GetLevel();

        foreach (string[] arrayContent in m_arrayMatchesContent)
        {
            GameObject objMatchCheckItem = Instantiate(m_objTemplet) as GameObject;
            if (objMatchCheckItem == null)
            {
                return;
            }

            UILabel labTournamentName = GuiMgr.GetComponentOnParent<UILabel>(objMatchCheckItem, "Label");
            UISprite spriteBackGround = GuiMgr.GetComponentOnParent<UISprite>(objMatchCheckItem, "SpriteBg");
            UISprite spriteTournamentIcon = GuiMgr.GetComponentOnParent<UISprite>(objMatchCheckItem, "SpriteTournamentIconSelect");
            UILabel labDescription = GuiMgr.GetComponentOnParent<UILabel>(objMatchCheckItem, "LabelDescription");
            UILabel labUnLockDescription = GuiMgr.GetComponentOnParent<UILabel>(objMatchCheckItem, "UnLockDescription");
            UILabel labMatchType = GuiMgr.GetComponentOnParent<UILabel>(objMatchCheckItem, "LabelMatchType");
            GameObject objOnLock = GuiMgr.GetSingel().GetPanelObj(objMatchCheckItem, "OnLock");
            // A missing child in any clone ends the whole loop, so later rows are not created and
            // this clone stays unparented and inactive.
            if (labTournamentName == null || spriteBackGround == null || spriteTournamentIcon == null || labDescription == null || labUnLockDescription == null || labMatchType == null || objOnLock == null)
            {
                return;
            }

            // The index walks a row's columns in table order; each increment moves to the next
            // column.
            int iCurrentIndex = 0;

            labTournamentName.text = arrayContent[iCurrentIndex];//比赛名称

            iCurrentIndex++;
            //颜色先空着

            iCurrentIndex++;
            spriteBackGround.spriteName = arrayContent[iCurrentIndex];//背景图片

            iCurrentIndex++;
            spriteTournamentIcon.spriteName = arrayContent[iCurrentIndex];//图标

            iCurrentIndex++;
            labDescription.text = arrayContent[iCurrentIndex];//比赛说明


            iCurrentIndex++;
            // Column 5 is inserted into the localized format text and then parsed as the required
            // level. For example, with "8", a player at level 8 or above has the lock overlay
            // hidden, while a player at level 7 keeps it.
            labUnLockDescription.text = String.Format(DataManager.GetLanguage("@{855}@"), arrayContent[iCurrentIndex]);//比赛解锁等级
            int iLevelNeed = Int32.Parse(arrayContent[iCurrentIndex]);
            if(iPlayerLevel >= iLevelNeed)
            {
                objOnLock.SetActive(false);
            }

            iCurrentIndex++;
            labMatchType.text = arrayContent[iCurrentIndex];//比赛类型

            // Column 6 supplies both the label text and the object name, so row "2" becomes
            // "MatchItem2", the name that ClickBackGround switches on.
            objMatchCheckItem.name = "MatchItem" + arrayContent[iCurrentIndex];

            objMatchCheckItem.SetActive(true);

            // The grid is looked up again for every row. A clone is only parented if the grid
            // exists, and repositionNow asks the grid to lay out its children again.
            UIGridEx gridBanner = GuiMgr.GetComponentOnParent<UIGridEx>(m_scrollViewMatchCheck.gameObject, "Grid");
            if (gridBanner != null)
            {
                objMatchCheckItem.transform.parent = gridBanner.gameObject.transform;
                objMatchCheckItem.transform.localScale = Vector3.one;
                gridBanner.repositionNow = true;
            }
        }

        m_scrollViewMatchCheck.LayOut();
        //师徒引导
        NoviceGuideEntitySys itfNoviceGuideSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_NOVICEGUIDE) as NoviceGuideEntitySys;
        // The list is scrolled by LaterAutoDrag only when the novice guide is active at one of
        // these two steps.
        if (itfNoviceGuideSys != null && itfNoviceGuideSys.itfActive == true && 
            (itfNoviceGuideSys.GetAvtiveId() == (int)NoviceGuideActive.GUIDE_ACTIVE_1103 ||
                (itfNoviceGuideSys.GetAvtiveId() == (int)NoviceGuideActive.GUIDE_ACTIVE_1107)))
        {
            StartCoroutine(LaterAutoDrag());
        }
    }

    private IEnumerator LaterAutoDrag()
    {
        // Waits one second so the scroll view has been laid out before it is moved.
        yield return new WaitForSeconds(1f);

        if (m_scrollViewMatchCheck != null)
        {
            // Drags the view to the far end on both axes, then disables dragging so the list stays
            // at that position.
            m_scrollViewMatchCheck.DragPanel.SetDragAmount(1f, 1f, false);
            m_scrollViewMatchCheck.DragPanel.enabled = false;
        }
    }
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Receives the clicked item; its type label is searched for under that object.
    /// </summary>
    public void ClickBackGround(GameObject objBackGround)
    {
        if (objBackGround == null)
        {
            return;
        }

        UILabel labMatchType = GuiMgr.GetComponentOnParent<UILabel>(objBackGround, "LabelMatchType");
        if (labMatchType == null)
        {
            return;
        }

        string strMatchTypeIndex = labMatchType.text;

        if (string.IsNullOrEmpty(strMatchTypeIndex))
        {
            return;
        }

        // The label holds column 6, so for example "3" selects row 3, whose required level is
        // "15".
        int iMatchTypeIndex = Int32.Parse(strMatchTypeIndex);
        string[] arrayMatchContent = m_arrayMatchesContent[iMatchTypeIndex];

        if(arrayMatchContent == null)
        {
            return;
        }

        int iLevelUnLock = Int32.Parse(arrayMatchContent[5]);

        if(Global.GetMainPlayer() == null)
        {
            return;
        }

        // Here the level is read with GetPropertyInt, while InitMatchesStatus uses GetLevel.
        int IPlayerLevel = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.LEVEL);
        if (IPlayerLevel < iLevelUnLock)
        {
            // The message box callback hides the background collider once the box closes.
            UIMessageBox.GetSingel().Show("@{707}@", true, CupMatchMsgBoxCallBack, MessageBoxType.E_BUTTON_TYPE_ONE);
            return;
        }
        
        // A repeat click on the item that was already accepted returns here, before the collider
        // is switched on.
        if (m_objLastSelectMatch != null && m_objLastSelectMatch == objBackGround)
        {
            return;
        }

        if (m_objSpriteBackGroundCollider != null)
        {
            // Shown for the duration of the transition and hidden again by CloseSelfAnchor.
            m_objSpriteBackGroundCollider.SetActive(true);
        }

        m_objLastSelectMatch = objBackGround;

        switch (objBackGround.name)
        {
            //1、大比分竞技
            case "MatchItem0":
                StartCoroutine(OpenMatchAnchor("TournamentAnchor"));
                break;
            //2、队魂赛
            case "MatchItem1":
                StartCoroutine(OpenMatchAnchor("TeamSpiritMatchAnchor"));
                break;
            // 3、天梯赛
            case "MatchItem2":
                // When the ladder system is not yet initialised, it receives
                // ClickLadderAndLeagueCallBack and opens the panel later by name; otherwise the
                // panel opens directly. In both cases this panel closes below.
                LadderMatchEntitySys itfLadderMatchSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LADDERMATCH) as LadderMatchEntitySys;
                if (itfLadderMatchSys == null)
                {
                    return;
                }
                if (!itfLadderMatchSys.m_bInit)
                {
                    itfLadderMatchSys.OnMatchCheckPanelClick(ClickLadderAndLeagueCallBack);
                }
                else
                {
                    StartCoroutine(OpenMatchAnchor("LadderMatchAnchor"));
                }
                break;
            //4、日常杯赛
            case "MatchItem3":
                StartCoroutine(OpenMatchAnchor("DailyCupMatchAnchor"));
                break;
            //5、锦标赛
            case "MatchItem4":
                StartCoroutine(OpenMatchAnchor("TourMatchAnchor"));
                break;
            //6、联赛
            case "MatchItem5":
                // Same two-path handling as the ladder case, using the league system and its own
                // click method.
                LeagueMatchEntitySys itfLeagueSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LEAGUE) as LeagueMatchEntitySys;
                if (itfLeagueSys == null)
                {
                    return;
                }
                //已经连接服务器,拿到自己数据再进入
                if (!itfLeagueSys.m_bInit)
                {
                    itfLeagueSys.OnMatchPanelLeagueClick(ClickLadderAndLeagueCallBack);
                }
                else
                {
                     StartCoroutine(OpenMatchAnchor("LeagueMatchAnchor"));
                }
                break;
            //7、会派竞赛
            case "MatchItem6":
                // Returns before CloseSelfAnchor, so this panel stays open after the message.
                UIMessageBox.GetSingel().Show("@{746}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                return;
        }

        // This panel closes after 0.2 s, while the chosen panel opens after 0.1 s, so the new
        // panel is shown before this one hides.
        StartCoroutine(CloseSelfAnchor());
    }

    //回调函数、临时解决mono生成问题
    public void ClickLadderAndLeagueCallBack(string strMatchName)
    {
        // Called by the ladder or league system with an anchor name, which then opens after the
        // same 0.1 s delay.
        StartCoroutine(OpenMatchAnchor(strMatchName));
    }
    //幸运比赛关闭
    private void onGoodLuckClose()
    {
        GuiMgr.GetSingel().ShowPanelObj("AnimationGoodLuckAnchor", false, true);
    }

    public void CupMatchMsgBoxCallBack(bool flag)
    {
        // The button result is ignored; closing the locked-level message only hides the collider.
        m_objSpriteBackGroundCollider.SetActive(false);
    }

    private IEnumerator OpenMatchAnchor(string anchorName)
    {
        yield return new WaitForSeconds(0.1f);
        // The ladder and league panels open only when their system's itfMatchEndCount is false;
        // otherwise a message is shown instead. For the league, closing that message jumps to
        // MainAnchor. If the system is missing, nothing opens.
        if (anchorName.CompareTo("LadderMatchAnchor") == 0)
        {
            LadderMatchEntitySys itfLadderMatchSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LADDERMATCH) as LadderMatchEntitySys;
            if (itfLadderMatchSys != null)
            {
                if (itfLadderMatchSys.itfMatchEndCount)
                {
                    UIMessageBox.GetSingel().Show("@{664}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                else
                {
                    GuiMgr.GetSingel().ShowPanelObj(anchorName, true, false);
                }
            }
        }
        else if (anchorName.CompareTo("LeagueMatchAnchor") == 0)
        {
            LeagueMatchEntitySys itfLeagueSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LEAGUE) as LeagueMatchEntitySys;
            if (itfLeagueSys != null)
            {
                if (itfLeagueSys.itfMatchEndCount)
                {
                    UIMessageBox.GetSingel().Show("@{664}@", true, delegate(bool val) 
                    { 
                        GuiMgr.GetSingel().JumpToPanel("MainAnchor");
                    }, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                else
                {
                    GuiMgr.GetSingel().ShowPanelObj(anchorName, true, false);
                }
            }

        }
        else
        {
            // Every other anchor name is shown without any checks.
            GuiMgr.GetSingel().ShowPanelObj(anchorName, true, false);
        }
    }

    private IEnumerator CloseSelfAnchor()
    {
        yield return new WaitForSeconds(0.2f);

        if (m_objSpriteBackGroundCollider != null)
        {
            m_objSpriteBackGroundCollider.SetActive(false);
        }
        // Hides this selection panel once the delay has passed.
        GuiMgr.GetSingel().ShowPanelObj("MatchCheckAnchor", false, true);
    }

    /// <summary>
    /// Builds a sprite name from the object's name with "CheckItem" removed: a prefix of SpriteBg,
    /// or Sprite for icons, followed by Select or Disabled. For example, "CheckItem2" with bSelect
    /// true and bIcon false gives "SpriteBg2Select".
    /// </summary>
    private string GetSpriteNameByMatch(GameObject objMatch, bool bSelect, bool bIcon)
    {
        if(objMatch == null)
        { 
            return string.Empty; 
        }
        string strObjName = objMatch.name;


        string strPrefixName = "SpriteBg";
        if(bIcon)
        {
            strPrefixName = "Sprite";
        }


        string spriteName = string.Empty;
        if(bSelect)
        {
            spriteName =  strPrefixName + strObjName.Replace("CheckItem", string.Empty) + "Select";
        }
        else
        {
            spriteName = strPrefixName + strObjName.Replace("CheckItem", string.Empty) + "Disabled";
        }

        return spriteName;
    }

    /// <summary>
    /// Shows the main anchor and hides this selection panel.
    /// </summary>
    private void  OnMainPageBtnClick()
    {
        GuiMgr.GetSingel().ShowPanelObj("MainAnchor", true);
        GuiMgr.GetSingel().ShowPanelObj("MatchCheckAnchor", false, true);

    }


}
