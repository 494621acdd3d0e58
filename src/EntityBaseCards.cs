///////////////////////////////类型/////////////////////////////////////////

public enum eCardsType : byte
{
	/// <summary>
	/// Members count up from 0, so E_CARDS_NONE is 0 and E_CARDS_MAX is 6, which equals the number
	/// of members before it.
	/// </summary>
	E_CARDS_NONE,
	E_CARDS_PLAYER,     //球员卡
	E_CARDS_EQUIP,      //装备卡
	E_CARDS_TEAMICON,   //队徽卡
    E_CARDS_BABY,       //宝贝卡
    E_CARDS_ITEM,       //道具卡
	E_CARDS_MAX,
};

public enum eCardsItemType : byte
{
	/// <summary>
	/// Byte-backed like every enum here, so each value fits in one byte; E_ITEM_NONE is 0 and
	/// E_ITEM_MAX is 9.
	/// </summary>
	E_ITEM_NONE,
	E_ITEM_EXPDRUG,     //经验药
	E_ITEM_TEAMFRAGMENT,//建队碎片
    E_ITEM_POWER,       //体力值
	E_ITEM_ADVANCE,     //晋级道具
	E_ITEM_MOVE,		//移动球队道具
    E_ITEM_SPEAKER,     //世界聊天道具
    E_ITEM_FreeWar,     //免战牌
    E_ITEM_GIFT, //豪门大礼包
	E_ITEM_MAX,
}
///////////////////////////////状态/////////////////////////////////////////

public enum eCardsEquipType : byte
{
    /// <summary>
    /// E_EQUIP_NONE is 0, clothes 1, shoes 2 and E_EQUIP_MAX 3.
    /// </summary>
    E_EQUIP_NONE,
    E_EQUIP_CLOTHES,    //球衣（球员卡换装备）
    E_EQUIP_SHOES,      //球鞋（球员卡换装备）
    E_EQUIP_MAX,
}

///////////////////////////////策划表格/////////////////////////////////////////
public enum eAchievementDataProperty : byte
{
    /// <summary>
    /// Values follow declaration order from 0 to 8, with MAX at 9, so inserting a member shifts the
    /// value of every later one.
    /// </summary>
    INDEX_ID,
    ACHIEVE_TYPE,
    ACHIEVE_NAME,
    ACHIEVE_AWARD_CONTENT,
    ACHIEVE_POINTS,
    ACHIEVE_CONTENT_TEXT,
    ACHIEVE_TARGET,  //成绩属性
    ACHIEVE_TARGET_DEFAULT_VALUE,  //成绩默认值
    ACHIEVE_IS_MANULGET,   // 是否手动领取 1，手动 0 不手动
    MAX,
}

public enum eAchievementType : byte
{
    E_Achievement_NONE,
    E_Achievement_GreenRoad,    //峥嵘岁月
    E_Achievement_Glory,        //荣光岁月
    E_Achievement_PlayerPic,        //球员图鉴
    E_Achievement_MAX,
}

public enum eCardsExpDataProperty : byte
{
/// <summary>
/// The per-star members come in runs of five, so star s (1 to 5) maps to LEVEL_STAR1 + s - 1. For
/// example, GROUND_GETEXP_STAR3 is 11 + 2 = 13, and MAX is 18.
/// </summary>
CARDSTYPE,         
LEVEL_STAR1,     
LEVEL_STAR2,    
LEVEL_STAR3,   
LEVEL_STAR4,    
LEVEL_STAR5, 
GROUND_CONSUMEMONEY_STAR1,
GROUND_CONSUMEMONEY_STAR2,
GROUND_CONSUMEMONEY_STAR3,
GROUND_CONSUMEMONEY_STAR4,
GROUND_CONSUMEMONEY_STAR5,
GROUND_GETEXP_STAR1,
GROUND_GETEXP_STAR2,
GROUND_GETEXP_STAR3,
GROUND_GETEXP_STAR4,
GROUND_GETEXP_STAR5,
GROUND_ADDITIONPROPERTY_PERCENT,
GROUND_MAXLEVEL_STAR,
MAX,
}

