/*
 * Keeps the client's friend data and runs five request/reply exchanges with the server: loading
 * the own friend list, fetching one friend's lineup details, deleting a friend, searching for
 * players and sending a friend invite. Each Send method builds an ErlKVMessage, stores the target
 * id and the caller's callback in fields, and passes the message to MsgManager together with the
 * matching OnRec handler. The handler reads the reply's "msg" value, updates the shared lists,
 * then runs and clears the stored callback. The target id and callback each live in a single
 * field, so a second request of the same kind sent before the first reply arrives overwrites the
 * id but keeps the earlier callback. The two lists are created lazily through their properties, so
 * handlers never work on a null list.
 */
using System;
using System.Collections.Generic;

/************************自身好友信息代理类***********/
public class tagOwnFriendInfor
{
    /// <summary>
    /// Compared with CompareTo against strNowGetInforId or strNowDelFriendId to find the entry that
    /// a detail or delete reply belongs to.
    /// </summary>
    public string strId;                                                    //ID
    public string strFriendName = string.Empty;                             //名字
    public string strLogo;                                                  //头像
    /// <summary>
    /// Filled from position 4 of each friend tuple in the init reply, after getValueString and
    /// StringKit.toInt.
    /// </summary>
    public int nComplexAbility;                                             //综合能力
    public int nLevel;                                                      //等级
    public int nExp;                                                        //经验
    /// <summary>
    /// Null on a freshly built entry; OnRecInitFriendMsg creates it for the first entry only, and
    /// OnRecGetFriendInforMsg creates it for the friend whose details arrive.
    /// </summary>
    public tagFriendMoreInfor m_tagFriendMoreInfor;                         //好友详细信息
}
public class tagFriendMoreInfor
{
    public string strGuildName = string.Empty;                              //公会名字
    public int nAttack;                                                     //攻
    public int nOrganize;                                                   //组
    public int nDefend;                                                     //防
    /// <summary>
    /// Sized from the length of the server's tactics array rather than fixed at four, and replaced
    /// as a whole on each detail reply.
    /// </summary>
    public int[] nArrayTacticsId;                                           //四个战术卡ID
    public int nLineUpId;                                                   //布阵ID
    /// <summary>
    /// Created here so the handlers can Add without a null check; the detail handler clears it
    /// before refilling, while the init handler only appends to a fresh instance.
    /// </summary>
    public List<tagFriendLineUpPlayerInfor> m_ListtagFriendLineUpPlayerInfor = new List<tagFriendLineUpPlayerInfor>();          //五个阵容球员
}
public class tagFriendLineUpPlayerInfor
{
    /// <summary>
    /// The four fields come from positions 0 to 3 of a player tuple; an element that is not an
    /// ErlArray leaves them all 0, but the entry is still added to the lineup.
    /// </summary>
    public int nSid;                                                        //唯一ID
    public int nAbility;                                                    //综合能力
    public int nExp;                                                        //经验
    public int nMaxLevel;                                                   //最高等级
}

/************************查询好友类***********/
public class tagFindFriendInfor
{
    /// <summary>
    /// Filled from positions 0 to 3 of each search result tuple: id, logo, name and exp.
    /// </summary>
    public string strId;                                                    //ID
    public string strName               = string.Empty;                     //名字
    public string strLogo               = string.Empty;                     //头像
    public int nExp;                                                        //经验
}

/********************好友系统类*************/
public class FriendsEntitySys : BaseSystem
{
    //自身好友列表
    public List<tagOwnFriendInfor> m_tagListOwnFriendInfor;                       
    /// <summary>
    /// Set by SendGetFriendInforMsg and read by OnRecGetFriendInforMsg to choose the list entry, so
    /// a newer request changes which entry an older reply fills.
    /// </summary>
    public string                  strNowGetInforId         = string.Empty;
    /// <summary>
    /// Set by SendDeleteFriendMsg and matched by OnRecDelFriendMsg; only the entry with this id is
    /// removed when the server answers "ok".
    /// </summary>
    public string                  strNowDelFriendId        = string.Empty;

    //查询好友列表
    public List<tagFindFriendInfor> m_tagListFindFriendInfor;                      
    public string                  strAddId                 = string.Empty;

     #region 成功回调
    /// <summary>
    /// Each Send method stores its callback only while the field is null, and the handler sets it
    /// back to null after running it. A callback from an unanswered or failed request therefore
    /// stays registered, and any new callback passed in the meantime is ignored.
    /// </summary>
    public OnGetSelectFriendInforSuccess   onGetSelectFriendInforSuccess    = null;
    public OnDeleteFriendSuccess           onDeleteFriendSuccess            = null;
    public OnSearchFriendSuccess           onSearchFriendSuccess            = null;
    public OnAddFriendSuccess              onAddFriendSuccess               = null;
    #endregion

