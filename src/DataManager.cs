/*
 * Holds one loader per static configuration table and fills them from text files under
 * GameData/data. GetSingel creates the shared instance and reads the language pack at once.
 * LoadData then starts Init as a coroutine that builds the other loaders one per frame and
 * advances the static g_LoaderIndex, which IsLoadFinish and any progress display poll. Game code
 * reads each table through its itf property, which returns null until the matching step has run.
 * GetLanguage resolves text ids through the language pack loader.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 管理所有静态配置表的加载的类
/// </summary>
public class DataManager
{
    /// <summary>
    /// Shared instance, created on the first GetSingel call. LoadData starts Init on this object
    /// rather than on its own receiver, so GetSingel must have run first or that call throws
    /// NullReferenceException.
    /// </summary>
    private static DataManager g_Mgr = null;

    /// <summary>
    /// Loader fields start null. Each Init step assigns its field only while it is still null, so
    /// running Init again never rereads a file. A loader whose read failed stays assigned and is
    /// not retried.
    /// </summary>
    private PlayerCardsPropertyLoader m_PlayerCardsPropertyLoader = null;                        //  球员卡
    private EquipCardsPropertyLoader m_EquipCardsPropertyLoader = null;                          //  装备卡
    private BabyCardsPropertyLoader m_BabyCardsPropertyLoader = null;                            //  宝贝卡
    private TeamIconCardsPropertyLoader m_TeamIconCardsPropertyLoader = null;                    //  队牌卡
    private ItemCardsPropertyLoader m_ItemCardsPropertyLoader = null;                            //  道具卡
    private LineUpPropertyLoader m_LineUpPropertyLoader = null;                                  //  阵容
    private TacticsPropertyLoader m_TacticsPropertyLoader = null;                                //  战术配置表
    /// <summary>
    /// Filled by GetSingel instead of Init, so GetLanguage works before LoadData has been called.
    /// </summary>
    private LanguagePacksPropertLoader m_LanguagePacksPropertLoader = null;                      //  语言包
    /// <summary>
    /// Read from cards_exp.txt in Init, one step after m_AdvancedPropertyLoader reads
    /// evolution.txt.
    /// </summary>
    private CardsExpDataPropertyLoader m_CardsExpDataPropertyLoader = null;                      //  卡牌强化对照表
    private AdvancedPropertyLoader m_AdvancedPropertyLoader = null;                              //  卡牌进阶对照表
    private FootBallRoadPropertyLoader m_FootBallRoadPropertyLoader = null;                      //  足球之路
    private RoleExpDataPropertyLoader m_RoleExpDataPropertyLoader = null;                        //  角色经验
    private TourMatchPropertyLoader m_TourMatchPropertyLoader = null;                            //  巡回赛
    /// <summary>
    /// Read from badgegame_chip.txt and exposed as itfTeamSoiritMatchPropertyLoader.
    /// </summary>
    private TeamSpiritMatchPropertyLoader m_TeamSpiritMatchPropertyLoader = null;                //  队魂赛
    private ResultExpPropertyLoader m_ResultExpPropertyLoader = null;                            //  预览赢胜关卡加经验
    private SkillPropertLoader m_SkillPropertyLoader = null;                                     //  技能配置表
    private GameMallRechargePropertyLoader m_MallRechargePropertyLoader = null;                  //  商城充值
    private GameMallLuckDrawPropertyLoader m_MallLuckDrawPropertyLoader = null;                  //  商城抽奖
    private GameMallChestPropertyLoader m_MallChestPropertyLoader = null;                        //  商城宝箱
    private GameMallPackagePropertyLoader m_MallPackagePropertyLoader = null;                    //  商城礼包
    private GameMallPropPropertyLoader m_MallPropPropertyLoader = null;                          //  商城道具
    private GameMallHonorPropertyLoader m_MallHonorPropertyLoader = null;                        //  荣誉商城
    private GameMallAchievePropertyLoader m_MallAchievePropertyLoader = null;                    //  成就商城
    private RankActivityPropertyLoader m_RankActivityPropertyLoader = null;                      //  排行榜活动
    private LoginActivityPropertyLoader m_LoginActivityPropertyLoader = null;                    // 登陆活动
    private LevelActivityPropertyLoader m_itfLevelActivityPropertyLoader = null;                 //  等级活动
    private AdvanceActivityPropertyLoader m_itfAdvanceActivityPropertyLoader = null;             //  进阶活动
    private CollectActivityPropertyLoader m_itfCollectActivityPropertcyLoader = null;            //  收集活动
    private ExchangeActivityPropertyLoader m_itfExchangeActivityPropertcyLoader = null;          //  兑换活动
    private ShareActivityPropertyLoader m_itfShareActivityPropertyLoader = null;                 //  分享活动
    private ReturnActivityPropertyLoader m_itfReturnActivityPropertyLoader = null;               //  回归活动
    private BestLineUpPropertyLoader m_itfBestLineUpPropertyLoader = null;                       //  最佳阵容活动
    /// <summary>
    /// Read from GiftBag.txt and exposed as itfActivityAwardBagPropertcyLoader.
    /// </summary>
    private ActivityAwardBagPropertyLoader m_itfActivityAwardBagDataProperty = null;             //  活动礼包
    private CountRechargeActivityPropertyLoader m_itfCountRechargeActivityPropertyLoader = null; //  累计充值活动
    private ManagerLevelUpPropertyLoader m_itfManagerLevelUpPropertyLoader = null;               //  高级经理人
    private SkillCombinationPropertyLoader m_SkillCombinationPropertyLoader = null;              //  组合技配置表
    private CreateRolePropertLoader m_CreateRolePropertLoader = null;                            //  创建角色
    private NoviceGuidePropertyLoader m_NoviceGuidePropertyLoader = null;                        //  新手引导
    private MatchDuplicatePropertyLoader m_MatchDuplicatePropertyLoader = null;                  //  比赛副本
    private FootBallRoadRandEvenPropertLoader m_FootBallRoadRandEvenPropertLoader = null;        //  足球之路随机事件
    private HelpPropertyLoader m_HelpPropertyLoader = null;                                      //  帮助
    private GameRankPropertyLoader m_RankPropertyLoader = null;                                  //  排行榜
    private GameJumpDataPropertyLoader m_JumpPropertyLoader = null;                              //  跳转元素
    private AchievementPropertyLoader m_AchievementPropertyLoader = null;                        //成就配置
    /// <summary>
    /// Read from prop_chip.txt in the last step of Init.
    /// </summary>
    private CardDecomposeRulePropertyLoader m_CardDecomposeRulePropertyLoader = null;            //  卡牌分解规则

    /// <summary>
    /// Public, so extra instances can be made. They carry their own null loader fields but share
    /// g_LoaderIndex, and LoadData on any of them fills only the g_Mgr instance.
    /// </summary>
    public DataManager()
    {
    }

    /// <summary>
    /// Progress counter shared by every instance. LoadData sets it to 0, each Init step adds 1
    /// after waiting a frame, and Init's last line sets it to g_LoaderMax. Init has 43 steps, so
    /// during loading it climbs 1, 2, ... 43 and only that last line lifts it to 45. A progress
    /// ratio g_LoaderIndex / g_LoaderMax therefore tops out near 0.96 and then jumps to 1.
    /// </summary>
    public static int g_LoaderIndex = 0;
    /// <summary>
    /// Public and static, so any code can change the target. Init's closing assignment copies
    /// whatever value it holds, so IsLoadFinish still turns true at the end of Init.
    /// </summary>
    public static int g_LoaderMax = 45;
    /// <summary>
    /// 是否加载完成
    /// </summary>
    public bool IsLoadFinish()
    {
        // Tests equality against the static counter, so every instance gives the same answer. It
        // is false before LoadData (0 against 45) and through all 43 steps, and true only after
        // Init's final assignment. It turns false again once a later LoadData resets the counter.
        return g_LoaderIndex == g_LoaderMax;
    }

    /// <summary>
    /// 获取到核心对象 
    /// </summary>
    /// <returns></returns>
    public static DataManager GetSingel()
    {
        // The first call builds the instance and reads the language pack file synchronously before
        // returning. Every later call returns the same object and touches no files.
        if (g_Mgr == null)
        {
            // The constructor assigns nothing, so every loader on the new instance is null here.
            g_Mgr = new DataManager();

            //  比赛逻辑依赖于语言包先加载
            if (g_Mgr.itfLanguagePacksPropertLoader == null)
            {
                g_Mgr.itfLanguagePacksPropertLoader = new LanguagePacksPropertLoader();
                // A failed read is only logged. The loader stays assigned, so later calls never
                // retry it and GetLanguage queries that loader as it is.
                if (!g_Mgr.itfLanguagePacksPropertLoader.LoadProperty("GameData/data/languagepacks.txt"))
                {
                    NGUIDebug.Log("加载【语言包】数据失败！");
                }
            }
        }

        // Returns the shared instance even when the language pack read failed; the caller gets no
        // sign of that here.
        return g_Mgr;
    }


    /// <summary>
    /// Because Init yields before its first step, this returns before any table is read. Loading
    /// then proceeds across the following frames.
    /// </summary>
    public void LoadData()
    {
        // Resetting the counter lets IsLoadFinish report false again on a repeated call. Loaders
        // built by an earlier run are kept, so a repeat only walks the counter back up over 43
        // frames without reading files.
        g_LoaderIndex = 0;
        // The coroutine belongs to the object GameMainObj.GetSingel() returns. If that object's
        // GameObject is destroyed or deactivated, the coroutine stops and g_LoaderIndex stays
        // short of g_LoaderMax.
        GameMainObj.GetSingel().StartCoroutine(g_Mgr.Init());
    }

    /// <summary>
    /// Each itf property returns its field as stored, with no lazy loading. The value is null until
    /// the matching Init step has run, so callers that read tables before IsLoadFinish is true must
    /// allow for null.
    /// </summary>
    public PlayerCardsPropertyLoader itfPlayerCardsPropertyLoader
    {
        get { return m_PlayerCardsPropertyLoader; }
    }

    public EquipCardsPropertyLoader itfEquipCardsPropertyLoader
    {
        get { return m_EquipCardsPropertyLoader; }
    }

    public BabyCardsPropertyLoader itfBabyCardsPropertyLoader
    {
        get { return m_BabyCardsPropertyLoader; }
    }

    public TeamIconCardsPropertyLoader itfTeamIconCardsPropertyLoader
    {
        get { return m_TeamIconCardsPropertyLoader; }
    }

    public ItemCardsPropertyLoader itfItemCardsPropertyLoader
    {
        get { return m_ItemCardsPropertyLoader; }
    }

    public LineUpPropertyLoader itfLineUpPropertyLoader
    {
        get { return m_LineUpPropertyLoader; }
    }

    public TacticsPropertyLoader itfTacticsPropertyLoader
    {
        get { return m_TacticsPropertyLoader; }
    }

    public LanguagePacksPropertLoader itfLanguagePacksPropertLoader
    {
        get { return m_LanguagePacksPropertLoader; }
        // The only writable accessor, used by GetSingel. GetSingel checks this slot only while
        // creating the shared instance, so a value assigned here later replaces the pack
        // GetLanguage reads and is never reloaded.
        set { m_LanguagePacksPropertLoader = value; }
    }

    public CardsExpDataPropertyLoader itfCardsExpDataPropertyLoader
    {
        get { return m_CardsExpDataPropertyLoader; }
    }

    public AdvancedPropertyLoader itfAdvancedPropertyLoader
    {
        get { return m_AdvancedPropertyLoader; }
    }

    public FootBallRoadPropertyLoader itfFootBallRoadPropertyLoader
    {
        get { return m_FootBallRoadPropertyLoader; }
    }

    public RoleExpDataPropertyLoader itfRoleExpDataPropertyLoader
    {
        get { return m_RoleExpDataPropertyLoader; }
    }

    public TourMatchPropertyLoader itfTourMatchPropertyLoader
    {
        get { return m_TourMatchPropertyLoader; }
    }

    public TeamSpiritMatchPropertyLoader itfTeamSoiritMatchPropertyLoader
    {
        get { return m_TeamSpiritMatchPropertyLoader; }
    }

    public ResultExpPropertyLoader itfResultExpPropertyLoader
    {
        get { return m_ResultExpPropertyLoader; }
    }

    public SkillPropertLoader itfSkillPropertLoader
    {
        get { return m_SkillPropertyLoader; }
    }

    public GameMallRechargePropertyLoader itfMallRechargePropertLoader
    {
        get { return m_MallRechargePropertyLoader; }
    }

    public GameMallChestPropertyLoader itfMallChestPropertLoader
    {
        get { return m_MallChestPropertyLoader; }
    }

    public GameMallLuckDrawPropertyLoader itfMallLuckDrawPropertLoader
    {
        get { return m_MallLuckDrawPropertyLoader; }
    }

    public GameMallPackagePropertyLoader itfMallPackagePropertLoader
    {
        get { return m_MallPackagePropertyLoader; }
    }

    public GameMallPropPropertyLoader itfMallPropPropertLoader
    {
        get { return m_MallPropPropertyLoader; }
    }

    public GameMallHonorPropertyLoader itfMallHonorPropertLoader
    {
        get { return m_MallHonorPropertyLoader; }
    }

    public GameMallAchievePropertyLoader itfMallAchievePropertLoader
    {
        get { return m_MallAchievePropertyLoader; }
    }

    public RankActivityPropertyLoader itfRankActivityPropertyLoader
    {
        get { return m_RankActivityPropertyLoader; }
    }

    public LoginActivityPropertyLoader itfLoginActivityPropertyLoader
    {
        get { return m_LoginActivityPropertyLoader; }
    }

    /// <summary>
    /// Backed by m_itfLevelActivityPropertyLoader, filled from Level.txt at counter value 19.
    /// </summary>
    public LevelActivityPropertyLoader itfLevelActivityPropertyLoader
    {
        get { return m_itfLevelActivityPropertyLoader; }
    }

    public AdvanceActivityPropertyLoader itfAdvanceActivityPropertyLoader
    {
        get { return m_itfAdvanceActivityPropertyLoader; }
    }

    public CollectActivityPropertyLoader itfCollectActivityPropertcyLoader
    {
        get { return m_itfCollectActivityPropertcyLoader; }
    }

    public ExchangeActivityPropertyLoader itfExchangeActivityPropertcyLoader
    {
        get { return m_itfExchangeActivityPropertcyLoader; }
    }

    public ShareActivityPropertyLoader itfShareActivityPropertyLoader
    {
        get { return m_itfShareActivityPropertyLoader; }
    }

    public ReturnActivityPropertyLoader itfReturnActivityPropertyLoader
    {
        get { return m_itfReturnActivityPropertyLoader; }
    }

    public BestLineUpPropertyLoader itfBestLineUpPropertyLoader
    {
        get { return m_itfBestLineUpPropertyLoader; }
    }

    public ActivityAwardBagPropertyLoader itfActivityAwardBagPropertcyLoader
    {
        get { return m_itfActivityAwardBagDataProperty; }
    }

    public CountRechargeActivityPropertyLoader itfCountRechargeActivityPropertyLoader
    {
        get { return m_itfCountRechargeActivityPropertyLoader; }
    }

    /// <summary>
    /// Backed by the loader Init reads from ManagerLevelUp.txt at counter value 27.
    /// </summary>
    public ManagerLevelUpPropertyLoader itfManagerLevelUpPropertyLoader
    {
        get { return m_itfManagerLevelUpPropertyLoader; }
    }

    public SkillCombinationPropertyLoader itfSkillCombinationPropertyLoader
    {
        get { return m_SkillCombinationPropertyLoader; }
    }

    public CreateRolePropertLoader itfCreateRolePropertLoader
    {
        get { return m_CreateRolePropertLoader; }
    }

    public NoviceGuidePropertyLoader itfNoviceGuidePropertyLoader
    {
        get { return m_NoviceGuidePropertyLoader; }
    }

    public MatchDuplicatePropertyLoader itfMatchDuplicatePropertyLoader
    {
        get { return m_MatchDuplicatePropertyLoader; }
    }

    public FootBallRoadRandEvenPropertLoader itfFootBallRoadRandEvenPropertLoader
    {
        get { return m_FootBallRoadRandEvenPropertLoader; }
    }

    public HelpPropertyLoader itfHelpPropertyLoader
    {
        get { return m_HelpPropertyLoader; }
    }

    /// <summary>
    /// Backed by m_RankPropertyLoader, read from rank.txt at counter value 40. It is separate from
    /// itfRankActivityPropertyLoader, whose loader reads no file.
    /// </summary>
    public GameRankPropertyLoader itfRankPropertyLoader
    {
        get { return m_RankPropertyLoader; }
    }

    /// <summary>
    /// Read from UiJump.txt at counter value 41.
    /// </summary>
    public GameJumpDataPropertyLoader itfJumpPropertyLoader
    {
        get { return m_JumpPropertyLoader; }
    }

    public AchievementPropertyLoader itfAchievementPropertyLoader
    {
        get { return m_AchievementPropertyLoader; }
    }

    public CardDecomposeRulePropertyLoader itfCardDecomposeRulePropertyLoader
    {
        // Its field is filled in Init's last step, so this is the last table to turn non-null
        // during loading.
        get { return m_CardDecomposeRulePropertyLoader; }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <returns></returns>
    public IEnumerator Init()
    {
        // Each step yields one frame, then bumps the counter, then builds and loads its table
        // before the next yield. A Unity coroutine therefore spreads the reads over about one
        // table per frame, and between frames g_LoaderIndex equals the number of steps completed.
        yield return null;
        // Counter is 1 while the role experience table loads. A failed read in any step is only
        // logged; the step still counts and the sequence carries on to the next table.
        g_LoaderIndex++;

        // 角色经验对照
        if (m_RoleExpDataPropertyLoader == null)
        {
            // The field is assigned before LoadProperty runs, so it is non-null even after a
            // failed read and a later Init skips this table.
            m_RoleExpDataPropertyLoader = new RoleExpDataPropertyLoader();
            if (!m_RoleExpDataPropertyLoader.LoadProperty("GameData/data/role_exp.txt"))
            {
                NGUIDebug.Log("加载【角色经验对照】数据失败！");
            }
        }

        // Steps run strictly in source order, one per frame, so a table's counter value is its
        // position in this list: equipment is 2, baby cards 3, badge 4.
        yield return null;
        g_LoaderIndex++;

        // 加载装备卡牌
        if (m_EquipCardsPropertyLoader == null)
        {
            m_EquipCardsPropertyLoader = new EquipCardsPropertyLoader();
            if (!m_EquipCardsPropertyLoader.LoadProperty("GameData/data/equipment.txt"))
            {
                NGUIDebug.Log("加载【装备卡牌】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;

        // 宝贝卡牌
        if (m_BabyCardsPropertyLoader == null)
        {
            m_BabyCardsPropertyLoader = new BabyCardsPropertyLoader();
            if (!m_BabyCardsPropertyLoader.LoadProperty("GameData/data/baby.txt"))
            {
                NGUIDebug.Log("加载【宝贝卡牌】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;

        // 队徽数据
        if (m_TeamIconCardsPropertyLoader == null)
        {
            m_TeamIconCardsPropertyLoader = new TeamIconCardsPropertyLoader();
            if (!m_TeamIconCardsPropertyLoader.LoadProperty("GameData/data/badge.txt"))
            {
                NGUIDebug.Log("加载【队徽卡牌】数据失败！");
            }
        }
        
        // Counter 5 for lineup.txt; tactics.txt follows at 6 and tournament.txt at 7.
        yield return null;
        g_LoaderIndex++;

        // 阵容配置表
        if (m_LineUpPropertyLoader == null)
        {
            m_LineUpPropertyLoader = new LineUpPropertyLoader();
            if (!m_LineUpPropertyLoader.LoadProperty("GameData/data/lineup.txt"))
            {
                NGUIDebug.Log("加载【阵容】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;

        // 战术配置表
        if (m_TacticsPropertyLoader == null)
        {
            m_TacticsPropertyLoader = new TacticsPropertyLoader();
            if (!m_TacticsPropertyLoader.LoadProperty("GameData/data/tactics.txt"))
            {
                NGUIDebug.Log("加载【战术】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;

        // 巡回赛配置表
        if (m_TourMatchPropertyLoader == null)
        {
            m_TourMatchPropertyLoader = new TourMatchPropertyLoader();
            if (!m_TourMatchPropertyLoader.LoadProperty("GameData/data/tournament.txt"))
            {
                NGUIDebug.Log("加载【巡回赛】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;

        // 队魂赛配置表
        if (m_TeamSpiritMatchPropertyLoader == null)
        {
            m_TeamSpiritMatchPropertyLoader = new TeamSpiritMatchPropertyLoader();
            if (!m_TeamSpiritMatchPropertyLoader.LoadProperty("GameData/data/badgegame_chip.txt"))
            {
                NGUIDebug.Log("加载【队魂赛】数据失败！");
            }
        }

        yield return null;
        // Counter 9 for ability.txt; the combination table compose.txt is read much later, at 28.
        g_LoaderIndex++;
        
        // 技能配置表
        if (m_SkillPropertyLoader == null)
        {
            m_SkillPropertyLoader = new SkillPropertLoader();
            if (!m_SkillPropertyLoader.LoadProperty("GameData/data/ability.txt"))
            {
                NGUIDebug.Log("加载【技能】数据失败！");
            }
        }

        yield return null;
        // Counter reaches 10 for the luck-draw table. Chest, package and prop follow at 11, 12 and
        // 13, then the honor and achievement shops at 14 and 15.
        g_LoaderIndex++;
        
        // 商城抽奖配置表
        if (m_MallLuckDrawPropertyLoader == null)
        {
            m_MallLuckDrawPropertyLoader = new GameMallLuckDrawPropertyLoader();  
            if (!m_MallLuckDrawPropertyLoader.LoadProperty("GameData/data/LuckDraw.txt"))
            {
                NGUIDebug.Log("加载【商城抽奖】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;

        // 商城宝箱配置表
        if (m_MallChestPropertyLoader == null)
        {
            m_MallChestPropertyLoader = new GameMallChestPropertyLoader();
            if (!m_MallChestPropertyLoader.LoadProperty("GameData/data/Chest.txt"))
            {
                NGUIDebug.Log("加载【商城宝箱】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;

        // 商城礼包配置表
        if (m_MallPackagePropertyLoader == null)
        {
            m_MallPackagePropertyLoader = new GameMallPackagePropertyLoader();
            if (!m_MallPackagePropertyLoader.LoadProperty("GameData/data/Package.txt"))
            {
                NGUIDebug.Log("加载【商城礼包】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;

        // 商城道具配置表
        if (m_MallPropPropertyLoader == null)
        {
            m_MallPropPropertyLoader = new GameMallPropPropertyLoader();
            if (!m_MallPropPropertyLoader.LoadProperty("GameData/data/Prop.txt"))
            {
                NGUIDebug.Log("加载【商城道具】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;

        // 荣誉商城元素配置表
        if (m_MallHonorPropertyLoader == null)
        {
            m_MallHonorPropertyLoader = new GameMallHonorPropertyLoader();
            if (!m_MallHonorPropertyLoader.LoadProperty("GameData/data/Honor.txt"))
            {
                NGUIDebug.Log("加载【荣誉商城元素】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;

        // 成就商城元素配置表
        if (m_MallAchievePropertyLoader == null)
        {
            m_MallAchievePropertyLoader = new GameMallAchievePropertyLoader();
            if (!m_MallAchievePropertyLoader.LoadProperty("GameData/data/achieve_shop.txt"))
            {
                NGUIDebug.Log("加载【成就商城元素】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;
        
        // 排行榜活动配置表
        if (m_RankActivityPropertyLoader == null)
        {
            // This step only constructs the loader and reads no file, yet it still advances the
            // counter, so at value 16 no table data is loaded.
            m_RankActivityPropertyLoader = new RankActivityPropertyLoader();
        }

        yield return null;
        // Counter 17 for LoginActivity.txt, the first activity step here that reads a file.
        g_LoaderIndex++;

        // 登陆活动配置表
        if (m_LoginActivityPropertyLoader == null)
        {
            m_LoginActivityPropertyLoader = new LoginActivityPropertyLoader();
            if (!m_LoginActivityPropertyLoader.LoadProperty("GameData/data/LoginActivity.txt"))
            {
                NGUIDebug.Log("加载【登陆活动】数据失败！");
            }
        }

        yield return null;
        // Counter reaches 18 for the gift bag. The level, share, return, best line-up, advance,
        // collect and exchange activity tables follow at 19 through 25.
        g_LoaderIndex++;

        // 活动礼包配置表
        if (m_itfActivityAwardBagDataProperty == null)
        {
            m_itfActivityAwardBagDataProperty = new ActivityAwardBagPropertyLoader();
            if (!m_itfActivityAwardBagDataProperty.LoadProperty("GameData/data/GiftBag.txt"))
            {
                NGUIDebug.Log("加载【活动礼包】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;

        // 等级活动配置表
        if (m_itfLevelActivityPropertyLoader == null)
        {
            m_itfLevelActivityPropertyLoader = new LevelActivityPropertyLoader();
            if (!m_itfLevelActivityPropertyLoader.LoadProperty("GameData/data/Level.txt"))
            {
                NGUIDebug.Log("加载【等级活动】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;
        
        // 分享活动配置表
        if (m_itfShareActivityPropertyLoader == null)
        {
            m_itfShareActivityPropertyLoader = new ShareActivityPropertyLoader();
            if (!m_itfShareActivityPropertyLoader.LoadProperty("GameData/data/ShareActivity.txt"))
            {
                NGUIDebug.Log("加载【分享活动】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;

        // 回归活动配置表
        if (m_itfReturnActivityPropertyLoader == null)
        {
            m_itfReturnActivityPropertyLoader = new ReturnActivityPropertyLoader();
            if (!m_itfReturnActivityPropertyLoader.LoadProperty("GameData/data/ReturnActivity.txt"))
            {
                NGUIDebug.Log("加载【回归活动】数据失败！");
            }
        }
        
        yield return null;
        g_LoaderIndex++;

        // 最佳阵容活动配置表
        if (m_itfBestLineUpPropertyLoader == null)
        {
            m_itfBestLineUpPropertyLoader = new BestLineUpPropertyLoader();
            if (!m_itfBestLineUpPropertyLoader.LoadProperty("GameData/data/BestLineUp.txt"))
            {
                NGUIDebug.Log("加载【最佳阵容活动】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;

        // 进阶 活动配置表
        if (m_itfAdvanceActivityPropertyLoader == null)
        {
            m_itfAdvanceActivityPropertyLoader = new AdvanceActivityPropertyLoader();
            if (!m_itfAdvanceActivityPropertyLoader.LoadProperty("GameData/data/AdvanceActivity.txt"))
            {
                NGUIDebug.Log("加载【进阶活动】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;

        // 收集活动配置表
        if (m_itfCollectActivityPropertcyLoader == null)
        {
            m_itfCollectActivityPropertcyLoader = new CollectActivityPropertyLoader();
            if (!m_itfCollectActivityPropertcyLoader.LoadProperty("GameData/data/Collect.txt"))
            {
                NGUIDebug.Log("加载【收集活动】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;

        // 兑换活动配置表
        if (m_itfExchangeActivityPropertcyLoader == null)
        {
            m_itfExchangeActivityPropertcyLoader = new ExchangeActivityPropertyLoader();
            if (!m_itfExchangeActivityPropertcyLoader.LoadProperty("GameData/data/exchange_list.txt"))
            {
                NGUIDebug.Log("加载【兑换活动】数据失败！");
            }
        }
        
        yield return null;
        // Counter 26 for CountRecharge.txt; ManagerLevelUp.txt follows at 27.
        g_LoaderIndex++;

        // 累计充值活动配置表
        if (m_itfCountRechargeActivityPropertyLoader == null)
        {
            m_itfCountRechargeActivityPropertyLoader = new CountRechargeActivityPropertyLoader();
            if (!m_itfCountRechargeActivityPropertyLoader.LoadProperty("GameData/data/CountRecharge.txt"))
            {
                NGUIDebug.Log("加载【累计充值活动】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;

        // 高级经理人配置表
        if (m_itfManagerLevelUpPropertyLoader == null)
        {
            m_itfManagerLevelUpPropertyLoader = new ManagerLevelUpPropertyLoader();
            if (!m_itfManagerLevelUpPropertyLoader.LoadProperty("GameData/data/ManagerLevelUp.txt"))
            {
                NGUIDebug.Log("加载【累计充值活动】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;

        // 组合技能配置表
        if (m_SkillCombinationPropertyLoader == null)
        {
            m_SkillCombinationPropertyLoader = new SkillCombinationPropertyLoader();
            if (!m_SkillCombinationPropertyLoader.LoadProperty("GameData/data/compose.txt"))
            {
                NGUIDebug.Log("加载【组合技能】数据失败！");
            }
        }

        yield return null;
        // Counter 29 for CreateRole.txt. The football road events come at 30 and the novice guide
        // at 31.
        g_LoaderIndex++;

        // 创建角色配置表
        if (m_CreateRolePropertLoader == null)
        {
            m_CreateRolePropertLoader = new CreateRolePropertLoader();
            if (!m_CreateRolePropertLoader.LoadProperty("GameData/data/CreateRole.txt"))
            {
                NGUIDebug.Log("加载【创建角色】数据失败！");
            }
        }

        yield return null;
        // Counter 30 for football_event.txt; football_road.txt itself is read later, at 36.
        g_LoaderIndex++;

        // 足球之路随机事件配置表
        if (m_FootBallRoadRandEvenPropertLoader == null)
        {
            m_FootBallRoadRandEvenPropertLoader = new FootBallRoadRandEvenPropertLoader();
            if (!m_FootBallRoadRandEvenPropertLoader.LoadProperty("GameData/data/football_event.txt"))
            {
                NGUIDebug.Log("加载【足球之路随机事件配置】数据失败！");
            }
        }
        
        yield return null;
        g_LoaderIndex++;

        // 新手引导配置表
        if (m_NoviceGuidePropertyLoader == null)
        {
            m_NoviceGuidePropertyLoader = new NoviceGuidePropertyLoader();
            if (!m_NoviceGuidePropertyLoader.LoadProperty("GameData/data/noviceGuide.txt"))
            {
                NGUIDebug.Log("加载【新手引导配置】数据失败！");
            }
        }

        yield return null;
        // Counter 32 for result_exp.txt; fuben_info.txt follows at 33.
        g_LoaderIndex++;

        // 预览结果经验奖励配置表
        if (m_ResultExpPropertyLoader == null)
        {
            m_ResultExpPropertyLoader = new ResultExpPropertyLoader();
            if (!m_ResultExpPropertyLoader.LoadProperty("GameData/data/result_exp.txt"))
            {
                NGUIDebug.Log("加载【预览结果经验奖励】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;

        // 比赛副本配置表
        if (m_MatchDuplicatePropertyLoader == null)
        {
            m_MatchDuplicatePropertyLoader = new MatchDuplicatePropertyLoader();
            if (!m_MatchDuplicatePropertyLoader.LoadProperty("GameData/data/fuben_info.txt"))
            {
                NGUIDebug.Log("加载【比赛副本配置】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;

        // 卡牌进阶对照表
        if (m_AdvancedPropertyLoader == null)
        {
            m_AdvancedPropertyLoader = new AdvancedPropertyLoader();
            if (!m_AdvancedPropertyLoader.LoadProperty("GameData/data/evolution.txt"))
            {
                NGUIDebug.Log("加载【球员进阶】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;

        // 卡牌经验对照表
        if (m_CardsExpDataPropertyLoader == null)
        {
            m_CardsExpDataPropertyLoader = new CardsExpDataPropertyLoader();
            if (!m_CardsExpDataPropertyLoader.LoadProperty("GameData/data/cards_exp.txt"))
            {
                NGUIDebug.Log("加载【经验、强化对照】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;

        // 足球之路配置表
        if (m_FootBallRoadPropertyLoader == null)
        {
            m_FootBallRoadPropertyLoader = new FootBallRoadPropertyLoader();
            if (!m_FootBallRoadPropertyLoader.LoadProperty("GameData/data/football_road.txt"))
            {
                NGUIDebug.Log("加载【足球之路】数据失败！");
            }
        }

        yield return null;
        // Counter reaches 37 for the player card table, after the evolution table (34) and the
        // card experience table (35).
        g_LoaderIndex++;

        // 球员卡数据
        if (m_PlayerCardsPropertyLoader == null)
        {
            m_PlayerCardsPropertyLoader = new PlayerCardsPropertyLoader();
            if (!m_PlayerCardsPropertyLoader.LoadProperty("GameData/data/player.txt"))
            {
                NGUIDebug.Log("加载【球员卡牌】数据失败！");
            }
        }

        yield return null;
        // Counter reaches 38 while goods.txt loads; Help.txt follows at 39.
        g_LoaderIndex++;

        // 道具卡牌
        if (m_ItemCardsPropertyLoader == null)
        {
            m_ItemCardsPropertyLoader = new ItemCardsPropertyLoader();
            if (!m_ItemCardsPropertyLoader.LoadProperty("GameData/data/goods.txt"))
            {
                NGUIDebug.Log("加载【物品卡牌】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;

        // 帮助配置表
        if (m_HelpPropertyLoader == null)
        {
            m_HelpPropertyLoader = new HelpPropertyLoader();
            if (!m_HelpPropertyLoader.LoadProperty("GameData/data/Help.txt"))
            {
                NGUIDebug.Log("加载【帮助】数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;

        // 排行榜配置表
        if (m_RankPropertyLoader == null)
        {
            m_RankPropertyLoader = new GameRankPropertyLoader();
            if (!m_RankPropertyLoader.LoadProperty("GameData/data/rank.txt"))
            {
                NGUIDebug.Log("加载【排行榜】配置数据失败！");
            }
        }
        
        yield return null;
        // Counter reaches 41 here; the achievement and card decompose steps take 42 and 43.
        g_LoaderIndex++;
        // 跳转元素
        if (m_JumpPropertyLoader == null)
        {
            m_JumpPropertyLoader = new GameJumpDataPropertyLoader();
            if (!m_JumpPropertyLoader.LoadProperty("GameData/data/UiJump.txt"))
            {
                NGUIDebug.Log("加载【页面跳转】配置数据失败！");
            }
        }

        yield return null;
        // Counter 42 for achieve.txt; the achievement shop file achieve_shop.txt was already read
        // at 15.
        g_LoaderIndex++;

        // 成就配置
        if (m_AchievementPropertyLoader == null)
        {
            m_AchievementPropertyLoader = new AchievementPropertyLoader();
            if (!m_AchievementPropertyLoader.LoadProperty("GameData/data/achieve.txt"))
            {
                NGUIDebug.Log("加载【页面跳转】配置数据失败！");
            }
        }

        yield return null;
        g_LoaderIndex++;

        // 卡牌分解规则
        if (m_CardDecomposeRulePropertyLoader == null)
        {
            m_CardDecomposeRulePropertyLoader = new CardDecomposeRulePropertyLoader();
            if (!m_CardDecomposeRulePropertyLoader.LoadProperty("GameData/data/prop_chip.txt"))
            {
                NGUIDebug.Log("加载【卡牌分解规则】配置数据失败！");
            }
        }


        // Jumps the counter from 43 to g_LoaderMax (45) with no yield before it, in the same frame
        // as the card decompose read. This is the only point where IsLoadFinish turns true;
        // without it, loading never reports finished.
        g_LoaderIndex = g_LoaderMax;

    }


    /// <summary>
    /// 销毁
    /// </summary>
    public void Destory()
    {
    }


    /// <summary>
    /// Wraps the numeric id as "@{" + id + "}@", so 1024 becomes "@{1024}@" before the lookup. It
    /// goes through GetSingel, so the first lookup in a session also creates the manager and reads
    /// the language pack.
    /// </summary>
    public static string GetLanguage(uint uIndexId)
    {
        return GetSingel().itfLanguagePacksPropertLoader.GetString("@{" + uIndexId + "}@");
    }

    /// <summary>
    /// Passes the key unchanged, so a caller holding the wrapped form "@{1024}@" gets the same
    /// lookup as GetLanguage(1024u).
    /// </summary>
    public static string GetLanguage(string strIndexId)
    {
        return GetSingel().itfLanguagePacksPropertLoader.GetString(strIndexId);
    }
}