public enum eCardsComplexPropert : byte
{
/// <summary>
/// Four properties numbered 0 to 3, with E_CARDS_CPT_MAX at 4.
/// </summary>
E_CARDS_CPT_ATTACK,         // 进攻属性
E_CARDS_CPT_ORGANIZATION,   // 组织属性
E_CARDS_CPT_DEFEND,         // 防守属性
E_CARDS_CPT_GOAL,           // 破门属性
E_CARDS_CPT_MAX,
}

public enum eEquipCardsDataProperty : byte
{
/// <summary>
/// Each value comes from its position: INDEX_ID is 0, STRONG is 49 and MAX is 50. Reordering or
/// inserting here renumbers everything after that point.
/// </summary>
INDEX_ID,
PIC,
NAME,
TIPS,
STAR_LEVEL,
TYPE,
SET_ID,
RECOMMEND_STATION,
PSYCHOLOGY_POWER,
BODY_POWER,
CORNER,
AIR,
PASS_IN,
DRIBBLING,
SHOOTING,
STOPPING,
HAND_BALL,
FREE_KICK,
HEADER,
LONG_SHOTS,
OUT_BALL,
MARKING,
PASSING,
KICK,
TACKLE,
TECHNOLOGY,
POS,
INTERCEPT_PASS,
AGGRESSIVE,
ANTICIPATION,
BRAVE,
CALM,
CONCENTRATION,
CREATIVITY,
DECISIVENESS,
DETERMINATION,
TALENT,
INFLUENCE,
NO_BALL_RUN,
POSITIONAL_SENSE,
TEAMWORK,
EFFORT,
POWER,
FLEXIBILITY,
BALANCE,
JUMPING,
SPEED,
PHYSICAL,
ENDURANCE,
STRONG,
MAX,
}


public enum eCardDecomposeRule : byte
{
/// <summary>
/// CARD_DECOMPOSE_ID is 0 and MAX is 5.
/// </summary>
CARD_DECOMPOSE_ID,  
CARD_DECOMPOSE_CARDTYPE,  //卡牌类型
CARD_DECOMPOSE_STARTLEVL,//卡牌星级
CARD_DECOMPOSE_DESCRIPTION,//分解的描述
CARD_DECOMPOSE_CHIPIC,
MAX,
}


#region SystemDefine
public enum eEventType : byte
{
    EVENT_TYPE_NONE,
    EVENT_TYPE_ENTITY,
    EVENT_TYPE_GLOBAL,
    EVENT_TYPE_GUI,
    EVENT_TYPE_ENFORCE,
    EVENT_TYPE_MAX,
}

public enum eCardsBaseProperty : byte
{
    /// <summary>
    /// GUID is 0, CardsType is 4 and MAX is 9.
    /// </summary>
    GUID,               // 卡牌唯一ID
    POS,                // 卡牌位置信息
    EXP,                // 卡牌经验
    LEVEL,              // 卡牌等级	
    CardsType,          // 卡片类型 //  eCardsType
    PlayerCradsState,     
    Use,
    MAX_LEVEL,
    ADVANCED_NUM,
    MAX
}

public enum eBabyCardsDataProperty : byte
{
    	/// <summary>
    	/// INDEX_ID is 0, MONEY is 15 and MAX is 16.
    	/// </summary>
    	INDEX_ID,
        PIC,
        NAME,
        STAR_LEVEL,
        NATIONALITY,
        BIRTHDAY,
        BLOODTYPE ,
        HEIGHT  ,
        WEIGHT  ,
        MEASUREMENTS,
        CONSTELLATION ,
        TIPS ,      
        POWER  ,         
        ENERGY ,
        EXP ,
        MONEY ,    
        MAX
}
#endregion


#region 初始化创建角色数据
public enum eCreateRoleDataProperty : byte
{
    /// <summary>
    /// TEAMICON_ID is 0 and MAX is 5.
    /// </summary>
    TEAMICON_ID,
    TEAM_NAME,
    TEAM_INFO,
    CORE_PLAYER_ID,
    CORE_PLAYER_INFO,
    MAX
}
#endregion



#region 卡牌属性

#region ActivityDataInfo
#region CollectActivity

