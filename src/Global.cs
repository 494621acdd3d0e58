/*
 * Holds the client's shared definitions and its global manager. Two string tables name the network
 * commands: SMutual2CMsgCMD holds the request paths put into an ErlKVMessage, and S2CMsgCMD holds
 * the keys under which server pushes are published on an event server. tagSrvList and tagLoginInfo
 * copy fields out of a parsed dictionary. Global is a lazily built singleton. On first access it
 * subscribes itself to TimerMgr and creates an EventServer and a SystemMgr holding the global
 * systems. On every tick it calls the event server's UpdateDeadPool, ticks the systems and, at
 * intervals, frees unused assets.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Event wrapper carrying a received ErlKVMessage; handlers subscribed on an event server cast the
/// incoming tagBaseEvent to this type and return early when the cast gives null.
/// </summary>
public class tagMsgEvent : tagBaseEvent
{
    public ErlKVMessage msg;
}

/// <summary>
/// Request command paths; each value is passed to the ErlKVMessage constructor as the command name,
/// as TournamentEntitySys does with REFRESH_TOURNAMENT, INIT_ENEMY_TOURNAMENT and BEGIN_TOURNAMENT.
/// A few paths are shared by more than one name, and those names then send the same command.
/// </summary>
public class SMutual2CMsgCMD
{
    public SMutual2CMsgCMD() { }
    /// <summary>
    /// Same text as S2CMsgCMD.SYSTEM_INFO_ERROR, and unlike the entries below it is not a path.
    /// </summary>
    public static string SYSTEM_INFO_ERROR = "info_error";			// 系统出错
    public static string GET_USER = "/zqtx/role/get_user";		// 男女玩家登陆的时候同时获取玩家信息
    public static string FIGHT = "/zqtx/duplicate/fight";
    public static string LOGIN = "/zqtx/user_login";		//静默登录
    public static string LOGIN_OTHER = "/zqtx/login_trust";		//快速登录
    public static string CREATE_ROLE = "/zqtx/create_role";		//创建角色
    public static string INIT_STORAGE = "/zqtx/storage/init_storage";	//初始化仓库
    public static string USE_ITEM = "/zqtx/storage/use";		//使用道具

    public static string PLAYER_STRENGTHEN = "/zqtx/player/strengthen";	// 强化球员
    public static string BADGE_STRENGTHEN = "/zqtx/badge/strengthen";		// 强化队徽
    public static string EQUIPMENT_STRENGTHEN = "/zqtx/equipment/strengthen";	// 强化装备
    public static string BABYCARD_STRENGTHEN = "/zqtx/baby/strengthen";	// 养成潜力

    public static string INIT_TEAM = "/zqtx/array/get_array";			// 获取阵型
    public static string UPDATE_LINEUP = "/zqtx/array/update_array";			// 更新阵型
    public static string UPDATE_TACTICS = "/zqtx/array/update_tactics";		// 更新战术
    public static string UPDATE_EQUIP = "/zqtx/equipment/wear";			// 装备：戴，卸，换
    public static string UPDATE_TEAMICON = "/zqtx/badge/wear";			// 队徽：戴，卸，换
    public static string INIT_FOOTBALL_ROAD = "/zqtx/football_road/init";		// 进入足球之路的时候初始化数据
    public static string STAR_FOOTBALL_ROAD = "/zqtx/football_road/start";		// 开始挑战足球之路
    public static string RANK_FOOTBALL_ROAD = "/zqtx/football_road/rank";		// 足球之路的排行榜
    public static string INIT_SOLO_TOURNAMENT = "/zqtx/arena/init";	// 进入竞技场初始化数据
    public static string REFRESH_TOURNAMENT = "/zqtx/arena/refresh";	// 刷新竞技场数据
    public static string BEGIN_TOURNAMENT = "/zqtx/arena/start";		// 开始竞技场
    public static string INIT_ENEMY_TOURNAMENT = "/zqtx/arena/enemy";	// 进入竞技场的初始化数据
    public static string INIT_LADDER = "/zqtx/ladders/init";		// 联赛天梯的房间初始化
    public static string BEGIN_LADDER = "/zqtx/ladders/start";		// 开始联赛天梯的房间
    /// <summary>
    /// LADDERE_BATTLE_REVIEW and LEAGUE_BATTLE_REVIEW both resolve to /zqtx/get_report, so a replay
    /// request is the same command whichever mode sends it.
    /// </summary>
    public static string LADDERE_BATTLE_REVIEW = "/zqtx/get_report";	// 联赛天梯战报回放
    public static string LADDERE_CLEAN_CD = "/zqtx/ladders/clean_cd";	// 清楚联赛天梯的CD
    public static string INIT_LEAGUE = "/zqtx/league/init";			// 进入联赛时候初始化面板
    public static string INIT_LEAGUE_MYMATCH = "/zqtx/league/course";	// 进入我的赛程
    public static string INIT_LEAGUE_MYGUESS = "/zqtx/league/guess_init";	// 进入竞猜时候初始化面板
    public static string INIT_LEAGUE_CLICK_GUESS = "/zqtx/league/guess_open";	// 进入竞猜面板时候的面板初始化数据
    public static string INIT_LEAGUE_CONFIRM_GUESS = "/zqtx/league/guess";	// 确定竞猜
    public static string LEAGUE_BATTLE_REVIEW = "/zqtx/get_report";		// 联赛战报回放
    public static string INIT_TOUR = "/zqtx/tournament/init";			// 杯赛的初始化数据、需要提示不能挑战的卡牌
    public static string START_TOUR = "/zqtx/tournament/start";		// 开始杯赛
    public static string TOUR_RAIDS = "/zqtx/tournament/auto_match";		// 杯赛扫荡
    public static string TOUR_OVER_RAIDS = "/zqtx/tournament/finish";	// 关闭扫荡面板
    public static string TOUR_REFRESH = "/zqtx/tournament/reset";		// 杯赛某场比赛刷新
    public static string TOUR_STOP_RAIDS = "/zqtx/tournament/auto_match_stop";		// 停止扫荡
    public static string GET_AVOIDTIME = "/zqtx/badgegame/avoid_war";		// 获取免战时间
    public static string TEAMSPIRIT_INIT = "/zqtx/badgegame/init";		// 战队之魂初始化数据
    public static string TEAMSPIRIT_GET_BATTLEPLAYER = "/zqtx/badgegame/enemy";	// 获取战队之魂玩家
    public static string TEAMSPIRIT_BATTLEPLAYER_REFRESH = "/zqtx/badgegame/refresh";	// 刷新战队之魂玩家
    public static string TEAMSPIRIT_BATTLE = "/zqtx/badgegame/start";		// 开始战队之魂
    public static string TEAMSPIRIT_MIXTURE = "/zqtx/badgegame/compound";	// 合成队徽之魂
    public static string TEAMSPIRIT_GOT_MIXTURE = "/zqtx/badgegame/get_compound";	// 领取队徽之魂
    public static string TEAMSPIRIT_AVOID_BATTLE = "/zqtx/badgegame/nowar";	// 免战

    public static string MALL_LUCKDRAW_INFO = "/zqtx/shop_lottery/init";		// 商城- 抽奖初始化信息
    public static string MALL_LUCKDRAW_EXECUTE = "/zqtx/shop_lottery/lottery";	// 商城- 抽奖按钮
    /// <summary>
    /// MALL_CHEST_EXECUTE and MALL_PACKAGEORPROP_EXECUTE share /zqtx/shop/buy, so any difference
    /// between the two requests has to come from the values added to the message.
    /// </summary>
    public static string MALL_CHEST_EXECUTE = "/zqtx/shop/buy";			// 商城- 购买礼包
    public static string MALL_VIP_INIT = "/zqtx/vip/init";				// 商城- VIP初始化
    public static string MALL_VIP_AWARD = "/zqtx/vip/award";				// 商城- VIP领取奖励
    public static string MALL_PACKAGEORPROP_EXECUTE = "/zqtx/shop/buy";        //商城- 购买道具

    public static string BABY_CFG_WEAR = "/zqtx/baby/wear";			// 卡牌配置：出战，替补 操作顺序 insertIndex：替换下的位置， eBabyCardState：操作类型（出战， 替补）
    public static string BABY_CFG_INIT = "/zqtx/baby/init";			// 卡牌配置：初始化

    public static string PLAYER_ADVANCE = "/zqtx/player/evolution";		// 球员启用后的进化逻辑

    public static string ACTIVITY_INIT = "/zqtx/active/init";         // 活动初始化
    public static string LOGIN_ACTIVITY_GETAWARD = "/zqtx/la/get_award"; //登陆活动领取奖励
    public static string LEVEL_ACTIVITY_GETAWARD = "/zqtx/ga/get_award";	//冲级活动领取奖励

    public static string TRAINING_ACTIVITY_INIT = "/zqtx/training/training_info"; //金币锻炼活动初始化
    public static string TRAINING_ACTIVITY_CLICK = "/zqtx/training/training";   //金币锻炼活动点击按钮

    public static string SPECIALTRAINING_ACTIVITY_INIT = "/zqtx/training/training2_info"; //定时锻炼活动初始化
    public static string SPECIALTRAINING_ACTIVITY_CLICK = "/zqtx/training/training2";   //定时锻炼活动点击按钮

    public static string COUNTRECHARGE_ACTIVITY_CLICK = "/zqtx/pay_total/award";   //累计充值 活动点击按钮

    public static string EXCHANGE_ACTIVITY_CLICK = "/zqtx/exchange/execute_exchange";   //点击兑换

    public static string COLLECT_ACTIVITY_CLICK = "/zqtx/collect/finish";   //集字领取奖励

    public static string CDKEY_EXCHANGE_ACTIVITY_INIT = "/zqtx/gift/init"; //cdkey兑换活动
    public static string GET_CDKEY_EXCHANGE = "/zqtx/gift/award";   //领取cdkey兑换活动奖励

    public static string CHAT_SEND = "/zqtx/chat";      //聊天
    public static string CHAT_INIT = "/zqtx/get_message"; //初始化聊天信息

    public static string INIT_MAIL = "/zqtx/mail/get_mails"; //初始化邮件列表
    public static string HANDLE_MAIL = "/zqtx/mail/handle_mail"; //处理邮件
    public static string READ_MAIL = "/zqtx/mail/read_mail"; //已读邮件状态

    public static string NOVICE_GUIDE_ROOTID = "/zqtx/recruit_guide/get";   //读取新手引导根节点ID
    public static string NOVICE_GUIDE_SAVE = "/zqtx/recruit_guide/update";  //存储新手引导根节点ID

    public static string SKILL_REFRESH = "/zqtx/player/ability/refresh";//技能洗点
    public static string SKILL_ADDEXP = "/zqtx/player/ability/addexp";//技能经验

    public static string INIT_FRIEND = "/zqtx/friend/init_friend"; //初始化好友
    public static string GET_FRIEND_ONFOR = "/zqtx/friend/get_friend_info"; //获取玩家信息
    public static string DELETE_FRIEND = "/zqtx/friend/remove"; //删除好友
    public static string SEARCHE_FRIEND = "/zqtx/friend/search"; //搜索好友
    public static string INVATTE_FRIEND = "/zqtx/friend/add"; //添加好友

	public static string PROP_USE_ORDER = "/zqtx/storage/goods_times";	//查询道具使用顺序
	public static string TEST = "";														//前台测试协议

	public static string GETRANKINF_BYTYPE = "/zqtx/rank";//排行榜

	public static string INIT_ACHIEVEMENT = "/zqtx/achieve/init"; //成就初始化
	public static string ACHIEVEMENT_GETAWARD = "/zqtx/achieve/award"; //成就领奖

    #region 竞拍系统
    public static string AUCTION_INIT = "/zqtx/bidding/init";
    public static string AUCTION_SUBMIT = "/zqtx/bidding/bidding";
    public static string AUCTION_STATUS = "/zqtx/bidding/status";
    #endregion

    #region 每日杯赛协议
    public static string INIT_DAILYCUP = "/zqtx/cup_game/cup_init";
    public static string JOIN_DAILYCUP = "/zqtx/cup_game/join";
    public static string OPEN_GUESSPANEL = "/zqtx/cup_game/guess_init";
    public static string GUESS_OK = "/zqtx/cup_game/guess";
    public static string INIT_MYCUP = "/zqtx/cup_game/log";
    #endregion

    #region 集卡协议
    public static string CARD_DECOMPOSE = "/zqtx/prop/chip";
    #endregion

    #region 世界杯
    public static string WORLDCUP_GROUP_SUBMIT = "/zqtx/guess_wcup/change_group";//扇形分组
    public static string WORLDCUP_INIT_SERDATA = "/zqtx/guess_wcup/map";          //获取世界杯服务端数据
    public static string WORLDCUP_INIT_SELFDATA = "/zqtx/guess_wcup/init_champion";   //世界杯冠军竞猜 初始化
    public static string WORLDCUP_HISTORY = "/zqtx/guess_wcup/my_champion_guess"; //世界杯历史
    public static string WORLDCUP_CHAMPION_SUBMIT = "/zqtx/guess_wcup/guess_champion"; //世界杯冠军竞猜 投注
    public static string WORLDCUP_CHAMPION_DELETE = "/zqtx/guess_wcup/delete_guess"; //世界杯撤销竞猜
    #endregion

    #region 世界杯胜负竞猜
    public static string FOOT_BALL_WOL_UPDATE = "/zqtx/guess_wwinlose/init";
    public static string FOOT_BALL_WOL_MYBETS_UPDATE = "/zqtx/guess_wwinlose/log";
    public static string FOOT_BALL_WOL_SUBMIT_BETS = "/zqtx/guess_wwinlose/join";
    #endregion
}

/// <summary>
/// Keys of messages the server pushes; a system subscribes a handler under one of these on
/// MsgManager's event server, as TournamentEntitySys does with TOURNAMENT_EVENT_MSG, and the
/// handler receives a tagMsgEvent.
/// </summary>
public class S2CMsgCMD
{
    public S2CMsgCMD() { }

    public static string SYSTEM_INFO_ERROR = "info_error";

    //登陆
    public static string LOGIN_CREATE_USER_OK = "create_user_ok";
    /// <summary>
    /// Same value as REGISTER_CREATE_USER_OK below, so one incoming key matches both the login name
    /// and the register name.
    /// </summary>
    public static string LOGIN_NO_USER = "no_user";
    public static string LOGIN_PASSWORD_ERROR = "password_error";
    public static string LOGIN_NO_ROLE = "no_role";
    public static string LOGIN_LOGIN_OK = "login_ok";
    public static string LOGIN_RELOGIN_OK = "relogin_ok";

    //创建角色
    public static string ROLE_CREATE_ROLE_OK = "create_role_ok";
    public static string ROLE_ALREADY_CREATE_ROLE = "already_create_role";

    //注册
    public static string REGISTER_CREATE_USER_OK = "create_user_ok";
    public static string REGISTER_USER_EXIST = "user_exist";

    //通知 - 商城道具
    public static string DEDUCT_STORAGE = "deduct_storage";
    public static string ADD_STORAGE = "add_storage";

    //足球之路
    public static string FOOTBALL_ROAD_EVENT_MSG = "football_road_event_msg";

    //足球之路排行榜
    public static string FOOTBALL_ROAD_RANK_MSG = "football_rank";

    //竞技场（杯赛）
    public static string TOURNAMENT_EVENT_MSG = "arena";

    //联赛天梯
    public static string LADDERMATCH_GAME_END_MSG = "ladders";

    //杯赛比赛
    public static string TOUR_EVENT_MSG = "tournament";

    //战队之魂
    public static string TEAMSPIRIT_EVENT_MSG = "badgegame";
    public static string TEAMSPIRIT_AVOIDBATTLE_EVENT_MSG = "avoid_war";

    //角色信息+族长头衔
    public static string ROLE = "role";

    //每日图标
    public static string RETURN_ACTIVITY = "return_activity";

    //主界面主活动信息更新
    public static string TIMEOUT_UPDATE__ACTIVITY = "active_update";
	
	//聊天信息
	public static string CHAT_RECEIVE = "chat";

    //定时竞赛
    public static string MATCH = "match";

    //邮件
    public static string MAIL = "mail";

    //好运锦鲤
    public static string GOODLUCK = "five_lottery";

    //摇奖金额，银币，钻石
    public static string ACCOUNT = "account";

	//公告信息
	public static string AFFICHE_RECEIVE = "radio";

    //成就
    public static string ACHIEVEMENT = "achieve";

    //竞拍
    public static string AUCTION_STATUS = "bidding_status";

    //充值金额由于金额显示在主界面上所以刷新该字段
    public static string Recharge = "pay";

    #region 每日杯赛协议
    public static string DAILY_CUP = "cup_game"; //每日杯赛时间初始化
    public static string DAILY_CUP_GUESSSUCCESS = "update_player_exp";//每日杯赛猜中金币反馈  这个协议猜中就会收到
    #endregion

}

// 服务器列表
public class tagSrvList
{
    public bool is_hot;
    public bool is_new;
    public string sid = string.Empty;
    public string centerurl = string.Empty;
    public string name = string.Empty;
    public string strIp = string.Empty;
    public int nPort;
    public string strPlatform = string.Empty;

    /// <summary>
    /// nServerId, strIp, nPort and strPlatform are not filled by Init; they keep 0 or empty unless
    /// assigned directly.
    /// </summary>
    public int nServerId;

    /// <summary>
    /// A null dictionary leaves every field at its default. Keys are read with the indexer, so the
    /// entry must contain is_hot, sid, is_new, centerurl and name, although each value may be null
    /// and is then skipped.
    /// </summary>
    public void Init(Dictionary<string, object> dictionary)
    {
        if (dictionary != null)
        {
            if (dictionary["is_hot"] != null)
            {
                // The flag is parsed from its text as an integer: "1" gives true, "0" or any other
                // integer gives false, and non-numeric text makes int.Parse throw FormatException.
                is_hot = (int.Parse(dictionary["is_hot"].ToString()) == 1) ? true : false;
            }

            if (dictionary["sid"] != null)
            {
                sid = dictionary["sid"].ToString();
            }

            if (dictionary["is_new"] != null)
            {
                is_new = (int.Parse(dictionary["is_new"].ToString()) == 1) ? true : false;
            }

            if (dictionary["centerurl"] != null)
            {
                centerurl = dictionary["centerurl"].ToString();
            }

            if (dictionary["name"] != null)
            {
                name = dictionary["name"].ToString();
            }
        }
    }
}

// 服务器返回的登录数据
public class tagLoginInfo
{
    public string loginurl;
    public string game_base_url;
    public string ip;
    public string port;
    public string userId;

    /// <summary>
    /// The two URL keys are read with the indexer and must be present; userid is looked up with
    /// TryGetValue and may be absent.
    /// </summary>
    public void Init(Dictionary<string, object> dictionary)
    {
        if (dictionary != null)
        {
            if (dictionary["loginurl"] != null)
            {
                loginurl = dictionary["loginurl"].ToString();
            }

            if (dictionary["game_base_url"] != null)
            {
                game_base_url = dictionary["game_base_url"].ToString();
            }

            // TryGetValue sets tempValue to null when userid is absent, so a missing or null
            // userid leaves userId as it was; any other value is stored as its ToString text, e.g.
            // a boxed 12345 becomes "12345".
            object tempValue = userId;
            dictionary.TryGetValue("userid", out tempValue);
            if (tempValue != null)
                userId = tempValue.ToString();
        }
    }
    /// <summary>
    /// Resets all five fields, including ip and port which Init never sets, to empty strings rather
    /// than null.
    /// </summary>
    public void Dispose()
    {
        loginurl = string.Empty;
        game_base_url = string.Empty;
        ip = string.Empty;
        port = string.Empty;
        userId = string.Empty;
    }
}

/// <summary>
/// Process-wide manager obtained through GetSingel; it derives from ITimer and owns the global
/// event server and the SystemMgr of global systems.
/// </summary>
public class Global : ITimer
{
    private EventServer m_eventSrv;
    private SystemMgr m_SystemMgr;

    /// <summary>
    /// Static, so it outlives Destory and a later GetSingel; it is set and read through
    /// SetMainPlayer and GetMainPlayer.
    /// </summary>
    private static Entity m_MianPlauer;

    /// <summary>
    /// Time.time of the last forced collection; since it starts at 0, the first collection happens
    /// on the first tick at or after Time.time 60.
    /// </summary>
    private static float m_GCTime;
    /// <summary>
    /// Realtime baseline subtracted in GetSrvTime; the seconds elapsed since it are added to the
    /// LoginSrvTime property.
    /// </summary>
    public static float g_fInitMainPlayerTime;
    public static bool isEnterGameScene;

    public Global() { }

    #region 单例
    private static Global g_Mgr = null;
    /// <summary>
    /// g_Mgr is assigned before Init runs, so a GetSingel call made during Init returns this same,
    /// partly initialised instance instead of building another one.
    /// </summary>
    public static Global GetSingel()
    {
        if (g_Mgr == null)
        {
            g_Mgr = new Global();
            g_Mgr.Init();
        }
        return g_Mgr;
    }
    #endregion

    // 获得事件服务器
    public EventServer eventSrv
    {
        get { return m_eventSrv; }
    }

    /// <summary>
    /// Order matters: the timer subscription comes first, then the event server, then the systems,
    /// and BackInit runs only after InitSystem has added every global system. The null checks keep
    /// a second Init from replacing an existing event server or SystemMgr.
    /// </summary>
    private void Init()
    {
        TimerMgr.GetSingel().SubscribeTimer(this, 0.1f);
        
        if (m_eventSrv == null)
        {
            m_eventSrv = new EventServer();
            m_eventSrv.Init(typeof(eGlobalEvent));
        }
        if (m_SystemMgr == null)
        {
            m_SystemMgr = new SystemMgr();
            InitSystem();
            m_SystemMgr.BackInit();
        }
    }

    // 初始化全局系统
    public void InitSystem()
    {
        // Requires m_SystemMgr to exist. Each system is created, given its type through InitData
        // and then added; AddSystem rejects a type that is already present, so calling this again
        // adds nothing new.
        BaseSystem te = null;

        // 全局的临时系统
        te = new TempGlobalSys();
        if (te != null)
        {
            // Type 0 with no entity or data; GetSystem later finds this system by that 0.
            te.InitData(0u, null, null);
            m_SystemMgr.AddSystem(te);
        }
        else
        {
            NGUIDebug.Log("范例全局系统初始化失败！");
        }
    }

    // 定时器
    public override void OnTimer(float fdeltaTime)
    {
        // UpdateDeadPool runs before the systems tick, and fdeltaTime is passed unchanged to every
        // system's OnTimer.
        if (m_eventSrv != null)
        {
            m_eventSrv.UpdateDeadPool();
        }
        if (m_SystemMgr != null)
        {
            m_SystemMgr.UpdateTimer(fdeltaTime);
        }
        // Forces asset unloading and a full collection at most once per 60 seconds of Time.time,
        // tested on each tick. Example: a tick at 60.05 with m_GCTime 0 passes and stores 60.05,
        // so the next collection waits for a tick at 120.05 or later. Time.time follows timeScale,
        // so slowing the game stretches the interval.
        if (Time.time - m_GCTime >= 60.0f)
        {
            Resources.UnloadUnusedAssets();
            GC.Collect();
            m_GCTime = Time.time;
        }
    }

    // 静态代子节点
    public static Transform GetTransformChild(ref GameObject objTransform, string strChildName)
    {
        // Depth-first search below objTransform for a descendant named strChildName, matched with
        // string.CompareTo equality; the root itself is never compared, and the ref parameter is
        // only read. Returns null when objTransform is null or nothing matches.
        if (objTransform == null)
        {
            return null;
        }
        Transform tfReturn = null;
        foreach(Transform obj in objTransform.transform)
        {
            // Each child is tested before its own children are searched, and a whole subtree is
            // searched before the next sibling. Example: for root → A → X and root → X, the X
            // under A is returned.
            if (obj && obj.name.CompareTo(strChildName) == 0)
            {
                return obj;
            }
            // A local copy is needed because a ref argument must be a variable, not a property
            // result.
            GameObject tfObj = obj.gameObject;
            tfReturn = GetTransformChild(ref tfObj, strChildName);
            if ( tfReturn )
            {
                return tfReturn;
            }
        }
        return null;
    }

    // 销毁 清理
    public void Destory()
    {
        // The timer subscription is removed before the systems and event handlers that OnTimer
        // uses are torn down. Clearing g_Mgr makes the next GetSingel build and initialise a fresh
        // instance, while the static main player and m_GCTime are kept.
        TimerMgr.GetSingel().UnSubscribeTimer(this);
        if (m_SystemMgr != null)
        {
            m_SystemMgr.Destory();
        }
		if (m_eventSrv != null)
        {
            m_eventSrv.UnSubscribeEventAll();
		}
        if (g_Mgr != null)
        {
            g_Mgr = null;
        }
    }

    // 获取主玩家
    public static Entity GetMainPlayer()
    {
        return m_MianPlauer;
    }

    // 设置主玩家
    public static void SetMainPlayer(Entity entity)
    {
        m_MianPlauer = entity;
    }

    /// <summary>
    /// The enum is narrowed to byte and then widened to uint; SystemMgr returns the first system
    /// whose m_uType equals that value, or null.
    /// </summary>
    public BaseSystem GetSystem(GlobalSystemType type)
    {
        return m_SystemMgr.GetSystem((byte)type);
    }

    /// <summary>
    /// Adds the real seconds elapsed since g_fInitMainPlayerTime to LoginSrvTime, truncating the
    /// elapsed part toward zero. Example: LoginSrvTime 1000, realtimeSinceStartup 50.7 and baseline
    /// 20.2 give 1000 + (int)30.5 = 1030. realtimeSinceStartup ignores timeScale, so pausing does
    /// not stop this clock. Returns 0 while there is no main player.
    /// </summary>
    public int GetSrvTime()
    {
        if (Global.GetMainPlayer() != null)
        {
            int nTime = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.LoginSrvTime);
            return nTime + (int)(Time.realtimeSinceStartup - g_fInitMainPlayerTime);
        }
        return 0;
    }
}
