/*
 * Runs the card strengthening screen: it shows the card being strengthened in an info panel and
 * lists the player's other cards of the same type as selectable materials in a paged scroll view.
 * It also totals the experience and money the chosen materials would give or cost, and sends the
 * chosen material GUIDs to the strengthen system. State is shared with the strengthen entity
 * system: the panel reads its itfStrengthenCard and adds to or removes from its
 * itfSelectMaterialCards, which the totals, the strengthen button, the back button and Init all
 * depend on. Start must run Init, which caches the child objects, before any list rebuild, because
 * the rebuild uses the cached scroll view, checkbox and page template. Player card events keep the
 * list and info panel current, and a one-frame-delayed check switches between the material list
 * and a buy prompt.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 强化面板逻辑处理类
/// </summary>
public class StrengthPanel : BasePanel
{
    // 每页所展示的元素个数
    private int m_nMaxNumOfPage = 10;

    #region 对象
    // 滚动UI对象的item模板
    private GameObject m_objScorllViewItemTemp; 
    // 滚动UI对象
    private UIScorllViewEx m_uiScorllView;
    // 选中的按钮对象
    private GameObject m_objBtnSelectTitel;
    // 卡牌材料对象
    private GameObject m_objCardMaterialPanel;
    // 购买材料对象
    private GameObject m_objBuyMaterialPanel;
    // 被强化卡牌信息对象
    private GameObject m_objCardsInfoPanel;
    // 强化成功对象
    private GameObject m_objSuccessPanel;
    // 界面缩放标尺
    private GameObject m_objPageTemp;
    // 是否为选择状态
    private bool m_bCheckBox = false;
    // 界面粗选按钮
    private UICheckbox m_uiCheckBox;
    // 替换按钮对象
    private GameObject m_objReplaceBtn;
    // 强化成功的滑动条
    public GameObject objSuccessInformation;
    // 强化选中的卡牌对象
    private GameObject m_objChoseStrengthCard;
    #endregion

    // 被强化卡牌的星级
    private int nStarLevelValue;
    // 强化界面要展示的卡牌类型
    private eCardsType m_eDefaultStrengthType;

    // 面板的打开与关闭
    public bool m_bOpenflag = true;
    /// <summary>
    /// 强化界面要展示的卡牌类型
    /// </summary>
    public eCardsType itfShowStrengthPanelType
    {
        // Backed by m_eDefaultStrengthType; Init sets it from the strengthened card's CardsType,
        // and the buy panel check, the buy button, the card-add handler and the replace button
        // read it to decide which card type applies.
        get { return m_eDefaultStrengthType; }
        set { this.m_eDefaultStrengthType = value; }
    }

    // 界面当前要展示卡牌信息的滚轴
    public string strNowShowScrollPageName = string.Empty;

    /// <summary>
    /// Fires the GUI init-begin event for this widget, builds the panel through Init, then
    /// subscribes three main-player card events whose handlers keep the list and info panel in
    /// sync.
    /// </summary>
    void Start()
    {
        // The same event object is sent for both the begin and end events, so listeners receive
        // identical widget and name values for the pair.
        tagGuiInitEvent stInitEvent = new tagGuiInitEvent();
        stInitEvent.objWidget = this.gameObject;
        stInitEvent.strWidgetName = this.gameObject.name;
        GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_INIT_BEGIN, stInitEvent);
        this.Init();
        // With no main player nothing is subscribed; OnDestroy tests the same condition, so it
        // then unsubscribes nothing either.
        if (Global.GetMainPlayer() != null)
        {
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_BASEPROPERTYCHANGE, this.OnCardsBasePropertChangeEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ON_ADD_MSG_END, this.OnCardsAddEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ON_DESTORY_MSG_END, this.OnCardsDelEvent); 
        }

        // 未进行合法性验证
        objSuccessInformation = GuiMgr.GetSingel().GetPanelObj(gameObject, "SuccessInformation");
        // When the SuccessInformation child is missing, the method returns before the init-end
        // event, so that event is not fired for this panel.
        if (objSuccessInformation == null)
        {
            return;
        }
        GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_INIT_END, stInitEvent);
    }

    void Update()
    {
    }

    /// <summary>
    /// 对象销毁时调用
    /// </summary>
    void OnDestroy()
    {
        // Removes exactly the three handlers Start added, so the player's event service stops
        // calling into this panel once it is destroyed.
        if (Global.GetMainPlayer() != null)
        {
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_BASEPROPERTYCHANGE, this.OnCardsBasePropertChangeEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ON_ADD_MSG_END, this.OnCardsAddEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ON_DESTORY_MSG_END, this.OnCardsDelEvent); 
        }
    }

    #region 初始化
    /// <summary>
    /// 界面数据初始化
    /// </summary>
    private void Init()
    {
        // Both lookups must come first: InitPanel caches the scroll view and checkbox that
        // RestScorllViewPanel touches on its first line, and InitTemp caches the page and item
        // templates that AddItem clones.
        this.InitTemp();
        this.InitPanel();
        if (Global.GetMainPlayer() != null)
        {
            // The panel is filled only when a card has already been chosen for strengthening;
            // otherwise the list and info panel keep whatever the scene holds.
            StrengthenEntitySys _StrengthenEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_STRENGTHEN) as StrengthenEntitySys;
            if (_StrengthenEntitySys != null && _StrengthenEntitySys.itfStrengthenCard != null)
            {
                // Clears materials left from an earlier visit. This must come before
                // UpdateCardsInfoPanel, because that method ends by summing this list through
                // UpdateInfoPanelGetExpAndNeedMoney.
                _StrengthenEntitySys.itfSelectMaterialCards.Clear();
                this.UpdateCardsInfoPanel(_StrengthenEntitySys.itfStrengthenCard);
                // CardsType is stored as an int in the base properties; the byte cast keeps only
                // its low 8 bits before the enum conversion, the same way the type is read
                // everywhere else in this class.
                eCardsType cardsType = (eCardsType)(byte)_StrengthenEntitySys.itfStrengthenCard.itfBaseProperty.ToInt((uint)eCardsBaseProperty.CardsType);
                // The rebuild starts a coroutine that reads itfShowStrengthPanelType one frame
                // later, so assigning the property right after, in the same frame, is still seen
                // by that check.
                this.RestScorllViewPanel(cardsType);
                itfShowStrengthPanelType = cardsType;
            }
        }
    }

    /// <summary>
    /// 滚动UI对象模板初始化
    /// </summary>
    private void InitTemp()
    {
        // Each child is looked up only while its field is null, so calling this again keeps the
        // objects already cached.
        if (m_objScorllViewItemTemp == null)
        {
            m_objScorllViewItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ScorllViewItemTemp");
        }
        if (m_objPageTemp == null)
        {
            m_objPageTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ScorllViewPageTemp");
        }
        if (m_objCardMaterialPanel == null)
        {
            m_objCardMaterialPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "StrengthMaterialsSelectPanel");
        }
        if (m_objBuyMaterialPanel == null)
        {
            m_objBuyMaterialPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "NoStrengthMaterialsPanel");
        }
    }

    /// <summary>
    /// 初始化面板
    /// </summary>
    private void InitPanel()
    {
        // Uses the same lazy caching as InitTemp; the callback assignment at the end runs on every
        // call and replaces any earlier one.
        if (m_uiScorllView == null)
        {
            m_uiScorllView = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "ScorllViewPanel");
        }
        if (m_objCardsInfoPanel == null)
        {
            m_objCardsInfoPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "CardsInfoPanel");
        }
        if (m_objSuccessPanel == null)
        {
            m_objSuccessPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "StrengthAnimationPlane");
        }
        if (m_objChoseStrengthCard == null)
        {
            // This object is the parent under which UpdateCardsInfoPanel places the
            // "StrengthCardClone" copy of the strengthened card.
            this.m_objChoseStrengthCard = GuiMgr.GetSingel().GetPanelObj(gameObject, "ChoseStrengthCard"); 
        }
        if (m_objReplaceBtn == null)
        {
            // The replace button is shown or hidden together with the list by OnBtnTitelClick.
            m_objReplaceBtn = GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonReplace");
        }
        if (m_uiCheckBox == null)
        {
            m_uiCheckBox = GuiMgr.GetComponentOnParent<UICheckbox>(gameObject, "CheckboxSelecte");
        }

        // The scroll view calls OnPageMove when paging settles, which keeps
        // strNowShowScrollPageName on the visible page; QuickSelected only acts on the page with
        // that name.
        m_uiScorllView.m_OnCenterMoveFinished = this.OnPageMove;
    }
    #endregion

    #region 滚动UIObj相关
    /// <summary>
    /// 添加元素到滚动UI对象
    /// </summary>
    /// <param name="cards"></param>
    /// <param name="nIndex"></param>
    public void AddItem(Cards cards, eCardsType type, int nIndex)
    {
        // nIndex is the 1-based position of the card in the filtered list; a null card adds
        // nothing.
        if (cards != null)
        {
            GameObject objPage = null;
            // Maps the position to a 1-based page of m_nMaxNumOfPage items: with 10 per page,
            // nIndex 1..10 gives page 1, 11 gives (10)/10+1 = 2, and 20 gives (19)/10+1 = 2.
            int nPageIndex = (nIndex - 1) / m_nMaxNumOfPage + 1;
            // Page names join the enum name, "CardsPage" and the page number, e.g. type
            // E_CARDS_PLAYER at nIndex 13 gives "E_CARDS_PLAYERCardsPage2"; later items find their
            // page again by this name.
            string strPageName = type.ToString() + "CardsPage" + nPageIndex.ToString();
            // A new page is cloned only for the first slot of each page (nIndex 1, 11, 21 with 10
            // per page). Items must therefore arrive in increasing order from 1, or the lookup
            // below finds no page and the item is dropped.
            if (nIndex % m_nMaxNumOfPage == 1)
            {
                objPage = GameObject.Instantiate(m_objPageTemp) as GameObject;
                objPage.name = strPageName;
                objPage.SetActive(true);
                m_uiScorllView.AddItem(objPage);
            }
            if (objPage == null)
            {
                objPage = GuiMgr.GetSingel().GetPanelObj(m_uiScorllView.gameObject, strPageName);
            }
            if (objPage == null)
            {
                return;
            }
            // The page's transparent sprite is handed to the scroll view together with the item
            // callback; without it the item is not registered.
            UISprite sprite = GuiMgr.GetComponentOnParent<UISprite>(objPage, "Sprite (transparent)");
            if (sprite == null)
            {
                return;
            }

            // The list item is not built here. It is built inside a delegate registered with the
            // scroll view for this page, which captures this call's cards, type, nIndex and
            // objPage.
            OnPageItemCallFuc del = new OnPageItemCallFuc(delegate()
            {
                GameObject objScorllViewItemClone = GameObject.Instantiate(m_objScorllViewItemTemp) as GameObject;
                if (objScorllViewItemClone != null)
                {
                    // Item names follow the same scheme as pages, e.g. "E_CARDS_PLAYERCards13".
                    objScorllViewItemClone.name = type.ToString() + "Cards" + nIndex.ToString();
                    objScorllViewItemClone.SetActive(true);
                    UIGridEx uiGrid = GuiMgr.GetComponentOnParent<UIGridEx>(objPage, "GridPage");
                    if (uiGrid != null)
                    {
                        // The clone is moved under the page's grid, its local scale and position
                        // are reset, and the grid is flagged to re-lay out its children. If the
                        // grid is missing, the clone stays where it was created and setup
                        // continues.
                        objScorllViewItemClone.transform.parent = uiGrid.gameObject.transform;
                        objScorllViewItemClone.transform.localScale = Vector3.one;
                        objScorllViewItemClone.transform.localPosition = Vector3.zero;
                        uiGrid.repositionNow = true;
                    }
                    // 创建卡牌
                    GameObject objAtlasWidget = GuiMgr.GetSingel().GetPanelObj(objScorllViewItemClone, "PlayerCard");
                    if (objAtlasWidget == null)
                    {
                        return;
                    }
                    // A fresh card visual is created for the item; if that fails the item keeps
                    // its empty PlayerCard slot.
                    GameObject objPlayerCard = GuiMgr.GetSingel().CreateCardEntity(cards);
                    if (objPlayerCard == null)
                    {
                        return;
                    }
                    // Removes the UIPanel component the created card carries, if any, before the
                    // card is parented into the list item.
                    UIPanel scriptPanel = objPlayerCard.GetComponent<UIPanel>();
                    if (scriptPanel != null)
                    {
                        Destroy(scriptPanel);
                    }
                    objPlayerCard.name = "MaterialCard";
                    objPlayerCard.transform.parent = objAtlasWidget.transform;
                    // Shown at half size inside the PlayerCard slot, with identity rotation and a
                    // fixed depth offset.
                    objPlayerCard.transform.localScale = new Vector3(0.5f,0.5f, 1.0f);
                    objPlayerCard.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    objPlayerCard.transform.localPosition = new Vector3(0.5f, 0.5f, -12.0f);

                    this.UpdataCardsPropert(cards, type, objScorllViewItemClone);
                }
            });
            m_uiScorllView.AddPageItemCallFuc(objPage, ref sprite, del);
        }
    }
    
    /// <summary>
    /// 强化卡牌列表重置
    /// </summary>
    /// <param name="cardsType"></param>
    public void RestScorllViewPanel(eCardsType cardsType)
    {
        // Unchecked on every rebuild, including when the type turns out to be out of range and the
        // method returns next.
        m_uiCheckBox.isChecked = false;

        // NONE and MAX are bounds of the enum, not real card types, so only values strictly
        // between them rebuild the list.
        if (cardsType <= eCardsType.E_CARDS_NONE || cardsType >= eCardsType.E_CARDS_MAX)
        {
            return;
        }
        List<Cards> listCardsList = null;
        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        BagEntitySys scriptBagEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (scriptBagEntitySys == null)
        {
            return;
        }
        StrengthenEntitySys scriptStrengthenEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_STRENGTHEN) as StrengthenEntitySys;
        if (scriptStrengthenEntitySys == null)
        {
            return;
        }
        // Each of the four supported types reads its own list from the bag's card manager.
        if (cardsType == eCardsType.E_CARDS_PLAYER)
        {
            listCardsList = scriptBagEntitySys.itfCardsMgr.itfListPlayerCrads;
        }
        else if (cardsType == eCardsType.E_CARDS_EQUIP)
        {
            listCardsList = scriptBagEntitySys.itfCardsMgr.itfListEquipCrads;
        }
        else if (cardsType == eCardsType.E_CARDS_TEAMICON)
        {
            listCardsList = scriptBagEntitySys.itfCardsMgr.itfListTeamIconCrads;
        }
        else if (cardsType == eCardsType.E_CARDS_BABY)
        {
            listCardsList = scriptBagEntitySys.itfCardsMgr.itfListBabyCrads;
        }
        // All pages are removed before refilling, and nSubIndex restarts at 1, so AddItem creates
        // fresh pages from page 1.
        m_uiScorllView.ClearAllItem();
        if (listCardsList.Count > 0)
        {
            int nSubIndex = 1;
            // Walks the bag list backwards, so the last card in the bag list appears first.
            // nSubIndex grows only for cards that pass the filters, so pages have no gaps: 12
            // cards with one filtered out give 11 items, 10 on page 1 and 1 on page 2.
            for (int i = listCardsList.Count - 1; i >= 0; i--)
            {
                // 正在被强化的卡牌不能出现在可强化列表中
                if (listCardsList[i] == scriptStrengthenEntitySys.itfStrengthenCard)
                {
                    continue;
                }
                // 如果是已经出战过的卡牌则不能强化
                if (cardsType == eCardsType.E_CARDS_PLAYER && listCardsList[i].itfBaseProperty.ToInt((uint)eCardsBaseProperty.PlayerCradsState) != 0)
                {
                    continue;
                }
                // 锁定的卡牌不能当料用
                if (listCardsList[i].itfBaseProperty.ToInt((uint)eCardsBaseProperty.Use) != 0)
                {
                    continue;
                }
                this.AddItem(listCardsList[i], cardsType, nSubIndex++);
            }
        }
        // The layout runs once after all pages are added. The coroutine then waits a frame before
        // deciding between the material list and the buy prompt.
        m_uiScorllView.LayOut();
        StartCoroutine(this.UpdateMaterialsAndBuyPanel());
    }

    /// <summary>
    /// 更新卡牌属性
    /// </summary>
    public void UpdataCardsPropert(Cards cards, eCardsType type, GameObject objCardsBtn)
    {
    }
    #endregion

    #region 逻辑处理
    /// <summary>
    /// Called by the scroll view when a page settles. It records that page's name for QuickSelected
    /// and unchecks the quick-select box so its state does not carry over to the new page.
    /// </summary>
    public void OnPageMove(GameObject objPage)
    {
        strNowShowScrollPageName = objPage.name;

        m_uiCheckBox.isChecked = false;
    }

    /// <summary>
    /// 更新卡牌Title
    /// </summary>
    /// <param name="spriteNameBack"></param>
    /// <param name="spriteStarBack"></param>
    /// <param name="cards"></param>
    /// <param name="type"></param>
    public void UpdateNameAndStarSmallBack(UISprite spriteNameBack, UISprite spriteStarBack, Cards cards, eCardsType type)
    {
        // Chooses the two title sprites from the card's star level: star 3 gives "ka_3s" and
        // "ka_3x". A player card with SPECIAL_STAR above 0 always gets the "ka_6" pair, whatever
        // its star level; nothing changes when any argument is null.
        if (spriteNameBack != null && spriteStarBack != null && cards != null)
        {
            int _nNum = 0;
            int _nStar = 0;
            if (type == eCardsType.E_CARDS_PLAYER)
            {
                _nNum = cards.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.SPECIAL_STAR);
                if (_nNum > 0)
                {
                    spriteNameBack.spriteName = "ka_6s";
                    spriteStarBack.spriteName = "ka_6x";
                }
                else
                {
                    _nStar = cards.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.STAR_LEVEL);
                    spriteNameBack.spriteName = "ka_" + _nStar.ToString() + "s";
                    spriteStarBack.spriteName = "ka_" + _nStar.ToString() + "x";
                }
            }
            else if (type == eCardsType.E_CARDS_EQUIP)
            {
                _nStar = cards.itfDataProperty.ToInt((uint)eEquipCardsDataProperty.STAR_LEVEL);
                spriteNameBack.spriteName = "ka_" + _nStar.ToString() + "s";
                spriteStarBack.spriteName = "ka_" + _nStar.ToString() + "x";
            }
            else if (type == eCardsType.E_CARDS_TEAMICON)
            {
                _nStar = cards.itfDataProperty.ToInt((uint)eEquipCardsDataProperty.STAR_LEVEL);
                spriteNameBack.spriteName = "ka_" + _nStar.ToString() + "s";
                spriteStarBack.spriteName = "ka_" + _nStar.ToString() + "x";
            }
            else if (type == eCardsType.E_CARDS_BABY)
            {
                _nStar = cards.itfDataProperty.ToInt((uint)eBabyCardsDataProperty.STAR_LEVEL);
                spriteNameBack.spriteName = "ka_" + _nStar.ToString() + "s";
                spriteStarBack.spriteName = "ka_" + _nStar.ToString() + "x";
            }
        }
    }

    /// <summary>
    /// 更新卡牌信息面板
    /// </summary>
    public void UpdateCardsInfoPanel(Cards cards)
    {
        // Rebuilds the strengthened card's info panel: a fresh card clone, the portrait, level,
        // name, the experience needed, owned money and the material totals. Nothing happens for a
        // null card.
        if (cards != null)
        {
            if (m_objCardsInfoPanel == null || Global.GetMainPlayer() == null)
            {
                return;
            }
            eCardsType type = (eCardsType)(byte)cards.itfBaseProperty.ToInt((uint)eCardsBaseProperty.CardsType);
            int nLevel = cards.GetLevel();
            uint nUper = 0;
            uint nStar = 0;
            UILabel uiLabelCardsAbility = GuiMgr.GetComponentOnParent<UILabel>(m_objCardsInfoPanel, "LabelCardsAbility");
            if (uiLabelCardsAbility != null)
            {
                // Cleared first because only the player-card branch below writes an ability value;
                // other types leave the label empty.
                uiLabelCardsAbility.text = string.Empty;
            }
            UITexture uiCardsPic = GuiMgr.GetComponentOnParent<UITexture>(m_objCardsInfoPanel, "SpriteCardsPic");
            UISprite uiCardsPicBack = GuiMgr.GetComponentOnParent<UISprite>(m_objCardsInfoPanel, "SpriteCardsPicBack");
            // Returns before anything else changes when the portrait widgets are missing.
            if (uiCardsPic == null || uiCardsPicBack == null)
            {
                return;
            }
            // 销毁原来的
            GameObject objWidgetClone = GuiMgr.GetSingel().GetPanelObj(this.m_objChoseStrengthCard, "StrengthCardClone");
            // The previous clone is destroyed by name before the new one is created, so only the
            // latest card sits under m_objChoseStrengthCard.
            if (objWidgetClone != null)
            {
                GameObject.Destroy(objWidgetClone);
            }
            // 创建卡牌
            GameObject scriptWidgetClone = GuiMgr.GetSingel().CreateCardEntity(cards);
            if (scriptWidgetClone == null)
            {
                return;
            }
            scriptWidgetClone.name = "StrengthCardClone";
            scriptWidgetClone.transform.parent = this.m_objChoseStrengthCard.transform;
            scriptWidgetClone.transform.localScale = new Vector3(1f, 1f, 1f);
            scriptWidgetClone.transform.localRotation = new Quaternion(0, 0, 0, 0);
            scriptWidgetClone.transform.localPosition = new Vector3(0f, 0f, -4.0f);

            // Each type chooses its own property keys for name and star, which are read after the
            // branches; for a type outside the four, both keys stay 0.
            if (type == eCardsType.E_CARDS_PLAYER)
            {
                nUper = (uint)ePlayerCardsDataProperty.NAME;
                nStar = (uint)ePlayerCardsDataProperty.STAR_LEVEL;
                // Only player cards show an ability value, read through the PlayerCards cast.
                uiLabelCardsAbility.text = "@{113}@: " + ((PlayerCards)cards).GetAbilityVal(ePlayerCardsSmallStations.NONE).ToString();
                GuiMgr.SetPlayerHalfTexture(ref uiCardsPic, cards.itfDataProperty.ToString((uint)ePlayerCardsDataProperty.PIC));
                // The portrait frame sprite follows the star level, e.g. star 4 gives "tou_4".
                uiCardsPicBack.spriteName = "tou_" + cards.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.STAR_LEVEL).ToString();
            } 
            else if (type == eCardsType.E_CARDS_EQUIP)
            {
                nUper = (uint)eEquipCardsDataProperty.NAME;
                nStar = (uint)eEquipCardsDataProperty.STAR_LEVEL;
                if (uiCardsPic != null)
                {
                	GuiMgr.SetEquipTexture(ref uiCardsPic, cards.itfDataProperty.ToString((uint)eEquipCardsDataProperty.PIC));
                }
            }
            else if (type == eCardsType.E_CARDS_TEAMICON)
            {
                nUper = (uint)eTeamIconDataProperty.NAME;
                nStar = (uint)eTeamIconDataProperty.STAR_LEVEL;
                if (uiCardsPic != null)
                {
                    GuiMgr.SetTeamIconTexture(ref uiCardsPic, cards.itfDataProperty.ToString((uint)eTeamIconDataProperty.PIC));
                }
            }
            else if (type == eCardsType.E_CARDS_BABY)
            {
                nUper = (uint)eBabyCardsDataProperty.NAME;
                nStar = (uint)eBabyCardsDataProperty.STAR_LEVEL;
                if (uiCardsPic != null)
                {
                    GuiMgr.SetBabyHalfTexture(ref uiCardsPic, cards.itfDataProperty.ToString((uint)eBabyCardsDataProperty.PIC));
                }
            }
            // Reads the star level with the per-type key chosen above. The level lookup for the
            // next-level experience uses this value.
            int nStarLevel = cards.itfDataProperty.ToInt(nStar);
            nStarLevelValue = nStarLevel;
            int nExp = cards.itfBaseProperty.ToInt((uint)eCardsBaseProperty.EXP);
            int nNowLevelUperCount = cards.itfBaseProperty.ToInt((uint)eCardsBaseProperty.MAX_LEVEL);
            UILabel uiCardsLevel = GuiMgr.GetComponentOnParent<UILabel>(m_objCardsInfoPanel, "LabelCardsLevel");
            if (uiCardsLevel != null)
            {
                uiCardsLevel.text = "Lv:" + nLevel.ToString();
            }
            UILabel uiCardsName = GuiMgr.GetComponentOnParent<UILabel>(m_objCardsInfoPanel, "LabelCardsName");
            if (uiCardsName != null)
            {
                uiCardsName.text = cards.itfDataProperty.ToString(nUper);
            }
            // The material totals are recomputed from the current selection every time the info
            // panel refreshes.
            UpdateInfoPanelGetExpAndNeedMoney(type);
            UILabel uiLabelNeedLevel = GuiMgr.GetComponentOnParent<UILabel>(m_objCardsInfoPanel, "LabelNeedLevel");
            if (uiLabelNeedLevel != null)
            {
                // At or above MAX_LEVEL the capped text is shown. Otherwise the label shows the
                // minimum experience for level+1 minus the current experience: a minimum of 500
                // with 320 experience shows 180. A minimum of -1 means the loader has no value,
                // and fallback text is shown.
                if (nLevel >= nNowLevelUperCount)
                {
                    uiLabelNeedLevel.text = "@{132}@";
                }
                else
                {
                    int nMinNextExp = DataManager.GetSingel().itfCardsExpDataPropertyLoader.GetMinExp(type, nLevel + 1, nStarLevel);
                    if (nMinNextExp != -1)
                    {
                        uiLabelNeedLevel.text = "@{860}@ " + (nMinNextExp - nExp).ToString();
                    }
                    else
                    {
                        uiLabelNeedLevel.text = "@{739}@";
                    }
                }
            }
            UILabel uiLabelOwmMoney = GuiMgr.GetComponentOnParent<UILabel>(m_objCardsInfoPanel, "LabelOwnMoney");
            if (uiLabelOwmMoney != null)
            {
                // Owned money is shown as the player's property string, not reformatted.
                uiLabelOwmMoney.text = "@{126}@: " + Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.MONEY);
            }
        }
    }

    /// <summary>
    /// 更新卡牌升级所消耗资源
    /// </summary>
    /// <param name="cardsType"></param>
    public void UpdateInfoPanelGetExpAndNeedMoney(eCardsType cardsType)
    {
        // Sums, over every selected material, the experience range it would give and the money it
        // would cost, then writes both labels. Nothing is written when the type is out of range,
        // there is no main player or system, or no strengthened card.
        if (cardsType <= eCardsType.E_CARDS_NONE || cardsType >= eCardsType.E_CARDS_MAX)
        {
            return;
        }
        uint nStUper = 0;
        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        BagEntitySys scriptBagEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (scriptBagEntitySys == null)
        {
            return;
        }
        StrengthenEntitySys scriptStrengthenEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_STRENGTHEN) as StrengthenEntitySys;
        if (scriptStrengthenEntitySys == null)
        {
            return;
        }
        if (scriptStrengthenEntitySys.itfStrengthenCard == null)
        {
            return;
        }
        // The star-level key used both for each material and for the strengthened card.
        if (cardsType == eCardsType.E_CARDS_PLAYER)
        {
            nStUper = (uint)ePlayerCardsDataProperty.STAR_LEVEL;
        }
        else if (cardsType == eCardsType.E_CARDS_EQUIP)
        {
            nStUper = (uint)eEquipCardsDataProperty.STAR_LEVEL;
        }
        else if (cardsType == eCardsType.E_CARDS_TEAMICON)
        {
            nStUper = (uint)eTeamIconDataProperty.STAR_LEVEL;
        }
        else if (cardsType == eCardsType.E_CARDS_BABY)
        {
            nStUper = (uint)eBabyCardsDataProperty.STAR_LEVEL;
        }
        int nGetExp = 0;
        int nGetMaxExp = 0;
        int nNeedMoney = 0;
        // With no selected materials the totals stay 0, so the labels show a 0-0 range and a cost
        // of 0.
        if (scriptStrengthenEntitySys.itfSelectMaterialCards.Count > 0)
        {
            for (int i = 0; i < scriptStrengthenEntitySys.itfSelectMaterialCards.Count; i++)
            {
                int nExp = scriptStrengthenEntitySys.itfSelectMaterialCards[i].itfBaseProperty.ToInt((uint)eCardsBaseProperty.EXP);
                int nMaterialCardsStarLevel = scriptStrengthenEntitySys.itfSelectMaterialCards[i].itfDataProperty.ToInt(nStUper);
                Property scriptProperty = DataManager.GetSingel().itfCardsExpDataPropertyLoader.GetProperty((byte)cardsType);
                if (scriptProperty != null)
                {
                    // Each material's star level selects a field counted from GROUND_GETEXP_STAR1:
                    // star 1 reads that field itself and star 3 reads the field two past it. The
                    // value is split on "&".
                    string[] strExpList = scriptProperty.ToMultiString((uint)(nMaterialCardsStarLevel + (int)eCardsExpDataProperty.GROUND_GETEXP_STAR1 - 1), "&");
                    if (strExpList != null)
                    {
                        // 不算牌子等级
                        nGetExp += int.Parse(strExpList[0]) + nExp;
                        // The first piece is the minimum and the second the maximum, and the
                        // material's own EXP is added to both. For "100&150" with EXP 40, the
                        // minimum grows by 140 and the maximum by 190.
                        nGetMaxExp += int.Parse(strExpList[1]) + nExp;   
                    }
                }
                // 计算强化消耗
                if (scriptProperty != null)
                {
                    // The cost row is chosen by the material's star level, counted from
                    // GROUND_CONSUMEMONEY_STAR1 in the same way as the experience row.
                    string[] strMoneyList = scriptProperty.ToMultiString((uint)(nMaterialCardsStarLevel + (int)eCardsExpDataProperty.GROUND_CONSUMEMONEY_STAR1 - 1), "&");
                    if (strMoneyList != null)
                    {
                        int nSelectCardStar = scriptStrengthenEntitySys.itfStrengthenCard.itfDataProperty.ToInt(nStUper);
                        // The column is picked by the strengthened card's star level: star 2 takes
                        // the second entry. When that star level exceeds the number of entries,
                        // this material adds no cost.
                        if (nSelectCardStar <= strMoneyList.Length)
                        {
                            nNeedMoney += int.Parse(strMoneyList[nSelectCardStar - 1]);   
                        }
                    }
                }
            }
        }
        UILabel uiLabelGetExp = GuiMgr.GetComponentOnParent<UILabel>(m_objCardsInfoPanel, "LabelGetEXP");
        if (uiLabelGetExp != null)
        {
            // Shown as "min-max", e.g. "…: 140-190".
            uiLabelGetExp.text = "@{127}@: " + nGetExp.ToString() + "-" + nGetMaxExp.ToString();
        }
        // 交易费用
        UILabel uiLabelNeedMoney = GuiMgr.GetComponentOnParent<UILabel>(m_objCardsInfoPanel, "LabelNeedMoney");
        if (uiLabelNeedMoney != null)
        {
            // OnBtnStrengthenClick splits this label's text on spaces and parses the second piece
            // as the cost, so the text must keep the number as that second piece.
            uiLabelNeedMoney.text = "@{128}@: " + nNeedMoney.ToString();   
        }
    }

    /// <summary>
    /// 备选卡牌Item选中事件
    /// </summary>
    /// <param name="objBtn"></param>
    public void OnCardsHeadBtnClick(GameObject objBtn)
    {
        // Handles a click on a material item. It finds the card by the GUID in the item's
        // LabelGUID, looks it up under the strengthened card's type, toggles the item's selected
        // marker, and updates the material list and totals to match.
        if (objBtn != null)
        {
            if (Global.GetMainPlayer() == null)
            {
                return;
            }
            StrengthenEntitySys scriptStrengthenEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_STRENGTHEN) as StrengthenEntitySys;
            if (scriptStrengthenEntitySys == null)
            {
                return;
            }
            BagEntitySys scriptBagEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
            if (scriptBagEntitySys == null)
            {
                return;
            }
            if (scriptStrengthenEntitySys.itfStrengthenCard == null)
            {
                return;
            }
            // The GUID label text is the key used to find the same card in the bag's card manager.
            UILabel uiGUID = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelGUID");
            eCardsType cardsType = (eCardsType)(byte)scriptStrengthenEntitySys.itfStrengthenCard.itfBaseProperty.ToInt((uint)eCardsBaseProperty.CardsType);
            Cards cards = new Cards();
            if (cardsType == eCardsType.E_CARDS_PLAYER)
            {
                cards = scriptBagEntitySys.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, uiGUID.text);
            }
            else if (cardsType == eCardsType.E_CARDS_EQUIP)
            {
                cards = scriptBagEntitySys.itfCardsMgr.GetCards(eCardsType.E_CARDS_EQUIP, uiGUID.text);
            }
            else if (cardsType == eCardsType.E_CARDS_TEAMICON)
            {
                cards = scriptBagEntitySys.itfCardsMgr.GetCards(eCardsType.E_CARDS_TEAMICON, uiGUID.text);
            }
            else if (cardsType == eCardsType.E_CARDS_BABY)
            {
                cards = scriptBagEntitySys.itfCardsMgr.GetCards(eCardsType.E_CARDS_BABY, uiGUID.text);
            }
            GameObject objselected = GuiMgr.GetSingel().GetPanelObj(objBtn, "LabelSelected");
            if (null != objselected)
            {
                // The marker is toggled first and its new state is passed on, so a visible marker
                // means the card is in the selection list.
                objselected.SetActive(!objselected.activeSelf);
                UpdateMaterialCardList(objselected.activeSelf, cardsType, cards);
                UpdateInfoPanelGetExpAndNeedMoney(cardsType);
            }
        }
    }

    /// <summary>
    /// 更新材料卡牌列表
    /// </summary>
    /// <param name="bAdd"></param>
    /// <param name="card"></param>
    public void UpdateMaterialCardList(bool bAdd, eCardsType cardsType, Cards card)
    {
        // Adds or removes one card in the shared selection. The Exists check compares references,
        // so a card is never added twice and removing a missing card does nothing.
        StrengthenEntitySys scriptStrengthenEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_STRENGTHEN) as StrengthenEntitySys;
        if (scriptStrengthenEntitySys == null)
        {
            return;
        }
        if (scriptStrengthenEntitySys.itfSelectMaterialCards == null)
        {
            return;
        }
        bool bResult;
        bResult = scriptStrengthenEntitySys.itfSelectMaterialCards.Exists((Cards child) => {
            return child == card;
        });
        if (bAdd)
        {
            if (bResult)
            {
                return;
            }
            scriptStrengthenEntitySys.itfSelectMaterialCards.Add(card);
        }
        else
        {
            if (!bResult)
            {
                return;
            }
            scriptStrengthenEntitySys.itfSelectMaterialCards.Remove(card);
        }
    }

    /// <summary>
    /// 快速选择备选材料
    /// </summary>
    /// <param name="bSelect"></param>
    public void QuickSelected(bool bSelect)
    {
        // Marks or unmarks, in one pass, every card below ECS_THREE stars on the currently shown
        // page, then recomputes the totals.
        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        StrengthenEntitySys scriptStrengthenEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_STRENGTHEN) as StrengthenEntitySys;
        if (scriptStrengthenEntitySys == null)
        {
            return;
        }
        if (scriptStrengthenEntitySys.itfStrengthenCard == null)
        {
            return;
        }
        eCardsType cardsType = (eCardsType)(byte)scriptStrengthenEntitySys.itfStrengthenCard.itfBaseProperty.ToInt((uint)eCardsBaseProperty.CardsType);
        List<Cards> listCardsList = null;
        uint nStarProperty = 0;
        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        BagEntitySys scriptBagEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (scriptBagEntitySys == null)
        {
            return;
        }
        if (cardsType == eCardsType.E_CARDS_PLAYER)
        {
            listCardsList = scriptBagEntitySys.itfCardsMgr.itfListPlayerCrads;
            nStarProperty = (uint)ePlayerCardsDataProperty.STAR_LEVEL;
        }
        else if (cardsType == eCardsType.E_CARDS_EQUIP)
        {
            listCardsList = scriptBagEntitySys.itfCardsMgr.itfListEquipCrads;
            nStarProperty = (uint)eEquipCardsDataProperty.STAR_LEVEL;
        }
        else if (cardsType == eCardsType.E_CARDS_TEAMICON)
        {
            listCardsList = scriptBagEntitySys.itfCardsMgr.itfListTeamIconCrads;
            nStarProperty = (uint)eTeamIconDataProperty.STAR_LEVEL;
        }
        else if (cardsType == eCardsType.E_CARDS_BABY)
        {
            listCardsList = scriptBagEntitySys.itfCardsMgr.itfListBabyCrads;
            nStarProperty = (uint)eBabyCardsDataProperty.STAR_LEVEL;
        }
        // Pages are matched by name against strNowShowScrollPageName. While that name is still
        // empty, because no page move has been reported, no page matches and nothing is selected.
        foreach (Transform childPage in m_uiScorllView.ObjGrid.transform)
        {
            if (childPage.gameObject.name.CompareTo(strNowShowScrollPageName) == 0)
            {
                GameObject objSelectCardsGrid = GuiMgr.GetSingel().GetPanelObj(childPage.gameObject, "GridPage");
                if (objSelectCardsGrid != null)
                {
                    foreach (Transform child in objSelectCardsGrid.transform)
                    {
                        // Each grid child is resolved back to its card through its LabelGUID text
                        // and the strengthened card's type.
                        UILabel uiGUIDLabel = GuiMgr.GetComponentOnParent<UILabel>(child.gameObject, "LabelGUID");
                        Cards card = scriptBagEntitySys.itfCardsMgr.GetCards(cardsType, uiGUIDLabel.text);
                        if (card != null)
                        {
                            int nStarValue = card.itfDataProperty.ToInt(nStarProperty);
                            // Only cards below three stars are touched; cards at or above it keep
                            // their marker and selection unchanged.
                            if (nStarValue < (int)eCardStar.ECS_THREE)
                            {
                                // 设置为选中
                                GameObject objselected = GuiMgr.GetSingel().GetPanelObj(child.gameObject, "LabelSelected");
                                if (null != objselected)
                                {
                                    objselected.SetActive(bSelect);
                                    // The list update uses m_bCheckBox rather than bSelect.
                                    // OnCheckBoxActivate stores the same value in both before
                                    // calling, so on that path they agree.
                                    UpdateMaterialCardList(m_bCheckBox, cardsType, card);
                                }
                            }
                        }
                    }
                }
            }
        }
        // Recomputed once after the whole page is processed, not per card.
        UpdateInfoPanelGetExpAndNeedMoney(cardsType);
    }

    /// <summary>
    /// 卡牌种类按钮点击事件
    /// </summary>
    /// <param name="type"></param>
    public void ClickBtnTitel(eCardsType type)
    {
        // The button name uses the numeric enum value, e.g. a type whose value is 2 looks up
        // "Image ButtonTitel2"; a missing button does nothing.
        GameObject objBtn = GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonTitel" + (uint)type);
        if (objBtn != null)
        {
            OnBtnTitelClick(objBtn);
        }
    }

    /// <summary>
    /// Title卡牌按钮点击事件
    /// </summary>
    /// <param name="objBtn"></param>
    public void OnBtnTitelClick(GameObject objBtn)
    {
        // The previously chosen title button gets its normal background back, and the clicked one
        // shows the black background. This happens even when the same button is clicked again.
        if (m_objBtnSelectTitel != null)
        {
            GameObject objSelectSelected = GuiMgr.GetSingel().GetPanelObj(m_objBtnSelectTitel, "Background");
            if (objSelectSelected != null)
            {
                objSelectSelected.SetActive(true);
            }
            GameObject objSelectSelectedBlack = GuiMgr.GetSingel().GetPanelObj(m_objBtnSelectTitel, "BackgroundBlack");
            if (objSelectSelectedBlack != null)
            {
                objSelectSelectedBlack.SetActive(false);
            }
        }
        GameObject objSelected = GuiMgr.GetSingel().GetPanelObj(objBtn, "Background");
        if (objSelected != null)
        {
            objSelected.SetActive(false);
        }
        GameObject objSelectedBlack = GuiMgr.GetSingel().GetPanelObj(objBtn, "BackgroundBlack");
        if (objSelectedBlack != null)
        {
            objSelectedBlack.SetActive(true);
        }
        // A repeat click on the current button stops after the visual swap, so panel visibility is
        // not re-evaluated.
        if (m_objBtnSelectTitel != null && m_objBtnSelectTitel == objBtn)
        {
            return;
        }
        if (Global.GetMainPlayer() != null)
        {
            StrengthenEntitySys scriptStrengthenEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_STRENGTHEN) as StrengthenEntitySys;
            if (scriptStrengthenEntitySys != null)
            {
                if (scriptStrengthenEntitySys.itfStrengthenCard != null)
                {
                    // LabelType on the button holds the numeric card type. The list, info panel,
                    // replace button, checkbox, strengthen button and list backgrounds are shown
                    // only when it equals the strengthened card's type, and hidden otherwise.
                    uint _nCardsType = (uint)scriptStrengthenEntitySys.itfStrengthenCard.itfBaseProperty.ToInt((uint)eCardsBaseProperty.CardsType);
                    bool bResult = false;
                    UILabel scriptSelectType = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelType");
                    if (scriptSelectType != null)
                    {
                        bResult = uint.Parse(scriptSelectType.text) == _nCardsType;
                    }
                    if (m_uiScorllView != null)
                    {
                        m_uiScorllView.gameObject.SetActive(bResult);
                    }
                    if (m_objCardsInfoPanel != null)
                    {
                        m_objCardsInfoPanel.SetActive(bResult);
                    }
                    if (m_objReplaceBtn != null)
                    {
                        m_objReplaceBtn.SetActive(bResult);
                    }
                    GameObject objCheckboxSelecte = GuiMgr.GetSingel().GetPanelObj(gameObject, "CheckboxSelecte");
                    if (objCheckboxSelecte != null)
                    {
                        objCheckboxSelecte.SetActive(bResult);
                    }
                    GameObject objButtonStrengthen = GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonStrengthen");
                    if (objButtonStrengthen != null)
                    {
                        objButtonStrengthen.SetActive(bResult);
                    }
                    GameObject objScorllViewPanelback = GuiMgr.GetSingel().GetPanelObj(gameObject, "SpriteScorlViewBack");
                    if (objScorllViewPanelback != null)
                    {
                        objScorllViewPanelback.SetActive(bResult);
                    }
                    GameObject objScorlViewBase = GuiMgr.GetSingel().GetPanelObj(gameObject, "ScorlViewPageTitel");
                    if (objScorlViewBase != null)
                    {
                        objScorlViewBase.SetActive(bResult);
                    }
                }
            }
        }
        // Recorded whether or not a strengthened card exists, so the next click restores this
        // button's background.
        m_objBtnSelectTitel = objBtn;
    }

    /// <summary>
    /// 选中checkbox点击事件
    /// </summary>
    /// <param name="bChecked"></param>
    public void OnCheckBoxActivate(bool bChecked)
    {
        // Stored before QuickSelected runs, because that method passes m_bCheckBox to
        // UpdateMaterialCardList.
        m_bCheckBox = bChecked;
        QuickSelected(bChecked);
    }

    /// <summary>
    /// 更换按钮事件
    /// </summary>
    public void OnBtnReplaceClick()
    {
        // Switches to choosing a different card. Any opened panel other than "BagAnchor" is hidden
        // and replaced by that name, the current card type is handed over for the bag panel, and
        // the strengthen panel is closed through ShowStrengthenPanel(false, …).
        if (Global.GetMainPlayer() != null)
        {
            eCardsType cardsType = this.itfShowStrengthPanelType;
            StrengthenEntitySys scriptStrengthenEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_STRENGTHEN) as StrengthenEntitySys;
            if (scriptStrengthenEntitySys == null)
            {
                return;
            }
            if (scriptStrengthenEntitySys.itfStrOpenedPanelName != "BagAnchor")
            {
                GuiMgr.GetSingel().ShowPanelObj(scriptStrengthenEntitySys.itfStrOpenedPanelName, false, true);
                scriptStrengthenEntitySys.itfStrOpenedPanelName = "BagAnchor";
            }
            scriptStrengthenEntitySys.itfcardsTypeBagPanelClick = cardsType;
            scriptStrengthenEntitySys.ShowStrengthenPanel(false, null, string.Empty);
        }
    }

    /// <summary>
    /// 返回按钮点击事件
    /// </summary>
    public void OnBackBtnClick()
    {
        if (Global.GetMainPlayer() != null)
        {
            StrengthenEntitySys scriptStrengthenEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_STRENGTHEN) as StrengthenEntitySys;
            if (scriptStrengthenEntitySys == null)
            {
                return;
            }
			// The selection is cleared on leaving, so a later visit starts with empty totals; Init
			// clears it again when the panel is built.
			scriptStrengthenEntitySys.itfSelectMaterialCards.Clear();
            scriptStrengthenEntitySys.ShowStrengthenPanel(false, null, string.Empty);
        }
    }

    /// <summary>
    /// 强化镭墓点击按钮
    /// </summary>
    public void OnBtnStrengthenClick()
    {
        // Checks the displayed cost against owned money and the level cap. It then records the
        // card's stats before strengthening, copies the selection, and sends the joined material
        // GUIDs to the strengthen system.
        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        if (m_uiScorllView != null && m_uiScorllView.ObjGrid != null && Global.GetMainPlayer() != null)
        {
            UILabel uiNeedMoneyLabel = GuiMgr.GetComponentOnParent<UILabel>(m_objCardsInfoPanel, "LabelNeedMoney");
            if (uiNeedMoneyLabel != null)
            {
                // The cost is read back from the label: "X: 250" splits into "X:" and "250",
                // giving 250. When owned money is lower, a message box is shown and nothing is
                // sent.
                string[] strValueList = uiNeedMoneyLabel.text.Split(new string[] { " " }, System.StringSplitOptions.None);
                int nNeedMoney = int.Parse(strValueList[1]);
                int nOwnMoney = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.MONEY);
                if (nOwnMoney < nNeedMoney)
                {
                    UIMessageBox.GetSingel().Show("@{600}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                    return;
                }
            }
            BagEntitySys scriptBagEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
            if (scriptBagEntitySys == null)
            {
                return;
            }
            StrengthenEntitySys scriptStrengthenEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_STRENGTHEN) as StrengthenEntitySys;
            if (scriptStrengthenEntitySys == null)
            {
                return;
            }
            string strMaterialCardsListStr= string.Empty;
            eCardsType cardsType = (eCardsType)(byte)scriptStrengthenEntitySys.itfStrengthenCard.itfBaseProperty.ToInt((uint)eCardsBaseProperty.CardsType);
            int nLevel = scriptStrengthenEntitySys.itfStrengthenCard.GetLevel();
            int nSecNextIndex = scriptStrengthenEntitySys.itfStrengthenCard.itfBaseProperty.ToInt((uint)eCardsBaseProperty.MAX_LEVEL);
            // A card already at or above its MAX_LEVEL is refused with a message before anything
            // is recorded.
            if (nLevel >= nSecNextIndex)
            {
                UIMessageBox.GetSingel().Show("@{861}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                return;
            }
            // Created only when missing, so the per-type branches below can fill it.
            if (scriptStrengthenEntitySys.m_ListLastProperty == null)
            {
                scriptStrengthenEntitySys.m_ListLastProperty = new List<tagCradsDataPropertEffectAddtion>();
            }
            // The stats before strengthening are stored on the system before the request is sent:
            // attack, defend and organization for player cards, and the data property list for the
            // other types.
            if (cardsType == eCardsType.E_CARDS_PLAYER)
            {
                scriptStrengthenEntitySys.m_nLastAttack = (int)((PlayerCards)scriptStrengthenEntitySys.itfStrengthenCard).GetAttackVal(ePlayerCardsSmallStations.NONE);
                scriptStrengthenEntitySys.m_nLastDefend = (int)((PlayerCards)scriptStrengthenEntitySys.itfStrengthenCard).GetDefendVal(ePlayerCardsSmallStations.NONE);
                scriptStrengthenEntitySys.m_nLastOrganize = (int)((PlayerCards)scriptStrengthenEntitySys.itfStrengthenCard).GetOrganizationVal(ePlayerCardsSmallStations.NONE);
                scriptStrengthenEntitySys.eSType = eStrengType.E_STRENG_PLAYER;
            }
            else if (cardsType == eCardsType.E_CARDS_EQUIP)
            {
                ((EquipCards)scriptStrengthenEntitySys.itfStrengthenCard).GetArryDataPropertVal(out scriptStrengthenEntitySys.m_ListLastProperty);
                scriptStrengthenEntitySys.eSType = eStrengType.E_STRENG_EQUIP;
            }
            else if (cardsType == eCardsType.E_CARDS_TEAMICON)
            {
                ((TeamIconCards)scriptStrengthenEntitySys.itfStrengthenCard).GetArryDataPropertVal(out scriptStrengthenEntitySys.m_ListLastProperty);
                scriptStrengthenEntitySys.eSType = eStrengType.E_STRENG_TEAMICON;
            }
            else if (cardsType == eCardsType.E_CARDS_BABY)
            {
                ((BabyCards)scriptStrengthenEntitySys.itfStrengthenCard).GetArryDataPropertVal(out scriptStrengthenEntitySys.m_ListLastProperty);
            }
            // The current level is recorded for all types, after the per-type snapshot.
            scriptStrengthenEntitySys.m_nLastLevel = scriptStrengthenEntitySys.itfStrengthenCard.GetLevel();
            if (scriptStrengthenEntitySys.itfSelectMaterialCards == null)
            {
                return;
            }
            // Every selected card's GUID goes into the request string, but only the first
            // ECS_MAXSELECT cards are appended to itfSelectCards.
            for (int i = 0; i < scriptStrengthenEntitySys.itfSelectMaterialCards.Count; i++)
            {
                if (i <= (int)eCardsStrengthen.ECS_MAXSELECT - 1)
                {
                    scriptStrengthenEntitySys.itfSelectCards.Add(scriptStrengthenEntitySys.itfSelectMaterialCards[i]);
                }
				// Builds a comma-separated list, e.g. three cards give "g1,g2,g3" with no leading
				// or trailing comma.
				if (strMaterialCardsListStr == string.Empty)
				{
					strMaterialCardsListStr += scriptStrengthenEntitySys.itfSelectMaterialCards[i].itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID);
				}
				else 
				{
					strMaterialCardsListStr = strMaterialCardsListStr + "," + scriptStrengthenEntitySys.itfSelectMaterialCards[i].itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID); 
				}
            }
            // With no materials selected, nothing is sent, although the snapshot above has already
            // been written.
            if (strMaterialCardsListStr == string.Empty)
            {
                return;
            }
            // The selection is cleared only after the send; itfSelectCards is not cleared here.
            scriptStrengthenEntitySys.SendStrengthenMsgToSrv(strMaterialCardsListStr);
            scriptStrengthenEntitySys.itfSelectMaterialCards.Clear();
        }
    }

    /// <summary>
    /// 家在强化材料图片，在进行修改后。
    /// 重新计算scroll的集合
    /// </summary>
    /// <returns></returns>
    public IEnumerator UpdateMaterialsAndBuyPanel()
    {
        // 加载完毕后pop走修改
        yield return null;

        CheckMaterialAndBuyPanel();
    }

    /// <summary>
    /// 检测当前是否拥有卡牌,如果没有卡牌则显示获取卡牌
    /// </summary>
    public void CheckMaterialAndBuyPanel()
    {
        // Counts pages under the scroll view's grid. Any page shows the material list; none shows
        // the buy prompt instead.
        if (m_uiScorllView.ObjGrid.transform.childCount > 0)
        {
            m_objCardMaterialPanel.SetActive(true);
            m_objBuyMaterialPanel.SetActive(false);
        }
        else
        {
            m_objCardMaterialPanel.SetActive(false);
            m_objBuyMaterialPanel.SetActive(true);
            GameObject objItemPlay = GuiMgr.GetSingel().GetPanelObj(m_objBuyMaterialPanel, "PlayerItem");
            GameObject objItemBaby = GuiMgr.GetSingel().GetPanelObj(m_objBuyMaterialPanel, "BabytItem");
            GameObject objItemEquip = GuiMgr.GetSingel().GetPanelObj(m_objBuyMaterialPanel, "EqumentItem");
            // Only the item for the shown type is made visible; for team icon cards all three stay
            // hidden. Nothing is toggled if any of the three is missing.
            if (objItemPlay != null && objItemBaby != null && objItemEquip != null)
            {
                objItemPlay.SetActive(itfShowStrengthPanelType == eCardsType.E_CARDS_PLAYER);
                objItemBaby.SetActive(itfShowStrengthPanelType == eCardsType.E_CARDS_BABY);
                objItemEquip.SetActive(itfShowStrengthPanelType == eCardsType.E_CARDS_EQUIP);
            }
        }
    }

    /// <summary>
    /// 没有材料,点击时触发
    /// </summary>
    public void OnBuyItemBtnClick()
    {
        // Opens the mall entry for the shown type's material. Only player, equip and baby types
        // have an entry; any other type does nothing.
        if (itfShowStrengthPanelType == eCardsType.E_CARDS_PLAYER)
        {
            UIMessageBox.GetSingel().ShowPropForGameMall((int)MallPropId.MPI_Strength_Player_Safe_Material);
        }
        else if (itfShowStrengthPanelType == eCardsType.E_CARDS_EQUIP)
        {
            UIMessageBox.GetSingel().ShowPropForGameMall((int)MallPropId.MPI_Strength_Equip_safe_Material);
        }
        else if (itfShowStrengthPanelType == eCardsType.E_CARDS_BABY)
        {
            UIMessageBox.GetSingel().ShowPropForGameMall((int)MallPropId.MPI_Strength_Baby_Safe_Material);
        }
    }

    #endregion

    #region 事件处理
    /// <summary>
    /// 卡牌加入事件
    /// </summary>
    /// <param name="baseEvent"></param>
    public void OnCardsAddEvent(tagBaseEvent baseEvent)
    {
        // Adding cards rebuilds the list when the added types include the one shown.
        tagEntityCardsOnAddMsgEndEvent scriptData = baseEvent as tagEntityCardsOnAddMsgEndEvent;
        // Events of other kinds, or with no type list, are ignored. The rebuild runs once for each
        // entry equal to the shown type.
        if (scriptData != null)
        {
            if (scriptData.listCardsType != null)
            {
                foreach (eCardsType type in scriptData.listCardsType)
                {
                    if (type == itfShowStrengthPanelType)
                        this.RestScorllViewPanel(type);
                }
            }
        }
    }

    /// <summary>
    /// 卡牌移除事件
    /// </summary>
    /// <param name="baseEvent"></param>
    public void OnCardsDelEvent(tagBaseEvent baseEvent)
    {
    }

    /// <summary>
    /// 卡牌BaseProperty改变事件
    /// </summary>
    /// <param name="baseEvent"></param>
    public void OnCardsBasePropertChangeEvent(tagBaseEvent baseEvent)
    {
        // Reads the strengthened card's type and GUID on every event so they can be matched
        // against the changed card.
        StrengthenEntitySys scriptStrengthenEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_STRENGTHEN) as StrengthenEntitySys;
        if (scriptStrengthenEntitySys != null && scriptStrengthenEntitySys.itfStrengthenCard != null)
        {
            eCardsType cardsType = (eCardsType)(byte)scriptStrengthenEntitySys.itfStrengthenCard.itfBaseProperty.ToInt((uint)eCardsBaseProperty.CardsType);
            string strGUID = scriptStrengthenEntitySys.itfStrengthenCard.itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID);
            tagEntityCardsBasePropertyChangeEvent scriptData = baseEvent as tagEntityCardsBasePropertyChangeEvent;
            if (scriptData != null)
            {
                // Only changes to the card being strengthened matter here, matched by both type
                // and GUID. Of those, an experience or level change refreshes the info panel.
                if (scriptData.cardsType == cardsType && scriptData.nGUID.CompareTo(strGUID) == 0)
                {
                    if (scriptData.uProperty == (uint)eCardsBaseProperty.EXP || scriptData.uProperty == (uint)eCardsBaseProperty.LEVEL)
                    {
                        this.UpdateCardsInfoPanel(scriptStrengthenEntitySys.itfStrengthenCard);
                    }
                    else if (scriptData.uProperty == (uint)eCardsBaseProperty.PlayerCradsState)
                    {
                    }
                }
            }
        }
    }

    /// <summary>
    ///  断线重连事件
    /// </summary>
    public override void OnReConnection()
    {
        // Refreshes the screen after a reconnection: the quick-select box is unchecked, the info
        // panel is rebuilt, and the material list is rebuilt for the strengthened card's type.
        StrengthenEntitySys scriptStrengthenEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_STRENGTHEN) as StrengthenEntitySys;
        if (scriptStrengthenEntitySys == null)
        {
            return;
        }
        // 清空了卡牌所以checkbox也要改为false
        UICheckbox uiCheckBox = GuiMgr.GetComponentOnParent<UICheckbox>(gameObject, "CheckboxSelecte");
        if (uiCheckBox != null)
        {
            if (uiCheckBox.isChecked)
            {
                uiCheckBox.isChecked = false; 
            }
        }

        // The info panel refreshes first, which also recomputes the totals from the current
        // selection; the material list is rebuilt after it.
        this.UpdateCardsInfoPanel(scriptStrengthenEntitySys.itfStrengthenCard);
        eCardsType cardsType = (eCardsType)(byte)scriptStrengthenEntitySys.itfStrengthenCard.itfBaseProperty.ToInt((uint)eCardsBaseProperty.CardsType);

        this.RestScorllViewPanel(cardsType);
    }

    #endregion

}