public enum eActivityType : byte
{
    /// <summary>
    /// E_Activity_NONE is 0, E_Activity_BestLineUp is 12 and E_Activity_MAX is 13.
    /// </summary>
    E_Activity_NONE,
	E_Activity_Collect,			//集字活动
	E_Activity_Exchange,		//兑换活动
    E_Activity_Login,			//连续登陆活动
	E_Activity_Level,			//等级活动
	E_Activity_CountRecharge,	//累计充值活动
	E_Activity_SingleRecharge,	//单笔充值活动
	E_Activity_Training,		//训练活动
	E_Activity_SpecialTraining,	//高级特训营
    E_Activity_FirstRecharge,            //首次充值活动
    E_Activity_CDKey_Exchange,           //兑换码
    E_Activity_Return,                   //回归有礼
    E_Activity_BestLineUp,               //周最强阵容
    E_Activity_MAX
};

public enum eActivityAwardBagDataProperty : byte
{
    /// <summary>
    /// ACTIVITY_BAG_INDEX is 0 and MAX is 2.
    /// </summary>
    ACTIVITY_BAG_INDEX,
    ACTIVITY_BAG_CONTENT,
    MAX
}

public enum eCollectActivityDataProperty : byte
{
	/// <summary>
	/// Positions 0 to 8 in declaration order, with MAX at 9.
	/// </summary>
	CollectActivity_INDEX,						//序号
	CollectActivity_ForcastContent,				//活动预告描述信息
	CollectActivity_Type,						//活动类型
	CollectActivity_Instruction,				//活动描述信息
	CollectActivity_ItemOpenTime,				//一条集字的开启时间
	CollectActivity_OpenTime,					//活动前预告时间
	CollectActivity_Content,					//集字类型
	CollectActivity_AwardContent,				//活动奖励内容
	CollectActivity_GetNum,						//活动总共可兑换次数
	MAX
}
#endregion
#region ExchangeActivity
public enum eAdvanceActivityDataProperty : byte
{
	/// <summary>
	/// Three members numbered 0 to 2, with MAX at 3.
	/// </summary>
	AdvanceActivity_Index_AdvNUM,				//兑换活动序号
	AdvanceActivity_AwardContent,				//兑换活动奖品
	AdvanceActivity_Can_Get_AwardTotalNum,		//兑换活动总次数
	MAX	
}
#endregion

#region LoginActivity
#endregion

#region LevelActivity
#endregion

#region CountRechargeActivity
public enum eCountRechargeActivityDataProperty : byte
{
	/// <summary>
	/// Values run 0 to 5, with MAX at 6.
	/// </summary>
	CountRechargeActivity_INDEX,				//序号
	CountRechargeActivity_MONEY,				//活动累计充值金额
	CountRechargeActivity_Content,				//奖品内容1|5,1|5
	RechargeActivity_Type,						//活动类型
	RechargeActivity_CanGetNum,					//活动可领取次数
	RechargeActivity_Instruction,				//活动描述信息
	MAX
}
#endregion
#region SingleRechargeActivity

#endregion
#region TrainingActivity
#endregion

#region SpecialTrainingActivity
#endregion

#region FirstRechargeActivity
#endregion

#region CDKEY
#endregion

#region Return
#endregion


#region 周最强阵容活动
public enum eBestLineUpActivityDataProperty : byte
{
    /// <summary>
    /// Values run 0 to 4, with MAX at 5.
    /// </summary>
    BestLineUpActivity_INDEX,						//序号
    BestLineUpActivity_ItemTime,					//一次领奖时间
    BestLineUpActivity_ActivityTime,				//活动结束时间
    BestLineUpActivity_LineUpId,					//获奖阵容Id
    BestLineUpActivity_PlayerInfor,			        //获奖球员信息
    MAX
}
#endregion

#endregion

#region 战报类型枚举
public enum eBattleInforType : byte
{
    /// <summary>
    /// E_Battle_INFOR_MAX is 4.
    /// </summary>
    E_Battle_INFOR_NONE,
    E_Battle_INFOR_UNMATCH,                                    //未比赛
    E_Battle_INFOR_MATCH,                                       //比赛 
    E_Battle_INFOR_ROUNDNULL,                                     //无轮次战报
    E_Battle_INFOR_MAX
}

