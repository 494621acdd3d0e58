/*
 * Keeps the client's state for a fragment-mixing and opponent-challenge match mode in step with
 * the server, using ErlKVMessage requests and pushed events. InitData subscribes to two pushed
 * events and asks for the current immunity time. Destory unsubscribes the same two handlers. Each
 * Send method posts a request whose reply handler parses the "msg" value into the fragment list,
 * the opponent list or the immunity timers, then refreshes the panel under "TeamSpiritMatchAnchor"
 * if it is open. One-shot success callbacks are stored per request kind and cleared after they
 * fire, and on reconnection both lists are emptied and requested again.
 */
using System;
using System.Collections.Generic;

public class TeamSpiritMatchEntitySys : BaseSystem
{
    /// <summary>
    /// One-shot callback for a mix reply. SendMixTeamSpiritMsg sets it only while it is empty, and
    /// OnReceiveMixTeanSpiritMsg clears it after calling it with the fragment id.
    /// </summary>
    public OnMixSuccess MixSucessCallBack;
    public OnGotMixSucess GotMixSucessCallBack;
    public OnAvoidBattleSucess AvoidBattleSuccessCallBack;
    /// <summary>
    /// Value of realtimeSinceStartup when the last immunity time came in. Elapsed time is measured
    /// from this value.
    /// </summary>
    public float m_fAvoidBattleBeginTime = 0.0f;//免战开始时间
    /// <summary>
    /// Duration as sent by the server and parsed through StringKit.toInt, so it holds a whole
    /// number. Both immunity handlers write it together with m_fAvoidBattleBeginTime.
    /// </summary>
    public float m_fAvoidBattleTime = 0.0f;//免战持续时间
    /// <summary>
    /// Last fragment id passed to SendRefreshTeamSpiritPlayerMsg. OnReConnection requests the
    /// opponent list again with it, so 0 is sent if no fragment was chosen yet.
    /// </summary>
    public int m_ChoseFragmentId = 0;
    /// <summary>
    /// Set after the first fragment list reply has been parsed; nothing in this class resets it,
    /// including OnReConnection.
    /// </summary>
    public bool m_bInitFlag = false;
    public bool m_bDeleteFragment = false;
    /// <summary>
    /// Reward values gathered by OnRecTeamSpiritGameEndMsg, copied into the match system and then
    /// reset to 0.
    /// </summary>
    public int n_moneyNum = 0;
    public int n_expNum = 0;
    public int n_itemSid = 0;
    public int n_itemNum = 0;
    public List<tagTeamSpiritInfor> m_ListTeamSpiritInfor = new List<tagTeamSpiritInfor>();
    public List<tagBattlePlayerInfor> m_ListBattlePlayerInfor = new List<tagBattlePlayerInfor>();
    public TeamSpiritMatchEntitySys()
    {
    }

    public override bool InitData(uint uType, Entity entity, byte[] data)
    {
        base.InitData(uType, entity, data);
        // These handlers must be removed in Destory with the same method groups, or events keep
        // reaching a destroyed system.
        MsgManager.GetSingel().eventSrv.SubscribeEvent(S2CMsgCMD.TEAMSPIRIT_EVENT_MSG, OnRecTeamSpiritGameEndMsg);  
        MsgManager.GetSingel().eventSrv.SubscribeEvent(S2CMsgCMD.TEAMSPIRIT_AVOIDBATTLE_EVENT_MSG, OnRecTeamSpiritAvoidBattleMsg);
        // The reply is handled by OnRecAvoidBattleTimeMsg, which sets both immunity fields.
        SendGetTeamSpiritAvoidBattleTimeMsg();
        return true;
    }

    public override void BackInit()
    {
    }

    public override void OnTimer(float fdeltaTime)
    {
    }  

    public override void Destory()
    {
        MsgManager.GetSingel().eventSrv.UnSubscribeEvent(S2CMsgCMD.TEAMSPIRIT_EVENT_MSG, OnRecTeamSpiritGameEndMsg);
        MsgManager.GetSingel().eventSrv.UnSubscribeEvent(S2CMsgCMD.TEAMSPIRIT_AVOIDBATTLE_EVENT_MSG, OnRecTeamSpiritAvoidBattleMsg);
    }

