/*
 * A mail window for a Unity/NGUI interface, with one tab, one list panel and one scroll view per
 * eMailType value. Start shrinks the panel to near-zero scale and waits for a global "open tab"
 * event. One frame after that event, Init caches the tab buttons and row templates, selects the
 * starting tab, fills its list from MailEntitySys and subscribes to mail events, and only then
 * restores full scale. Each row keeps its tab type, mail GUID and "gift shown" flag in hidden
 * labels, and the click handlers parse these back. A gift panel is tied to its row by name (row
 * name plus "Gift"). When the panel is destroyed or left through the main-page button, mails that
 * need no player action are marked read in one batch.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// A panel derived from BasePanel; its OpenTitel override only records which tab Init should open
/// first.
/// </summary>
public class MailPanel : BasePanel   
{
    /// <summary>
    /// 标题按钮数组
    /// </summary>
    private GameObject[] m_objTitelBtn;
    /// <summary>
    /// 邮件列表面板数组
    /// </summary>
    private GameObject[] m_objTitelPanel;
    /// <summary>
    /// 标题滚动视图数组
    /// </summary>
    private UIScorllViewEx[] m_uiScorllViewTitel;
    /// <summary>
    /// 最后选择的标题按钮
    /// </summary>
    private GameObject m_objBtnLastSelectTitel; 
    /// <summary>
    /// 邮件条子模板
    /// </summary>
    private GameObject m_objItemTemp;
    /// <summary>
    /// 邮件赠品列表模板
    /// </summary>
    private GameObject m_objGiftTemp;
    /// <summary>
    /// 邮件赠品中的道具模板
    /// </summary>
    private GameObject m_objGiftItemTemp; 
    /// <summary>
    /// 打开TitelType类型时默认打开的邮件是哪个分类的
    /// </summary>
    private eMailType m_firstShowPlaneType = eMailType.E_MT_ALL;
    /// <summary>
    /// 上次点击查询的按钮
    /// </summary>
    private GameObject m_btnQuery;
   // Use this for initialization
    void Start () 
    {
        // At 0.001 scale the panel is present but effectively invisible; Init sets it back to 1
        // once its content is built, so the panel stays tiny until Init runs.
        this.gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        // The first open-tab event starts the deferred build; the handler removes itself, so later
        // events do not start it again.
        Global.GetSingel().eventSrv.SubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
        MailEntitySys mailSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MAIL) as MailEntitySys;
        if (mailSys == null)
        {
            return;
        }
        // Mail data is prepared here, before any UI is built; the event subscription above stays
        // in place even when the mail system is missing.
        mailSys.InitMailInfos(); 
	}
    /// <summary>
    /// 打开标题界面时判断是否要刚开始就加载UI数据，稍微优化打开界面的慢
    /// </summary>
    /// <param name="baseEvent"></param>
    private void OnMainBgPanelOpenTitel(tagBaseEvent baseEvent)
    {
        // Unsubscribing first means only the first event starts a build; m_bInit in the coroutine
        // is a second guard.
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
        // The coroutine is started through GameMainObj's singleton rather than on this component,
        // and the coroutine itself rechecks that this panel still exists.
        GameMainObj.GetSingel().StartCoroutine(Initialization());
    }

    /// <summary>
    /// 优化用
    /// </summary>
    /// <returns></returns>
    IEnumerator Initialization()
    {
        // Waiting one frame lets the event dispatch return before the heavier UI construction
        // runs.
        yield return null;
        // Unity's overloaded equality makes "this != null" false once the component has been
        // destroyed during the one-frame wait; m_bInit keeps Init to a single run.
        if (this != null && m_bInit == false)
        {
            m_bInit = true;
            Init();
        }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        // Every array has E_MT_MAX slots indexed by the enum's numeric value, and scene objects
        // are named to match (type 0 uses "Image ButtonTitel0" and "Tabel0"). Scroll views are not
        // looked up here; RestScorllViewPanel fills each slot the first time its tab is listed.
        if (m_objTitelPanel == null)
        {
            m_uiScorllViewTitel = new UIScorllViewEx[(byte)eMailType.E_MT_MAX];
            m_objTitelPanel = new GameObject[(byte)eMailType.E_MT_MAX];
            m_objTitelBtn = new GameObject[(byte)eMailType.E_MT_MAX];
            for (int i = 0; i != (int)eMailType.E_MT_MAX; ++i)
            {
                m_objTitelBtn[i] = GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonTitel" + i);
                m_objTitelPanel[i] = GuiMgr.GetSingel().GetPanelObj(gameObject, "Tabel" + i);
            }
        }
        // The templates are looked up once: ItemTemp is cloned per mail row in AddItem, and the
        // two gift templates are cloned in AddItemGift.
        if (m_objItemTemp == null)
        {
            m_objItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ItemTemp");
        }
        if (m_objGiftItemTemp == null)
        {
            m_objGiftItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ItemTempGiftItem");
        }
        if (m_objGiftTemp == null)
        {
            m_objGiftTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ItemTempGift");
        }
        // Selects the tab stored in m_firstShowPlaneType (E_MT_ALL unless OpenTitel set another
        // value). No tab is selected yet at this point, so the click logic always runs: it shows
        // that tab's panel and builds its list.
        ClickBtnTitel(m_firstShowPlaneType);
        UpdateTitelBtnPendingNum();
        if (Global.GetMainPlayer() != null)
        {
            // The main player's mail events are subscribed only here, after the list exists,
            // because both handlers update rows and badges; OnDestroy removes them.
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_MAIL_NEEDUPDATAPANEL, OnMailUpdatePanelEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_MAIL_READONE, OnMailReadEvent); 
        }
        this.gameObject.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// Removes the global subscription too, for the case where the open-tab event never arrived;
    /// then it marks mails that need no action as read.
    /// </summary>
    private void OnDestroy()
    {
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
        if (Global.GetMainPlayer() != null)
        {
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_MAIL_NEEDUPDATAPANEL, OnMailUpdatePanelEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_MAIL_READONE, OnMailReadEvent); 
        }
        AutoSetMailType();
    }
    /// <summary>
    /// 自动把没有按钮的邮件设置成已读
    /// </summary>
    private void AutoSetMailType()
    {
        // Collects the GUIDs of unread mails that need no decision, as a ";"-joined string, marks
        // them received locally, and sends them to the mail system in one ReadMail call.
        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        MailEntitySys mailSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MAIL) as MailEntitySys;
        if (mailSys == null)
        {
            return;
        }
        List<tagMailData> mailList = mailSys.GetListData(eMailType.E_MT_ALL);
        if (mailList != null)
        {
            string strIds = string.Empty;
            for(int i = 0 ; i < mailList.Count ; ++i)
            {
                tagMailData mail = mailList[i];
                // Mails already received are left out, so each GUID is sent at most once per call.
                if (mail.bReceive)
                {
                    continue;
                }
                // Friend mails with more than one button are kept unread, because they wait for
                // the player's choice.
                if (mail.mailType == eMailType.E_MT_FRIEND && mail.curBtnTypes.Length > 1)
                {
                    continue;
                }
                
                // A mail with an accept, refusal or receive button is kept unread. A mail with no
                // button array, or with only other buttons such as back or video, is marked read.
                if (mail.curBtnTypes != null)
                {
                    bool bFind = false;
                    foreach (eMailItemBtnType e in mail.curBtnTypes)
                    {
                        if (e == eMailItemBtnType.E_IBT_ACCEPT || e == eMailItemBtnType.E_IBT_REFUSAL || e == eMailItemBtnType.E_IBT_RECEIVE)
                        {
                            bFind = true;
                        }
                    }
                    if (bFind)
                    {
                        continue;
                    }
                    // GUIDs are joined with a trailing separator, for example "a;" and then
                    // "a;b;".
                    strIds = strIds + mail.nGUID + ";"; 
                    mail.bReceive = true;
                    mailList[i] = mail;
                }
                else
                {
                    strIds = strIds + mail.nGUID + ";";
                    mail.bReceive = true;
                    mailList[i] = mail;
                }
            }
            if (!string.IsNullOrEmpty(strIds))
            {
                // Drops the final separator: "a;b;" becomes "a;b".
                strIds = strIds.Remove(strIds.Length - 1);
                mailSys.ReadMail(strIds);
                // Tab badges are refreshed only when at least one mail was marked.
                UpdateTitelBtnPendingNum();
            }
        }
    }

    /// <summary>
    /// 获取当前选择的标记按钮,找不到时返回max
    /// </summary>
    /// <returns></returns>
    public eMailType GetActiveTitel()
    {
        // The selected tab's type is read back from the numeric text of its "LabelType" label.
        // E_MT_MAX stands for "no tab", returned when nothing is selected or the label is missing.
        // int.Parse throws if the text is not a number.
        if (m_objBtnLastSelectTitel != null)
        {
            UILabel uiText = GuiMgr.GetComponentOnParent<UILabel>(m_objBtnLastSelectTitel, "LabelType");
            if (uiText != null)
            {
                return (eMailType)((byte)(int.Parse(uiText.text)));
            }
        }
        return eMailType.E_MT_MAX;
    }
    /// <summary>
    /// 获取想要的Mail条目
    /// </summary>
    /// <param name="eType"></param>
    /// <param name="nGuid"></param>
    /// <returns></returns>
    public GameObject GetMaileItem(eMailType eType,string nGuid)
    {
        // A linear search over the grid's children that compares each row's hidden LabelMailGuid
        // text with nGuid and returns the first match. It returns null if that tab's scroll view
        // has not been created yet or no row matches.
        if (m_uiScorllViewTitel[(byte)eType] != null)
        {
            foreach (Transform t in m_uiScorllViewTitel[(byte)eType].ObjGrid.transform)
            {
                UILabel uiText = GuiMgr.GetComponentOnParent<UILabel>(t.gameObject, "LabelMailGuid");
                if (uiText != null)
                {
                    if (uiText.text == nGuid)
                    {
                        return t.gameObject;
                    }
                }
            } 
        }
        return null;
    }
    #region 事件处理
    /// <summary>
    /// 更新某个类型的面板上某条
    /// </summary>
    /// <param name="baseEvent"></param>
    public void OnMailUpdatePanelEvent(tagBaseEvent baseEvent)
    {
        // The visible list is rebuilt only when the event's tab is the active one or the All tab
        // is showing; the badges are refreshed in every case.
        tagEntityMailUpdatePanelEvent uBaseEvent = baseEvent as tagEntityMailUpdatePanelEvent;
        if (uBaseEvent != null)
        {
            eMailType type = GetActiveTitel();
            if (type == uBaseEvent.eTitelType || type == eMailType.E_MT_ALL)
            {
                RestScorllViewPanel(type); 
            }
            UpdateTitelBtnPendingNum();
        }
    }
    /// <summary>
    /// 刷新已读和未读状态
    /// </summary>
    /// <param name="baseEvent"></param>
    public void OnMailReadEvent(tagBaseEvent baseEvent)
    {
        // The event carries two entries: mailData for the row in the active tab and mailDataAll
        // for the row in the All list. UpdateItemPropert returns early when GetMaileItem finds no
        // row, so lists that were never built are skipped.
        tagEntityMailReadEvent uBaseEvent = baseEvent as tagEntityMailReadEvent;
        if (uBaseEvent != null)
        {
            eMailType type = GetActiveTitel();
            if (type != eMailType.E_MT_MAX)
            {
                UpdateItemPropert(type, uBaseEvent.mailData, GetMaileItem(type, uBaseEvent.mailData.nGUID));
            }
            UpdateItemPropert(type, uBaseEvent.mailDataAll, GetMaileItem(eMailType.E_MT_ALL, uBaseEvent.mailDataAll.nGUID));
            UpdateTitelBtnPendingNum();
        }
    }
    #endregion 

    #region 按钮事件处理
    /// <summary>
    /// 标题按钮点击
    /// </summary> 
    /// <param name="objBtn"></param>
    private void OnBtnTitelClick(GameObject objBtn)
    {
        // Clicking the tab that is already selected does nothing, so its list is not rebuilt.
        if (m_objBtnLastSelectTitel != null && m_objBtnLastSelectTitel == objBtn)
        {
            return; 
        }
        // Every panel is hidden first; the one whose number is in the clicked button's LabelType
        // is then shown, which also rebuilds its list.
        for (int i = 0 ; i != (int)eMailType.E_MT_MAX ; ++ i)
        {
            ShowPanel((eMailType)(byte)i, false);
        }
        UILabel label = GuiMgr.GetComponentOnParent<UILabel>(objBtn,"LabelType");
        if (label != null)
        {
            ShowPanel((eMailType)((byte)(int.Parse(label.text))), true);
        }
        // The selected tab is marked by hiding its "Background": the previous tab gets its
        // background back, and the new one loses it.
        if (m_objBtnLastSelectTitel != null)
        {
            GameObject backGroundImage = GuiMgr.GetSingel().GetPanelObj(m_objBtnLastSelectTitel, "Background");
            if (backGroundImage != null)
            {
                backGroundImage.SetActive(true);
            }
        }
        GameObject bg1 = GuiMgr.GetSingel().GetPanelObj(objBtn, "Background");
        if (bg1 != null)
        {
            bg1.SetActive(false);
        }
        m_objBtnLastSelectTitel = objBtn;
    }
    /// <summary>
    /// 显示某个邮件面板
    /// </summary>
    /// <param name="type"></param>
    /// <param name="bShow"></param>
    public void ShowPanel(eMailType type, bool bShow)
    {
        // Showing a panel rebuilds its list and scrolls back to the top. The scroll view is
        // checked after the rebuild because the rebuild is what looks it up on a tab's first
        // showing.
        if (m_objTitelPanel[(byte)type] != null)
        {
            m_objTitelPanel[(byte)type].SetActive(bShow);
        }
        if (bShow)
        {
           RestScorllViewPanel(type);
           if (m_uiScorllViewTitel[(byte)type] != null && m_uiScorllViewTitel[(byte)type].DragPanel != null)
           {
               m_uiScorllViewTitel[(byte)type].DragPanel.SetDragAmount(0, 0, false);
           }
        }
    }
    /// <summary>
    /// 重设画布
    /// </summary>
    /// <param name="type"></param>
    public void RestScorllViewPanel(eMailType type)
    {
        // The range check keeps the array indexing within E_MT_MAX slots. Without a main player or
        // a mail system, nothing changes.
        if ((byte)type >= 0 && (byte)type < (byte)eMailType.E_MT_MAX && Global.GetMainPlayer() != null)
        {
            MailEntitySys mailSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MAIL) as MailEntitySys;
            if (mailSys == null)
            {
                return;
            }
            // An existing view is emptied and its scroll position reset. On the first call for a
            // type the view is only looked up under "Tabel{n}" and holds no rows yet.
            if (m_uiScorllViewTitel[(byte)type] != null)
            {
                m_uiScorllViewTitel[(byte)type].ClearAllItem();
                m_uiScorllViewTitel[(byte)type].DragPanel.ResetPosition();
            }
            else
            {
                
                GameObject scr = GuiMgr.GetSingel().GetPanelObj(gameObject, "Tabel" + (int)type);
                m_uiScorllViewTitel[(byte)type] = GuiMgr.GetComponentOnParent<UIScorllViewEx>(scr, "ScorllViewPanelTabel");
            }
            // The last listed type is stored in m_firstShowPlaneType, the field that Init reads to
            // choose its starting tab.
            m_firstShowPlaneType = type;
            List<tagMailData> mailList = mailSys.GetListData(type);
            if (mailList != null)
            {
                foreach (tagMailData mail in mailList)
                {
                    // The static counter gives each cloned row a distinct name across all tabs and
                    // rebuilds. For example, a list of 3 followed by a list of 2 produces
                    // MailItem0 to MailItem2, then MailItem3 and MailItem4. Gift panels are found
                    // through these names.
                    AddItem(g_nMailCount++ ,m_uiScorllViewTitel[(byte)type], mail, type);
                }
            }
            // The counter returns to 0 when it has reached int.MaxValue; this check runs once per
            // rebuild.
            if (g_nMailCount == int.MaxValue)
            {
                g_nMailCount = 0;
            }
            // Rows are positioned in one pass once all of them have been added.
            m_uiScorllViewTitel[(byte)type].LayOut();
        }
    }
    /// <summary>
    /// 添加邮件条目
    /// </summary>
    /// <param name="nIndex"></param>
    /// <param name="uiScorllViewEx"></param>
    /// <param name="mailData"></param>
    public void AddItem(int nIndex, UIScorllViewEx uiScorllViewEx, tagMailData mailData, eMailType type)
    {
        // A row is created only when both the scroll view and the mail exist. nIndex only sets the
        // name; the row is filled before the scroll view takes it.
        if (uiScorllViewEx != null && mailData != null)
        {
            GameObject objGift = (GameObject)GameObject.Instantiate(m_objItemTemp);
            if (objGift != null)
            {
                objGift.name = "MailItem" + nIndex;
                objGift.SetActive(true);
                UpdateItemPropert(type,mailData, objGift);
                uiScorllViewEx.AddItem(objGift);
            }
        }
    }
    /// <summary>
    /// 更新MailItem属性
    /// </summary>
    /// <param name="mailData"></param>
    /// <param name="objItem"></param>
    public void UpdateItemPropert(eMailType typeTitel,tagMailData mailData, GameObject objItem)
    {
        // Writes the row's visible fields and its hidden state labels. A null mail or a null row
        // leaves everything unchanged.
        if (mailData == null || objItem == null)
        {
            return;
        }
       UILabel uilabelTitelType = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelTitelType");
       if (uilabelTitelType != null)
       {
           // Stores the tab type as its decimal number (value 2 becomes "2"). CloseShowGift and
           // OnLookGiftBtnClick parse it back to find the list the row belongs to.
           uilabelTitelType.text = ((byte)typeTitel).ToString(); 
       }
       UILabel uilabelMailGuid = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelMailGuid");
       if (uilabelMailGuid != null)
       {
           // The GUID text is the key that GetMaileItem and the operation handlers use to identify
           // the mail.
           uilabelMailGuid.text = mailData.nGUID.ToString();
       }
       UILabel uilabelTime = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelTime");
       if (uilabelTime != null)
       {
           // Utils.GetTime converts the stored nTime into a DateTime; DateTime.ToString() formats
           // it using the current culture.
           DateTime time = Utils.GetTime(mailData.nTime);
           uilabelTime.text = time.ToString();
       }
       UISprite uisprTpye = GuiMgr.GetComponentOnParent<UISprite>(objItem, "SpriteType");
       if (uisprTpye != null)
       {
           // One icon per known mail type; for any other type the sprite keeps whatever it showed
           // before.
           if (mailData.mailType == eMailType.E_MT_Special)
           {
               uisprTpye.spriteName = "zhu_8";
           }
           else if (mailData.mailType == eMailType.E_MT_SYS)
           {
               uisprTpye.spriteName = "zhu_10"; 
           }
           else if (mailData.mailType == eMailType.E_MT_FRIEND)
           {
               uisprTpye.spriteName = "zhu_6"; 
           }
           else if (mailData.mailType == eMailType.E_MT_MATCH)
           {
               uisprTpye.spriteName = "zhu_2"; 
           }
       }
       UILabel uilabelInfo = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelInfo");
       if (uilabelInfo != null)
       {
           uilabelInfo.text = mailData.strInfoVal;
       }
       // The button set is rebuilt on every update, so a change in bReceive or curBtnTypes shows
       // up right away.
       RestButtons(mailData, objItem);
    }
    /// <summary>
    /// Shows the row's action buttons for the mail's curBtnTypes. Each of the ten buttons is first
    /// hidden and then shown as needed.
    /// </summary>
    private void RestButtons(tagMailData mailData, GameObject mailItemObj)
    {
        GameObject btnAcceptB = GuiMgr.GetSingel().GetPanelObj(mailItemObj, "ImageButtonACCEPTB");
        GameObject btnAcceptS = GuiMgr.GetSingel().GetPanelObj(mailItemObj, "ImageButtonACCEPTS");
        GameObject btnBack = GuiMgr.GetSingel().GetPanelObj(mailItemObj, "ImageButtonBACK");
        GameObject btnIknow = GuiMgr.GetSingel().GetPanelObj(mailItemObj, "ImageButtonIKNOW");
        GameObject btnLookGift = GuiMgr.GetSingel().GetPanelObj(mailItemObj, "ImageButtonLOOKGIFT");
        GameObject btnReceive = GuiMgr.GetSingel().GetPanelObj(mailItemObj, "ImageButtonRECEIVE");
        GameObject btnRefusalB = GuiMgr.GetSingel().GetPanelObj(mailItemObj, "ImageButtonREFUSALB");
        GameObject btnRefusalS = GuiMgr.GetSingel().GetPanelObj(mailItemObj, "ImageButtonREFUSALS");
        GameObject btnVideoB = GuiMgr.GetSingel().GetPanelObj(mailItemObj, "ImageButtonVIDEOB");
        GameObject btnVideoS = GuiMgr.GetSingel().GetPanelObj(mailItemObj, "ImageButtonVIDEOS");
        // If any of the ten buttons is missing from the row, the method returns and leaves the
        // current button state unchanged.
        if (btnAcceptB == null || btnAcceptS == null || btnBack == null || btnIknow == null || btnLookGift == null || btnReceive == null || btnRefusalB == null || btnRefusalS == null || btnVideoB == null || btnVideoS == null)
        {
            return;
        }
        btnAcceptB.SetActive(false);
        btnAcceptS.SetActive(false);
        btnBack.SetActive(false);
        btnIknow.SetActive(false);
        btnLookGift.SetActive(false);
        btnReceive.SetActive(false);
        btnRefusalB.SetActive(false);
        btnRefusalS.SetActive(false);
        btnVideoB.SetActive(false);
        btnVideoS.SetActive(false); 
        if (mailData.curBtnTypes.Length == 0)
        {
            btnIknow.SetActive(true);
        }
        else
        {
            foreach (eMailItemBtnType iType in mailData.curBtnTypes)
            {
                GameObject obj = null;
                switch (iType)
                {
                    // A single button uses the large "B" variant and several buttons use the small
                    // "S" variants. For example, [ACCEPT] shows ACCEPTB, while [ACCEPT, REFUSAL]
                    // shows ACCEPTS and REFUSALS.
                    case eMailItemBtnType.E_IBT_ACCEPT://ACCEPT
                        {
                            if (mailData.curBtnTypes.Length == 1)
                            {
                                obj = btnAcceptB; 
                            }
                            else
                            {
                                obj = btnAcceptS; 
                            }
                            if (obj != null)
                            {
                                obj.SetActive(true);
                                UIImageButton imgBtn = obj.GetComponent<UIImageButton>();
                                // A mail that is already received keeps its accept button visible
                                // but disabled, and its Background sprite is swapped for the
                                // greyed-out one.
                                if (imgBtn != null && mailData.bReceive)
                                {
                                    imgBtn.isEnabled = false;
                                    UISprite uispr1 = GuiMgr.GetComponentOnParent<UISprite>(obj, "Background");
                                    if (uispr1 != null)
                                    {
                                        uispr1.spriteName = "huod_hui";
                                    } 
                                }
                            }
                            break;
                        }
                    case eMailItemBtnType.E_IBT_REFUSAL://拒绝
                        {
                            if (mailData.curBtnTypes.Length == 1)
                            {
                                obj = btnRefusalB;
                            }
                            else
                            {
                                obj = btnRefusalS;
                            }
                            if (obj != null)
                            {
                                obj.SetActive(true);
                                UIImageButton imgBtn = obj.GetComponent<UIImageButton>();
                                // Same rule as accept, but the sprite is not changed.
                                if (imgBtn != null && mailData.bReceive)
                                {
                                    imgBtn.isEnabled = false;
                                }
                            }
                           break;
                        }
                    case eMailItemBtnType.E_IBT_BACK://返回
                        {
                            // The back button has no size variant and is never disabled here.
                            obj = btnBack;
                            if (obj != null)
                            {
                                obj.SetActive(true);
                            }
                            break;
                        }
                    case eMailItemBtnType.E_IBT_VIDEO:
                        {
                            if (mailData.curBtnTypes.Length == 1)
                            {
                                obj = btnVideoB;
                            }
                            else
                            { 
                                obj = btnVideoS;  
                            }
                            if (obj != null)
                            {
                                obj.SetActive(true);
                                UIImageButton imgBtn = obj.GetComponent<UIImageButton>();
                                // A video button is disabled once the mail is received.
                                if (imgBtn != null && mailData.bReceive)
                                {
                                    imgBtn.isEnabled = false;
                                }
                            }
                            break;
                        }
                    case eMailItemBtnType.E_IBT_RECEIVE:
                        {
                            // A receive-type mail first shows only the look-gift button. The
                            // RECEIVE button appears after OnLookGiftBtnClick opens the gift
                            // panel.
                            obj = btnLookGift;
                            obj.SetActive(true);
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
                
            }
        }
    }
    /// <summary>
    /// 删除邮件
    /// </summary>
    /// <param name="uiScorllViewEx"></param>
    /// <param name="objGift"></param>
    public void DelItem(UIScorllViewEx uiScorllViewEx, GameObject objGift)
    {
    }
    /// <summary>
    /// 删除赠品条目
    /// </summary>
    /// <param name="uiScorllViewEx"></param>
    /// <param name="objItem"></param>
    public void DelGiftItem(UIScorllViewEx uiScorllViewEx, GameObject objItem)
    {
        // Removes the gift panel belonging to a row, found by the row's name plus "Gift" under the
        // scroll view's grid.
        if (uiScorllViewEx != null)
        {
            GameObject objItemGift = GuiMgr.GetSingel().GetPanelObj(uiScorllViewEx.ObjGrid, objItem.name + "Gift");
            if (objItemGift != null)
            {
                // Unity's Destroy takes effect only at the end of the frame, so the renaming stops
                // name lookups in the same frame from finding the dying panel.
                objItemGift.name = "DestoryObj";
                GameObject.DestroyObject(objItemGift);
            }
        }
    }
    /// <summary>
    /// 更新赠品条目属性
    /// </summary>
    /// <param name="itemGift"></param>
    /// <param name="objItemGift"></param>
    public void UpdateItemGiftPropert(tagMailItemData itemGift, GameObject objItemGift)
    {
        // Fills one gift entry. If its texture, name label, number label or type sprite is
        // missing, the entry is left unchanged.
        if (itemGift != null && objItemGift != null)
        {
            UITexture uitextureImage = GuiMgr.GetComponentOnParent<UITexture>(objItemGift, "Background");
            if (uitextureImage == null)
            {
                return;
            }
            UILabel uilabelName = GuiMgr.GetComponentOnParent<UILabel>(objItemGift, "LabelName");
            if (uilabelName == null)
            {
                return;
            }
            UILabel uilabelNum = GuiMgr.GetComponentOnParent<UILabel>(objItemGift, "LabelNum");
            if (uilabelNum == null)
            {
                return;
            }
            UISprite uispriteType = GuiMgr.GetComponentOnParent<UISprite>(objItemGift, "Sprite (jindu_lv)");
            if (uispriteType == null)
            {
                return;
            }
            // For money, honor, achievement and experience, a fixed icon is set, the number label
            // and type sprite are hidden, and the amount goes into the name label.
            if (itemGift.itemType == eMailItemType.E_MIT_MONEY)
            {
                GuiMgr.SetPropTexture(ref uitextureImage, "tubiao_jinqian");
                uispriteType.gameObject.SetActive(false);
                uilabelNum.gameObject.SetActive(false);
                uilabelName.text = itemGift.nItemNum.ToString();
            }
            else if (itemGift.itemType == eMailItemType.E_MIT_RMB)
            {
                // The RMB case sets a fixed icon, keeps the number label and type sprite visible,
                // and puts the amount in the name label.
                GuiMgr.SetPropTexture(ref uitextureImage, "tubiao_daibi");
                uispriteType.gameObject.SetActive(true);
                uilabelNum.gameObject.SetActive(true);
                uilabelName.text = itemGift.nItemNum.ToString();

            }
            else if (itemGift.itemType == eMailItemType.E_MIT_PORP)
            {
                // Items and packages take their name and picture from nItemId through
                // SetCardsNameAndSprite, and their count goes into the number label. The
                // visibility of the number label and sprite is not changed here.
                GuiMgr.GetSingel().SetCardsNameAndSprite(itemGift.nItemId, ref uilabelName, ref uitextureImage);
                uilabelNum.text = itemGift.nItemNum.ToString();
            }
            else if (itemGift.itemType == eMailItemType.E_MIT_PACKAGE)
            {
                GuiMgr.GetSingel().SetCardsNameAndSprite(itemGift.nItemId, ref uilabelName, ref uitextureImage);
                uilabelNum.text = itemGift.nItemNum.ToString();
            }
            else if (itemGift.itemType == eMailItemType.E_MIT_HONOR)
            {
                GuiMgr.SetPropTexture(ref uitextureImage, "tiant_rongyd");
                uispriteType.gameObject.SetActive(false);
                uilabelNum.gameObject.SetActive(false);
                uilabelName.text = itemGift.nItemNum.ToString();
            }
            else if (itemGift.itemType == eMailItemType.E_MIT_CHENGJIU)
            {
                uispriteType.gameObject.SetActive(false);
                uilabelNum.gameObject.SetActive(false);
                GuiMgr.SetPropTexture(ref uitextureImage, "tiant_chengj");
                uilabelName.text = itemGift.nItemNum.ToString();
            }
            else if (itemGift.itemType == eMailItemType.E_MIT_EXP)
            {
                uispriteType.gameObject.SetActive(false);
                uilabelNum.gameObject.SetActive(false);
                GuiMgr.SetPropTexture(ref uitextureImage, "zhu_exp");
                uilabelName.text = itemGift.nItemNum.ToString();
            }
           
        }
    }
    /// <summary>
    /// 添加赠品列表条子
    /// </summary>
    /// <param name="uiScorllViewEx"></param>
    /// <param name="mailData"></param>
    /// <param name="objItem"></param>
    public void AddItemGift(UIScorllViewEx uiScorllViewEx, tagMailData mailData, GameObject objItem)
    {
        // A gift panel is built only when the mail has at least one gift entry and the row exists.
        if (uiScorllViewEx != null && mailData != null && mailData.listMailData != null && mailData.listMailData.Count > 0 && objItem != null)
        {
            GameObject objItemGift = (GameObject)GameObject.Instantiate(m_objGiftTemp);
            if (objItemGift != null)
            {
                // Naming the panel after its row ("MailItem7" becomes "MailItem7Gift") is what
                // lets CloseShowGift, DelGiftItem and OnOperationBtnClick find it again.
                objItemGift.name = objItem.name + "Gift";
                objItemGift.SetActive(true);
            }
            foreach (tagMailItemData item in mailData.listMailData)
            {
                // One cloned entry for each gift item, all placed under the panel's "Grid" child.
                GameObject objGiftItem = (GameObject)GameObject.Instantiate(m_objGiftItemTemp);
                if (objGiftItem != null)
                {
                    objGiftItem.SetActive(true);
                    UIGridEx grid = GuiMgr.GetComponentOnParent<UIGridEx>(objItemGift, "Grid"); 
                    if (grid != null)
                    {
                        objGiftItem.transform.parent = grid.gameObject.transform;
                        // Setting transform.parent keeps the world scale, so the local scale is
                        // reset to one after the clone is reparented under the grid.
                        objGiftItem.transform.localScale = Vector3.one;
                        // repositionNow asks the grid to lay out its children again after each
                        // addition.
                        grid.repositionNow = true;
                    }
                    UpdateItemGiftPropert(item, objGiftItem);
                }
            }
            uiScorllViewEx.AddItem(objItemGift);  
            Vector3 v = objItem.transform.localPosition;
            // The position is set after AddItem, so the panel sits at the row's x and y and
            // overlaps the row, with its depth set to -20.
            objItemGift.transform.localPosition = new Vector3(v.x, v.y, -20);
            UIDragPanelContents uiDragPanelContents = objItemGift.GetComponent<UIDragPanelContents>();
            if (uiDragPanelContents != null)
            {
                // Removing UIDragPanelContents stops drags that start on the gift panel from
                // scrolling the mail list.
                GameObject.Destroy(uiDragPanelContents);
            }
            GameObject gridObj = GuiMgr.GetSingel().GetPanelObj(objItemGift, "Grid");
            if (gridObj != null)
            {
                // The grid starts off to the right at x = 1000 and slides to x = -76 over 0.8
                // seconds.
                gridObj.transform.localPosition = new Vector3(1000, 162, 0);
                TweenPosition.Begin(gridObj, 0.8f, new Vector3(-76, 162, 0));
            }
        }
    }
    /// <summary>
    /// Undoes OnLookGiftBtnClick. btn is the gift panel itself, and removing "Gift" from its name
    /// gives the row's name ("MailItem7Gift" becomes "MailItem7").
    /// </summary>
    private void CloseShowGift(GameObject btn)    
    {
        string str = btn.name.Replace("Gift", string.Empty);
        GameObject obj = GuiMgr.GetSingel().GetPanelObj(gameObject, str);
        if (obj == null)
        {
            return;
        }
        UILabel uilabel = GuiMgr.GetComponentOnParent<UILabel>(obj, "LabelIsLook");
        if (uilabel != null)
        {
            UILabel uilabelType = GuiMgr.GetComponentOnParent<UILabel>(obj, "LabelTitelType");
            if (uilabelType == null)
            {
                return;
            }
            // int.Parse throws if either hidden label does not hold a number.
            eMailType type = (eMailType)((byte)(int.Parse(uilabelType.text)));
            int nIsLook = int.Parse(uilabel.text);
            GameObject objGrid = GuiMgr.GetSingel().GetPanelObj(btn, "Grid");
            if (objGrid != null)
            {
                // The grid slides back out to x = 1000 over 0.3 seconds, and the gift panel is
                // destroyed only when that tween finishes.
                TweenPosition tp = TweenPosition.Begin(objGrid, 0.3f, new Vector3(1000, 162, 0));
                tp.onFinished = delegate(UITweener uit)
                {
                    GameObject.Destroy(btn);
                };
            }
            // Resetting LabelIsLook to "0" and switching back from RECEIVE to LOOKGIFT returns the
            // row to its state before the gift panel was opened.
            uilabel.text = "0";
            GameObject btnGetGift = GuiMgr.GetSingel().GetPanelObj(obj, "ImageButtonLOOKGIFT"); 
            GameObject btnReceive = GuiMgr.GetSingel().GetPanelObj(obj, "ImageButtonRECEIVE");
            if (btnGetGift != null && btnReceive != null)
            { 
                btnGetGift.SetActive(true);
                btnReceive.SetActive(false); 
            } 
        }

    }
    /// <summary>
    /// 切换标题按钮
    /// </summary>
    /// <param name="type"></param>
    public void ClickBtnTitel(eMailType type)
    {
        // The button name is built from the type's numeric value (type 0 gives "Image
        // ButtonTitel0"), and the shared click logic then runs. Nothing happens if no such button
        // exists.
        GameObject objTire = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Image ButtonTitel" + (uint)type);
        if (objTire != null)
        {
            OnBtnTitelClick(objTire);
        }
    }
    /// <summary>
    /// 移动后面条目的坐标
    /// </summary>
    /// <param name="type"></param>
    /// <param name="objItem"></param>
    /// <param name="fOffestY"></param>
    public void MoveBehindObj(eMailType type,GameObject objItem, float fOffestY)
    {
        // Moves every row that follows objItem in the grid's child order by fOffestY, using
        // 0.4-second ease-out tweens. A zero offset or an empty grid changes nothing.
        if (m_uiScorllViewTitel[(byte)type] != null && objItem != null && fOffestY != 0)
        {
            GameObject objGrid = m_uiScorllViewTitel[(byte)type].ObjGrid;
            if (objGrid != null && objGrid.transform.childCount > 0)
            {
                UIDraggablePanel dragPanel = NGUITools.FindInParents<UIDraggablePanel>(m_uiScorllViewTitel[(byte)type].gameObject);
                bool bIsBehind = false;
                foreach (Transform t in objGrid.transform)
                {
                    if (t.gameObject == objItem)
                    {
                        bIsBehind = true;
                    } 
                    else if (bIsBehind)
                    {
                        TweenPosition tp = t.gameObject.GetComponent<TweenPosition>();
                        // A row that is still tweening is first snapped to its target, so the
                        // offset adds to where it was going. A row moving to y = -100 that is
                        // currently at y = -80 gets the target -150, not -130.
                        if (tp != null && tp.enabled)
                        {
                            t.localPosition = tp.to; 
                            if (dragPanel != null)
                            {
                                // The drag panel is switched back on when an earlier tween is cut
                                // short.
                                dragPanel.enabled = true;
                            }
                        }
                        Vector3 v =  t.localPosition;
                        v.y = v.y + fOffestY;
                        tp = TweenPosition.Begin(t.gameObject, 0.4f, v);
                        if (tp != null)
                        {
                            tp.method = UITweener.Method.EaseOut;
                            tp.delay = 0f;
                        }
                    }
                }
            }

        }
    }
    #region    右侧按钮事件监听
    /// <summary>
    /// [查询]按钮点击
    /// </summary>
    /// <param name="objBtn"></param>
    public void OnLookGiftBtnClick(GameObject objBtn)
    {
        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        // The clicked button's parent is the mail row, which holds the hidden type, GUID and
        // gift-shown labels.
        GameObject objParant = objBtn.transform.parent.gameObject;
        if (objParant == null)
        {
            return;
        }
        UILabel uilabel = GuiMgr.GetComponentOnParent<UILabel>(objParant, "LabelIsLook"); 
        if (uilabel != null)
        {
            UILabel uilabelType = GuiMgr.GetComponentOnParent<UILabel>(objParant, "LabelTitelType");
            if (uilabelType == null)
            {
                return;
            }
            eMailType type = (eMailType)((byte)(int.Parse(uilabelType.text)));
            int nIsLook = int.Parse(uilabel.text);
            UILabel uilabelGuid = GuiMgr.GetComponentOnParent<UILabel>(objParant, "LabelMailGuid");
            if (uilabelGuid != null)
            {
                MailEntitySys mailSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MAIL) as MailEntitySys;
                if (mailSys != null)
                {
                    string strGuid = uilabelGuid.text;
                    // The mail is looked up by the row's tab type and GUID. If it is not found, no
                    // gift panel is opened and the buttons stay as they are.
                    tagMailData mailData = mailSys.GetMail(type, strGuid);
                    if (mailData != null)
                    {
                        // The gift panel is opened, LabelIsLook is set to "1", and the look-gift
                        // button is replaced by an enabled RECEIVE button; CloseShowGift reverses
                        // these steps.
                        AddItemGift(m_uiScorllViewTitel[(byte)type], mailData, objParant);
                        uilabel.text = "1";
                        UIImageButton objBtnReceive = GuiMgr.GetComponentOnParent<UIImageButton>(objParant, "ImageButtonRECEIVE");
                        if (objBtnReceive != null)
                        {
                            objBtnReceive.transform.gameObject.SetActive(true);
                            objBtnReceive.isEnabled = true;
                            objBtn.SetActive(false);
                        }
                    }
                }
            }
            // The last clicked query button is remembered even when no gift panel was opened.
            m_btnQuery = objBtn;

        }
    }
    /// <summary>
    /// 刷新标签按钮上的最后数字显示
    /// </summary>
    public void UpdateTitelBtnPendingNum()
    {
        // Sets each tab's badge from the mail system's pending count for that type. Before Init
        // has built the button array, the method returns without doing anything.
        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        MailEntitySys mailSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MAIL) as MailEntitySys;
        if (mailSys == null)
        {
            return;
        }
        if (m_objTitelBtn == null)
        {
            return;
        }
        for (int i = 0; i != (int)eMailType.E_MT_MAX; ++i)
        {
            if (m_objTitelBtn[i] != null)
            {
                int num = mailSys.GetPendingNum((eMailType)((byte)i));
                UILabel uilabel = GuiMgr.GetComponentOnParent<UILabel>(m_objTitelBtn[i], "LabelNewNum");
                if (uilabel == null)
                {
                    // A tab is skipped if it lacks either its number label or its badge sprite.
                    continue;
                }
                GameObject objSprXiaoHono = GuiMgr.GetSingel().GetPanelObj(m_objTitelBtn[i], "Sprite (shouye_biaoq)");
                if (objSprXiaoHono == null)
                {
                    continue;
                }
                // A count above zero shows both the number and the badge sprite; zero or less
                // hides both.
                if (num > 0)
                {
                    uilabel.text = num.ToString();
                    uilabel.gameObject.SetActive(true);
                    objSprXiaoHono.gameObject.SetActive(true);
                }
                else
                {
                    uilabel.gameObject.SetActive(false);
                    objSprXiaoHono.gameObject.SetActive(false);
                }
            } 
        }
    }
    /// <summary>
    /// [主页]按钮点击
    /// </summary>
    public void OnMianPageBtnClick()
    {
        // The main anchor is shown, the mail anchor is hidden, and mails needing no action are
        // marked read. When OnDestroy runs the same step later, mails already marked received are
        // skipped.
        GuiMgr.GetSingel().ShowPanelObj("MainAnchor", true);
        GuiMgr.GetSingel().ShowPanelObj("MailAnchor", false, true);
        AutoSetMailType();
    }
    /// <summary>
    /// 针对操作按钮点击
    /// </summary>
    /// <param name="objBtn"></param>
    public void OnOperationBtnClick(GameObject objBtn)
    {
        // Sends the row's mail GUID to the mail system together with the operation code read from
        // the clicked button's hidden LabelOperationType.
        if (Global.GetMainPlayer() != null)
        {
            UILabel uilabelOpera = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelOperationType");
            if (uilabelOpera != null)
            {
                MailEntitySys mailSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MAIL) as MailEntitySys;
                if (mailSys != null)
                {
                    UILabel uilabelGuid = GuiMgr.GetComponentOnParent<UILabel>(objBtn.transform.parent.gameObject, "LabelMailGuid");
                    if (uilabelGuid != null)
                    {
                        int nOprationType = int.Parse(uilabelOpera.text);
                        // For codes 3 and 5, the match system's itfMatchType is also set to
                        // E_MT_MAIL before the message is sent.
                        if (nOprationType == 3 || nOprationType == 5)
                        {
                            /// 武道会
                            MatchEntitySys mes = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;

                            if (mes != null)
                            {
                                mes.itfMatchType = eMatchType.E_MT_MAIL;
                            }
                        }
                        mailSys.SendMailOperationMsg(uilabelGuid.text, nOprationType);
                    }
                }
            }

            // The row's gift panel, if one is open, is closed whether or not an operation message
            // was sent.
            string str = objBtn.transform.parent.gameObject.name;
            if (string.IsNullOrEmpty(str))
            {
                return;
            }
            // The trimmed row name plus "Gift" is the name AddItemGift gave the row's gift panel.
            string strName = str.Trim() + "Gift";
            GameObject objItem = GuiMgr.GetSingel().GetPanelObj(this.gameObject, strName);
            if (objItem != null)
            {
                CloseShowGift(objItem);
            }
        }
    }
    #endregion

    #endregion
    /// <summary>
    /// Only records the starting tab. It takes effect if called before Init runs; afterwards it
    /// does not switch the visible tab. The byte cast truncates, so 258 becomes 2.
    /// </summary>
    public override void OpenTitel(int nTitelIndex)
    {
        m_firstShowPlaneType = (eMailType)(byte)nTitelIndex;
    }
    /// <summary>
    /// Set once by the Initialization coroutine and never cleared, so Init runs at most once per
    /// panel.
    /// </summary>
    private bool m_bInit;
    /// <summary>
    /// Static, so it is shared by all MailPanel instances and keeps counting up across rebuilds and
    /// after a panel is destroyed.
    /// </summary>
    private static int g_nMailCount = 0;
}
