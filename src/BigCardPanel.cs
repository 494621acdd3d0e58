/*
 * Shows the detail panel for one card of the main player's bag, which may be a player, an
 * equipment item, a team icon or a baby card, and lets the user act on it. InitPanel is the entry
 * point. It resolves child objects through InitWidget and then draws the header, the function
 * buttons and the type-specific content through UpdateOverviewPanel, and for player cards it also
 * fills the attribute grid through UpdatePropertyPanel. UpdateOverviewPanel writes the card's guid
 * and type into the labels LabelBigCardGUID and LabelBigCardType, and most button and event
 * handlers read the card back from those labels rather than from m_cardsSelected. Main-player
 * events subscribed in Awake redraw parts of the panel when clothes, shoes, team icon, skills or
 * base properties change. Clicking an occupied equipment slot stores the current view in the bag
 * system as a tagBigCardsElement and reopens the panel on that item, and the back and disable
 * handlers use OpenNewBigCardsPanel to restore the stored view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 卡牌详细属性界面
/// </summary>
public class BigCardPanel : BasePanel
{
    //---------public property----------------

    

    // 上一份UI名
    public string itfStrOpenedPanel
    {
        get { return m_strOpenedPanel; }
        set { m_strOpenedPanel = value;}
    }




    //---------private member----------------

    // 上一个打开的UI
    private string m_strOpenedPanel;

    // 打开的详细界面对象
    private Cards m_cardsSelected;

    // 打开的详细界面对象类型
    private eCardsType m_CardsTypeCurrent;


    //--------cards panel obj ref-----------
    private GameObject m_objRule;               // 背景人物介绍
    /// <summary>
    /// Root of the player sub-panel. The skills list, the property panel, the head panel, the
    /// equipment slots and the title tabs are all looked up beneath it, so InitWidget must resolve
    /// it before any of those lookups run.
    /// </summary>
    private GameObject m_objBaby;               // 背景婴儿
    private GameObject m_objAccouter;           // 背景装备
    private GameObject m_objIcon;               // 背景队徽
    private GameObject m_objPropertyPanel;      // 属性面板
    /// <summary>
    /// Title tab that was clicked last. OnBtnTitelClick uses it to turn the previous tab's
    /// background back on and to ignore a second click on the same tab.
    /// </summary>
    private GameObject m_objBtnSelectTitel;     // 当前选中的标题
    /// <summary>
    /// Page and item templates for AddPlayerCards. RestScorllViewPanel re-resolves them from the
    /// equipment or team icon sub-panel on each call, so they always belong to the type that was
    /// refreshed last.
    /// </summary>
    private GameObject m_objPageTemp;           // 页模板
    private GameObject m_objItemTemp;           // 个体模板
    private GameObject m_objEquipPanel;          //装备界面
    /// <summary>
    /// Resolved once in InitWidget from under m_objAccouter, and used by RestScorllViewPanel when
    /// it refreshes equipment.
    /// </summary>
    private UIScorllViewEx m_uiScorllViewEquip; // 装备滚动界面
    private GameObject m_objTeamIconPanel;      //队徽界面
    private UIScorllViewEx m_uiScorllViewTeamIcon; //队徽滚动界面

    /// <summary>
    /// Item capacity of one page in AddPlayerCards. Items 1 to 6 go on page 1, and item 7 starts
    /// page 2.
    /// </summary>
    private static int m_nMaxNumOfPage = 6;       // 一页最大个数


    //-------------for skill info---------
    private GameObject m_objSkillTips;          // 技能小贴士
    private bool m_bFristShowTips;              // 是否是显示
    
    //确定回调
    private OnSelectedCallBack m_callBackSelected;

    /// <summary>
    /// Records how the panel was opened. UpdateOverviewPanel uses it to decide whether the disable
    /// and replace buttons appear. It is handed back to the virtual bag in OnChangeCurrentCard and
    /// saved into the element in OnEqumentClick.
    /// </summary>
    private eVirtualBagPanelOpenEvent m_eOpenEvent;

    //----------------mono methods------------

    private void Awake()
    {
        // Subscription happens only when a main player exists at Awake, and OnDestroy applies the
        // same check. A panel that wakes before the player exists receives none of these events.
        if (Global.GetMainPlayer() != null)
        {
            // All three wear-change events share one handler. That handler tells the events apart
            // by their concrete event type.
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_CLOTHESCHANGE, OnCardsChangeEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_SHOESCHANGE, OnCardsChangeEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_TEAMICONCHANGE, OnCardsChangeEvent);

            // The skill events only lead to a rebuild when the skills tab is visible at that
            // moment.
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_SKILL_EXPCHANGE, OnSkillChangeEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_SKILL_LOCKCHANGE, OnSkillChangeEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_SKILL_REFRESH, OnSkillChangeEvent);

            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_BASEPROPERTYCHANGE, OnCardsBasePropertChangeEvent);
        }
    }

	// Use this for initialization
	void Start () 
    {
        itfReConnitonOnSelf = true;

        // The panel starts at one thousandth of its size and returns to full scale one frame later
        // in Initialization. The coroutine is hosted by the GameMainObj singleton, so it runs
        // under that object and not under this panel.
        gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        GameMainObj.GetSingel().StartCoroutine(Initialization());
	}

    IEnumerator  Initialization()
    {
        // Waits exactly one frame before the scale is restored.
        yield return null;
        gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    // 卡牌基础属性发生更改
    public void OnCardsBasePropertChangeEvent(tagBaseEvent baseEvent)
    {
        // Events of any other type fail the cast and are ignored.
        tagEntityCardsBasePropertyChangeEvent baseChangeEvent = baseEvent as tagEntityCardsBasePropertyChangeEvent;

        if (baseChangeEvent != null)
        {
            string strGuid = string.Empty;
            // The displayed card's guid comes from the header label that UpdateOverviewPanel
            // wrote. Without that label the handler cannot tell which card is shown, so it stops.
            UILabel uiLabelGuid = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelBigCardGUID");
            if (uiLabelGuid == null)
            {
                return;
            }
            else
            {
                strGuid = uiLabelGuid.text;
            }
            BagEntitySys bagSys = (BagEntitySys)(Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG));
            if (bagSys == null)
            {
                return;
            }

            // The card is looked up with the type carried by the event, combined with the guid of
            // the card on display.
            Cards cards = bagSys.itfCardsMgr.GetCards(baseChangeEvent.cardsType, strGuid);

            // 触发的来源guid相等时
            if (baseChangeEvent.nGUID.CompareTo(strGuid) != 0||cards==null)
            {
                return;
            }


            // The attribute grid only exists for player cards, so only the overview is redrawn for
            // the other types.
            UpdateOverviewPanel(cards, baseChangeEvent.cardsType);

            if (baseChangeEvent.cardsType == eCardsType.E_CARDS_PLAYER)
            {
                UpdatePropertyPanel(cards, baseChangeEvent.cardsType);
            }
        }
    }

    /// <summary>
    /// Must remove exactly the handler and event pairs added in Awake. Otherwise the event service
    /// keeps calling into a destroyed panel.
    /// </summary>
    void OnDestroy()
    {
        if (Global.GetMainPlayer() != null)
        {
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_CLOTHESCHANGE, OnCardsChangeEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_SHOESCHANGE, OnCardsChangeEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_TEAMICONCHANGE, OnCardsChangeEvent);

            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_SKILL_EXPCHANGE, OnSkillChangeEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_SKILL_LOCKCHANGE, OnSkillChangeEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_SKILL_REFRESH, OnSkillChangeEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_BASEPROPERTYCHANGE, OnCardsBasePropertChangeEvent);

        }
    }

    // 技能数据发生变化
    public void OnSkillChangeEvent(tagBaseEvent baseEvent)
    {
        GameObject objPlayerSkillPanel = GuiMgr.GetSingel().GetPanelObj(m_objRule, "SkillesPanel");

        if (objPlayerSkillPanel == null)
        {
            return;
        }

        // A hidden skills tab is skipped here. ShowPanelInfo rebuilds the list whenever the tab is
        // opened, so it is still current when the user sees it.
        if (objPlayerSkillPanel.activeSelf)
        {
            UpdatePlayerSkill();
        }
    }

    // 穿戴卡牌发生变化
    public void OnCardsChangeEvent(tagBaseEvent baseEvent)
    {
        // Each of the three event types carries a PlayerCards object. The redraw uses that card
        // from the event, not m_cardsSelected, and always treats it as a player card.
        tagEntityClothesChangeEvent eventChange = baseEvent as tagEntityClothesChangeEvent;

        if (eventChange != null)
        {
            PlayerCards cardChange = eventChange.cards;

            // Redraws the head model and the three equipment slots before the overview and
            // attribute values are refreshed.
            RestCurrentUsedEqumentes(cardChange);
            UpdateOverviewPanel(cardChange, eCardsType.E_CARDS_PLAYER);
            UpdatePropertyPanel(cardChange, eCardsType.E_CARDS_PLAYER);
        }
        else
        {
            tagEntityShoesChangeEvent eventShoeChange = baseEvent as tagEntityShoesChangeEvent;
            if (eventShoeChange != null)
            {
                PlayerCards cardChange = eventShoeChange.cards;

                RestCurrentUsedEqumentes(cardChange);
                UpdateOverviewPanel(cardChange, eCardsType.E_CARDS_PLAYER);
                UpdatePropertyPanel(cardChange, eCardsType.E_CARDS_PLAYER);
            }
            else
            {
                tagEntityTeamIconChangeEvent eventTeamIconChange = baseEvent as tagEntityTeamIconChangeEvent;

                if (eventTeamIconChange != null)
                {
                    PlayerCards cardChange = eventTeamIconChange.cards;

                    RestCurrentUsedEqumentes(cardChange);
                    UpdateOverviewPanel(cardChange, eCardsType.E_CARDS_PLAYER);
                    UpdatePropertyPanel(cardChange, eCardsType.E_CARDS_PLAYER);
                }
            } 
        }
    }

    void OnGUI()
    {
    
    }




    //-----------------------private methods---------------------

    private void InitWidget(eCardsType cardsType)
    {
        // Each reference is looked up only while it is null, so repeated InitPanel calls on the
        // same instance reuse the objects found the first time.
        if (m_objRule == null)
        {
            m_objRule = GuiMgr.GetSingel().GetPanelObj(gameObject, "BigCardRule");
        }
        if (m_objBaby == null)
        {
            m_objBaby = GuiMgr.GetSingel().GetPanelObj(gameObject, "BigCardBaby");
        }
        if (m_objAccouter == null)
        {
            m_objAccouter = GuiMgr.GetSingel().GetPanelObj(gameObject, "BigCardAccouter");
        }
        if (m_objIcon == null)
        {
            m_objIcon = GuiMgr.GetSingel().GetPanelObj(gameObject, "BigCardTeamIcon");
        }
        if (m_uiScorllViewEquip == null)
        {
            // Searches under m_objAccouter, so this lookup has to run after m_objAccouter is
            // resolved above.
            m_uiScorllViewEquip = GuiMgr.GetComponentOnParent<UIScorllViewEx>(m_objAccouter, "MySuggestPlayerScorllView");
        }
        if (m_objSkillTips == null)
        {
            m_objSkillTips = GuiMgr.GetSingel().GetPanelObj(gameObject, "SkillTips");
        }
        
        if (m_uiScorllViewTeamIcon == null)
        {
            // Searches under m_objIcon, so, like the equipment view, it depends on m_objIcon
            // having been resolved first.
            m_uiScorllViewTeamIcon = GuiMgr.GetComponentOnParent<UIScorllViewEx>(m_objIcon, "MyCorePlayerScorllView");
        }

        // Switches on only the sub-panel that matches the type. A type outside these four
        // activates nothing.
        switch (cardsType)
        {
            case eCardsType.E_CARDS_BABY:
                m_objBaby.SetActive(true);
                break;
            case eCardsType.E_CARDS_TEAMICON:
                m_objIcon.SetActive(true);
                break;
            case eCardsType.E_CARDS_EQUIP:
                m_objAccouter.SetActive(true);
                break;
            case eCardsType.E_CARDS_PLAYER:
                m_objRule.SetActive(true);
                break;
            default:
                break;
        }

        
            // For player cards, selecting the first title tab by code fixes which info panel is
            // showing. On a later call where that tab is already selected, OnBtnTitelClick only
            // resets backgrounds and returns.
            if (cardsType == eCardsType.E_CARDS_PLAYER)
            {
                GameObject objBtnTitel1 = GuiMgr.GetSingel().GetPanelObj(m_objRule, "Image ButtonTitel1");
                if ((objBtnTitel1 != null))
                {
                    OnBtnTitelClick(objBtnTitel1);
                }
            }
    }

    /// <summary>
    /// InitWidget runs before m_cardsSelected and the other fields are assigned. Anything it
    /// triggers, such as a tab switch, therefore still sees the previous card, or null on the first
    /// call.
    /// </summary>
    public void InitPanel(Cards cards, eCardsType cardsType, OnSelectedCallBack callBackSelected, eVirtualBagPanelOpenEvent openEvent)
    {
        InitWidget(cardsType);

        // These fields keep the card, its type, the selection callback and the open event for the
        // button handlers and for OnReConnection.
        m_cardsSelected = cards;
        m_CardsTypeCurrent = cardsType;

        m_callBackSelected = callBackSelected;

        m_eOpenEvent = openEvent;


        // This call also writes the guid and type labels that the advance, strengthen, skill and
        // slot handlers read later.
        UpdateOverviewPanel(cards, cardsType);

        if (cardsType == eCardsType.E_CARDS_PLAYER)
        {
            UpdatePropertyPanel(cards, cardsType);
        }


    }

    // 更新球员技能
    private void UpdatePlayerSkill()
    {
        if (m_objRule == null || m_cardsSelected == null)
        {
            return;
        }

        if (Global.GetMainPlayer() == null)
        {
            return;
        }

        // Only player cards have skills, so any other card type leaves the list as it is.
        PlayerCards cardsPalyer = m_cardsSelected as PlayerCards;
        if (cardsPalyer == null)
        {
            return;
        }


        SkillEntitySys skillSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_SKILL) as SkillEntitySys;
        if (skillSys == null)
        {
            return;
        }
        List<tagSkill> listSkillData = null;
        // Skills are requested by the card's guid, which is the string at base property index 0,
        // the same value shown in LabelBigCardGUID.
        skillSys.GetSkillList(cardsPalyer.itfBaseProperty.ToString(0), out listSkillData);
        if (listSkillData == null)
        {
            return;
        }
         

        UIScorllViewEx uiScorllView = GuiMgr.GetComponentOnParent<UIScorllViewEx>(m_objRule, "ScrollView");
        GameObject objTemp = GuiMgr.GetSingel().GetPanelObj(m_objRule, "SkillTemplet");
        if (uiScorllView == null || objTemp == null)
        {
            return;
        }

        // 等级为满级
        bool isMaxLevl = cardsPalyer.GetLevel() >= 100 ? true : false;
         
        // The old rows are removed first so that a rebuild does not stack duplicates.
        uiScorllView.ClearAllItem();


        if (listSkillData.Count > 0)
        {
            foreach (var skillNode in listSkillData)
            {
                
                int nSkillLevl = skillNode.GetLevel();

                // Each skill gets its own clone of SkillTemplet. If the clone or any of its child
                // widgets is missing, the method returns at once, rows already added stay, and the
                // final LayOut is skipped.
                GameObject objAdd = Object.Instantiate(objTemp) as GameObject;


                if (objAdd == null)
                {
                    return;
                }
                // The name Skilles plus the skill id is parsed back by the refresh and level-up
                // handlers from the button's parent name. Those buttons must therefore be direct
                // children of this row, and the prefix must match.
                objAdd.name = "Skilles" + skillNode.nSkillId;

                UITexture uiTextureHead = GuiMgr.GetComponentOnParent<UITexture>(objAdd, "SpriteSkillItemPicture");
                UILabel uiLabelName = GuiMgr.GetComponentOnParent<UILabel>(objAdd, "LabelName");
                UILabel uiLabelLvl = GuiMgr.GetComponentOnParent<UILabel>(objAdd, "LabelLvl");
                UILabel uiLabelDescription = GuiMgr.GetComponentOnParent<UILabel>(objAdd, "LabelDsecription");
                UISlider uiSilderExp = GuiMgr.GetComponentOnParent<UISlider>(objAdd, "Progress BarExp");
                UISlider uiSliderLvl = GuiMgr.GetComponentOnParent<UISlider>(objAdd, "Progress BarStarLevel");
                // The value label is searched under the experience slider's own object, not under
                // the row.
                UILabel uiLabelExpVal = GuiMgr.GetComponentOnParent<UILabel>(uiSilderExp.transform.gameObject, "Label");
                GameObject objSkillLock = GuiMgr.GetSingel().GetPanelObj(objAdd, "SkillLock");
                UILabel uiLabelSkillType = GuiMgr.GetComponentOnParent<UILabel>(objAdd, "LabelSkillType");
                UIImageButton uiImageButtonRefresh = GuiMgr.GetComponentOnParent<UIImageButton>(objAdd, "ImageRefresh");

                if (uiTextureHead == null || uiLabelName == null || uiLabelDescription == null || uiSilderExp == null 
                    || uiLabelLvl == null || uiLabelExpVal == null || objSkillLock == null || uiLabelSkillType == null || uiImageButtonRefresh == null || uiSliderLvl == null)
                {
                    return;
                }

                GuiMgr.SetSkillTexture(ref uiTextureHead, skillNode.dataProperty.ToString(1));
                uiLabelName.text = skillNode.dataProperty.ToString(2);
                uiLabelDescription.text = skillNode.GetSkillInfo();
                uiLabelLvl.text = "lv."+nSkillLevl.ToString();

                int nExp = skillNode.nExp;
                int nTempExp = DataManager.GetSingel().itfSkillPropertLoader.GetMinExp(skillNode.nSkillId, nSkillLevl);

                // Fill equals the current experience divided by the value GetMinExp returns for
                // the skill's level; 30 of 120 gives 0.25. When that value is 0, float division
                // yields infinity, or NaN when the experience is 0 as well.
                uiSilderExp.sliderValue = ((float)nExp) / ((float)nTempExp);
                // Star fill is data property 3 over 5, so 3 gives 0.6.
                uiSliderLvl.sliderValue = skillNode.dataProperty.ToFloat(3) / 5;
                uiLabelExpVal.text = nExp.ToString() + "/" + nTempExp.ToString();

                if (skillNode.bLock)
                {
                    objSkillLock.SetActive(true);
                }
                else
                {
                    objSkillLock.SetActive(false);
                }

                // Data property 4 selects between two localized skill type texts: value 1 picks
                // one of them, and every other value picks the other.
                if (skillNode.dataProperty.ToInt(4) == 1)
                {
                    uiLabelSkillType.text = DataManager.GetLanguage(759);
                }
                else
                {
                    uiLabelSkillType.text = DataManager.GetLanguage(507);
                }

                if (isMaxLevl)
                {
                    uiImageButtonRefresh.isEnabled = true;
                }
                else
                {
                    uiImageButtonRefresh.isEnabled = false;
                }

                

                uiScorllView.AddItem(objAdd);
            }

            // Three or fewer rows turn off dragging on the scroll view.
            if (listSkillData.Count <= 3)
            {
                uiScorllView.DragPanel.enabled = false;
            }
        }
        uiScorllView.LayOut();
	}

    // 更新自身球员技能按钮响应
    private void OnSkillBtnRefreshClick(GameObject refreshBtn)
    {
        // Reads the guid from the header label and the skill id from the row name, then checks
        // stock of one consumable item id before sending the refresh request.
        SkillEntitySys skillSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_SKILL) as SkillEntitySys;
        if (skillSys == null)
        {
            return;
        }

        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (bagSys == null)
        {
            return;
        }

        UILabel uiLabelCurrentGuid = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelBigCardGUID");
        if (uiLabelCurrentGuid == null)
        {
            return;
        }

        string strCardGuid = uiLabelCurrentGuid.text;
        // The guids "0" and "-1" mean no real card is shown, and "-1" is the placeholder
        // RestCurrentUsedEqumentes writes for empty slots. No request is sent for them.
        if (strCardGuid.CompareTo("0") == 0 || strCardGuid.CompareTo("-1")==0)
        {
            return;
        }

        // A parent named Skilles12 gives skill id 12. A parent name that does not follow this
        // pattern makes int.Parse throw a FormatException.
        int nSkillIdx = int.Parse(refreshBtn.transform.parent.gameObject.name.Replace("Skilles", string.Empty));

        // 对应的技能刷新
        tagSkill skill = skillSys.GetSkill(strCardGuid, nSkillIdx);
        if (skill == null)
        {
            return;
        }

        int nConsumeItemId = 46013;
        int nCurrentHaveNum = bagSys.GetCardsNum(eCardsType.E_CARDS_ITEM, nConsumeItemId);

        // At least one unit of the consumable is required. With none, a one-button message is
        // shown and nothing is sent.
        if (1 > nCurrentHaveNum)
        {
            UIMessageBox.GetSingel().Show("@{758}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
            return ;
        }

         
        // The request is sent only after every check above has passed.
        skillSys.SendRefreshMsg(strCardGuid, nSkillIdx);
    }

    // 技能升级按钮响应
    private void OnSkillBtnLevlUpClick(GameObject upLevlBtn) 
    {
        SkillEntitySys skillSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_SKILL) as SkillEntitySys;
        if (skillSys == null)
        {
            return;
        }

        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (bagSys == null)
        {
            return;
        }

        UILabel uiLabelCurrentGuid = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelBigCardGUID");
        if (uiLabelCurrentGuid == null)
        {
            return;
        }

        string strCardGuid = uiLabelCurrentGuid.text;
        if (strCardGuid.CompareTo("-1") == 0 || strCardGuid.CompareTo("0")==0)
        {
            return;
        }

        // Uses the same row-name parsing as the refresh handler, so the level-up button must also
        // sit directly under its Skilles row.
        int nSkillIdx = int.Parse(upLevlBtn.transform.parent.gameObject.name.Replace("Skilles", string.Empty));

        tagSkill skill = skillSys.GetSkill(strCardGuid, nSkillIdx);
        // The required item count comes from the skill system, and a count of zero or less ends
        // the handler without a message.
        int nConsumeNum = skillSys.GetSkillUpLevlConsumeNum(skill);
        if (nConsumeNum <= 0)
        {
            return;
        }

        // Item count needed 3, stock 2: the message path runs. Stock 3 or more: the request is
        // sent with the guid, skill id, item id and count.
        int nConsumeItemId = 46003;
        int nCurrentHaveNum = bagSys.GetCardsNum(eCardsType.E_CARDS_ITEM, nConsumeItemId);

        if (nConsumeNum > nCurrentHaveNum)
        {
            // The message is built from localized format text, with the level after the upgrade
            // (current level plus 1) filled in.
            UIMessageBox.GetSingel().Show(string.Format(DataManager.GetLanguage(819),(skill.GetLevel()+1).ToString()), true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
            return;
        }

        
        skillSys.SendSkillLevelUpMsg(strCardGuid,nSkillIdx, nConsumeItemId, nConsumeNum);


    }

    /// <summary>
    /// 进阶
    /// </summary>
    public void OnAdvancedBtnClick(GameObject objBtn)
    {
        if (Global.GetMainPlayer() != null)
        {
            // The card to advance is rebuilt from the two header labels, so it is always the card
            // UpdateOverviewPanel drew last.
            UILabel uiLabelGUID = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelBigCardGUID");
            if (uiLabelGUID == null)
            {
                return;
            }

            UILabel uiLabelType = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelBigCardType");
            if (uiLabelType == null)
            {
                return;
            }

            AdvancedEntitySys advancedSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ADVANCED) as AdvancedEntitySys;

            if (advancedSys == null)
            {
                return;
            }

            BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;

            if (bagSys == null)
            {
                return;
            }

            // The type label holds the enum's byte value as text, so "2" is parsed to 2, narrowed
            // to a byte and cast back to eCardsType. An empty or non-numeric label makes int.Parse
            // throw.
            Cards cards = bagSys.itfCardsMgr.GetCards((eCardsType)(byte)int.Parse(uiLabelType.text), uiLabelGUID.text);
            if (cards != null)
            {
                // The advance panel receives the card together with the name BigCardAnchor.
                advancedSys.ShowAdvancedPanel(true, cards, "BigCardAnchor");
            }
            return ;
        }
    }

    
    /// <summary>
    /// 更改当前推荐出战队队徽
    /// </summary>
    ///<param name="teamIconName"></param>
    private void RestCurrentCenterPlayeise(string teamIconName)
    {
        // Lists every player card whose data property 6 equals the team icon name passed in. The
        // first match hides the warning label, so with no matches the warning stays as it was.
        UIScorllViewEx uiScorllView = GuiMgr.GetComponentOnParent<UIScorllViewEx>(m_objIcon, "MyCorePlayerScorllView");

        GameObject objTemp = GuiMgr.GetSingel().GetPanelObj(m_objIcon, "ScorllViewPlayerItemTemp");
        GameObject objWarning = GuiMgr.GetSingel().GetPanelObj(m_objIcon, "LabelWarning");

        if (uiScorllView == null || objTemp == null || objWarning == null)
        {
            return;
        }

        // 获取玩家的推荐出战球员的guid
        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;

        if (bagSys == null)
        {
            return;
        }

        uiScorllView.ClearAllItem();

        // Walks every player card in the bag. nIndex counts only the matches and names each added
        // item.
        List<Cards> listCards = bagSys.itfCardsMgr.itfListPlayerCrads;
        if (listCards == null)
        {
            return;
        }
        int nIndex = 0;
        foreach(Cards card in listCards)
        {
            // The direct cast throws an InvalidCastException for a non-player entry, and a null
            // entry ends the whole listing.
            PlayerCards playerCard = (PlayerCards)card;
            if (playerCard == null)
            {
                return;
            }

            if (playerCard.itfDataProperty.ToString(6).CompareTo(teamIconName) != 0)
            {
                continue;
            }

            if (objWarning.gameObject.activeSelf)
            {
                objWarning.gameObject.SetActive(false);
            }
   
            string cardGuid = playerCard.itfBaseProperty.ToString(0);

            // 加入球员
            AddCardsToScrollView(cardGuid, nIndex, uiScorllView, objTemp, eCardsType.E_CARDS_PLAYER, bagSys);
            nIndex++;
        }
            

        // Resets the view to its start position once all matches are added.
        uiScorllView.DragPanel.SetDragAmount(0,0,false);
        // With fewer than 4 matched players the scroll view's BoxCollider is enabled.
        if(nIndex<4)
        {
             uiScorllView.GetComponent<BoxCollider>().enabled =true;
        }
    }

    /// <summary>
    /// 更改当前推荐出战球员
    /// </summary>
    ///<param name="station"></param>
    private void RestSuggUsePlayerCard(ePlayerCardsBigStations station)
    {
        // Fills the equipment's suggestion list with lineup starters first and substitutes after
        // them, numbered with one running index.
        TeamEntitySys teamSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAM) as TeamEntitySys;
        if (teamSys == null)
        {
            return;
        }

        // Starters come from the temporary lineup and are filtered by GetPlayerStationTemp;
        // substitutes are filtered by their own data property 10. NONE disables
        // filtering.
        string[] arryGuid = teamSys.itfArryLineUpPlayerTemp;
        string[] substituteGuid = teamSys.itfArryLineUpSubstitutePlayer;

        if (arryGuid == null || substituteGuid == null)
        {
            return;
        }

        UIScorllViewEx uiScorllView = GuiMgr.GetComponentOnParent<UIScorllViewEx>(m_objAccouter, "MySuggestPlayerScorllView");
        GameObject objTemp = GuiMgr.GetSingel().GetPanelObj(m_objAccouter, "ScorllViewPlayerItemTemp");
        if (uiScorllView == null || objTemp == null)
        {
            return;
        }

        uiScorllView.ClearAllItem();

        int nIndex = 0;
        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (bagSys == null)
        {
            return;
        }
        
        // Each starter is kept only when GetPlayerStationTemp returns the requested station.
        for (int i = 0; i < arryGuid.Length; i++)
        {
            // 筛选出适合的
            if (station != ePlayerCardsBigStations.NONE)
            {
                if(station != teamSys.GetPlayerStationTemp(arryGuid[i]))
                {
                    continue;
                }
            }

            AddCardsToScrollView(arryGuid[i], nIndex, uiScorllView, objTemp,eCardsType.E_CARDS_PLAYER, bagSys);
            nIndex++;
        }

        for (int i = 0; i < substituteGuid.Length; i++)
        {
            // A substitute guid missing from the bag, or a card there that is not a player, ends
            // the listing, so substitutes after it are never added.
            Cards card = bagSys.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, substituteGuid[i]);
            if (card == null)
            {
                return;
            }

            PlayerCards playerCard = card as PlayerCards;
            if (playerCard == null)
            {
                return;
            }

            // 筛选出适合的
            if (station != ePlayerCardsBigStations.NONE)
            {
                // Data property 10 of the substitute is cast to the big station enum and compared
                // with the filter.
                if (station != (ePlayerCardsBigStations)playerCard.itfDataProperty.ToInt(10))
                {
                    continue;
                }
            }

            AddCardsToScrollView(substituteGuid[i], nIndex, uiScorllView, objTemp, eCardsType.E_CARDS_PLAYER, bagSys);
            nIndex++;
        }
    }


    /// <summary>
    /// Shows one card in a scroll view. It builds the card's visual, puts it inside a clone of the
    /// template at one third scale, adds the clone, lays the view out and sets dragging from the
    /// index.
    /// </summary>
    private void AddCardsToScrollView(string cardGuid, int index, UIScorllViewEx canUsePalyerScrollView, GameObject suggPlayerTemplet, eCardsType cardType, BagEntitySys bagSys)
    {
        if (bagSys == null || canUsePalyerScrollView.ObjGrid == null)
        {
            return;
        }

        Cards card = bagSys.itfCardsMgr.GetCards(cardType, cardGuid);
        if (card == null)
        {
            return ;
        }

        GameObject objCard = GuiMgr.GetSingel().CreateCardEntity(card);
        if (objCard == null)
        {
            return;
        }

        // In NGUI, widgets draw through their nearest UIPanel. Removing the card's own panel makes
        // its widgets use the scroll view's panel and clipping. Destroy is deferred until the end
        // of the frame.
        UIPanel uiPanel = objCard.GetComponent<UIPanel>();
        if (uiPanel != null)
        {
            GameObject.Destroy(uiPanel);
        }
        


        GameObject objAdd = Object.Instantiate(suggPlayerTemplet) as GameObject;

        if (objAdd == null)
        {
            return;
        }

        // The card is re-parented into the template clone and reset to the clone's origin, at one
        // third scale on x and y.
        objCard.transform.parent = objAdd.transform;
        objCard.transform.localScale = new Vector3(0.33f, 0.33f, 1);
        objCard.transform.localRotation = new Quaternion(0, 0, 0, 0);
        objCard.transform.localPosition = Vector3.zero;

        // Items are named SuggUsePlayer0, SuggUsePlayer1 and so on, following the index the caller
        // passes.
        objAdd.name = "SuggUsePlayer" + index;
        canUsePalyerScrollView.AddItem(objAdd);
        canUsePalyerScrollView.LayOut();
        canUsePalyerScrollView.DragPanel.SetDragAmount(0, 0, false);
        // Every call sets dragging again, so the last item added decides. With 3 items the last
        // index is 2 and dragging stays off. With 7 items the last index is 6 and dragging is on.
        if (index < 5)
        {
            canUsePalyerScrollView.DragPanel.enabled = false;
        }
        else
        {
            canUsePalyerScrollView.DragPanel.enabled = true;
        }

    }


    /// <summary>
    /// Works like the advance handler. The card comes from the header labels and is handed to the
    /// strengthen panel with the name BigCardAnchor.
    /// </summary>
    public void OnBtnStrengthenClick(GameObject objBtn)
    {
        if (Global.GetMainPlayer() != null)
        {
            UILabel uiLabelGUID = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelBigCardGUID");
            if (uiLabelGUID == null)
            {
                return;
            }

            UILabel uiLabelType = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelBigCardType");
            if (uiLabelType == null)
            {
                return;
            }

            StrengthenEntitySys strengthenSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_STRENGTHEN) as StrengthenEntitySys;
            if (strengthenSys == null)
            {
                return;
            }

            BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;

            if (bagSys == null)
            {
                return;
            }

            Cards cards = bagSys.itfCardsMgr.GetCards((eCardsType)(byte)int.Parse(uiLabelType.text), uiLabelGUID.text);

            if (cards != null)
            {
                strengthenSys.ShowStrengthenPanel(true, cards, "BigCardAnchor");
            }

            return;
        }
    }

    // 更新主面板
    private void UpdateOverviewPanel(Cards cards, eCardsType cardsType)
    {
        // Every draw path below needs the card, so a null card leaves the whole panel unchanged.
        if (cards == null)
        {
            return;
        }

        // 更新标题栏左侧guid,卡牌类型，以及右边卡牌的散工
        UILabel uiLabelGuid = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject,"LabelBigCardGUID");
        UILabel uiLabelCardType = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelBigCardType");
        UILabel uiLabelTitleName = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelTitleName");
        if (uiLabelGuid == null || uiLabelCardType == null || uiLabelTitleName == null)
        {
            return;
        }

        // These two labels act as the panel's record of the current card. Handlers and events read
        // the guid and type from here.
        uiLabelGuid.text = cards.itfBaseProperty.ToString(0);
        // The type is stored as its byte number, which the advance and strengthen handlers parse
        // back.
        uiLabelCardType.text = ((byte)cardsType).ToString();

        switch (cardsType)
        {
            case eCardsType.E_CARDS_PLAYER:
                uiLabelTitleName.text = DataManager.GetLanguage(649);
                break;
            case eCardsType.E_CARDS_EQUIP:
                uiLabelTitleName.text = DataManager.GetLanguage(760);
                break;
            case eCardsType.E_CARDS_BABY:
                uiLabelTitleName.text = DataManager.GetLanguage(504);
                break;
            case eCardsType.E_CARDS_TEAMICON:
                uiLabelTitleName.text = DataManager.GetLanguage(548);
                break;
        }

        GameObject objButOne = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Image ButtonDisabel");
        GameObject objButTwo = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Image ButtonReplace");
        GameObject objButThree = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Image ButtonAdvanced");
        UIGrid uiFunctionBut = GuiMgr.GetComponentOnParent<UIGrid>(this.gameObject, "FuntionButtons");
        if (objButOne == null || uiFunctionBut == null || objButTwo == null || objButThree == null)
        {
            return;
        }

        // Player cards show the advance button and place the button row at x -365. The other types
        // hide that button and move the row 100 units left, to x -465.
        if (cardsType == eCardsType.E_CARDS_PLAYER)
        {
            uiFunctionBut.gameObject.transform.localPosition = new Vector3(-365f, -175f, 0f);
            //进阶按钮
            objButThree.SetActive(true);
        }
        else
        {
            uiFunctionBut.gameObject.transform.localPosition = new Vector3(-465f, -175f, 0f);
            //进阶按钮
            objButThree.SetActive(false);
        }


        // 是否出战
        if (cards.itfBaseProperty.ToBool(6) && m_eOpenEvent != eVirtualBagPanelOpenEvent.E_VBPO_EVENT_NONE)
        {
            if (m_eOpenEvent == eVirtualBagPanelOpenEvent.E_VBPO_EVENT_CHANGE_PLAYER)
            {
                objButOne.SetActive(false);
            }
            else
            {
                objButOne.SetActive(true);
            }
            objButTwo.SetActive(true);

        }
        else
        {
            objButTwo.SetActive(false);
            objButOne.SetActive(false);
        }

        // Asks the grid to lay out the buttons again, because their visibility may have changed
        // above.
        uiFunctionBut.repositionNow = true;

        // 简介
        switch (cardsType)
        {
            case eCardsType.E_CARDS_PLAYER:
                
                // In each branch the old head is renamed and destroyed immediately, before the new
                // one is created. A later lookup of BigCardHead can therefore only find the new
                // head.
                GameObject objHeadPanelPlayer = GuiMgr.GetSingel().GetPanelObj(m_objRule, "HeadPanel");
                if (objHeadPanelPlayer == null)
                {
                    return;
                }

                GameObject objPlayerOld = GuiMgr.GetSingel().GetPanelObj(objHeadPanelPlayer, "BigCardHead");

                if (objPlayerOld != null)
                {
                    objPlayerOld.name = "DestroyHead";
                    Object.DestroyImmediate(objPlayerOld);
                }

                GameObject objPlayer = GuiMgr.GetSingel().CreateCardEntity(cards);
                if (objPlayer == null)
                {
                    return;
                }
                objPlayer.gameObject.name = "BigCardHead";
                objPlayer.transform.parent = objHeadPanelPlayer.transform;
                objPlayer.transform.localScale = new Vector3(1f, 1f, 1f);
                objPlayer.transform.localRotation = new Quaternion(0, 0, 0, 0);
                objPlayer.transform.localPosition = Vector3.zero;


                // 左侧属性
                UILabel[] objsLabelInfo = new UILabel[8];
                // All eight info labels are cleared before anything is filled. If one label is
                // missing, the method returns with the labels cleared so far left blank.
                for (int i = 0; i != 8; i++)
                {
                    objsLabelInfo[i] = GuiMgr.GetComponentOnParent<UILabel>(m_objRule, "LabelInfo" + (i + 1));
                    if (objsLabelInfo[i] == null)
                    {
                        return;
                    }
                    objsLabelInfo[i].text = string.Empty;
                }

                // 右侧组合技
                UILabel[] objsLabelCombInfo = new UILabel[5];
                List<string> listCombSkillDesc = null;
                // Up to five combination descriptions are shown. Extra entries are ignored, and
                // when there are fewer or none the remaining labels stay empty.
                SkillEntitySys.GetCombSkillInfo(cards, out listCombSkillDesc);
                for (int i = 0; i != 5; i++)
                {
                    objsLabelCombInfo[i] = GuiMgr.GetComponentOnParent<UILabel>(m_objRule, "LabelCombinationInfo" + (i + 1));
                    if (objsLabelCombInfo[i] == null)
                    {
                        return;
                    }
                    objsLabelCombInfo[i].text = string.Empty;
                    if (listCombSkillDesc != null && listCombSkillDesc.Count >= i + 1)
                    {
                        objsLabelCombInfo[i].text = listCombSkillDesc[i];
                    }
                }

                // If the card is not a PlayerCards object, the labels are left cleared and the
                // equipment slots are not redrawn.
                PlayerCards cardsPlayer = cards as PlayerCards;
                if (cardsPlayer == null)
                {
                    return;
                }

                // Data property 11 gives the station used for the attack, organization and defence
                // values below.
                ePlayerCardsSmallStations station = (ePlayerCardsSmallStations)cards.itfDataProperty.ToInt(11);

                int n = 0;

                // The eight labels are filled in order through n, with the localized title first
                // and the value after. Computed values are truncated to int, so 87.9 shows as 87.
                objsLabelInfo[n++].text = "@{3000}@ : " + cards.itfDataProperty.ToString(5);

                objsLabelInfo[n++].text = "@{4000}@ : " + cards.itfDataProperty.ToString(6);

                objsLabelInfo[n++].text = "@{142}@ : " + cards.itfDataProperty.ToString(8) + "cm";

                objsLabelInfo[n++].text = "@{7101}@ : " + ((int)cardsPlayer.GetAttackVal(station)).ToString();

                objsLabelInfo[n++].text = "@{143}@ : " + cards.itfDataProperty.ToString(9) + "kg";

                objsLabelInfo[n++].text = "@{7102}@ : " + ((int)cardsPlayer.GetOrganizationVal(station)).ToString();

                objsLabelInfo[n++].text = "@{144}@ : " + cards.itfDataProperty.ToString(7);

                objsLabelInfo[n++].text = "@{7103}@ : " + ((int)cardsPlayer.GetDefendVal(station)).ToString();


                // 更新已穿戴装备
                RestCurrentUsedEqumentes(cards);

                break;
            case eCardsType.E_CARDS_EQUIP:

                // 属性
                UILabel uiLabelProperty = GuiMgr.GetComponentOnParent<UILabel>(GuiMgr.GetSingel().GetPanelObj(m_objAccouter, "AccouterProperty"), "LabelValue");
                UILabel uiLabelAccouterIntroduce = GuiMgr.GetComponentOnParent<UILabel>(GuiMgr.GetSingel().GetPanelObj(m_objAccouter, "AccouterIntroduce"), "LabelValue");

                if (uiLabelProperty == null || uiLabelAccouterIntroduce == null)
                {
                    return;
                }

                // 更改显示
                List<tagCradsDataPropertEffectAddtion> listProperty;
                // Property effects are joined on one line. The first one is coloured red and the
                // ones after it blue, with four spaces between them. For example, A +5 and B +3
                // give "A [ff0000]+5[-]    B [0000ff]+3[-]".
                cards.GetArryDataPropertVal(out listProperty);
                if (listProperty != null)
                {
                    uiLabelProperty.text = string.Empty;

                    foreach (tagCradsDataPropertEffectAddtion node in listProperty)
                    {
                        if (uiLabelProperty.text == string.Empty)
                        {
                            uiLabelProperty.text += node.strName + " [ff0000]+" + node.fVal.ToString() + "[-]";
                        }
                        else
                        {
                            uiLabelProperty.text +=  "    " + node.strName + " [0000ff]+" + node.fVal.ToString() + "[-]";
                        }
                    }
                }


                // 更改显示
                GameObject objHeadPanelEquipment = GuiMgr.GetSingel().GetPanelObj(m_objAccouter, "HeadPanel");

                if (objHeadPanelEquipment == null)
                {
                    return;
                }

                GameObject objEquip = GuiMgr.GetSingel().GetPanelObj(objHeadPanelEquipment, "BigCardHead");

                if (objEquip != null)
                {
                    objEquip.name = "DestroyHead";
                    Object.DestroyImmediate(objEquip);
                }

                GameObject objEquipNew = GuiMgr.GetSingel().CreateCardEntity(cards);
                if (objEquipNew == null)
                {
                    return;
                }
                objEquipNew.gameObject.name = "BigCardHead";
                objEquipNew.transform.parent = objHeadPanelEquipment.transform;
                objEquipNew.transform.localScale = new Vector3(1f, 1f, 1f);
                objEquipNew.transform.localRotation = new Quaternion(0, 0, 0, 0);
                objEquipNew.transform.localPosition = Vector3.zero;


                // 适合球员
                EquipCards equpCard = cards as EquipCards;
                if (equpCard != null)
                {
                    uiLabelAccouterIntroduce.text = equpCard.itfDataProperty.ToString(3);


                    // Data property 7 of the equipment gives the station used to filter the
                    // suggested players, and the value NONE lists every starter and substitute.
                    ePlayerCardsBigStations nStation = (ePlayerCardsBigStations)equpCard.itfDataProperty.ToInt(7);
                    RestSuggUsePlayerCard(nStation);
                }

                break;
            case eCardsType.E_CARDS_TEAMICON:

                // 属性
                UILabel uiLabelPropertyIcon = GuiMgr.GetComponentOnParent<UILabel>(GuiMgr.GetSingel().GetPanelObj(m_objIcon, "TeamIconProperty"), "LabelValue");
                UILabel uiLabelLabelAstrictValue = GuiMgr.GetComponentOnParent<UILabel>(GuiMgr.GetSingel().GetPanelObj(m_objIcon, "TeamIconProperty"), "LabelAstrictValue");
                if (uiLabelPropertyIcon == null || uiLabelLabelAstrictValue == null)
                {
                    return;
                }

                // 更改显示
                List<tagCradsDataPropertEffectAddtion> listPropertyIcon;
                cards.GetArryDataPropertVal(out listPropertyIcon);
                if (listPropertyIcon != null)
                {
                    uiLabelPropertyIcon.text = string.Empty;
                    foreach (tagCradsDataPropertEffectAddtion node in listPropertyIcon)
                    {
                        if (uiLabelPropertyIcon.text == string.Empty)
                        {
                            // Team icon effects use the same two colours as equipment, with a
                            // percent sign after each value.
                            uiLabelPropertyIcon.text += node.strName + " [ff0000]+" + node.fVal.ToString() + "[-]%";
                        }
                        else
                        {
                            uiLabelPropertyIcon.text += "    " + node.strName + " [0000ff]+" + node.fVal.ToString() + "[-]%";
                        }
                    }
                }

                UILabel labelValue =  GuiMgr.GetComponentOnParent<UILabel>(GuiMgr.GetSingel().GetPanelObj(m_objIcon, "TeamIconProperty"), "LabelAstrictValue");
                UILabel labelClubDesValue = GuiMgr.GetComponentOnParent<UILabel>(m_objIcon, "LabelClubDesValue");
                if (labelValue != null && labelClubDesValue != null)
                {
                    // Data properties 10 and 11 of the team icon fill the restriction text and the
                    // club description.
                    labelValue.text = cards.itfDataProperty.ToString(10);
                    labelClubDesValue.text = cards.itfDataProperty.ToString(11);
                }


                // 更改显示
                GameObject objHeadPanelTeamIcon = GuiMgr.GetSingel().GetPanelObj(m_objIcon, "HeadPanel");

                if (objHeadPanelTeamIcon == null)
                {
                    return;
                }

                GameObject objTeamIcon = GuiMgr.GetSingel().GetPanelObj(objHeadPanelTeamIcon, "BigCardHead");

                if (objTeamIcon != null)
                {
                    objTeamIcon.name = "DestroyHead";
                    Object.DestroyImmediate(objTeamIcon);
                }

                GameObject objTeamIconNew = GuiMgr.GetSingel().CreateCardEntity(cards);
                if (objTeamIconNew == null)
                {
                    return;
                }
                objTeamIconNew.gameObject.name = "BigCardHead";
                objTeamIconNew.transform.parent = objHeadPanelTeamIcon.transform;
                objTeamIconNew.transform.localScale = new Vector3(1f, 1f, 1f);
                objTeamIconNew.transform.localRotation = new Quaternion(0, 0, 0, 0);
                objTeamIconNew.transform.localPosition = Vector3.zero;


                // 中心球员推荐
                RestCurrentCenterPlayeise(cards.itfDataProperty.ToString(2));
                break;
            case eCardsType.E_CARDS_BABY:
                // 属性
                UILabel uiLabelPropertyBaby = GuiMgr.GetComponentOnParent<UILabel>(GuiMgr.GetSingel().GetPanelObj(GuiMgr.GetSingel().GetPanelObj(m_objBaby, "BabyProperty"), "Result"), "LabelValue");
                UILabel uiLabelLabelTopLimitValue = GuiMgr.GetComponentOnParent<UILabel>(GuiMgr.GetSingel().GetPanelObj(GuiMgr.GetSingel().GetPanelObj(m_objBaby, "BabyProperty"), "TopLimit"), "LabelValue");

                UILabel uiLabelAstrictIntroduction = GuiMgr.GetComponentOnParent<UILabel>(GuiMgr.GetSingel().GetPanelObj(m_objBaby, "BabyIntroduce"), "LabelValue");
                if (uiLabelPropertyBaby == null|| uiLabelLabelTopLimitValue == null || uiLabelAstrictIntroduction==null)
                {
                    return;
                }

                // 更改显示
                List<tagCradsDataPropertEffectAddtion> listPropertyBaby;
                cards.GetArryDataPropertVal(out listPropertyBaby);
                if (listPropertyBaby != null)
                {
                    uiLabelPropertyBaby.text = string.Empty;
                    // Starts from a default text that each effect then overwrites, so the last
                    // effect in the list decides. Effects with uIndex 14 then 3 end at "50%". An
                    // empty list keeps the default text.
                    uiLabelLabelTopLimitValue.text = "[ff0000]材料卡无特殊说明[-]";
                    foreach (tagCradsDataPropertEffectAddtion node in listPropertyBaby)
                    {
                        if (uiLabelPropertyBaby.text == string.Empty)
                        {
                            uiLabelPropertyBaby.text += node.strName + " [ff0000]+" + node.fVal.ToString() + "[-]%";
                        }
                        else
                        {
                            uiLabelPropertyBaby.text += "    " + node.strName + " [0000ff]+" + node.fVal.ToString() + "[-]%";
                        }

                        // Only uIndex 14 and 15 give "100%", and every other index gives "50%".
                        if (node.uIndex == 15u || node.uIndex == 14u)
                        {
                            uiLabelLabelTopLimitValue.text = "100%";
                        }
                        else
                        {
                            uiLabelLabelTopLimitValue.text = "50%";
                        }
                    }
                }



                uiLabelAstrictIntroduction.text = cards.itfDataProperty.ToString(11);


                UILabel uiLabelBloodTypeValue  = GuiMgr.GetComponentOnParent<UILabel>(GuiMgr.GetSingel().GetPanelObj(m_objBaby, "BabyInfo"), "LabelBloodTypeValue");
                UILabel uiLabeBWHValue  = GuiMgr.GetComponentOnParent<UILabel>(GuiMgr.GetSingel().GetPanelObj(m_objBaby, "BabyInfo"), "LabelBWHValue");
                UILabel uiLabelConstellationValue  = GuiMgr.GetComponentOnParent<UILabel>(GuiMgr.GetSingel().GetPanelObj(m_objBaby, "BabyInfo"), "LabelConstellationValue");
                UILabel uiLabelDateOfBirthValue  = GuiMgr.GetComponentOnParent<UILabel>(GuiMgr.GetSingel().GetPanelObj(m_objBaby, "BabyInfo"), "LabelDateOfBirthValue");
                UILabel uiLabelLikesValue  = GuiMgr.GetComponentOnParent<UILabel>(GuiMgr.GetSingel().GetPanelObj(m_objBaby, "BabyInfo"), "LabelLikesValue");
                UILabel uiLabelNameValue  = GuiMgr.GetComponentOnParent<UILabel>(GuiMgr.GetSingel().GetPanelObj(m_objBaby, "BabyInfo"), "LabelNameValue");
                UILabel uiLabelNationalityValue  = GuiMgr.GetComponentOnParent<UILabel>(GuiMgr.GetSingel().GetPanelObj(m_objBaby, "BabyInfo"), "LabelNationalityValue");
                UILabel uiLabelStatureValue  = GuiMgr.GetComponentOnParent<UILabel>(GuiMgr.GetSingel().GetPanelObj(m_objBaby, "BabyInfo"), "LabelStatureValue");

                if (uiLabelBloodTypeValue == null || uiLabeBWHValue == null || uiLabelConstellationValue == null || uiLabelDateOfBirthValue == null
                 || uiLabelLikesValue == null || uiLabelNameValue == null || uiLabelNationalityValue == null|| uiLabelStatureValue==null)
                {
                    return;
                }

                // 添加头像
                uiLabelBloodTypeValue.text = cards.itfDataProperty.ToString();
                GameObject objHeadPanelBaby = GuiMgr.GetSingel().GetPanelObj(m_objBaby, "HeadPanel");

                if (objHeadPanelBaby == null)
                {
                    return;
                }

                GameObject objBaby = GuiMgr.GetSingel().GetPanelObj(objHeadPanelBaby, "BigCardHead");

                if (objBaby != null)
                {
                    objBaby.name = "DestroyHead";
                    Object.DestroyImmediate(objBaby);
                }

                GameObject objBabyNew = GuiMgr.GetSingel().CreateCardEntity(cards);
                if (objBabyNew == null)
                {
                    return;
                }
                objBabyNew.gameObject.name = "BigCardHead";
                objBabyNew.transform.parent = objHeadPanelBaby.transform;
                objBabyNew.transform.localScale = new Vector3(1f, 1f, 1f);
                objBabyNew.transform.localRotation = new Quaternion(0, 0, 0, 0);
                objBabyNew.transform.localPosition = Vector3.zero;

            
                // The eight baby info labels take fixed data property indices between 2 and 10.
                uiLabelBloodTypeValue.text = cards.itfDataProperty.ToString(6);
                uiLabeBWHValue.text = cards.itfDataProperty.ToString(9);
                uiLabelConstellationValue.text = cards.itfDataProperty.ToString(10);
                uiLabelDateOfBirthValue.text = cards.itfDataProperty.ToString(5);
                uiLabelLikesValue.text = cards.itfDataProperty.ToString(8);
                uiLabelNameValue.text = cards.itfDataProperty.ToString(2);
                uiLabelNationalityValue.text = cards.itfDataProperty.ToString(4);
                uiLabelStatureValue.text = cards.itfDataProperty.ToString(7);

                break;
            default:
                break;
        }
    }

    // 更新属性面板
    private void UpdatePropertyPanel(Cards cards, eCardsType cardsType)
    {
        if (cards == null)
        {
            return;
        }
        if (cardsType == eCardsType.E_CARDS_PLAYER)
        {
            // Resolved on every call, because this panel is only looked up here.
            m_objPropertyPanel = GuiMgr.GetSingel().GetPanelObj(m_objRule, "PropertyPanel");

            UILabel[] objsLabelData1 = new UILabel[18];
            
            // The three groups map data property indices to text ids with one offset. Group 1
            // covers indices 16 to 33 with ids 6301 to 6318, group 3 covers 34 to 47 with 6319 to
            // 6332, and group 2 covers 48 to 55 with 6333 to 6340. In every group the id is the
            // index plus 6285.
            uint nId = 6301;
            uint nIndex = 16;

            for (uint i = 0; i != 18; i++ )
            {
                objsLabelData1[i] = GuiMgr.GetComponentOnParent<UILabel>(m_objPropertyPanel, "Label1_"+(i+1));
                if (objsLabelData1[i] == null)
                {
                    return;
                }

                // The base value is compared with the value including additions. Base 60 and total
                // 72 add "[ff2200]+12[-]", and equal values add nothing.
                int nVal = cards.itfDataProperty.ToInt(nIndex + i);
                int nAdditionVal = (int)cards.GetDataPropertAdditionVal(nIndex + i);

                string strAdditionVal = string.Empty;
                if (nVal != nAdditionVal)
                {
                    strAdditionVal = "[ff2200]+" + (nAdditionVal - nVal).ToString() + "[-]";
                }

                // For base 60 and total 72 the first label reads "@{6301}@  [00aaff]60[-]
                // [ff2200]+12[-]".
                objsLabelData1[i].text = "@{" + (nId+i) + "}@" + "  " + "[00aaff]" + nVal + "[-]" +"  " +strAdditionVal;
            }

            nId = 6333;
            nIndex = 48;

            UILabel[] objsLabelData2 = new UILabel[8];
            for (uint i = 0; i != 8; i++)
            {
                objsLabelData2[i] = GuiMgr.GetComponentOnParent<UILabel>(m_objPropertyPanel, "Label2_" + (i + 1));
                if (objsLabelData2[i] == null)
                {
                    return;
                }

                int nVal = cards.itfDataProperty.ToInt(nIndex + i);
                int nAdditionVal = (int)cards.GetDataPropertAdditionVal(nIndex + i);

                string strAdditionVal = string.Empty;
                if (nVal != nAdditionVal)
                {
                    strAdditionVal = "[ff2200]+" + (nAdditionVal - nVal).ToString() + "[-]";
                }

                objsLabelData2[i].text = "@{" + (nId + i) + "}@" + "  " + "[00aaff]" + nVal + "[-]" + "  " + strAdditionVal;
            }

            nId = 6319;
            nIndex = 34;

            UILabel[] objsLabelData3 = new UILabel[14];

            for (uint i = 0; i != 14; i++ )
            {
                objsLabelData3[i] = GuiMgr.GetComponentOnParent<UILabel>(m_objPropertyPanel, "Label3_" + (i + 1));
                if (objsLabelData3[i] == null)
                {
                    return;
                }

                int nVal = cards.itfDataProperty.ToInt(nIndex + i);
                int nAdditionVal = (int)cards.GetDataPropertAdditionVal(nIndex + i);

                string strAdditionVal = string.Empty;
                if (nVal != nAdditionVal)
                {
                    strAdditionVal = "[ff2200]+" + (nAdditionVal - nVal).ToString() + "[-]";
                }

                objsLabelData3[i].text = "@{" + (nId + i) + "}@" + "  " + "[00aaff]" + nVal + "[-]" + "  " + strAdditionVal;
            }
        }
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void ClosePanel()
    {
        // 显示上一个界面的内容
        if (!string.IsNullOrEmpty(m_strOpenedPanel))
        {
            // The panel recorded in itfStrOpenedPanel is shown first. After that, the anchor this
            // panel sits under is hidden, using the parent's name as the panel key.
            GuiMgr.GetSingel().ShowPanelObj(m_strOpenedPanel, true);
        }
        
        // 关闭当前界面
        GuiMgr.GetSingel().ShowPanelObj(transform.parent.name, false, true);
    }

    // 返回按钮响应
    private void OnBackBtnClick(GameObject btn)
    {
        // If the bag holds a saved element, which OnEqumentClick stores before opening an
        // equipment view, that earlier card is shown again instead of closing.
        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (bagSys == null)
        {
            return;
        }

        // 查看了检查是否存在上一个了打开的信息
        tagBigCardsElement element = bagSys.GetTagBigCardsPanelElement();
        if (element != null)
        {
            OpenNewBigCardsPanel(element, bagSys);
        }
        else
        {
            ClosePanel();
        }
    }

    
    // 打开新界面
    public static void OpenNewBigCardsPanel(tagBigCardsElement element, BagEntitySys bagSys)
    {
        // The anchor is hidden and then shown again, and the panel component is found under the
        // object returned by the second call.
        GuiMgr.GetSingel().ShowPanelObj("BigCardAnchor", false, true);
        GameObject objShow = GuiMgr.GetSingel().ShowPanelObj("BigCardAnchor", true);
        BigCardPanel panelBigCard = GuiMgr.GetComponentOnParent<BigCardPanel>(objShow, "BigCardPanel");

        if (objShow != null && objShow != null && panelBigCard != null)
        {
            panelBigCard.itfStrOpenedPanel = element.openedPanelName;
            // The card is fetched from the bag again by the saved card's guid, so the view shows
            // the bag's current data. If the card is gone, InitPanel gets null and
            // UpdateOverviewPanel draws nothing.
            Cards card = bagSys.itfCardsMgr.GetCards(element.cardsType, element.cards.itfBaseProperty.ToString(0));
            panelBigCard.InitPanel(card, element.cardsType, element.callBackSelected, element.openEvent);

            // 清除大卡牌界面记录
            bagSys.SetTagBigCardsPanelElement(null);
        }
    }

    #region Button method
    // 标题按钮响应
    private void OnBtnTitelClick(GameObject objBtn)
    {
        // A visible Background marks a tab that is not selected. The previous tab gets its
        // background back, and the clicked tab loses its background.
        if (m_objBtnSelectTitel != null)
        {
            GameObject objBtnBa = GuiMgr.GetSingel().GetPanelObj(m_objBtnSelectTitel, "Background");
            if (objBtnBa != null)
            {
                objBtnBa.SetActive(true);
            }

        }

        GameObject objBtnBack = GuiMgr.GetSingel().GetPanelObj(objBtn, "Background");
        if (objBtnBack != null)
        {
            objBtnBack.SetActive(false);
        }

        // 是自身不作响应
        // 相等时不做切换
        if (m_objBtnSelectTitel != null && m_objBtnSelectTitel == objBtn)
        {
            return;
        }

        // 切换显示
        UILabel uiTypeLabel = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelType");

        // LabelType holds the tab's number: 1 is the overview, 2 the skills and 3 the properties.
        // The text must parse as uint, or the call throws.
        ShowPanelInfo(uint.Parse(uiTypeLabel.text));

        m_objBtnSelectTitel = objBtn;
    }

    #endregion



    // 显示面板信息
    public void ShowPanelInfo(uint uType)
    {
            // 面板总览
        GameObject objOverview = GuiMgr.GetSingel().GetPanelObj(m_objRule, "OverviewPanel");
        GameObject objPropeter = GuiMgr.GetSingel().GetPanelObj(m_objRule, "PropertyPanel");
        GameObject objSkill = GuiMgr.GetSingel().GetPanelObj(m_objRule, "SkillesPanel");

        // Exactly one of the three panels stays active when the number is 1, 2 or 3. Any other
        // number hides all three.
        objOverview.SetActive(uType == 1 ? true : false);
        objSkill.SetActive(uType == 2 ? true : false);

        if (uType == 2)
        {
            // The skills list is rebuilt each time its tab opens, after it becomes active and
            // before the property panel is toggled.
            UpdatePlayerSkill();
        }

        objPropeter.SetActive(uType == 3 ? true : false);

    }


    // 添加球员
    void AddPlayerCards(eCardsType type, int nIndex, UIScorllViewEx uiScorllView)
    {
        GameObject pObj = null;
        // C# integer division truncates toward zero. Index 0 gives page 1, indexes 1 to 6 give
        // page 1, and index 7 gives page 2.
        int nPageIndex = (nIndex - 1) / m_nMaxNumOfPage + 1;
        string strPage = type.ToString() + "CardsPage" + nPageIndex;

        // 添加页
        if (nIndex % m_nMaxNumOfPage == 1)
        {
            GameObject objPage = Object.Instantiate(m_objPageTemp) as GameObject;
            objPage.name = strPage;
            objPage.SetActive(true);
            uiScorllView.AddItem(objPage);
            pObj = objPage;
        }

        if (pObj == null)
        {
            pObj = GuiMgr.GetSingel().GetPanelObj(uiScorllView.gameObject, strPage);
        }

        if (pObj == null)
        {
            return;
        }

        // 添加单个球员
        GameObject objItem = Object.Instantiate(m_objItemTemp) as GameObject;
        if (objItem != null)
        {
            // Items are named with the card type, then Cards, then the index, and are parented
            // under the page's GridPage grid.
            objItem.name = type.ToString() + "Cards" + nIndex;
            objItem.SetActive(true);

            UIGridEx uiGrid = GuiMgr.GetComponentOnParent<UIGridEx>(pObj, "GridPage");
            if (uiGrid != null)
            {
                objItem.transform.parent = uiGrid.gameObject.transform;
                objItem.transform.localScale = Vector3.one;

                uiGrid.repositionNow = true;
            }
        }
    }

    // 刷新滚动界面
    public void RestScorllViewPanel(eCardsType cardsType)
    {
        // Types outside the range between NONE and MAX, with both ends excluded, do nothing.
        if (cardsType <= eCardsType.E_CARDS_NONE || cardsType >= eCardsType.E_CARDS_MAX)
        {
            return;
        }

        GameObject objPage = null;

        UIScorllViewEx uiScorllView = null;

        List<Cards> listCards = null;

        if (Global.GetMainPlayer() == null)
        {
            return;
        }

        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (bagSys == null)
        {
            return;
        }

        // 装备和人物是相同的结构
        if (cardsType == eCardsType.E_CARDS_EQUIP)
        {
            // Only equipment and team icons have a scroll view here. Any other type leaves
            // uiScorllView null, and the method returns at the check below.
            uiScorllView = m_uiScorllViewEquip;

            m_objPageTemp = GuiMgr.GetSingel().GetPanelObj(m_objAccouter, "ScorllViewPlayerPageTemp");
            m_objItemTemp = GuiMgr.GetSingel().GetPanelObj(m_objAccouter, "ScorllViewPlayerItemTemp");
        }
        else if(cardsType == eCardsType.E_CARDS_TEAMICON)
        {
            uiScorllView = m_uiScorllViewTeamIcon;

            m_objPageTemp = GuiMgr.GetSingel().GetPanelObj(m_objIcon, "ScorllViewPlayerPageTemp");
            m_objItemTemp = GuiMgr.GetSingel().GetPanelObj(m_objIcon, "ScorllViewPlayerItemTemp");
        }

        if (uiScorllView == null || m_objPageTemp == null || m_objItemTemp == null)
        {
            return;
        }

        // 清除原有内容
        uiScorllView.ClearAllItem();

        // 添加新内容

        for (int i = 0; i < 10; ++i )
        {
            AddPlayerCards(cardsType,i, uiScorllView);
        }

        // 新界面适应
        uiScorllView.LayOut();
    }

    /// <summary>
    /// 显示小贴士
    /// </summary>
    /// <param name="bShow"></param>
    /// <param name="nSkillId">技能I</param>
    public void ShowSkillTips(bool bShow, int nSkillId)
    {
        if (m_objSkillTips != null && Global.GetMainPlayer() != null)
        {
            // 如果不需要显示了
            if (!bShow)
            {
                // Hiding needs no card or skill, so it happens before any lookup.
                m_objSkillTips.SetActive(false);
                return;
            }

            // Tips only work for player cards. The skill is looked up by the selected card's guid
            // and the given skill id.
            PlayerCards card = m_cardsSelected as PlayerCards;
            if (card == null)
            {
                return;
            }

            SkillEntitySys skillSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_SKILL) as SkillEntitySys;
            if (skillSys == null)
            {
                return;
            }

            tagSkill skill = skillSys.GetSkill(card.itfBaseProperty.ToString(0), nSkillId);
            if (skill == null)
            {
                return;
            }

            UILabel uiLabelInfo = GuiMgr.GetComponentOnParent<UILabel>(m_objSkillTips, "LabelPropertInfo");
            if (uiLabelInfo != null)
            {
                uiLabelInfo.text = skill.GetSkillInfo();
            }

            UILabel uiLabelLevl = GuiMgr.GetComponentOnParent<UILabel>(m_objSkillTips, "LabelSkillLevel");
            if (uiLabelLevl != null)
            {
                uiLabelLevl.text = "LV." + skill.nLevel.ToString();
            }

            UILabel uiLabelSkillName = GuiMgr.GetComponentOnParent<UILabel>(m_objSkillTips, "LabelSkillName");
            if (uiLabelSkillName != null)
            {
                uiLabelSkillName.text = skill.dataProperty.ToString(2);
            }

            UILabel uiLabelInfoTips = GuiMgr.GetComponentOnParent<UILabel>(m_objSkillTips, "LabelTips");


            // 更正小贴士的位置
            var tmp = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
            tmp = m_objSkillTips.transform.parent.InverseTransformPoint(tmp);
            float px = tmp.x;
            // The tip is placed 50 units below the pointer's position in the tip's parent space.
            float py = tmp.y - 50;

            m_objSkillTips.transform.localPosition = new Vector3(px, py, m_objSkillTips.transform.localPosition.z);
            m_objSkillTips.SetActive(true);
        }
    }

    // 技能按钮点击
    public void OnSkillBtnClick(GameObject objBtn)
    {
        UILabel uiLabelSkillId = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelSkillId");
        if (uiLabelSkillId != null)
        {
            // The skill id comes from the button's LabelSkillId text, and a non-numeric text makes
            // int.Parse throw.
            ShowSkillTips(true,int.Parse(uiLabelSkillId.text));
            m_bFristShowTips = true;
        }
        
    }


    // 切换当前选中的卡牌
    public void OnChangeCurrentCard(GameObject btn)
    {
        UILabel uiLabelCardGuid = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelBigCardGUID");
        if (uiLabelCardGuid == null)
        {
            return;
        }

        string strCardGuid = uiLabelCardGuid.text;

        // Opens the virtual bag with the current type, open event, callback, guid and recorded
        // previous panel, then hides this panel. If the bag panel is not found, this panel stays
        // open.
        GuiMgr.GetSingel().ShowPanelObj("VirtualBagAnchor", true);
        VirtualBagPanel panelPlayer = GuiMgr.GetComponentOnRoot<VirtualBagPanel>("VirtualBagPanel");
        string strOpenedPanel = m_strOpenedPanel;
        eVirtualBagPanelOpenEvent openEvent = eVirtualBagPanelOpenEvent.E_VBPO_EVENT_NONE;
        // 新的卡牌添加进来
        if (panelPlayer != null)
        {
            openEvent = m_eOpenEvent;
            panelPlayer.ShowVirtualBagPanel(strOpenedPanel, m_CardsTypeCurrent, openEvent, m_callBackSelected, strCardGuid);

            GuiMgr.GetSingel().ShowPanelObj("BigCardAnchor", false, true);
        }
    }

    /// <summary>
    /// 冻结球员
    /// </summary>
    /// <param name="btn"></param>
    public void OnDisabelCurrentCard(GameObject btn)
    {
        // Each of the four card types maps to its own disable event. Any other type sends NONE.
        eVirtualBagPanelOpenEvent bigCardEvent = eVirtualBagPanelOpenEvent.E_VBPO_EVENT_NONE;
        switch (m_CardsTypeCurrent)
        {
            case eCardsType.E_CARDS_PLAYER:
                bigCardEvent = eVirtualBagPanelOpenEvent.E_VBPO_EVENT_DISABLE_PLAYER;
                break;
            case eCardsType.E_CARDS_EQUIP:
                bigCardEvent = eVirtualBagPanelOpenEvent.E_VBPO_EVENT_DISABLE_EQUIP;
                break;
            case eCardsType.E_CARDS_TEAMICON:
                bigCardEvent = eVirtualBagPanelOpenEvent.E_VBPO_EVENT_DISABLE_TEAMICON;
                break;
            case eCardsType.E_CARDS_BABY:
                bigCardEvent = eVirtualBagPanelOpenEvent.E_VBPO_EVENT_DISABLE_BABY;
                break;
           
        }
        string strCardGUID = m_cardsSelected.itfBaseProperty.ToString(0);

        if (m_callBackSelected != null)
        {
            // "0" is passed as the destination guid. When the callback is
            // OnPlayerCardUsedEqumentChange, "0" leads to DeleteEquipment, or to DeleteTeamIcon
            // for the team icon disable event.
            m_callBackSelected(strCardGUID, "0", bigCardEvent);
        }

        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (bagSys == null)
        {
            return;
        }
 
        // 查看了检查是否存在上一个了打开的信息
        tagBigCardsElement element = bagSys.GetTagBigCardsPanelElement();
        // A saved element from an earlier equipment view is restored first. Without one, the
        // recorded previous panel is shown and this panel is hidden.
        if (element != null)
        {
            OpenNewBigCardsPanel(element, bagSys);
        }
        else
        {
            GuiMgr.GetSingel().ShowPanelObj(m_strOpenedPanel, true);
            GuiMgr.GetSingel().ShowPanelObj("BigCardAnchor", false, true);
        }
    }

    public void OnSkillTipsClick()
    {
        // The skill id is ignored when hiding, so 0 is only a placeholder value.
        ShowSkillTips(false, 0);   
    }

    // 穿着卡牌信息更新
    private void RestCurrentUsedEqumentes(Cards cards)
    {
        // 更新头像
        GameObject objHeadPanelPlayer = GuiMgr.GetSingel().GetPanelObj(m_objRule, "HeadPanel");

        if (objHeadPanelPlayer == null)
        {
            return;
        }

        GameObject objPlayerOld = GuiMgr.GetSingel().GetPanelObj(objHeadPanelPlayer, "BigCardHead");

        if (objPlayerOld != null)
        {
            objPlayerOld.name = "DestroyHead";
            Object.DestroyImmediate(objPlayerOld);
        }

        GameObject objPlayer = GuiMgr.GetSingel().CreateCardEntity(cards);
        if (objPlayer == null)
        {
            return;
        }
        objPlayer.gameObject.name = "BigCardHead";
        objPlayer.transform.parent = objHeadPanelPlayer.transform;
        objPlayer.transform.localScale = new Vector3(1f, 1f, 1f);
        objPlayer.transform.localRotation = new Quaternion(0, 0, 0, 0);
        objPlayer.transform.localPosition = Vector3.zero;


        GameObject objItemClothes = GuiMgr.GetSingel().GetPanelObj(this.m_objRule, "UsedClothes");
        GameObject objItemShoes = GuiMgr.GetSingel().GetPanelObj(this.m_objRule, "UsedShoes");
        GameObject objItemTeamIcon = GuiMgr.GetSingel().GetPanelObj(this.m_objRule, "UsedTeamIcon");

        UITexture uiTexture = null;
        UILabel uiLabelName = null;
        UILabel uiLabelDescription = null;
        UILabel uiGuid = null;
        // The direct cast throws an InvalidCastException when the card is not a PlayerCards
        // object.
        PlayerCards card = (PlayerCards)cards;

        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (objItemClothes == null || objItemShoes == null || objItemTeamIcon == null || card == null || bagSys == null)
        {
            return;
        }

        // 衣服
        uiTexture = GuiMgr.GetComponentOnParent<UITexture>(objItemClothes, "Texture");
        uiLabelName = GuiMgr.GetComponentOnParent<UILabel>(objItemClothes, "LabelEqumengtName");
        uiLabelDescription = GuiMgr.GetComponentOnParent<UILabel>(objItemClothes, "LabelDescription");
        uiGuid = GuiMgr.GetComponentOnParent<UILabel>(objItemClothes, "LabelEqGUID");
        // A worn guid of "0" means the slot is empty. A worn guid whose card is missing from the
        // bag ends the method, so the slots after it keep their old content.
        if (card.itfEquipClothesGUID.CompareTo("0") != 0)
        {
            Cards tempCard = bagSys.itfCardsMgr.GetCards(eCardsType.E_CARDS_EQUIP, card.itfEquipClothesGUID);
            if (tempCard == null)
            {
                return;
            }
            uiGuid.text = tempCard.itfBaseProperty.ToString(0);
            GuiMgr.SetEquipTexture(ref uiTexture, tempCard.itfDataProperty.ToString(1));
            uiTexture.gameObject.SetActive(true);
            uiLabelName.text = tempCard.itfDataProperty.ToString(2);
            uiLabelDescription.text = string.Empty;

            List<tagCradsDataPropertEffectAddtion> listProprty;
            tempCard.GetArryDataPropertVal(out listProprty);
            if (listProprty != null)
            {
                foreach(var node in listProprty)
                {
                    if (uiLabelDescription.text == string.Empty)
                    {
                        // Slot descriptions join each effect's name and value with no sign or
                        // colour, separated by four spaces.
                        uiLabelDescription.text = uiLabelDescription.text + node.strName + node.fVal.ToString();
                    }
                    else
                    {
                        uiLabelDescription.text = uiLabelDescription.text + "    " + node.strName + node.fVal.ToString();
                    }
                }
                
            }
        }
        else
        {
            uiTexture.mainTexture = null;
            uiTexture.gameObject.SetActive(false);
            uiLabelName.text = string.Empty;
            uiLabelDescription.text = "  点击左侧\n  穿戴装备";
            uiGuid.text = "-1";
        }

        // 鞋子
        uiTexture = GuiMgr.GetComponentOnParent<UITexture>(objItemShoes, "Texture");
        uiLabelName = GuiMgr.GetComponentOnParent<UILabel>(objItemShoes, "LabelEqumengtName");
        uiLabelDescription = GuiMgr.GetComponentOnParent<UILabel>(objItemShoes, "LabelDescription");
        uiGuid = GuiMgr.GetComponentOnParent<UILabel>(objItemShoes, "LabelEqGUID");
        if (card.itfEquipShoesGUID.CompareTo("0") != 0)
        {
            Cards tempCard = bagSys.itfCardsMgr.GetCards(eCardsType.E_CARDS_EQUIP, card.itfEquipShoesGUID);
            if (tempCard == null)
            {
                return;
            }
            uiGuid.text = tempCard.itfBaseProperty.ToString(0);
            GuiMgr.SetEquipTexture(ref uiTexture, tempCard.itfDataProperty.ToString(1));
            uiTexture.gameObject.SetActive(true);
            uiLabelName.text = tempCard.itfDataProperty.ToString(2);
            uiLabelDescription.text = string.Empty;

            List<tagCradsDataPropertEffectAddtion> listProprty;
            tempCard.GetArryDataPropertVal(out listProprty);
            if (listProprty != null)
            {
                foreach (var node in listProprty)
                {
                    if (uiLabelDescription.text == string.Empty)
                    {
                        uiLabelDescription.text = uiLabelDescription.text + node.strName + node.fVal.ToString();
                    }
                    else
                    {
                        uiLabelDescription.text = uiLabelDescription.text + "    " + node.strName + node.fVal.ToString();
                    }
                }
            }
        }
        else
        {
            uiTexture.mainTexture = null;
            uiTexture.gameObject.SetActive(false);
            uiLabelName.text = string.Empty;
            uiLabelDescription.text = "@{820}@";
            uiGuid.text = "-1";
        }

        // 队徽
        uiTexture = GuiMgr.GetComponentOnParent<UITexture>(objItemTeamIcon, "Texture");
        uiLabelName = GuiMgr.GetComponentOnParent<UILabel>(objItemTeamIcon, "LabelEqumengtName");
        uiLabelDescription = GuiMgr.GetComponentOnParent<UILabel>(objItemTeamIcon, "LabelDescription");
        uiGuid = GuiMgr.GetComponentOnParent<UILabel>(objItemTeamIcon, "LabelEqGUID");
        if (card.itfTeamIconGUID.CompareTo("0") != 0)
        {
            Cards tempCard = bagSys.itfCardsMgr.GetCards(eCardsType.E_CARDS_TEAMICON, card.itfTeamIconGUID);
            if (tempCard == null)
            {
                return;
            }
            uiGuid.text = tempCard.itfBaseProperty.ToString(0);
            GuiMgr.SetTeamIconTexture(ref uiTexture, tempCard.itfDataProperty.ToString(1));
            uiTexture.gameObject.SetActive(true);
            uiLabelName.text = tempCard.itfDataProperty.ToString(2);
            uiLabelDescription.text = string.Empty;

            List<tagCradsDataPropertEffectAddtion> listProprty;
            tempCard.GetArryDataPropertVal(out listProprty);
            if (listProprty != null)
            {
                foreach (var node in listProprty)
                {
                    if (uiLabelDescription.text == string.Empty)
                    {
                        uiLabelDescription.text = uiLabelDescription.text + node.strName + node.fVal.ToString();
                    }
                    else
                    {
                        uiLabelDescription.text = uiLabelDescription.text + "    " + node.strName + node.fVal.ToString();
                    }
                }
            }
        }
        else
        {
            uiTexture.mainTexture = null;
            uiTexture.gameObject.SetActive(false);
            uiLabelName.text = string.Empty;
            uiLabelDescription.text = "@{820}@";
            uiGuid.text = "-1";
        }
    }

    // 球员穿着装备发生改变
    private void OnPlayerCardUsedEqumentChange(string srcGuid, string desGuid, eVirtualBagPanelOpenEvent openEvent)
    {
        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (bagSys == null)
        {
            return;
        }

        // Routes the selection by event: disabling a team icon deletes srcGuid, changing a team
        // icon adds desGuid, and every other event treats desGuid "0" as removing equipment
        // srcGuid.
        if (openEvent == eVirtualBagPanelOpenEvent.E_VBPO_EVENT_DISABLE_TEAMICON)
        {
            bagSys.DeleteTeamIcon(srcGuid);
        }
        else if (openEvent == eVirtualBagPanelOpenEvent.E_VBPO_EVENT_CHANGE_TEAMICON)
        {
            bagSys.AddTeamIcon(desGuid);
        }
        else
        { 
            if (desGuid.CompareTo("0") != 0)
            {
                bagSys.AddEquipment(desGuid);
            }
            else if (desGuid.CompareTo("0") == 0)
            {
                bagSys.DeleteEquipment(srcGuid);
            }
        }

        
    }

    // 装备穿着解除穿着
    private void OnEqumentClick(GameObject btn)
    {
		if (Global.GetMainPlayer() == null)
		{
			return;
		}

		GameObject objSrc = btn;
		if (objSrc == null)
		{
			return;
		}
			
		UILabel uiLabelGuid = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelBigCardGUID");
		UILabel uiGuid = GuiMgr.GetComponentOnParent<UILabel>(objSrc, "LabelEqGUID");
		if (uiLabelGuid == null || uiGuid == null)
		{
			return;
		}
		
		BagEntitySys bg = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
		if (bg == null)
		{
			return;
		}
		
		// 打开虚拟背包
		eVirtualBagPanelOpenEvent evengtType = eVirtualBagPanelOpenEvent.E_VBPO_EVENT_CHANGE_EQUIP_CLOTHES;
		eCardsType cardsType = eCardsType.E_CARDS_EQUIP;
		
		// The slot kind is read from the button's name without regard to case. UsedShoes becomes
		// USEDSHOES, which contains SHOES. A name containing neither SHOES nor TEAMICON stays on
		// clothes.
		if (objSrc.name.ToUpper().Contains("SHOES"))
		{
			evengtType = eVirtualBagPanelOpenEvent.E_VBPO_EVENT_CHANGE_EQUIP_SHOES;
		}
		
		if (objSrc.name.ToUpper().Contains("TEAMICON"))
		{
			evengtType = eVirtualBagPanelOpenEvent.E_VBPO_EVENT_CHANGE_TEAMICON;
			cardsType = eCardsType.E_CARDS_TEAMICON;
		}
		
		// The bag system records which player's slot was clicked before either branch runs.
		bg.SetClickPlayerGuid(uiLabelGuid.text);
		
		// For an empty slot, the virtual bag opens to pick an item, with
		// OnPlayerCardUsedEqumentChange as the callback. This panel is then hidden.
		if (uiGuid.text.CompareTo("-1") == 0)
		{
			GuiMgr.GetSingel().ShowPanelObj("VirtualBagAnchor", true);
			
			VirtualBagPanel panelPlayer = GuiMgr.GetComponentOnRoot<VirtualBagPanel>("VirtualBagPanel");

			if (panelPlayer != null)
			{	
				string openPanel = "BigCardAnchor";
				string curSetItemValue = "1";
				
				panelPlayer.ShowVirtualBagPanel(openPanel, cardsType, evengtType, new OnSelectedCallBack(OnPlayerCardUsedEqumentChange), curSetItemValue);
				GuiMgr.GetSingel().ShowPanelObj(openPanel, false, false);
			}
		}
		else
		{
			// For an occupied slot, the current view is saved in the bag so that back or disable
			// can return to it. The panel is then reopened on the worn item.
			tagBigCardsElement element = new tagBigCardsElement();
			element.cards = m_cardsSelected;
			element.cardsType = m_CardsTypeCurrent;
			element.callBackSelected = m_callBackSelected;
			element.openEvent = m_eOpenEvent;
			element.openedPanelName = m_strOpenedPanel;
			bg.SetTagBigCardsPanelElement(element);
			
			GuiMgr.GetSingel().ShowPanelObj("BigCardAnchor", false,true);
			
			GameObject objShow = GuiMgr.GetSingel().ShowPanelObj("BigCardAnchor", true);
			if (objShow != null)
			{
				
				BigCardPanel panelBigCard = GuiMgr.GetComponentOnParent<BigCardPanel>(objShow, "BigCardPanel");
				if (panelBigCard != null)
				{
					panelBigCard.itfStrOpenedPanel = "BigCardAnchor";
					Cards card = bg.itfCardsMgr.GetCards(cardsType, uiGuid.text);
					// The new panel is given its own OnPlayerCardUsedEqumentChange as the callback
					// and the slot's change event as the open event.
					panelBigCard.InitPanel(card,cardsType, new OnSelectedCallBack(panelBigCard.OnPlayerCardUsedEqumentChange), evengtType);
				}
			}
		}
    }


    public override void OnReConnection()
    {
        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;

        if(bagSys != null && m_CardsTypeCurrent != eCardsType.E_CARDS_NONE)
        {
            // The card is fetched again by the stored card's guid, and the panel is rebuilt with
            // the stored type, callback and open event.
            string strCardGuid = m_cardsSelected.itfBaseProperty.ToString(0);
            Cards card = bagSys.itfCardsMgr.GetCards(m_CardsTypeCurrent,strCardGuid);
            InitPanel(card, m_CardsTypeCurrent, m_callBackSelected, m_eOpenEvent);
        }
    }
}
