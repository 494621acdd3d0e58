/*
 * Collects chat messages into per-channel lists and sends outgoing ones. InitData creates the five
 * lists, subscribes to the server's chat push and requests the stored chat history. The push
 * handler and the history reply both decode entries of the same field layout into tagChatElement
 * objects and pass them to AddItemToList. AddItemToList puts each element at the front of the list
 * for every routing channel id it carries, may trim a list to 100 entries, calls the panel
 * callback and fires a chat-add event on the main player. SendChatMessage only sends, its reply
 * reports a status, and Destory removes the push subscription.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 记录聊天信息元素数据
/// </summary>
public class tagChatElement
{
    /// <summary>
    /// 信息需要发送到的渠道Id集合
    /// </summary>
    public int[] m_iAdsChannelIds;

    /// <summary>
    /// 聊天的内容
    /// </summary>
    public string m_strChatContent;

    /// <summary>
    /// 信息的发送时间
    /// </summary>
    public float m_tInfoSendTime;

    /// <summary>
    /// 发言者是否为GM
    /// </summary>
    public bool m_bGm;

    /// <summary>
    /// 信息将要发送到的渠道
    /// </summary>
    public int m_iSendOfChannelId = -1;

    /// <summary>
    /// 发送信息的玩家Id
    /// </summary>
    public string m_iSponsorId = "-1";

    /// <summary>
    /// 发言者的名字
    /// </summary>
    public string m_strSponsorNameValue = string.Empty;

    /// <summary>
    /// 个人向玩家发送信息时此玩家的Id
    /// </summary>
    public string m_iTargetId = "-1";

    /// <summary>
    /// 私聊目标玩家的名字
    /// </summary>
    public string m_TargetNameValue = string.Empty;

    /// <summary>
    /// 记录发言者的VIP等级
    /// </summary>
    public int m_iVipLvl = -1;

    /// <summary>
    /// 记录玩家公会职位
    /// </summary>
    public int m_iGuildOfferId = -1;

    public string m_strSponsorName
    {
        get { return m_strSponsorNameValue; }
        set { m_strSponsorNameValue = "[@OnChatNameClick&" + m_iSponsorId + "@" + value + "]"; }
    }

    /// <summary>
    /// Uses the same wrapping with m_iTargetId, read when the name is assigned, so a name set while
    /// the id is still "-1" carries -1 in its tag.
    /// </summary>
    public string m_TargetName
    {
        get { return m_TargetNameValue; }
        set { m_TargetNameValue = "[@OnChatNameClick&" + m_iTargetId + "@" + value + "]"; }
    }

    /// <summary>
    /// 取得带频道标识的简短聊天内容
    /// </summary>
    public string GetUILabelEffectContent()
    {
        if (m_strChatContent == null)
        {
            return string.Empty;
        }

        string content = string.Empty;
        string shortContent = string.Empty;
        // Content longer than 10 characters is cut to its first 10 plus "...", so a 12-character
        // message becomes 13 characters; content of 10 or fewer is kept whole.
        if (m_strChatContent.Length > 10)
        {
            shortContent = m_strChatContent.Substring(0, 10) + "...";
        }
        else
        {
            shortContent = m_strChatContent;
        }

        // The channel id is cast to byte before matching, and a channel that matches no case
        // yields an empty string.
        switch ((eChatType)(byte)m_iSendOfChannelId)
        {
            case eChatType.E_CHAT_ALL:
                content = "[普通]" + m_strSponsorName + " : " + shortContent;
                break;
            case eChatType.E_CHAT_GUILD:
                content = "[公会]" + m_strSponsorName + " : " + shortContent;
                break;
            case eChatType.E_CHAT_WORLD:
                content = "[世界]" + m_strSponsorName + " : " + shortContent;
                break;
            case eChatType.E_CHAT_PRIVATE:
                content = "[私聊]" + m_strSponsorName + " : " + shortContent;
                break;
            case eChatType.E_CHAT_SYSTEM:
                content = "[系统]" + m_strSponsorName + " : " + shortContent;
                break;
        }
        return content;
    }
}

public class ChatEntitySys : BaseSystem
{
    /// <summary>
    /// 保存所有聊天信息的集合
    /// </summary>
    private List<tagChatElement> m_listAllChat;

    /// <summary>
    /// 保存公会频道信息的集合
    /// </summary>
    private List<tagChatElement> m_listGuildChat;

    /// <summary>
    /// 保存世界频道信息的集合
    /// </summary>
    private List<tagChatElement> m_listWorldChat;

    /// <summary>
    /// 保存私聊聊天信息的集合
    /// </summary>
    private List<tagChatElement> m_listPrivateChat;

    /// <summary>
    /// Filled by AddItemToList for routing ids that match E_CHAT_SYSTEM.
    /// </summary>
    private List<tagChatElement> m_listSystemChat;

    /// <summary>
    /// 接收到新的聊天信息时的回调方法
    /// </summary>
    private UpdataPanelItem m_callBackUpdataItem;

    /// <summary>
    /// Read by AddItemToList after each insertion; SendChatMessage replaces it only with a non-null
    /// value, so passing null there keeps the previous callback.
    /// </summary>
    public UpdataPanelItem itfUpdataCallBack
    {
        get { return m_callBackUpdataItem; }
        set { m_callBackUpdataItem = value; }
    }

    /// <summary>
    /// Each list getter returns a live list, newest element first, and returns null before
    /// InitData.
    /// </summary>
    public List<tagChatElement> itfListAllChatElements
    {
        get { return m_listAllChat; }
    }

    public List<tagChatElement> itfListGuildChatElements
    {
        get { return m_listGuildChat; }
    }

    public List<tagChatElement> itfListWorldChatElements
    {
        get { return m_listWorldChat; }
    }

    public List<tagChatElement> itfListPrivateChatElements
    {
        get { return m_listPrivateChat; }
    }

    public List<tagChatElement> itfListSystemChatElements
    {
        get { return m_listSystemChat; }
    }

    //##########################################################################

    public override bool InitData(uint uType, Entity entity, byte[] data)
    {
        // Lists are created only when missing, so calling InitData again keeps the messages
        // already collected.
        if (m_listAllChat == null)
        {
            m_listAllChat = new List<tagChatElement>();
        }
        if (m_listGuildChat == null)
        {
            m_listGuildChat = new List<tagChatElement>();
        }
        if (m_listWorldChat == null)
        {
            m_listWorldChat = new List<tagChatElement>();
        }
        if (m_listPrivateChat == null)
        {
            m_listPrivateChat = new List<tagChatElement>();
        }
        if (m_listSystemChat == null)
        {
            m_listSystemChat = new List<tagChatElement>();
        }
        base.InitData(uType, entity, data);

        // 刷新聊天消息
        MsgManager.GetSingel().eventSrv.SubscribeEvent(S2CMsgCMD.CHAT_RECEIVE, OnReceiveChatMsg);

        // 初始化聊天信息
        InitChatInfos();

        if (m_listAllChat != null && m_listGuildChat != null && m_listWorldChat != null &&
             m_listPrivateChat != null && m_listSystemChat != null)
        {
            return true;
        }
        // 初始问题
        return false;
    }

    private void OnReceiveChatMsg(tagBaseEvent baseEvent)
    {
        tagMsgEvent msgEvent = baseEvent as tagMsgEvent;
        if (msgEvent != null)
        {
            ErlKVMessage errMsg = msgEvent.msg;

            if (errMsg != null)
            {
                // The push carries one entry array at Value[0], decoded by position: sponsor id,
                // name, VIP level, GM flag, send time and channel, then the target name only for
                // private chat, then the content. The history reply uses the same layout.
                ErlArray array = errMsg.Value[0] as ErlArray;

                if (array != null)
                {
                    // 解析数据结构并填入聊天元素结构
                    int curIndex = 0;
                    ErlType[] errArray = array.Value;
                    tagChatElement element = new tagChatElement();
                    // The id is set before the name because the m_strSponsorName setter builds its
                    // click tag from it.
                    element.m_iSponsorId = errArray[curIndex++].getValueString();
                    element.m_strSponsorName = errArray[curIndex++].getValueString();
                    // int.Parse throws on a non-numeric field, which stops decoding of this
                    // message before anything is added.
                    element.m_iVipLvl = int.Parse(errArray[curIndex++].getValueString());
                    // Only the value 2 marks a GM; any other number gives false.
                    element.m_bGm = int.Parse(errArray[curIndex++].getValueString()) == 2;
                    // The send time arrives as an integer and is stored in a float field.
                    element.m_tInfoSendTime = int.Parse(errArray[curIndex++].getValueString());
                    element.m_iSendOfChannelId = int.Parse(errArray[curIndex++].getValueString());
                    // The push holds no guild office; a received line gets 1, as a sent one does.
                    element.m_iGuildOfferId = 1;

                    // A private message carries one extra field, so curIndex moves on and the
                    // content is read at index 7 instead of 6.
                    if ((eChatType)(byte)element.m_iSendOfChannelId == eChatType.E_CHAT_PRIVATE)
                    {
                        element.m_TargetName = errArray[curIndex++].getValueString();
                    }
                    element.m_strChatContent = errArray[curIndex].getValueString();

                    // Each received element is routed to the list for channel id 1 and to the list
                    // for its own channel.
                    element.m_iAdsChannelIds = new int[2] { 1, element.m_iSendOfChannelId };

                    // 将聊天最新的信息加入聊天集合
                    AddItemToList(element);
                }
            }
        }
    }

    /// <summary>
    /// 初始化聊天信息
    /// </summary>
    private void InitChatInfos()
    {
        ErlKVMessage errMsg = new ErlKVMessage(SMutual2CMsgCMD.CHAT_INIT);
        MsgManager.GetSingel().SendMsg(errMsg, OnInitChatInfosCallBack);
    }

    /// <summary>
    /// 发送聊天信息
    /// </summary>
    /// <param name="info"> 待发送的聊天信息元素</param>
    /// <param name="callBackUpdataItem">刷新聊天面板的回调方法</param>
    public void SendChatMessage(tagChatElement info, UpdataPanelItem callBackUpdataItem)
    {
        // 刷新聊天面板的回调
        if (callBackUpdataItem != null)
        {
            // Only a non-null callback replaces the stored one.
            m_callBackUpdataItem = callBackUpdataItem;
        }

        if (info != null)
        {
            if (info.m_iAdsChannelIds == null)
            {
                // When the caller set no routing ids, they default to the message's own channel.
                info.m_iAdsChannelIds = new int[] { info.m_iSendOfChannelId };
            }

            ErlKVMessage errMsg = new ErlKVMessage(SMutual2CMsgCMD.CHAT_SEND);
            errMsg.addValue("channel", new ErlInt(info.m_iSendOfChannelId));
            errMsg.addValue("str", new ErlString(info.m_strChatContent));
            if ((eChatType)(byte)info.m_iSendOfChannelId == eChatType.E_CHAT_PRIVATE)
            {
                // A private message with no target set falls back to the main player's own GUID.
                if (info.m_iTargetId.CompareTo("-1") == 0)
                {
                    info.m_iTargetId = Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.GUID);
                }
                // Only the text before the first "&" is sent as roleuid, so "123&x" sends "123";
                // an id without "&" is sent whole.
                errMsg.addValue("roleuid", new ErlString(info.m_iTargetId.Split(new string[] { "&" }, StringSplitOptions.None)[0]));
            }            
            // The message is not added to any local list here; GetChatInfoCallBack only reports
            // the send status.
            MsgManager.GetSingel().SendMsg(errMsg, GetChatInfoCallBack);
        }
    }

    private void AddItemToList(tagChatElement info)
    {
        if (info == null)
        {
            return;
        }

        // list is declared outside the loop and not reset per id, so an id that matches no case
        // reuses the list chosen for the previous id. Only when the first id matches nothing does
        // the method return, skipping the callback and the event. A null m_iAdsChannelIds throws
        // in the foreach.
        List<tagChatElement> list = null;
        foreach (int i in info.m_iAdsChannelIds)
        {
            switch ((eChatType)(byte)i)
            {
                case eChatType.E_CHAT_ALL:
                    list = m_listAllChat;
                    break;
                case eChatType.E_CHAT_GUILD:
                    list = m_listGuildChat;
                    break;
                case eChatType.E_CHAT_WORLD:
                    list = m_listWorldChat;
                    break;
                case eChatType.E_CHAT_PRIVATE:
                    list = m_listPrivateChat;
                    break;
                case eChatType.E_CHAT_SYSTEM:
                    list = m_listSystemChat;
                    break;
            }

            if (list == null)
            {
                return;
            }

            // Each element is inserted at index 0, so every list runs newest first.
            list.Insert(0, info);
        }

        // 聊天信息过多则删掉末信息
        if (m_callBackUpdataItem != null)
        {
            // Only the list chosen for the last routing id is checked, and only while a panel
            // callback is set. At 101 entries the one at index 100, the oldest, is removed,
            // leaving 100, and the callback gets true to signal the drop.
            if (list.Count > 100)
            {
                list.RemoveAt(100);

                // 更新UI界面的聊天信息
                if (m_callBackUpdataItem != null)
                {
                    m_callBackUpdataItem(info, true);
                }
            }
            else
            {
                if (m_callBackUpdataItem != null)
                {
                    m_callBackUpdataItem(info, false);
                }
            }
        }

        // The chat-add event is fired with bShow true for each element that gets this far, but
        // only when a main player exists.
        tagEntityChatAddEvent chatInfo = new tagEntityChatAddEvent();
        chatInfo.bShow = true;
        if (Global.GetMainPlayer() != null)
        {
            Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ENTITY_EVENT_CHAT_ADD, chatInfo);
        }
    }

    //##########################################################################
    //################服务端回调部分############################
    //##########################################################################

    /// <summary>
    /// 请求聊天信息回调方法
    /// </summary>
    private void GetChatInfoCallBack(Connect c, object obj)
    {
        ErlKVMessage data = obj as ErlKVMessage;

        if (data != null)
        {
            // A reply without a msg value shows nothing.
            ErlType erroMsg = data.getValue("msg") as ErlType;
            if (erroMsg == null)
            {
                return;
            }

            // The status text is compared with its double quotes included, as the literals below
            // show; an ok status, or any status not listed, shows nothing.
            string type = erroMsg.getValueString();
            // 发送聊天信息成功
            if (type.Equals("\"ok\""))
            {
                return;
            }
            // 聊天频度超过限制
            else if (type.Equals("\"limit_cd\""))
            {
                // Each error status opens a one-button message box with its own text key.
                UIMessageBox.GetSingel().Show("@{642}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
            }
            // 接收聊天信息方不在线
            else if (type.Equals("\"not_online\""))
            {
                UIMessageBox.GetSingel().Show("@{552}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
            }
            // 聊天内容不符合规范
            else if (type.Equals("\"content_error\""))
            {
                UIMessageBox.GetSingel().Show("@{630}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
            }
        }
    }

    //##########################################################################
    //##########################################################################
    //##########################################################################

    /// <summary>
    /// 初始化聊天信息时服务器返回的调用方法
    /// </summary>
    private void OnInitChatInfosCallBack(Connect c, object obj)
    {
        ErlKVMessage errMsg = obj as ErlKVMessage;
        // The count check guards the Value[1] read; a reply with fewer than two values, or whose
        // second value is not a list, adds nothing.
        if (errMsg != null && errMsg.Value != null && errMsg.Value.Count > 1)
        {
            ErlList info = errMsg.Value[1] as ErlList;

            if (info != null)
            {
                // Entries are added in server order, each at the front, so the reply's last entry
                // ends up first in the lists; entries that are not arrays are skipped.
                for (int i = 0; i < info.Value.Length; i++)
                {
                    // 解析数据结构
                    ErlArray array = info.Value[i] as ErlArray;
                    if (array != null)
                    {
                        int curIndex = 0;
                        ErlType[] errArray = array.Value;

                        tagChatElement element = new tagChatElement();
                        element.m_iSponsorId = errArray[curIndex++].getValueString();
                        element.m_strSponsorName = errArray[curIndex++].getValueString();
                        element.m_iVipLvl = int.Parse(errArray[curIndex++].getValueString());
                        element.m_bGm = int.Parse(errArray[curIndex++].getValueString()) == 2;
                        element.m_tInfoSendTime = int.Parse(errArray[curIndex++].getValueString());
                        element.m_iSendOfChannelId = int.Parse(errArray[curIndex++].getValueString());
                        if ((eChatType)(byte)element.m_iSendOfChannelId == eChatType.E_CHAT_PRIVATE)
                        {
                            element.m_TargetName = errArray[curIndex++].getValueString();
                        }
                        element.m_strChatContent = errArray[curIndex].getValueString();

                        // Routed like pushed messages, to the list for channel id 1 and to the
                        // list for its own channel, but unlike the push handler this path leaves
                        // m_iGuildOfferId at -1.
                        element.m_iAdsChannelIds = new int[2] { 1, element.m_iSendOfChannelId };

                        // 将聊天最新的信息加入聊天集合
                        AddItemToList(element);
                    }
                }
            }
        }
    }

    public override void OnTimer(float fdeltaTime)
    {

    }

    public override void Destory()
    {
        // Removes the handler that InitData subscribed, so chat pushes no longer reach this
        // object.
        MsgManager.GetSingel().eventSrv.UnSubscribeEvent(S2CMsgCMD.CHAT_RECEIVE, OnReceiveChatMsg);
    }
}
