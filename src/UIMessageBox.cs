/*
 * Runs a queue of message boxes: plain messages, two-button confirmations, reward cards, floating
 * prompts, and shop panels for buying or using props. Callers get the one instance through
 * GetSingel, which finds or creates the anchor and runs Init. Each Show method appends a
 * tagUIMessageBoxInfo to m_listUIMessageBox. UpdataMessageBoxInfo draws only the head: it hides
 * all six sub-panels and fills the one matching typeShow. The click handlers call the head's
 * callback, drop the head and draw the next entry, or hide the anchor and call Release when the
 * queue empties. The shop panels share propGuid, and main-player item and property events redraw
 * whichever shop panel is visible.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Lives on the "UIMessageBoxPanel" object under the anchor; its parent transform is the object
/// that the Show methods switch on.
/// </summary>
public class UIMessageBox : MonoBehaviour {

    /// <summary>
    /// Queue of pending boxes. Index 0 is the box on screen, and new entries go to the end. Entries
    /// leave through the click handlers, the prompt tween and RestPromptPanel. Init creates the
    /// list only when it is null, and Release clears it without dropping it.
    /// </summary>
    List<tagUIMessageBoxInfo> m_listUIMessageBox;
    /// <summary>
    /// Found by Init under "LabelValidateInfo"; UpdataMessageBoxInfo writes the head's text here
    /// before it looks up any panel.
    /// </summary>
    UILabel m_uiLabelContext;
    UIImageButton m_uiImgBtnSubmit;
    UIImageButton m_uiImgBtnCancel;

    /// <summary>
    /// Public copy of the head entry's callback, replaced on each redraw and by RestGetRewardPanel.
    /// The click handlers in this class call the entry's own onClickChecked instead.
    /// </summary>
    public OnCheckedCallBack m_onClickChecked;

    /// <summary>
    /// Mall guid of the prop the shop panels show. Zero means none, and every quantity, buy and
    /// event handler returns early on zero. ShowShopUtil and RestShopShortcutPanel set it.
    /// OnYesIKnow, Release and two branches of OnCancelBuy reset it to zero.
    /// </summary>
    int propGuid = 0;      

    /// <summary>
    /// Set to the shop ask panel by RestShopAginPanel only when that method runs to its end, and
    /// cleared at the start of every UpdataMessageBoxInfo. OnCancelBuy reads it to decide whether
    /// to go back from the shortcut panel to the ask panel.
    /// </summary>
    GameObject m_objAskPanel;
    // 必须静态，不受界面重新加载

    static UIMessageBox g_Instance = null;
    /// <summary>
    /// The event subscriptions are made only if the main player exists when Start runs. Item-added
    /// and item-removed events both go to OnAddItemNumEvent, which tells them apart by nEventId.
    /// </summary>
    void Start()
    {
        // Keeps the box almost invisible for its first frame; Initialization restores full size
        // one frame later.
        transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);

        if (Global.GetMainPlayer() != null)
        {
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ADD_ITEM_NUM, OnAddItemNumEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_DEL_ITEM_NUM, OnAddItemNumEvent);
            
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_PROPERTYCHANGE, OnPropertyChange);
        }
        // The coroutine runs on GameMainObj's singleton rather than on this component, so hiding
        // this box's objects does not stop it.
        GameMainObj.GetSingel().StartCoroutine(Initialization());
    }
    IEnumerator Initialization()
    {
        // Waits one frame before scale goes back to 1.
        yield return null;
        transform.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// Removes the same three handlers that Start added. If the main player is gone by now, nothing
    /// is removed.
    /// </summary>
    void OnDestroy()
    {
        if (Global.GetMainPlayer() != null)
        {
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ADD_ITEM_NUM, OnAddItemNumEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_DEL_ITEM_NUM, OnAddItemNumEvent);

            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_PROPERTYCHANGE, OnPropertyChange);
        }
    }


    /// <summary>
    /// Redraws a visible shop panel when one of five currency-like properties changes, so prices,
    /// counts and enabled buttons match the new values.
    /// </summary>
    public void OnPropertyChange(tagBaseEvent baseEvent)
    {
        // The explicit cast lets a null event through as null, and the check below catches that.
        tagEntityProperTyChangeEvent pEevent = (tagEntityProperTyChangeEvent)baseEvent;
        if (pEevent != null)
        {
             if (pEevent.destProperty == eRoleBaseProperty.ENERGY
                || pEevent.destProperty == eRoleBaseProperty.POWER
                || pEevent.destProperty == eRoleBaseProperty.HONOR
                || pEevent.destProperty == eRoleBaseProperty.RMB
                || pEevent.destProperty == eRoleBaseProperty.MONEY)
            {
                GameObject objAskPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "BuyPropAskPanel");
                GameObject objShortcutPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ShortcutBuyPropPanel");
                // Both shop panels must exist, because either may be the visible one.
                if (objAskPanel == null || objShortcutPanel == null)
                {
                    return;
                }
                if (propGuid == 0)
                {
                    return;
                }

                // A fresh entry that carries only propGuid. Its other fields, buyType included,
                // keep their defaults for the redraw.
                tagUIMessageBoxInfo info = new tagUIMessageBoxInfo();
                info.guid = propGuid;
                if (objAskPanel.activeSelf)
                {
                    RestShopAginPanel(info, objAskPanel);
                }
                if (objShortcutPanel.activeSelf)
                {
                    RestShopShortcutPanel(info, objShortcutPanel);
                }
            }
        }
    }


    /// <summary>
    /// Refreshes the visible shop panels when the count of the prop being sold changes. For
    /// example, with propGuid 46002, an add or remove event whose card has property 0 equal to
    /// 46002 redraws the panels, and an event for any other item is ignored.
    /// </summary>
    public void OnAddItemNumEvent(tagBaseEvent baseEvent)
    {
        GameObject objAskPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "BuyPropAskPanel");
        GameObject objShortcutPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ShortcutBuyPropPanel");
        if(objAskPanel == null || objShortcutPanel == null)
        {
            return;
        }
        if (propGuid == 0)
        {
            return;
        }

        tagUIMessageBoxInfo info = new tagUIMessageBoxInfo();
        info.guid = (int)propGuid;

        // The event is first matched by id, then cast with as, so an event of the wrong class
        // gives null and is skipped.
        if (baseEvent.nEventId == (int)eEntityEvent.ENTITY_EVENT_CARDS_ADD_ITEM_NUM)
        {
            tagEntityCardsAddItemNumEvent pEvent = baseEvent as tagEntityCardsAddItemNumEvent;
            if (pEvent != null)
            {
                // Property 0 of the changed card is compared with the guid being sold; only a
                // match triggers the redraw.
                if (info.guid ==pEvent.cardsItem.itfDataProperty.ToInt(0))
                {
                    if (objAskPanel.activeSelf)
                    {
                        RestShopAginPanel(info, objAskPanel);
                    }
                    if (objShortcutPanel.activeSelf)
                    {
                        RestShopShortcutPanel(info, objShortcutPanel);
                    }
                }
            }
        }
        else if (baseEvent.nEventId == (int)eEntityEvent.ENTITY_EVENT_CARDS_DEL_ITEM_NUM)
        {
            tagEntityCardsDelItemNumEvent pEvent = baseEvent as tagEntityCardsDelItemNumEvent;
            if (pEvent != null)
            {
                if (info.guid == pEvent.cardsItem.itfDataProperty.ToInt(0))
                {
                    if (objAskPanel.activeSelf)
                    {
                        RestShopAginPanel(info, objAskPanel);
                    }
                    if (objShortcutPanel.activeSelf)
                    {
                        RestShopShortcutPanel(info, objShortcutPanel);
                    }
                }
            }
        }
    }


    void Update()
    {
        
    }

    public static UIMessageBox GetSingel()
    {
        // g_Instance is static, so it outlives a reload of the interface. It is set to null only
        // by Release, and the next call after that finds the anchor again and runs Init again.
        if (g_Instance == null)  // 不存在、重新创建一个
        {
            // A closed box only hides its anchor, so the hidden one is used again: a second anchor
            // of the same name would never be found to close.
            GameObject root = GuiMgr.GetSingel().GetPanelObj("UIMessageBoxAnchor");
            if (root == null)
                root = GuiMgr.GetSingel().CreatePanelObj("UIMessageBoxAnchor");
            // When no anchor could be found or created, g_Instance stays null and GetSingel
            // returns null.
            if (root != null)
            {
                g_Instance = GuiMgr.GetComponentOnParent<UIMessageBox>(root, "UIMessageBoxPanel");
                // Init hides all six sub-panels when it finds them, so a fresh lookup starts with
                // no panel showing.
                g_Instance.Init();
            }
        }
        return g_Instance;
    }

    /// <summary>
    /// Looks up the shared label and buttons, then hides every sub-panel. If any of the six panels
    /// is missing, it returns before the queue list is created. The Show methods add to that list
    /// without a check, so they need Init to get past that point.
    /// </summary>
    void Init()
    {
        m_uiLabelContext = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelValidateInfo");
        m_uiImgBtnSubmit = GuiMgr.GetComponentOnParent<UIImageButton>(this.gameObject, "ButtonSubmit");
        m_uiImgBtnCancel = GuiMgr.GetComponentOnParent<UIImageButton>(this.gameObject, "ButtonCancel");

        GameObject objBuyPropAskPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "BuyPropAskPanel");
        GameObject objMessagePanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "MessagePanel");
        GameObject objConfirmMsgPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ConfirmMessagePanel");
        GameObject objGetRewardPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "GetRewardPanel");
        GameObject objShortcutBuyPropPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ShortcutBuyPropPanel");
        GameObject objPromptPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "PromptPanel");
        
        // All six must exist before any is hidden; one missing panel leaves the others as they
        // were.
        if (objBuyPropAskPanel == null || objMessagePanel == null || objGetRewardPanel == null || objShortcutBuyPropPanel == null || objPromptPanel == null || objConfirmMsgPanel == null)
        {
            return;
        }

        objBuyPropAskPanel.SetActive(false);
        objMessagePanel.SetActive(false);
        objGetRewardPanel.SetActive(false);
        objShortcutBuyPropPanel.SetActive(false);
        objPromptPanel.SetActive(false);
        objConfirmMsgPanel.SetActive(false);

        // The list survives later Init calls, because it is created only while null.
        if (m_listUIMessageBox == null)
        {
            m_listUIMessageBox = new List<tagUIMessageBoxInfo>();
        }

        if (m_uiLabelContext == null  || m_uiImgBtnSubmit == null || m_uiImgBtnCancel == null)
        {
            return;
        }
    }

    /// <summary>
    /// Queues a modal prompt with no callback. If the head has not been drawn yet, it is drawn now.
    /// For example, on an empty queue the new entry is the head with bShow false, so the anchor's
    /// parent is switched on and the prompt floats at once. If another box is already up, the
    /// prompt waits behind it.
    /// </summary>
    public void ShowPrompT(string context)
    {
        tagUIMessageBoxInfo info = new tagUIMessageBoxInfo();
        info.bModal = true;
        info.strContext = context;
        info.onClickChecked = null;
        info.typeShow = MessageBoxType.E_MESSAGE_TYPE_PROMPT;
        m_listUIMessageBox.Add(info);
        if (m_listUIMessageBox != null && m_listUIMessageBox.Count > 0)
        {
            if (!m_listUIMessageBox[0].bShow)
            {
                // The parent is switched on before drawing. Closing the last box hides the anchor
                // through ShowPanelObj instead.
                transform.parent.gameObject.SetActive(true);
                UpdataMessageBoxInfo(m_listUIMessageBox[0]);
            }
        }
    }

    // 显示对话框（内容、是否模态框、回调函数）
    public void Show(string context, bool isModal, OnCheckedCallBack callBack = null,  MessageBoxType type = MessageBoxType.E_BUTTON_TYPE_ONE)
    {
        // E_BUTTON_TYPE_ONE, the default, draws MessagePanel; E_BUTTON_TYPE_TWO draws
        // ConfirmMessagePanel.
        tagUIMessageBoxInfo info = new tagUIMessageBoxInfo();
        info.bModal = isModal;
        info.strContext = context;
        info.onClickChecked = callBack;
        info.typeShow = type;
        m_listUIMessageBox.Add(info);

        if (m_listUIMessageBox != null && m_listUIMessageBox.Count > 0)
        {
            // Only an undrawn head is drawn here, so a new box never replaces one that is already
            // on screen.
            if (!m_listUIMessageBox[0].bShow)
            {
                transform.parent.gameObject.SetActive(true);
                UpdataMessageBoxInfo(m_listUIMessageBox[0]);
            }
        }
    }

    /// <summary>
    /// Queues a reward entry with num as its text and sid as its guid. Unlike Show, it switches the
    /// parent on before checking the head.
    /// </summary>
    public void ShowGetReward(int num, int sid)
    {
        tagUIMessageBoxInfo info = new tagUIMessageBoxInfo();
        info.bModal = true;
        info.strContext = num.ToString();
        info.onClickChecked = null;
        info.typeShow = MessageBoxType.E_MESSAGE_TYPE_GETREW;
        info.guid = sid;
        m_listUIMessageBox.Add(info);
        transform.parent.gameObject.SetActive(true);
        if (m_listUIMessageBox != null && m_listUIMessageBox.Count > 0)
        {
            if (!m_listUIMessageBox[0].bShow)
            {
                UpdataMessageBoxInfo(m_listUIMessageBox[0]);
            }
        }
    }

    /// <summary>
    /// Joins title, context and icon with "&amp;" so that RestGetRewardPanel can split them back.
    /// For example, "A", "B", "icon" becomes "A&amp;B&amp;icon" and then ["A", "B", "icon"].
    /// RestGetRewardPanel needs exactly three parts, so an "&amp;" inside any argument leaves the
    /// panel unfilled.
    /// </summary>
    public void ShowCardDecompose(string title,string context, string iconName,OnCheckedCallBack callBack)
    {
        tagUIMessageBoxInfo info = new tagUIMessageBoxInfo();
        info.bModal = true;
        info.strContext = title +"&"+context+"&"+iconName;
        info.onClickChecked = callBack;
        info.typeShow = MessageBoxType.E_MESSAGE_TYPE_GETREW;
        // RestGetRewardPanel compares the guid with this same fixed value to decide whether
        // LabelWorning shows.
        info.guid = 296457808;
        m_listUIMessageBox.Add(info);
        transform.parent.gameObject.SetActive(true);
        if (m_listUIMessageBox != null && m_listUIMessageBox.Count > 0)
        {
            if (!m_listUIMessageBox[0].bShow)
            {
                UpdataMessageBoxInfo(m_listUIMessageBox[0]);
            }
        }
    }

    /// <summary>
    /// Queues a shop entry for one of three buy types and records its mall guid in propGuid for the
    /// quantity and buy handlers.
    /// </summary>
    public void ShowShopUtil(MessageBoxBuyType shouldBuyType)
    {
        tagUIMessageBoxInfo info = null; info = new tagUIMessageBoxInfo();
        info.bModal = true;
        info.typeShow = MessageBoxType.E_MESSAGE_TYPE_SHOP;
        info.buyType = shouldBuyType;
        info.onClickChecked = null;
        // The entry is added before its guid is set. Because the list holds this same object, the
        // queued entry still gets the guid set below.
        m_listUIMessageBox.Add(info);
        switch (shouldBuyType)
        {
            case MessageBoxBuyType.E_BOXBUY_AVOIDFIGHT:
                info.guid = 46006;
                break;
            case MessageBoxBuyType.E_BOXBUY_POWER:
                info.guid = 46002;
                break;
            case MessageBoxBuyType.E_BOXBUY_ENERGY:
                info.guid = 46001;
                break;
            // Any other buy type leaves guid at 0, so propGuid becomes 0 and the shop handlers
            // return early.
            default:
                break;
        }
        propGuid = info.guid;
        transform.parent.gameObject.SetActive(true);
        if (m_listUIMessageBox != null && m_listUIMessageBox.Count > 0)
        {
            // The head is redrawn even when already visible, so a visible box is rebuilt rather
            // than queued behind. A prompt that is already floating is not spawned again.
            if (!m_listUIMessageBox[0].bShow || m_listUIMessageBox[0].typeShow != MessageBoxType.E_MESSAGE_TYPE_PROMPT)
            {
                UpdataMessageBoxInfo(m_listUIMessageBox[0]);
            }
        }
    }

    /// <summary>
    /// Opens the shortcut buy panel straight away without queuing an entry. Because the queue can
    /// stay empty, OnCancelBuy then hides the anchor and releases the instance.
    /// </summary>
    public void ShowPropForGameMall(int guid)
    {
        tagUIMessageBoxInfo info = new tagUIMessageBoxInfo();
        info.guid = guid;
        GameObject objBuyPropAskPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "BuyPropAskPanel");
        GameObject objMessagePanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "MessagePanel");
        GameObject objGetRewardPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "GetRewardPanel");
        GameObject objShortcutBuyPropPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ShortcutBuyPropPanel");
        GameObject objPromptPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "PromptPanel");
        GameObject objConfirmMsgPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ConfirmMessagePanel");

        if (objBuyPropAskPanel == null || objMessagePanel == null || objGetRewardPanel == null || objShortcutBuyPropPanel == null || objPromptPanel == null || objConfirmMsgPanel == null)
        {
            return;
        }
        objBuyPropAskPanel.SetActive(false);
        objMessagePanel.SetActive(false);
        objGetRewardPanel.SetActive(false);
        objShortcutBuyPropPanel.SetActive(false);
        objPromptPanel.SetActive(false);
        objConfirmMsgPanel.SetActive(false);

        // The parent must be active before the shortcut panel is filled and shown.
        transform.parent.gameObject.SetActive(true);
        // RestShopShortcutPanel also sets propGuid to guid, which the quantity and buy buttons
        // rely on.
        RestShopShortcutPanel(info, objShortcutBuyPropPanel);
        objShortcutBuyPropPanel.SetActive(true);
    }


    /// <summary>
    /// Fills the one-button message panel. It returns with the panel still hidden when its label is
    /// missing, because UpdataMessageBoxInfo hid every panel beforehand.
    /// </summary>
    private void RestMessagePanel(tagUIMessageBoxInfo info, GameObject messagePanel)
    {
        UILabel uiMessageLabelContext = GuiMgr.GetComponentOnParent<UILabel>(messagePanel, "LabelValidateInfo");
        if (uiMessageLabelContext == null)
        {
            return;
        }
        uiMessageLabelContext.text = info.strContext;
        UIButtonMessage uiMsgYes = messagePanel.transform.GetComponent<UIButtonMessage>();
        uiMsgYes.enabled = true;
        // "LabelForTypeOne" is looked up from this box's root, not from messagePanel.
        GuiMgr.GetSingel().GetPanelObj(this.gameObject, "LabelForTypeOne").SetActive(true);
        messagePanel.transform.GetComponent<BoxCollider>().center = new Vector3(Vector3.zero.x, Vector3.zero.y, -30);
        messagePanel.SetActive(true);
    }
    /// <summary>
    /// Fills the two-button confirm panel; a missing label leaves it hidden.
    /// </summary>
    private void RestConfirmPanel(tagUIMessageBoxInfo info, GameObject panel)
    {
        UILabel confirmMsgContext = GuiMgr.GetComponentOnParent<UILabel>(panel, "LabelValidateInfo");
        if(confirmMsgContext == null)
        {
            return;
        }
        confirmMsgContext.text = info.strContext;
        panel.SetActive(true);
    }
    /// <summary>
    /// Draws one entry. It copies the entry's text and callback, hides all six panels, and fills
    /// the one matching typeShow. If any panel is missing, it returns before bShow is set, so the
    /// next Show call tries to draw the head again.
    /// </summary>
    public void UpdataMessageBoxInfo(tagUIMessageBoxInfo info)
    {
        // Cleared so that OnCancelBuy returns to an ask panel only if this draw creates one.
        m_objAskPanel = null;
        m_uiLabelContext.text = info.strContext;
        m_onClickChecked = info.onClickChecked;
        GameObject messagePanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "BuyPropAskPanel");
        GameObject objMessagePanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "MessagePanel");
        GameObject objGetRewardPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "GetRewardPanel");
        GameObject objShortcutBuyPropPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ShortcutBuyPropPanel");
        GameObject objPromptPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "PromptPanel");
        GameObject objConfirmPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ConfirmMessagePanel");

        if (messagePanel == null || objMessagePanel == null || objGetRewardPanel == null || objShortcutBuyPropPanel == null || objPromptPanel == null || objConfirmPanel == null)
        {
            return;
        }
        messagePanel.SetActive(false);
        objMessagePanel.SetActive(false);
        objGetRewardPanel.SetActive(false);
        objShortcutBuyPropPanel.SetActive(false);
        objPromptPanel.SetActive(false);
        objConfirmPanel.SetActive(false);

        // Announces which widget was drawn. For a typeShow not matched below, strWidgetName stays
        // unset and no panel is shown, but the event still fires.
        tagGuiInitEvent guiInitEvent = new tagGuiInitEvent();
        guiInitEvent.objWidget = this.gameObject;
        if (info.typeShow == MessageBoxType.E_BUTTON_TYPE_ONE)
        {
            RestMessagePanel(info, objMessagePanel);
            guiInitEvent.strWidgetName = objMessagePanel.name;
        }
        else if(info.typeShow == MessageBoxType.E_BUTTON_TYPE_TWO)
        {
            RestConfirmPanel(info, objConfirmPanel);
            guiInitEvent.strWidgetName = objConfirmPanel.name;
        }
        else if(info.typeShow == MessageBoxType.E_MESSAGE_TYPE_SHOP)
        {
            RestShopAginPanel(info, messagePanel);
            guiInitEvent.strWidgetName = messagePanel.name;
        }
        else if(info.typeShow == MessageBoxType.E_MESSAGE_TYPE_GETREW)
        {
            RestGetRewardPanel(info, objGetRewardPanel);
            guiInitEvent.strWidgetName = objGetRewardPanel.name;
        }
        else if (info.typeShow == MessageBoxType.E_MESSAGE_TYPE_PROMPT)
        {
            RestPromptPanel(info, objPromptPanel);
            guiInitEvent.strWidgetName = objPromptPanel.name;
        }
        // The Show methods check this flag to queue new boxes rather than redraw. It is set even
        // when the chosen Rest method returned early.
        info.bShow = true;
        GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_INIT_END, guiInitEvent);
    }

    /// <summary>
    /// Floats a copy of the "PromptUtil" template and leaves the template itself unchanged. The
    /// clone reads the entry's text and sits beside the template at z -30 and scale 1.
    /// </summary>
    void RestPromptPanel(tagUIMessageBoxInfo info, GameObject promptPanel)
    {
        promptPanel.SetActive(true);
        GameObject promptUtil = GuiMgr.GetSingel().GetPanelObj(promptPanel, "PromptUtil");
        if (promptUtil == null)
        {
            return;
        }
        // When the template is missing, or the clone has no "LabelPrompt", the entry stays queued
        // and no tween is set up to remove it.
        GameObject obj = Instantiate(promptUtil) as GameObject;
        UILabel labelPrompt = GuiMgr.GetComponentOnParent<UILabel>(obj, "LabelPrompt");
        if (obj == null || labelPrompt == null)
        {
            return;
        }

        labelPrompt.text = info.strContext;
        obj.transform.parent = promptUtil.transform.parent;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = new Vector3(0, 0, -30);
        obj.SetActive(true);

        // Over 0.8 seconds the clone fades to alpha 0 while rising to y 310. When the rise
        // finishes, the clone is destroyed and the prompt's entry is removed if still queued.
        TweenAlpha ta = TweenAlpha.Begin(obj, 0.8f, 0);
        TweenPosition tp = TweenPosition.Begin(obj, 0.8f, new Vector3(0, 310, -30));
        tp.onFinished = (UITweener uit) =>
        {
            GameObject.Destroy(uit.gameObject);
            // Remove returns false when the entry has already left the list, through the skip
            // below, a click handler or Release. Then only the clone is destroyed.
            if (!m_listUIMessageBox.Remove(info))
            {
                return;
            }

            if (m_listUIMessageBox.Count <= 0)
            {
                GuiMgr.GetSingel().ShowPanelObj("UIMessageBoxAnchor", false);
                Release();
            }
            else
            {
                UpdataMessageBoxInfo(m_listUIMessageBox[0]);
            }
            return;
        };

        // The next queued entry is shown at once without waiting for the tween, so prompts do not
        // block the boxes behind them. In that case the prompt entry leaves the list at once;
        // otherwise it stays in the list until its tween ends.
        int indexInfo = m_listUIMessageBox.IndexOf(info);
        if (indexInfo >= 0 && m_listUIMessageBox.Count > (indexInfo + 1))
        {
            m_listUIMessageBox.RemoveAt(indexInfo);
            // After RemoveAt, the next entry has moved into indexInfo. For example, [prompt,
            // message] at index 0 becomes [message], and the message is drawn.
            UpdataMessageBoxInfo(m_listUIMessageBox[indexInfo]);
            // UpdataMessageBoxInfo has just hidden PromptPanel; it is switched back on so the
            // rising clone stays visible next to the new box.
            promptPanel.SetActive(true);
        }

    }

    /// <summary>
    /// Fills the reward panel from the three "&amp;" parts: title, description and icon name. It
    /// needs all four widgets and exactly three parts, or it returns with the panel hidden.
    /// </summary>
    void RestGetRewardPanel(tagUIMessageBoxInfo info, GameObject getRewPanel)
    {
        UITexture getRewItemTexture = GuiMgr.GetComponentOnParent<UITexture>(getRewPanel, "ItemTexture");
        UILabel getRewDesInfo = GuiMgr.GetComponentOnParent<UILabel>(getRewPanel, "LabelDesInfo");
        UILabel getRewTitle = GuiMgr.GetComponentOnParent<UILabel>(getRewPanel, "LabelTitle");
        UILabel labelWorning = GuiMgr.GetComponentOnParent<UILabel>(getRewPanel, "LabelWorning");
        if (getRewItemTexture == null || getRewDesInfo == null || getRewTitle == null || labelWorning == null)
        {
            return;
        }
        string[] stringVec = info.strContext.Split(new string[] { "&" }, StringSplitOptions.None);
        if (stringVec.Length != 3)
        {
            return;
        }
        
        getRewTitle.text = stringVec[0];
        getRewDesInfo.text = stringVec[1];
        GuiMgr.SetPropTexture(ref getRewItemTexture, stringVec[2]);
        // The warning label shows only for the fixed guid that ShowCardDecompose sets.
        labelWorning.transform.gameObject.SetActive(info.guid == 296457808 ? true : false);
        m_onClickChecked = info.onClickChecked;
        getRewPanel.SetActive(true);
    }


    /// <summary>
    /// Closes the head box the same way OnYesIKnow does: propGuid is reset to 0, the callback gets
    /// true, and the queue moves on.
    /// </summary>
    private void OnCloseAskPanel(GameObject closeBtn)
    {
        OnYesIKnow(closeBtn);

    }
     /// <summary>
     /// Switches from the ask panel to the shortcut buy panel. It uses the first queued entry with
     /// a positive guid, which need not be the head, and RestShopShortcutPanel then sets propGuid
     /// to that guid.
     /// </summary>
     private void OnGoBuyProp(GameObject goBuy)
    {
        if (m_listUIMessageBox == null)
        {
            return;
        }
        if (m_listUIMessageBox.Count <= 0)
        {
            return;
        }
        tagUIMessageBoxInfo info = null;
        for (int i = 0;i<m_listUIMessageBox.Count;++i)
        {
            if (m_listUIMessageBox[i].guid > 0)
            {
                info = m_listUIMessageBox[i];
                break;
            }
        }
        if (info == null)
        {
            return;
        }
        GameObject prompAskPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "BuyPropAskPanel");
        GameObject shortcutPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ShortcutBuyPropPanel");
        if (prompAskPanel == null || shortcutPanel == null)
        {
            return;
        }
        shortcutPanel.SetActive(true);
        prompAskPanel.SetActive(false);
        RestShopShortcutPanel(info, shortcutPanel);
    }

    /// <summary>
    /// Raises the quantity by one within what the player can afford. Field 5 is the unit price; the
    /// currency type is field 7 for packages and field 6 otherwise.
    /// </summary>
    private void OnBuyAddOneProp(GameObject addBtn)
    {
        if(Global.GetMainPlayer() == null)
        {
            return;
        }

        MallEntitySys mallSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MALL) as MallEntitySys;
        if (mallSys == null)
        {
            return;
        }
        if (propGuid == 0)
        {
            return;
        }
        tagMallElement element=  mallSys.GetPropElementByGuid(propGuid);
        if(element == null)
        {
            return;
        }
        int unitPrice = -1, kindPrice = -1;
        if(element.m_elementType == eMALLType.E_MALL_PACKAGE)
        {
            unitPrice = element.itfDataProperty.ToInt(5);
            kindPrice = element.itfDataProperty.ToInt(7);
        }
        else
        {
            unitPrice = element.itfDataProperty.ToInt(5);
            kindPrice = element.itfDataProperty.ToInt(6);
        }
        if(unitPrice < 0 || kindPrice < 0)
        {
            return;
        }
        UILabel labelShouldNum = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelShouldNum");
        UILabel labelShouldPayment = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelShouldPayment");
        if (labelShouldNum == null || labelShouldPayment == null)
        {
            return;
        }
        int moneyAll = 0;
        // Only gold and diamonds are read; any other currency leaves moneyAll at 0, so the maximum
        // becomes 0.
        switch (kindPrice)
        {
            case (int)eMALLConsumeType.E_CONSUME_GOLDMONEY: moneyAll = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.MONEY); break;
            case (int)eMALLConsumeType.E_CONSUME_DIAMONDS:  moneyAll = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.RMB);   break;
            default: break;
        }
        // Integer division rounds down. For example, 1000 gold at a price of 30 gives a maximum of
        // 33.
        int nMaxNum = moneyAll / unitPrice;
        int nCountNum = 0 ;
        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (bagSys == null)
        {
            return;
        }
        Cards cards = bagSys.itfCardsMgr.GetCards(eCardsType.E_CARDS_ITEM, propGuid.ToString());
        if (cards != null)
        {
            ItemCards curPropCards = cards as ItemCards;
            if (curPropCards != null)
            {
                nCountNum = (int)curPropCards.itfOverlayNum;
            }
        }
        // Caps the maximum only when it exceeds the owned count by more than 9999. For example, a
        // maximum of 20000 with 5 owned gives 9994.
        if (nMaxNum - nCountNum > 9999)
        {
            nMaxNum = 9999 - nCountNum;
        }
        // With the label at 3 and a maximum of 5, the label goes to 4 and the payment to 4 times
        // the price. At 5 of 5, the else branch resets the label to 1, so the plus button wraps
        // around.
        if (nMaxNum >= int.Parse(labelShouldNum.text) +1 && nMaxNum != 0)
        {
            labelShouldNum.text = (int.Parse(labelShouldNum.text) + 1).ToString();
            labelShouldPayment.text = (int.Parse(labelShouldNum.text) * unitPrice).ToString();
        }
        else if(nMaxNum == 0)
        {
            labelShouldNum.text = nMaxNum.ToString();
            labelShouldPayment.text = (nMaxNum * unitPrice).ToString();
        }
        else
        {
            nMaxNum = 1;
            labelShouldNum.text = nMaxNum.ToString();
            labelShouldPayment.text = (nMaxNum * unitPrice).ToString();
        }

    }

    /// <summary>
    /// Lowers the quantity by one. At 1, it calls OnMaxNum instead, so the minus button wraps to
    /// the maximum.
    /// </summary>
    private void OnCutOne(GameObject cutBtn)
    {
        if (Global.GetMainPlayer() == null)
        {
            return;
        }

        MallEntitySys mallSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MALL) as MallEntitySys;
        if (mallSys == null)
        {
            return;
        }
        if (propGuid == 0)
        {
            return;
        }
        tagMallElement element = mallSys.GetPropElementByGuid(propGuid);
        if (element == null)
        {
            return;
        }
        UILabel labelShouldNum = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelShouldNum");
        UILabel labelShouldPayment = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelShouldPayment");
        if (labelShouldNum == null || labelShouldPayment == null)
        {
            return;
        }
        int moneyAll = 0;
        int kindPrice = element.itfDataProperty.ToInt(6);
        switch (kindPrice)
        {
            case (int)eMALLConsumeType.E_CONSUME_GOLDMONEY: moneyAll = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.MONEY); break;
            case (int)eMALLConsumeType.E_CONSUME_DIAMONDS: moneyAll = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.RMB); break;
            default: break;
        }
        if (int.Parse(labelShouldNum.text) == 1)
        {
            OnMaxNum(cutBtn);
        }
        else if (int.Parse(labelShouldNum.text) > 1)
        {
            labelShouldNum.text = (int.Parse(labelShouldNum.text) - 1).ToString();
            // The payment is recomputed from the new count. For example, going from 4 to 3 at a
            // price of 30 gives 90.
            labelShouldPayment.text = (int.Parse(labelShouldNum.text) * element.itfDataProperty.ToInt(5)).ToString();
        }
    }

    /// <summary>
    /// Sets the quantity to the largest affordable amount, using the same limit and 9999 cap as
    /// OnBuyAddOneProp, and the payment to that amount times field 5.
    /// </summary>
    private void OnMaxNum(GameObject maxBtn)
    {
        if (Global.GetMainPlayer() == null)
        {
            return;
        }

        MallEntitySys mallSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MALL) as MallEntitySys;
        if (mallSys == null)
        {
            return;
        }
        if (propGuid == 0)
        {
            return;
        }
        tagMallElement element = mallSys.GetPropElementByGuid(propGuid);
        if (element == null)
        {
            return;
        }
        UILabel labelShouldNum = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelShouldNum");
        UILabel labelShouldPayment = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelShouldPayment");
        if (labelShouldNum == null || labelShouldPayment == null)
        {
            return;
        }
        int moneyAll = 0;
        int kindPrice = element.itfDataProperty.ToInt(6);
        if(element.m_elementType == eMALLType.E_MALL_PACKAGE)
            kindPrice = element.itfDataProperty.ToInt(7);
        switch (kindPrice)
        {
            case (int)eMALLConsumeType.E_CONSUME_GOLDMONEY: moneyAll = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.MONEY); break;
            case (int)eMALLConsumeType.E_CONSUME_DIAMONDS: moneyAll = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.RMB); break;
            default: break;
        }
        int nMaxNum = moneyAll / element.itfDataProperty.ToInt(5);
        int nCountNum = 0;
        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (bagSys == null)
        {
            return;
        }
        Cards cards = bagSys.itfCardsMgr.GetCards(eCardsType.E_CARDS_ITEM, propGuid.ToString());
        if (cards != null)
        {
            ItemCards curPropCards = cards as ItemCards;
            if (curPropCards != null)
            {
                nCountNum = (int)curPropCards.itfOverlayNum;
            }
        }
        if (nMaxNum - nCountNum > 9999)
        {
            nMaxNum = 9999 - nCountNum;
        }

        labelShouldNum.text = nMaxNum.ToString();
        labelShouldPayment.text = (nMaxNum * element.itfDataProperty.ToInt(5)).ToString();

    }

    private void OnConfirmBuyProp(GameObject submitBtn)
    {
        if (Global.GetMainPlayer() == null)
        {
            return;
        }

        MallEntitySys mallSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MALL) as MallEntitySys;
        if (mallSys == null)
        {
            return;
        }
        if (propGuid == 0)
        {
            return;
        }
        tagMallElement element = mallSys.GetPropElementByGuid(propGuid);
        if (element == null)
        {
            return;
        }
        UILabel labelShouldNum = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelShouldNum");
        UILabel labelShouldPayment = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelShouldPayment");
        if (labelShouldNum == null || labelShouldPayment == null)
        {
            return;
        }

        // CompareTo returns 0 only for an exact "0", so a zero quantity or a zero payment sends
        // nothing.
        if ("0".CompareTo(labelShouldNum.text) == 0 || "0".CompareTo(labelShouldPayment.text) == 0)
        {
            return;
        }
        // Field 1 of the mall element is sent with the quantity; the same field is the bag key
        // that the shop panels use to read the owned count.
        mallSys.SubimtPackageOrProp(element.itfDataProperty.ToInt(1), int.Parse(labelShouldNum.text));

        // After a purchase, OnCancelBuy returns to the ask panel, or closes the box when the queue
        // is empty.
        OnCancelBuy(submitBtn);
    }

    /// <summary>
    /// Fills the shortcut buy panel for info.guid. It sets propGuid before any check, so even a
    /// failed fill leaves the guid behind for the quantity buttons. Props and packages fill the
    /// same fields (3 title, 4 description, 5 price, 2 picture), but the currency icon comes from
    /// field 6 for props and field 7 for packages.
    /// </summary>
    void RestShopShortcutPanel(tagUIMessageBoxInfo info, GameObject panel)
    {
        propGuid = info.guid;
        MallEntitySys mallSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MALL) as MallEntitySys;
        if (mallSys == null)
        {
            return;
        }

        tagMallElement element = mallSys.GetPropElementByGuid(info.guid);
        if (element == null)
        {
            return;
        }
        UILabel titleName = GuiMgr.GetComponentOnParent<UILabel>(panel, "LabelTitleName");
        UILabel curNum = GuiMgr.GetComponentOnParent<UILabel>(panel, "LabelCurNum");
        UILabel propDescription = GuiMgr.GetComponentOnParent<UILabel>(panel, "LabelElementDescription");
        UILabel basePrice = GuiMgr.GetComponentOnParent<UILabel>(panel, "LabelPriceValue");
        UILabel shouldNum = GuiMgr.GetComponentOnParent<UILabel>(panel, "LabelShouldNum");
        UILabel shouldPayment = GuiMgr.GetComponentOnParent<UILabel>(panel, "LabelShouldPayment");
        UITexture propTexture = GuiMgr.GetComponentOnParent<UITexture>(panel, "TextureElementPicture");
        UISprite bigMoneySprite = GuiMgr.GetComponentOnParent<UISprite>(panel, "SpriteConsumeType");
        UISprite smallMoneySprite = GuiMgr.GetComponentOnParent<UISprite>(panel, "SpriteConsumeTypeSmall");
        if (titleName == null || curNum == null || propDescription == null || basePrice == null || shouldNum == null || shouldPayment == null || propTexture == null || bigMoneySprite == null || smallMoneySprite == null)
        {
            return;
        }

        if(element.m_elementType == eMALLType.E_MALL_PROP)
        {
            titleName.text = element.itfDataProperty.ToString(3);
            basePrice.text = element.itfDataProperty.ToString(5);
            propDescription.text = element.itfDataProperty.ToString(4);
            // Every fill resets the quantity to 1 and the payment to one unit price.
            shouldNum.text = "1";
            shouldPayment.text = element.itfDataProperty.ToString(5);
            GuiMgr.SetPropTexture(ref propTexture,element.itfDataProperty.ToString(2));
            GuiMgr.GetSingel().SetCurrencyIconByConsType(ref bigMoneySprite, element.itfDataProperty.ToInt(6));
            GuiMgr.GetSingel().SetCurrencyIconByConsType(ref smallMoneySprite, element.itfDataProperty.ToInt(6));
        }
        else if (element.m_elementType == eMALLType.E_MALL_PACKAGE)
        {
            titleName.text = element.itfDataProperty.ToString(3);
            basePrice.text = element.itfDataProperty.ToString(5);
            propDescription.text = element.itfDataProperty.ToString(4);
            shouldNum.text = "1";
            shouldPayment.text = element.itfDataProperty.ToString(5);
            GuiMgr.SetPropTexture(ref propTexture, element.itfDataProperty.ToString(2));
            GuiMgr.GetSingel().SetCurrencyIconByConsType(ref bigMoneySprite, element.itfDataProperty.ToInt(7));
            GuiMgr.GetSingel().SetCurrencyIconByConsType(ref smallMoneySprite, element.itfDataProperty.ToInt(7));
        }
        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (bagSys == null)
        {
            return;
        }
        // The owned count is looked up by the element's field 1 and shows 0 when the card is
        // missing or is not an ItemCards.
        Cards cards = bagSys.itfCardsMgr.GetCards(eCardsType.E_CARDS_ITEM, element.itfDataProperty.ToString(1));
        if (cards == null)
        {
            curNum.text = "0";
        }
        ItemCards curPropCards = cards as ItemCards;
        if (curPropCards != null)
        {
            curNum.text = curPropCards.itfOverlayNum.ToString();
        }
        else
        {
            curNum.text = "0";
        }
    }

    /// <summary>
    /// Uses one of the head entry's prop, chosen by the entry's guid rather than propGuid, then
    /// closes the box. With none owned, nothing happens.
    /// </summary>
    private void OnUseOnceCurProp(GameObject useCur)
    {
        if (m_listUIMessageBox == null)
        {
            return;
        }
        if (m_listUIMessageBox.Count <= 0)
        {
            return;
        }
        tagUIMessageBoxInfo info = m_listUIMessageBox[0];  // 最上面的一个对话框
        if (info == null)
        {
            return;
        }

        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (bagSys == null)
        {
            return;
        }
        Cards cards = bagSys.itfCardsMgr.GetCards(eCardsType.E_CARDS_ITEM, info.guid.ToString());
        if (cards != null)
        {
            ItemCards curPropCards = cards as ItemCards;
            if (curPropCards != null && curPropCards.itfOverlayNum > 0)
            {
                bagSys.UseItem(info.guid.ToString(), 1);
                OnCloseAskPanel(useCur);
            }
        }
    }

    /// <summary>
    /// Leaves the shortcut panel. With an empty queue, as after ShowPropForGameMall, it hides the
    /// anchor and releases the instance. With a prompt at the head, it shows PromptPanel again.
    /// Otherwise it returns to the ask panel only if one was drawn since the last
    /// UpdataMessageBoxInfo, and leaves the panels as they are if none was.
    /// </summary>
    private void OnCancelBuy(GameObject cancelBtn)
    {
        if (m_listUIMessageBox == null)
        {
            return;
        }
        GameObject prompAskPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "BuyPropAskPanel");
        GameObject shortcutPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ShortcutBuyPropPanel");
        GameObject prompPutPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "PromptPanel");
        if (prompAskPanel == null || shortcutPanel == null || prompPutPanel == null)
        {
            return;
        }
        if (m_listUIMessageBox.Count <= 0)
        {
            shortcutPanel.SetActive(false);
            GuiMgr.GetSingel().ShowPanelObj("UIMessageBoxAnchor",false);
            Release();
            return;
        }

        // This is null only if a null entry was queued.
        tagUIMessageBoxInfo info = m_listUIMessageBox[0];  // 最上面的一个对话框
        if (info == null)
        {
            shortcutPanel.SetActive(false);
            propGuid = 0;
            return;
        }
        if(info.typeShow == MessageBoxType.E_MESSAGE_TYPE_PROMPT)
        {
            propGuid = 0;
            shortcutPanel.SetActive(false);
            prompPutPanel.SetActive(true);
            return;
        }
        if (m_objAskPanel != null)
        {
            prompAskPanel.SetActive(true);
            shortcutPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Fills the shop ask panel. It shows the header text, restore countdowns for the buy type, the
    /// prop's details and owned count, and whether the use button is on. The panel becomes visible
    /// only when every step succeeds.
    /// </summary>
    void RestShopAginPanel(tagUIMessageBoxInfo info, GameObject shopPanel)
    {
        if(Global.GetMainPlayer() == null)
        {
            return;
        }

        MallEntitySys mallSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MALL) as MallEntitySys;
        if (mallSys == null)
        {
            return;
        }
        tagMallElement element = mallSys.GetPropElementByGuid(info.guid);
        if(element == null)
        {
            return;
        }

        // Asks the server how many uses remain. GetOnceLuckDrawCallBack fills the label later, and
        // only if this panel is active when the reply arrives.
        GetPropUseOrderNum(info.guid);

        //LabelTellToManager
        UILabel addPostionName = GuiMgr.GetComponentOnParent<UILabel>(shopPanel, "LabelTellToManager");
        UITexture curPropTexture = GuiMgr.GetComponentOnParent<UITexture>(shopPanel, "TextureElementPicture");
        UILabel curPropNums = GuiMgr.GetComponentOnParent<UILabel>(shopPanel, "LabelCurNum");
        UILabel curPropName = GuiMgr.GetComponentOnParent<UILabel>(shopPanel, "LabelElementName");
        UILabel curPropDes = GuiMgr.GetComponentOnParent<UILabel>(shopPanel, "LabelElementDescription");
        UILabel curPropPrice = GuiMgr.GetComponentOnParent<UILabel>(shopPanel, "LabelPriceValue");
        UISprite curPropMoneySprite = GuiMgr.GetComponentOnParent<UISprite>(shopPanel, "SpriteConsumeType");
        if (addPostionName == null || curPropTexture == null || curPropNums == null ||curPropName == null || curPropDes == null || curPropPrice == null || curPropMoneySprite == null)
        {
            return;
        }

        GameObject onceRestore = GuiMgr.GetSingel().GetPanelObj(shopPanel, "OnceRestore");
        GameObject twiceRestore = GuiMgr.GetSingel().GetPanelObj(shopPanel, "TwiceRestore");
        UILabel nextPointRestoreTitle = GuiMgr.GetComponentOnParent<UILabel>(shopPanel, "LabelNextPointRestoreTitle");
        UILabel allPointRestoreTitle = GuiMgr.GetComponentOnParent<UILabel>(shopPanel, "LabelAllPointRestoreTitle");
        UILabel nextPointRestoreValue = GuiMgr.GetComponentOnParent<UILabel>(shopPanel, "LabelNextPointRestoreValue");
        UILabel allPointRestoreValue = GuiMgr.GetComponentOnParent<UILabel>(shopPanel, "LabelAllPointRestoreValue");
        UILabel restoreTitle = GuiMgr.GetComponentOnParent<UILabel>(shopPanel, "LabeltRestoreTitle");
        UILabel restoreValue = GuiMgr.GetComponentOnParent<UILabel>(shopPanel, "LabelRestoreValue");

        // The energy and power countdowns both start from itfDeathCountTime; they differ in their
        // per-point durations.
        float energyForTime = Global.GetMainPlayer().itfEnergyTime;
        float energyCountTime = Global.GetMainPlayer().itfDeathCountTime;
        float powerForTime = Global.GetMainPlayer().itfPowerTime;
        float powerCountTime = Global.GetMainPlayer().itfDeathCountTime;

        int curEnergyNums = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.ENERGY);
        int curPowerNums = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.POWER);
        int allEnergyNums = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.ENERGY_MAX);
        int allPowerNums = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.POWER_MAX);
        int energyOneDPointForTime = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.ENERGY_RTIME_NEXT_ONE);
        int powerOneDPointForTime = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.POWER_RTIME_NEXT_ONE);

        string tellToManager = "@{608}@";
        switch(info.buyType)
        {
            case MessageBoxBuyType.E_BOXBUY_ENERGY:
                {
                    int oncenToAdd = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.ENERGY_RTIME_ONCE);
                    int dPointForTime = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.ENERGY_RTIME_NEXT_ONE);
                    int allPointForTime = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.ENERGY_RTIME_ALL);
                    float curEnergyTime = Global.GetMainPlayer().GetPropertyFloat(eRoleBaseProperty.ENERGY_RTIME_BEGINTIME);
                    tellToManager += DataManager.GetLanguage(578);
                    onceRestore.SetActive(false);
                    twiceRestore.SetActive(true);
                    nextPointRestoreTitle.text = "@{719}@";
                    // Each CountDownTool takes its start from setTagsTime and its length from
                    // m_fMaxSencends; at zero, OnCountDownZero replaces its label text.
                    CountDownTool onceTool = nextPointRestoreValue.gameObject.AddComponent<CountDownTool>();
                    onceTool.setTagsTime((long)energyCountTime);
                    onceTool.reSetInvoke = false;
                    onceTool.m_bNotShouldUnit = true;
                    onceTool.onCountDownZero = OnCountDownZero;
                    onceTool.m_fMaxSencends = (long)energyForTime;

                    allPointRestoreTitle.text = "@{654}@";
                    CountDownTool allTool = allPointRestoreValue.gameObject.AddComponent<CountDownTool>();
                    allTool.setTagsTime((long)energyCountTime);
                    allTool.reSetInvoke = false;
                    allTool.m_bNotShouldUnit = true;
                    allTool.onCountDownZero = OnCountDownZero;

                    // Time to fill up is the remaining points after the next one times the
                    // per-point time, plus the time to the next point. For example, max 100,
                    // current 97, 360 per point and 120 to the next gives 2 * 360 + 120 = 840. At
                    // or above max, it is 0.
                    if ((allEnergyNums - curEnergyNums - 1)  >= 0)
                    {
                        allTool.m_fMaxSencends = (long)((allEnergyNums - curEnergyNums - 1) * energyOneDPointForTime + energyForTime);
                    }
                    else
                    {
                        allTool.m_fMaxSencends = 0;
                    }

                }
                break;
            case MessageBoxBuyType.E_BOXBUY_POWER:
                {

                    tellToManager += DataManager.GetLanguage(680);
                    onceRestore.SetActive(false);
                    twiceRestore.SetActive(true);
                    nextPointRestoreTitle.text = "@{863}@";
                    CountDownTool onceTool = nextPointRestoreValue.gameObject.AddComponent<CountDownTool>();
                    onceTool.setTagsTime((long)powerCountTime);
                    onceTool.reSetInvoke = false;
                    onceTool.m_bNotShouldUnit = true;
                    onceTool.onCountDownZero = OnCountDownZero;
                    onceTool.m_fMaxSencends = (long)powerForTime;

                    allPointRestoreTitle.text = "@{655}@";
                    CountDownTool allTool = allPointRestoreValue.gameObject.AddComponent<CountDownTool>();
                    allTool.setTagsTime((long)powerCountTime);
                    allTool.reSetInvoke = false;
                    allTool.m_bNotShouldUnit = true;
                    allTool.onCountDownZero = OnCountDownZero;
                    // Same formula as for energy, using the power values.
                    if ((allPowerNums - curPowerNums - 1) >= 0)
                    {
                        allTool.m_fMaxSencends = (long)((allPowerNums - curPowerNums - 1) * powerOneDPointForTime + powerForTime);
                    }
                    else
                    {
                        allTool.m_fMaxSencends = 0;
                    }
                    break;
                }
                
            case MessageBoxBuyType.E_BOXBUY_AVOIDFIGHT:
                {
                    tellToManager += DataManager.GetLanguage(629);
                    onceRestore.SetActive(true);
                    twiceRestore.SetActive(false);
                    restoreTitle.text = "@{628}@";

                    TeamSpiritMatchEntitySys ts = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAMSPIRIT) as TeamSpiritMatchEntitySys;
                    // Without the team-spirit system, the method returns here: the header is not
                    // written and the panel is not shown.
                    if (ts == null)
                    {
                        return;
                    }
                    CountDownTool restoreTool = restoreValue.gameObject.AddComponent<CountDownTool>();
                    restoreTool.setTagsTime((long)ts.m_fAvoidBattleBeginTime);
                    restoreTool.reSetInvoke = false;
                    restoreTool.m_bNotShouldUnit = true;
                    restoreTool.onCountDownZero = OnCountDownZero;
                    restoreTool.m_fMaxSencends = (long)ts.m_fAvoidBattleTime;
                    break;
                }

            default: break;
        }

        addPostionName.text = tellToManager;
        if (element.m_elementType == eMALLType.E_MALL_PROP)
        {
            GuiMgr.SetPropTexture(ref curPropTexture, element.itfDataProperty.ToString(2));
            curPropName.text = element.itfDataProperty.ToString(3);
            curPropDes.text = element.itfDataProperty.ToString(4);
            curPropPrice.text = element.itfDataProperty.ToString(5);
            GuiMgr.GetSingel().SetCurrencyIconByConsType(ref curPropMoneySprite, element.itfDataProperty.ToInt(6));
        }
        else if (element.m_elementType == eMALLType.E_MALL_PACKAGE)
        {
            GuiMgr.SetPropTexture(ref curPropTexture,  element.itfDataProperty.ToString(2));
            curPropName.text = element.itfDataProperty.ToString(3);
            curPropDes.text = element.itfDataProperty.ToString(4);
            curPropPrice.text = element.itfDataProperty.ToString(5);
            GuiMgr.GetSingel().SetCurrencyIconByConsType(ref curPropMoneySprite, element.itfDataProperty.ToInt(7));
        }
        // The picture is set again for every element type, so a type matched by neither branch
        // above still gets one.
        GuiMgr.SetPropTexture(ref curPropTexture, element.itfDataProperty.ToString(2));
        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (bagSys == null)
        {
            return;
        }
        Cards cards = bagSys.itfCardsMgr.GetCards(eCardsType.E_CARDS_ITEM, element.itfDataProperty.ToString(1));
        if (cards == null)
        {
            curPropNums.text = "0";
        }
        ItemCards curPropCards = cards as ItemCards;
        if (curPropCards != null)
        {
            curPropNums.text = curPropCards.itfOverlayNum.ToString();
        }
        else
        {
            curPropNums.text = "0";
        }
        UIButtonMessage uiBtnMsg = GuiMgr.GetComponentOnParent<UIButtonMessage>(shopPanel, "ButtonNowUse");
        // The use button is off when none is owned. For power or energy it is also off when the
        // current value is already at its max.
        if (int.Parse(curPropNums.text) <= 0)
        {
            uiBtnMsg.enabled = false;
        }
        else
        {
            uiBtnMsg.enabled = true;
            if (info.buyType == MessageBoxBuyType.E_BOXBUY_POWER)
            {
                if(Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.POWER) >= Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.POWER_MAX))
                {
                    uiBtnMsg.enabled = false;
                }
                else
                {
                    uiBtnMsg.enabled = true;
                }
            }
            else if (info.buyType == MessageBoxBuyType.E_BOXBUY_ENERGY)
            {
                if (Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.ENERGY) >= Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.ENERGY_MAX))
                {
                    uiBtnMsg.enabled = false;
                }
                else
                {
                    uiBtnMsg.enabled = true;
                }
            }
        }

        shopPanel.SetActive(true);
        // Recorded only here, after a complete fill, so OnCancelBuy can come back to this panel.
        m_objAskPanel = shopPanel;
    }

    /// <summary>
    /// Called by a countdown reaching zero; it replaces the text of the label on the tool's own
    /// object.
    /// </summary>
    void OnCountDownZero(GameObject countool)
    {
        UILabel curLabel = countool.GetComponent<UILabel>();
        if (curLabel == null)
        {
            return;
        }
        curLabel.text = "@{575}@";
    }

    /// <summary>
    /// Drops the static instance and resets propGuid and the queue, but leaves this component and
    /// its objects alive. The next GetSingel finds the hidden anchor again and reruns Init. A
    /// second call does nothing, because g_Instance is already null.
    /// </summary>
    void Release()
    {
        if (g_Instance != null)
        {
            g_Instance = null;
            propGuid = 0;
            if (m_listUIMessageBox != null)
            {
                m_listUIMessageBox.Clear();
            }
        }
    }


    /// <summary>
    /// Only an object named "ButtonSubmit" gives true; any other button gives false. The callback
    /// runs before the head is removed. If it calls Show, the new box is queued behind the head and
    /// drawn by the UpdataMessageBoxInfo below.
    /// </summary>
    public void OnCheckedCallBack(GameObject obj)
    {
        bool bOk = false;
        if (obj.name == "ButtonSubmit")
        {
            bOk = true;
        }
        if (m_listUIMessageBox.Count > 0 && m_listUIMessageBox[0].onClickChecked != null)
        {
            m_listUIMessageBox[0].onClickChecked(bOk);
        }
        
        // 移除第一个对话框
        if (m_listUIMessageBox.Count > 0)
        {
            m_listUIMessageBox.RemoveAt(0);
        }
        if (m_listUIMessageBox.Count > 0)
        {
            //显示下一个消息框
            UpdataMessageBoxInfo(m_listUIMessageBox[0]); 
        }
        else
        {
            //销毁之
            GuiMgr.GetSingel().ShowPanelObj("UIMessageBoxAnchor", false);
            Release();
        }
    }


    /// <summary>
    /// Same flow as OnCheckedCallBack, but the callback always gets true, and propGuid is reset to
    /// 0 first. On an object named "DestoryPanel", it stops after that reset.
    /// </summary>
    public void OnYesIKnow(GameObject obj)
    {
        propGuid = 0;
        if(this.gameObject.name == "DestoryPanel")
        {
            return;
        }
        if (m_listUIMessageBox.Count > 0 && m_listUIMessageBox[0].onClickChecked != null)
        {
            m_listUIMessageBox[0].onClickChecked(true);
        }
        
        // 移除第一个对话框
        if (m_listUIMessageBox.Count > 0)
        {
            m_listUIMessageBox.RemoveAt(0);
        }
        if (m_listUIMessageBox.Count > 0)
        {
            //显示下一个消息框
            UpdataMessageBoxInfo(m_listUIMessageBox[0]); 
        }
        else
        {
            //销毁之
            GuiMgr.GetSingel().ShowPanelObj("UIMessageBoxAnchor", false);
            Release();
        }
    }

    /// <summary>
    /// Sends PROP_USE_ORDER with sid as goods_id; the reply goes to GetOnceLuckDrawCallBack.
    /// </summary>
    public void GetPropUseOrderNum(int sid)
    {
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.PROP_USE_ORDER);
        kv.addValue("goods_id", new ErlInt((int)sid));
        MsgManager.GetSingel().SendMsg(kv, GetOnceLuckDrawCallBack);
        
    }


    /// <summary>
    /// Reads a two-value array from Value[1] of the reply: index 1 as the total and index 0 as the
    /// second count. It writes "total/count" on the ask panel's LabelPriceDescription when that
    /// panel is active, and hides the label when both values are -1.
    /// </summary>
    private void GetOnceLuckDrawCallBack(Connect c, object obj)
    {
        ErlKVMessage kv = obj as ErlKVMessage;
        if (kv != null)
        {
            // Unity's overloaded equality makes a destroyed component compare equal to null, so a
            // reply that arrives after this box is gone is ignored.
            if (this != null)
            {
                ErlArray erl = kv.Value[1] as ErlArray;
                if (erl == null) { return; }

                int total = StringKit.toInt( erl.Value[1].getValueString());
                int outNum = StringKit.toInt(erl.Value[0].getValueString());

                GameObject prompPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "BuyPropAskPanel");
                if (prompPanel != null && prompPanel.activeSelf)
                {
                    UILabel useNum = GuiMgr.GetComponentOnParent<UILabel>(prompPanel, "LabelPriceDescription");
                    
                    if (useNum != null)
                    {
                        useNum.text = "@{864}@ " + total.ToString() + "/" + outNum.ToString();

                        if (total == -1 && outNum == -1)
                        {
                            useNum.gameObject.SetActive(false);
                        }
                    }
                }
               
            }
        }
    }

    /// <summary>
    /// Asks GuiMgr to jump to a panel by a fixed id.
    /// </summary>
    void JunmpPanel()
    {
        GuiMgr.GetSingel().JumpPanelById(1008);
    }
}
