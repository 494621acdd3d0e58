/*
 * Keeps the client copy of the player's mail, one list per eMailType value, where the E_MT_ALL
 * list holds every mail that was filed under another type. InitData allocates the lists, asks the
 * server for all mail and subscribes to pushed mail; the reply (OnRecInitMailMsg) and each push
 * (OnAddMailMsg) both go through AddMailOnMsg, which parses each Erlang term into a tagMailData
 * and passes it to AddMail. AddMail skips duplicate GUIDs, builds the display text with
 * ResolveInfo, trims a typed list at the cap for pushed mail, and stores the same object in its
 * typed list and in E_MT_ALL before firing a panel refresh event. ReadMail, OperationMail and the
 * reply to SendMailOperationMsg set bReceive and fire a read event for the UI. The lists exist
 * only after InitData, so the other members need it to have run first.
 */
using System;
using System.Collections.Generic;

//邮件系统同步后端
public class MailEntitySys:BaseSystem
{
    //邮件最大数量
    private const int g_nMailMaxNum = 20;
    //所有邮件
    private List<tagMailData>[] m_listMailData;

    public MailEntitySys()        
    {
    }

    //初始化数据
    public override bool InitData(uint uType, Entity entity, byte[] data)
    {
        // Allocated once only: a later InitData keeps the lists and their mail, and the new init
        // reply adds to them, with IsExits dropping GUIDs already held.
        if (m_listMailData == null)
        {
            // Sized by E_MT_MAX and indexed by the eMailType value cast to byte, so each type
            // below E_MT_MAX, E_MT_ALL included, gets its own list.
            m_listMailData = new List<tagMailData>[(byte)eMailType.E_MT_MAX];
            for (int i = 0; i != (byte)eMailType.E_MT_MAX; ++i)
            {
                m_listMailData[i] = new List<tagMailData>();
            }
        }        

        //基本数据
        base.InitData(uType, entity, data);
        // Stays false until OnRecInitMailMsg receives the reply to the request sent below.
        m_bEnterGame = false;

        //向后端请求邮件数据
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.INIT_MAIL);

        // The reply goes to OnRecInitMailMsg, which parses with bInit true, so these mails are
        // appended in the order the server sends them.
        MsgManager.GetSingel().SendMsg(kv, OnRecInitMailMsg);

        // New mail pushed by the server arrives as an event in OnAddMailMsg; Destory removes this
        // subscription.
        MsgManager.GetSingel().eventSrv.SubscribeEvent(S2CMsgCMD.MAIL, OnAddMailMsg);

