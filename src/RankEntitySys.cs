/*
 * Loads rank reward names from the rank table and fetches leaderboards from the server. InitData
 * builds the reward list, and GetRankInfosByType requests one rank type. OnGetRankInfosCallBack
 * parses the reply into tagRankInfo rows in tempList, updates the countdown and the player's own
 * ranks, and then invokes m_callBackUpdate with the parsed type. Each reply replaces the previous
 * rows in the same list object.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
///  rankType  排行类型       1 好友 2 擂台 3 联赛 4 英雄 5 巅峰
///  orderNum  排名
///  teamName  班子名称
///  wining    连胜场次
///  maxPlayerName  最强球员名
///  teamLvel  班子等级
///  complex   综合实力
///  fractionValue  分数
///  rewardSid  奖励道具sid
/// </summary>

public delegate void OnUpdateRankPanel(eRankType rankType);
/// <summary>
/// One leaderboard row. Each rank type fills only some of these fields, and the -1 and "-1"
/// defaults mark the fields that type leaves unfilled.
/// </summary>
public class tagRankInfo
{
    /// <summary>
    /// Zero-based position of the row in the server's list.
    /// </summary>
    public int rankNum = -1;
    public string teamName = "-1";
    public int orderNum = -1;
    public int wining = -1;
    public int rewardSid = -1;
    public int fractionValue = -1;
    public string maxPlayerName = "-1";
    public int teamLvel = -1;
    public int complex = -1;
}

/// <summary>
/// One reward row from the rank table, looked up by rank type and order.
/// </summary>
public class tagRankDataInfo
{
    public int sid;
    public eRankType rankType;
    public int orderNum;
    public string rewardName;
}

public class RankEntitySys : BaseSystem
{
    private List<tagRankInfo> tempList;
    /// <summary>
    /// Honor list names, refreshed only by E_RANK_PEAKMAX replies.
    /// </summary>
    private string[] m_HonorPlayerName;
    /// <summary>
    /// Time.realtimeSinceStartup at the moment m_CountTime was last received, so real time elapsed
    /// since that reply can be measured.
    /// </summary>
    public float restInfoTime = 0.0f;
    /// <summary>
    /// Second value of the last reply, -1 until a reply arrives.
    /// </summary>
    public long m_CountTime = -1;

    /// <summary>
    /// Stays null until InitData finds the rank table.
    /// </summary>
    private List<tagRankDataInfo> m_rankData;//奖励数据
    public OnUpdateRankPanel m_callBackUpdate = null;

    /// <summary>
    /// The player's own two rank values from the last reply that carried them; a reply without that
    /// array leaves the old values in place.
    /// </summary>
    public int m_CurRankNum = -1;
    public int m_CurLaddeNum = -1;


    /// <summary>
    /// Returns the same list object that each reply clears and refills, so a held reference sees
    /// the new rows after every reply.
    /// </summary>
    public List<tagRankInfo> itfValueList
    {
        get {return tempList; }
        set {tempList = value; }
    }

    /// <summary>
    /// 根据排行类型和序号获取奖励物品名称
    /// </summary>
    public string GetRewardNameByTypeOrder(eRankType rankType, int order)
    {
        // Scans every row without stopping, so when two rows share a type and order, the last
        // row's name wins. Returns an empty string when nothing matches or the table was not
        // loaded.
        string name = string.Empty;
        if (m_rankData == null)return name;
        foreach (tagRankDataInfo m_rank in m_rankData)
        {
            if (m_rank.rankType == rankType && m_rank.orderNum ==order)
            {
                name = m_rank.rewardName;
            }
        }
        return name;
    }

    /// <summary>
    /// Resets the row list and honor names, loads the reward rows, and calls the base InitData
    /// last. m_bEnterGame is set at once here, without waiting for a server reply.
    /// </summary>
    public override bool InitData(System.UInt32 uType, Entity entity, byte[] data)
    {
        tempList = new List<tagRankInfo>();
        m_HonorPlayerName = new string[] { };
        m_bEnterGame = true;

        //根据表格读取排行数据
        Dictionary<int, Property> propertyDic = DataManager.GetSingel().itfRankPropertyLoader.GetDictionary();
        if (propertyDic != null)
        {
            m_rankData = new List<tagRankDataInfo>();
        }
        foreach (KeyValuePair<int, Property> kp in propertyDic)
        {
            Property pProperty = kp.Value;
            tagRankDataInfo data_model = new tagRankDataInfo();
            data_model.sid = pProperty.ToInt((uint)eRankDataProperty.INDEX_ID);
            // The type column is cast through byte, so only its low eight bits select the
            // eRankType.
            data_model.rankType = (eRankType)(byte)pProperty.ToInt((uint)eRankDataProperty.RANK_TYPE);
            data_model.orderNum = pProperty.ToInt((uint)eRankDataProperty.RANK_ORDER);
            data_model.rewardName = pProperty.ToString((uint)eRankDataProperty.RANK_REWARD_NAME);

            m_rankData.Add(data_model);
        }

        
        base.InitData(uType, entity, data);
        return true;
    }
    public override void BackInit()
    {
    }

    //按排行类型查询排行榜
    public void GetRankInfosByType( int  rankType)
    {
        //发送数据库
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.GETRANKINF_BYTYPE);
        // Sends the rank type as an int under "type"; OnGetRankInfosCallBack fills tempList when
        // the reply arrives.
        msg.addValue("type", new ErlInt(rankType));
        MsgManager.GetSingel().SendMsg(msg, OnGetRankInfosCallBack);
    }

    public override void OnTimer(float fdeltaTime)
    {

    }

    public override void Destory()
    {

    }

    /// <summary>
    /// The reply's msg is an array of [type, count, [own rank, ladder rank], honor names, rows]. If
    /// the reply or that array is missing, nothing is changed and the callback does not run.
    /// </summary>
    private void OnGetRankInfosCallBack(Connect c, object obj)
    {
        ErlKVMessage kMsg = obj as ErlKVMessage;
        if (kMsg != null)
        {
            ErlArray array = kMsg.getValue("msg") as ErlArray;
            if (array != null)
            {
                //解析数据
                int test = StringKit.toInt(array.Value[0].getValueString());
                eRankType eType = (eRankType)(System.Byte)test;//排行类型
        
  
                m_CountTime = StringKit.toInt(array.Value[1].getValueString());
                restInfoTime = Time.realtimeSinceStartup; 

                ErlArray playerRank = array.Value[2] as ErlArray;//玩家排名
                if (playerRank != null)
                {
                    //本服排名索引 排名1排名总数2
                    m_CurRankNum = StringKit.toInt(playerRank.Value[0].getValueString());
                    m_CurLaddeNum = StringKit.toInt(playerRank.Value[1].getValueString());
                }
                ErlList honorNames = array.Value[3] as ErlList;//英雄榜名单   
                ErlList listData = array.Value[4] as ErlList;//排行数据
                
                // tempList is emptied before the switch, so a rank type with no case below still
                // ends with an empty list and still fires the callback.
                System.Array.Clear(tempList.ToArray(), 0, tempList.Count);
                tempList.Clear();

                //按排行类型校验数据
                switch (eType)
                {
                    // Friend rows are [teamName, orderNum, wining]; the ladder and league rows
                    // below are [teamName, fractionValue].
                    case eRankType.E_RANK_FRIEND:
                        {
                            if (listData !=null)
                            {
                                for (int i = 0; i < listData.Value.Length; i++)
                                {
                                    ErlArray tempArray = listData.Value[i] as ErlArray;
                                    if (tempArray != null)
                                    {
                                        string teamName = tempArray.Value[0].getValueString();
                                        int orderNum = StringKit.toInt(tempArray.Value[1].getValueString());
                                        int wining = StringKit.toInt(tempArray.Value[2].getValueString());

                                        tagRankInfo temp_model = new tagRankInfo();
                                        // rankNum is the index in the server list, so a skipped
                                        // non-array entry leaves a gap in the numbering.
                                        temp_model.rankNum = i;
                                        temp_model.teamName = teamName;
                                        temp_model.orderNum = orderNum;
                                        temp_model.wining = wining;
                                        tempList.Add(temp_model);
                                    }
                                }
                            }
                            break;
                        }
                    case eRankType.E_RANK_LADDER:
                        {
                            if (listData !=null)
                            {
                                for (int i = 0; i < listData.Value.Length; i++)
                                {
                                    ErlArray tempArray = listData.Value[i] as ErlArray;
                                    if (tempArray != null)
                                    {
                                        string teamName = tempArray.Value[0].getValueString();
                                        int fractionValue = StringKit.toInt(tempArray.Value[1].getValueString());

                                        tagRankInfo temp_model = new tagRankInfo();
                                        temp_model.rankNum = i;
                                        temp_model.teamName = teamName;
                                        temp_model.fractionValue = fractionValue;
                                        tempList.Add(temp_model);
                                    }
                                }
                            }
                            break;
                        }
                    case eRankType.E_RANK_LEAGUE:
                        {
                            if (listData !=null)
                            {
                                for (int i = 0; i < listData.Value.Length; i++)
                                {
                                    ErlArray tempArray = listData.Value[i] as ErlArray;
                                    if (tempArray != null)
                                    {
                                        string teamName = tempArray.Value[0].getValueString();
                                        int fractionValue = StringKit.toInt(tempArray.Value[1].getValueString());

                                        tagRankInfo temp_model = new tagRankInfo();
                                        temp_model.rankNum = i;
                                        temp_model.teamName = teamName;
                                        temp_model.fractionValue = fractionValue;
                                        tempList.Add(temp_model);
                                    }
                                }
                            }
                            break;
                        }
                    // E_RANK_PEAKMAX also refreshes the honor names. Array.Clear first nulls the
                    // old names, so when the reply has no honor list the array keeps its length
                    // with null entries.
                    case eRankType.E_RANK_PEAKMAX:
                        {
                            System.Array.Clear(m_HonorPlayerName, 0, m_HonorPlayerName.Length);
                            if (honorNames != null)
                            {
                                m_HonorPlayerName = new string[honorNames.Value.Length];
                                for (int i = 0; i < honorNames.Value.Length; i++)
                                {
                                    m_HonorPlayerName[i] =  honorNames.Value[i].getValueString();
                                }   
                            }

                            if (listData !=null)
                            {
                                for (int i = 0; i < listData.Value.Length; i++)
                                {
                                    ErlArray tempArray = listData.Value[i] as ErlArray;
                                    if (tempArray != null)
                                    {
                                        string teamName = tempArray.Value[0].getValueString();
                                        string playerName = tempArray.Value[1].getValueString();
                                        int playerCount = StringKit.toInt(tempArray.Value[2].getValueString());
                                        int complex = StringKit.toInt(tempArray.Value[3].getValueString());

                                        tagRankInfo temp_model = new tagRankInfo();
                                        temp_model.rankNum = i;
                                        temp_model.teamName = teamName;
                                        temp_model.maxPlayerName = playerName;
                                        // When the count is above 0 it is appended, so name "A"
                                        // with count 3 shows as "A+3".
                                        if (playerCount > 0)
                                        {
                                            temp_model.maxPlayerName = playerName + "+" + playerCount.ToString();
                                        }
                                        temp_model.complex = complex;
                                        tempList.Add(temp_model);
                                    }
                                }
                            }
                            break;
                        }
                    // E_RANK_MAXTEAM rows are [teamName, level, complex].
                    case eRankType.E_RANK_MAXTEAM:
                        {
                            if (listData !=null)
                            {
                                for (int i = 0; i < listData.Value.Length; i++)
                                {
                                    ErlArray tempArray = listData.Value[i] as ErlArray;
                                    if (tempArray != null)
                                    {
                                        string teamName = tempArray.Value[0].getValueString();
                                        int lvl = StringKit.toInt(tempArray.Value[1].getValueString());
                                        int complex = StringKit.toInt(tempArray.Value[2].getValueString());
                                        tagRankInfo temp_model = new tagRankInfo();
                                        temp_model.rankNum = i;
                                        temp_model.teamName = teamName;
                                        temp_model.teamLvel = lvl;
                                        temp_model.complex = complex;
                                        tempList.Add(temp_model);
                                    }
                                }
                            }
                            break;
                        }

                }

                // The callback runs after the list is filled, on every parsed reply, and it
                // receives the type read from the reply rather than the type requested.
                if (m_callBackUpdate != null)
                {
                    m_callBackUpdate.Invoke(eType);
                }
            }
        }

    }
    /// <summary>
    /// Only sets the base itfReConntion flag; no rankings are requested again here.
    /// </summary>
    public override void OnReConnection()
    {
        itfReConntion = true;
    }
}
