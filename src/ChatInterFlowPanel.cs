/*
 * Runs a chat window with five channel tabs (all, guild, world, private, system), each with its
 * own scroll view filled with HTML label items cloned from one template. The panel stays scaled
 * almost to zero until a global open event starts Initialization. Initialization caches the UI
 * objects, opens the world tab and registers UpdataPanelItem as the chat system's callback for new
 * messages. The selected tab is the button whose Background child is hidden. New messages are
 * drawn only into the visible tab, and other tabs are flagged stale so they are rebuilt from the
 * chat system's lists when next shown. Clicking a sender name opens a small menu for a friend
 * request or a private chat, and OnSendChatContent builds a chat element whose channels depend on
 * the selected tab and on whether a private target is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChatInterFlowPanel : MonoBehaviour
{
    GameObject m_objBtnLastSelectTitel;                 //当前选中按钮
    GameObject m_objChatTemplet;                        //创建的聊天面板时使用的预制体

    GameObject m_objAllChatPanel;                       //创建的综合聊天面板
    UIScorllViewEx m_viewAllChatScroll;                 //综合聊天ScrollView

    GameObject m_objGuildChatPanel;                       //创建的综合聊天面板
    UIScorllViewEx m_viewGuildChatScroll;                 //综合聊天ScrollView

    GameObject m_objWorldChatPanel;                       //创建的综合聊天面板
    UIScorllViewEx m_viewWorldChatScroll;                 //综合聊天ScrollView

    GameObject m_objPrivateChatPanel;                       //创建的综合聊天面板
    UIScorllViewEx m_viewPrivateChatScroll;                 //综合聊天ScrollView

    GameObject m_objSystemChatPanel;                       //创建的综合聊天面板
    UIScorllViewEx m_viewSystemChatScroll;                 //综合聊天ScrollView

    float m_fLastSendChatTime;                          //上次发送聊天发送时间

	GameObject m_objBtnGrid;                            // 左边聊天框上面的二次修饰的panel

    /// <summary>
    /// Running count per chat type, indexed by the type's byte value, used to name cloned items
    /// "Chat1", "Chat2" and so on; a rebuild resets it to 0.
    /// </summary>
    int[] m_intIndexs = new int[(byte)eChatType.E_CHAT_SYSTEM + 1];
    /// <summary>
    /// Per-type flag that is true while that tab's scroll view matches the chat system's list;
    /// ShowPanel rebuilds a tab whose flag is false before showing it.
    /// </summary>
    bool[] m_bCreatedPanel = new bool[(byte)eChatType.E_CHAT_SYSTEM + 1];

    /// <summary>
    /// Tab that Initialization selects first.
    /// </summary>
    eChatType m_firstShowPlaneType = eChatType.E_CHAT_WORLD;
    /// <summary>
    /// Static so a "guid&amp;name" private chat target can be stored through UsePriateChatInterface
    /// before this panel exists; Initialization consumes it and OnDestroy clears it.
    /// </summary>
    static string m_StrTagGuidAndName=string.Empty; 
    /// <summary>
    /// GUID waiting for the add-friend confirmation; "-1" means none is pending.
    /// </summary>
    string str_TagGUID = "-1";

    /// <summary>
    /// Guild rank texts, indexed directly by an element's m_iGuildOfferId, so that id must be 0 to
    /// 3.
    /// </summary>
    string[] m_arrayGuildOffers = new string[] { "@{577}@", "@{821}@", "@{822}@", "@{823}@" };
    /// <summary>
    /// The near-zero scale keeps the panel invisible but alive until Initialization restores it;
    /// the subscription is what starts Initialization.
    /// </summary>
    void Start()
    {
        gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        Global.GetSingel().eventSrv.SubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
    }

    /// <summary>
    /// Runs on another object's coroutine runner, so after waiting one frame it has to check
    /// whether this panel was destroyed in the meantime.
    /// </summary>
    IEnumerator Initialization()
    {
        yield return null;
		// Unity's overloaded equality makes a destroyed component compare equal to null here.
		if(this != null)
		{
			// Clearing every flag makes each tab rebuild from the chat system's list the first
			// time it is shown.
			System.Array.Clear(m_bCreatedPanel, 0, m_bCreatedPanel.Length);
			if (m_viewAllChatScroll == null)
			{
				m_viewAllChatScroll = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "AllChatScrollView");
			}
			if (m_objAllChatPanel == null)
			{
				m_objAllChatPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "AllChatPanel");
			}
			if (m_viewGuildChatScroll == null)
			{
				m_viewGuildChatScroll = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "GuildChatScrollView");
			}
			if (m_objGuildChatPanel == null)
			{
				m_objGuildChatPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "GuildChatPanel");
			}
			if (m_viewWorldChatScroll == null)
			{
				m_viewWorldChatScroll = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "WorldChatScrollView");
			}
			if(m_objWorldChatPanel == null)
			{
				m_objWorldChatPanel = GuiMgr.GetSingel().GetPanelObj(gameObject,"WorldChatPanel");
			}
			if (m_viewPrivateChatScroll == null)
			{
				m_viewPrivateChatScroll = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "PrivateChatScrollView");
			}
		    if(m_objPrivateChatPanel == null)
			{
				m_objPrivateChatPanel = GuiMgr.GetSingel().GetPanelObj(gameObject,"PrivateChatPanel");
			}
			if (m_viewSystemChatScroll == null)
			{
				m_viewSystemChatScroll = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "SystemChatScrollView");
			}
		    if(m_objSystemChatPanel == null)
			{
				m_objSystemChatPanel = GuiMgr.GetSingel().GetPanelObj(gameObject,"SystemChatPanel");
			}
			if (m_objChatTemplet == null)
			{
				m_objChatTemplet = GuiMgr.GetSingel().GetPanelObj(gameObject,"ChatScrollViewTempLet");
			}

			if (m_objBtnGrid == null)
			{
				m_objBtnGrid = GuiMgr.GetSingel().GetPanelObj(gameObject, "ChatChatItemBtns");
			}

			// When any lookup failed, the coroutine waits one frame and continues without
			// selecting a tab or restoring the scale; the callback hookup below still runs.
			if (m_viewAllChatScroll == null || m_objChatTemplet == null || m_objAllChatPanel == null || m_viewGuildChatScroll == null || m_objGuildChatPanel == null
					|| m_viewWorldChatScroll == null || m_objWorldChatPanel == null || m_viewPrivateChatScroll == null
					|| m_objWorldChatPanel == null || m_viewPrivateChatScroll == null || m_objPrivateChatPanel == null
					|| m_viewSystemChatScroll == null || m_objSystemChatPanel == null || m_objBtnGrid == null)
			{
				yield return null;
			}
			else
			{
				// Selecting the first tab through the normal click path also builds that tab's
				// view, because its flag was just cleared.
				ClickBtnTitel(m_firstShowPlaneType);
				gameObject.transform.localScale = new Vector3(1, 1, 1);
				// Tells the main player that chat was added with bShow false, after the panel
				// becomes visible.
				tagEntityChatAddEvent eventChange = new tagEntityChatAddEvent();
				eventChange.bShow = false;
				if (Global.GetMainPlayer() != null)
				{
					Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ENTITY_EVENT_CHAT_ADD, eventChange);
				}
			}
			ChatEntitySys chatSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_CHAT) as ChatEntitySys;
			if (chatSys != null)
			{
				// From here on the chat system pushes each new element into UpdataPanelItem.
				chatSys.itfUpdataCallBack = this.UpdataPanelItem;
			}
			// Opens a private chat that was requested through the static entry point before the
			// panel had initialized.
			if(!string.IsNullOrEmpty(m_StrTagGuidAndName))
			{
				PrivateChat(m_StrTagGuidAndName);
			}
		}
    }

    void OnMainBgPanelOpenTitel(tagBaseEvent baseEvent)
    {
        // Unsubscribes first so the event starts initialization only once.
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
        // The coroutine is started on GameMainObj, so its lifetime is tied to that object rather
        // than to this panel.
        GameMainObj.GetSingel().StartCoroutine(Initialization());
    }

    /// <summary>
    /// 默认选择第一个显示的面板
    /// </summary>
    public void ClickBtnTitel(eChatType chatType)
    {
        // Buttons are found by name from the type's numeric value; a type whose value is 3 looks
        // for "Image ButtonTitel3".
        GameObject objThis = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Image ButtonTitel" + (uint)chatType);
        if (objThis != null)
        {
            OnBtnTitelClick(objThis);
        }
    }

    /// <summary>
    /// 重置滚动链表
    /// </summary>
    public void RestScorllViewPanel(eChatType chatType)
    {
        // Rejects types outside the range the two per-type arrays are sized for.
        if (chatType <= eChatType.E_CHAT_NONE || chatType >= eChatType.E_CHAT_SYSTEM + 1)
        {
            return;
        }
        UIScorllViewEx uiUIScorllViewTemp = null;
        System.Collections.Generic.List<tagChatElement> chatList = null;
        ChatEntitySys chatSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_CHAT) as ChatEntitySys;
        if (chatSys == null)
        {
            return;
        }

        switch (chatType)
        {
            case eChatType.E_CHAT_ALL:
                uiUIScorllViewTemp = m_viewAllChatScroll;
                chatList = chatSys.itfListAllChatElements;
                break;
            case eChatType.E_CHAT_GUILD:
                uiUIScorllViewTemp = m_viewGuildChatScroll;
                chatList = chatSys.itfListGuildChatElements;
                break;
            case eChatType.E_CHAT_WORLD:
                uiUIScorllViewTemp = m_viewWorldChatScroll;
                chatList = chatSys.itfListWorldChatElements;
                break;
            case eChatType.E_CHAT_PRIVATE:
                uiUIScorllViewTemp = m_viewPrivateChatScroll;
                chatList = chatSys.itfListPrivateChatElements;
                break;
            case eChatType.E_CHAT_SYSTEM:
                uiUIScorllViewTemp = m_viewSystemChatScroll;
                chatList = chatSys.itfListSystemChatElements;
                break;
            default:
                break;
        }
        if (uiUIScorllViewTemp == null || chatList == null)
        {
            return;
        }     
        // A full rebuild clears existing items and restarts the naming counter before re-adding
        // every stored element.
        uiUIScorllViewTemp.ClearAllItem();
        m_intIndexs[(byte)chatType] = 0;
        if (chatList.Count > 0)
        {
            // Walks the stored list from its last entry to its first, so the entry at index 0 is
            // added last; false means nothing is trimmed during a rebuild.
            for (int i = chatList.Count - 1; i >= 0; i--)
            {
                tagChatElement element = chatList[i];
                if (element != null)
                {
                     AddChatObjByType(chatType, element, uiUIScorllViewTemp, false);
                }
            }
        }
        // The view now matches the list, so ShowPanel won't rebuild it again until UpdataPanelItem
        // marks it stale.
        m_bCreatedPanel[(byte)chatType] = true;
        // Layout is deferred one frame so it runs after the items just added.
        this.StartCoroutine(RestViewLayOut(uiUIScorllViewTemp));     
    }

	/// <summary>
	/// Waits one frame, then lays out the given view.
	/// </summary>
	IEnumerator<UIScorllViewEx> RestViewLayOut(UIScorllViewEx uiUIScorllViewTemp)
	{
		yield return null;
        uiUIScorllViewTemp.LayOut();
	}


	/// <summary>
	/// Tapping the input box hides the sender popup menu.
	/// </summary>
	void OnInputClick(GameObject btn)
	{
		if (m_objBtnGrid != null)
		{
			m_objBtnGrid.SetActive(false);
		}
	}

	IEnumerator<UIGridEx> RestGirdLayOut(UIGridEx uiUIScorllViewGidrd)
	{
		yield return null;
		uiUIScorllViewGidrd.repositionNow = true;
	}

    /// <summary>
    /// 聊天类型及聊天内容
    /// </summary>
    public void UpdataScorllViewItem(eChatType chatType, tagChatElement element, bool shouldRemoveFirst)
    {
        // Ignores null elements and types outside the range the per-type arrays cover.
        if (chatType <= eChatType.E_CHAT_NONE || chatType >= eChatType.E_CHAT_SYSTEM + 1 || element == null)
        {
            return;
        }

        UIScorllViewEx uiUIScorllViewTemp = null;

        switch (chatType)
        {
            case eChatType.E_CHAT_ALL:
                uiUIScorllViewTemp = m_viewAllChatScroll;
                break;
            case eChatType.E_CHAT_GUILD:
                uiUIScorllViewTemp = m_viewGuildChatScroll;
                break;
            case eChatType.E_CHAT_WORLD:
                uiUIScorllViewTemp = m_viewWorldChatScroll;
                break;
            case eChatType.E_CHAT_PRIVATE:
                uiUIScorllViewTemp = m_viewPrivateChatScroll;
                break;
            case eChatType.E_CHAT_SYSTEM:
                uiUIScorllViewTemp = m_viewSystemChatScroll;
                break;
            default:
                break;
        }
        // Only chooses the target view; the line's text is formatted in AddChatObjByType.
        AddChatObjByType(chatType, element, uiUIScorllViewTemp, shouldRemoveFirst);
    }

    void AddChatObjByType(eChatType chatType, tagChatElement element, UIScorllViewEx scrollView, bool shouldRemoveFirst)
    {
        // The counter goes up before cloning, so the first item after a reset is named "Chat1".
        m_intIndexs[(byte)chatType]++;
        GameObject objChatItemPanel = Instantiate(m_objChatTemplet) as GameObject;
        if (objChatItemPanel != null)
        {
            objChatItemPanel.name = "Chat" + m_intIndexs[(byte)chatType];
            string strColor = "white";
            string strChatContent = string.Empty;
            string strDivicer = ":";
            // The chatType parameter is overwritten here, so the line is formatted by the channel
            // the element was sent on, not by the tab it is shown in; a guild message shown in the
            // all tab still reads as guild.
            chatType = (eChatType)element.m_iSendOfChannelId;
            switch (chatType)
            {
                case eChatType.E_CHAT_GUILD:
                    strColor = "green";
                    string strGuildOffer = " [";
                    // Builds " [rank] " from the rank table.
                    strGuildOffer += m_arrayGuildOffers[element.m_iGuildOfferId] + "] ";
                    strChatContent += "[公会] " + element.m_strSponsorName + strDivicer + strGuildOffer + element.m_strChatContent + " ";
                    break;
                case eChatType.E_CHAT_WORLD:
                    strColor = "blue";
                    strChatContent += "「[#1_10002]世界」 " + element.m_strSponsorName + strDivicer + " " + element.m_strChatContent + " ";
                    break;
                case eChatType.E_CHAT_PRIVATE:
                    strColor = "white";
                    // A sender name that contains the player's own name counts as the player's own
                    // whisper and is shown addressed to the target; any other sender is shown
                    // whispering to the player.
                    if (element.m_strSponsorName.Contains(Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.NAME)))
                    {
                        strChatContent += "「[#1_10001]私聊」 您 悄悄对 " + element.m_TargetName + " 说 : " + element.m_strChatContent + " ";
                    }
                    else
                    {
                        strChatContent += "「[#1_10001]私聊」 " + element.m_strSponsorName + strDivicer + " 悄悄对您说 :" + element.m_strChatContent + " ";
                    }
                    
                    break;
                case eChatType.E_CHAT_SYSTEM:
                    strColor = "red";
                    strChatContent += "[系统] " + element.m_strSponsorName + strDivicer + " " + element.m_strChatContent + " ";
                    break;
            }
            UIHtmlLabel label = objChatItemPanel.GetComponent<UIHtmlLabel>();
            if (label == null)
            {
                return;
            }
            label.m_bShouldCollider = true;
            // Fixed collider width, left alignment and auto-scroll to the bottom; name links call
            // OnChatNameClick.
            label.m_fColliderWidth = 1180;


            label.m_Corrtpye = UIHtmlLabel.eCorrectionType.LEFT;
            label.m_AutoScrollType = NGUIHTML.AutoScrollType.AUTO_BOTTOM;
            label.m_LinkcallBack = OnChatNameClick;
            objChatItemPanel.SetActive(true);
            // Font size 32 with the colour chosen for the channel above.
            label.SetContent(strChatContent, 32, strColor);

            // The new item is added and the grid is flagged to reposition on its next update.
            scrollView.AddItem(objChatItemPanel);
            UIGridEx uiUIScorllViewGrid = GuiMgr.GetComponentOnParent<UIGridEx>(scrollView.transform.gameObject, "Grid");
            if (uiUIScorllViewGrid != null)
            {
                uiUIScorllViewGrid.repositionNow = true;
            }

            // When the chat system trims its history it asks for the oldest item, at index 0, to
            // be removed after the newest is added, which keeps the item count fixed.
            if (shouldRemoveFirst)
            {
                scrollView.ClearItem(0);
            }
        }   
    }

   

    /// <summary>
    /// A clicked name link opens the popup menu beside it, unless the name is the player's own.
    /// </summary>
    void OnChatNameClick(GameObject clickBtn)
    {
        UILabel label = clickBtn.GetComponent<UILabel>();
        if (label != null && m_objBtnGrid != null)
        {
            UILabel ui_selectLabel = GuiMgr.GetComponentOnParent<UILabel>(m_objBtnGrid, "LabelTagGuid");
            if (ui_selectLabel != null)
            {
                // The link object's name holds the target GUID as its second "&" part, and the
                // label text is the name, so a link named "x&123" showing "Bob" stores "123&Bob".
                string[] strNameGUIDs = clickBtn.name.Split(new string[] { "&" }, System.StringSplitOptions.None);

                // The player's own name is read through base property index 1 and compared exactly
                // with the clicked text.
                string selfName = Global.GetMainPlayer().itfBaseProperty.ToString(1u);

                if (label.text.CompareTo(selfName) != 0)
                {
                    // LabelTagGuid inside the menu holds "guid&name", which the add-friend and
                    // private-chat buttons read back.
                    ui_selectLabel.text = strNameGUIDs[1] + "&" + label.text;

                    Vector3 vThisPos = clickBtn.transform.localPosition;
                    // The menu is moved under the clicked item's parent and placed 74 units above
                    // the link, with unit scale so the new parent doesn't shrink it.
                    m_objBtnGrid.transform.parent = clickBtn.transform.parent;
                    m_objBtnGrid.transform.localPosition = new Vector3(vThisPos.x, vThisPos.y + 74.0f, vThisPos.z);
                    m_objBtnGrid.transform.localScale = Vector3.one;
                   
                    m_objBtnGrid.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Any other menu button just hides the menu.
    /// </summary>
    void OnChatBtnGridOtherClick(GameObject clickBtn)
    {
        if (m_objBtnGrid != null)
        {
            m_objBtnGrid.SetActive(false);
        }
    }

    /// <summary>
    /// LabelTagGuid is found under the clicked button's parent, which is the menu itself.
    /// </summary>
    void OnAddFriendClick(GameObject clickBtn)
    {
        UILabel ui_selectLabel = GuiMgr.GetComponentOnParent<UILabel>(clickBtn.transform.parent.gameObject, "LabelTagGuid");
        if (ui_selectLabel != null)
        {
            m_objBtnGrid.SetActive(false);

            string[] strNameGUIDs = ui_selectLabel.text.Split(new string[] { "&" }, System.StringSplitOptions.None);
            // The confirmation shows the name (part 1) through language text 824; the GUID (part
            // 0) is kept for the callback.
            UIMessageBox.GetSingel().Show(string.Format(DataManager.GetLanguage(824), strNameGUIDs[1]),true, OnAddFriendClickCallBack, MessageBoxType.E_BUTTON_TYPE_TWO);
            str_TagGUID = ui_selectLabel.text.Split(new string[] { "&" }, System.StringSplitOptions.None)[0];
        }
    }

    void OnAddFriendClickCallBack(bool bTrue)
    {
        FriendsEntitySys friSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FRIENDS) as FriendsEntitySys;

        // Sends a request only after confirmation and with a GUID pending, then resets to the "-1"
        // sentinel; cancelling leaves the GUID in place until the next click overwrites it.
        if (bTrue && str_TagGUID.CompareTo("-1") != 0 && friSys != null)
        {
            friSys.SendAddFriendMsg(str_TagGUID, null);
            str_TagGUID = "-1";
        }
    }

    void OnPrivateChatClick(GameObject clickBtn)
    {
        m_objBtnGrid.SetActive(false);
        // Passes the stored "guid&name" unchanged to PrivateChat.
        UILabel ui_selectLabel = GuiMgr.GetComponentOnParent<UILabel>(clickBtn.transform.parent.gameObject, "LabelTagGuid");
        if (ui_selectLabel != null)
        {
            string[] strNameGUIDs = ui_selectLabel.text.Split(new string[] { "&" }, System.StringSplitOptions.None);
            string strName = strNameGUIDs[1];
            PrivateChat(ui_selectLabel.text);
        }
    }

    /// <summary>
    /// Stores a "guid&amp;name" target that the next Initialization opens as a private chat.
    /// </summary>
    public static void UsePriateChatInterface(string mTagGuidAndName)
    {
        m_StrTagGuidAndName = mTagGuidAndName;
    }
    public void PrivateChat(string mTagGuidAndName)
    {
        // Switching to private mode writes "guid&name" into LabelPrivateId, and any value other
        // than empty or "-1" makes OnSendChatContent send privately; the value must contain "&".
        m_objBtnGrid.SetActive(false);
        UIInput ui_input = GuiMgr.GetComponentOnParent<UIInput>(gameObject, "InputBox");
        UILabel ui_TagGUIDLabel = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelPrivateId");
        UIImageButton ui_CheckBut = GuiMgr.GetComponentOnParent<UIImageButton>(gameObject, "PanelCheckButton");
        if (ui_input != null && ui_TagGUIDLabel != null && ui_CheckBut != null)
        {
            // The placeholder uses the name (part 1) through language text 825.
            string[] names = mTagGuidAndName.Split(new string[] { "&" }, System.StringSplitOptions.None);
            ui_input.defaultText = string.Format(DataManager.GetLanguage(825), names[1]);
            // The check button is relabelled and enabled so the player can leave private mode
            // through OnCheckPanelStuts.
            ui_TagGUIDLabel.text = mTagGuidAndName;
            UILabel ui_cbStatus = GuiMgr.GetComponentOnParent<UILabel>(ui_CheckBut.gameObject, "Label");
            if (ui_cbStatus != null)
            {
                ui_cbStatus.text = DataManager.GetLanguage(673);
                ui_CheckBut.isEnabled = true;
            }
        }
    }

    /// <summary>
    /// 刷新聊天面板
    /// </summary>
    public void UpdataPanelItem(tagChatElement element, bool shouldRemoveFirst)
    {
        // Chat system callback for each new element, drawing it only if one of its channels is the
        // selected tab.
        if (element == null)
        {
            return;
        }
        int[] intArray = element.m_iAdsChannelIds;
        GameObject currentItem = null;
        // Looks for the first of the element's channels whose tab button has its Background
        // hidden, which marks it as selected.
        foreach (int intItem in intArray)
        {
            GameObject objThis = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Image ButtonTitel" + intItem);
            GameObject objBackground = GuiMgr.GetSingel().GetPanelObj(objThis, "Background");
            // A button without a Background stops the whole update, even if later channels would
            // match.
            if (objBackground == null)
            {
                return;
            }
            if (!objBackground.activeSelf)
            {
                currentItem = objThis;
                break;
            }
        }

        // When none of the element's channels is on screen, nothing is drawn and no flags change.
        if (currentItem == null)
        {
            return;
        }
        UILabel typeLabel = GuiMgr.GetComponentOnParent<UILabel>(currentItem, "LabelType");
        // LabelType text holds the channel number as decimal text.
        UpdataScorllViewItem((eChatType)((byte)(int.Parse(typeLabel.text))), element, shouldRemoveFirst);
        //设置按钮面板未更新面板的刷新标志
        foreach (int intItem in intArray)
        {
            // For an element sent to {ALL, WORLD} while the world tab is shown, WORLD is marked
            // built and ALL stale, so ALL is rebuilt from the list when it is next opened.
            if (intItem == (int.Parse(typeLabel.text)))
            {
                m_bCreatedPanel[intItem] = true;
            }
            else
            {
                m_bCreatedPanel[intItem] = false;
            }
        }
    }

    public void ShowPanel(eChatType type, bool bShow)
    {
        // Showing a stale or never-built tab rebuilds its view first; hiding never rebuilds.
        if (bShow && !m_bCreatedPanel[(byte)type])
        {
            RestScorllViewPanel(type);
        }

        switch (type)
        {
            case eChatType.E_CHAT_ALL:
                if (m_objAllChatPanel != null)
                {
                    m_objAllChatPanel.SetActive(bShow);
                }
                break;
            case eChatType.E_CHAT_GUILD:
                if (m_objGuildChatPanel != null)
                {
                    m_objGuildChatPanel.SetActive(bShow);
                }
                break;
            case eChatType.E_CHAT_WORLD:
                if (m_objWorldChatPanel != null)
                {
                    m_objWorldChatPanel.SetActive(bShow);
                }
                break;
            case eChatType.E_CHAT_PRIVATE:
                if (m_objPrivateChatPanel != null)
                {
                    m_objPrivateChatPanel.SetActive(bShow);
                }
                break;
            case eChatType.E_CHAT_SYSTEM:
                if (m_objSystemChatPanel != null)
                {
                    m_objSystemChatPanel.SetActive(bShow);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Re-clicking the selected tab does nothing, so the view isn't rebuilt needlessly.
    /// </summary>
    void OnBtnTitelClick(GameObject objBtn)
    {
        if (m_objBtnLastSelectTitel != null)
        {
            if (m_objBtnLastSelectTitel == objBtn)
            {
                return;
            }
        }

        //默认关闭聊天显示面板
        ShowPanel(eChatType.E_CHAT_ALL, false);
        ShowPanel(eChatType.E_CHAT_GUILD, false);
        ShowPanel(eChatType.E_CHAT_WORLD, false);
        ShowPanel(eChatType.E_CHAT_PRIVATE, false);
        ShowPanel(eChatType.E_CHAT_SYSTEM, false);

        // All five panels are hidden first; the panel named by the button's LabelType is then
        // shown and rebuilt if stale.
        UILabel typeLabel = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelType");
        if (typeLabel != null)
        {
            ShowPanel((eChatType)((byte)(int.Parse(typeLabel.text))), true);
        }
        

        // 关闭上次操作的点击标志
        if (m_objBtnLastSelectTitel != null)
        {
            GameObject uiBackgroundTemp = GuiMgr.GetSingel().GetPanelObj(m_objBtnLastSelectTitel, "Background");
            if (uiBackgroundTemp != null)
            {
                // Showing the old button's Background marks it unselected, and hiding this
                // button's Background marks it selected; UpdataPanelItem and OnSendChatContent
                // detect the selected tab this way.
                uiBackgroundTemp.SetActive(true);
            }
        }
        GameObject uiBackgroundThis = GuiMgr.GetSingel().GetPanelObj(objBtn, "Background");
        if (uiBackgroundThis != null)
        {
            uiBackgroundThis.SetActive(false);
        }

        // Kept so the next click can restore this button's Background.
        m_objBtnLastSelectTitel = objBtn;
    }

    void Update()
    {

    }

    /// <summary>
    /// “设置对方状态按钮”回调
    /// </summary>
    void OnCheckPanelStuts(GameObject btn)
    {
        // Leaves private mode by setting LabelPrivateId back to "-1"; nothing happens when no
        // private target is set.
        UILabel ui_TagGUIDLabel = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelPrivateId");
        UIImageButton ui_CheckBut = btn.GetComponent<UIImageButton>();
        UIInput ui_input = GuiMgr.GetComponentOnParent<UIInput>(gameObject, "InputBox");
        if (ui_TagGUIDLabel != null&&ui_CheckBut != null&&ui_input != null)
        {
            if (!string.IsNullOrEmpty(ui_TagGUIDLabel.text)&&ui_TagGUIDLabel.text.CompareTo("-1") != 0)//已经是私聊状态
            {
                ui_TagGUIDLabel.text = "-1";
                UILabel ui_cbStatus = GuiMgr.GetComponentOnParent<UILabel>(btn, "Label");
                if (ui_cbStatus != null)
                {
                    // The button is relabelled and disabled, and the input is reset to default
                    // text 644, which the send path treats as empty.
                    ui_cbStatus.text = DataManager.GetLanguage(668);
                    ui_CheckBut.isEnabled = false;
                    ui_input.defaultText = DataManager.GetLanguage(644);
                    ui_input.text = DataManager.GetLanguage(644);
                }
            }
        }
    }

    public void OnSendChatContent()
    {
        // Sending closes the sender popup menu first.
        if(m_objBtnGrid != null)
        {
            m_objBtnGrid.SetActive(false);
        }
        ChatEntitySys chatSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_CHAT) as ChatEntitySys;
        UILabel uiSelfInput = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelSelfInput");
        UIInput ui_input = GuiMgr.GetComponentOnParent<UIInput>(gameObject, "InputBox");
        if (uiSelfInput == null || ui_input == null || Global.GetMainPlayer() == null)
        {
            Debug.LogError("聊天消息发送失败");
            return;
        }  
        // The Replace below uses a verbatim string, so it matches the two characters backslash and
        // n and turns each into "*".
        string strInput = uiSelfInput.text;

        //把"\n"转换成ASCEII确"*",让服务端不知道客户换行了,为保证一封信息一行显示
        strInput = strInput.Replace(@"\n", "*");

        // Empty input, or input equal to default text 644, sends nothing.
        if (string.IsNullOrEmpty(strInput))
        {
            return;
        }
        //判断是否是默认内容
        if (DataManager.GetLanguage(644).Equals(strInput))
        {
            return;
        }

        //"#"是标签
        if (strInput.Contains("[#"))
        {
            // The formatted lines use "[#...]" tags, so user text containing "[#" is changed to
            // "**" before sending.
            strInput = strInput.Replace("[#", "**");
        }

        //封装数据
        tagChatElement element = new tagChatElement();
        element.m_strChatContent = strInput;             //聊天内容
        string strSponsorGuid = Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.GUID);               //发起者ID
        element.m_iSponsorId = strSponsorGuid;
        int typeTemp = 1;                           //默认综合频道
        // Finds the selected tab by scanning buttons 1 to E_CHAT_SYSTEM for a hidden Background;
        // typeTemp stays 1 if none is found.
        for (int i = 1; i < ((byte)eChatType.E_CHAT_SYSTEM + 1); i++)
        {
            GameObject objThis = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Image ButtonTitel" + i);
            if (objThis == null)
            {
                continue;
            }
            GameObject objBackground = GuiMgr.GetSingel().GetPanelObj(objThis, "Background");
            if (!objBackground.activeSelf)
            {
                typeTemp = i;
                break;
            }
        }
        string strName = Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.NAME);
        element.m_strSponsorName = strName;   //发送人角色名字
        UILabel ui_TagGUIDLabel = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelPrivateId");
        if (ui_TagGUIDLabel != null)
        {
            if (!string.IsNullOrEmpty(ui_TagGUIDLabel.text) && ui_TagGUIDLabel.text.CompareTo("-1") != 0)
            {
                string TagGUID = ui_TagGUIDLabel.text.Split(new string[] { "&" }, System.StringSplitOptions.None)[0];
                string TagName = ui_TagGUIDLabel.text.Split(new string[] { "&" }, System.StringSplitOptions.None)[1];
                // In private mode the target id is the whole "guid&name" text, and the element is
                // sent on the private channel and listed under the all, guild and private tabs.
                element.m_iTargetId = ui_TagGUIDLabel.text;
                element.m_iAdsChannelIds = new int[] { (int)eChatType.E_CHAT_ALL, (int)eChatType.E_CHAT_GUILD, (int)eChatType.E_CHAT_PRIVATE };
                element.m_iSendOfChannelId = (int)eChatType.E_CHAT_PRIVATE;// 类型
                element.m_TargetName = TagName;

                // The input is reset to its current placeholder (the whisper prompt set by
                // PrivateChat), so private mode continues.
                ui_input.text = ui_input.defaultText;
                uiSelfInput.text = ui_input.defaultText;

            }
            else
            {
                // Outside private mode only the guild tab sends to guild; every other tab sends to
                // world. From the system tab the message goes to WORLD and is listed under {ALL,
                // WORLD}.
                int sendType = typeTemp == (int)eChatType.E_CHAT_GUILD ? (int)eChatType.E_CHAT_GUILD : (int)eChatType.E_CHAT_WORLD;
                element.m_iSendOfChannelId = sendType;// 类型
                element.m_iAdsChannelIds = new int[] { (int)eChatType.E_CHAT_ALL, sendType };
                ui_input.defaultText = DataManager.GetLanguage(644);
                ui_input.text = DataManager.GetLanguage(644);
                uiSelfInput.text = DataManager.GetLanguage(644);
            }
        }
        // Rank id 1 selects the second entry of m_arrayGuildOffers.
        int intGuildOfferTemp = 1;
        element.m_iGuildOfferId = intGuildOfferTemp;

        float fTimeTemp = Time.time;
        element.m_tInfoSendTime = fTimeTemp;
        // UpdataPanelItem is handed over as the callback so the sent line is drawn like any
        // received one.
        chatSys.SendChatMessage(element, this.UpdataPanelItem);
        //发送之后 取消输入框的选中状态
        ui_input.selected = false;

        m_fLastSendChatTime = Time.time;
    }

    public void OnMianPageBtnClick(GameObject objBtn)
    {
        // Hides this chat anchor and shows the main anchor.
        GuiMgr.GetSingel().ShowPanelObj("ChatInterFlowAnchor", false, true);
        GuiMgr.GetSingel().ShowPanelObj("MainAnchor", true);
    }

    void OnDestroy()
    {
        // Unsubscribes in case the open event never fired, clears the callback so the chat system
        // stops calling into this destroyed panel, and drops any pending private target.
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
        ChatEntitySys chatSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_CHAT) as ChatEntitySys;
        if (chatSys != null)
        {
            chatSys.itfUpdataCallBack = null;
        }
        m_StrTagGuidAndName = string.Empty;
    }
}
