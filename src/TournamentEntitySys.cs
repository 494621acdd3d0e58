/*
 * Client side of the arena mode for one entity. Two request/reply pairs fill cached opponent
 * lists: a REFRESH_TOURNAMENT reply rebuilds the random list and an INIT_ENEMY_TOURNAMENT reply
 * rebuilds the enemy list, each then asking an open TournamentPanel to rebuild the matching view.
 * TournamentBeginMsg starts a match against m_MatchPlayerId, and a pushed TOURNAMENT_EVENT_MSG
 * delivers rewards that are handed to the main player's MatchEntitySys. On reconnection both lists
 * are cleared and requested again, with itfReConntion raised until a list reply arrives.
 */
using UnityEngine;
using System.Collections.Generic;

// 杯赛实体系统
public class TournamentEntitySys : BaseSystem
{
    public List<tagPlayerInfor> m_ListSoloPlayerInfor = new List<tagPlayerInfor>();	// 玩家随机列表
    public List<tagPlayerInfor> m_ListEnemyPlayerInfor = new List<tagPlayerInfor>();	// 玩家对手列表

    /// <summary>
    /// Must hold the chosen opponent's id before TournamentBeginMsg, which sends it as the id
    /// value.
    /// </summary>
    public string m_MatchPlayerId;	// 当前选中玩家ID
    /// <summary>
    /// These four fields only stage values while one reward push is parsed; OnRecGameEndMsg resets
    /// them to 0 after passing them on.
    /// </summary>
    public int n_moneyNum;			// 杯赛奖励
    public int n_expNum;
    public int n_itemSid;
    public int n_itemNum;

    public override bool InitData(uint uType, Entity entity, byte[] data)
    {
        base.InitData(uType, entity, data);
        // Destory removes this subscription using the same key and handler, so the two must stay
        // paired.
        MsgManager.GetSingel().eventSrv.SubscribeEvent(S2CMsgCMD.TOURNAMENT_EVENT_MSG, OnRecGameEndMsg);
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
        MsgManager.GetSingel().eventSrv.UnSubscribeEvent(S2CMsgCMD.TOURNAMENT_EVENT_MSG, OnRecGameEndMsg);
    }

    public List<tagPlayerInfor> itfListSoloPlayerInfor
    {
        get { return m_ListSoloPlayerInfor; }
    }

    public List<tagPlayerInfor> itfListEnemyPlayerInfor
    {
        get { return m_ListEnemyPlayerInfor; }
    }

