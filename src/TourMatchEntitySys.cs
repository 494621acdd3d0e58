/*
 * Keeps the client's record of a staged tour challenge and its auto-clear (raid) mode in step with
 * the server, using Erlang-term messages. InitData subscribes to a server push and a GUI init
 * event, then sends the init request. Each Send method pairs a request with its reply handler.
 * Each handler parses an ErlArray into the finished-stage list, the highest unlocked id, the raid
 * timers and per-round award records, and copies values into the TourMatchPanel when that panel
 * exists. Start and raid requests store one-shot callbacks, which the push handler or the raid
 * reply fire and then clear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TourMatchEntitySys : BaseSystem
{
    /// <summary>
    /// One-shot callback for a raid start. StartRaidsMsg stores it only when none is pending, and
    /// OnRecRaidsMsg calls it with the remaining raid time on the two-element reply, then nulls it.
    /// </summary>
    public OnBeginRaidsSuccess BeginRaidsSucessCallBack = null;
    /// <summary>
    /// One-shot callback for a stage start. It is fired and cleared by the server push handled in
    /// OnRecStartGameMsg, not by the direct START_TOUR reply.
    /// </summary>
    public OnMatchScriptSuccess OnMatchScriptSuccessCallBack = null;


    /// <summary>
    /// Base used for the remaining raid time when the server answers time_not_enough; the remaining
    /// time becomes this value plus 2.
    /// </summary>
    public int m_RecordTriggerTime = 0;
    /// <summary>
    /// Set when the init reply shows a raid already running, meaning five elements. It stays set
    /// until the main panel's init event opens the tour panel in offline-raid mode.
    /// </summary>
    public bool m_bOfflineHook = false;
    public int m_nCurrentUnlockScriptId = 0;
    public int m_nAllUnLockScriptId = 0;
    /// <summary>
    /// Ids of stages already fought. The init, stop, finish and refresh replies replace it with a
    /// full snapshot; raid progress replies and the server push append single ids.
    /// </summary>
    public List<int> m_ListHadBattleScriptId = new List<int>();
    /// <summary>
    /// Raid round records, each holding a turn number, a stage id and its award list. Some replies
    /// clear it before refilling and others only append, so the panel's scroll view shows whatever
    /// has built up.
    /// </summary>
    public List<tagRaidsInfor> m_ListTagRaidsInfor = new List<tagRaidsInfor>();
    public bool m_bFirstInit = false;
    /// <summary>
    /// Remaining raid time and the delay before the next raid request, both taken from the server.
    /// Stop and raid-over replies zero them, and the panel receives copies of them.
    /// </summary>
    public int m_nRaidsRemainTime = 0;
    public int m_nRaidsNextSendMsgTime = 0;
    public int m_nRestScriptsTimes = 0;
    public int m_nMaxUnLockScriptId = 0;

    //赛场胜利奖励
    public int n_moneyNum = 0;
    /// <summary>
    /// Staging slots that OnRecStartGameMsg fills from a reward list, copies into the match system
    /// and then resets to 0.
    /// </summary>
    public int n_expNum = 0;
    public int n_itemSid = 0;
    public int n_itemNum = 0;


    /// <summary>
    /// Subscribes before sending the init request, so the tour push and the main-panel init event
    /// are already handled by the time replies can arrive. Always returns true.
    /// </summary>
    public override bool InitData(uint uType, Entity entity, byte[] data)
    {
        base.InitData(uType, entity, data);

        m_bEnterGame = false;

        // Server push for a finished stage. It is handled in OnRecStartGameMsg and must be removed
        // in Destory with the same delegate.
        MsgManager.GetSingel().eventSrv.SubscribeEvent(S2CMsgCMD.TOUR_EVENT_MSG, OnRecStartGameMsg);

        GuiMgr.GetSingel().eventSrv.SubscribeEvent((int)eGuiEvent.GUI_EVENT_INIT_END, OnMainAnchorInitOkEvent);

        SendInitTourMatchMsg();
        return true;
    }
    public override void BackInit()
    {
    }
    public override void OnTimer(float fdeltaTime)
    {
    }
    /// <summary>
    /// Unsubscribes the same two handlers that InitData registered, so events arriving after
    /// teardown do not reach this system.
    /// </summary>
    public override void Destory()
    {

        MsgManager.GetSingel().eventSrv.UnSubscribeEvent(S2CMsgCMD.TOUR_EVENT_MSG, OnRecStartGameMsg);

        GuiMgr.GetSingel().eventSrv.UnSubscribeEvent((int)eGuiEvent.GUI_EVENT_INIT_END, OnMainAnchorInitOkEvent);
    }

    /// <summary>
    /// Exposes the live raid record list itself, not a copy, so changes made by the reply handlers
    /// are visible to readers straight away.
    /// </summary>
    public List<tagRaidsInfor> itfListRaidsInfor
    {
        get
        {
            return m_ListTagRaidsInfor;
        }
    }
    //登录根据数据打开UI接口：包括赛场是否在挂机状态中
    public void OnMainAnchorInitOkEvent(tagBaseEvent baseEvent)
    {
        // Only tagGuiInitEvent instances whose widget name is MainPanel pass on. Other GUI init
        // events are ignored.
        tagGuiInitEvent evt = baseEvent as tagGuiInitEvent;
        if (evt != null)
        {
            if (evt.strWidgetName.CompareTo("MainPanel") == 0)
            {
                if (m_bOfflineHook)
                {
                    // Opens the tour anchor and hides the main anchor, then puts the panel into
                    // offline-raid mode. The flag is cleared only once the panel component is
                    // found, so a failed lookup lets the next MainPanel init event try again.
                    GameObject tempObj = GuiMgr.GetSingel().ShowPanelObj("TourMatchAnchor", true);
                    if (tempObj != null)
                    {
                        TourMatchPanel tempSc = GuiMgr.GetComponentOnParent<TourMatchPanel>(tempObj, "TourMatchPanel");
                        if (tempSc != null)
                        {
                            GuiMgr.GetSingel().ShowPanelObj("MainAnchor", false, true);
                            tempSc.itfRaidsOffLineHook = true;
                            m_bOfflineHook = false;
                        }
                    }
                }
            }
        }
    }
    #region MSG

    //发送进入赛场游戏消息
    public void SendInitTourMatchMsg()
    {
        // The reply arrives in OnRecInitTourMatchMsg, which is also reached after a reconnect
        // through OnReConnection.
        ErlKVMessage kvMsg = new ErlKVMessage(SMutual2CMsgCMD.INIT_TOUR);
        MsgManager.GetSingel().SendMsg(kvMsg, OnRecInitTourMatchMsg);
    }
    //接收进入赛场消息
    public void OnRecInitTourMatchMsg(Connect c, object obj)
    {
        // The reply's msg array has two forms. Two elements, {finishedIds, unlockedId}, means no
        // raid is running. Five elements adds the remaining time, the next-send delay and the raid
        // records of a raid still in progress.
        ErlKVMessage kvMsg = obj as ErlKVMessage;

        if (kvMsg != null)
        {
            // Marks entry as done as soon as any reply object arrives, before its shape is
            // checked.
            m_bEnterGame = true;
            ErlArray array = kvMsg.getValue("msg") as ErlArray;
            if (array != null)
            {
                if (array.Value.Length == 2)
                {
                    ErlArray arrayId = array.Value[0] as ErlArray;
                    if (arrayId != null)
                    {
                        m_ListHadBattleScriptId.Clear();
                        for (int i = 0; i != arrayId.Value.Length; i++)
                        {
                            // Init replaces the finished-stage list with the full snapshot, as
                            // the stop, finish and refresh replies do.
                            m_ListHadBattleScriptId.Add(StringKit.toInt(arrayId.Value[i].getValueString()));
                        }
                    }
                    m_nAllUnLockScriptId = StringKit.toInt(array.Value[1].getValueString());
                }
                else if (array.Value.Length == 5)
                {
                    // A five-element reply means a raid continued while the player was offline.
                    // The flag defers opening the tour panel until the main panel finishes
                    // initializing.
                    m_bOfflineHook = true;

                    ErlArray array1 = array.Value[0] as ErlArray;
                    if (array1 != null)
                    {
                        m_ListHadBattleScriptId.Clear();
                        for (int i = 0; i != array1.Value.Length; i++)
                        {
                            m_ListHadBattleScriptId.Add(StringKit.toInt(array1.Value[i].getValueString()));
                        }
                    }

                    m_nAllUnLockScriptId = StringKit.toInt(array.Value[1].getValueString());
                    m_nRaidsRemainTime = StringKit.toInt(array.Value[2].getValueString());
                    m_nRaidsNextSendMsgTime = StringKit.toInt(array.Value[3].getValueString());

                    // The raid records are replaced rather than appended, because this reply
                    // carries every round so far. Each record is {turn, stageId, awardList}.
                    m_ListTagRaidsInfor.Clear();
                    ErlArray arrayRaidsId = array.Value[4] as ErlArray;
                    for (int i = 0; i < arrayRaidsId.Value.Length; i++)
                    {
                        tagRaidsInfor Infor = new tagRaidsInfor();

                        ErlArray array2 = arrayRaidsId.Value[i] as ErlArray;
                        Infor.nRaidsTurnNum = StringKit.toInt(array2.Value[0].getValueString());
                        Infor.nRaidsScriptId = StringKit.toInt(array2.Value[1].getValueString());
                        ErlList list = array2.Value[2] as ErlList;
                        for (int m = 0; m < list.Value.Length; m++)
                        {
                            tagRaidsAwardsInfor awardinfor = new tagRaidsAwardsInfor();
                            ErlArray arrayAwards = list.Value[m] as ErlArray;
                            // An award whose first element is the atom money gets id -1 and its
                            // amount. Any other atom leaves the award's fields unset, but the
                            // award is still added. A non-atom first element is read as an item
                            // id.
                            ErlAtom atom = arrayAwards.Value[0] as ErlAtom;
                            if (atom != null)
                            {
                                if (atom.Value.CompareTo("money") == 0)
                                {
                                    awardinfor.nRaidsAwardsId = -1;
                                    awardinfor.nRaidsNum = StringKit.toInt(arrayAwards.Value[1].getValueString());
                                }
                            }
                            else
                            {
                                awardinfor.nRaidsAwardsId = StringKit.toInt(arrayAwards.Value[0].getValueString());
                                awardinfor.nRaidsNum = StringKit.toInt(arrayAwards.Value[1].getValueString());
                            }
                            Infor.m_ListTagRaidsAwardsInfor.Add(awardinfor);
                        }
                        m_ListTagRaidsInfor.Add(Infor);
                    }
                }
            }
        }


        //断线重新登录
        if (itfReConntion)
        {
            itfReConntion = false;
            BasePanel panel = GuiMgr.GetSingel().GetBasePanelOnList("TourMatchAnchor");
            if (panel != null)
            {
                panel.OnReConnection();
            }
        }
    }


    //开始闯关
    public void StartTourMatchMsg(int id, OnMatchScriptSuccess onMatchScriptSuccess)
    {
        // A callback already pending is kept, and the new one is dropped until the push handler
        // fires and clears the stored one.
        if (OnMatchScriptSuccessCallBack == null)
        {
            OnMatchScriptSuccessCallBack = onMatchScriptSuccess;
        }

        ErlKVMessage kvmsg = new ErlKVMessage(SMutual2CMsgCMD.START_TOUR);
        kvmsg.addValue("id", new ErlInt(id));
        // The request is sent before the match system is switched, and the switch is skipped
        // silently when there is no main player or no match system.
        MsgManager.GetSingel().SendMsg(kvmsg, OnRecStartScriptGameMsg);

        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        MatchEntitySys retriever = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
        if (retriever == null)
        {
            return;
        }
        // Marks the coming match as a tour challenge so the match system handles it in that mode.
        retriever.itfMatchType = eMatchType.E_MT_RETRIEVER;
    }

    //开始闯关消息返回
    public void OnRecStartScriptGameMsg(Connect c, object obj)
    {
        ErlKVMessage kvmsg = obj as ErlKVMessage;

        if (kvmsg != null)
        {
            // The reply's msg is cast to ErlAtom and read without checking the cast. Stage
            // progress itself arrives through the server push, not through this reply.
            string atom = (kvmsg.getValue("msg") as ErlAtom).Value;
            if (atom != null)
            {
                TourMatchPanel panel = GuiMgr.GetComponentOnRoot<TourMatchPanel>("TourMatchPanel");
                if (atom.Equals("ok"))
                {
                }
            }

        }
    }


    //开始扫荡
    public void StartRaidsMsg(OnBeginRaidsSuccess onBeginRaidsSuccess)
    {
        // Same pending-callback rule as StartTourMatchMsg: the first unfired callback wins.
        if (BeginRaidsSucessCallBack == null)
        {
            BeginRaidsSucessCallBack = onBeginRaidsSuccess;
        }
        ErlKVMessage kvmsg = new ErlKVMessage(SMutual2CMsgCMD.TOUR_RAIDS);
        MsgManager.GetSingel().SendMsg(kvmsg, OnRecRaidsMsg);
    }

    //触发扫荡消息
    public void TriggerRaidsMsg()
    {
        // Sends the same TOUR_RAIDS request as StartRaidsMsg but leaves the callback alone, so the
        // panel's timer can poll raid progress without a start notification.
        ErlKVMessage kvmsg = new ErlKVMessage(SMutual2CMsgCMD.TOUR_RAIDS);
        MsgManager.GetSingel().SendMsg(kvmsg, OnRecRaidsMsg);
    }


    //扫荡开始信息消息返回
    public void OnRecRaidsMsg(Connect c, object obj)
    {
        ErlKVMessage kvmsg = obj as ErlKVMessage;

        // {false,RaidsIndex,ScriptId} 和 {true,$RaidsIndex,$ScriptId,\[\]}
        if (kvmsg != null)
        {
            // Atom replies are status codes. no_fuben shows a notice and stops the panel's raid,
            // while time_not_enough resets the countdown. Both are ignored when the tour panel is
            // not found.
            if (kvmsg.getValue("msg") is ErlAtom)
            {
                TourMatchPanel panel = GuiMgr.GetComponentOnRoot<TourMatchPanel>("TourMatchPanel");
                if (panel == null)
                {
                    return;
                }
                if ((kvmsg.getValue("msg") as ErlAtom).Value.CompareTo("no_fuben") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{799}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);  //当前没有可扫荡副本
                    panel.OnReceiveOkStopRaids();
                    return;
                }
                else if ((kvmsg.getValue("msg") as ErlAtom).Value.CompareTo("time_not_enough") == 0)
                {
                    ///时间不够！
                    m_nRaidsRemainTime = m_RecordTriggerTime + 2;
                    panel.ResetCountTime();
                }
            }

            ErlArray array = kvmsg.getValue("msg") as ErlArray;

            if (array != null)
            {
                GameObject obj1 = GuiMgr.GetSingel().GetPanelObj("TourMatchAnchor");
                TourMatchPanel panel = null;
                if (obj1 != null)
                {
                    panel = GuiMgr.GetComponentOnParent<TourMatchPanel>(obj1, "TourMatchPanel");
                }

                // Two elements, {remainTime, nextSendDelay}, confirm that the raid started. The
                // panel takes both values and records Time.time as the start of its countdown, and
                // then the start callback fires once.
                if (array.Value.Length == 2)
                {
                    m_nRaidsRemainTime = StringKit.toInt(array.Value[0].getValueString());
                    m_nRaidsNextSendMsgTime = StringKit.toInt(array.Value[1].getValueString());
                    if (panel != null)
                    {
                        panel.m_nRaidsRemainTime = m_nRaidsRemainTime;
                        panel.m_nRaidsNextSendMsgTime = m_nRaidsNextSendMsgTime;
                        panel.m_bRaiding = true;
                        panel.m_nRecordTime = Time.time;
                    }


                    if (BeginRaidsSucessCallBack != null)
                    {
                        BeginRaidsSucessCallBack(m_nRaidsRemainTime);
                        BeginRaidsSucessCallBack = null;
                    }
                }
                else if (array.Value.Length == 4)
                {
                    // Four elements, {flag, nextSendDelay, stageId, rounds}, report progress. With
                    // true the raid goes on and the timers stay running. With false the raid has
                    // ended, so after parsing the timers are zeroed and the panel leaves raid
                    // mode.
                    ErlAtom atom = array.Value[0] as ErlAtom;
                    tagRaidsInfor Infor = new tagRaidsInfor();
                    // The atom is read without a null check, so the first element must be an atom
                    // in this shape.
                    if (atom.Value.CompareTo("true") == 0)
                    {
                        m_nRaidsNextSendMsgTime = StringKit.toInt(array.Value[1].getValueString());
                        int nId = StringKit.toInt(array.Value[2].getValueString());
                        // The stage id is appended to the finished-stage list, and the round
                        // records are appended to the raid list without clearing it, so they add
                        // to earlier rounds.
                        m_ListHadBattleScriptId.Add(nId);

                        ErlArray arrayRaidsArray = array.Value[3] as ErlArray;
                        for (int i = 0; i < arrayRaidsArray.Value.Length; i++)
                        {
                            ErlArray array1 = arrayRaidsArray.Value[i] as ErlArray;
                            if (i > 0)
                            {
                                // The record made before the loop serves round 0, and each later
                                // round gets a fresh one. When the round list is empty, nothing is
                                // added.
                                Infor = new tagRaidsInfor();
                            }

                            Infor.nRaidsTurnNum = StringKit.toInt(array1.Value[0].getValueString());
                            Infor.nRaidsScriptId = StringKit.toInt(array1.Value[1].getValueString());
                            ErlList list = array1.Value[2] as ErlList;
                            for (int m = 0; m < list.Value.Length; m++)
                            {
                                tagRaidsAwardsInfor awards = new tagRaidsAwardsInfor();
                                ErlArray arrayAwards = list.Value[m] as ErlArray;
                                ErlAtom atom1 = arrayAwards.Value[0] as ErlAtom;
                                // In this branch the first award of each round is taken as money
                                // (id -1) by position, whatever its first element holds. Every
                                // later award is read as {itemId, count}.
                                if (m == 0)
                                {
                                    awards.nRaidsAwardsId = -1;
                                    awards.nRaidsNum = StringKit.toInt(arrayAwards.Value[1].getValueString());
                                }
                                else
                                {
                                    awards.nRaidsAwardsId = StringKit.toInt(arrayAwards.Value[0].getValueString());
                                    awards.nRaidsNum = StringKit.toInt(arrayAwards.Value[1].getValueString());
                                }
                                Infor.m_ListTagRaidsAwardsInfor.Add(awards);
                            }
                            m_ListTagRaidsInfor.Add(Infor);
                        }

                        if (panel != null)
                        {
                            panel.ResetRaidsInforScorllVoew();
                            panel.m_bRaiding = true;
                            panel.m_nRecordTime = Time.time;
                        }
                    }
                    else if (atom.Value.CompareTo("false") == 0)
                    {
                        m_nRaidsNextSendMsgTime = StringKit.toInt(array.Value[1].getValueString());
                        int nId = StringKit.toInt(array.Value[2].getValueString());
                        m_ListHadBattleScriptId.Add(nId);

                        ErlArray arrayRaidsArray = array.Value[3] as ErlArray;
                        for (int i = 0; i < arrayRaidsArray.Value.Length; i++)
                        {
                            ErlArray array1 = arrayRaidsArray.Value[i] as ErlArray;
                            if (i > 0)
                            {
                                Infor = new tagRaidsInfor();
                            }

                            Infor.nRaidsTurnNum = StringKit.toInt(array1.Value[0].getValueString());
                            Infor.nRaidsScriptId = StringKit.toInt(array1.Value[1].getValueString());
                            ErlList list = array1.Value[2] as ErlList;
                            for (int m = 0; m < list.Value.Length; m++)
                            {
                                tagRaidsAwardsInfor awards = new tagRaidsAwardsInfor();
                                ErlArray arrayAwards = list.Value[m] as ErlArray;
                                ErlAtom atom1 = arrayAwards.Value[0] as ErlAtom;
                                // Here, unlike the true branch, money is detected by the first
                                // element being an atom rather than by position.
                                if (atom1 != null)
                                {
                                    awards.nRaidsAwardsId = -1;
                                    awards.nRaidsNum = StringKit.toInt(arrayAwards.Value[1].getValueString());
                                }
                                else
                                {
                                    awards.nRaidsAwardsId = StringKit.toInt(arrayAwards.Value[0].getValueString());
                                    awards.nRaidsNum = StringKit.toInt(arrayAwards.Value[1].getValueString());
                                }
                                Infor.m_ListTagRaidsAwardsInfor.Add(awards);
                            }
                            m_ListTagRaidsInfor.Add(Infor);
                        }
                        // Timers are zeroed after the records are stored, so the panel's refresh
                        // shows the final rounds with a finished raid state.
                        m_nRaidsRemainTime = 0;
                        m_nRaidsNextSendMsgTime = 0;
                        if (panel != null)
                        {
                            panel.m_bRaiding = false;
                            panel.ResetRaidsInforScorllVoew();
                            panel.OnRaidsOverBtnRefresh();
                        }
                    }
                }

            }
        }
    }

    //停止扫荡消息
    public void OnRaidsStopMsg()
    {
        // The reply arrives in OnRecStopRaidsMsg. Nothing changes on the client until that reply
        // arrives.
        ErlKVMessage kvmsg = new ErlKVMessage(SMutual2CMsgCMD.TOUR_STOP_RAIDS);
        MsgManager.GetSingel().SendMsg(kvmsg, OnRecStopRaidsMsg);
    }


    //扫荡已停止消息返回
    public void OnRecStopRaidsMsg(Connect c, object obj)
    {
        ErlKVMessage kvmsg = obj as ErlKVMessage;

        if (kvmsg != null)
        {
            // The reply is {finishedIds, unlockedId}. Applying it replaces the stage snapshot,
            // clears every raid record and zeroes both timers, whether or not the panel is open.
            ErlArray array = kvmsg.getValue("msg") as ErlArray;
            if (array != null)
            {
                ErlArray arrayId = array.Value[0] as ErlArray;
                if (arrayId != null)
                {
                    m_ListHadBattleScriptId.Clear();
                    for (int i = 0; i != arrayId.Value.Length; i++)
                    {
                        m_ListHadBattleScriptId.Add(StringKit.toInt(arrayId.Value[i].getValueString()));
                    }
                }
                m_nAllUnLockScriptId = StringKit.toInt(array.Value[1].getValueString());

				GameObject obj1 = GuiMgr.GetSingel().GetPanelObj("TourMatchAnchor");
				TourMatchPanel panel = null;
				if (obj1 != null)
				{
					panel = GuiMgr.GetComponentOnParent<TourMatchPanel>(obj1, "TourMatchPanel");
				}
				m_ListTagRaidsInfor.Clear();
				if (panel != null)
				{
					panel.m_bRaiding = false;
					// Clears the panel's offline-raid mode as well, so a raid that resumed at
					// login is fully ended here.
					panel.itfRaidsOffLineHook = false;
					panel.OnReceiveOkStopRaids();
				}
				m_nRaidsRemainTime = 0;
				m_nRaidsNextSendMsgTime = 0;
            }
        }
    }

    //完成扫荡
    public void OverRaidsMsg()
    {
        // The reply arrives in OnRecOverRaidsMsg, which either rejects with a status atom or
        // returns the completed snapshot and the remaining rounds.
        ErlKVMessage kvmsg = new ErlKVMessage(SMutual2CMsgCMD.TOUR_OVER_RAIDS);
        MsgManager.GetSingel().SendMsg(kvmsg, OnRecOverRaidsMsg);
    }

    //完成扫荡消息返回
    public void OnRecOverRaidsMsg(Connect c, object obj)
    {
        ErlKVMessage kvmsg = obj as ErlKVMessage;
        if (kvmsg != null)
        {
            GameObject obj1 = GuiMgr.GetSingel().GetPanelObj("TourMatchAnchor");
            TourMatchPanel panel = null;
            if (obj1 != null)
            {
                panel = GuiMgr.GetComponentOnParent<TourMatchPanel>(obj1, "TourMatchPanel");
            }

            //vip玩家达到一定等级开启游戏服回发给我
            if (kvmsg.getValue("msg") is ErlAtom)
            {
                if ((kvmsg.getValue("msg") as ErlAtom).Value.Equals("need_vip"))
                {
                    UIMessageBox.GetSingel().Show("VIP玩家才可以立即完成扫荡", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                    return;
                }
                else if ((kvmsg.getValue("msg") as ErlAtom).Value.CompareTo("no_fuben") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{799}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);  //当前没有可扫荡副本
                    panel.OnReceiveOkStopRaids();
                    return;
                }
            }

            // The array is {finishedIds, unlockedId, rounds}. The finished list is replaced, but
            // the rounds are appended to the existing raid records.
            ErlArray array = kvmsg.getValue("msg") as ErlArray;

            if (array != null)
            {
                ErlArray arrayId = array.Value[0] as ErlArray;
                if (arrayId != null)
                {
                    m_ListHadBattleScriptId.Clear();
                    for (int i = 0; i != arrayId.Value.Length; i++)
                    {
                        m_ListHadBattleScriptId.Add(StringKit.toInt(arrayId.Value[i].getValueString()));
                    }
                }

                m_nAllUnLockScriptId = StringKit.toInt(array.Value[1].getValueString());

                ErlArray arrayRaidsArray = array.Value[2] as ErlArray;

                // Rounds are read from last to first, so they are appended in the reverse of the
                // order the server sent. For example, rounds [r1, r2, r3] are added as r3, r2, r1.
                for (int i = arrayRaidsArray.Value.Length - 1; i >= 0; i--)
                {
                    tagRaidsInfor Infor = new tagRaidsInfor();
                    ErlArray array1 = arrayRaidsArray.Value[i] as ErlArray;

                    Infor.nRaidsTurnNum = StringKit.toInt(array1.Value[0].getValueString());
                    Infor.nRaidsScriptId = StringKit.toInt(array1.Value[1].getValueString());
                    ErlList list = array1.Value[2] as ErlList;
                    for (int m = 0; m < list.Value.Length; m++)
                    {
                        tagRaidsAwardsInfor awards = new tagRaidsAwardsInfor();
                        ErlArray arrayAwards = list.Value[m] as ErlArray;
                        ErlAtom atom1 = arrayAwards.Value[0] as ErlAtom;
                        // As in the raid progress reply, the first award of a round is money by
                        // position and later ones are {itemId, count}.
                        if (m == 0)
                        {
                            awards.nRaidsAwardsId = -1;
                            awards.nRaidsNum = StringKit.toInt(arrayAwards.Value[1].getValueString());
                        }
                        else
                        {
                            awards.nRaidsAwardsId = StringKit.toInt(arrayAwards.Value[0].getValueString());
                            awards.nRaidsNum = StringKit.toInt(arrayAwards.Value[1].getValueString());
                        }
                        Infor.m_ListTagRaidsAwardsInfor.Add(awards);
                    }
                    m_ListTagRaidsInfor.Add(Infor);
                }
                if (panel != null)
                {
                    panel.ResetRaidsInforScorllVoew();
                    panel.OnRaidsOverBtnRefresh();
                }
            }
        }
    }

    //刷新脚本
    public void RefreshScriptMsg()
    {
        // The reply arrives in OnRecRefreshScriptMsg, which either shows a refusal or applies a
        // new stage snapshot.
        ErlKVMessage kvmsg = new ErlKVMessage(SMutual2CMsgCMD.TOUR_REFRESH);
        MsgManager.GetSingel().SendMsg(kvmsg, OnRecRefreshScriptMsg);
    }

    //刷新脚本关卡消息返回
    public void OnRecRefreshScriptMsg(Connect c, object obj)
    {
        ErlKVMessage kvmsg = obj as ErlKVMessage;

        if (kvmsg != null)
        {
            // An atom reply is a refusal. rmb_not_enough and times_not_enough each show their
            // notice, and any other atom is ignored.
            if (kvmsg.getValue("msg") is ErlAtom)
            {
                string atom = (kvmsg.getValue("msg") as ErlAtom).Value;
                if (atom != null)
                {
                    if (atom.CompareTo("rmb_not_enough") == 0)
                    {
                        UIMessageBox.GetSingel().Show("@{600}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);//钻石数量不足
                        return;
                    }
                    else if (atom.CompareTo("times_not_enough") == 0)
                    {
                        UIMessageBox.GetSingel().Show("@{602}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);//刷新脚本次数已达最大
                        return;
                    }
                }
            }
            else
            {
                ErlArray array = kvmsg.getValue("msg") as ErlArray;

                if (array != null)
                {

                    ErlArray arrayId = array.Value[0] as ErlArray;
                    if (arrayId != null)
                    {
                        m_ListHadBattleScriptId.Clear();
                        for (int i = 0; i != arrayId.Value.Length; i++)
                        {
                            m_ListHadBattleScriptId.Add(StringKit.toInt(arrayId.Value[i].getValueString()));
                        }
                    }
                    // The stage snapshot is applied even when the panel is closed. The success
                    // notice and the panel refresh happen only when the panel is found.
                    m_nAllUnLockScriptId = StringKit.toInt(array.Value[1].getValueString());


                    GameObject obj1 = GuiMgr.GetSingel().GetPanelObj("TourMatchAnchor");
                    TourMatchPanel panel = null;
                    if (obj1 != null)
                    {
                        panel = GuiMgr.GetComponentOnParent<TourMatchPanel>(obj1, "TourMatchPanel");
                    }
                    if (panel != null)
                    {
                        UIMessageBox.GetSingel().Show("@{800}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);  ////刷新成功 
                        panel.OnRefreshSuccess();
                        panel.RestTourMatchScorllViewPanel();
                    }
                }
            }
        }
    }


    /// <summary>
    /// Handles the server push sent when a stage ends. It records the finished stage, updates the
    /// unlocked id and fires the stage-start callback. It then hands the stage's rewards to the
    /// match system.
    /// </summary>
    private void OnRecStartGameMsg(tagBaseEvent baseEvent)
    {
        tagMsgEvent tempEvent = baseEvent as tagMsgEvent;
        if (tempEvent != null)
        {
            ErlKVMessage kvmsg = tempEvent.msg;
            if (kvmsg != null)
            {
                ErlArray array = kvmsg.getValue("msg") as ErlArray;
                if (array != null)
                {
                    // The msg array is {stageId, unlockedId, rewards}. A zero unlockedId leaves
                    // the stored value alone, so for example {7, 0, [...]} adds 7 to the finished
                    // list and keeps the earlier unlocked id.
                    if (array.Value[0] != null)
                    {
                        m_ListHadBattleScriptId.Add(StringKit.toInt(array.Value[0].getValueString()));
                    }
                    if (StringKit.toInt(array.Value[1].getValueString()) != 0)
                    {
                        m_nAllUnLockScriptId = StringKit.toInt(array.Value[1].getValueString());
                    }
                    if (OnMatchScriptSuccessCallBack != null)
                    {
                        OnMatchScriptSuccessCallBack();
                    }
                    // The callback is cleared even when it was null, so each push ends any pending
                    // start.
                    OnMatchScriptSuccessCallBack = null;

                    ErlList list = array.Value[2] as ErlList;
                    if (list != null)
                    {
                        // Rewards with atom keys set money or exp. Any other entry is read as
                        // {itemSid, count}. When several items appear, the last one overwrites the
                        // earlier ones.
                        for (int i = 0; i < list.Value.Length; i++)
                        {
                            ErlArray arrayItem = list.Value[i] as ErlArray;
                            if (arrayItem.Value[0] is ErlAtom)
                            {
                                ErlAtom atom = arrayItem.Value[0] as ErlAtom;
                                if (atom.Value.CompareTo("money") == 0)
                                {
                                    n_moneyNum = StringKit.toInt(arrayItem.Value[1].getValueString());
                                }
                                else if (atom.Value.CompareTo("exp") == 0)
                                {
                                    n_expNum = StringKit.toInt(arrayItem.Value[1].getValueString());
                                }
                            }
                            else
                            {
                                n_itemSid = StringKit.toInt(arrayItem.Value[0].getValueString());
                                n_itemNum = StringKit.toInt(arrayItem.Value[1].getValueString());
                            }
                        }

                        // Fetches the match system without null checks on the main player or the
                        // cast. A nonzero item sid sets bAward but never clears it, and the
                        // staging fields are then reset for the next push.
                        MatchEntitySys match = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
                        if (n_itemSid != 0)
                        {
                            match.bAward = true;
                        }
                        match.m_nMoneyNum = n_moneyNum;
                        match.m_nExpNum = n_expNum;
                        match.m_nItemSid = n_itemSid;
                        match.m_nItemNum = n_itemNum;

                        n_moneyNum = 0;
                        n_expNum = 0;
                        n_itemSid = 0;
                        n_itemNum = 0;
                    }
                }
            }
        }
    }
    #endregion
    #region Function

    /// <summary>
    /// Sorts negative values before all others and the rest in descending order. For example, (-1,
    /// 4) gives -1, (3, 5) gives 1 so 5 comes before 3, and equal values give 0. It fits the
    /// Comparison&lt;int&gt; shape that List&lt;int&gt;.Sort accepts.
    /// </summary>
    public int CompareBySid(int itemOne, int itemTwo)
    {
        if (itemOne < 0)
        {
            if (itemTwo < 0)
            {
                return 0;
            }
            return -1;
        }
        else if (itemTwo < 0)
        {
            return 1;
        }
        // The sign is taken from the difference and then negated on return, which turns ascending
        // order into descending. This relies on itemOne - itemTwo not overflowing, which holds
        // because both values are already known to be non-negative.
        int sign = (itemOne - itemTwo) > 0 ? 1 : -1;
        if (itemOne == itemTwo)
        {
            sign = 0;
        }
        return 0 - sign;
    }
    #endregion

    /// <summary>
    /// Sets the reconnect flag before resending the init request, so OnRecInitTourMatchMsg notifies
    /// the tour panel after it has applied the fresh snapshot.
    /// </summary>
    public override void OnReConnection()
    {
        itfReConntion = true;
        SendInitTourMatchMsg();
    }
}

/// <summary>
/// Plain holder of a player's id, name, head picture, level, attack and gold count, with no
/// behavior of its own.
/// </summary>
public class tagPlayerInfor
{
    public string id;
    public string playerName;
    public int headPicId;
    public int level;
    public int attack;
    public int goldNum;

}