    #region 初始化，释放，断线重连等基础
    public override bool InitData(uint uType, Entity entity, byte[] data)
    {
        // Only the base setup runs, and the result is always true.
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
    #endregion

    

    #region 接口
    //获取自身的好友列表
    public List<tagOwnFriendInfor> itfListOwnFriendInfor
    {
        get
        {
            // The backing field is public and can be set to null from outside; the getter then
            // recreates an empty list rather than returning null.
            if(m_tagListOwnFriendInfor == null)
            {
                m_tagListOwnFriendInfor = new List<tagOwnFriendInfor>();
            }
            return m_tagListOwnFriendInfor; 
        }
    }
    //获取查询到的好友列表
    public List<tagFindFriendInfor> itfListFindFriendInfor
    {
        get 
        {
            if (m_tagListFindFriendInfor == null)
            {
                m_tagListFindFriendInfor = new List<tagFindFriendInfor>();
            }
            return m_tagListFindFriendInfor; 
        }
    }
    #endregion

    #region 初始化自身好友数据 发送请求
    public void SendInitFriendMsg()
    {
        //初始化数据
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.INIT_FRIEND);
        // The reply is routed to OnRecInitFriendMsg, which rebuilds the whole own friend list.
        MsgManager.GetSingel().SendMsg(msg, OnRecInitFriendMsg);
    }
    #endregion

    #region 初始化自身好友数据 服务器回应
    public void OnRecInitFriendMsg(Connect c, object obj)
    {
        ErlKVMessage kv = obj as ErlKVMessage;
        if (kv != null)
        {
            // The list is cleared before the panel lookup, so if no FriendsPanel exists on the
            // root the list is left empty and no notification is sent.
            itfListOwnFriendInfor.Clear();

            FriendsPanel FriendPanel = GuiMgr.GetComponentOnRoot<FriendsPanel>("FriendsPanel");
            if(FriendPanel == null)
            {
                return;
            }

            // Reply layout: element 0 is a list of friend tuples (id, logo, name, exp, ability).
            // Element 1 is a tuple of lineup id, tactics ids, attack/organize/defend scores and
            // player tuples.
            ErlArray arry = kv.getValue("msg") as ErlArray;
            if (arry != null)
            {
                //第一部分好友列表
                ErlList researchList = arry.Value[0] as ErlList;
		        if( researchList != null )
		        {
                    for (int i = 0; i != researchList.Value.Length; ++i)
			        {
                        ErlArray erlArryId = researchList.Value[i] as ErlArray;
                        tagOwnFriendInfor tempOwnFriendInfor = new tagOwnFriendInfor();
                        // An element that is not an ErlArray still adds an entry whose id is null
                        // and whose other fields are default.
                        if (erlArryId != null)
                        {
                            tempOwnFriendInfor.strId = erlArryId.Value[0].getValueString();
                            tempOwnFriendInfor.strLogo = erlArryId.Value[1].getValueString();
                            tempOwnFriendInfor.strFriendName = erlArryId.Value[2].getValueString();
                            tempOwnFriendInfor.nExp = StringKit.toInt(erlArryId.Value[3].getValueString());
                            tempOwnFriendInfor.nComplexAbility  = StringKit.toInt(erlArryId.Value[4].getValueString());
                        }
                        itfListOwnFriendInfor.Add(tempOwnFriendInfor);
			        }
                }

                //第二部分自己的信息
                ErlArray erlArry = arry.Value[1] as ErlArray;
                if (erlArry != null)
                {
                    // The element-1 block is stored in the details of the first friend in the
                    // list, so with zero friends there is no place for it. The panel is notified
                    // and the block is skipped.
                    if (itfListOwnFriendInfor.Count == 0)
                    {
                        FriendPanel.OnInitFriendSuccess();//通知界面
                        return;
                    }
                    if (itfListOwnFriendInfor[0].m_tagFriendMoreInfor == null)
                    {
                        itfListOwnFriendInfor[0].m_tagFriendMoreInfor = new tagFriendMoreInfor();
                    }
                    // Numbers arrive as Erlang terms and are read through getValueString and then
                    // StringKit.toInt, the same route used for every numeric field here.
                    itfListOwnFriendInfor[0].m_tagFriendMoreInfor.nLineUpId = StringKit.toInt(erlArry.Value[0].getValueString());
                    //-------策略卡系列ID----------
                    ErlArray erlArryTacticsId = erlArry.Value[1] as ErlArray;
                    if (erlArryTacticsId != null)
                    {
                        itfListOwnFriendInfor[0].m_tagFriendMoreInfor.nArrayTacticsId = new int[erlArryTacticsId.Value.Length];
                        for (int i = 0; i != erlArryTacticsId.Value.Length; ++i)
                        {
                            itfListOwnFriendInfor[0].m_tagFriendMoreInfor.nArrayTacticsId[i] = StringKit.toInt(erlArryTacticsId.Value[i].getValueString());
                        }
                    }
                    //---------攻防组--------------
                    ErlArray erlArryScore = erlArry.Value[2] as ErlArray;
                    if (erlArryScore != null)
                    {
                        itfListOwnFriendInfor[0].m_tagFriendMoreInfor.nAttack = StringKit.toInt(erlArryScore.Value[0].getValueString());
                        itfListOwnFriendInfor[0].m_tagFriendMoreInfor.nOrganize = StringKit.toInt(erlArryScore.Value[1].getValueString());
                        itfListOwnFriendInfor[0].m_tagFriendMoreInfor.nDefend = StringKit.toInt(erlArryScore.Value[2].getValueString());
                    }
                    //-------球员卡系列ID--------
                    ErlList erlArryPlayerId = erlArry.Value[3] as ErlList;
                    if (erlArryPlayerId != null)
                    {
                        // No Clear is needed because the list was rebuilt from new entries above,
                        // so this details object and its player list are fresh.
                        for (int i = 0; i != erlArryPlayerId.Value.Length; ++i)
                        {
                            tagFriendLineUpPlayerInfor FriendLine = new tagFriendLineUpPlayerInfor();
                            ErlArray erlArryId = erlArryPlayerId.Value[i] as ErlArray;
                            if (erlArryId != null)
                            {
                                FriendLine.nSid = StringKit.toInt(erlArryId.Value[0].getValueString());
                                FriendLine.nAbility = StringKit.toInt(erlArryId.Value[1].getValueString());
                                FriendLine.nExp = StringKit.toInt(erlArryId.Value[2].getValueString());
                                FriendLine.nMaxLevel = StringKit.toInt(erlArryId.Value[3].getValueString());
                            }
                            itfListOwnFriendInfor[0].m_tagFriendMoreInfor.m_ListtagFriendLineUpPlayerInfor.Add(FriendLine);
                        }
                    }
                }
            }
            // This line is also reached when "msg" is not an ErlArray, so the panel is told to
            // refresh even though the list was only cleared.
            FriendPanel.OnInitFriendSuccess();//通知界面
        }
    }
    #endregion

