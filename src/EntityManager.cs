/*
 * Keeps one shared manager for game entities and for the main player's role data. GetSingel builds
 * it on first use, and Init subscribes it to a timer and to the server's ROLE and ACCOUNT message
 * events; Destory removes those subscriptions and clears the shared instance. The main player
 * comes from a GET_USER reply: SendInitMianPlayerMsg or ReConniton asks for it, and
 * OnRecinit_MianPlayerMsg parses the reply and then either creates the entity or reloads the
 * existing one. After creation, each timer tick checks whether the player's systems are ready and
 * then switches the scene type to game once. Later ROLE messages overwrite single properties, and
 * ACCOUNT messages can show a notice and drop the socket.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plain data holder for one achievement's progress, with public fields and no behaviour of its
/// own.
/// </summary>
public class tagAchieveInfor
{
    public int nAchieveSid;
    public int nState; //0进行 1完成
    public int nGetNum; //领取个数
    /// <summary>
    /// Created with the object, so callers can add progress entries without checking for null
    /// first.
    /// </summary>
    public List<string> nDoneProgress = new List<string>();
    public tagAchieveInfor() { }
}
public class tagAchieveItemInfor
{
    int nAchieveId;
    public tagAchieveItemInfor() { }
}
/// <summary>
/// 管理所有的实体实例
/// </summary>
public class EntityManager : ITimer
{
    /// <summary>
    /// Shared instance. GetSingel sets it and Destory clears it, so the next GetSingel builds a new
    /// manager and subscribes again.
    /// </summary>
    private static EntityManager m_Mgr = null;

	/// <summary>
	/// Set when the first GET_USER reply creates the main entity. OnTimer checks for readiness
	/// while it is true, and it goes false once the scene has switched.
	/// </summary>
	private bool m_bCheckSysEnterGame = false;
    /// <summary>
    /// Main entity returned by CreateMainEntity. It is not added to m_listEntity, so Destory
    /// destroys it through this field.
    /// </summary>
    private Entity mEntity;
    private List<Entity> m_listEntity;

    public EntityManager()
    {
    }

    /// <summary>
    /// Builds the instance and runs Init on the first call only. Each created manager therefore
    /// subscribes its timer and events once.
    /// </summary>
    public static EntityManager GetSingel()
    {
        if (m_Mgr == null)
        {
            m_Mgr = new EntityManager();
            m_Mgr.Init();
        }
        return m_Mgr;
    }
	
    void Init()
    {
        if (m_listEntity == null)
        {
            m_listEntity = new List<Entity>();
        }
        
        // Asks for OnTimer callbacks with 0.1 as the interval.
        TimerMgr.GetSingel().SubscribeTimer(this, 0.1f);
        MsgManager.GetSingel().eventSrv.SubscribeEvent(S2CMsgCMD.ROLE, OnMianRolePropertChangeEvent);
        MsgManager.GetSingel().eventSrv.SubscribeEvent(S2CMsgCMD.ACCOUNT, OnMianRoleAccountEvent);
    }
	/// <summary>
	/// Each tick only checks whether the main player's systems are ready to enter the game.
	/// </summary>
	public override void OnTimer(float fdeltaTime)
    {
        CheckMainEntitySysEnterGame();
	}
	//-------------------
    /// <summary>
    /// 创建一个主实体
    /// </summary>
    public Entity CreateMainEntity(string strGUID, string strName, int nLogo, int nExp, int nMaxLevel, int nMoney, int nRmb, int nHonor, int nAchieve,int nVip,int nVipLeftTime, int nEnergy, int nEnergyMax, int nEnergyRtimeOne, int nEnergyRtimeAll, int nPower, int nPowerMax, int nPowerRtimeOne, int nPowerRtimeAll,int nSrvTime,int nMoney_robbery)
    {
        // The steps run in a fixed order: base init, properties, registration as the global main
        // player, system init, and finally the enter event. Global.GetMainPlayer therefore already
        // returns this entity while InitSystem runs, and listeners of the enter event see a fully
        // set up entity.
        Entity pEntity = new Entity();
        if(pEntity != null)   
        {
            pEntity.Init(null);
            InitEntityPpt(pEntity, strGUID, strName, nLogo, nExp, nMaxLevel, nMoney, nRmb, nHonor, nAchieve, nVip, nVipLeftTime, nEnergy, nEnergyMax,
                          nEnergyRtimeOne, nEnergyRtimeAll, nPower, nPowerMax, nPowerRtimeOne, nPowerRtimeAll, nSrvTime, nMoney_robbery);
            
			Global.SetMainPlayer(pEntity);

            pEntity.InitSystem(pEntity,null);
            pEntity.SetIsMianPlayer(true);

			
			tagBaseEvent baseEvent = new tagBaseEvent ();
			baseEvent.nEventId = (int)eGlobalEvent.GLOBAL_EVENT_MAINPALYER_ENTER;
			// The enter event is fired through the Global event service, not through the entity's
			// own service.
			Global.GetSingel().eventSrv.FireEvent(baseEvent.nEventId,baseEvent);
            
            return pEntity;
        }

        return null;
    }
    /// <summary>
    /// Writes every base property of a role from server values. CreateMainEntity uses it for a new
    /// entity and OnRecinit_MianPlayerMsg uses it to reload the existing player after a reconnect.
    /// LEVEL and INFO are always set to 1, whatever the inputs.
    /// </summary>
    public void InitEntityPpt(Entity entity, string strGUID, string strName, int nLogo, int nExp, int nMaxLevel, 
			int nMoney, int nRmb, int nHonor, int nAchieve, int nVip, int nVipLeftTime, int nEnergy, int nEnergyMax, 
			int nEnergyRtimeOne, int nEnergyRtimeAll, int nPower, int nPowerMax, 
			int nPowerRtimeOne, int nPowerRtimeAll,int nSrvTime,int nMoney_robbery)
    {
        entity.SetBaseProperty<string>(eRoleBaseProperty.GUID, strGUID);
        entity.SetBaseProperty<string>(eRoleBaseProperty.NAME, strName);
        entity.SetBaseProperty<int>(eRoleBaseProperty.LEVEL_MAX, nMaxLevel);
        entity.SetBaseProperty<int>(eRoleBaseProperty.LEVEL, 1);
        entity.SetBaseProperty<int>(eRoleBaseProperty.EXP, nExp);

        entity.SetBaseProperty<int>(eRoleBaseProperty.MONEY, nMoney);
        entity.SetBaseProperty<int>(eRoleBaseProperty.RMB, nRmb);
        entity.SetBaseProperty<int>(eRoleBaseProperty.HONOR, nHonor);
        entity.SetBaseProperty<int>(eRoleBaseProperty.ACHIEVE_POINT, nAchieve);
        entity.SetBaseProperty<int>(eRoleBaseProperty.VIP, nVip);
        entity.SetBaseProperty<int>(eRoleBaseProperty.VIP_LEFTTIME, nVipLeftTime);
        
        entity.SetBaseProperty<int>(eRoleBaseProperty.LOGO, nLogo);

        entity.SetBaseProperty<int>(eRoleBaseProperty.POWER, nPower);
        entity.SetBaseProperty<int>(eRoleBaseProperty.POWER_MAX, nPowerMax);
        entity.SetBaseProperty<int>(eRoleBaseProperty.POWER_RTIME_NEXT_ONE, nPowerRtimeOne);
        entity.SetBaseProperty<int>(eRoleBaseProperty.POWER_RTIME_ALL, nPowerRtimeAll);

        entity.SetBaseProperty<int>(eRoleBaseProperty.ENERGY, nEnergy);
        entity.SetBaseProperty<int>(eRoleBaseProperty.ENERGY_MAX, nEnergyMax);
        entity.SetBaseProperty<int>(eRoleBaseProperty.ENERGY_RTIME_NEXT_ONE, nEnergyRtimeOne);
        entity.SetBaseProperty<int>(eRoleBaseProperty.ENERGY_RTIME_ALL, nEnergyRtimeAll);

        entity.SetBaseProperty<int>(eRoleBaseProperty.INFO, 1);
        entity.SetBaseProperty<int>(eRoleBaseProperty.LoginSrvTime, nSrvTime);
        
        // Both regeneration start times are stamped with the current real time, so elapsed
        // regeneration is measured from this load.
        entity.SetBaseProperty<float>(eRoleBaseProperty.ENERGY_RTIME_BEGINTIME, Time.realtimeSinceStartup);
        entity.SetBaseProperty<float>(eRoleBaseProperty.POWER_RTIME_BEGINTIME, Time.realtimeSinceStartup);
        entity.SetBaseProperty<int>(eRoleBaseProperty.MONEY_ROBBERY, nMoney_robbery);
        //体力每分钟恢复值
        int nEnergyRtimeOncet = 0;
        // Regeneration time per point is (time for all minus time for next one) divided by the
        // missing points, using integer division. Example: energy 7 of 10, next in 60, all in 240
        // gives (240-60)/(10-7) = 60. When the player is full or the time difference is not
        // positive, the value stays 0 and no division by zero happens.
        if (nEnergyRtimeAll - nEnergyRtimeOne > 0 && nEnergyMax - nEnergy > 0)
        {
            nEnergyRtimeOncet = (nEnergyRtimeAll - nEnergyRtimeOne) / (nEnergyMax - nEnergy);
        }
        entity.SetBaseProperty<int>(eRoleBaseProperty.ENERGY_RTIME_ONCE, nEnergyRtimeOncet);
        //活力每分钟恢复值
        nEnergyRtimeOncet = 0;
        // Same formula for power, reusing the energy variable. Example: power 3 of 5, next in 30,
        // all in 100 gives 70/2 = 35.
        if (nPowerRtimeAll - nPowerRtimeOne > 0 && nPowerMax - nPower > 0)
        {
            nEnergyRtimeOncet = (nPowerRtimeAll - nPowerRtimeOne) / (nPowerMax - nPower);
        }
        entity.SetBaseProperty<int>(eRoleBaseProperty.POWER_RTIME_ONCE, nEnergyRtimeOncet);
        // Records when the main player's properties were last loaded, on first creation and on
        // reload alike.
        Global.g_fInitMainPlayerTime = Time.realtimeSinceStartup;      
        AnimationManagersLevelUpPanel.itfNeedShowOnce = false;//等级显示只显示一次
    }

    /// <summary>
    /// Only ReConniton sets this, and nothing in this class clears it. From then on, every GET_USER
    /// reply takes the reload branch instead of creating a new entity.
    /// </summary>
    private bool m_ReConniton = false;
    /// <summary>
    /// Does nothing without a main player. Otherwise it sends GET_USER with the same reply handler
    /// that is used at login.
    /// </summary>
    public void ReConniton()
    {
        if (Global.GetMainPlayer() != null)
        {
            m_ReConniton = true;
            ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.GET_USER);
            //通过消息管理器发送这个消息
            MsgManager.GetSingel().SendMsg(kv, OnRecinit_MianPlayerMsg); 
        }     
    }
    /// <summary>
    /// 根据唯一标识取得一个实体
    /// </summary>
    /// <param name="nGUID"></param>
    /// <returns></returns>
    public Entity GetEntity(int nGUID)
    {
        // Linear search that returns the first entity whose GUID property, read as an int, equals
        // nGUID, or null. The Count check only skips the loop when the list is empty.
        if (m_listEntity.Count != 0)
        {
            foreach (Entity pEntity in m_listEntity)
            {
                if (pEntity.GetPropertyInt(eRoleBaseProperty.GUID) == nGUID)
                {
                    return pEntity;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 通过Id摧毁某一个实体。
    /// </summary>
    /// <param name="nGUID"></param>
    public void DestoryEntity(int nGUID)
    {
        if (m_listEntity.Count != 0)
        {
            foreach (Entity pEntity in m_listEntity)
            {
                if (pEntity.GetPropertyInt(eRoleBaseProperty.GUID) == nGUID)
                {
                    // Removes the entity and returns straight away, so the foreach never goes on
                    // over the changed list. Only the first match is destroyed.
                    pEntity.Destory();
                    m_listEntity.Remove(pEntity);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Destroys the entities first and updates the list afterwards, because the list cannot change
    /// inside the foreach. With bDelMianPlayer false, main-player entities are neither destroyed
    /// nor removed.
    /// </summary>
    public void DestoryEntityAll(bool bDelMianPlayer)
    {
        if (m_listEntity.Count != 0)
        {
            foreach (Entity pEntity in m_listEntity)
            {
                if (!bDelMianPlayer && pEntity.IsMianPlayer())
                    continue;
                pEntity.Destory();
            }

            if (bDelMianPlayer)
            {
                m_listEntity.Clear();
            }
            else
            {
                RemoveOtherEntity(m_listEntity);
            }
        }
    }
     
    /// <summary>
    /// Removes one non-main entity, then calls itself again to start a fresh enumeration over the
    /// changed list. It stops when a full pass finds no non-main entity, and it always returns
    /// null. The recursion depth equals the number of entities removed.
    /// </summary>
    private List<Entity> RemoveOtherEntity(List<Entity> listEntity)
    {
        foreach (Entity pEntity in listEntity)
        {
            if (pEntity.IsMianPlayer() == false)
            {
                listEntity.Remove(pEntity);
                return RemoveOtherEntity(listEntity);
            }
        }
        return null;
    }
    /// <summary>
    /// Unsubscribes the same handlers that Init subscribed, destroys every listed entity, and
    /// clears the shared instance so GetSingel rebuilds it.
    /// </summary>
    public void Destory()
    {
        TimerMgr.GetSingel().UnSubscribeTimer(this);
        MsgManager.GetSingel().eventSrv.UnSubscribeEvent(S2CMsgCMD.ROLE, OnMianRolePropertChangeEvent);
        MsgManager.GetSingel().eventSrv.UnSubscribeEvent(S2CMsgCMD.ACCOUNT, OnMianRoleAccountEvent);    
        DestoryEntityAll(true);
        if (m_listEntity != null) m_listEntity.Clear();
        if (m_Mgr != null) m_Mgr = null;
   		if (mEntity != null) mEntity.Destory();
		mEntity = null;
    }

    /// <summary>
    /// Returns the manager's own list, so changes made by callers affect GetEntity and the destroy
    /// methods.
    /// </summary>
    public List<Entity> GetListEntity()
    {
        return m_listEntity;
    }

	/// <summary>
    /// 发送主玩家消息
    /// </summary>
    public void SendInitMianPlayerMsg()
    {
        // Only asks while no main player exists; once one is registered, calls do nothing.
        if (Global.GetMainPlayer() == null)
        {
            //向服务器发送，要个人信息。
            ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.GET_USER);
            //通过消息管理器发送这个消息
            MsgManager.GetSingel().SendMsg(kv, OnRecinit_MianPlayerMsg);
        }
    }
    /// <summary>
    /// 收到这个消息，要创建主角
    /// </summary>
    void OnRecinit_MianPlayerMsg(Connect c, object obj)
    {
        // The reply's "msg" value is a positional array: name, logo, exp, max level, money, rmb,
        // honor, achieve, vip, vip left time, server time, robbery money, then an energy sub-array
        // and a power sub-array. Each read moves iArray forward, so adding or removing one field
        // shifts every field after it. A reply without an array under "msg" is ignored.
        ErlKVMessage kvmsg = obj as ErlKVMessage;
        if (kvmsg == null)
        {
            return;
        }
        ErlArray pErlArray = kvmsg.getValue("msg") as ErlArray;
        if (pErlArray != null)
        {

            int iArray = 0;
			// Scalars are read as strings and converted with StringKit.toInt, whatever their
			// Erlang type.
			string sUser = pErlArray.Value[iArray++].getValueString();
			int logo = StringKit.toInt(pErlArray.Value[iArray++].getValueString());
            int exp = StringKit.toInt(pErlArray.Value[iArray++].getValueString());

            int maxlv = StringKit.toInt(pErlArray.Value[iArray++].getValueString());
            int money = StringKit.toInt(pErlArray.Value[iArray++].getValueString());
            int rmb = StringKit.toInt(pErlArray.Value[iArray++].getValueString()); //rmb
            int hono = StringKit.toInt(pErlArray.Value[iArray++].getValueString()); //hono
            int achi = StringKit.toInt(pErlArray.Value[iArray++].getValueString()); //achi
            int vip = StringKit.toInt(pErlArray.Value[iArray++].getValueString()); //vip
            int vip_lefttime = StringKit.toInt(pErlArray.Value[iArray++].getValueString()); //vip_lefttime
            int nSrvTime = StringKit.toInt(pErlArray.Value[iArray++].getValueString());
            int nMoney_robbery = StringKit.toInt(pErlArray.Value[iArray++].getValueString());
            
            int engy = 0;
            int engy_max = 0;
            int engy_rtime_next_one = 0;
            int engy_rtime_all = 0;
            // If this element is not an array, all four energy values stay 0, which also makes the
            // per-point energy time 0.
            ErlArray pErlArray_egy = pErlArray.Value[iArray++] as ErlArray;
            if (pErlArray_egy != null)
            {
                int iArray_egy = 0;
                // The sub-array order is current, max, time to next point, time to full, the same
                // order InitEntityPpt takes.
                engy = StringKit.toInt(pErlArray_egy.Value[iArray_egy++].getValueString());
                engy_max = StringKit.toInt(pErlArray_egy.Value[iArray_egy++].getValueString());
                engy_rtime_next_one = StringKit.toInt(pErlArray_egy.Value[iArray_egy++].getValueString());
                engy_rtime_all = StringKit.toInt(pErlArray_egy.Value[iArray_egy++].getValueString());
            }

            int pwr = 0;
            int pwr_max = 0;
            int pwr_rtime_next_one = 0;
            int pwr_rtime_all = 0;
            // Same handling for the power sub-array; if it is missing, the power values stay 0.
            ErlArray pErlArray_pwr = pErlArray.Value[iArray++] as ErlArray;
            if (pErlArray_pwr != null)
            {
                int iArray_pwr = 0;
                pwr = StringKit.toInt(pErlArray_pwr.Value[iArray_pwr++].getValueString());
                pwr_max = StringKit.toInt(pErlArray_pwr.Value[iArray_pwr++].getValueString());
                pwr_rtime_next_one = StringKit.toInt(pErlArray_pwr.Value[iArray_pwr++].getValueString());
                pwr_rtime_all = StringKit.toInt(pErlArray_pwr.Value[iArray_pwr++].getValueString());
            }   

			// First login creates the main entity and starts the readiness check. After
			// ReConniton, the same data is reloaded into the existing player.
			if (!m_ReConniton)
            {
                // Every main entity created here gets the same literal GUID string.
                mEntity = CreateMainEntity("9999999", sUser,logo,exp,maxlv, money, rmb, hono, achi, vip, vip_lefttime,
                    engy, engy_max, engy_rtime_next_one, engy_rtime_all, pwr, pwr_max, pwr_rtime_next_one, pwr_rtime_all, nSrvTime, nMoney_robbery);
                m_bCheckSysEnterGame = true;
            }
            else
            {
                // A reconnect reply that arrives when no main player exists is dropped.
                if (Global.GetMainPlayer() != null)
                {
                    InitEntityPpt(Global.GetMainPlayer(), "9999999", sUser, logo, exp, maxlv, money, rmb, hono, achi, vip, vip_lefttime,
                    engy, engy_max, engy_rtime_next_one, engy_rtime_all, pwr, pwr_max, pwr_rtime_next_one, pwr_rtime_all, nSrvTime, nMoney_robbery);
                    // Tells the entity it has reconnected, only after its properties have been
                    // refreshed.
                    Global.GetMainPlayer().ReConniton();
                }
            }
        }
    }
    private void CheckMainEntitySysEnterGame()
    {
        // The conditions short-circuit, so the null checks run before CheckSysEnterGame is called.
        if (m_bCheckSysEnterGame
            && Global.GetMainPlayer() != null
            && Global.GetMainPlayer().itfSystemMgr != null
            && Global.GetMainPlayer().itfSystemMgr.CheckSysEnterGame()
            )
        {
            // The scene type is switched once, then the flag is cleared so later ticks do nothing.
            ScenceManager.GetSingel().Type = eScenceType.E_SCENCE_T_GAME;
            m_bCheckSysEnterGame = false;
        }
    }
    /// <summary>
    /// Handles account notices from the server; it is ignored while no main player exists. "msg" is
    /// read as an atom.
    /// </summary>
    public void OnMianRoleAccountEvent(tagBaseEvent baseEvent)
    {
        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        tagMsgEvent msgEvent = baseEvent as tagMsgEvent;
        if (msgEvent != null)
        {
            ErlKVMessage kvmsg = msgEvent.msg;
            if (kvmsg != null)
            {
                ErlAtom pa = kvmsg.getValue("msg") as ErlAtom;
                // "other_login" and "server_off" each show a one-button message box with a
                // different text key and then disconnect the socket. Any other atom is ignored.
                if (pa.Value.CompareTo("other_login") == 0)
                {
                    //弹出消息
                    UIMessageBox.GetSingel().Show("@{636}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                    MsgManager.g_erlNet.socket.Disconnect(false);
                }
                else if (pa.Value.CompareTo("server_off") == 0)
                {
                    //弹出消息,关服要重启  
                    UIMessageBox.GetSingel().Show("@{562}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                    MsgManager.g_erlNet.socket.Disconnect(false);
                }
            }
        }
    } 
    /// <summary>
    /// 同步自己的数据
    /// </summary>
    public void OnMianRolePropertChangeEvent(tagBaseEvent baseEvent)
    {
        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        tagMsgEvent msgEvent = baseEvent as tagMsgEvent;
        if (msgEvent != null)
        {
            ErlKVMessage kvmsg = msgEvent.msg;
            if (kvmsg != null)
            {
                ErlList pErlList = kvmsg.getValue("msg") as ErlList;
                if (pErlList != null)
                {
                    for (int i = 0; i != pErlList.Value.Length; ++i)
                    {
                        ErlArray pErlArray = pErlList.Value[i] as ErlArray;
                        if (pErlArray != null)
                        {
                            ErlAtom p_name = pErlArray.Value[0] as ErlAtom;
                            if (p_name != null)
                            {
                                //{:set_money,1000/0 数量, 0设置}
                                if (p_name.Value == "money")
                                {
                                    // The received value replaces the property outright instead of
                                    // being added to it.
                                    int money = StringKit.toInt(pErlArray.Value[1].getValueString());
                                    Global.GetMainPlayer().SetBaseProperty<int>(eRoleBaseProperty.MONEY, money);
                                
                                }//;{rmb, [10], 1/-1},
                                else if (p_name.Value == "rmb")
                                {
                                    int rmb = StringKit.toInt(pErlArray.Value[1].getValueString());
                                    Global.GetMainPlayer().SetBaseProperty<int>(eRoleBaseProperty.RMB, rmb);
                                }//honor, 0},                                          
                                else if (p_name.Value == "honor")
                                {
                                    int honor = StringKit.toInt(pErlArray.Value[1].getValueString());
                                    Global.GetMainPlayer().SetBaseProperty<int>(eRoleBaseProperty.HONOR, honor);
                                }
                                else if(p_name.Value == "exp")
                                {
                                    int nexp = StringKit.toInt(pErlArray.Value[1].getValueString());
                                    Global.GetMainPlayer().SetBaseProperty<int>(eRoleBaseProperty.EXP, nexp);
                                }

                                else if (p_name.Value == "achieve")
                                {
                                    int achieve = StringKit.toInt(pErlArray.Value[1].getValueString());
                                    Global.GetMainPlayer().SetBaseProperty<int>(eRoleBaseProperty.ACHIEVE_POINT, achieve);
                                }
                                else if (p_name.Value == "vip")
                                {
                                    int vip = StringKit.toInt(pErlArray.Value[1].getValueString());
                                    // VIP level and remaining time are always written together
                                    // from the same tuple.
                                    Global.GetMainPlayer().SetBaseProperty<int>(eRoleBaseProperty.VIP, vip);
                                    int vip_lefttime = StringKit.toInt(pErlArray.Value[2].getValueString());
                                    Global.GetMainPlayer().SetBaseProperty<int>(eRoleBaseProperty.VIP_LEFTTIME, vip_lefttime);
                                }
                                else if (p_name.Value == "rob_money")
                                {
                                    int rob_money = StringKit.toInt(pErlArray.Value[1].getValueString());
                                    Global.GetMainPlayer().SetBaseProperty<int>(eRoleBaseProperty.MONEY_ROBBERY, rob_money);
                                }
                                //体力消耗
                                else if (p_name.Value == "energy")
                                {
                                    //Energy消耗
                                    ErlArray pErlArray_egy = pErlArray.Value[1] as ErlArray;
                                    if (pErlArray_egy != null)
                                    {
                                        int iArray_egy = 0;
                                        // Same four-value order as the login reply.
                                        int engy = StringKit.toInt(pErlArray_egy.Value[iArray_egy++].getValueString());
                                        int engy_max = StringKit.toInt(pErlArray_egy.Value[iArray_egy++].getValueString());
                                        int engy_rtime_next_one = StringKit.toInt(pErlArray_egy.Value[iArray_egy++].getValueString());
                                        int engy_rtime_all = StringKit.toInt(pErlArray_egy.Value[iArray_egy++].getValueString());
                                        Global.GetMainPlayer().SetBaseProperty<int>(eRoleBaseProperty.ENERGY, engy);
                                        Global.GetMainPlayer().SetBaseProperty<int>(eRoleBaseProperty.ENERGY_MAX, engy_max);
                                        Global.GetMainPlayer().SetBaseProperty<int>(eRoleBaseProperty.ENERGY_RTIME_NEXT_ONE, engy_rtime_next_one);
                                        Global.GetMainPlayer().SetBaseProperty<int>(eRoleBaseProperty.ENERGY_RTIME_ALL, engy_rtime_all);
                                        // The start time is stamped again, so regeneration counts
                                        // from this update and not from login.
                                        Global.GetMainPlayer().SetBaseProperty<float>(eRoleBaseProperty.ENERGY_RTIME_BEGINTIME, Time.realtimeSinceStartup);
                                        int engy_rtime_once = 0;
                                        if (engy_rtime_all - engy_rtime_next_one > 0 && engy_max - engy > 0)
                                        {
                                            // Same per-point formula as InitEntityPpt. Example:
                                            // energy 0 of 5, next in 10, all in 50 gives 40/5 = 8.
                                            engy_rtime_once = (engy_rtime_all - engy_rtime_next_one) / (engy_max - engy);
                                        }
                                        Global.GetMainPlayer().SetBaseProperty<int>(eRoleBaseProperty.ENERGY_RTIME_ONCE, engy_rtime_once);
                                        // Only energy and power updates fire the panel update
                                        // event; scalar updates such as money fire no event from
                                        // here.
                                        Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ENTITY_EVENT_UPDATA_MGRPANEL, null);

                                    }
                                }
                                else if (p_name.Value == "power")
                                {
                                    //Power消耗
                                    ErlArray pErlArray_pwr = pErlArray.Value[1] as ErlArray;
                                    if (pErlArray_pwr != null)
                                    {
                                        int iArray_pwr = 0;
                                        int pwr = StringKit.toInt(pErlArray_pwr.Value[iArray_pwr++].getValueString());
                                        int pwr_max = StringKit.toInt(pErlArray_pwr.Value[iArray_pwr++].getValueString());
                                        int pwr_rtime_next_one = StringKit.toInt(pErlArray_pwr.Value[iArray_pwr++].getValueString());
                                        int pwr_rtime_all = StringKit.toInt(pErlArray_pwr.Value[iArray_pwr++].getValueString());
                                        Global.GetMainPlayer().SetBaseProperty<int>(eRoleBaseProperty.POWER, pwr);
                                        Global.GetMainPlayer().SetBaseProperty<int>(eRoleBaseProperty.POWER_MAX, pwr_max);
                                        Global.GetMainPlayer().SetBaseProperty<int>(eRoleBaseProperty.POWER_RTIME_NEXT_ONE, pwr_rtime_next_one);
                                        Global.GetMainPlayer().SetBaseProperty<int>(eRoleBaseProperty.POWER_RTIME_ALL, pwr_rtime_all);
                                        // Resets the power regeneration clock to now, just as the
                                        // energy branch does.
                                        Global.GetMainPlayer().SetBaseProperty<float>(eRoleBaseProperty.POWER_RTIME_BEGINTIME, Time.realtimeSinceStartup);
                                        int pwr_rtime_once = 0;
                                        if (pwr_rtime_all - pwr_rtime_next_one > 0 && pwr_max - pwr > 0)
                                        {
                                            // Example: power 8 of 10, next in 20, all in 20 gives
                                            // a difference of 0, so the value stays 0.
                                            pwr_rtime_once = (pwr_rtime_all - pwr_rtime_next_one) / (pwr_max - pwr);
                                        }
                                        Global.GetMainPlayer().SetBaseProperty<int>(eRoleBaseProperty.POWER_RTIME_ONCE, pwr_rtime_once);
                                        Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ENTITY_EVENT_UPDATA_MGRPANEL, null);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
