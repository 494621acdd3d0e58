/*
 * Holds the client-side state of the daily cup, all filled from server replies: joined players,
 * the flattened bracket of matches, the player's own cup results and the data for the guess panel.
 * Each Send method builds one request, stores a one-shot callback where it has one, and names the
 * handler that parses the reply. The handlers rebuild their list in place and then either run the
 * callback or refresh the open DailyCupMatchPanel. InitData subscribes to two server pushes, and
 * Destory removes them: an update notice that re-requests the cup data while the panel is visible,
 * and a guess-success notice that updates a player card. A successful guess also re-requests the
 * cup data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Each of these four delegate types is a one-shot callback: a Send method stores it in a field,
/// and the matching reply handler invokes it on success and then sets the field to null.
/// </summary>
public delegate void OnJoinMatchSuccess();
public delegate void OnOpenGuessPanelSuccess();
public delegate void OnInitMyCupSuccess();
public delegate void OnGuessSuccess();

public class DailyCupMatchEntitySys: BaseSystem
{
    /// <summary>
    /// Created on first read by itfListMyCupInfor and rebuilt wholesale by each my-cup reply; read
    /// it through the property so it is never null.
    /// </summary>
    public List<tagMyCupInfor> m_ListMyCupInfor;
    /// <summary>
    /// Holds every match of every battle group, flattened into one list, with each entry tagged
    /// with its group's nType; filled by the daily cup init reply.
    /// </summary>
    public List<tagBattleInfor> m_ListBattleInfor;
    public List<tagJoinPlayerInfor> m_ListJoinPlayerInfor;
    public List<tagEightBattleInfor> m_ListEightBattleInfor;
    public List<tagFourBattleInfor> m_ListFourBattleInfor;
    public List<tagFinalBattleInfor> m_ListFinalBattleInfor;
    /// <summary>
    /// Set from the first element of the daily cup init reply.
    /// </summary>
    public int m_nSessionsNum;
    public int m_nNowSessionsNum;
    /// <summary>
    /// Set from the second element of the same reply and stored as-is.
    /// </summary>
    public int m_njoinFlag;
    public bool m_bInitFlag;
    /// <summary>
    /// Starts true and becomes false as soon as a request without a cycle,
    /// SendInitDailyCupMatchMsg(0), is sent; a request with a nonzero cycle leaves it unchanged.
    /// </summary>
    public bool m_bInit = true;
    public OnJoinMatchSuccess onJoinMatchSuccess;
    public OnOpenGuessPanelSuccess onOpenGuessPanelSucces;
    public OnInitMyCupSuccess onInitMyCupSuccess;
    public OnGuessSuccess onGuessSuccess;
    /// <summary>
    /// Created on the first open-guess-panel reply and then reused, so fields that a later reply
    /// does not supply keep their earlier values.
    /// </summary>
    public tagGuessInfor m_tagGuessInfor;
    public List<string> m_ListGuessCardInfo; 
    public DailyCupMatchEntitySys()
    { 
    }


    /// <summary>
    /// The two server pushes subscribed here are removed in Destory with the same handler
    /// references; keep the two lists in step so that every subscription made here is undone there.
    /// </summary>
    public override bool InitData(uint uType, Entity entity, byte[] data)
    {	
        base.InitData(uType, entity, data);
        MsgManager.GetSingel().eventSrv.SubscribeEvent(S2CMsgCMD.DAILY_CUP, OnRecUpdateMatchMsg);
        MsgManager.GetSingel().eventSrv.SubscribeEvent(S2CMsgCMD.DAILY_CUP_GUESSSUCCESS, OnRecCupMatchGuessSuccessMsg);
        return true;
    }

    /// <summary>
    /// Handles the daily cup update push. Only a bare "ok" atom counts, and it triggers a full
    /// reload without a cycle only while the DailyCupMatchAnchor panel is active, so no request is
    /// sent while that panel is hidden or missing.
    /// </summary>
    public void OnRecUpdateMatchMsg(tagBaseEvent baseEvent)
    {
        tagMsgEvent msg = baseEvent as tagMsgEvent;
        if (msg != null)
        {
            ErlKVMessage kvMsg = msg.msg as ErlKVMessage;
            if (kvMsg != null)
            {
                ErlAtom atom = kvMsg.getValue("msg") as ErlAtom;
                if (atom != null)
                {
                    string strReCode = atom.Value;
                    if (strReCode.Equals("ok"))
                    {
                        GameObject match = GuiMgr.GetSingel().GetPanelObj("DailyCupMatchAnchor");
                        if (match != null && match.activeSelf)
                        {
                            SendInitDailyCupMatchMsg(0);
                        }
                    }
                }


            }
        }


    }

    /// <summary>
    /// Handles the guess-success push, whose payload is [roleId, state]. The state is written to
    /// base property 2 of the main player's player card with that id; nothing happens if the player
    /// holds no such card.
    /// </summary>
    public void OnRecCupMatchGuessSuccessMsg(tagBaseEvent baseEvent)
    {
        tagMsgEvent msg = baseEvent as tagMsgEvent;
        if (msg != null)
        {
            ErlKVMessage kvMsg = msg.msg as ErlKVMessage;
            if (kvMsg != null)
            {
                ErlArray arrayMsg = kvMsg.getValue("msg") as ErlArray;
                if (arrayMsg != null)
                {
                    string strTargetRoleId = arrayMsg.Value[0].getValueString();
                    int nState = StringKit.toInt(arrayMsg.Value[1].getValueString());

                    PlayerCards player = Global.GetMainPlayer().GetCards(eCardsType.E_CARDS_PLAYER, strTargetRoleId) as PlayerCards;
                    if (player != null)
                    {
                        player.SetBaseProperty<int>(2u, nState);

                    }

                }
            }
        }
        
    }


    public override void BackInit()
    { 
    }

    public override void OnTimer(float fdeltaTime)
    { 
    }

    public override void Destory()
    {
        MsgManager.GetSingel().eventSrv.UnSubscribeEvent(S2CMsgCMD.DAILY_CUP, OnRecUpdateMatchMsg);
        MsgManager.GetSingel().eventSrv.UnSubscribeEvent(S2CMsgCMD.DAILY_CUP_GUESSSUCCESS, OnRecCupMatchGuessSuccessMsg);
    }
    //-------------------------------------------------------------------------------------
    public List<tagMyCupInfor> itfListMyCupInfor
    {
        get
        {
            if (m_ListMyCupInfor == null)
            {
                m_ListMyCupInfor = new List<tagMyCupInfor>();
            }
            return m_ListMyCupInfor;
        }
    }

    public List<tagJoinPlayerInfor> itfListJoinPlayerInfor
    {
        get
        {
            if (m_ListJoinPlayerInfor == null)
            {
                m_ListJoinPlayerInfor = new List<tagJoinPlayerInfor>();
            }
            return m_ListJoinPlayerInfor;
        }
    }

    public List<tagBattleInfor> itfListBattleInfor
    {
        get 
        {
            if (m_ListBattleInfor == null)
            {
                m_ListBattleInfor = new List<tagBattleInfor>();
            }
            return m_ListBattleInfor;
        }
    }

    public List<tagEightBattleInfor> itfListEightBattleInfor
    {
        get
        {
            if (m_ListEightBattleInfor == null)
            {
                m_ListEightBattleInfor = new List<tagEightBattleInfor>();
            }
            return m_ListEightBattleInfor;
        }
    }

    public List<tagFourBattleInfor> itfListFourBattleInfor
    {
        get
        {
            if (m_ListFourBattleInfor == null)
            {
                m_ListFourBattleInfor = new List<tagFourBattleInfor>();
            }
            return m_ListFourBattleInfor;
        }
    }

    public List<tagFinalBattleInfor> itfListFinalBattleInfor
    {
        get
        {
            if (m_ListFinalBattleInfor == null)
            {
                m_ListFinalBattleInfor = new List<tagFinalBattleInfor>();
            }
            return m_ListFinalBattleInfor;
        }
    }

    public List<string> itfListGuessCardIdInfo
    {
        get
        {
            if (m_ListGuessCardInfo == null)
            {
                m_ListGuessCardInfo = new List<string>();
            }
            return m_ListGuessCardInfo;
        }
    }

    //-------------------------------------------------------------------------------------
    public void SendInitDailyCupMatchMsg(int nSessionsNum)
    {
        // A nonzero nSessionsNum is sent as the "cycle" value, so 3 sends cycle=3; zero omits the
        // key and clears m_bInit instead. The reply always goes to OnRecInitDailyCupMatchMatchMsg.
        ErlKVMessage kvMsg = new ErlKVMessage(SMutual2CMsgCMD.INIT_DAILYCUP);
        if (nSessionsNum != 0)
        {
            kvMsg.addValue("cycle", new ErlInt(nSessionsNum));
        }
        else
        {
            m_bInit = false;
        }

        MsgManager.GetSingel().SendMsg(kvMsg, OnRecInitDailyCupMatchMatchMsg);

    }

    /// <summary>
    /// Parses the init reply, laid out as [sessions, joinFlag, joined players, battle groups]. Each
    /// player entry is [roleId, name, logo] and each battle group is [type, matches]. A list is
    /// cleared only when its element really is a list, so a malformed element leaves the previous
    /// contents in place. The open panel is refreshed afterwards whether or not msg was an array.
    /// </summary>
    void OnRecInitDailyCupMatchMatchMsg(Connect c, System.Object obj)
    {
        ErlKVMessage kvMsg = obj as ErlKVMessage;
        if (kvMsg != null)
        {
            ErlArray erlarray = kvMsg.getValue("msg") as ErlArray;
            if (erlarray != null)
            {
                m_nSessionsNum = StringKit.toInt(erlarray.Value[0].getValueString());
                m_njoinFlag = StringKit.toInt(erlarray.Value[1].getValueString());
                // Joined players are cleared first, so each reload rebuilds itfListJoinPlayerInfor.
                ErlList playerList = erlarray.Value[2] as ErlList;
                if (playerList != null)
                {
                    itfListJoinPlayerInfor.Clear();
                    // Player elements that are not arrays are skipped, so the list can hold fewer
                    // entries than the server sent.
                    for (int i = 0; i != playerList.Value.Length; ++i)
                    {
                        ErlArray joinPlayerErlArray = playerList.Value[i] as ErlArray;
                        if (joinPlayerErlArray != null)
                        {
                            tagJoinPlayerInfor joinPlayerInfor = new tagJoinPlayerInfor();
                            joinPlayerInfor.strRoleId = joinPlayerErlArray.Value[0].getValueString();
                            joinPlayerInfor.strPlayerName = joinPlayerErlArray.Value[1].getValueString();
                            joinPlayerInfor.nPlayerLogo = StringKit.toInt(joinPlayerErlArray.Value[2].getValueString());
                            itfListJoinPlayerInfor.Add(joinPlayerInfor);
                        }
                    }
                }
                
                ErlList battleListErlArray = erlarray.Value[3] as ErlList;
                if (battleListErlArray != null)
                {
                    if (itfListBattleInfor != null)
                    {
                        (itfListBattleInfor as List<tagBattleInfor>).Clear();
                    }

                    for (int i = 0; i != battleListErlArray.Value.Length; ++i)
                    {
                        
                        ErlArray battleListArray = battleListErlArray.Value[i] as ErlArray;
                        
                        if (battleListArray != null)
                        {
                            int nType = StringKit.toInt(battleListArray.Value[0].getValueString());
                            
                            
                            ErlList battleArray = battleListArray.Value[1] as ErlList;
                            
                            if (battleArray != null)
                            {

                                // Every match from every group is appended to the one flat list,
                                // and nType is the only way to tell the groups apart afterwards.
                                for (int j = 0; j != battleArray.Value.Length; ++j)
                                {

                                    tagBattleInfor battleInfor = new tagBattleInfor();
                                    battleInfor.nType = nType;
                                    ErlArray cupMatchInfoArray = battleArray.Value[j] as ErlArray;
                                    
                                    // The entry's length selects its shape: 3 means only the first
                                    // role is known; 4 adds the opponent plus a guess uid and card
                                    // id; 7 is a played match with both scores and a battle id.
                                    // Missing text fields become "-1" and missing scores -1, so a
                                    // 4-entry gives nScore1 = nScore2 = -1 and strBattleId "-1".
                                    if (cupMatchInfoArray.Value.Length == 3)
                                    {
                                        battleInfor.strRoleId1 = cupMatchInfoArray.Value[0].getValueString();
                                        battleInfor.strRoleId2 = "-1";
                                        battleInfor.strBattleId = "-1";
                                        battleInfor.strGuessUid = "-1";
                                        battleInfor.nScore1 = -1;
                                        battleInfor.nScore2 = -1;
                                        battleInfor.strGuessCardId = "-1";

                                    }
                                    else if(cupMatchInfoArray.Value.Length == 4)
                                    {
                                        battleInfor.strRoleId1 = cupMatchInfoArray.Value[0].getValueString();
                                        battleInfor.strRoleId2 = cupMatchInfoArray.Value[1].getValueString();
                                        battleInfor.strGuessUid = cupMatchInfoArray.Value[2].getValueString();
                                        battleInfor.strGuessCardId = cupMatchInfoArray.Value[3].getValueString();
                                        battleInfor.strBattleId = "-1";
                                        battleInfor.nScore1 = -1;
                                        battleInfor.nScore2 = -1;
                                    }
                                    else if (cupMatchInfoArray.Value.Length == 7)
                                    {
                                        battleInfor.strRoleId1 = cupMatchInfoArray.Value[0].getValueString();
                                        battleInfor.nScore1 = StringKit.toInt(cupMatchInfoArray.Value[1].getValueString());
                                        battleInfor.strRoleId2 = cupMatchInfoArray.Value[2].getValueString();
                                        battleInfor.nScore2 = StringKit.toInt(cupMatchInfoArray.Value[3].getValueString());
                                        battleInfor.strBattleId = cupMatchInfoArray.Value[4].getValueString();
                                        battleInfor.strGuessUid = cupMatchInfoArray.Value[5].getValueString();
                                        battleInfor.strGuessCardId = cupMatchInfoArray.Value[6].getValueString();
                                    }
                                    
                                    // An entry of any other length is still added, carrying only
                                    // nType with every other field left at its default.
                                    itfListBattleInfor.Add(battleInfor);
                                }
                            }
                        }
                    }
                }
            }
            else if (erlarray == null)
            {
                // Shown when the reply's msg is not an array; the panel below is still refreshed.
                UIMessageBox.GetSingel().Show("@{710}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
            }

            GameObject match = GuiMgr.GetSingel().GetPanelObj("DailyCupMatchAnchor");
            if (match != null && match.activeSelf)
            {
                DailyCupMatchPanel panel = GuiMgr.GetComponentOnRoot<DailyCupMatchPanel>("DailyCupMatchPanel");
                if (panel != null)
                {
                    panel.UpdateMainPanel();
                }
            }
        }


    }

    /// <summary>
    /// Stores the callback before sending so that the reply handler can call it; a later call
    /// replaces any callback still pending.
    /// </summary>
    public void SendJoinMatchMsg(OnJoinMatchSuccess callBack)
    {
        onJoinMatchSuccess = callBack;
        ErlKVMessage kvMsg = new ErlKVMessage(SMutual2CMsgCMD.JOIN_DAILYCUP);
        MsgManager.GetSingel().SendMsg(kvMsg, OnRecJoinMatchMsg);
    }

    /// <summary>
    /// Only "ok" runs and clears the stored callback. "joined" and "level_not_enough" show a
    /// message box and leave the callback in place, and any other atom is ignored.
    /// </summary>
    void OnRecJoinMatchMsg(Connect c, System.Object obj)
    { 
        ErlKVMessage kvMsg = obj as ErlKVMessage;
        if (kvMsg != null)
        {
            ErlAtom singUpCode = kvMsg.getValue("msg") as ErlAtom;
            if (singUpCode != null)
            {
                if (singUpCode.Value.CompareTo("ok") == 0)
                {
                    onJoinMatchSuccess();
                    onJoinMatchSuccess = null;
                }
                else if (singUpCode.Value.CompareTo("joined") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{730}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                else if (singUpCode.Value.CompareTo("level_not_enough") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{542}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
            }
        }
    }

    /// <summary>
    /// The two ids go out as uid1 and uid2. The reply fills m_tagGuessInfor before the stored
    /// callback runs, so the callback can read the fresh data.
    /// </summary>
    public void SendOpenGuessPanelMsg(string id1, string id2, OnOpenGuessPanelSuccess callBack)
    { 
        onOpenGuessPanelSucces = callBack;
        ErlKVMessage kvMsg = new ErlKVMessage(SMutual2CMsgCMD.OPEN_GUESSPANEL);
        kvMsg.addValue("uid1", new ErlString(id1));
        kvMsg.addValue("uid2", new ErlString(id2));
        MsgManager.GetSingel().SendMsg(kvMsg, OnRecOpenGuessPanelMsg);
    }

    /// <summary>
    /// The reply is one flat array. Positions 0–3 hold the first player's logo, name, level and an
    /// [attack, organize, defend] triple, and positions 4–7 hold the same four for the second
    /// player.
    /// </summary>
    public void OnRecOpenGuessPanelMsg(Connect c, System.Object obj)
    {
        ErlKVMessage kvMsg = obj as ErlKVMessage;
        if (kvMsg != null)
        {
            ErlArray playerArray = kvMsg.getValue("msg") as ErlArray;
            if (playerArray != null)
            {
                if (m_tagGuessInfor == null)
                {
                    m_tagGuessInfor = new tagGuessInfor();
                }

                // Each pass reads positions 0–7 directly, independent of i. An attribute triple
                // that is not an array leaves that player's attributes at their earlier values.
                for (int i = 0; i != playerArray.Value.Length; ++i)
                {
                    
                    m_tagGuessInfor.nPlayerLogo1 = StringKit.toInt(playerArray.Value[0].getValueString());
                    m_tagGuessInfor.strPlayerName1 = playerArray.Value[1].getValueString();
                    m_tagGuessInfor.nLeve1 = StringKit.toInt(playerArray.Value[2].getValueString());
                    ErlArray attribute1 = playerArray.Value[3] as ErlArray;
                    if (attribute1 != null)
                    {
                        m_tagGuessInfor.nAttack1 = StringKit.toInt(attribute1.Value[0].getValueString());
                        m_tagGuessInfor.nOrganize1 = StringKit.toInt(attribute1.Value[1].getValueString());
                        m_tagGuessInfor.nDefend1 = StringKit.toInt(attribute1.Value[2].getValueString());
                    }

                    m_tagGuessInfor.nPlayerLogo2 = StringKit.toInt(playerArray.Value[4].getValueString());
                    m_tagGuessInfor.strPlayerName2 = playerArray.Value[5].getValueString();
                    m_tagGuessInfor.nLeve2 = StringKit.toInt(playerArray.Value[6].getValueString());
                    ErlArray attribute2 = playerArray.Value[7] as ErlArray;
                    if (attribute2 != null)
                    {
                        m_tagGuessInfor.nAttack2 = StringKit.toInt(attribute2.Value[0].getValueString());
                        m_tagGuessInfor.nOrganize2 = StringKit.toInt(attribute2.Value[1].getValueString());
                        m_tagGuessInfor.nDefend2 = StringKit.toInt(attribute2.Value[2].getValueString());
                    }
                    
                }
                onOpenGuessPanelSucces();
                onOpenGuessPanelSucces = null;
            }
        }

    }

    /// <summary>
    /// Sends the target role id, player id and guess type. On "ok" the reply handler re-requests
    /// the whole cup view and then runs the callback.
    /// </summary>
    public void SendGuessMsg(string strRoleId, string strPlayerId, int nType, OnGuessSuccess callback)
    {
        onGuessSuccess = callback;
        ErlKVMessage kvMsg = new ErlKVMessage(SMutual2CMsgCMD.GUESS_OK);
        kvMsg.addValue("targetuid", new ErlString(strRoleId));
        kvMsg.addValue("playeruid", new ErlString(strPlayerId));
        kvMsg.addValue("type", new ErlInt(nType));

        MsgManager.GetSingel().SendMsg(kvMsg, OnRecGuessOkMag);
    }

    /// <summary>
    /// On "ok" the cup data is re-requested without a cycle, which also clears m_bInit, and the
    /// callback, if any, runs once. Each known error atom maps to its own message box, while
    /// unknown atoms are ignored and leave the callback pending.
    /// </summary>
    public void OnRecGuessOkMag(Connect c, System.Object obj)
    {
        ErlKVMessage kvMsg = obj as ErlKVMessage;

        if (kvMsg != null)
        {
            ErlAtom singleAtom = kvMsg.getValue("msg") as ErlAtom;
            if (singleAtom != null)
            {
                if (singleAtom.Value.CompareTo("ok") == 0)
                {
                    SendInitDailyCupMatchMsg(0);

                    if (onGuessSuccess != null)
                    {
                        onGuessSuccess();
                        onGuessSuccess = null;
                    }
                    
                }
                else if (singleAtom.Value.CompareTo("type_error") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{511}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                else if (singleAtom.Value.CompareTo("level_not_enough") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{542}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                else if (singleAtom.Value.CompareTo("time_out") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{731}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                else if (singleAtom.Value.CompareTo("max_time") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{613}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                else if (singleAtom.Value.CompareTo("guess_error") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{516}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
            }
        }
    }

    /// <summary>
    /// The reply is a list of seven-element entries: attacker logo, attacker name, attacker score,
    /// defender score, defender name, defender logo and battlefield id.
    /// </summary>
    public void SendInitMyCupMsg(OnInitMyCupSuccess callBack)
    {
        onInitMyCupSuccess = callBack;
        ErlKVMessage kvMsg = new ErlKVMessage(SMutual2CMsgCMD.INIT_MYCUP);
        MsgManager.GetSingel().SendMsg(kvMsg, OnReciInitMyCupMsg);
    }

    public void OnReciInitMyCupMsg(Connect c, System.Object obj)
    { 
        ErlKVMessage kvMsg = obj as ErlKVMessage;
        if (kvMsg != null)
        {
            ErlList PlayerArray = kvMsg.getValue("msg") as ErlList;
            if (PlayerArray != null)
            {
                // Clearing happens only when the reply holds a list, so a reply without one keeps
                // the last records.
                if (itfListMyCupInfor != null)
                {
                    (itfListMyCupInfor as List<tagMyCupInfor>).Clear();
                }
                
                for (int i = 0; i < PlayerArray.Value.Length; ++i)
                {
                    tagMyCupInfor cupInfor = new tagMyCupInfor();
                    
                    ErlArray playerInfor = PlayerArray.Value[i] as ErlArray;

                    cupInfor.attackPlayerLogo = playerInfor.Value[0].getValueString();
                    cupInfor.attackPlayerName = playerInfor.Value[1].getValueString();
                    int nScore = StringKit.toInt(playerInfor.Value[2].getValueString());
                    int nPassivePlayerScore = StringKit.toInt(playerInfor.Value[3].getValueString());
                    // Both scores are joined as "attacker:defender", so 2 and 1 give "2:1".
                    cupInfor.score = nScore.ToString() + ":" + nPassivePlayerScore.ToString();
                    cupInfor.passivePlayerName = playerInfor.Value[4].getValueString();
                    cupInfor.passivePlayerLogo = playerInfor.Value[5].getValueString();
                    cupInfor.battleFieldId = playerInfor.Value[6].getValueString();
                    itfListMyCupInfor.Add(cupInfor);
                }
                
                // Runs after the list is rebuilt, even when the server sent no entries.
                onInitMyCupSuccess();
                onInitMyCupSuccess = null;


            }
        }
    }

    /// <summary>
    /// The day-match type is set on the match system before the review request goes out. If the
    /// main player has no match system, nothing is sent and the type is not changed.
    /// </summary>
    public void SendLookBattleVideoMsg(string battleId)
    {
        ErlKVMessage kvMsg = new ErlKVMessage(SMutual2CMsgCMD.LADDERE_BATTLE_REVIEW);
        kvMsg.addValue("id", new ErlString(battleId));
        MatchEntitySys matchsys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
        if (null == matchsys)
        {
            return;
        }
        matchsys.itfMatchType = eMatchType.E_MT_DAY;
        MsgManager.GetSingel().SendMsg(kvMsg, OnRecLookBattleVideoMsg);
    }

    /// <summary>
    /// Only the "no_fight_report" atom is handled here; any other reply, atom or not, produces
    /// nothing in this handler.
    /// </summary>
    void OnRecLookBattleVideoMsg(Connect c, System.Object obj)
    {
        ErlKVMessage kvMsg = obj as ErlKVMessage;
        if (kvMsg != null)
        {
            if (kvMsg.getValue("msg") is ErlAtom)
            {
                ErlAtom Atom = kvMsg.getValue("msg") as ErlAtom;
                if (Atom != null)
                {
                    if (Atom.Value.CompareTo("no_fight_report") == 0)
                    {
                        UIMessageBox.GetSingel().Show("@{714}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                    }
                }

            }
           
        }
        
    }

}