#endregion

#region 聊天类型
public enum eChatType : byte
{
    /// <summary>
    /// E_CHAT_NONE is 0 and E_CHAT_MAX is 6.
    /// </summary>
    E_CHAT_NONE,
    E_CHAT_ALL,
    E_CHAT_WORLD,
    E_CHAT_GUILD,
    E_CHAT_PRIVATE,
    E_CHAT_SYSTEM,
    E_CHAT_MAX,
}
#endregion

#region 公告类型
public enum eAfficheType : byte
{
    /// <summary>
    /// Member names are scoped to their enum, so this E_CHAT_MAX (value 4) is separate from
    /// eChatType.E_CHAT_MAX (value 6).
    /// </summary>
    E_AFFICHE_NONE,
    E_AFFICHE_SYSTEM,
    E_AFFICHE_GAME,
    E_AFFICHE_PLAYER,
    E_CHAT_MAX,
}

public enum eAfficheHrefType : byte
{
    /// <summary>
    /// Here E_CHAT_MAX is 3, distinct from the members of the same name in the other two enums.
    /// </summary>
    E_AFFICHEHREF_NONE,
    E_AFFICHEHREF_IN,
    E_AFFICHEHREF_OUT,
    E_CHAT_MAX,
}
#endregion

#region 动画播放类型
public enum eAnimationMatchBeginRunType : byte
{
    /// <summary>
    /// E_AMBRT_NONE is 0 and E_AMBRT_MAX is 7.
    /// </summary>
    E_AMBRT_NONE,
    E_AMBRT_TITEL,
    E_AMBRT_TEAM,
    E_AMBRT_MEMBER,
    E_AMBRT_LINEUP,
    E_AMBRT_LINEUP_MEMBER,
    E_AMBRT_MATCH,
    E_AMBRT_MAX,
}
#endregion

#region MessageBoxBuyType
public enum MessageBoxBuyType : byte
{
	/// <summary>
	/// E_BOXBUY_MAX is 4.
	/// </summary>
	E_BOXBUY_NONE,
	E_BOXBUY_POWER,
	E_BOXBUY_ENERGY,
	E_BOXBUY_AVOIDFIGHT,
	E_BOXBUY_MAX
}
#endregion

#endregion

public enum ResourcesData_type : int
{
    /// <summary>
    /// Values are set explicitly, so reordering these members does not change them.
    /// </summary>
    AssetBundleRes = 0,
    normalRes = 1,
}

public enum EShowType : int
{
    Fill = 0,
    Center = 1,
}

#region LogUtils
/// <summary>
/// 日志等级
/// </summary>
public enum LogLevel : int
{
    /// <summary>
    /// Each level ORs its own bit with the next more severe level, and C# resolves these forward
    /// references. This gives error = 1, warning = 2|1 = 3, info = 4|3 = 7 and debug = 8|7 = 15, so
    /// each mask contains the bits of all more severe levels.
    /// </summary>
    debug = debug_level | info,
    info = info_level | warning,
    warning = warning_level | error,
    error = error_level,
    debug_level = 8,
    info_level = 4,
    warning_level = 2,
    error_level = 1,
}

#endregion

public enum MoviePlayMode
{
    /// <summary>
    /// Numbering starts at 1, so default(MoviePlayMode), which is 0, is not a named member.
    /// </summary>
    Normal = 1,     //正常 
    ChromaKey = 2,    //黑色背景
    SplitAlpha = 3    //配对视频
}

public enum MessageBoxType : byte
{
	/// <summary>
	/// E_BUTTON_TYPE_ONE is 1, which is what MsgManager passes for its single-button message boxes;
	/// E_BUTTON_MAX is 6.
	/// </summary>
	E_BUTTON_NONE,
	E_BUTTON_TYPE_ONE,  //确定
	E_BUTTON_TYPE_TWO,  //确定 和  取消
	E_MESSAGE_TYPE_SHOP, //商场道具购买
	E_MESSAGE_TYPE_GETREW, //队徽丢失补偿
    E_MESSAGE_TYPE_PROMPT,//徽沙
	E_BUTTON_MAX,
}
