/*
 * Runs the game's NGUI interface as a singleton that is created on first use. It loads a root
 * prefab, keeps it across scene loads, and treats the root's first child as the camera object
 * under which every panel prefab is instantiated, shown, hidden, faded out or destroyed. Panel
 * show, close and destroy changes are broadcast through the global event server. It also builds
 * card display objects by instantiating a prefab for each card type and filling its labels,
 * textures, star slider and background sprite from card properties. GetSingel must come first
 * because it runs Init, which builds the root, the GUI event server and the bookkeeping lists and
 * subscribes to the timer. OnTimer then purges the event server's dead pool and fires the delayed
 * show events that JumpToPanel queues.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Derives from ITimer so that TimerMgr can call OnTimer once Init has subscribed this instance
/// with an interval of 0.
/// </summary>
public class GuiMgr :  ITimer
{
    /** 界面管理器
     */

    //单件指针
    private static GuiMgr g_Mgr = null;

    ///GUI根UIROOT
    private GameObject m_UIRoot = null;
    ///GUI相机
    private GameObject m_Camera = null;

    ///隐藏的界面
    private List<GameObject> m_listHidePanel = null;

    //在角色界面隐藏的界面
    private List<GameObject> m_listHidePanelOnRolePanel = null;

    ///所有的基础窗口
    private List<BasePanel> m_listBasePanel = null;


    ///界面事件
    private EventServer m_eventSrv = null;

    //跳转属性
    private Property jumpPpt = null;

    //记录需要延迟发送的跳转界面事件
    private List<string[]> f_TagFireEventTime = null;

    /**界面绝对路径*/
    public static string strPath = "Prefab/GUI/Panel/";

    /**图片绝对路径*/
    public static string strAtLasPath = "Prefab/GUI/Atlas/";

    /**字体绝对路径*/
    public static string strFontPath = "Prefab/GUI/Fonts/";

    /**
     * 获取指针唯一实例
     * @param 无
     * @return 界面管理器
     */
    public static GuiMgr GetSingel()
    {
        // The instance is stored in g_Mgr before Init runs and is kept even if Init fails. In that
        // case later calls return a manager whose lists may still be null, which is why most
        // methods below check their list for null before using it.
        if(null == g_Mgr)
        {
            g_Mgr = new GuiMgr();
            g_Mgr.Init();
        }
        return g_Mgr;
    }

    /**
     * 获得界面事件服务器
     * @param 无
     * @return 界面事件服务器
     */
    public EventServer eventSrv { get { return m_eventSrv; } }

    /**
     * 初始化UIROOT对象
     * @return 初始化成功失败状态
     */
    private bool InitRoot()
    {
        // Does its work only once. After the root exists, every later call returns true without
        // loading anything.
        if (null == m_UIRoot)
        {
            // The root prefab is loaded by name from the panel folder through Resources.Load. A
            // missing prefab is logged and makes Init stop early.
            GameObject objRoot = Resources.Load(strPath + "UI Root (2D)") as GameObject;
            if(null == objRoot)
            {
                NGUIDebug.Log(strPath + "UI Root (2D) Erro!");
                return false;
            }

            // Instantiate works on the loaded asset, so the live root is a new object whose name
            // would otherwise end in "(Clone)". The next lines reset that name.
            m_UIRoot = GameObject.Instantiate(objRoot) as GameObject;
            if (null == m_UIRoot)
            {
                NGUIDebug.Log("GUI Root Instantiate Erro!");
                return false;
            }
            //规范对象名,不然出问题
            m_UIRoot.name = "UI Root (2D)";
            // The root starts inactive. ShowPanelObj and CreatePanelObj activate it on first use,
            // and DestoryAllPanelObj deactivates it again.
            m_UIRoot.SetActive(false);

            // The root's first child is taken as the camera object. CreatePanelObj parents every
            // panel under it, and the hide, jump and destroy-all loops walk only its direct
            // children.
            m_Camera = m_UIRoot.transform.GetChild(0).gameObject;
            if (null == m_Camera)
            {
                NGUIDebug.Log("GUI Root Camera Instantiate Erro!");
                return false;
            }

            //创建事件服务器
            if (null == m_eventSrv)
            {
                // The GUI event server is built only once and initialised with the eGuiEvent enum
                // type. Destory later removes its subscribers but keeps the server object.
                m_eventSrv = new EventServer();
                m_eventSrv.Init(typeof(eGuiEvent));
            }

            // Marks the root so Unity does not destroy it on scene loads, and with it every panel
            // parented beneath it. Panels persist until they are destroyed through this manager.
            GameObject.DontDestroyOnLoad(m_UIRoot);
        }
        return true;
    }

    /**
     * 设置货币类型的图片
     * @param sprite 图片对象
     * @param consType 类型
     * @return 无
     */
    public void SetCurrencyIconByConsType(ref UISprite sprite, int consType)
    {
        // Only types 1 through 4 change the sprite. A null sprite, zero, negative or larger values
        // return at once and leave the current sprite name in place.
        if (null == sprite || consType <= 0 || consType > 4)
            return;

        // Each accepted type maps to one fixed sprite name, which must exist in whatever atlas the
        // sprite already uses.
        switch (consType)
        {
            case 1:
                sprite.spriteName = "zhu_jinqian";
                break;
            case 2:
                sprite.spriteName = "zhu_daibi";
                break;
            case 3:
                sprite.spriteName = "tiant_rongyd";
                break;
            case 4:
                sprite.spriteName = "chengj_icon";
                break;
            default:
                sprite.spriteName = "zhu_jinqian";
                break;
        }

    }

    /**
     * 初始化函数
     * @return 无
     */
    private void Init()
    {
        // If the root cannot be built, Init returns before creating the lists or subscribing to
        // the timer. OnTimer then never runs, and the list-based methods see null lists and do
        // nothing.
        if (!InitRoot())
        {
            return;
        }
        //初始隐藏面板链表
        if (null == m_listHidePanel)
        {
            // Each list is created only when it is still null, so a repeated Init keeps the
            // existing contents.
            m_listHidePanel = new List<GameObject>();
        }

        //初始在角色界面隐藏面板链表
        if (null == m_listHidePanelOnRolePanel)
        {
            m_listHidePanelOnRolePanel = new List<GameObject>();
        }

        //初始基础窗口链表
        if (null == m_listBasePanel)
        {
            m_listBasePanel = new List<BasePanel>();
        }

        //激活链表
        if (null == f_TagFireEventTime)
        {
            // Holds {time text, panel name} pairs. JumpToPanel appends them and OnTimer consumes
            // them from the front.
            f_TagFireEventTime = new List<string[]>();
        }


        //激活帧(GUI最小需1帧)
        TimerMgr.GetSingel().SubscribeTimer(this, 0);
    }


    
    /// <summary>
    /// Called by TimerMgr after Init subscribes this instance. It first lets the GUI event server
    /// purge its dead pool, then releases at most one delayed show event per call.
    /// </summary>
    public override void OnTimer(float fdeltaTime)
    {
        if (null != m_eventSrv)
        {
            m_eventSrv.UpdateDeadPool();
        }

        //延迟发送跳转界面事件
        if (null != f_TagFireEventTime && f_TagFireEventTime.Count > 0)
        {
            // Only the oldest entry is examined, so queued jumps are released in the order
            // JumpToPanel added them, at most one per tick, even if several are already due.
            string[] t_Time = f_TagFireEventTime[0]; 
            // Index 0 holds Time.realtimeSinceStartup as text and index 1 the panel name, both
            // written by JumpToPanel.
            float t_f = float.Parse(t_Time[0]);
            // For example, an entry queued at 12.5 seconds fires on the first tick at or after
            // 12.8 seconds. Earlier ticks leave it at the front, which also holds back every entry
            // behind it.
            if ((Time.realtimeSinceStartup - t_f) >= 0.3f)
            {
                tagGlobalPanelEvent tagToOpen = new tagGlobalPanelEvent();
                tagToOpen.strPanelName = t_Time[1];
                // JumpToPanel's ShowPanelObj call has already fired one GLOBAL_EVENT_PANEL_SHOW
                // for this panel. This fires another with the same name about 0.3 seconds later,
                // on the global event server rather than the GUI one.
                Global.GetSingel().eventSrv.FireEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_SHOW, tagToOpen);
                f_TagFireEventTime.RemoveAt(0);
            }
        }
    }

    /**
     * 获取对象是否显示
     * @param strAnchorName 对象名
     * @return true显示非法false隐藏
     */
    public bool IsVisable(string strAnchorName)
    {
        // The name is looked up anywhere below the root. activeSelf ignores the parents' state, so
        // a panel can report true while the root itself is inactive.
        GameObject objDest = GetPanelObj(strAnchorName);
        if (null != objDest)
        {
            return objDest.activeSelf;
        }
        // A missing panel, or a root that was never built, counts as not visible.
        return false;
    }


    /**
     * 创建卡牌实体
     * @param eType 卡牌类型
     * @param nSid 卡牌模板ID
     * @return 卡牌标题对象
     */
    public GameObject CreateCardEntity(eCardsType eType, int nSid)
    {
        // Builds a virtual card from the type and template id and hands it to the Cards overload.
        // If no card can be built, null is returned and nothing is instantiated.
        Cards desCard = CardsManager.CreateVirtualCards(eType, (uint)nSid);
        if (desCard != null)
        {
            return CreateCardEntity(desCard);
        }
        return null;
    }

    /**
     * 创建球员卡牌实体
     * @param uSid 球员ID
     * @param nLevel 球员等级
     * @param nMaxLevel 球员最大等级
     * @param nAbilityval 球员能力值
     * @return 卡牌实体对象
     */
    public GameObject CreatePlayerCardEntity(uint uSid, int nLevel, int nMaxLevel,int nAbilityval)
    {
        // Same path as the template overload, but the virtual player card carries the given level,
        // maximum level and ability value, so the built entity shows those instead of template
        // values.
        Cards desCard = CardsManager.CreateVirtualPlayerCards(uSid, nLevel, nMaxLevel, nAbilityval);
        if (desCard != null)
        {
            return CreateCardEntity(desCard);
        }
        return null;
    }

    /**
     * 创建卡牌实体
     * @param card 卡牌指针
     * @return 卡牌标题对象
     */
    public GameObject CreateCardEntity(Cards card)
    {
        //非法卡牌指针模板
        if (null == card)
        {
            // A null card yields null before any prefab is loaded.
            return null;
        }

        GameObject objPrefab = null;
        GameObject objEntity = null;

        //卡牌类型
        eCardsType eType = (eCardsType)(byte)card.itfBaseProperty.ToInt((uint)eCardsBaseProperty.CardsType);

        // The GUID and type labels are filled after the switch for every handled card type. They
        // stay null for any other type, and that makes the method return null at the end.
        UILabel uiLabelGUID = null;
        UILabel uiLabelType = null;

        //根据不同类型构建界面UI元素
        switch (eType)
        {
            // Every case follows the same order: cast the card, load the prefab for its type,
            // instantiate it, look up its child components by name, return null if a required one
            // is missing, then fill names, pictures, star slider, extra text and background.
            case eCardsType.E_CARDS_PLAYER:     //球员卡牌
                {
                    //获取卡牌指针
                    PlayerCards playerCard = (PlayerCards)card;

                    // Each card type has its own prefab in the panel folder. objPrefab first holds
                    // the loaded asset and is later overwritten with the filled instance, which is
                    // what the method returns.
                    objPrefab = Resources.Load(strPath + "CardPlayerEntity") as GameObject;
                    //加载预设失败
                    if (null == objPrefab || null == playerCard)
                    {
                        return null;
                    }

                    // The instance is not parented under the root or the camera. Where it goes is
                    // up to the caller.
                    objEntity = GameObject.Instantiate(objPrefab) as GameObject;
                    if (null == objEntity)
                    {
                        return null;
                    }
                    // Forces the instance active, whatever active state the prefab was saved with.
                    objEntity.SetActive(true);


                    //获取各种需要设置的UI,目前只有4个整数力量，速度，技术，防守
                    UILabel uiLabelCardName = GetComponentOnParent<UILabel>(objEntity, "LabelCardName");

                    // GetComponentOnParent searches below the entity by child name, so the
                    // prefab's child objects must carry exactly these names for the lookups to
                    // succeed.
                    UILabel uiLabelDes = GetComponentOnParent<UILabel>(objEntity, "LabelEntityProperty");
                    UITexture uiSpCardPicture = GetComponentOnParent<UITexture>(objEntity, "SpriteCardPicture");
                    UISprite uiSpJob = GetComponentOnParent<UISprite>(objEntity, "SpriteJob");
                    UILabel uiLabelJob = GetComponentOnParent<UILabel>(objEntity, "LabelJob");
                    // This slider is set below to STAR_LEVEL divided by 5. For example, 3 stars
                    // give 0.6 and 5 stars fill the bar. The other card types use the same
                    // formula.
                    UISlider uiProStarLevel = GetComponentOnParent<UISlider>(objEntity, "Progress BarStarLevel");
                    // The background sprite is chosen by SetPlayerCardsStarLevelBg further down
                    // from SPECIAL_STAR and STAR_LEVEL.
                    UISprite uiSpEntityBg = GetComponentOnParent<UISprite>(objEntity, "SpriteEntityBackground");

                    //所属球队
                    UILabel uiBelongTeam = GetComponentOnParent<UILabel>(objEntity, "LabelOwenTeam");
                    UILabel uiLevel = GetComponentOnParent<UILabel>(objEntity, "LabelLevl");
                    uiLabelGUID = GetComponentOnParent<UILabel>(objEntity, "LabelGUID");
                    uiLabelType = GetComponentOnParent<UILabel>(objEntity, "LabelType");

                    //获取组件找不到返回
                    if (null == uiLabelCardName ||
                         null == uiBelongTeam ||
                        null == uiLabelDes ||
                        null == uiSpCardPicture ||
                        null == uiSpJob ||
                        null == uiLabelJob ||
                        null == uiProStarLevel ||
                        null == uiSpEntityBg || 
                        null == uiLabelType)
                    {
                        // If any component in this list is missing, the method returns null
                        // without filling the card.
                        return null;
                    }

                    //设置名字
                    uiLabelCardName.text = playerCard.itfDataProperty.ToString((uint)ePlayerCardsDataProperty.NAME);

                    // The club name comes from the card's CLUB data property and is shown as plain
                    // text.
                    uiBelongTeam.text = playerCard.itfDataProperty.ToString((uint)ePlayerCardsDataProperty.CLUB);

                    //设置属性
                    uiLabelDes.text = playerCard.GetAbilityVal(ePlayerCardsSmallStations.NONE).ToString();
                    // Player cards show the level with an upper-case "LV." prefix. The baby, team
                    // icon and equipment cases below use "lv.".
                    uiLevel.text = "LV." + playerCard.GetLevel().ToString();

                    
                    //设置卡牌图片
                    SetPlayerHalfTexture(ref uiSpCardPicture, playerCard.itfDataProperty.ToString((uint)ePlayerCardsDataProperty.PIC));
                    //职业
                    ePlayerCardsBigStations ePos = (ePlayerCardsBigStations)playerCard.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.GOOD_LOC);
                    // The GOOD_LOC data property picks both a text token for the job label and a
                    // sprite named cardtype1 to cardtype4. Any other value leaves the prefab's
                    // label and sprite as they were.
                    switch (ePos)
                    {
                        case ePlayerCardsBigStations.FORWARD:
                            uiLabelJob.text = "@{996}@";
                            uiSpJob.spriteName = "cardtype1";

                            break;
                        case ePlayerCardsBigStations.MIDFIELDER:
                            uiLabelJob.text = "@{997}@";
                            uiSpJob.spriteName = "cardtype2";
                            break;
                        case ePlayerCardsBigStations.BACKCOURT:
                            uiLabelJob.text = "@{998}@";
                            uiSpJob.spriteName = "cardtype3";
                            break;
                        case ePlayerCardsBigStations.GOALKEEPER:
                            uiLabelJob.text = "@{999}@";
                            uiSpJob.spriteName = "cardtype4";
                            break;
                        default:
                            break;
                    }
                    //星级
                    uiProStarLevel.sliderValue = playerCard.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.STAR_LEVEL) * 1.0f / 5.0f;
                    //设置卡牌底图
                    SetPlayerCardsStarLevelBg(ref uiSpEntityBg, ref card);

                    //设置实例对象
                    objPrefab = objEntity;
                }
                // Leaving the player case, objPrefab already refers to the filled instance.
                break;
            // Baby cards show level, name, half-body picture, star bar, percentage bonuses and a
            // background chosen by star level.
            case eCardsType.E_CARDS_BABY:       //球童卡牌
                {
                    //获取卡牌指针
                    BabyCards babyCard = (BabyCards)card;
                    //加载预设
                    objPrefab = Resources.Load(strPath + "CardBabyEntity") as GameObject;
                    //加载预设失败
                    if (null == objPrefab || null == babyCard)
                    {
                        // Returns null when either the prefab or the cast card is missing.
                        return null;
                    }

                    objEntity = GameObject.Instantiate(objPrefab) as GameObject;
                    if (null == objEntity)
                    {
                        return null;
                    }
                    objEntity.SetActive(true);


                    //获取各种需要设置的UI
                    UILabel uiLabelCardName = GetComponentOnParent<UILabel>(objEntity, "LabelCardName");
                    UITexture uiSpCardPicture = GetComponentOnParent<UITexture>(objEntity, "SpriteCardPicture");
                    UISlider uiProStarLevel = GetComponentOnParent<UISlider>(objEntity, "Progress BarStarLevel");
                    // Baby cards write their bonus lines into the LabelExtraDes child.
                    UILabel uiLabelDes = GetComponentOnParent<UILabel>(objEntity, "LabelExtraDes");
                    UISprite uiSpEntityBg = GetComponentOnParent<UISprite>(objEntity, "SpriteEntityBackground");
                    uiLabelGUID = GetComponentOnParent<UILabel>(objEntity, "LabelGUID");
                    uiLabelType = GetComponentOnParent<UILabel>(objEntity, "LabelType");
                    // The level label is read here and written with the "lv." prefix below.
                    UILabel uiLabelLevel = GetComponentOnParent<UILabel>(objEntity, "LabelLevl");

                    //获取组件找不到返回
                    if (null == uiLabelCardName ||
                        null == uiSpCardPicture ||
                        null == uiProStarLevel ||
                        null == uiLabelDes ||
                        null == uiSpEntityBg)
                    {
                        // A missing name, picture, slider, description or background component
                        // stops the build and returns null.
                        return null;
                    }

                    //设置名字
                    uiLabelLevel.text = "lv." + babyCard.GetLevel().ToString();

                    uiLabelCardName.text = babyCard.itfDataProperty.ToString((uint)eBabyCardsDataProperty.NAME);
                    //设置头像图片
                    SetBabyHalfTexture(ref uiSpCardPicture, babyCard.itfDataProperty.ToString((uint)eBabyCardsDataProperty.PIC));
                    //设置星级条数
                    uiProStarLevel.sliderValue = babyCard.itfDataProperty.ToInt((uint)eBabyCardsDataProperty.STAR_LEVEL) * 1.0f / 5.0f;

                    //设置属性
                    List<tagCradsDataPropertEffectAddtion> arrData;
                    // Fills arrData with the card's data-property bonuses. When it comes back
                    // null, the description label keeps whatever text the prefab holds.
                    babyCard.GetArryDataPropertVal(out arrData);
                    if (arrData != null)
                    {
                        // Each bonus whose index is POWER, ENERGY, EXP or MONEY appends a token, a
                        // space and the value with a percent sign to the existing text. For
                        // example, POWER with fVal 5 appends "@{838}@ 5% ". Other indexes add
                        // nothing.
                        foreach (tagCradsDataPropertEffectAddtion var in arrData)
                        {
                            // The value is formatted with float.ToString, so 5 becomes "5" and 2.5
                            // becomes "2.5" under the current culture, followed by a percent sign
                            // and a trailing space.
                            string strValue = var.fVal.ToString() + @"% ";
                            switch (var.uIndex)
                            {
                                case (uint)eBabyCardsDataProperty.POWER:
                                    uiLabelDes.text = uiLabelDes.text + @"@{838}@ " + strValue;
                                    break;
                                case (uint)eBabyCardsDataProperty.ENERGY:
                                    uiLabelDes.text = uiLabelDes.text + @"@{839}@ " + strValue;
                                    break;
                                case (uint)eBabyCardsDataProperty.EXP:
                                    uiLabelDes.text = uiLabelDes.text + @"@{840}@ " + strValue;
                                    break;
                                case (uint)eBabyCardsDataProperty.MONEY:
                                    uiLabelDes.text = uiLabelDes.text + @"@{841}@ " + strValue;
                                    break;
                            }
                           
                      
                        }
                    }
                    //设置卡牌底图
                    int nBg = babyCard.itfDataProperty.ToInt((uint)eBabyCardsDataProperty.STAR_LEVEL);

                    // The background sprite name is "ka_" plus the star level. For example, 4
                    // stars give ka_4.
                    uiSpEntityBg.spriteName = ("ka_" + nBg.ToString());
                    //设置实例对象
                    objPrefab = objEntity;
                }
                break;
            // Team icon cards follow the baby layout but use two extra labels, and their picture
            // goes through SetTeamIconTexture.
            case eCardsType.E_CARDS_TEAMICON:       //球队形象卡牌
                {
                    //获取卡牌指针
                    TeamIconCards iconCard = (TeamIconCards)card;
                    //加载预设
                    objPrefab = Resources.Load(strPath + "CardTeamIconEntity") as GameObject;
                    //加载预设失败
                    if (null == objPrefab || null == iconCard)
                    {
                        // Returns null when either the prefab or the cast card is missing.
                        return null;
                    }

                    objEntity = GameObject.Instantiate(objPrefab) as GameObject;
                    if (null == objEntity)
                    {
                        return null;
                    }
                    objEntity.SetActive(true);


                    //获取需要设置的UI
                    UILabel uiLabelCardName = GetComponentOnParent<UILabel>(objEntity, "LabelCardName");
                    UITexture uiSpCardPicture = GetComponentOnParent<UITexture>(objEntity, "SpriteCardPicture");
                    UISlider uiProStarLevel = GetComponentOnParent<UISlider>(objEntity, "Progress BarStarLevel");
                    // Both extra labels must exist for the build to continue, but only LabelExtra1
                    // receives text below.
                    UILabel uiLabelDes = GetComponentOnParent<UILabel>(objEntity, "LabelExtra1");
                    UILabel uiLabelDes2 = GetComponentOnParent<UILabel>(objEntity, "LabelExtra2");
                    UISprite uiSpEntityBg = GetComponentOnParent<UISprite>(objEntity, "SpriteEntityBackground");
                    UILabel uiLabelLevel = GetComponentOnParent<UILabel>(objEntity, "LabelLevl");
                    uiLabelGUID = GetComponentOnParent<UILabel>(objEntity, "LabelGUID");
                    uiLabelType = GetComponentOnParent<UILabel>(objEntity, "LabelType");

                    //获取组件找不到返回
                    if (null == uiLabelCardName ||
                        null == uiSpCardPicture ||
                        null == uiProStarLevel ||
                        null == uiLabelDes ||
                        null == uiLabelDes2 ||            
                        null == uiSpEntityBg)
                    {
                        // Any missing required component returns null before the card is filled.
                        return null;
                    }


                    //设置名字
                    uiLabelLevel.text = "lv." + iconCard.GetLevel().ToString();

                    uiLabelCardName.text = iconCard.itfDataProperty.ToString((uint)eTeamIconDataProperty.NAME);

                    //设置卡牌图片
                    SetTeamIconTexture(ref uiSpCardPicture, iconCard.itfDataProperty.ToString((uint)eTeamIconDataProperty.PIC));
                    //设置星级条数
                    uiProStarLevel.sliderValue = iconCard.itfDataProperty.ToInt((uint)eTeamIconDataProperty.STAR_LEVEL) * 1.0f / 5.0f;

                    //设置属性
                    List<tagCradsDataPropertEffectAddtion> arrData;
                    // Bonuses for team icon cards come as entries with a display name and a value.
                    iconCard.GetArryDataPropertVal(out arrData);
                    if (arrData != null)
                    {
                        // Entries are joined with two spaces, each shown as name, "+", value and
                        // "%". Starting from an empty label, bonuses A=5 and B=3 read "A+5%
                        // B+3%". If the prefab already holds text, the first entry is separated
                        // from it the same way.
                        foreach (tagCradsDataPropertEffectAddtion var in arrData)
                        {
                            if (!string.IsNullOrEmpty(uiLabelDes.text))
                            {
                                uiLabelDes.text += @"  ";
                            }
                            uiLabelDes.text = uiLabelDes.text + var.strName + @"+" + (var.fVal).ToString() + @"%";
                        }
                    }
                    //设置卡牌底图
                    int nBg = iconCard.itfDataProperty.ToInt((uint)eTeamIconDataProperty.STAR_LEVEL);

                    // The background follows the same "ka_" plus star level rule as baby cards.
                    uiSpEntityBg.spriteName = ("ka_" + nBg.ToString());
                    //设置实例对象
                    objPrefab = objEntity;
                }
                break;
            // Equipment cards use the same layout as team icon cards, with the picture loaded from
            // the equipment texture folder.
            case eCardsType.E_CARDS_EQUIP:       //装备卡牌
                {
                    //获取卡牌指针
                    EquipCards equpCard = (EquipCards)card;
                    //加载预设
                    objPrefab = Resources.Load(strPath + "CardEqumentEntity") as GameObject;
                    //加载预设失败
                    if (null == objPrefab || null == equpCard)
                    {
                        // Returns null when either the prefab or the cast card is missing.
                        return null;
                    }

                    objEntity = GameObject.Instantiate(objPrefab) as GameObject;
                    if (null == objEntity)
                    {
                        return null;
                    }
                    objEntity.SetActive(true);


                    //获取需要设置的UI
                    UILabel uiLabelCardName = GetComponentOnParent<UILabel>(objEntity, "LabelCardName");
                    UITexture uiSpCardPicture = GetComponentOnParent<UITexture>(objEntity, "SpriteCardPicture");
                    UISlider uiProStarLevel = GetComponentOnParent<UISlider>(objEntity, "Progress BarStarLevel");
                    // As with team icons, both extra labels are required, but only LabelExtra1 is
                    // written.
                    UILabel uiLabelDes = GetComponentOnParent<UILabel>(objEntity, "LabelExtra1");
                    UILabel uiLabelDes2 = GetComponentOnParent<UILabel>(objEntity, "LabelExtra2");
                    UISprite uiSpEntityBg = GetComponentOnParent<UISprite>(objEntity, "SpriteEntityBackground");
                    UILabel uiLabelLevel = GetComponentOnParent<UILabel>(objEntity, "LabelLevl");

                    uiLabelGUID = GetComponentOnParent<UILabel>(objEntity, "LabelGUID");
                    uiLabelType = GetComponentOnParent<UILabel>(objEntity, "LabelType");
                    //获取组件找不到返回
                    if (null == uiLabelCardName ||
                        null == uiSpCardPicture ||
                        null == uiProStarLevel ||
                        null == uiLabelDes ||
                        null == uiLabelDes2 ||
                        null == uiSpEntityBg)
                    {
                        return null;
                    }


                    // The level text uses the lower-case "lv." prefix, like the baby and team icon
                    // cases.
                    uiLabelLevel.text = "lv." + equpCard.GetLevel().ToString();

                    //设置名字
                    uiLabelCardName.text = equpCard.itfDataProperty.ToString((uint)eEquipCardsDataProperty.NAME);

                    //设置卡牌图片
                    SetEquipTexture(ref uiSpCardPicture, equpCard.itfDataProperty.ToString((uint)eEquipCardsDataProperty.PIC));
                    //设置星级条数
                    uiProStarLevel.sliderValue = equpCard.itfDataProperty.ToInt((uint)eEquipCardsDataProperty.STAR_LEVEL) * 1.0f / 5.0f;

                    //设置属性
                    List<tagCradsDataPropertEffectAddtion> arrData;
                    // Bonus entries for equipment come from the same data-property list call as
                    // the other card types.
                    equpCard.GetArryDataPropertVal(out arrData);
                    if (arrData != null)
                    {
                        // Joined like team icon bonuses but with no percent sign. For example, A=5
                        // and B=3 give "A+5  B+3".
                        foreach (tagCradsDataPropertEffectAddtion var in arrData)
                        {
                            if (!string.IsNullOrEmpty(uiLabelDes.text))
                            {
                                uiLabelDes.text += @"  ";
                            }
                            uiLabelDes.text = uiLabelDes.text + var.strName + @"+" + (var.fVal).ToString();
                        }
                    }
                    //设置卡牌底图
                    int nBg = equpCard.itfDataProperty.ToInt((uint)eEquipCardsDataProperty.STAR_LEVEL);

                    // The background is "ka_" plus the equipment's star level.
                    uiSpEntityBg.spriteName = ("ka_" + nBg.ToString());
                    //设置实例对象
                    objPrefab = objEntity;
                }
                break;
            // Item cards have no level label and show the INFO text as their description instead
            // of bonus lines.
            case eCardsType.E_CARDS_ITEM:       //道具卡牌
                {
                    //获取卡牌指针
                    ItemCards itemCard = (ItemCards)card;
                    //加载预设
                    objPrefab = Resources.Load(strPath + "CardPropEntity") as GameObject;
                    //加载预设失败
                    if (null == objPrefab || null == itemCard)
                    {
                        return null;
                    }

                    objEntity = GameObject.Instantiate(objPrefab) as GameObject;
                    if (null == objEntity)
                    {
                        return null;
                    }
                    objEntity.SetActive(true);

                    //获取需要设置的UI
                    UILabel uiLabelCardName = GetComponentOnParent<UILabel>(objEntity, "LabelCardName");
                    UITexture uiSpCardPicture = GetComponentOnParent<UITexture>(objEntity, "SpriteCardPicture");
                    UISlider uiProStarLevel = GetComponentOnParent<UISlider>(objEntity, "Progress BarStarLevel");
                    // Items put their INFO description into LabelExtraDes.
                    UILabel uiLabelDes = GetComponentOnParent<UILabel>(objEntity, "LabelExtraDes");
                    UISprite uiSpEntityBg = GetComponentOnParent<UISprite>(objEntity, "SpriteEntityBackground");

                    uiLabelGUID = GetComponentOnParent<UILabel>(objEntity, "LabelGUID");
                    uiLabelType = GetComponentOnParent<UILabel>(objEntity, "LabelType");

                    //获取组件找不到返回
                    if (null == uiLabelCardName ||
                        null == uiSpCardPicture ||
                        null == uiProStarLevel ||
                        null == uiLabelDes || 
                        null == uiSpEntityBg)
                    {
                        return null;
                    }


                    //设置名字
                    uiLabelCardName.text = itemCard.itfDataProperty.ToString((uint)eItemDataProperty.NAME);

                    //设置图片
                    SetPropTexture(ref uiSpCardPicture, itemCard.itfDataProperty.ToString((uint)eItemDataProperty.PIC));

                    //设置星级条数
                    uiProStarLevel.sliderValue = itemCard.itfDataProperty.ToInt((uint)eItemDataProperty.STAR_LEVEL) * 1.0f / 5.0f;

                    //设置描述
                    uiLabelDes.text = itemCard.itfDataProperty.ToString((uint)eItemDataProperty.INFO);

                    // An item with star level 0 still gets the ka_1 background. Other levels map
                    // to ka_N as for the other types. Note that the slider above uses the raw
                    // value, so a 0-star item shows an empty bar on a ka_1 background.
                    int nBg = itemCard.itfDataProperty.ToInt((uint)eItemDataProperty.STAR_LEVEL);
                    if (nBg == 0)
                    {
                        nBg = 1;
                    }

                    uiSpEntityBg.spriteName = ("ka_" + nBg.ToString());
                    //设置实例对象
                    objPrefab = objEntity;
                }
                break;
            // An unhandled card type creates nothing and falls through to the null return below,
            // because its GUID and type labels were never found.
            default:
                break;

        }

        //额外设置UI
        //卡牌的模板ID
        if (null == uiLabelGUID || null == uiLabelType)
            return null;

        // The GUID base property is written as text. Calling ToString on that string returns the
        // same text. The type label gets the enum's byte value, so a type stored as 2 shows "2".
        uiLabelGUID.text = card.itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID).ToString();
        uiLabelType.text = ((byte)eType).ToString();

        // Returns the filled instance, not the prefab asset.
        return objPrefab;
    }

    /**
     * 激活实体
     * @param strAnchorName 对象名
     * @param bShow 是否显示
     * @param bDestory 是否销毁GUI
     * @return 对象
     */
    public GameObject ShowPanelObj(string strAnchorName, bool bShow, bool bDestory)
    {
        //对象名非法
        if (string.IsNullOrEmpty(strAnchorName))
        {
            // A null or empty name returns null before the root is touched.
            return null;
        }

        //GUI根节点有效
        if (m_UIRoot)
        {
            // Any show or hide request reactivates the root, since DestoryAllPanelObj leaves it
            // inactive.
            if (!m_UIRoot.activeSelf)
            {
                m_UIRoot.SetActive(true);
            }
            //获取对象
            GameObject objDest = GetPanelObj(strAnchorName);

            //激活则创建
            if (bShow)
            {
                // An existing panel is reused and only a missing one is created, so repeated show
                // calls never create a second copy under the same name.
                if (null == objDest)
                {
                    objDest = CreatePanelObj(strAnchorName);
                }
                // The create call returns null when the prefab is missing, and then nothing is
                // shown.
                if (null == objDest)
                {
                    return null;
                }
                // Activating an object that is already active changes nothing, but the show event
                // below is still fired.
                objDest.SetActive(true);

                //发送打开面板事件
                tagGlobalPanelEvent tagEvent = new tagGlobalPanelEvent();
                tagEvent.strPanelName = strAnchorName;
                // Every successful show fires GLOBAL_EVENT_PANEL_SHOW with the requested name,
                // even if the panel was already visible.
                Global.GetSingel().eventSrv.FireEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_SHOW, tagEvent);

                return objDest;
            }
            else
            {
                //存在则销毁
                if (null != objDest)
                {
                    //是否销毁GUI
                    if (bDestory)
                    {
                        // On the destroy path, DestoryPanelObj fires its own destroy events, so no
                        // close event is sent here.
                        DestoryPanelObj(objDest);
                    }
                    else
                    {
                        // Without destroying, the panel is only deactivated. It stays under the
                        // camera and can be shown again without loading its prefab.
                        objDest.SetActive(false);
                        //发送隐藏面板事件
                        tagGlobalPanelEvent tagEvent = new tagGlobalPanelEvent();
                        tagEvent.strPanelName = strAnchorName;
                        // The close event is fired only on this hide path, and only when the panel
                        // existed.
                        Global.GetSingel().eventSrv.FireEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_CLOSE, tagEvent);
                    }
                }
            }
        }
        // Hiding, destroying, a missing panel and a missing root all return null. Only a
        // successful show returns the panel.
        return null;
    }

    /**
     * 激活实体,默认不销毁
     * @param strAnchorName 对象名
     * @param bShow 是否显示
     * @return 对象
     */
    public GameObject ShowPanelObj(string strAnchorName, bool bShow)
    {
        // This shorthand always passes false for destroy, so hiding through it keeps the panel
        // object for reuse.
        return ShowPanelObj(strAnchorName, bShow, false);
    }

    /**
     * 销毁窗口
     * @param 无
     * @return 无
     */
    public void DestoryPanelObj(string strAnchorName)
    {
        // Destroys by name. An unknown name, or no root, does nothing.
        GameObject objDest = GetPanelObj(strAnchorName);

        if (null != objDest)
        {
            DestoryPanelObj(objDest);
        }
    }


    /**
     * 销毁对象下属对象
     * @param 球员对象
     * @return 无
     */
    public void DestroyAllChild(GameObject objParent)
    {
        // Each child is deactivated and renamed before being destroyed. Object destruction is
        // deferred to the end of the frame, so the rename stops name lookups made in the meantime
        // from finding it.
        if (null != objParent)
        {
            foreach (Transform child in objParent.transform)
            {
                child.gameObject.SetActive(false);
                child.name = "DestoryObj";
                // Destroys only the children. objParent itself stays in place.
                UnityEngine.Object.DestroyObject(child.gameObject);
            }
        }
    }

    /**
     * 销毁执行对象
     * @param objPanel 要销毁的GUI
     * @return 无
     */
    public void DestoryPanelObj(GameObject objPanel)
    {
        //对象需不为空
        if (null != objPanel)
        {
            //销毁之前需要修改对象名,防止Update警告误操作
            string strName = objPanel.name;
            // The panel is renamed at once so GetPanelObj and the other name lookups stop finding
            // it while deferred destruction or the fade keeps it in the hierarchy. strName keeps
            // the real name for the events and the immediate-destroy list.
            objPanel.name = "DestoryPanel";

            // The BasePanel, read from the panel's first child, is removed from the list so
            // ReConniton and GetBasePanelOnList no longer reach it, even during a fade.
            if (m_listBasePanel != null && m_listBasePanel.Count > 0)
            {
                BasePanel baseP = GetBasePanelOnAnchor(objPanel);
                if (baseP != null)
                {
                    // Removes only the first matching entry in the list.
                    m_listBasePanel.Remove(baseP);
                }
            }

            //未激活直接销毁
            if (!objPanel.activeSelf
                || strName.CompareTo("MsgCommunicationsAnchor") == 0
                || strName.CompareTo("LoginAnchor") == 0
                || strName.CompareTo("CreateRoleAnchor") == 0
                || strName.CompareTo("ManagersAnchor") == 0
                || strName.CompareTo("NoviceGuideAnchor") == 0)
            {
                //销毁对象
                UnityEngine.Object.DestroyObject(objPanel);
                //发送关闭面板事件
                tagGlobalPanelEvent tagEvent = new tagGlobalPanelEvent();
                // Inactive panels and the five named anchors are destroyed without a fade, and
                // GLOBAL_EVENT_PANEL_DDESTORY is fired under the real name right away.
                tagEvent.strPanelName = strName;
                Global.GetSingel().eventSrv.FireEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_DDESTORY, tagEvent);
                //还原对象名
                objPanel.name = "DestoryPanel";
            }
            else
            {
                //位置下移
                Vector3 pos = objPanel.transform.localPosition;
                // Active panels are faded out instead. First the panel is moved to local z -100,
                // keeping its x and y.
                objPanel.transform.localPosition = new Vector3(pos.x, pos.y, -100);

                //添加碰撞器 避免被点到
                BoxCollider box = objPanel.GetComponent<BoxCollider>();
                // A large collider is added only when the panel has none. A collider already on
                // the panel keeps its own size and centre.
                if (box == null)
                {
                    box = objPanel.AddComponent<BoxCollider>();
                    box.size = new Vector3(10000, 10000, -100);
                    box.center = new Vector3(0, 0, 0);
                }




                //添加透明动画
                UITweener Temp = null;
                // Fades the panel's alpha to 0 over 0.2 seconds with ease-out. If no tweener comes
                // back, the panel is neither destroyed nor announced.
                Temp = TweenAlphaUiPanel.Begin(objPanel, 0.2f, 0);
                if (null != Temp)
                {
                    Temp.delay = 0;
                    Temp.method = UITweener.Method.EaseOut;

                    

                    //发送关闭面板事件
                    tagGlobalPanelEvent tagEvent = new tagGlobalPanelEvent();
                    tagEvent.strPanelName = strName;
                    // Marks the start of the fade. GLOBAL_EVENT_PANEL_DDESTORY_ON_EFFECT follows
                    // when the tween finishes, both under the panel's real name.
                    Global.GetSingel().eventSrv.FireEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_DDESTORY_ON_EFFECT_BEGIN, tagEvent);

                    // The callback captures objPanel, strName and Temp. When the tween ends it
                    // disables the tweener, destroys the panel and fires the end-of-effect event.
                    // A panel destroyed by other code in the meantime compares equal to null under
                    // Unity's rules, so nothing happens.
                    Temp.onFinished = delegate(UITweener tween)
                     {
                         if (objPanel != null && tween != null)
                         {
                             Temp.enabled = false;
                             UnityEngine.Object.DestroyObject(objPanel);
                             //缩近透明效果时消失掉无法发送事件,避免网络监听丢失
                             tagGlobalPanelEvent _tagEvent = new tagGlobalPanelEvent();
                             _tagEvent.strPanelName = strName;
                             Global.GetSingel().eventSrv.FireEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_DDESTORY_ON_EFFECT, _tagEvent);

                         }
                     };
                }
            }
            
        }
    }

    //销毁所有窗口
    public void DestoryAllPanelObj()
    {
        //销毁界面上的对象
        if (null != m_Camera && m_Camera.transform.childCount > 0)
        {
            // Every direct camera child except FpsAnchor goes through DestoryPanelObj. Active
            // panels therefore start fading, while inactive and exempt ones are destroyed at once.
            foreach (Transform child in m_Camera.transform)
            {
                if(child.name =="FpsAnchor")
                {
                    continue;
                }
                DestoryPanelObj(child.gameObject);
            }
        }

        //隐藏UI
        if (null != m_UIRoot)
        {
            // The root is deactivated right after the destroys are started. The next ShowPanelObj
            // or CreatePanelObj activates it again.
            m_UIRoot.SetActive(false);
        }

        //清空隐藏链表
        ClearHidePanel();
        //清空基础窗口链表
        if (null != m_listBasePanel)
        {
            // The BasePanel list is emptied completely, which also covers entries that
            // DestoryPanelObj did not remove one by one.
            m_listBasePanel.Clear();
        }
    }

    /**
     * 销毁全部窗口
     * @param 无
     * @return 无
     */
    public void Destory()
    {
        //还原
        if(null != m_eventSrv)
        {
            // Removes every subscriber from the GUI event server, then destroys all panels, then
            // stops timer callbacks. The root object and the singleton instance remain.
            m_eventSrv.UnSubscribeEventAll();
        }

        //销毁界面上的对象
        DestoryAllPanelObj();

        //反激活帧
        TimerMgr.GetSingel().UnSubscribeTimer(this);
    }

    /**
     * 创建窗口
     * @param 无
     * @return 无
     */
    public GameObject CreatePanelObj(string strAnchorName)
    {
        //GUI根节点有效
        if (null != m_UIRoot && !string.IsNullOrEmpty(strAnchorName))
        {
            // Needs a root and a non-empty name. Otherwise it returns null without loading
            // anything.
            if (!m_UIRoot.activeSelf)
            {
                m_UIRoot.SetActive(true);
            }
            // The prefab path is the panel folder plus the anchor name. For example, "LoginAnchor"
            // loads Prefab/GUI/Panel/LoginAnchor.
            UnityEngine.Object obj = Resources.Load(strPath + strAnchorName);
            //加载面板预制失败
            if (null == obj)
            {
                NGUIDebug.Log(strPath + strAnchorName + "的 Prefab 不存在!");
                return null;
            }

            //实例化对象
            GameObject objPanel = GameObject.Instantiate(obj) as GameObject;

            //加载面板预制失败
            if (null == objPanel)
            {
                // A failed Instantiate is logged with the prefab path and returns null, so
                // ShowPanelObj shows nothing.
                NGUIDebug.Log(strPath + strAnchorName + "的 Prefab 初始化对象失败!");
                return null;
            }

            //获取基础窗口
            if (null != m_listBasePanel)
            {
                // The BasePanel on the new instance's first child is registered here. The instance
                // is then renamed to the plain anchor name, dropping the "(Clone)" suffix, so that
                // GetPanelObj, GetBasePanelOnList and DestoryPanelObj's name checks can find it.
                // Finally it is parented under the camera at unit scale.
                BasePanel baseP = GetBasePanelOnAnchor(objPanel);
                if (baseP != null)
                {
                    m_listBasePanel.Add(baseP);
                }
            }

            //设置对象名
            objPanel.name = strAnchorName;
            //设置附属
            objPanel.transform.parent = m_Camera.transform;
            //设置缩放
            objPanel.transform.localScale = Vector3.one;
            //返回面板对象
            return objPanel;
        }
        // A missing root or an empty name yields null.
        return null;
    }

    /**
     * 获取对象
     * @param strAnchorName 对象名
     * @return 对象
     */
    public GameObject GetPanelObj(string strAnchorName)
    {
        if (null != m_UIRoot)
        {
            // Searches the whole tree below the root by name through Global.GetTransformChild, so
            // nested objects can match as well as direct camera children.
            Transform child = Global.GetTransformChild(ref m_UIRoot, strAnchorName);
            if (null != child)
            {
                return child.gameObject;
            }
        }
        return null;
    }

    /**
	 * 获取对象
	 * @param objParent 父对象
	 * @param strPanelName 子对象名
	 * @return 子对象
	 */
    public GameObject GetPanelObj(GameObject objParent, string strPanelName)
    {
        if (null != objParent)
        {
            // Same lookup as the name overload, but rooted at the given parent instead of the UI
            // root.
            Transform child = Global.GetTransformChild(ref objParent, strPanelName);
            if (null != child)
            {
                return child.gameObject;
            }
        }
        return null;
    }

    /**
     * 获取GUING对象指针
     * @param 无
     * @return 对象
     */
    public GameObject GetRoot()
    {
        // May be null if the root prefab could not be loaded during Init.
        return m_UIRoot;
    }


    /**
     * 获取对象下指定组件
     * @param strAnchorName 对象名
     * @return 组件指针
     */
    private static BasePanel GetBasePanelOnAnchor(string strAnchorName)
    {
        // The name overload resolves the anchor through the singleton, then reads the BasePanel
        // from its first child.
        if (!string.IsNullOrEmpty(strAnchorName))
        {
            GameObject objParent = GuiMgr.GetSingel().GetPanelObj(strAnchorName);
            if (objParent != null)
            {
                return GetBasePanelOnAnchor(objParent);
            }
        }
        return null;
    }

    /**
     * 获取对象下指定组件
     * @param objAnchor 对象
     * @return 组件指针
     */
    private static BasePanel GetBasePanelOnAnchor(GameObject objAnchor)
    {
        if (null != objAnchor)
        {
            // The BasePanel is expected on the anchor's first child, not on the anchor itself, so
            // the anchor must have at least one child.
            Transform childBase = objAnchor.transform.GetChild(0);
            if (childBase != null)
            {
                return childBase.GetComponent<BasePanel>();
            }
        }
        return null;
    }

    //根据名字在已加载的基础窗口链表中查找窗口
    public BasePanel GetBasePanelOnList(string strAnchorName)
    {
        if (!string.IsNullOrEmpty(strAnchorName) && m_listBasePanel != null && m_listBasePanel.Count > 0)
        {
            foreach(BasePanel basePanel in m_listBasePanel)
            {
                // Matches on the name of the BasePanel's parent, which is the anchor name that
                // CreatePanelObj assigned. The first match in registration order is returned.
                if (basePanel != null && basePanel.transform.parent.name.CompareTo(strAnchorName) == 0)
                {
                    return basePanel;
                }
            }
        }
        return null;
    }

    //重连
    public void ReConniton()
    {
        if(null == m_listBasePanel)
        {
            return;
        }
        // Calls OnReConnection, in registration order, on each registered panel whose
        // itfReConnitonOnSelf flag is set.
        int nCount = m_listBasePanel.Count;
        if (nCount > 0)
        {
            for(int i = 0;i != nCount;i++)
            {
                //支持重连
                if (m_listBasePanel[i].itfReConnitonOnSelf)
                {
                    m_listBasePanel[i].OnReConnection();
                }
	        }
        }
    }
    

    /**
     * 获取单个组件在根节点下
     * @param 无
     * @return 无
     */
    public static T GetComponentOnRoot<T>(string strPanelName) where T : Component
    {
        // An empty name gives default(T), which is null for components.
        if (string.IsNullOrEmpty(strPanelName))
        {
            return default(T);
        }
        GameObject objUiRoot = GuiMgr.GetSingel().GetRoot();
        Transform child = Global.GetTransformChild(ref objUiRoot, strPanelName);
        if (child != null)
        {
            // Returns the T component on the found object itself. Its children are not searched.
            return child.GetComponent<T>();
        }
        return default(T);
    }

    /**
     * 获取组件在对象下
     * @param 父对象
     * @param 组件名
     * @return 组件
     */
    public static T GetComponentOnParent<T>(GameObject objParent,string strChildName) where T : Component
    {
        // A null parent, a missing child or a child without T all give default(T).
        if (null != objParent)
        {
            Transform child = Global.GetTransformChild(ref objParent, strChildName);
            if (null != child)
            {
                return child.GetComponent<T>();
            }
        }
        return default(T);
    }
    /// <summary>
    /// Two-step lookup: finds the parent by name anywhere under the root, then the child by name
    /// under that parent, and returns the child's T. A missing root or an empty name gives
    /// default(T).
    /// </summary>
    public static T GetComponentOnParent<T>(string strParentName,string strChildName) where T : Component
    {
        //没有初始化
        if (null == GuiMgr.GetSingel().GetRoot())
        {
            return default(T);
        }

        if (string.IsNullOrEmpty(strParentName) || string.IsNullOrEmpty(strChildName))
        {
            return default(T);
        }
        GameObject objUiRoot = GuiMgr.GetSingel().GetRoot();
        Transform child = Global.GetTransformChild(ref objUiRoot, strParentName);
        if (null != child)
        {
            return GuiMgr.GetComponentOnParent<T>(child.gameObject,strChildName);
        }
        return default(T);
    }

    /**
     * 隐藏显示面板 
     * @param 隐藏/显示
     * @return 无
     */
    public void HidePanel(bool bHide, string strExceptName = "")
    {
        // Does nothing when Init did not get as far as creating the list.
        if (null == m_listHidePanel)
        {
            return;
        }

        //隐藏记录
        if (bHide)
        {
            // Hiding records each active direct camera child whose name differs from
            // strExceptName, then deactivates it. Calling hide again before restoring adds any
            // newly active panels to the same list.
            foreach (Transform child in m_Camera.transform)
            {
                if (null != child.gameObject && child.gameObject.activeSelf && child.gameObject.name.CompareTo(strExceptName) != 0)
                {
                    m_listHidePanel.Add(child.gameObject);

                    child.gameObject.SetActive(false);
                }
            }
            //恢复
        }
        else
        {
            // Restoring reactivates every recorded object and empties the list. Objects destroyed
            // in the meantime compare equal to null and are skipped.
            if (m_listHidePanel.Count > 0)
            {
                foreach (GameObject obj in m_listHidePanel)
                {
                    if (null != obj)
                    {
                        obj.SetActive(true);
                    }
                }
                m_listHidePanel.Clear();
            }
        }
    }

    /**
     * 隐藏显示面板 
     * @param 隐藏/显示
     * @return 无
     */
    public void HidePanelOnRolePanel(bool bHide)
    {
        if (null == m_listHidePanelOnRolePanel)
        {
            return;
        }

        //隐藏记录
        if (bHide)
        {
            // The role-panel variant fades matching panels to alpha 0 over 0.2 seconds instead of
            // deactivating them. FpsAnchor, MainBgAnchor and ManagersAnchor are left untouched.
            foreach (Transform child in m_Camera.transform)
            {
                if (null != child.gameObject 
                    && child.gameObject.activeSelf 
                    && child.gameObject.name.CompareTo("FpsAnchor") != 0 
                    && child.gameObject.name.CompareTo("MainBgAnchor") != 0
                    && child.gameObject .name .CompareTo ("ManagersAnchor")!=0)
                {
                    m_listHidePanelOnRolePanel.Add(child.gameObject);

                    UITweener Temp = null;
                    Temp = TweenAlphaUiPanel.Begin(child.gameObject, 0.2f, 0);
                    if (null != Temp)
                    {
                        Temp.delay = 0;
                        Temp.method = UITweener.Method.EaseOut;
                    }
                }
            }
            //恢复
        }
        else
        {
            // Restoring fades every recorded panel back to alpha 1 over 0.2 seconds, then clears
            // the list.
            if (m_listHidePanelOnRolePanel.Count > 0)
            {
                foreach (GameObject obj in m_listHidePanelOnRolePanel)
                {
                    UITweener Temp = null;
                    Temp = TweenAlphaUiPanel.Begin(obj.gameObject, 0.2f, 1);
                    if (null != Temp)
                    {
                        Temp.delay = 0;
                        Temp.method = UITweener.Method.EaseOut;
                    }
                }
                m_listHidePanelOnRolePanel.Clear();
            }
        }
    }



    /**
     * 清空隐藏面板链表
     * @return 无
     */
    public void ClearHidePanel()
    {
        // Only forgets the recorded panels. Panels hidden by HidePanel stay inactive, and panels
        // faded for the role panel stay transparent.
        if (null != m_listHidePanel)
        {
            m_listHidePanel.Clear();
        }
        if (null != m_listHidePanelOnRolePanel)
        {
            m_listHidePanelOnRolePanel.Clear();
        }
    }


    /**
     * 获取卡牌配置属性通过模板ID
     * @param nSid 模板ID
     * @param tpye 类型
     * @return 属性
     */
    public Property GetCardsDataProperty(int nSid,ref eCardsType type)
    {
        // The template id is tried against each loader in a fixed order: player, equipment, team
        // icon, baby, item. The first loader that knows the id sets the type and returns, so an id
        // present in two tables resolves to the earlier one.
        type = eCardsType.E_CARDS_NONE;

        Property pt = null;

        //球员卡牌
        pt = DataManager.GetSingel().itfPlayerCardsPropertyLoader.GetProperty(nSid);
        if (pt != null)
        {
            type = eCardsType.E_CARDS_PLAYER;
            return pt;
        }
        //装备卡牌
        pt = DataManager.GetSingel().itfEquipCardsPropertyLoader.GetProperty(nSid);
        if (pt != null)
        {
            type = eCardsType.E_CARDS_EQUIP;
            return pt;
        }
        //球队形象卡牌
        pt = DataManager.GetSingel().itfTeamIconCardsPropertyLoader.GetProperty(nSid);
        if (pt != null)
        {
            type = eCardsType.E_CARDS_TEAMICON;
            return pt;
        }
        //球童卡牌
        pt = DataManager.GetSingel().itfBabyCardsPropertyLoader.GetProperty(nSid);
        if (pt != null)
        {
            type = eCardsType.E_CARDS_BABY;
            return pt;
        }
        //道具卡牌
        pt = DataManager.GetSingel().itfItemCardsPropertyLoader.GetProperty(nSid);
        if (pt != null)
        {
            type = eCardsType.E_CARDS_ITEM;
            return pt;
        }
        // When no loader knows the id, type stays E_CARDS_NONE and null is returned.
        return null;
    }

    /**
     * 根据卡牌模板ID设置卡牌名字和贴图
     * @param 卡牌模板ID
     * @return uiLabel 名字
     * @return uiSprite 贴图
     */
    public void SetCardsNameAndSprite(int nSid, ref UILabel uiLabel, ref UITexture uiSprite)
    {   
        // type is reset by GetCardsDataProperty anyway. Initialising it here only satisfies the
        // ref argument.
        eCardsType eType = eCardsType.E_CARDS_NONE;
  
        //模板
        Property pt = GetCardsDataProperty(nSid, ref eType);
        // Each type reads its own name and picture fields. Players get the head texture, while
        // CreateCardEntity uses the half texture. Baby cards use the half texture here as well.
        if (pt != null)
        {
            //属性转换
            //球员
            if (eType == eCardsType.E_CARDS_PLAYER)
            {
                //设置球员名
                if (null != uiLabel)
                {
                    uiLabel.text = pt.ToString((uint)ePlayerCardsDataProperty.NAME);
                }
                //设置贴图
                if (null != uiSprite)
                {
                    SetPlayerHeadTexture(ref uiSprite, pt.ToString((uint)ePlayerCardsDataProperty.PIC));
                }
            }
            //装备
            else if(eType == eCardsType.E_CARDS_EQUIP)
            {   //设置道具名
                if (null != uiLabel)
                {
                    uiLabel.text = pt.ToString((uint)eEquipCardsDataProperty.NAME);
                }
                //设置贴图
                if (null != uiSprite)
                {
                    SetEquipTexture(ref uiSprite, pt.ToString((uint)eEquipCardsDataProperty.PIC));
                }
            }
            //球队形象
            else if(eType == eCardsType.E_CARDS_TEAMICON)
            {
                if (null != uiLabel)
                {
                    uiLabel.text = pt.ToString((uint)eTeamIconDataProperty.NAME);
                }
                //设置贴图
                if (null != uiSprite)
                {
                    SetTeamIconTexture(ref uiSprite, pt.ToString((uint)eTeamIconDataProperty.PIC));
                }
            }
            //球童
            else if( eType == eCardsType.E_CARDS_BABY)
            {
                if (null != uiLabel)
                {
                    uiLabel.text = pt.ToString((uint)eBabyCardsDataProperty.NAME);
                }
                //设置贴图
                if (null != uiSprite)
                {
                    SetBabyHalfTexture(ref uiSprite, pt.ToString((uint)eBabyCardsDataProperty.PIC));
                }
            }
            //道具
            else if(eType == eCardsType.E_CARDS_ITEM)
            {
                if (null != uiLabel)
                {
                    uiLabel.text = pt.ToString((uint)eItemDataProperty.NAME);
                }
                //设置贴图
                if (null != uiSprite)
                {
                    SetPropTexture(ref uiSprite, pt.ToString((uint)eItemDataProperty.PIC));
                }
            }

       
        }
    }
    /**
     * 设置贴图图片
     * @param uiTexture 贴图指针
     * @param strNmae 图片名字
     * @return 无
     */
    public static void SetPlayerHalfTexture(ref UITexture uiTexture, string strName)
    {
        // Each setter below loads a Texture2D by name from one ResourceManager folder and assigns
        // it. A null UITexture does nothing, and a load that returns null keeps the current
        // texture.
        if (null != uiTexture)
        {
            Texture2D texture = ResourceManager.LoadResources<Texture2D>(ResourceManager.STR_PATH_PLAYERHALF, strName);
            if (texture != null)
            {
                uiTexture.mainTexture = texture;
            }
        }
    }
    public static void SetPlayerHeadTexture(ref UITexture uiTexture, string strName)
    {
        if (null != uiTexture)
        {
            Texture2D texture = ResourceManager.LoadResources<Texture2D>(ResourceManager.STR_PATH_PLAYERHEAD, strName);
            if (texture != null)
            {
                uiTexture.mainTexture = texture;
            }
        }
    }
    public static void SetBabyHalfTexture(ref UITexture uiTexture, string strName)
    {
        if (null != uiTexture)
        {
            Texture2D texture = ResourceManager.LoadResources<Texture2D>(ResourceManager.STR_PATH_BABYHALF, strName);
            if (texture != null)
            {
                uiTexture.mainTexture = texture;
            }
        }
    }
    public static void SetBabyHeadTexture(ref UITexture uiTexture, string strName)
    {
        if (null != uiTexture)
        {
            Texture2D texture = ResourceManager.LoadResources<Texture2D>(ResourceManager.STR_PATH_BABYHEAD, strName);
            if (texture != null)
            {
                uiTexture.mainTexture = texture;
            }
        }
    }
    public static void SetEquipTexture(ref UITexture uiTexture, string strName)
    {
        if (null != uiTexture)
        {
            Texture2D texture = ResourceManager.LoadResources<Texture2D>(ResourceManager.STR_PATH_EQUIP, strName);
            if (texture != null)
            {
                uiTexture.mainTexture = texture;
            }
        }
    }
    public static void SetFootBallRoadTexture(ref UITexture uiTexture, string strName)
    {
        if (null != uiTexture)
        {
            Texture2D texture = ResourceManager.LoadResources<Texture2D>(ResourceManager.STR_PATH_FOOTBALL, strName);
            if (texture != null)
            {
                uiTexture.mainTexture = texture;
            }
        }
    }
    public static void SetPropTexture(ref UITexture uiTexture, string strName)
    {
        if (null != uiTexture)
        {
            Texture2D texture = ResourceManager.LoadResources<Texture2D>(ResourceManager.STR_PATH_PROP, strName);
            if (texture != null)
            {
                uiTexture.mainTexture = texture;
            }
        }
    }
    public static void SetSkillTexture(ref UITexture uiTexture, string strName)
    {
        if (null != uiTexture)
        {
            Texture2D texture = ResourceManager.LoadResources<Texture2D>(ResourceManager.STR_PATH_SKILL, strName);
            if (texture != null)
            {
                uiTexture.mainTexture = texture;
            }
        }
    }
    public static void SetTeamIconTexture(ref UITexture uiTexture, string strName)
    {
        if (null != uiTexture)
        {
            //  null corresponds to default value "new team”,no icon
            if (null == strName)
            {
                // A null name hides the texture's whole GameObject. Later calls with a real name
                // set the texture but do not reactivate that object.
                uiTexture.gameObject.SetActive(false);
                return;
            }

            Texture2D texture = ResourceManager.LoadResources<Texture2D>(ResourceManager.STR_PATH_TEAM, strName);
            if (texture != null)
            {
                uiTexture.mainTexture = texture;
            }
        }
    }
    public static void SetTacticsTexture(ref UITexture uiTexture, string strName)
    {
        if (null != uiTexture)
        {
            Texture2D texture = ResourceManager.LoadResources<Texture2D>(ResourceManager.STR_PATH_TASTICS, strName);
            if (texture != null)
            {
                uiTexture.mainTexture = texture;
            }
        }
    }

    /**
     * 设置不同星级卡牌的不同底图
     * @param uiSprite 动态背景对象
     * @param cards 卡牌指针
     * @return 无
     */
    public static void SetPlayerCardsStarLevelBg(ref UISprite uiSprite, ref Cards cards)
    {
        //UI名非法
        if (null != uiSprite && null != cards)
        {
            // Player cards with SPECIAL_STAR above 0 get ka_6 whatever their star level. Otherwise
            // the sprite is "ka_" plus STAR_LEVEL, so 3 stars give ka_3.
            int nStarLevel = cards.itfDataProperty.ToInt((int)ePlayerCardsDataProperty.SPECIAL_STAR);
            //进阶改变底图
            if (nStarLevel > 0)
            {
                uiSprite.spriteName = (@"ka_6");
            }
            else
            {
                //替换底图
                int nBg = cards.itfDataProperty.ToInt((int)ePlayerCardsDataProperty.STAR_LEVEL);
                // Appending string.Empty leaves the name unchanged.
                uiSprite.spriteName = (@"ka_" + nBg.ToString() + string.Empty);
            }
        }
    }

    /**
     * 设置不同星级模板卡牌的不同底图
     * @param uiSprite 动态背景对象
     * @param cards 卡牌模板指针
     * @return 无
     */
    public static void SetPlayerCardsStarLevelBg(ref UISprite uiSprite, ref Property cardPropert)
    {
        //UI名非法
        if (null != uiSprite && null != cardPropert)
        {
            // Same rule as the Cards overload, but read from a template Property, for cards that
            // exist only as configuration.
            int nStarLevel = cardPropert.ToInt((int)ePlayerCardsDataProperty.SPECIAL_STAR);
            //进阶改变底图
            if (nStarLevel > 0)
            {
                uiSprite.spriteName = (@"ka_6");
            }
            else
            {
                //替换底图
                int nBg = cardPropert.ToInt((int)ePlayerCardsDataProperty.STAR_LEVEL);
                uiSprite.spriteName = (@"ka_" + nBg.ToString() + string.Empty);
            }
        }
    }

    /**
     * 设置不同星级模板卡牌的不同底图
     * @param uiSprite 动态背景对象
     * @param cards 卡牌模板指针
     * @return 无
     */
    public static void SetTeamPanelPlayerCardsStarLevelBg(ref UISprite uiSprite, ref Cards cards)
    {
        //UI名非法
        if (null != uiSprite && null != cards)
        {
            // The team-panel variant adds an "s" suffix: ka_6s for special-star cards, and ka_3s
            // for a plain 3-star card.
            int nStarLevel = cards.itfDataProperty.ToInt((int)ePlayerCardsDataProperty.SPECIAL_STAR);
            //进阶改变底图
            if (nStarLevel > 0)
            {
                uiSprite.spriteName = (@"ka_6s");
            }
            else
            {
                //替换底图
                int nBg = cards.itfDataProperty.ToInt((int)ePlayerCardsDataProperty.STAR_LEVEL);
                uiSprite.spriteName = (@"ka_" + nBg.ToString() + "s");
            }
        }
    }


    /**
     * 创建粒子效果
     * @param 无
     * @return 无
     */
    public static GameObject CreateParticle(ref GameObject objParent, string strParticleName, ParticleAutoDestory.OnParticleDestory OnDestroy = null)
    {
        //创建粒子效果
        if (null != objParent)
        {
            // Loads the particle prefab by name from the particle folder. A null parent or a
            // failed load returns null without instantiating anything.
            GameObject objParticle = ResourceManager.LoadResources <GameObject >(ResourceManager.STR_PATH_PARTICLE, strParticleName);
            if (null != objParticle)
            {
                GameObject objPar = GameObject.Instantiate(objParticle) as GameObject;
                if (objPar != null)
                {
                    // The instance is parented under objParent at local origin and unit scale, so
                    // it follows the parent's position.
                    objPar.transform.parent = objParent.transform;
                    objPar.transform.localPosition = Vector3.zero;
                    objPar.transform.localScale = Vector3.one;

                    // The destroy callback is attached only when the instance carries a
                    // ParticleAutoDestory component. Otherwise it is dropped without notice.
                    if (OnDestroy != null)
                    {
                        ParticleAutoDestory particleDes = objPar.GetComponent<ParticleAutoDestory>();
                        if (particleDes != null)
                        {
                            particleDes.OnDestroy = OnDestroy;
                        }
                    }

                    // Activated after setup, whatever state the prefab was saved in.
                    objPar.SetActive(true);
                    return objPar;
                }
            }
        }
        return null;
    }

    //转换到指定窗口
    public void JumpToPanel(string strAnchorName)
    {
        // Hidden-panel records are cleared first, since every other panel is destroyed next.
        ClearHidePanel();
        foreach (Transform child in m_Camera.transform)
        {
            // Destroys every direct camera child except FpsAnchor, MainBgAnchor, NoviceGuideAnchor
            // and the target. Each one fades or vanishes as DestoryPanelObj decides.
            if (child.gameObject != null && child.gameObject.name.CompareTo("FpsAnchor") != 0 && child.gameObject.name.CompareTo("MainBgAnchor") != 0 && child.gameObject.name.CompareTo("NoviceGuideAnchor") != 0&& child.gameObject.name.CompareTo(strAnchorName) != 0)
            {
                GuiMgr.GetSingel().ShowPanelObj(child.gameObject.name, false, true);
				
            }
        }
        // Opens the target, creating it if needed, which fires the first show event.
        GuiMgr.GetSingel().ShowPanelObj(strAnchorName, true);

        // Queues the current time with the name, so OnTimer fires a second show event for it about
        // 0.3 seconds later.
        string[] t_time = new string[] { Time.realtimeSinceStartup.ToString(), strAnchorName };
        f_TagFireEventTime.Add(t_time);
    }

    //根据跳转ID跳转窗口
    public void JumpPanelById(int jumpId)
    {
        // An unknown jump id does nothing.
        Property ppt = DataManager.GetSingel().itfJumpPropertyLoader.GetProperty(jumpId);
        if (ppt != null)
        {
            // Saved so that ClickLadderAndLeagueCallBack, which may run later, reads the tab value
            // of this jump.
            jumpPpt = ppt;

            // The target panel's anchor name comes from the jump table entry's JUMP_PANEL_NAME
            // field.
            string t_panelName = ppt.ToString((uint)eJumpDataProperty.JUMP_PANEL_NAME);

            //是否开启
            if (Global.GetMainPlayer() != null)
            {
                // Level gates by panel: team spirit needs level 3, ladder 8, tour 20 and league
                // 30. For example, a level-7 player asking for LadderMatchAnchor gets the @{631}@
                // message box and nothing opens. An empty panel name shows @{747}@ instead.
                if (t_panelName.CompareTo("TeamSpiritMatchAnchor") == 0)
                {
                    if (Global.GetMainPlayer().GetLevel() < 3)
                    {
                        UIMessageBox.GetSingel().Show("@{631}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                        return;
                    }
                }
                else if (t_panelName.CompareTo("LadderMatchAnchor") == 0)
                {
                    if (Global.GetMainPlayer().GetLevel() < 8)
                    {
                        UIMessageBox.GetSingel().Show("@{631}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                        return;
                    }
                }
                else if (t_panelName.CompareTo("TourMatchAnchor") == 0)
                {
                    if (Global.GetMainPlayer().GetLevel() < 20)
                    {
                        UIMessageBox.GetSingel().Show("@{631}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                        return;
                    }
                }
                else if(t_panelName.CompareTo(string.Empty) == 0)
                {
                    UIMessageBox.GetSingel().Show("@{747}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                    return;
                }
                else if (t_panelName.CompareTo("LeagueMatchAnchor") == 0)
                {
                    if (Global.GetMainPlayer().GetLevel() < 30)
                    {
                        UIMessageBox.GetSingel().Show("@{631}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                        return;
                    }
                }

                // Panels other than ladder and league open at once, and their BasePanel, if
                // registered, receives the JUMP_PANEL_TAG value through OpenTitel.
                if (t_panelName.CompareTo("LeagueMatchAnchor") != 0 && t_panelName.CompareTo("LadderMatchAnchor") != 0)
                {
                    JumpToPanel(t_panelName);
                    BasePanel base_panel = GetBasePanelOnList(t_panelName);
                    if (base_panel != null)
                    {
                        base_panel.OpenTitel(ppt.ToInt((uint)eJumpDataProperty.JUMP_PANEL_TAG));
                    }
                }
                else if(t_panelName.CompareTo("LadderMatchAnchor") == 0)
                {
                    // Ladder needs its entity system. If m_bInit is false, the system's click
                    // handler is called with ClickLadderAndLeagueCallBack instead of opening the
                    // panel directly.
                    LadderMatchEntitySys pEntity = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LADDERMATCH) as LadderMatchEntitySys;
                    if (pEntity == null)
                    {
                        // With no ladder system on the main player, the jump stops silently.
                        return;
                    }

                    if (pEntity.m_bInit == false)
                    {
                        pEntity.OnMatchCheckPanelClick(ClickLadderAndLeagueCallBack);
                    }
                    else
                    {
                        JumpToPanel(t_panelName);
                        BasePanel base_panel = GetBasePanelOnList(t_panelName);
                        if (base_panel != null)
                        {
                            base_panel.OpenTitel(ppt.ToInt((uint)eJumpDataProperty.JUMP_PANEL_TAG));
                        }
                    }
                }
                else if (t_panelName.CompareTo("LeagueMatchAnchor") == 0)
                {
                    // League follows the same pattern through its own system and click handler.
                    LeagueMatchEntitySys pEntity = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LEAGUE) as LeagueMatchEntitySys;
                    if (pEntity == null)
                    {
                        return;
                    }

                    if (pEntity.m_bInit == false)
                    {
                        pEntity.OnMatchPanelLeagueClick(ClickLadderAndLeagueCallBack);
                    }
                    else
                    {
                        JumpToPanel(t_panelName);
                        BasePanel base_panel = GetBasePanelOnList(t_panelName);
                        if (base_panel != null)
                        {
                            base_panel.OpenTitel(ppt.ToInt((uint)eJumpDataProperty.JUMP_PANEL_TAG));
                        }
                    }
                }
 
            }
        }
    }

    //跳转界面点击回调
    public void ClickLadderAndLeagueCallBack(string strMatchName)
    {
        // Runs the same steps as a direct jump, but takes the tab value from jumpPpt, the property
        // saved by the latest JumpPanelById call.
        JumpToPanel(strMatchName);
        BasePanel base_panel = GetBasePanelOnList(strMatchName);
        if (base_panel != null)
        {
            base_panel.OpenTitel(jumpPpt.ToInt((uint)eJumpDataProperty.JUMP_PANEL_TAG));
        }
    }

    //窗口销毁事件UI交互行为不销毁
    public delegate void OnDestroyFinished();

}
