/*
 * Runs a tabbed in-game mall screen built with NGUI widgets. At Start the panel is shrunk to
 * near-zero scale and subscribes to global, player and network events. When the main background
 * fires its open-title event, InitPanel caches every tab root and list container, builds the
 * recharge list and selects the tab held in m_firstShowPlaneType. One frame later the full scale
 * is restored. Tab clicks go through OnBtnTitelClick to ShowPanel, which rebuilds a tab through
 * RestScorllViewPanel and then AddMallElements or AddMallLuckDraw, ending in
 * UpdataElementsPropert, whenever m_bCreatedPanel says the tab is not yet built. Purchase handlers
 * read the LabelGUID text stored beside each item and submit it through the player's
 * MallEntitySys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Overrides BasePanel's OnReConnection and OpenTitel. Most public handlers take the clicked
/// GameObject and locate their item by walking up its transform parents. Several buttons get their
/// handler by string in UpdataElementsPropert (OnSubmitChest, SubimtPackageOrProp, SubimtHonor), so
/// renaming those methods silently disconnects the buttons.
/// </summary>
public class GameMallPanel : BasePanel
{
    /// <summary>
    /// Name of the panel to return to. OnMianPageBtnClick shows it and falls back to "MainAnchor"
    /// when it is null or empty.
    /// </summary>
    public string itfStrOpenedPanel
    {
        get
        {
            return m_strOpenedPanel;
        }
        set
        {
            m_strOpenedPanel = value;
        }
    }    
    /// <summary>
    /// Wraps m_firstShowPlaneType. Set it before the open-title event so InitPanel selects that
    /// tab. Each tab click overwrites it, so OnReConnection reopens whichever tab was last chosen.
    /// </summary>
    public eMALLType itfFirstShowPanelType
    {
        get
        {
            return m_firstShowPlaneType;
        }
        set
        {
            m_firstShowPlaneType = value;
        }
    }
    /// <summary>
    /// Defaults to the luck draw tab. Also written by OpenTitel, by the itfFirstShowPanelType
    /// setter and at the end of every accepted tab click.
    /// </summary>
    public eMALLType m_firstShowPlaneType = eMALLType.E_MALL_LUCKDRAW;
    /// <summary>
    /// The 0.001 scale keeps the panel effectively invisible until OnMainBgPanelOpenTitel has
    /// filled it and Initialization restores unit scale.
    /// </summary>
    void Start()
    {
        gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        Global.GetSingel().eventSrv.SubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
        // Player events are wired only if a main player exists at Start. If none exists,
        // item-count and property changes never reach this panel.
        if (Global.GetMainPlayer() != null)
        {
            // Item additions and deletions share one handler, OnAddItemNumEvent, which tells them
            // apart by casting the event.
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ADD_ITEM_NUM, OnAddItemNumEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_DEL_ITEM_NUM, OnAddItemNumEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_PROPERTYCHANGE, OnRestCurGold);
        }

        // Recharge messages from the server trigger a VIP panel refresh in OnVipLevelChange.
        MsgManager.GetSingel().eventSrv.SubscribeEvent(S2CMsgCMD.Recharge, OnVipLevelChange);
    }
    /// <summary>
    /// Ignores events that are not tagMsgEvent, or that lack a message or an ErlList under "msg".
    /// Only the presence of the list is checked, not its contents. The refresh happens only while
    /// the VIP tab is visible, and it goes through a new request via SendRestVipanel.
    /// </summary>
    void OnVipLevelChange(tagBaseEvent baseEvent)
    {
        tagMsgEvent tagMsg = baseEvent as tagMsgEvent;
        if (tagMsg != null)
        {
            ErlKVMessage recvMsg = tagMsg.msg;
            if (recvMsg == null)
            {
                return;
            }

            ErlList list = recvMsg.getValue("msg") as ErlList;
            if (list == null)
            {
                return;
            }

            // m_objVipPanel is assigned only in InitPanelWidget, so this handler expects the
            // open-title initialisation to have run first.
            if (m_objVipPanel.activeSelf == true)
            {
                SendRestVipanel();
            }
        }

    }
    /// <summary>
    /// INIT_BEGIN and INIT_END bracket the set-up with the same payload, so GUI listeners see the
    /// widget before and after it is filled. The handler unsubscribes itself, so set-up runs once
    /// per panel instance even if the event fires again.
    /// </summary>
    void OnMainBgPanelOpenTitel(tagBaseEvent baseEvent)
    {
        tagGuiInitEvent guiInitEvent = new tagGuiInitEvent();
        guiInitEvent.objWidget = gameObject;
        guiInitEvent.strWidgetName = gameObject.name;
        GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_INIT_BEGIN, guiInitEvent);
        InitPanel();
        ResetCurGold();
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
        GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_INIT_END, guiInitEvent);

        // The coroutine is hosted on GameMainObj, so it does not depend on this panel's GameObject
        // being active when started. The this != null check inside Initialization covers the panel
        // being destroyed during the one-frame wait.
        GameMainObj.GetSingel().StartCoroutine(Initialization());
    }

    /// <summary>
    /// Yields one frame, then restores unit scale. After that frame the widgets filled by InitPanel
    /// become visible. Unity's overloaded equality makes this != null false once the component is
    /// destroyed.
    /// </summary>
    IEnumerator Initialization()
    {
        yield return null;
        if (this != null)
        {
            gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
    }
    /// <summary>
    /// Mirrors the subscriptions made in Start, then passes null to three MallEntitySys hooks.
    /// SetShowShopPrompt and SendGetCurVipInfo are given callbacks into this panel elsewhere in the
    /// class, in RestScorllViewPanel and SendRestVipanel.
    /// </summary>
    void OnDestroy()
    {
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);

        if (Global.GetMainPlayer() !=  null)
        {
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ADD_ITEM_NUM, OnAddItemNumEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_DEL_ITEM_NUM, OnAddItemNumEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_PROPERTYCHANGE, OnRestCurGold);
        }
        MsgManager.GetSingel().eventSrv.UnSubscribeEvent(S2CMsgCMD.Recharge, OnVipLevelChange);

        // The local variable has the same name as its type, so MallEntitySys below refers to the
        // instance.
        MallEntitySys MallEntitySys = Global.GetMainPlayer().GetSystem((EntitySystemType)EntitySystemType.EST_MALL) as MallEntitySys;
        if (MallEntitySys == null)
        {
            return;
        }
        MallEntitySys.SetLuckDrawBack(null);
        MallEntitySys.SetShowShopPrompt(null);
        MallEntitySys.SendGetCurVipInfo(null);
    }
    /// <summary>
    /// Each label shows a language prefix followed by the player's property text. Example: language
    /// entry 662 followed by the HONOR value. If the honor label is missing, the method returns
    /// before the achievement label is touched. OnRestCurGold calls this method again on property
    /// changes.
    /// </summary>
    public void ResetCurGold()
    {
        UILabel labelCurHonor = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "CurLabelHonorValue");
        if (labelCurHonor == null)
        {
            return;
        }

        labelCurHonor.text = DataManager.GetLanguage(662) + Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.HONOR);

        UILabel labelCurAchieve = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "CurLabelAchieveValue");
        if (labelCurAchieve == null)
        {
            return;
        }
        labelCurAchieve.text = DataManager.GetLanguage(526) + Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.ACHIEVE_POINT);
    }
    void Update()
    {

    }
    /// <summary>
    /// Caches the recharge templates. RestScorllViewPanel reassigns both fields on every call, so
    /// these values matter only until the first rebuild.
    /// </summary>
    void InitTemp()
    {
        if (m_objPageTemp == null)
        {
            m_objPageTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "RechargePageTemp");
        }

        if (m_objItemTemp == null)
        {
            m_objItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "RechargeItemTemp");
        }
    }
    /// <summary>
    /// The order matters. Templates and widgets must be looked up before any list can be built.
    /// InitPanelWidget hides every tab. The recharge list is built eagerly, which sets its
    /// m_bCreatedPanel flag so the tab is not rebuilt on first click. Finally ClickBtnTitel shows
    /// the chosen tab.
    /// </summary>
    void InitPanel()
    {
        InitTemp();
        InitPanelWidget();
        RestScorllViewPanel(eMALLType.E_MALL_RECHARGE);
        ClickBtnTitel(m_firstShowPlaneType);
    }
    /// <summary>
    /// Each field is looked up by child name only while it is still null, so repeated calls are
    /// cheap. A tab root is deactivated only on its first lookup. ShopPrompt and VIPanel are cached
    /// but left in whatever active state the scene gives them.
    /// </summary>
    void InitPanelWidget()
    {
        if (m_objRechargePanel == null)
        {
            m_objRechargePanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "RechargePanel");
            m_objRechargePanel.SetActive(false);
        }

        if (m_uiScorllViewRecharge == null)
        {
            m_uiScorllViewRecharge = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "RechargePanelScrollView");
        }

        if (m_objLuckDrawPanel == null)
        {
            m_objLuckDrawPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "LuckDrawPanel");
            m_objLuckDrawPanel.SetActive(false);
        }

        // The luck draw tab uses a UIGridEx instead of a scroll view. Its items are reused by name
        // in AddMallLuckDraw rather than cleared.
        if (m_uiGridExLuckDraw == null)
        {
            m_uiGridExLuckDraw = GuiMgr.GetComponentOnParent<UIGridEx>(gameObject, "LuckDrawPage");
        }

        if (m_objChestPanel == null)
        {
            m_objChestPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "ChestPanel");
            m_objChestPanel.SetActive(false);
        }

        if (m_uiScorllViewChest == null)
        {
            m_uiScorllViewChest = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "ChestScrollView");
        }

        if (m_objPackagePanel == null)
        {
            m_objPackagePanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "PackagePanel");
            m_objPackagePanel.SetActive(false);
        }

        if (m_uiScorllViewPackage == null)
        {
            m_uiScorllViewPackage = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "PackageScrollView");
        }

        if (m_objPropPanel == null)
        {
            m_objPropPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "PropPanel");
            m_objPropPanel.SetActive(false);
        }

        if (m_uiScorllViewProp == null)
        {
            m_uiScorllViewProp = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "PropScrollView");
        }

        if (m_objHonorPanel == null)
        {
            m_objHonorPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "HonorPanel");
            m_objHonorPanel.SetActive(false);
        }

        if (m_uiScorllViewHonor == null)
        {
            m_uiScorllViewHonor = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "HonorScrollView");
        }

        if (m_objAchievePanel == null)
        {
            m_objAchievePanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "AchievePanel");
            m_objAchievePanel.SetActive(false);
        }

        if (m_uiScorllViewAchieve == null)
        {
            m_uiScorllViewAchieve = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "AchieveScrollView");
        }

        if (m_objShopPrompt == null)
        {
            m_objShopPrompt = GuiMgr.GetSingel().GetPanelObj(gameObject, "ShopPrompt");
        }

        if (m_objVipPanel == null)
        {
            m_objVipPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "VIPanel");
        }

    }
   
    /// <summary>
    /// Builds the button name from the enum's numeric value. For example, a type whose value is 3
    /// looks up "Image ButtonTitel3". A missing button is ignored without error.
    /// </summary>
    public void ClickBtnTitel(eMALLType cardsType)
    {
        GameObject objBtn = GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonTitel" + (UInt32)cardsType);
        if (objBtn != null)
        {
            OnBtnTitelClick(objBtn);
        }
    }
    /// <summary>
    /// Toggles one tab root. Types not listed in the switch change no object. All eight tabs are
    /// hidden by OnBtnTitelClick before the chosen one is shown.
    /// </summary>
    public void ShowPanel(eMALLType type, bool bShow)
    {
        switch (type)
        {
            case eMALLType.E_MALL_RECHARGE:
                if (m_objRechargePanel != null)
                {
                    m_objRechargePanel.SetActive(bShow);
                }
                break;
            case eMALLType.E_MALL_LUCKDRAW:
                if (m_objLuckDrawPanel != null)
                {
                    m_objLuckDrawPanel.SetActive(bShow);
                }
                break;
            case eMALLType.E_MALL_CHEST:
                if (m_objChestPanel != null)
                {
                    m_objChestPanel.SetActive(bShow);
                }
                break;
            case eMALLType.E_MALL_PACKAGE:
                if (m_objPackagePanel != null)
                {
                    m_objPackagePanel.SetActive(bShow);
                }
                break;
            case eMALLType.E_MALL_PROP:
                if (m_objPropPanel != null)
                {
                    m_objPropPanel.SetActive(bShow);
                }
                break;
            case eMALLType.E_MALL_HONOR:
                if (m_objHonorPanel != null)
                {
                    m_objHonorPanel.SetActive(bShow);
                }
                break;

            case eMALLType.E_MALL_VIP:
                if (m_objVipPanel != null)
                {
                    m_objVipPanel.SetActive(bShow);
                }
                break;

            case eMALLType.E_MALL_ACHIEVE:
                if (m_objAchievePanel != null)
                {
                    m_objAchievePanel.SetActive(bShow);
                }
                break;
            default:
                break;
        }

       
        // Because of short-circuiting, the array is read only when showing. VIP is rebuilt on
        // every show, since its content comes from a server request. Other tabs are rebuilt only
        // while their flag is false. UpdataElementsPropert sets the flag to true after filling an
        // item, and RefreshPropElementByGuid clears it.
        if (bShow && (type == eMALLType.E_MALL_VIP || m_bCreatedPanel[(Int32)type] == false))
        {
            RestScorllViewPanel(type);
        }
    }
    /// <summary>
    /// Registered with MallEntitySys by RestScorllViewPanel. Each call resets the prompt label to
    /// local (0, 0, -5), shows it, then fades its alpha to zero over one second while moving it to
    /// y = 100. The onFinished delegate hides it again, so the next call restarts from a visible,
    /// centred label.
    /// </summary>
    public void ShowShopPrompt()
    {

        if (m_objShopPrompt == null)
        {
            m_objShopPrompt = GuiMgr.GetSingel().GetPanelObj(gameObject, "ShopPrompt");
        }

        if (m_objShopPrompt == null)
        {
            return;
        }

        UILabel label = m_objShopPrompt.GetComponent<UILabel>();
        if (label == null)
        {
            return;
        }

        label.color = new Color(255, 0, 0, 255);
        m_objShopPrompt.transform.localPosition = new Vector3(0, 0, -5);

        m_objShopPrompt.SetActive(true);
        TweenAlpha.Begin(m_objShopPrompt, 1.0f, 0);
        TweenPosition tweenPos = TweenPosition.Begin(m_objShopPrompt, 1.0f, new Vector3(0, 100, -5));
        tweenPos.onFinished = delegate(UITweener tween)
        {
            m_objShopPrompt.SetActive(false);
        };

    }
    /// <summary>
    /// Assigned by InitPanelWidget, or lazily by ShowShopPrompt if still null when a prompt is
    /// requested.
    /// </summary>
    public GameObject m_objShopPrompt;
    #region 界面按钮事件操作
    /// <summary>
    /// Read only by OnMianPageBtnClick and written only through itfStrOpenedPanel.
    /// </summary>
    String m_strOpenedPanel;// 从哪个界面跳过来的
    /// <summary>
    /// Clicking the already selected button returns at once, so the same tab is not re-shown or
    /// rebuilt. Otherwise every tab is hidden, the tab named by the button's LabelType text is
    /// shown, and the previous button's look is restored. The current button's Background child is
    /// hidden as its selected state.
    /// </summary>
    void OnBtnTitelClick(GameObject objBtn)
    {
        
        if (m_objBtnLastSelectTitel != null && m_objBtnLastSelectTitel == objBtn)
        {
            return;
        }
        ShowPanel(eMALLType.E_MALL_RECHARGE, false);
        ShowPanel(eMALLType.E_MALL_LUCKDRAW, false);
        ShowPanel(eMALLType.E_MALL_CHEST, false);
        ShowPanel(eMALLType.E_MALL_PACKAGE, false);
        ShowPanel(eMALLType.E_MALL_PROP, false);
        ShowPanel(eMALLType.E_MALL_VIP, false);
        ShowPanel(eMALLType.E_MALL_HONOR, false);
        ShowPanel(eMALLType.E_MALL_ACHIEVE, false);

        UILabel labelTitelType = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelType");
        if (labelTitelType != null)
        {
            // The LabelType text holds the tab's numeric enum value, for example "3". It goes
            // through int.Parse, which throws on text that is not an integer, then through a byte
            // cast that keeps the low 8 bits, then into eMALLType.
            ShowPanel((eMALLType)(byte)int.Parse(labelTitelType.text), true);
        }

        // m_objBtnLastSelectTitel is null on the first click, so there is no previous button to
        // restore.
        if (m_objBtnLastSelectTitel != null)
        {
            GameObject objLast = GuiMgr.GetSingel().GetPanelObj(m_objBtnLastSelectTitel, "Background");
            if (objLast != null)
            {
                objLast.SetActive(true);
            }
            // Only buttons whose name contains the character 6 carry a Backgroundmask sprite that
            // swaps atlas. The deselected look is sprite vip_icon_zhuansk from atlas logicNew1
            // under GuiMgr.strAtLasPath. Resources.Load runs on each click and returns null when
            // the asset is absent, in which case the sprite is left unchanged.
            if (m_objBtnLastSelectTitel.name.Contains("6"))
            {
                UISprite uiSprite = GuiMgr.GetComponentOnParent<UISprite>(m_objBtnLastSelectTitel, "Backgroundmask");
                if (uiSprite != null)
                {
                    UIAtlas at = Resources.Load(GuiMgr.strAtLasPath + "logicNew1", typeof(UIAtlas)) as UIAtlas;
                    if (at != null)
                    {
                        uiSprite.atlas = at;
                        uiSprite.spriteName = "vip_icon_zhuansk";
                    }
                    
                }
            }
        }

        GameObject objCurrent = GuiMgr.GetSingel().GetPanelObj(objBtn, "Background");
        if (objCurrent != null)
        {
            objCurrent.SetActive(false);
            // The selected look for those same buttons is sprite vip_btnmask2 from atlas
            // widgetNew2.
            if (objBtn.name.Contains("6"))
            {
                UISprite uiSprite = GuiMgr.GetComponentOnParent<UISprite>(objBtn, "Backgroundmask");
                if (uiSprite != null)
                {
                    UIAtlas at = Resources.Load(GuiMgr.strAtLasPath + "widgetNew2", typeof(UIAtlas)) as UIAtlas;
                    if (at != null  )
                    {
                        uiSprite.atlas = at;
                        uiSprite.spriteName =  "vip_btnmask2";
                    }
                    
                }

            }
        }

        // Remembering the button lets the next click restore it and lets a repeated click be
        // ignored.
        m_objBtnLastSelectTitel = objBtn;
        // Storing the shown type lets OnReConnection re-show this tab after a reconnect. The parse
        // matches the one used to show the tab above.
        m_firstShowPlaneType =  (eMALLType)(byte)int.Parse(labelTitelType.text);

    }

    /// <summary>
    /// Switches to the "ActivityAnchor" panel and asks it, through the same BasePanel.OpenTitel
    /// hook this class overrides, to open its first-recharge title.
    /// </summary>
    void JumpToActivity(GameObject btn)
    {
        GuiMgr.GetSingel().JumpToPanel("ActivityAnchor");
        BasePanel panel = GuiMgr.GetSingel().GetBasePanelOnList("ActivityAnchor");
        if (panel != null)
        {
            panel.OpenTitel((int)eActivityType.E_Activity_FirstRecharge);
        }
    }

    /// <summary>
    /// Requests current VIP data from the mall system. RestVipanel is handed over as a
    /// RestVipInfoPanel callback to redraw the VIP tab with it. Both ShowPanel and OnVipLevelChange
    /// reach this method.
    /// </summary>
    void SendRestVipanel()
    {
        MallEntitySys MallEntitySys = Global.GetMainPlayer().GetSystem((EntitySystemType)EntitySystemType.EST_MALL) as MallEntitySys;
        if (MallEntitySys == null)
        {
            return;
        }
        MallEntitySys.SendGetCurVipInfo(new RestVipInfoPanel(RestVipanel));
    }
    /// <summary>
    /// Redraws the VIP tab from MallEntitySys.getCurVipInfo. It hides both the locked and unlocked
    /// views and disables the receive button. Then it shows the locked view for level 0, or the
    /// unlocked view with a per-level icon and language strings for levels 1 to 3. It returns
    /// early, leaving the tab as it was, if the VIP panel, mall system, info or any named widget is
    /// missing.
    /// </summary>
    void RestVipanel()
    {

        if (m_objVipPanel == null)
        {
            return;
        }

        MallEntitySys MallEntitySys = Global.GetMainPlayer().GetSystem((EntitySystemType)EntitySystemType.EST_MALL) as MallEntitySys;
        if (MallEntitySys == null)
        {
            return;
        }
        tagVipInfo vipInfo = MallEntitySys.getCurVipInfo();
        if (vipInfo == null)
        {
            return;
        }

        UISprite uiSprite = GuiMgr.GetComponentOnParent<UISprite>(m_objVipPanel, "SpriteVipIcon");
        GameObject objLockVipPanel = GuiMgr.GetSingel().GetPanelObj(m_objVipPanel, "LockVip");
        GameObject objUnLockVipPanel = GuiMgr.GetSingel().GetPanelObj(m_objVipPanel, "UnLockVip");
        if (objLockVipPanel == null || objUnLockVipPanel == null || uiSprite == null)
        {
            return;
        }

        objLockVipPanel.SetActive(false);
        objUnLockVipPanel.SetActive(false);
        UILabel labelLevl = GuiMgr.GetComponentOnParent<UILabel>(objUnLockVipPanel, "Labellevelvalue");
        UILabel labelDay = GuiMgr.GetComponentOnParent<UILabel>(objUnLockVipPanel, "Labeldayvalue");
        UILabel labelAddup = GuiMgr.GetComponentOnParent<UILabel>(objUnLockVipPanel, "Labeladdupvalue");
        CountDownTool labelCouturn = GuiMgr.GetComponentOnParent<CountDownTool>(objUnLockVipPanel, "LabelCounstvalue");

        UILabel labelPakageName = GuiMgr.GetComponentOnParent<UILabel>(objUnLockVipPanel, "LabelPackageName");
        UIImageButton btnReceive = GuiMgr.GetComponentOnParent<UIImageButton>(objUnLockVipPanel, "ButtonReceiveVipPackage");
        if (labelLevl == null || labelDay == null || labelAddup == null || labelCouturn == null || labelPakageName == null || btnReceive == null)
        {
            return;
        }

        // Disabled until the package countdown reaches zero, when OnCountDownZero enables it.
        btnReceive.isEnabled = false;
        // The switch has no default. A level outside 0 to 3 leaves both views hidden but still
        // passes the non-zero check below.
        switch (vipInfo.vipLevl)
        {
            case 0:
                objLockVipPanel.SetActive(true);
                break;
            case 1:
                objUnLockVipPanel.SetActive(true);
                uiSprite.spriteName = "vip_icon_yink";
                // MakePixelPerfect resizes the sprite to the native size of the newly chosen
                // sprite, whose dimensions can differ per level.
                uiSprite.MakePixelPerfect();
                labelLevl.text = DataManager.GetLanguage(502);
                labelPakageName.text = DataManager.GetLanguage(503);
                break;
            case 2:
                objUnLockVipPanel.SetActive(true);
                uiSprite.spriteName = "vip_icon_jink";
                uiSprite.MakePixelPerfect();
                labelLevl.text = DataManager.GetLanguage(573);
                labelPakageName.text = DataManager.GetLanguage(574); ;
                break;
            case 3:
                objUnLockVipPanel.SetActive(true);
                uiSprite.spriteName = "vip_icon_zhuansk";
                uiSprite.MakePixelPerfect();
                labelLevl.text = DataManager.GetLanguage(770);
                labelPakageName.text = DataManager.GetLanguage(772); ;
                break;
        }


        // Countdown set-up for unlocked levels. The tag time is realtimeSinceStartup truncated to
        // whole seconds, for example 123.8 becomes 123, and the maximum is
        // vipInfo.nextPackageTime. When it expires, OnCountDownZero runs. reSetInvoke is cleared
        // so the countdown does not restart by itself.
        if (vipInfo.vipLevl != 0)
        {
            labelDay.text = vipInfo.overDay.ToString() + DataManager.GetLanguage(686); ;
            labelAddup.text = vipInfo.sumeReturn.ToString();
            labelCouturn.setTagsTime((long)Time.realtimeSinceStartup);
            labelCouturn.m_fMaxSencends = vipInfo.nextPackageTime;
            labelCouturn.reSetInvoke = false;
            labelCouturn.m_bNotShouldUnit = true;
            labelCouturn.onCountDownZero = OnCountDownZero;
        }
        
        // Selects the first level's package view by default, which also writes "0" into
        // LabelSelectVipId for OnGoButVIP.
        GameObject objLvel1 = GuiMgr.GetSingel().GetPanelObj(m_objVipPanel, "VipLevl1");
        if (objLvel1 != null)
        {
            OnVIPTitleClick(objLvel1);
        }
        m_objVipPanel.SetActive(true);

    }
    /// <summary>
    /// Callback from the VIP countdown. obj is the countdown object, whose UILabel is forced to
    /// "00:00:00", and the receive-package button becomes clickable. Nothing changes if either
    /// widget is missing.
    /// </summary>
    void OnCountDownZero(GameObject obj)
    {
        UILabel labelCouturn = obj.GetComponent<UILabel>();
        UIImageButton btnReceive = GuiMgr.GetComponentOnParent<UIImageButton>(m_objVipPanel, "ButtonReceiveVipPackage");
        if (labelCouturn == null || btnReceive == null)
        {
            return;
        }
        labelCouturn.text = "00:00:00";
        btnReceive.isEnabled = true;
    }
    /// <summary>
    /// Chooses the package view by the digit in the clicked object's name. "1" is tested first, so
    /// a name containing both 1 and 2 selects level 1. VipLevl1 writes "0", VipLevl2 writes "1" and
    /// VipLevl3 writes "2" into LabelSelectVipId, giving a zero-based index. A name with none of
    /// the digits changes nothing.
    /// </summary>
    void OnVIPTitleClick(GameObject btn)
    {
        String strName =  btn.name;
       GameObject objVipLevl1 = GuiMgr.GetSingel().GetPanelObj(m_objVipPanel, "VipLevl1");
       GameObject objVipLevl2 = GuiMgr.GetSingel().GetPanelObj(m_objVipPanel, "VipLevl2");
       GameObject objVipLevl3 = GuiMgr.GetSingel().GetPanelObj(m_objVipPanel, "VipLevl3");
       if (objVipLevl1 == null || objVipLevl2 == null || objVipLevl3 == null)
       {
           return;
       }

       GameObject objPackage1 = GuiMgr.GetSingel().GetPanelObj(objVipLevl1, "Vipackage");
       GameObject objPackage2 = GuiMgr.GetSingel().GetPanelObj(objVipLevl2, "Vipackage");
       GameObject objPackage3 = GuiMgr.GetSingel().GetPanelObj(objVipLevl3, "Vipackage");
       UILabel labelSelectID = GuiMgr.GetComponentOnParent<UILabel>(m_objVipPanel, "LabelSelectVipId");
       if (objPackage1 == null || objPackage2 == null || objPackage3 == null || labelSelectID == null)
       {
           return;
       }

       if (strName.Contains("1"))
       {
           objPackage1.SetActive(true);
           objPackage2.SetActive(false);
           objPackage3.SetActive(false);
           labelSelectID.text = "0";
       }
       else if (strName.Contains("2"))
       {
           objPackage2.SetActive(true);
           objPackage1.SetActive(false);
           objPackage3.SetActive(false);
           labelSelectID.text = "1";
       }
       else if (strName.Contains("3"))
       {
           objPackage3.SetActive(true);
           objPackage2.SetActive(false);
           objPackage1.SetActive(false);
           labelSelectID.text = "2";
       }

    }
    /// <summary>
    /// Buys the selected VIP level. The zero-based index in LabelSelectVipId picks an entry from
    /// GetVipInfos. For example, "1" picks list[1]. The entry's data property 0 is passed to
    /// AndroidSDKManager.ShopMallBuy. The method does nothing unless the list holds exactly
    /// E_Vip_Max entries.
    /// </summary>
    public void OnGoButVIP(GameObject btn)
    {
        UILabel labelSelectID = GuiMgr.GetComponentOnParent<UILabel>(m_objVipPanel, "LabelSelectVipId");
        if (labelSelectID == null)
        {
            return;
        }
        MallEntitySys MallEntitySys = Global.GetMainPlayer().GetSystem((EntitySystemType)EntitySystemType.EST_MALL) as MallEntitySys;
        if (MallEntitySys == null)
        {
            return;
        }
        List<tagMallElement> list = MallEntitySys.GetVipInfos();
        if (list.Count != (Int32)RechargeType.E_Vip_Max)
        {
            return;
        }
        // OnVIPTitleClick only ever writes 0, 1 or 2 here. Any other text must come from the
        // scene's initial label value.
        int vipLevl = int.Parse(labelSelectID.text);
        if (vipLevl < (Int32)RechargeType.E_Vip_0 || vipLevl > (Int32)RechargeType.E_Vip_Max)
        {
            return;
        }
        tagMallElement elements = list[vipLevl];
        if (elements == null)
        {
            return;
        }
        AndroidSDKManager.GetSingel().ShopMallBuy(elements.itfDataProperty.ToString(0u));
    }


    /// <summary>
    /// Rebuilds one tab's content from the player's MallEntitySys. Types outside the open range
    /// NONE..MAX are ignored. VIP delegates to a server request. Every other type gets a panel, a
    /// container and an element list. Scroll-view tabs are cleared and refilled in pages; the luck
    /// draw grid reuses its existing children by name.
    /// </summary>
    public void RestScorllViewPanel(eMALLType mallType)
    {
        if (mallType <= eMALLType.E_MALL_NONE || mallType >= eMALLType.E_MALL_MAX)
        {
            return;
        }

        if (mallType == eMALLType.E_MALL_VIP)
        {
            SendRestVipanel();
            return;
        }


        GameObject objPanel = null;
        UIScorllViewEx scrollview = null;
        List<tagMallElement> listTemp = null;

        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        MallEntitySys MallEntitySys = Global.GetMainPlayer().GetSystem((EntitySystemType)EntitySystemType.EST_MALL) as MallEntitySys;
        if (MallEntitySys == null)
        {
            return;
        }

        // Re-registered on every rebuild, so the mall system can show the floating shop prompt for
        // whichever tab is active.
        MallEntitySys.SetShowShopPrompt(ShowShopPrompt);

        // Shared templates used by chest, package, prop, honor and achievement. The recharge and
        // luck draw cases replace one or both below.
        m_objItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "PublicScrollViewItemTemp");
        m_objPageTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "PublicScrollViewPageTemp");

        switch (mallType)
        {
            case eMALLType.E_MALL_RECHARGE:
                objPanel = m_objRechargePanel;
                scrollview = m_uiScorllViewRecharge;
                // Recharge items and pages use their own templates, and the list comes from
                // itflistRechageElements.
                m_objItemTemp = m_objItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "RechargeItemTemp");
                m_objPageTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "RechargePageTemp");
                listTemp = MallEntitySys.itflistRechageElements;


                // Besides the list, the recharge tab gets a card entity created from
                // CreateVirtualCards with id 10001u. If the card or its object cannot be created,
                // the method returns before the recharge list is rebuilt.
                Cards cards = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_PLAYER, 10001u);
                if (cards == null)
                {
                    return;
                }

                GameObject objGo = GuiMgr.GetSingel().CreateCardEntity(cards);
                if (objGo == null)
                {
                    return;
                }

                GameObject objCardsForecast = GuiMgr.GetSingel().GetPanelObj(objPanel, "ForcastCard");
                if (objCardsForecast != null)
                {
                    // Removes the card left by a previous rebuild so only one "ForcastCard" stays
                    // under the panel. Unity's Destroy takes effect at the end of the frame.
                    UnityEngine.Object.Destroy(objCardsForecast);
                }

                // The card is attached only if RewardContext exists, at local position (-192, -12,
                // -5) with unit scale.
                GameObject objRewardContext = GuiMgr.GetSingel().GetPanelObj(objPanel, "RewardContext");
                if (objRewardContext != null)
                {
                    objGo.name = "ForcastCard";
                    objGo.transform.parent = objRewardContext.transform;
                    objGo.transform.localScale = new Vector3(1, 1, 1);
                    objGo.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    objGo.transform.localPosition = new Vector3(-192, -12, -5);

                }
                break;
            // No scroll view for the luck draw. Its items go into m_uiGridExLuckDraw, and only the
            // item template changes.
            case eMALLType.E_MALL_LUCKDRAW:
                objPanel = m_objLuckDrawPanel;
                m_objItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "LuckDrawItemTemp");

                listTemp = MallEntitySys.itflistLuckDrawElements;
            
                break;
            case eMALLType.E_MALL_CHEST:
                objPanel = m_objChestPanel;
                scrollview = m_uiScorllViewChest;
                listTemp = MallEntitySys.itflistChestElements;
               
                break;
            case eMALLType.E_MALL_PACKAGE:
                objPanel = m_objPackagePanel;
                scrollview = m_uiScorllViewPackage;
                listTemp = MallEntitySys.itflistPackageElements;
                break;
            case eMALLType.E_MALL_PROP:
                objPanel = m_objPropPanel;
                scrollview = m_uiScorllViewProp;
                listTemp = MallEntitySys.itflistPropElements;
               
                break;
            case eMALLType.E_MALL_HONOR:
                objPanel = m_objHonorPanel;
                scrollview = m_uiScorllViewHonor;
                listTemp = MallEntitySys.itflistHonorElements;
                break;
            case eMALLType.E_MALL_ACHIEVE:
                objPanel = m_objAchievePanel;
                scrollview = m_uiScorllViewAchieve;
                listTemp = MallEntitySys.itfAchieveList;
                break;
            default:
                break;

        }

        // A missing panel or list leaves the existing items untouched.
        if (objPanel == null || listTemp == null)
        {

            return;
        }

        if (mallType != eMALLType.E_MALL_LUCKDRAW)
        {

            // Clearing first means a rebuild replaces the previous pages instead of appending
            // duplicates.
            scrollview.ClearAllItem();

            if (listTemp.Count > 0)
            {
                // nIndex counts only elements actually added, and AddMallElements derives page and
                // item names from it. For example, a recharge list [a, vip-entry, b] gives a index
                // 1 and b index 2.
                Int32 nIndex = 1;
                foreach (var tagIterator in listTemp)
                {
                    // Recharge skips entries whose data property 4 equals "vip", since those are
                    // bought from the VIP tab through OnGoButVIP.
                    if (mallType == eMALLType.E_MALL_RECHARGE)
                    {
                        if (tagIterator.itfDataProperty.ToString(4u).CompareTo("vip") == 0)
                        {
                            continue;
                        }
                    }
                    if (mallType == eMALLType.E_MALL_VIP)
                    {
                        if (tagIterator.itfDataProperty.ToString(4u).CompareTo("vip") != 0)
                        {
                            continue;
                        }
                    }

                    AddMallElements(tagIterator, mallType, nIndex++, scrollview);

                }
            }

            // Lays out once after every page has been added.
            scrollview.LayOut();
        }
        else
        {
            // An empty luck draw list leaves both the grid and the count label unchanged.
            if (listTemp.Count > 0)
            {
                Int32 nIndex = 1;
                foreach (var tagIterator in listTemp)
                {
                    AddMallLuckDraw(tagIterator, mallType, nIndex++);

                }
                GameObject objLabelCuirCount = GuiMgr.GetSingel().GetPanelObj(gameObject, "LabelCuirCount");

                // The count label reads the third luck draw element (index 2), so that list must
                // hold at least three entries. Its base property slots 2 and 3 are joined with
                // "/". For example, values 1 and 5 give the prefix followed by "1/5".
                if (objLabelCuirCount != null && MallEntitySys.itflistLuckDrawElements[2].itfBaseProperty != null)
                {
                    UILabel itemLabel = objLabelCuirCount.GetComponent<UILabel>();
                    string str ="@{834}@"+ MallEntitySys.itflistLuckDrawElements[2].itfBaseProperty.ToInt(2u) +  "/" +  MallEntitySys.itflistLuckDrawElements[2].itfBaseProperty.ToInt(3u);
                    itemLabel.text = str;
                }

            }
        }

    }
    /// <summary>
    /// Items are named from the type and a 1-based index, for example
    /// "E_MALL_LUCKDRAWMallLuckDrawElements2". An existing grid child with that name is reused;
    /// otherwise m_objItemTemp is cloned. Rebuilds after a draw therefore update slots in place.
    /// repositionNow asks the grid to lay its children out again.
    /// </summary>
    void AddMallLuckDraw(tagMallElement elements, eMALLType mallType, Int32 nIndex)
    {
        if (elements == null)
        {
            return;
        }

        string strElementsName = mallType.ToString() + "MallLuckDrawElements" + nIndex.ToString();
        GameObject objCreate = GuiMgr.GetSingel().GetPanelObj((m_uiGridExLuckDraw as UIGridEx).gameObject, strElementsName);
        if (objCreate == null)
        {
            objCreate = UnityEngine.Object.Instantiate(m_objItemTemp) as GameObject;
        }
        if (objCreate == null)
        {
            return;
        }

        // The name must end in the index digit, because the luck draw branch of
        // UpdataElementsPropert reads the last character of the name.
        objCreate.name = mallType.ToString() + "MallLuckDrawElements" + nIndex.ToString();
        objCreate.SetActive(true);
        objCreate.transform.parent = ((m_uiGridExLuckDraw as UIGridEx).gameObject as GameObject).transform;
        objCreate.transform.localScale = UnityEngine.Vector3.one;
        m_uiGridExLuckDraw.repositionNow = true;

        UpdataElementsPropert(elements, mallType, objCreate);
    }

    /// <summary>
    /// Places one item into a page of the scroll view. Pages hold 4 recharge items or 6 of any
    /// other type. The page number is (nIndex - 1) / perPage + 1, so with 6 per page index 7 lands
    /// on page 2. A new page is cloned when nIndex % perPage == 1, which means indices 1, 7, 13 for
    /// 6 per page and 1, 5, 9 for 4 per page. Other indices find the page already created under the
    /// scroll view by name.
    /// </summary>
    void AddMallElements(tagMallElement elements, eMALLType mallType, Int32 nIndex, UIScorllViewEx uiScorllView)
    {
        if (elements == null)
        {
            return;
        }

        GameObject objPage = null;
        // m_nMaxNumOfPage is static and is written here before every use.
        m_nMaxNumOfPage = mallType == eMALLType.E_MALL_RECHARGE ? 4 : 6;
        int nPageIndex = (nIndex - 1) / m_nMaxNumOfPage + 1;
        string strPageElementsName = mallType.ToString() + "ElementsPage" + nPageIndex.ToString();
        if (nIndex % m_nMaxNumOfPage == 1)
        {
            objPage = UnityEngine.Object.Instantiate(m_objPageTemp) as GameObject;
            objPage.name = strPageElementsName;
            objPage.SetActive(true);
            uiScorllView.AddItem(objPage);
        }

        if (objPage == null)
        {
            objPage = GuiMgr.GetSingel().GetPanelObj(uiScorllView.gameObject, strPageElementsName);
        }
        if (objPage == null)
        {
            return;
        }


        // Item names follow type + "MallElements" + index, for example "E_MALL_PROPMallElements4".
        // RefreshPropElementByGuid rebuilds this exact name to find an item later.
        GameObject objCreate = UnityEngine.Object.Instantiate(m_objItemTemp) as GameObject;
        if (objCreate != null)
        {
            objCreate.name = mallType.ToString() + "MallElements" + nIndex.ToString();
            objCreate.SetActive(true);
           
            // Each page template holds a GridPage grid. The item is parented there at the origin
            // and the grid is asked to reposition.
            UIGridEx GridPage = GuiMgr.GetComponentOnParent<UIGridEx>(objPage, "GridPage");
            if (GridPage != null)
            {
                objCreate.transform.parent = (GridPage as UIGridEx).gameObject.transform;
                objCreate.transform.localPosition = UnityEngine.Vector3.zero;
                objCreate.transform.localScale = UnityEngine.Vector3.one;
                GridPage.repositionNow = true;
              
            }

            UpdataElementsPropert(elements, mallType, objCreate);

          
        }

    }
    /// <summary>
    /// Reacts to item count changes in the bag. GetElementTypeBySid maps the card's data property 0
    /// to a mall type. Package items use the package panel and list; any other non-NONE type uses
    /// the prop panel and list. The method finds the matching item widget, updates its owned count
    /// and enables Use only while the count is above zero.
    /// </summary>
    public void RefreshPropElementByGuid(Cards card)
    {

        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem((EntitySystemType)EntitySystemType.EST_BAG) as BagEntitySys;
        MallEntitySys mallSys = Global.GetMainPlayer().GetSystem((EntitySystemType)EntitySystemType.EST_MALL) as MallEntitySys;
        if (bagSys == null || mallSys == null)
        {
            return;
        }

        ItemCards itemcard = card as ItemCards;

        int GID = itemcard.itfDataProperty.ToInt(0u);
        eMALLType mallType =  mallSys.GetElementTypeBySid(GID);

        if (mallType == eMALLType.E_MALL_NONE)
        {
            return;
        }
        GameObject objPanel = m_objPropPanel;
        List<tagMallElement> listTemp = mallSys.itflistPropElements;
        if (mallType == eMALLType.E_MALL_PACKAGE)
        {
            objPanel = m_objPackagePanel;
            listTemp = mallSys.itflistPackageElements;
        }


        if (objPanel == null || itemcard == null)
        {
            return;
        }

        // Nothing to update when the tab has not been built and is not visible.
        if (m_bCreatedPanel[(Int32)mallType] == false && !objPanel.activeSelf)
        {
            return;
        }
        m_bCreatedPanel[(Int32)mallType] = false;

        // Finds the element's 1-based position by comparing data property 1, matching the
        // numbering AddMallElements used. For example, a match in the second entry gives index 2.
        // With no match, index ends at Count + 1, the name lookup finds nothing, and the method
        // returns.
        Int32 index = 1;
        foreach (var iterator in listTemp)
        {
            if (iterator.itfDataProperty.ToInt(1u) == itemcard.itfDataProperty.ToInt(1u))
            {
                break;
            }
            index++;
        }

        // Adding an enum to a string uses the member name, so this reproduces the name given in
        // AddMallElements.
        string strElementName = mallType + "MallElements" + index.ToString();
        GameObject objElementsCur = GuiMgr.GetSingel().GetPanelObj(objPanel, strElementName);
        if (objElementsCur == null)
        {
            return;
        }

        UILabel labelHave = GuiMgr.GetComponentOnParent<UILabel>(objElementsCur, "LabelCurNum");
        UIImageButton btnUse = GuiMgr.GetComponentOnParent<UIImageButton>(objElementsCur, "ButtonUseProp");

        if (labelHave == null || btnUse == null)
        {
            return;
        }

        labelHave.text = itemcard.itfOverlayNum.ToString();

        if (itemcard.itfOverlayNum > 0)
        {
            btnUse.isEnabled = true;
        }
        else
        {
            btnUse.isEnabled = false;
        }

        // Clearing the flag makes the next ShowPanel of this tab rebuild it completely.
        m_bCreatedPanel[(Int32)mallType] = false;
    }

    /// <summary>
    /// Countdown-expiry callback for a luck draw item. obj is the countdown label, and its
    /// grandparent is the item root. The free-draw button is made clickable, and the countdown is
    /// told to restart if it carries a tag time. Then the item's buttons are redrawn by
    /// RestGoodLuckState with maxCount 0, which selects the free-draw state.
    /// </summary>
    public void OnCountDownZeroUpdataBtnStatus(GameObject obj)
    {
        GameObject panelCurPrice1 = GuiMgr.GetSingel().GetPanelObj(obj.transform.parent.parent.gameObject, "ButtonFreeReward");
        CountDownTool countDown = GuiMgr.GetComponentOnParent<CountDownTool>(obj.transform.parent.parent.gameObject, "LabelItemCountdown");
        panelCurPrice1.GetComponent<UIImageButton>().isEnabled = true;

        if (countDown.GetTagsTime() != 0)
        {
            countDown.reSetInvoke = true;
        }

        // The free-draw button's parent is searched for LabelGUID, which holds data property 1
        // written by the luck draw branch of UpdataElementsPropert.
        GameObject objParent = (panelCurPrice1.transform.parent).gameObject;
        UILabel labelGID = GuiMgr.GetComponentOnParent<UILabel>(objParent, "LabelGUID");

        if (objParent == null || labelGID == null)
        {
            return;
        }

        MallEntitySys MallEntitySys = Global.GetMainPlayer().GetSystem((EntitySystemType)EntitySystemType.EST_MALL) as MallEntitySys;
        if (MallEntitySys == null)
        {
            return;
        }

        tagMallElement tagElements = MallEntitySys.GetLuckElement(int.Parse(labelGID.text));
        if (tagElements == null)
        {
            return;
        }

        RestGoodLuckState(tagElements, 0, objParent);
    }
   /// <summary>
   /// Fills one item widget from a tagMallElement, choosing fields by tab type. Each branch looks
   /// up its named child widgets and returns early if any is missing, leaving the tab's flag
   /// unchanged. Texts are cleared before being set. Recharge uses data slot 0 as its GUID; other
   /// tabs use slot 1 as the GUID, slot 2 for the picture, slot 3 for the name and slot 5 for the
   /// price.
   /// </summary>
   void UpdataElementsPropert(tagMallElement elements, eMALLType mallType, GameObject objElement)
    {

        if (mallType == eMALLType.E_MALL_RECHARGE)
        {
            UILabel labelGUID = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelGUID");
            UITexture spriteItemPic = GuiMgr.GetComponentOnParent<UITexture>(objElement, "SpriteItemPicture");
            UILabel labelItemDes = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelDescription");
            UILabel labelItemAdd = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelAdditional");
            GameObject objReceive = GuiMgr.GetSingel().GetPanelObj(objElement, "ButtonReceiveReward");
            if (labelGUID == null || spriteItemPic == null || labelItemDes == null || labelItemAdd == null || objReceive == null)
            {
                return;
            }

            UILabel labelReceive = GuiMgr.GetComponentOnParent<UILabel>(objReceive, "Label");
            if (labelReceive == null)
            {
                return;
            }

            labelGUID.text = string.Empty;
            labelItemDes.text = string.Empty;
            labelReceive.text = string.Empty;

            // Recharge stores data slot 0 in the GUID label. OnRechargeBuy later passes it
            // straight to AndroidSDKManager.ShopMallBuy.
            labelGUID.text = elements.itfDataProperty.ToString(0u);

            // Slot 5 holds "picture&extra". For example, "icon&bonus" sets texture "icon" and
            // extra text "bonus". A value without "&" sets only the texture. Three or more parts
            // set the texture but not the extra label.
            String[] strTemp = elements.itfDataProperty.ToString(5u).Split(new string[] { "&" }, StringSplitOptions.None);
            if (strTemp != null)
            {
                if (strTemp.Length > 0)
                {
                    GuiMgr.SetPropTexture(ref spriteItemPic, strTemp[0]);
                }
                if (strTemp.Length == 2)
                {
                    labelItemAdd.text = strTemp[1];
                }
            }

            labelItemDes.text = elements.itfDataProperty.ToString(3u);
            // The receive button shows the fixed "@{6027}@" prefix followed by data slot 1.
            labelReceive.text = "@{6027}@" + elements.itfDataProperty.ToString(1u);

            m_bCreatedPanel[(Int32)mallType] = true;
        }
        else if (mallType == eMALLType.E_MALL_LUCKDRAW)
        {
            // Luck draw item: GUID from slot 1, picture from slot 2, description from slot 3, then
            // the countdown and button state.
            UILabel labelGUID = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelGUID");
            UITexture spriteItemPic = GuiMgr.GetComponentOnParent<UITexture>(objElement, "SpriteItemPicture");
            UILabel labelItemDes = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelItemDescription");
            if (labelGUID == null || spriteItemPic == null  || labelItemDes == null )
            {
                return;
            }
         
            labelGUID.text = string.Empty;
            labelItemDes.text = string.Empty;
          
            labelGUID.text = elements.itfDataProperty.ToString(1u);
            GuiMgr.SetPropTexture(ref spriteItemPic, elements.itfDataProperty.ToString(2u));
            labelItemDes.text = elements.itfDataProperty.ToString(3u);


            MallEntitySys MallEntitySys = Global.GetMainPlayer().GetSystem((EntitySystemType)EntitySystemType.EST_MALL) as MallEntitySys;

            int nIndex = int.Parse(objElement.name.Substring(objElement.name.Length - 1));


            // Without base property data, the tab is marked unbuilt and the countdown and buttons
            // are left as they were, so the next ShowPanel rebuilds it.
            if (elements.itfBaseProperty == null)
            {
                m_bCreatedPanel[(Int32)mallType] = false;
                return;
            }
            int goodsID = elements.itfDataProperty.ToInt(1u);
            // GetCountItem returns the remaining wait for this goods id. It is used both as the
            // countdown maximum and as maxCount for RestGoodLuckState: a positive value shows the
            // paid options, and zero or less shows the free draw.
            long time = MallEntitySys.GetCountItem(goodsID);
            GameObject countDown = GuiMgr.GetSingel().GetPanelObj(objElement,"LabelItemCountdown");
            countDown.GetComponent<CountDownTool>().m_fMaxSencends = time;
            countDown.GetComponent<CountDownTool>().m_bNotShouldUnit = true;
            // The countdown starts from the current whole-second realtime. When it expires,
            // OnCountDownZeroUpdataBtnStatus switches the item back to its free state.
            countDown.GetComponent<CountDownTool>().setTagsTime((long)Time.realtimeSinceStartup);
            countDown.GetComponent<CountDownTool>().reSetInvoke = false;
            countDown.GetComponent<CountDownTool>().onCountDownZero = OnCountDownZeroUpdataBtnStatus;


            RestGoodLuckState(elements, time, objElement);

            m_bCreatedPanel[(Int32)mallType] = true;
        }
        else if (mallType == eMALLType.E_MALL_CHEST)
        {
            // Chest item: currency icon chosen by data slot 6, with name, description and price
            // from slots 3, 4 and 5.
            UILabel labelGUID = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelGUID");
            UITexture spriteItemPic = GuiMgr.GetComponentOnParent<UITexture>(objElement, "SpriteItemPicture");
            UILabel labelItemName = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelPublicItemName");
            UILabel labelItemDes = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelPublicItemDes");
            UILabel labelItemPrice = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelPublicItemPrice");
            UISprite spritePrice = GuiMgr.GetComponentOnParent<UISprite>(objElement, "SpritePublicItemPrice1");
            if (labelGUID == null || spriteItemPic == null || labelItemDes == null || labelItemPrice == null || labelItemName == null || spritePrice == null)
            {
                return;
            }
            GuiMgr.GetSingel().SetCurrencyIconByConsType(ref spritePrice, elements.itfDataProperty.ToInt(6u));
            labelGUID.text = string.Empty;
            labelItemDes.text = string.Empty;
            labelItemPrice.text = string.Empty;


            labelGUID.text = elements.itfDataProperty.ToString(1u);
            GuiMgr.SetPropTexture(ref spriteItemPic, elements.itfDataProperty.ToString(2u));
            labelItemName.text = elements.itfDataProperty.ToString(3u);
            labelItemDes.text = elements.itfDataProperty.ToString(4u);
            labelItemPrice.text = elements.itfDataProperty.ToString(5u);

            UIButtonMessage btnBuy = GuiMgr.GetComponentOnParent<UIButtonMessage>(objElement, "ButtonSubmitBuy");
            if (btnBuy == null)
            {
                return;
            }
            // The buy button invokes OnSubmitChest by name, so the string must match the method
            // name exactly.
            btnBuy.functionName = "OnSubmitChest";
            m_bCreatedPanel[(Int32)mallType] = true;
        }
        else if (mallType == eMALLType.E_MALL_PACKAGE)
        {
            // Package item: currency icon from slot 7. Slot 6 is a unique flag; when it is 1, the
            // buy button is hidden and the PropUnique block shows the owned count from the bag.
            UILabel labelGUID = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelGUID");
            UITexture spriteItemPic = GuiMgr.GetComponentOnParent<UITexture>(objElement, "SpriteItemPicture");
            UILabel labelItemName = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelPublicItemName");
            UILabel labelItemDes = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelPublicItemDes");
            UILabel labelItemPrice = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelPublicItemPrice");
            UISprite spritePrice = GuiMgr.GetComponentOnParent<UISprite>(objElement, "SpritePublicItemPrice1");
            UILabel labelHaveCount = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelCurNum");
            if (labelGUID == null || spriteItemPic == null || labelItemDes == null || labelItemPrice == null || labelItemName == null || labelHaveCount == null || spritePrice == null)
            {
                return;
            }
            GuiMgr.GetSingel().SetCurrencyIconByConsType(ref spritePrice, elements.itfDataProperty.ToInt(7u));
            labelGUID.text = string.Empty;
            labelItemDes.text = string.Empty;
            labelItemPrice.text = string.Empty;

            labelGUID.text = elements.itfDataProperty.ToString(1u);
            GuiMgr.SetPropTexture(ref spriteItemPic, elements.itfDataProperty.ToString(2u));
            labelItemName.text = elements.itfDataProperty.ToString(3u);
            labelItemDes.text = elements.itfDataProperty.ToString(4u);
            labelItemPrice.text = elements.itfDataProperty.ToString(5u);


            // 设置独一物品的相关接口
            GameObject objBtnSubmit = GuiMgr.GetSingel().GetPanelObj(objElement, "ButtonSubmitBuy");
            GameObject objPropUnique = GuiMgr.GetSingel().GetPanelObj(objElement, "PropUnique");
            if (objBtnSubmit == null || objPropUnique == null)
            {
                return;
            }


            //类型  0 表示非独一 1表示独一
            if (elements.itfDataProperty.ToInt(6u) == 1)
            {
                objBtnSubmit.SetActive(false);
                objPropUnique.SetActive(true);

                BagEntitySys bagSys = Global.GetMainPlayer().GetSystem((EntitySystemType)EntitySystemType.EST_BAG) as BagEntitySys;
                if (bagSys == null)
                {
                    return;
                }
  
           
                // The bag lookup uses slot 1, the same string written into the GUID label. If no
                // card is found, Use is disabled and the count shows "0".
                Cards cardElement = bagSys.itfCardsMgr.GetCards(eCardsType.E_CARDS_ITEM, elements.itfDataProperty.ToString(1u));
                if (cardElement == null)
                {
                    UIImageButton btnUse = GuiMgr.GetComponentOnParent<UIImageButton>(objElement, "ButtonUseProp");
                    btnUse.isEnabled = false;
                }

                ItemCards elementsPorp = cardElement as ItemCards;
                if (elementsPorp != null)
                {
                    labelHaveCount.text = elementsPorp.itfOverlayNum.ToString();
                }
                else 
                {
                    labelHaveCount.text = "0";
                }

            } 
            UIButtonMessage btnBuy = GuiMgr.GetComponentOnParent<UIButtonMessage>(objElement, "ButtonSubmitBuy");
            if (btnBuy == null)
            {
                return;
            }
            // Package purchases go through SubimtPackageOrProp, which buys one unit directly
            // because the button's parent name does not contain "Prop".
            btnBuy.functionName = "SubimtPackageOrProp";
            m_bCreatedPanel[(Int32)mallType] = true;
        }
        else if (mallType == eMALLType.E_MALL_PROP)
        {
            // Prop item. By default the buy button is hidden and PropUnique is shown. When data
            // slot 6 is positive, it picks the currency icon. When slot 6 is zero or less, a
            // disabled buy button is shown, PropUnique's submit and use buttons are hidden, HasNum
            // is shown, the price icon is hidden and the price label moves to (-349, 98, -5).
            UILabel labelGUID = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelGUID");
            UITexture spriteItemPic = GuiMgr.GetComponentOnParent<UITexture>(objElement, "SpriteItemPicture");
            UILabel labelItemName = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelPublicItemName");
            UILabel labelItemDes = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelPublicItemDes");
            UILabel labelItemPrice = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelPublicItemPrice");
            UILabel labelHaveCount = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelCurNum");
            UISprite spritePrice = GuiMgr.GetComponentOnParent<UISprite>(objElement, "SpritePublicItemPrice1");

            if (labelGUID == null || spriteItemPic == null || labelItemDes == null 
                || labelItemPrice == null || labelItemName == null || labelHaveCount == null || spritePrice == null)
            {
                return;
            }

            UIImageButton btnSubmit = GuiMgr.GetComponentOnParent<UIImageButton>(objElement, "ButtonSubmitBuy");

            GameObject objPropUnique = GuiMgr.GetSingel().GetPanelObj(objElement, "PropUnique");

            if (btnSubmit == null || objPropUnique == null )
            {
                return;
            }
            btnSubmit.gameObject.SetActive(false);
            objPropUnique.SetActive(true);

            if (elements.itfDataProperty.ToInt(6u) > 0)
            {
                
                GuiMgr.GetSingel().SetCurrencyIconByConsType(ref spritePrice, elements.itfDataProperty.ToInt(6u));
                
            }
            else
            {
                btnSubmit.gameObject.SetActive(true);
                objPropUnique.SetActive(true);
                btnSubmit.isEnabled = false;
                GameObject btnSubmitProp = GuiMgr.GetSingel().GetPanelObj(objPropUnique, "ButtonSubmitProp");
                GameObject btnUse = GuiMgr.GetSingel().GetPanelObj(objPropUnique, "ButtonUseProp");
                GameObject objHasNum = GuiMgr.GetSingel().GetPanelObj(objPropUnique, "HasNum");

                if (btnSubmitProp != null && btnUse != null && objHasNum != null)
                {
                    btnSubmitProp.SetActive(false);
                    btnUse.SetActive(false);
                    objHasNum.SetActive(true);
                    spritePrice.gameObject.SetActive(false);
                    labelItemPrice.transform.localPosition = new Vector3(-349, 98, -5);
                    
                }

            }
            labelGUID.text = string.Empty;
            labelItemDes.text = string.Empty;
            labelItemPrice.text = string.Empty;
            labelHaveCount.text = string.Empty;

            // Returning here leaves the labels cleared and the tab flag unset, so the next show
            // retries.
            BagEntitySys bagSys = Global.GetMainPlayer().GetSystem((EntitySystemType)EntitySystemType.EST_BAG) as BagEntitySys;
            if (bagSys == null)
            {
                return;
            }

            Cards cardElement = bagSys.itfCardsMgr.GetCards(eCardsType.E_CARDS_ITEM, elements.itfDataProperty.ToString(1u));
            if (cardElement == null)
            {
                UIImageButton btnUse = GuiMgr.GetComponentOnParent<UIImageButton>(objElement, "ButtonUseProp");
                btnUse.isEnabled = false;
            }

            ItemCards elementsPorp = cardElement as ItemCards;
            if (elementsPorp != null)
            {
                labelHaveCount.text = elementsPorp.itfOverlayNum.ToString();
            }
            else 
            {
                labelHaveCount.text = "0";
            }

            labelGUID.text = elements.itfDataProperty.ToString(1u);
            GuiMgr.SetPropTexture(ref spriteItemPic, elements.itfDataProperty.ToString(2u));
            labelItemName.text = elements.itfDataProperty.ToString(3u);
            labelItemDes.text = elements.itfDataProperty.ToString(4u);
            // A positive slot 5 is shown as the price. Zero or less shows language entry 725
            // instead.
            labelItemPrice.text = elements.itfDataProperty.ToInt(5u) > 0 ? elements.itfDataProperty.ToString(5u) : DataManager.GetLanguage(725);
            m_bCreatedPanel[(Int32)mallType] = true;
        }
        else if (mallType == eMALLType.E_MALL_HONOR)
        {
            // Honor item: same slots as chest, and the buy button invokes SubimtHonor by name.
            UILabel labelGUID = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelGUID");
            UITexture spriteItemPic = GuiMgr.GetComponentOnParent<UITexture>(objElement, "SpriteItemPicture");
            UILabel labelItemName = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelPublicItemName");
            UILabel labelItemDes = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelPublicItemDes");
            UILabel labelItemPrice = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelPublicItemPrice");
            UISprite spritePrice = GuiMgr.GetComponentOnParent<UISprite>(objElement, "SpritePublicItemPrice1");
            if (labelGUID == null || spriteItemPic == null || labelItemDes == null || labelItemPrice == null || labelItemName == null || spritePrice == null)
            {
                return;
            }
            labelGUID.text = string.Empty;
            labelItemDes.text = string.Empty;
            labelItemPrice.text = string.Empty;
            labelGUID.text = elements.itfDataProperty.ToString(1u);
            GuiMgr.SetPropTexture(ref spriteItemPic, elements.itfDataProperty.ToString(2u));
            labelItemName.text = elements.itfDataProperty.ToString(3u);
            labelItemDes.text = elements.itfDataProperty.ToString(4u);
            labelItemPrice.text = elements.itfDataProperty.ToString(5u);
            GuiMgr.GetSingel().SetCurrencyIconByConsType(ref spritePrice, elements.itfDataProperty.ToInt(6u));
            UIButtonMessage btnBuy = GuiMgr.GetComponentOnParent<UIButtonMessage>(objElement, "ButtonSubmitBuy");
            if (btnBuy == null)
            {
                return;
            }
            btnBuy.functionName = "SubimtHonor";
            m_bCreatedPanel[(Int32)mallType] = true;
        }
        else if (mallType == eMALLType.E_MALL_ACHIEVE)
        {
            // Achievement item: currency icon from slot 7, forced to a simple sprite at native
            // size. The buy button is clickable only when the player's ACHIEVE_POINT covers the
            // slot 5 price. For example, 120 points against a price of 100 enables it, and 80
            // disables it. OnRestCurGold rebuilds this tab while it is visible so the state
            // follows point changes.
            UILabel labelGUID = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelGUID");
            UITexture spriteItemPic = GuiMgr.GetComponentOnParent<UITexture>(objElement, "SpriteItemPicture");
            UILabel labelItemName = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelPublicItemName");
            UILabel labelItemDes = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelPublicItemDes");
            UILabel labelItemPrice = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelPublicItemPrice");
            UISprite spriteAchieve = GuiMgr.GetComponentOnParent<UISprite>(objElement, "SpritePublicItemPrice1");
            if (labelGUID == null || spriteItemPic == null || labelItemDes == null || labelItemPrice == null || labelItemName == null || spriteAchieve == null)
            {
                return;
            }
            labelGUID.text = string.Empty;
            labelItemDes.text = string.Empty;
            labelItemPrice.text = string.Empty;
            labelGUID.text = elements.itfDataProperty.ToString(1u);
            GuiMgr.SetPropTexture(ref spriteItemPic, elements.itfDataProperty.ToString(2u));
            labelItemName.text = elements.itfDataProperty.ToString(3u);
            labelItemDes.text = elements.itfDataProperty.ToString(4u);
            labelItemPrice.text = elements.itfDataProperty.ToString(5u);
            GuiMgr.GetSingel().SetCurrencyIconByConsType(ref spriteAchieve, elements.itfDataProperty.ToInt(7u));
            spriteAchieve.type = UISprite.Type.Simple;
			spriteAchieve.MakePixelPerfect();
            UIImageButton btnAchieve = GuiMgr.GetComponentOnParent<UIImageButton>(objElement, "ButtonSubmitBuy");
            if (btnAchieve == null)
            {
                return;
            }

            Int32 nAchieve = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.ACHIEVE_POINT);
            if (nAchieve >= elements.itfDataProperty.ToInt(5u))
            {
                btnAchieve.isEnabled = true;
            }
            else
            {
                btnAchieve.isEnabled = false;
            }
            m_bCreatedPanel[(Int32)mallType] = true;
        }
    }
    /// <summary>
    /// Chooses which purchase controls a luck draw item shows. The options are the free button
    /// (ButtonFreeReward), the single paid panel (AgainReward) and the ten-draw panel
    /// (AgainTenReward). maxCount above zero means a countdown is running: slot 5 &gt; 0 shows the
    /// ten-draw panel with prices from slots 4 and 5, otherwise slot 4 &gt; 0 shows the single paid
    /// panel, otherwise the free button is disabled. maxCount of zero or less shows the free button
    /// instead.
    /// </summary>
    void RestGoodLuckState(tagMallElement element, float maxCount, GameObject objElement)
    {
        GameObject panelAgainReward = GuiMgr.GetSingel().GetPanelObj(objElement, "AgainReward");
        GameObject panelCurPrice1 = GuiMgr.GetSingel().GetPanelObj(objElement, "ButtonFreeReward");
        GameObject panelCurPrice2 = GuiMgr.GetSingel().GetPanelObj(objElement, "AgainTenReward");
        if (panelAgainReward == null || panelCurPrice1 == null || panelCurPrice2 == null)
        {
            return;
        }

        GameObject objPrempt = GuiMgr.GetSingel().GetPanelObj(objElement, "Shouc");
        if (objPrempt == null)
        {
            return;
        }

        // The "Shouc" marker shows when slot 5 or slot 4 is positive; only the slot 4 case
        // replaces its text with language entry 768. When neither is positive, its current state
        // is kept.
        if (element.itfDataProperty.ToInt(5u) > 0)
        {
            objPrempt.SetActive(true);
        }
        else if (element.itfDataProperty.ToInt(4u) > 0)
        {
            objPrempt.SetActive(true);

            UILabel labelPrempt = GuiMgr.GetComponentOnParent<UILabel>(objPrempt, "LabelShouc");
            if (labelPrempt != null)
            {
                labelPrempt.text = DataManager.GetLanguage(768);
            }
        }

        // A positive base property slot 4 hides the marker regardless of the checks above.
        if ( element.itfBaseProperty.ToInt(4u) > 0)
        {
            objPrempt.SetActive(false);
        }
        
        if (maxCount > 0)
        {

            if (element.itfDataProperty.ToInt(5u) > 0)
            {
               
                UISprite uiSpriteAgain = GuiMgr.GetComponentOnParent<UISprite>(panelCurPrice2, "SpriteCurPricePic2");
                UISprite uiSpriteAgain1 = GuiMgr.GetComponentOnParent<UISprite>(panelCurPrice2, "SpriteCurPricePic3");
                UILabel labelAgainPrice = GuiMgr.GetComponentOnParent<UILabel>(panelCurPrice2, "LabelCurRewardPirce1");
                UILabel labelAgainPrice2 = GuiMgr.GetComponentOnParent<UILabel>(panelCurPrice2, "LabelCurRewardPirce");
                if (labelAgainPrice == null || labelAgainPrice2 == null || uiSpriteAgain == null || uiSpriteAgain1== null)
                {
                    return;
                }
                labelAgainPrice.text = element.itfDataProperty.ToString(4u);
                labelAgainPrice2.text = element.itfDataProperty.ToString(5u);
                panelAgainReward.SetActive(false);
                panelCurPrice1.SetActive(false);
                panelCurPrice2.SetActive(true);
                // Both price icons on the ten-draw panel use the currency type in data slot 6.
                GuiMgr.GetSingel().SetCurrencyIconByConsType(ref uiSpriteAgain, element.itfDataProperty.ToInt(6u));
                GuiMgr.GetSingel().SetCurrencyIconByConsType(ref uiSpriteAgain1, element.itfDataProperty.ToInt(6u));
            }
            else if (element.itfDataProperty.ToInt(4u) > 0)
            {
                UILabel labelAgain = GuiMgr.GetComponentOnParent<UILabel>(panelAgainReward, "LabelCurRewardPirce");
                UISprite uiSprite = GuiMgr.GetComponentOnParent<UISprite>(panelAgainReward, "SpriteCurPricePic1");
                if (labelAgain == null || uiSprite == null)
                {
                    return;
                }
                labelAgain.text = element.itfDataProperty.ToString(4u);
                panelAgainReward.SetActive(true);
                panelCurPrice1.SetActive(false);
                panelCurPrice2.SetActive(false);

                GuiMgr.GetSingel().SetCurrencyIconByConsType(ref uiSprite, element.itfDataProperty.ToInt(6u) );
            }
            else
            {
                UIImageButton btnCur = panelCurPrice1.GetComponent<UIImageButton>();
                if (btnCur == null)
                {
                    return;
                }

                btnCur.isEnabled = false;
            }
            // While counting down, the title is shown and the countdown label is tinted and placed
            // at x = -197.
            UILabel labelCountDown = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelItemCountdown");
            GameObject titleCounDown = GuiMgr.GetSingel().GetPanelObj(objElement, "LabelItemCountdownTitle");
            if (labelCountDown == null || titleCounDown == null)
            {
                return;
            }
            titleCounDown.SetActive(true);
            labelCountDown.color = new Color(0.45f, 0.71f, 0.65f, 1.0f);
            labelCountDown.transform.localPosition = new Vector3(-197, -107, -5);
            
        }
        else
        {
          
            // In the free state, the title is hidden, the label is moved to x = -258 and shows
            // language entry 547 instead of a time.
            UILabel labelCountDown = GuiMgr.GetComponentOnParent<UILabel>(objElement, "LabelItemCountdown");
            GameObject titleCounDown = GuiMgr.GetSingel().GetPanelObj(objElement, "LabelItemCountdownTitle");

            if (labelCountDown == null || titleCounDown == null)
            {
                return;
            }
            titleCounDown.SetActive(false);

            labelCountDown.color = new Color(255, 255, 255, 255);
             labelCountDown.transform.localPosition = new Vector3(-258, -107, -5);
            labelCountDown.text = DataManager.GetLanguage(547);
            UIImageButton btnCur = panelCurPrice1.GetComponent<UIImageButton>();
            if (btnCur == null)
            {
                return;
            }
            // This sets the behaviour's enabled flag, not isEnabled.
            // OnCountDownZeroUpdataBtnStatus sets isEnabled to true before calling here, and the
            // check below clears it.
            btnCur.enabled = true;

            panelAgainReward.SetActive(false);
            panelCurPrice1.SetActive(true);

            // Base property slot 2 is the same value shown as the numerator in LabelCuirCount.
            // When it is zero or less, the free button stays visible but cannot be clicked.
            if (element.itfBaseProperty.ToInt(2u) <= 0)
            {
                UIImageButton btn = panelCurPrice1.GetComponent<UIImageButton>();
                if (btn != null)
                {
                    btn.isEnabled = false;
                }
            }

            panelCurPrice2.SetActive(false);
        }

    }

    /// <summary>
    /// Shows the panel recorded in m_strOpenedPanel, or "MainAnchor" if none, then hides the panel
    /// named after this object's parent.
    /// </summary>
    public void OnMianPageBtnClick(GameObject objBtn)
    {
        if (!String.IsNullOrEmpty(m_strOpenedPanel))
            GuiMgr.GetSingel().ShowPanelObj(m_strOpenedPanel, true);
        else
            GuiMgr.GetSingel().ShowPanelObj("MainAnchor", true);
        GuiMgr.GetSingel().ShowPanelObj(transform.parent.name, false, true);
    }
    /// <summary>
    /// The free-draw button handler. When slot 2 of the third luck draw element's base property is
    /// zero or less and the button's parent name contains "3", a message box appears and nothing is
    /// submitted. Otherwise the LabelGUID text is submitted as draw mode 1 with SubimtLuckFinish as
    /// the completion callback. Unlike the paid modes, no currency check runs first.
    /// </summary>
    public void OnFreeReward(GameObject obj)
    {
        MallEntitySys MallEntitySys = Global.GetMainPlayer().GetSystem((EntitySystemType)EntitySystemType.EST_MALL) as MallEntitySys;
        if (MallEntitySys == null)
        {
            return;
        }
        //限购次数
        if (MallEntitySys.itflistLuckDrawElements[2].itfBaseProperty.ToInt(2u) <= 0)
        {
            if ((obj.transform.parent.gameObject).name.Contains("3"))
            {
                UIMessageBox.GetSingel().Show("@{835}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                return;
            }
           
        }

        UILabel labGUid = GuiMgr.GetComponentOnParent<UILabel>(obj.transform.parent.gameObject, "LabelGUID");
        if (!String.IsNullOrEmpty(labGUid.text))
        {
            int nGuid = int.Parse(labGUid.text);
            MallEntitySys.SubimtLuck(nGuid, SubimtLuckFinish, 1);
        }

    }

    /// <summary>
    /// Buys one chest. The GUID comes from the LabelGUID sibling of the button, and the request is
    /// sent only when IsSufficeCurrency accepts it.
    /// </summary>
    public void OnSubmitChest(GameObject btn)
    {
        MallEntitySys MallEntitySys = Global.GetMainPlayer().GetSystem((EntitySystemType)EntitySystemType.EST_MALL) as MallEntitySys;
        if (MallEntitySys == null)
        {
            return;
        }
        UILabel labGUid = GuiMgr.GetComponentOnParent<UILabel>(btn.transform.parent.gameObject, "LabelGUID");
        if (!String.IsNullOrEmpty(labGUid.text))
        {
            int nGuid = int.Parse(labGUid.text);
            if (MallEntitySys.IsSufficeCurrency(nGuid))
            {
                MallEntitySys.SubimtChest(nGuid, 1);
            }
        }
    }

    /// <summary>
    /// Completion callback for SubimtLuck. Rebuilding the luck draw tab updates the existing grid
    /// slots in place, because AddMallLuckDraw reuses them by name.
    /// </summary>
    public void SubimtLuckFinish()
    {
        RestScorllViewPanel(eMALLType.E_MALL_LUCKDRAW);
    }

    /// <summary>
    /// LabelGUID is searched under the button's parent first, then its grandparent, since some
    /// buttons sit one level deeper inside PropUnique. Prop purchases store the unit price in
    /// m_iPropPrice before opening the quantity dialog, because OnPropAdd, OnPropSub and OnPropMax
    /// divide or multiply by it. Other purchases buy one unit directly.
    /// </summary>
    public void SubimtPackageOrProp(GameObject obj)
    {
        MallEntitySys MallEntitySys = Global.GetMainPlayer().GetSystem((EntitySystemType)EntitySystemType.EST_MALL) as MallEntitySys;
        if (MallEntitySys == null)
        {
            return;
        }
        UILabel labGUid = GuiMgr.GetComponentOnParent<UILabel>(obj.transform.parent.gameObject, "LabelGUID");
        if (labGUid == null)
        {
            labGUid = GuiMgr.GetComponentOnParent<UILabel>(obj.transform.parent.parent.gameObject, "LabelGUID");
        }

        if (!String.IsNullOrEmpty(labGUid.text))
        {
            int nGuid = int.Parse(labGUid.text);
            if (MallEntitySys.IsSufficeCurrency(nGuid))
            {
                if ((obj.transform.parent.gameObject).name.Contains("Prop"))
                {
                    tagMallElement element = MallEntitySys.GetPropElementByGuid(nGuid);
                    if (element != null)
                    {
                        m_iPropPrice = element.itfDataProperty.ToInt(5u);
                    }
                    UIMessageBox.GetSingel().ShowPropForGameMall(nGuid);
                }
                else
                {
                    int nNumb = 1;
                    MallEntitySys.SubimtPackageOrProp(nGuid, nNumb);
                }
            }
        }
    }

    /// <summary>
    /// Buys one honor item after the same GUID lookup and currency check used for chests.
    /// </summary>
    public void SubimtHonor(GameObject obj)
    {
        MallEntitySys MallEntitySys = Global.GetMainPlayer().GetSystem((EntitySystemType)EntitySystemType.EST_MALL) as MallEntitySys;
        if (MallEntitySys == null)
        {
            return;
        }
        UILabel labGUid = GuiMgr.GetComponentOnParent<UILabel>(obj.transform.parent.gameObject, "LabelGUID");
        if (!String.IsNullOrEmpty(labGUid.text))
        {
            int nGuid = int.Parse(labGUid.text);

            if (MallEntitySys.IsSufficeCurrency(nGuid))
            {
                int nNumb = 1;
                MallEntitySys.SubmitHonor(nGuid, nNumb);
            }
        }
    }

    /// <summary>
    /// The GUID label here holds recharge data slot 0, which is sent as-is to the SDK purchase call
    /// without a currency check.
    /// </summary>
    public void OnRechargeBuy(GameObject obj)
    {
        UILabel labGUid = GuiMgr.GetComponentOnParent<UILabel>(obj.transform.parent.gameObject, "LabelGUID");
        if (labGUid != null && !String.IsNullOrEmpty(labGUid.text))
        {
            string strSdkID = labGUid.text;
            AndroidSDKManager.GetSingel().ShopMallBuy(strSdkID);
        }
    }

    public void SubmitRechar(bool bClickYes)
    {


    }

    /// <summary>
    /// Increments the quantity in ValidatetPanel, capped at MONEY / m_iPropPrice with integer
    /// division. At the cap the count wraps back to 1. For example, with money 550 and price 100
    /// the cap is 5: a count of 4 becomes 5, and 5 becomes 1. The price label is always price times
    /// count.
    /// </summary>
    public void OnPropAdd(GameObject obj)
    {
        GameObject objVaildate = GuiMgr.GetSingel().GetPanelObj(gameObject, "ValidatetPanel");
        if (objVaildate == null)
        {
            return;
        }
        int nCurNum = int.Parse(GuiMgr.GetComponentOnParent<UILabel>(objVaildate, "LabelNum").text);
        Int32 nNum = 1;
        if (nCurNum < int.Parse(Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.MONEY)) / m_iPropPrice)
        {
            nNum = nCurNum + 1;
        }

        GuiMgr.GetComponentOnParent<UILabel>(objVaildate, "LabelNum").text = nNum.ToString();
        GuiMgr.GetComponentOnParent<UILabel>(objVaildate, "LabelPrice").text = (m_iPropPrice * nNum).ToString();

    }

    /// <summary>
    /// Decrements the quantity but never below 1. The price label is recomputed as price times
    /// count, for example 3 units at 100 shows 300.
    /// </summary>
    public void OnPropSub(GameObject obj)
    {
        GameObject objVaildate = GuiMgr.GetSingel().GetPanelObj(gameObject, "ValidatetPanel");
        if (objVaildate == null)
        {
            return;
        }
        int nCurNum = int.Parse(GuiMgr.GetComponentOnParent<UILabel>(objVaildate, "LabelNum").text);
        Int32 nNum = 1;
        if (nCurNum > 1)
        {
            nNum = nCurNum - 1;
        }

        GuiMgr.GetComponentOnParent<UILabel>(objVaildate, "LabelNum").text = nNum.ToString();
        GuiMgr.GetComponentOnParent<UILabel>(objVaildate, "LabelPrice").text = (m_iPropPrice * nNum).ToString();
    }

    /// <summary>
    /// Sets the quantity to the RMB property divided by m_iPropPrice. For example, 730 and 100 give
    /// 7 units and a price of 700.
    /// </summary>
    public void OnPropMax(GameObject obj)
    {
        GameObject objVaildate = GuiMgr.GetSingel().GetPanelObj(gameObject, "ValidatetPanel");
        if (objVaildate == null)
        {
            return;
        }
        int nMax = int.Parse(Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.RMB)) / m_iPropPrice;
        GuiMgr.GetComponentOnParent<UILabel>(objVaildate, "LabelNum").text = nMax.ToString();
        GuiMgr.GetComponentOnParent<UILabel>(objVaildate, "LabelPrice").text = (m_iPropPrice * nMax).ToString();
    }

    /// <summary>
    /// Any button closes the quantity dialog. Only a button whose upper-cased name contains "OK"
    /// continues to submit, using its parent's LabelGUID and the count in LabelNum, after the
    /// currency check.
    /// </summary>
    public void OnSubmit(GameObject obj)
    {
        GameObject objVaildate = GuiMgr.GetSingel().GetPanelObj(gameObject, "ValidatetPanel");
        if (objVaildate == null)
        {
            return;
        }
        objVaildate.SetActive(false);
        if (!obj.name.ToUpper().Contains("OK"))
        {
            return;
        }
        MallEntitySys MallEntitySys = Global.GetMainPlayer().GetSystem((EntitySystemType)EntitySystemType.EST_MALL) as MallEntitySys;
        if (MallEntitySys == null)
        {
            return;
        }

        UILabel labGUid = GuiMgr.GetComponentOnParent<UILabel>(obj.transform.parent.gameObject, "LabelGUID");

        int nGuid = int.Parse(labGUid.text);
        if (MallEntitySys.IsSufficeCurrency(nGuid))
        {
            int nNumb = int.Parse(GuiMgr.GetComponentOnParent<UILabel>(objVaildate, "LabelNum").text);
            MallEntitySys.SubimtPackageOrProp(nGuid, nNumb);
        }
    }
    /// <summary>
    /// Shared handler for the add and delete item events subscribed in Start. It tries the
    /// add-event type first, and either type forwards its card to RefreshPropElementByGuid.
    /// </summary>
    public void OnAddItemNumEvent(tagBaseEvent baseEvent)
    {
        tagEntityCardsAddItemNumEvent AddItemNumEvent = baseEvent as tagEntityCardsAddItemNumEvent;
        if (AddItemNumEvent != null)
        {
            RefreshPropElementByGuid(AddItemNumEvent.cardsItem);
        }
        else
        {
            tagEntityCardsDelItemNumEvent DelItemNumEvent = baseEvent as tagEntityCardsDelItemNumEvent;
            if (DelItemNumEvent != null)
            {
                RefreshPropElementByGuid(DelItemNumEvent.cardsItem);
            }
        }
    }

    /// <summary>
    /// Currency labels refresh only on property-change events. The achievement tab is rebuilt on
    /// every event delivered here while it is visible, which keeps its buy buttons in step with
    /// ACHIEVE_POINT.
    /// </summary>
    public void OnRestCurGold(tagBaseEvent baseEvent)
    {
        tagEntityProperTyChangeEvent ProperTyChangeEvent = baseEvent as tagEntityProperTyChangeEvent;
        if (ProperTyChangeEvent != null)
        {
            ResetCurGold();
        }

        if (m_objAchievePanel.activeSelf)
        {
            RestScorllViewPanel(eMALLType.E_MALL_ACHIEVE);
        }

    }

   
    /// <summary>
    /// The single paid draw. The button sits inside the AgainReward panel, so LabelGUID is found on
    /// its grandparent. Mode 2 is used for both the currency check and the submission.
    /// </summary>
    public void OnAgainReward(GameObject btn)
    {
        MallEntitySys MallEntitySys = Global.GetMainPlayer().GetSystem((EntitySystemType)EntitySystemType.EST_MALL) as MallEntitySys;
        if (MallEntitySys == null)
        {
            return;
        }

        UILabel labGUid = GuiMgr.GetComponentOnParent<UILabel>(btn.transform.parent.parent.gameObject, "LabelGUID");
        if (labGUid == null)
        {
            return;
        }
        if (!String.IsNullOrEmpty(labGUid.text))
        {
            int nGuid = int.Parse(labGUid.text);
            if (MallEntitySys.IsSufficeCurrencyGoodLuck(nGuid, 2))
            {
                MallEntitySys.SubimtLuck(nGuid, SubimtLuckFinish, 2);
            }
        }
    }

    /// <summary>
    /// Same as OnAgainReward but for the ten-draw panel, using mode 3.
    /// </summary>
    public void OnAgainTenReward(GameObject btn)
    {
        MallEntitySys MallEntitySys = Global.GetMainPlayer().GetSystem((EntitySystemType)EntitySystemType.EST_MALL) as MallEntitySys;
        if (MallEntitySys == null)
        {
            return;
        }

        UILabel labGUid = GuiMgr.GetComponentOnParent<UILabel>(btn.transform.parent.parent.gameObject, "LabelGUID");
        if (labGUid == null)
        {
            return;
        }
        if (!String.IsNullOrEmpty(labGUid.text))
        {
            int nGuid = int.Parse(labGUid.text);
            if (MallEntitySys.IsSufficeCurrencyGoodLuck(nGuid, 3))
            {
                MallEntitySys.SubimtLuck(nGuid, SubimtLuckFinish, 3);
            }
        }
    }

    /// <summary>
    /// The item root is the button's grandparent. Its LabelGUID holds data slot 1, the same key
    /// used to look the item up in the bag, and one unit is used.
    /// </summary>
    public void OnUseProp(GameObject obj)
    {

        GameObject go = obj.transform.parent.parent.gameObject;
        if (go == null)
        {
            return;
        }
        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem((EntitySystemType)EntitySystemType.EST_BAG) as BagEntitySys;
        if (bagSys == null)
        {
            return;
        }

        UILabel labGUid = GuiMgr.GetComponentOnParent<UILabel>(go, "LabelGUID");
        if (labGUid == null)
        {
            return;
        }
        bagSys.UseItem(labGUid.text, 1);

    }

    /// <summary>
    /// Re-shows the last selected tab after a reconnect. ShowPanel then rebuilds it if it is VIP or
    /// not yet built. Other tabs are not hidden here.
    /// </summary>
    public override void OnReConnection()
    {
        ShowPanel(m_firstShowPlaneType, true);
    }

    /// <summary>
    /// Requests the VIP package through the mall system. The button is enabled only after the VIP
    /// countdown reaches zero.
    /// </summary>
    public void OnReceiveVIPackage(GameObject obj)
    {
        MallEntitySys MallEntitySys = Global.GetMainPlayer().GetSystem((EntitySystemType)EntitySystemType.EST_MALL) as MallEntitySys;
        if (MallEntitySys == null)
        {
            return;
        }
        MallEntitySys.SendGetVipackage();
    }
    #endregion

    /// <summary>
    /// Only records the requested tab. It takes effect at the next InitPanel or OnReConnection, and
    /// the byte cast keeps the low 8 bits of the index.
    /// </summary>
    public override void OpenTitel(Int32 nTitelIndex)
    {
        m_firstShowPlaneType = (eMALLType)(byte)nTitelIndex;
    }

    #region 类内变量
    /// <summary>
    /// Null until the first tab click, so that first click has no previous button to restore.
    /// </summary>
    GameObject m_objBtnLastSelectTitel = null;
 
    /// <summary>
    /// Tab roots and their list containers, found by child name in InitPanelWidget and tested for
    /// null before use in ShowPanel.
    /// </summary>
    GameObject m_objRechargePanel = null;
    UIScorllViewEx m_uiScorllViewRecharge = null;

    GameObject m_objLuckDrawPanel = null;
    UIGridEx m_uiGridExLuckDraw = null;

    GameObject m_objChestPanel = null;
    UIScorllViewEx m_uiScorllViewChest = null;

    GameObject m_objPackagePanel = null;
    UIScorllViewEx m_uiScorllViewPackage = null;

    GameObject m_objPropPanel = null;
    UIScorllViewEx m_uiScorllViewProp = null;

    GameObject m_objHonorPanel = null;
    UIScorllViewEx m_uiScorllViewHonor = null;
    UIScorllViewEx m_uiScorllViewAchieve = null;

    GameObject m_objAchievePanel = null;

    GameObject m_objVipPanel = null;

    /// <summary>
    /// Templates that AddMallElements and AddMallLuckDraw clone. RestScorllViewPanel reassigns them
    /// per tab type before each build.
    /// </summary>
    GameObject m_objPageTemp = null;
    GameObject m_objItemTemp = null;

    /// <summary>
    /// Indexed by the numeric eMALLType value, so every tab value must stay below 9. An entry is
    /// true once a tab's items have been filled, and ShowPanel rebuilds a tab while its entry is
    /// false.
    /// </summary>
    bool[] m_bCreatedPanel = new bool[9];

    /// <summary>
    /// Unit price of the prop in the quantity dialog, set by SubimtPackageOrProp before the dialog
    /// opens.
    /// </summary>
    int m_iPropPrice = 0;
    /// <summary>
    /// Static, so it is shared by every GameMallPanel instance. AddMallElements writes 4 or 6
    /// before reading it, so the initial 5 is not used there.
    /// </summary>
    static Int32 m_nMaxNumOfPage = 5;

    #endregion
}