    #region 请求自身好友信息 发送请求
    public void SendGetFriendInforMsg(string strId,OnGetSelectFriendInforSuccess GetSelectFriendInforSuccessCallBack)
    {
        // A callback registered by an earlier request that got no matching reply takes precedence
        // over this one.
        if(onGetSelectFriendInforSuccess == null)
        {
            onGetSelectFriendInforSuccess = GetSelectFriendInforSuccessCallBack;
        }
        strNowGetInforId = strId;
        //初始化数据
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.GET_FRIEND_ONFOR);
        // The friend id is sent under the key "friend"; the reply carries no id, so matching
        // relies on strNowGetInforId.
        msg.addValue("friend", new ErlString(strId));
        MsgManager.GetSingel().SendMsg(msg, OnRecGetFriendInforMsg);
    }
    #endregion

    #region 请求自身好友信息 服务器回应
    private void OnRecGetFriendInforMsg(Connect c, object obj)
    {
        ErlKVMessage kv = obj as ErlKVMessage;
        if (kv != null)
        {
            ErlArray arry = kv.getValue("msg") as ErlArray;
            if (arry != null)
            {
                // This is a linear search by id. If no entry matches, for example after the list
                // was reloaded without that friend, the reply is dropped and the callback stays
                // registered.
                for(int i = 0 ; i != itfListOwnFriendInfor.Count ; ++i)
                {
                    if (itfListOwnFriendInfor[i].strId.CompareTo(strNowGetInforId) == 0 )
                    {
                        if (itfListOwnFriendInfor[i].m_tagFriendMoreInfor == null)
                        {
                            itfListOwnFriendInfor[i].m_tagFriendMoreInfor = new tagFriendMoreInfor();
                        }
                        // The layout matches element 1 of the init reply: lineup id, tactics ids,
                        // scores, players.
                        itfListOwnFriendInfor[i].m_tagFriendMoreInfor.nLineUpId = StringKit.toInt(arry.Value[0].getValueString());
                        
                        //-------策略卡系列ID----------
                        ErlArray erlArryTacticsId = arry.Value[1] as ErlArray;
                        if (erlArryTacticsId != null)
                        {
                            itfListOwnFriendInfor[i].m_tagFriendMoreInfor.nArrayTacticsId = new int[erlArryTacticsId.Value.Length];
                            for (int j = 0; j != erlArryTacticsId.Value.Length; ++j)
                            {
                                itfListOwnFriendInfor[i].m_tagFriendMoreInfor.nArrayTacticsId[j] = StringKit.toInt(erlArryTacticsId.Value[j].getValueString());
                            }
                        }
                        
                         //---------攻防组--------------
                        ErlArray erlArryScore = arry.Value[2] as ErlArray;
                        if (erlArryScore != null)
                        {
                            itfListOwnFriendInfor[i].m_tagFriendMoreInfor.nAttack = StringKit.toInt(erlArryScore.Value[0].getValueString());
                            itfListOwnFriendInfor[i].m_tagFriendMoreInfor.nOrganize = StringKit.toInt(erlArryScore.Value[1].getValueString());
                            itfListOwnFriendInfor[i].m_tagFriendMoreInfor.nDefend = StringKit.toInt(erlArryScore.Value[2].getValueString());
                        }
                       //-------球员卡系列ID--------
                        ErlList erlArryPlayerId = arry.Value[3] as ErlList;
                        if (erlArryPlayerId != null)
                        {
                            // The list is cleared so that repeated detail requests for the same
                            // friend replace the lineup instead of appending to it.
                            itfListOwnFriendInfor[i].m_tagFriendMoreInfor.m_ListtagFriendLineUpPlayerInfor.Clear();
                            for (int j = 0; j != erlArryPlayerId.Value.Length; ++j)
                            {
                                tagFriendLineUpPlayerInfor FriendLine = new tagFriendLineUpPlayerInfor();
                                ErlArray erlArryId = erlArryPlayerId.Value[j] as ErlArray;
                                if (erlArryId != null)
                                {
                                    FriendLine.nSid = StringKit.toInt(erlArryId.Value[0].getValueString());
                                    FriendLine.nAbility = StringKit.toInt(erlArryId.Value[1].getValueString());
                                    FriendLine.nExp = StringKit.toInt(erlArryId.Value[2].getValueString());
                                    FriendLine.nMaxLevel = StringKit.toInt(erlArryId.Value[3].getValueString());
                                }
                                itfListOwnFriendInfor[i].m_tagFriendMoreInfor.m_ListtagFriendLineUpPlayerInfor.Add(FriendLine);
                            }
                        }
                        //-------回调-----------
                        if (onGetSelectFriendInforSuccess != null)
                        {
                            // The caller receives the updated list entry itself, not a copy built
                            // here.
                            onGetSelectFriendInforSuccess(itfListOwnFriendInfor[i]);
                        }
                        onGetSelectFriendInforSuccess = null;
                        // The loop stops at the first entry with a matching id.
                        break;//找到目标跳出
                    }
                }
            }
        }
    }
    #endregion

    #region 删除好友信息 发送请求
    public void SendDeleteFriendMsg(string strId, OnDeleteFriendSuccess onDeleteFriendSuccessCallBack)
    {
        if (onDeleteFriendSuccess == null)
        {
            onDeleteFriendSuccess = onDeleteFriendSuccessCallBack;
        }
        strNowDelFriendId = strId;
        //初始化数据
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.DELETE_FRIEND);
        // The id to delete is sent under the key "target".
        msg.addValue("target", new ErlString(strId));
        MsgManager.GetSingel().SendMsg(msg, OnRecDelFriendMsg);
    }
    #endregion

    #region 删除好友信息 服务器回应
    public void OnRecDelFriendMsg(Connect c, object obj)
    {
        ErlKVMessage kv = obj as ErlKVMessage;
        if (kv != null)
        {
            ErlAtom erlArry = kv.getValue("msg") as ErlAtom;
            if (erlArry != null)
            {
                string sTemp = erlArry.Value;
                // A null or empty atom leaves the list and the registered callback unchanged.
                if (string.IsNullOrEmpty(sTemp))
                {
                    return;
                }
                // Only "ok" removes the entry; any other atom leaves the list and the callback as
                // they are.
                if (sTemp.CompareTo("ok") == 0)
                {
                    for (int i = 0; i != itfListOwnFriendInfor.Count; ++i)
                    {
                        if (itfListOwnFriendInfor[i].strId.CompareTo(strNowDelFriendId) == 0)
                        {
                            // The entry is removed by reference and the loop breaks right after,
                            // so the index shift caused by the removal never affects the loop.
                            itfListOwnFriendInfor.Remove(itfListOwnFriendInfor[i]);
                            //-------回调-----------
                            if (onDeleteFriendSuccess != null)
                            {
                                onDeleteFriendSuccess();
                            }
                            onDeleteFriendSuccess = null;
                            break;//找到目标跳出
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region 查找好友列表 发送请求
    public void SendSearchFriendMsg(string strName ,OnSearchFriendSuccess onSearchFriendSuccessCallBack)
    {
        if (onSearchFriendSuccess == null)
        {
            onSearchFriendSuccess = onSearchFriendSuccessCallBack;
        }
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.SEARCHE_FRIEND);
        // An empty name sends the search without a "target" key.
        if (strName != string.Empty)
        {
            msg.addValue("target", new ErlString(strName));
        }
        MsgManager.GetSingel().SendMsg(msg, OnRecFindFriendMsg);
    }
    #endregion

    #region 查找好友列表 服务器回应
    public void OnRecFindFriendMsg(Connect c, object obj)
    {
        ErlKVMessage kv = obj as ErlKVMessage;
        if (kv != null)
        {
            ErlAtom erlAtom = kv.getValue("msg") as ErlAtom;
            if (erlAtom != null)
            {
                // An atom reply means there is no result list. "none" shows a one-button message
                // box, and any other atom returns silently; in both cases the callback stays
                // registered.
                if (erlAtom.Value.CompareTo("none") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{713}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                return;
            }
            
            // The same "msg" value is read again, this time as a list of result tuples.
            ErlList researchList = kv.getValue("msg") as ErlList;
            if( researchList != null )
            {
                // The results are cleared only when a list arrives, so a failed search keeps the
                // previous results.
                itfListFindFriendInfor.Clear();
                for(int i = 0 ; i != researchList.Value.Length ; ++i)
                {
                    ErlArray erlArryId = researchList.Value[i] as ErlArray;
                    tagFindFriendInfor FriendId = new tagFindFriendInfor();
                    FriendId.strId   = erlArryId.Value[0].getValueString();
                    FriendId.strLogo = erlArryId.Value[1].getValueString();
                    FriendId.strName = erlArryId.Value[2].getValueString();
                    FriendId.nExp    = StringKit.toInt(erlArryId.Value[3].getValueString());
                    itfListFindFriendInfor.Add(FriendId);
                }
                //-------回调-----------
                if (onSearchFriendSuccess != null)
                {
                    onSearchFriendSuccess();
                }
                onSearchFriendSuccess = null;
            }
            else if (researchList == null)
            {
                // This shows the same message box as the "none" case, for a "msg" value that is
                // neither an atom nor a list.
                UIMessageBox.GetSingel().Show("@{713}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
            }
        }
    }
    #endregion

    #region 请求添加好友 发送请求
    public void SendAddFriendMsg(string strId,OnAddFriendSuccess onAddFriendSuccessCallBack)
    {
        if (onAddFriendSuccess == null)
        {
            onAddFriendSuccess = onAddFriendSuccessCallBack;
        }
        // The player id is sent under "target", as in the delete request.
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.INVATTE_FRIEND);
        msg.addValue("target", new ErlString(strId));
        MsgManager.GetSingel().SendMsg(msg, OnRecAddFriendMsg);
    }
    #endregion

    #region 请求添加好友 服务器回应
    public void OnRecAddFriendMsg(Connect c, object obj)
    {
        ErlKVMessage kv = obj as ErlKVMessage;
        if (kv != null)
        {
            ErlAtom erlArry = kv.getValue("msg") as ErlAtom;
            if (erlArry != null)
            {
                //--好友请求成功，等待接受--
                if (erlArry.Value.CompareTo("ok") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{728}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                    //-------回调-----------
                    if (onAddFriendSuccess != null)
                    {
                        onAddFriendSuccess();
                        // Here the callback is cleared inside the null check, which has the same
                        // effect as the unconditional clear in the other handlers.
                        onAddFriendSuccess = null;
                    }
                    return;
                }
                //---你已经是Ta的好友了---
                if (erlArry.Value.CompareTo("in_friend") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{737}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                    return;
                }
                //---你的好友已满----
                if (erlArry.Value.CompareTo("max_friend") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{638}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                    return;
                }
                //---对方的好友已满---
                if (erlArry.Value.CompareTo("target_max_friend") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{553}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                    return;
                }
                //---好友请求成功，等待接受----
                if (erlArry.Value.CompareTo("wait_add") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{743}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                    return;
                }
            }
        }
    }
    #endregion
}
