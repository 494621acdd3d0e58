/*
 * Keeps the client's copy of ladder-match state: rank, points, cooldown, recent matches,
 * leaderboard and pending rewards. SendInitLadderMatchMsg requests a full snapshot that
 * OnRecInitLadderMatchMsg parses. The subscribed LADDERMATCH_GAME_END_MSG event updates the same
 * fields after each game and refreshes the ladder panel. The begin, replay and clean-cooldown
 * requests each pair a send method with a reply handler, and the begin and replay sends first set
 * the match system's type to ladder. Reconnection clears recent matches, sets itfReConntion and
 * requests a new snapshot; that snapshot's handler clears the flag and notifies the open panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One recent match as the server sent it; every field keeps the raw string from the reply, score
/// included.
/// </summary>
public class tagMatchRoadInfor
{
    public string attackPlayerLogo;
    public string attackPlayerName;
    public string score;
    public string passivePlayerLogo;
    public string passivePlayerName;
    public string battleFieldId;
}

/// <summary>
/// One leaderboard row, with rank and points converted through StringKit.toInt.
/// </summary>
public class tagRankInfor
{
    public int rankNum;
    public string userName;
    public int integration;
}

public class LadderMatchEntitySys : BaseSystem
{
    /// <summary>
    /// Set by OnMatchCheckPanelClick. It is invoked once with "LadderMatchAnchor" after a non-atom
    /// init reply and then cleared.
    /// </summary>
    private OnClickLadderAndLeagueCallBack clickLadderCallBack = null;

    /// <summary>
    /// Set true only when an init reply carries the full data array.
    /// </summary>
    public bool m_bInit = false;
    public int m_playerRankNum;
    public int m_playerIntegrationNum;
    public int m_playerWinProbabilityNum;
    public int m_playerForcastHonorNum;
    /// <summary>
    /// Round and begin/end seconds come from the stage tuple of the init reply and are stored
    /// exactly as sent.
    /// </summary>
    public int m_nMatchRound;
    public int m_nBeginSecond;
    public int m_nEndSecond;
    public int m_nCd = 0;                    //CD时间
    /// <summary>
    /// The init handler sets this only when m_nCd &gt; 0, while the game-end handler sets it on
    /// every message.
    /// </summary>
    public float fBegingCdTime = 0;          //当前客户端时间
    public bool m_bMatchEndCount = false;    //等待奖励

    public System.Collections.Generic.List<tagMatchRoadInfor> m_ListMatchRoadInfor = new System.Collections.Generic.List<tagMatchRoadInfor>();
    public System.Collections.Generic.List<tagRankInfor> m_ListRankInfor = new System.Collections.Generic.List<tagRankInfor>();

    public int m_nMatch = 0;                 //开赛状态、比赛状态

    /// <summary>
    /// Scratch values filled while a game-end reward list is parsed. They are copied into
    /// MatchEntitySys and then reset to 0, so they hold 0 between messages.
    /// </summary>
    public int n_moneyNum = 0;
    public int n_expNum = 0;
    public int n_itemSid = 0;
    public int n_itemNum = 0;

    /// <summary>
    /// Computed before m_playerIntegrationNum is overwritten: a stored 120 and an incoming 135 give
    /// 15.
    /// </summary>
    public int nAddIntegrationNum = 0; //积分变化

    /// <summary>
    /// Subscribes the game-end handler; Destory removes the same subscription, so the two calls
    /// must stay paired.
    /// </summary>
    public override bool InitData(uint uType, Entity entity, byte[] data)
    {
        base.InitData(uType, entity, data);
        MsgManager.GetSingel().eventSrv.SubscribeEvent(S2CMsgCMD.LADDERMATCH_GAME_END_MSG, OnRecLadderMatchGameEndMsg);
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
        MsgManager.GetSingel().eventSrv.UnSubscribeEvent(S2CMsgCMD.LADDERMATCH_GAME_END_MSG, OnRecLadderMatchGameEndMsg);
    }

    public bool itfMatchEndCount { get { return m_bMatchEndCount; } }
    public System.Collections.Generic.List<tagMatchRoadInfor> itfListMatchRoadInfor { get { return m_ListMatchRoadInfor; } }
    public System.Collections.Generic.List<tagRankInfor> itfListRankInfor { get { return m_ListRankInfor; } }

    public void OnMatchCheckPanelClick(OnClickLadderAndLeagueCallBack OnClickLadderCallBack)
    {
        // The callback is stored before the request goes out, so the init reply can open the panel
        // once the data has arrived.
        clickLadderCallBack = OnClickLadderCallBack;
        SendInitLadderMatchMsg();
    }

    public void SendInitLadderMatchMsg()
    {
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.INIT_LADDER);
        MsgManager.GetSingel().SendMsg(msg, OnRecInitLadderMatchMsg);
    }

    public void SendBeginLadderMatchMsg()
    {
        //设置比赛类型 阶梯赛
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.BEGIN_LADDER);

        // The match type is set before sending, and nothing is sent when there is no main player
        // or match system.
        if (Global.GetMainPlayer() == null) return;
        MatchEntitySys matchSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
        if (matchSys == null)
            return;
        matchSys.itfMatchType = eMatchType.E_MT_LADDER;

        MsgManager.GetSingel().SendMsg(msg, OnRecBeginLadderMatchMsg);
    }

    //比赛界面信息刷新
    public void OnRecLadderMatchGameEndMsg(tagBaseEvent baseEvent)
    {
        // The game-end payload is a tuple: [0] rank, [1] total points, [2] cooldown, [3] win
        // probability, [4] latest match tuple, [5] forecast honor, [6] reward list, [7]
        // leaderboard.
        tagMsgEvent msgEvent = baseEvent as tagMsgEvent;
        if (msgEvent == null)
            return;

        ErlKVMessage msg = msgEvent.msg;
        if(msg != null)
        {
            ErlArray allData = msg.getValue("msg") as ErlArray;
            m_playerRankNum = StringKit.toInt(allData.Value[0].getValueString());
            nAddIntegrationNum = StringKit.toInt(allData.Value[1].getValueString()) - m_playerIntegrationNum;
            m_playerIntegrationNum = StringKit.toInt(allData.Value[1].getValueString());
            m_nCd = StringKit.toInt(allData.Value[2].getValueString());
            fBegingCdTime = Time.realtimeSinceStartup;
            // A cooldown above 6600 forces m_nMatch to 1; otherwise m_nMatch keeps its previous
            // value.
            if(m_nCd > 6600)
            {
                m_nMatch = 1;
            }
            m_playerWinProbabilityNum = StringKit.toInt(allData.Value[3].getValueString());

            //最近一场比赛
            ErlArray matchRoadInfor = allData.Value[4] as ErlArray;
            if(matchRoadInfor != null)
            {
                tagMatchRoadInfor matchRoad = new tagMatchRoadInfor();
                matchRoad.attackPlayerLogo = matchRoadInfor.Value[0].getValueString();
                matchRoad.attackPlayerName = matchRoadInfor.Value[1].getValueString();
                matchRoad.score = matchRoadInfor.Value[2].getValueString();
                // The passive name is at index 3 and its logo at 4, the reverse of the attacker's
                // logo-then-name order; the init handler reads the same layout.
                matchRoad.passivePlayerLogo = matchRoadInfor.Value[4].getValueString();
                matchRoad.passivePlayerName = matchRoadInfor.Value[3].getValueString();
                matchRoad.battleFieldId = matchRoadInfor.Value[5].getValueString();
                // The newest match goes to the front and the list is capped at five. With five
                // already stored, the insert makes six and RemoveAt(5) drops the oldest.
                m_ListMatchRoadInfor.Insert(0, matchRoad);
                if ( m_ListMatchRoadInfor.Count > 5)
                {
                    m_ListMatchRoadInfor.RemoveAt(5);
                }  
            }

            //全服赛预测光荣值
            m_playerForcastHonorNum = StringKit.toInt(allData.Value[5].getValueString());

            //领取奖励
            ErlList matchBox = allData.Value[6] as ErlList;
            if (matchBox != null)
            {
                // Each reward entry is a pair: an atom key "money" or "exp" with an amount, or an
                // item id with a count. A later entry of the same kind overwrites an earlier one,
                // so only the last item is kept.
                for (int j = 0; j < matchBox.Value.Length; j++)
                {
                    ErlArray array = matchBox.Value[j] as ErlArray;
                    if (array.Value[0] is ErlAtom)
                    {
                        ErlAtom atom = (ErlAtom)array.Value[0];
                        if (atom.Value.CompareTo("money") == 0)
                        {
                            n_moneyNum = StringKit.toInt(array.Value[1].getValueString());
                        }
                        else if (atom.Value.CompareTo("exp") == 0)
                        {
                            n_expNum = StringKit.toInt(array.Value[1].getValueString());
                        }
                    }
                    else
                    {
                        n_itemSid = StringKit.toInt(array.Value[0].getValueString());
                        n_itemNum = StringKit.toInt(array.Value[1].getValueString());
                    }
                }
                // bAward is only ever set true here, and only when an item arrived. Money, exp and
                // item values are copied every time, zeros included.
                MatchEntitySys matchSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
                if(n_itemSid != 0)
                {
                    matchSys.bAward = true;
                }
                matchSys.m_nMoneyNum = n_moneyNum;
                matchSys.m_nExpNum = n_expNum;
                matchSys.m_nItemSid = n_itemSid;
                matchSys.m_nItemNum = n_itemNum;


                n_moneyNum = 0;
                n_expNum = 0;
                n_itemSid = 0;
                n_itemNum = 0;
            }

            // The leaderboard is replaced as a whole, not merged.
            ErlList rankList = allData.Value[7] as ErlList;

            if (rankList != null)
            {
                m_ListRankInfor.Clear();
                for (int i = 0; i < rankList.Value.Length; i++)
                {
                    tagRankInfor rankInfor = new tagRankInfor();
                    ErlArray arry = rankList.Value[i] as ErlArray;
                    rankInfor.rankNum = StringKit.toInt(arry.Value[0].getValueString());
                    rankInfor.userName = arry.Value[1].getValueString();
                    rankInfor.integration = StringKit.toInt(arry.Value[2].getValueString());
                    m_ListRankInfor.Add(rankInfor);
                }
            }

            //刷新界面
            GameObject ladderMatchPanelObj = GuiMgr.GetSingel().GetPanelObj("LadderMatchAnchor");
            // The refresh only happens while the ladder panel is open; otherwise the new values
            // stay in the fields for the next read.
            if(ladderMatchPanelObj != null)
            {
                LadderMatchPanel panel = GuiMgr.GetComponentOnParent<LadderMatchPanel>(ladderMatchPanelObj, "LadderMatchPanel");
                panel.UpdateMainPanel();
                panel.OnRefreshBattleButton();
            }
        }
    }

    //收到发过来的LadderMatch数据
    void OnRecInitLadderMatchMsg(Connect c, object obj)
    {
        // An atom reply is a status, not data, and it returns early before the pending hub
        // callback and the reconnection handling. "jiesuan_wait" is the only atom that sets
        // m_bMatchEndCount.
        ErlKVMessage kv = obj as ErlKVMessage;
        if (kv != null)
        {
            ErlAtom atom = kv.getValue("msg") as ErlAtom;
            if (atom != null)
            {
                if (atom.Value.CompareTo("jiesuan_wait") == 0)
                {
                    m_bMatchEndCount = true;
                }
                return;
            }


            // The init payload is: [0] stage tuple (round, begin seconds, end seconds), [1] rank,
            // [2] points, [3] cooldown, [4] match state, [5] win probability, [6] forecast honor,
            // [7] recent matches, [8] leaderboard.
            ErlArray allData = kv.getValue("msg") as ErlArray;
            if (allData != null)
            {
                m_bInit = true;
                // A full snapshot clears the waiting-for-reward flag that an earlier
                // "jiesuan_wait" reply set.
                m_bMatchEndCount = false;

                ErlArray matchStage = allData.Value[0] as ErlArray;
                if (matchStage != null)
                {
                  m_nMatchRound = StringKit.toInt(matchStage.Value[0].getValueString());
                  m_nBeginSecond = StringKit.toInt(matchStage.Value[1].getValueString());
                  m_nEndSecond = StringKit.toInt(matchStage.Value[2].getValueString());

                }

                m_playerRankNum = StringKit.toInt(allData.Value[1].getValueString());
                m_playerIntegrationNum = StringKit.toInt(allData.Value[2].getValueString());
                m_nCd = StringKit.toInt(allData.Value[3].getValueString());
                // When no cooldown is reported, fBegingCdTime keeps its previous value.
                if(m_nCd > 0)
                {
                    fBegingCdTime = Time.realtimeSinceStartup;
                }
                m_nMatch = StringKit.toInt(allData.Value[4].getValueString());
                m_playerWinProbabilityNum = StringKit.toInt(allData.Value[5].getValueString());
                m_playerForcastHonorNum = StringKit.toInt(allData.Value[6].getValueString());

                //最近5场比赛
                ErlList matchRoadInfor = allData.Value[7] as ErlList;
                if (matchRoadInfor != null)
                {
                    // The snapshot replaces recent matches in server order with no cap, unlike the
                    // five-entry insert in the game-end handler.
                    m_ListMatchRoadInfor.Clear();
                    for (int i = 0; i < matchRoadInfor.Value.Length; i++)
                    {
                        tagMatchRoadInfor matchRoad = new tagMatchRoadInfor();
                        ErlArray matchInfor = matchRoadInfor.Value[i] as ErlArray;
                        matchRoad.attackPlayerLogo = matchInfor.Value[0].getValueString();
                        matchRoad.attackPlayerName = matchInfor.Value[1].getValueString();
                        matchRoad.score = matchInfor.Value[2].getValueString();
                        matchRoad.passivePlayerName = matchInfor.Value[3].getValueString();
                        matchRoad.passivePlayerLogo = matchInfor.Value[4].getValueString();
                        matchRoad.battleFieldId = matchInfor.Value[5].getValueString();
                        m_ListMatchRoadInfor.Add(matchRoad);
                    }
                }

                //排行榜
                ErlList rankList = allData.Value[8] as ErlList;
                if(rankList != null)
                {
                    m_ListRankInfor.Clear();
                    for (int i = 0; i < rankList.Value.Length; i++)
                    {
                        tagRankInfor rankInfor = new tagRankInfor();
                        ErlArray arry = rankList.Value[i] as ErlArray;
                        rankInfor.rankNum = StringKit.toInt(arry.Value[0].getValueString());
                        rankInfor.userName = arry.Value[1].getValueString();
                        rankInfor.integration = StringKit.toInt(arry.Value[2].getValueString());
                        m_ListRankInfor.Add(rankInfor);
                    }
                }
            }

            // Reached for any non-atom reply, even one whose msg is not an array, so the hub's
            // panel opens once and the callback is then dropped.
            if(clickLadderCallBack != null)
            {
                clickLadderCallBack("LadderMatchAnchor");
                clickLadderCallBack = null;
            }

            // itfReConntion is set by OnReConnection. Clearing it here means the open panel
            // rebuilds from the fresh snapshot only once.
            if(itfReConntion)
            {
                itfReConntion = false;
                BasePanel panel = GuiMgr.GetSingel().GetBasePanelOnList("LadderMatchAnchor");
                if(panel != null)
                {
                    panel.OnReConnection();
                }
            }
        }
    }

    //收到开始比赛
    void OnRecBeginLadderMatchMsg(Connect c, object obj)
    {
        // "ok" only clears the panel's waiting flag, and "level_error" also undoes the ladder
        // match type set by SendBeginLadderMatchMsg. "no_player" and "in_cd" both show error code
        // 2 and leave the match type as ladder.
        ErlKVMessage kv = obj as ErlKVMessage;
        if (kv != null)
        {
            ErlAtom atom = kv.getValue("msg") as ErlAtom;
            if (atom != null)
            {
                string type = atom.Value;
                if (string.IsNullOrEmpty(type))
                    return;

                GameObject obj2 = GuiMgr.GetSingel().GetPanelObj("LadderMatchAnchor");
                LadderMatchPanel panel = null;
                if (obj2 != null)
                {
                    panel = GuiMgr.GetComponentOnParent<LadderMatchPanel>(obj2, "LadderMatchPanel");
                }

                // The error branches below use panel without a null check, so they depend on the ladder
                // panel being open when the reply arrives.
                if (type.CompareTo("ok") == 0)
                {
                    if (panel != null)
                        panel.itfWaitingMatch = false;
                }
                else if (type.CompareTo("level_error") == 0)
                {
                    panel.OnRecBeginMatchErrorMsg(1);
                    MatchEntitySys matchSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
                    // When the match system is missing, this return skips the reset of
                    // itfClickEnterMatch.
                    if (matchSys == null)
                        return;
                    matchSys.itfMatchType = eMatchType.E_MT_NONE;
                    panel.itfClickEnterMatch = false;
                }
                else if (type.CompareTo("no_player") == 0)
                {
                    panel.OnRecBeginMatchErrorMsg(2);
                    MatchEntitySys matchSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
                    if (matchSys == null)
                        return;
                    panel.itfClickEnterMatch = false;
                }
                else if (type.CompareTo("in_cd") == 0)
                {
                    panel.OnRecBeginMatchErrorMsg(2);
                    MatchEntitySys matchSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
                    if (matchSys == null)
                        return;
                    panel.itfClickEnterMatch = false;
                }
            }
        }
    }

    public void SendLookBattleVideoMsg(string battleId)
    {
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.LADDERE_BATTLE_REVIEW);
        msg.addValue("id", new ErlString(battleId));

        //设置为阶梯赛
        MatchEntitySys matchSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
        // The match type is set to ladder before the replay request, and no request is sent
        // without a match system.
        if (matchSys == null)
            return;
        matchSys.itfMatchType = eMatchType.E_MT_LADDER;

        MsgManager.GetSingel().SendMsg(msg, OnRecLookBattleVideoMsg);
    }

    /// <summary>
    /// Any reply other than the "no_fight_report" atom is ignored here.
    /// </summary>
    void OnRecLookBattleVideoMsg(Connect c, object obj)
    {
        ErlKVMessage kv = obj as ErlKVMessage;
        if (kv != null)
        {
            ErlAtom atom = kv.getValue("msg") as ErlAtom;
            if (atom != null)
            {
                if (atom.Value.CompareTo("no_fight_report") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{714}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
            }
        }
    }

    public void SendCleanCdMsg()
    {
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.LADDERE_CLEAN_CD);
        MsgManager.GetSingel().SendMsg(msg, OnRecCleanCdMsg);
    }

    void OnRecCleanCdMsg(Connect c, object obj)
    {
        ErlKVMessage kv = obj as ErlKVMessage;
        if (kv != null)
        {
            ErlAtom atom = kv.getValue("msg") as ErlAtom;
            if (atom != null)
            {
                string type = atom.Value;
                if (string.IsNullOrEmpty(type))
                    return;

                GameObject obj2 = GuiMgr.GetSingel().GetPanelObj("LadderMatchAnchor");
                LadderMatchPanel panel = null;
                if (obj2 != null)
                {
                    panel = GuiMgr.GetComponentOnParent<LadderMatchPanel>(obj2, "LadderMatchPanel");
                }

                if (type.CompareTo("ok") == 0)
                {
                    // On success the cooldown, match state and cooldown start time are zeroed
                    // together, so the panel refresh sees no cooldown.
                    m_nCd = 0;
                    m_nMatch = 0;
                    fBegingCdTime = 0;
                    if (panel != null)
                        panel.UpdateMainPanel();
                }
                else if (type.CompareTo("rmb_not_enough") == 0)
                {
                    // These failure replies only show a one-button message box; the stored
                    // cooldown stays as it was.
                    UIMessageBox.GetSingel().Show("@{771}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                else if (type.CompareTo("no_cd") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{708}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
            }
        }
    }

    public override void OnReConnection()
    {
        // Drops recent matches and requests a new snapshot; the init handler sees itfReConntion
        // and notifies the open ladder panel.
        m_ListMatchRoadInfor.Clear();
        m_ListMatchRoadInfor.Clear();
        itfReConntion = true;
        SendInitLadderMatchMsg();
    }
}
