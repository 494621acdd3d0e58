/*
 * Keeps the client's copy of league data: season window, league and group ids, week, morning and
 * afternoon fixtures, standings, the player's own matches and guesses, and the guess panel. The
 * first load and every league, group or week switch use the same INIT_LEAGUE request with extra
 * keys added. One handler parses each of those replies and then fires whichever one-shot callbacks
 * are pending. The my-match, my-guess, guess-panel, submit and replay requests each have their own
 * reply handler, and most of those refresh the league panel when it is open. The league, group and
 * week ids kept from replies or setters are sent back with the guess requests.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Callback types for the switch requests; each one is called with no arguments after the next init
/// reply and then cleared.
/// </summary>
public delegate void OnChangeLeagueType();

public delegate void OnChangeWeekType();

public class LeagueMatchEntitySys : BaseSystem
{
    /// <summary>
    /// One-shot callbacks. Each is set by a request, invoked after the next init reply and then set
    /// to null, so a second request made before the reply replaces the first callback.
    /// </summary>
    private OnChangeLeagueType onChangeLeagueTypeCallBack = null;
    private OnChangeWeekType onChangeWeekTypeCallBack = null;
    private OnClickLadderAndLeagueCallBack clickLeagueCallBack = null;


    /// <summary>
    /// False after a "no_league" reply and true after any other init reply.
    /// </summary>
    public bool m_bInitHaveLeague = false;
    public bool m_bInit = false;
    /// <summary>
    /// Client time in whole seconds at the first init reply; while m_bInit stays true, later
    /// replies leave it unchanged.
    /// </summary>
    public int m_nRecordBeginTime = 0;
    public int m_nCountTotalTime = 200;
    
    public int m_nLeagueId = 0;

    public int m_nGroupLength = 0;
    /// <summary>
    /// Group ids from the latest full reply. It is null until one arrives, and SetLeague_GroupId
    /// indexes into it.
    /// </summary>
    public int[] m_arryGroupId = null;
    public int m_nGroupId = 0;
    public int m_nWeekId = 0;

    /// <summary>
    /// Counts of morning and afternoon fixtures. Both share m_ListLeagueBattleInfor, with morning
    /// entries first and afternoon entries after them.
    /// </summary>
    public int m_nAMTurnNum = 0;
    public int m_nAMBattleNum = 0;
    public int m_nPMBattleNum = 0;
    public List<tagLeagueBattleInfor> m_ListLeagueBattleInfor = new List<tagLeagueBattleInfor>();
	
	public string m_strAMTime = null;
    public string m_strPMTime = null;

    public int m_nPMTurnNum = 0;
    public int m_nSeasonNum = 0;

    public int m_nSeasonBeginSecond = 0;
    public int m_nSeasonEndSecond = 0;

    public int m_nAmSecond = 0;
    public int m_nPmSecond = 0;
    /// <summary>
    /// Set true by the "wait_grouping" and "wait_account" replies.
    /// </summary>
    public bool m_bMatchEndCount = false;

    public List<tagMyMatchInfor> m_ListMyMatchInfor = new List<tagMyMatchInfor>();
    public List<tagMyGuessInfor> m_ListMyGuessInfor = new List<tagMyGuessInfor>();
    /// <summary>
    /// One shared instance, overwritten field by field by the guess-panel reply rather than
    /// replaced.
    /// </summary>
    public tagGuessPanelInfor GuessPanelInfor = new tagGuessPanelInfor();
    public List<tagLeagueRankInfor> m_ListLeagueRankInfor = new List<tagLeagueRankInfor>();
 

    public override bool InitData(uint uType, Entity entity, byte[] data)
    {
        base.InitData(uType, entity, data);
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
    }

    public List<tagLeagueBattleInfor> itfListLeagueBattleInfor
    {
        get { return m_ListLeagueBattleInfor; }
    }

    public List<tagMyMatchInfor> itfListMyMatchInfor
    {
        get { return m_ListMyMatchInfor; }
    }

    public List<tagMyGuessInfor> itfListMyGuessInfor
    {
        get { return m_ListMyGuessInfor; }
    }
    public List<tagLeagueRankInfor> itfListLeagueRankInfor
    {
        get { return m_ListLeagueRankInfor; }
    }
   
    /// <summary>
    /// These setters change only the ids sent with later guess requests; the next full init reply
    /// overwrites them.
    /// </summary>
    public void SetLeagueId(int id)
    {
        m_nLeagueId = id;
    }

    public void SetLeague_GroupId(int idIndex)
    {
        // Picks a group by index: with m_arryGroupId [3, 7, 9], index 1 gives m_nGroupId 7. A full
        // init reply must have arrived first, and the index must be 0 to m_nGroupLength - 1.
        m_nGroupId = m_arryGroupId[idIndex];
    }

    public void SetWeekId(int idWeek)
    {
        m_nWeekId = idWeek;
    }

    public bool itfMatchEndCount
    {
        get 
        {
            return m_bMatchEndCount;
        }
    }

    //初始化联赛
    public void OnMatchPanelLeagueClick(OnClickLadderAndLeagueCallBack onLeagueClickCallBack)
    {
        // Stores the hub's callback; the init reply invokes it with "LeagueMatchAnchor" even when
        // there is no league.
        clickLeagueCallBack = onLeagueClickCallBack;
        SendInitLeagueMatchMsg();
    }
    //初始化联赛
    public void SendInitLeagueMatchMsg()
    {
        // A bare INIT_LEAGUE request. The switch methods send the same command with type, then
        // group, then week added, and all of them share the reply handler.
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.INIT_LEAGUE);
        MsgManager.GetSingel().SendMsg(kv, OnRecInitLeagueMatchMsg);
    }

    //联赛切换联赛种类
    public void LeagueChangeTypeMsg(int leagueId,OnChangeLeagueType callBack)
    {
        onChangeLeagueTypeCallBack = callBack;

        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.INIT_LEAGUE);
        kv.addValue("type", new ErlInt(leagueId));
        MsgManager.GetSingel().SendMsg(kv, OnRecInitLeagueMatchMsg);
    }

    //联赛切换联赛小组
    public void LeagueChangeGroupTypeMsg(int leagueId,int groupId,OnChangeLeagueType callBack)
    {
        // Uses the same callback field as the league switch, so if a league switch and a group
        // switch are both sent before a reply, only the later callback remains.
        onChangeLeagueTypeCallBack = callBack;
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.INIT_LEAGUE);
        kv.addValue("type", new ErlInt(leagueId));
        kv.addValue("group",new ErlInt(groupId));
        MsgManager.GetSingel().SendMsg(kv, OnRecInitLeagueMatchMsg);
    }

    //联赛切换联赛周
    public void LeagueChangeWeekTypeMsg(int leagueId, int groupId, int weekId,OnChangeWeekType callBack)
    {
        // The week switch has its own callback field, so it can be pending at the same time as a
        // league or group switch.
        onChangeWeekTypeCallBack = callBack;
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.INIT_LEAGUE);
        kv.addValue("type", new ErlInt(leagueId));
        kv.addValue("group", new ErlInt(groupId));
        kv.addValue("week",new ErlInt(weekId));
        MsgManager.GetSingel().SendMsg(kv, OnRecInitLeagueMatchMsg);
    }

    //接收返回联赛消息
    private void OnRecInitLeagueMatchMsg(Connect c, object obj)
    {
        ErlKVMessage kvmsg = obj as ErlKVMessage;
        if (kvmsg != null)
        {
            // Only a reply that arrives while m_bInit is false records the start time.
            if (!m_bInit)
            {
                m_nRecordBeginTime = (int)Time.realtimeSinceStartup;
            }
            m_bInit = true;
            // An atom reply is a status message, not data. Only "no_league" returns early, after
            // the hub's callback. The two wait states just set the end-count flag and fall through
            // to the callbacks below.
            if (kvmsg.getValue("msg") is ErlAtom)
            {
                if ((kvmsg.getValue("msg") as ErlAtom).Value.Equals("no_league"))
                {
                    GameObject panel = GuiMgr.GetSingel().GetPanelObj("LeagueMatchAnchor");
                    if (panel != null)
                    {
                        LeagueMatchPanel m_LeagueMatchPanel = GuiMgr.GetComponentOnParent<LeagueMatchPanel>(panel, "LeagueMatchPanel");
                        if (!itfReConntion)
                        {
                            m_LeagueMatchPanel.UpdateMainPanel(false);
                        }
                    }
                    m_bInitHaveLeague = false;
                    // The hub's click still opens the panel, which then shows the "no league" label.
                    if (clickLeagueCallBack != null)
                    {
                        clickLeagueCallBack("LeagueMatchAnchor");
                        clickLeagueCallBack = null;
                    }
                    return ;
                }
                else if ((kvmsg.getValue("msg") as ErlAtom).Value.Equals("wait_grouping"))
                {
                    m_bMatchEndCount = true;
                }
                else if ((kvmsg.getValue("msg") as ErlAtom).Value.Equals("wait_account"))
                {
                    m_bMatchEndCount = true;
                }

            }
            
            // The full payload is: [0] season begin/end seconds, [1] season number, [2] league id,
            // [3] group ids, [4] group id, [5] week id, [6] morning block, [7] afternoon block,
            // [8] standings.
            ErlArray msg = kvmsg.getValue("msg") as ErlArray;
            if (msg != null)
            {
                ErlArray season = msg.Value[0] as ErlArray;
                if (season != null)
                {
                    m_nSeasonBeginSecond = StringKit.toInt(season.Value[0].getValueString());
                    m_nSeasonEndSecond = StringKit.toInt(season.Value[1].getValueString());
                }
                m_nSeasonNum = StringKit.toInt(msg.Value[1].getValueString());

                m_nLeagueId = StringKit.toInt(msg.Value[2].getValueString());
                ErlArray group = msg.Value[3] as ErlArray;
                m_nGroupLength = group.Value.Length;
                // The group array is rebuilt on each reply, so m_nGroupLength matches the latest
                // group list.
                m_arryGroupId = new int[m_nGroupLength];
                for (int i = 0; i < group.Value.Length; ++i)
                {
                    m_arryGroupId[i] = StringKit.toInt(group.Value[i].getValueString());
                }
                m_nGroupId = StringKit.toInt(msg.Value[4].getValueString());
                m_nWeekId = StringKit.toInt(msg.Value[5].getValueString());

                // Each half-day block is a tuple of (turn number, seconds, fixture list).
                ErlArray AMBattleInfor = msg.Value[6] as ErlArray;
                m_nAMTurnNum = StringKit.toInt(AMBattleInfor.Value[0].getValueString());
                m_nAmSecond = StringKit.toInt(AMBattleInfor.Value[1].getValueString());

                ErlList AMBattle = AMBattleInfor.Value[2] as ErlList;
                m_nAMBattleNum = AMBattle.Value.Length;
                // The list is cleared only before the morning fixtures, and afternoon fixtures are
                // appended after them. With 4 morning and 3 afternoon fixtures, indices 0–3 are
                // morning and 4–6 are afternoon.
                m_ListLeagueBattleInfor.Clear();

                for (int i = 0; i < AMBattle.Value.Length; ++i)
                {
                    ErlArray AMSingleBattle = AMBattle.Value[i] as ErlArray;

                    tagLeagueBattleInfor tagBattle = new tagLeagueBattleInfor();
                    // The tuple length decides the fields. Six fields mean an unplayed fixture
                    // with a guess entry, eight mean a played one with two scores and a battle id,
                    // and four mean one player plus a round string. Any other length still adds an
                    // entry with default fields.
                    if (AMSingleBattle.Value.Length == 6)
                    {
                        tagBattle.nRoundNum = StringKit.toInt(AMSingleBattle.Value[0].getValueString());
                        tagBattle.strAttackPlayerLogo = AMSingleBattle.Value[1].getValueString();
                        tagBattle.strAttackPlayerName = AMSingleBattle.Value[2].getValueString();
                        tagBattle.strPassivePlayerLogo = AMSingleBattle.Value[3].getValueString();
                        tagBattle.strPassivePlayerName = AMSingleBattle.Value[4].getValueString();
                        tagBattle.strGuess = AMSingleBattle.Value[5].getValueString();
                        tagBattle.eBattleType = eBattleInforType.E_Battle_INFOR_UNMATCH;
                    }
                    else if (AMSingleBattle.Value.Length == 8)
                    {
                        tagBattle.nRoundNum = StringKit.toInt(AMSingleBattle.Value[0].getValueString());
                        tagBattle.strAttackPlayerLogo = AMSingleBattle.Value[1].getValueString();
                        tagBattle.strAttackPlayerName = AMSingleBattle.Value[2].getValueString();
                        tagBattle.nScore1 = StringKit.toInt(AMSingleBattle.Value[3].getValueString());
                        tagBattle.nScore2 = StringKit.toInt(AMSingleBattle.Value[4].getValueString());
                        tagBattle.strPassivePlayerLogo = AMSingleBattle.Value[5].getValueString();
                        tagBattle.strPassivePlayerName = AMSingleBattle.Value[6].getValueString();
                        tagBattle.nBattleFieldId = AMSingleBattle.Value[7].getValueString();
                        tagBattle.eBattleType = eBattleInforType.E_Battle_INFOR_MATCH;
                    }
                    else if (AMSingleBattle.Value.Length == 4)
                    {
                        tagBattle.nRoundNum = StringKit.toInt(AMSingleBattle.Value[0].getValueString());
                        tagBattle.strAttackPlayerLogo = AMSingleBattle.Value[1].getValueString();
                        tagBattle.strAttackPlayerName = AMSingleBattle.Value[2].getValueString();
                        tagBattle.strRoundNull = AMSingleBattle.Value[3].getValueString();
                        tagBattle.eBattleType = eBattleInforType.E_Battle_INFOR_ROUNDNULL;
                    }

                    m_ListLeagueBattleInfor.Add(tagBattle);
                }

                ErlArray PMBattleInfor = msg.Value[7] as ErlArray;
                m_nPMTurnNum = StringKit.toInt(PMBattleInfor.Value[0].getValueString());
                m_nPmSecond = StringKit.toInt(PMBattleInfor.Value[1].getValueString());
                ErlList PMBattle = PMBattleInfor.Value[2] as ErlList;
                m_nPMBattleNum = PMBattle.Value.Length;
                for (int i = 0; i < PMBattle.Value.Length; ++i)
                {
                    ErlArray PMSingleBattle = PMBattle.Value[i] as ErlArray;

                    tagLeagueBattleInfor tagBattle = new tagLeagueBattleInfor();
                    // Same three shapes as the morning loop.
                    if (PMSingleBattle.Value.Length == 6)
                    {
                        tagBattle.nRoundNum = StringKit.toInt(PMSingleBattle.Value[0].getValueString());
                        tagBattle.strAttackPlayerLogo = PMSingleBattle.Value[1].getValueString();
                        tagBattle.strAttackPlayerName = PMSingleBattle.Value[2].getValueString();
                        tagBattle.strPassivePlayerLogo = PMSingleBattle.Value[3].getValueString();
                        tagBattle.strPassivePlayerName = PMSingleBattle.Value[4].getValueString();
                        tagBattle.strGuess = PMSingleBattle.Value[5].getValueString();
                        tagBattle.eBattleType = eBattleInforType.E_Battle_INFOR_UNMATCH;
                    }
                    else if (PMSingleBattle.Value.Length == 8)
                    {
                        tagBattle.nRoundNum = StringKit.toInt(PMSingleBattle.Value[0].getValueString());
                        tagBattle.strAttackPlayerLogo = PMSingleBattle.Value[1].getValueString();
                        tagBattle.strAttackPlayerName = PMSingleBattle.Value[2].getValueString();
                        tagBattle.nScore1 = StringKit.toInt(PMSingleBattle.Value[3].getValueString());
                        tagBattle.nScore2 = StringKit.toInt(PMSingleBattle.Value[4].getValueString());
                        tagBattle.strPassivePlayerLogo = PMSingleBattle.Value[5].getValueString();
                        tagBattle.strPassivePlayerName = PMSingleBattle.Value[6].getValueString();
                        tagBattle.nBattleFieldId = PMSingleBattle.Value[7].getValueString();
                        tagBattle.eBattleType = eBattleInforType.E_Battle_INFOR_MATCH;
                    }
                    else if (PMSingleBattle.Value.Length == 4)
                    {
                        tagBattle.nRoundNum = StringKit.toInt(PMSingleBattle.Value[0].getValueString());
                        tagBattle.strAttackPlayerLogo = PMSingleBattle.Value[1].getValueString();
                        tagBattle.strAttackPlayerName = PMSingleBattle.Value[2].getValueString();
                        tagBattle.strRoundNull = PMSingleBattle.Value[3].getValueString();
                        tagBattle.eBattleType = eBattleInforType.E_Battle_INFOR_ROUNDNULL;
                    }

                    m_ListLeagueBattleInfor.Add(tagBattle);
                }

				// Standings are replaced only when present; each row is (name, points).
				ErlList listRank = msg.Value[8] as ErlList;
				if(listRank != null)
				{
					m_ListLeagueRankInfor.Clear();
					for (int i = 0; i < listRank.Value.Length; ++i)
					{
						tagLeagueRankInfor Rank = new tagLeagueRankInfor();
						ErlArray tupleUserRank = listRank.Value[i] as ErlArray;
						Rank.LeagueUserName = tupleUserRank.Value[0].getValueString();
						Rank.LeagueIntegration = StringKit.toInt(tupleUserRank.Value[1].getValueString());
					    
                        m_ListLeagueRankInfor.Add(Rank);
					}
				}
            }
		    // Reached both for wait-state atoms and for full replies, so both count as having a
		    // league.
		    m_bInitHaveLeague = true;
            //为对接主体回调部分
            if (clickLeagueCallBack != null)
            {
                clickLeagueCallBack("LeagueMatchAnchor");
                clickLeagueCallBack = null;
            }

            //切换回调处理
            if (onChangeLeagueTypeCallBack != null)
            {
                onChangeLeagueTypeCallBack();
                onChangeLeagueTypeCallBack = null;
            }
            //切换回调处理
            if (onChangeWeekTypeCallBack != null)
            {
                onChangeWeekTypeCallBack();
                onChangeWeekTypeCallBack = null;
            }

            // Clearing the flag here means the open panel rebuilds once per reconnection. The
            // "no_league" branch returns before this point and leaves the flag set.
            if (itfReConntion)
            {
                itfReConntion = false;

                BasePanel pGameObject = GuiMgr.GetSingel().GetBasePanelOnList("LeagueMatchAnchor");
                if (pGameObject != null)
                    pGameObject.OnReConnection();                
            }
        }
    }

    //初始化联赛战况
    public void SendInitMyMatchMsg()
    {
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.INIT_LEAGUE_MYMATCH);
        MsgManager.GetSingel().SendMsg(kv, OnRecInitLeagueMyMatchMsg);
    }

    //接收返回联赛战况消息
    private void OnRecInitLeagueMyMatchMsg(Connect c, object obj)
    {
        ErlKVMessage kvmsg = obj as ErlKVMessage;
        if (kvmsg != null)
        {
            ErlList msg = kvmsg.getValue("msg") as ErlList;
            if (msg != null)
            {
                // The list is cleared only when the reply is a list; any other reply leaves the
                // old entries and skips the panel refresh.
                m_ListMyMatchInfor.Clear();
                for (int i = 0; i < msg.Value.Length; ++i)
                {
                    ErlArray SingleMatch = msg.Value[i] as ErlArray;

                    tagMyMatchInfor tagMyMatch = new tagMyMatchInfor();
                    // Nine fields mean a played match. Two fields (league type, turn) mean a round
                    // with no match data and get placeholder values. Any other length adds an
                    // entry with defaults.
                    if (SingleMatch.Value.Length == 9)
                    {
                        tagMyMatch.nLeagueType = StringKit.toInt(SingleMatch.Value[0].getValueString());
                        tagMyMatch.nTurnNum = StringKit.toInt(SingleMatch.Value[1].getValueString());
                        tagMyMatch.strAttackPlayerLogo = SingleMatch.Value[2].getValueString();
                        tagMyMatch.strAttackPlayerName = SingleMatch.Value[3].getValueString();
                        tagMyMatch.nScore1 = StringKit.toInt(SingleMatch.Value[4].getValueString());
                        tagMyMatch.nScore2 = StringKit.toInt(SingleMatch.Value[5].getValueString());
                        tagMyMatch.strPassivePlayerLogo = SingleMatch.Value[6].getValueString();
                        tagMyMatch.strPassivePlayerName = SingleMatch.Value[7].getValueString();
                        tagMyMatch.nBattleFieldId = SingleMatch.Value[8].getValueString();
                        tagMyMatch.eBattleType = eBattleInforType.E_Battle_INFOR_MATCH;
                    }
                    else if (SingleMatch.Value.Length == 2)
                    {
                        tagMyMatch.nLeagueType = StringKit.toInt(SingleMatch.Value[0].getValueString());
                        tagMyMatch.nTurnNum = StringKit.toInt(SingleMatch.Value[1].getValueString());
                        tagMyMatch.strAttackPlayerLogo = "null";
                        tagMyMatch.strAttackPlayerName = "null";
                        tagMyMatch.nScore1 = 0;
                        tagMyMatch.nScore2 = 0;
                        tagMyMatch.strPassivePlayerLogo = "null";
                        tagMyMatch.strPassivePlayerName = "null";
                        tagMyMatch.nBattleFieldId = "0";
                        tagMyMatch.eBattleType = eBattleInforType.E_Battle_INFOR_ROUNDNULL;
                    }

                    m_ListMyMatchInfor.Add(tagMyMatch);
                }

                // The refresh only happens while the league panel is open; the list is updated
                // either way.
                GameObject panel = GuiMgr.GetSingel().GetPanelObj("LeagueMatchAnchor");
                if (panel != null)
                {
                    LeagueMatchPanel m_LeagueMatchPanel = GuiMgr.GetComponentOnParent<LeagueMatchPanel>(panel, "LeagueMatchPanel");
                    m_LeagueMatchPanel.UpdateMyMatchPanel();
                }
            }
        }
    }

    //初始化我的竞猜
    public void SendInitMyGuessMsg()
    {
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.INIT_LEAGUE_MYGUESS);
        MsgManager.GetSingel().SendMsg(kv, OnRecInitLeagueMyGuessMsg);
    }

    //接收返回我的竞猜消息
    private void OnRecInitLeagueMyGuessMsg(Connect c, object obj)
    {
        ErlKVMessage kvmsg = obj as ErlKVMessage;
        if (kvmsg != null)
        {
            ErlList msg = kvmsg.getValue("msg") as ErlList;
            if (msg != null)
            {
                m_ListMyGuessInfor.Clear();
                for (int i = 0; i < msg.Value.Length; ++i)
                {
                    ErlArray SingleGuess = msg.Value[i] as ErlArray;
                    tagMyGuessInfor tagGuess = new tagMyGuessInfor();
                    // Ten fields mean an unplayed match. Thirteen mean a played one, which adds
                    // both scores after the attacker name and an award at the end. Positions shift
                    // as a result: the passive name is index 6 in the first shape and 8 in the
                    // second.
                    if (SingleGuess.Value.Length == 10)
                    {
                        tagGuess.nLeagueType = StringKit.toInt(SingleGuess.Value[0].getValueString());
                        tagGuess.nGroupNum = StringKit.toInt(SingleGuess.Value[1].getValueString());
                        tagGuess.nTurnNum = StringKit.toInt(SingleGuess.Value[2].getValueString());
                        tagGuess.nRoundNum = StringKit.toInt(SingleGuess.Value[3].getValueString());
                        tagGuess.strBattleTime = SingleGuess.Value[4].getValueString();
                        tagGuess.strAttackPlayerName = SingleGuess.Value[5].getValueString();
                        tagGuess.strPassivePlayerName = SingleGuess.Value[6].getValueString();
                        tagGuess.strGuessTeam = SingleGuess.Value[7].getValueString();
                        tagGuess.strGuessPay = SingleGuess.Value[8].getValueString();
                        tagGuess.strGuessMoney = SingleGuess.Value[9].getValueString();
                        tagGuess.eBattleType = eBattleInforType.E_Battle_INFOR_UNMATCH;
                    }
                    else if (SingleGuess.Value.Length == 13)
                    {
                        tagGuess.nLeagueType = StringKit.toInt(SingleGuess.Value[0].getValueString());
                        tagGuess.nGroupNum = StringKit.toInt(SingleGuess.Value[1].getValueString());
                        tagGuess.nTurnNum = StringKit.toInt(SingleGuess.Value[2].getValueString());
                        tagGuess.nRoundNum = StringKit.toInt(SingleGuess.Value[3].getValueString());
                        tagGuess.strBattleTime = SingleGuess.Value[4].getValueString();
                        tagGuess.strAttackPlayerName = SingleGuess.Value[5].getValueString();
                        tagGuess.nScore1 = StringKit.toInt(SingleGuess.Value[6].getValueString());
                        tagGuess.nScore2 = StringKit.toInt(SingleGuess.Value[7].getValueString());
                        tagGuess.strPassivePlayerName = SingleGuess.Value[8].getValueString();
                        tagGuess.strGuessTeam = SingleGuess.Value[9].getValueString();
                        tagGuess.strGuessPay = SingleGuess.Value[10].getValueString();
                        tagGuess.strGuessMoney = SingleGuess.Value[11].getValueString();
                        tagGuess.strGuessAward = SingleGuess.Value[12].getValueString();
                        tagGuess.eBattleType = eBattleInforType.E_Battle_INFOR_MATCH;
                    }

                    m_ListMyGuessInfor.Add(tagGuess);
                }

                GameObject panel = GuiMgr.GetSingel().GetPanelObj("LeagueMatchAnchor");
                if (panel != null)
                {
                    LeagueMatchPanel m_LeagueMatchPanel = GuiMgr.GetComponentOnParent<LeagueMatchPanel>(panel, "LeagueMatchPanel");
                    m_LeagueMatchPanel.UpdateMyGuessPanel();
                }
            }
        }
    }

    //发送请求参与竞猜
    public void SendInitGuessPanelMsg(int turnNum, int times)
    {
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.INIT_LEAGUE_CLICK_GUESS);
        // League, group and week come from the stored ids, so they reflect the latest init reply
        // or setter call; turnNum and times come from the caller.
        kv.addValue("type",new ErlInt(m_nLeagueId));
        kv.addValue("group", new ErlInt(m_nGroupId));
        kv.addValue("week", new ErlInt(m_nWeekId));
        kv.addValue("round", new ErlInt(turnNum));
        kv.addValue("times", new ErlInt(times));
        MsgManager.GetSingel().SendMsg(kv, OnRecInitLeagueGuessPanelMsg);
    }

    //接收参与竞猜消息，显示竞猜面板
    private void OnRecInitLeagueGuessPanelMsg(Connect c, object obj)
    {
        ErlKVMessage kvmsg = obj as ErlKVMessage;
        if (kvmsg != null)
        {
            ErlArray msg = kvmsg.getValue("msg") as ErlArray;
            if (msg != null)
            {
                // The payload is attacker logo, name, level and an (attack, organize, defend)
                // tuple, then the same four for the passive player, then a (victory, peace, fail)
                // pay tuple.
                GuessPanelInfor.strAttackPlayerLogo = msg.Value[0].getValueString();
                GuessPanelInfor.strAttackPlayerName = msg.Value[1].getValueString();
                GuessPanelInfor.nAttackPlayerLevel = StringKit.toInt(msg.Value[2].getValueString());
                ErlArray pArrayAttack = msg.Value[3] as ErlArray;
                GuessPanelInfor.nAttackPlayerAttackNum = StringKit.toInt(pArrayAttack.Value[0].getValueString());
                GuessPanelInfor.nAttackPlayerOrganizeNum = StringKit.toInt(pArrayAttack.Value[1].getValueString());
                GuessPanelInfor.nAttackPlayerDefendNum = StringKit.toInt(pArrayAttack.Value[2].getValueString());
                GuessPanelInfor.strPassivePlayerLogo = msg.Value[4].getValueString();
                GuessPanelInfor.strPassivePlayerName = msg.Value[5].getValueString();
                GuessPanelInfor.nPassivePlayerLevel = StringKit.toInt(msg.Value[6].getValueString());
                ErlArray pArrayPassive = msg.Value[7] as ErlArray;
                GuessPanelInfor.nPassivePlayerAttackNum = StringKit.toInt(pArrayPassive.Value[0].getValueString());
                GuessPanelInfor.nPassivePlayerOrganizeNum = StringKit.toInt(pArrayPassive.Value[1].getValueString());
                GuessPanelInfor.nPassivePlayerDefendNum = StringKit.toInt(pArrayPassive.Value[2].getValueString());

                ErlArray GuessPay = msg.Value[8] as ErlArray;
                GuessPanelInfor.strVictoryPay = GuessPay.Value[0].getValueString();
                GuessPanelInfor.strPeacePay = GuessPay.Value[1].getValueString();
                GuessPanelInfor.strFailPay = GuessPay.Value[2].getValueString();
     

                GameObject panel = GuiMgr.GetSingel().GetPanelObj("LeagueMatchAnchor");
                if (panel != null)
                {
                    LeagueMatchPanel m_LeagueMatchPanel = GuiMgr.GetComponentOnParent<LeagueMatchPanel>(panel, "LeagueMatchPanel");
                    m_LeagueMatchPanel.UpdateGuessPanel();
                }
            }
        }
    }

    //发送请求确认竞猜
    public void SendSubmitGuessMsg(int turnNum, int times, int choose, int money)
    {
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.INIT_LEAGUE_CONFIRM_GUESS);
        // Sends the same identifying keys as SendInitGuessPanelMsg, plus the chosen option and the
        // stake.
        kv.addValue("type", new ErlInt(m_nLeagueId));
        kv.addValue("group", new ErlInt(m_nGroupId));
        kv.addValue("week", new ErlInt(m_nWeekId));
        kv.addValue("round",new ErlInt(turnNum));
        kv.addValue("times", new ErlInt(times));
        kv.addValue("choose", new ErlInt(choose));
        kv.addValue("money", new ErlInt(money));
        MsgManager.GetSingel().SendMsg(kv, OnRecSubmitGuessMsg);
    }

    //接收返回信息
    private void OnRecSubmitGuessMsg(Connect c, object obj)
    {
        ErlKVMessage kvmsg = obj as ErlKVMessage;
        // Only atom replies are handled, and an atom other than the three below gives no feedback.
        if (kvmsg != null && kvmsg.getValue("msg") is ErlAtom)
        {
            ErlAtom msg = kvmsg.getValue("msg") as ErlAtom;
            if (msg != null)
            {
                if (msg.Value.CompareTo("ok") == 0)
                {
                    //下注成功
                    UIMessageBox.GetSingel().Show("@{612}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                else if (msg.Value.CompareTo("can_not_guess") == 0)
                {
                    //不能下注
                    UIMessageBox.GetSingel().Show("@{515}@",true,null,MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                else if (msg.Value.CompareTo("money_error") == 0)
                {
                    //金额不足
                    UIMessageBox.GetSingel().Show("@{603}@",true,null,MessageBoxType.E_BUTTON_TYPE_ONE);
                    
                }
            }
        }
    }

    //查看战场录像
    //战场ID
    public void SendLookBattleVideoMsg(string battleId)
    {
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.LEAGUE_BATTLE_REVIEW);
        kv.addValue("id",new ErlString(battleId));

        // The match type is set to super league before the replay request, and no request is sent
        // without a match system.
        MatchEntitySys sys =  Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
        if (sys == null)
            return;
        sys.itfMatchType = eMatchType.E_MT_SUPERLEAGUE;
        MsgManager.GetSingel().SendMsg(kv, OnRecLookBattleVideoMsg);

    }


    //接收查看战场录像信息
    private void OnRecLookBattleVideoMsg(Connect c, object obj)
    {
        ErlKVMessage kvmsg = obj as ErlKVMessage;
        if (kvmsg != null && kvmsg.getValue("msg") is ErlAtom)
        {
            ErlAtom msg = kvmsg.getValue("msg") as ErlAtom;
            if (msg != null)
            {
                if (msg.Value.CompareTo("no_fight_report") == 0)
                {
                    //"当前战斗无录像可以观看"
                    UIMessageBox.GetSingel().Show("@{714}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
            }
        }
    }

    public override void OnReConnection()
    {
        // Keeps the stored lists and requests the league data again; the reply handler clears
        // itfReConntion and notifies the open league panel.
        itfReConntion = true;
        SendInitLeagueMatchMsg();
    }
}
