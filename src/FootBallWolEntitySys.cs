/*
 * Keeps the football betting data: the match schedule grouped by calendar day, and the player's
 * own bets. ShowPanel, ShowMyBetsPanel and submitBets each send one request. The schedule and bets
 * replies rebuild the dictionary or bet list from scratch and then fire the optional update
 * callback, and a successful bet re-requests the schedule. Bet records find their match through
 * getMatchInfo, so they depend on the schedule being loaded, and the getNearestMatchInfoList
 * overloads pick the day list closest to a given date.
 */
using System;
using System.Collections.Generic;

public class WolMatchInfo {
    public int id;          //赛事编号 值域 int
	public int dateTime;    //比赛时间 值域 秒
	public int type;        //赛事类型 值域 1 垫上 | 2 红上
    public WolStateInfo[] stateInfo;
    public int humilityState;   //谦虚博彩~队伍 值域 1 胜 | 2 平  | 3 负
    public float humilityCount; //谦虚博彩砸注倍数 值域 1.0 | 3.5 | 16.0
    public int bets;            //竞猜人数
    public int score1;
    public int score2;
}

public class WolStateInfo {
    public int id;          //竞猜队伍 值域 1 胜 | 2 平  | 3 负
    public float odds;      //赔率 服务器数据除以100
	public int rmbCount;    //竞猜人数
}

public class WolMyBetsInfo {
    public int index;           //序号
    public WolMatchInfo matchInfo;//赛事信息
    public int betsId;       //押注队伍 值域 1 胜 | 2 平  | 3 负
    public int betsMoneyType;//押注钱的类型 值域 1 rmb | - 1 money
    public int betsMoney;   //押注金额
    public int rewardMoney; //奖励金额
}

public class FootBallWolEntitySys : BaseSystem
{
    
    public OnUpdateDataCallback onUpdateMatchDataCallback;
    public OnUpdateDataCallback onUpdateBetsDataCallback;

    private Dictionary<string, List<WolMatchInfo>> mMatchInfoDic;
    private List<WolMyBetsInfo> mMyBetsInfoList;


    public FootBallWolEntitySys() {
        
    }

    public override bool InitData(uint uType, Entity entity, byte[] data) {
        // Both collections are created here, so the getters return null before InitData runs, and
        // each later reply reuses the same instances.
        mMatchInfoDic = new Dictionary<string, List<WolMatchInfo>>();
        mMyBetsInfoList = new List<WolMyBetsInfo>();
        return base.InitData(uType, entity, data);
    }

