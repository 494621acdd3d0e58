/*
 * Client side of an auction: tracks whether the auction is running and keeps the latest snapshot
 * of the current lot. InitData requests the status and subscribes to status pushes. A push updates
 * the flag, sends the player to "MainAnchor" when the auction stops while its panel is active, and
 * fires an auction-change entity event. SynchronousAuctionInfo requests a snapshot, which
 * OnInitAuctionInfos parses into a new tagAuctionInfo before calling the redraw callback.
 * SubmitAuctionInfo bids on the snapshot's show id; its reply may show a prompt and close the
 * confirm panel, then requests a fresh snapshot of the same lot.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 拍卖信息
/// </summary>
public class tagAuctionHistoryInfo
{
    /// <summary>
    /// Bidder name from one {name, coin} history tuple.
    /// </summary>
    public string personName;
    /// <summary>
    /// Coin amount from the same history tuple.
    /// </summary>
    public int successPrice;
}

/// <summary>
/// 也是信息
/// </summary>
public class tagAuctionInfo
{
    //卡牌Id
    public int[] playerIds = new int[3];
    //展示Id
    public int curShowId = -1;
    //最高竞拍额度
    public int curMaxPrice;
    //当前玩家每次可以竞拍的额度
    public int curPlayerOnce;

    /// <summary>
    /// Name taken from the first element of the {name, coin, coin_step} tuple.
    /// </summary>
    public string curMaxPersonName;

    /// <summary>
    /// Filled in server order from the snapshot's history list; left empty when that list is
    /// missing.
    /// </summary>
    public List<tagAuctionHistoryInfo> historyInfos = new List<tagAuctionHistoryInfo>();
    //结束的毫秒数(TIMEFRAC)
    public long curEndTag = -1;
    //下一次的毫秒数(TIMEFRAC)
    public long nextSatrTag = -1;
}

/// <summary>
/// 重新绘制属性界面回调
/// </summary>
public delegate void RsetAuctionPanel();
//关闭拍卖窗口
public delegate void  CloseConfirmPanel();

public class AuctionEntitySys : BaseSystem
{
    //是否开始拍卖
    private bool m_IsStartingAuction = false;
    //当前拍卖数据
    private tagAuctionInfo curAuctionInfo = null;

    /// <summary>
    /// Set by the auction panel through itfRestPanel and invoked after each snapshot is parsed.
    /// </summary>
    private RsetAuctionPanel m_RestPanel = null;
    /// <summary>
    /// Invoked after a bid reply with a known result code.
    /// </summary>
    private CloseConfirmPanel m_CloseConfirmPanel = null;

    /// <summary>
    /// True when the last status reply or push carried status id 0; any other id reads as false.
    /// </summary>
    public bool itfIsStartingAuction
    {
        get
        {
            return m_IsStartingAuction;
        }
    }
    public tagAuctionInfo itfAuctionInfo
    {
        get
        {
            return curAuctionInfo;
        }
    }
    public RsetAuctionPanel itfRestPanel
    {
        set
        {
            m_RestPanel = value;
        }
    }
    public CloseConfirmPanel itfCloseConfirmPanel
    {
        set
        {
            m_CloseConfirmPanel = value;
        }
    }

    /// <summary>
    /// 向服务器请求数据
    /// </summary>
    /// <param name="sid"></param>
    public void SynchronousAuctionInfo(int sid)
    {
        ErlKVMessage erlKVMessage = new ErlKVMessage(SMutual2CMsgCMD.AUCTION_INIT);
        // Passing -1 sends the request without a "sid" key.
        if (sid != -1)
        {
            erlKVMessage.addValue("sid", new ErlInt(sid));
        }
        //发送服务器
        MsgManager.GetSingel().SendMsg(erlKVMessage, OnInitAuctionInfos);
    }
    /// <summary>
    /// 拍卖状态
    /// </summary>
    public void InitAuctionStatus()
    {
        ErlKVMessage erlKVMessage = new ErlKVMessage(SMutual2CMsgCMD.AUCTION_STATUS);
        MsgManager.GetSingel().SendMsg(erlKVMessage, OnInitAuctionStatusCallBack);
    }
    void OnInitAuctionStatusCallBack(Connect c, object obj)
    {
        ErlKVMessage erlKVMessage = obj as ErlKVMessage;
        if (erlKVMessage != null)
        {
            // The status id is the first element of the array at position 1 of the reply.
            ErlArray erlArray = erlKVMessage.Value[1] as ErlArray;
            if (erlArray != null)
            {
                int statusId = StringKit.toInt(erlArray.Value[0].getValueString());
                // 0 sets the flag to true; any other value sets it to false.
                m_IsStartingAuction = statusId == 0 ? true : false; ;
            }
        }
    }

    /// <summary>
    /// 提交拍卖的信息
    /// </summary>
    public void SubmitAuctionInfo(int someMoney)
    {
        ErlKVMessage erlKVMessage = new ErlKVMessage(SMutual2CMsgCMD.AUCTION_SUBMIT);
        // Reads the snapshot's show id, so a snapshot must have been received before bidding,
        // otherwise curAuctionInfo is null.
        erlKVMessage.addValue("sid", new ErlInt(curAuctionInfo.curShowId));
        erlKVMessage.addValue("money", new ErlInt(someMoney));
        MsgManager.GetSingel().SendMsg(erlKVMessage, OnSubmitAuctionCallBack);
    }
    void OnSubmitAuctionCallBack(Connect c, object obj)
    {
        ErlKVMessage erlKVMessage = obj as ErlKVMessage;
        if (erlKVMessage != null)
        {
            // The bid result is an atom at position 1 of the reply; any other shape skips both the
            // prompts and the resync below.
            ErlAtom statusAtom = erlKVMessage.Value[1] as ErlAtom;
            if (statusAtom != null)
            {
                // Each known result code shows its own prompt and closes the confirm panel; an
                // unknown code shows nothing and leaves the panel open.
                if ("ok".CompareTo(statusAtom.Value) == 0)
                {
                    UIMessageBox.GetSingel().ShowPrompT("@{615}@");
                    if (m_CloseConfirmPanel != null)
                    {
                        m_CloseConfirmPanel();
                    }
                }
                else if ("bidding_end".CompareTo(statusAtom.Value) == 0)
                {
                    UIMessageBox.GetSingel().ShowPrompT("@{508}@");
                    if (m_CloseConfirmPanel != null)
                    {
                        m_CloseConfirmPanel();
                    }
                }
                else if ("sid_error".CompareTo(statusAtom.Value) == 0)
                {
                    UIMessageBox.GetSingel().ShowPrompT("@{533}@");
                    if (m_CloseConfirmPanel != null)
                    {
                        m_CloseConfirmPanel();
                    }
                }
                else if ("bidding_closed".CompareTo(statusAtom.Value) == 0)
                {
                    UIMessageBox.GetSingel().ShowPrompT("@{611}@");
                    if (m_CloseConfirmPanel != null)
                    {
                        m_CloseConfirmPanel();
                    }
                }
                else if ("money_low".CompareTo(statusAtom.Value) == 0)
                {
                    UIMessageBox.GetSingel().ShowPrompT("@{599}@");
                    if (m_CloseConfirmPanel != null)
                    {
                        m_CloseConfirmPanel();
                    }
                }
                // Runs after every atom reply, known or not, so the panel redraws with the
                // server's current price and bidder.
                SynchronousAuctionInfo(curAuctionInfo.curShowId);
            }
        }
    }
    /// <summary>
    /// 从后台加载数据返回在这个函数处理
    /// msg:
    /// [
    /// end_msec,
    /// { id1, id2, id3 },
    /// show_id,
    /// { name, coin, coin_step },
    /// [ { name, coin }, {name, coin} ... ],
    /// next_msec
    /// ]
    /// </summary>
    /// <param name="c"></param>
    /// <param name="obj"></param>
    void OnInitAuctionInfos(Connect c, object obj)
    {
        ErlKVMessage erlKVMessage = obj as ErlKVMessage;
        if (erlKVMessage != null)
        {
            ErlArray erlArray = erlKVMessage.getValue("msg") as ErlArray;
            if (erlArray != null)
            {
                // Only a six-element payload is accepted; anything else returns and keeps the
                // previous snapshot.
                if (erlArray.Value.Length != 6)
                {
                    return;
                }
                tagAuctionInfo info = new tagAuctionInfo();
                int endMsec = StringKit.toInt(erlArray.Value[0].getValueString());
                int nextMsec = StringKit.toInt(erlArray.Value[5].getValueString());
                // Both times are in milliseconds, as marked on the tagAuctionInfo fields.
                info.curEndTag = endMsec;
                info.nextSatrTag = nextMsec;
                ErlArray curErlArray = erlArray.Value[1] as ErlArray;
                if (curErlArray == null)
                {
                    // Like every early return here, this leaves curAuctionInfo unchanged, because
                    // the new object is only published at the end.
                    return;
                }
                // Writes into the fixed three-slot array, so the server list must hold at most
                // three ids; a shorter list leaves the remaining slots at 0.
                for (int i = 0; i < curErlArray.Value.Length; i++)
                {
                    info.playerIds[i] = StringKit.toInt(curErlArray.Value[i].getValueString());
                }
                int curShowId = StringKit.toInt(erlArray.Value[2].getValueString());
                info.curShowId = curShowId;

                ErlArray maxErlArray = erlArray.Value[3] as ErlArray;
                if (maxErlArray == null)
                {
                    return;
                }
                // Tuple order is {name, coin, coin_step}: index 1 is the top price, index 0 the
                // bidder and index 2 this player's bid step.
                info.curMaxPrice = StringKit.toInt(maxErlArray.Value[1].getValueString());
                info.curMaxPersonName = maxErlArray.Value[0].getValueString();
                info.curPlayerOnce = StringKit.toInt(maxErlArray.Value[2].getValueString());

                ErlList histortList = erlArray.Value[4] as ErlList;
                // A missing history list is not an error; the snapshot is still published with an
                // empty history.
                if (histortList != null)
                {
                    for (int i = 0; i < histortList.Value.Length; i++)
                    {
                        ErlArray temp = histortList.Value[i] as ErlArray;
                        if (temp != null)
                        {
                            tagAuctionHistoryInfo hinfo = new tagAuctionHistoryInfo();
                            hinfo.personName = temp.Value[0].getValueString();
                            hinfo.successPrice = StringKit.toInt(temp.Value[1].getValueString());
                            info.historyInfos.Add(hinfo);
                        }
                    }
                }
                // The snapshot is replaced as a whole, so code holding the old itfAuctionInfo
                // reference keeps reading stale values.
                curAuctionInfo = info;
                if (m_RestPanel != null)
                {
                    m_RestPanel();
                }
            }
        }
    }

    public override bool InitData(uint uType, Entity entity, byte[] data)
    {
        base.InitData(uType, entity, data);
        // The status request is sent before the push subscription, so a push can arrive before or
        // after the status reply.
        InitAuctionStatus();
        MsgManager.GetSingel().eventSrv.SubscribeEvent(S2CMsgCMD.AUCTION_STATUS, OnAuctionChangeMsg);
        return true;
    }
    private void OnAuctionChangeMsg(tagBaseEvent baseEvent)
    {
        tagMsgEvent evt = baseEvent as tagMsgEvent;
        if (evt == null) return;
        ErlKVMessage kvMsg = evt.msg;
        if (kvMsg == null) return;
        // Pushes carry the status as a byte under "status"; as with the status reply, 0 means the
        // auction is running.
        ErlByte arrayStatus = kvMsg.getValue("status") as ErlByte;
        if (arrayStatus == null) return;
        int statusId = StringKit.toInt(arrayStatus.getValueString());
        m_IsStartingAuction = statusId == 0 ? true : false; ;
        //关闭或者开始

        BasePanel auctionPanel = GuiMgr.GetSingel().GetBasePanelOnList("AuctionAnchor");
        // The jump to the main panel happens only when the auction stopped and its panel exists
        // and is currently active.
        if (auctionPanel != null )
        {
            if (!m_IsStartingAuction)
            {
                if (auctionPanel.gameObject.activeSelf)
                {
                    GuiMgr.GetSingel().JumpToPanel("MainAnchor");
                }
            }
        } 
        tagEntityCAuctionChangeEvent eventAduct = new tagEntityCAuctionChangeEvent();
        eventAduct.bStarted = m_IsStartingAuction;
        // The event fires on every push, whether or not the status changed.
        Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ENTITY_EVENT_AUCTION_CHANGE, eventAduct);
    }
    public override void OnTimer(float fdeltaTime)
    {

    }
    public override void Destory()
    {
        // Removes the status-push handler added in InitData.
        MsgManager.GetSingel().eventSrv.UnSubscribeEvent(S2CMsgCMD.AUCTION_STATUS, OnAuctionChangeMsg);
    }
    /// <summary>
    /// Leaves the status flag and snapshot unchanged on reconnect.
    /// </summary>
    public override void OnReConnection()
    {
    }
}
