/*
 * Keeps the client's copy of the player's achievement records and exchanges achievement messages
 * with the server. InitData subscribes to achievement push messages and then requests the full
 * list. OnRecInitAchieveSys fills ItfListTagAchieveiInfor from the reply, OnRecAchievementMsg
 * merges later pushes into it and fires a refresh event on the main player, and OnRecGetAwardMsg
 * applies an award reply and shows what was granted. ChargeCanGet and SetDoingTypeAndItem pick an
 * achievement and write its type and sid into m_nType and m_nOpenId, which callers read
 * afterwards. OnReConnection clears the list and repeats the initial request.
 */
using System.Collections.Generic;

/// <summary>
/// 玩家成就（实体）系统类
/// </summary>
public class AchievementEntitySys : BaseSystem
{
    //当前选中的成就类型
    public eAchievementType eSelectAchieveType;

    //玩家成就信息列表
    public List<tagAchieveInfor> m_ListTagAchieveiInfor;
    /// <summary>
    /// Creates the list on first read, so code going through this property never sees null, while
    /// the public field itself stays null until then.
    /// </summary>
    public List<tagAchieveInfor> ItfListTagAchieveiInfor
    {
        get
        {
            if (null == m_ListTagAchieveiInfor)
            {
                m_ListTagAchieveiInfor = new List<tagAchieveInfor>();
            }

            return m_ListTagAchieveiInfor;
        }
    }

    //领取成就时用的变量
    public int m_nType = 0;
    /// <summary>
    /// Shares the role of an output slot with m_nType: ChargeCanGet and SetDoingTypeAndItem
    /// overwrite both, and a successful award reply resets them to eSelectAchieveType and 0.
    /// </summary>
    public int m_nOpenId = 0;

    /// <summary>
    /// 基类接口
    /// </summary>
    public override bool InitData(uint uType, Entity entity, byte[] data)
    {
        base.InitData(uType, entity, data);

        // Stays false until OnRecInitAchieveSys runs, which sets it to true whatever the reply
        // holds.
        m_bEnterGame = false;      

        // 成就消息，添加事件
        MsgManager.GetSingel().eventSrv.SubscribeEvent(S2CMsgCMD.ACHIEVEMENT, OnRecAchievementMsg);

        //向服务器请求所有成就信息
        SendInitAchieveSys();

        return true;
    }

    /// <summary>
    /// 基类接口
    /// </summary>
    public override void BackInit()
    {
    }

    /// <summary>
    /// 基类接口
    /// </summary>
    public override void OnTimer(float fdeltaTime)
    {
    }

    /// <summary>
    /// 基类接口
    /// </summary>
    public override void Destory()
    {
        //成就消息，移除事件
        MsgManager.GetSingel().eventSrv.UnSubscribeEvent(S2CMsgCMD.ACHIEVEMENT, OnRecAchievementMsg);
    }

    /// <summary>
    /// Unity3D开始
    /// </summary>
    void Start()
    {
    }

    /// <summary>
    /// Unity3D循环
    /// </summary>
    void Update()
    {
    }

