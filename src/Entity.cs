/*
 * Keeps a player entity's state: numbered base properties, an event server, a set of game
 * subsystems, and timers that refill stats, plus lineup strength totals. Init creates the property
 * store, event server and SystemMgr and registers the entity with TimerMgr; InitSystem must follow
 * to build the subsystems. Each timer tick runs OnTimer, which drives the subsystems and the
 * power/energy refill. Property writes go through SetBaseProperty, which fires change events and,
 * for EXP, recomputes the level. The lineup methods add per-position values into public totals,
 * and the GetTeamTotal methods turn those totals into weighted attack, organization and defence
 * scores.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Implements ITimer so that the subscription made in Init lets TimerMgr call OnTimer on this
/// entity.
/// </summary>
public class Entity : ITimer
{
    /// <summary>
    /// Created in Init only when null, so any use before Init finds null; SetBaseProperty fires
    /// through it without a null check.
    /// </summary>
    protected EventServer m_eventSrv;
    /// <summary>
    /// Holds every base property by its eRoleBaseProperty index, sized to eRoleBaseProperty.MAX
    /// slots; all Get/Set property helpers read and write this store.
    /// </summary>
    protected Property m_BaseProperty;
    /// <summary>
    /// Owns the subsystems that InitSystem adds; InitSystem returns at once while this is null.
    /// </summary>
    protected SystemMgr m_SystemMgr;
    /// <summary>
    /// Set when EXP is written and cleared by GetLevel, so the level table is only searched after
    /// an EXP change.
    /// </summary>
    protected bool m_bExpChanged = false;
    /// <summary>
    /// Gates the refill timers, the reconnection notice and the static-reference clearing in
    /// Destory; other entities skip all three.
    /// </summary>
    public bool m_isMainPlayer;
    /// <summary>
    /// Starts true so the first level raise after EXP is loaded does not set the level-up animation
    /// flag; GetLevel clears it after its first pass.
    /// </summary>
    bool m_bFirstLevelUp = true;
    /// <summary>
    /// Running attack totals per lineup group, filled by CountTeaamComplexVal through the
    /// CountTotal methods; they only grow until CleanTeamComplexVal resets them.
    /// </summary>
    public int m_nTatalForwardAttackVal = 0;
    public int m_nTatalSideForwardAttackVal = 0;
    public int m_nTatalMiddleAttackVal = 0;
    public int m_nTatalBackAttackVal = 0;
    public int m_nTatalSmall_ForwardMiddle_AttackVal = 0;
    public int m_nTatalSmall_BackMiddle_AttackVal = 0;
    public int m_nTatalSmall_Middle_AttackVal = 0;
    public int m_nTatalSmall_ForwardOrganize_AttackVal = 0;
    public int m_nTatalSmall_BackOrganize_AttackVal = 0;
    public int m_nTatalSmall_SideForward_AttackVal = 0;

    /// <summary>
    /// Organization totals, filled and reset the same way as the attack totals above.
    /// </summary>
    public int m_nTatalForwardOrganizationVal = 0;
    public int m_nTatalSideForwardOrganizationVal = 0;
    public int m_nTatalMiddleOrganizationVal = 0;
    public int m_nTatalBackOrganizationVal = 0;
    public int m_nTatalSmall_ForwardMiddle_OrganizeVal = 0;
    public int m_nTatalSmall_BackMiddle_OrganizeVal = 0;
    public int m_nTatalSmall_Middle_OrganizeVal = 0;
    public int m_nTatalSmall_ForwardOrganize_OrganizeVal = 0;
    public int m_nTatalSmall_BackOrganize_OrganizeVal = 0;
    public int m_nTatalSmall_SideForward_OrganizeVal = 0;

    /// <summary>
    /// Defence totals, filled and reset the same way as the attack totals.
    /// </summary>
    public int m_nTatalForwardDefendVal = 0;
    public int m_nTatalSideForwardDefendVal = 0;
    public int m_nTatalMiddleDefendVal = 0;
    public int m_nTatalBackDefendVal = 0;
    public int m_nTatalSmall_ForwardMiddle_DefendVal = 0;
    public int m_nTatalSmall_BackMiddle_DefendVal = 0;
    /// <summary>
    /// Only goalkeepers add here, and only their defend value; GetTeamTotalDefendVal weights it by
    /// 0.5.
    /// </summary>
    public int m_nTatalGoalKeeperOrDefendVal = 0;
    public int m_nTatalSmall_Middle_DefendVal = 0;
    public int m_nTatalSmall_ForwardOrganize_DefendVal = 0;
    public int m_nTatalSmall_BackOrganize_DefendVal = 0;
    public int m_nTatalSmall_SideForward_DefendVal = 0;

    public int m_nLastComplexAttackVal = 0;
    public int m_nLastComplexOrganizeVal = 0;
    public int m_nLastComplexDefendVal = 0;

    /// <summary>
    /// Seconds left until the next energy point; 0 means no energy countdown is running.
    /// </summary>
    public float itfEnergyTime
    {
        get { return m_EnergyCountTime; }
    }
    public float itfPowerTime
    {
        get { return m_PowerCountTime; }
    }
    public float itfDeathCountTime
    {
        get { return m_DeathCountTime; }
    }


    /// <summary>
    /// Countdowns in seconds kept by UpdatEntityVal; 0 marks a countdown as not started, which
    /// triggers the first-time calculation on the next tick.
    /// </summary>
    float m_EnergyCountTime;
    float m_PowerCountTime;
    /// <summary>
    /// Holds Time.realtimeSinceStartup from the last tick on which either countdown ran, or 0 when
    /// both are idle; each later tick subtracts the gap since this value.
    /// </summary>
    float m_DeathCountTime;

    public EventServer eventSrv
    {
        get { return m_eventSrv; }
    }

    public Property itfBaseProperty
    {
        get { return m_BaseProperty; }
    }

    public SystemMgr itfSystemMgr
    {
        get { return m_SystemMgr; }
    }

    public bool IsMianPlayer()
    {
        return m_isMainPlayer;
    }

    public void SetIsMianPlayer(bool bMainPlayer)
    {
        m_isMainPlayer = bMainPlayer; 
    }

    /// <summary>
    /// The three members are built only when null, so a repeat call keeps the existing store,
    /// events and subsystems; the timer subscription, however, is made on every call.
    /// </summary>
    public void Init(byte[] data)
    {
        // Registers this entity with TimerMgr at a 0.1 interval; OnTimer starts receiving ticks
        // from here on.
        TimerMgr.GetSingel().SubscribeTimer((ITimer)this, 0.1f);

        if (m_BaseProperty == null)
        {
            m_BaseProperty = new Property();
            // Sizes the store to eRoleBaseProperty.MAX, which matches the upper bound that
            // SetBaseProperty checks.
            m_BaseProperty.Init((uint)eRoleBaseProperty.MAX);
        }

        if (m_eventSrv == null)
        {
            m_eventSrv = new EventServer();
            // Registers the eEntityEvent ids with the event server; SetBaseProperty and the refill
            // timers fire events from that enum.
            m_eventSrv.Init(typeof(eEntityEvent));
        }

        if (m_SystemMgr == null)
        {
            m_SystemMgr = new SystemMgr();
        }
    }

    /// <summary>
    /// Builds every subsystem in a fixed order, passing each its EntitySystemType id, the owning
    /// entity and the same data buffer, and adds it to SystemMgr. BackInit runs only after the last
    /// one is added.
    /// </summary>
    public void InitSystem(Entity entity, byte[] data)
    {
        // Init must have run first; without a SystemMgr no subsystem is created and no log is
        // written.
        if (m_SystemMgr == null)
        {
            return;
        }

        BaseSystem bsys = null;

        // Each block follows the same pattern: construct, InitData with its type id, AddSystem;
        // GetSystem later finds the system by that same id, so the id passed here decides which
        // lookups succeed.
        bsys = new SkillEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_SKILL, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("技能子系统初始化失败！");
        }

        bsys = new TeamEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_TEAM, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("球队子系统初始化失败！");
        }

        bsys = new BagEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_BAG, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("背包子系统初始化失败！");
        }

        bsys = new StrengthenEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_STRENGTHEN, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("强化子系统初始化失败！");
        }

        bsys = new AdvancedEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_ADVANCED, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("进阶子系统初始化失败！");
        }
        bsys = new FootballRoadEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_FOOTBALLROAD, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("足球之路子系统初始化失败！");
        }

        bsys = new TournamentEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_TOURNAMENT, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("竞技赛子系统初始化失败！");
        }

        bsys = new LadderMatchEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_LADDERMATCH, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("天梯赛子系统初始化失败！");
        }

        bsys = new MatchEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_MATCH, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("比赛子系统初始化失败！");
        }

        bsys = new LeagueMatchEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_LEAGUE, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("联赛子系统初始化失败！");
        }


        bsys = new TourMatchEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_TOUR, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("巡回赛子系统初始化失败！");
        }
        bsys = new TeamSpiritMatchEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_TEAMSPIRIT, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("队魂赛子系统初始化失败！");
        }


        bsys = new MallEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_MALL, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("游戏商城子系统初始化失败！");
        }

        bsys = new BabyEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_BABY, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("宝贝子系统初始化失败！");
        }


        bsys = new ActivityEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_ACTIVITY, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("活动子系统初始化失败！");
        }

        bsys = new ChatEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_CHAT, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("聊天子系统初始化失败！");
        }
        bsys = new MailEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_MAIL, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("邮件子系统初始化失败！");
        }
        bsys = new GoodLuckEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_GOODLUCK, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("五抽一子系统初始化失败！");
        }

        bsys = new NoviceGuideEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_NOVICEGUIDE, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("新手引导子系统初始化失败！");
        }

        bsys = new AfficheEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_AFFICHE, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("游戏公共子系统初始化失败！");
        }

        bsys = new FriendsEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_FRIENDS, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("好友子系统初始化失败！");
        }


        bsys = new RankEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_RANK, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("排行榜子系统初始化失败！");
        }

        bsys = new AchievementEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_ACHIEVE, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("排行榜子系统初始化失败！");
        }

        bsys = new AuctionEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_AUCTION, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("竞拍子系统初始化失败！");
        }
         bsys = new DailyCupMatchEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_CUPMATCH, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("杯赛子系统初始化失败！");
        }
        bsys = new ChampionEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_WORLCUP_CHAMPION, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        {
            NGUIDebug.Log("世界杯玩法冠军竞猜子系统初始化失败！");
        }
        bsys = new FootBallWolEntitySys();
        if (bsys != null)
        {
            bsys.InitData((byte)EntitySystemType.EST_FOOTBALL_WOL, entity, data);
            m_SystemMgr.AddSystem(bsys);
        }
        else
        { 
            NGUIDebug.Log("胜负竞猜系统初始化失败！");
        }
        // Called once, after all subsystems are registered, so any work it does can see the
        // complete set.
        m_SystemMgr.BackInit();
    }



    /// <summary>
    /// Hook for subclasses, called first on every tick before the premium check and subsystem
    /// timers.
    /// </summary>
    public virtual void ChildUpdate() { }
    /// <summary>
    /// Only the main player reacts: the "MainBgAnchor" panel is told first when it is on the panel
    /// list, then every subsystem through SystemMgr.
    /// </summary>
    public void ReConniton()
    {
        if (m_isMainPlayer)
        {
            // 通知连接中界面
            BasePanel bp = GuiMgr.GetSingel().GetBasePanelOnList("MainBgAnchor");
            if (null != bp)
            {
                bp.OnReConnection();
            }
            // Runs even when the panel is absent, since only the panel call is guarded.
            m_SystemMgr.OnReConnection();
        }
    }
    /// <summary>
    /// Counts down to the next power point and the next energy point using real elapsed time,
    /// adding one point when a countdown reaches zero. Only the main player runs this; it is called
    /// at the end of every OnTimer tick.
    /// </summary>
    public void UpdatEntityVal()
    {
        if (m_isMainPlayer)
        {
            //Power update 
            int nPower = GetPropertyInt(eRoleBaseProperty.POWER);
            int PowerValue = GetPropertyInt(eRoleBaseProperty.POWER_RTIME_NEXT_ONE);
            int nPowerMax = GetPropertyInt(eRoleBaseProperty.POWER_MAX);
            float fPowerTime = GetPropertyFloat(eRoleBaseProperty.POWER_RTIME_ALL);

            // Counting runs only when a total regen time is set, the stat is below its maximum and
            // the per-point interval is positive; otherwise the countdown is reset to 0.
            if (fPowerTime > 0 && nPower < nPowerMax && PowerValue > 0)// have skills not full add
            {
                // On the first counted tick, the time already spent since the server regen mark is
                // taken off one interval. Example: POWER_RTIME_NEXT_ONE 300, LoginSrvTime 1000,
                // POWER_RTIME_ALL 950 gives timeConsume 50 and a countdown of 250; a negative
                // timeConsume is treated as 0, giving the full 300.
                if (m_PowerCountTime == 0.0f) // first time count
                {
                    float timeConsume = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.LoginSrvTime) - fPowerTime;
                    m_PowerCountTime = PowerValue - (timeConsume <= 0.0f ? 0.0f : timeConsume);
                }
                else
                {
                    // Later ticks subtract the real time since the tick stored in
                    // m_DeathCountTime, so the countdown follows wall time even if ticks arrive
                    // unevenly.
                    m_PowerCountTime -= Time.realtimeSinceStartup - (float)m_DeathCountTime;
                }

                // At most one point is added per tick, and any overshoot below zero is dropped
                // when the countdown is reset to a full interval.
                if (m_PowerCountTime <= 0.0f)
                {
                    SetBaseProperty(eRoleBaseProperty.POWER, nPower + 1);
                    m_PowerCountTime = PowerValue;
                    // The event goes through the main player's event server, which is this entity
                    // when this code runs.
                    Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ENTITY_EVENT_UPDATA_MGRPANEL, null);
                }
            }
            else
            {
                // Resetting to 0 makes the next counted tick use the first-time calculation again.
                m_PowerCountTime = 0.0f;
            }


            //Energy Update
            int nEnergy = GetPropertyInt(eRoleBaseProperty.ENERGY);
            int EnergyValue = GetPropertyInt(eRoleBaseProperty.ENERGY_RTIME_NEXT_ONE);
            int nEnergyMax = GetPropertyInt(eRoleBaseProperty.ENERGY_MAX);
            float fEnergyTime = GetPropertyFloat(eRoleBaseProperty.ENERGY_RTIME_ALL);
            // Same logic as power, using the ENERGY property set; both countdowns share
            // m_DeathCountTime as their last-tick timestamp.
            if (fEnergyTime > 0 && nEnergy < nEnergyMax && EnergyValue > 0)// have skills not full add
            {
                if (m_EnergyCountTime == 0.0f) // first time count
                {
                    float dwConsumToTime = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.LoginSrvTime) - fEnergyTime;
                    m_EnergyCountTime = EnergyValue - (dwConsumToTime <= 0.0f ? 0.0f : dwConsumToTime);
                }
                else
                {
                    m_EnergyCountTime -= Time.realtimeSinceStartup - (float)m_DeathCountTime;
                }

                if (m_EnergyCountTime <= 0.0f)
                {
                    SetBaseProperty(eRoleBaseProperty.ENERGY, nEnergy + 1);
                    m_EnergyCountTime = EnergyValue;
                    Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ENTITY_EVENT_UPDATA_MGRPANEL, null);
                }
            }
            else
            {
                m_EnergyCountTime = 0.0f;
            }


            // The timestamp is kept only while at least one countdown runs; when both are idle it
            // is zeroed, and the next start uses the first-time branch instead of the stored time.
            if (m_EnergyCountTime == 0.0f && m_PowerCountTime == 0.0f)
            {
                m_DeathCountTime = 0.0f;
            }
            else
            {
                m_DeathCountTime = Time.realtimeSinceStartup;
            }
        }
    }

    /// <summary>
    /// Per-tick order: subclass hook, premium expiry check, module timers, event dead-pool cleanup,
    /// then the stat refills. The modules receive the interval passed in.
    /// </summary>
    public override void OnTimer(float fdeltaTime)
    {
        ChildUpdate();

        // The result is not used here; the call matters for its side effect of clearing VIP and
        // VIP_LEFTTIME once the premium time has run out.
        IsVip();

        if (m_SystemMgr != null)
        {
            m_SystemMgr.UpdateTimer(fdeltaTime);
        }

        if (m_eventSrv != null)
        {
            m_eventSrv.UpdateDeadPool();
        }

        UpdatEntityVal();
    }

    /// <summary>
    /// These readers pass the enum as a byte index into the property store; Init must have created
    /// it.
    /// </summary>
    public string GetPropertyStr(eRoleBaseProperty eProperty)
    {
        return m_BaseProperty.ToString((byte)eProperty);
    }
    public float GetPropertyFloat(eRoleBaseProperty eProperty)
    {
        return m_BaseProperty.ToFloat((byte)eProperty);
    }
    public int GetPropertyInt(eRoleBaseProperty eProperty)
    {
        return m_BaseProperty.ToInt((byte)eProperty);
    }
    public Int64 GetPropertyInt64(eRoleBaseProperty eProperty)
    {
        return m_BaseProperty.ToInt64((byte)eProperty);
    }

    /// <summary>
    /// Writes one property and fires ENTITY_EVENT_PROPERTYCHANGE with old and new values as
    /// strings. Index 0 and indices at or past MAX are ignored silently, with no event.
    /// </summary>
    public void SetBaseProperty<T>(eRoleBaseProperty eProperty, T val)
    {
        if ((byte)eProperty < 1 || (byte)eProperty >= (byte)eRoleBaseProperty.MAX)
        {
            return;
        }
        // The old value is read before the write so the event can carry both values.
        string oldVal = m_BaseProperty.ToString((byte)eProperty);
        m_BaseProperty.SetProperty((byte)eProperty, val);

        // Writing EXP triggers a level recomputation before the EXP event fires, so listeners
        // receive any LEVEL events first and then the EXP change.
        if (eProperty == eRoleBaseProperty.EXP)
        {
            m_bExpChanged = true;
            GetLevel();
        }

        tagEntityProperTyChangeEvent e = new tagEntityProperTyChangeEvent();
        e.nEventId = (int)eEntityEvent.ENTITY_EVENT_PROPERTYCHANGE;
        e.destProperty = eProperty;
        e.oldVal = oldVal;
        // newVal uses the argument's ToString, so it is formatted from T and not read back from
        // the store.
        e.newVal = val.ToString();
        m_eventSrv.FireEvent(e.nEventId, e);

        // A LEVEL write fires twice: the general property event, then the level event, using the
        // same event object with only nEventId changed.
        if (eProperty == eRoleBaseProperty.LEVEL)
        {
            e.nEventId = (int)eEntityEvent.ENTITY_EVENT_LEVEL_CHANGE;
            m_eventSrv.FireEvent(e.nEventId, e);
        }

    }
    /// <summary>
    /// Lookup by the byte id given in InitSystem; the result is whatever SystemMgr returns for that
    /// id.
    /// </summary>
    public BaseSystem GetSystem(EntitySystemType type)
    {
        return m_SystemMgr.GetSystem((byte)type);
    }
    /// <summary>
    /// Tears down in order: static card-system references for the main player, all event
    /// subscriptions, the subsystems, then the timer subscription that Init made.
    /// </summary>
    public void Destory()
    {
        if (IsMianPlayer())
        {
            PlayerCards.itfSysBag = null;
            PlayerCards.itfSysSkillSys = null;
            PlayerCards.itfSysTeam = null;
        }

        if (this.m_eventSrv != null)
        {
            this.m_eventSrv.UnSubscribeEventAll();
        }

        if (m_SystemMgr != null)
        {
            m_SystemMgr.Destory();
        }

        TimerMgr.GetSingel().UnSubscribeTimer((ITimer)this);
    }

    /// <summary>
    /// Returns the stored LEVEL, recomputing it first when EXP has changed since the last call. The
    /// recomputation walks the "level:exp" pairs from row 1 of the role exp table, clamps to
    /// LEVEL_MAX and only ever raises the stored level.
    /// </summary>
    public virtual int GetLevel()
    {
        if (m_bExpChanged)
        {
            // Cleared before any write so that the LEVEL write below, which goes through
            // SetBaseProperty, does not recompute again.
            m_bExpChanged = false;
            int exp = m_BaseProperty.ToInt((int)eRoleBaseProperty.EXP);
            // Zero or negative EXP sets level 1 directly without reading the table.
            if (exp <= 0)
            {
                m_bFirstLevelUp = false;
                SetBaseProperty(eRoleBaseProperty.LEVEL, 1);
                return 1;
            }
            // When the row or its LEVEL field is missing, the flag is already cleared and the
            // stored level is returned unchanged.
            Property prop = DataManager.GetSingel().itfRoleExpDataPropertyLoader.GetProperty(1);
            if (prop != null)
            {
                string[] levelExp = prop.ToMultiString((uint)eRoleExpDataProperty.LEVEL, "&");
                // 级 + 经验值

                if (levelExp != null)
                {
                    int level = 0;
                    // Pairs are read in order; the first threshold at or above EXP decides.
                    // Example with "1:100&2:250&3:500": EXP 100 equals 100, giving level 2; EXP
                    // 180 is below 250, giving level 2; EXP 600 passes every pair, leaving 0.
                    foreach (string str in levelExp)
                    {
                        string[] strTemp = str.Split(new string[] { ":" }, StringSplitOptions.None);
                        if (strTemp != null)
                        {
                            // Each entry needs a ":" with a numeric part after it; an entry
                            // without one throws on the index or in int.Parse.
                            if (exp == int.Parse(strTemp[1]))
                            {
                                level = int.Parse(strTemp[0]);
                                level += 1;
                                break;
                            }
                            else if (exp < int.Parse(strTemp[1]))
                            {
                                level = int.Parse(strTemp[0]);
                                break;
                            }
                        }
                    }
                    // EXP beyond the last threshold becomes one more than the pair count; in the
                    // example above, 3 pairs give level 4.
                    if (level == 0)
                    {
                        level = levelExp.Length + 1;
                    }

                    // 找上限防止经验过多
                    int maxLevel = itfBaseProperty.ToInt((int)eRoleBaseProperty.LEVEL_MAX);
                    if (level > maxLevel)
                    {
                        level = maxLevel;
                    }


                    int nCurrlevel = m_BaseProperty.ToInt((int)eRoleBaseProperty.LEVEL);
                    // A computed level at or below the stored one writes nothing, so the level
                    // never goes down here.
                    if (level > nCurrlevel)
                    {
                        SetBaseProperty(eRoleBaseProperty.LEVEL, level);
                        // Only raises after the first pass set the static animation flag; the
                        // first raise after load, such as restoring a saved level, does not.
                        if (!m_bFirstLevelUp)
                        {
                            AnimationManagersLevelUpPanel.itfNeedShowOnce = true;
                        }
                        else
                        {
                            m_bFirstLevelUp = false;
                        }
                    }
                    else
                    {
                        m_bFirstLevelUp = false;
                    }
                    return GetPropertyInt(eRoleBaseProperty.LEVEL);
                }
            }

        }
        else
        {
            return GetPropertyInt(eRoleBaseProperty.LEVEL);
        }

        return GetPropertyInt(eRoleBaseProperty.LEVEL);
    }

    /// <summary>
    /// Compares the seconds since startup, minus the LoginSrvTime property, with VIP_LEFTTIME; when
    /// that span reaches the limit both properties are set to 0, each firing a property event, and
    /// false is returned.
    /// </summary>
    public bool IsVip()
    {
        int vip = GetPropertyInt(eRoleBaseProperty.VIP);
        if (vip > 0)
        {
            int vipLeftTime = GetPropertyInt(eRoleBaseProperty.VIP_LEFTTIME);
            // Example: LoginSrvTime 20, VIP_LEFTTIME 3600; at realtimeSinceStartup 3620 the
            // difference is 3600, which reaches the limit, so VIP expires.
            if ((Time.realtimeSinceStartup - GetPropertyFloat(eRoleBaseProperty.LoginSrvTime)) >= vipLeftTime)
            {
                SetBaseProperty(eRoleBaseProperty.VIP, 0);
                SetBaseProperty(eRoleBaseProperty.VIP_LEFTTIME, 0);
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// 根据类型和编号获取卡片
    /// </summary>
    /// <param name="type"></param>
    /// <param name="nGUID"></param>
    /// <returns>找到的卡片，否则null</returns>
    public Cards GetCards(eCardsType type, string nGUID)
    {
        // Cards come from this entity's bag system; null when no bag system has been added.
        BagEntitySys s1 = GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (s1 != null)
        {
            return s1.itfCardsMgr.GetCards(type, nGUID);
        }
        return null;
    }

    /// <summary>
    /// Each CountTotal method adds to one running total and never resets it; calling a full count
    /// twice without CleanTeamComplexVal doubles every total.
    /// </summary>
    public void CountTotalFowardAttackVal(int forwardAttackVal)
    {
        m_nTatalForwardAttackVal += forwardAttackVal;
    }
    public void CountTotalMiddleAttackVal(int middleAttackVal)
    {
        m_nTatalMiddleAttackVal += middleAttackVal;
    }
    public void CountTotalBackAttackVal(int backAttackVal)
    {
        m_nTatalBackAttackVal += backAttackVal;
    }
    /// <summary>
    /// Adds to m_nTatalSideForwardAttackVal, the field that GetTotalSmall_SideForwardAttackVal
    /// reads, not to m_nTatalSmall_SideForward_AttackVal.
    /// </summary>
    public void CountTotalSmall_SideForwardAttackVal(int Val)
    {
        m_nTatalSideForwardAttackVal += Val;
    }
    public void CountTotalSmall_ForwardMiddle_AttackVal(int Val)
    {
        m_nTatalSmall_ForwardMiddle_AttackVal += Val;
    }
    public void CountTotalSmall_BackMiddle_AttackVal(int Val)
    {
        m_nTatalSmall_BackMiddle_AttackVal += Val;
    }

    public void CountTotalFowardOrganizationVal(int forwardOrganizationVal)
    {
        m_nTatalForwardOrganizationVal += forwardOrganizationVal;
    }
    public void CountTotalMiddleOrganizationVal(int middleOrganizationVal)
    {
        m_nTatalMiddleOrganizationVal += middleOrganizationVal;
    }
    public void CountTotalBackOrganizationVal(int backAttackVal)
    {
        m_nTatalBackOrganizationVal += backAttackVal;
    }
    /// <summary>
    /// Adds to m_nTatalSideForwardOrganizationVal, the field read by
    /// GetTotalSmall_SideForwardOrganizationVal.
    /// </summary>
    public void CountTotalSmall_SideForwardOrganizationVal(int Val)
    {
        m_nTatalSideForwardOrganizationVal += Val;
    }
    public void CountTotalSmall_ForwardMiddle_OrganizationVal(int Val)
    {
        m_nTatalSmall_ForwardMiddle_OrganizeVal += Val;
    }
    public void CountTotalSmall_BackMiddle_OrganizationVal(int Val)
    {
        m_nTatalSmall_BackMiddle_OrganizeVal += Val;
    }

    public void CountTotalFowardDefendVal(int fowardDefendVal)
    {
        m_nTatalForwardDefendVal += fowardDefendVal;
    }
    public void CountTotalMiddleDefendVal(int middleDefendVal)
    {
        m_nTatalMiddleDefendVal += middleDefendVal;
    }
    public void CountTotalBackDefendVal(int backAttackVal)
    {
        m_nTatalBackDefendVal += backAttackVal;
    }
    /// <summary>
    /// Adds to m_nTatalSideForwardDefendVal, the field read by GetTotalSmall_SideForwardDefendVal.
    /// </summary>
    public void CountTotalSmall_SideForwardDefendVal(int Val)
    {
        m_nTatalSideForwardDefendVal += Val;
    }
    public void CountTotalSmall_ForwardMiddle_DefendVal(int Val)
    {
        m_nTatalSmall_ForwardMiddle_DefendVal += Val;
    }
    public void CountTotalSmall_BackMiddle_DefendVal(int Val)
    {
        m_nTatalSmall_BackMiddle_DefendVal += Val;
    }

    public void CountTotalGoalKeeperDefendVal(int goalKeeperDefendVal)
    {
        m_nTatalGoalKeeperOrDefendVal += goalKeeperDefendVal;
    }

    // The lineup count passes each card's float value; the totals are whole numbers, so each value
    // is truncated before it is added, as (int) does elsewhere for card values.
    public void CountTotalFowardAttackVal(float Val) { CountTotalFowardAttackVal((int)Val); }
    public void CountTotalMiddleAttackVal(float Val) { CountTotalMiddleAttackVal((int)Val); }
    public void CountTotalBackAttackVal(float Val) { CountTotalBackAttackVal((int)Val); }
    public void CountTotalSmall_SideForwardAttackVal(float Val) { CountTotalSmall_SideForwardAttackVal((int)Val); }
    public void CountTotalSmall_ForwardMiddle_AttackVal(float Val) { CountTotalSmall_ForwardMiddle_AttackVal((int)Val); }
    public void CountTotalSmall_BackMiddle_AttackVal(float Val) { CountTotalSmall_BackMiddle_AttackVal((int)Val); }
    public void CountTotalFowardOrganizationVal(float Val) { CountTotalFowardOrganizationVal((int)Val); }
    public void CountTotalMiddleOrganizationVal(float Val) { CountTotalMiddleOrganizationVal((int)Val); }
    public void CountTotalBackOrganizationVal(float Val) { CountTotalBackOrganizationVal((int)Val); }
    public void CountTotalSmall_SideForwardOrganizationVal(float Val) { CountTotalSmall_SideForwardOrganizationVal((int)Val); }
    public void CountTotalSmall_ForwardMiddle_OrganizationVal(float Val) { CountTotalSmall_ForwardMiddle_OrganizationVal((int)Val); }
    public void CountTotalSmall_BackMiddle_OrganizationVal(float Val) { CountTotalSmall_BackMiddle_OrganizationVal((int)Val); }
    public void CountTotalFowardDefendVal(float Val) { CountTotalFowardDefendVal((int)Val); }
    public void CountTotalMiddleDefendVal(float Val) { CountTotalMiddleDefendVal((int)Val); }
    public void CountTotalBackDefendVal(float Val) { CountTotalBackDefendVal((int)Val); }
    public void CountTotalSmall_SideForwardDefendVal(float Val) { CountTotalSmall_SideForwardDefendVal((int)Val); }
    public void CountTotalSmall_ForwardMiddle_DefendVal(float Val) { CountTotalSmall_ForwardMiddle_DefendVal((int)Val); }
    public void CountTotalSmall_BackMiddle_DefendVal(float Val) { CountTotalSmall_BackMiddle_DefendVal((int)Val); }
    public void CountTotalGoalKeeperDefendVal(float Val) { CountTotalGoalKeeperDefendVal((int)Val); }

    /// <summary>
    /// These getters return the raw totals that the weighted team scores below combine.
    /// </summary>
    public int GetTotalFowardAttackVal()
    {
        return m_nTatalForwardAttackVal;
    }
    public int GetTotalMiddleAttackVal()
    {
        return m_nTatalMiddleAttackVal;
    }
    public int GetTotalBackAttackVal()
    {
        return m_nTatalBackAttackVal;
    }
    public int GetTotalSmall_SideForwardAttackVal()
    {
        return m_nTatalSideForwardAttackVal;
    }
    public int GetTotalSmall_ForwardMiddle_AttackVal()
    {
        return m_nTatalSmall_ForwardMiddle_AttackVal;
    }
    public int GetTotalSmall_BackMiddle_AttackVal()
    {
        return m_nTatalSmall_BackMiddle_AttackVal;
    }

    public int GetTotalFowardOrganizationVal()
    {
        return m_nTatalForwardOrganizationVal;
    }
    public int GetTotalMiddleOrganizationVal()
    {
        return m_nTatalMiddleOrganizationVal;
    }
    public int GetTotalBackOrganizationVal()
    {
        return m_nTatalBackOrganizationVal;
    }
    public int GetTotalSmall_SideForwardOrganizationVal()
    {
        return m_nTatalSideForwardOrganizationVal;
    }
    public int GetTotalSmall_ForwardMiddle_OrganizationVal()
    {
        return m_nTatalSmall_ForwardMiddle_OrganizeVal;
    }
    public int GetTotalSmall_BackMiddle_OrganizationVal()
    {
        return m_nTatalSmall_BackMiddle_OrganizeVal;
    }

    public int GetTotalFowardDefendVal()
    {
        return m_nTatalForwardDefendVal;
    }
    public int GetTotalMiddleDefendVal()
    {
        return m_nTatalMiddleDefendVal;
    }
    public int GetTotalBackDefendVal()
    {
        return m_nTatalBackDefendVal;
    }
    public int GetTotalSmall_SideForwardDefendVal()
    {
        return m_nTatalSideForwardDefendVal;
    }
    public int GetTotalSmall_ForwardMiddle_DefendVal()
    {
        return m_nTatalSmall_ForwardMiddle_DefendVal;
    }
    public int GetTotalSmall_BackMiddle_DefendVal()
    {
        return m_nTatalSmall_BackMiddle_DefendVal;
    }

    public int GetTotalGoalKeeperDefendVal()
    {
        return m_nTatalGoalKeeperOrDefendVal;
    }

    /// <summary>
    /// Zeroes every total, including fields that no CountTotal method adds to, so a later
    /// CountTeaamComplexVal starts from a clean sum.
    /// </summary>
    public void CleanTeamComplexVal()
    {
        m_nTatalForwardAttackVal = 0;
        m_nTatalSideForwardAttackVal = 0;
        m_nTatalMiddleAttackVal = 0;
        m_nTatalSmall_Middle_AttackVal = 0;
        m_nTatalSmall_ForwardOrganize_AttackVal = 0;
        m_nTatalSmall_BackOrganize_AttackVal = 0;
        m_nTatalSmall_SideForward_AttackVal = 0;

        m_nTatalBackAttackVal = 0;
        m_nTatalSmall_ForwardMiddle_AttackVal = 0;
        m_nTatalSmall_BackMiddle_AttackVal = 0;

        m_nTatalForwardOrganizationVal = 0;
        m_nTatalSideForwardOrganizationVal = 0;
        m_nTatalMiddleOrganizationVal = 0;
        m_nTatalSmall_Middle_OrganizeVal = 0;
        m_nTatalSmall_ForwardOrganize_OrganizeVal = 0;
        m_nTatalSmall_BackOrganize_OrganizeVal = 0;
        m_nTatalSmall_SideForward_OrganizeVal = 0;

        m_nTatalBackOrganizationVal = 0;
        m_nTatalSmall_ForwardMiddle_OrganizeVal = 0;
        m_nTatalSmall_BackMiddle_OrganizeVal = 0;

        m_nTatalForwardDefendVal = 0;
        m_nTatalSideForwardDefendVal = 0;
        m_nTatalMiddleDefendVal = 0;
        m_nTatalSmall_Middle_DefendVal = 0;
        m_nTatalSmall_ForwardOrganize_DefendVal = 0;
        m_nTatalSmall_BackOrganize_DefendVal = 0;
        m_nTatalSmall_SideForward_DefendVal = 0;

        m_nTatalBackDefendVal = 0;
        m_nTatalSmall_ForwardMiddle_DefendVal = 0;
        m_nTatalSmall_BackMiddle_DefendVal = 0;
        m_nTatalGoalKeeperOrDefendVal = 0;
    }

    /// <summary>
    /// Adds every card in the temporary lineup to the group totals for its station. Each slot's
    /// allowed small positions come from the lineup table; a card scores at its own small position
    /// only when that position is in its slot's list, and otherwise falls back to NONE or a broader
    /// group.
    /// </summary>
    public void CountTeaamComplexVal()
    {
        TeamEntitySys s1 = GetSystem(EntitySystemType.EST_TEAM) as TeamEntitySys;
        if (s1 != null)
        {
            // Cards are looked up in the main player's bag, while the lineup comes from this
            // entity's team system.
            BagEntitySys s2 = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
            if (s2 == null)
            {
                return;
            }

            ePlayerCardsBigStations eStations;
            //统计本阵容的攻防组
            Property prop = DataManager.GetSingel().itfLineUpPropertyLoader.GetProperty(s1.m_arrySelectedLineUpIdChangeTemp);
            // Reads the lineup row chosen by the team system's temporary lineup id; each of the
            // four fields is an "&" list with one entry per slot.
            string str0 = prop.ToString((byte)eLineUpDataProperty.FORWARD_POS_SMALL);
            string[] allForward = str0.Split("&".ToCharArray());
            string str1 = prop.ToString((byte)eLineUpDataProperty.MIDFIELDER_POS_SMALL);
            string[] allMid = str1.Split("&".ToCharArray());
            string str3 = prop.ToString((byte)eLineUpDataProperty.BACKCOURT_POS_SMALL);
            string[] allBack = str3.Split("&".ToCharArray());
            string str2 = prop.ToString((byte)eLineUpDataProperty.GOALKEEPER_POS_SMALL);
            string[] allGoal = str2.Split("&".ToCharArray());
            // The forward, midfield, back and goalkeeper lists are concatenated in that order into
            // 11 slots, so mult[i] pairs with lineup player i; lists totalling more than 11
            // entries overflow the array in CopyTo.
            string[] mult = new string[11];

            allForward.CopyTo(mult, 0);
            allMid.CopyTo(mult, 0 + allForward.Length);
            allBack.CopyTo(mult, allForward.Length + allMid.Length);
            allGoal.CopyTo(mult, allForward.Length + allMid.Length + allBack.Length);

            // Covers slots 0 to 10 inclusive, matching the 11-slot array; empty slots with no card
            // are skipped.
            for (int i = 0; i <= 10; i++)
            {
                PlayerCards card = (PlayerCards)s2.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, s1.itfArryLineUpPlayerTemp[i]);

                if (card == null)
                {
                    continue;
                }

                eStations = s1.GetPlayerStationTemp(s1.itfArryLineUpPlayerTemp[i]);

                string StrSmallAllPost = mult[i];
                // Each slot entry is a "," list of allowed small positions. Example: mult[i] "3,5"
                // with a card whose SMALL_LOC is "5" matches, so the card scores at small station
                // 5; with "3,4" it does not match.
                string[] arrSplit = StrSmallAllPost.Split(",".ToCharArray());
                // SMALL_LOC is parsed with int.Parse in the branches below, so it must be numeric.
                string strDefaultSmallPos = card.itfDataProperty.ToString((byte)ePlayerCardsDataProperty.SMALL_LOC);


                //前锋组攻防值
                if (eStations == ePlayerCardsBigStations.FORWARD)
                {
                    {

                        // A forward whose own position is WINGERSTRIKER and whose slot allows it
                        // goes to the side-forward totals; every other forward goes to the forward
                        // totals.
                        if (int.Parse(strDefaultSmallPos) == (int)ePlayerCardsSmallStations.WINGERSTRIKER
                            && Array.Exists<string>(arrSplit, delegate(string child)
                            {
                                return child == strDefaultSmallPos;
                            }))
                        {
                            CountTotalSmall_SideForwardAttackVal(card.GetAttackVal((ePlayerCardsSmallStations)int.Parse(strDefaultSmallPos)));
                            CountTotalSmall_SideForwardDefendVal(card.GetDefendVal((ePlayerCardsSmallStations)int.Parse(strDefaultSmallPos)));
                            CountTotalSmall_SideForwardOrganizationVal(card.GetOrganizationVal((ePlayerCardsSmallStations)int.Parse(strDefaultSmallPos)));
                        }
                        else
                        {
                            // Falls back to NONE when the slot does not list the card's position,
                            // so the card is scored without a small-station value.
                            ePlayerCardsSmallStations nSmallPost = ePlayerCardsSmallStations.NONE;
                            if (Array.Exists<string>(arrSplit, delegate(string child)
                            {
                                return child == strDefaultSmallPos;
                            }))
                            {
                                nSmallPost = (ePlayerCardsSmallStations)int.Parse(strDefaultSmallPos);
                            }

                            CountTotalFowardAttackVal(card.GetAttackVal(nSmallPost)); 
                            CountTotalFowardDefendVal(card.GetDefendVal(nSmallPost));
                            CountTotalFowardOrganizationVal(card.GetOrganizationVal(nSmallPost));

                        }
                    }

                }
                else if (eStations == ePlayerCardsBigStations.MIDFIELDER)
                {
                    // Midfielders on WINGERMIDFIELDER, ATTACKINGMIDFIELDER or WINGERSTRIKER go to
                    // ForwardMiddle, BackMiddle or side-forward totals respectively when their
                    // slot allows it; when it does not, they fall back to the middle totals at
                    // NONE.
                    if (int.Parse(strDefaultSmallPos) == (int)ePlayerCardsSmallStations.WINGERMIDFIELDER)
                    {
                        if (Array.Exists<string>(arrSplit, delegate(string child)
                        {
                            return child == strDefaultSmallPos;
                        }))
                        {
                            CountTotalSmall_ForwardMiddle_AttackVal(card.GetAttackVal((ePlayerCardsSmallStations)int.Parse(strDefaultSmallPos)));
                            CountTotalSmall_ForwardMiddle_DefendVal(card.GetDefendVal((ePlayerCardsSmallStations)int.Parse(strDefaultSmallPos)));
                            CountTotalSmall_ForwardMiddle_OrganizationVal(card.GetOrganizationVal((ePlayerCardsSmallStations)int.Parse(strDefaultSmallPos)));
                        }
                        else
                        {
                            CountTotalMiddleAttackVal(card.GetAttackVal(ePlayerCardsSmallStations.NONE));
                            CountTotalMiddleDefendVal(card.GetDefendVal(ePlayerCardsSmallStations.NONE));
                            CountTotalMiddleOrganizationVal(card.GetOrganizationVal(ePlayerCardsSmallStations.NONE));
                        }
                    }
                    else if (int.Parse(strDefaultSmallPos) == (int)ePlayerCardsSmallStations.ATTACKINGMIDFIELDER)
                    {
                        if (Array.Exists<string>(arrSplit, delegate(string child)
                        {
                            return child == strDefaultSmallPos;
                        }))
                        {
                            CountTotalSmall_BackMiddle_AttackVal(card.GetAttackVal((ePlayerCardsSmallStations)int.Parse(strDefaultSmallPos)));
                            CountTotalSmall_BackMiddle_DefendVal(card.GetDefendVal((ePlayerCardsSmallStations)int.Parse(strDefaultSmallPos)));
                            CountTotalSmall_BackMiddle_OrganizationVal(card.GetOrganizationVal((ePlayerCardsSmallStations)int.Parse(strDefaultSmallPos)));
                        }
                        else
                        {
                            CountTotalMiddleAttackVal(card.GetAttackVal(ePlayerCardsSmallStations.NONE));
                            CountTotalMiddleDefendVal(card.GetDefendVal(ePlayerCardsSmallStations.NONE));
                            CountTotalMiddleOrganizationVal(card.GetOrganizationVal(ePlayerCardsSmallStations.NONE));
                        }
                    }
                    else if (int.Parse(strDefaultSmallPos) == (int)ePlayerCardsSmallStations.WINGERSTRIKER)
                    {
                        if (Array.Exists<string>(arrSplit, delegate(string child)
                        {
                            return child == strDefaultSmallPos;
                        }))
                        {
                            CountTotalSmall_SideForwardAttackVal(card.GetAttackVal((ePlayerCardsSmallStations)int.Parse(strDefaultSmallPos)));
                            CountTotalSmall_SideForwardDefendVal(card.GetDefendVal((ePlayerCardsSmallStations)int.Parse(strDefaultSmallPos)));
                            CountTotalSmall_SideForwardOrganizationVal(card.GetOrganizationVal((ePlayerCardsSmallStations)int.Parse(strDefaultSmallPos)));
                        }
                        else
                        {
                            CountTotalMiddleAttackVal(card.GetAttackVal(ePlayerCardsSmallStations.NONE));
                            CountTotalMiddleDefendVal(card.GetDefendVal(ePlayerCardsSmallStations.NONE));
                            CountTotalMiddleOrganizationVal(card.GetOrganizationVal(ePlayerCardsSmallStations.NONE));
                        }
                    }
                    else
                    {
                        // Any other midfield position stays in the middle totals, scored at its
                        // own position when the slot allows it, otherwise at NONE.
                        ePlayerCardsSmallStations nSmallPost = ePlayerCardsSmallStations.NONE;
                        if (Array.Exists<string>(arrSplit, delegate(string child)
                        {
                            return child == strDefaultSmallPos;
                        }))
                        {
                            nSmallPost = (ePlayerCardsSmallStations)int.Parse(strDefaultSmallPos);
                        }

                        CountTotalMiddleAttackVal(card.GetAttackVal(nSmallPost));
                        CountTotalMiddleDefendVal(card.GetDefendVal(nSmallPost));
                        CountTotalMiddleOrganizationVal(card.GetOrganizationVal(nSmallPost));

                    }
                }
                else if (eStations == ePlayerCardsBigStations.BACKCOURT)
                {
                    // Backcourt cards always go to the back totals; only the small station passed
                    // depends on the slot match.
                    ePlayerCardsSmallStations nSmallPost = ePlayerCardsSmallStations.NONE;
                    if (Array.Exists<string>(arrSplit, delegate(string child)
                    {
                        return child == strDefaultSmallPos;
                    }))
                    {
                        nSmallPost = (ePlayerCardsSmallStations)int.Parse(strDefaultSmallPos);
                    }

                    CountTotalBackAttackVal(card.GetAttackVal(nSmallPost));
                    CountTotalBackDefendVal(card.GetDefendVal(nSmallPost));
                    CountTotalBackOrganizationVal(card.GetOrganizationVal(nSmallPost));
                }
                else if (eStations == ePlayerCardsBigStations.GOALKEEPER)
                {
                    // Goalkeepers add only a defend value; no attack or organization is counted
                    // for them.
                    ePlayerCardsSmallStations nSmallPost = ePlayerCardsSmallStations.NONE;
                    if (Array.Exists<string>(arrSplit, delegate(string child)
                    {
                        return child == strDefaultSmallPos;
                    }))
                    {
                        nSmallPost = (ePlayerCardsSmallStations)int.Parse(strDefaultSmallPos);
                    }
                    CountTotalGoalKeeperDefendVal(card.GetDefendVal(nSmallPost));
                }
            }
        }
    }

    /// <summary>
    /// 获取队伍总攻击值
    /// </summary>
    /// <returns></returns>
    public int GetTeamTotalAttackVal()
    {
        // Returns 0 when no team system exists, even if totals were counted.
        TeamEntitySys s1 = GetSystem(EntitySystemType.EST_TEAM) as TeamEntitySys;
        if (s1 != null)
        {
            //total = 前锋组攻击之和*0.7 +侧翼之和*0.5 + 中场主力之和 *0.2+ 后卫攻击组之和 *0.1 + 中场副将 之和*0.5 +6号b位*0.2

            return (int) ((GetTotalFowardAttackVal()) * 0.7f + GetTotalSmall_SideForwardAttackVal() * 0.5 + GetTotalMiddleAttackVal() * 0.2f + GetTotalBackAttackVal() * 0.1f + GetTotalSmall_ForwardMiddle_AttackVal() * 0.5f + GetTotalSmall_BackMiddle_AttackVal() * 0.2f);
        }
        return 0;
    }

    /// <summary>
    /// 获取队伍总组织值
    /// </summary>
    /// <returns></returns>
    public int GetTeamTotalOrganizationVal()
    {
        TeamEntitySys s1 = GetSystem(EntitySystemType.EST_TEAM) as TeamEntitySys;
        if (s1 != null)
        {
            // Weights are 0.2 forward, 0.4 side forward, 0.6 middle, 0.2 back, 0.3 ForwardMiddle
            // and 0.3 BackMiddle. Example: middle 100 and back 50 alone give 60 + 10 = 70.
            return (int)((GetTotalFowardOrganizationVal() ) * 0.2f + GetTotalSmall_SideForwardOrganizationVal() * 0.4 + GetTotalMiddleOrganizationVal() * 0.6f + GetTotalBackOrganizationVal() * 0.2f + GetTotalSmall_ForwardMiddle_OrganizationVal() * 0.3f + GetTotalSmall_BackMiddle_OrganizationVal() * 0.3f);
        }
        return 0;
    }

    /// <summary>
    /// 获取队伍总防守值
    /// </summary>
    /// <returns></returns>
    public int GetTeamTotalDefendVal()
    {
        TeamEntitySys s1 = GetSystem(EntitySystemType.EST_TEAM) as TeamEntitySys;
        if (s1 != null)
        {
            // Weights are 0.1 forward, 0.1 side forward, 0.2 middle, 0.7 back, 0.2 ForwardMiddle,
            // 0.5 BackMiddle and 0.5 goalkeeper. Example: back 100 and goalkeeper 60 alone give 70
            // + 30 = 100.
            return (int)((GetTotalFowardDefendVal()) * 0.1f + GetTotalSmall_SideForwardDefendVal() * 0.1 + GetTotalMiddleDefendVal() * 0.2f + GetTotalBackDefendVal()*0.7f + GetTotalSmall_ForwardMiddle_DefendVal() * 0.2f + GetTotalSmall_BackMiddle_DefendVal() * 0.5f + GetTotalGoalKeeperDefendVal() * 0.5f);
        }

        return 0;
    }


    /// <summary>
    /// Writes the three team scores into the given labels, recounting the lineup first only when
    /// any score is 0.
    /// </summary>
    public void CountTeaamComplexVal(ref UILabel uiAttack, ref UILabel uiOrganize, ref UILabel uiDefen)
    {
        // While all three scores are nonzero the existing totals are shown as they are, so a
        // lineup change is not reflected until the totals are cleared with CleanTeamComplexVal; a
        // lineup that truly scores 0 on any axis is recounted on every call.
        if (GetTeamTotalAttackVal() == 0 || GetTeamTotalOrganizationVal() == 0 || GetTeamTotalDefendVal() == 0)
        {
            CleanTeamComplexVal();
            CountTeaamComplexVal();
            uiAttack.text = GetTeamTotalAttackVal().ToString();
            uiOrganize.text = GetTeamTotalOrganizationVal().ToString();
            uiDefen.text = GetTeamTotalDefendVal().ToString();
        }
        else 
        {
            uiAttack.text = GetTeamTotalAttackVal().ToString();
            uiOrganize.text = GetTeamTotalOrganizationVal().ToString();
            uiDefen.text = GetTeamTotalDefendVal().ToString();

        }
    }
}
