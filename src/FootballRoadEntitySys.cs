/*
 * Tracks this player's football road progress and a log of random events, keeping both in sync
 * with the server and the FootballRoadPanel. The progress covers the root count, current event id,
 * win rate, rank and can-again flag. InitData subscribes to the event and rank pushes and requests
 * the full state, which OnRecinit_FootBallRoadMsg parses; OnReConnection repeats that request and
 * flags the reply to notify the panel. SendStarMsg asks the server for one step, and its reply
 * updates the state, builds a reward record and description text, and hands them to the panel.
 * ResolveRandEventMsg turns a server event array into display strings for all three event paths.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FootballRoadEntitySys : BaseSystem
{  
    /// <summary>
    /// 事件数据最大数量
    /// </summary>
	public const uint EVENTDATA_MAXNUM = 30;

    //自身数据
    private uint m_uDoEventId;                                              //当前事件ID
    private uint m_uRootNum;                                                //根数
    private uint m_uVictoryPercent;                                         //胜率
    private uint m_uRank;                                                   //排行
    private int m_nCanAgain;                                                //是否能再来一次
    /// <summary>
    /// Created once in InitData. The init reply clears and refills it, and event pushes append to
    /// it through AddEventData.
    /// </summary>
    private List<tagFootballRoadEventData> m_listEventData;                 //随机事件数据列表
    /// <summary>
    /// Filled from the PVP part of a star reply, and keeps its previous value when a reply carries
    /// none.
    /// </summary>
    public string pvpName = string.Empty;                                   //PVP客户端名字
    public string pvpIcon = string.Empty;                                   //PVP客户端头像
    #region 接口

    //获取当前事件ID
    public uint itfDoEventId
    {
        get { return m_uDoEventId; }
        set { m_uDoEventId = value; }
    }

    //获取本人排行
    public uint itfRank
    {
        get { return m_uRank; }
    }

    //获取本人胜率
    public uint itfVictoryPercent
    {
        get { return m_uVictoryPercent; }
    }

    //能否再来一次
    public int itfCanAgain
    {
        get { return m_nCanAgain; }
    }

    //随机事件数据列表
    public List<tagFootballRoadEventData> itflistEventData
    {
        // Null until InitData runs.
        get { return m_listEventData; }
    }
    #endregion

    public FootballRoadEntitySys()
    {
	}

    //初始化足球之路数据
    public override bool InitData( uint uType, Entity entity, byte[] data )
    {
        // The list is created only once, so running InitData again keeps the same instance.
        if (m_listEventData == null)
        {
            m_listEventData = new List<tagFootballRoadEventData>();
        }
        base.InitData( uType, entity, data );
        MsgManager.GetSingel().eventSrv.SubscribeEvent(S2CMsgCMD.FOOTBALL_ROAD_EVENT_MSG, OnRecEventMsg);
        MsgManager.GetSingel().eventSrv.SubscribeEvent(S2CMsgCMD.FOOTBALL_ROAD_RANK_MSG, OnRecRankWinMsg);

        // Marked false until the init reply arrives; OnRecinit_FootBallRoadMsg sets it back to
        // true before parsing, even when the payload is unusable.
        m_bEnterGame = false;

        //初始化数据
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.INIT_FOOTBALL_ROAD);
        MsgManager.GetSingel().SendMsg(msg, OnRecinit_FootBallRoadMsg);
        return true;
	}


    public override void BackInit()
    {

    }

    public override void OnTimer(float fdeltaTime)
    {

    }

    /// <summary>
    /// 销毁
    /// </summary>
    public override void Destory()
    {
        MsgManager.GetSingel().eventSrv.UnSubscribeEvent(S2CMsgCMD.FOOTBALL_ROAD_EVENT_MSG, OnRecEventMsg);
        MsgManager.GetSingel().eventSrv.UnSubscribeEvent(S2CMsgCMD.FOOTBALL_ROAD_RANK_MSG, OnRecRankWinMsg);
    }

    // 添加随机事件记录
    public void AddEventData(tagFootballRoadEventData data)
    {
        // Keeps at most EVENTDATA_MAXNUM entries. At 30, the oldest entry (index 0) is removed
        // before adding, so the count stays 30 and the panel is told to refresh the view rather
        // than append an item. Below 30 the entry is simply appended, so 12 becomes 13 with the
        // add flag set.
        if (m_listEventData != null)
        {
            bool bIsUpdate = false;
            bool bIsAdd = true;
            if (m_listEventData.Count >= EVENTDATA_MAXNUM)
            {
                m_listEventData.RemoveAt(0);
                bIsUpdate = true;
                bIsAdd = false;
            }
            m_listEventData.Add(data);
            //刷新界面
            FootballRoadPanel FootBallRoadPanel = GuiMgr.GetComponentOnRoot<FootballRoadPanel>("FootBallRoadPanel");
            if (FootBallRoadPanel != null)
            {
                FootBallRoadPanel.itfUpdateScorllView = false;
                FootBallRoadPanel.itfAddScorllViewItem = false;
                FootBallRoadPanel.itfUpdateScorllView = bIsUpdate;
                FootBallRoadPanel.itfAddScorllViewItem = bIsAdd;
                FootBallRoadPanel.itfDataTemp = data;
            }
        }
    }

    /// <summary>
    /// 初始足球之路数据消息回应
    /// </summary>
    /// <param name="c"></param>
    /// <param name="obj"></param>
    public void OnRecinit_FootBallRoadMsg(Connect c, object obj)
    {
        // Set before anything is parsed, so it is true even when the reply carries no array.
        m_bEnterGame = true;
        ErlKVMessage kv = obj as ErlKVMessage;
        if (kv != null)
        {
            ErlArray arry = kv.getValue("msg") as ErlArray;
            if (arry != null)
            {
                // Cleared only when the reply is an array. Entries then come from the server list
                // in order and are not capped here.
                m_listEventData.Clear();

                int nIndex = 0;

                // Fields are read by a running index in a fixed order, positions 0 to 4, with the
                // event list at position 5.
                m_uRootNum = (uint)StringKit.toInt(arry.Value[nIndex++].getValueString());                      //根数
                m_uDoEventId = (uint)StringKit.toInt(arry.Value[nIndex++].getValueString());                    //当前事件ID

                m_uVictoryPercent = (uint)StringKit.toInt(arry.Value[nIndex++].getValueString());               //胜率
                m_uRank = (uint)StringKit.toInt(arry.Value[nIndex++].getValueString());                         //排行

                m_nCanAgain = StringKit.toInt(arry.Value[nIndex++].getValueString());                            //是否能再来一次
                //随机事件列表
                ErlList listErlRandEvent = arry.Value[nIndex++] as ErlList;
                if (listErlRandEvent != null)
                {
                    for (int nCounterEvent = 0; nCounterEvent != listErlRandEvent.Value.Length; nCounterEvent++)
                    {
                        //随机事件
                        ErlArray erlArryRandEvent = listErlRandEvent.Value[nCounterEvent] as ErlArray;
                        if (erlArryRandEvent != null)
                        {
                            tagFootballRoadEventData randEventData = null ;
                            ResolveRandEventMsg(ref erlArryRandEvent, out randEventData);
                            m_listEventData.Add(randEventData);
                        }
                    }
                }
                
                // After OnReConnection, the flag is consumed here and the FootBallRoadAnchor panel
                // is told to reconnect; this happens only when the reply parsed as an array.
                if (itfReConntion)//断线重连
                {
                    itfReConntion = false;
                    BasePanel callPanel = GuiMgr.GetSingel().GetBasePanelOnList("FootBallRoadAnchor");
                    if (callPanel != null)
                    {
                        callPanel.OnReConnection();
                    }
                }
            }
        }

    }

    #region 发送抢星消息
    /// <summary>
    /// The argument is sent unchanged under the xunhui key, and the reply goes to OnRecStarMsg.
    /// </summary>
    public void SendStarMsg(int nVal)
    {
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.STAR_FOOTBALL_ROAD);
        msg.addValue("xunhui", new ErlInt(nVal));
        MsgManager.GetSingel().SendMsg(msg, OnRecStarMsg);
    }

    /// <summary>
    /// The reply layout is [type atom, event id, roots, can-again, gift list, optional event]. The
    /// state fields are updated before the panel check, so they change even when the panel is
    /// absent. Without the panel, everything after that point is skipped, including the PVP name
    /// and icon.
    /// </summary>
    public void OnRecStarMsg(Connect c, object obj)
    {
        ErlKVMessage kv = obj as ErlKVMessage;
        if (kv != null)
        {
            ErlArray arry = kv.getValue("msg") as ErlArray;
            if (arry != null )
            {
                // Stays E_FRET_NONE when the atom is missing or is not one of the listed values.
                eFootballRoadEventType eEventType = eFootballRoadEventType.E_FRET_NONE;

                #region 解析返回数据 --获取类型 
                //事件类型
                ErlAtom eventType = arry.Value[0] as ErlAtom;
                if (eventType != null)
                {
                    if (eventType.Value.CompareTo("money") == 0)//金钱
                    {
                        eEventType = eFootballRoadEventType.E_FRET_MONEY;
                    }
                    else if (eventType.Value.CompareTo("exp") == 0)//经验
                    {
                        eEventType = eFootballRoadEventType.E_FRET_EXP;
                    }
                    else if (eventType.Value.CompareTo("player") == 0)//球员卡
                    {
                        eEventType = eFootballRoadEventType.E_FRET_PLAYERCARDS;
                    }
                    else if (eventType.Value.CompareTo("equipment") == 0)//装备卡
                    {
                        eEventType = eFootballRoadEventType.E_FRET_EQUIPCARDS;
                    }
                    else if (eventType.Value.CompareTo("goods") == 0)//道具卡
                    {
                        eEventType = eFootballRoadEventType.E_FRET_GOODS;
                    }
                    else if (eventType.Value.CompareTo("match") == 0)//PVP
                    {
                        eEventType = eFootballRoadEventType.E_FRET_MATCH;
                    }
                    else if (eventType.Value.CompareTo("none") == 0)//面前事件
                    {
                        eEventType = eFootballRoadEventType.E_FRET_TKS;
                    }
                }
                
                m_uDoEventId = (uint)StringKit.toInt(arry.Value[1].getValueString());                          //当前事件
                m_uRootNum = (uint)StringKit.toInt(arry.Value[2].getValueString());                            //根数               
                m_nCanAgain = StringKit.toInt(arry.Value[3].getValueString());                                 //是否再来一次

                //界面
                FootballRoadPanel FootBallRoadPanel = GuiMgr.GetComponentOnRoot<FootballRoadPanel>("FootBallRoadPanel");
                if (FootBallRoadPanel == null)
                {
                    return;
                }
                // Cleared first, so a reply without a gift list leaves no gift from the previous
                // step on the panel.
                FootBallRoadPanel.itfGetData = null;
                //---------获取随机事件description-----------------------------
                string strDescription = string.Empty;
                //获取数据
                ErlList gifeDataList = arry.Value[4] as ErlList;
                
                if(gifeDataList != null )
                {
                    tagFootBallGiftData data = new tagFootBallGiftData();
                    if (data == null)
                    {
                        return;
                    }
                    data.eventType = eEventType;
                    data.uID = 0;
                    // Each gift entry is a [kind, value] pair. Money and exp add a description
                    // line and set the amount; card kinds set uID and eType, so the last card
                    // entry wins.
                    for (int i = 0; i < gifeDataList.Value.Length; i++)
                    {
                        ErlArray erlArry = gifeDataList.Value[i] as ErlArray;
                        if (erlArry != null)
                        {
                            ErlAtom erlAtom = erlArry.Value[0] as ErlAtom;
                            if (erlAtom != null)
                            {
                                int nVal = StringKit.toInt(erlArry.Value[1].getValueString());
                                if (erlAtom.Value.CompareTo("money") == 0)//金钱
                                {
                                    if (eEventType == eFootballRoadEventType.E_FRET_MONEY)
                                    {
                                        // When the event itself is a money event, the amount is
                                        // shown as two halves. Integer division means 200 shows
                                        // 100+100 and 101 shows 50+50, while nMoney keeps the full
                                        // value.
                                        strDescription += " "+ DataManager.GetLanguage(581) + (nVal / 2).ToString() + DataManager.GetLanguage(597) 
                                                        + "+"+nVal/2 + DataManager.GetLanguage(597) + "\n";
                                    }
                                    else
                                    {
                                        strDescription += " "+DataManager.GetLanguage(581) + nVal.ToString() + DataManager.GetLanguage(597) + "\n";
                                    }
                                    data.nMoney = nVal;
                                }
                                else if (erlAtom.Value.CompareTo("exp") == 0)//经验
                                {
                                    if (eEventType == eFootballRoadEventType.E_FRET_EXP)
                                    {
                                        // The same split as for money applies when the event is an
                                        // exp event, so 60 shows 30+30 and nExp keeps 60.
                                        strDescription += " " + DataManager.GetLanguage(581) + (nVal / 2).ToString() + DataManager.GetLanguage(792)
                                                        + "+" + (nVal / 2).ToString() + DataManager.GetLanguage(792) + "\n";
                                    }
                                    else
                                    {
                                        strDescription += " " + DataManager.GetLanguage(581) + nVal.ToString() + DataManager.GetLanguage(792) + "\n";
                                    }
                                    data.nExp  = nVal;
                                }
                                else if (erlAtom.Value.CompareTo("player") == 0)//球员卡
                                {
                                    data.uID = (uint)nVal;
                                    data.eType = eCardsType.E_CARDS_PLAYER;
                                }
                                else if (erlAtom.Value.CompareTo("equipment") == 0)//装备卡
                                {
                                    data.uID = (uint)nVal;
                                    data.eType = eCardsType.E_CARDS_EQUIP;
                                }
                                else if (erlAtom.Value.CompareTo("goods") == 0)//道具卡
                                {
                                    data.uID = (uint)nVal;
                                    data.eType = eCardsType.E_CARDS_ITEM;
                                }                               
                            }
                        }
                    }
                    FootBallRoadPanel.itfGetData = data;
                }
                #endregion

                //随机事件
                tagFootballRoadEventData randEventData = null;
                // Position 5 is optional. When present, it is parsed here as a random event and,
                // below, also read as PVP data.
                if (arry.Value.Length > 5)
                {
                    ErlArray erlArryRandEvent = arry.Value[5] as ErlArray;
                    if (erlArryRandEvent != null)
                    {                     
                        ResolveRandEventMsg(ref erlArryRandEvent, out randEventData);
                    }
                }
                //------pvp数据------------
                ErlArray arryPVP = arry.Value.Length > 5 ? arry.Value[5] as ErlArray : null;
                if(arryPVP != null)
                {
                    // The PVP part is the event's second element, which must be exactly two pairs;
                    // the name and the logo are each taken from the second slot of their pair.
                    arryPVP = arryPVP.Value[1] as ErlArray;
                    if(arryPVP != null && arryPVP.Value.Length == 2)
                    {
                        ErlArray arryName = arryPVP.Value[0] as ErlArray;
                        ErlArray arryLogo = arryPVP.Value[1] as ErlArray;
                        if(arryName != null && arryLogo != null)
                        {
                            pvpName = arryName.Value[1].getValueString();
                            pvpIcon = arryLogo.Value[1].getValueString();
                        }
                    }
                }
                //刷新界面
                if (randEventData != null)
                {
                    // The event's description id selects the panel shown. The background refresh
                    // and effect text below run either way, and the text is empty when the gift
                    // list had no money or exp.
                    FootBallRoadPanel.ShowBabyPanel((int)randEventData.nEventDescId,false,randEventData);
                }
                FootBallRoadPanel.UpdateEventBackground(this);
                FootBallRoadPanel.itfStrEffectText = strDescription;
            }
            else
            {
                // A reply that is not an array is read as an atom, and only "energy_not_enough" is
                // handled; any other atom is ignored.
                ErlAtom error = kv.getValue("msg") as ErlAtom;
                if (error != null)
                {
                    if (error.Value.CompareTo("energy_not_enough") == 0)//因为活跃度不足，弹出购买框
                    {
                        UIMessageBox.GetSingel().ShowShopUtil(MessageBoxBuyType.E_BOXBUY_ENERGY);
                    }
                }

            }
        }
    }

    /// <summary>
    /// 返回随机事件
    /// </summary>
    private void ResolveRandEventMsg(ref ErlArray erlArryRandEvent,out tagFootballRoadEventData randEventData)
    {
        // Always produces a new object, so callers never receive null. The array is [description
        // id, optional list of [key, value] pairs].
        randEventData = new tagFootballRoadEventData();
        if (erlArryRandEvent != null && randEventData != null)
        {
            randEventData.nEventDescId = StringKit.toInt(erlArryRandEvent.Value[0].getValueString());

            Property temp = DataManager.GetSingel().itfFootBallRoadRandEvenPropertLoader.GetProperty(randEventData.nEventDescId);
            if (temp != null)
            {
                // The event type comes from column 1 of the random-event property row; when no row
                // exists for the id, eEventType stays at its default.
                randEventData.eEventType = (eFootballRoadEventType)(byte)temp.ToInt(1);
            }
            if (erlArryRandEvent.Value.Length > 1)
            {
                ErlArray randEventValArry = erlArryRandEvent.Value[1] as ErlArray;
                if (randEventValArry != null)
                {
                    for (int nIndex = 0; nIndex != randEventValArry.Value.Length; nIndex++)
                    {
                        ErlArray erlArrySub = randEventValArry.Value[nIndex] as ErlArray;
                        if (erlArrySub != null)
                        {
                            ErlAtom attrKeyWord = erlArrySub.Value[0] as ErlAtom;
                            if (attrKeyWord != null)
                            {
                                // Values are stored as display text in server order. name, money
                                // and exp are kept as sent, pve becomes a duplicate name, player
                                // and equipment cards become column 2 of their property row, and
                                // goods become column 3. An id with no property row, or an unknown
                                // key, keeps the raw string.
                                string attrVal = erlArrySub.Value[1].getValueString();
                                //pvp/金钱/经验,不需要转换
                                if (attrKeyWord.Value.CompareTo("name") == 0
                                    || attrKeyWord.Value.CompareTo("money") == 0
                                    || attrKeyWord.Value.CompareTo("exp") == 0)
                                {
                                }
                                else if (attrKeyWord.Value.CompareTo("pve") == 0)
                                {
                                    attrVal = DataManager.GetSingel().itfMatchDuplicatePropertyLoader.GetName(StringKit.toInt(attrVal));
                                }
                                else if (attrKeyWord.Value.CompareTo("player") == 0)//球员卡
                                {
                                    Property propertyTemp = DataManager.GetSingel().itfPlayerCardsPropertyLoader.GetProperty(StringKit.toInt(attrVal));
                                    if (propertyTemp != null)
                                    {
                                        attrVal = propertyTemp.ToString(2);
                                    }
                                }
                                else if (attrKeyWord.Value.CompareTo("equipment") == 0)//装备卡
                                {
                                    Property propertyTemp = DataManager.GetSingel().itfEquipCardsPropertyLoader.GetProperty(StringKit.toInt(attrVal));
                                    if (propertyTemp != null)
                                    {
                                        attrVal = propertyTemp.ToString(2);
                                    }
                                }
                                else if (attrKeyWord.Value.CompareTo("goods") == 0)//道具卡
                                {
                                    Property propertyTemp = DataManager.GetSingel().itfItemCardsPropertyLoader.GetProperty(StringKit.toInt(attrVal));
                                    if (propertyTemp != null)
                                    {
                                        attrVal = propertyTemp.ToString(3);
                                    }
                                }

                                randEventData.listVal.Add(attrVal);
                            }
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region 抢星事件信息返回
    /// <summary>
    /// A server push carrying a single random event. It is parsed the same way as in star replies
    /// and appended through AddEventData, so the 30-entry cap applies.
    /// </summary>
    public void OnRecEventMsg(tagBaseEvent baseEvent)
    {
        tagMsgEvent msgEvent = baseEvent as tagMsgEvent;
        if (msgEvent != null)
        {
            ErlKVMessage erlMsg = msgEvent.msg;
            if (erlMsg != null)
            {
                ErlArray erlArry = erlMsg.getValue("msg") as ErlArray;
                if (erlArry != null)
                {
                    tagFootballRoadEventData randEventData = null;
                    ResolveRandEventMsg(ref erlArry, out randEventData);
                    AddEventData(randEventData);
                }
            }
        }
    }
    #endregion

    #region 获取玩家胜率和排名
    /// <summary>
    /// A push carrying [rank, win rate]: both fields are overwritten, and the role panel is
    /// refreshed when it exists.
    /// </summary>
    public void OnRecRankWinMsg(tagBaseEvent baseEvent)
    {
        tagMsgEvent msgEvent = baseEvent as tagMsgEvent;
        if (msgEvent != null)
        {
            ErlKVMessage erlMsg = msgEvent.msg;
            if (erlMsg != null)
            {
                ErlArray erlArry = erlMsg.getValue("msg") as ErlArray;
                if (erlArry != null )
                {
                    m_uRank = (uint)StringKit.toInt(erlArry.Value[0].getValueString());
                    m_uVictoryPercent = (uint)StringKit.toInt(erlArry.Value[1].getValueString());

                    FootballRoadPanel FootBallRoadPanel = GuiMgr.GetComponentOnRoot<FootballRoadPanel>("FootBallRoadPanel");
                    if (FootBallRoadPanel != null)
                    {
                        FootBallRoadPanel.UpdateRolePanle();
                    }
                }
            }
        }
    }
    #endregion

    #region 获取排行榜信息
    /// <summary>
    /// Requests one page of the ranking, sending the page number unchanged.
    /// </summary>
    public void SendRankMsg(int nPage)
    {
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.RANK_FOOTBALL_ROAD);
        msg.addValue("page", new ErlInt(nPage));
        MsgManager.GetSingel().SendMsg(msg, OnRecRankMsg);
    }

    /// <summary>
    /// Each row is [rank, guid, logo, name, win rate, match count]. A row whose guid equals the
    /// main player's GUID also updates this player's rank and win rate and refreshes the role
    /// panel.
    /// </summary>
    public void OnRecRankMsg(Connect c, object obj)
    {
        ErlKVMessage kv = obj as ErlKVMessage;
        if (kv != null)
        {
            ErlArray arry = kv.getValue("msg") as ErlArray;
            if (arry != null)
            {
                List<tagFootballRoadRankData> rankDataList = new List<tagFootballRoadRankData>();
                if (rankDataList != null)
                {
                    for (int nIndex = 0; nIndex != arry.Value.Length; nIndex++)
                    {
                        ErlArray erlArry = arry.Value[nIndex] as ErlArray;
                        if (erlArry != null)
                        {
                            tagFootballRoadRankData rankData = new tagFootballRoadRankData();

                            rankData.nRank = StringKit.toInt(erlArry.Value[0].getValueString());                                //排名
                            rankData.nGuid = StringKit.toInt(erlArry.Value[1].getValueString());                                //Guid
                            rankData.nLogo = StringKit.toInt(erlArry.Value[2].getValueString());                                //头像
                            rankData.strName = erlArry.Value[3].getValueString();                                               //名字
                            rankData.nVictoryPercent = StringKit.toInt(erlArry.Value[4].getValueString());                      //胜率
                            rankData.nMatchNum = StringKit.toInt(erlArry.Value[5].getValueString());                            //参赛次数

                            rankDataList.Add(rankData);
                            
                            //玩家名次
                            if(rankData.nGuid == Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.GUID))
                            {
                                m_uRank = (uint)rankData.nRank;
                                m_uVictoryPercent = (uint)rankData.nVictoryPercent;

                                FootballRoadPanel FootBallRoadPanel = GuiMgr.GetComponentOnRoot<FootballRoadPanel>("FootBallRoadPanel");
                                if (FootBallRoadPanel != null)
                                {
                                    FootBallRoadPanel.UpdateRolePanle();
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region 当前系统的断线重连//由于网络原因，不能进行断线重连,从新初始化数据即可
    public override void OnReConnection()
    {
        // The flag makes the init reply call OnReConnection on the FootBallRoadAnchor panel once
        // the data is back.
        itfReConntion = true;
        //初始化数据
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.INIT_FOOTBALL_ROAD);
        MsgManager.GetSingel().SendMsg(msg, OnRecinit_FootBallRoadMsg);

    }
    #endregion
}
