/*
 * Drives the always-present main background panel, with its top and bottom title bars, the role
 * summary, the mail badge, the free-draw button and a chat ticker. Awake prepares the main
 * player's skill map and sorts its cards. Start waits 0.8 s, then subscribes to events, fills the
 * role labels, looks up child objects and plays the title bars' hide-then-show slide. Player and
 * global events keep the labels, mail count, free-draw button and chat tip in step afterwards.
 * OnDestroy removes the same subscriptions.
 */
using UnityEngine;
using System.Collections;

public class MainBgPanel : BasePanel
{
    //--------------------------------------------
    private GameObject m_objTop;
    /// <summary>
    /// Together with m_objTop, the two title bars that OpenTitel slides; if either is null,
    /// OpenTitel does nothing.
    /// </summary>
    private GameObject m_objBottom;
    private GameObject m_objButtonRole;

    /// <summary>
    /// Mail and main-panel buttons are shown one at a time. Init shows mail and hides main, and
    /// UpdateBtnEnabel later sets them from the main anchor panel's state.
    /// </summary>
    private GameObject m_objMailImageButton;
    private GameObject m_objMianPanelButton;

    /// <summary>
    /// Chat tip button and its HTML label, found together in Init; OnChatRestStutsEvent fills them
    /// and a 6 s coroutine hides the button again.
    /// </summary>
    private GameObject m_objChatTipButton;
    private UIHtmlLabel m_uiChatTipLabel;
    //--------------------------------------------

    //--------------------------------------------
    public GameObject itfButtonRole {
        // Read-only access to the role button; it stays null until Init has run.
        get{return m_objButtonRole;}
    }
    //--------------------------------------------
    void Awake()
    {
        // Set before anything else in Awake.
        Global.isEnterGameScene = true;

        // The skill map is only rebuilt from the temporary list when it is empty, so running Awake
        // again does not rebuild a filled map.
        SkillEntitySys skillSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_SKILL) as SkillEntitySys;
        if( null != skillSys && skillSys.itfSkillMap.Count == 0 )
        {
            skillSys.InitSkillMapByListTemp();
        }

