/*
 * Drives a Unity team-spirit panel. It waits for a global title-open event, then runs a coroutine
 * that subscribes to the main player's card and property events, caches widgets, and either
 * requests initial data from TeamSpiritMatchEntitySys or rebuilds the list from that system's
 * itfTeamSpiritInfor. RestScorllViewPanel is the central refresh: it clears the scroll view,
 * groups entries into pages of m_nMaxNumOfPage, and defers each row to a page callback that fills
 * it through UpdateIttemProperty. Button handlers read ids back out of labels and send requests to
 * the system. Their result callbacks find rows by the name "TeamScriptItem" plus a 1-based index.
 * The text of the "LabelAvoidsTime" label doubles as avoid-battle state, with "00:00:00" meaning
 * no avoid time is running.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

//团队魔魂界面
public class TeamSpiritPanel : BasePanel
{
    /// <summary>
    /// Scroll view that RestScorllViewPanel clears and refills. It is looked up once by
    /// InitPanelWidget and reused afterwards.
    /// </summary>
    private UIScorllViewEx m_uiScorllViewHome;
    /// <summary>
    /// Template cloned once per page. AddTeamSpiritItem returns without adding a row when it is
    /// null on a page's first entry.
    /// </summary>
    private GameObject     m_objPageTemp;
    /// <summary>
    /// Template cloned for every row inside the deferred page callback built in AddTeamSpiritItem.
    /// </summary>
    private GameObject     m_objItemTemp;
    /// <summary>
    /// Home view, shown and hidden opposite m_objFragmentPanel by OnSelectBtnClick and
    /// OnReturnBtnClick.
    /// </summary>
    private GameObject     m_objTeamScriptMainPanel;
    /// <summary>
    /// Fragment view listing battle players. OnReConnection also checks whether it is active to
    /// decide whether to refresh the player slots.
    /// </summary>
    private GameObject     m_objFragmentPanel;
    private GameObject     m_objSelectPlayer;
    /// <summary>
    /// Button clicked in OnBattleBtnClick, kept so IsBattleCallBack can read the player id from it
    /// after the confirm box closes.
    /// </summary>
    private GameObject     m_objBattlePlayer;

    /// <summary>
    /// Shows the main player's POWER and POWER_MAX as "POWER/POWER_MAX". It is rewritten by
    /// InitPanelWidget, MainPlayerPropertChange and OnReturnBtnClick.
    /// </summary>
    public UILabel m_labelVitalityNum;
    /// <summary>
    /// Rows per page. AddTeamSpiritItem uses it both to compute a row's page number and to decide
    /// when a new page must be cloned.
    /// </summary>
    static int     m_nMaxNumOfPage = 4;

    //初始化
    void Start()
    {
        // Shrinks the panel to near zero so half-built widgets are not seen. Initialization
        // restores scale 1 as its last step.
        gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        // Setup is deferred until the global title-open event arrives, so nothing else is
        // initialised here.
        Global.GetSingel().eventSrv.SubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, new tagEventData.CallBackFuntion(OnMainBgPanelOpenTitel));
    }

    private void OnMainBgPanelOpenTitel(tagBaseEvent baseEvent)
    {
        // Unsubscribes at once so the coroutine starts only once per subscription. A fresh
        // delegate can remove the old one because C# delegates compare equal by target and method.
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, new tagEventData.CallBackFuntion(OnMainBgPanelOpenTitel));
        // Started on GameMainObj instead of this component, so the coroutine is owned by that
        // object rather than by this panel.
        GameMainObj.GetSingel().StartCoroutine(Initialization());
    }

    private IEnumerator Initialization()
    {
        // Waits one frame before doing any setup.
        yield return null;
        // Unity's overloaded equality makes "this != null" false once the panel has been destroyed
        // during the frame wait. A missing main player only skips the subscriptions, not the rest
        // of the setup.
        if (this != null && Global.GetMainPlayer() != null)
        {
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ADD_ITEM_NUM, OnTeamIconFragmentCardsAddEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_DEL_ITEM_NUM, OnTeamIconFragmentCardsDelEvent);    
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ADD, OnTeamIconCardsAddEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_PROPERTYCHANGE, MainPlayerPropertChange);
        }

        // The same event object is fired for both the begin and end notifications, bracketing the
        // widget setup.
        tagGuiInitEvent eventInit = new tagGuiInitEvent();
        eventInit.objWidget      = gameObject;
        eventInit.strWidgetName  = gameObject.name;
        GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_INIT_BEGIN, eventInit);
        
        InitTemp();
        InitPanelWidget();

        // Before the system's data has loaded, only the init request is sent and the list is not
        // built here. When the data is already loaded, the list is rebuilt right away from the
        // cached entries.
        TeamSpiritMatchEntitySys teamSpiritSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAMSPIRIT) as TeamSpiritMatchEntitySys;
        if (teamSpiritSys != null)
        {
            if (!teamSpiritSys.m_bInitFlag)
            {
                teamSpiritSys.SendInitTeamSpiritMsg();
            }
            else
            {
                //重置界面
                RestScorllViewPanel();
            }
        }
        

        GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_INIT_END, eventInit);
        gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }



    // Update is called once per frame
    void Update()
    {
    }

    void OnDestroy()
    {
        // Main-player events are removed under the same null check used when they were added.
        if (Global.GetMainPlayer() != null)
        {
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ADD_ITEM_NUM, OnTeamIconFragmentCardsAddEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_DEL_ITEM_NUM, OnTeamIconFragmentCardsDelEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ADD, OnTeamIconCardsAddEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_PROPERTYCHANGE, MainPlayerPropertChange);
        }

        // The global subscription is removed here too, covering the case where the panel is
        // destroyed before the title-open event ever fired.
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, new tagEventData.CallBackFuntion(OnMainBgPanelOpenTitel));
    }

    /// <summary>
    /// Runs on any main-player property change and re-reads both power values, not just the one
    /// that changed.
    /// </summary>
    private void MainPlayerPropertChange(tagBaseEvent baseEvent)
    {
        if (m_labelVitalityNum != null)
        {
            m_labelVitalityNum.text = Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.POWER) + "/" + Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.POWER_MAX);
        }
    }
	//增加碎片的回调函数
	public void OnTeamIconFragmentCardsAddEvent(tagBaseEvent baseEvent)
	{
		// Events of any other runtime type fail the cast and are ignored.
		tagEntityCardsAddItemNumEvent castEvent = baseEvent as tagEntityCardsAddItemNumEvent;
		if(castEvent != null)
		{
			ItemCards cards = castEvent.cardsItem;
			// Rebuilds only for cards whose CardsType property is 5 and whose TYPE data property
			// is 2. Other added cards leave the list untouched.
			if ((byte)cards.itfBaseProperty.ToInt((uint)eCardsBaseProperty.CardsType) == 5)
			{
				if (cards.itfDataProperty.ToInt((uint)eItemDataProperty.TYPE) == 2)
				{
					RestScorllViewPanel();
				}
			}
		}
	}
    //删除碎片的回调函数
    public void OnTeamIconFragmentCardsDelEvent(tagBaseEvent baseEvent)
    {
        // Uses the same CardsType 5 and TYPE 2 filter as the add handler.
        tagEntityCardsDelItemNumEvent castEvent = baseEvent as tagEntityCardsDelItemNumEvent;
        if (castEvent != null)
        {
            ItemCards cards = castEvent.cardsItem;
            if ((byte)cards.itfBaseProperty.ToInt((uint)eCardsBaseProperty.CardsType) == 5)
            {
                if (cards.itfDataProperty.ToInt((uint)eItemDataProperty.TYPE) == 2)
                {
                    TeamSpiritMatchEntitySys teamSpiritSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAMSPIRIT) as TeamSpiritMatchEntitySys;
                    if (teamSpiritSys == null)
                    {
                        return;
                    }
                    // The flag is set before the rebuild. That way UpdateIttemProperty, on meeting
                    // a fragment whose count is now zero, hides the running countdown, clears that
                    // entry's m_bMix, and then resets the flag to false.
                    teamSpiritSys.m_bDeleteFragment = true;
                    RestScorllViewPanel();
                }
            }
        }
    }
	//增加团队图标的回调函数
	public void OnTeamIconCardsAddEvent(tagBaseEvent baseEvent)
	{
		tagEntityCardsAddEvent castEvent = baseEvent as tagEntityCardsAddEvent;
		if(castEvent != null)
		{
			// Only team-icon cards trigger a rebuild. Other card types are ignored.
			if (castEvent.cardsType == eCardsType.E_CARDS_TEAMICON)
			{
				RestScorllViewPanel();
			}
		}
	}

	private void InitTemp()
	{
        // Templates are searched for by name only while the cached field is still null, so
        // repeated calls reuse the first lookup.
        if (m_objPageTemp == null)
        {
            m_objPageTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ScorllViewTeamSpiritPageTemp");
        }
        if (m_objItemTemp == null)
        {
            m_objItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ScorllViewTeamSpiritItemTemp");
        }
	}

    private void InitPanelWidget()
    {
        // Each widget is cached on first lookup. Only the vitality label text below is refreshed
        // on every call.
        if (m_uiScorllViewHome == null)
        {
            m_uiScorllViewHome = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "TeamSpritItemPanelScorllView");
        }
        if (m_objTeamScriptMainPanel == null)
        {
            m_objTeamScriptMainPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "HomePanel");
        }
        if (m_objFragmentPanel == null)
        {
            m_objFragmentPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "FragmentPanel");
        }
        if (m_labelVitalityNum==null)
        {
             m_labelVitalityNum = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelVatailyNum");
        }
        // Both values come from the main player as strings and are joined with "/".
        m_labelVitalityNum.text = Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.POWER) + "/" + Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.POWER_MAX);
    }

    //重置ScorllView界面
    public void RestScorllViewPanel()
    {
        UIScorllViewEx scorllView = null;
        List<tagTeamSpiritInfor> itemList = null;

        // Returns before clearing anything when there is no main player or team-spirit system, so
        // the old rows stay on screen.
        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        TeamSpiritMatchEntitySys teamSpiritSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAMSPIRIT) as TeamSpiritMatchEntitySys;
        if (teamSpiritSys == null)
        {
            return;
        }
        itemList = teamSpiritSys.itfTeamSpiritInfor;
        // Remaining avoid time is the stored duration minus the real seconds elapsed since it
        // began. For example, a duration of 3600 that began at 100, read at 1300, passes 2400 to
        // SetAvoidBattleTime.
        SetAvoidBattleTime(teamSpiritSys.m_fAvoidBattleTime - (Time.realtimeSinceStartup - teamSpiritSys.m_fAvoidBattleBeginTime));

        scorllView = m_uiScorllViewHome;
        // Old rows are cleared before the refill so rows are not duplicated.
        scorllView.ClearAllItem();

        // The index starts at 1 because AddTeamSpiritItem's page math assumes 1-based rows. It
        // also becomes the row name "TeamScriptItem" plus the index, which MixSuccess and
        // GotSucess rely on.
        int nIndex = 1;
        foreach (tagTeamSpiritInfor item in itemList)
        {
            AddTeamSpiritItem(nIndex++, scorllView, item);
        }
        // Layout runs once, after every page has been added.
        scorllView.LayOut();
    }

    /// <summary>
    /// Countdown-zero callback for a row's time label (obj). It finds the got button two parents
    /// up, shows it, marks the countdown for reset, and hides the label and its parent. Nothing
    /// changes if the button is not found.
    /// </summary>
    public void OnCountDownZero(GameObject obj)
    {
        GameObject objBtn = GuiMgr.GetSingel().GetPanelObj(obj.transform.parent.parent.gameObject, "Image ButtonGot");
        if (objBtn != null)
        {
            objBtn.SetActive(true);
            CountDownTool CountDown = obj.gameObject.GetComponent<CountDownTool>();
            CountDown.reSetInvoke = true;
            obj.SetActive(false);
            obj.transform.parent.gameObject.SetActive(false);
        }
    }

    //增加一栏
    private void AddTeamSpiritItem(int nIndex, UIScorllViewEx uiScorllView, tagTeamSpiritInfor item)
    {
        GameObject objPage = null;
        // Page number for a 1-based index. For example, index 6 gives (6-1)/4+1 = 2, so the row
        // goes on "TeamScriptPage2".
        int nPage = (nIndex - 1) / m_nMaxNumOfPage + 1;
        string strName = "TeamScriptPage" + nPage.ToString();
            
        // True for indexes 1, 5, 9 and so on, meaning the first row of each page clones and adds a
        // new page. Every later row on that page finds it by name under the scroll view.
        if (nIndex % m_nMaxNumOfPage == 1)
        {
            if (m_objPageTemp == null)
            {
                return;
            }
            objPage = UnityEngine.Object.Instantiate(m_objPageTemp) as GameObject;
            objPage.name = strName;
            objPage.SetActive(true);
            uiScorllView.AddItem(objPage);
        }

        if (objPage == null)
        {
            objPage = GuiMgr.GetSingel().GetPanelObj(uiScorllView.gameObject, strName);
        }
        if (objPage == null)
        {
            return;
        }

        //取得页标签
        UISprite objBigTitel = GuiMgr.GetComponentOnParent<UISprite>(objPage, "Sprite (transparent)");
        // Without the title sprite the page callback is never registered, so this row is skipped.
        if (objBigTitel == null)
        {
            return;
        }

        // Row building is deferred: this delegate is handed to the scroll view together with the
        // page and runs whenever the scroll view invokes it. It captures nIndex, objPage and item,
        // so each row keeps its own values.
        OnPageItemCallFuc callItemFunc = delegate()
        {
            GameObject objScorllViewItem = GameObject.Instantiate(m_objItemTemp) as GameObject;
            if (objScorllViewItem != null)
            {
                objScorllViewItem.name = "TeamScriptItem" + nIndex.ToString();
                // Even-indexed rows move ChangePoint down 82 units. If ChangePoint is missing, the
                // clone is left inactive and unfilled.
                if (nIndex % 2 == 0)
                {
                    GameObject objChangePoint = GuiMgr.GetSingel().GetPanelObj(objScorllViewItem, "ChangePoint");
                    if (objChangePoint == null)
                    {
                        return;
                    }
                    objChangePoint.transform.localPosition = new Vector3(0.0f, -82.0f, 0.0f);
                }
                objScorllViewItem.SetActive(true);
                UIGridEx gridEx = GuiMgr.GetComponentOnParent<UIGridEx>(objPage, "GridPage");
                if (gridEx != null)
                {
                    // Reparents the row into the page's grid, resets the scale to one, and flags
                    // the grid to reposition its children.
                    objScorllViewItem.transform.parent = gridEx.gameObject.transform;
                    objScorllViewItem.transform.localScale = Vector3.one;
                    gridEx.repositionNow = true;
                }
                // Fills the row only after it is parented, whether or not the grid was found.
                UpdateIttemProperty(objScorllViewItem, item);
            }
            return;
        };

         // The title sprite is passed by ref together with the page and the deferred row builder.
         uiScorllView.AddPageItemCallFuc(objPage, ref objBigTitel, callItemFunc);
    }
    //刷新Item属性
    public void UpdateIttemProperty(GameObject objItem,tagTeamSpiritInfor itemList)
    {
       
        UITexture uiTextureHeadIcon = GuiMgr.GetComponentOnParent<UITexture>(objItem, "SpriteHead");
        UILabel uiLabelName = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelTeamScriptName");
        UILabel uiLabelTeamScriptNum = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelTeamScriptNum");
        UILabel uiLabelTeamIconId = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelTeamIconId");
        UILabel uiLabelTime = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelTime");
        GameObject objComposeBtn = GuiMgr.GetSingel().GetPanelObj(objItem, "Image ButtonCompose");
        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        // Returns before any label is written when the bag system or the got button is missing.
        if (bagSys == null)
        {
            return;
        }
        
        GameObject objGotBtn = GuiMgr.GetSingel().GetPanelObj(objItem, "Image ButtonGot");
        if (objGotBtn == null)
        {
            return;
        }

        // The id label is what OnMixBtnClick, MixSuccess and GotSucess later read back to identify
        // this entry.
        uiLabelTeamIconId.text = itemList.nTeamSpiritId.ToString();
        uiLabelName.text = itemList.pTeamScriptProperty.ToString((uint)eTeamSpiritMatchDataProperty.TEAMSPIRIT_NAME);
        
        int nTeamSpiritNum = 0;
        int nFragmentNum = 0;
        GuiMgr.SetTeamIconTexture(ref uiTextureHeadIcon, itemList.pTeamScriptProperty.ToString((uint)eTeamSpiritMatchDataProperty.TEAMSPIRIT_PIC));
        //设置碎片信息(6个)
        string[] arrFragmentInfo = itemList.pTeamScriptProperty.ToMultiString((uint)eTeamSpiritMatchDataProperty.TEAMSPIRIT_FRAGMENT, ",");
        for (int i = 0; i != 6; i++)
        {
            // Slots are named "Image ButtonFragment1" to "Image ButtonFragment6". A missing slot
            // is skipped, but a slot missing any of its four widgets ends the whole method.
            GameObject objFragmentIcon = GuiMgr.GetSingel().GetPanelObj(objItem, "Image ButtonFragment" + (i+1).ToString());
            string[] arrInfo = arrFragmentInfo[i].Split('&');
            if (objFragmentIcon != null)
            {
                //物品id
                int nItemId = int.Parse(arrInfo[0]);
                UILabel uiLabelId = GuiMgr.GetComponentOnParent<UILabel>(objFragmentIcon, "LabelId");
                UILabel uiLabelFragmentnum = GuiMgr.GetComponentOnParent<UILabel>(objFragmentIcon, "LabelFragmentNum");
                UITexture uiTexture = GuiMgr.GetComponentOnParent<UITexture>(objFragmentIcon, "FragmentPic");
                UISprite uiOutLine = GuiMgr.GetComponentOnParent<UISprite>(objFragmentIcon, "OutLine");
                if (uiTexture == null || uiLabelId == null || uiLabelFragmentnum == null || uiOutLine == null)
                {
                    return;
                }
                //得到碎片
                uiLabelFragmentnum.text = bagSys.GetCardsNum(eCardsType.E_CARDS_ITEM, nItemId ).ToString();
                // Tracks the smallest count over the six fragments, seeded by the first one. For
                // example, counts 3,1,2,4,5,2 leave 1.
                if (i == 0)
                {
                    nTeamSpiritNum = int.Parse(uiLabelFragmentnum.text);
                }
                if (int.Parse(uiLabelFragmentnum.text) <= nTeamSpiritNum)
                {
                    nTeamSpiritNum = int.Parse(uiLabelFragmentnum.text);
                }
                // Counts how many of the six fragments are owned at all.
                if (int.Parse(uiLabelFragmentnum.text) > 0)
                {
                    nFragmentNum++;
                }

                uiLabelId.text = arrInfo[0];
                // A fragment the player does not own is drawn with a dark grey texture and a cyan
                // outline.
                if (int.Parse(uiLabelFragmentnum.text) == 0)
                {
                    GuiMgr.SetPropTexture(ref uiTexture, arrInfo[2]);
                    uiOutLine.spriteName = arrInfo[2];
                    uiTexture.color = new Color(0.18f,0.18f,0.18f);
                    uiOutLine.color = new Color(0.0f, 1.0f, 1.0f);
                    TeamSpiritMatchEntitySys teamSpiritSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAMSPIRIT) as TeamSpiritMatchEntitySys;
                    if (teamSpiritSys == null)
                    {
                        return;
                    }
                    // Set by OnTeamIconFragmentCardsDelEvent. Losing a fragment stops an
                    // in-progress mix on this row: the countdown is hidden, m_bMix is cleared and
                    // the flag is consumed.
                    if (teamSpiritSys.m_bDeleteFragment)
                    {
                        GameObject objAll2Oning = GuiMgr.GetSingel().GetPanelObj(objItem, "All2Oning");
                        if (objAll2Oning != null)
                        {
                            GameObject objTime = GuiMgr.GetSingel().GetPanelObj(objAll2Oning, "LabelTime");
                            if (objTime != null)
                            {
                                CountDownTool CountDown = objTime.gameObject.GetComponent<CountDownTool>();
                                CountDown.reSetInvoke = true;
                                objTime.SetActive(false);
                                objTime.transform.parent.gameObject.SetActive(false);
                                itemList.m_bMix = false;
                                teamSpiritSys.m_bDeleteFragment = false;
                            }
                        }
                    }
                }
                else
                {
                    // An owned fragment is drawn at full colour with a yellow outline, and its
                    // compose label is hidden.
                    GuiMgr.SetPropTexture(ref uiTexture, arrInfo[2]);
                    uiOutLine.spriteName = arrInfo[2];
                    uiTexture.color = new Color(1.0f, 1.0f, 1.0f);
                    uiOutLine.color = new Color(1.0f, 1.0f, 0.0f);
                    UILabel uiLabelCompose = GuiMgr.GetComponentOnParent<UILabel>(objFragmentIcon, "LabelCompose");
                    if (uiLabelCompose != null)
                    {
                        uiLabelCompose.gameObject.SetActive(false);
                    }
                }
            }
        }

        //给可重复魔魂数量赋值
        if (nFragmentNum == 6)
        {
            uiLabelTeamScriptNum.text = nTeamSpiritNum.ToString();
        }
        else
        {
            uiLabelTeamScriptNum.text = "0";
        }
        // The branches are tried in order: compose button when not mixing, not got and all six
        // owned; got button when got and not mixing; countdown while mixing; both hidden
        // otherwise. When m_bMix and m_bGot are both set, no branch runs and the buttons keep
        // their current state.
        if (!itemList.m_bMix && !itemList.m_bGot && nFragmentNum >= 6)
        {
            objComposeBtn.SetActive(true);
        }
        else if (!itemList.m_bMix && itemList.m_bGot)
        {
            objGotBtn.SetActive(true);
        }
        else if (itemList.m_bMix && !itemList.m_bGot)//可以合成,暂不可以领取
        {
            objComposeBtn.SetActive(false);
            objGotBtn.SetActive(false);
            CountDownTool CountDown = uiLabelTime.gameObject.GetComponent<CountDownTool>();
            // Restarts the countdown from the current real time, truncated to whole seconds.
            CountDown.setTagsTime((long)Time.realtimeSinceStartup);
            // Remaining mix time is the stored left time minus the seconds elapsed since the mix
            // began. For example, 600 left, begun at 1000, read at 1200, gives 400.
            CountDown.m_fMaxSencends = (long)(itemList.fMixtureLeftTime - (Time.realtimeSinceStartup - itemList.fBegingMixTime));
            uiLabelTime.gameObject.SetActive(true);
            uiLabelTime.transform.parent.gameObject.SetActive(true);
            // When the countdown reaches zero, OnCountDownZero shows the got button for this row.
            CountDown.onCountDownZero = OnCountDownZero;
        }
        else if (!itemList.m_bMix && !itemList.m_bGot && nFragmentNum != 6)//两个按扭都不可以
        {
            objComposeBtn.SetActive(false);
            objGotBtn.SetActive(false);
        }
    }

    //进入选择魔魂玩家界面
    private void OnSelectBtnClick(GameObject objBtn)
    {
        m_objTeamScriptMainPanel.SetActive(false);
        m_objFragmentPanel.SetActive(true);
        OpenOrClosedTeamSpiritPanel(false);
        OpenOrClosedFragmentPanel(true);
        UILabel uiIllustrate = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelId");

        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        TeamSpiritMatchEntitySys teamSpiritSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAMSPIRIT) as TeamSpiritMatchEntitySys;
        if (teamSpiritSys == null)
        {
            return;
        }
        // The label text must parse as an integer, or int.Parse throws.
        teamSpiritSys.SendRefreshTeamSpiritPlayerMsg(int.Parse(uiIllustrate.text));
    }

    //合成魔魂界面
    private void OnMixBtnClick(GameObject objBtn)
    {
        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        TeamSpiritMatchEntitySys teamSpiritSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAMSPIRIT) as TeamSpiritMatchEntitySys;
        if (teamSpiritSys == null)
        {
            return;
        }
        UILabel uiLabelTeamSpiritId = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelTeamIconId");
        if (uiLabelTeamSpiritId != null)
        {
            // MixSuccess is handed over as the callback and receives the id of the mixed entry.
            teamSpiritSys.SendMixTeamSpiritMsg(int.Parse(uiLabelTeamSpiritId.text), MixSuccess);
        }
    }
    /// <summary>
    /// Mix result callback. It scans rows "TeamScriptItem1" up to the entry count and finds the one
    /// whose id label matches nSid. That row gets the compose button hidden, the ChangePoint
    /// animator enabled, and a countdown shown; the method returns after the first match.
    /// </summary>
    public void MixSuccess(int nSid)
    {
        TeamSpiritMatchEntitySys teamSpiritSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAMSPIRIT) as TeamSpiritMatchEntitySys;
        if (teamSpiritSys == null)
        {
            return;
        }
        for (int i = 0; i!= teamSpiritSys.itfTeamSpiritInfor.Count;i++)
        {
            GameObject objItem = GuiMgr.GetSingel().GetPanelObj(gameObject, "TeamScriptItem" + (i + 1).ToString());
            if (objItem != null)
            {  
                UILabel uiLableId = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelTeamIconId");
                if (uiLableId != null && nSid.ToString().CompareTo(uiLableId.text) == 0)
                {
                     GameObject objBtnCompose = GuiMgr.GetSingel().GetPanelObj(objItem, "Image ButtonCompose");
                     if (objBtnCompose != null)
                     {
                         objBtnCompose.SetActive(false);
                     }
                     GameObject objChangePoint = GuiMgr.GetSingel().GetPanelObj(objItem, "ChangePoint");
                     if (objChangePoint != null)
                     {
                         Animator anim = objChangePoint.GetComponent<Animator>();
                         if (anim!=null)
                         {
                             anim.enabled = true;
                         }
                     }
                    
                     GameObject objAll2Oning = GuiMgr.GetSingel().GetPanelObj(objItem, "All2Oning");
                     if (objAll2Oning != null)
                     {
                         objAll2Oning.SetActive(true);
                     }
                     UILabel uiLabelTime = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelTime");
                     uiLabelTime.gameObject.SetActive(true);
                     CountDownTool CountDown = uiLabelTime.GetComponent<CountDownTool>();
                     if (CountDown != null)
                     {
                         CountDown.setTagsTime((long)Time.realtimeSinceStartup);
                         // List entry i is used for row i+1, which holds because
                         // RestScorllViewPanel numbers rows in list order. Unlike
                         // UpdateIttemProperty, this uses the full fMixtureLeftTime with no
                         // elapsed time subtracted.
                         CountDown.m_fMaxSencends = (long)teamSpiritSys.itfTeamSpiritInfor[i].fMixtureLeftTime;
                         CountDown.onCountDownZero = OnCountDownZero;
                         CountDown.reSetInvoke = false;
                      }
                    return;
                }
            }
        }
    }
    //领取团队魔魂界面
    private void OnGotMixTeamIconBtnClick(GameObject objBtn)
    {
        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        TeamSpiritMatchEntitySys teamSpiritSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAMSPIRIT) as TeamSpiritMatchEntitySys;
        if (teamSpiritSys == null)
        {
            return;
        }
        // The id label is searched from the button's parent here, whereas OnMixBtnClick searches
        // from the button itself.
        UILabel uiLabelTeamSpiritId = GuiMgr.GetComponentOnParent<UILabel>(objBtn.transform.parent.gameObject, "LabelTeamIconId");

        if (uiLabelTeamSpiritId != null)
        {
            teamSpiritSys.SendGotMixTeamSpiritMsg(int.Parse(uiLabelTeamSpiritId.text), GotSucess);
        }
    }
    /// <summary>
    /// Claim result callback. It shows a message, finds the row whose id label equals nSid,
    /// decrements that row's count label, and rebuilds the whole list. Unlike MixSuccess, it does
    /// not stop scanning after a match.
    /// </summary>
    void GotSucess(int nSid)
    {
        UIMessageBox.GetSingel().Show("@{583}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);

        TeamSpiritMatchEntitySys teamSpiritSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAMSPIRIT) as TeamSpiritMatchEntitySys;
        if (teamSpiritSys == null)
        {
            return;
        }
        for (int i = 0; i != teamSpiritSys.itfTeamSpiritInfor.Count; i++)
        {
            GameObject objItem = GuiMgr.GetSingel().GetPanelObj(gameObject, "TeamScriptItem" + (i + 1).ToString());
            if (objItem != null)
            {
                UILabel uiLableId = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelTeamIconId");
                if (uiLableId != null && nSid.ToString().CompareTo(uiLableId.text) == 0)
                {
                    UILabel uiLabelTeamScriptNum = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelTeamScriptNum");
                    if (uiLabelTeamScriptNum != null)
                    {
                        uiLabelTeamScriptNum.text = (int.Parse(uiLabelTeamScriptNum.text) - 1).ToString();
                    }
                        
                    RestScorllViewPanel();
                }
            }
        }
    }
    //避免战斗界面
    private void OnAvoidBattleBtnClick(GameObject objBtn)
    {
        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (bagSys == null)
        {
            return;
        }

        TeamSpiritMatchEntitySys teamSpiritSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAMSPIRIT) as TeamSpiritMatchEntitySys;
        if (teamSpiritSys == null)
        {
            return;
        }
        UILabel lableTimeSpace = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelAvoidsTime");
        if (lableTimeSpace == null)
        {
            return;
        }
        // Any label text other than "00:00:00" means avoid time is still running, so a message is
        // shown and nothing is sent.
        if (lableTimeSpace.text.CompareTo("00:00:00") != 0)
        {
            UIMessageBox.GetSingel().Show("@{738}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
        }
        else
        {
            // Uses the first item the bag holds, checked in the order 46006, 46007, 46008. When
            // all three counts are zero, the shop prompt opens instead.
            int n1HourNum = bagSys.GetCardsNum(eCardsType.E_CARDS_ITEM, 46006);
            int n4HourNum = bagSys.GetCardsNum(eCardsType.E_CARDS_ITEM, 46007);
            int n12HourNum = bagSys.GetCardsNum(eCardsType.E_CARDS_ITEM, 46008);
            if (n1HourNum == 0)
            {
                if (n4HourNum == 0)
                {
                    if (n12HourNum == 0)
                    {
                        UIMessageBox.GetSingel().ShowShopUtil(MessageBoxBuyType.E_BOXBUY_AVOIDFIGHT);
                    }
                    else
                    {
                        // SetAvoidBattleTime is the callback that receives the new avoid duration.
                        teamSpiritSys.SendAvoidBattleMsg(46008, SetAvoidBattleTime);
                    }
                }
                else
                {
                    teamSpiritSys.SendAvoidBattleMsg(46007, SetAvoidBattleTime);
                }
            }
            else
            {
                teamSpiritSys.SendAvoidBattleMsg(46006, SetAvoidBattleTime);
            }
        }
    }

    //设置避免战斗倒计时
    public void SetAvoidBattleTime(float fAvoidTime)
    {
        UILabel lableTimeSpace = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelAvoidsTime");
        if (lableTimeSpace != null)
        {
            CountDownTool CountDown = lableTimeSpace.GetComponent<CountDownTool>();
            CountDown.setTagsTime((long)Time.realtimeSinceStartup);
            CountDown.m_fMaxSencends = (long)fAvoidTime;
            CountDown.onCountDownZero = OnAvoidCountDownZero;
            CountDown.reSetInvoke = false;
        }
    }
    //避免战斗界面倒计时归零回调函数
    public void OnAvoidCountDownZero(GameObject obj)
    {
        UILabel uiLabelTime = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelAvoidsTime");
        if (uiLabelTime != null)
        {
            uiLabelTime.text = "00:00:00";
        }
        CountDownTool CountDown = obj.gameObject.GetComponent<CountDownTool>();
        CountDown.reSetInvoke = true;
    }
    //进入挑战界面
    private void OnBattleBtnClick(GameObject objBtn)
    {
        // The button is stored before any check so IsBattleCallBack can reach it after the confirm
        // box.
        m_objBattlePlayer = objBtn;
        UILabel uiLabelPlayerId = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelPlayerID");
        if (uiLabelPlayerId != null)
        {
            if (Global.GetMainPlayer() == null)
            {
                return;
            }
            TeamSpiritMatchEntitySys teamSpiritSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAMSPIRIT) as TeamSpiritMatchEntitySys;
            if (teamSpiritSys == null)
            {
                return;
            }

            UILabel lableTimeSpace = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelAvoidsTime");
            if (lableTimeSpace != null)
            {
                // With no avoid time running, the battle request goes out at once. Otherwise a
                // two-button confirm box is shown and its answer goes to IsBattleCallBack.
                if (lableTimeSpace.text.CompareTo("00:00:00") == 0)
                {
                    teamSpiritSys.SendBattleMsg(teamSpiritSys.m_ChoseFragmentId, uiLabelPlayerId.text);
                }
                else
                {
                    UIMessageBox.GetSingel().Show("@{663}@", true, IsBattleCallBack, MessageBoxType.E_BUTTON_TYPE_TWO);
                }
            }

        }
    }
    //是否战斗回调函数
    public void IsBattleCallBack(bool flag)
    {
        if (flag)
        {
            UILabel uiLabelPlayerId = GuiMgr.GetComponentOnParent<UILabel>(m_objBattlePlayer, "LabelPlayerID");
            if (uiLabelPlayerId != null)
            {
                if (Global.GetMainPlayer() == null)
                {
                    return;
                }
                TeamSpiritMatchEntitySys teamSpiritSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAMSPIRIT) as TeamSpiritMatchEntitySys;
                if (teamSpiritSys == null)
                {
                    return;
                }

                UILabel lableTimeSpace = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelAvoidsTime");
                if (lableTimeSpace != null)
                {
                    lableTimeSpace.text = "00:00:00";
                }
                CountDownTool CountDown = lableTimeSpace.gameObject.GetComponent<CountDownTool>();
                CountDown.reSetInvoke = true;

                teamSpiritSys.SendBattleMsg(teamSpiritSys.m_ChoseFragmentId, uiLabelPlayerId.text);
            }
        }
        else
        {
            return;
        }
    }
    //重置魔魂玩家界面
    public void ReSetBattlePlayerPanel()
    {
        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        TeamSpiritMatchEntitySys teamSpiritSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAMSPIRIT) as TeamSpiritMatchEntitySys;
        if (teamSpiritSys == null)
        {
            return;
        }
        for (int i = 0; i != 6; i++)
        {
            GameObject objPlayer = GuiMgr.GetSingel().GetPanelObj(m_objFragmentPanel, "FragmentPlayer" + (i + 1).ToString());
            if (objPlayer == null)
            {
                return;
            }
            if (objPlayer.activeSelf)
            {
                objPlayer.SetActive(false);
            }
        }
        for (int i = 0; i != teamSpiritSys.itfBattlePlayerInfor.Count; i++)
        {
            GameObject objPlayer = GuiMgr.GetSingel().GetPanelObj(m_objFragmentPanel, "FragmentPlayer" + (i + 1).ToString());
            if (objPlayer == null)
            {
                return;
            }
            objPlayer.SetActive(true);
            UITexture uiTexture = GuiMgr.GetComponentOnParent<UITexture>(objPlayer, "SpriteHead");
            UILabel uiLabelName = GuiMgr.GetComponentOnParent<UILabel>(objPlayer, "LabelName");
            UILabel uiLabelLevel = GuiMgr.GetComponentOnParent<UILabel>(objPlayer, "LabelLevel");
            UILabel uiLabelGetProbility = GuiMgr.GetComponentOnParent<UILabel>(objPlayer, "LabelGoldNum");
            UILabel uiLabelPlayerID = GuiMgr.GetComponentOnParent<UILabel>(objPlayer, "LabelPlayerID");
            // A slot is filled only when its head texture, name, level and probability widgets all
            // exist. The player id label written here is what OnBattleBtnClick reads.
            if (uiTexture != null && uiLabelName != null && uiLabelLevel != null && uiLabelGetProbility != null)
            {
                GuiMgr.SetTeamIconTexture(ref uiTexture, teamSpiritSys.itfBattlePlayerInfor[i].nBattlePlayerPic.ToString());
                uiLabelName.text = teamSpiritSys.itfBattlePlayerInfor[i].nBattlePlayerName;
                uiLabelLevel.text = "LV." + teamSpiritSys.itfBattlePlayerInfor[i].nBattlePlayerLevel.ToString();
                // The probability value is shown with a "%" suffix.
                uiLabelGetProbility.text = teamSpiritSys.itfBattlePlayerInfor[i].nGotProbability.ToString()+"%";
                uiLabelPlayerID.text = teamSpiritSys.itfBattlePlayerInfor[i].strBattlePlayerId;
            }
        }
    }
    //重置玩家界面
    public void OnRefreshBtnClick(GameObject objBtn)
    {
        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        TeamSpiritMatchEntitySys teamSpiritSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAMSPIRIT) as TeamSpiritMatchEntitySys;
        if (teamSpiritSys == null)
        {
            return;
        }
        // Requests a new player list for the fragment already chosen, reusing m_ChoseFragmentId
        // instead of reading a label.
        teamSpiritSys.SendRefreshTeamSpiritPlayerMsg(teamSpiritSys.m_ChoseFragmentId);
    }

    //打开或隐藏TeamSpiritPanel界面
    public void OpenOrClosedTeamSpiritPanel(bool isOpen)
    {
        // Shows or hides the "MainButton" object under the panel. A missing object is skipped.
        GameObject objTeamSpiritButton = GuiMgr.GetSingel().GetPanelObj(gameObject, "MainButton");
        if (objTeamSpiritButton != null)
        {
            objTeamSpiritButton.SetActive(isOpen);
        }
    }
    //打开或隐藏FragmentPanel界面
    public void OpenOrClosedFragmentPanel(bool isOpen)
    {
        // Shows or hides the "FragmentPanelButton" object under the panel. A missing object is
        // skipped.
        GameObject objFragmentButton = GuiMgr.GetSingel().GetPanelObj(gameObject, "FragmentPanelButton");
        if (objFragmentButton != null)
        {
            objFragmentButton.SetActive(isOpen);
        }
    }
    //重置界面
    public void OnReturnBtnClick(GameObject objBtn)
    {
        // Undoes OnSelectBtnClick's switch and refreshes the vitality label, which may have
        // changed while the fragment view was open.
        m_objFragmentPanel.SetActive(false);
        m_objTeamScriptMainPanel.SetActive(true);
        OpenOrClosedTeamSpiritPanel(true);
        OpenOrClosedFragmentPanel(false);

        m_labelVitalityNum.text = Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.POWER) + "/" + Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.POWER_MAX);
    }
    //返回战斗集结主界面

    public void OnReturnMainPanelBtnClick()
    {
        // Shows the match-check anchor and hides this panel's anchor. The third argument is passed
        // only on the hide call.
        GuiMgr.GetSingel().ShowPanelObj("MatchCheckAnchor", true);
        GuiMgr.GetSingel().ShowPanelObj("TeamSpiritMatchAnchor", false, true);

        TeamSpiritMatchEntitySys teamSpiritSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAMSPIRIT) as TeamSpiritMatchEntitySys;
        if (teamSpiritSys == null)
        {
            return;
        }
        // Clears the cached battle players so they are not reused after leaving this panel.
        teamSpiritSys.itfBattlePlayerInfor.Clear();
    }
	
	/// <summary>
	/// After reconnecting, the list is always rebuilt. The battle-player slots are refreshed only
	/// when the fragment view is open.
	/// </summary>
	public override void OnReConnection()
	{
			RestScorllViewPanel();
			if (m_objFragmentPanel.activeSelf)
			{
				ReSetBattlePlayerPanel();
			}
	}		
}
