/*
 * Turns a server match report into two teams and a queue of rounds of events, then replays those
 * events one at a time. Each replayed event updates member ratings and team statistics and is
 * handed to a match panel. OnRecMatchMsg clears old state, parses the report, puts the player's
 * own team into the self slot, derives the match time and calls StarMatch. StarMatch shows a begin
 * animation; closing it sets a flag that OnTimer consumes to run DoRound on the head event. Each
 * arrival of the finish event removes that event and sets the flag again, until the queue is empty
 * and the end screen opens. JumpMatch instead drains every remaining event at once without the
 * panel; the novice-guide classes at the end are plain data holders.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
#region class tagMatchMember
/// <summary>
/// One player's state for the current match, shared between the parsed team lists and the event
/// handlers in DoEvent, which reach the owning team through teamPtr.
/// </summary>
public class tagMatchMember
{
    /// <summary>
    /// Key used by GetMember; event values carry these ids to name the acting players.
    /// </summary>
    public int nGUID; //实体ID
    public int nSid;
    public int nAbilityVal;
    public int nPhysicalStrength;
    /// <summary>
    /// Starting rating for a member created by parsing or substitution; DoEvent raises it in steps
    /// of 2, 3 or 5 and clamps it at 100.
    /// </summary>
    public int nScore = 60;
    public int nLevel;
    /// <summary>
    /// Built by the goal handler as minutes joined by "&amp;", for example two goals at minutes 12
    /// and 45 give "12'&amp;45'".
    /// </summary>
    public string strGoalTime = string.Empty;
    public int nGoalNum;
    /// <summary>
    /// Raised by a red card event and also by a second yellow card on the same member.
    /// </summary>
    public uint uRedCardNum; // 本场比赛获得的红牌数
    public uint uYellowCardNum; // 本场比赛获得的黄牌数
    public tagMatchTeam teamPtr;
    /// <summary>
    /// Grows by 2 per dribbling bonus; the bonus is only granted while this is below 20, so a
    /// member gets at most 10 dribbling bonuses per match.
    /// </summary>
    public int nAttackScore;
    /// <summary>
    /// Set to true whenever nScore changes; no code here sets it back to false.
    /// </summary>
    public bool bScoreChange = true;
    /// <summary>
    /// True while the member is on the pitch; red cards, leave events and substitutions set it to
    /// false, but the member stays in the team list.
    /// </summary>
    public bool bPlay;
    /// <summary>
    /// Card data looked up by nSid at parse time or when a substitute is created.
    /// </summary>
    public Property propertyData;
    /// <summary>
    /// Resets identity, card counts and play flag, but sets nScore to 0 rather than the field's
    /// default of 60 and leaves nGoalNum, nAttackScore, bScoreChange, teamPtr and propertyData as
    /// they were.
    /// </summary>
    public void Clear()
    {
        nGUID = 0;
        nSid = 0;
        nAbilityVal = 0;
        nPhysicalStrength = 0;
        nLevel = 0;
        nScore = 0;
        strGoalTime = string.Empty;
        uRedCardNum = 0;
        uYellowCardNum = 0;
        bPlay = false;
    }
}
#endregion
#region class tagMatchEvnet
/// <summary>
/// One parsed report event; the parser fills it, DoEvent applies it once, and the round that holds
/// it drops it when it finishes or is skipped.
/// </summary>
public class tagMatchEvnet
{
    public eMatchEventType eType = eMatchEventType.E_MET_NONE;    // 比赛事件类型
    /// <summary>
    /// For most events these are the tuple's elements after the type atom, in order, so index 0 is
    /// the tuple's second element; for substitutions the last part is flattened from a nested
    /// tuple.
    /// </summary>
    public List<int> listVall = new List<int>();                  // 比赛事件值
    /// <summary>
    /// DoEvent sets this on first use and returns early on any later call, so an event that is
    /// still at the head of its round is never counted or applied twice.
    /// </summary>
    public bool bProcessed = false;                               // 比赛事件是否已经被处理
}
#endregion
#region class tagMatchRound
/// <summary>
/// Ordered events of one round; playback always works on index 0 and the round is discarded once
/// its list is empty.
/// </summary>
public class tagMatchRound
{
    public List<tagMatchEvnet> listEvent = new List<tagMatchEvnet>();
}
#endregion
#region class tagMatchTeam
/// <summary>
/// Per-team data from the report plus running statistics that DoEvent raises through each member's
/// teamPtr as events replay.
/// </summary>
public class tagMatchTeam
{
    public int nPlayerId;                           // 角色ID
    public string strName = string.Empty;           // 角色名字
    public int nLogo;                               // 比赛时显示的队形图标
    public int nLineUpId;                           // 阵形ID
    public int nCoachId;                            // 教练ID
    /// <summary>
    /// These three totals come from an optional triple in the report and stay 0 when the triple is
    /// absent.
    /// </summary>
    public int nAttackVal;                          // 总攻击值
    public int nOrganizationVal;                    // 总组织力
    public int nDefendVal;                          // 总防守值
    public List<int> listTacticsId = new List<int>();// 战术ID列表
    /// <summary>
    /// Holds the starting members from the report and any substitutes appended later; replaced
    /// members remain with bPlay set to false.
    /// </summary>
    public List<tagMatchMember> listMember = new List<tagMatchMember>();
    public int nGoalNum;                            // 队伍进球数
    public int nShotNum;                            // 射门数
    public int nShotsNum;                           // 射正次数
    public int nShotOut;                            // 未中门次数
    public int nStealsNum;                          // 抢断数
    public int nFoulNum;                            // 犯规数
    public int nYellowCardNum;                      // 黄牌数
    public int nRedCardNum;                         // 红牌数
    public int nPassNum;                            // 传球数
    /// <summary>
    /// Copied straight from possession events rather than computed from other counters.
    /// </summary>
    public int nPossessionPercent;                  // 控球率
    public int nFreekickNum;                        // 任意球数
    public int nPassDamageNum;                      // Pass命中次数
}
#endregion
public class MatchEntitySys : BaseSystem
{
    #region
    /// <summary>
    /// Id on the main player's event service whose handler removes the finished event and schedules
    /// the next playback step.
    /// </summary>
    private const int FINISH_MATCH_EVENT = 9;
    /// <summary>
    /// Id on the main player's event service that can start playback in the football-road mode when
    /// no mode is set.
    /// </summary>
    private const int FOOTBALL_MATCH_EVENT = 10;
    private eMatchType m_eMatchType;
    #region member
    /// <summary>
    /// After parsing, this is the team whose name matches the main player's name; itfTeamEnemy
    /// holds the other one.
    /// </summary>
    private tagMatchTeam m_teamSelf;
    public tagMatchTeam itfTeamSelf { get { return m_teamSelf; } }
    private tagMatchTeam m_teamEnemy;
    public tagMatchTeam itfTeamEnemy { get { return m_teamEnemy; } }
    #endregion
    private eMatchStates m_eMatchStates;
    public eMatchStates itfMatchStates { get { return m_eMatchStates; } set { m_eMatchStates = value; } }
    /// <summary>
    /// Queue of rounds consumed from the front; null until a report with a "report" list is parsed,
    /// and set back to null by Clear.
    /// </summary>
    private List<tagMatchRound> m_listRound;
    /// <summary>
    /// Makes the first DoRound after StarMatch play the start sounds; StarMatch sets it back to
    /// true for each new match.
    /// </summary>
    private bool m_bDoRoundFrist = true;
    /// <summary>
    /// Counted events times 1.6, for example 50 counted events give 80.
    /// </summary>
    private float m_fMatchAllTime;          // 比赛总时长
    public float itfMatchAllTime { get { return m_fMatchAllTime; } }
    /// <summary>
    /// Total time divided by 90, for example 80 / 90 ≈ 0.889; the goal-minute formula divides by it
    /// to scale back to a 90-minute clock.
    /// </summary>
    private float m_fAddationMatchPercent;  // 附加时间占有比
    public float itfAddationMatchPercent { get { return m_fAddationMatchPercent; } }
    /// <summary>
    /// Request for OnTimer to run DoRound; set when the begin animation closes and on each finish
    /// event, so rounds advance from the timer rather than inside those callbacks.
    /// </summary>
    private bool m_bNeedDoRound = false;
    /// <summary>
    /// Starts at half the round count, with integer division so 9 rounds give 4, and DoRound lowers
    /// it by one per emptied round without going below 0; JumpMatch never lowers it.
    /// </summary>
    private int m_nIntermissionNum;                 // 中场休息在母set中的位置
    /// <summary>
    /// Counts every event DoEvent accepts, including ones of type none, possession and capability;
    /// the goal handler turns it into a match minute.
    /// </summary>
    private int m_nDoEventNum = 0;                  // 已经处理的事件数量
    /// <summary>
    /// These reward fields are only reset here by Clear; nothing in this class sets them to other
    /// values.
    /// </summary>
    public bool bAward = false;                     // 是否已经提交领奖
    public int m_nMoneyNum = 0;                     // 奖励的金钱数量
    public int m_nExpNum = 0;                       // 奖励的球员经验数量
    public int m_nItemSid = 0;                      // 奖励的物品ID序号
    public int m_nItemNum = 0;                      // 奖励的物品数量
    #endregion
    public MatchEntitySys()
    {}
    public eMatchType itfMatchType { get { return m_eMatchType; } set { m_eMatchType = value; } }

    /// <summary>
    /// Subscribes the two main-player events only if a main player exists at this point, and always
    /// subscribes the server match message; Destory undoes the same three subscriptions.
    /// </summary>
    public override bool InitData(uint uType, Entity entity, byte[] data)
    {
        base.InitData(uType, entity, data);
        if(Global.GetMainPlayer() != null)
        {
            Global.GetMainPlayer().eventSrv.SubscribeEvent(FINISH_MATCH_EVENT, OnFinishMatchEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent(FOOTBALL_MATCH_EVENT, OnFootBallMatch);
        }
        MsgManager.GetSingel().eventSrv.SubscribeEvent(S2CMsgCMD.MATCH, OnRecMatchMsg);
        return true;
		
    }

    public override void BackInit()
    {
    }

    /// <summary>
    /// The flag is cleared before DoRound runs, so a new request raised while DoRound is working is
    /// kept for the next tick instead of being wiped.
    /// </summary>
    public override void OnTimer(float fdeltaTime)
    {
        if (m_bNeedDoRound)
        {
            m_bNeedDoRound = false;
            // Only on the first step of a match: stops looping sounds, plays the two start cues
            // once and starts the looping match background.
            if (m_bDoRoundFrist)
            {
                AudioManager.GetSingel().StopAllLoopSound();
                AudioManager.GetSingel().PlaySound("start_saozi", false);
                AudioManager.GetSingel().PlaySound("go", false);
                AudioManager.GetSingel().PlaySound("matchbg", true);
                m_bDoRoundFrist = false;
            }
            DoRound();
        }
    }

    /// <summary>
    /// Removes the subscriptions made in InitData and resets the extra-time ratio; other match
    /// state is left to Clear.
    /// </summary>
    public override void Destory()
    {
        if (Global.GetMainPlayer() != null)
        {
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent(FINISH_MATCH_EVENT, OnFinishMatchEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent(FOOTBALL_MATCH_EVENT, OnFootBallMatch);
        }
        MsgManager.GetSingel().eventSrv.UnSubscribeEvent(S2CMsgCMD.MATCH, OnRecMatchMsg); 
        m_fAddationMatchPercent = 0;
    }

    /// <summary>
    /// Parses a full report and starts playback. Clear runs first, so even a message that is not a
    /// match message event leaves no old match behind. In the report list, elements 0 and 1 are
    /// teams and every later element is a list of rounds.
    /// </summary>
    public void OnRecMatchMsg(tagBaseEvent baseEvent)
    {
        Clear();
        // Counts parsed events other than possession and capability ones; it alone sets the match
        // length.
        int nEventNum = 0;
        tagMsgEvent rev_event = baseEvent as tagMsgEvent;
        if (rev_event == null)
        {
            return;
        }
        ErlKVMessage revMsg = rev_event.msg;
        if (revMsg != null)
        {
            ErlList pro_list = revMsg.getValue("report") as ErlList;
            if (pro_list != null)
            {
                m_listRound = new List<tagMatchRound>();
                for (int i = 0; i != pro_list.Value.Length; i++)
                {
                    // The first two report elements are team tuples; index 0 becomes self and
                    // index 1 enemy before the name check further down.
                    if (i == 0 || i == 1)
                    {
                        tagMatchTeam matchTeam = new tagMatchTeam();
                        if (i == 0)
                        {
                            m_teamSelf = matchTeam;
                        }
                        else if (i == 1)
                        {
                            m_teamEnemy = matchTeam;
                        }
                        // Team fields are read by position with the cursor n: id, name, logo, an
                        // optional attack/organisation/defence triple, line-up, tactics, coach and
                        // member list.
                        ErlList retTeamPro = pro_list.Value[i] as ErlList;
                        if (retTeamPro != null)
                        {
                            int n = 0;
                            matchTeam.nPlayerId = StringKit.toInt(retTeamPro.Value[n++].getValueString());
                            ErlType nameValue = retTeamPro.Value[n++];
                            // A name value with tag 98 is treated as a numeric id and resolved
                            // through the duplicate property loader; any other value is used as
                            // the name text directly.
                            if (nameValue.isTag(98))
                            {
                                int nNameId = StringKit.toInt(nameValue.getValueString());
                                matchTeam.strName = DataManager.GetSingel().itfMatchDuplicatePropertyLoader.GetName(nNameId);
                            }
                            else
                            {
                                matchTeam.strName = nameValue.getValueString();
                            }
                            matchTeam.nLogo = StringKit.toInt(retTeamPro.Value[n++].getValueString());
                            // When the element here is not a tuple, n is stepped back so the same
                            // element is read again as the line-up id; for example, with no
                            // triple, element 3 becomes the line-up.
                            ErlArray atkDefStrVals = retTeamPro.Value[n++] as ErlArray;
                            if (atkDefStrVals != null)
                            {
                                matchTeam.nAttackVal = StringKit.toInt(atkDefStrVals.Value[0].getValueString());
                                matchTeam.nOrganizationVal = StringKit.toInt(atkDefStrVals.Value[1].getValueString());
                                matchTeam.nDefendVal = StringKit.toInt(atkDefStrVals.Value[2].getValueString());
                            }
                            else
                            {
                                n--;
                            }
                            matchTeam.nLineUpId = StringKit.toInt(retTeamPro.Value[n++].getValueString());
                            // A non-tuple tactics element is skipped, but the cursor has already
                            // moved past it.
                            ErlArray tacticsArray = retTeamPro.Value[n++] as ErlArray;
                            if (tacticsArray != null)
                            {
                                for (int m = 0; m != tacticsArray.Value.Length; m++)
                                {
                                    matchTeam.listTacticsId.Add(StringKit.toInt(tacticsArray.Value[m].getValueString()));
                                }
                            }
                            matchTeam.nCoachId = StringKit.toInt(retTeamPro.Value[n++].getValueString());
                            // Each member tuple is [guid, sid, ability, level]; entries that are
                            // not tuples are skipped, and new members start on the pitch with the
                            // default rating of 60.
                            ErlList member_list = retTeamPro.Value[n++] as ErlList;
                            if (member_list != null)
                            {
                                for (int j = 0; j != member_list.Value.Length; j++)
                                {
                                    ErlArray member = member_list.Value[j] as ErlArray;
                                    if (member != null)
                                    {
                                        tagMatchMember tMatchMember = new tagMatchMember();
                                        tMatchMember.nGUID = StringKit.toInt(member.Value[0].getValueString());
                                        tMatchMember.nSid = StringKit.toInt(member.Value[1].getValueString());
                                        tMatchMember.nAbilityVal = StringKit.toInt(member.Value[2].getValueString());
                                        tMatchMember.nLevel = StringKit.toInt(member.Value[3].getValueString());
                                        tMatchMember.teamPtr = matchTeam;
                                        tMatchMember.bPlay = true;
                                        tMatchMember.propertyData = DataManager.GetSingel().itfPlayerCardsPropertyLoader.GetProperty(tMatchMember.nSid);
                                        matchTeam.listMember.Add(tMatchMember);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Both loops walk backwards, so each round list and each event list is
                        // stored in reverse of its order in the message; rounds from several such
                        // elements are appended one element after another.
                        ErlList retRoundEventList = pro_list.Value[i] as ErlList;
                        if (retRoundEventList != null)
                        {
                            for (int j = retRoundEventList.Value.Length - 1; j >= 0; j--)
                            {
                                tagMatchRound tMatchRound = new tagMatchRound();
                                if (tMatchRound != null)
                                {
                                    ErlList ret_one_round = retRoundEventList.Value[j] as ErlList;
                                    if (ret_one_round != null)
                                    {
                                        for (int k = ret_one_round.Value.Length - 1; k >= 0; k--)
                                        {
                                            ErlArray array = ret_one_round.Value[k] as ErlArray;
                                            if (array != null)
                                            {
                                                // A tuple whose first element is not an atom is
                                                // dropped silently; the atom text picks the event
                                                // type.
                                                ErlAtom atom = array.Value[0] as ErlAtom;
                                                if (atom != null)
                                                {
                                                    tagMatchEvnet tMatchEvent = new tagMatchEvnet();
                                                    // 设置比赛事件类型
                                                    if (atom.Value.CompareTo("get") == 0)
                                                    {
                                                        tMatchEvent.eType = eMatchEventType.E_MET_DRIBBLING;
                                                    }
                                                    else if (atom.Value.CompareTo("b_breakthrough") == 0)
                                                    {
                                                        tMatchEvent.eType = eMatchEventType.E_MET_BREAKTHROUGH;
                                                    }
                                                    else if (atom.Value.CompareTo("b_broken") == 0)
                                                    {
                                                        tMatchEvent.eType = eMatchEventType.E_MET_DRIBBLINGDESTRUCTION;
                                                    }
                                                    else if (atom.Value.CompareTo("y_card") == 0)
                                                    {
                                                        tMatchEvent.eType = eMatchEventType.E_MET_YELLOWCARD;
                                                    }
                                                    else if (atom.Value.CompareTo("r_card") == 0)
                                                    {
                                                        tMatchEvent.eType = eMatchEventType.E_MET_REDCARD;
                                                    }
                                                    else if (atom.Value.CompareTo("warn") == 0)
                                                    {
                                                        tMatchEvent.eType = eMatchEventType.E_MET_WARNING;
                                                    }
                                                    else if (atom.Value.CompareTo("b_cut") == 0)
                                                    {
                                                        tMatchEvent.eType = eMatchEventType.E_MET_INTERCEPT;
                                                    }
                                                    else if (atom.Value.CompareTo("b_grab") == 0)
                                                    {
                                                        tMatchEvent.eType = eMatchEventType.E_MET_STEALS;
                                                    }
                                                    else if (atom.Value.CompareTo("b_hurt") == 0)
                                                    {
                                                        tMatchEvent.eType = eMatchEventType.E_MET_INJURIES;
                                                    }
                                                    else if (atom.Value.CompareTo("b_pass") == 0)
                                                    {
                                                        tMatchEvent.eType = eMatchEventType.E_MET_PASS;
                                                    }
                                                    else if (atom.Value.CompareTo("s_break") == 0)
                                                    {
                                                        tMatchEvent.eType = eMatchEventType.E_MET_DESTRUCTIONSHOT;
                                                    }
                                                    else if (atom.Value.CompareTo("s_catch") == 0)
                                                    {
                                                        tMatchEvent.eType = eMatchEventType.E_MET_GETSHOT;
                                                    }
                                                    else if (atom.Value.CompareTo("s_outside") == 0)
                                                    {
                                                        tMatchEvent.eType = eMatchEventType.E_MET_OUTSHOT;
                                                    }
                                                    else if (atom.Value.CompareTo("shoot") == 0)
                                                    {
                                                        tMatchEvent.eType = eMatchEventType.E_MET_SHOOTINGSUCCESS;
                                                    }
                                                    else if (atom.Value.CompareTo("ability") == 0)
                                                    {
                                                        tMatchEvent.eType = eMatchEventType.E_MET_USESKILL;
                                                    }
                                                    else if (atom.Value.CompareTo("s_penalties") == 0)
                                                    {
                                                        tMatchEvent.eType = eMatchEventType.E_MET_PENALTIES;
                                                    }
                                                    else if (atom.Value.CompareTo("s_free") == 0)
                                                    {
                                                        tMatchEvent.eType = eMatchEventType.E_MET_FREEKICK;
                                                    }
                                                    else if (atom.Value.CompareTo("s_corner") == 0)
                                                    {
                                                        tMatchEvent.eType = eMatchEventType.E_MET_CORNERKICK;
                                                    }
                                                    else if (atom.Value.CompareTo("change") == 0)
                                                    {
                                                        tMatchEvent.eType = eMatchEventType.E_MET_SUBSTITUTION;
                                                    }
                                                    else if (atom.Value.CompareTo("leave") == 0)
                                                    {
                                                        tMatchEvent.eType = eMatchEventType.E_MET_LEAVE;
                                                    }
                                                    else if (atom.Value.CompareTo("c_goalkeeper") == 0)
                                                    {
                                                        tMatchEvent.eType = eMatchEventType.E_MET_CHANGEGOALKEEPER;
                                                    }
                                                    else if (atom.Value.CompareTo("capability") == 0)
                                                    {
                                                        tMatchEvent.eType = eMatchEventType.E_MET_CAPABILITY;
                                                    }
                                                    else if (atom.Value.CompareTo("ball_control_num") == 0)
                                                    {
                                                        tMatchEvent.eType = eMatchEventType.E_MET_POSSESSION;
                                                    }
                                                    else if (atom.Value.CompareTo("penalty_kick") == 0)
                                                    {
                                                        tMatchEvent.eType = eMatchEventType.E_MET_PENALTY;
                                                    }
                                                    else
                                                    {
                                                        // An unknown atom is logged and the event keeps type
                                                        // none, but it is still filled, counted in nEventNum
                                                        // and added to the round.
                                                        NGUIDebug.Log("erro: 未知比赛事件类型 =" + atom.Value);
                                                    }
                                                    // 动作事件获得列表数据
                                                    if (atom.Value.CompareTo("change") == 0)
                                                    {
                                                        int eValue = StringKit.toInt(array.Value[1].getValueString());
                                                        tMatchEvent.listVall.Add(eValue);
                                                        eValue = StringKit.toInt(array.Value[2].getValueString());
                                                        tMatchEvent.listVall.Add(eValue);
                                                        ErlArray chgArray = array.Value[3] as ErlArray;
                                                        if (chgArray != null)
                                                        {
                                                            for (int m = 0; m != chgArray.Value.Length; m++)
                                                            {
                                                                tMatchEvent.listVall.Add(StringKit.toInt(chgArray.Value[m].getValueString()));
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Every element after the atom is converted to an
                                                        // int in order; an empty tuple tail gives an empty
                                                        // value list.
                                                        for (int x = 1; x != array.Value.Length; x++)
                                                        {
                                                            int eValue = StringKit.toInt(array.Value[x].getValueString());
                                                            tMatchEvent.listVall.Add(eValue);
                                                        }
                                                    }

                                                    // Possession and capability updates do not lengthen
                                                    // the match clock; every other parsed event,
                                                    // including unknown ones, adds to it.
                                                    if (atom.Value.CompareTo("ball_control_num") != 0 && atom.Value.CompareTo("capability") != 0)
                                                    {
                                                        ++nEventNum;
                                                    }
                                                    // The event is stored even when its type stayed
                                                    // none.
                                                    tMatchRound.listEvent.Add(tMatchEvent);
                                                }
                                            }
                                        }

                                        
                                    }
                                    // 保存回合事件
                                    m_listRound.Add(tMatchRound);
                                }
                            }
                        }
                    }
                }
            }
        }

        // 设置self 和 enemy
        if (m_teamSelf.strName.CompareTo(Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.NAME)) != 0)
        {
            tagMatchTeam temp = m_teamSelf;
            m_teamSelf = m_teamEnemy;
            m_teamEnemy = temp;
        }

        // 中场休息位置
        m_nIntermissionNum = m_listRound.Count / 2;
        // 计算比赛附加时间
        float fMatchTime = nEventNum * 1.6f;
        m_fAddationMatchPercent = fMatchTime / 90f;
        // 设置比赛总时间
        m_fMatchAllTime = fMatchTime;

        // 开始比赛
        StarMatch();
    }

    #region 数据接口
    // 清理比赛数据
    public void Clear()
    {
        m_teamSelf = null;
        m_teamEnemy = null;
        m_eMatchStates = eMatchStates.E_MS_NONE;

        m_listRound = null;
        m_bNeedDoRound = false;
        m_nIntermissionNum = 0;
        m_nMoneyNum = 0;
        m_nExpNum = 0;
        bAward = false;
        m_nItemSid = 0;
        m_nItemNum = 0;
        m_nDoEventNum = 0;
    }
    /// <summary>
    /// 按照实体的ID查找 member
    /// </summary>
    /// <param name="nID"></param>
    /// <returns></returns>
    public tagMatchMember GetMember(int nID)
    {
        if (m_teamSelf != null && m_teamEnemy != null)
        {
            foreach (tagMatchMember condPair in m_teamSelf.listMember)
            {
                if (condPair.nGUID == nID)
                {
                    return condPair;
                }
            }

            foreach (tagMatchMember condPair in m_teamEnemy.listMember)
            {
                if (condPair.nGUID == nID)
                {
                    return condPair;
                }
            }
        }

        return null;
    }
    /// <summary>
    /// 离开 球场，设置 队员离开标志
    /// </summary>
    /// <param name="nID"></param>
    public void LeaveMember(int nID)
    {
        tagMatchMember condMember = GetMember(nID);
        if (condMember != null)
        {
            condMember.bPlay = false;
        }
    }
    #endregion

    #region 事件处理方法
    /// <summary>
    /// Removes the event by reference from the first round only; an event held by a later round is
    /// left in place.
    /// </summary>
    public void DestoryEvent(tagMatchEvnet matchEvent)
    {
        if (m_listRound == null)
        {
            return;
        }
		
        int num = m_listRound.Count;
        if(num == 0)
        {
            return;
        }
        tagMatchRound curRound = m_listRound[0];
        if (curRound != null && curRound.listEvent != null)
        {
            curRound.listEvent.Remove(matchEvent);
        }
    }
    /// <summary>
    /// 比赛逻辑的处理
    /// </summary>
    public void DoRound()
    {
        if (m_listRound == null)
        {
            return;
        }

        int num = m_listRound.Count;
        if (num == 0)
        {
            m_eMatchStates = eMatchStates.E_MS_END;
            AudioManager.GetSingel().StopAllSound();
            AudioManager.GetSingel().PlaySound("BGM1", true);
            // 打开比赛结束界面
            GuiMgr.GetSingel().ShowPanelObj("GameEndAnchor", true);
            GuiMgr.GetSingel().ShowPanelObj("MatchAnchor", false, true);
            return;
        }

        tagMatchRound curRound = m_listRound[0];
        if (curRound != null && curRound.listEvent != null)
        {
            int eventNum = curRound.listEvent.Count;
            if (eventNum <= 0)
            {
                m_listRound.Remove(curRound);
                // The guard keeps the counter from going below 0 after the midpoint has passed.
                if(m_nIntermissionNum > 0)
                {
                    --m_nIntermissionNum;
                }
                DoRound();
            }
            else
            {
                // If this head event was already processed, DoEvent returns without sending
                // anything to the panel.
                DoEvent(curRound.listEvent[0], true);
            }
        }
    }
    /// <summary>
    /// 比赛事件的处理
    /// </summary>
    /// <param name="matchEvent"></param>
    /// <param name="bSendToPanel">该事件是否需要 调用发送到面板消息接口</param>
    public void DoEvent(tagMatchEvnet matchEvent, bool bSendToPanel)
    {
        if (matchEvent != null)
        {
            if (!matchEvent.bProcessed)
            {
                matchEvent.bProcessed = true;
            }
            else
            {
                return;
            }
            
            // Counted before the type check, so events of type none also move the goal-minute
            // clock.
            ++m_nDoEventNum;
            // 设置相应数据
            if (matchEvent.eType == eMatchEventType.E_MET_NONE)
            {
                // Type none returns here, before the panel step, so such an event is never
                // forwarded.
                NGUIDebug.Log("MatchEventType == eMatchEventType.E_MET_NONE");
                return;
            }
            else if (matchEvent.eType == eMatchEventType.E_MET_DRIBBLING)
            {
                // 增加球员勇猛点
                tagMatchMember member = GetMember(matchEvent.listVall[1]);
                if (member != null)
                {
                    if (member.nAttackScore < 20 && member.nScore < 100)
                    {
                        member.nScore += 2;
                        if (member.nScore > 100)
                        {
                            member.nScore = 100;
                        }
                        member.nAttackScore += 2;
                        member.bScoreChange = true;
                    }
                }
            }
            else if (matchEvent.eType == eMatchEventType.E_MET_BREAKTHROUGH)
            {
                tagMatchMember member = GetMember(matchEvent.listVall[2]);
                if (member != null)
                {
                    if (member.nScore < 100)
                    {
                        member.nScore += 3;
                        if (member.nScore > 100)
                        {
                            member.nScore = 100;
                        }
                        member.bScoreChange = true;
                    }
                }
                member = GetMember(matchEvent.listVall[3]);
                if (member != null)
                {
                    if (member.nScore < 100)
                    {
                        member.nScore += 3;
                        if (member.nScore > 100)
                        {
                            member.nScore = 100;
                        }
                        member.bScoreChange = true;
                    }
                }
            }
            else if (matchEvent.eType == eMatchEventType.E_MET_DRIBBLINGDESTRUCTION)
            {
                tagMatchMember member = GetMember(matchEvent.listVall[2]);
                if (member != null)
                {
                    member.teamPtr.nStealsNum++;
                    member = GetMember(matchEvent.listVall[2]);
                    if (member != null)
                    {
                        if (member.nScore < 100)
                        {
                            member.nScore += 3;
                            if (member.nScore > 100)
                            {
                                member.nScore = 100;
                            }
                            member.bScoreChange = true;
                        }
                    }
                }
            }
            else if (matchEvent.eType == eMatchEventType.E_MET_YELLOWCARD)
            {
                tagMatchMember member = GetMember(matchEvent.listVall[1]);
                if (member != null)
                {
                    member.teamPtr.nYellowCardNum++;
                    member.uYellowCardNum++;
                    if (member.uYellowCardNum >= 2)
                    {
                        member.teamPtr.nRedCardNum++;
                        member.uRedCardNum++;
                    }
                }
            }
            else if (matchEvent.eType == eMatchEventType.E_MET_REDCARD)
            {
                tagMatchMember member = GetMember(matchEvent.listVall[1]);
                if (member != null)
                {
                    member.teamPtr.nRedCardNum++;
                    member.uRedCardNum++;
                    member.bPlay = false;
                }
            }
            else if (matchEvent.eType == eMatchEventType.E_MET_WARNING)
            {
            }
            else if (matchEvent.eType == eMatchEventType.E_MET_INTERCEPT)
            {
                tagMatchMember member = GetMember(matchEvent.listVall[2]);
                if (member != null)
                {
                    member.teamPtr.nStealsNum++;
                    member = GetMember(matchEvent.listVall[2]);
                    if (member != null)
                    {
                        if (member.nScore < 100)
                        {
                            member.nScore += 3;
                            if (member.nScore > 100)
                            {
                                member.nScore = 100;
                            }
                            member.bScoreChange = true;
                        }
                    }
                }
            }
            else if (matchEvent.eType == eMatchEventType.E_MET_STEALS)
            {
                tagMatchMember member = GetMember(matchEvent.listVall[2]);
                if (member != null)
                {
                    member.teamPtr.nStealsNum++;
                    member = GetMember(matchEvent.listVall[2]);
                    if (member != null)
                    {
                        if (member.nScore < 100)
                        {
                            member.nScore += 3;
                            if (member.nScore > 100)
                            {
                                member.nScore = 100;
                            }
                            member.bScoreChange = true;
                        }
                    }
                }
            }
            else if (matchEvent.eType == eMatchEventType.E_MET_INJURIES)
            {
            }
            else if (matchEvent.eType == eMatchEventType.E_MET_PASS)
            {
                tagMatchMember member = GetMember(matchEvent.listVall[1]);
                if (member != null)
                {
                    member.teamPtr.nPassNum++;
                }
            }
            else if (matchEvent.eType == eMatchEventType.E_MET_DESTRUCTIONSHOT)
            {
                tagMatchMember member = GetMember(matchEvent.listVall[1]);
                if (member != null)
                {
                    member.teamPtr.nShotNum++;
                    member = GetMember(matchEvent.listVall[2]);
                    if (member != null)
                    {
                        if (member.nScore < 100)
                        {
                            member.nScore += 3;
                            if (member.nScore > 100)
                            {
                                member.nScore = 100;
                            }
                            member.bScoreChange = true;
                        }
                    }
                }
            }
            else if (matchEvent.eType == eMatchEventType.E_MET_GETSHOT)
            {
                tagMatchMember member = GetMember(matchEvent.listVall[1]);
                if (member != null)
                {
                    member.teamPtr.nShotNum++;
                    member.teamPtr.nShotsNum++;
                    member = GetMember(matchEvent.listVall[2]);
                    if (member != null)
                    {
                        if (member.nScore < 100)
                        {
                            member.nScore += 3;
                            if (member.nScore > 100)
                            {
                                member.nScore = 100;
                            }
                            member.bScoreChange = true;
                        }
                    }
                }
            }
            else if (matchEvent.eType == eMatchEventType.E_MET_OUTSHOT)
            {
                tagMatchMember member = GetMember(matchEvent.listVall[1]);
                if (member != null)
                {
                    member.teamPtr.nShotNum++;
                    member.teamPtr.nShotOut++;
                }
            }
            else if (matchEvent.eType == eMatchEventType.E_MET_SHOOTINGSUCCESS)
            {
                tagMatchMember member = GetMember(matchEvent.listVall[1]);
                if (member != null)
                {
                    member.teamPtr.nShotNum++;
                    member.teamPtr.nShotsNum++;
                    member.teamPtr.nGoalNum++;
                    member.nGoalNum++;
                    if (member.nScore < 100)
                    {
                        member.nScore += 5;
                        if (member.nScore > 100)
                        {
                            member.nScore = 100;
                        }
                        member.bScoreChange = true;
                    }

                    tagMatchMember assistMember = GetMember(matchEvent.listVall[2]);

                    if (assistMember != null)
                    {
                        if (assistMember.nScore < 100)
                        {
                            assistMember.nScore += 3;
                            if (assistMember.nScore > 100)
                            {
                                assistMember.nScore = 100;
                            }
                            assistMember.bScoreChange = true;
                        }
                    }

                    // Maps processed events onto a 90-minute clock: count × 1.6 ÷ (total ÷ 90)
                    // gives minutes, then × 60 and ÷ 60 again. For example, with a total of 80 and
                    // a goal on the 25th processed event: 25 × 1.6 = 40, 40 ÷ 0.889 = 45, giving
                    // "45'".
                    float fMatchTime = m_nDoEventNum * 1.6f;
                    fMatchTime = fMatchTime / itfAddationMatchPercent * 60;// 转换为秒
                    int nMinute = (int)(fMatchTime / 60);
                    // The first goal is written without a separator; later goals are appended
                    // after "&".
                    if (string.IsNullOrEmpty(member.strGoalTime))
                    {
                        member.strGoalTime = member.strGoalTime + nMinute + "'";
                    }
                    else
                    {
                        member.strGoalTime = member.strGoalTime + "&" + nMinute + "'";
                    }
                }
            }
            else if (matchEvent.eType == eMatchEventType.E_MET_USESKILL)
            {
            }
            else if (matchEvent.eType == eMatchEventType.E_MET_PENALTIES)
            {
                tagMatchMember member = GetMember(matchEvent.listVall[1]);
                if (member != null)
                {
                    member.teamPtr.nFoulNum++;
                }
            }
            else if (matchEvent.eType == eMatchEventType.E_MET_FREEKICK)
            {
                tagMatchMember member = GetMember(matchEvent.listVall[1]);
                if (member != null)
                {
                    member.teamPtr.nFoulNum++;
                    member.teamPtr.nFreekickNum++;
                }
            }
            else if (matchEvent.eType == eMatchEventType.E_MET_CORNERKICK)
            {
            }
            else if (matchEvent.eType == eMatchEventType.E_MET_SUBSTITUTION)
            {
                if (matchEvent.listVall.Count >= 6)
                {
                    tagMatchMember member = GetMember(matchEvent.listVall[1]);
                    if (member != null)
                    {
                        member.bPlay = false;
                        tagMatchMember newMember = new tagMatchMember();
                        newMember.bPlay = true;
                        newMember.teamPtr = member.teamPtr;
                        newMember.nGUID = matchEvent.listVall[2];
                        newMember.nSid = matchEvent.listVall[3];
                        newMember.nAbilityVal = matchEvent.listVall[4];
                        newMember.nPhysicalStrength = matchEvent.listVall[5];
                        newMember.propertyData = DataManager.GetSingel().itfPlayerCardsPropertyLoader.GetProperty(newMember.nSid);
                        member.teamPtr.listMember.Add(newMember);
                    }
                }
            }
            else if (matchEvent.eType == eMatchEventType.E_MET_LEAVE)
            {
                LeaveMember(matchEvent.listVall[1]);
            }
            else if (matchEvent.eType == eMatchEventType.E_MET_CHANGEGOALKEEPER)
            {
            }
            else if (matchEvent.eType == eMatchEventType.E_MET_CAPABILITY)
            {
                tagMatchMember member = GetMember(matchEvent.listVall[0]);
                if (member != null)
                {
                    member.nAbilityVal = matchEvent.listVall[1];
                }
            }
            else if (matchEvent.eType == eMatchEventType.E_MET_POSSESSION)
            {
                m_teamSelf.nPossessionPercent = matchEvent.listVall[0];
                m_teamEnemy.nPossessionPercent = matchEvent.listVall[1];
            }

            // The panel is looked up on each call; when it is not found, the event still counts
            // but nothing is shown.
            if (bSendToPanel)
            {
                MatchPanel pMatchPanel = GuiMgr.GetComponentOnRoot<MatchPanel>("MatchPanel");
                if (pMatchPanel != null)
                {
                    pMatchPanel.DoEvent(matchEvent);
                }
            }
        }
    }
    #endregion

    #region 消息响应
    /// <summary>
    /// Handles the end of an event's playback: removes that event from the head round and asks
    /// OnTimer to run the next step; events of another type are ignored.
    /// </summary>
    public void OnFinishMatchEvent(tagBaseEvent baseEvent)
    {
        tagEntityFinishMatchEvent rev_event = baseEvent as tagEntityFinishMatchEvent;
        if (rev_event != null)
        {
            DestoryEvent(rev_event.matchEvent);
            m_bNeedDoRound = true;
        }
    }
    #endregion

    #region 自定接口

    /// <summary>
    /// 发送比赛信息
    /// </summary>
    public void SendMatch()
    {
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.FIGHT);
        MsgManager.GetSingel().SendMsg(kv, null);
    }

    /// <summary>
    /// 跳过 动画
    /// </summary>
    public void JumpMatch()
    {
        if (m_listRound == null)
        {
            return;
        }

        int num = m_listRound.Count;
        if (num == 0)
        {
            m_eMatchStates = eMatchStates.E_MS_END;
            AudioManager.GetSingel().StopAllSound();
            AudioManager.GetSingel().PlaySound("BGM1", true);
            // 打开比赛结束界面
            GuiMgr.GetSingel().ShowPanelObj("GameEndAnchor", true);
            GuiMgr.GetSingel().ShowPanelObj("MatchAnchor", false, true);
            return;
        }

        tagMatchRound curRound = m_listRound[0];
        if (curRound != null && curRound.listEvent != null)
        {
            int eventNum = curRound.listEvent.Count;
            if (eventNum <= 0)
            {
                m_listRound.Remove(curRound);
                JumpMatch();
            }
            else
            {
                DoEvent(curRound.listEvent[0], false);
                // listEvent[0] is still the event just applied, so the same event is removed even
                // if DoEvent had returned early because it was already processed.
                DestoryEvent(curRound.listEvent[0]);
                JumpMatch();
            }
        }
    }

    /// <summary>
    /// Hides the main background and plays the begin animation; its close callback shows the match
    /// panel and sets the flag, so the first round runs on the next OnTimer after the animation
    /// ends.
    /// </summary>
    public void ShowMatchBeginPanel()
    {
        GuiMgr.GetSingel().ShowPanelObj("MainBgAnchor", false, false);
        AnimationPanelClose PanelAnimationClose = delegate()
        {
            m_bNeedDoRound = true;
            GuiMgr.GetSingel().ShowPanelObj("MatchAnchor", true);
        };

        AnimationMatchBeginPanel.GetSingel().Show(PanelAnimationClose);
    }


    /// <summary>
    /// 开始比赛
    /// </summary>
    public void StarMatch()
    {
        GuiMgr.GetSingel().ShowPanelObj("GameEndAnchor", false, true);
        m_bDoRoundFrist = true;
        if (m_listRound != null && m_listRound.Count > 0)
        {
            if(m_eMatchType == eMatchType.E_MT_NONE)
            {
            }
            else if(m_eMatchType == eMatchType.E_MT_LADDER)
            {
                GuiMgr.GetSingel().ShowPanelObj("LadderMatchAnchor", false);
                ShowMatchBeginPanel();
            }
            else if(m_eMatchType == eMatchType.E_MT_DAY)
            {
                GuiMgr.GetSingel().ShowPanelObj("DailyCupMatchAnchor", false);
                ShowMatchBeginPanel();
            }
            else if(m_eMatchType == eMatchType.E_MT_SPORTS)
            {
                GuiMgr.GetSingel().ShowPanelObj("TournamentAnchor", false);
                ShowMatchBeginPanel();
            }
            else if (m_eMatchType == eMatchType.E_MT_TEAMSPIRIT)
            {
                GuiMgr.GetSingel().ShowPanelObj("TeamSpiritMatchAnchor", false);
                ShowMatchBeginPanel();
            }
            else if (m_eMatchType == eMatchType.E_MT_SUPERLEAGUE)
            {
                GuiMgr.GetSingel().ShowPanelObj("LeagueMatchAnchor", false);
                ShowMatchBeginPanel();
            }
            else if(m_eMatchType == eMatchType.E_MT_RETRIEVER)
            {
                GuiMgr.GetSingel().ShowPanelObj("TourMatchAnchor", false);
                ShowMatchBeginPanel();
            }
            else if(m_eMatchType == eMatchType.E_MT_FOOTBALLROAD)
            {
            }
            else if(m_eMatchType == eMatchType.E_MT_MAIL)
            {
                GuiMgr.GetSingel().ShowPanelObj("MailAnchor", false);
                ShowMatchBeginPanel();
            }
            else if (m_eMatchType == eMatchType.E_MT_TEST)
            {
                ShowMatchBeginPanel();
            }
        }
    }

    /// <summary>
    /// Full reset including the match type, which leaves OnFootBallMatch able to start the next
    /// parsed match.
    /// </summary>
    public void ClearMatch()
    {
        Clear();
        m_eMatchType = eMatchType.E_MT_NONE;
    }
    #endregion

    /// <summary>
    /// Starts a parsed match in football-road mode only when no other mode is set and rounds are
    /// waiting, which covers the case where StarMatch did nothing because the type was none.
    /// </summary>
    public void OnFootBallMatch(tagBaseEvent baseEvent)
    {
        if (m_eMatchType == eMatchType.E_MT_NONE && m_listRound != null && m_listRound.Count > 0)
        {
            m_eMatchType = eMatchType.E_MT_FOOTBALLROAD;
            GuiMgr.GetSingel().ShowPanelObj("FootBallRoadAnchor", false, false);
            ShowMatchBeginPanel();
        }
    }
}



#region 强指引类
/// <param name="guid"> 节点ID号 </param>
public class tagNoviceGuideNode
{
    /// <summary>
    /// Identifier of a guide node; the class only holds data, and no code here reads or writes
    /// these fields.
    /// </summary>
    public int guid;

    /// <summary>
    /// Starts false for each new node.
    /// </summary>
    public bool bActive = false;

    /// <summary>
    /// Starts false for each new node.
    /// </summary>
    public bool bDisabel = false;

    /// <summary>
    /// Starts as null until an event is assigned.
    /// </summary>
    public tagBaseEvent baseEvent = null;

    /// <summary> 
    /// 开启事件列表，优先按事件列表中先后顺序处理，
    /// 开启事件列表中任何一个触发都可以开启节点 
    /// </summary>
    public List<tagEventEntity> openEvents = null;

    /// <summary> 任务列表 </summary>
    public List<tagPassiveMethod> task = null;

    /// <summary> 关闭事件列表，任何一个触发都可以结束节点 </summary>
    public List<tagEventEntity> closeEvents = null;

    /// <summary> 关闭节点任务 </summary>
    public List<tagPassiveMethod> closeTask = null;

    /// <summary> 所属的根节点 </summary>
    public int ownRoot = -1;

    /// <summary> 当前进行到的节点 </summary>
    public int curNode = -1;
}

/// <summary> 
/// 被调方法类
/// </summary>
public class tagPassiveMethod
{
    /// <summary> 方法名称 </summary>
    public string methodName;

    /// <summary> 修饰符 </summary>
    public object[] parameteies;
}

/// <summary>
/// 事件类
/// </summary>
public class tagEventEntity
{
    /// <summary> 事件类型 </summary>
    public eEventType evnetType = eEventType.EVENT_TYPE_NONE;

    /// <summary> UI消息时时ID号 </summary>
    public int eventId = -1;

    /// <summary> 事件名称 </summary>
    public string openPanelName = string.Empty;
}

#endregion
