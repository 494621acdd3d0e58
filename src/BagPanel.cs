/*
 * Shows the player's bag as five tabbed scroll views (players, equipment, team icons, babies and
 * items) and turns clicks on card entries into calls on the bag, team, strengthen, advance and
 * baby systems. Start hides the panel and waits for one global event, and Initialization then
 * builds it one frame later. Each tab's list is built lazily the first time it is shown, tracked
 * by a per-type flag array. Each card entry becomes a named child object ("<type>Cards<n>").
 * Entity events either rebuild a whole tab or redraw those named entries in place. The button
 * handlers read a card's GUID and numeric type back from hidden labels that UpdataCardsPropert
 * writes into each entry.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

//背包角色砖石界面
public class BagPanel : BasePanel 
{


    //GameObject
    private GameObject      m_objPageTemp = null;                                //Page模板
    /// <summary>
    /// Entry template. AddPlayerCards clones it once per card, inside the page callback, and
    /// parents the clone under that page's "GridPage" grid.
    /// </summary>
    private GameObject      m_objItemTemp = null;                                //卡牌模板

    /// <summary>
    /// Root object of the player tab. It is deactivated when first found, and OnCardsChangeEvent
    /// and UpdateScorllViewPanel search under it for entries by name.
    /// </summary>
    private GameObject      m_objPlayerPanel = null;                             //球员背包Paenl
    /// <summary>
    /// Scroll view for the player tab. RestScorllViewPanel clears it and refills it with pages of
    /// cards.
    /// </summary>
    private UIScorllViewEx  m_uiScorllViewPlayer = null;                         //球员背包ScorllView

    /// <summary>
    /// Root object of the equipment tab, hidden at setup until its title is clicked.
    /// </summary>
    private GameObject      m_objEquipmentPanel = null;                          //装备背包Paenl
    private UIScorllViewEx  m_uiScorllViewEquipment = null;                      //装备背包ScorllView

    /// <summary>
    /// Root object of the team icon tab, hidden at setup and shown through ShowPanel.
    /// </summary>
    private GameObject      m_objTeamLogoPanel = null;                           //队徽(APP符号)Paenl
    private UIScorllViewEx  m_uiScorllViewTeamLogo = null;                       //队徽(APP符号)ScorllView

    /// <summary>
    /// Root object of the baby tab, hidden at setup.
    /// </summary>
    private GameObject      m_objBabyPanel = null;                               //宝贝背包Paenl
    private UIScorllViewEx  m_uiScorllViewBaby = null;                           //宝贝背包ScorllView

    /// <summary>
    /// Root object of the item tab. Its scroll view is the only one whose cards pass through the
    /// bag system's item filter.
    /// </summary>
    private GameObject      m_objPropPanel = null;                          //道具背包Paenl
    private UIScorllViewEx  m_uiScorllViewProp = null;                      //道具背包ScorllView

    /// <summary>
    /// One "already built" flag per eCardsType, indexed by the enum's numeric value and sized
    /// E_CARDS_MAX. ShowPanel builds a tab's scroll view only while its flag is false, and
    /// OnReConnection clears all flags so each tab is rebuilt on its next show.
    /// </summary>
    private bool[] m_bInitRestryPanel = null;
    //外调变量
    static private int              m_nMaxNumOfPage = 6;                        //Scorllview中卡牌嵌套GridPage中最大显示个数
    /// <summary>
    /// Title button currently highlighted. OnBtnTitelClick uses it to ignore a repeat click on the
    /// same title and to restore the old title's "Background" child.
    /// </summary>
    private GameObject              m_objBtnLastSelectTitel = null;             //上一个选中的Titel
    
    /// <summary>
    /// Tab that InitPanel and OnReConnection select. OpenTitel and the setter can change it before
    /// either of those runs.
    /// </summary>
    private eCardsType              m_firstShowPlaneType = eCardsType.E_CARDS_PLAYER;   //优先显示页面
    /// <summary>
    /// When true, one substitute or unload action switches from the bag to the team screen and
    /// resets the flag to false, so the switch happens once per setting.
    /// </summary>
    private bool                    m_bNeedShowTeamPanel = false;                        //是否需要返回阵容界面
    //程序变量
    private bool                        m_bInit = false;
    /// <summary>
    /// Event object sent with GUI_EVENT_INIT_BEGIN and GUI_EVENT_INIT_END. It is created once, the
    /// first time Initialization runs.
    /// </summary>
    private tagGuiInitEvent             eventInit = null;                           //Panel初始化事件(初始化完默认不显示，FALSE)
    /// <summary>
    /// GUID of the card picked for decomposing. OnDecomposeClick stores it so OnDecomposeCallBack
    /// can send it after the player confirms the dialog.
    /// </summary>
    private string                      m_DecomposeGUID = null;                       //分解的ID
    /// <summary>
    /// Card type paired with m_DecomposeGUID. A second decompose click before the dialog is
    /// confirmed overwrites both fields.
    /// </summary>
    private eCardsType                  m_DecomposeCardType;                          //分解卡牌类型
    
    //外调函数
    public eCardsType itfFirstShowPlaneType
    {
        set
        {
            m_firstShowPlaneType = value;
        }
        get
        {
            return m_firstShowPlaneType;
        }
    }
    public bool itfNeedShowTeamPanel
    {
        set
        {
            m_bNeedShowTeamPanel = value;
        }
        get
        {
            return m_bNeedShowTeamPanel;
        }
    }
	// Use this for initialization
	void Start () 
    {
        //先不激活，等加载完其他面板再激活
        gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        // The near-zero scale set just above keeps the object active but invisible. Building the
        // panel waits for this global event rather than happening in Start.
        Global.GetSingel().eventSrv.SubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
    }

    /// <summary>
    /// 收到Panel界面切换,才真正初始化本界面(为了减少每次进入背包界面卡机)
    /// </summary>
    /// <param name="baseEvent"></param>
    void OnMainBgPanelOpenTitel(tagBaseEvent baseEvent)
    {
        // Unsubscribing first makes the event trigger initialization only once. Later deliveries
        // no longer reach this handler.
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);

        // The coroutine runs on GameMainObj's component, so it is owned by that object rather than
        // by this panel.
        GameMainObj.GetSingel().StartCoroutine(Initialization());
    }

    /// <summary>
    /// Waits one frame, then on the first run only fires INIT_BEGIN, builds the panel through
    /// InitPanel, fires INIT_END and subscribes to the main player's card events. The scale is
    /// restored to 1 on every run, including when initialization was already done.
    /// </summary>
    private IEnumerator Initialization()
    {
        //隔帧激活，避免出现卡屏
        yield return null;

        // m_bInit guards against building the panel or subscribing to the entity events twice if
        // the coroutine is started again.
        if (!m_bInit)
        {
            m_bInit = true;
            eventInit = new tagGuiInitEvent();
            eventInit.objWidget = gameObject;
            eventInit.strWidgetName = gameObject.name;
            GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_INIT_BEGIN, eventInit);

            //初始化工作
            InitPanel();

            GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_INIT_END, eventInit);

            // Card events are subscribed only when a main player exists. Without one the panel is
            // built but never refreshes itself from card changes.
            if (Global.GetMainPlayer() != null)
            {
                Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_BASEPROPERTYCHANGE, OnCardsBasePropertChangeEvent);
                Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_DATAPROPERTYCHANGE, OnCardsBasePropertChangeEvent);
                Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ON_ADD_MSG_END, OnCardsOnAddMsgEndEvent);
                Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ON_DESTORY_MSG_END, OnCardsOnDelMsgEndEvent);
                Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_CLOTHESCHANGE, OnCardsChangeEvent);
                Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_SHOESCHANGE, OnCardsChangeEvent);
                Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_TEAMICONCHANGE, OnCardsChangeEvent);
                Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_DEL_ITEM_NUM, OnAddItemNumEvent);
            }
        }

        //接受动画
        gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }
	
	// Update is called once per frame
	void Update () {
	
	}


    /// <summary>
    /// Removes the global subscription, which is harmless if OnMainBgPanelOpenTitel already dropped
    /// it, and removes the entity subscriptions while the main player is still reachable.
    /// </summary>
    void OnDestroy()
    {
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);

        if (Global.GetMainPlayer() != null)
        {
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_BASEPROPERTYCHANGE, OnCardsBasePropertChangeEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ON_ADD_MSG_END, OnCardsOnAddMsgEndEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ON_DESTORY_MSG_END, OnCardsOnDelMsgEndEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_CLOTHESCHANGE, OnCardsChangeEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_SHOESCHANGE, OnCardsChangeEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_TEAMICONCHANGE, OnCardsChangeEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_DEL_ITEM_NUM, OnAddItemNumEvent);
        }

    }
    /// <summary>
    /// 更换装备,球衣,球鞋事件
    /// </summary>
    /// <param name="baseEvent"></param>
    public void OnCardsChangeEvent(tagBaseEvent baseEvent)
    {
        // The three casts are tried in order, and each later branch requires the earlier casts to
        // have failed, so at most one branch redraws the card. Only the player tab is redrawn by
        // these events.
        tagEntityClothesChangeEvent Clothes = baseEvent as tagEntityClothesChangeEvent;
        if (Clothes != null)
        {
            PlayerCards sCards = Clothes.cards;

            // Finds the card's 1-based position in the player list, which is the number in its
            // entry's name, for example position 3 gives "E_CARDS_PLAYERCards3".
            int nIndex = GetCardsInPalyeiseListIndex(sCards);
            if (nIndex >= 1)
            {
                // The name rebuilds the one AddPlayerCards gives the entry. When no such object is
                // found under the player tab, nothing is redrawn.
                string strGameObject = eCardsType.E_CARDS_PLAYER.ToString() + "Cards" + nIndex.ToString();
                GameObject itfObj = GuiMgr.GetSingel().GetPanelObj(m_objPlayerPanel, strGameObject);
                if (itfObj != null)
                {
                    UpdataCardsPropert(sCards, eCardsType.E_CARDS_PLAYER, itfObj);                  
                }
            }
        }
        tagEntityShoesChangeEvent Shoes = baseEvent as tagEntityShoesChangeEvent;
        // Same lookup and redraw as the clothes branch, reached only when the event is not a
        // clothes change.
        if (Clothes == null && Shoes != null)
        {
            PlayerCards sCards = Shoes.cards; 

            int nIndex = GetCardsInPalyeiseListIndex(sCards);
            if (nIndex >= 1)
            {
                string strGameObject = eCardsType.E_CARDS_PLAYER.ToString() + "Cards" + nIndex.ToString();
                GameObject itfObj = GuiMgr.GetSingel().GetPanelObj(m_objPlayerPanel, strGameObject);
                if (itfObj != null)
                {
                    UpdataCardsPropert(sCards, eCardsType.E_CARDS_PLAYER, itfObj);
                }
            }
        }
        tagEntityTeamIconChangeEvent TeamIcon = baseEvent as tagEntityTeamIconChangeEvent;
        // Team icon change, handled only when the event matched neither of the two earlier types.
        if (Clothes == null && Shoes == null && TeamIcon != null)
        {
            PlayerCards sCards = TeamIcon.cards;

            int nIndex = GetCardsInPalyeiseListIndex(sCards);
            if (nIndex >= 1)
            {
                string strGameObject = eCardsType.E_CARDS_PLAYER.ToString() + "Cards" + nIndex.ToString();
                GameObject itfObj = GuiMgr.GetSingel().GetPanelObj(m_objPlayerPanel, strGameObject);
                if (itfObj != null)
                {
                    UpdataCardsPropert(sCards, eCardsType.E_CARDS_PLAYER, itfObj);
                }
            }
        }
    }

   
    /// <summary>
    /// 1.初始化Panel工作
    /// </summary>
    private void InitPanel()
    {
        // Order matters here. The templates and tab objects must be found before any scroll view
        // is filled, and the flag array must exist before ShowPanel reads it.
        InitTemp();
        InitPanelWidget();
        // The array may already exist if InitRestryPanel ran first. Array.Clear leaves every tab
        // marked as not built.
        if (m_bInitRestryPanel == null)
        {
            m_bInitRestryPanel = new bool[(int)eCardsType.E_CARDS_MAX];
            Array.Clear(m_bInitRestryPanel, 0, m_bInitRestryPanel.Length);
        }
        //2.先初始化第一个球员背包Panel(球员背包可以被打开)
        RestScorllViewPanel(eCardsType.E_CARDS_PLAYER);
        // The player tab is always built here, even when another tab is shown first, and marking
        // it keeps ShowPanel from building it a second time.
        m_bInitRestryPanel[(int)eCardsType.E_CARDS_PLAYER] = true;

        //3.初始化最优先显示背包
        ClickBtnTitel(itfFirstShowPlaneType); 
    }
    //初始化打开背包信息
    public void InitRestryPanel()
    {
        // Public way to make sure the flag array exists, with every tab marked as not built,
        // without building any tab.
        if (m_bInitRestryPanel == null)
        {
            m_bInitRestryPanel = new bool[(int)eCardsType.E_CARDS_MAX];
            Array.Clear(m_bInitRestryPanel, 0, m_bInitRestryPanel.Length);
        }
    }

    /// <summary>
    /// 1.初始化Panel工作(初始化拥有的模板)
    /// </summary>
    private void InitTemp()
    {
        // Each template is looked up only while its field is still null, so repeated calls keep
        // the first objects found.
        if (m_objPageTemp == null)
        {
            m_objPageTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ScorllViewBagPageTemp");
        }
        if (m_objItemTemp == null)
        {
            m_objItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ScorllViewBagItemTemp");
        }    
    }

    /// <summary>
    /// 2.初始化Panel工作(初始化可以被打开的界面)
    /// </summary>
    private void InitPanelWidget()
    {
        // Each tab object is deactivated only on the call that first finds it. Later calls leave
        // its visibility to ShowPanel.
        if (m_objPlayerPanel == null)
        {
            m_objPlayerPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "PlayerPanel");
            m_objPlayerPanel.SetActive(false);
        }
        if (m_uiScorllViewPlayer == null)
        {
            m_uiScorllViewPlayer = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "PlayerPanelScorllView");
        }
        if (m_objEquipmentPanel == null)
        {
            m_objEquipmentPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "EquipmentPanel");
            m_objEquipmentPanel.SetActive(false);
        }
        if (m_uiScorllViewEquipment == null)
        {
            m_uiScorllViewEquipment = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "EquipmentPanelScorllView");
        }
        if (m_objTeamLogoPanel == null)
        {
            m_objTeamLogoPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "TeamLogoPanel");
            m_objTeamLogoPanel.SetActive(false);
        }
        if (m_uiScorllViewTeamLogo == null)
        {
            m_uiScorllViewTeamLogo = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "TeamLogoPanelScorllView");
        }
        if (m_objBabyPanel == null)
        {
            m_objBabyPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "BabyPanel");
            m_objBabyPanel.SetActive(false);
        }
        if (m_uiScorllViewBaby == null)
        {
            m_uiScorllViewBaby = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "BabyPanelScorllView");
        }
        if (m_objPropPanel == null)
        {
            m_objPropPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "PropPanel");
            m_objPropPanel.SetActive(false);
        }
        if (m_uiScorllViewProp == null)
        {
            m_uiScorllViewProp = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "PropPanelScorllView");
        }
    }
    //重置背包ScorllView内容界面
    public void RestScorllViewPanel(eCardsType cardsType)
    {
        // Only values strictly between E_CARDS_NONE and E_CARDS_MAX are accepted. Anything else
        // returns before touching any scroll view.
        if (cardsType <= eCardsType.E_CARDS_NONE || cardsType >= eCardsType.E_CARDS_MAX)
            return;

        GameObject objPanel = null;
        UIScorllViewEx uiScorllView = null;
        List<Cards> ListCards = null;
        // Without a main player or its bag system there is no card list, so the tab is left as it
        // was.
        if (Global.GetMainPlayer() == null)
            return;

        BagEntitySys itfBagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (itfBagSys == null)
            return;

        // Picks the tab object, the scroll view and the bag's card list for the type. The item
        // type reads the item list, and that tab also goes through the filter below.
        if (cardsType == eCardsType.E_CARDS_PLAYER)
        {
            objPanel = m_objPlayerPanel;
            uiScorllView = m_uiScorllViewPlayer;
            ListCards = itfBagSys.itfCardsMgr.itfListPlayerCrads;
        }
        else if (cardsType == eCardsType.E_CARDS_EQUIP)
        {
            objPanel = m_objEquipmentPanel;
            uiScorllView = m_uiScorllViewEquipment;
            ListCards = itfBagSys.itfCardsMgr.itfListEquipCrads;
        }
        else if (cardsType == eCardsType.E_CARDS_TEAMICON)
        {
            objPanel = m_objTeamLogoPanel;
            uiScorllView = m_uiScorllViewTeamLogo;
            ListCards = itfBagSys.itfCardsMgr.itfListTeamIconCrads;
        }
        else if (cardsType == eCardsType.E_CARDS_BABY)
        {
            objPanel = m_objBabyPanel;
            uiScorllView = m_uiScorllViewBaby;
            ListCards = itfBagSys.itfCardsMgr.itfListBabyCrads;
        }
        else if (cardsType == eCardsType.E_CARDS_ITEM)
        {
            objPanel = m_objPropPanel;
            uiScorllView = m_uiScorllViewProp;
            ListCards = itfBagSys.itfCardsMgr.itfListItemCrads;
        }
        // Removes all old pages before refilling, so a call always rebuilds the whole tab from the
        // current list.
        uiScorllView.ClearAllItem();
        if (ListCards.Count > 0)
        {
            // Entry numbers start at 1 and go up only for cards that are added. For example, with
            // items A (filtered), B and C, B becomes entry 1 and C becomes entry 2.
            int nIndex = 1;
            foreach (Cards sCards in ListCards)
            {
                //过滤道具
                if (cardsType == eCardsType.E_CARDS_ITEM)
                {
                    // Item cards whose INDEX_ID the bag system filters are not listed, and they
                    // use up no entry number.
                    if (itfBagSys.IsFilterPropSid(sCards.itfDataProperty.ToInt((int)eItemDataProperty.INDEX_ID)))
                    {
                        continue;
                    }
                }           
                // Passes the current number and then increments it, so page and entry names stay
                // contiguous.
                AddPlayerCards(sCards, cardsType, nIndex++, uiScorllView);
            }
        }
        // Lays out the scroll view after every rebuild, including when the list was empty and only
        // the clear took place.
        uiScorllView.LayOut();
    }

    /// <summary>
    /// 取得球员在BagSys中的下标
    /// </summary>
    /// <returns></returns>
    private int GetCardsInPalyeiseListIndex(Cards card)
    {
        // Walks the player list and returns the 1-based position of the card whose GUID string
        // matches. It returns -1 only when the bag system is missing.
        BagEntitySys itfBagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (itfBagSys == null)
            return -1;

        // Counting starts at 1 so the result lines up with the entry numbers set in
        // RestScorllViewPanel.
        int nIndex = 1;
        if (card != null)
        {
            foreach (Cards sCards in itfBagSys.itfCardsMgr.itfListPlayerCrads)
            {
                //相同卡牌唯一ID，取得下标
                if (sCards.itfBaseProperty.ToString((int)eCardsBaseProperty.GUID) == card.itfBaseProperty.ToString((int)eCardsBaseProperty.GUID))
                    return nIndex;
                nIndex++;
            }
        }

        // Reached when the card is null, which returns 1, or when no GUID matched, which returns
        // the list length plus one.
        return nIndex;
    }
    /// <summary>
    /// 更新卡牌条目显示
    /// </summary>
    /// <param name="cards">卡牌数据</param>
    /// <param name="type">类型</param>
    /// <param name="objCards">卡牌显示Obj</param>
    private void UpdataCardsPropert(Cards cards, eCardsType type, GameObject objCards)
    {
        // Every label and button looked up below is required, and if any is missing the entry is
        // left unchanged. The decompose button is the only one fetched without this check.
        UILabel uiLabelGUID = GuiMgr.GetComponentOnParent<UILabel>(objCards, "LabelGUID");
        if (uiLabelGUID == null)
            return;

        UILabel uiLabelName = GuiMgr.GetComponentOnParent<UILabel>(objCards, "LabelName");
        if (uiLabelName == null)
            return;

        UILabel uiLabelValueEvolution = GuiMgr.GetComponentOnParent<UILabel>(objCards, "EvolutionValue");
        if (uiLabelValueEvolution == null)
            return;

        UILabel uiLabelType = GuiMgr.GetComponentOnParent<UILabel>(objCards, "LabelType");
        if (uiLabelType == null)
            return;

        GameObject objBtnButtonAdvanced = GuiMgr.GetSingel().GetPanelObj(objCards, "Image ButtonAdvanced");
        if (objBtnButtonAdvanced == null)
            return;
        GameObject objButtonStrengthen = GuiMgr.GetSingel().GetPanelObj(objCards, "Image ButtonStrengthen");
        if (objButtonStrengthen == null)
            return;
        GameObject objButtonSubstitute = GuiMgr.GetSingel().GetPanelObj(objCards, "Image ButtonSubstitute");
        if (objButtonSubstitute == null)
            return;
        GameObject objButtonUnload = GuiMgr.GetSingel().GetPanelObj(objCards, "Image ButtonUnload");
        if (objButtonUnload == null)
            return;
        GameObject objButtonAddEquip = GuiMgr.GetSingel().GetPanelObj(objCards, "Image ButtonAddEquip");
        if (objButtonAddEquip == null)
            return;
        GameObject objButtonPropUse = GuiMgr.GetSingel().GetPanelObj(objCards, "Image ButtonPropUse");
        if (objButtonPropUse == null)
            return;
        GameObject objButtonDecompose = GuiMgr.GetSingel().GetPanelObj(objCards, "Image ButtonDecompose");

        // All action buttons start hidden, and each type branch below turns on only the buttons
        // that type uses.
        objBtnButtonAdvanced.SetActive(false);
        objButtonStrengthen.SetActive(false);
        objButtonSubstitute.SetActive(false);
        objButtonUnload.SetActive(false);
        objButtonAddEquip.SetActive(false);
        objButtonPropUse.SetActive(false);
        // Only the card types that have decompose rules (prop_chip.txt) show the decompose button.
        objButtonDecompose.SetActive(type == eCardsType.E_CARDS_PLAYER || type == eCardsType.E_CARDS_EQUIP || type == eCardsType.E_CARDS_TEAMICON);

        // The GUID goes into a hidden label. The click handlers read this label, together with
        // LabelType, to find the card again.
        uiLabelGUID.text = cards.itfBaseProperty.ToString((int)eCardsBaseProperty.GUID);

        UITexture uiTextureHead = null;
        // The bag system is only checked here. It is not used again in this method.
        BagEntitySys itfBagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (itfBagSys == null)
            return;

        if (type == eCardsType.E_CARDS_PLAYER)
        {
            // MAX_LEVEL is compared with the current level further down to decide whether
            // strengthening is still possible.
            int nEvoluationTopVal = cards.itfBaseProperty.ToInt((byte)eCardsBaseProperty.MAX_LEVEL);
            int nLevel = cards.GetLevel();
            int nStar = cards.itfDataProperty.ToInt((byte)ePlayerCardsDataProperty.STAR_LEVEL);

            GameObject objPlayerPanel = GuiMgr.GetSingel().GetPanelObj(objCards, "Player");
            GameObject objOtherPanel = GuiMgr.GetSingel().GetPanelObj(objCards, "Other");
            if (objPlayerPanel == null || objOtherPanel == null)
                return;
            objPlayerPanel.SetActive(true);
            objOtherPanel.SetActive(false);

            uiTextureHead = GuiMgr.GetComponentOnParent<UITexture>(objPlayerPanel, "HeadBackground");
            UISprite uiSpriteBg = GuiMgr.GetComponentOnParent<UISprite>(objPlayerPanel, "SpriteHeadBg");
            if (uiTextureHead == null || uiSpriteBg == null)
                return;

            // The player branch shows the "Player" sub-panel and hides "Other". The head picture
            // comes from the card's PIC value, and the frame comes from the card itself.
            GuiMgr.SetPlayerHeadTexture(ref uiTextureHead, cards.itfDataProperty.ToString((int)ePlayerCardsDataProperty.PIC));
            GuiMgr.SetPlayerCardsStarLevelBg(ref uiSpriteBg, ref cards);

            UILabel uiLabelInfo = GuiMgr.GetComponentOnParent<UILabel>(objPlayerPanel, "LabelInfo");
            UILabel uiLabelInfoVal = GuiMgr.GetComponentOnParent<UILabel>(objPlayerPanel, "LabelInfoVal");
            UISlider uiSliderStar = GuiMgr.GetComponentOnParent<UISlider>(objPlayerPanel, "Progress BarStarLevel");
            UILabel uiLablelLv = GuiMgr.GetComponentOnParent<UILabel>(objPlayerPanel, "LabelLevel");

            uiLabelInfo.text = DataManager.GetLanguage(113);
            uiLabelInfoVal.text = (cards as PlayerCards).GetAbilityVal(ePlayerCardsSmallStations.NONE).ToString();
            uiLabelName.text = cards.itfDataProperty.ToString((int)ePlayerCardsDataProperty.NAME);
            // The numeric enum value is stored as text. Click handlers turn it back with int.Parse
            // and a byte cast, so this label must hold only that number.
            uiLabelType.text = ((int)type).ToString();
            // The star slider covers 0 to 1 over five stars, so for example 3 stars gives 3 / 5.0
            // = 0.6.
            uiSliderStar.sliderValue = nStar / 5.0f;
            uiLablelLv.text = "Lv." + nLevel.ToString();
            // Shows the advance count with a plus sign, for example 2 shows "+2". A count of 0
            // gives "+0", which the next check blanks out.
            uiLabelValueEvolution.text = "+" + cards.itfBaseProperty.ToInt((int)eCardsBaseProperty.ADVANCED_NUM);
            if (uiLabelValueEvolution.text == "+0")
                uiLabelValueEvolution.text = string.Empty;

            // Players always get the strengthen and advance buttons. Strengthen is disabled below
            // once the level reaches MAX_LEVEL.
            objButtonStrengthen.SetActive(true);
            objBtnButtonAdvanced.SetActive(true);

            //是否是进阶等级
            if (cards.GetLevel() >= nEvoluationTopVal)
            {
                // At or above the top level the strengthen button is disabled and its caption set
                // to "MAX". Both changes need the button component and the "Label" child to exist.
                UIImageButton uiBtnImageButton = objButtonStrengthen.GetComponent<UIImageButton>();
                UILabel uiLabelLevel = GuiMgr.GetComponentOnParent<UILabel>(objButtonStrengthen, "Label");
                if (uiBtnImageButton != null && uiLabelLevel != null)
                {
                    uiBtnImageButton.isEnabled = false;
                    uiLabelLevel.text = "MAX";
                }
            }
            UISprite uiSpriteJobbg = GuiMgr.GetComponentOnParent<UISprite>(objPlayerPanel, "SpriteJobbg");
            UILabel uiLabelJobValue = GuiMgr.GetComponentOnParent<UILabel>(objPlayerPanel, "LabelJobValue");
            if (uiSpriteJobbg == null || uiLabelJobValue == null)
                return;

            // Picks the position caption and background sprite from GOOD_LOC. A value outside the
            // four cases leaves both as they were.
            ePlayerCardsBigStations eJob = (ePlayerCardsBigStations)cards.itfDataProperty.ToInt((int)ePlayerCardsDataProperty.GOOD_LOC);
            switch (eJob)
            {
                case ePlayerCardsBigStations.FORWARD:
                    uiLabelJobValue.text = "@{996}@";
                    uiSpriteJobbg.spriteName = "cardtype1";
                    break;
                case ePlayerCardsBigStations.MIDFIELDER:
                    uiLabelJobValue.text = "@{997}@";
                    uiSpriteJobbg.spriteName = "cardtype2";
                    break;
                case ePlayerCardsBigStations.BACKCOURT:
                    uiLabelJobValue.text = "@{998}@";
                    uiSpriteJobbg.spriteName = "cardtype3";
                    break;
                case ePlayerCardsBigStations.GOALKEEPER:
                    uiLabelJobValue.text = "@{999}@";
                    uiSpriteJobbg.spriteName = "cardtype4";
                    break;
            }
            UILabel uiLabelUse = GuiMgr.GetComponentOnParent<UILabel>(objPlayerPanel, "LabelUse");
            UISprite uiSpriteUse = GuiMgr.GetComponentOnParent<UISprite>(objPlayerPanel, "SpriteUse");
            if (uiLabelUse == null || uiSpriteUse == null)
                return;

            // Three states are shown: E_PCS_NONE, substitute, and any other value, which all share
            // the third caption and sprite.
            ePlayerCradsState eState = (ePlayerCradsState)(byte)cards.itfBaseProperty.ToInt((int)eCardsBaseProperty.PlayerCradsState);
            if (eState == ePlayerCradsState.E_PCS_NONE)
            {
                uiLabelUse.text = DataManager.GetLanguage(618);//未上场
                uiSpriteUse.spriteName = "shangc_dik";

            }
            else if (eState == ePlayerCradsState.E_PCS_Substitute)
            {
                uiLabelUse.text = DataManager.GetLanguage(684);//替补中
                uiSpriteUse.spriteName = "shangc_dik";

            }
            else
            {
                uiLabelUse.text = DataManager.GetLanguage(665);//已上阵
                uiSpriteUse.spriteName = "shiyong_shangc";
            }
        }
        else if (type == eCardsType.E_CARDS_EQUIP)
        {
            // Equipment uses the "Other" sub-panel with its non-team-icon head variant, so the
            // player-only widgets stay hidden.
            GameObject objPlayerPanel = GuiMgr.GetSingel().GetPanelObj(objCards, "Player");
            GameObject objOtherPanel = GuiMgr.GetSingel().GetPanelObj(objCards, "Other");
            if (objPlayerPanel == null || objOtherPanel == null)
                return;
            objPlayerPanel.SetActive(false);
            objOtherPanel.SetActive(true);

            // The two head variants are toggled so that exactly one shows, here the
            // ButtonHeadUnTeamIcon one.
            GameObject objButtonHeadTeamIcon = GuiMgr.GetSingel().GetPanelObj(objOtherPanel, "ButtonHeadTeamIcon");
            GameObject objButtonHeadUnTeamIcon = GuiMgr.GetSingel().GetPanelObj(objOtherPanel, "ButtonHeadUnTeamIcon");
            if (objButtonHeadTeamIcon == null || objButtonHeadUnTeamIcon == null)
                return;
            objButtonHeadTeamIcon.SetActive(false);
            objButtonHeadUnTeamIcon.SetActive(true);

            UISlider uiSliderStar = GuiMgr.GetComponentOnParent<UISlider>(objButtonHeadUnTeamIcon, "Progress BarStarLevel");
            UILabel uiLablelLv = GuiMgr.GetComponentOnParent<UILabel>(objOtherPanel, "LabelLevel");
            if (uiSliderStar == null || uiLablelLv == null)
                return;

            uiTextureHead = GuiMgr.GetComponentOnParent<UITexture>(objButtonHeadUnTeamIcon, "HeadBackground");
            if (uiTextureHead == null)
                return;
            GuiMgr.SetEquipTexture(ref uiTextureHead, cards.itfDataProperty.ToString((int)eEquipCardsDataProperty.PIC));

            int nEvoluationTopVal = cards.itfBaseProperty.ToInt((int)eCardsBaseProperty.MAX_LEVEL);
            int nLevel = cards.GetLevel();

            uiLabelName.text = cards.itfDataProperty.ToString((int)eEquipCardsDataProperty.NAME);
            uiLabelType.text = ((int)type).ToString();
            // The star level is read as a float and scaled to the 0 to 1 slider, for example 4
            // gives 0.8.
            uiSliderStar.sliderValue = cards.itfDataProperty.ToFloat((int)eEquipCardsDataProperty.STAR_LEVEL) / 5.0f;
            uiLablelLv.text = "Lv." + nLevel.ToString();

            //是否是进阶等级
            if (cards.GetLevel() != nEvoluationTopVal)
                objButtonStrengthen.SetActive(true);
            else
            {
                // At the top level the strengthen button is still shown but disabled. Any other
                // level, above or below MAX_LEVEL, leaves it shown and untouched.
                objButtonStrengthen.SetActive(true);
                objButtonStrengthen.GetComponent<UIImageButton>().isEnabled = false; ;
            }

            UILabel uiLabelUse = GuiMgr.GetComponentOnParent<UILabel>(objOtherPanel, "LabelUse");
            UISprite uiSpriteUse = GuiMgr.GetComponentOnParent<UISprite>(objOtherPanel, "SpriteUse");
            if (uiLabelUse == null || uiSpriteUse == null)
                return;

            // Equipment in use offers the unload button, and unused equipment offers the add-equip
            // button, which leads to OnAddEquipBtnClick.
            if (cards.itfBaseProperty.ToBool((int)eCardsBaseProperty.Use))
            {
                uiLabelUse.text = DataManager.GetLanguage(760);
                uiSpriteUse.spriteName = "tibu_zhuangb";
                objButtonUnload.SetActive(true);
            }
            else
            {
                uiLabelUse.text = DataManager.GetLanguage(721);
                uiSpriteUse.spriteName = "bag_tib";
                objButtonAddEquip.SetActive(true);
            }

            UILabel uiLabelInfoTips = GuiMgr.GetComponentOnParent<UILabel>(objOtherPanel, "LabelInfoTips");
            if (uiLabelInfoTips == null)
                return;

            // Rebuilds the tips text from the card's property bonuses, one line each, with the
            // value wrapped in a colour tag. For example, a bonus named "Speed" with value 12
            // shows "Speed [ff2200]+12[-]". If the list is null, the old text stays.
            List<tagCradsDataPropertEffectAddtion> ListPropert;
            cards.GetArryDataPropertVal(out ListPropert);
            if (ListPropert != null)
            {
                // Starting from an empty string lets the loop add a newline before every line
                // except the first.
                uiLabelInfoTips.text = string.Empty;
                //name 50酸性指标:[N][ff2200]+30[-]
                foreach (tagCradsDataPropertEffectAddtion Property in ListPropert)
                {
                    if (uiLabelInfoTips.text == string.Empty) 
                        uiLabelInfoTips.text += Property.strName + " [ff2200]+" + Property.fVal + "[-]";
                    else
                        uiLabelInfoTips.text += "\n" + Property.strName + " [ff2200]+" + Property.fVal + "[-]";
                }
            }

            // The recommended position is shown only when the "Job" child exists. When it does,
            // the level label is moved to a fixed spot so the two do not overlap.
            GameObject objJob = GuiMgr.GetSingel().GetPanelObj(objOtherPanel, "Job");
            if (objJob != null)
            {
                objJob.SetActive(true);

                UILabel uiLabelJobValue = GuiMgr.GetComponentOnParent<UILabel>(objJob, "LabelJobValue");
                UISprite uiSpriteJobbg = GuiMgr.GetComponentOnParent<UISprite>(objJob, "SpriteJobbg");
                if (uiLabelJobValue != null && uiSpriteJobbg != null)
                {
                    // Reads RECOMMEND_STATION and maps it with the same four positions as the
                    // player branch, using language strings instead of inline keys.
                    ePlayerCardsBigStations eType = (ePlayerCardsBigStations)cards.itfDataProperty.ToInt((int)eEquipCardsDataProperty.RECOMMEND_STATION);
                    switch (eType)
                    {
                        case ePlayerCardsBigStations.FORWARD:
                            uiLabelJobValue.text = DataManager.GetLanguage(641);
                            uiSpriteJobbg.spriteName = "cardtype1";
                            break;
                        case ePlayerCardsBigStations.MIDFIELDER:
                            uiLabelJobValue.text = DataManager.GetLanguage(756);
                            uiSpriteJobbg.spriteName = "cardtype2";
                            break;
                        case ePlayerCardsBigStations.BACKCOURT:
                            uiLabelJobValue.text = DataManager.GetLanguage(571);
                            uiSpriteJobbg.spriteName = "cardtype3";
                            break;
                        case ePlayerCardsBigStations.GOALKEEPER:
                            uiLabelJobValue.text = DataManager.GetLanguage(670);
                            uiSpriteJobbg.spriteName = "cardtype4";
                            break;
                    }

                    //GetLevel显示位置左移
                    uiLablelLv.transform.localPosition = new Vector3(-150.0f, 152.0f, -5.0f);
                }
            }
        }
        else if (type == eCardsType.E_CARDS_TEAMICON)
        {
            // Team icons use the "Other" sub-panel but show the team icon head variant, which has
            // its own texture and star slider.
            GameObject objPlayerPanel = GuiMgr.GetSingel().GetPanelObj(objCards, "Player");
            GameObject objOtherPanel = GuiMgr.GetSingel().GetPanelObj(objCards, "Other");
            if (objPlayerPanel == null || objOtherPanel == null)
                return;
            objPlayerPanel.SetActive(false);
            objOtherPanel.SetActive(true);

            GameObject objButtonHeadTeamIcon = GuiMgr.GetSingel().GetPanelObj(objOtherPanel, "ButtonHeadTeamIcon");
            GameObject objButtonHeadUnTeamIcon = GuiMgr.GetSingel().GetPanelObj(objOtherPanel, "ButtonHeadUnTeamIcon");
            if (objButtonHeadTeamIcon == null || objButtonHeadUnTeamIcon == null)
                return;
            // This variant is the opposite of the equipment one: ButtonHeadTeamIcon is shown and
            // the other head is hidden.
            objButtonHeadTeamIcon.SetActive(true);
            objButtonHeadUnTeamIcon.SetActive(false);

            uiTextureHead = GuiMgr.GetComponentOnParent<UITexture>(objButtonHeadTeamIcon, "HeadBackground");
            UISlider uiSliderStar = GuiMgr.GetComponentOnParent<UISlider>(objButtonHeadTeamIcon, "Progress BarStarLevel");
            if (uiTextureHead == null || uiSliderStar == null)
                return;

            // The texture comes from the team icon's PIC value through its own texture setter.
            GuiMgr.SetTeamIconTexture(ref uiTextureHead, cards.itfDataProperty.ToString((int)eTeamIconDataProperty.PIC));

            int nEvoluationTopVal = cards.itfBaseProperty.ToInt((int)eCardsBaseProperty.MAX_LEVEL);
            int nLevel = cards.GetLevel();

            uiLabelName.text = cards.itfDataProperty.ToString((int)eTeamIconDataProperty.NAME);
            uiLabelType.text = ((int)type).ToString();
            uiSliderStar.sliderValue = cards.itfDataProperty.ToFloat((int)eTeamIconDataProperty.STAR_LEVEL) / 5.0f;
            UILabel uiLablelLv = GuiMgr.GetComponentOnParent<UILabel>(objOtherPanel, "LabelLevel");
            // For team icons the level label is optional. A missing label skips the level text
            // instead of leaving the method.
            if (uiLablelLv != null)
                uiLablelLv.text = "Lv." + nLevel.ToString();

            //是否是进阶等级
            if (cards.GetLevel() != nEvoluationTopVal)
                objButtonStrengthen.SetActive(true);
            else
            {
                objButtonStrengthen.SetActive(true);
                objButtonStrengthen.GetComponent<UIImageButton>().isEnabled = false; ;
            }

            UILabel uiLabelUse = GuiMgr.GetComponentOnParent<UILabel>(objOtherPanel, "LabelUse");
            UISprite uiSpriteUse = GuiMgr.GetComponentOnParent<UISprite>(objOtherPanel, "SpriteUse");
            if (uiLabelUse == null || uiSpriteUse == null)
                return;

            if (cards.itfBaseProperty.ToBool((int)eCardsBaseProperty.Use))
            {
                uiLabelUse.text = DataManager.GetLanguage(760);
                uiSpriteUse.spriteName = "tibu_zhuangb";
                objButtonUnload.SetActive(true);
            }
            else
            {
                uiLabelUse.text = DataManager.GetLanguage(721);
                uiSpriteUse.spriteName = "bag_tib";
                objButtonAddEquip.SetActive(true);
            }

            UILabel uiLabelInfoTips = GuiMgr.GetComponentOnParent<UILabel>(objOtherPanel, "LabelInfoTips");
            if (uiLabelInfoTips == null)
                return;

            // Same bonus list as for equipment, but each value gets a percent sign, for example
            // "+5%".
            List<tagCradsDataPropertEffectAddtion> ListPropert;
            cards.GetArryDataPropertVal(out ListPropert);
            if (ListPropert != null)
            {
                uiLabelInfoTips.text = string.Empty;
                foreach (tagCradsDataPropertEffectAddtion Property in ListPropert)
                {
                    if (uiLabelInfoTips.text == string.Empty)
                        uiLabelInfoTips.text += Property.strName + " [ff2200]+" + Property.fVal + "%[-]";
                    else
                        uiLabelInfoTips.text += "\n" + Property.strName + " [ff2200]+" + Property.fVal + "%[-]";
                }
            }
        }
        else if (type == eCardsType.E_CARDS_BABY)
        {
            // Babies use the "Other" sub-panel with the non-team-icon head, the same layout as
            // equipment.
            GameObject objPlayerPanel = GuiMgr.GetSingel().GetPanelObj(objCards, "Player");
            GameObject objOtherPanel = GuiMgr.GetSingel().GetPanelObj(objCards, "Other");
            if (objPlayerPanel == null || objOtherPanel == null)
                return;
            objPlayerPanel.SetActive(false);
            objOtherPanel.SetActive(true);

            GameObject objButtonHeadTeamIcon = GuiMgr.GetSingel().GetPanelObj(objOtherPanel, "ButtonHeadTeamIcon");
            GameObject objButtonHeadUnTeamIcon = GuiMgr.GetSingel().GetPanelObj(objOtherPanel, "ButtonHeadUnTeamIcon");
            if (objButtonHeadTeamIcon == null || objButtonHeadUnTeamIcon == null)
                return;
            objButtonHeadTeamIcon.SetActive(false);
            objButtonHeadUnTeamIcon.SetActive(true);

            UISlider uiSliderStar = GuiMgr.GetComponentOnParent<UISlider>(objButtonHeadUnTeamIcon, "Progress BarStarLevel");
            UILabel uiLablelLv = GuiMgr.GetComponentOnParent<UILabel>(objOtherPanel, "LabelLevel");
            if (uiSliderStar == null || uiLablelLv == null)
                return;

            // A direct cast, so this branch expects the card object to be a BabyCards whenever the
            // type is E_CARDS_BABY.
            BabyCards babyCard = (BabyCards)cards;

            uiTextureHead = GuiMgr.GetComponentOnParent<UITexture>(objButtonHeadUnTeamIcon, "HeadBackground");
            if (uiTextureHead == null)
                return;

            GuiMgr.SetBabyHalfTexture(ref uiTextureHead, babyCard.itfDataProperty.ToString((int)eBabyCardsDataProperty.PIC));

            int nEvoluationTopVal = cards.itfBaseProperty.ToInt((int)eCardsBaseProperty.MAX_LEVEL);
            int nLevel = cards.GetLevel();

            uiLabelName.text = cards.itfDataProperty.ToString((int)eBabyCardsDataProperty.NAME);
            uiLabelType.text = ((int)type).ToString();
            uiSliderStar.sliderValue = cards.itfDataProperty.ToFloat((int)eBabyCardsDataProperty.STAR_LEVEL) / 5.0f;
            uiLablelLv.text = "Lv." + nLevel.ToString();

            //是否是进阶等级
            if (cards.GetLevel() != nEvoluationTopVal)
                objButtonStrengthen.SetActive(true);
            else
            {
                objButtonStrengthen.SetActive(true);
                objButtonStrengthen.GetComponent<UIImageButton>().isEnabled = false; ;
            }

            UILabel uiLabelUse = GuiMgr.GetComponentOnParent<UILabel>(objOtherPanel, "LabelUse");
            UISprite uiSpriteUse = GuiMgr.GetComponentOnParent<UISprite>(objOtherPanel, "SpriteUse");
            if (uiLabelUse == null || uiSpriteUse == null)
                return;

            if (cards.itfBaseProperty.ToBool((int)eCardsBaseProperty.Use))
            {
                uiLabelUse.text = DataManager.GetLanguage(760);
                uiSpriteUse.spriteName = "tibu_zhuangb";
                objButtonUnload.SetActive(true);
            }
            else
            {
                uiLabelUse.text = DataManager.GetLanguage(721);
                uiSpriteUse.spriteName = "bag_tib";
                objButtonAddEquip.SetActive(true);
                // Babies not in use still show the add-equip button, but it is disabled, so it
                // cannot be pressed from this entry.
                UIImageButton uiBtnAddEquip = objButtonAddEquip.GetComponent<UIImageButton>();
                if (uiBtnAddEquip != null)
                    uiBtnAddEquip.isEnabled = false;
            }

            UILabel uiLabelInfoTips = GuiMgr.GetComponentOnParent<UILabel>(objOtherPanel, "LabelInfoTips");
            if (uiLabelInfoTips == null)
                return;

            List<tagCradsDataPropertEffectAddtion> ListPropert;
            cards.GetArryDataPropertVal(out ListPropert);
            if (ListPropert != null)
            {
                uiLabelInfoTips.text = string.Empty;
                foreach (tagCradsDataPropertEffectAddtion Property in ListPropert)
                {
                    if (uiLabelInfoTips.text == string.Empty)
                        uiLabelInfoTips.text += Property.strName + " [ff2200]+" + Property.fVal + "%[-]";
                    else
                        uiLabelInfoTips.text += "\n" + Property.strName + " [ff2200]+" + Property.fVal + "%[-]";
                }
            }
        }
        else if (type == eCardsType.E_CARDS_ITEM)
        {
            // Items need the extra "Prop" sub-panel. It is shown, and both the player and the
            // other layouts are hidden.
            GameObject objPlayerPanel = GuiMgr.GetSingel().GetPanelObj(objCards, "Player");
            GameObject objOtherPanel = GuiMgr.GetSingel().GetPanelObj(objCards, "Other");
            GameObject objPropPanel = GuiMgr.GetSingel().GetPanelObj(objCards, "Prop");
            if (objPlayerPanel == null || objOtherPanel == null || objPropPanel == null)
            {
                return;
            }
            objPlayerPanel.SetActive(false);
            objPropPanel.SetActive(true);
            objOtherPanel.SetActive(false);
            
            // A direct cast to ItemCards. Everything below reads item data properties and the
            // stacked count through it.
            ItemCards itemCard = (ItemCards)cards;
            if (itemCard == null)
            {
                return;
            }

            uiTextureHead = GuiMgr.GetComponentOnParent<UITexture>(objPropPanel, "HeadBackground");
            if (uiTextureHead != null)
            {
                GuiMgr.SetPropTexture(ref uiTextureHead, itemCard.itfDataProperty.ToString((int)eItemDataProperty.PIC));
            }

            if (uiLabelName != null)
            {
                uiLabelName.text = itemCard.itfDataProperty.ToString((int)eItemDataProperty.NAME);
            }

            UILabel itemDesc = GuiMgr.GetComponentOnParent<UILabel>(objPropPanel, "LabelInfoTips");
            if (itemDesc != null)
            {
                itemDesc.text = itemCard.itfDataProperty.ToString((int)eItemDataProperty.INFO);
            }

            UILabel uiLabelHasNum = GuiMgr.GetComponentOnParent<UILabel>(objPropPanel, "LabelHasNum");
            if (uiLabelHasNum != null)
            {
                // Shows how many of this item are stacked.
                uiLabelHasNum.text = itemCard.itfOverlayNum.ToString();
            }

            UILabel uiLabelUse = GuiMgr.GetComponentOnParent<UILabel>(objButtonPropUse, "Label");
            // The item's INDEX_ID picks the caption of the use button. The four ids listed here
            // are the same ones OnPropUseClick sends to the activity panel.
            int itemId = cards.itfDataProperty.ToInt((int)eItemDataProperty.INDEX_ID);
            if (uiLabelUse != null)
            {
                if(itemId == 47001 || itemId == 47002 || itemId == 47003 || itemId == 47004)
                    uiLabelUse.text = "@{211}@"; //继续探险
                else
                    uiLabelUse.text = "@{210}@"; //使用道具
            }
            // The item branch is the only one that shows the use button, which is wired to
            // OnPropUseClick.
            objButtonPropUse.SetActive(true);
        }
    }

    /// <summary>
    /// 更新ScorllView中的指定卡牌
    /// </summary>
    public void UpdateScorllViewPanel(eCardsType type)
    {
        // Redraws entries already created, without clearing or rebuilding the scroll view. It
        // selects lists only for the player, equipment, team icon and baby types.
        GameObject objPanel = null;
        UIScorllViewEx uiScorllView = null;
        List<Cards> ListCards = null;
        if (Global.GetMainPlayer() == null)
            return;

        BagEntitySys itfBagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (itfBagSys == null)
            return;

        if (type == eCardsType.E_CARDS_PLAYER)
        {
            objPanel = m_objPlayerPanel;
            uiScorllView = m_uiScorllViewPlayer;
            ListCards = itfBagSys.itfCardsMgr.itfListPlayerCrads;
        }
        else if (type == eCardsType.E_CARDS_EQUIP)
        {
            objPanel = m_objEquipmentPanel;
            uiScorllView = m_uiScorllViewEquipment;
            ListCards = itfBagSys.itfCardsMgr.itfListEquipCrads;
        }
        else if (type == eCardsType.E_CARDS_TEAMICON)
        {
            objPanel = m_objTeamLogoPanel;
            uiScorllView = m_uiScorllViewTeamLogo;
            ListCards = itfBagSys.itfCardsMgr.itfListTeamIconCrads;
        }
        else if (type == eCardsType.E_CARDS_BABY)
        {
            objPanel = m_objBabyPanel;
            uiScorllView = m_uiScorllViewBaby;
            ListCards = itfBagSys.itfCardsMgr.itfListBabyCrads;
        }

        // Entries are found by the same "<type>Cards<n>" names that AddPlayerCards gives them,
        // counting from 1 in list order.
        int nIndex = 1;
        string strGameObject = string.Empty;

        // Each card is paired with the entry name for the current count. The count moves on only
        // after an entry is found and redrawn.
        foreach (Cards sCards in ListCards)
        {
            strGameObject = type.ToString() + "Cards" + nIndex.ToString();
            GameObject itfObj = GuiMgr.GetSingel().GetPanelObj(objPanel, strGameObject);
            if (itfObj != null)
            {
                UpdataCardsPropert(sCards, type, itfObj);
                nIndex++;
            }
        }
    }
    /// <summary>
    /// 添加卡牌条目显示
    /// </summary>
    /// <param name="cards">卡牌数据</param>
    /// <param name="type">类型</param>
    /// <param name="nIndex">当前下标</param>
    private void AddPlayerCards(Cards cards, eCardsType type, int nIndex, UIScorllViewEx uiScorllView)
    {
        // A null card adds nothing and leaves no gap in the page structure.
        if (cards != null)
        {
            //创建GridPage
            GameObject objPage = null;
            // The 1-based entry number gives the 1-based page. With 6 per page, entries 1 to 6 are
            // page 1 and entries 7 to 12 are page 2, for example (7 - 1) / 6 + 1 = 2.
            int nPageTitelIndex = ((nIndex -1) / m_nMaxNumOfPage) + 1;
            string strPageTitel = type.ToString() + "CardsPage" + nPageTitelIndex.ToString();

            // A new page is created at the first entry of each page: 1, 7, 13 and so on, since 7 %
            // 6 == 1. This test matches those entries only while m_nMaxNumOfPage is above 1.
            if(nIndex % m_nMaxNumOfPage == 1)
            {
                objPage = GameObject.Instantiate(m_objPageTemp) as GameObject;
                objPage.name = strPageTitel;
                objPage.SetActive(true);
                uiScorllView.AddItem(objPage);
            }
          
            // Later entries on a page find the page already created under the scroll view by its
            // name, for example "E_CARDS_EQUIPCardsPage2".
            if (objPage == null)
                objPage = GuiMgr.GetSingel().GetPanelObj(uiScorllView.gameObject, strPageTitel);

            // The page's transparent sprite is passed to the scroll view with the callback.
            // Without it the entry is never set up.
            UISprite uiSprite = GuiMgr.GetComponentOnParent<UISprite>(objPage, "Sprite (transparent)");
            if (uiSprite == null)
                return;

            //初始化处理Page对应下的Itmen
            OnPageItemCallFuc objItemCallFuc = () =>
            {
                // The entry is not created here. This lambda captures the card, type, number and
                // page, and the scroll view calls it later to build the entry.
                GameObject objItem = GameObject.Instantiate(m_objItemTemp) as GameObject;
                if (objItem != null)
                {
                    // This name is the key that OnCardsChangeEvent and UpdateScorllViewPanel
                    // search for, so it must keep the "<type>Cards<n>" form.
                    string strItemTitelType = type.ToString() + "Cards" + nIndex.ToString();               
                    objItem.name = strItemTitelType;
                    objItem.SetActive(true);

                    UIGridEx uiGrid = GuiMgr.GetComponentOnParent<UIGridEx>(objPage, "GridPage");
                    if (uiGrid != null)
                    {
                        // The clone is reparented into the page grid and its scale reset to 1.
                        // Setting repositionNow asks the grid to lay out its children again.
                        objItem.transform.parent = uiGrid.gameObject.transform;
                        objItem.transform.localScale = Vector3.one;
                        uiGrid.repositionNow = true;
                        
                    }
                    // Fills the new entry with the card's data and the buttons for its type right
                    // after it is created.
                    UpdataCardsPropert(cards, type, objItem);
                }
            };
            // Registers the callback for this page. Every card on a page adds its own callback for
            // the same page object.
            uiScorllView.AddPageItemCallFuc(objPage, ref uiSprite, objItemCallFuc);
        }
    }
    /// <summary>
    /// 启动,关闭Panel视图
    /// </summary>
    /// <param name="type"></param>
    /// <param name="bShow"></param>
    public void ShowPanel(eCardsType type, bool bShow)
    {
        // Shows or hides the tab object for the type, then on the first show builds that tab's
        // scroll view and sets its flag.
        if (type == eCardsType.E_CARDS_PLAYER)
        {
            if (m_objPlayerPanel != null)
                m_objPlayerPanel.SetActive(bShow);
        }
        else if (type == eCardsType.E_CARDS_EQUIP)
        {
            if (m_objEquipmentPanel != null)
                m_objEquipmentPanel.SetActive(bShow);
        }
        else if (type == eCardsType.E_CARDS_TEAMICON)
        {
            if (m_objTeamLogoPanel != null)
                m_objTeamLogoPanel.SetActive(bShow);
        }
        else if (type == eCardsType.E_CARDS_BABY)
        {
            if (m_objBabyPanel != null)
                m_objBabyPanel.SetActive(bShow);
        }
        else if (type == eCardsType.E_CARDS_ITEM)
        {
            if (m_objBabyPanel != null)
                m_objPropPanel.SetActive(bShow);
        }
        // Indexes the flag array by the type's numeric value, so the array must exist before any
        // tab is shown. InitPanel makes sure of this.
        if (bShow && !m_bInitRestryPanel[(int)type])
        {
            RestScorllViewPanel(type);
            m_bInitRestryPanel[(int)type] = true;
        }

    }
    /// <summary>
    /// 点击Titel
    /// </summary>
    private void OnBtnTitelClick(GameObject objBtn)
    {
        // A second click on the title that is already selected does nothing, so the tab is not
        // redrawn.
        if (m_objBtnLastSelectTitel != null && m_objBtnLastSelectTitel == objBtn)
            return;

        // All five tabs are hidden first, so only the tab named by the clicked title is left
        // visible.
        ShowPanel(eCardsType.E_CARDS_BABY, false);
        ShowPanel(eCardsType.E_CARDS_EQUIP, false);
        ShowPanel(eCardsType.E_CARDS_TEAMICON, false);
        ShowPanel(eCardsType.E_CARDS_PLAYER, false);
        ShowPanel(eCardsType.E_CARDS_ITEM, false);

        // Each title button holds its tab's numeric type in its own "LabelType" child. Parsing
        // that text chooses which tab to show.
        UILabel uiLabelType = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelType");
        if (uiLabelType != null)
        {
            ShowPanel((eCardsType)(byte)int.Parse(uiLabelType.text), true);          
        }

        // The previous title gets its "Background" child back, and the new title's background is
        // hidden. The selection is shown by the missing background.
        if (m_objBtnLastSelectTitel != null)
        {
            GameObject objBackground = GuiMgr.GetSingel().GetPanelObj(m_objBtnLastSelectTitel, "Background");
            if (objBackground != null)
                objBackground.SetActive(true);
        }
        GameObject objBackgroundCur = GuiMgr.GetSingel().GetPanelObj(objBtn, "Background");
        if (objBackgroundCur != null)
            objBackgroundCur.SetActive(false);

        // Remembers the clicked title for the next repeat-click check and background swap.
        m_objBtnLastSelectTitel = objBtn;

    }

    public void ClickBtnTitel(eCardsType cardsType)
    {
        // Title buttons are named with the type's numeric value appended. For example, a type
        // whose value is 2 looks up "Image ButtonTitel2".
        GameObject objTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonTitel" + (uint)cardsType);
        if (objTemp != null)
            OnBtnTitelClick(objTemp);
    }


    //***************************************响应事件*************************************

    /// <summary>
    /// 接收卡牌属性改变事件 5(可上阵数量) 6(已上阵数量)   2(卡牌星级) 7(卡牌阶值)
    /// </summary>
    /// <param name="baseEvent"></param>
    public void OnCardsBasePropertChangeEvent(tagBaseEvent baseEvent)
    {
        tagEntityCardsBasePropertyChangeEvent CardsBasePropertyChange = baseEvent as tagEntityCardsBasePropertyChangeEvent;
        if (CardsBasePropertyChange != null)
        {
            // Only base properties 5, 6, 2, 3 and 7 trigger a refresh (state, use, exp, level and
            // max level). Other property changes do not redraw the tab.
            if (CardsBasePropertyChange.uProperty == 5 ||
                CardsBasePropertyChange.uProperty == 6 ||
                CardsBasePropertyChange.uProperty == 2 ||
                CardsBasePropertyChange.uProperty == 3 ||
                CardsBasePropertyChange.uProperty == 7)
            {
                // The event carries the card type, and only that tab's entries are redrawn in
                // place.
                UpdateScorllViewPanel(CardsBasePropertyChange.cardsType);
            }
        }
    }
    /// <summary>
    /// 接收卡牌条目增加成功消息
    /// </summary>
    /// <param name="baseEvent"></param>
    public void OnCardsOnAddMsgEndEvent(tagBaseEvent baseEvent)
    {
        // Card additions can involve several types. Each type listed in the event has its whole
        // tab rebuilt, which also renumbers its entries.
        tagEntityCardsOnAddMsgEndEvent itfEvent = baseEvent as tagEntityCardsOnAddMsgEndEvent;
        if (itfEvent != null && itfEvent.listCardsType != null)
        {
            foreach (eCardsType eType in itfEvent.listCardsType)
            {
                RestScorllViewPanel(eType);
            }
        }
    }
    /// <summary>
    /// 接收卡牌条目移除成功消息
    /// </summary>
    /// <param name="baseEvent"></param>
    public void OnCardsOnDelMsgEndEvent(tagBaseEvent baseEvent)
    {
        // Removals rebuild each listed tab, so entry numbers and names close up after a card is
        // gone.
        tagEntityCardsOnDestroyMsgEndEvent itfEvent = baseEvent as tagEntityCardsOnDestroyMsgEndEvent;
        if (itfEvent != null && itfEvent.listCardsType != null)
        {
            foreach (eCardsType eType in itfEvent.listCardsType)
            {
                RestScorllViewPanel(eType);
            }
        }              
    }
    //***************************************按键回调*************************************
    /// <summary>
    /// 更新卡牌数据库返回
    /// </summary>
    /// <param name="baseEvent"></param>
    private void OnAddItemNumEvent(tagBaseEvent baseEvent)
    {
        // Any change in item count rebuilds the whole item tab, which reapplies the item filter
        // and the stacked counts.
        tagEntityCardsDelItemNumEvent itfEvent = baseEvent as tagEntityCardsDelItemNumEvent;
        if (itfEvent != null)
        {
            RestScorllViewPanel(eCardsType.E_CARDS_ITEM);
        }
    }

    /// <summary>
    /// 返回主界面
    /// </summary>
    public void OnMianPageBtnClick()
    {
        // Shows the main screen and hides the bag.
        GuiMgr.GetSingel().ShowPanelObj("MainAnchor", true);
        GuiMgr.GetSingel().ShowPanelObj("BagAnchor", false, true);
    }
    /// <summary>
    /// 强化按钮
    /// </summary>
    public void OnBtnStrengthenClick(GameObject objBtn)
    {
        // Strengthen, advance, decompose and unload buttons are direct children of an entry, so
        // the GUID and type labels are found under the button's parent.
        if (Global.GetMainPlayer() != null)
        {
            UILabel uiLabelGUID = GuiMgr.GetComponentOnParent<UILabel>(objBtn.transform.parent.gameObject, "LabelGUID");
            if (uiLabelGUID == null)
                return;
            UILabel uiLabelType = GuiMgr.GetComponentOnParent<UILabel>(objBtn.transform.parent.gameObject, "LabelType");
            if (uiLabelType == null)
                return;
 
            StrengthenEntitySys itfStrengthenSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_STRENGTHEN) as StrengthenEntitySys;
            if (itfStrengthenSys == null)
                return;
            BagEntitySys itfBagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
            if (itfBagSys == null)
                return;
            
            // The card is found by the numeric type parsed from LabelType and the GUID from
            // LabelGUID. If no card is found, nothing opens.
            Cards cards = itfBagSys.itfCardsMgr.GetCards((eCardsType)(byte)int.Parse(uiLabelType.text),uiLabelGUID.text);
            if(cards != null)
            {
                // "BagAnchor" is passed so that the strengthen screen knows which screen it was
                // opened from.
                itfStrengthenSys.ShowStrengthenPanel(true, cards, "BagAnchor");
            }
        }
    }
    /// <summary>
    /// 进阶界面
    /// </summary>
    /// <param name="objBtn"></param>
    public void OnAdvancedBtnClick(GameObject objBtn)
    {
        // Same lookup as the strengthen button, but it opens the advance screen for the card with
        // the bag as the calling screen.
        if (Global.GetMainPlayer() != null)
        {
            UILabel uiLabelGUID = GuiMgr.GetComponentOnParent<UILabel>(objBtn.transform.parent.gameObject, "LabelGUID");
            if (uiLabelGUID == null)
                return;
            UILabel uiLabelType = GuiMgr.GetComponentOnParent<UILabel>(objBtn.transform.parent.gameObject, "LabelType");
            if (uiLabelType == null)
                return;

            AdvancedEntitySys itfAdvancedSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ADVANCED) as AdvancedEntitySys;
            if (itfAdvancedSys == null)
                return;
            BagEntitySys itfBagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
            if (itfBagSys == null)
                return;

            Cards cards = itfBagSys.itfCardsMgr.GetCards((eCardsType)(byte)int.Parse(uiLabelType.text), uiLabelGUID.text);
            if (cards != null)
            {
                itfAdvancedSys.ShowAdvancedPanel(true, cards, "BagAnchor");
            }
        }
    }
    /// <summary>
    /// 头像按键
    /// </summary>
    /// <param name="objBtn"></param>
    public void OnItemHeadBtnClick(GameObject objBtn)
    {
        if (Global.GetMainPlayer() != null)
        {
            // The head button sits one level deeper, so the entry's labels are found under its
            // grandparent.
            UILabel uiLabelGUID = GuiMgr.GetComponentOnParent<UILabel>(objBtn.transform.parent.parent.gameObject, "LabelGUID");
            if (uiLabelGUID == null)
                return;

            UILabel uiLabelType = GuiMgr.GetComponentOnParent<UILabel>(objBtn.transform.parent.parent.gameObject, "LabelType");
            if (uiLabelType == null)
                return;

            BagEntitySys itfBagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
            if (itfBagSys == null)
                return;

            Cards cards = itfBagSys.itfCardsMgr.GetCards((eCardsType)(byte)int.Parse(uiLabelType.text), uiLabelGUID.text);
            if (cards != null)
            {
                // Hides the bag and shows the big-card screen, telling that screen the bag is the
                // screen it was opened from.
                GuiMgr.GetSingel().ShowPanelObj("BagAnchor", false, false);

                GameObject objBigCardAnchor = GuiMgr.GetSingel().ShowPanelObj("BigCardAnchor", true);
                if (objBigCardAnchor != null)
                {
                    BigCardPanel itfBigCards = GuiMgr.GetComponentOnParent<BigCardPanel>(objBigCardAnchor, "BigCardPanel");
                    if (itfBigCards != null)
                    {
                        itfBigCards.itfStrOpenedPanel = "BagAnchor";
                        // ChangeCurrentElement is passed as the selection callback, and the open
                        // event is E_VBPO_EVENT_NONE.
                        itfBigCards.InitPanel(cards, (eCardsType)(byte)int.Parse(uiLabelType.text), ChangeCurrentElement, eVirtualBagPanelOpenEvent.E_VBPO_EVENT_NONE);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Callback for the big-card screen. It only writes both GUIDs to the error log.
    /// </summary>
    public void ChangeCurrentElement(string srcGuid, string desGuid, eVirtualBagPanelOpenEvent oepnEvent)
    {
        Debug.LogError(srcGuid + "===========>>>>>>>>>>>" + desGuid);
    }
    /// <summary>
    /// 替补按钮事件
    /// </summary>
    /// <param name="objBtn"></param>
    public void OnSubstituteBtnClick(GameObject objBtn)
    {
        if (Global.GetMainPlayer() != null)
        {
            // The substitute button is two levels below the entry, like the head button, and only
            // the GUID label is read.
            UILabel uiLabelGUID = GuiMgr.GetComponentOnParent<UILabel>(objBtn.transform.parent.parent.gameObject, "LabelGUID");
            if (uiLabelGUID == null)
                return;

            string strGUID = uiLabelGUID.text;

            TeamEntitySys itfTeamSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAM) as TeamEntitySys;
            if (itfTeamSys == null)
                return;
            BagEntitySys itfBagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
            if (itfBagSys == null)
                return;

            // The bag adds a substitute only when isSubstitutePlayerNotFullTemp allows it.
            // Otherwise it goes straight to the team-screen check below.
            if (itfTeamSys.isSubstitutePlayerNotFullTemp())
            {
                //球员是否已经在替补，先上替补
                Cards sCards = itfBagSys.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, strGUID);
                if (sCards == null)
                    return;

                //球员ID
                int nSid = sCards.itfDataProperty.ToInt((int)ePlayerCardsDataProperty.INDEX_ID);
                // Players matched by INDEX_ID are refused with a one-button message box: first
                // when already in play, then when already a substitute.
                if (itfTeamSys.IsPlayOnSid(nSid))
                {
                    UIMessageBox.GetSingel().Show("@{754}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                    return;
                }
                if (itfTeamSys.IsSubPlayOnSid(nSid))
                {
                    UIMessageBox.GetSingel().Show("@{685}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                    return;
                }
                // Passes the entry's GUID to the team system.
                itfTeamSys.AddSubstitutePlayer(strGUID);
            }

            // Runs whether or not a substitute was added. When the flag was set, the screen
            // switches from bag to team and the flag is cleared.
            if(m_bNeedShowTeamPanel)
            {
                m_bNeedShowTeamPanel = false;
                GuiMgr.GetSingel().ShowPanelObj("BagAnchor", false, true);
                GuiMgr.GetSingel().ShowPanelObj("TeamAnchor", true);
            }
                     
        }
    }
    /// <summary>
    /// 卸载按钮
    /// </summary>
    /// <param name="objBtn"></param>
    public void OnUnloadBtnClick(GameObject objBtn)
    {
        if (Global.GetMainPlayer() != null)
        {
            // Dispatches on the entry's numeric type: players leave the substitutes, equipment and
            // team icons are removed by the bag system, and other types do nothing.
            UILabel uiLabelType = GuiMgr.GetComponentOnParent<UILabel>(objBtn.transform.parent.gameObject, "LabelType");
            if (uiLabelType == null)
                return;

            UILabel uiLabelGUID = GuiMgr.GetComponentOnParent<UILabel>(objBtn.transform.parent.gameObject, "LabelGUID");
            if (uiLabelGUID == null)
                return;

            string strGUID = uiLabelGUID.text;

            //是否是替补
            if (int.Parse(uiLabelType.text) == (int)eCardsType.E_CARDS_PLAYER)
            {
                // Removing a player from the substitutes goes through the team system by GUID. The
                // team-screen switch is then consumed as in the substitute handler.
                TeamEntitySys itfTeamSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAM) as TeamEntitySys;
                if (itfTeamSys == null)
                    return;
                itfTeamSys.DeleteSubstitutePlayer(strGUID);

                if (m_bNeedShowTeamPanel)
                {
                    m_bNeedShowTeamPanel = false;
                    GuiMgr.GetSingel().ShowPanelObj("BagAnchor", false, true);
                    GuiMgr.GetSingel().ShowPanelObj("TeamAnchor", true);
                }
            }
            //是否是装备
            else if (int.Parse(uiLabelType.text) == (int)eCardsType.E_CARDS_EQUIP)
            {
                // Equipment is removed through the bag system by GUID. The one-time return to the
                // team screen then follows.
                BagEntitySys itfBagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
                if (itfBagSys == null)
                    return;
                itfBagSys.DeleteEquipment(strGUID);

                if (m_bNeedShowTeamPanel)
                {
                    m_bNeedShowTeamPanel = false;
                    GuiMgr.GetSingel().ShowPanelObj("BagAnchor", false, true);
                    GuiMgr.GetSingel().ShowPanelObj("TeamAnchor", true);
                }

            }
            //队徽
            else if (int.Parse(uiLabelType.text) == (int)eCardsType.E_CARDS_TEAMICON)
            {
                // Team icons are removed like equipment, through their own bag call, with the same
                // one-time team-screen switch.
                BagEntitySys itfBagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
                if (itfBagSys == null)
                    return;
                itfBagSys.DeleteTeamIcon(strGUID);

                if (m_bNeedShowTeamPanel)
                {
                    m_bNeedShowTeamPanel = false;
                    GuiMgr.GetSingel().ShowPanelObj("BagAnchor", false, true);
                    GuiMgr.GetSingel().ShowPanelObj("TeamAnchor", true);
                }

            }
        }
    }
    /// <summary>
    /// 更换球员带还宝贝
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="isUse"></param>
    private void SendBabyGuidToBabyPanel(string guid, bool isUse)
    {
        // Shows the baby screen and hides the bag before passing the baby's GUID and use flag to
        // the baby system. Without that system only the screen switch happens.
        GuiMgr.GetSingel().ShowPanelObj("BabyCheerleaderAnchor", true, false);
        GameObject obj = GuiMgr.GetSingel().ShowPanelObj("BagAnchor", false, true);
        BabyEntitySys baby = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BABY) as BabyEntitySys;
        if (baby == null)
        {
            return;
        }
        baby.ChangBabyItemUseCard(guid, isUse);
    }
    //Equ->Player 事件函数绑定 目前只支持'装备'和'队徽'
    public void OnAddEquipBtnClick(GameObject objBtn)
    {
        // The add-equip button is two levels below the entry. It opens a card picker over the
        // player list, and the choice comes back through OnEQ2PlayerSelectedCallBack.
        if (Global.GetMainPlayer() != null)
        {
            UILabel uiLabelType = GuiMgr.GetComponentOnParent<UILabel>(objBtn.transform.parent.parent.gameObject, "LabelType");
            if (uiLabelType == null)
                return;
            // The type is parsed from LabelType through a byte cast, and E_CARDS_NONE or anything
            // below it is rejected.
            eCardsType eType = (eCardsType)(Byte)int.Parse(uiLabelType.text);
            if (eType <= eCardsType.E_CARDS_NONE || eType > eCardsType.E_CARDS_MAX)
                return;

            UILabel objLabel = GuiMgr.GetComponentOnParent<UILabel>(objBtn.transform.parent.parent.gameObject, "LabelGUID");
            if (objLabel == null)
                return;
            string strEqGuID = objLabel.text;

            // The picker screen is shown before its panel component is looked up from the root. If
            // no component is found, the bag stays visible.
            GameObject objTemp = GuiMgr.GetSingel().ShowPanelObj("VirtualBagAnchor", true);
            VirtualBagPanel itfVitualBagPanl = GuiMgr.GetComponentOnRoot<VirtualBagPanel>("VirtualBagPanel");
            if (itfVitualBagPanl != null)
            {
                string sParantAnchor = "BagAnchor";
                // The entry GUID is passed to the picker, except that the text "-1" is passed as
                // "1".
                string midParantGuid = strEqGuID;
                if (midParantGuid.CompareTo("-1") == 0)
                    midParantGuid = "1";
                // Team icons and equipment get their own open events. Any other type, such as a
                // baby, opens the picker with E_VBPO_EVENT_NONE, which the callback ignores.
                eVirtualBagPanelOpenEvent eOpenEvent = eVirtualBagPanelOpenEvent.E_VBPO_EVENT_NONE;
                if (eType == eCardsType.E_CARDS_TEAMICON)
                {
                    eOpenEvent = eVirtualBagPanelOpenEvent.E_VBPO_EVENT_TEAMICON_USE_PLAYER;
                }
                else if (eType == eCardsType.E_CARDS_EQUIP)
                {
                    eOpenEvent = eVirtualBagPanelOpenEvent.E_VBPO_EVENT_EQUIP_USE_PLAYER;
                }
                // The picker lists player cards. It gets the bag as the screen it was opened from,
                // and this class's callback for the selection.
                itfVitualBagPanl.ShowVirtualBagPanel(sParantAnchor, eCardsType.E_CARDS_PLAYER, eOpenEvent, OnEQ2PlayerSelectedCallBack, midParantGuid);
                GuiMgr.GetSingel().ShowPanelObj("BagAnchor", false, false);
            }  
        }
    }
    /// <summary>
    /// srcGuid is passed to the add call and desGuid is set as the clicked player first, so the add
    /// applies to that player. Open events other than equipment and team icon do nothing.
    /// </summary>
    private void OnEQ2PlayerSelectedCallBack(string srcGuid, string desGuid, eVirtualBagPanelOpenEvent openEvent)
    {
        BagEntitySys itfBagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (itfBagSys == null)
            return;

        if (openEvent == eVirtualBagPanelOpenEvent.E_VBPO_EVENT_EQUIP_USE_PLAYER)
        {
            itfBagSys.SetClickPlayerGuid(desGuid);
            itfBagSys.AddEquipment(srcGuid);
        }
        else if (openEvent == eVirtualBagPanelOpenEvent.E_VBPO_EVENT_TEAMICON_USE_PLAYER)
        {
            itfBagSys.SetClickPlayerGuid(desGuid);
            itfBagSys.AddTeamIcon(srcGuid);
        }
    }

    //响应按钮事件:分解按钮
    public void OnDecomposeClick(GameObject btn)
    {
        // Resolves the entry's card and remembers its type and GUID in fields, because the confirm
        // dialog answers later through OnDecomposeCallBack.
        BagEntitySys itfBagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (itfBagSys == null)
            return;

        UILabel uiLabelGUID = GuiMgr.GetComponentOnParent<UILabel>(btn.transform.parent.gameObject, "LabelGUID");
        UILabel uiLabelType = GuiMgr.GetComponentOnParent<UILabel>(btn.transform.parent.gameObject, "LabelType");
        if (uiLabelGUID == null || uiLabelType == null)
            return;

        // The type comes back from LabelType, where UpdataCardsPropert wrote the enum's numeric
        // value.
        eCardsType eType = (eCardsType)(byte)int.Parse(uiLabelType.text);
        Cards cards = itfBagSys.itfCardsMgr.GetCards(eType, uiLabelGUID.text);

        //计算分解属性
        m_DecomposeCardType = eType;
        m_DecomposeGUID = uiLabelGUID.text;
        // The decompose rule is looked up by star level for players and by 0 for the other types,
        // together with the card type.
        int nSid = 0;
        if (eType == eCardsType.E_CARDS_PLAYER)
            nSid = cards.itfDataProperty.ToInt((int)ePlayerCardsDataProperty.STAR_LEVEL);
       
        // When a rule exists, its description and another value read from it are shown in the
        // decompose dialog. Without a rule no dialog opens, but the fields are still overwritten.
        Property decomposeRule = itfBagSys.GetDecomposeRule(nSid, eType);
        if (decomposeRule != null)
        {
            string strModel = decomposeRule.ToString((int)eCardDecomposeRule.CARD_DECOMPOSE_DESCRIPTION);
            string strRand = decomposeRule.ToString((int)eCardDecomposeRule.CARD_DECOMPOSE_CHIPIC);
            UIMessageBox.GetSingel().ShowCardDecompose("@{560}@", strModel, strRand, OnDecomposeCallBack);
        }
    }
    
    /// <summary>
    /// Runs when the decompose dialog closes. Only a confirm sends the request, using the type and
    /// GUID saved by the last OnDecomposeClick.
    /// </summary>
    private void OnDecomposeCallBack(bool bSubmit)
    {
        if (bSubmit == true)
        {
            BagEntitySys itfBagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
            if (itfBagSys == null)
                return;

            //进行分解
            itfBagSys.SubmitDecomposeMessage(m_DecomposeCardType, m_DecomposeGUID);
        }
    }
    /// <summary>
    /// 重新连接回调函数
    /// </summary>
    public override void OnReConnection()
    {
        // Does nothing before the first InitPanel has created the flag array.
        if (m_bInitRestryPanel == null)
            return;
        // Marks every tab as not built, so each tab other than the first-shown one is rebuilt from
        // fresh bag data the next time ShowPanel opens it.
        Array.Clear(m_bInitRestryPanel, 0, m_bInitRestryPanel.Length);
        RestScorllViewPanel(itfFirstShowPlaneType);
        m_bInitRestryPanel[(int)itfFirstShowPlaneType] = true;
        // If this title is already the selected one, OnBtnTitelClick returns early and the tab's
        // current visibility is kept.
        ClickBtnTitel(itfFirstShowPlaneType);
    }
    /// <summary>
    /// 进入主界面时,打开道具
    /// </summary>
    public override void OpenTitel(int nTitelIndex)
    {
        // Only records the type through a byte cast. It takes effect the next time InitPanel or
        // OnReConnection reads itfFirstShowPlaneType.
        m_firstShowPlaneType = (eCardsType)(byte)nTitelIndex;
    }

    //道具使用按钮
    private void OnPropUseClick(GameObject btn)
    {
        // The item entry's LabelGUID text is parsed as an integer item id. The four listed ids
        // open the activity screen at its title 2.
        UILabel pItemId = GuiMgr.GetComponentOnParent<UILabel>(btn.transform.parent.gameObject, "LabelGUID");
        if (pItemId == null)
            return;
        BagEntitySys itfBagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (itfBagSys == null)
            return;
        int itemId = int.Parse(pItemId.text);
        if(itemId == 47001 || itemId == 47002 || itemId == 47003 || itemId == 47004) //进入探险
        {
            GuiMgr.GetSingel().JumpToPanel("ActivityAnchor");
            BasePanel panel = GuiMgr.GetSingel().GetBasePanelOnList("ActivityAnchor");
            if(panel != null)
            {
                panel.OpenTitel(2);
            }
        }
        else if(itemId == 46003)    // 极限助跑
        {
            // Id 46003 opens the advance screen for the first player card in the bag, with the bag
            // as the calling screen.
            AdvancedEntitySys itfAdvancedSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ADVANCED) as AdvancedEntitySys;
            if (itfAdvancedSys == null)
                return;

            Cards cards = itfBagSys.itfCardsMgr.itfListPlayerCrads[0];
            if (cards != null)
            {
                itfAdvancedSys.ShowAdvancedPanel(true, cards, "BagAnchor");
            }
        }
        else
        {
            // Any other item is used once by sending its label text and a count of 1 to the bag
            // system.
            itfBagSys.UseItem(pItemId.text, 1);
        }
    }

    /// <summary>
    /// 分解转换
    /// </summary>
    /// <param name="btn"></param>
    public void OnBtnDisintegration(GameObject btn)
    {
        // Hides the bag, opens the disintegration screen, and sets it to player cards with the bag
        // as the screen to return to.
        GuiMgr.GetSingel().ShowPanelObj("BagAnchor", false, true);

        //进入分解转换界面
        GameObject obj = GuiMgr.GetSingel().ShowPanelObj("DisintegrationAnchor", true);
        DisintegrationPanel Disintegration = GuiMgr.GetComponentOnParent<DisintegrationPanel>(obj, "DisintegrationPanel");
        if (Disintegration != null)
        {
            Disintegration.itfCardsType = eCardsType.E_CARDS_PLAYER;
            Disintegration.itfStrLastOpenPanelName = "BagAnchor";
        }
    }
}