    /// <summary>
    /// Parses the schedule from the message's second value. Matches are walked from last to first,
    /// so within each day's list they appear in reverse of the server order.
    /// </summary>
    private void onUpdateData(Connect c, System.Object obj) {
        ErlKVMessage kvMsg = obj as ErlKVMessage;
        if (kvMsg == null || kvMsg.Value == null || kvMsg.Value.Count < 1) {
            return;
        }
        mMatchInfoDic.Clear();
        ErlList matchList = kvMsg.Value[1] as ErlList;
        for (int i = matchList.Value.Length - 1; i >= 0 ; i--) {
            ErlArray erlArray = matchList.Value[i] as ErlArray;
            WolMatchInfo info = new WolMatchInfo();
            info.id             = StringKit.toInt(erlArray.Value[0].getValueString());
            info.type           = StringKit.toInt(erlArray.Value[1].getValueString());
            info.stateInfo      = new WolStateInfo[3];
            for (int k = 0; k < info.stateInfo.Length; k++) {
                info.stateInfo[k] = new WolStateInfo();
            }
            // stateInfo[0] and stateInfo[2] take their ids from the pair at position 2;
            // stateInfo[1].id is not read and stays 0.
            info.stateInfo[0].id = StringKit.toInt((erlArray.Value[2] as ErlArray).Value[0].getValueString());
            info.stateInfo[2].id = StringKit.toInt((erlArray.Value[2] as ErlArray).Value[1].getValueString());
            info.dateTime       = StringKit.toInt(erlArray.Value[3].getValueString());
			// Odds and the humility multiplier arrive as integers scaled by 100, so 350 becomes
			// 3.5.
			info.stateInfo[0].odds = StringKit.toInt((erlArray.Value[4] as ErlArray).Value[0].getValueString()) * 0.01f;
			info.stateInfo[1].odds = StringKit.toInt((erlArray.Value[4] as ErlArray).Value[1].getValueString()) * 0.01f;
			info.stateInfo[2].odds = StringKit.toInt((erlArray.Value[4] as ErlArray).Value[2].getValueString()) * 0.01f;
            info.humilityState  = StringKit.toInt((erlArray.Value[5] as ErlArray).Value[0].getValueString());
            info.humilityCount  = StringKit.toInt((erlArray.Value[5] as ErlArray).Value[1].getValueString()) * 0.01f;
            // A byte at position 6 marks a match without a score: score1 becomes -1 and score2
            // stays 0. Otherwise both scores come from the pair.
            if (erlArray.Value[6] is ErlByte) {
                info.score1 = -1;
            }
            else {
                info.score1 = StringKit.toInt((erlArray.Value[6] as ErlArray).Value[0].getValueString());
                info.score2 = StringKit.toInt((erlArray.Value[6] as ErlArray).Value[1].getValueString());
            }
            // Position 7 feeds stateInfo[0], position 9 feeds stateInfo[1] and position 8 feeds
            // stateInfo[2].
            info.stateInfo[0].rmbCount    = StringKit.toInt((erlArray.Value[7] as ErlArray).Value[0].getValueString());
            info.stateInfo[1].rmbCount    = StringKit.toInt((erlArray.Value[9] as ErlArray).Value[0].getValueString());
            info.stateInfo[2].rmbCount    = StringKit.toInt((erlArray.Value[8] as ErlArray).Value[0].getValueString());
            info.bets           = StringKit.toInt(erlArray.Value[10].getValueString());

            
			// The day key uses the same "yyyy/MM/dd" format as getNearestMatchInfoList(DateTime),
			// so the two must change together. A day's list is created only when a match is added
			// to it, so no stored list is empty.
			string date = Utils.GetTime(info.dateTime).ToString ("yyyy/MM/dd");
            if (!mMatchInfoDic.ContainsKey(date)) {
                mMatchInfoDic.Add(date, new List<WolMatchInfo>());
            }
            mMatchInfoDic[date].Add(info);
        }
        if (onUpdateMatchDataCallback != null) {
            onUpdateMatchDataCallback();
        }
    }

    /// <summary>
    /// Each stake's match is found in the current match dictionary, so ShowPanel data must be
    /// loaded first or matchInfo is null.
    /// </summary>
    private void onUpdateMyBetsData(Connect c, System.Object obj) {
        ErlKVMessage kvMsg = obj as ErlKVMessage;
        if (kvMsg == null || kvMsg.Value == null || kvMsg.Value.Count < 1) {
            return;
        }
        mMyBetsInfoList.Clear();
        ErlList erlList = kvMsg.Value[1] as ErlList;
        if (erlList != null) {
            for (int i = 0; i < erlList.Value.Length; i++) {
                ErlArray erlArray = erlList.Value[i] as ErlArray;
                WolMyBetsInfo info = new WolMyBetsInfo();
                // index is 1-based: the first record gets 1.
                info.index = i + 1;
                info.matchInfo = getMatchInfo(StringKit.toInt(erlArray.Value[0].getValueString()));
                info.betsId = StringKit.toInt(erlArray.Value[1].getValueString());
                // The money-type string is compared including its quote marks; the word money in
                // quotes gives -1, and anything else gives 1.
                info.betsMoneyType = (erlArray.Value[2] as ErlArray).Value[0].getValueString() == "\"money\""? -1: 1;
                info.betsMoney = StringKit.toInt((erlArray.Value[2] as ErlArray).Value[1].getValueString());
                info.rewardMoney = StringKit.toInt(erlArray.Value[3].getValueString());
                mMyBetsInfoList.Add(info);
            }
        }
        if (onUpdateBetsDataCallback != null) {
            onUpdateBetsDataCallback();
        }
    }