    public void SendInitSoloPlayerMsg()
    {
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.REFRESH_TOURNAMENT);
        MsgManager.GetSingel().SendMsg(msg, OnRecInitSoloPlayerTournamentMsg);
    }

    public void SendInitEnemyPlayerMsg()
    {
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.INIT_ENEMY_TOURNAMENT);
        MsgManager.GetSingel().SendMsg(msg, OnRecInitEnemyPlayerTournamentMsg);
    }

    /// <summary>
    /// Sends the same command with the same reply handler as SendInitSoloPlayerMsg.
    /// </summary>
    public void RefreshInitMsg()
    {
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.REFRESH_TOURNAMENT);
        MsgManager.GetSingel().SendMsg(msg, OnRecInitSoloPlayerTournamentMsg);
    }

    public void TournamentBeginMsg()
    {
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.BEGIN_TOURNAMENT);
        // The message is built before the checks below; if the main player or its match system is
        // missing, nothing is sent and the match type stays unchanged.
        msg.addValue("id", new ErlString(m_MatchPlayerId));

        if (Global.GetMainPlayer() == null)
            return;

		MatchEntitySys pTournamentSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
        if (pTournamentSys == null)
            return;

        // The match type is set when the request goes out, not when a successful reply arrives.
        pTournamentSys.itfMatchType = eMatchType.E_MT_SPORTS;
        MsgManager.GetSingel().SendMsg(msg, OnRecBeginTournamentMsg);
    }

    private void OnRecGameEndMsg(tagBaseEvent baseEvent)
    {
        tagMsgEvent msgEvent = baseEvent as tagMsgEvent;
        if (msgEvent == null) return;

        ErlKVMessage msg = msgEvent.msg;
        if (msg == null) return;

		// The payload is a list of two-element arrays. An atom first element names money or exp,
		// and any other atom is ignored; a non-atom first element is an item id with its count,
		// and the last such pair wins. Example: money 500, exp 30 and item 1001 with count 2 leave
		// 500, 30, 1001 and 2.
		ErlList list = msg.getValue("msg") as ErlList;
		if (list != null)
		{
			for (int i = 0; i < list.Value.Length; i++)
			{
				ErlArray erlArray = list.Value[i] as ErlArray;
                if (erlArray.Value[0] is ErlAtom)
                {
                    ErlAtom atom = erlArray.Value[0] as ErlAtom;
                    if (atom.Value.CompareTo("money") == 0)
                    {
                        n_moneyNum = StringKit.toInt(erlArray.Value[1].getValueString());
                    }
                    else if (atom.Value.CompareTo("exp") == 0)
                    {
                        n_expNum = StringKit.toInt(erlArray.Value[1].getValueString());
                    }
                }
                else
                {
                    n_itemSid = StringKit.toInt(erlArray.Value[0].getValueString());
                    n_itemNum = StringKit.toInt(erlArray.Value[1].getValueString());
                }
			}

            // Requires a main player with a MatchEntitySys. bAward is set to true here only when
            // the item id is not 0 and is never set back to false here.
            MatchEntitySys m_tempSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;

            if (n_itemSid != 0)
            {
                m_tempSys.bAward = true;
            }
            m_tempSys.m_nMoneyNum = n_moneyNum;
            m_tempSys.m_nExpNum = n_expNum;
            m_tempSys.m_nItemSid = n_itemSid;
            m_tempSys.m_nItemNum = n_itemNum;

            // Reset so each push starts from zero; a push without an exp entry then reports 0
            // instead of the previous value.
            n_moneyNum = 0;
            n_expNum = 0;
            n_itemSid = 0;
            n_itemNum = 0;
		}
    }

    // 协议Msg解析 REFRESH_TOURNAMENT
    public void OnRecInitSoloPlayerTournamentMsg(Connect c, object obj)
    {
        ErlKVMessage msg = obj as ErlKVMessage;
        if (msg != null)
        {
			// Cleared whenever a message arrives, so a reply without a msg list leaves the cache
			// empty and the panel is not refreshed.
			m_ListSoloPlayerInfor.Clear();
			ErlList list = msg.getValue("msg") as ErlList;
			if (list != null)
			{
				for (int i = 0; i < list.Value.Length; i++)
				{
					ErlArray erlArray = list.Value[i] as ErlArray;
					tagPlayerInfor info = new tagPlayerInfor();
					// Entries are positional: id, name, head picture id, level, attack and gold,
					// with the numbers read from their text by StringKit.toInt.
					info.id = erlArray.Value[0].getValueString();
					info.playerName = erlArray.Value[1].getValueString();
					info.headPicId = StringKit.toInt(erlArray.Value[2].getValueString());
					info.level = StringKit.toInt(erlArray.Value[3].getValueString());
					info.attack = StringKit.toInt(erlArray.Value[4].getValueString());
	                info.goldNum = StringKit.toInt(erlArray.Value[5].getValueString());

					m_ListSoloPlayerInfor.Add(info);
				}

				// 设置对手列表目录
				TournamentPanel tournamentPanel = GuiMgr.GetComponentOnRoot<TournamentPanel>("TournamentPanel");
				if (tournamentPanel != null)
				{
					tournamentPanel.RestScorllViewPanel(eTournamentType.E_Tournament_SOHO);
				}
			}
        }

        // Cleared whether or not a message came, so any reply ends the reconnection state.
        if (itfReConntion)
        {
            itfReConntion = false;
        }
    }

    // 协议Msg解析 INIT_ENEMY_TOURNAMENT
    public void OnRecInitEnemyPlayerTournamentMsg(Connect c, object obj)
    {
        ErlKVMessage msg = obj as ErlKVMessage;
        if (msg != null)
        {
			// Same layout and rules as the solo reply, but this fills the enemy list and refreshes
			// the enemy view.
			m_ListEnemyPlayerInfor.Clear();
			ErlList list = msg.getValue("msg") as ErlList;
			if (list != null)
			{
				for (int i = 0; i < list.Value.Length; i++)
				{
					ErlArray erlArray = list.Value[i] as ErlArray;
					tagPlayerInfor info = new tagPlayerInfor();
					info.id = erlArray.Value[0].getValueString();
					info.playerName = erlArray.Value[1].getValueString();
					info.headPicId = StringKit.toInt(erlArray.Value[2].getValueString());
					info.level = StringKit.toInt(erlArray.Value[3].getValueString());
					info.attack = StringKit.toInt(erlArray.Value[4].getValueString());
	                info.goldNum = StringKit.toInt(erlArray.Value[5].getValueString());

					m_ListEnemyPlayerInfor.Add(info);
				}

				// 设置对手列表目录
				TournamentPanel tournamentPanel = GuiMgr.GetComponentOnRoot<TournamentPanel>("TournamentPanel");
				if (tournamentPanel != null)
				{
					tournamentPanel.RestScorllViewPanel(eTournamentType.E_Tournament_Enemy);
				}
			}
        }

        if (itfReConntion)
        {
            itfReConntion = false;
        }
    }

    // 协议Msg解析 BEGIN_TOURNAMENT 开始杯赛
    public void OnRecBeginTournamentMsg(Connect c, object obj)
    {
        ErlKVMessage msg = obj as ErlKVMessage;
        if (msg == null)
        {
            return;
        }

        // The reply's msg is a result atom, and values other than the four handled below are
        // ignored.
        string strMsg = (msg.getValue("msg") as ErlAtom).Value;
        if (strMsg == null)
        {
            return;
        }

		GameObject obj1 = GuiMgr.GetSingel().GetPanelObj("TournamentAnchor");
		TournamentPanel panel = null;
		if (obj1 != null)
		{
			panel = GuiMgr.GetComponentOnParent<TournamentPanel>(obj1, "TournamentPanel");
		}

		// The panel is null when "TournamentAnchor" is not open, and the reply is then not shown.
		if (panel == null)
		{
			return;
		}
		if (strMsg.Equals("ok"))
		{
			// On ok the vitality label shows current over maximum power, e.g. POWER 40 and
			// POWER_MAX 60 give "40/60".
			panel.m_labelVitalityNum.text = Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.POWER) + "/" + Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.POWER_MAX);
		}
        else if (strMsg.Equals("arena_power_not_enough"))
        {
            // Error atoms map to panel codes: arena_power_not_enough is 1, arena_not_in_list is 2
            // and more_three_time is 3.
            panel.OnRecBeginMatchErrorMsg(1);
            MatchEntitySys tournamenttempSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
            if (tournamenttempSys == null)
                return;
        }
        else if (strMsg.Equals("arena_not_in_list"))
        {
            panel.OnRecBeginMatchErrorMsg(2);
            MatchEntitySys tournamenttempSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
            if (tournamenttempSys == null)
                return;
        }
        else if (strMsg.Equals("more_three_time"))
        {
            panel.OnRecBeginMatchErrorMsg(3);
            MatchEntitySys tournamenttempSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
            if (tournamenttempSys == null)
                return;
        }
    }

	public override void OnReConnection()
	{
		// Both caches are emptied before the requests go out, and itfReConntion stays true until
		// the first of the two replies is handled.
		m_ListSoloPlayerInfor.Clear();
		m_ListEnemyPlayerInfor.Clear();

		itfReConntion = true;
		SendInitSoloPlayerMsg();
		SendInitEnemyPlayerMsg();
	}
}