        BagEntitySys bag_sys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        // Sorts each card type from E_CARDS_EQUIP up to but not including E_CARDS_MAX; the byte
        // counter is cast back to eCardsType for each call.
        for (byte i = (byte)eCardsType.E_CARDS_EQUIP; i < (byte)eCardsType.E_CARDS_MAX; ++i)
        {
            bag_sys.CardsSort((eCardsType)i);
        }
    }
    void Start()
    {
        // The coroutine runs on the GameMainObj singleton rather than on this panel, so it keeps
        // running if this panel is destroyed; if there is no singleton, no setup happens at all.
        if (null != GameMainObj.GetSingel())
            GameMainObj.GetSingel().StartCoroutine(Initialization());
    }
    void Update()
    {

    }
    IEnumerator Initialization()
    {
        yield return new WaitForSeconds(0.8f);
        // After the wait this panel may already be destroyed; Unity's overloaded null check
        // catches that case and skips all setup.
        if (this != null)
        {
            if (Global.GetMainPlayer() != null)
                Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_PROPERTYCHANGE, new tagEventData.CallBackFuntion(MainPlayerPropertChange));
            Global.GetSingel().eventSrv.SubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_DDESTORY_ON_EFFECT_BEGIN, new tagEventData.CallBackFuntion(PanelCloseOnEffectBegin));

            // Order matters: Init fills m_objTop and m_objBottom, and OpenTitel needs both, so it
            // must come after Init.
            UpdateRoleInfo();
            Init();
            OpenTitel(false);
        }
    }
    void Init()
    {
        // Each lookup runs only while its field is null, so calling Init again reuses the objects
        // it found before. The SetActive calls inside the blocks also run only on that first
        // lookup.
        if (null == m_objTop)
        {
            m_objTop = GuiMgr.GetSingel().GetPanelObj(gameObject, "objTop");
        }

        if (null == m_objBottom)
        {
            m_objBottom = GuiMgr.GetSingel().GetPanelObj(gameObject, "objBottom");
        }

        if (null == m_objButtonRole)
        {
            m_objButtonRole = GuiMgr.GetSingel().GetPanelObj(gameObject, "ButtonRole");
        }

        if (null == m_objMailImageButton)
        {
            m_objMailImageButton = GuiMgr.GetSingel().GetPanelObj(gameObject, "MailImageButton");
            m_objMailImageButton.SetActive(true);
        }

        if (null == m_objMianPanelButton)
        {
            m_objMianPanelButton = GuiMgr.GetSingel().GetPanelObj(gameObject, "MianPanelButton");
            m_objMianPanelButton.SetActive(false);
        }

        if (null == m_objChatTipButton)
        {
            m_objChatTipButton = GuiMgr.GetSingel().GetPanelObj(gameObject, "ChatTipButton");
            GameObject obj = GuiMgr.GetSingel().GetPanelObj(gameObject, "CahtTipMessageLabel");
            m_uiChatTipLabel = obj.GetComponent<UIHtmlLabel>();
            m_objChatTipButton.SetActive(false);
        }

        // Sets the mail badge at once instead of waiting for the first mail event; the handler
        // does not read its argument.
        OnUpdateMailNumEvent(null);

        MallEntitySys mallSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MALL) as MallEntitySys;
        if (null != mallSys)
        {
            GameObject objWishBtn = GuiMgr.GetSingel().GetPanelObj(gameObject, "FreeGoodLuck");
            if (null != objWishBtn)
            {
                // The free-draw button follows the mall system's current free flag;
                // OnRestFreeGoodEvent updates it later from events.
                objWishBtn.SetActive(mallSys.GetFreeGoodLuck());
            }
        }

        // Both mail events go to the same handler, which recounts pending mail each time.
        Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_MAIL_NEEDUPDATAPANEL, new tagEventData.CallBackFuntion(OnUpdateMailNumEvent));
        Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_MAIL_READONE, new tagEventData.CallBackFuntion(OnUpdateMailNumEvent));

        Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_MALL_FREEGOOD, new tagEventData.CallBackFuntion(OnRestFreeGoodEvent));
        
        Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CHAT_ADD, new tagEventData.CallBackFuntion(OnChatRestStutsEvent));
    }

    void OnDestroy()
    {
        // Player event subscriptions are only removed when a main player still exists, but the
        // global panel event is always removed.
        if (Global.GetMainPlayer() != null)
        {
            // Each call passes a new delegate for the same method that was subscribed.
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_PROPERTYCHANGE, new tagEventData.CallBackFuntion(MainPlayerPropertChange));
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_MAIL_NEEDUPDATAPANEL, new tagEventData.CallBackFuntion(OnUpdateMailNumEvent));
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_MAIL_READONE, new tagEventData.CallBackFuntion(OnUpdateMailNumEvent));
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_MALL_FREEGOOD, new tagEventData.CallBackFuntion(OnRestFreeGoodEvent));
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CHAT_ADD, new tagEventData.CallBackFuntion(OnChatRestStutsEvent));
        }

        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_DDESTORY_ON_EFFECT_BEGIN, new tagEventData.CallBackFuntion(PanelCloseOnEffectBegin));
    }
    void UpdateRoleInfo()
    {
        // Each label is optional. A missing child is skipped, so the panel works with partial
        // layouts.
        if (Global.GetMainPlayer() != null)
        {
            UILabel MainPlayerNameLabel = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelRoleName");
            if (MainPlayerNameLabel != null)
            {
                MainPlayerNameLabel.text = Global.GetMainPlayer().itfBaseProperty.ToString((int)eRoleBaseProperty.NAME);
            }
            UILabel MainPlayerLevelLabel = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelLevel");
            if (MainPlayerLevelLabel != null)
            {
                MainPlayerLevelLabel.text = "LV."+Global.GetMainPlayer().GetLevel().ToString();
            }

            UILabel MainPlayerMoneyLabel = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelMoney");
            if (MainPlayerMoneyLabel != null)
            {
                MainPlayerMoneyLabel.text = Global.GetMainPlayer().itfBaseProperty.ToString((int)eRoleBaseProperty.MONEY);
            }
            UILabel MainPlayerRMBLabel = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelRmb");
            if (MainPlayerRMBLabel != null)
            {
                MainPlayerRMBLabel.text = Global.GetMainPlayer().itfBaseProperty.ToString((int)eRoleBaseProperty.RMB);
            }

            UILabel MainPlayerTiliLabel = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelTili");
            if (MainPlayerTiliLabel != null)
            {
                // Energy and power are shown as "current/max", for example "40/120".
                MainPlayerTiliLabel.text = Global.GetMainPlayer().itfBaseProperty.ToString((int)eRoleBaseProperty.ENERGY)
                    +"/"+Global.GetMainPlayer().itfBaseProperty.ToString((int)eRoleBaseProperty.ENERGY_MAX);
            }

            UILabel MainPlayerHuoliLabel = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelHuoli");
            if (MainPlayerHuoliLabel != null)
            {
                MainPlayerHuoliLabel.text = Global.GetMainPlayer().itfBaseProperty.ToString((int)eRoleBaseProperty.POWER)
                    +"/"+Global.GetMainPlayer().itfBaseProperty.ToString((int)eRoleBaseProperty.POWER_MAX);
            }

            UISlider sliderExp=GuiMgr.GetComponentOnParent<UISlider>(gameObject, "Progress BarExp");
            if (sliderExp != null) 
            {
                int iExp = Global.GetMainPlayer().itfBaseProperty.ToInt((int)eRoleBaseProperty.EXP);
                // Progress is measured within the current level. With GetMinExp(level)=100,
                // GetMinExp(level+1)=250 and EXP=175, the slider is 75/150=0.5 and the label reads
                // "75/150".
                int iMaxExp = DataManager.GetSingel().itfRoleExpDataPropertyLoader.GetMinExp(Global.GetMainPlayer().GetLevel() + 1);
                int iMinExp = DataManager.GetSingel().itfRoleExpDataPropertyLoader.GetMinExp(Global.GetMainPlayer().GetLevel());
                
                sliderExp.sliderValue= (float)(iExp-iMinExp)/(float)(iMaxExp-iMinExp);
  
                UILabel labelExp=GuiMgr.GetComponentOnParent<UILabel>(sliderExp.gameObject, "Label");
                if (labelExp != null) 
                {
                    labelExp.text=(iExp-iMinExp).ToString() + "/" + (iMaxExp-iMinExp).ToString();
                }
            }
        }
    }

    void MainPlayerPropertChange(tagBaseEvent baseEvent)
    {   
        // Any property change redraws every role label, not just the property that changed.
        UpdateRoleInfo();
    }

    void PanelCloseOnEffectBegin(tagBaseEvent baseEvent)
    {
        // Events that are not panel events are ignored.
        tagGlobalPanelEvent panelEvent = baseEvent as tagGlobalPanelEvent;
        if (panelEvent == null)
        {
            return;
        }
        // Closing the message box does not replay the title animation; closing any other panel
        // does.
        if (panelEvent.strPanelName.CompareTo("UIMessageBoxAnchor") == 0)
        {
            return;
        }
        OpenTitel(false);
    }
    /// <summary>
    /// Calling this with false slides the top bar up to y=130 and the bottom bar down to y=-130
    /// over 0.5 s. When the top bar arrives, its callback calls OpenTitel(true), so a false call
    /// plays a hide-then-show sequence.
    /// </summary>
    void OpenTitel(bool bOpen)
    {    
        if (m_objTop != null && m_objBottom != null)
        {
            TweenPosition twTop;
            twTop= TweenPosition.Begin(m_objTop, 0.5f, bOpen ? new Vector3(0, 0, -40) : new Vector3(0, 130, -40));
            if (twTop != null)
            {
                twTop.method = UITweener.Method.EaseInOut;
                // Only the top tween gets a callback. Both tweens last 0.5 s, so the top bar's
                // finish marks the end of the pair.
                twTop.onFinished = delegate(UITweener uiTween)
                {
                    if (bOpen == false)
                    {
                        // Re-opening happens in the same callback that updates the mail and
                        // main-panel buttons, so the buttons change while the bars are hidden.
                        OpenTitel(true);
                        UpdateBtnEnabel();
                    }										
					if(bOpen == true)
					{
						if(null != Global.GetSingel() && null != Global.GetSingel().eventSrv)
						{
							// When the bars have finished opening, other listeners are told
							// through a global event carrying this object's name.
							tagGlobalPanelEvent globalEvent = new tagGlobalPanelEvent();
							globalEvent.strPanelName = gameObject.name;	
							Global.GetSingel().eventSrv.FireEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, globalEvent);
						}						
					}
                };
            }
            TweenPosition twBottom;
            // The open positions are (0,0,-40) for the top bar and zero for the bottom bar; the
            // closed positions push each bar 130 units off its edge.
            twBottom = TweenPosition.Begin(m_objBottom, 0.5f, bOpen ? Vector3.zero : new Vector3(0, -130, 0));
            if (twBottom!=null) 
            {
                twBottom.method = UITweener.Method.EaseInOut;      
            }
        }
    }

    public void ShowRoleBtn(bool bShow)
    {
        // Does nothing until Init has found the role button.
        if (m_objButtonRole != null)
        {
            m_objButtonRole.SetActive(bShow);
        }
    }

    public void OnRoleBtnClick(GameObject btn)
    {
        // Shows the managers anchor first, then finds ManagersPanel from the root. If either step
        // returns null, the click is ignored.
        GameObject panelObj = GuiMgr.GetSingel().ShowPanelObj("ManagersAnchor", true, false);
        if (panelObj == null)
        {
            return;
        }

        ManagersPanel panel = GuiMgr.GetComponentOnRoot<ManagersPanel>("ManagersPanel");
        if (panel == null)
        {
            return;
        }
        

        panel.ShowManagerPanel(true);
    }

    public float GetBothPanelScalY()
    {
        // Returns the y scale of the BothPanel child, or 1.0 when the child is missing.
        GameObject btn = GuiMgr.GetSingel().GetPanelObj(gameObject, "BothPanel");
        if (null != btn)
            return btn.transform.localScale.y;


        return 1.0f;
    }

    public override void OnReConnection()
    {
        // After a reconnect only the role labels are refreshed; the mail badge and other widgets
        // are not touched here.
        UpdateRoleInfo();
    }

    public void OnUpdateMailNumEvent(tagBaseEvent baseEvent)
    {
        MailEntitySys mailSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MAIL) as MailEntitySys;
        // Does nothing before Init has found the mail button, or when the player has no mail
        // system.
        if(null != m_objMailImageButton && null != mailSys)
        {
            UILabel objNum = GuiMgr.GetComponentOnParent<UILabel>(m_objMailImageButton, "Label");
            if(null == objNum)
            {
                return ;
            }
            GameObject objSprite = GuiMgr.GetSingel().GetPanelObj(m_objMailImageButton, "SpriteTitelBg");
            if(null == objSprite)
            {
                return ;
            }

            // Counts pending mail of every type.
            int iMailNum = mailSys.GetPendingNum(eMailType.E_MT_ALL);

            // With zero mail, the number and its background are hidden but the text is still set
            // to "0"; any other count shows both.
            if(iMailNum == 0)
            {
                objNum.gameObject.SetActive(false);
                objSprite.SetActive(false);
            }
            else
            {
                objNum.gameObject.SetActive(true);
                objSprite.SetActive(true);
            }

            objNum.text = iMailNum.ToString();
        }
    }

    public void OnRestFreeGoodEvent(tagBaseEvent baseEvent)
    {
        // The free-draw button takes its state from the event's flag rather than asking the mall
        // system again.
        tagEntityMallFreeGoodEvent freeGoodEvent = baseEvent as tagEntityMallFreeGoodEvent;
        if(null != freeGoodEvent)
        {
            GameObject objWishBtn = GuiMgr.GetSingel().GetPanelObj(gameObject, "FreeGoodLuck");
            if (null != objWishBtn)
            {
                objWishBtn.SetActive(freeGoodEvent.bFree);
            }
        }
    }
    
    void OnMainPageBtnClick(GameObject objBtn)
    {
        if (GameMainObj.m_objFpsPanel != null)
        {
            // Toggles the FPS panel and sets the NGUI debug component to the panel's new state, so
            // both are on or off together.
            bool bActive = GameMainObj.m_objFpsPanel.activeSelf;
            GameMainObj.m_objFpsPanel.SetActive(!bActive);
            
            if (null != NGUIDebug.mInstance)
            {
                NGUIDebug.mInstance.enabled = !bActive;
            }
        }
    }

    void UpdateBtnEnabel()
    {
        if(null != m_objMailImageButton && null != m_objMianPanelButton)
        {
            // The mail button shows while the main anchor panel is active, and the main-panel
            // button shows otherwise. A panel missing from the list counts as hidden, so the
            // main-panel button appears.
            BasePanel basePanel = GuiMgr.GetSingel().GetBasePanelOnList("MainAnchor");
            bool bMainShow = basePanel ? basePanel.transform.gameObject.activeSelf : false ;

            m_objMailImageButton.SetActive(bMainShow);
            m_objMianPanelButton.SetActive(!bMainShow);
        }
    }

    public void OnMianPanelBtnClick()
    {
        GuiMgr.GetSingel().JumpToPanel("MainAnchor");
    }

    public void OnMailBtnClick()
    {
        GuiMgr.GetSingel().JumpToPanel("MailAnchor");
    }

    public void OnGameMallBtnClick(GameObject objBtn)
    {
        GuiMgr.GetSingel().JumpToPanel("GameMallAnchor");
        // The panel is looked up after the jump, and it is told it was opened from "MainAnchor"; a
        // panel that is not a GameMallPanel is left alone.
        BasePanel panel = GuiMgr.GetSingel().GetBasePanelOnList("GameMallAnchor");
        if (null != panel)
        {
            GameMallPanel gameMallPanel = panel as GameMallPanel;
            if (null != gameMallPanel)
            {
                gameMallPanel.itfStrOpenedPanel = "MainAnchor";
            }
        }
    }

    void OnChatRestStutsEvent(tagBaseEvent baseEvent)
    {
        // Only chat-add events are handled. The text shown comes from the first entry of the chat
        // system's list, not from the event itself.
        tagEntityChatAddEvent chatAddEvent = baseEvent as tagEntityChatAddEvent;

        if(null != chatAddEvent)
        {
            ChatEntitySys chatSys = (ChatEntitySys)Global.GetMainPlayer().itfSystemMgr.GetSystem((uint)EntitySystemType.EST_CHAT);
            if(chatSys.itfListAllChatElements.Count > 0)
            {
                tagChatElement chatElement = chatSys.itfListAllChatElements[0];
                string strContent = chatElement.m_strChatContent;
                if(!string.IsNullOrEmpty(strContent))
                {
                    //选择聊天框来源
                    string strSenderColor="white";
                    // The channel id chooses the colour: guild green, world blue, system red, and
                    // white for private or any other channel.
                    eChatType chatType = (eChatType)chatElement.m_iSendOfChannelId;
                    switch (chatType)
                    {
                        case eChatType.E_CHAT_GUILD:  //公会
                            strSenderColor = "green";
                            break;
                        case eChatType.E_CHAT_WORLD:  //世界
                            strSenderColor = "blue";
                            break;
                        case eChatType.E_CHAT_PRIVATE: //私聊
                            strSenderColor = "white";
                            break;
                        case eChatType.E_CHAT_SYSTEM:  //系统
                            strSenderColor = "red";
                            break;
                        default : //当前聊天主界面
                            break;
                    }

                    m_objChatTipButton.SetActive(true);
                    
                    // The label's layout settings are applied again before every message: a
                    // 1180-wide collider, left correction and auto scroll to the bottom.
                    m_uiChatTipLabel.m_bShouldCollider = true;
                    m_uiChatTipLabel.m_fColliderWidth = 1180;
                    m_uiChatTipLabel.m_Corrtpye = UIHtmlLabel.eCorrectionType.LEFT;
                    m_uiChatTipLabel.m_AutoScrollType = NGUIHTML.AutoScrollType.AUTO_BOTTOM;
                    m_uiChatTipLabel.SetContent(chatElement.GetUILabelEffectContent(), 24, strSenderColor);

                    // Each shown message starts its own 6 s timer on this component, so that timer
                    // stops if the panel is destroyed.
                    StartCoroutine(DelayToHiddenChatTip());
                }
            }
        }
    }

    IEnumerator DelayToHiddenChatTip()
    {
        yield return new WaitForSeconds(6.0f);
        // Hides the tip button whatever message is showing when the timer ends.
        m_objChatTipButton.SetActive(false);
    }

    void OnMessageTipClick(GameObject obj)
    {
        // Clicking the chat tip and clicking the chat button both open the same chat panel.
        GuiMgr.GetSingel().JumpToPanel("ChatInterFlowAnchor");
    }

    private void ChatBtnClick(GameObject btn)
    {
        GuiMgr.GetSingel().JumpToPanel("ChatInterFlowAnchor");
    }
}
