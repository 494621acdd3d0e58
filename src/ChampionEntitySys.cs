/*
 * Keeps the client-side state of a betting feature that runs on request/reply messages: each
 * public request method sends one message through MsgManager and names a private callback, which
 * parses the reply into fields read through properties. A reply to the init request fills either
 * the group picks or the knockout picks and clears the other. It then chains two more requests,
 * one for server price data and one for the bet history. The panel callback set through
 * itfPanelCallBack runs after the price reply and after a group-submit reply, so the UI should
 * read the properties from there. InitData must run before the odds lookups, which return defaults
 * until the table is built.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One row of the bet history, filled by InitChamionHistoryCallBack from a four-element reply array
/// in field order; -1 marks a field that has not been set.
/// </summary>
public class tagChionHistoryInfo
{
    public int guid = -1;
    public int championGroupSid = -1;
    public int intoGoldNum = -1;
    public int GotGoldNum = -1;
}

public class ChampionEntitySys : BaseSystem
{
    /// <summary>
    /// 队伍竞猜赔率信息
    /// </summary>
    private List<string[]> m_ListDataSidOdds = null;

    /// <summary>
    /// 分组竞猜的队伍
    /// </summary>
    private List<tagGroupMatchInfo> m_GroupMatches = null;

    /// <summary>
    /// 赛程面板回调方法
    /// </summary>
    private RestMatchPanelData m_PanelCallBack = null;    

    /// <summary>
    /// 当前死亡竞猜的信息
    /// </summary>
    private tagDieMatchInfo m_DieMatchInfo = null;

    /// <summary>
    /// 当前竞猜价格数据
    /// </summary>
    private int[] m_ServDieMatch = null;

    /// <summary>
    /// 历史竞猜列表
    /// </summary>
    private List<tagChionHistoryInfo> m_ListMatchHistory = null;     

    //########################################################################

    public ChampionEntitySys()
    {
        // Starts with no cached reply data, so the properties return null until the matching reply
        // has been parsed and callers must check for null.
        m_ListDataSidOdds = null;
        m_GroupMatches = null;
        m_DieMatchInfo = null;
        m_ListMatchHistory = null;
    }

    /// <summary>
    /// Non-null only after a type 1 reply was parsed, and any parse of knockout picks sets it back
    /// to null, so after each parse at most one of this and itfDieMatchInfo is filled.
    /// </summary>
    public List<tagGroupMatchInfo> itfGroupMatches
    {
        get { return m_GroupMatches; }
    }

    /// <summary>
    /// Set-only; the stored delegate is invoked with no arguments from SubmitGroupCallBack and
    /// InintServDieMatchInfoCallBack, and a null value just skips the notification.
    /// </summary>
    public RestMatchPanelData itfPanelCallBack
    {
        set { m_PanelCallBack = value; }
    }

    public tagDieMatchInfo itfDieMatchInfo
    {
        get { return m_DieMatchInfo; }
    }

    /// <summary>
    /// Holds one integer per element of the last server price reply; a reply without an array
    /// leaves the previous contents in place.
    /// </summary>
    public int[] itfServDieMatch
    {
        get { return m_ServDieMatch; }
    }

    /// <summary>
    /// Reads null while a history request is pending, because InitChamionHistory clears it before
    /// sending.
    /// </summary>
    public List<tagChionHistoryInfo> itfListMatchHistory
    {
        get{ return m_ListMatchHistory;}
    }
    
    //######################################################################

    /// <summary>
    /// 请求主竞猜事件信息
    /// </summary>
    public void InitChampionMatches()
    {
        // Sends the init request without an index; because InitChampionMatchesCallBack then asks
        // for price data and history, one call refreshes all three kinds of cached data.
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.WORLDCUP_INIT_SELFDATA);

        MsgManager.GetSingel().SendMsg(msg, InitChampionMatchesCallBack);
    }

    public void QueryChampionMatches( int infoId )
    {
        // Uses the same command as InitChampionMatches but adds an index field, and clears the
        // cached group, knockout and history data first, so readers see null rather than the
        // previous index's data while the reply is pending.
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.WORLDCUP_INIT_SELFDATA);
        msg.addValue("index", new ErlInt(infoId));
        m_GroupMatches = null;
        m_DieMatchInfo = null;
        m_DieMatchInfo = null;
        m_ListMatchHistory = null;
        MsgManager.GetSingel().SendMsg(msg, InitChampionMatchesCallBack);
    }

    /// <summary>
    /// 请求历史竞猜信息
    /// </summary>
    public void InitChamionHistory()
    {
        // Cleared before sending so itfListMatchHistory reads null until
        // InitChamionHistoryCallBack builds the new list; if the reply has no list, it stays null.
        m_ListMatchHistory = null;

        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.WORLDCUP_HISTORY);

        MsgManager.GetSingel().SendMsg(msg, InitChamionHistoryCallBack);
    }

    public void DeleteChamionHistoryInfo(int guid)
    {
        // The history row's guid goes in the index field; on an ok reply the callback reruns
        // InitChampionMatches, which also reloads the history.
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.WORLDCUP_CHAMPION_DELETE);
        msg.addValue("index", new ErlInt( guid));
        MsgManager.GetSingel().SendMsg(msg, DeleteChamionHistoryInfoCallBack);
    }

    /// <summary>
    /// 请求提交分组比赛
    /// </summary>
    /// <param name="info">预测数</param>
    public void SubmitGroup( String info)
    {
        // The reply carries the resulting knockout pick array, so SubmitGroupCallBack rebuilds
        // itfDieMatchInfo from it directly rather than refreshing through InitChampionMatches.
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.WORLDCUP_GROUP_SUBMIT);

        msg.addValue("info", new ErlString( info) );

        MsgManager.GetSingel().SendMsg(msg, SubmitGroupCallBack);
    }

    /// <summary>
    /// 请求提交死亡竞猜
    /// </summary>
    /// <param name="info">预测数</param>
    public void SubmitChampion( String info ,int intoValue)
    {
        // Sends the stake as an integer money field next to the info string; the reply is a result
        // atom handled by SubmitChampionCallBack.
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.WORLDCUP_CHAMPION_SUBMIT);

        msg.addValue("money", new ErlInt( intoValue ) );
        msg.addValue("info", new ErlString(info));

        MsgManager.GetSingel().SendMsg(msg, SubmitChampionCallBack);
    }    

    /// <summary>
    /// 删除投注记录回调方法
    /// </summary>
    private void DeleteChamionHistoryInfoCallBack(Connect c, object obj)
    {
        ErlKVMessage data = obj as ErlKVMessage;

        if (data != null)
        {
            // The reply's second value is a result atom; an atom other than the ones tested below,
            // or a value that is not an atom, changes no state and shows no prompt.
            ErlAtom errmsg = data.Value[1] as ErlAtom;

            if (errmsg != null)
            {
                if ("ok".CompareTo(errmsg.Value) == 0)
                {
                    UIMessageBox.GetSingel().ShowPrompT("删除投注记录成功。");
                    // Refreshes through the full chain: the init reply, then server price data and
                    // history.
                    InitChampionMatches();

                }
                else if ("args_error".CompareTo(errmsg.Value) == 0)
                {
                    UIMessageBox.GetSingel().ShowPrompT("args_error");
                }
            }
        }        
    }

    /// <summary>
    /// 提交死亡竞猜回调方法
    /// </summary>
    private void SubmitChampionCallBack(Connect c, object obj)
    {
        ErlKVMessage data = obj as ErlKVMessage;

        if (data != null)
        {
            // Only ok triggers a refresh; each error atom is shown as its raw name.
            ErlAtom errmsg = data.Value[1] as ErlAtom;

            if (errmsg != null)
            {
                if ("ok".CompareTo(errmsg.Value) == 0)
                {
                    UIMessageBox.GetSingel().ShowPrompT("投注成功!祝你好运.");
                    InitChampionMatches();

                }
                else if ("args_error".CompareTo(errmsg.Value) == 0)
                {
                    UIMessageBox.GetSingel().ShowPrompT("args_error");
                }
                else if ("length_error".CompareTo(errmsg.Value) == 0)
                {
                    UIMessageBox.GetSingel().ShowPrompT("length_error");
                }
                else if ("money_not_enough".CompareTo(errmsg.Value) == 0)
                {
                    UIMessageBox.GetSingel().ShowPrompT("money_not_enough");
                }
            }
        }
    }

    /// <summary>
    /// 提交分组信息回调方法
    /// </summary>
    private void SubmitGroupCallBack(Connect c, object obj)
    {
        ErlKVMessage data = obj as ErlKVMessage;

        if (data != null)
        {
            ErlArray info = data.Value[1] as ErlArray;

            if (info != null)
            {
                // A fresh object is needed first, because PaseDieMatchInfos writes into
                // m_DieMatchInfo and would throw on null; intoNum and gotGoldNum are not read from
                // this reply.
                m_DieMatchInfo = new tagDieMatchInfo();

                PaseDieMatchInfos(info);

                if (m_PanelCallBack != null)
                {
                    // Notifies the panel directly, since this path does not go through
                    // InintServDieMatchInfoCallBack.
                    m_PanelCallBack();
                }
            }
        }
    }

    /// <summary>
    /// 请求初始比赛信息回调
    /// </summary>
    private void InitChampionMatchesCallBack(Connect c, object obj)
    {
        ErlKVMessage data = obj as ErlKVMessage;

        if (data != null)
        {
            ErlArray info = data.Value[1] as ErlArray;

            if (info != null)
            {
                // 1表示分组信息    2表示死亡竞猜
                int type = StringKit.toInt(info.Value[0].getValueString());
                // For example, a reply array {1, groups} takes case 1, while {2, 300, 450, picks}
                // takes case 2 with intoNum 300 and gotGoldNum 450. Any other type changes no
                // field but still triggers the two follow-up requests.
                switch (type)
                {
                    // 分组信息
                    case 1:
                        ErlList matches = info.Value[1] as ErlList;
                        if (matches != null)
                        {
                            PaseGroupMatchInfos(matches);
                        }
                        break;
                    // 冠军信息
                    case 2:
                        int intoValue = StringKit.toInt(info.Value[1].getValueString());
                        // The gained amount and pick array are read only when the stake is
                        // positive.
                        if (intoValue > 0)
                        {
                            int getValue = StringKit.toInt(info.Value[2].getValueString());
                            // Created before PaseDieMatchInfos, which writes dieMatches into this
                            // object and clears m_GroupMatches.
                            m_DieMatchInfo = new tagDieMatchInfo();
                            m_DieMatchInfo.intoNum = intoValue;
                            m_DieMatchInfo.gotGoldNum = getValue;

                            ErlArray dieMatches = info.Value[3] as ErlArray;
                            if (dieMatches != null)
                            {
                                PaseDieMatchInfos(dieMatches);
                            }
                        }else
                        {
                            // No knockout bet is placed, so earlier pick data is dropped here.
                            // The server data is requested once, after the switch.
                            m_DieMatchInfo = null;
                            m_GroupMatches = null;
                        }
                        break;
                }

                // 获取竞猜获取数据
                InintServDieMatchInfo();
                // 获取历史竞猜数据
                InitChamionHistory();

            }
        }
    }

    /// <summary>
    /// 初始化服务端竞猜信息
    /// </summary>
    /// <param name="c"></param>
    /// <param name="obj"></param>
    private void InintServDieMatchInfoCallBack(Connect c,object obj)
    {
        ErlKVMessage data = obj as ErlKVMessage;

        if (data != null)
        {
            ErlArray info = data.Value[1] as ErlArray;

            if (info != null)
            {

                // The array is replaced rather than resized, so its length matches the latest
                // reply; each element goes through StringKit.toInt.
                m_ServDieMatch = new int[info.Value.Length];
                for (int i = 0; i < info.Value.Length; i++)
                {
                    m_ServDieMatch[i] = StringKit.toInt(info.Value[i].getValueString());
                }
            }

            // 面板回调
            if (m_PanelCallBack != null)
            {
                // Fires whenever the reply is a message, even one without an array, in which case
                // the panel redraws with the previous price data.
                m_PanelCallBack();
            }
        }
    }

    /// <summary>
    /// 初始化历史竞猜信息回调
    /// </summary>
    private void InitChamionHistoryCallBack(Connect c, object obj)
    {
        ErlKVMessage data = obj as ErlKVMessage;

        if (data != null)
        {
            ErlList matches = data.Value[1] as ErlList;

            if (matches != null)
            {
                // Capacity is preset to the reply count; elements that are not arrays are skipped,
                // so the list can end up shorter.
                m_ListMatchHistory = new List<tagChionHistoryInfo>(matches.Value.Length);

                for (int i = 0; i < matches.Value.Length; i++)
                {
                    ErlArray info = matches.Value[i] as ErlArray;

                    if (info != null)
                    {
                        // Each history array is read by position: guid, group sid, stake, gained
                        // amount. An array shorter than four elements throws here.
                        int guid = StringKit.toInt(info.Value[0].getValueString());
                        int black = StringKit.toInt(info.Value[1].getValueString());
                        int intoValue = StringKit.toInt(info.Value[2].getValueString());
                        int getValue = StringKit.toInt(info.Value[3].getValueString());

                        tagChionHistoryInfo t = new tagChionHistoryInfo();
                        t.guid = guid;
                        t.championGroupSid = black;
                        t.intoGoldNum = intoValue;
                        t.GotGoldNum = getValue;

                        m_ListMatchHistory.Add(t);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 解析比赛资料
    /// </summary>
    /// <param name="matches"></param>
    private void PaseGroupMatchInfos( ErlList matches)
    {
        // Replaces the group list on every call, so an empty reply list yields an empty, non-null
        // list.
        m_GroupMatches = new List<tagGroupMatchInfo>();

        // 分组
        m_DieMatchInfo = null;

        for (int i = 0; i < matches.Value.Length; i++)
        {
            ErlArray array = matches.Value[i] as ErlArray;

            if (array != null)
            {
                string groupName = array.Value[0].getValueString();
                ErlArray teams = array.Value[1] as ErlArray;

                if (teams != null)
                {
                    // Groups whose second element is not an array are skipped; team values are
                    // converted one at a time with StringKit.toInt.
                    tagGroupMatchInfo group = new tagGroupMatchInfo();
                    group.groupName = groupName;
                    group.teames = new int[teams.Value.Length];

                    for (int j = 0; j < teams.Value.Length; j++)
                    {
                        group.teames[j] = StringKit.toInt(teams.Value[j].getValueString());
                    }

                    m_GroupMatches.Add(group);
                }

            }
        }
    }

    /// <summary>
    /// 解析死亡竞猜
    /// </summary>
    /// <param name="matches"></param>
    private void PaseDieMatchInfos(ErlArray matches)
    {
        // Precondition: m_DieMatchInfo is non-null, which both callers ensure. Clearing the group
        // list keeps the two pick sets exclusive.
        m_GroupMatches = null;
        
        m_DieMatchInfo.dieMatches = new int[matches.Value.Length];
        
        for (int j = 0; j < matches.Value.Length; j++)
        {
            m_DieMatchInfo.dieMatches[j] = StringKit.toInt(matches.Value[j].getValueString());
        }        
    }

    //#########################################################################
    //#########################################################################
    //#########################################################################

    /// <summary>
    /// 刷新服务端竞猜信息
    /// </summary>
    public void InintServDieMatchInfo()
    {
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.WORLDCUP_INIT_SERDATA);

        MsgManager.GetSingel().SendMsg(msg, InintServDieMatchInfoCallBack);
    }    

    /// <summary>
    /// 数据初始步骤
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public override bool InitData(uint uType, Entity entity, byte[] data)
    {
        // The base step runs first and the odds table is built after it; the method reports
        // success whatever the base call returns.
        base.InitData(uType, entity,data);

        InitDataSidOdds();

        return true;
    }

    /// <summary>
    /// 初始化竞猜赔率数据
    /// </summary>
    private void InitDataSidOdds()
    {
        // Index 0 holds a placeholder pair so that entries 1 to 32 line up with the range
        // GetSidOddsByIndex accepts; each entry is a two-string array of sid and odds text.
        m_ListDataSidOdds = new List<string[]>(33);

        m_ListDataSidOdds.Add((new string[] { "-1", "-1" }));
        m_ListDataSidOdds.Add((new string[] { "3013", "2.65" }));
        m_ListDataSidOdds.Add((new string[] { "3026", "4.1" }));
        m_ListDataSidOdds.Add((new string[] { "3003", "4.1" }));
        m_ListDataSidOdds.Add((new string[] { "3086", "5.1" }));
        m_ListDataSidOdds.Add((new string[] { "3018", "19" }));
        m_ListDataSidOdds.Add((new string[] { "3039", "19" }));
        m_ListDataSidOdds.Add((new string[] { "3094", "16" }));
        m_ListDataSidOdds.Add((new string[] { "3030", "18" }));
        m_ListDataSidOdds.Add((new string[] { "3068", "20" }));
        m_ListDataSidOdds.Add((new string[] { "3035", "32" }));
        m_ListDataSidOdds.Add((new string[] { "3085", "28" }));
        m_ListDataSidOdds.Add((new string[] { "3095", "22" }));
        m_ListDataSidOdds.Add((new string[] { "3097", "45" }));
        m_ListDataSidOdds.Add((new string[] { "3028", "55" }));
        m_ListDataSidOdds.Add((new string[] { "3052", "70" }));
        m_ListDataSidOdds.Add((new string[] { "3071", "85" }));
        m_ListDataSidOdds.Add((new string[] { "3069", "80" }));
        m_ListDataSidOdds.Add((new string[] { "3020", "125" }));
        m_ListDataSidOdds.Add((new string[] { "3053", "120" }));
        m_ListDataSidOdds.Add((new string[] { "3029", "125" }));
        m_ListDataSidOdds.Add((new string[] { "3064", "90" }));
        m_ListDataSidOdds.Add((new string[] { "3060", "150" }));
        m_ListDataSidOdds.Add((new string[] { "3045", "250" }));
        m_ListDataSidOdds.Add((new string[] { "3066", "150" }));
        m_ListDataSidOdds.Add((new string[] { "3087", "250" }));
        m_ListDataSidOdds.Add((new string[] { "3038", "200" }));
        m_ListDataSidOdds.Add((new string[] { "3049", "500" }));
        m_ListDataSidOdds.Add((new string[] { "3010", "750" }));
        m_ListDataSidOdds.Add((new string[] { "3036", "800" }));
        m_ListDataSidOdds.Add((new string[] { "3041", "1000" }));
        m_ListDataSidOdds.Add((new string[] { "3092", "800" }));
        m_ListDataSidOdds.Add((new string[] { "3002", "800" }));
    }

    /// <summary>
    /// 获取竞猜比赛SID和投注赔率数据
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public string[] GetSidOddsByIndex(int index)
    {
        // An index outside 1 to 32, or a call before InitData, returns a new placeholder pair; for
        // example, 0 and 33 both give {"-1","-1"}. Inside the range the table's own array is
        // returned, so writing to it changes the table.
        string[] data = new string[] { "-1", "-1" };

        if (m_ListDataSidOdds != null && index >= 1 && index <= 32)
        {
            data = m_ListDataSidOdds[index];
        }
        return data;
    }

    /// <summary>
    /// 取得赔率信息
    /// </summary>
    /// <returns></returns>
    public List<string[]> GetSidOdds()
    {
        // Returns the live table, placeholder at index 0 included, or null before InitData.
        return m_ListDataSidOdds;
    }

    /// <summary>
    /// sid序列获取guid编号
    /// </summary>
    /// <param name="sid"></param>
    /// <returns></returns>
    public int GetGUIDBySid(string sid)
    {
        // Returns the table position of the first entry whose sid text equals sid, or -1 when none
        // matches or the table is missing; passing "-1" matches the placeholder and yields 0.
        int guid = -1;
        if (m_ListDataSidOdds != null)
        {
            foreach (string[] item in m_ListDataSidOdds)
            {
                if (item[0].CompareTo(sid) == 0)
                {
                    // IndexOf searches from the start and finds this same array, so the result is
                    // the position of the first match.
                    guid = m_ListDataSidOdds.IndexOf(item);
                    break;
                }
            }
        }
        return guid;
    }
    #region 公共虚函数
    /// <summary>
    /// Does no timed, teardown or reconnect work; cached data changes only through the request
    /// methods and their replies.
    /// </summary>
    public override void OnTimer(float fdeltaTime)
    {

    }

    public override void Destory()
    {

    }

    public override void OnReConnection()
    {

    }
    #endregion
}