    /// <summary>
    /// Only "ok" triggers follow-up work, a fresh schedule request. The three known error atoms
    /// show a message box, and any other result does nothing.
    /// </summary>
    private void onReceiveBets(Connect c, System.Object obj) {
        ErlKVMessage kvMsg = obj as ErlKVMessage;
        if (kvMsg == null || kvMsg.Value == null || kvMsg.Value.Count < 1) {
            return;
        }
        string result = (kvMsg.Value[1] as ErlAtom).Value;
        switch(result){
        case "ok":
            ShowPanel();
            break;
        case "time_out":
            UIMessageBox.GetSingel().Show("请求超时", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
            break;
        case "team_error":
            UIMessageBox.GetSingel().Show("押注球队错误", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
            break;
        case "rmb_not_enough":
			UIMessageBox.GetSingel().Show("金额不足", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
            break;
        }
    }

    public void ShowPanel() {
        ErlKVMessage kvMsg = new ErlKVMessage(SMutual2CMsgCMD.FOOT_BALL_WOL_UPDATE);
        MsgManager.GetSingel().SendMsg(kvMsg, onUpdateData);
    }

    public void ShowMyBetsPanel() {
        ErlKVMessage kvMsg = new ErlKVMessage(SMutual2CMsgCMD.FOOT_BALL_WOL_MYBETS_UPDATE);
        MsgManager.GetSingel().SendMsg(kvMsg, onUpdateMyBetsData);
    }

    public void submitBets(int matchId, int stateId, int money, int moneyType) {
        ErlKVMessage kvMsg = new ErlKVMessage(SMutual2CMsgCMD.FOOT_BALL_WOL_SUBMIT_BETS);
        kvMsg.addValue("matchid",     new ErlInt(matchId));
        kvMsg.addValue("team",        new ErlInt(stateId));
        kvMsg.addValue("amount",      new ErlInt(money));
        kvMsg.addValue("type",        new ErlInt(moneyType));
        MsgManager.GetSingel().SendMsg(kvMsg, onReceiveBets);
    }

    public List<WolMyBetsInfo> getMyBetsInfoList() {
        return mMyBetsInfoList;
    }

    public Dictionary<string, List<WolMatchInfo>> getMatchInfoDic() {
        return mMatchInfoDic;
    }

    /// <summary>
    /// Picks the day whose first match is nearest after dateTime (isNext) or nearest before it,
    /// comparing DayOfYear only; a minDay of 0 means nothing has been found yet. For a date on day
    /// 100 with days 102 and 105 present, isNext chooses 102; with days 97 and 99 present, the
    /// other mode chooses 99. Same-day lists are never chosen, and the result is null when no day
    /// qualifies.
    /// </summary>
    public List<WolMatchInfo> getNearestMatchInfoList(DateTime dateTime, bool isNext) {
        int minDay = 0;
        List<WolMatchInfo> result = null;
        foreach (KeyValuePair<string, List<WolMatchInfo>> item in mMatchInfoDic) {
            DateTime temp = Utils.GetTime(item.Value[0].dateTime);
            if(isNext) {
                int day = temp.DayOfYear - dateTime.DayOfYear;
                if (day > 0) {
                    if (day < minDay || minDay == 0) {
                        minDay = day;
                        result = item.Value;
                    }
                }
            } else {
                int day = temp.DayOfYear - dateTime.DayOfYear;
                if (day < 0) {
                    if (day > minDay || minDay == 0) {
                        minDay = day;
                        result = item.Value;
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Tries the exact day first, then the nearest later day, then the nearest earlier one; returns
    /// null when none of these finds a list.
    /// </summary>
    public List<WolMatchInfo> getNearestMatchInfoList(DateTime dateTime) {
        string key = dateTime.ToString("yyyy/MM/dd");
        if (mMatchInfoDic.ContainsKey(key)) {
            return mMatchInfoDic[key];
        }
        List<WolMatchInfo> result = getNearestMatchInfoList(dateTime, true);
        if (result != null) {
            return result;
        }
        return getNearestMatchInfoList(dateTime, false);
    }

    /// <summary>
    /// Linear search over every day's list; returns null when the id is absent, for example before
    /// the schedule reply has arrived.
    /// </summary>
    public WolMatchInfo getMatchInfo(int id) {
        foreach (KeyValuePair<string, List<WolMatchInfo>> item in mMatchInfoDic) {
            foreach (WolMatchInfo info in item.Value) {
                if (id == info.id) {
                    return info;
                }
            }
        }
        return null;
    }


    public override void OnTimer(float fdeltaTime)
    {
    }

    public override void Destory()
    {
    }
}