        return true;
    }

    //初始化邮件信息
    public void InitMailInfos()
    {
        // Sends the same request as InitData, but leaves m_bEnterGame and the subscription as they
        // are; mails already held are skipped by GUID in AddMail.
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.INIT_MAIL);

        MsgManager.GetSingel().SendMsg(kv, OnRecInitMailMsg);
    }

    //数据返回设置    
    public override void BackInit()
    {
        
    }

    //轮询
    public override void OnTimer(float fdeltaTime)
    {
    }

    //消亡
    public override void Destory()
    {
        // Only removes the push subscription; the mail lists keep their contents.
        MsgManager.GetSingel().eventSrv.UnSubscribeEvent(S2CMsgCMD.MAIL, OnAddMailMsg);
    }


    //升序排列，按照时间从大到小
    public static int SortByTime(tagMailData a, tagMailData b)
    {
        // Compares nTime as strings with b before a, so the order is by text: for times 9 and 10,
        // "10".CompareTo("9") is negative and 9 sorts ahead of 10, while times with the same
        // number of digits come out largest first.
        return b.nTime.ToString().CompareTo(a.nTime.ToString());
    }
    
    //邮件消息返回回调
    public  void AddMailOnMsg(Connect c, object obj, bool bInit)
    {
        // Anything that is not an ErlKVMessage, or has no ErlArray under "msg", is ignored without
        // a message.
        var kv = obj as ErlKVMessage;
        if (kv != null)
        {
            var ea = kv.getValue("msg") as ErlArray;
            if (ea != null)
            {
                //遍历整个ErlArray将数据存列表中！
                for (int i = 0; i != ea.Value.Length; ++i)
                {
                    // Each mail is an ErlList read by position: guid, type, time, event id,
                    // argument array, attachment list, received flag; index advances once per
                    // field, so the order must match what the server sends.
                    var pdata = ea.Value[i] as ErlList;
                    if (pdata != null)
                    {
                        tagMailData info = new tagMailData();
                        int index = 0;
                        info.nGUID = pdata.Value[index++].getValueString();
                        // The server's type is one-based and is shifted down by one onto
                        // eMailType, so a server value of 2 becomes enum value 1.
                        info.mailType = (eMailType)(byte)(StringKit.toInt(pdata.Value[index++].getValueString()) - 1);                        
                        info.nTime = StringKit.toInt(pdata.Value[index++].getValueString());                        
                        info.nEventId = StringKit.toInt(pdata.Value[index++].getValueString());
                        
                        // These strings are the arguments for ResolveInfo's format template;
                        // listVal stays null when the array is missing or empty, which ResolveInfo
                        // treats as zero arguments.
                        var pList = pdata.Value[index++] as ErlArray;
                        if (pList != null && pList.Value.Length > 0)
                        {
                            if (info.listVal == null)
                            {
                                info.listVal = new List<string>();
                            }
                            for (int j = 0; j != pList.Value.Length; ++j)
                            {
                                info.listVal.Add(pList.Value[j].getValueString());
                            }
                        }                         
                        // Attachments are nested as a list of lists of tuples whose first element
                        // is an atom; each recognised atom adds at most one tagMailItemData, and
                        // unknown atoms add nothing.
                        var pDataList = pdata.Value[index++] as ErlList;

                        if (pDataList != null && pDataList.Value.Length>0 )
                        {                            
                            if (info.listMailData == null)
                            {
                                info.listMailData = new List<tagMailItemData>();
                            }
                            for (int j = 0; j != pDataList.Value.Length; ++j)
                            {
                                var pDataList01 = pDataList.Value[j] as ErlList;
                                if (pDataList01 != null  && pDataList01.Value.Length>0)
                                {
                                    for (int k = 0; k < pDataList01.Value.Length; k++)
                                    {
                                        var pDataArray = pDataList01.Value[k] as ErlArray;

                                        if (pDataArray != null)
                                        {
                                            // For money, rmb, honor, achieve and exp the tuple's
                                            // second element is the amount; prop, type and gift
                                            // read their second element differently below.
                                            var pDataAtom = pDataArray.Value[0] as ErlAtom;
                                            if (pDataAtom != null)
                                            { 
                                                if (pDataAtom.Value == "money")
                                                { 
                                                    tagMailItemData item = new tagMailItemData();
                                                    item.itemType = eMailItemType.E_MIT_MONEY;
                                                    item.nItemNum = StringKit.toInt(pDataArray.Value[1].getValueString());
                                                    info.listMailData.Add(item);
                                                }
                                                else if (pDataAtom.Value == "rmb")
                                                {
                                                    tagMailItemData item = new tagMailItemData();
                                                    item.itemType = eMailItemType.E_MIT_RMB;
                                                    item.nItemNum = StringKit.toInt(pDataArray.Value[1].getValueString());
                                                    info.listMailData.Add(item);
                                                }
                                                else if (pDataAtom.Value == "prop")
                                                { 
                                                    // The prop value is itself a tuple whose elements 1
                                                    // and 2 are the item id and count; element 0 is not
                                                    // read.
                                                    var pDataArray01 = pDataArray.Value[1] as ErlArray;
                                                    if (pDataArray01 != null)
                                                    {
                                                        tagMailItemData item = new tagMailItemData();
                                                        item.itemType = eMailItemType.E_MIT_PORP;
                                                        item.nItemId = StringKit.toInt(pDataArray01.Value[1].getValueString());
                                                        item.nItemNum = StringKit.toInt(pDataArray01.Value[2].getValueString());                                                        
                                                        info.listMailData.Add(item);
                                                    }
                                                }
                                                else if (pDataAtom.Value == "honor")
                                                {
                                                    tagMailItemData item = new tagMailItemData();
                                                    item.itemType = eMailItemType.E_MIT_HONOR;
                                                    item.nItemNum = StringKit.toInt(pDataArray.Value[1].getValueString());
                                                    info.listMailData.Add(item);
                                                }
                                                else if (pDataAtom.Value == "achieve")
                                                {
                                                    tagMailItemData item = new tagMailItemData();
                                                    item.itemType = eMailItemType.E_MIT_CHENGJIU;
                                                    item.nItemNum = StringKit.toInt(pDataArray.Value[1].getValueString());
                                                    info.listMailData.Add(item);
                                                }
                                                else if (pDataAtom.Value == "exp")
                                                {
                                                    tagMailItemData item = new tagMailItemData();
                                                    item.itemType = eMailItemType.E_MIT_EXP;
                                                    item.nItemNum = StringKit.toInt(pDataArray.Value[1].getValueString());
                                                    info.listMailData.Add(item);
                                                }else if (pDataAtom.Value == "type")
                                                {
                                                    // Adds no item: it replaces curBtnTypes with the
                                                    // listed values, each parsed to an int and cast to
                                                    // eMailItemBtnType.
                                                    var dataArray = pDataArray.Value[1] as ErlArray;                                                    
                                                    if (dataArray != null)
                                                    {
                                                        info.curBtnTypes = new eMailItemBtnType[dataArray.Value.Length];
                                                        for (int h = 0; h < dataArray.Value.Length; h++)
                                                        {
                                                            eMailItemBtnType btnType = (eMailItemBtnType)StringKit.toInt(dataArray.Value[h].getValueString());
                                                            info.curBtnTypes[h] = btnType;
                                                        }
                                                    }
                                                }
                                                else if (pDataAtom.Value == "gift")
                                                {
                                                    // A gift becomes one package item with the id in
                                                    // nItemId and a count fixed at 1; an id of zero or
                                                    // below adds nothing.
                                                    int packageID = StringKit.toInt(pDataArray.Value[1].getValueString());
                                                    if (packageID > 0)
                                                    {
                                                        tagMailItemData item = new tagMailItemData();
                                                        item.itemType = eMailItemType.E_MIT_PACKAGE;
                                                        item.nItemId = packageID;
                                                        item.nItemNum = 1;
                                                        info.listMailData.Add(item);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }                                
                            }
                        }

                        // The last field: any value above zero marks the mail received, and zero
                        // or below leaves it pending, which is what GetPendingNum counts.
                        if (StringKit.toInt(pdata.Value[index++].getValueString()) > 0)
                        {
                            info.bReceive = true;    //已经领取金币或钻石（道具）
                        }
                        else
                        {
                            info.bReceive = false;
                        }

                        // The parsed mailType picks the typed list; AddMail then files the same
                        // object under E_MT_ALL too.
                        AddMail(info.mailType, ref info, bInit);
                    }
                }
            }
        }
    }

    //邮件消息返回回调
    public  void OnRecInitMailMsg(Connect c, object obj)
    {
        //初始化申请返回
        m_bEnterGame = true;

        // bInit true makes AddMail append rather than insert at the front, and skip the cap check.
        AddMailOnMsg(c,obj,true);
    }

    //邮件消息推送
    public void OnAddMailMsg(tagBaseEvent baseEvent)
    {
        // Only a tagMsgEvent carries the message; Connect is passed as null because AddMailOnMsg
        // does not read it.
        tagMsgEvent msgEvent = baseEvent as tagMsgEvent;
        if (msgEvent != null)
        {
            // bInit false puts pushed mail at the front of its list and may evict that list's last
            // mail.
            AddMailOnMsg(null, msgEvent.msg, false);
        }
    }

    //获得邮件数据
    public List<tagMailData> GetListData(eMailType eType)
    {
        // Types outside E_MT_SYS up to but not including E_MT_MAX give null instead of indexing
        // the array; the list returned is the stored one, so changes to it change the held mail.
        if (eType >= eMailType.E_MT_SYS && eType < eMailType.E_MT_MAX)
        {
            return m_listMailData[(byte)eType];
        }

        return null;
    }

    //新增一条邮件
    public void AddMail(eMailType eType, ref tagMailData mailData,bool bInit)
    {
        // A GUID already present in this type's list is dropped whole: no text, no E_MT_ALL copy
        // and no refresh event.
        if (mailData!=null && !IsExits(eType, mailData.nGUID))
        {
            // Runs before storing so strInfoVal is ready; the recursive E_MT_ALL call runs it
            // again on the same object.
            ResolveInfo(ref mailData);

            //检查是否需要删除一封邮件腾出空间！
            if (g_nMailMaxNum <= m_listMailData[(byte)eType].Count  && eType!=eMailType.E_MT_ALL && !bInit)
            {
                // Reached only for pushed mail in a typed list holding 20 or more: the last entry,
                // which is the oldest because pushes insert at the front, is removed here and from
                // E_MT_ALL. Only one is removed per push, so a list left at 25 by init goes to 24
                // and back to 25.
                int index = m_listMailData[(byte)eType].Count - 1;
                var pdata = m_listMailData[(byte)eType][index];

                if (pdata != null)
                {
                    //删除总邮件
                    DestoryMail(eMailType.E_MT_ALL, pdata.nGUID);

                    m_listMailData[(byte)eType].Remove(pdata);
                }
            }

            // Init mail is appended in server order; pushed mail is inserted at index 0 so the
            // newest comes first.
            if (bInit)
            {
                m_listMailData[(byte)eType].Add(mailData);
            }
            else
            {
                m_listMailData[(byte)eType].Insert(0,mailData);
            }
            
            if (eType != eMailType.E_MT_ALL)
            {
                // The same object goes into E_MT_ALL, so setting bReceive on either copy shows in
                // both.
                AddMail(eMailType.E_MT_ALL, ref mailData, bInit);
            }
            else if (bInit && m_listMailData[(byte)eMailType.E_MT_ALL] != null)
            {
                // During init, E_MT_ALL is resorted with SortByTime after each mail is added; the
                // typed lists keep server order.
                m_listMailData[(byte)eMailType.E_MT_ALL].Sort(SortByTime);
            }

            // Fires once per stored mail, from the typed call only, with eTitelType set to that
            // type; nothing fires while there is no main player.
            if (eType!=eMailType.E_MT_ALL && Global.GetMainPlayer()!=null)
            {
                var mailEvent = new tagEntityMailUpdatePanelEvent();
                if (mailEvent != null)
                {
                    mailEvent.eTitelType = eType;
                    Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ENTITY_EVENT_MAIL_NEEDUPDATAPANEL, mailEvent);
                }
            }
        }
    }

    //删除邮件
    public void DestoryMail(eMailType eType, string nMailGuid)
    {
        // Removes only the first mail with that GUID; the break right after Remove ends the loop
        // before the changed list is enumerated further. No match leaves the list unchanged.
        foreach (var data in m_listMailData[(byte)eType])
        {
           if (data.nGUID.CompareTo(nMailGuid) == 0)
           {
               m_listMailData[(byte)eType].Remove(data);
                break;
           }
        }
    }

    public tagMailData GetMail(string nMailGuid)
    { 
        // Scans the type slots in enum order and returns the first hit; a mail held in a typed
        // list and in E_MT_ALL is the same object either way.
        for (int i = 0; i !=(byte)eMailType.E_MT_MAX; i++)
        {
            var pdata = GetMail((eMailType)(byte)i, nMailGuid);
            if (pdata != null)
            {
                return pdata;
            }
        }

        return null;
    }

    //获得唯一邮件
    public tagMailData GetMail(eMailType eType, string nMailGuid)
    {
        // Linear scan by GUID; eType must be below E_MT_MAX and the lists must already have been
        // allocated by InitData.
        foreach (var data in m_listMailData[(byte)eType])
        {
            if (data.nGUID.CompareTo(nMailGuid) == 0)
            {
                return data;
            }
        }

        return null;
    }

    //检查邮件是否已经存在
    public bool IsExits(eMailType eType, string nMailGuid)
    {
         // True only when this type's list holds the GUID; other lists are not checked.
         return GetMail(eType, nMailGuid) != null ? true : false;
    }

    //对邮件进行操作，但是不通知后台，主要用来判断按钮显示方式
    public void OperationMail(eMailType eType, string nMailGuid)
    {
        // Marks the mail received locally, without a server message; either lookup may be null,
        // and the event carries both results.
        tagMailData data = GetMail(eType, nMailGuid);
        if (data != null)
        {
            data.bReceive = true;
        }

        tagMailData data01 = GetMail(eMailType.E_MT_ALL, nMailGuid);
        if (data01 != null)
        {
            data01.bReceive = true;
        }

        //发送事件刷新界面!
        if (Global.GetMainPlayer() != null)
        {
            tagEntityMailReadEvent mailEvent = new tagEntityMailReadEvent();
            mailEvent.mailData = data;
            mailEvent.mailDataAll = data01;
            Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ENTITY_EVENT_MAIL_READONE, mailEvent);
        }
    }

    //对邮件进行操作：读取邮件！
    public void ReadMail(string guidStr)
    {
        // Sends the guid string under "uids" with no reply handler, then marks the mail received
        // locally without waiting for the server.
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.READ_MAIL);

        //一次性发送多个guid
        kv.addValue("uids", new ErlString(guidStr));

        MsgManager.GetSingel().SendMsg(kv, null);

        // Looks the read mail up by its guid; data stays null when no mail matches.
        var data = GetMail(guidStr);
        if (data != null)
        {
            // Once received, the mail is no longer counted by GetPendingNum.
            data.bReceive = true;
        }

        // Also looked up in E_MT_ALL; GetMail(guidStr) may already have returned this same object.
        var data01 = GetMail(eMailType.E_MT_ALL, guidStr);
        if (data01 != null)
        {
            data01.bReceive = true;
        }

        //发送事件刷新界面!
        if (Global.GetMainPlayer() != null)
        {
            tagEntityMailReadEvent mailEvent = new tagEntityMailReadEvent();
            mailEvent.mailData = data;
            mailEvent.mailDataAll = data01;
            Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ENTITY_EVENT_MAIL_READONE, mailEvent);
        }        
    }

    //获得还未读邮件数量
    public int GetPendingNum(eMailType eType)
    {
        // Counts mail whose bReceive is false; for E_MT_ALL this counts each mail filed under
        // another type once.
        int nPending = 0;
        // Checks only the single list; m_listMailData itself must already exist.
        if (m_listMailData[(byte)eType]!=null)
        {

            foreach (var data in m_listMailData[(byte)eType])
            {
                if (data.bReceive == false)
                {
                    nPending++;
                }
            }
        }

        return nPending;
    }

    //解析整理信息
    public void ResolveInfo(ref tagMailData mailData)
    {
        // nEventId picks a language template, and strInfoVal gets it unformatted first, so any
        // early return below leaves that raw template in place.
        string strInfo = DataManager.GetLanguage((uint)mailData.nEventId);

        mailData.strInfoVal = strInfo;

        // Zero when there are no arguments, so every branch below that needs arguments returns
        // early.
        int conslen = mailData.listVal != null ? mailData.listVal.Count : 0;

        //对战排行
        if (mailData.nEventId == 6125)
        {
            if (conslen != 2)
            {
                return;
            }

            strInfo = string.Format(strInfo, mailData.listVal[0], mailData.listVal[1]);
        }//乱斗排行
        else if (mailData.nEventId == 6126)
        {
            if (conslen != 2)
            {
                return;
            }

            strInfo = string.Format(strInfo, mailData.listVal[0], mailData.listVal[1]);
        }//积分赛排行   
        else if (mailData.nEventId == 6127)
        {
            if (conslen != 3)
            {
                return;
            }
            // The third argument is a card id, so it must be an integer string for int.Parse; it
            // is replaced by the card's NAME when the card is found, otherwise the id itself is
            // shown.
            string cardName = mailData.listVal[2];

            Property cardProp = DataManager.GetSingel().itfItemCardsPropertyLoader.GetProperty(int.Parse(cardName));
            if (cardProp != null)
            {
                cardName = cardProp.ToString((uint)eItemDataProperty.NAME);
            }

            strInfo = string.Format(strInfo, mailData.listVal[0], mailData.listVal[1], cardName);
        }//乱斗排行  
        else if (mailData.nEventId == 6128)
        {
            if (conslen != 3)
            {
                return;
            }
            string cardName = mailData.listVal[2];

            Property cardProp = DataManager.GetSingel().itfItemCardsPropertyLoader.GetProperty(int.Parse(cardName));
            if (cardProp != null)
            {
                cardName = cardProp.ToString((uint)eItemDataProperty.NAME);
            }

            strInfo = string.Format(strInfo, mailData.listVal[0], mailData.listVal[1], cardName);
        }//玩家等级
        else if (mailData.nEventId == 6129)
        {
            if (conslen != 1)
            {
                return;
            }

            strInfo = string.Format(strInfo, mailData.listVal[0]);
        }//游侠等级      
        else if (mailData.nEventId == 6130)
        {
            if (conslen != 1)
            {
                return;
            }

            strInfo = string.Format(strInfo, mailData.listVal[0]);
        }//联盟成就
        else if (mailData.nEventId == 6131)
        {
            if (conslen != 1)
            {
                return;
            }

            strInfo = string.Format(strInfo, mailData.listVal[0]);
        }//卡片合成     
        else if (mailData.nEventId == 6132)
        {
            if (conslen != 2)
            {
                return;
            }

            strInfo = string.Format(strInfo, mailData.listVal[0], mailData.listVal[1]);
        }//联盟角色
        else if (mailData.nEventId == 6134)
        {
            if (conslen != 1)
            {
                return;
            }
            // "1", "2" and "3" are swapped for the language markers shown; any other value is
            // inserted unchanged.
            string str01 = mailData.listVal[0];
            if (str01.CompareTo("1") == 0)
            {
                str01 = "@{6145}@";
            }
            else if (str01.CompareTo("2") == 0)
            {
                str01 = "@{6146}@";
            }
            else if (str01.CompareTo("3") == 0)
            {
                str01 = "@{6147}@";
            }
            strInfo = string.Format(strInfo, str01);
        }
        else if (mailData.nEventId == 6136)
        {
            if (conslen != 6)
            {
                return;
            }
            // Six arguments are passed straight to the template in order.
            strInfo = string.Format(strInfo,
                mailData.listVal[0],
                mailData.listVal[1],
                mailData.listVal[2],
                mailData.listVal[3],
                mailData.listVal[4],
                mailData.listVal[5]);
        }//武将经验
        else if (mailData.nEventId == 6138)
        {
            if (conslen != 6)
            {
                return;
            }
            strInfo = string.Format(strInfo,
                 mailData.listVal[0],
                 mailData.listVal[1],
                 mailData.listVal[2],
                 mailData.listVal[3],
                 mailData.listVal[4],
                 mailData.listVal[5]);
        }//道具来源
        else if (mailData.nEventId == 6140)
        {
            if (conslen != 6)
            {
                return;
            }

            // A source code of 1 to 5 is replaced, in listVal itself, by a language string; other
            // or unparseable values stay as they are. On the second ResolveInfo call from AddMail
            // the text no longer parses, so it stays and the result is the same.
            int nSource = 0;
            int.TryParse(mailData.listVal[0], out nSource);
            switch (nSource)
            {
                case 1:
                    mailData.listVal[0] = DataManager.GetLanguage(523);
                    break;
                case 2:
                    mailData.listVal[0] = DataManager.GetLanguage(591);
                    break;
                case 3:
                    mailData.listVal[0] = DataManager.GetLanguage(733);
                    break;
                case 4:
                    mailData.listVal[0] = DataManager.GetLanguage(514);
                    break;
                case 5:
                    mailData.listVal[0] = DataManager.GetLanguage(729);
                    break;
            }

            strInfo = string.Format(strInfo,
                 mailData.listVal[0],
                 mailData.listVal[1],
                 mailData.listVal[2],
                 mailData.listVal[3],
                 mailData.listVal[4],
                 mailData.listVal[5]);
        }
        else if (mailData.nEventId == 6141)
        {
            if (conslen != 1)
            {
                return;
            }

            // Same 1, 2, 3 mapping as event 6134.
            string str01 = mailData.listVal[0];
            if (str01.CompareTo("1") == 0)
            {
                str01 = "@{6145}@";
            }
            else if (str01.CompareTo("2") == 0)
            {
                str01 = "@{6146}@";
            }
            else if (str01.CompareTo("3") == 0)
            {
                str01 = "@{6147}@";
            }
            strInfo = string.Format(strInfo, str01);
        }
        else if (mailData.nEventId == 6142)
        {
            if (conslen != 1)
            {
                return;
            }

            string str01 = mailData.listVal[0];
            if (str01.CompareTo("1") == 0)
            {
                str01 = "@{6145}@";
            }
            else if (str01.CompareTo("2") == 0)
            {
                str01 = "@{6146}@";
            }
            else if (str01.CompareTo("3") == 0)
            {
                str01 = "@{6147}@";
            }
            strInfo = string.Format(strInfo, str01);
        }
        else if (mailData.nEventId == 6143)
        {
            if (conslen != 1)
            {
                return;
            }

            strInfo = string.Format(strInfo, mailData.listVal[0]);
        }
        else if (mailData.nEventId == 6144)
        {
            if (conslen != 1)
            {
                return;
            }

            strInfo = string.Format(strInfo, mailData.listVal[0]);
        }
        else if (mailData.nEventId == 6149)
        {
            // Events 6149 to 6155 each take exactly three arguments, passed straight through.
            if (conslen != 3)
            {
                return;
            }
            strInfo = string.Format(strInfo, mailData.listVal[0], mailData.listVal[1], mailData.listVal[2]);
        }
        else if (mailData.nEventId == 6150)
        {
            if (conslen != 3)
            {
                return;
            }
            strInfo = string.Format(strInfo, mailData.listVal[0], mailData.listVal[1], mailData.listVal[2]);
        }
        else if (mailData.nEventId == 6151)
        {
            if (conslen != 3)
            {
                return;
            }
            strInfo = string.Format(strInfo, mailData.listVal[0], mailData.listVal[1], mailData.listVal[2]);
        }
        else if (mailData.nEventId == 6152)
        {
            if (conslen != 3)
            {
                return;
            }
            strInfo = string.Format(strInfo, mailData.listVal[0], mailData.listVal[1], mailData.listVal[2]);
        }
        else if (mailData.nEventId == 6153)
        {
            if (conslen != 3)
            {
                return;
            }
            strInfo = string.Format(strInfo, mailData.listVal[0], mailData.listVal[1], mailData.listVal[2]);
        }
        else if (mailData.nEventId == 6154)
        {
            if (conslen != 3)
            {
                return;
            }
            strInfo = string.Format(strInfo, mailData.listVal[0], mailData.listVal[1], mailData.listVal[2]);
        }
        else if (mailData.nEventId == 6155)
        {
            if (conslen != 3)
            {
                return;
            }
            strInfo = string.Format(strInfo, mailData.listVal[0], mailData.listVal[1], mailData.listVal[2]);
        }
        else if (mailData.nEventId == -1)
        {
            // Event -1 has no template: the single argument is used as the whole text.
            if (conslen != 1)
            {
                return;
            }
            strInfo = mailData.listVal[0];
        }
        // Stores the formatted text, replacing the raw template set at the start.
        mailData.strInfoVal = strInfo;
    }

    //邮件按钮操作：领取金币等按钮
    public void SendMailOperationMsg(string nMialGuid, int nType)
    {
        // Sends the guid under "uid" and nType as a string under "type"; the answer goes to
        // OnRecMailOperationMsg.
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.HANDLE_MAIL);

        kv.addValue("uid", new ErlString(nMialGuid));
        kv.addValue("type", new ErlString(nType.ToString()));
        
        MsgManager.GetSingel().SendMsg(kv, OnRecMailOperationMsg);
    }

    //服务器邮件按钮操作返回
    public void OnRecMailOperationMsg(Connect c, object obj)
    {
        // The reply's "msg" atom is a status; each known error atom shows one prompt, and an
        // unknown atom shows nothing.
        var msg = obj as ErlKVMessage;
        if (msg != null)
        {
            var ea = msg.getValue("msg") as ErlAtom;
            if (ea != null)
            {
                if (ea.Value == "no_mail")
                {
                    //邮件不存在
                    UIMessageBox.GetSingel().ShowPrompT("@{520}@");
                }
                else if (ea.Value == "type_error")
                {
                    //type 错误  
                    UIMessageBox.GetSingel().ShowPrompT("@{521}@");
                }
                else if (ea.Value == "already_handle")
                {
                    //该邮件已经请求发送
                    UIMessageBox.GetSingel().ShowPrompT("@{522}@");
                }
                else if (ea.Value == "taked")
                {
                    //奖励已领取，不能重复领取
                    UIMessageBox.GetSingel().ShowPrompT("@{742}@");
                }
                else if (ea.Value == "task_error")
                {
                    //活动/任务未完成/邮件不存在
                    UIMessageBox.GetSingel().ShowPrompT("@{741}@");
                }
                else if (ea.Value == "arena_power_not_enough")
                {
                    //竞技场体力不足
                    UIMessageBox.GetSingel().ShowPrompT("@{681}@");
                }
                else if (ea.Value == "more_three_time")
                {
                    //积分赛体力不足次数
                    UIMessageBox.GetSingel().ShowPrompT("@{734}@");
                }
                else if (ea.Value == "arena_not_in_list")
                {
                    //乱斗不在排行榜上
                    UIMessageBox.GetSingel().ShowPrompT("@{550}@");
                }
                else if (ea.Value == "ok")
                {
                    #region 更新邮件界面
                    //领取成功
                    UIMessageBox.GetSingel().ShowPrompT("@{740}@");
                    
                    //取值
                    ErlString gstr = msg.getValue("uid") as ErlString;
                    // On "ok" the reply holds the mail's uid and the button types it now shows.
                    ErlArray earr = msg.getValue("operation") as ErlArray;
                    if (gstr != null && earr!=null)
                    {
                        // Searched in every list; the button types are replaced, the mail is
                        // marked received, and then the UI is told.
                        tagMailData mailData = GetMail(gstr.getValueString());
                        if (mailData != null)
                        {
                            //保存
                            mailData.curBtnTypes = new eMailItemBtnType[earr.Value.Length];
                            for (int j = 0; j < earr.Value.Length; j++)
                            {
                                eMailItemBtnType btnType = (eMailItemBtnType)StringKit.toInt(earr.Value[j].getValueString());
                                mailData.curBtnTypes[j] = btnType;
                            }
                            mailData.bReceive = true;

                            // Sets bReceive again on the typed and E_MT_ALL copies and fires the
                            // read event; no further message goes to the server.
                            OperationMail(mailData.mailType, mailData.nGUID);
                        }
                    }

                    #endregion
                }
            }
        }
    }
}