    /// <summary>
    /// Returns the live list itself, so any change a caller makes alters this system's state.
    /// </summary>
    public List<tagTeamSpiritInfor> itfTeamSpiritInfor
    {
        get 
        { 
            return m_ListTeamSpiritInfor; 
        }
    }

    public List<tagBattlePlayerInfor> itfBattlePlayerInfor
    {
        get
        {
            return m_ListBattlePlayerInfor;
        }
    }

    /// 获取当前免战时间
    public void SendGetTeamSpiritAvoidBattleTimeMsg()
    {
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.GET_AVOIDTIME);
        MsgManager.GetSingel().SendMsg(kv, OnRecAvoidBattleTimeMsg);
    }
    public void OnRecAvoidBattleTimeMsg(Connect c, object obj)
    {
        ErlKVMessage kv = obj as ErlKVMessage;
        if (kv != null)
        {          
            m_fAvoidBattleTime = StringKit.toInt((kv.getValue("msg") as ErlType).getValueString());
            // The start is stamped with local realtime when the reply arrives, so elapsed immunity
            // is counted from receipt, not from the server's clock.
            m_fAvoidBattleBeginTime = UnityEngine.Time.realtimeSinceStartup;
        }
    }
    //初始化万众迷踪信息
    public void SendInitTeamSpiritMsg()
    {
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.TEAMSPIRIT_INIT);
        MsgManager.GetSingel().SendMsg(kv, OnRecInitTeanSpiritMsg);
    }
    //组装合成的万众迷踪信息
    public void OnRecInitTeanSpiritMsg(Connect c, object obj)
    {
        ErlKVMessage kv = obj as ErlKVMessage;
        if (kv != null)
        {
            ErlArray array = kv.getValue("msg") as ErlArray;
            // Each entry is an array [fragment id, remaining mix time]. Entries are appended, so
            // the list must be cleared before a repeat request, as OnReConnection does.
            for (int i = 0; i != array.Value.Length; i++)
            {
                ErlArray arrayValue = array.Value[i] as ErlArray;
                tagTeamSpiritInfor infor = new tagTeamSpiritInfor();
                infor.nTeamSpiritId = StringKit.toInt(arrayValue.Value[0].getValueString());
                infor.pTeamScriptProperty = DataManager.GetSingel().itfTeamSoiritMatchPropertyLoader.GetProperty(infor.nTeamSpiritId);
                infor.fMixtureLeftTime = StringKit.toInt(arrayValue.Value[1].getValueString());
                // Maps the time to a state: -1 means not mixing and nothing to collect, 0 means
                // ready to collect, and any other value (e.g. 120) means mixing with 120 left,
                // counted from fBegingMixTime. The exact float comparisons work because the value
                // was parsed as an integer.
                if (infor.fMixtureLeftTime.CompareTo(-1.0f) == 0)//返回的时间为-1说明该碎片尚未合成
                {
                    infor.m_bMix = false;
                    infor.m_bGot = false;
                }

                else if (infor.fMixtureLeftTime.CompareTo(0.0f) == 0)//返回的时间为0说明该碎片合成的时间已到，可以领取了
                {
                    infor.m_bMix = false;
                    infor.m_bGot = true;
                }
                else//返回的时间不为-1也不为0说明该碎片已合成未到领取时间
                {
                    infor.m_bMix = true;
                    infor.m_bGot = false;
                }

                // Every entry gets the same arrival time, including idle ones, so a timer for a
                // mixing entry starts when the reply is received.
                infor.fBegingMixTime =  UnityEngine.Time.realtimeSinceStartup;
                m_ListTeamSpiritInfor.Add(infor);
            }
            //如果页面已经存在在需要刷新页面信息
            UnityEngine.GameObject panelObj = GuiMgr.GetSingel().GetPanelObj("TeamSpiritMatchAnchor");
            TeamSpiritPanel panel = null;
            if (panelObj != null)
            {

                // The panel is refreshed only if it is already open; otherwise it reads the list
                // when it opens.
                panel = GuiMgr.GetComponentOnParent<TeamSpiritPanel>(panelObj, "TeamSpiritMatchPanel");
                panel.RestScorllViewPanel();
            }
            m_bInitFlag = true;
        }
    }

    //刷新玩家列表
    public void SendRefreshTeamSpiritPlayerMsg(int nFragmentId)
    {
        m_ChoseFragmentId = nFragmentId;
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.TEAMSPIRIT_BATTLEPLAYER_REFRESH);
        kv.addValue("chipid", new ErlInt(nFragmentId));
        // Cleared before sending so that opponents from a previously chosen fragment do not stay
        // in the list, because the reply appends to it.
        itfBattlePlayerInfor.Clear();
        MsgManager.GetSingel().SendMsg(kv, OnReceiveBattlePlayerMsg);
    }

    //接收玩家列表
    public void OnReceiveBattlePlayerMsg(Connect c, object obj)
    {

        ErlKVMessage kv = obj as ErlKVMessage;
        if (kv != null)
        {
            ErlList array = kv.getValue("msg") as ErlList;
            // If "msg" is missing or not an ErlList, the list stays empty and the panel is not
            // refreshed.
            if (array == null)
            return;
            // Each entry is an array [id, name, level, picture, probability]; id and name stay
            // strings and the rest are parsed as integers.
            for (int i = 0; i != array.Value.Length; i++)
            {
                ErlArray arrayValue = array.Value[i] as ErlArray;
                tagBattlePlayerInfor infor = new tagBattlePlayerInfor();
                infor.strBattlePlayerId = arrayValue.Value[0].getValueString();
                infor.nBattlePlayerName = arrayValue.Value[1].getValueString();
                infor.nBattlePlayerLevel = StringKit.toInt(arrayValue.Value[2].getValueString());
                infor.nBattlePlayerPic = StringKit.toInt(arrayValue.Value[3].getValueString());
                infor.nGotProbability = StringKit.toInt(arrayValue.Value[4].getValueString());
                m_ListBattlePlayerInfor.Add(infor);
            }

            UnityEngine.GameObject panelObj = GuiMgr.GetSingel().GetPanelObj("TeamSpiritMatchAnchor");
            TeamSpiritPanel panel = null;
            if (panelObj != null)
            {
                panel = GuiMgr.GetComponentOnParent<TeamSpiritPanel>(panelObj, "TeamSpiritMatchPanel");
                panel.ReSetBattlePlayerPanel();
            }
        }
    }
    //合成碎片发送网络信息
    public void SendMixTeamSpiritMsg(int nBadgeId, OnMixSuccess mixSuccessCallBack)
    {
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.TEAMSPIRIT_MIXTURE);
        kv.addValue("badgeid", new ErlInt(nBadgeId));
        MsgManager.GetSingel().SendMsg(kv, OnReceiveMixTeanSpiritMsg);
        // If a callback is already waiting, the new one is dropped, and the waiting one fires on
        // the next successful mix reply.
        if(MixSucessCallBack == null)
        MixSucessCallBack = mixSuccessCallBack;
    }

    //合成碎片收到网络信息
    public void OnReceiveMixTeanSpiritMsg(Connect c, object obj)
    {

        ErlKVMessage kv = obj as ErlKVMessage;
        if (kv != null)
        {
            // An atom reply means the mix failed. Only "chip_not_enough" shows a message; any
            // other atom returns without a message or state change.
            if (kv.getValue("msg") is ErlAtom)
            {
                if ((kv.getValue("msg") as ErlAtom).Value.Equals("chip_not_enough"))
                {
                    UIMessageBox.GetSingel().Show("@{677}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                return;
            }
            ErlArray array = kv.getValue("msg") as ErlArray;
            if (array != null)
            {
                int nScriptId = StringKit.toInt(array.Value[0].getValueString());
                int nLeftTime = StringKit.toInt(array.Value[1].getValueString());

                // Updates the matching entry in place: mixing starts now with the server's
                // remaining time. If no id matches, the list is unchanged but the callback still
                // fires.
                for (int i = 0; i != m_ListTeamSpiritInfor.Count;i++ )
                {
                    if (m_ListTeamSpiritInfor[i].nTeamSpiritId.CompareTo(nScriptId) == 0)
                    {
                            m_ListTeamSpiritInfor[i].fBegingMixTime = UnityEngine.Time.realtimeSinceStartup;
                            m_ListTeamSpiritInfor[i].m_bMix = true;
                            m_ListTeamSpiritInfor[i].m_bGot = false;
                            m_ListTeamSpiritInfor[i].fMixtureLeftTime = nLeftTime;
                            break;
                    }
                }
                if (MixSucessCallBack != null)
                {
                    MixSucessCallBack(nScriptId);
                    // Cleared after firing so the next send can register a fresh callback.
                    MixSucessCallBack = null;
                }
            }
        }
    }

    //领取碎片发送网络信息
    public void SendGotMixTeamSpiritMsg(int nBadgeId, OnGotMixSucess gotMixSucessCallBack)
    {
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.TEAMSPIRIT_GOT_MIXTURE);
        kv.addValue("badgeid", new ErlInt(nBadgeId));
        MsgManager.GetSingel().SendMsg(kv, OnReceiveGotMixTeanSpiritMsg);
        if(GotMixSucessCallBack == null)
        GotMixSucessCallBack = gotMixSucessCallBack;
    }

    //领取碎片收到网络信息
    public void OnReceiveGotMixTeanSpiritMsg(Connect c, object obj)
    {
        ErlKVMessage kv = obj as ErlKVMessage;
        if (kv != null)
        {
            // Any atom reply, "ok" or another, ends without a state change; only a non-atom "msg"
            // carries the collected fragment id.
            if (kv.getValue("msg") is ErlAtom)
            {

                if ((kv.getValue("msg") as ErlAtom).Value.Equals("ok"))
                {
                    return;
                }
            }
            else
            {
                int nScriptId = StringKit.toInt((kv.getValue("msg") as ErlType).getValueString());
                for (int i = 0; i != m_ListTeamSpiritInfor.Count; i++)
                {
                    if (m_ListTeamSpiritInfor[i].nTeamSpiritId.CompareTo(nScriptId) == 0)
                    {
                        // Both flags become false, the idle state the init reply gives for -1,
                        // while the time is set to 0.
                        m_ListTeamSpiritInfor[i].fBegingMixTime = 0;
                        m_ListTeamSpiritInfor[i].m_bMix = false;
                        m_ListTeamSpiritInfor[i].m_bGot = false;
                        m_ListTeamSpiritInfor[i].fMixtureLeftTime = 0.0f;
                        break;
                    }
                }
                if (GotMixSucessCallBack != null)
                {
                    GotMixSucessCallBack(nScriptId);
                    GotMixSucessCallBack = null;
                }
            }
        }   
    }

    //挑战对手
    public void SendBattleMsg(int nFragmentId,string playerId)
    {
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.TEAMSPIRIT_BATTLE);
        kv.addValue("chipid", new ErlInt(nFragmentId));
        kv.addValue("id", new ErlString(playerId));
        // The reply only reports failures. The match type below is set right after sending, before
        // any reply arrives and whatever its outcome.
        MsgManager.GetSingel().SendMsg(kv, OnReceiveBattleMsg);
        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        MatchEntitySys sys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
        if (sys == null)
        {
            return;
        }
        sys.itfMatchType = eMatchType.E_MT_TEAMSPIRIT;
    }

    //挑战对手收到网络信息
    public void OnReceiveBattleMsg(Connect c, object obj)
    {
        ErlKVMessage kv = obj as ErlKVMessage;

        if (kv != null)
        {
            // Only atom replies are handled; "ok" does nothing here, and atoms other than the
            // three listed are ignored.
            if (kv.getValue("msg") is ErlAtom)
            {
                ErlAtom value = kv.getValue("msg") as ErlAtom;
                if (value != null)
                {
                    if (value.Value.CompareTo("ok") == 0)
                    {
                    }
                    else
                    {               
                        if (value.Value.CompareTo("power_not_enough") == 0)// 挑战对手需要体力不足--> 显示购买
                        {
                            UIMessageBox.GetSingel().ShowShopUtil(MessageBoxBuyType.E_BOXBUY_POWER);
                        }
                        else if (value.Value.CompareTo("more_times") == 0)//挑战对手自己次数到达上限--> 显示消息框提示
                        {
                            UIMessageBox.GetSingel().Show("@{797}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                        }
                        else if (value.Value.CompareTo("nowar") == 0)//挑战对手处于免战时间--> 显示消息框提示
                        {
                            UIMessageBox.GetSingel().Show("@{798}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                        }
                    }
                }
            }
          
          
        }
    }

    //免战，使用物品
    public void SendAvoidBattleMsg(int nSid, OnAvoidBattleSucess avoidBattleSuccessCallBack)
    {
        // No request is sent here. One item is used from the bag, and the new immunity time
        // arrives through the pushed TEAMSPIRIT_AVOIDBATTLE_EVENT_MSG handled by
        // OnRecTeamSpiritAvoidBattleMsg.
        BagEntitySys sys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;

        if (sys == null)
        {
            return;
        }
        sys.UseItem(nSid.ToString(), 1);
        // Same rule as the other callbacks: a waiting callback is kept and the new one is dropped.
        if(AvoidBattleSuccessCallBack == null)
        AvoidBattleSuccessCallBack = avoidBattleSuccessCallBack;
    }

    //免战，使用物品后收网络消息
    public void OnReceiveAvoidBattleMsg(Connect c, object obj)
    {
    }
    //获取万众迷踪游戏信息
    private void OnRecTeamSpiritGameEndMsg(tagBaseEvent baseEvent)
    {
        tagMsgEvent msg = baseEvent as tagMsgEvent;
        if (msg != null)
        {
            ErlKVMessage kv = msg.msg;
            if (kv == null)
                return;

            // Each entry is [atom key, value]. The keys "money", "exp" and "sid" are read, other
            // keys are skipped, and a repeated key overwrites the earlier value.
            ErlList list = kv.getValue("msg") as ErlList;
            if (list != null)
            {     
                for (int i = 0; i < list.Value.Length; i++)
                {
                    ErlArray array = list.Value[i] as ErlArray;
                    if (array.Value[0] is ErlAtom)
                    {
                        ErlAtom value = array.Value[0] as ErlAtom;
                        if (value.Value.CompareTo("money") == 0)
                        {
                            n_moneyNum = StringKit.toInt(array.Value[1].getValueString());
                        }
                        else if (value.Value.CompareTo("exp") == 0)
                        {
                            n_expNum = StringKit.toInt(array.Value[1].getValueString());
                        }
                        else if (value.Value.CompareTo("sid") == 0)
                        {
                            n_itemSid = StringKit.toInt(array.Value[1].getValueString());
                        }
                    }
                }
                MatchEntitySys sys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
                // bAward is only ever set to true here; an item sid of 0 means no item and leaves
                // the flag as it was.
                if (n_itemSid != 0)
                {
                    sys.bAward = true;   
                }
                sys.m_nMoneyNum = n_moneyNum;
                sys.m_nExpNum = n_expNum;
                sys.m_nItemSid = n_itemSid;
                sys.m_nItemNum = n_itemNum;
                // Reset so the next game-end message starts from zero rather than reusing stale
                // values.
                n_moneyNum = 0;
                n_expNum = 0;
                n_itemSid = 0;
                n_itemNum = 0;
            }
        }
    }

    //免战信息
    private void OnRecTeamSpiritAvoidBattleMsg(tagBaseEvent baseEvent)
    {
        tagMsgEvent msg = baseEvent as tagMsgEvent;
        if (msg != null)
        {
            ErlKVMessage kv = msg.msg;
            if (kv != null)
            {
                // Every pushed update restarts the timer from now, replacing any earlier begin
                // time and duration.
                m_fAvoidBattleTime = StringKit.toInt((kv.getValue("msg") as ErlType).getValueString());
                m_fAvoidBattleBeginTime = UnityEngine.Time.realtimeSinceStartup;

                // A waiting callback from SendAvoidBattleMsg takes the value and is cleared.
                // Otherwise an open panel, found from the root rather than the anchor, is updated
                // directly.
                if (AvoidBattleSuccessCallBack != null)
                {
                    AvoidBattleSuccessCallBack(m_fAvoidBattleTime);
                    AvoidBattleSuccessCallBack = null;
                }
                else if(AvoidBattleSuccessCallBack == null)
                {
                    TeamSpiritPanel panel = GuiMgr.GetComponentOnRoot<TeamSpiritPanel>("TeamSpiritMatchPanel");
                    if (panel != null)
                    {
                        panel.SetAvoidBattleTime(m_fAvoidBattleTime);
                    }
                }       
            }
        }
    }	

    public override void OnReConnection()
    {
        // Both lists are cleared first because the reply handlers append to them.
        m_ListTeamSpiritInfor.Clear();
        m_ListBattlePlayerInfor.Clear();
        itfReConntion = true;
        SendInitTeamSpiritMsg();
        // Uses the last chosen fragment id, which is 0 if none was chosen since start.
        SendRefreshTeamSpiritPlayerMsg(m_ChoseFragmentId);      
    }
}
