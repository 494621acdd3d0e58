/*
 * Drives the activity window, which has a left-hand list of activity titles built from the
 * player's ActivityEntitySys and a right-hand area where one of several prebuilt sub-panels is
 * shown and filled for the selected title. Setup is deferred: Start shrinks the panel and waits
 * for a global event, and then a coroutine delayed by one frame caches the child objects, builds
 * the title list and selects a default title. Selecting a title parses the type and subtype stored
 * as text in that button's hidden labels, picks the matching sub-panel and passes it to
 * RestActivityPanel. RestActivityPanel fills texts, countdowns, a reward preview and a paged
 * reward list. Button handlers send requests through the activity system, and their reply
 * callbacks refresh the title counters and rerun RestActivityPanel for the button held in
 * m_objLastSelectActivityBtn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Panel component. Most of its state lives in cached child GameObjects and in the activity system;
/// the few fields below only track which title button and which sub-panel are current.
/// </summary>
public class ActivityPanel : BasePanel
{
    /// <summary>
    /// AddActivityItem uses this value both to name pages and to decide when a new page starts.
    /// With 3, pages open on item indices 1, 4, 7 and so on.
    /// </summary>
    static private int                      ACTIVITY_MAXNUM = 3; //一页3个
    private bool                            m_B;
    /// <summary>
    /// Activity type that is selected whenever the title list is built. OpenTitel writes the
    /// backing field, and Init may replace it for two novice-guide steps.
    /// </summary>
    public eActivityType itfFirstShowPlaneType
    {
        get{ return m_firstShowPlaneType;}
        set{ m_firstShowPlaneType= value;}
    }
    //类型选择列表
    private UIScorllViewEx                  m_uiScorllViewActivitySelect;
    private GameObject                      m_objActivityTypeItemTemp;
    private GameObject                      m_objActivitySelectPageTemp;
    //面板对象
    private GameObject                      m_objActivityCountRechargePanel;
    private GameObject                      m_objActivitySingleRechargePanel;
    private GameObject                      m_objSelectSingleRechargeObjItem;
    private GameObject                      m_objActivityTrainingPanel;
    private GameObject                      m_objActivitySharePanel;
    private GameObject                      m_objActivityCDkeyExchangePanel;
    private UIInput                         m_uiInputCDkey;
    private UILabel                         m_uiTextkey;
    private GameObject                      m_objActivityBestLineUpPanel;
    private GameObject                      m_objActivityAdvancePanel;
    private UIScorllViewEx                  m_uiAdvanceActivityScorllView;
    private GameObject                      m_objAdvanceActivityItemTemp;
    private GameObject                      m_objAdvanceActivityItemTemp2;
    private GameObject                      m_objAdvanceActivityItemTemp3;
    private GameObject                      m_objSelectAdvanceObjItem;
    private GameObject                      m_objActivitySpecialTrainingPanel;
    public  float                           fLastTime;
    /// <summary>
    /// Eleven line-up blocks, indexed 0 to 10. UpdateLineUpPlayerProperty reads one block by index,
    /// so callers must stay inside that range.
    /// </summary>
    private GameObject[]                    m_arryLineUpBlock = new GameObject[11];

    /// <summary>
    /// Morning and evening containers on the special-training sub-panel. Each holds the four state
    /// children WaitJoin, Join, HadJoin and NotJoin cached below, and RestActivityPanel switches
    /// these on and off by time of day.
    /// </summary>
    private GameObject                      objMorningTip;
    private GameObject                      objEveningTip;

    private GameObject                      objMorningWaitTip;
    private GameObject                      objMorningJoinTip;
    private GameObject                      objMorningHadJoinTip;
    private GameObject                      objMorningNotJoinTip;
    private GameObject                      objEveningWaitTip;
    private GameObject                      objEveningJoinTip;
    private GameObject                      objEveningHadJoinTip;
    private GameObject                      objEveningNotJoinTip;

    private GameObject                      m_objActivityFirstRechargePanel;
    private GameObject                      m_objActivityReturnPanel;
    private GameObject                      m_objLoginActivityPanel;
    private UIScorllViewEx                  m_uiLoginActivityScorllView;
    private GameObject                      m_objLoginActivityItemTemp;
    private GameObject                      m_objLevelActivityPanel;
    private UIScorllViewEx                  m_uiLevelActivityScorllView;
    private GameObject                      m_objLevelActivityItemTemp;
    private GameObject                      m_objCollectActivityPanel;
    private GameObject                      m_objExchangeActivityPanel;
    private GameObject                      m_objPublicActivityPageTemp;

    /// <summary>
    /// Title button currently selected. Every reply and countdown callback reads its hidden
    /// LabelType and LabelSmallType texts to decide which activity to redraw, so the field must be
    /// set before those callbacks fire.
    /// </summary>
    private GameObject                      m_objLastSelectActivityBtn;
    private GameObject                      m_objNowSelectActivityBtn;
    /// <summary>
    /// Used when no caller and no novice-guide step picks another type.
    /// </summary>
    eActivityType                           m_firstShowPlaneType = eActivityType.E_Activity_Login;
    public float                            m_fBeginCoutTime;                
    public float                            m_fDelayTime;
    private UILabel                         m_uiLabelTrainingTime;
    private bool                            m_bInit;

    /// <summary>
    /// Sub-panel shown before the current one. OnSelectActivityBtnClick hides it when another title
    /// is picked.
    /// </summary>
    private GameObject                      m_objLastShowActivityPanel;
    /// <summary>
    /// Sub-panel currently displayed. If a selected title's type matches none of the known types,
    /// this keeps its previous value, and that older panel is shown and filled again.
    /// </summary>
    private GameObject                      m_objNowtShowActivityPanel;
    /// <summary>
    /// Last sub-panel redrawn by the panel-reset event. It lets repeated reset events for the same
    /// shown panel redraw it only once.
    /// </summary>
    private GameObject                      m_objNowtRefreshActivityPanel;

    //  初始化
    private void Awake()
    {
        // Seeds the once-per-second throttle in Update. Real time is used, so the throttle is not
        // affected by time scale.
        fLastTime = Time.realtimeSinceStartup;
    }
    // 开始时初始化物体变形
    private void Start()
    {
        // Near-zero scale keeps the panel effectively invisible until Initialization restores
        // scale 1 after setup.
        gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);

        // Setup does not run here. The handler for this global event removes itself and starts the
        // real initialization.
        Global.GetSingel().eventSrv.SubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, new tagEventData.CallBackFuntion(OnMainBgPanelOpenTitel));
    }

    // 打开标题回调函数
    private void OnMainBgPanelOpenTitel(tagBaseEvent baseEvent)
    {
        // Unsubscribing first makes the initialization run once, even if the event is raised
        // again. A new delegate over the same instance and method compares equal to the subscribed
        // one in C#.
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, new tagEventData.CallBackFuntion(OnMainBgPanelOpenTitel));

        // The coroutine runs on GameMainObj's MonoBehaviour, so its execution is tied to that
        // object rather than to this panel.
        GameMainObj.GetSingel().StartCoroutine(Initialization());
    }

    /// <summary>
    /// Handles the activity system's panel-reset event, subscribed in Init. It redraws the current
    /// sub-panel from fresh data, but only for sub-panels outside the excluded list, and only when
    /// that panel is not the one this handler redrew last.
    /// </summary>
    private void OnActivityEventPanelRest(tagBaseEvent baseEvent)
    {
        // Events of any other tagBaseEvent type fail the cast and are ignored.
        tagActivityPaneRest tagPaneRest = baseEvent as tagActivityPaneRest;
        if (tagPaneRest != null)
        {
            ActivityEntitySys pSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
            if (pSys == null)
            {
                return;
            }

            // 不在当前面板不刷新
            if (m_objNowtShowActivityPanel.name.CompareTo(m_objLoginActivityPanel.name) == 0 ||
                m_objNowtShowActivityPanel.name.CompareTo(m_objLevelActivityPanel.name) == 0 ||
                m_objNowtShowActivityPanel.name.CompareTo(m_objActivityTrainingPanel.name) == 0 ||
                m_objNowtShowActivityPanel.name.CompareTo(m_objActivitySpecialTrainingPanel.name) == 0 ||
                m_objNowtShowActivityPanel.name.CompareTo(m_objActivityCountRechargePanel.name) == 0 ||
                m_objNowtShowActivityPanel.name.CompareTo(m_objActivitySingleRechargePanel.name) == 0)
            {
                // The login, level, training, special-training, count-recharge and single-recharge
                // panels are matched by GameObject name and skipped here. Their own reply and
                // countdown callbacks call RestActivityPanel.
                return;
            }

            //不是当前活动不更新
            if (m_objNowtRefreshActivityPanel != null && m_objNowtRefreshActivityPanel == m_objNowtShowActivityPanel)
            {
                // m_objNowtRefreshActivityPanel is only overwritten after a redraw. A second reset
                // while the same panel is shown therefore does nothing, while switching to another
                // panel and back allows one more redraw.
                return;
            }

            // Title counters are refreshed before the content, so both show the new data.
            RefreshTitleNum();

            // 活动数据服务器重置
            UILabel uiLabelType = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectActivityBtn, "LabelType");
            UILabel uiLabelSType = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectActivityBtn, "LabelSmallType");
            if (uiLabelType == null || uiLabelSType == null)
            {
                return;
            }
            // Type and subtype come back from the selected button's label texts, which
            // CreateActivityTypeSelectPanel wrote as decimal numbers. int.Parse throws if a label
            // holds anything else.
            RestActivityPanel(m_objNowtShowActivityPanel, int.Parse(uiLabelType.text), int.Parse(uiLabelSType.text));

            // Recorded so the check above can skip repeat resets for this panel.
            m_objNowtRefreshActivityPanel = m_objNowtShowActivityPanel;
        }
    }
    // 初始化
    private IEnumerator Initialization()
    {
        // Waits one frame before building the UI.
        yield return null;
        Init();
        // Init's early returns still reach this line. The panel is restored to full scale even
        // when no player or activity system exists.
        gameObject.transform.localScale = new Vector3(1,1,1);
    }
    // 初始化
    private void Init()
    {
        // Child objects must be cached first, because the title list and the selection below read
        // them.
        InitPanel();
        // Add Event
        Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ACTIVITY_EVENT_PANEL_REST,new tagEventData.CallBackFuntion(OnActivityEventPanelRest));

        Entity Entity = Global.GetMainPlayer();
        if (Entity == null)
        {
            return;
        }

        ActivityEntitySys pSys = Entity.GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }

        NoviceGuideEntitySys pNoviceGuideEntitySys = Entity.GetSystem(EntitySystemType.EST_NOVICEGUIDE) as NoviceGuideEntitySys;
        if (pNoviceGuideEntitySys != null)
        {
            int nNoviceGuideActId = pNoviceGuideEntitySys.GetAvtiveId();

            // !活动中打开默认活动
            if (pNoviceGuideEntitySys.itfActive)
            {
                // Only these two guide step ids switch the default to the level activity. Other
                // steps keep whatever OpenTitel or the field initializer set.
                if (pNoviceGuideEntitySys.GetAvtiveId() == 1067 ||
                    pNoviceGuideEntitySys.GetAvtiveId() == 1095)
                {
                    m_firstShowPlaneType = eActivityType.E_Activity_Level;
                }
            }
        }
        // SortTitle is called on the system before the list is built from itfListtagActivityTitle,
        // so the buttons follow the list order left by that call.
        pSys.SortTitle();
        // Builds the title list and, as its last step, selects the default title, which triggers
        // the first content fill.
        CreateActivityTypeSelectPanel();

        m_fDelayTime = 30f;
    }

    /// <summary>
    /// Runs its body at most once per real-time second. When the special-training sub-panel is
    /// visible, it converts server time to seconds since midnight; for example 13:05:10 gives
    /// 13*3600 + 5*60 + 10 = 47110.
    /// </summary>
    void Update() 
    {
        if (Time.realtimeSinceStartup - fLastTime >= 1)
        {
            // Looked up here as well, in case Update runs before InitPanel has cached it.
            if (m_objActivitySpecialTrainingPanel == null)
            {
                m_objActivitySpecialTrainingPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "SpecialTrainingActivityPanel");
            }

            if (m_objActivitySpecialTrainingPanel.activeSelf == true)
            {
                Entity GameEntity = Global.GetMainPlayer();
                if (GameEntity == null)
                {
                    return;
                }

                ActivityEntitySys pSys = GameEntity.GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
                if (pSys == null)
                {
                    return;
                }

                int nServerDateTime = Global.GetSingel().GetSrvTime();
                DateTime tagDateTime = Utils.GetTime(nServerDateTime);
                int nHour = tagDateTime.Hour;
                int nMiuntes = tagDateTime.Minute;
                int nSeconds = tagDateTime.Second;
                int nTime = nHour * 3600 + nMiuntes * 60 + nSeconds;
            }

            // Reached only when no early return happened. If the player or the activity system is
            // missing, the throttle is not reset and the body runs again on the next frame.
            fLastTime = Time.realtimeSinceStartup;
        }
    } 

    //   初始化所有面板
    private void InitPanel()
    {
        // Caches each child used later, and only when the field is still null, so repeat calls
        // keep earlier references. Lookups go by object name, so a renamed child in the prefab
        // leaves its field null. Nested lookups must come after their parent: the training label
        // after the training panel, the CD-key input and label after their panel, and the tips
        // after the special-training panel.
        if (m_uiScorllViewActivitySelect == null)
        {
            m_uiScorllViewActivitySelect = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "ActivityTypeScrollView");
        }
        if (m_objActivitySelectPageTemp == null)
        {
            m_objActivityTypeItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ActivityTypeItem");
        }
        if (m_objActivitySelectPageTemp == null)
        {
            m_objActivitySelectPageTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ActivityTypeScorllViewPageTemp");
        }
        if (m_objActivityCountRechargePanel == null)
        {
            m_objActivityCountRechargePanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "CountRechargeActivityPanel");
        }
        if (m_objActivitySingleRechargePanel == null)
        {
            m_objActivitySingleRechargePanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "SingleRechargeActivityPanel");
        }
        if (m_objActivityTrainingPanel == null)
        {
            m_objActivityTrainingPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "TrainingActivityPanel");
        }
        if (m_objActivitySharePanel == null)
        {
            m_objActivitySharePanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "ShareActivityPanel");
        }
        if (m_uiLabelTrainingTime == null)
        {
            // Depends on m_objActivityTrainingPanel having been cached a few steps earlier.
            m_uiLabelTrainingTime = GuiMgr.GetComponentOnParent<UILabel>(m_objActivityTrainingPanel, "LabelContent");
        }
        if (m_objActivityBestLineUpPanel == null)
        {
            m_objActivityBestLineUpPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "BestLineUpActivityPanel");
        }
        if (m_objActivityAdvancePanel == null)
        {
            m_objActivityAdvancePanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "AdvanceActivityPanel");
        }
        if (m_uiAdvanceActivityScorllView == null)
        {
            m_uiAdvanceActivityScorllView = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "AdvanceActivityScrollView");
        }
        if (m_objAdvanceActivityItemTemp == null)
        {
            m_objAdvanceActivityItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "AdvanceActivityScorllViewItemTemp");
        }
        if (m_objAdvanceActivityItemTemp2 == null)
        {
            m_objAdvanceActivityItemTemp2 = GuiMgr.GetSingel().GetPanelObj(gameObject, "AdvanceActivityScorllViewItemTemp2");
        }
        if (m_objAdvanceActivityItemTemp3 == null)
        {
            m_objAdvanceActivityItemTemp3 = GuiMgr.GetSingel().GetPanelObj(gameObject, "AdvanceActivityScorllViewItemTemp3");
        }
        if (m_objActivitySpecialTrainingPanel == null)
        {
            m_objActivitySpecialTrainingPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "SpecialTrainingActivityPanel");
        }
        if (m_objActivityCDkeyExchangePanel == null)
        {
            m_objActivityCDkeyExchangePanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "GiftBagexchangeActivityPanel");
        }
        if (m_uiInputCDkey == null)
        {
            m_uiInputCDkey = GuiMgr.GetComponentOnParent<UIInput>(m_objActivityCDkeyExchangePanel, "Input");
        }
        if (m_uiTextkey == null)
        {
            m_uiTextkey = GuiMgr.GetComponentOnParent<UILabel>(m_objActivityCDkeyExchangePanel, "Labelkey");
        }
        if (m_objActivityFirstRechargePanel == null)
        {
            m_objActivityFirstRechargePanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "FirstRechargeActivityPanel");
        }
        if (m_objActivityReturnPanel == null)
        {
            // Uses the same object name as the first-recharge lookup above, so both fields refer
            // to the object found under that name.
            m_objActivityReturnPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "FirstRechargeActivityPanel");
        }
        if (m_objLoginActivityPanel == null)
        {
            m_objLoginActivityPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "LoginActivityPanel");
        }
        if (m_uiLoginActivityScorllView == null)
        {
            m_uiLoginActivityScorllView = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "LoginActivityScrollView");
        }
        if (m_objLoginActivityItemTemp == null)
        {
            m_objLoginActivityItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "LoginActivityScorllViewItemTemp");
        }
        if (m_objExchangeActivityPanel == null)
        {
            m_objExchangeActivityPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "ExchangeActivityPanel");
        }
        if (m_objCollectActivityPanel == null)
        {
            m_objCollectActivityPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "CollectActivityPanel");
        }
        if (m_objLevelActivityPanel == null)
        {
            m_objLevelActivityPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "LevelActivityPanel");
        }
        if (m_uiLevelActivityScorllView == null)
        {
            m_uiLevelActivityScorllView = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "LevelActivityScrollView");
        }
        if (m_objLevelActivityItemTemp == null)
        {
            m_objLevelActivityItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "LevelActivityScorllViewItemTemp");
        }

        // Special Training Open Tip
        if (objMorningTip == null)
        {
            // Both containers sit under the special-training panel, and the eight state objects
            // below sit under these containers. This block must therefore follow that panel's
            // lookup.
            objMorningTip = GuiMgr.GetSingel().GetPanelObj(m_objActivitySpecialTrainingPanel, "MorningTraining");
        }
        if (objEveningTip == null)
        {
            objEveningTip = GuiMgr.GetSingel().GetPanelObj(m_objActivitySpecialTrainingPanel, "EveningTraining");
        }

        // objMorningTip
        if (objMorningWaitTip == null)
        {
            objMorningWaitTip = GuiMgr.GetSingel().GetPanelObj(objMorningTip, "WaitJoin");
        }
        if (objMorningJoinTip == null)
        {
            objMorningJoinTip = GuiMgr.GetSingel().GetPanelObj(objMorningTip, "Join");
        }
        if (objMorningHadJoinTip == null)
        {
            objMorningHadJoinTip = GuiMgr.GetSingel().GetPanelObj(objMorningTip, "HadJoin");
        }
        if (objMorningNotJoinTip == null)
        {
            objMorningNotJoinTip = GuiMgr.GetSingel().GetPanelObj(objMorningTip, "NotJoin");
        }

        // objEveningTip
        if (objEveningWaitTip == null)
        {
            objEveningWaitTip = GuiMgr.GetSingel().GetPanelObj(objEveningTip, "WaitJoin");
        }
        if (objEveningJoinTip == null)
        {
            objEveningJoinTip = GuiMgr.GetSingel().GetPanelObj(objEveningTip, "Join");
        }
        if (objEveningHadJoinTip == null)
        {
            objEveningHadJoinTip = GuiMgr.GetSingel().GetPanelObj(objEveningTip, "HadJoin");
        }
        if (objEveningNotJoinTip == null)
        {
            objEveningNotJoinTip = GuiMgr.GetSingel().GetPanelObj(objEveningTip, "NotJoin");
        }

        // Common
        if (m_objPublicActivityPageTemp == null)
        {
            // Page template shared by every sub-panel's reward list. AddActivityItem clones it
            // once for each group of three items.
            m_objPublicActivityPageTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "PublicActivityScorllViewPageTemp");
        }
    }
    //  左边活动标题列表
    private void CreateActivityTypeSelectPanel()
    {
        int nLigtLayer = 1;

        // Builds one title button per entry of itfListtagActivityTitle. Besides the visible name,
        // each button stores its type, subtype and begin and end seconds as text in hidden labels,
        // and later code parses those texts back instead of keeping a separate lookup table.
        Entity GameEntity = Global.GetMainPlayer();
        if (GameEntity == null)
        {
            return;
        }

        ActivityEntitySys pSys = GameEntity.GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }
        // Old buttons are cleared first, so a second call, as made by
        // OnGetAwardSuccessUpdatePanel, rebuilds the list instead of appending to it.
        m_uiScorllViewActivitySelect.ClearAllItem();
        for (int i = 0; i < pSys.itfListtagActivityTitle.Count; i++)
        {
            // Clones the title template. Any field whose label is missing on the template is left
            // unset.
            GameObject objActivityItem = Instantiate(m_objActivityTypeItemTemp) as GameObject;
            if (objActivityItem != null)
            {
                //子项类型
                UILabel uiLinkLabelType = GuiMgr.GetComponentOnParent<UILabel>(objActivityItem, "LabelType");
                if (uiLinkLabelType != null)
                {
                    //类型
                    uiLinkLabelType.text = pSys.itfListtagActivityTitle[i].nMType.ToString();
                }
                //子项最小类型
                UILabel uiLinkLabelSType = GuiMgr.GetComponentOnParent<UILabel>(objActivityItem, "LabelSmallType");
                if (uiLinkLabelSType != null)
                {
                    uiLinkLabelSType.text = pSys.itfListtagActivityTitle[i].nSType.ToString();
                }
                //子项活动名称
                UILabel uiLinkLabelButtonText = GuiMgr.GetComponentOnParent<UILabel>(objActivityItem, "LabelButtonText");
                if (uiLinkLabelButtonText != null)
                {
                    uiLinkLabelButtonText.text = pSys.itfListtagActivityTitle[i].strActivityName;
                }
                //子项活动名称
                UILabel uiLabelButtonText1 = GuiMgr.GetComponentOnParent<UILabel>(objActivityItem, "LabelButtonText");
                if (uiLabelButtonText1 != null)
                {
                    uiLabelButtonText1.text = pSys.itfListtagActivityTitle[i].strActivityName;
                }
                //开始时间
                UILabel uiLabelBeginTime = GuiMgr.GetComponentOnParent<UILabel>(objActivityItem, "LabelBeginTime");
                if (uiLabelBeginTime != null)
                {
                    uiLabelBeginTime.text = pSys.itfListtagActivityTitle[i].nBeginTimeSecond.ToString();
                }
                //活动结束时间
                UILabel uiLabelEndTime = GuiMgr.GetComponentOnParent<UILabel>(objActivityItem, "LabelEndTime");
                if (uiLabelEndTime != null)
                {
                    uiLabelEndTime.text = pSys.itfListtagActivityTitle[i].nEndTimeSecond.ToString();
                }
                //进度文字提示
                GameObject objOpenTip = GuiMgr.GetSingel().GetPanelObj(objActivityItem, "OpenTip");
                // The open tip shows itfActiveNum only when it is above zero; zero or less hides
                // the tip.
                if (objOpenTip != null && pSys.itfListtagActivityTitle[i].itfActiveNum > 0)
                {
                    UILabel labelOpenNum = GuiMgr.GetComponentOnParent<UILabel>(objOpenTip, "LabelOpenNum");
                    if (labelOpenNum != null)
                    {
                        labelOpenNum.text = pSys.itfListtagActivityTitle[i].itfActiveNum.ToString();
                    }

                    objOpenTip.SetActive(true);
                }
                else
                {
                    objOpenTip.SetActive(false);
                }
                // Buttons are named by sort id, not by list position, and ClickBtnTitel and
                // RefreshTitleNum find them again by this name. Two titles sharing a sort id would
                // share a name.
                objActivityItem.name = "ActivityTitle" + pSys.itfListtagActivityTitle[i].nSortId.ToString();
                objActivityItem.SetActive(true);
                m_uiScorllViewActivitySelect.AddItem(objActivityItem);
                nLigtLayer++;
            }
        }

        // Lays out once, after all items are added.
        m_uiScorllViewActivitySelect.LayOut();
        // Selecting the default type here is what shows and fills the first sub-panel.
        ClickBtnTitel(itfFirstShowPlaneType);
    }

    //   其他面板调用后的显示功能
    public void ClickBtnTitel(eActivityType cardsType)
    {
        // Selects a title by activity type, for use by other panels. The first title whose nMType
        // equals the type supplies its nSortId, and the button named ActivityTitle plus that id is
        // clicked; a level title with sort id 4 gives ActivityTitle4.
        ActivityEntitySys pSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }

        // Stays 0 when no title has the requested type. The search then looks for ActivityTitle0,
        // and nothing is selected if no button has that name.
        int nSortId = 0;
        //查询当前类型排序号
        for (int i = 0; i != pSys.itfListtagActivityTitle.Count; i++)
        {
            if (pSys.itfListtagActivityTitle[i].nMType == (byte)cardsType)
            {
                nSortId = pSys.itfListtagActivityTitle[i].nSortId;
                break;
            }
        }
        GameObject objBtn = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ActivityTitle" + nSortId.ToString());
        if (objBtn != null)
        {
            // Goes through the same path as a user click.
            OnSelectActivityBtnClick(objBtn);
        }
    }

//-------------------------------------- UI ---------------------------------------
    // 界面左边按钮
    public void OnSelectActivityBtnClick(GameObject objBtn)
    {
        // Clicking the already selected button does nothing, which also avoids a redundant
        // refresh. On the first call the stored button is null, so the check passes.
        if (m_objLastSelectActivityBtn == objBtn && m_objLastSelectActivityBtn != null)
        {
            return;
        }

        // The previous sub-panel is hidden before the new one is chosen. If both selections map to
        // the same panel, it is activated again below.
        if (m_objLastShowActivityPanel != null)
        {
            m_objLastShowActivityPanel.SetActive(false);
        }

        // Swaps the highlight: the old button goes back to its click sprite and the new one shows
        // the light sprite. Each pair changes only if both of its sprites are found.
        GameObject objBgLight = GuiMgr.GetSingel().GetPanelObj(m_objLastSelectActivityBtn, "SpriteBackgroundLight");
        GameObject objBgClick = GuiMgr.GetSingel().GetPanelObj(m_objLastSelectActivityBtn, "SpriteBackgroundClick");
        if (objBgLight != null && objBgClick != null)
        {
            objBgClick.SetActive(true);
            objBgLight.SetActive(false);
        }  
        GameObject objBg1Light = GuiMgr.GetSingel().GetPanelObj(objBtn, "SpriteBackgroundLight");
        GameObject objBg1Click = GuiMgr.GetSingel().GetPanelObj(objBtn, "SpriteBackgroundClick");
        if (objBg1Light != null && objBg1Click != null)
        {
            objBg1Light.SetActive(true);
            objBg1Click.SetActive(false);
        }
        // Stored before the label check, so later callbacks redraw this button's activity even
        // when the checks below return early.
        m_objLastSelectActivityBtn = objBtn;

        // 当前选择活动类型 
        UILabel uiLabelType = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelType");
        // Each branch below parses the type text again and compares it with an eActivityType value
        // cast to byte. A type that matches no branch leaves the previously chosen panel in place.
        UILabel uiLabelSType = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelSmallType");
        if (uiLabelType == null || uiLabelSType == null)
        {
            return;
        }

        // 登录活动
        if (int.Parse(uiLabelType.text) == (byte)eActivityType.E_Activity_Login)
        {
            m_objNowtShowActivityPanel = m_objLoginActivityPanel;
        }
        // 等级活动
        else if (int.Parse(uiLabelType.text) == (byte)eActivityType.E_Activity_Level)
        {
            m_objNowtShowActivityPanel = m_objLevelActivityPanel;
        }
        
        // 收集活动
        else if (int.Parse(uiLabelType.text) == (byte)eActivityType.E_Activity_Collect)
        {
            m_objNowtShowActivityPanel = m_objCollectActivityPanel;
        }
        // 兑换活动
        else if (int.Parse(uiLabelType.text) == (byte)eActivityType.E_Activity_Exchange)
        {
            m_objNowtShowActivityPanel = m_objExchangeActivityPanel;
        }
        // 训练活动
        else if (int.Parse(uiLabelType.text) == (byte)eActivityType.E_Activity_Training)
        {
            m_objNowtShowActivityPanel = m_objActivityTrainingPanel;
        }

        // 特别训练活动
        else if (int.Parse(uiLabelType.text) == (byte)eActivityType.E_Activity_SpecialTraining)
        {
            m_objNowtShowActivityPanel = m_objActivitySpecialTrainingPanel;
        }
        // 累充
        else if (int.Parse(uiLabelType.text) == (byte)eActivityType.E_Activity_CountRecharge)
        {
            m_objNowtShowActivityPanel = m_objActivityCountRechargePanel;
        }
        // 单冲
        else if (int.Parse(uiLabelType.text) == (byte)eActivityType.E_Activity_SingleRecharge)
        {
            m_objNowtShowActivityPanel = m_objActivitySingleRechargePanel;
        }
        // 首充
        else if (int.Parse(uiLabelType.text) == (byte)eActivityType.E_Activity_FirstRecharge)
        {
            m_objNowtShowActivityPanel = m_objActivityFirstRechargePanel;
        }

        //回归活动
        else if (int.Parse(uiLabelType.text) == (byte)eActivityType.E_Activity_Return)
        {
            m_objNowtShowActivityPanel = m_objActivityReturnPanel;
        }

        // 战队巅峰
        else if (int.Parse(uiLabelType.text) == (byte)eActivityType.E_Activity_BestLineUp)
        {
            m_objNowtShowActivityPanel = m_objActivityBestLineUpPanel;
        }
        //礼包兑换
        else if (int.Parse(uiLabelType.text) == (byte)eActivityType.E_Activity_CDKey_Exchange)
        {
            m_objNowtShowActivityPanel = m_objActivityCDkeyExchangePanel;
        }

        // The panel is activated before its content is filled.
        m_objNowtShowActivityPanel.SetActive(true);

        // 清空未完成或未开启
        RestActivityPanel(m_objNowtShowActivityPanel, int.Parse(uiLabelType.text), int.Parse(uiLabelSType.text));

        // Recorded so the next selection can hide it.
        m_objLastShowActivityPanel = m_objNowtShowActivityPanel;
    }

    //活动内容刷新
    public void RestActivityPanel(GameObject objPanel, int nType, int nSType)
    {
        // Fills one sub-panel from the title whose nMType and nSType match the arguments; types
        // outside 1 to 12 and a null panel return at once. Recharge-single, collect and exchange
        // also get an end-time countdown. CD-key, training, first-recharge and special-training
        // fill their fixed layouts, and every other type gets a reward preview and a paged reward
        // list.
        if (objPanel == null || nType <= 0 || nType > 12)
        {
            return;
        }

        // Outputs collected from AddActivityItem: whether an entry with bGet set was found, the
        // page holding the first such entry, and how many pages were created.
        bool bDrag = false;
        int dargPageNum = 0;
        int pageALL = 0;
        Entity GameEntity = Global.GetMainPlayer();
        if (GameEntity == null)
        {
            return;
        }

        ActivityEntitySys pSys = GameEntity.GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }

        // In the paged-list branch the loop breaks after the first matching title. In the other
        // branches it keeps scanning, but later titles only match on the same type and subtype
        // pair.
        for (int i = 0; i != pSys.itfListtagActivityTitle.Count; i++)
        {
            if (pSys.itfListtagActivityTitle[i].nSType == nSType &&
                pSys.itfListtagActivityTitle[i].nMType == nType)
            {
                UILabel uiLabelActivityInstruction = GuiMgr.GetComponentOnParent<UILabel>(objPanel, "LabelActivityInstruction");
                if (uiLabelActivityInstruction != null)
                {
                    uiLabelActivityInstruction.text = pSys.itfListtagActivityTitle[i].strInstruction;
                }

                // These three types show a countdown to the title's end time.
                if (nType == (byte)eActivityType.E_Activity_SingleRecharge || 
                    nType == (byte)eActivityType.E_Activity_Collect          || 
                    nType == (byte)eActivityType.E_Activity_Exchange)
                {
                    int nServerDateTime = Global.GetSingel().GetSrvTime();

                    int nSencends = 0;
                    // Remaining seconds are clamped at zero once the end time has passed; an end
                    // of 10000 and a server time of 9400 give 600.
                    if (pSys.itfListtagActivityTitle[i].nEndTimeSecond >= nServerDateTime)
                    {
                        nSencends = pSys.itfListtagActivityTitle[i].nEndTimeSecond - nServerDateTime;
                    }

                    DateTime tagDateTime = Utils.GetTime(nSencends);
                    int nYear = tagDateTime.Year;
                    int nMonth = tagDateTime.Month;
                    int nDay = tagDateTime.Day;

                    UILabel uiLabelActivityTime = GuiMgr.GetComponentOnParent<UILabel>(objPanel, "LabelActivityTime");
                    if (uiLabelActivityTime != null)
                    {
                        CountDownTool tagsSrvTool = uiLabelActivityTime.GetComponent<CountDownTool>();
                        // The countdown starts at the current real time and runs for nSencends
                        // seconds, calling OnSingleRechargeTimeOver at zero; collect and exchange
                        // use the same callback. reSetInvoke is cleared here and set back to true
                        // by that callback.
                        tagsSrvTool.setTagsTime((long)Time.realtimeSinceStartup);
                        tagsSrvTool.m_fMaxSencends = nSencends;
                        tagsSrvTool.onCountDownZero = OnSingleRechargeTimeOver;
                        tagsSrvTool.reSetInvoke = false;
                    }
                }

                // 礼包兑换
                if (nType == (byte)eActivityType.E_Activity_CDKey_Exchange)
                {
                    // Activates one slot (Gift1, Gift2 and so on) per exchange entry. Slots beyond
                    // the entry count keep whatever active state they had.
                    for (int j = 0; j != pSys.itfListtagActivityTitle[i].m_ListTagCdkeyExchangeActivity.Count; j++)
                    {
                        GameObject obj = GuiMgr.GetSingel().GetPanelObj(m_objActivityCDkeyExchangePanel, "Gift" + (j + 1).ToString());
                        if (obj != null)
                        {
                            obj.SetActive(true);

                            UITexture uiTexturePic = GuiMgr.GetComponentOnParent<UITexture>(obj, "SpriteItemPic");
                            UILabel uiLabelNum = GuiMgr.GetComponentOnParent<UILabel>(obj, "LabelItemMoney");
                            UILabel uiLabelName = GuiMgr.GetComponentOnParent<UILabel>(obj, "LabelItemName");
                            if (uiTexturePic != null && uiLabelNum != null)
                            {
                                // SetCardsNameAndSprite fills the picture and writes a name into
                                // uiLabelNum. That text is replaced by strMoney right after, and
                                // the name shown comes from strName instead.
                                GuiMgr.GetSingel().SetCardsNameAndSprite(pSys.itfListtagActivityTitle[i].m_ListTagCdkeyExchangeActivity[j].nSid, 
                                                                         ref uiLabelNum, ref uiTexturePic);

                                uiLabelNum.text = pSys.itfListtagActivityTitle[i].m_ListTagCdkeyExchangeActivity[j].strMoney;
                                uiLabelName.text = pSys.itfListtagActivityTitle[i].m_ListTagCdkeyExchangeActivity[j].strName;
                            }
                        }
                    }
                }
                else if (nType == (byte)eActivityType.E_Activity_Training)
                {
                    // Training layout: two tip numbers, a progress text, nine join buttons and a
                    // cooldown timer, all derived from nTotalTrainingNum.
                    UILabel uiLabelTip1 = GuiMgr.GetComponentOnParent<UILabel>(objPanel, "LabelTip1");
                    UILabel uiLabelTip2 = GuiMgr.GetComponentOnParent<UILabel>(objPanel, "LabelTip2");
                    if (uiLabelTip1 != null && uiLabelTip2 != null)
                    {
                        //透支体力
                        int nServerDateTime = Global.GetSingel().GetSrvTime();
                        DateTime tagCurentDateTime = Utils.GetTime(nServerDateTime);
                        int nCurenttDay = tagCurentDateTime.Day;

                        DateTime tagDateTime = Utils.GetTime(pSys.itfListtagActivityTitle[i].m_tagTraining.nTimer);
                        int nTimerDay = tagDateTime.Day;

                        // Tip 1 counts the three-session blocks left. 0 to 2 sessions give 3, 3 to
                        // 5 give 2, 6 to 8 give 1, exactly 9 gives 0, and values above 9 keep the
                        // initial 0.
                        int nTipLabel1Value = 0;
                        if (pSys.itfListtagActivityTitle[i].m_tagTraining.nTotalTrainingNum < 3)
                        {
                            nTipLabel1Value = 3;
                        }
                        else if (pSys.itfListtagActivityTitle[i].m_tagTraining.nTotalTrainingNum >= 3 && 
                            pSys.itfListtagActivityTitle[i].m_tagTraining.nTotalTrainingNum < 6)
                        {
                            nTipLabel1Value = 2;
                        }
                        else if (pSys.itfListtagActivityTitle[i].m_tagTraining.nTotalTrainingNum >= 6 && 
                            pSys.itfListtagActivityTitle[i].m_tagTraining.nTotalTrainingNum < 9)
                        {
                            nTipLabel1Value = 1;
                        }
                        else if (pSys.itfListtagActivityTitle[i].m_tagTraining.nTotalTrainingNum == 9)
                        {
                            nTipLabel1Value = 0;
                        }

                        // Tip 2 is the sessions left out of nine; with 4 sessions done, tip 1 is 2
                        // and tip 2 is 5.
                        int nTipLabel2Value = 9 - pSys.itfListtagActivityTitle[i].m_tagTraining.nTotalTrainingNum;

                        uiLabelTip1.text = nTipLabel1Value.ToString();
                        uiLabelTip2.text = nTipLabel2Value.ToString();
                        
                    }

                    UILabel uiLabelHadTrainingNumTip = GuiMgr.GetComponentOnParent<UILabel>(objPanel, "LabelHadTrainingNumTip");
                    if (uiLabelHadTrainingNumTip != null)
                    {
                        // Language text 802 is formatted with the sessions done and the sessions
                        // left.
                        uiLabelHadTrainingNumTip.text = string.Format(DataManager.GetLanguage(802), 
                                                                      pSys.itfListtagActivityTitle[i].m_tagTraining.nTotalTrainingNum.ToString(), 
                                                                      (9 - pSys.itfListtagActivityTitle[i].m_tagTraining.nTotalTrainingNum).ToString());
                    }

                    // Buttons are found by the names Image ButtonJoin1 to Image ButtonJoin9, and
                    // each holds its own number in LabelId. A button is darkened when that number
                    // is at most the sessions done, so with 4 done, buttons 1 to 4 are dark.
                    GameObject[] objArryActivityTraining = new GameObject[9];
                    for (int k = 0; k < 9; k++)
                    {
                        objArryActivityTraining[k] = GuiMgr.GetSingel().GetPanelObj(objPanel, "Image ButtonJoin" + (k + 1).ToString());
                        GameObject objPanelBakground = GuiMgr.GetSingel().GetPanelObj(objArryActivityTraining[k], "BackgroundDark");
                        if (objPanelBakground == null)
                        {
                            // A missing background or id label on any button ends the whole
                            // refresh, so the cooldown timer below is not updated.
                            return;
                        }

                        UILabel LabelId = GuiMgr.GetComponentOnParent<UILabel>(objArryActivityTraining[k], "LabelId");
                        if (LabelId == null)
                        {
                            return;
                        }

                        // int.Parse throws if LabelId does not hold a number.
                        int nID = int.Parse(LabelId.text);


                        if (nID <= pSys.itfListtagActivityTitle[i].m_tagTraining.nTotalTrainingNum)
                        {
                            objPanelBakground.SetActive(true);
                        }
                        else
                        {
                            objPanelBakground.SetActive(false);
                        }
                    }

                    GameObject objBootomTime = GuiMgr.GetSingel().GetPanelObj(objPanel, "BootomTime");
                    if (objBootomTime == null)
                    {
                        return;
                    }
                    UILabel uiLabelCountTime = GuiMgr.GetComponentOnParent<UILabel>(objBootomTime, "LabelCountTime");
                    if (uiLabelCountTime == null)
                    {
                        return;
                    }
                    int nServerTime = Global.GetSingel().GetSrvTime();

                    // An nTimer of 0 leaves the timer object as it was. Otherwise nTimeSpan is
                    // compared as an absolute server time: once it has passed the timer hides, and
                    // before it, with fewer than nine sessions, a countdown is shown. With nine
                    // sessions done the timer is left untouched.
                    if (pSys.itfListtagActivityTitle[i].m_tagTraining.nTimer != 0)
                    {
                        int nTrainingCountDown = pSys.itfListtagActivityTitle[i].m_tagTraining.nTimeSpan;

                        if (nServerTime > nTrainingCountDown)
                        {
                            objBootomTime.SetActive(false);
                        }
                        else if (pSys.itfListtagActivityTitle[i].m_tagTraining.nTotalTrainingNum < 9)
                        {
                            objBootomTime.SetActive(true);
                            CountDownTool tagsSrvTool = uiLabelCountTime.GetComponent<CountDownTool>();
                            tagsSrvTool.setTagsTime((long)Time.realtimeSinceStartup);
                            // nTimeSpan 5000 and server time 4700 give a 300-second countdown.
                            tagsSrvTool.m_fMaxSencends = nTrainingCountDown - nServerTime;
                            tagsSrvTool.onCountDownZero = OnTrainingCountDownZero;
                            tagsSrvTool.reSetInvoke = false;
                        }
                    }
                }
                else if (nType == (byte)eActivityType.E_Activity_FirstRecharge)
                {
                    // Apart from the instruction label above, first recharge only needs its panel
                    // active.
                    objPanel.SetActive(true);
                }

                else if (nType == (byte)eActivityType.E_Activity_SpecialTraining)
                {
                    // 当前时间
                    int nServerDateTime = Global.GetSingel().GetSrvTime();
                    // Special training works from seconds since midnight on the server clock.
                    // 12:00 to 14:00 and 18:00 to 20:00 show a Join tip with the countdown hidden,
                    // and the other ranges count down to the next of those windows. The remaining
                    // morning and evening tips are chosen from nLastDoneSpecialTrainingNum.
                    DateTime tagDateTime = Utils.GetTime(nServerDateTime);
                    int nDay = tagDateTime.Day;
                    int nHour = tagDateTime.Hour;
                    int nMiuntes = tagDateTime.Minute;
                    int nSeconds = tagDateTime.Second;
                    int nTime = nHour * 3600 + nMiuntes * 60 + nSeconds;


                    // 倒计时标签 和 标签数据(前一天)
                    DateTime tagLastDoneDateTime = Utils.GetTime(pSys.itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingDayNum);
                    // Only the day of the month of the last completion is kept, and checks against
                    // nDay compare just that day number.
                    int nLastDoneDay = tagLastDoneDateTime.Day;
                    // A missing countdown group ends the refresh before any tip is touched.
                    GameObject objSpecialTrainingCountTime = GuiMgr.GetSingel().GetPanelObj(m_objActivitySpecialTrainingPanel, "SpecialTrainingCountTime");
                    if (objSpecialTrainingCountTime == null)
                    {
                        return;
                    }

                    // 1200 to 1400
                    if (nTime >= 43200 &&
                        nTime <= 50400)
                    {
                        // 43200 and 50400 are 12:00 and 14:00 in seconds, and both ends are
                        // included.
                        if (objSpecialTrainingCountTime.activeSelf == true)
                        {
                            objSpecialTrainingCountTime.SetActive(false);
                        }
                        // Defaults for this window are morning Join and evening WaitJoin. A
                        // same-day value of 2 shows the evening as HadJoin. A same-day value of 1
                        // shows the morning as HadJoin with the evening waiting. Other values, or
                        // a different day, keep the defaults.
                        objMorningJoinTip.SetActive(true);
                        objMorningWaitTip.SetActive(false);
                        objMorningHadJoinTip.SetActive(false);
                        objMorningNotJoinTip.SetActive(false);
                        objEveningJoinTip.SetActive(false);
                        objEveningWaitTip.SetActive(true);
                        objEveningHadJoinTip.SetActive(false);
                        objEveningNotJoinTip.SetActive(false);
                        if (pSys.itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingNum == 2 && nDay == nLastDoneDay)
                        {
                            objEveningJoinTip.SetActive(false);
                            objEveningWaitTip.SetActive(false);
                            objEveningHadJoinTip.SetActive(true);
                            objEveningNotJoinTip.SetActive(false);
                        }
                        else if (pSys.itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingNum == 1 && nDay == nLastDoneDay)
                        {
                            objEveningJoinTip.SetActive(false);
                            objEveningWaitTip.SetActive(true);
                            objEveningHadJoinTip.SetActive(false);
                            objEveningNotJoinTip.SetActive(false);

                            objMorningJoinTip.SetActive(false);
                            objMorningWaitTip.SetActive(false);
                            objMorningHadJoinTip.SetActive(true);
                            objMorningNotJoinTip.SetActive(false);
                        }
                        else if (pSys.itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingNum == 0)
                        {
                            objEveningJoinTip.SetActive(false);
                            objEveningWaitTip.SetActive(true);
                            objEveningHadJoinTip.SetActive(false);
                            objEveningNotJoinTip.SetActive(false);
                        }
                    }
                    // 0 to 1200
                    else if (nTime < 43200 && nTime > 0)
                    {
                        // Exactly 00:00:00 (nTime 0) fails every range test, including this one,
                        // so at that second the tips and the countdown keep their earlier state.
                        if (objSpecialTrainingCountTime.activeSelf == false)
                        {
                            objSpecialTrainingCountTime.SetActive(true);
                        }
                        // Seconds until 12:00; 10:00 (36000) gives 7200. nCountTimeState is
                        // written into the shared title data: 0 here and in the evening-to-noon
                        // branch, 1 in the afternoon branch.
                        int nCount = 43200 - nTime;
                        pSys.itfListtagActivityTitle[i].m_tagSpecialTraining.nCountTimeState = 0;
                        SetSpecialTrainingTime(nCount);

                        objMorningJoinTip.SetActive(false);
                        objMorningWaitTip.SetActive(true);
                        objMorningHadJoinTip.SetActive(false);
                        objMorningNotJoinTip.SetActive(false);
                        // Before noon the morning waits, and the evening tip depends only on the
                        // stored value, with no day check: 2 shows HadJoin, 1 shows NotJoin and 0
                        // shows WaitJoin.
                        if (pSys.itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingNum == 2)
                        {
                            objEveningJoinTip.SetActive(false);
                            objEveningWaitTip.SetActive(false);
                            objEveningHadJoinTip.SetActive(true);
                            objEveningNotJoinTip.SetActive(false);
                        }
                        else if (pSys.itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingNum == 1)
                        {
                            objEveningJoinTip.SetActive(false);
                            objEveningWaitTip.SetActive(false);
                            objEveningHadJoinTip.SetActive(false);
                            objEveningNotJoinTip.SetActive(true);
                        }
                        else if (pSys.itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingNum == 0)
                        {
                            objEveningJoinTip.SetActive(false);
                            objEveningWaitTip.SetActive(true);
                            objEveningHadJoinTip.SetActive(false);
                            objEveningNotJoinTip.SetActive(false);
                        }
                    }
                    // 1400 to 1800
                    else if (nTime > 50400 && nTime < 64800)
                    {
                        if (objSpecialTrainingCountTime.activeSelf == false)
                        {
                            objSpecialTrainingCountTime.SetActive(true);
                        }
                        // Seconds until 18:00 (64800); 15:30 (55800) gives 9000.
                        int nCount = 64800 - nTime;
                        pSys.itfListtagActivityTitle[i].m_tagSpecialTraining.nCountTimeState = 1;
                        SetSpecialTrainingTime(nCount);

                        objEveningJoinTip.SetActive(false);
                        objEveningWaitTip.SetActive(true);
                        objEveningHadJoinTip.SetActive(false);
                        objEveningNotJoinTip.SetActive(false);

                        // In the afternoon the evening waits, and the morning tip reads 1 as
                        // HadJoin, 2 as NotJoin and 0 as WaitJoin, again with no day check.
                        if (pSys.itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingNum == 1)
                        {
                            objMorningJoinTip.SetActive(false);
                            objMorningWaitTip.SetActive(false);
                            objMorningHadJoinTip.SetActive(true);
                            objMorningNotJoinTip.SetActive(false);
                        }
                        else if (pSys.itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingNum == 2)
                        {
                            objMorningJoinTip.SetActive(false);
                            objMorningWaitTip.SetActive(false);
                            objMorningHadJoinTip.SetActive(false);
                            objMorningNotJoinTip.SetActive(true);
                        }
                        else if (pSys.itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingNum == 0)
                        {
                            objMorningJoinTip.SetActive(false);
                            objMorningWaitTip.SetActive(true);
                            objMorningHadJoinTip.SetActive(false);
                            objMorningNotJoinTip.SetActive(false);
                        }

                    }
                    // 2000 to 2400
                    else if (nTime > 72000 && nTime < 86400)
                    {
                        if (objSpecialTrainingCountTime.activeSelf == false)
                        {
                            objSpecialTrainingCountTime.SetActive(true);
                        }
                        // Countdown length after 20:00. For example, at 21:00 (75600) it is 57600
                        // - 3600 = 54000 seconds.
                        int nCount = 57600 - (nTime - 72000);
                        pSys.itfListtagActivityTitle[i].m_tagSpecialTraining.nCountTimeState = 0;
                        SetSpecialTrainingTime(nCount);
                        
                        objMorningJoinTip.SetActive(false);
                        objMorningWaitTip.SetActive(true);
                        objMorningHadJoinTip.SetActive(false);
                        objMorningNotJoinTip.SetActive(false);
                        // The evening tip mapping is the same as in the before-noon branch.
                        if (pSys.itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingNum == 2)
                        {
                            objEveningJoinTip.SetActive(false);
                            objEveningWaitTip.SetActive(false);
                            objEveningHadJoinTip.SetActive(true);
                            objEveningNotJoinTip.SetActive(false);
                        }
                        else if (pSys.itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingNum == 1)
                        {
                            objEveningJoinTip.SetActive(false);
                            objEveningWaitTip.SetActive(false);
                            objEveningHadJoinTip.SetActive(false);
                            objEveningNotJoinTip.SetActive(true);
                        }
                        else if (pSys.itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingNum == 0)
                        {
                            objEveningJoinTip.SetActive(false);
                            objEveningWaitTip.SetActive(true);
                            objEveningHadJoinTip.SetActive(false);
                            objEveningNotJoinTip.SetActive(false);
                        }
                    }
                    else if (nTime >= 64800 && nTime <= 72000)
                    {
                        if (objSpecialTrainingCountTime.activeSelf == true)
                        {
                            objSpecialTrainingCountTime.SetActive(false);
                        }
                        // 64800 to 72000 is 18:00 to 20:00 with both ends included: the evening
                        // shows Join and the morning waits. A same-day value of 1 marks the
                        // morning HadJoin. A same-day value of 2 marks the evening HadJoin and
                        // puts the morning back to waiting.
                        objEveningJoinTip.SetActive(true);
                        objEveningWaitTip.SetActive(false);
                        objEveningHadJoinTip.SetActive(false);
                        objEveningNotJoinTip.SetActive(false);
                        objMorningJoinTip.SetActive(false);
                        objMorningWaitTip.SetActive(true);
                        objMorningHadJoinTip.SetActive(false);
                        objMorningNotJoinTip.SetActive(false);
                        if (pSys.itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingNum == 1 && nDay == nLastDoneDay)
                        {
                            objMorningJoinTip.SetActive(false);
                            objMorningWaitTip.SetActive(false);
                            objMorningHadJoinTip.SetActive(true);
                            objMorningNotJoinTip.SetActive(false);
                        }
                        else if (pSys.itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingNum == 2 && nDay == nLastDoneDay)
                        {
                            objMorningJoinTip.SetActive(false);
                            objMorningWaitTip.SetActive(true);
                            objMorningHadJoinTip.SetActive(false);
                            objMorningNotJoinTip.SetActive(false);

                            objEveningJoinTip.SetActive(false);
                            objEveningWaitTip.SetActive(false);
                            objEveningHadJoinTip.SetActive(true);
                            objEveningNotJoinTip.SetActive(false);
                        }
                        else if (pSys.itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingNum == 0)
                        {
                            objMorningJoinTip.SetActive(false);
                            objMorningWaitTip.SetActive(true);
                            objMorningHadJoinTip.SetActive(false);
                            objMorningNotJoinTip.SetActive(false);
                        }
                    }
                }

                else
                {
                    // 领取奖励活动的动态信息[在领取奖励时调用]
                    if (nType == (byte)eActivityType.E_Activity_Login ||
                        nType == (byte)eActivityType.E_Activity_Level)
                    {
                        // Login and level choose one entry for the top preview. The first
                        // ST_CAN_GET entry with a nonzero gift sid and count is shown. If the loop
                        // reaches the last entry and that entry is not ST_CAN_GET, it tries the
                        // first ST_GOTO_FINISH entry with such a gift. Failing that, it tries the
                        // last entry with such a gift, shown as not claimable.
                        int nCount = 0;
                        for (int j = 0; j != pSys.itfListtagActivityTitle[i].m_ListTagShowInfo.Count; j++)
                        {
                            // 活动状态[0可领取][1已经领取][-1未完成]
                            if (pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[j].nButtonState == (int)eActivityRechargeStatus.ST_CAN_GET)
                            {
                                nCount++;
                                if (pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[j].tagShowGift != null)
                                {
                                    if (pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[j].tagShowGift.nShoewGiftSid != 0 &&                          
                                        pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[j].tagShowGift.nShowGiftNum != 0)                             
                                    {
                                        bool bCanGet = true;
                                        // nCount counts every ST_CAN_GET entry passed, including
                                        // those without a gift. An entry that follows a gift-less
                                        // claimable one is therefore previewed as not claimable.
                                        if (nCount != 1)
                                        {
                                            bCanGet = false;
                                        }
                                        SetForcastGift(objPanel,
                                            pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[j].tagShowGift,
                                            pSys.itfListtagActivityTitle[i].nMType,
                                            pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[j].nTotalNum,
                                            bCanGet,
                                            pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[j].nSid);
                                        break;
                                    }
                                }
                            }
                            else if (j == pSys.itfListtagActivityTitle[i].m_ListTagShowInfo.Count - 1 &&
                                     pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[j].nButtonState !=
                                     (int)eActivityRechargeStatus.ST_CAN_GET)
                            {
                                // Fallback scan for an entry still to be finished.
                                for (int k = 0; k != pSys.itfListtagActivityTitle[i].m_ListTagShowInfo.Count; k++)
                                {
                                    if ( pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[k].nButtonState == (int)eActivityRechargeStatus.ST_GOTO_FINISH)
                                    {
                                        if (pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[k].tagShowGift != null)
                                        {
                                            if (pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[k].tagShowGift.nShoewGiftSid != 0 &&
                                                pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[k].tagShowGift.nShowGiftNum != 0)
                                            {
                                                SetForcastGift(objPanel,
                                                    pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[k].tagShowGift,
                                                    pSys.itfListtagActivityTitle[i].nMType,
                                                    pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[k].nTotalNum,
                                                    false,
                                                    pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[k].nSid);
                                                break;
                                            }
                                        }
                                    }
                                    else if (k == pSys.itfListtagActivityTitle[i].m_ListTagShowInfo.Count - 1 && 
                                        pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[j].nButtonState != (int)eActivityRechargeStatus.ST_GOTO_FINISH)
                                    {
                                        // Last resort: walks backwards from the end and previews
                                        // the final entry that has a gift.
                                        for (int l = pSys.itfListtagActivityTitle[i].m_ListTagShowInfo.Count - 1; l >= 0; l--)
                                        {
                                            if (pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[l].tagShowGift != null)
                                            {
                                                if (pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[l].tagShowGift.nShoewGiftSid != 0 &&
                                                    pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[l].tagShowGift.nShowGiftNum != 0)
                                                {
                                                    SetForcastGift(objPanel,
                                                        pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[l].tagShowGift,
                                                        pSys.itfListtagActivityTitle[i].nMType,
                                                        pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[l].nTotalNum,
                                                        false,
                                                        pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[l].nSid);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // 其他活动状态 && 预览
                    else
                    {
                        // 预览
                        int nPerviewIndex = pSys.itfListtagActivityTitle[i].m_ListTagShowInfo.Count;
                        // Other types preview only the last entry; the loop exists just to reach
                        // it.
                        for (int l = 0; l != pSys.itfListtagActivityTitle[i].m_ListTagShowInfo.Count; l++)
                        {
                            if (l == pSys.itfListtagActivityTitle[i].m_ListTagShowInfo.Count - 1)
                            {
                                // Collect and exchange pass the entry's bGet flag as the claimable
                                // state. The other types derive it from nButtonState being
                                // ST_CAN_GET.
                                if (nType == (byte)eActivityType.E_Activity_Exchange || 
                                    nType == (byte)eActivityType.E_Activity_Collect)
                                {
                                    SetForcastGift(objPanel,
                                                pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[l].tagShowGift,
                                                pSys.itfListtagActivityTitle[i].nMType,
                                                pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[l].nTotalNum,
                                                pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[l].bGet,
                                                pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[l].nSid);
                                }
                                else
                                {
                                    bool bCanGet = (pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[l].nButtonState == (int)eActivityRechargeStatus.ST_CAN_GET) ? true : false;
                                    SetForcastGift(objPanel,
                                                    pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[l].tagShowGift,
                                                    pSys.itfListtagActivityTitle[i].nMType,
                                                    pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[l].nTotalNum,
                                                    bCanGet,
                                                    pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[l].nSid);
                                }
                            }
                        }
                    }
                    // 底部领取列表
                    UIScorllViewEx uiUIScorllViewTemp = GuiMgr.GetComponentOnParent<UIScorllViewEx>(objPanel, "ActivityScrollView");
                    // The reward list is cleared and rebuilt on every refresh.
                    if (uiUIScorllViewTemp != null)
                    {
                        uiUIScorllViewTemp.ClearAllItem();
                    }                 
                    // 1-based running index that AddActivityItem turns into page numbers.
                    int nIndex = 1;
                    for (int j = 0; j != pSys.itfListtagActivityTitle[i].m_ListTagShowInfo.Count; j++)
                    {
                        //创建子项
                        GameObject objActivityItem = null;
                        // Entries with no conditions use the single-slot template. Collect and
                        // exchange pick template 1 to 4 by condition count, and the two recharge
                        // types pick it by gift count. Counts outside 1 to 4, and other types that
                        // have conditions, leave objActivityItem null.
                        if (pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[j].tagListItemCondition.Count == 0)
                        {
                            objActivityItem = GuiMgr.GetSingel().GetPanelObj(objPanel, "ActivityScorllViewItemTemp");
                        }
                        else
                        {
                            if (nType == (byte)eActivityType.E_Activity_Exchange || 
                                nType == (byte)eActivityType.E_Activity_Collect)
                            {
                                if (pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[j].tagListItemCondition.Count == 1)
                                {
                                    objActivityItem = GuiMgr.GetSingel().GetPanelObj(objPanel, "ActivityScorllViewItemTemp");
                                }
                                else if (pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[j].tagListItemCondition.Count == 2)
                                {
                                    objActivityItem = GuiMgr.GetSingel().GetPanelObj(objPanel, "ActivityScorllViewItemTemp2");
                                }
                                else if (pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[j].tagListItemCondition.Count == 3)
                                {
                                    objActivityItem = GuiMgr.GetSingel().GetPanelObj(objPanel, "ActivityScorllViewItemTemp3");
                                }
                                else if (pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[j].tagListItemCondition.Count == 4)
                                {
                                    objActivityItem = GuiMgr.GetSingel().GetPanelObj(objPanel, "ActivityScorllViewItemTemp4");
                                }
                            }
                            if (nType == (byte)eActivityType.E_Activity_CountRecharge || 
                                nType == (byte)eActivityType.E_Activity_SingleRecharge)
                            {
                                if (pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[j].taglistGift.Count == 1)
                                {
                                    objActivityItem = GuiMgr.GetSingel().GetPanelObj(objPanel, "ActivityScorllViewItemTemp");
                                }
                                else if (pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[j].taglistGift.Count == 2)
                                {
                                    objActivityItem = GuiMgr.GetSingel().GetPanelObj(objPanel, "ActivityScorllViewItemTemp2");
                                }
                                else if (pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[j].taglistGift.Count == 3)
                                {
                                    objActivityItem = GuiMgr.GetSingel().GetPanelObj(objPanel, "ActivityScorllViewItemTemp3");
                                }
                                else if (pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[j].taglistGift.Count == 4)
                                {
                                    objActivityItem = GuiMgr.GetSingel().GetPanelObj(objPanel, "ActivityScorllViewItemTemp4");
                                }
                            }
                        }
                        
                        // nIndex is post-incremented, so entries get 1, 2, 3 and so on. bDrag,
                        // dargPageNum and pageALL accumulate across these calls.
                        AddActivityItem(nType, objActivityItem, pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[j], nIndex++,
                            uiUIScorllViewTemp, ref bDrag, ref dargPageNum, ref pageALL);                     
                    }

                    if (bDrag == true)
                    {
                        // When the first entry with bGet lies beyond page 1, the list is scrolled
                        // a frame later to the middle of that page; page 3 of 4 gives (3 - 0.5) /
                        // 4 = 0.625. Otherwise the view resets to its start.
                        if (dargPageNum > 1)
                        {
                            StartCoroutine(LateDragPanel(uiUIScorllViewTemp, ((float)(dargPageNum - 0.5) / pageALL)));
                        }
                        else
                        {
                            uiUIScorllViewTemp.DragPanel.ResetPosition();
                        }
                    }                 
                    uiUIScorllViewTemp.LayOut();

                    // This branch stops after the first matching title.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Waits one frame, then applies the vertical drag amount and lays out again. x is fixed at
    /// 1.0, and the final false asks NGUI not to update the scroll bars.
    /// </summary>
    private IEnumerator LateDragPanel(UIScorllViewEx uiUIScorllViewTemp, float fValue)
    {
        yield return null;

        uiUIScorllViewTemp.DragPanel.SetDragAmount(1.0f, fValue, false);
        uiUIScorllViewTemp.LayOut();
    }

    //   子项内容添加
    public void AddActivityItem(int nType, GameObject objActivityItem, tagActivityShowInfo tagShowItem, int nIndex, 
        UIScorllViewEx uiUIScorllViewTemp, ref bool bDragPanel, ref int dargPageNum, ref int pageALL)
    {
        // Places one reward entry onto the page it belongs to. Pages are cloned on demand from the
        // shared page template. The entry itself is built by a callback registered with the scroll
        // view for that page, not here.
        GameObject objPage = null;

        // With three items per page, indices 1 to 3 go to ActivityPage1 and 4 to 6 to
        // ActivityPage2; index 7 gives (7 - 1) / 3 + 1 = 3.
        int nPageIndex = (nIndex - 1) / ACTIVITY_MAXNUM + 1;
        String strPageName = "ActivityPage" + nPageIndex.ToString();

        // 需要定位的位置
        if (bDragPanel == false && tagShowItem.bGet == true)
        {
            // Only the first entry with bGet set records its page; later ones are ignored because
            // bDragPanel is already true.
            bDragPanel = true;
            dargPageNum = nPageIndex;
        }

        // 创建新页
        if (nIndex % ACTIVITY_MAXNUM == 1)
        {
            // A page is cloned when the index opens one (1, 4, 7 and so on), and pageALL counts
            // these pages.
            objPage = Instantiate(m_objPublicActivityPageTemp) as GameObject;
            objPage.name = strPageName;
            objPage.SetActive(true);
            uiUIScorllViewTemp.AddItem(objPage);
            pageALL++;
        }

        //   查找选择板块
        if (objPage == null)
        {
            // For indices that continue a page, the page cloned by an earlier call is found again
            // by name under the scroll view.
            objPage = GuiMgr.GetSingel().GetPanelObj(uiUIScorllViewTemp.gameObject, strPageName);
        }

        if (objPage == null)
        {
            return;
        }

        // A page without this sprite gets no callback, so its entries are never created.
        UISprite uiChageTabSprite = GuiMgr.GetComponentOnParent<UISprite>(objPage, "Sprite (transparent)");
        if (uiChageTabSprite == null)
        {
            return;
        }


        // The closure captures this call's template, index, page and entry data. When invoked it
        // clones the template, names the clone Item plus the index, and parents it to the page
        // grid at unit scale and origin. It then asks the grid to reposition and fills the clone.
        OnPageItemCallFuc onPageItemCallFuc = () =>
        {
            //创建子项
            GameObject objItem = Instantiate(objActivityItem) as GameObject;
            if (objItem != null)
            {
                objItem.name = "Item" + nIndex.ToString();
                objItem.SetActive(true);
                UIGridEx uiGridEx = GuiMgr.GetComponentOnParent<UIGridEx>(objPage, "GridPage");
                if (uiGridEx != null)
                {
                    objItem.transform.parent = uiGridEx.gameObject.transform;
                    objItem.transform.localScale = Vector3.one;
                    objItem.transform.localPosition = Vector3.zero;
                    uiGridEx.repositionNow = true;
                }

                //更新子项
                UpdateActivityItemProperty(nType, objItem, tagShowItem);
            }
        };

        // When the callback runs is decided by UIScorllViewEx.
        uiUIScorllViewTemp.AddPageItemCallFuc(objPage, ref uiChageTabSprite, onPageItemCallFuc);
    }

    //   更新/刷新滚动框内容/状态判断
    public void UpdateActivityItemProperty(int nMtype, GameObject objActivityItem, tagActivityShowInfo tagShowItem)
    {
        // Fills one reward entry. The sid goes into a hidden LabelSid that the claim buttons read
        // from their parent. Login, level and the two recharge types list gifts with a three-state
        // button from nButtonState. Other types list conditions with have and need counts, a final
        // gift, and a button chosen from the condition totals.
        UILabel uiLabelActivitySid = GuiMgr.GetComponentOnParent<UILabel>(objActivityItem, "LabelSid");
        if (uiLabelActivitySid != null)
        {
            uiLabelActivitySid.text = tagShowItem.nSid.ToString();
        }

        // for LableItemCondition
        UILabel uiLabelItemCondition = GuiMgr.GetComponentOnParent<UILabel>(objActivityItem, "LabelItemTitleTip");
        // Without the title tip label, nothing else on the entry is filled.
        if (uiLabelItemCondition == null)
        {
            return;
        }

        if (nMtype == (byte)eActivityType.E_Activity_Login)
        {
            uiLabelItemCondition.text = string.Format(DataManager.GetLanguage(803), tagShowItem.nTotalNum.ToString());
        }
        else if (nMtype == (byte)eActivityType.E_Activity_Level)
        {
            // Level shows the @{804}@ marker, the level number and language text 581. Collect and
            // exchange append done and total counts, such as (2/5).
            uiLabelItemCondition.text = "@{804}@" + tagShowItem.nTotalNum.ToString() + DataManager.GetLanguage(581);
        }
        else if (nMtype == (byte)eActivityType.E_Activity_Collect)
        {
            uiLabelItemCondition.text = "@{805}@(" + tagShowItem.nDoneNum.ToString() + "/" + tagShowItem.nTotalNum.ToString() + ")";
        }
        else if (nMtype == (byte)eActivityType.E_Activity_Exchange)
        {
            uiLabelItemCondition.text = "@{806}@(" + tagShowItem.nDoneNum.ToString() + "/" + tagShowItem.nTotalNum.ToString() + ")";
        }

        GameObject objBtnHadGet = GuiMgr.GetSingel().GetPanelObj(objActivityItem, "Image ButtonHadGet");
        GameObject objBtnCanGet = GuiMgr.GetSingel().GetPanelObj(objActivityItem, "Image ButtonCanGet");
        GameObject objBtnNotGet = GuiMgr.GetSingel().GetPanelObj(objActivityItem, "Image ButtonNotGet");

        if (nMtype == (byte)eActivityType.E_Activity_Login ||
            nMtype == (byte)eActivityType.E_Activity_Level ||
            nMtype == (byte)eActivityType.E_Activity_SingleRecharge ||
            nMtype == (byte)eActivityType.E_Activity_CountRecharge)
        {
            // The button work runs inside the gift loop, so an entry with no gifts leaves its
            // buttons as the template had them. For the recharge types, the title text is rebuilt
            // on each pass from tagListItemCondition[i], which needs at least as many entries as
            // the gift list.
            for(int i = 0; i != tagShowItem.taglistGift.Count; i++)                     //礼物信息
            {
                if (nMtype == ((byte)eActivityType.E_Activity_SingleRecharge))
                {
                    //单笔充值显示进度
                    uiLabelItemCondition.text = "@{807}@" + tagShowItem.tagListItemCondition[i].nConditNeedNum.ToString() + 
                        DataManager.GetLanguage(581) + "(" + tagShowItem.nDoneNum.ToString() + "/" + tagShowItem.nTotalNum.ToString() + ")";
                }
                else if (nMtype == (byte)eActivityType.E_Activity_CountRecharge)
                {
                    //累计充值显示总额度
                    uiLabelItemCondition.text = "@{808}@" + tagShowItem.tagListItemCondition[i].nConditNeedNum.ToString() + DataManager.GetLanguage(581);
                }

                // Slots are named Gift1, Gift2 and so on, and the template needs one for every
                // gift index.
                GameObject obj = GuiMgr.GetSingel().GetPanelObj(objActivityItem, "Gift" + (i + 1).ToString());
                if (!obj.activeSelf)
                {
                    obj.SetActive(true);
                }  

                UILabel uiLabelItemName = GuiMgr.GetComponentOnParent<UILabel>(obj, "LabelItemName");
                UILabel uiLabelItemNum = GuiMgr.GetComponentOnParent<UILabel>(obj, "LabelItemNum");
                UITexture uiTextureItem = GuiMgr.GetComponentOnParent<UITexture>(obj, "SpriteItemPic");

                SetActivityItemNameAndPic(obj, tagShowItem.taglistGift[i].nGiftSid, tagShowItem.taglistGift[i].nGiftNum,
                    uiLabelItemName, uiTextureItem, nMtype);
                //未领取
                if (tagShowItem.nButtonState == -1)
                {
                    // -1, 0 and 1 are the three nButtonState values handled; any other value
                    // leaves the buttons unchanged.
                    objBtnHadGet.SetActive(false);
                    objBtnCanGet.SetActive(false);
                    objBtnNotGet.SetActive(true);
                }
                //可领取
                else if (tagShowItem.nButtonState == 0)
                {
                    objBtnHadGet.SetActive(false);
                    objBtnCanGet.SetActive(true);
                    objBtnNotGet.SetActive(false);
                }
                //已经领取
                else if (tagShowItem.nButtonState == 1)
                {
                    objBtnHadGet.SetActive(true);
                    objBtnCanGet.SetActive(false);
                    objBtnNotGet.SetActive(false);
                }
                //UI button object prevGroup, next Group                
                if (nMtype == (byte)eActivityType.E_Activity_Login || 
                    nMtype == (byte)eActivityType.E_Activity_Level)
                {
                    // Login and level also get the claim-order mark from UpdateBtnState.
                    UpdateBtnState(nMtype, tagShowItem.nSid, objActivityItem);
                }
            }
        }
        else
        {
            // Counts conditions whose done count reaches the need. Only slots that have a dark
            // overlay are counted.
            int nForcastCount = 0;
            for (int i = 0; i != tagShowItem.tagListItemCondition.Count; i++)
            {
                GameObject obj = GuiMgr.GetSingel().GetPanelObj(objActivityItem, "Gift" + (i + 1).ToString());
                if (!obj.activeSelf)
                {
                    obj.SetActive(true);
                }
                UILabel uiLabelItemName = GuiMgr.GetComponentOnParent<UILabel>(obj, "LabelItemName");
                UILabel uiLabelItemNum = GuiMgr.GetComponentOnParent<UILabel>(obj, "LabelItemNum");
                UITexture uiTextureItem = GuiMgr.GetComponentOnParent<UITexture>(obj, "SpriteItemPic");

                SetActivityItemNameAndPic(obj, tagShowItem.tagListItemCondition[i].nConditId, tagShowItem.tagListItemCondition[i].nConditNeedNum,
                    uiLabelItemName, uiTextureItem, nMtype);
                
                GameObject objGiftNumInfor = GuiMgr.GetSingel().GetPanelObj(obj, "GiftNumInfor");
                if (objGiftNumInfor != null)
                {
                    // For sids 48001 and 48002 the have/need block is not activated, though its
                    // labels are still written.
                    if (tagShowItem.tagListItemCondition[i].nConditId != 48001 && tagShowItem.tagListItemCondition[i].nConditId != 48002)
                    {
                        objGiftNumInfor.SetActive(true);
                    }
                    UILabel labelNumAll = GuiMgr.GetComponentOnParent<UILabel>(objGiftNumInfor, "LabelNumAll");
                    UILabel labelNumHave = GuiMgr.GetComponentOnParent<UILabel>(objGiftNumInfor, "LabelNumHave");

                    if (labelNumAll != null && labelNumHave != null)
                    {
                        labelNumAll.text = tagShowItem.tagListItemCondition[i].nConditNeedNum.ToString();
                        labelNumHave.text = tagShowItem.tagListItemCondition[i].nConditDoneNum.ToString();
                    }
                }
                GameObject objdark = GuiMgr.GetSingel().GetPanelObj(obj, "SpriteItemPicDark");
                if (objdark != null)
                {
                    // The dark overlay stays on while a condition is unmet: 1 of 2 leaves it dark,
                    // and 2 of 2 clears it.
                    bool bNodark = tagShowItem.tagListItemCondition[i].nConditDoneNum >= tagShowItem.tagListItemCondition[i].nConditNeedNum ? true : false;
                    objdark.SetActive(!bNodark);

                    if (bNodark)
                    {
                        nForcastCount++;
                    }
                }
            }

            GameObject FinalGift = GuiMgr.GetSingel().GetPanelObj(objActivityItem, "FinalGift");
            if (FinalGift != null)
            {
                UILabel labelFinalGiftName = GuiMgr.GetComponentOnParent<UILabel>(FinalGift, "LabelItemName");
                UITexture FinalGiftTexturePic = GuiMgr.GetComponentOnParent<UITexture>(FinalGift, "SpriteItemPic");

                // Each gift overwrites the same name and picture, so only the last gift stays
                // visible. SetActivityItemNameAndPic already appends the count for 48001 and
                // 48002, so it is appended here only for the other sids.
                for (int i = 0; i != tagShowItem.taglistGift.Count; i++)
                {
                    SetActivityItemNameAndPic(FinalGift, tagShowItem.taglistGift[i].nGiftSid, tagShowItem.taglistGift[i].nGiftNum,
                                              labelFinalGiftName, FinalGiftTexturePic, nMtype);
                    if (tagShowItem.taglistGift[i].nGiftSid != 48001 && tagShowItem.taglistGift[i].nGiftSid != 48002)
                    {
                        labelFinalGiftName.text = labelFinalGiftName.text + "x" + tagShowItem.taglistGift[i].nGiftNum.ToString();
                    }
                }
            }

            GameObject objDoneCondition = GuiMgr.GetSingel().GetPanelObj(objActivityItem, "Image ButtonNoNum");
            GameObject objGetCondition = GuiMgr.GetSingel().GetPanelObj(objActivityItem, "Image ButtonCanGet");
            GameObject objNotGetCondition = GuiMgr.GetSingel().GetPanelObj(objActivityItem, "Image ButtonNotGet");

            if (objDoneCondition != null && objGetCondition != null && objNotGetCondition != null)
            {
                // When the done count reaches the total, ButtonNoNum shows. Otherwise CanGet shows
                // if all conditions are met and NotGet if not; two conditions with one met show
                // NotGet.
                if (tagShowItem.nDoneNum >= tagShowItem.nTotalNum)
                {
                    objDoneCondition.SetActive(true);
                    objGetCondition.SetActive(false);
                    objNotGetCondition.SetActive(false);
                }
                else
                {
                    if (nForcastCount == tagShowItem.tagListItemCondition.Count)
                    {
                        objDoneCondition.SetActive(false);
                        objGetCondition.SetActive(true);
                        objNotGetCondition.SetActive(false);
                    }
                    else
                    {
                        objDoneCondition.SetActive(false);
                        objGetCondition.SetActive(false);
                        objNotGetCondition.SetActive(true);
                    }
                }
            }
        }
    }

    // 输出道具数据
    public void SetActivityItemNameAndPic(GameObject objItem,int nSid, int nNum, UILabel uiName, UITexture uiPic, int type)
    {
        // Writes the name and picture for a sid into the given label and texture. Sids 48001 and
        // 48002 use fixed language texts and textures with an xN count. Other sids use card data,
        // and the count is appended except for collect and exchange. Player and equipment cards
        // also get a background named card_ plus their star level, such as card_3.
        if (nSid == 48001)
        {
            uiName.text = DataManager.GetLanguage(597);
            GuiMgr.SetPropTexture(ref uiPic, "tubiao_jinqian");

            uiName.text = uiName.text + "x" + nNum.ToString();
        }
        else if (nSid == 48002)
        {
            uiName.text = DataManager.GetLanguage(766);
            GuiMgr.SetPropTexture(ref uiPic, "tubiao_daibi");

            uiName.text = uiName.text + "x" + nNum.ToString();
        }
        else
        {
            GuiMgr.GetSingel().SetCardsNameAndSprite(nSid, ref uiName, ref uiPic);
            if (type != (int)eActivityType.E_Activity_Collect && type != (int)eActivityType.E_Activity_Exchange)
            {
                uiName.text = uiName.text + "x" + nNum.ToString();
            }

            // The bag system only gates the next step; without it, the card background is skipped.
            BagEntitySys pBagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
            if (pBagSys == null)
            {
                return;
            }

            eCardsType eCard = eCardsType.E_CARDS_NONE;
            // eCard is filled by the lookup and decides whether a player or equipment background
            // applies. Other card kinds, and a null property, skip the background.
            Property pro = GuiMgr.GetSingel().GetCardsDataProperty(nSid, ref eCard);
            if (pro != null)
            {
                if (eCard == eCardsType.E_CARDS_PLAYER)
                {
                    Cards tmpCards = null;
                    // A virtual card is created only to read its star level.
                    tmpCards = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_PLAYER, (uint)nSid);

                    UISprite uiBackground = GuiMgr.GetComponentOnParent<UISprite>(objItem, "SpritePlayerBack");
                    UILabel uiLabelPlayerSid = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelItemPlayerSID");

                    if (uiBackground != null)
                    {
                        uiBackground.gameObject.SetActive(true);

                        int iNeedColor = tmpCards.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.STAR_LEVEL);
                        uiBackground.spriteName = "card_" + iNeedColor.ToString();
                    }
                }
                
                if (eCard == eCardsType.E_CARDS_EQUIP)
                {
                    Cards tmpCards = null;
                    tmpCards = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_EQUIP, (uint)nSid);

                    UISprite uiBackground = GuiMgr.GetComponentOnParent<UISprite>(objItem, "SpritePlayerBack");
                    UILabel uiLabelPlayerSid = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelItemPlayerSID");

                    if (uiBackground != null)
                    {
                        uiBackground.gameObject.SetActive(true);

                        int iNeedColor = tmpCards.itfDataProperty.ToInt((uint)eEquipCardsDataProperty.STAR_LEVEL);
                        uiBackground.spriteName = "card_" + iNeedColor.ToString();
                    }
                }
            }          
        }
    }

    // 领取显示数据
    public void SetForcastGift(GameObject objPanel, tagActivityShowGift tagShowGift, int nMtype, int nDoneTotalNum, bool bCanGet,int nSid)
    {
        // Fills the ForcastGift preview block of a sub-panel. Both claim buttons and the back
        // object are hidden first. The gift is then shown as an icon and name for the two fixed
        // sids and for item cards, or as a full card entity for other card kinds. The tip text and
        // the can-get button's hidden sid depend on the activity type, and the last lines show one
        // of the two buttons.
        GameObject objForcast = GuiMgr.GetSingel().GetPanelObj(objPanel, "ForcastGift");
        if (objForcast == null)
        {
            return;
        }

        GameObject objBtnCanGet = GuiMgr.GetSingel().GetPanelObj(objForcast, "ButtonCanGetShowGift");
        if (objBtnCanGet != null)
        {
            objBtnCanGet.SetActive(false);
        }
        GameObject objBtnCanNotGet = GuiMgr.GetSingel().GetPanelObj(objForcast, "ButtonCanNotGetShowGift");
        if (objBtnCanNotGet != null)
        {
            objBtnCanNotGet.SetActive(false);
        }
        // OnGetFrocastBtnClick and the other preview handlers read the sid from this label.
        UILabel labelSid = GuiMgr.GetComponentOnParent<UILabel>(objBtnCanGet, "LabelSid");

        GameObject objMonkAndDamondBack = GuiMgr.GetSingel().GetPanelObj(objForcast, "ObjMongAndDamondBack");
        if (objMonkAndDamondBack != null)
        {
            objMonkAndDamondBack.SetActive(false);
        }

        // A missing texture or name label returns with both buttons still hidden.
        UITexture uiTextureItem = GuiMgr.GetComponentOnParent<UITexture>(objForcast, "SpriteItemPic");
        if (uiTextureItem == null)
        {
            return;
        }
        UILabel uiLabelItemName = GuiMgr.GetComponentOnParent<UILabel>(objForcast, "LabelItemName");
        if (uiLabelItemName == null)
        {
            return;
        }

        GameObject objCard = GuiMgr.GetSingel().GetPanelObj(objPanel, "ForcastCard");
        if (objCard != null)
        {
            // The old preview card is renamed before Destroy because Unity destroys objects only
            // at the end of the frame. The new name keeps a lookup for ForcastCard from finding
            // the old card in between.
            objCard.name = "destroy";
            Destroy(objCard);
        }
        
        if (tagShowGift.nShoewGiftSid == 48001)
        {
            uiTextureItem.gameObject.SetActive(true);
            uiLabelItemName.gameObject.SetActive(true);
            objMonkAndDamondBack.SetActive(true);
            GuiMgr.SetPropTexture(ref uiTextureItem, "tubiao_jinqian");
            uiLabelItemName.text = DataManager.GetLanguage(597) + "x" + tagShowGift.nShowGiftNum.ToString();
        }
        else if (tagShowGift.nShoewGiftSid == 48002)
        {
            uiTextureItem.gameObject.SetActive(true);
            uiLabelItemName.gameObject.SetActive(true);
            objMonkAndDamondBack.SetActive(true);
            GuiMgr.SetPropTexture(ref uiTextureItem, "tubiao_daibi");
            uiLabelItemName.text = DataManager.GetLanguage(766) + "x" + tagShowGift.nShowGiftNum.ToString();
        }
        else
        {          
            eCardsType eCard = eCardsType.E_CARDS_NONE;
            Property pro = GuiMgr.GetSingel().GetCardsDataProperty(tagShowGift.nShoewGiftSid, ref eCard);
            if (pro != null)
            {
                Cards tmpCards = CardsManager.CreateVirtualCards(eCard, (uint)tagShowGift.nShoewGiftSid);
                // A null virtual card returns before the tip and buttons are set, leaving both
                // buttons hidden.
                if (tmpCards == null)
                {
                    return;
                }
                // Non-item cards get a card entity parented to the preview at local position (16,
                // 167, -5). Items reuse the texture and the name label instead.
                if (eCard != eCardsType.E_CARDS_ITEM)
                {
                    GameObject objNewCard = GuiMgr.GetSingel().CreateCardEntity(tmpCards);
                    if (objNewCard == null)
                    {
                        return;
                    }
                    objNewCard.name = "ForcastCard";
                    objNewCard.transform.parent = objForcast.transform;
                    objNewCard.transform.localScale = new Vector3(1,1,1);
                    objNewCard.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
                    objNewCard.transform.localPosition = new Vector3(16f, 167f, -5f);
                }
                else if (eCard == eCardsType.E_CARDS_ITEM)
                {
                    uiTextureItem.gameObject.SetActive(true);
                    uiLabelItemName.gameObject.SetActive(true);
                    objMonkAndDamondBack.SetActive(true);
                    GuiMgr.SetPropTexture(ref uiTextureItem, tmpCards.itfDataProperty.ToString((uint)eItemDataProperty.PIC));
                    uiLabelItemName.text = tmpCards.itfDataProperty.ToString((uint)eItemDataProperty.NAME) + "x" + tagShowGift.nShowGiftNum.ToString();
                }               
            }            
        }

        UILabel uiLabelGetForcastTip = GuiMgr.GetComponentOnParent<UILabel>(objForcast, "LabelGetForcastTip");
        if (uiLabelGetForcastTip != null)
        {
            // Login and level format language texts 809 and 810 with nDoneTotalNum, collect and
            // exchange use fixed markers, and the recharge types write no sid. Any other type
            // leaves the tip and the sid as they were.
            if (nMtype == (byte)eActivityType.E_Activity_Login)
            {
                uiLabelGetForcastTip.text = string.Format(DataManager.GetLanguage(809), nDoneTotalNum.ToString());
                labelSid.text = nSid.ToString();
            }
            else if (nMtype == (byte)eActivityType.E_Activity_Level)
            {
                uiLabelGetForcastTip.text = string.Format(DataManager.GetLanguage(810), nDoneTotalNum.ToString());
                labelSid.text = nSid.ToString();
            }
            else if (nMtype == (byte)eActivityType.E_Activity_Collect)
            {
                uiLabelGetForcastTip.text = "@{775}@";
                labelSid.text = nSid.ToString();
            }
            else if (nMtype == (byte)eActivityType.E_Activity_Exchange)
            {
                uiLabelGetForcastTip.text = "@{774}@";
                labelSid.text = nSid.ToString();
            }
            else if (nMtype == (byte)eActivityType.E_Activity_CountRecharge || 
                     nMtype == (byte)eActivityType.E_Activity_SingleRecharge)
            {
                uiLabelGetForcastTip.text = "@{773}@";
            }
        }

        // Exactly one of the two buttons ends up visible.
        objBtnCanGet.SetActive(bCanGet);
        objBtnCanNotGet.SetActive(!bCanGet);
    }
    //活动登录奖励成功后刷新滚动条
    public void OnGetAwardSuccessUpdatePanel()
    {
        // Rebuilds the whole title list. Its last step selects itfFirstShowPlaneType again.
        CreateActivityTypeSelectPanel();
    }

    //   设置当前面板的物体组的交互状态
    public void UpdateBtnState(int nType, int nSid, GameObject objActivityItem)
    {
        // Writes the claim-order mark into LabelStat on the can-get button, which the login and
        // level claim handlers read. A claimable entry gets 1 when it is first or its predecessor
        // is not claimable, and 0 when its predecessor is also claimable. States [1, 0, 0, -1]
        // give the second entry 1 and the third 0, and entries that are not claimable keep the
        // template's text.
        GameObject objBtnHadGet = GuiMgr.GetSingel().GetPanelObj(objActivityItem, "Image ButtonHadGet");
        GameObject objBtnCanGet = GuiMgr.GetSingel().GetPanelObj(objActivityItem, "Image ButtonCanGet");
        GameObject objBtnNotGet = GuiMgr.GetSingel().GetPanelObj(objActivityItem, "Image ButtonNotGet");

        UILabel uiLabelStat = GuiMgr.GetComponentOnParent<UILabel>(objBtnCanGet, "LabelStat");
        if (uiLabelStat == null)
        {
            return;
        }

        ActivityEntitySys pSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }

        // All titles of the given type are searched, and the entry is matched by sid.
        for (int i = 0; i != pSys.itfListtagActivityTitle.Count; i++)
        {
            if (pSys.itfListtagActivityTitle[i].nMType == nType)
            {
                for (int j = 0; j != pSys.itfListtagActivityTitle[i].m_ListTagShowInfo.Count; j++)
                {
                    if (pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[j].nSid == nSid)
                    {
                        if (j == 0)
                        {
                            if (pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[j].nButtonState == (int)eActivityRechargeStatus.ST_CAN_GET)
                            {
                                uiLabelStat.text = "1";
                            }
                        }
                        else
                        {
                            if (pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[j - 1].nButtonState == (int)eActivityRechargeStatus.ST_CAN_GET)
                            {
                                if (pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[j].nButtonState == (int)eActivityRechargeStatus.ST_CAN_GET)
                                {
                                    uiLabelStat.text = "0";
                                }
                            }
                            else
                            {
                                if (pSys.itfListtagActivityTitle[i].m_ListTagShowInfo[j].nButtonState == (int)eActivityRechargeStatus.ST_CAN_GET)
                                {
                                    uiLabelStat.text = "1";
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    // 报名
    public void OnLoginGetAwardBtnClick(GameObject objBtn)
    {
        // Login claim button. LabelStat 1 sends a request with the sid from the parent item's
        // LabelSid. 0 shows the claim-in-order message, and any other text does nothing.
        UILabel uiLabelStat = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelStat");
        if (uiLabelStat == null)
        {
            return;
        }

        if (uiLabelStat.text.Equals("1"))
        {
            ActivityEntitySys pSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
            if (pSys == null)
            {
                return;
            }

            UILabel uiLabelSid = GuiMgr.GetComponentOnParent<UILabel>(objBtn.transform.parent.gameObject, "LabelSid");
            if (uiLabelSid == null)
            {
                return;
            }

            // int.Parse throws if LabelSid is not numeric.
            pSys.SendGetLoginActivityAwardMsg(int.Parse(uiLabelSid.text));
        }
        else if (uiLabelStat.text.Equals("0"))
        {
            UIMessageBox.GetSingel().Show("需按顺序领取",true);
        }
    }

    //登录活动返回服务器登录活动领取信息
    public void OnLoginActivityGetAwardSuccessCallBack(bool bClickSubmit, string strAwardTip)
    {
        // Acts only when bClickSubmit is true: shows the award text, refreshes the title counters
        // and redraws. Type and subtype are read again from m_objLastSelectActivityBtn, so the
        // redraw targets whichever title is selected when the reply arrives.
        if (bClickSubmit == true)
        {
            Entity GameEntity = Global.GetMainPlayer();
            if (GameEntity == null)
            {
                return;
            }

            ActivityEntitySys pSys = GameEntity.GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
            if (pSys == null)
            {
                return;
            }

            UIMessageBox.GetSingel().ShowPrompT(strAwardTip);

            RefreshTitleNum();

            // 活动数据服务器重置
            UILabel uiLabelType = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectActivityBtn, "LabelType");
            UILabel uiLabelSType = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectActivityBtn, "LabelSmallType");
            if (uiLabelType == null || uiLabelSType == null)
            {
                return;
            }

            RestActivityPanel(m_objNowtShowActivityPanel, int.Parse(uiLabelType.text), int.Parse(uiLabelSType.text));

        }
    }
    //预览广告
    public void OnGetFrocastBtnClick(GameObject objBtn)
    {
        // Preview claim. The sid comes from LabelSid under the clicked button itself, which
        // SetForcastGift wrote for login and level previews.
        Entity GameEntity = Global.GetMainPlayer();
        if (GameEntity == null)
        {
            return;
        }
        ActivityEntitySys pSys = GameEntity.GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }
        UILabel uiLabelSid = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelSid");
        if (uiLabelSid == null)
        {
            return;
        }
        pSys.SendGetLoginActivityAwardMsg(int.Parse(uiLabelSid.text));
    }

    // 玩家数据更新
    public void UpdateLineUpPlayerProperty(int index)
    {
        // Fills line-up block index, which must be 0 to 10. Every required child is looked up
        // first, and any missing child returns before the block is activated.
        UITexture uiTextureHead = GuiMgr.GetComponentOnParent<UITexture>(m_arryLineUpBlock[index], "SpriteHead");
        if (uiTextureHead == null)
        {
            return;
        }
        UISprite uiSpritePos = GuiMgr.GetComponentOnParent<UISprite>(m_arryLineUpBlock[index], "SpriteGreen");
        if (uiSpritePos == null)
        {
            return;
        }
        UILabel uiLabelPosName = GuiMgr.GetComponentOnParent<UILabel>(m_arryLineUpBlock[index], "LabelPosName");
        if (uiLabelPosName == null)
        {
            return;
        }
        UILabel uiLabelCapacityNum = GuiMgr.GetComponentOnParent<UILabel>(m_arryLineUpBlock[index], "LabelCapacityNum");
        if (uiLabelCapacityNum == null)
        {
            return;
        }

        UILabel uiLabelAttributePropertyName = GuiMgr.GetComponentOnParent<UILabel>(m_arryLineUpBlock[index], "LabelPropertyName");
        if (uiLabelAttributePropertyName == null)
        {
            return;
        }

        UILabel uiLabelAttributeValue = GuiMgr.GetComponentOnParent<UILabel>(m_arryLineUpBlock[index], "LabelValue");
        if (uiLabelAttributeValue == null)
        {
            return;
        }


        UISprite uiSpriteBackground = GuiMgr.GetComponentOnParent<UISprite>(m_arryLineUpBlock[index], "Background");
        if (uiSpriteBackground == null)
        {
            return;
        }

        UISlider uiSliderProgress = GuiMgr.GetComponentOnParent<UISlider>(m_arryLineUpBlock[index], "Progress Bar");
        if (uiSliderProgress == null)
        {
            return;
        }
       
        m_arryLineUpBlock[index].SetActive(true);

        // Get Info        
        ActivityEntitySys pSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }
        // Entries are dash-separated: field 0 is the player card sid, field 1 a kind from 1 to 4
        // that picks the property name, and field 2 the bonus value. 305-3-12 gives sid 305,
        // language text 559 and +12%.
        string str = pSys.m_tagBestLineUp.strArrayPlayerInofr[index];
        string[] strArray = str.Split("-".ToCharArray());

        BagEntitySys pBagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (pBagSys == null)
        {
            return;
        }
        // The bag system is only checked for presence. The card is a virtual player card built
        // from the sid.
        Cards pCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_PLAYER, (uint)int.Parse(strArray[0]));
        if (pCard == null)
        {
            return;
        }


        // G01 for arryIndex
        UILabel labelGuidArrayIndex = GuiMgr.GetComponentOnParent<UILabel>(m_arryLineUpBlock[index], "LabelGuid");
        // The sid kept in LabelGuid is parsed by OnPlayerClick and used by the team comparison
        // below.
        if (labelGuidArrayIndex != null)
        {
            labelGuidArrayIndex.text = strArray[0];
        }

        // G02 头像,位置图片,位置
        GuiMgr.SetPlayerHeadTexture(ref uiTextureHead, pCard.itfDataProperty.ToString((uint)ePlayerCardsDataProperty.PIC));
        UpdatePlayerPosPicAndPosName(uiSpritePos, uiLabelPosName, pCard);

        // 背景颜色
        GuiMgr.SetTeamPanelPlayerCardsStarLevelBg(ref uiSpriteBackground, ref pCard);

        uiLabelCapacityNum.text = (((PlayerCards)pCard).GetAbilityVal(ePlayerCardsSmallStations.NONE)).ToString();
        // Star level divided by five gives the bar fill; 4 stars give 0.8.
        uiSliderProgress.sliderValue = (float)pCard.itfDataProperty.ToFloat((uint)ePlayerCardsDataProperty.STAR_LEVEL) / 5;

        // C01
        int iKind = int.Parse(strArray[1]);
        // Kinds outside 1 to 4 leave the name label with its previous text before the value is
        // appended.
        if (iKind == 1)
        {
            uiLabelAttributePropertyName.text = DataManager.GetLanguage(604);
        }
        else if (iKind == 2)
        {
            uiLabelAttributePropertyName.text = DataManager.GetLanguage(765);
        }
        else if (iKind == 3)
        {
            uiLabelAttributePropertyName.text = DataManager.GetLanguage(559);
        }
        else if (iKind == 4)
        {
            uiLabelAttributePropertyName.text = DataManager.GetLanguage(656);
        }
        // C02
        uiLabelAttributeValue.text = "+" + strArray[2] + "%";
        uiLabelAttributePropertyName.text = uiLabelAttributePropertyName.text + uiLabelAttributeValue.text;
        TeamEntitySys pTeamSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAM) as TeamEntitySys;
        if ( pTeamSys == null)
        {
            return;
        }
        // Compariare 
        if (System.Array.Exists(pTeamSys.itfArryLineUpPlayerTemp, child => child == labelGuidArrayIndex.text))
        {
            // If the sid string appears in the team's line-up array, BackgroundLight is activated.
            // That object is looked up under the best-line-up panel as a whole, not under this
            // block.
            GameObject objBackgroundLight = GuiMgr.GetSingel().GetPanelObj(m_objActivityBestLineUpPanel, "BackgroundLight");
            if (objBackgroundLight != null)
            {
                objBackgroundLight.SetActive(true);
            }
        }
    }

    // 玩家头像挂件
    public void UpdatePlayerPosPicAndPosName(UISprite SpritePos, UILabel LabelPos, Cards cards)
    {
        // GOOD_LOC values 1 to 4 select markers 996 to 999 and sprites cardtype1 to cardtype4. Any
        // other value leaves both untouched.
        int nCardsPos = cards.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.GOOD_LOC);
        if (nCardsPos == 1)
        {
            LabelPos.text = "@{996}@";
            SpritePos.spriteName = "cardtype1";
        }
        else if (nCardsPos == 2)
        {
            LabelPos.text = "@{997}@";
            SpritePos.spriteName = "cardtype2";
        }
        else if (nCardsPos == 3)
        {
            LabelPos.text = "@{998}@";
            SpritePos.spriteName = "cardtype3";
        }
        else if (nCardsPos == 4)
        {
            LabelPos.text = "@{999}@";
            SpritePos.spriteName = "cardtype4";
        }
    }

    // 玩家大卡片控制
    public void OnPlayerClick(GameObject objPlayer)
    {
        // 目的是解决 当我正在看 玩家大卡 时候 点击 那么会打开太多同名面板 如果有争对性的打开那么 就不会影响旁边的东西了 
        GuiMgr.GetSingel().ShowPanelObj("ActivityAnchor", false);

        // The big-card anchor is shown only after the activity anchor has been hidden.
        GameObject gameObj = GuiMgr.GetSingel().ShowPanelObj("BigCardAnchor", true);

        BagEntitySys pBagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        // G01 for sid
        int nbageSid = 0;
        UILabel uiLabelGuid = GuiMgr.GetComponentOnParent<UILabel>(objPlayer, "LabelGuid");
        if (uiLabelGuid != null)
        {
            // nbageSid stays 0 when the label is missing, and a virtual card is still created for
            // that value.
            nbageSid = int.Parse(uiLabelGuid.text);
        }
        Cards pCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_PLAYER, (uint)nbageSid);

        if (gameObj != null)
        {
            // If the anchor or its BigCardPanel is missing, the card is created but not shown.
            BigCardPanel BigCard = GuiMgr.GetComponentOnParent<BigCardPanel>(gameObj, "BigCardPanel");
            if (BigCard != null)
            {
                BigCard.itfStrOpenedPanel = "ActivityAnchor";
                BigCard.InitPanel(pCard, eCardsType.E_CARDS_PLAYER, null, eVirtualBagPanelOpenEvent.E_VBPO_EVENT_CHANGE_PLAYER);
            }
        }
    }    

    /// <summary>
    /// Grid position for a zero-based index with 41 columns at 16-unit spacing; rows run downward
    /// from y = 30, and z is -1. Index 45 wraps once after 41 steps and lands at column 4, row 1,
    /// giving (64, 14, -1). Index 0 gives (0, 30, -1).
    /// </summary>
    public Vector3 GetGirdPos(int nIndex)
    {
        int nMaxY = 41;
        float fIntervalX = 16.0f;
        float fIntervalY = 16.0f;
        int nX = 0;
        int nY = 0;

        // Steps through the index one at a time, wrapping the column to 0 and moving down a row
        // each time it reaches 41.
        for (int i = 0; i < nIndex; i++)
        {
            if ((++nX) >= nMaxY && nMaxY > 0)
            {
                nX = 0;
                nY++;
            }
        }

        return new Vector3(fIntervalX * nX, -fIntervalY * nY + 30, -1);
    }

    // Level活动控制
    public void OnLevelGetAwardBtnClick(GameObject objBtn)
    {
        // Level claim button. It follows the same LabelStat rule as the login button and shows
        // marker 722 for 0.
        UILabel uiLabelStat = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelStat");
        if (uiLabelStat == null)
        {
            return;
        }

        if (uiLabelStat.text.Equals("1"))
        {
            ActivityEntitySys pSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
            if (pSys == null)
            {
                return;
            }

            UILabel uiLabelSid = GuiMgr.GetComponentOnParent<UILabel>(objBtn.transform.parent.gameObject, "LabelSid");
            if (uiLabelSid == null)
            {
                return;
            }

            pSys.SendGetLevelActivityAwardMsg(int.Parse(uiLabelSid.text));
        }
        else if (uiLabelStat.text.Equals("0"))
        {
            UIMessageBox.GetSingel().Show("@{722}@",true);
        }
    }
    
    //level活动返回服务器levle活动领取信息
    public void OnLevelActivityGetAwardSuccessCallBack(bool bClickSubmit, string strAwardTip)
    {
        // pSys is fetched only so the handler stops when the activity system is missing.
        if (bClickSubmit == true)
        {
            Entity GameEntity = Global.GetMainPlayer();
            if (GameEntity == null)
            {
                return;
            }

            ActivityEntitySys pSys = GameEntity.GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
            if (pSys == null)
            {
                return;
            }

            UIMessageBox.GetSingel().ShowPrompT(strAwardTip);

            RefreshTitleNum();

            // 活动数据服务器重置
            UILabel uiLabelType = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectActivityBtn, "LabelType");
            UILabel uiLabelSType = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectActivityBtn, "LabelSmallType");
            if (uiLabelType == null || uiLabelSType == null)
            {
                return;
            }

            RestActivityPanel(m_objNowtShowActivityPanel, int.Parse(uiLabelType.text), int.Parse(uiLabelSType.text));

        }
    }

    //预览广告
    public void OnGetLevelForcastBtnClick(GameObject objBtn)
    {
        // Level preview claim. It reads LabelSid from the clicked button, as SetForcastGift wrote
        // it for level previews.
        Entity GameEntity = Global.GetMainPlayer();
        if (GameEntity == null)
        {
            return;
        }

        ActivityEntitySys pSys = GameEntity.GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }

        UILabel uiLabelSid = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelSid");
        if (uiLabelSid == null)
        {
            return;
        }
        pSys.SendGetLevelActivityAwardMsg(int.Parse(uiLabelSid.text));
    }
    

    #region NO_OPTIMIZATION
	// 累充活动
    public void OnCountRechargeGetAwardBtnClick(GameObject objBtn)
    {
        // Count-recharge claim. The sid comes from the parent item, and
        // OnGetCountRechargeAwardSuccess is passed as the reply callback.
        Entity GameEntity = Global.GetMainPlayer();
        if (GameEntity == null)
        {
            return;
        }

        ActivityEntitySys pSys = GameEntity.GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }

        UILabel uiLabelSid = GuiMgr.GetComponentOnParent<UILabel>(objBtn.transform.parent.gameObject, "LabelSid");
        if (uiLabelSid != null)
        {
            pSys.SendGetCountRechargeActivityAwardMsg(int.Parse(uiLabelSid.text), OnGetCountRechargeAwardSuccess);
        }
    }
    /// <summary>
    /// Count-recharge reply: shows the prompt, refreshes the title counters, then redraws the
    /// selected title's sub-panel.
    /// </summary>
    public void OnGetCountRechargeAwardSuccess(String strAward)
    {
        UIMessageBox.GetSingel().ShowPrompT(strAward);

        RefreshTitleNum();

        // 活动数据服务器重置
        UILabel uiLabelType = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectActivityBtn, "LabelType");
        UILabel uiLabelSType = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectActivityBtn, "LabelSmallType");
        if (uiLabelType == null || uiLabelSType == null)
        {
            return;
        }

        RestActivityPanel(m_objNowtShowActivityPanel, int.Parse(uiLabelType.text), int.Parse(uiLabelSType.text));
    }

    /// <summary>
    /// Countdown-zero callback for the end-time countdowns set in RestActivityPanel for single
    /// recharge, collect and exchange. It sets reSetInvoke back to true on the label's
    /// CountDownTool.
    /// </summary>
    public void OnSingleRechargeTimeOver(GameObject obj)
    {
        CountDownTool tagsSrvTool = obj.gameObject.GetComponent<CountDownTool>();
        tagsSrvTool.reSetInvoke = true;

        Entity GameEntity = Global.GetMainPlayer();
        if (GameEntity == null)
        {
            return;
        }

        ActivityEntitySys pSys = GameEntity.GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }
    }

    /// <summary>
    /// Single-recharge claim. It sends through the same count-recharge request as
    /// OnCountRechargeGetAwardBtnClick but with its own reply callback.
    /// </summary>
    public void OnGetSingleRechargeAwardBtnClick(GameObject objBtn)
    {
        Entity GameEntity = Global.GetMainPlayer();
        if (GameEntity == null)
        {
            return;
        }

        ActivityEntitySys pSys = GameEntity.GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }

        UILabel uiLabelSid = GuiMgr.GetComponentOnParent<UILabel>(objBtn.transform.parent.gameObject, "LabelSid");
        if (uiLabelSid != null)
        {
            pSys.SendGetCountRechargeActivityAwardMsg(int.Parse(uiLabelSid.text), OnGetSingleRechargeAwardSuccess);
        }
    }
    /// <summary>
    /// Single-recharge reply; its steps match the count-recharge reply.
    /// </summary>
    public void OnGetSingleRechargeAwardSuccess(String strAward)
    {
        UIMessageBox.GetSingel().ShowPrompT(strAward);

        RefreshTitleNum();

        // 活动数据服务器重置
        UILabel uiLabelType = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectActivityBtn, "LabelType");
        UILabel uiLabelSType = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectActivityBtn, "LabelSmallType");
        if (uiLabelType == null || uiLabelSType == null)
        {
            return;
        }

        RestActivityPanel(m_objNowtShowActivityPanel, int.Parse(uiLabelType.text), int.Parse(uiLabelSType.text));
    }

    /// <summary>
    /// Collect claim with the sid from the parent item. No reply callback is passed here.
    /// </summary>
    public void OnCollectGetAwardBtnClick(GameObject objBtn)
    {
        Entity GameEntity = Global.GetMainPlayer();
        if (GameEntity == null)
        {
            return;
        }

        ActivityEntitySys pSys = GameEntity.GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }

        UILabel uiLabelSid = GuiMgr.GetComponentOnParent<UILabel>(objBtn.transform.parent.gameObject, "LabelSid");
        if (uiLabelSid != null)
        {
            pSys.SendGetCollectActivityAwardMsg(int.Parse(uiLabelSid.text));
        }
    }

    /// <summary>
    /// Collect reply: returns early without the activity system, then shows the prompt and redraws
    /// the selected title.
    /// </summary>
    public void OnGetCollectAwardSuccess(String strAward)
    {
        Entity GameEntity = Global.GetMainPlayer();
        if (GameEntity == null)
        {
            return;
        }

        ActivityEntitySys pSys = GameEntity.GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }

        UIMessageBox.GetSingel().ShowPrompT(strAward);

        RefreshTitleNum();

        // 活动数据服务器重置
        UILabel uiLabelType = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectActivityBtn, "LabelType");
        UILabel uiLabelSType = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectActivityBtn, "LabelSmallType");
        if (uiLabelType == null || uiLabelSType == null)
        {
            return;
        }

        RestActivityPanel(m_objNowtShowActivityPanel, int.Parse(uiLabelType.text), int.Parse(uiLabelSType.text));

    }
    
    #endregion

    /// <summary>
    /// Countdown-zero handler. It sets reSetInvoke back to true, then hides the collect panel's
    /// LabelActivityTime.
    /// </summary>
    public void OnPlayerCollectTimeOver(GameObject obj)
    {
        CountDownTool tagsSrvTool = obj.gameObject.GetComponent<CountDownTool>();
        tagsSrvTool.reSetInvoke = true;

        GameObject objCollectActivityTimeText = GuiMgr.GetSingel().GetPanelObj(m_objCollectActivityPanel, "LabelActivityTime");
        if (objCollectActivityTimeText == null)
        {
            return;
        }
        objCollectActivityTimeText.SetActive(false);


        Entity GameEntity = Global.GetMainPlayer();
        if (GameEntity == null)
        {
            return;
        }

        ActivityEntitySys pSys = GameEntity.GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }
    }

    //预览广告
    public void OnGetPlayerCollectForcastBtnClick(GameObject objBtn)
    {
        // Collect preview claim, using the sid from the clicked button.
        ActivityEntitySys pSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }

        UILabel uiLabelSid = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelSid");
        if (uiLabelSid != null)
        {
            pSys.SendGetCollectActivityAwardMsg(int.Parse(uiLabelSid.text));
        }
    }

    //兑换  领取
    public void OnExchangeGetAwardBtnClick(GameObject objBtn)
    {
        // Exchange claim, using the sid from the parent item.
        Entity GameEntity = Global.GetMainPlayer();
        if (GameEntity == null)
        {
            return;
        }
        ActivityEntitySys pSys = GameEntity.GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }
        UILabel uiLabelSid = GuiMgr.GetComponentOnParent<UILabel>(objBtn.transform.parent.gameObject, "LabelSid");
        if (uiLabelSid != null)
        {
            pSys.SendGetExchangeActivityAwardMsg(int.Parse(uiLabelSid.text));
        }
    }

    //兑换 领取 返回
    public void OnGetExchangeAwardSuccess(String strAwardTip)
    {
        Entity GameEntity = Global.GetMainPlayer();
        if (GameEntity == null)
        {
            return;
        }

        ActivityEntitySys pSys = GameEntity.GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }

        UIMessageBox.GetSingel().ShowPrompT(strAwardTip);

        RefreshTitleNum();

        // 活动数据服务器重置
        UILabel uiLabelType = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectActivityBtn, "LabelType");
        UILabel uiLabelSType = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectActivityBtn, "LabelSmallType");
        if (uiLabelType == null || uiLabelSType == null)
        {
            return;
        }

        RestActivityPanel(m_objNowtShowActivityPanel, int.Parse(uiLabelType.text), int.Parse(uiLabelSType.text));
    }

    public void OnPlayerExchangeTimeOver(GameObject obj)
    {
    }

    //兑换 预览礼包
    public void OnExchangeForcastBtnClick(GameObject objBtn)
    {
        // Exchange preview claim; it sends the same request as the exchange claim.
        ActivityEntitySys pSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }
        UILabel uiLabelSid = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelSid");
        if (uiLabelSid != null)
        {
            pSys.SendGetExchangeActivityAwardMsg(int.Parse(uiLabelSid.text));
        }
    }

    //回归活动领取
    public void OnBtnReturnActivityClick(GameObject objBtn)
    {
        // Return-activity claim. When bReturn is set it shows marker 525, clears the flag and sets
        // entry 10 of m_bArrayOpenActivity; otherwise it shows marker 811. No request is sent from
        // here.
        Entity GameEntity = Global.GetMainPlayer();
        if (GameEntity == null)
        {
            return;
        }

        ActivityEntitySys pSys = GameEntity.GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }

        if (pSys.m_tagReturn.bReturn)
        {
            UIMessageBox.GetSingel().Show("@{525}@", true);
            pSys.m_tagReturn.bReturn = false;
            pSys.m_bArrayOpenActivity[10] = true;
        }
        else
        {
            UIMessageBox.GetSingel().Show("@{811}@", true);
        }
    }

    //训练活动点击
    public void OnBtnTrainingActivityClick(GameObject objBtn)
    {
        // Training click. It is refused while the cooldown timer is visible; otherwise each
        // training title is checked against its daily count before a request is sent.
        Entity GameEntity = Global.GetMainPlayer();
        if (GameEntity == null)
        {
            return;
        }

        ActivityEntitySys pSys = GameEntity.GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }

        GameObject objBootomTime = GuiMgr.GetSingel().GetPanelObj(m_objActivityTrainingPanel, "BootomTime");
        if (objBootomTime == null)
        {
            return;
        }

        // 倒计时中不能训练
        if (objBootomTime.activeSelf)
        {
            UIMessageBox.GetSingel().Show("@{717}@", true);
            return;
        }

        int nServerDateTime = Global.GetSingel().GetSrvTime();
        // Only day-of-month numbers are compared with the last training time.
        int nCurentDay = Utils.GetTime(nServerDateTime).Day;
        for (int i = 0; i != pSys.itfListtagActivityTitle.Count; i++)
        {
            if (pSys.itfListtagActivityTitle[i].nMType != (byte)eActivityType.E_Activity_Training)
            {
                continue;
            }

            int nTimerDay = Utils.GetTime(pSys.itfListtagActivityTitle[i].m_tagTraining.nTimer).Day;
            // 当天训练次数已满
            if (nTimerDay == nCurentDay && pSys.itfListtagActivityTitle[i].m_tagTraining.nTodayNum >= 3)
            {
                // An nTodayNum of 3 or more on the same day shows marker 812 instead of sending.
                UIMessageBox.GetSingel().Show("@{812}@", true);
            }
            else
            {
                // Each matching training title sends one request, with TrainingSuccess as the
                // callback.
                pSys.SendClickTrainingMsg(TrainingSuccess);
            }
        }
    }

    //训练成功返回
    public void TrainingSuccess()
    {
        // Training reply. It uses language text 727 while fewer than nine sessions are done and
        // 726 at exactly nine, taken from the last training title found; with no training title an
        // empty prompt is shown. It then refreshes and redraws like the other replies.
        ActivityEntitySys pSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }

        string strTip = string.Empty;
        for (int i = 0; i != pSys.itfListtagActivityTitle.Count; i++)
        {
            if (pSys.itfListtagActivityTitle[i].nMType == (byte)eActivityType.E_Activity_Training)
            {
                if (pSys.itfListtagActivityTitle[i].m_tagTraining.nTotalTrainingNum < 9)
                {
                    strTip = DataManager.GetLanguage(727);
                }
                else if (pSys.itfListtagActivityTitle[i].m_tagTraining.nTotalTrainingNum == 9)
                {
                    strTip = DataManager.GetLanguage(726);
                }
            }
        }

        UIMessageBox.GetSingel().ShowPrompT(strTip);

        RefreshTitleNum();

        // 活动数据服务器重置
        UILabel uiLabelType = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectActivityBtn, "LabelType");
        UILabel uiLabelSType = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectActivityBtn, "LabelSmallType");
        if (uiLabelType == null || uiLabelSType == null)
        {
            return;
        }

        RestActivityPanel(m_objNowtShowActivityPanel, int.Parse(uiLabelType.text), int.Parse(uiLabelSType.text));
    }

    //训练倒计时结束
    public void OnTrainingCountDownZero(GameObject obj)
    {
        // End of the training cooldown: resets reSetInvoke, hides the timer and calls
        // TrainingOpenCharge on the system. It then refreshes the counters and redraws, but only
        // if the bottom timer object exists.
        CountDownTool tagsSrvTool = obj.gameObject.GetComponent<CountDownTool>();
        tagsSrvTool.reSetInvoke = true;

        GameObject objBootomTime = GuiMgr.GetSingel().GetPanelObj(m_objActivityTrainingPanel, "BootomTime");
        if (objBootomTime == null)
        {
            return;
        }
        objBootomTime.SetActive(false);

        ActivityEntitySys pSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }
        pSys.TrainingOpenCharge();

        RefreshTitleNum();

        // 活动数据服务器重置
        UILabel uiLabelType = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectActivityBtn, "LabelType");
        UILabel uiLabelSType = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectActivityBtn, "LabelSmallType");
        if (uiLabelType == null || uiLabelSType == null)
        {
            return;
        }

        RestActivityPanel(m_objNowtShowActivityPanel, int.Parse(uiLabelType.text), int.Parse(uiLabelSType.text));
    }

    //特别训练点击
    public void OnBtnSpecialTrainingActivityClick(GameObject objBtn)
    {
        // Special-training click. It sends the request with SpecialTrainingSuccess as the
        // callback; time windows are not checked here.
        Entity GameEntity = Global.GetMainPlayer();
        if (GameEntity == null)
        {
            return;
        }

        ActivityEntitySys pSys = GameEntity.GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }

        pSys.SendClickSpecialTrainingMsg(SpecialTrainingSuccess);
    }

    //特别训练成功返回
    public void SpecialTrainingSuccess()
    {
        // Special-training reply: refreshes the counters and redraws the selected title.
        RefreshTitleNum();

        // 活动数据服务器重置
        UILabel uiLabelType = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectActivityBtn, "LabelType");
        UILabel uiLabelSType = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectActivityBtn, "LabelSmallType");
        if (uiLabelType == null || uiLabelSType == null)
        {
            return;
        }

        RestActivityPanel(m_objNowtShowActivityPanel, int.Parse(uiLabelType.text), int.Parse(uiLabelSType.text));
    }

    //特别训练倒计时设置
    public void SetSpecialTrainingTime(int nTime)
    {
        // Starts the special-training countdown for nTime seconds from now and calls
        // OnSpecialTrainingCountDownZero at zero. RestActivityPanel passes the seconds left until
        // the next join window.
        GameObject objSpecialTrainingCountTime = GuiMgr.GetSingel().GetPanelObj(m_objActivitySpecialTrainingPanel, "SpecialTrainingCountTime");
        if (objSpecialTrainingCountTime == null)
        {
            return;
        }

        UILabel uiLabelTime = GuiMgr.GetComponentOnParent<UILabel>(objSpecialTrainingCountTime, "LabelTime");
        if (uiLabelTime != null)
        {
            CountDownTool tagsSrvTool = uiLabelTime.GetComponent<CountDownTool>();
            tagsSrvTool.setTagsTime((long)Time.realtimeSinceStartup);
            tagsSrvTool.m_fMaxSencends = nTime;
            tagsSrvTool.onCountDownZero = OnSpecialTrainingCountDownZero;
            tagsSrvTool.reSetInvoke = false;
        }
    }

    //特别训练倒计时结束
    public void OnSpecialTrainingCountDownZero(GameObject obj)
    {
        // When the countdown ends, the group is hidden and SpecialTrainingopenCharge is called.
        // The redraw that follows recomputes the time window and shows the matching tips.
        GameObject objSpecialTrainingCountTime = GuiMgr.GetSingel().GetPanelObj(m_objActivitySpecialTrainingPanel, "SpecialTrainingCountTime");
        if (objSpecialTrainingCountTime == null)
        {
            return;
        }
        if (objSpecialTrainingCountTime.activeSelf)
        {
            objSpecialTrainingCountTime.SetActive(false);
        }

        CountDownTool tagsSrvTool = obj.gameObject.GetComponent<CountDownTool>();
        tagsSrvTool.reSetInvoke = true;

        ActivityEntitySys pSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }
        pSys.SpecialTrainingopenCharge();

        RefreshTitleNum();

        // 活动数据服务器重置
        UILabel uiLabelType = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectActivityBtn, "LabelType");
        UILabel uiLabelSType = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectActivityBtn, "LabelSmallType");
        if (uiLabelType == null || uiLabelSType == null)
        {
            return;
        }

        RestActivityPanel(m_objNowtShowActivityPanel, int.Parse(uiLabelType.text), int.Parse(uiLabelSType.text));
    }

    //   主面板切换和初始化透明
    public void RestEffectMove(GameObject objPanel)
    {
        // Entry effect for a panel: alpha goes from 0 to 1 over 0.4 s while the panel slides from
        // x = 500 to its current local position over 0.5 s with ease-out; y and z stay as they
        // are.
        if (objPanel != null)
        {
            // The current position is captured first because it is the slide's target.
            Vector3 vec = objPanel.transform.localPosition;
            TweenAlpha tweenAlpha = TweenAlpha.Begin(objPanel, 0.4f, 1f);
            tweenAlpha.from = 0.0f;

            TweenPosition tweenPos = TweenPosition.Begin(objPanel, 0.5f, vec);
            tweenPos.from = new Vector3(500, vec.y, vec.z);
            tweenPos.method = UITweener.Method.EaseOut;
        }
    }

    //   活动返回后刷新左部栏目剩余活动个数
    public void RefreshTitleNum()
    {
        //更新活动左边活动个数显示
        ActivityEntitySys pSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        // Updates each title button's open tip from itfActiveNum, finding each button by the name
        // ActivityTitle plus its sort id. Above zero the count is shown; otherwise the tip is
        // hidden.
        if (pSys == null)
        {
            return;
        }

        for (int i = 0; i != pSys.itfListtagActivityTitle.Count; i++)
        {
            GameObject objBtn = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ActivityTitle" + pSys.itfListtagActivityTitle[i].nSortId.ToString());
            GameObject objTip = GuiMgr.GetSingel().GetPanelObj(objBtn, "OpenTip");
            if (objTip != null && pSys.itfListtagActivityTitle[i].itfActiveNum > 0)
            {
                UILabel labelOpenNum = GuiMgr.GetComponentOnParent<UILabel>(objTip, "LabelOpenNum");
                if (labelOpenNum != null)
                {
                    labelOpenNum.text = pSys.itfListtagActivityTitle[i].itfActiveNum.ToString();
                }

                objTip.SetActive(true);
            }
            else
            {
                objTip.SetActive(false);
            }
        }
    }

    //   礼包兑换Btn点击
    public void OnGiftExchangeBtnClick()
    {
        //输入框检测
        if (m_uiTextkey.text.CompareTo(string.Empty) == 0 || m_uiTextkey.text.CompareTo(DataManager.GetLanguage(813)) == 0)
        {
            // Compares the label text, not the input's value: an empty key, or one equal to
            // language text 813, shows marker 645 and sends nothing.
            UIMessageBox.GetSingel().Show("@{645}@",true);
            return;
        }
        ActivityEntitySys pSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ACTIVITY) as ActivityEntitySys;
        if (pSys == null)
        {
            return;
        }
        // On success, OnGetCdkeyAwardSuccess resets the key label to the input's default text.
        pSys.OnGetCdGiftBtnClick(m_uiTextkey.text,new OnGetCdkeyAwardSuccess(this.OnGetCdkeyAwardSuccess));      
    }

    public void OnGetCdkeyAwardSuccess()
    {
        m_uiTextkey.text = m_uiInputCDkey.defaultText;
    }

    //   充值Btn
    public void OnRechargeBtnClick()
    {
        // Hides the activity anchor, opens the mall, then sets the mall's first panel type to
        // recharge. If the mall panel component is not found, the type is not set.
        GuiMgr.GetSingel().ShowPanelObj("ActivityAnchor", false,true);

        GuiMgr.GetSingel().ShowPanelObj("GameMallAnchor", true);

        GameMallPanel Mall = GuiMgr.GetComponentOnRoot<GameMallPanel>("GameMallPanel");
        if (Mall != null)
        {
            Mall.itfFirstShowPanelType = eMALLType.E_MALL_RECHARGE;
        }
    }

    //活动返回
    public void OnReturnMainPanelBtnClick()
    {
        // The main anchor is shown before this one is hidden.
        GuiMgr.GetSingel().ShowPanelObj("MainAnchor", true);
        GuiMgr.GetSingel().ShowPanelObj("ActivityAnchor", false, true);
    }

    public override void OnReConnection()
    {

    }

    // 注销时降低事件订阅组件的存储
    private void OnDestroy()
    {
        // Removes both subscriptions when the panel is destroyed. The global one may already have
        // been removed by the first event.
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, new tagEventData.CallBackFuntion(OnMainBgPanelOpenTitel));
        Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ACTIVITY_EVENT_PANEL_REST,new tagEventData.CallBackFuntion(OnActivityEventPanelRest));
    }

    // 侧面请求
    public override void OpenTitel(int nTitelIndex)
    {
        // Casting through byte keeps only the low eight bits, so 258 becomes 2. The new type takes
        // effect the next time the title list is built, and a novice-guide step in Init can still
        // replace it.
        m_firstShowPlaneType = (eActivityType)(byte)nTitelIndex;

        m_B = true;
    }
}
