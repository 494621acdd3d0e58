/*
 * Drives the tournament panel, which lists SOLO and enemy opponents as paged cards, previews a
 * match and then starts it. The panel starts shrunk almost to nothing and waits for a global
 * title-open event. That event runs initialisation in a coroutine, which asks the tournament
 * system for both player lists, fills the stamina label and selects a tab. RestScorllViewPanel
 * rebuilds one scroll view from the tournament system's matching list, six cards per page. A
 * card's VS button fills the result panel with names, gold and experience, and the confirm button
 * hands the chosen id to the tournament system before sending the begin message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Nearly every widget is found by child name through GuiMgr, so the names used below must match
/// the prefab hierarchy. Player lists and match requests go through the main player's tournament
/// entity system.
/// </summary>
public class TournamentPanel : BasePanel
{
    /// <summary>
    /// 每张页面最大放置卡牌数
    /// </summary>
    static int m_nMaxNumOfPage = 6;

    #region UI

    /// <summary>
    /// 页面模板
    /// </summary>
    GameObject      m_objPageTemp;
    /// <summary>
    /// 卡牌选项模板
    /// </summary>
    GameObject      m_objItemTemp;
    /// <summary>
    /// 结果Panel
    /// </summary>
    GameObject      m_objResualtPanel;
    /// <summary>
    /// SOLO面板
    /// </summary>
    GameObject      m_objSOHOPanel;
    /// <summary>
    /// SOLO Panel是ScorllView
    /// </summary>
    UIScorllViewEx  m_uiScorllViewSoho;
    /// <summary>
    /// ENMEY面板
    /// </summary>
    GameObject      m_objEnemyPanel;
    /// <summary>
    /// ENEMY Panel是ScorllView
    /// </summary>
    UIScorllViewEx  m_uiScorllViewEnemy;
    /// <summary>
    /// 最后点击的按钮
    /// </summary>
    GameObject      m_objBtnLastSelectTitel;
    // 选中挑战玩家
    GameObject      m_objSelectPlayer;


    /// <summary>
    /// 体力值
    /// </summary>
    public UILabel  m_labelVitalityNum;
    #endregion

    #region 属性

    /// <summary>
    /// 首先显示的面板类型
    /// </summary>
    eTournamentType  m_firstShowPlaneType = eTournamentType.E_Tournament_SOHO;
    /// <summary>
    /// Read by InitPanel, OnReConnection and OnRefreshBtnClick; the refresh button picks which list
    /// to request from this value, not from the tab currently shown.
    /// </summary>
    public eTournamentType itfFirstShowPlaneType
    {
        get { return m_firstShowPlaneType; }
        set { m_firstShowPlaneType = value; }
    }
    #endregion

    // Use this for initialization
    void Start()
    {
        // 初始缩放
        gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        // The 0.001 scale keeps the panel effectively invisible until Initialization restores
        // scale 1, which only happens after the main background fires its title-open event.
        Global.GetSingel().eventSrv.SubscribeEvent(
            (int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
    }

    void OnMainBgPanelOpenTitel(tagBaseEvent baseEvent)
    {
        // Unsubscribing first means the event starts initialisation only once. The coroutine runs
        // on GameMainObj rather than on this component, so deactivating this object does not stop
        // it.
        Global.GetSingel().eventSrv.UnSubscribeEvent(
            (int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
        GameMainObj.GetSingel().StartCoroutine(Initialization());
    }

    IEnumerator Initialization()
    {
        // 激活
        yield return null;
        // After waiting one frame, Unity's overloaded null comparison catches a panel destroyed in
        // the meantime; in that case nothing is initialised, subscribed or rescaled.
        if (this != null)
        {
            // One event object is fired both before and after InitPanel, so listeners can pair
            // begin and end by widget object and name.
            tagGuiInitEvent eventInit = new tagGuiInitEvent();
            eventInit.objWidget = this.gameObject;
            eventInit.strWidgetName = this.gameObject.name;

            // 初始化前发送消息
            GuiMgr.GetSingel().eventSrv.FireEvent(
                (int)eGuiEvent.GUI_EVENT_INIT_BEGIN, eventInit);

            // 插入初始化代码
            this.InitPanel();

            // 初始化后发送消息
            GuiMgr.GetSingel().eventSrv.FireEvent(
                (int)eGuiEvent.GUI_EVENT_INIT_END, eventInit);

            #region 监听事件

            // 添加主角属性更新响应
            Global.GetMainPlayer().eventSrv.SubscribeEvent(
                (int)eEntityEvent.ENTITY_EVENT_PROPERTYCHANGE,
                MainPlayerPropertChange);
            #endregion

            // 恢复缩放
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            yield break;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    // 销毁时处理
    void OnDestroy()
    {
        // Both unsubscriptions run on destroy, covering a panel destroyed before the title event
        // arrived as well as one that already subscribed to property changes.
        Global.GetSingel().eventSrv.UnSubscribeEvent(
            (int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
        Global.GetMainPlayer().eventSrv.UnSubscribeEvent(
            (int)eEntityEvent.ENTITY_EVENT_PROPERTYCHANGE,
            MainPlayerPropertChange);
    }

    // 处理主角角色属性变化事件
    void MainPlayerPropertChange(tagBaseEvent baseEvent)
    {
        // Runs on every property change of the main player, not only stamina changes; the text is
        // current over maximum, e.g. POWER 30 and POWER_MAX 60 give "30/60".
        if (m_labelVitalityNum != null)
        {
            m_labelVitalityNum.text =
                Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.POWER) + "/" +
                Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.POWER_MAX);
        }
    }

    // 初始化面板
    void InitPanel()
    {
        // Templates and widgets are resolved first. The method then returns early if there is no
        // main player or tournament system, leaving the stamina label and the tab selection
        // untouched.
        InitTemp();
        InitPanelWidget();

        if (Global.GetMainPlayer() == null) return;
        TournamentEntitySys tSrv = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TOURNAMENT)
            as TournamentEntitySys;

        if (tSrv == null) return;

        // Both lists are requested before the tab is selected; this method does not build cards
        // itself, that is RestScorllViewPanel's job.
        tSrv.SendInitSoloPlayerMsg();
        tSrv.SendInitEnemyPlayerMsg();

        // InitPanelWidget normally finds this label already; this only repeats the lookup if it is
        // still null.
        if (m_labelVitalityNum == null)
        {
            m_labelVitalityNum = GuiMgr.GetComponentOnParent<UILabel>(
                this.gameObject, "LabelVatailyNum");
        }

        m_labelVitalityNum.text =
           Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.POWER) + "/" +
           Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.POWER_MAX);

        // 读条后默认显示SOLO
        ClickBtnTitel(itfFirstShowPlaneType);
    }

    // 初始化模板obj
    void InitTemp()
    {
        // buttom temp
        if (m_objPageTemp == null)
            m_objPageTemp = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ScorllViewBagPageTemp");
        // Each template is looked up only while its field is null, so repeated calls reuse the
        // first result; AddPlayerCards clones both templates.
        if (m_objItemTemp == null)
            m_objItemTemp = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ScorllViewBagItemTemp");
    }

    // 初始化面板物件
    void InitPanelWidget()
    {
        // Both card panels start hidden; OnBtnTitelClick later shows the one matching the chosen
        // tab.
        if (m_objSOHOPanel == null)
        {
            m_objSOHOPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "SOHOPanel");
            m_objSOHOPanel.SetActive(false);
        }

        if (m_uiScorllViewSoho == null)
        {
            m_uiScorllViewSoho = GuiMgr.GetComponentOnParent<UIScorllViewEx>(
                this.gameObject, "SOHOPanelScorllView");
        }

        if (m_objEnemyPanel == null)
        {
            m_objEnemyPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "EnemyPanel");
            m_objEnemyPanel.SetActive(false);
        }

        if (m_uiScorllViewEnemy == null)
        {
            m_uiScorllViewEnemy = GuiMgr.GetComponentOnParent<UIScorllViewEx>(
                this.gameObject, "EnemyPanelScorllView");
        }

        // The result panel is not hidden here; OnPlayerVSBtnClick, OnOKVSBtnClick,
        // OnResualtReturnBtnClick and OpenResultPanel toggle it.
        if (m_objResualtPanel == null)
        {
            m_objResualtPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ResaultPanel");
        }

        if (m_labelVitalityNum == null)
        {
            m_labelVitalityNum = GuiMgr.GetComponentOnParent<UILabel>(
                this.gameObject, "LabelVatailyNum");
        }
    }

    /// <summary>
    /// 重设显示界面
    /// 原理就是将整个界面都处理一次
    /// 性能效率不是很好，但总比每次都判断值来得容易吧
    /// </summary>
    public void RestScorllViewPanel(eTournamentType tournamentType)
    {
        // Only tournament types whose byte value is 1 or 2 pass; 0 and anything from 3 up return
        // without touching either scroll view.
        if ((byte)tournamentType <= 0
        || (byte)tournamentType >= 3)
            return;

        UIScorllViewEx uiScorllView = null;
        List<tagPlayerInfor> playerInforList = null;

        if (Global.GetMainPlayer() == null) return;
        TournamentEntitySys tSrv = Global.GetMainPlayer().
            GetSystem(EntitySystemType.EST_TOURNAMENT) as TournamentEntitySys;

        if (tSrv == null) return;

        // The type selects both the scroll view and the source list, so SOHO cards come from
        // itfListSoloPlayerInfor and enemy cards from itfListEnemyPlayerInfor.
        if (tournamentType == eTournamentType.E_Tournament_SOHO)
        {
            uiScorllView = m_uiScorllViewSoho;
            playerInforList = tSrv.itfListSoloPlayerInfor;
        }
        else if (tournamentType == eTournamentType.E_Tournament_Enemy)
        {
            uiScorllView = m_uiScorllViewEnemy;
            playerInforList = tSrv.itfListEnemyPlayerInfor;
        }

        // 添加卡牌
        uiScorllView.ClearAllItem();
        // The view was just cleared, so an empty list leaves it empty; LayOut below still runs to
        // resize it.
        if (playerInforList.Count > 0)
        {
            // Indexes start at 1 because AddPlayerCards derives pages from them: indexes 1 to 6 go
            // on page 1, 7 to 12 on page 2.
            int nIndex = 1;
            foreach (tagPlayerInfor playerInfor in playerInforList)
                AddPlayerCards(playerInfor, tournamentType, nIndex++, uiScorllView);
        }
        // 重新调整对应PNAEL的高度
        uiScorllView.LayOut();
    }

    // 更新卡牌属性
    void UpdataCardsPropert(tagPlayerInfor player, eTournamentType type, GameObject objCards)
    {
        // 获取控件
        UITexture teamIcon = GuiMgr.GetComponentOnParent<UITexture>(objCards, "TextureTeamIcon");
        // Every child widget must exist; if any lookup fails the method returns before writing
        // anything, so the card keeps its labels unchanged.
        if (teamIcon == null)
        {
            return;
        }
        UILabel guidLabel = GuiMgr.GetComponentOnParent<UILabel>(objCards, "LabelGUID");
        if (guidLabel == null)
        {
            return;
        }
        UILabel goldLabel = GuiMgr.GetComponentOnParent<UILabel>(objCards, "LabelGoldNum");
        if (goldLabel == null)
        {
            return;
        }
        UILabel levelLabel = GuiMgr.GetComponentOnParent<UILabel>(objCards, "LabelLevl");
        if (levelLabel == null)
        {
            return;
        }
        UILabel expLabel = GuiMgr.GetComponentOnParent<UILabel>(objCards, "LabelTeamAttack");
        if (expLabel == null)
        {
            return;
        }

        UILabel foeSoloNameLabel = GuiMgr.GetComponentOnParent<UILabel>(objCards, "LabelName");
        if (foeSoloNameLabel == null)
        {
            return;
        }

        UILabel soloTypeLabel = GuiMgr.GetComponentOnParent<UILabel>(objCards, "LabelType");
        if (soloTypeLabel == null)
        {
            return;
        }
        // Gold text is cleared only after all lookups succeed, so a type other than SOHO or Enemy
        // ends with an empty gold label and nothing else written.
        goldLabel.text = string.Empty;

        // 要使用的颜色
        Color aheadColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);//白
        Color loseColor = new Color(0.17f, 0.39f, 0.78f);  //蓝
        Color winColor = new Color(1.0f, 0.02f, 0.02f, 1.0f);  //红

        switch (type)
        {
            // The SOHO and Enemy branches write the same fields the same way, so changes to one
            // should be mirrored in the other.
            case eTournamentType.E_Tournament_SOHO:
                {
                    // 写进对应的内容
                    GuiMgr.SetTeamIconTexture(ref teamIcon, player.headPicId.ToString());
                    guidLabel.text = player.id.ToString();
                    int nLevle = player.level;
                    // Gold colour bands: under 100 white, 100 to 299 blue, 300 or more red; for
                    // example 250 gold shows in blue.
                    goldLabel.text = player.goldNum.ToString();

                    // 根据金币数写颜色
                    if (player.goldNum < 100)
                        goldLabel.color = aheadColor;
                    else if (player.goldNum >= 100 && player.goldNum < 300)
                        goldLabel.color = loseColor;
                    else if (player.goldNum >= 300)
                        goldLabel.color = winColor;

                    // LabelType receives the tournament type's byte value, which
                    // OnItemHeadBtnClick later parses as an eCardsType; LabelGUID holds the player
                    // id that OnOKVSBtnClick sends as the match target.
                    foeSoloNameLabel.text = player.playerName;
                    // 写进卡牌类型
                    soloTypeLabel.text = ((byte)type).ToString();
                    levelLabel.text = nLevle.ToString();
                    expLabel.text = player.attack.ToString();
                }
                break;
            case eTournamentType.E_Tournament_Enemy:
                {
                    GuiMgr.SetTeamIconTexture(ref teamIcon, player.headPicId.ToString());
                    guidLabel.text = player.id.ToString();
                    int nLevle = player.level;
                    goldLabel.text = player.goldNum.ToString();

                    // 根据金币数写颜色
                    if (player.goldNum < 100)
                        goldLabel.color = aheadColor;
                    else if (player.goldNum >= 100 && player.goldNum < 300)
                        goldLabel.color = loseColor;
                    else if (player.goldNum >= 300)
                        goldLabel.color = winColor;

                    foeSoloNameLabel.text = player.playerName;
                    // 写进卡牌类型
                    soloTypeLabel.text = ((byte)type).ToString();
                    levelLabel.text = nLevle.ToString();
                    expLabel.text = player.attack.ToString();
                }
                break;
            // Other types fall through with only the gold label cleared.
            default:
                break;
        }

    }

    /// <summary>
    /// 添加玩家挑战卡牌列表，每张页面最多放置6张卡牌
    /// </summary>
    void AddPlayerCards(tagPlayerInfor player,
        eTournamentType type, int nIndex, UIScorllViewEx uiScorllView)
    {
        // A null player adds nothing, but the caller has already advanced the index, so later
        // cards keep their page positions.
        if (player != null)
        {
            GameObject parentObj = null;

            // 计算该卡牌是添加到第几页
            int nPageIndex = (nIndex - 1) / m_nMaxNumOfPage + 1;
            // With six per page, nIndex 7 gives (7 - 1) / 6 + 1 = 2, so the page name ends in
            // "CardsPage2"; nIndex 6 gives page 1.
            string strPageName = type.ToString() + "CardsPage" + nPageIndex.ToString();

            // 如果该页面是第一张, 创建一个页面
            if (nIndex % m_nMaxNumOfPage == 1)
            {
                // A new page is cloned only when nIndex % 6 == 1, i.e. for indexes 1, 7 and 13;
                // every other index looks up the existing page by name under the scroll view.
                parentObj = Instantiate(m_objPageTemp) as GameObject;
                parentObj.name = strPageName;
                parentObj.SetActive(true);
                // 添加到panel中, ScroView会自动管理起位置
                uiScorllView.AddItem(parentObj);
            }

            // 查找页面
            if (parentObj == null)
            {
                // 查找
                parentObj = GuiMgr.GetSingel().GetPanelObj(uiScorllView.gameObject, strPageName);
            }

            // If no page with this name is found, the card is not created.
            if (parentObj == null) return;

            // 创建一个卡牌
            GameObject playerObj = Instantiate(m_objItemTemp) as GameObject;
            if (playerObj != null)
            {
                // Card names combine the enum name, "Cards" and the index, e.g. the third SOHO
                // card ends in "Cards3".
                playerObj.name = type.ToString() + "Cards" + nIndex.ToString();
                playerObj.SetActive(true);

                // 添加该卡牌到相应的页面上
                UIGridEx uiGird = GuiMgr.GetComponentOnParent<UIGridEx>(parentObj, "GridPage");
                if (uiGird != null)
                {
                    // Parenting under the page's GridPage, resetting scale to one and setting
                    // repositionNow lets the grid arrange the cards; without a GridPage the card
                    // is still filled but stays unparented.
                    playerObj.transform.parent = uiGird.gameObject.transform;
                    playerObj.transform.localScale = Vector3.one;
                    uiGird.repositionNow = true;
                }

                // 更新卡牌属性值
                UpdataCardsPropert(player, type, playerObj);
            }
        }
    }

    /// <summary>
    /// 显示或关闭卡牌面板
    /// </summary>
    public void ShowPanel(eTournamentType type, bool bShow)
    {
        // Only SOHO and Enemy have panels; any other type changes nothing.
        if (type == eTournamentType.E_Tournament_SOHO)
        {
            // SOLO, ScrollView 满格部分
            if (m_objSOHOPanel != null)
                m_objSOHOPanel.SetActive(bShow);
        }
        else if (type == eTournamentType.E_Tournament_Enemy)
        {
            // ENEMY, ScrollView 满格部分
            if (m_objEnemyPanel != null)
                m_objEnemyPanel.SetActive(bShow);
        }
    }

    // 点击面板标题类型按钮
    void OnBtnTitelClick(GameObject objBtn)
    {
        // 若重复点击直接返回
        if (m_objBtnLastSelectTitel != null
        && m_objBtnLastSelectTitel == objBtn)
            return;

        // 分开显示相应的界面
        ShowPanel(eTournamentType.E_Tournament_SOHO, false);
        // Both panels are hidden first, so at most one is visible after the click.
        ShowPanel(eTournamentType.E_Tournament_Enemy, false);

        // 得到该按钮的背景值
        UILabel BtngTitelType = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelType");
        // The tab button's LabelType text must be an integer; it is parsed, cast to byte and then
        // to the enum to pick the panel, and non-numeric text makes int.Parse throw.
        if (BtngTitelType != null)
        {
            ShowPanel((eTournamentType)(byte)int.Parse(BtngTitelType.text), true);
        }

        // 设置未点击到样式
        if (m_objBtnLastSelectTitel != null)
        {
            // Selection styling is inverted: the previous tab's Background is shown again and the
            // clicked tab's Background is hidden, so a hidden Background marks the active tab.
            GameObject objPanelBgAttr = GuiMgr.GetSingel().
                GetPanelObj(m_objBtnLastSelectTitel, "Background");

            if (objPanelBgAttr != null)
            {
                objPanelBgAttr.SetActive(true);
            }
        }

        // 设置点击后样式
        GameObject objPanelBgRune = GuiMgr.GetSingel().
            GetPanelObj(objBtn, "Background");
        if (objPanelBgRune != null)
        {
            objPanelBgRune.SetActive(false);
        }

        // 绘制最后点击
        m_objBtnLastSelectTitel = objBtn;

    }

    /// <summary>
    /// 点击类型按钮
    /// 默认点击SOLO按钮
    /// </summary>
    public void ClickBtnTitel(eTournamentType cardsType)
    {
        // The button clicked here is always the object named "Image ButtonSoHo"; the panel shown
        // comes from that button's LabelType text.
        GameObject objImageBtnSOHO =
                GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Image ButtonSoHo");

        if (objImageBtnSOHO != null)
        {
            // If that button is already the last selected tab, OnBtnTitelClick returns at once and
            // nothing changes.
            OnBtnTitelClick(objImageBtnSOHO);
        }
    }

    // 点击某玩家VS按钮
    public void OnPlayerVSBtnClick(GameObject objSelectVS)
    {
        // The selection is stored before the already-open check, so a second VS click while the
        // panel is open changes the id OnOKVSBtnClick will send without refreshing the preview.
        m_objSelectPlayer = objSelectVS;

        if (m_objResualtPanel.activeSelf)
        {
            return;
        }

        // 激活结果信息面板
        if (m_objResualtPanel != null && m_objResualtPanel.activeSelf == false)
        {
            m_objResualtPanel.SetActive(true);
        }

        #region 赋值
        // 本玩家名称
        UILabel OwnPlayerName = GuiMgr.GetComponentOnParent<UILabel>(
            m_objResualtPanel, "LabelOwnPlayerName");
        if (OwnPlayerName != null)
        {
            // The own name comes from the main player's NAME property.
            OwnPlayerName.text = Global.GetMainPlayer().itfBaseProperty.ToString(
                    (uint)eRoleBaseProperty.NAME);
        }

        UILabel SelectPlayerName = GuiMgr.GetComponentOnParent<UILabel>(
            objSelectVS, "LabelName");

        UILabel SelectPlayerGoldNum = GuiMgr.GetComponentOnParent<UILabel>(
            objSelectVS, "LabelGoldNum");

        UILabel SelectPlayerLevel = GuiMgr.GetComponentOnParent<UILabel>(
            objSelectVS, "LabelLevel");


        UILabel bSelectPlayerName = GuiMgr.GetComponentOnParent<UILabel>(
              m_objResualtPanel, "LabelSelectPlayerName");

        // 挑战玩家名称
        if (SelectPlayerName != null && bSelectPlayerName != null)
        {
            // The opponent name is copied from the clicked card's LabelName text.
            bSelectPlayerName.text = SelectPlayerName.text;
        }

        // 胜利金币
        UILabel victoryMoneyNum = GuiMgr.GetComponentOnParent<UILabel>(
            m_objResualtPanel, "LabelVictoryGoldNum");
        // 失败金币
        UILabel defeatedMoneyNum = GuiMgr.GetComponentOnParent<UILabel>(
           m_objResualtPanel, "LabelFailGoldNum");

        // 胜利经验
        UILabel victoryExpNum = GuiMgr.GetComponentOnParent<UILabel>(
            m_objResualtPanel, "LabelVictoryExpNum");

        // 平局经验
        UILabel wardeExpNum = GuiMgr.GetComponentOnParent<UILabel>(
            m_objResualtPanel, "LabelEqualsExpNum");

        // 失败经验
        UILabel defeatedExpNum = GuiMgr.GetComponentOnParent<UILabel>(
            m_objResualtPanel, "LabelFailExpNum");


        // Without a baby system the method stops here, after the names are filled but before gold,
        // experience and icons.
        BabyEntitySys bSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BABY) as BabyEntitySys;
        if (bSys == null)
            return;

        if (victoryMoneyNum != null &&
            defeatedMoneyNum != null &&
            SelectPlayerGoldNum != null &&
            wardeExpNum != null)
        {
            // Win gold repeats the opponent card's gold text; loss gold is a tenth of
            // MONEY_ROBBERY, truncated, e.g. 1234 gives "-123".
            victoryMoneyNum.text = "+" + SelectPlayerGoldNum.text;
            defeatedMoneyNum.text = "-" + ((int)(Global.GetMainPlayer().GetPropertyInt(
                eRoleBaseProperty.MONEY_ROBBERY) * 0.1f)).ToString();
        }

        // 经验值
        Property property = DataManager.GetSingel().itfResultExpPropertyLoader.
            GetProperty(Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.LEVEL));
        // 获取宝宝经验
        float exp = bSys.m_arrayAdditions[(int)EBabyItemPropertyAddition.EBIPA_EXPADDITION];
        if (exp > 0)
        {
            // Experience is the level's base RESULTEXP_EXPVAL plus the baby bonus as a percentage,
            // truncated; a base of 200 with bonus 15 gives 200 + 200 * 0.15 = 230. Win, draw and
            // loss all show the same value.
            int total = (int)(int.Parse(property.ToString((uint)eResultExpDataProperty.RESULTEXP_EXPVAL)) + (int.Parse(
                property.ToString((uint)eResultExpDataProperty.RESULTEXP_EXPVAL)) * (exp / 100d)));
            victoryExpNum.text = "+" + total.ToString();
            wardeExpNum.text = "+" + total.ToString();
            defeatedExpNum.text = "+" + total.ToString();
        }
        else
        {
            // Without a positive bonus the base value text is shown unchanged.
            victoryExpNum.text = "+" + property.ToString((uint)eResultExpDataProperty.RESULTEXP_EXPVAL);
            wardeExpNum.text = "+" + property.ToString((uint)eResultExpDataProperty.RESULTEXP_EXPVAL);
            defeatedExpNum.text = "+" + property.ToString((uint)eResultExpDataProperty.RESULTEXP_EXPVAL);
        }

        UITexture tPlayerTeamIcon = GuiMgr.GetComponentOnParent<UITexture>(
            m_objResualtPanel, "SpriteOwnPlayerTeamIcon");

        // A missing own icon stops the method before the opponent icon is set.
        if (tPlayerTeamIcon == null)
            return;

        GuiMgr.SetTeamIconTexture(ref tPlayerTeamIcon,
            Global.GetMainPlayer().itfBaseProperty.ToString(
            (uint)eRoleBaseProperty.LOGO));

        UITexture tBProperty = GuiMgr.GetComponentOnParent<UITexture>(
            m_objResualtPanel, "SpriteBattlePlayerTeamIcon");
        if (tBProperty == null)
            return;

        // The opponent icon reuses the texture name of TextureTeamIcon under the VS button's
        // parent, the card that UpdataCardsPropert filled.
        GuiMgr.SetTeamIconTexture(ref tBProperty,
            GuiMgr.GetComponentOnParent<UITexture>(
                objSelectVS.transform.parent.gameObject, "TextureTeamIcon")
                .mainTexture.name);

        #endregion
    }

    // 确认开始比赛
    public void OnOKVSBtnClick(GameObject objSelectVS)
    {
        // The target comes from the card stored by OnPlayerVSBtnClick; if its LabelGUID is missing
        // the id sent is "0".
        UILabel GUIDLabel = GuiMgr.GetComponentOnParent<UILabel>(
            m_objSelectPlayer, "LabelGUID");

        string guid = "0";
        if (GUIDLabel != null)
        {
            guid = GUIDLabel.text;
        }
        // The preview closes before any checks, so it also closes when the match is refused.
        m_objResualtPanel.SetActive(false);

        if (Global.GetMainPlayer() == null)
            return;

        // Zero stamina goes to error code 1, which opens the stamina purchase box, and no match
        // request is sent.
        if (Global.GetMainPlayer().GetPropertyInt(
            eRoleBaseProperty.POWER) == 0)
        {
            // 主角体力无
            OnRecBeginMatchErrorMsg(1);
            return;
        }

        TournamentEntitySys tSrv = Global.GetMainPlayer().
            GetSystem(EntitySystemType.EST_TOURNAMENT) as TournamentEntitySys;

        if (tSrv == null)
            return;
        // The chosen id has to be set on the system before TournamentBeginMsg is called.
        tSrv.m_MatchPlayerId = guid;
        tSrv.TournamentBeginMsg();
        return;
    }

    // 返回不比赛
    public void OnResualtReturnBtnClick(GameObject objSelectVS)
    {
        // Only hides the preview; m_objSelectPlayer keeps its value until the next VS click.
        m_objResualtPanel.SetActive(false);
    }

    /// <summary>
    /// 打开或关闭比武大会界面(OpenOrClosedTournamentPanel)
    /// </summary>
    /// <param name="isOpen"></param>
    public void OpenOrClosedTournamentPanel(bool isOpen)
    {
        GameObject mainPage = GuiMgr.GetSingel().GetPanelObj(base.gameObject, "MainButton");
        GameObject victoryPanel = GuiMgr.GetSingel().GetPanelObj(base.gameObject, "VictoryPanelButton");
        GameObject spriteWidget = GuiMgr.GetSingel().GetPanelObj(base.gameObject, "SpriteWidget");
        GameObject title = GuiMgr.GetSingel().GetPanelObj(base.gameObject, "Title");

        // The main button, sprite widget and title follow isOpen while the victory button takes
        // the opposite state; nothing changes unless the first three objects were all found.
        if (mainPage != null && victoryPanel != null && spriteWidget != null)
        {
            mainPage.SetActive(isOpen);
            victoryPanel.SetActive(!isOpen);
            spriteWidget.SetActive(isOpen);
            title.SetActive(isOpen);
        }
    }

    #region 比赛面板界面按钮
    // 点击主页面按钮
    public void OnMianPageBtnClick()
    {
        // Switches from this panel's anchor to the match check anchor.
        GuiMgr.GetSingel().ShowPanelObj("MatchCheckAnchor", true);
        GuiMgr.GetSingel().ShowPanelObj("TournamentAnchor", false, true);
    }

    // 点击"换一换"按钮
    public void OnRefreshBtnClick()
    {
        if (Global.GetMainPlayer() == null)
            return;

        TournamentEntitySys tSrv = Global.GetMainPlayer().
            GetSystem(EntitySystemType.EST_TOURNAMENT) as TournamentEntitySys;

        if (tSrv == null)
            return;

        // Refresh follows itfFirstShowPlaneType: SOHO calls RefreshInitMsg, Enemy requests the
        // enemy list again, and any other value does nothing.
        if(itfFirstShowPlaneType == eTournamentType.E_Tournament_SOHO)
        {
            tSrv.RefreshInitMsg();
        }
        else if(itfFirstShowPlaneType == eTournamentType.E_Tournament_Enemy)
        {
            tSrv.SendInitEnemyPlayerMsg();
        }

        
    }

    // 点击头像按钮
    public void OnItemHeadBtnClick(GameObject objBtn)
    {
        if (Global.GetMainPlayer() != null)
        {
            // The id and type come from sibling labels under the button's parent, the card written
            // by UpdataCardsPropert.
            UILabel idLabel = GuiMgr.GetComponentOnParent<UILabel>(
                objBtn.transform.parent.gameObject, "LabelGUID");
            if (idLabel == null)
            {
                return;
            }
            UILabel typeLabel = GuiMgr.GetComponentOnParent<UILabel>(
                objBtn.transform.parent.gameObject, "LabelType");
            if (typeLabel == null)
            {
                return;
            }

            BagEntitySys bSrv = Global.GetMainPlayer().
                GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;

            if (bSrv == null)
                return;

            // The type label text is parsed and cast to eCardsType for the bag lookup; non-numeric
            // text throws.
            Cards cards = bSrv.itfCardsMgr.GetCards(
                (eCardsType)(byte)int.Parse(typeLabel.text), idLabel.text);

            // Only a card found in the bag opens the big card view; otherwise the click does
            // nothing.
            if (cards != null)
            {
                // 关闭背包界面
                GuiMgr.GetSingel().ShowPanelObj("BagAnchor", false);

                // 打开大卡牌界面
                GameObject BigAnchor = GuiMgr.GetSingel().ShowPanelObj(
                    "BigCardAnchor", true);

                if (BigAnchor != null)
                {
                    BigCardPanel bUIBac = GuiMgr.GetComponentOnParent<BigCardPanel>(
                        BigAnchor, "BigCardPanel");

                    if (bUIBac != null)
                    {
                        // 初始化界面
                        bUIBac.itfStrOpenedPanel = "BagAnchor";
                        // itfStrOpenedPanel is set before InitPanel so the big card panel is
                        // initialised with "BagAnchor" already recorded.
                        bUIBac.InitPanel(cards, (eCardsType)(byte)int.Parse(typeLabel.text),
                            null, eVirtualBagPanelOpenEvent.E_VBPO_EVENT_NONE);
                    }
                }
            }
        }
    }

    // 开战错误信息返回
    public void OnRecBeginMatchErrorMsg(int inforNum)
    {
        // Code 1 opens the stamina shop box, while 2 and 3 show one-button boxes with different
        // text keys; any other code shows nothing.
        if (inforNum == 1)
            UIMessageBox.GetSingel().ShowShopUtil(MessageBoxBuyType.E_BOXBUY_POWER);
        if (inforNum == 2)
            UIMessageBox.GetSingel().Show("@{551}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
        if (inforNum == 3)
            UIMessageBox.GetSingel().Show("@{692}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
    }

    public void OpenResultPanel()
    {
        // Shows the preview without filling it, so its labels keep the values from the last
        // OnPlayerVSBtnClick.
        m_objResualtPanel.SetActive(true);
    }
    #endregion // 比赛面板界面按钮

    // 处理重连
    public override void OnReConnection()
    {
        // Reselecting the tab after reconnection changes nothing if the SOHO button is already the
        // last selected, because OnBtnTitelClick ignores a repeat click.
        this.ClickBtnTitel(this.itfFirstShowPlaneType);
    }
};