    /// <summary>
    /// 成就系统（客户端 - 服务器）
    /// </summary>
    private void SendInitAchieveSys()
    {
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.INIT_ACHIEVEMENT);
        // The reply goes to OnRecInitAchieveSys through this callback, not through the ACHIEVEMENT
        // subscription.
        MsgManager.GetSingel().SendMsg(msg, OnRecInitAchieveSys);
    }

    /// <summary>
    /// 收到服务器消息 成就系统（实体）
    /// </summary>
    public void OnRecInitAchieveSys(Connect c, System.Object obj)
    {
        // Set before the payload is checked, so a reply without a usable list still marks the
        // initial load as done.
        m_bEnterGame = true;

        ErlKVMessage kv = obj as ErlKVMessage;
        if (null != kv)
        {
            // msg is read as a list of tuples {sid, state, progress tuple, collected count}; if it
            // is not a list, nothing is parsed.
            ErlList msg = kv.getValue("msg") as ErlList;

            if (null != msg)
            {
                // 服务器可能发来的是空，不是list
                for (int i = 0; i != msg.Value.Length; ++i)
                {
                    // A record is added for every element, so an element that is not a tuple still
                    // adds one holding only its constructor values.
                    tagAchieveInfor tagAchieveInfor_temp = new tagAchieveInfor();

                    ErlArray achieveListTuple = msg.Value[i] as ErlArray;
                    if (null != achieveListTuple)
                    {
                        tagAchieveInfor_temp.nAchieveSid =
                            StringKit.toInt(achieveListTuple.Value[0].getValueString());
                        tagAchieveInfor_temp.nState =
                            StringKit.toInt(achieveListTuple.Value[1].getValueString());

                        // Element 2 holds the progress values, appended as strings in order; if it
                        // is not a tuple, no progress values are added.
                        ErlArray tupleInter = achieveListTuple.Value[2] as ErlArray;
                        if (null != tupleInter)
                        {
                            for (int j = 0; j != tupleInter.Value.Length; ++j)
                            {
                                string str = tupleInter.Value[j].getValueString();
                                tagAchieveInfor_temp.nDoneProgress.Add(str);
                            }
                        }

                        tagAchieveInfor_temp.nGetNum =
                           StringKit.toInt(achieveListTuple.Value[3].getValueString());
                    }

                    // Records are appended, not merged by sid, so the list has to be empty
                    // beforehand; OnReConnection clears it before re-requesting.
                    ItfListTagAchieveiInfor.Add(tagAchieveInfor_temp);
                }

                if (null != ItfListTagAchieveiInfor && ItfListTagAchieveiInfor.Count > 0)
                {
                    // Puts state 0 records first, then state -1, then state 1.
                    ItfListTagAchieveiInfor.Sort(ComparState);
                }
            }
        }

        // Only OnReConnection sets this flag; clearing it before notifying the AchievementAnchor
        // panel keeps a later ordinary init reply from notifying it again.
        if (itfReConntion == true)
        {
            itfReConntion = false;
            BasePanel panel = GuiMgr.GetSingel().GetBasePanelOnList("AchievementAnchor");
            if (panel != null)
            {
                panel.OnReConnection();
            }
        }
    }

    /// <summary>
    /// Orders records by state 0, then -1, then 1, and by ascending sid within one state; a null
    /// record sorts before a non-null one. flag is worked out as "itemOne ranks higher" and then
    /// negated. Example as state/sid: 1/5, -1/3, 0/7, 0/2 sorts to 0/2, 0/7, -1/3, 1/5. Two records
    /// whose differing states are not both among -1, 0 and 1 compare as equal.
    /// </summary>
    public int ComparState(tagAchieveInfor itemOne, tagAchieveInfor itemTwo)
    {
        if (null == itemOne)
        {
            if (null == itemTwo)
            {
                return 0;
            }

            return -1;
        }
        else if (null == itemTwo)
        {
            return 1;
        }

        int flag = 0;

        if (itemOne.nState == 0 && itemTwo.nState == -1)
        {
            flag = 1;
        }
        else if (itemOne.nState == 0 && itemTwo.nState == 1)
        {
            flag = 1;
        }
        else if (itemOne.nState == 1 && itemTwo.nState == 0)
        {
            flag = -1;
        }
        else if (itemOne.nState == 1 && itemTwo.nState == -1)
        {
            flag = -1;
        }
        else if (itemOne.nState == -1 && itemTwo.nState == 0)
        {
            flag = -1;
        }
        else if (itemOne.nState == -1 && itemTwo.nState == 1)
        {
            flag = 1;
        }
        else if (itemOne.nState == itemTwo.nState)
        {
            if (itemOne.nAchieveSid < itemTwo.nAchieveSid)
            {
                flag = 1;
            }
            else if (itemOne.nAchieveSid > itemTwo.nAchieveSid)
            {
                flag = -1;
            }
        }

        // Negating turns flag 1 into the negative result that makes List.Sort place itemOne first.
        return 0 - flag;
    }
    /// <summary>
    /// Scans in list order for the first record with state 0. On a hit it reads that sid's
    /// ACHIEVE_TYPE from the achievement config, stores type and sid in m_nType and m_nOpenId, and
    /// returns true. An empty list, or one with no state 0 record, returns false and leaves both
    /// fields unchanged.
    /// </summary>
    public bool ChargeCanGet()
    {
        bool bCanGet = false;
        if (ItfListTagAchieveiInfor.Count > 0)
        {
            for (int i = 0; i != ItfListTagAchieveiInfor.Count; ++i)
            {
                tagAchieveInfor tagAchieve_temp = ItfListTagAchieveiInfor[i];
                if (tagAchieve_temp.nState == 0)
                {
                    //这个成就可领取
                    Property itemProperty = DataManager.GetSingel().itfAchievementPropertyLoader.GetProperty(ItfListTagAchieveiInfor[i].nAchieveSid);

                    m_nType = itemProperty.ToInt((uint)eAchievementDataProperty.ACHIEVE_TYPE);
                    m_nOpenId = ItfListTagAchieveiInfor[i].nAchieveSid;
                    bCanGet = true;
                    break;
                }
                else if (i == ItfListTagAchieveiInfor.Count - 1 && ItfListTagAchieveiInfor[i].nState != 0)
                {
                    bCanGet = false;
                }
            }

            return bCanGet;
        }

        return false;
    }
    /// <summary>
    /// Chooses an achievement to show as in progress and writes its type and sid to m_nType and
    /// m_nOpenId. The branch taken depends on whether the list is empty and whether it holds a
    /// state -1 record.
    /// </summary>
    public void SetDoingTypeAndItem()
    {
        if (ItfListTagAchieveiInfor.Count > 0)
        {
            for (int i = 0; i != ItfListTagAchieveiInfor.Count; ++i)
            {
                // The first state -1 record in list order becomes the choice. If the config has a
                // same-type sid below it with no record in the list, the first such sid met while
                // enumerating the config wins instead. Example: record 12 has state -1, the config
                // has same-type sids 10, 11 and 12, and only 11 and 12 have records; 10 is chosen.
                if (ItfListTagAchieveiInfor[i].nState == -1)
                {
                    Property itemProperty = DataManager.GetSingel().itfAchievementPropertyLoader.GetProperty(ItfListTagAchieveiInfor[i].nAchieveSid);
                    m_nType = itemProperty.ToInt((uint)eAchievementDataProperty.ACHIEVE_TYPE);
                    m_nOpenId = ItfListTagAchieveiInfor[i].nAchieveSid;

                    Dictionary<int, Property> achievementProper = DataManager.GetSingel().itfAchievementPropertyLoader.GetDictionary();

                    if (null != achievementProper)
                    {
                        foreach(KeyValuePair<int,Property>childtemp in achievementProper)
                        {
                            Property itemProperty_temp =  DataManager.GetSingel().itfAchievementPropertyLoader.GetProperty(childtemp.Key);

                            if (itemProperty_temp.ToInt((uint)eAchievementDataProperty.ACHIEVE_TYPE) == itemProperty.ToInt((uint)eAchievementDataProperty.ACHIEVE_TYPE)
                                &&
                                childtemp.Key < ItfListTagAchieveiInfor[i].nAchieveSid)
                            {
                                if(!ItfListTagAchieveiInfor.Exists(child => { return child.nAchieveSid == childtemp.Key; }))
                                {
                                    m_nType = itemProperty_temp.ToInt((uint)eAchievementDataProperty.ACHIEVE_TYPE);
                                    m_nOpenId = childtemp.Key;
                                    break;
                                }
                            }
                        }
                    }

                    // Stops the outer loop so only the first state -1 record is considered.
                    break;
                }
                else if (i == ItfListTagAchieveiInfor.Count - 1 && ItfListTagAchieveiInfor[i].nState != -1)
                {
                    // Reached only at the last index when no earlier record had state -1, because
                    // a state -1 record breaks the loop. Every config sid without a record
                    // overwrites the fields, so the last one in enumeration order is kept; if
                    // every sid has a record, the fields stay as they were.
                    Dictionary<int, Property> achievementProper = DataManager.GetSingel().itfAchievementPropertyLoader.GetDictionary();

                    if (null != achievementProper)
                    {
                        foreach (KeyValuePair<int, Property> childDic in achievementProper)
                        {
                            Property itemProperty = DataManager.GetSingel().itfAchievementPropertyLoader.GetProperty(childDic.Key);

                            if (!ItfListTagAchieveiInfor.Exists(child => { return child.nAchieveSid == childDic.Key; }))
                            {
                                m_nType = itemProperty.ToInt((uint)eAchievementDataProperty.ACHIEVE_TYPE);
                                m_nOpenId = childDic.Key;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // With an empty list, takes the first config entry in enumeration order.
            Dictionary<int, Property> achievementProper = DataManager.GetSingel().itfAchievementPropertyLoader.GetDictionary();

            if (null != achievementProper)
            {
                foreach (KeyValuePair<int, Property> child in achievementProper)
                {
                    Property itemProperty = DataManager.GetSingel().itfAchievementPropertyLoader.GetProperty(child.Key);

                    m_nType = itemProperty.ToInt((uint)eAchievementDataProperty.ACHIEVE_TYPE);
                    m_nOpenId = child.Key;
                    break;
                }
            }
        }
    }
    /// <summary>
    /// 收到服务器消息 成就系统
    /// </summary>
    /// <param name="baseEvent"></param>
    public void OnRecAchievementMsg(tagBaseEvent baseEvent)
    {
        // Handles ACHIEVEMENT pushes. Each element of msg uses the same tuple layout as the
        // initial list and is matched to existing records by sid.
        tagMsgEvent msgEvent = baseEvent as tagMsgEvent;
        if (null != msgEvent)
        {
            ErlKVMessage kv =msgEvent.msg;
            if (null != kv)
            {
                ErlList msg = kv.getValue("msg") as ErlList;

                if (null != msg)
                {
                    // 服务器可能发来的是空，不是list
                    for (int i = 0; i != msg.Value.Length; ++i)
                    {
                        ErlArray tupleInfo = msg.Value[i] as ErlArray;

                        // A non-tuple element returns from the handler at once, so later elements
                        // are not applied and no refresh event is fired.
                        if (null == tupleInfo)
                        {
                            return;
                        }

                        tagAchieveInfor tagAchieveInfor_temp = new tagAchieveInfor();
                        tagAchieveInfor_temp.nAchieveSid =
                            StringKit.toInt(tupleInfo.Value[0].getValueString());
                        tagAchieveInfor_temp.nState =
                            StringKit.toInt(tupleInfo.Value[1].getValueString());

                        ErlArray tupleInter = tupleInfo.Value[2] as ErlArray;
                        if (null != tupleInter)
                        {
                            for (int j = 0; j != tupleInter.Value.Length; ++j)
                            {
                                string str = tupleInter.Value[j].getValueString();
                                tagAchieveInfor_temp.nDoneProgress.Add(str);
                            }
                        }

                        tagAchieveInfor_temp.nGetNum =
                           StringKit.toInt(tupleInfo.Value[3].getValueString());

                        if (ItfListTagAchieveiInfor.Count > 0)
                        {
                            for (int j = 0; j != ItfListTagAchieveiInfor.Count; ++j)
                            {
                                // A record with the same sid gets state, progress and count copied
                                // over, and its progress list is replaced rather than extended.
                                if (ItfListTagAchieveiInfor[j].nAchieveSid == tagAchieveInfor_temp.nAchieveSid)
                                {
                                    ItfListTagAchieveiInfor[j].nState = tagAchieveInfor_temp.nState;
                                    ItfListTagAchieveiInfor[j].nDoneProgress = tagAchieveInfor_temp.nDoneProgress;
                                    ItfListTagAchieveiInfor[j].nGetNum = tagAchieveInfor_temp.nGetNum;
                                }
                                else if (j == ItfListTagAchieveiInfor.Count - 1 && ItfListTagAchieveiInfor[j].nAchieveSid != tagAchieveInfor_temp.nAchieveSid)
                                {
                                    // The append is tested only at the last index, against the
                                    // last record's sid. Adding grows Count, so the loop visits
                                    // the new record once more, copies its fields onto itself, and
                                    // then ends.
                                    ItfListTagAchieveiInfor.Add(tagAchieveInfor_temp);
                                }
                            }
                        }
                        else
                        {
                            ItfListTagAchieveiInfor.Add(tagAchieveInfor_temp);
                        }
                    }
                }

                // Fired whenever the message had a body, even if msg held no list. The list is not
                // re-sorted before listeners read it.
                tagEntityGetAchieveMsgEvent evt = new tagEntityGetAchieveMsgEvent();
                evt.bRefresh = true;
                Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.Entity_EVENT_ACHIEVE_MSG, evt);
            }
        }
    }

    public delegate void OnGetAwardSuccess();
    /// <summary>
    /// Holds at most one pending award callback: SendGetAwardMsg stores a new one only when none is
    /// pending, and a tuple reply runs it once and clears it.
    /// </summary>
    public OnGetAwardSuccess onGetAwardSuccess;
    /// <summary>
    /// 领取成就奖励
    /// </summary>
    public void SendGetAwardMsg(int nSid,OnGetAwardSuccess onGetAwardSuccessCallBack)
    {
        // A callback passed while another is still pending is dropped. An atom reply does not
        // clear the pending callback, so it stays registered for the next tuple reply.
        if(onGetAwardSuccess == null)
        {
            onGetAwardSuccess = onGetAwardSuccessCallBack;
        }

        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.ACHIEVEMENT_GETAWARD);
        msg.addValue("id", new ErlInt(nSid));

        MsgManager.GetSingel().SendMsg(msg, OnRecGetAwardMsg);
    }
    public void OnRecGetAwardMsg(Connect c, System.Object obj)
    {
        ErlKVMessage kv = obj as ErlKVMessage;
        if (null != kv)
        {
            // An atom reply is a status only. got_award and no_award each show a localized
            // one-button message box, and any other atom shows nothing; the list and the callback
            // are left untouched in every case.
            ErlAtom atom = kv.getValue("msg") as ErlAtom;
            if (null != atom)
            {
                if (atom.Value.CompareTo("got_award") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{736}@", true,null,MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                else if (atom.Value.CompareTo("no_award") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{527}@", true,null,MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                return;
            }

            // A tuple reply is {sid, new state, reward list}; every record with that sid gets the
            // new state.
            ErlArray tuple = kv.getValue("msg") as ErlArray;

            if (null != tuple)
            {
                int nAchievementSid = StringKit.toInt(tuple.Value[0].getValueString());

                for (int j = 0; j != ItfListTagAchieveiInfor.Count; ++j)
                {
                    if (ItfListTagAchieveiInfor[j].nAchieveSid == nAchievementSid)
                    {
                        tagAchieveInfor tagAchieveInfor_temp = ItfListTagAchieveiInfor[j];
                        tagAchieveInfor_temp.nState =
                            StringKit.toInt(tuple.Value[1].getValueString());
                        ItfListTagAchieveiInfor[j] = tagAchieveInfor_temp;
                    }
                }

                string strPrompt = string.Empty;

                // Each reward is a tuple of either a money or rmb atom with an amount, or a card
                // sid with a count. Segments are joined with no separator into one prompt.
                // Example: money 100 and then a card reward of 2 give text 581, "100", text 597,
                // text 581, "2", text 752 and the card's name.
                ErlList list = tuple.Value[2] as ErlList;
                if (null != list)
                {
                    for (int i = 0; i != list.Value.Length; ++i)
                    {
                        ErlArray tupleInfo = list.Value[i] as ErlArray;

                        if (null != tupleInfo)
                        {
                            // Atoms other than money and rmb add nothing to the prompt.
                            if (tupleInfo.Value[0] is ErlAtom)
                            {
                                ErlAtom atomInfo = tupleInfo.Value[0] as ErlAtom;

                                if (atomInfo.Value.CompareTo("money") == 0)
                                {
                                    strPrompt = strPrompt + DataManager.GetLanguage(581)
                                        +
                                        tupleInfo.Value[1].getValueString() +
                                        DataManager.GetLanguage(597);
                                }
                                else if (atomInfo.Value.CompareTo("rmb") == 0)
                                {
                                    strPrompt = strPrompt + DataManager.GetLanguage(581)
                                        +
                                        tupleInfo.Value[1].getValueString() +
                                        DataManager.GetLanguage(766);
                                }
                            }
                            else
                            {
                                int nCardsSid = StringKit.toInt(tupleInfo.Value[0].getValueString());
                                int nNum = StringKit.toInt(tupleInfo.Value[1].getValueString());

                                eCardsType eCardsTypeTemp = eCardsType.E_CARDS_NONE;
                                // GetCardsDataProperty reports the card kind through
                                // eCardsTypeTemp. Kinds not handled below, including E_CARDS_NONE,
                                // add nothing.
                                Property property = GuiMgr.GetSingel().GetCardsDataProperty(nCardsSid, ref eCardsTypeTemp);

                                if (eCardsTypeTemp == eCardsType.E_CARDS_PLAYER)
                                {
                                    Cards playerCardsTemp = null;
                                    // The virtual card is built here to read its display name; a
                                    // null result leaves this reward out of the text.
                                    playerCardsTemp = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_PLAYER, (uint)nCardsSid);
                                    if (null != playerCardsTemp)
                                    {
                                        strPrompt = strPrompt + DataManager.GetLanguage(581) + nNum.ToString() + DataManager.GetLanguage(752) + playerCardsTemp.itfDataProperty.ToString((uint)ePlayerCardsDataProperty.NAME);
                                    }
                                }
                                else if (eCardsTypeTemp == eCardsType.E_CARDS_EQUIP)
                                {
                                    Cards equipCardsTemp = null;
                                    equipCardsTemp = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_EQUIP, (uint)nCardsSid);
                                    if (null != equipCardsTemp)
                                    {
                                        strPrompt = strPrompt + DataManager.GetLanguage(581) + nNum.ToString() + DataManager.GetLanguage(752) + equipCardsTemp.itfDataProperty.ToString((uint)eEquipCardsDataProperty.NAME);
                                    }
                                }
                                else if (eCardsTypeTemp == eCardsType.E_CARDS_BABY)
                                {
                                    Cards babyCardsTemp = null;
                                    babyCardsTemp = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_BABY, (uint)nCardsSid);
                                    if (null != babyCardsTemp)
                                    {
                                        strPrompt = strPrompt + DataManager.GetLanguage(581) + nNum.ToString() + DataManager.GetLanguage(752) + babyCardsTemp.itfDataProperty.ToString((uint)eBabyCardsDataProperty.NAME);
                                    }
                                }
                                else if (eCardsTypeTemp == eCardsType.E_CARDS_TEAMICON)
                                {
                                    Cards teamicopCardsTemp = null;
                                    teamicopCardsTemp = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_TEAMICON, (uint)nCardsSid);
                                    if (null != teamicopCardsTemp)
                                    {
                                        strPrompt = strPrompt + DataManager.GetLanguage(581) + nNum.ToString() 
                                            + DataManager.GetLanguage(752) 
                                            + teamicopCardsTemp.itfDataProperty.ToString((uint)eTeamIconDataProperty.NAME);
                                    }
                                }
                                else if (eCardsTypeTemp == eCardsType.E_CARDS_ITEM)
                                {
                                    Cards teamicopCardsTemp = null;
                                    teamicopCardsTemp =
                                        CardsManager.CreateVirtualCards(eCardsType.E_CARDS_ITEM, (uint)nCardsSid);
                                    if (null != teamicopCardsTemp)
                                    {
                                        strPrompt = strPrompt + DataManager.GetLanguage(581) + nNum.ToString()
                                            + DataManager.GetLanguage(752)
                                            + teamicopCardsTemp.itfDataProperty.ToString((uint)eItemDataProperty.NAME);
                                    }
                                }
                            }
                        }
                    }
                }

                // After a claim, the chosen type falls back to eSelectAchieveType and the chosen
                // sid to 0. The list is re-sorted because the claimed record's state changed.
                m_nType = (int)eSelectAchieveType;
                m_nOpenId = 0;

                ItfListTagAchieveiInfor.Sort(ComparState);
                UIMessageBox.GetSingel().ShowPrompT(strPrompt);

                // Runs the pending callback after the prompt is shown and then clears it, so the
                // next SendGetAwardMsg can register its own.
                if(onGetAwardSuccess != null)
                {
                    onGetAwardSuccess();
                    onGetAwardSuccess = null;
                }
            }
        }
    }

    /// <summary>
    /// 基类接口 断线重连
    /// </summary>
    public override void OnReConnection()
    {
        // The list is cleared first because OnRecInitAchieveSys appends. The flag makes that
        // handler notify the achievement panel once the fresh list arrives.
        ItfListTagAchieveiInfor.Clear();
        itfReConntion = true;
        SendInitAchieveSys();
    }
}
