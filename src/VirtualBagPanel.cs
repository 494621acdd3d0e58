/*
 * Shows a paged, scrollable picker of the main player's cards of one type, filtered by the reason
 * it was opened, and reports the chosen card's GUID through a callback. A caller passes the
 * context to ShowVirtualBagPanel, which starts Initialization on the GameMainObj singleton. After
 * one frame, Initialization caches the template widgets, sets the title and rebuilds the list
 * through RestScorllViewPanel. That method runs each card through ElementFilteied and lays out the
 * cards that pass, six to a page, through AddPlayerCards. UpdataCardsPropert fills each card
 * widget, and card events from the player's event service either rebuild the list or refresh
 * existing widgets in place by name. Picking an item or pressing Back shows the previous anchor
 * again, hides this one and opens any pending big-card panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VirtualBagPanel : MonoBehaviour
{
    public bool m_bIsFromBabyPanel = false;

    /// <summary>
    /// Page template, cloned with Instantiate by AddPlayerCards each time a new page is needed;
    /// found once by InitTemp and then cached.
    /// </summary>
    GameObject m_objPageTemp = null;
    /// <summary>
    /// Card item template, cloned inside the per-page callback built in AddPlayerCards.
    /// </summary>
    GameObject m_objItemTemp = null;
    /// <summary>
    /// Root that UpdateScorllViewPanel searches by name to find card widgets that were already
    /// built.
    /// </summary>
    GameObject m_objItemPanel = null;
    /// <summary>
    /// Scroll view that owns the pages; RestScorllViewPanel clears it, AddPlayerCards fills it, and
    /// LayOut arranges it.
    /// </summary>
    UIScorllViewEx m_uiScorllViewItem = null;
    UILabel m_uiLabelTitle = null;
    /// <summary>
    /// Cards per page. It is static, so every instance shares it. AddPlayerCards takes page numbers
    /// from it, and its new-page test nIndex % m_nMaxNumOfPage == 1 only detects the first card of
    /// a page while this value is above 1.
    /// </summary>
    static int m_nMaxNumOfPage = 6;

    /// <summary>
    /// Set on the first run of Initialization that gets past its guard. Later runs skip InitPanel
    /// and the scale change, so a second ShowVirtualBagPanel call does not rebuild the list this
    /// way.
    /// </summary>
    private bool m_bInit = false;
    eCardsType m_eOpenForType;
    /// <summary>
    /// GUID of the card the pick is made for. "-1" is the unset value that ShowVirtualBagPanel
    /// rejects. Depending on m_eOpenEvent, ElementFilteied looks it up as a player, equip or team
    /// icon card.
    /// </summary>
    private System.String m_iSrcId = "-1";
    /// <summary>
    /// Anchor that OnSelectItem and OnBackLastPanel show again when this panel closes.
    /// </summary>
    string m_strLastAnchorName = null;
    /// <summary>
    /// Invoked by OnSelectItem with the source id, the picked GUID and the open event.
    /// </summary>
    OnSelectedCallBack m_callBackSelected = null;
    /// <summary>
    /// Chooses which filter ElementFilteied applies, and is passed back to the selection callback.
    /// </summary>
    eVirtualBagPanelOpenEvent m_eOpenEvent;

    void Awake()
    {
        // Subscribes to card property, add and destroy events. If there is no main player when
        // Awake runs, this panel receives none of them.
        if (Global.GetMainPlayer() != null)
        {
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_BASEPROPERTYCHANGE, OnCardsBasePropertChangeEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ADD, OnCardsAddEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_DESTORY, OnCardsDelEvent);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Shrinks the panel almost to nothing so it stays invisible until Initialization has built
        // the list and restores scale 1.
        gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
    }

    IEnumerator Initialization()
    {
        // Waits one frame, so setup runs on a frame after the ShowVirtualBagPanel call.
        yield return null;

        // null != this uses Unity's overloaded equality, which treats a destroyed component as
        // null, so a panel destroyed during the wait is not built.
        if (false == m_bInit && null != this)
        {
            // Set before setup so that any later run of this coroutine skips the block.
            m_bInit = true; 

            tagGuiInitEvent eventInit = new tagGuiInitEvent();
            eventInit.objWidget = this.gameObject;
            eventInit.strWidgetName = this.gameObject.name;

            // The same payload goes into the begin and end events that bracket InitPanel.
            GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_INIT_BEGIN, eventInit);

            InitPanel();

            GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_INIT_END, eventInit);

            // Makes the panel visible only after the list has been built.
            gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        }
    }

    /// <summary>
    /// Records the context for a pick and starts building. It is a no-op for an empty anchor name
    /// or for any invalid argument.
    /// </summary>
    public void ShowVirtualBagPanel(string lastAnchorName, eCardsType cardType, eVirtualBagPanelOpenEvent openEvent
        , OnSelectedCallBack callBackSelected, System.String srcId)
    {
        if (string.IsNullOrEmpty(lastAnchorName))
        {
            return;
        }
        // The fields are assigned before validation, so a call that is then rejected still
        // replaces the stored context.
        m_strLastAnchorName = lastAnchorName;

        m_eOpenForType = cardType;
        m_eOpenEvent = openEvent;
        m_callBackSelected = callBackSelected;
        m_iSrcId = srcId;

        // Aborts without starting Initialization when the type is not strictly between
        // E_CARDS_NONE and E_CARDS_MAX, when there is no callback, when the event is
        // E_VBPO_EVENT_NONE, or when srcId equals "-1".
        if (m_eOpenForType <= eCardsType.E_CARDS_NONE ||
                m_eOpenForType >= eCardsType.E_CARDS_MAX ||
                m_strLastAnchorName == null ||
                m_callBackSelected == null ||
                m_eOpenEvent == eVirtualBagPanelOpenEvent.E_VBPO_EVENT_NONE ||
                0 == m_iSrcId.CompareTo("-1"))
        {
            return;
        }


        // Runs on the GameMainObj singleton rather than on this component, so the coroutine is not
        // tied to this object's active state and the guard in Initialization checks for
        // destruction.
        GameMainObj.GetSingel().StartCoroutine(Initialization());
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        if (Global.GetMainPlayer() != null)
        {
            // Removes the same handler methods that Awake added. If the main player is gone by
            // now, nothing is removed.
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_BASEPROPERTYCHANGE, OnCardsBasePropertChangeEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ADD, OnCardsAddEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_DESTORY, OnCardsDelEvent);
        }
    }

    void InitPanel()
    {
        // Must run first, because RestScorllViewPanel uses m_uiLabelTitle and m_uiScorllViewItem
        // without checking them.
        InitTemp();

        RestScorllViewPanel(m_eOpenForType);

    }

    void InitTemp()
    {
        // The templates, the item panel and the scroll view are looked up only while they are
        // still null, so repeat calls reuse them.
        if (null == m_objPageTemp)
        {
            m_objPageTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ScorllViewBagPageTemp");
        }

        if (null == m_objItemTemp)
        {
            m_objItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ScorllViewBagItemTemp");
        }

        if (null == m_objItemPanel)
        {
            m_objItemPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "ItemPanel");
        }

        if (null == m_uiScorllViewItem)
        {
            m_uiScorllViewItem = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "ItemPanelScorllView");
        }

        // The title label is looked up again on every call, unlike the cached fields above.
        GameObject objTitle = GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonTitel1");
        if (null != objTitle)
        {
            m_uiLabelTitle = GuiMgr.GetComponentOnParent<UILabel>(objTitle, "Label");
        }

        if (null == m_objPageTemp
            || null == m_objItemTemp
            || null == m_objItemPanel
            || null == m_uiScorllViewItem
            || null == m_uiLabelTitle)
        {
            return;
        }

    }

    /// <summary>
    /// Rebuilds the whole list for one card type from the bag system: sets the title, clears the
    /// scroll view, adds every card that passes the filter, then lays it out. It is also called on
    /// card add and destroy events.
    /// </summary>
    public void RestScorllViewPanel(eCardsType cardsType)
    {
        // Same open range check as ShowVirtualBagPanel, so an out-of-range type changes nothing.
        if (cardsType <= eCardsType.E_CARDS_NONE || cardsType >= eCardsType.E_CARDS_MAX)
        {
            return;
        }

        List<Cards> listCards = null;

        if (null == Global.GetMainPlayer())
        {
            return;
        }

        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;

        if (null == bagSys)
        {
            return;
        }

        // Each of the four handled types sets its own title token and takes its own card list from
        // the bag's cards manager.
        if (cardsType == eCardsType.E_CARDS_PLAYER)
        {
            m_uiLabelTitle.text = "@{100}@";
            listCards = bagSys.itfCardsMgr.itfListPlayerCrads;
        }
        else if (cardsType == eCardsType.E_CARDS_EQUIP)
        {
            m_uiLabelTitle.text = "@{101}@";
            listCards = bagSys.itfCardsMgr.itfListEquipCrads;
        }
        else if (cardsType == eCardsType.E_CARDS_TEAMICON)
        {
            m_uiLabelTitle.text = "@{102}@";
            listCards = bagSys.itfCardsMgr.itfListTeamIconCrads;
        }
        else if (cardsType == eCardsType.E_CARDS_BABY)
        {
            m_uiLabelTitle.text = "@{103}@";
            listCards = bagSys.itfCardsMgr.itfListBabyCrads;
        }

        // Removes every existing page before re-adding, so a rebuild never stacks onto an old
        // layout.
        m_uiScorllViewItem.ClearAllItem();
        if (listCards.Count > 0)
        {
            // The index counts only the cards that are kept, so filtered cards leave no gaps. For
            // example, 9 kept cards get indices 1 to 9: six on page 1 and three on page 2.
            int nIndex = 1;
            foreach (Cards card in listCards)
            {
                if (ElementFilteied(card))
                {
                    continue;
                }
                AddPlayerCards(card, cardsType, nIndex, m_uiScorllViewItem);
                nIndex++;
            }
        }
        // Called once, after all pages have been added.
        m_uiScorllViewItem.LayOut();
    }

    /// <summary>
    /// Tells whether a player card is on the team, either starting or as a substitute. It answers
    /// true when the card is not a PlayerCards or when the team system is missing, so such cards
    /// count as in use.
    /// </summary>
    bool IsOtherUse(Cards card)
    {
        bool bIsInUse = true;

        PlayerCards playerCard = card as PlayerCards;

        if (null == playerCard)
        {
            return bIsInUse;
        }

        TeamEntitySys obj_team = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAM) as TeamEntitySys;

        if (null == obj_team)
        {
            return bIsInUse;
        }        

        // Checks the starting slots first and the substitute slots only if the card is not found
        // there, both by the card's INDEX_ID.
        bIsInUse = obj_team.IsPlayOnSid(playerCard.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.INDEX_ID));        
        if (false == bIsInUse)
        {
            bIsInUse = obj_team.IsSubPlayOnSid(playerCard.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.INDEX_ID));
        }


        return bIsInUse;
    }

    /// <summary>
    /// Returns true when a card must be hidden for the current m_eOpenEvent. RestScorllViewPanel
    /// and UpdateScorllViewPanel both skip such cards. Wrong card subclasses and a missing bag or
    /// match system hide the card.
    /// </summary>
    bool ElementFilteied(Cards card)
    {
        bool bCancel = false;

        PlayerCards cardPlayer = null;
        BagEntitySys bagSys = null;
        Cards cardTemp = null;
        ePlayerCradsState state = ePlayerCradsState.MAX;
        // Stays -1 when the source player card is not found, so then no candidate matches it.
        int bGUID = -1;

        switch (m_eOpenEvent)
        {
            case eVirtualBagPanelOpenEvent.E_VBPO_EVENT_CHANGE_PLAYER:
                {
                    cardPlayer = card as PlayerCards;
                    if (null == cardPlayer)
                    {
                        return true;
                    }

                    bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;

                    if (null == bagSys)
                    {
                        return true;
                    }

                    cardTemp = bagSys.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, m_iSrcId);

                    if (null != cardTemp)
                    {
                        // Takes data property 0 of the source card, which is compared below with
                        // each candidate's INDEX_ID.
                        bGUID = cardTemp.itfDataProperty.ToInt((uint)0);
                    }

                    //是否上场
                    state = (ePlayerCradsState)cardPlayer.itfBaseProperty.ToInt((uint)eCardsBaseProperty.PlayerCradsState);
                    // Any player card whose state is not E_PCS_NONE is hidden.
                    if (ePlayerCradsState.E_PCS_NONE != state)
                    {
                        bCancel = true;
                    }
                    else if (bGUID != cardPlayer.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.INDEX_ID) && true == IsOtherUse(card))
                    {
                        bCancel = true;
                    }

                }
                break;
            case eVirtualBagPanelOpenEvent.E_VBPO_EVENT_CHANGE_BABY:
                {
                    // Baby picks hide every card whose Use flag is set.
                    bCancel = card.itfBaseProperty.ToBool((uint)eCardsBaseProperty.Use);
                }
                break;
            case eVirtualBagPanelOpenEvent.E_VBPO_EVENT_CHANGE_EQUIP_CLOTHES:
                {
                    // A used card is hidden at once; the break inside the if leaves the switch
                    // with bCancel true.
                    bCancel = card.itfBaseProperty.ToBool((uint)eCardsBaseProperty.Use);
                    if (bCancel == true)
                    {
                        break;
                    }

                    // An unused card stays listed only if its equip type is clothes.
                    eCardsEquipType eqpType = (eCardsEquipType)card.itfDataProperty.ToInt((uint)eEquipCardsDataProperty.TYPE);

                    if (eqpType != eCardsEquipType.E_EQUIP_CLOTHES)
                    {
                        bCancel = true;
                    }
                    else
                    {
                        bCancel = false;
                    }
                }
                break;
            case eVirtualBagPanelOpenEvent.E_VBPO_EVENT_CHANGE_EQUIP_SHOES:
                {
                    // Same rule as the clothes case, but only shoes stay listed.
                    bCancel = card.itfBaseProperty.ToBool((uint)eCardsBaseProperty.Use);
                    if (bCancel == true)
                    {
                        break;
                    }

                    eCardsEquipType eqpType = (eCardsEquipType)card.itfDataProperty.ToInt((uint)eEquipCardsDataProperty.TYPE);

                    if (eqpType != eCardsEquipType.E_EQUIP_SHOES)
                    {
                        bCancel = true;
                    }
                    else
                    {
                        bCancel = false;
                    }
                }
                break;
            case eVirtualBagPanelOpenEvent.E_VBPO_EVENT_CHANGE_TEAMICON:
                {
                    TeamIconCards cardTeamIcon = card as TeamIconCards;
                    if (null == cardTeamIcon)
                    {
                        return true;
                    }

                    bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;

                    if (null == bagSys)
                    {
                        return true;
                    }

                    // Uses the player the bag system records as clicked, not m_iSrcId.
                    string strGUID = bagSys.GetClickPlayerGuid();
                    cardTemp = bagSys.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, strGUID);

                    if (null != cardTemp)
                    {
                        string strLine = cardTemp.itfDataProperty.ToString((uint)ePlayerCardsDataProperty.CLUB);
                        // An icon stays listed only if its CLUB_DES equals the clicked player's
                        // CLUB and the icon is unused. If that player is not found, every icon is
                        // hidden.
                        if (0 != strLine.CompareTo(cardTeamIcon.itfDataProperty.ToString((uint)eTeamIconDataProperty.CLUB_DES))
                            || true == card.itfBaseProperty.ToBool((uint)eCardsBaseProperty.Use))
                        {
                            bCancel = true;
                        }
                    }
                    else
                    {
                        bCancel = true;
                    }
                }
                break;
            case eVirtualBagPanelOpenEvent.E_VBPO_EVENT_EQUIP_USE_PLAYER:
                {
                    cardPlayer = card as PlayerCards;
                    if (null == cardPlayer)
                    {
                        return true;
                    }

                    bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;

                    if (null == bagSys)
                    {
                        return true;
                    }

                    // The source is an equip card. If it is missing, every player is hidden.
                    cardTemp = bagSys.itfCardsMgr.GetCards(eCardsType.E_CARDS_EQUIP, m_iSrcId);

                    if (null != cardTemp)
                    {
                        ePlayerCardsBigStations bigType =
                            (ePlayerCardsBigStations)cardPlayer.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.GOOD_LOC);

                        // A player stays listed only if its GOOD_LOC value equals the equip's
                        // RECOMMEND_STATION.
                        if ((int)bigType != cardTemp.itfDataProperty.ToInt((uint)eEquipCardsDataProperty.RECOMMEND_STATION))
                        {
                            bCancel = true;
                        }
                    }
                    else
                    {
                        bCancel = true;
                    }
                }
                break;
            case eVirtualBagPanelOpenEvent.E_VBPO_EVENT_TEAMICON_USE_PLAYER:
                {
                    cardPlayer = card as PlayerCards;
                    if (null == cardPlayer)
                    {
                        return true;
                    }

                    bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;

                    if (null == bagSys)
                    {
                        return true;
                    }

                    // The source is a team icon. If it is missing, every player is hidden.
                    cardTemp = bagSys.itfCardsMgr.GetCards(eCardsType.E_CARDS_TEAMICON, m_iSrcId);

                    if (null != cardTemp)
                    {
                        string strLineID = cardPlayer.itfDataProperty.ToString((uint)ePlayerCardsDataProperty.CLUB);

                        // A player stays listed only if its CLUB string equals the icon's
                        // CLUB_DES.
                        if (0 != strLineID.CompareTo(cardTemp.itfDataProperty.ToString((uint)eTeamIconDataProperty.CLUB_DES)))
                        {
                            bCancel = true;
                        }
                    }
                    else
                    {
                        bCancel = true;
                    }
                }
                break;
            case eVirtualBagPanelOpenEvent.E_VBPO_EVENT_CUP_MATCH:
                {
                    cardPlayer = card as PlayerCards;
                    if (null == cardPlayer)
                    {
                        return true;
                    }

                    DailyCupMatchEntitySys objMatchSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_CUPMATCH) as DailyCupMatchEntitySys;
                    if (null == objMatchSys)
                    {
                        return true;
                    }

                    List<string> listTemp = objMatchSys.itfListGuessCardIdInfo;
                    string strTemp = cardPlayer.itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID);
                    // Players whose GUID is already in the cup-match guess list are hidden.
                    if (listTemp.Contains(strTemp))
                    {
                        bCancel = true;
                    }
                    else
                    {
                        bCancel = false;
                    }
                }
                break;
            // Any other event, E_VBPO_EVENT_NONE included, hides nothing.
            default:
                break;
        }

        return bCancel;
    }

    /// <summary>
    /// Fills one card widget from a card, switching between the "Player" and "Other" subtrees by
    /// type. Each missing child widget ends the method early, leaving the widgets after it as they
    /// were in the template.
    /// </summary>
    void UpdataCardsPropert(Cards cards, eCardsType type, GameObject objCards)
    {
        UILabel uiLabelGUID = GuiMgr.GetComponentOnParent<UILabel>(objCards, "LabelGUID");
        if (null == uiLabelGUID)
        {
            return;
        }

        UILabel uiLabelName = GuiMgr.GetComponentOnParent<UILabel>(objCards, "LabelName");
        if (null == uiLabelName)
        {
            return;
        }

        UILabel uiLabelType = GuiMgr.GetComponentOnParent<UILabel>(objCards, "LabelType");
        if (null == uiLabelType)
        {
            return;
        }

        UITexture uiTexHead = null;

        // The GUID label is written before any branch, and OnSelectItem reads it back to learn
        // which card was picked.
        uiLabelGUID.text = cards.itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID);

        if (type == eCardsType.E_CARDS_PLAYER)
        {
            int nStarLevel = cards.itfBaseProperty.ToInt((uint)eCardsBaseProperty.ADVANCED_NUM);
            int nLevel = cards.GetLevel();
            int nPlayerCardsExp = cards.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.STAR_LEVEL);

            GameObject objPlayerCards = GuiMgr.GetSingel().GetPanelObj(objCards, "Player");
            GameObject objOtherCards = GuiMgr.GetSingel().GetPanelObj(objCards, "Other");
            if (null == objPlayerCards || null == objOtherCards)
            {
                return;
            }

            // Player cards use the "Player" subtree and hide "Other"; the other types do the
            // reverse.
            objPlayerCards.SetActive(true);
            objOtherCards.SetActive(false);

            uiTexHead = GuiMgr.GetComponentOnParent<UITexture>(objPlayerCards, "HeadBackground");
            UISprite uiSpriteHeadBg = GuiMgr.GetComponentOnParent<UISprite>(objPlayerCards, "SpriteHeadBg");
            if (null == uiTexHead || null == uiSpriteHeadBg)
            {
                return;
            }
            // Sets the head texture from the card's PIC value and the head background sprite by
            // star level.
            GuiMgr.SetPlayerHeadTexture(ref uiTexHead, cards.itfDataProperty.ToString((uint)ePlayerCardsDataProperty.PIC));
            GuiMgr.SetPlayerCardsStarLevelBg(ref uiSpriteHeadBg, ref cards);

            UILabel labelInfo = GuiMgr.GetComponentOnParent<UILabel>(objPlayerCards, "LabelInfo");
            UILabel labelInfoVal = GuiMgr.GetComponentOnParent<UILabel>(objPlayerCards, "LabelInfoVal");
            UISlider uiSliderPlayerProgress = GuiMgr.GetComponentOnParent<UISlider>(objPlayerCards, "Progress BarStarLevel");
            UILabel labelLevel = GuiMgr.GetComponentOnParent<UILabel>(objPlayerCards, "LabelLevel");

            //标题
            labelInfo.text = DataManager.GetLanguage(113);
            // The info value shows the ability returned for ePlayerCardsSmallStations.NONE.
            labelInfoVal.text = ((PlayerCards)(cards)).GetAbilityVal(ePlayerCardsSmallStations.NONE).ToString();

            uiLabelName.text = cards.itfDataProperty.ToString((uint)ePlayerCardsDataProperty.NAME);
            // The type label holds the enum's numeric value, not its name.
            uiLabelType.text = ((int)type).ToString();
            // The STAR_LEVEL value is divided by 5 to fill the slider, so 3 gives 0.6 and 5 fills
            // it.
            uiSliderPlayerProgress.sliderValue = nPlayerCardsExp / 5.0f;
            labelLevel.text = "Lv." + nLevel.ToString();

            UISprite uiSpriteJob = GuiMgr.GetComponentOnParent<UISprite>(objPlayerCards, "SpriteJobbg");
            UILabel uiLabelJob = GuiMgr.GetComponentOnParent<UILabel>(objPlayerCards, "LabelJobValue");
            if (null == uiSpriteJob || null == uiLabelJob)
            {
                return;
            }

            ePlayerCardsBigStations eBigStation = (ePlayerCardsBigStations)cards.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.GOOD_LOC);
            // The job label and sprite follow GOOD_LOC. Any other value leaves the template's job
            // widgets unchanged.
            switch (eBigStation)
            {
                case ePlayerCardsBigStations.FORWARD:
                    {
                        uiLabelJob.text = "@{996}@";
                        uiSpriteJob.spriteName = "cardtype1";
                    }
                    break;
                case ePlayerCardsBigStations.MIDFIELDER:
                    {
                        uiLabelJob.text = "@{997}@";
                        uiSpriteJob.spriteName = "cardtype2";
                    }
                    break;
                case ePlayerCardsBigStations.BACKCOURT:
                    {
                        uiLabelJob.text = "@{998}@";
                        uiSpriteJob.spriteName = "cardtype3";
                    }
                    break;
                case ePlayerCardsBigStations.GOALKEEPER:
                    {
                        uiLabelJob.text = "@{999}@";
                        uiSpriteJob.spriteName = "cardtype4";
                    }
                    break;
                default:
                    break;
            }

            UILabel uiLabelUse = GuiMgr.GetComponentOnParent<UILabel>(objPlayerCards, "LabelUse");
            UISprite uiSpriteUse = GuiMgr.GetComponentOnParent<UISprite>(objPlayerCards, "SpriteUse");
            if (null == uiLabelUse || null == uiSpriteUse)
            {
                return;
            }

            ePlayerCradsState state = (ePlayerCradsState)cards.itfBaseProperty.ToInt((uint)eCardsBaseProperty.PlayerCradsState);
            // The use label and sprite show one look for E_PCS_NONE and another for every other
            // state.
            if (ePlayerCradsState.E_PCS_NONE == state)
            {
                uiLabelUse.text = "@{618}@";
                uiSpriteUse.spriteName = "shangc_dik";
            }
            else
            {
                uiLabelUse.text = "@{665}@";
                uiSpriteUse.spriteName = "shiyong_shangc";
            }
        }
        else if (type == eCardsType.E_CARDS_EQUIP)
        {
            GameObject objPlayerCards = GuiMgr.GetSingel().GetPanelObj(objCards, "Player");
            GameObject objOtherCards = GuiMgr.GetSingel().GetPanelObj(objCards, "Other");
            if (null == objPlayerCards || null == objOtherCards)
            {
                return;
            }

            // Equip cards show the non-team-icon head, hidden team icon head, and an equip
            // texture.
            objPlayerCards.SetActive(false);
            objOtherCards.SetActive(true);

            GameObject objTeamIcon = GuiMgr.GetSingel().GetPanelObj(objOtherCards, "ButtonHeadTeamIcon");
            GameObject objUnTeamIcon = GuiMgr.GetSingel().GetPanelObj(objOtherCards, "ButtonHeadUnTeamIcon");
            if (null == objTeamIcon || null == objUnTeamIcon)
            {
                return;
            }

            objTeamIcon.SetActive(false);
            objUnTeamIcon.SetActive(true);

            UISlider uiSliderUnTeamIconProgress = GuiMgr.GetComponentOnParent<UISlider>(objUnTeamIcon, "Progress BarStarLevel");
            UILabel labelLevel = GuiMgr.GetComponentOnParent<UILabel>(objOtherCards, "LabelLevel");
            if (null == uiSliderUnTeamIconProgress || null == labelLevel)
            {
                return;
            }

            uiTexHead = GuiMgr.GetComponentOnParent<UITexture>(objUnTeamIcon, "HeadBackground");
            if (null == uiTexHead)
            {
                return;
            }
            GuiMgr.SetEquipTexture(ref uiTexHead, cards.itfDataProperty.ToString((uint)eEquipCardsDataProperty.PIC));

            int equipStarLevel = cards.itfBaseProperty.ToInt((uint)eCardsBaseProperty.ADVANCED_NUM);
            int equipLevel = cards.GetLevel();            


            uiLabelName.text = cards.itfDataProperty.ToString((uint)eEquipCardsDataProperty.NAME);
            uiLabelType.text = ((int)type).ToString();

            // The float STAR_LEVEL over 5 fills the slider; 2.5 gives 0.5.
            uiSliderUnTeamIconProgress.sliderValue = cards.itfDataProperty.ToFloat((uint)eEquipCardsDataProperty.STAR_LEVEL) / 5.0f;
            labelLevel.text = "Lv." + equipLevel.ToString();

            UILabel uiLabelUse = GuiMgr.GetComponentOnParent<UILabel>(objOtherCards, "LabelUse");
            UISprite uiSpriteUse = GuiMgr.GetComponentOnParent<UISprite>(objOtherCards, "SpriteUse");
            if (null == uiLabelUse || null == uiSpriteUse)
            {
                return;
            }
            // Text and sprite for used and unused cards, shared by the equip, team icon and baby
            // branches.
            bool bIsUsed = cards.itfBaseProperty.ToBool((uint)eCardsBaseProperty.Use);
            if (bIsUsed)
            {
                uiLabelUse.text = DataManager.GetLanguage(760);
                uiSpriteUse.spriteName = "tibu_zhuangb";
            }
            else
            {
                uiLabelUse.text = "@{721}@";
                uiSpriteUse.spriteName = "bag_tib";
            }

            UILabel labelInfoTips = GuiMgr.GetComponentOnParent<UILabel>(objOtherCards, "LabelInfoTips");

            if (null == labelInfoTips)
            {
                return;
            }

            List<tagCradsDataPropertEffectAddtion> listVal = null;
            // If the card yields a null list, the tips label keeps its earlier text.
            cards.GetArryDataPropertVal(out listVal);

            if (null != listVal)
            {
                // Cleared first, so the empty test in the loop marks the first entry.
                labelInfoTips.text = System.String.Empty;
                foreach (tagCradsDataPropertEffectAddtion tag in listVal)
                {
                    // Entries are joined with line breaks, and each value is wrapped in colour
                    // markup. For example, entries ("A", 5) and ("B", 2) give "A [ff2200]+5[-]" on
                    // one line and "B [ff2200]+2[-]" on the next.
                    if (labelInfoTips.text == System.String.Empty)
                    {
                        labelInfoTips.text += tag.strName
                            + " [ff2200]+" + tag.fVal.ToString() + "[-]";
                    }
                    else
                    {
                        labelInfoTips.text += "\n" + tag.strName
                            + " [ff2200]+" + tag.fVal.ToString() + "[-]";
                    }
                }
            }

        }
        else if (type == eCardsType.E_CARDS_TEAMICON)
        {
            GameObject objPlayerCards = GuiMgr.GetSingel().GetPanelObj(objCards, "Player");
            GameObject objOtherCards = GuiMgr.GetSingel().GetPanelObj(objCards, "Other");
            if (null == objPlayerCards || null == objOtherCards)
            {
                return;
            }

            objPlayerCards.SetActive(false);
            objOtherCards.SetActive(true);

            GameObject objTeamIcon = GuiMgr.GetSingel().GetPanelObj(objOtherCards, "ButtonHeadTeamIcon");
            GameObject objUnTeamIcon = GuiMgr.GetSingel().GetPanelObj(objOtherCards, "ButtonHeadUnTeamIcon");
            if (null == objTeamIcon || null == objUnTeamIcon)
            {
                return;
            }

            // Team icon cards show the team icon head and hide the other head.
            objTeamIcon.SetActive(true);
            objUnTeamIcon.SetActive(false);

            uiTexHead = GuiMgr.GetComponentOnParent<UITexture>(objTeamIcon, "HeadBackground");
            UISlider uiSliderTeamIconProgress = GuiMgr.GetComponentOnParent<UISlider>(objTeamIcon, "Progress BarStarLevel");
            if (null == uiTexHead || null == uiSliderTeamIconProgress)
            {
                return;
            }

            GuiMgr.SetTeamIconTexture(ref uiTexHead, cards.itfDataProperty.ToString((uint)eTeamIconDataProperty.PIC));

            int teamIconStarLevel = cards.itfBaseProperty.ToInt((uint)eCardsBaseProperty.ADVANCED_NUM);
            int teamIconLevel = cards.GetLevel();

            uiLabelName.text = cards.itfDataProperty.ToString((uint)eTeamIconDataProperty.NAME);
            uiLabelType.text = ((int)type).ToString();

            uiSliderTeamIconProgress.sliderValue = cards.itfDataProperty.ToFloat((uint)eTeamIconDataProperty.STAR_LEVEL) / 5.0f;

            // Here a missing level label is only skipped; the equip and baby branches return
            // instead.
            UILabel labelLevel = GuiMgr.GetComponentOnParent<UILabel>(objOtherCards, "LabelLevel");
            if (null != labelLevel)
            {
                labelLevel.text = "Lv." + teamIconLevel.ToString();
            }

            UILabel uiLabelUse = GuiMgr.GetComponentOnParent<UILabel>(objOtherCards, "LabelUse");
            UISprite uiSpriteUse = GuiMgr.GetComponentOnParent<UISprite>(objOtherCards, "SpriteUse");
            if (null == uiLabelUse || null == uiSpriteUse)
            {
                return;
            }
            bool bIsUsed = cards.itfBaseProperty.ToBool((uint)eCardsBaseProperty.Use);
            if (bIsUsed)
            {
                uiLabelUse.text = DataManager.GetLanguage(760);
                uiSpriteUse.spriteName = "tibu_zhuangb";
            }
            else
            {
                uiLabelUse.text = "@{721}@";
                uiSpriteUse.spriteName = "bag_tib";
            }

            UILabel labelInfoTips = GuiMgr.GetComponentOnParent<UILabel>(objOtherCards, "LabelInfoTips");

            if (null == labelInfoTips)
            {
                return;
            }

            List<tagCradsDataPropertEffectAddtion> listVal = null;
            cards.GetArryDataPropertVal(out listVal);

            if (null != listVal)
            {
                // Built the same way as the equip tips, but each value ends with "%", so ("A", 5)
                // gives "A [ff2200]+5%[-]".
                labelInfoTips.text = System.String.Empty;
                foreach (tagCradsDataPropertEffectAddtion tag in listVal)
                {
                    if (labelInfoTips.text == System.String.Empty)
                    {
                        labelInfoTips.text += tag.strName
                            + " [ff2200]+" + tag.fVal.ToString() + "%[-]";
                    }
                    else
                    {
                        labelInfoTips.text += "\n" + tag.strName
                            + " [ff2200]+" + tag.fVal.ToString() + "%[-]";
                    }
                }
            }
        }
        else if (type == eCardsType.E_CARDS_BABY)
        {
            GameObject objPlayerCards = GuiMgr.GetSingel().GetPanelObj(objCards, "Player");
            GameObject objOtherCards = GuiMgr.GetSingel().GetPanelObj(objCards, "Other");
            if (null == objPlayerCards || null == objOtherCards)
            {
                return;
            }

            // Baby cards use the same head layout as equip cards, with a half-body baby texture.
            objPlayerCards.SetActive(false);
            objOtherCards.SetActive(true);

            GameObject objTeamIcon = GuiMgr.GetSingel().GetPanelObj(objOtherCards, "ButtonHeadTeamIcon");
            GameObject objUnTeamIcon = GuiMgr.GetSingel().GetPanelObj(objOtherCards, "ButtonHeadUnTeamIcon");
            if (null == objTeamIcon || null == objUnTeamIcon)
            {
                return;
            }

            objTeamIcon.SetActive(false);
            objUnTeamIcon.SetActive(true);

            UISlider uiSliderUnTeamIconProgress = GuiMgr.GetComponentOnParent<UISlider>(objUnTeamIcon, "Progress BarStarLevel");
            UILabel labelLevel = GuiMgr.GetComponentOnParent<UILabel>(objOtherCards, "LabelLevel");
            if (null == uiSliderUnTeamIconProgress || null == labelLevel)
            {
                return;
            }

            // A direct cast, unlike the as-casts elsewhere.
            BabyCards cardBaby = (BabyCards)(cards);

            uiTexHead = GuiMgr.GetComponentOnParent<UITexture>(objUnTeamIcon, "HeadBackground");
            if (null == uiTexHead)
            {
                return;
            }
            GuiMgr.SetBabyHalfTexture(ref uiTexHead, cardBaby.itfDataProperty.ToString((uint)eBabyCardsDataProperty.PIC));

            int babyStarLevel = cards.itfBaseProperty.ToInt((uint)eCardsBaseProperty.ADVANCED_NUM);
            int babyLevel = cards.GetLevel();


            uiLabelName.text = cards.itfDataProperty.ToString((uint)eBabyCardsDataProperty.NAME);
            uiLabelType.text = ((int)type).ToString();
            // The float STAR_LEVEL over 5 fills the slider, as in the other branches.
            uiSliderUnTeamIconProgress.sliderValue = cards.itfDataProperty.ToFloat((uint)eBabyCardsDataProperty.STAR_LEVEL) / 5.0f;
            labelLevel.text = "Lv." + babyLevel.ToString();

            UILabel uiLabelUse = GuiMgr.GetComponentOnParent<UILabel>(objOtherCards, "LabelUse");
            UISprite uiSpriteUse = GuiMgr.GetComponentOnParent<UISprite>(objOtherCards, "SpriteUse");
            if (null == uiLabelUse || null == uiSpriteUse)
            {
                return;
            }
            bool bIsUsed = cards.itfBaseProperty.ToBool((uint)eCardsBaseProperty.Use);
            if (bIsUsed)
            {
                uiLabelUse.text = DataManager.GetLanguage(760);
                uiSpriteUse.spriteName = "tibu_zhuangb";
            }
            else
            {
                uiLabelUse.text = "@{721}@";
                uiSpriteUse.spriteName = "bag_tib";
            }


            UILabel labelInfoTips = GuiMgr.GetComponentOnParent<UILabel>(objOtherCards, "LabelInfoTips");

            if (null == labelInfoTips)
            {
                return;
            }
            List<tagCradsDataPropertEffectAddtion> listVal = null;
            cards.GetArryDataPropertVal(out listVal);

            if (null != listVal)
            {
                // Baby tips also end each value with "%".
                labelInfoTips.text = System.String.Empty;
                foreach (tagCradsDataPropertEffectAddtion tag in listVal)
                {
                    if (labelInfoTips.text == System.String.Empty)
                    {
                        labelInfoTips.text += tag.strName
                            + " [ff2200]+" + tag.fVal.ToString() + "%[-]";
                    }
                    else
                    {
                        labelInfoTips.text += "\n" + tag.strName
                            + " [ff2200]+" + tag.fVal.ToString() + "%[-]";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Refreshes widgets that were already built, without rebuilding pages. It walks the card list
    /// with the same filter and finds each widget by the name AddPlayerCards gave it.
    /// </summary>
    public void UpdateScorllViewPanel(eCardsType type)
    {
        List<Cards> listCards = null;

        if (null == Global.GetMainPlayer())
        {
            return;
        }

        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;

        if (null == bagSys)
        {
            return;
        }

        if (type == eCardsType.E_CARDS_PLAYER)
        {
            listCards = bagSys.itfCardsMgr.itfListPlayerCrads;
        }
        else if (type == eCardsType.E_CARDS_EQUIP)
        {
            listCards = bagSys.itfCardsMgr.itfListEquipCrads;
        }
        else if (type == eCardsType.E_CARDS_TEAMICON)
        {
            listCards = bagSys.itfCardsMgr.itfListTeamIconCrads;
        }
        else if (type == eCardsType.E_CARDS_BABY)
        {
            listCards = bagSys.itfCardsMgr.itfListBabyCrads;
        }

        int nIndex = 1;
        string strNmae = System.String.Empty;
        // The names line up with the built widgets only while the filter keeps the same cards in
        // the same order as at the last rebuild.
        foreach (Cards card in listCards)
        {
            if (ElementFilteied(card))
            {
                continue;
            }
            // For example, the third kept player card is named "E_CARDS_PLAYERCards3", because
            // enum ToString gives the member name.
            strNmae = type.ToString() + "Cards" + nIndex.ToString();
            GameObject objCards = GuiMgr.GetSingel().GetPanelObj(m_objItemPanel, strNmae);
            // The index advances only when a widget with that name exists, so a missing widget
            // shifts the names used for the cards after it.
            if (null != objCards)
            {
                UpdataCardsPropert(card, type, objCards);
                nIndex++;
            }
        }

    }

    /// <summary>
    /// Adds one kept card at its 1-based index, creating a page when the index starts a new one.
    /// The card widget itself is created later, in the callback registered with the scroll view.
    /// </summary>
    void AddPlayerCards(Cards cards, eCardsType type, int nIndex, UIScorllViewEx uiScorllView)
    {
        if (null != cards)
        {
            //添加到page中的对象
            GameObject objPage = null;

            // For example, with 6 per page, indices 1 to 6 give page 1 and index 7 gives page 2,
            // named "E_CARDS_PLAYERCardsPage2" for player cards.
            int nPageIndxe = ((nIndex - 1) / m_nMaxNumOfPage) + 1;
            string strPageName = type.ToString() + "CardsPage" + nPageIndxe.ToString();

            // Indices 1, 7, 13 and so on start a new page, cloned from the template and added to
            // the scroll view.
            if (nIndex % m_nMaxNumOfPage == 1)  //新的page
            {
                objPage = GameObject.Instantiate(m_objPageTemp) as GameObject;
                objPage.name = strPageName;
                objPage.SetActive(true);
                uiScorllView.AddItem(objPage);
            }
            else
            {
                // The other indices find the page created earlier by its name under the scroll
                // view.
                objPage = GuiMgr.GetSingel().GetPanelObj(uiScorllView.gameObject, strPageName);
            }

            if (null == objPage)
            {
                return;
            }

            UISprite uiSprite = GuiMgr.GetComponentOnParent<UISprite>(objPage, "Sprite (transparent)");

            if (null == uiSprite)
            {
                return;
            }


            // The lambda captures this call's card, type, index and page, so each registered
            // callback builds its own widget when the scroll view invokes it.
            OnPageItemCallFuc itemCall = new OnPageItemCallFuc(() =>
                   {
                       GameObject objCards = GameObject.Instantiate(m_objItemTemp) as GameObject;
                       if (null != objCards)
                       {
                           // Uses the same "{type}Cards{index}" name that UpdateScorllViewPanel
                           // searches for.
                           objCards.name = type.ToString() + "Cards" + nIndex.ToString();
                           objCards.SetActive(true);

                           UIGridEx uiGridEx = GuiMgr.GetComponentOnParent<UIGridEx>(objPage, "GridPage");

                           if (null != uiGridEx)
                           {
                               // Parents the item to the page's grid, resets its scale, and asks
                               // the grid to reposition.
                               objCards.transform.parent = uiGridEx.gameObject.transform;
                               objCards.transform.localScale = Vector3.one;
                               uiGridEx.repositionNow = true;
                           }

                           UpdataCardsPropert(cards, type, objCards);
                       }
                   });
            uiScorllView.AddPageItemCallFuc(objPage, ref uiSprite, itemCall);
        }
    }

    /// <summary>
    /// Refreshes widgets in place when a card's PlayerCradsState, Use or LEVEL changes. Unlike the
    /// add and destroy handlers it does not compare the type with m_eOpenForType.
    /// </summary>
    public void OnCardsBasePropertChangeEvent(tagBaseEvent baseEvent)
    {
        tagEntityCardsBasePropertyChangeEvent baseProperty = baseEvent as tagEntityCardsBasePropertyChangeEvent;
        if (null != baseProperty)
        {
            if (baseProperty.uProperty == (uint)eCardsBaseProperty.PlayerCradsState
                    || baseProperty.uProperty == (uint)eCardsBaseProperty.Use
                    || baseProperty.uProperty == (uint)eCardsBaseProperty.LEVEL)
            {
                UpdateScorllViewPanel(baseProperty.cardsType);
            }
        }
    }

    /// <summary>
    /// A card of the shown type being added triggers a full rebuild, because page contents and
    /// indices change.
    /// </summary>
    public void OnCardsAddEvent(tagBaseEvent baseEvent)
    {
        tagEntityCardsAddEvent enevt = baseEvent as tagEntityCardsAddEvent;
        if (null != enevt && enevt.cardsType == m_eOpenForType)
        {
            RestScorllViewPanel(enevt.cardsType);
        }
    }

    /// <summary>
    /// A destroyed card of the shown type also triggers a full rebuild.
    /// </summary>
    public void OnCardsDelEvent(tagBaseEvent baseEvent)
    {
        tagEntityCardsDestroyEvent enevt = baseEvent as tagEntityCardsDestroyEvent;
        if (null != enevt && enevt.cardsType == m_eOpenForType)
        {
            RestScorllViewPanel(enevt.cardsType);
        }
    }

    /// <summary>
    /// Click handler on an item button. It reads the GUID label from the button's parent and
    /// returns the pick.
    /// </summary>
    public void OnSelectItem(GameObject btn)
    {
        UILabel uiLabelGUID = GuiMgr.GetComponentOnParent<UILabel>(btn.transform.parent.gameObject, "LabelGUID");
        // An empty GUID label does not close the panel or call back, but the pending big card is
        // still checked.
        if (false == string.IsNullOrEmpty(uiLabelGUID.text))
        {
            // Panels are switched before the callback runs, so the callback sees the previous
            // anchor shown again.
            GuiMgr.GetSingel().ShowPanelObj(m_strLastAnchorName, true);
            GuiMgr.GetSingel().ShowPanelObj("VirtualBagAnchor", false, true);
            m_callBackSelected(m_iSrcId, uiLabelGUID.text, m_eOpenEvent);
        }

        // Runs whether or not a card was picked.
        OpenPendingBigCard();
    }

    /// <summary>
    /// After a pick or Back, a pending big-card element in the bag system is opened.
    /// </summary>
    private void OpenPendingBigCard()
    {
        BagEntitySys objSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;

        if (null == objSys)
        {
            return;
        }

        tagBigCardsElement tagElement = objSys.GetTagBigCardsPanelElement();

        // When the bag system has no pending element, nothing opens.
        if (null != tagElement)
        {
            BigCardPanel.OpenNewBigCardsPanel(tagElement, objSys);
        }

    }

    /// <summary>
    /// Closes without a pick: shows the previous anchor again and hides this one, as OnSelectItem
    /// does, but never calls the callback.
    /// </summary>
    public void OnBackLastPanel(GameObject btn)
    {
        GuiMgr.GetSingel().ShowPanelObj(m_strLastAnchorName, true);
        GuiMgr.GetSingel().ShowPanelObj("VirtualBagAnchor", false, true);
        OpenPendingBigCard();
    }
}
