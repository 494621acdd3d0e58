/*
 * Drives the Unity screen where the main player's chosen card is advanced by using up either other
 * copies of the same card or a stock item. Start calls InitPanel, which caches child objects and,
 * when AdvancedEntitySys holds a card, fills the card info and the two material buttons, then
 * chooses which material check mark to show. The LabelHasNum and LabelNeedNum texts written by
 * UpdateMaterialBtn act as shared state: the list builder, the selection cap and both check-box
 * handlers parse them back into ints, so UpdateMaterialBtn must run first. The card material
 * button opens a paged list of duplicate cards whose toggles are counted in mSelectedNum, and
 * OnAdvancedBtnClick joins the selected GUIDs into strMaterial before sending the request.
 * ShowAdvanceSuccessPanel hides the controls and tweens two items, and each tween's completion
 * callback adds to m_nItemMoveNum.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdvancedPanel : BasePanel
{
    /// <summary>
    /// Child objects and components are looked up once in InitPanel; each lookup there is guarded
    /// by a null check, so a second call reuses the cached references.
    /// </summary>
    GameObject m_objCardSelectPanel = null;
    GameObject m_objSelectScorllViewItemTemp = null;
    UIScorllViewEx m_uiSelectScorllViewEx = null;
    GameObject m_objScorllViewPageTemp = null;
    GameObject m_objBtnMateriaDrug = null;
    GameObject m_objBtnMateriaCard = null;
    GameObject m_objAdvanceSuccessPanel = null;
    /// <summary>
    /// Number of items per scroll page. AddSelectScorllViewItem uses it to compute an item's page
    /// and to decide when a new page is needed: with 4, items 1 to 4 go on page 1 and item 5 starts
    /// page 2.
    /// </summary>
    static int m_nMaxNumOfPage = 4;
    /// <summary>
    /// Counts finished tweens. MoveOneOver and MoveTwoOver each add one, and Update compares the
    /// count with 2.
    /// </summary>
    int m_nItemMoveNum = 0;
    /// <summary>
    /// The two tweened objects are kept in fields so the completion callbacks can destroy the right
    /// objects.
    /// </summary>
    GameObject objItemOne = null;
    GameObject objItemTwo = null;
    UICheckbox m_uiCheckBoxCard = null;
    UICheckbox m_uiCheckBoxDrag = null;
    /// <summary>
    /// The active state of these two marks decides what OnAdvancedBtnClick spends: the card mark
    /// means duplicate cards, the other mark means the item. If both are active, the card mark wins
    /// there.
    /// </summary>
    UISprite m_uiCheckCard = null;
    UISprite m_uiCheckMaterialDrag = null;
    bool m_bFirstCheck = false;
    /// <summary>
    /// Update clears this flag once both tweens have reported. No code in this class sets it back
    /// to true.
    /// </summary>
    public bool m_bOpenflag = true;
	// Use this for initialization
	void Start () 
    {
        // The lookups and the first fill happen here, once, when Unity starts the component.
        InitPanel();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if(m_bOpenflag)
        {
            // The flag is cleared only once both completion callbacks have run (count 2). While
            // the count is 0 or 1, nothing changes.
            if(m_nItemMoveNum != 0)
            {
                if(m_nItemMoveNum == 2)
                {
                    m_bOpenflag = false;
                }
            }
        }
	}

    void InitPanel()
    {
        if(m_objCardSelectPanel == null)
        {
            m_objCardSelectPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "CardSelectPanel");
            // The selection panel starts hidden. OnBtnMaterialClick shows it, and
            // OnCardSelectPanelClick hides it again.
            m_objCardSelectPanel.SetActive(false);
        }

        if(m_objSelectScorllViewItemTemp == null)
        {
            // This item template and the page template below are cloned by AddSelectScorllViewItem
            // for every listed card and every page of four.
            m_objSelectScorllViewItemTemp = GuiMgr.GetSingel().GetPanelObj(m_objCardSelectPanel, "ScorllViewItemTemp");
        }

        if(m_uiSelectScorllViewEx == null)
        {
            m_uiSelectScorllViewEx = GuiMgr.GetComponentOnParent<UIScorllViewEx>(m_objCardSelectPanel, "ScorllViewPanel");
        }

        if(m_objScorllViewPageTemp == null)
        {
            m_objScorllViewPageTemp = GuiMgr.GetSingel().GetPanelObj(m_objCardSelectPanel, "ScorllViewPage");
        }

        if(m_objBtnMateriaDrug == null)
        {
            m_objBtnMateriaDrug = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ButtonMateriaDrug");
        }

        if(m_objBtnMateriaCard == null)
        {
            m_objBtnMateriaCard = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ButtonMaterialCard");
        }

        if(m_objAdvanceSuccessPanel == null)
        {
            m_objAdvanceSuccessPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "AdvanceSuccessPanel");
        }
        if(m_uiCheckBoxCard == null)
        {
            m_uiCheckBoxCard = GuiMgr.GetComponentOnParent<UICheckbox>(this.gameObject, "CheckboxCard");
        }

        if(m_uiCheckBoxDrag == null)
        {
            m_uiCheckBoxDrag = GuiMgr.GetComponentOnParent<UICheckbox>(this.gameObject, "CheckboxDrug");
        }

        if(m_uiCheckCard == null)
        {
            m_uiCheckCard = GuiMgr.GetComponentOnParent<UISprite>(this.gameObject, "CheckCardmark");
        }

        if(m_uiCheckMaterialDrag == null)
        {
            m_uiCheckMaterialDrag = GuiMgr.GetComponentOnParent<UISprite>(this.gameObject, "CheckDragmark");
        }

        // The order matters. UpdateMaterialBtn writes the owned and needed counts into the labels,
        // and OnMaterialCardCheckBoxActive then parses those labels to choose the default mark.
        // Without a player, the advanced system or a card, the panel keeps its template texts.
        if(Global.GetMainPlayer() != null)
        {
            AdvancedEntitySys advancedEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ADVANCED) as AdvancedEntitySys;
            if (advancedEntitySys != null)
            {
                if (advancedEntitySys.itfAdvancedCard != null)
                {
                    UpdateCardInfo(advancedEntitySys.itfAdvancedCard);
                    UpdateMaterialBtn(advancedEntitySys.itfAdvancedCard);
                    //默认选择消耗正式卡，Checkbox激活状态
                    OnMaterialCardCheckBoxActive();
                }
            }
        }
    }

    public void OnChangeBtnClick(GameObject objBtn)
    {
        // Shows the bag screen and hides this panel's anchor, which passes control back to the bag
        // for choosing another card.
        GuiMgr.GetSingel().ShowPanelObj("BagAnchor", true);
        GuiMgr.GetSingel().ShowPanelObj("AdvancedAnchor", false, true);
    }

    public void UpdateCardInfo(Cards cards)
    {
        // A null card leaves the panel unchanged.
        if(cards == null)
        {
            return;
        }
        GameObject objChoseAdvanceCard = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ChoseAdvanceCard");
        // A new card entity is created on each call, renamed, and placed under ChoseAdvanceCard
        // with local scale one at the local origin, so it sits where the anchor is.
        GameObject objTemp = GuiMgr.GetSingel().CreateCardEntity(cards);
        GameObject objTempClone = objTemp;
        if(objTemp == null || objChoseAdvanceCard == null)
        {
            return;
        }
        objTempClone.name = "StrengthCardClone";
        objTempClone.transform.parent = objChoseAdvanceCard.transform;
        objTempClone.transform.localScale = new Vector3(1, 1, 1);
        objTempClone.transform.localRotation = new Quaternion(0, 0, 0, 0);
        objTempClone.transform.localPosition = Vector3.zero;

        UILabel uilabelAttackVal = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelAttackVal");
        UILabel uilabelOrganizeVal = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelOrganizeVal");
        UILabel uilabelDefendVal = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelDefendVal");
        // If any of the three labels is missing, the card entity stays placed but no texts are
        // written.
        if(uilabelAttackVal == null || uilabelOrganizeVal == null || uilabelDefendVal == null)
        {
            return;
        }
        // Each label is first reset to its localized prefix and then extended. This keeps repeated
        // calls, such as from OnReConnection, from stacking text.
        uilabelAttackVal.text = DataManager.GetLanguage(543u);
        uilabelOrganizeVal.text = DataManager.GetLanguage(763u);
        uilabelDefendVal.text = DataManager.GetLanguage(594u);
        // Shows the max-level change as "current->current+10". For example, MAX_LEVEL 30 gives
        // "prefix 30->40".
        uilabelAttackVal.text = uilabelAttackVal.text + " " + cards.itfBaseProperty.ToString((uint)eCardsBaseProperty.MAX_LEVEL) + "->"
        + (cards.itfBaseProperty.ToInt((uint)eCardsBaseProperty.MAX_LEVEL) + 10).ToString();
        // Shows the ability value plus 5%, truncated by the int cast. For example, 250 + (int)12.5
        // gives 262. The card must be a PlayerCards, or the cast throws.
        uilabelOrganizeVal.text = uilabelOrganizeVal.text + " " + (((PlayerCards)cards).GetAbilityVal(ePlayerCardsSmallStations.NONE) + (int)(((PlayerCards)cards).GetAbilityVal(ePlayerCardsSmallStations.NONE) * 0.05)).ToString();
        SkillEntitySys unitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_SKILL) as SkillEntitySys;
        // Without a skill system or a skill list, the third label keeps only its prefix.
        if(unitySys == null)
        {
            return;
        }
        List<tagSkill> listSkill = null;
        unitySys.GetSkillList(cards.itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID), out listSkill);
        if(listSkill == null)
        {
            return;
        }
        // Only the first skill with bLock set is appended. A non-empty list with no locked skill
        // leaves just the prefix, and an empty list appends "----".
        if(listSkill.Count > 0)
        {
            foreach(tagSkill temp in listSkill)
            {
                if(temp.bLock)
                {
                    uilabelDefendVal.text = uilabelDefendVal.text + " " + temp.dataProperty.ToString((uint)eSkillDataProperty.NAME);
                    break;
                }
            }
        }
        else
        {
            uilabelDefendVal.text = uilabelDefendVal.text + " " + "----";
        }
    }

    public void UpdateMaterialBtn(Cards cards)
    {
        // Fills both material buttons. The needed counts come from the advance rule table, and the
        // owned counts come from the bag.
        if(cards == null)
        {
            return;
        }
        int nCardTypeId = cards.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.INDEX_ID);
        BagEntitySys bagEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if(bagEntitySys == null)
        {
            return;
        }
        int nRuleNum = cards.itfBaseProperty.ToInt((uint)eCardsBaseProperty.ADVANCED_NUM);
        // The rule row is ADVANCED_NUM + 1, the step the card would reach next. A card advanced 0
        // times reads row 1. A missing row leaves both buttons unchanged.
        Property property = DataManager.GetSingel().itfAdvancedPropertyLoader.GetProperty(nRuleNum + 1);
        if(property == null)
        {
            return;
        }
        int nRole = cards.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.STAR_LEVEL);
        // The star level is a 1-based index into the rule's '&'-separated lists, so star level 0
        // or below stops here.
        if(nRole < 1)
        {
            return;
        }
        // For example, star level 3 and a list "2&3&4&5" take the third entry, "4". A star level
        // beyond the list length returns before any label is written.
        string[] strCarNum = property.ToMultiString((uint)ePlayerCardsAdvancedDataProperty.ADVANCED_CARDS_NUM,"&");
        if(strCarNum == null || nRole > strCarNum.Length)
        {
            return;
        }
        // int.Parse throws FormatException if the chosen entry is not a plain integer.
        int nCardNum = int.Parse(strCarNum[nRole - 1]);
        string[] strItemNum = property.ToMultiString((uint)ePlayerCardsAdvancedDataProperty.ADVANCED_DRUG_NUM, "&");
        if(strItemNum == null || nRole > strItemNum.Length)
        {
            return;
        }
        int nItemNum = int.Parse(strItemNum[nRole - 1]);

        //更新进阶素材的正式卡图标
        UISprite uiSpriteStar1Icon = GuiMgr.GetComponentOnParent<UISprite>(m_objBtnMateriaCard, "StarBackground");
        if(uiSpriteStar1Icon != null)
        {
            GuiMgr.SetPlayerCardsStarLevelBg(ref uiSpriteStar1Icon, ref cards);
        }
        //更新材料正式卡的拥有数量
        UILabel uilabelHasNum = GuiMgr.GetComponentOnParent<UILabel>(m_objBtnMateriaCard, "LabelHasNum");
        if(uilabelHasNum != null)
        {
            // The owned count leaves out the card being advanced (see CountMaterialCard).
            // UpdataMateriaCardPanel and the check-box handlers later read this number back.
            uilabelHasNum.text = CountMaterialCard(cards, nCardTypeId).ToString();
        }
        
        //材料正式卡的需要数量
        UILabel uilabelNeedNum = GuiMgr.GetComponentOnParent<UILabel>(m_objBtnMateriaCard, "LabelNeedNum");
        if(uilabelNeedNum != null)
        {
            uilabelNeedNum.text = nCardNum.ToString();
        }
          
        //材料卡的头像
        UITexture uiTextCardIcon = GuiMgr.GetComponentOnParent<UITexture>(m_objBtnMateriaCard, "Background");
        if(uiTextCardIcon != null)
        {
            GuiMgr.SetPlayerHalfTexture(ref uiTextCardIcon, cards.itfDataProperty.ToString((uint)ePlayerCardsDataProperty.PIC));
        }
        //材料正式卡的等级，几星卡
        UISprite uiSpriteCardRole = GuiMgr.GetComponentOnParent<UISprite>(m_objBtnMateriaCard, "BlackBackgroundStar");
        if(uiSpriteCardRole != null)
        {
            int nStar = cards.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.STAR_LEVEL);
            // The sprite name is built from the star level, so a 4-star card uses "card_4". The
            // atlas must hold a sprite for every star level in use.
            uiSpriteCardRole.spriteName = "card_" + nStar.ToString();
        }
        //材料道具药的拥有数量
        UILabel uilabelHasNumItem = GuiMgr.GetComponentOnParent<UILabel>(m_objBtnMateriaDrug, "LabelHasNum");
        if(uilabelHasNumItem != null)
        {
            // The same item id is used here for the owned count and below for the icon, so the two
            // must change together.
            uilabelHasNumItem.text = bagEntitySys.GetCardsNum(eCardsType.E_CARDS_ITEM, 46003).ToString();
        }
        //材料道具药的需要数量
        UILabel uilabelNeedNumItem = GuiMgr.GetComponentOnParent<UILabel>(m_objBtnMateriaDrug, "LabelNeedNum");
        if(uilabelNeedNumItem != null)
        {
            uilabelNeedNumItem.text = nItemNum.ToString();
        }
        //材料道具药的头像
        UITexture uiTextureItemIcon = GuiMgr.GetComponentOnParent<UITexture>(m_objBtnMateriaDrug, "Background");
        if(uiTextureItemIcon != null)
        {
            GuiMgr.SetPropTexture(ref uiTextureItemIcon, "46003");
        }
    }

    /// <summary>
    /// Walks the whole player card list and counts entries with the same INDEX_ID but a different
    /// GUID, so the card itself never counts as its own material. For example, three copies
    /// including the card being advanced give 2. It returns 0 when there is no bag system. The card
    /// passed in must not be null.
    /// </summary>
    public int CountMaterialCard(Cards card, int nSid)
    {
        int nCount = 0;
        BagEntitySys bagEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if(bagEntitySys == null)
        {
            return 0;
        }
        for(int i = 0; i != bagEntitySys.itfCardsMgr.itfListPlayerCrads.Count; i++)
        {
            if(bagEntitySys.itfCardsMgr.itfListPlayerCrads[i].itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.INDEX_ID).CompareTo(nSid) == 0
            && card.itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID).CompareTo(bagEntitySys.itfCardsMgr.itfListPlayerCrads[i].itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID)) != 0)
            {
                nCount ++;
            }
        }
        return nCount;
    }
    /// <summary>
    /// Rebuilds the selection list from scratch. mSelectedNum is reset because the items that held
    /// the old selections are removed.
    /// </summary>
    public void UpdataMateriaCardPanel(Cards cards)
    {
        if(m_objCardSelectPanel != null && m_uiSelectScorllViewEx != null && Global.GetMainPlayer() != null)
        {
            m_uiSelectScorllViewEx.ClearAllItem();
            mSelectedNum = 0;
            // This label starts hidden and is shown only when the player owns fewer material cards
            // than needed. In that case the list stays empty.
            GameObject objNumNull = GuiMgr.GetSingel().GetPanelObj(m_objCardSelectPanel, "LabelTitel3");
            if(objNumNull == null)
            {
                return;
            }
            objNumNull.SetActive(false);
            BagEntitySys bagEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
            if(bagEntitySys == null)
            {
                return;
            }
            //材料卡的拥有数量和需要数量
            UILabel uilabelHasNum = GuiMgr.GetComponentOnParent<UILabel>(m_objBtnMateriaCard, "LabelHasNum");
            if(uilabelHasNum == null)
            {
                return;
            }
            UILabel uilabelNeedNum = GuiMgr.GetComponentOnParent<UILabel>(m_objBtnMateriaCard, "LabelNeedNum");
            if(uilabelNeedNum == null)
            {
                return;
            }
            // The counts are parsed from the button labels, not recomputed, so this relies on
            // UpdateMaterialBtn having run for the same card. Non-numeric label text makes
            // int.Parse throw.
            int nHasNum = int.Parse(uilabelHasNum.text);
            int nNeedNum = int.Parse(uilabelNeedNum.text);
            //如果拥有数量 小于 需要数量
            if(nNeedNum > nHasNum)
            {
                objNumNull.SetActive(true);
                return;
            }
            m_uiSelectScorllViewEx.ClearAllItem();
            int nItemNum = 0;
            int nSid = cards.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.INDEX_ID);
            //添加满足条件的正式卡
            for(int j = bagEntitySys.itfCardsMgr.itfListPlayerCrads.Count - 1; j >= 0 ; j --)
            {
                if(nItemNum >= nHasNum)
                {
                    break;
                }
                // This uses the same match rule as CountMaterialCard, so the number of items
                // agrees with the owned count shown on the button.
                if(bagEntitySys.itfCardsMgr.itfListPlayerCrads[j].itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.INDEX_ID) == nSid 
                && cards.itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID).CompareTo(bagEntitySys.itfCardsMgr.itfListPlayerCrads[j].itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID)) != 0 )
                {
                    nItemNum ++;
                    AddSelectScorllViewItem(bagEntitySys.itfCardsMgr.itfListPlayerCrads[j], nItemNum);
                }
            }
            if(m_uiSelectScorllViewEx != null)
            {
                // Layout runs once, after every page and item has been added.
                m_uiSelectScorllViewEx.LayOut();
            }
        }
    }

    public void AddSelectScorllViewItem(Cards cards, int nIndex)
    {
        // nIndex is 1-based. For example, nIndex 6 gives page (5 / 4) + 1 = 2, named
        // "MaterialCardPage2". Because 6 % 4 is 2 and not 1, that page is found by name rather
        // than created.
        if(m_uiSelectScorllViewEx != null)
        {
            GameObject objPageTempClone = null;
            int nPageNum = ((nIndex - 1) / m_nMaxNumOfPage) + 1;
            string strPageName = "MaterialCardPage" + nPageNum.ToString();
            //每4个添加一个ItemPage
            if(nIndex % m_nMaxNumOfPage == 1)
            {
                if(m_objScorllViewPageTemp == null)
                {
                    return;
                }
                objPageTempClone = GameObject.Instantiate(m_objScorllViewPageTemp) as GameObject;
                objPageTempClone.name = strPageName;
                objPageTempClone.SetActive(true);
                m_uiSelectScorllViewEx.AddItem(objPageTempClone);
            }
            if(objPageTempClone == null)
            {
                objPageTempClone = GuiMgr.GetSingel().GetPanelObj(m_uiSelectScorllViewEx.gameObject, strPageName);
            }
            if(objPageTempClone == null)
            {
                return;
            }
            //添加ScorllViewItem
            GameObject objItemTempClone = GameObject.Instantiate(m_objSelectScorllViewItemTemp) as GameObject;
            if(objItemTempClone == null)
            {
                return;
            }
            objItemTempClone.name = "MaterialCardItem"+ nIndex.ToString();
            objItemTempClone.SetActive(true);
            UIGridEx uiGridExPage = GuiMgr.GetComponentOnParent<UIGridEx>(objPageTempClone, "GridPage");
            if(uiGridExPage != null)
            {
                objItemTempClone.transform.parent = uiGridExPage.gameObject.transform;
                objItemTempClone.transform.localScale = Vector3.one;
                objItemTempClone.transform.localPosition = Vector3.zero;

                // Asks the page grid to lay out again so the new item takes its slot in the page.
                uiGridExPage.repositionNow = true;
            }
            UpdateSelectScorllViewItem(cards, objItemTempClone);          
        }
    }

    public void UpdateSelectScorllViewItem(Cards cards, GameObject objCard)
    {
        // Writes one card's head, GUID, level, name, star bar, ability value, position and
        // background onto a list item.
        if(cards == null || objCard == null)
        {
            return;
        }
        
        UITexture uiTextSelectCardHeadIcon = GuiMgr.GetComponentOnParent<UITexture>(objCard, "SpriteHead");
        if(uiTextSelectCardHeadIcon != null)
        {
            GuiMgr.SetPlayerHeadTexture(ref uiTextSelectCardHeadIcon, cards.itfDataProperty.ToString((uint)ePlayerCardsDataProperty.PIC));
        }

        UILabel uilabelGUIDValue = GuiMgr.GetComponentOnParent<UILabel>(objCard, "LabelGUID");
        if(uilabelGUIDValue != null)
        {
            // This GUID text is the value OnAdvancedBtnClick sends as material, so it must hold
            // the GUID exactly.
            uilabelGUIDValue.text = cards.itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID);
        }
        UILabel uilabelLevelValue = GuiMgr.GetComponentOnParent<UILabel>(objCard, "LabelLevel");
        if(uilabelLevelValue != null)
        {
            uilabelLevelValue.text = "Lv:" + cards.GetLevel().ToString();
        }
        UILabel uilabelNameValue = GuiMgr.GetComponentOnParent<UILabel>(objCard, "LabelName");
        if(uilabelNameValue != null)
        {
            uilabelNameValue.text = cards.itfDataProperty.ToString((uint)ePlayerCardsDataProperty.NAME);
        }
        UISlider uiSliderStarLevel = GuiMgr.GetComponentOnParent<UISlider>(objCard, "Progress BarStarLevel");
        if(uiSliderStarLevel != null)
        {
            float fStar = (float)cards.itfDataProperty.ToFloat((uint)ePlayerCardsDataProperty.STAR_LEVEL);
            // Maps the star level onto the slider's 0 to 1 range by dividing by 5. For example, 3
            // stars give 0.6.
            uiSliderStarLevel.sliderValue = fStar / 5;
        }
        UILabel uilabelCapacityNum = GuiMgr.GetComponentOnParent<UILabel>(objCard, "LabelCapacityNum");
        if(uilabelCapacityNum != null)
        {
            uilabelCapacityNum.text = ((PlayerCards)cards).GetAbilityVal(ePlayerCardsSmallStations.NONE).ToString();
        }
        //PosName,BakcGourdBg
        UISprite uiSpriteGreenIcon = GuiMgr.GetComponentOnParent<UISprite>(objCard, "SpriteGreen");
        UILabel uilabelPosName = GuiMgr.GetComponentOnParent<UILabel>(objCard, "LabelPosName");
        // GOOD_LOC is read as a position enum. Each of the four cases sets a localized text key
        // and sprite cardtype1 to cardtype4, and any other value leaves the template defaults.
        // When a case matches, the item template must contain LabelPosName and SpriteGreen.
        ePlayerCardsBigStations ePCBSBigStation = (ePlayerCardsBigStations)cards.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.GOOD_LOC);
        switch(ePCBSBigStation)
        {
            case ePlayerCardsBigStations.FORWARD:
                uilabelPosName.text = "@{996}@";
                uiSpriteGreenIcon.spriteName="cardtype1";
                break;
            case ePlayerCardsBigStations.MIDFIELDER:
                uilabelPosName.text = "@{997}@";
                uiSpriteGreenIcon.spriteName="cardtype2";
                break;
            case ePlayerCardsBigStations.BACKCOURT:
                uilabelPosName.text = "@{998}@";
                uiSpriteGreenIcon.spriteName="cardtype3";
                break;
            case ePlayerCardsBigStations.GOALKEEPER:
                uilabelPosName.text = "@{999}@";
                uiSpriteGreenIcon.spriteName="cardtype4";
                break;
        }
        UISprite uiSpriteBackground = GuiMgr.GetComponentOnParent<UISprite>(objCard, "Background");
        if(uiSpriteBackground != null)
        {
            GuiMgr.SetTeamPanelPlayerCardsStarLevelBg(ref uiSpriteBackground, ref cards);
        }
    }
    //材料选择按钮
    public void OnBtnMaterialClick(GameObject objBtn)
    {
        // The two buttons act as tabs, with exactly one SpriteSelected shown. OnAdvancedBtnClick
        // reads the item button's SpriteSelected.
        if(objBtn == m_objBtnMateriaCard)
        {
            GameObject objSelectIcon = GuiMgr.GetSingel().GetPanelObj(m_objBtnMateriaCard, "SpriteSelected");
            if(objSelectIcon != null)
            {
                objSelectIcon.SetActive(true);
            }
            objSelectIcon = GuiMgr.GetSingel().GetPanelObj(m_objBtnMateriaDrug, "SpriteSelected");
            if(objSelectIcon != null)
            {
                objSelectIcon.SetActive(false);
            }
            // Choosing the card tab also opens the selection panel and rebuilds the list for the
            // card currently being advanced.
            if(m_objCardSelectPanel != null)
            {
                m_objCardSelectPanel.SetActive(true);
                AdvancedEntitySys advancedEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ADVANCED) as AdvancedEntitySys;

                if (advancedEntitySys != null)
                {
                    if (advancedEntitySys.itfAdvancedCard != null)
                    {
                        UpdataMateriaCardPanel(advancedEntitySys.itfAdvancedCard);
                    }
                }
            }
        }
        else
        {
            // Any object other than the card button is handled as the item button.
            GameObject objSelectIcon = GuiMgr.GetSingel().GetPanelObj(m_objBtnMateriaCard, "SpriteSelected");
            if(objSelectIcon != null)
            {
                objSelectIcon.SetActive(false);
            }
            objSelectIcon = GuiMgr.GetSingel().GetPanelObj(m_objBtnMateriaDrug, "SpriteSelected");
            if(objSelectIcon != null)
            {
                objSelectIcon.SetActive(true);
            }
        }
    }
    //正式卡的选择按钮
    int mSelectedNum = 0;
    public void OnCardsHeadBtnClick(GameObject objBtn)
    {
        // Toggles one list item's LabelSelected mark, up to as many items as the card material
        // needs.
        if (objBtn != null)
        {
            if (Global.GetMainPlayer() == null)
            {
                return;
            }
            AdvancedEntitySys advancedEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ADVANCED) as AdvancedEntitySys;
            if (advancedEntitySys == null)
            {
                return;
            }
            if (advancedEntitySys.itfAdvancedCard == null)
            {
                return;
            }
            GameObject objSelectIcon = GuiMgr.GetSingel().GetPanelObj(objBtn, "LabelSelected");
            if(objSelectIcon != null)
            {
                // The cap is parsed from the needed-count label. For example, with need 2 and two
                // items selected, clicking a third unselected item shows the message and stops.
                // Clicking an already selected item still clears it, because the check applies
                // only when the mark is off.
                int _num = int.Parse(GuiMgr.GetComponentOnParent<UILabel>(m_objBtnMateriaCard, "LabelNeedNum").text);
                if(mSelectedNum >= _num && !objSelectIcon.activeSelf)
                {
                    UIMessageBox.GetSingel().Show("目前最大只能选择" + _num + "张", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                    return;
                }
                objSelectIcon.SetActive(!objSelectIcon.activeSelf);
                // The counter follows the new state of the mark, so selecting and clearing stay
                // balanced.
                mSelectedNum = objSelectIcon.activeSelf ? mSelectedNum + 1 : mSelectedNum - 1;
            }
        }
    }

    public void OnCardSelectPanelClick()
    {
        // Only the counter is reset here. Reopening through OnBtnMaterialClick rebuilds the list,
        // which also removes the old item marks.
        if(m_objCardSelectPanel != null)
        {
            m_objCardSelectPanel.SetActive(false);
            mSelectedNum = 0;
        }
    }

    /// <summary>
    /// Chooses the default material mark, preferring duplicate cards. A missing label leaves its
    /// count at 0.
    /// </summary>
    public void OnMaterialCardCheckBoxActive()
    {
        //材料正式卡的拥有数量和需要数量
        int nHasNumCard = 0;
        int nNeedNumCard = 0;
        UILabel uilabelHasNum = GuiMgr.GetComponentOnParent<UILabel>(m_objBtnMateriaCard, "LabelHasNum");
        if(uilabelHasNum != null)
        {
            nHasNumCard = int.Parse(uilabelHasNum.text);
        }
        UILabel uilabelNeedNum = GuiMgr.GetComponentOnParent<UILabel>(m_objBtnMateriaCard, "LabelNeedNum");
        if(uilabelNeedNum != null)
        {
            nNeedNumCard = int.Parse(uilabelNeedNum.text);
        }
        //材料道具药的拥有数量和需要数量
        int nHasNumDrug = 0;
        int nNeedNumDrug = 0;
        UILabel uilabelHasNumItem = GuiMgr.GetComponentOnParent<UILabel>(m_objBtnMateriaDrug, "LabelHasNum");
        if(uilabelHasNumItem != null)
        {
            nHasNumDrug = int.Parse(uilabelHasNumItem.text);
        }
        UILabel uilabelNeedNumItem = GuiMgr.GetComponentOnParent<UILabel>(m_objBtnMateriaDrug, "LabelNeedNum");
        if(uilabelNeedNumItem != null)
        {
            nNeedNumDrug = int.Parse(uilabelNeedNumItem.text);
        }
        
        // When there are enough cards, the card mark is shown and the item mark hidden. Otherwise
        // the item mark is shown only if items suffice. For example, cards 1 of 2 and items 5 of 3
        // show the item mark. With both labels missing, 0 >= 0 picks cards.
        if(nHasNumCard >= nNeedNumCard)
        {
            m_uiCheckCard.gameObject.SetActive(true);
            if(m_uiCheckMaterialDrag.gameObject.activeSelf)
            {
                m_uiCheckMaterialDrag.gameObject.SetActive(false);
            }
        }
        else
        {
            m_uiCheckCard.gameObject.SetActive(false);
            if(nHasNumDrug >= nNeedNumDrug)
            {
                m_uiCheckMaterialDrag.gameObject.SetActive(true);
            }
            else
            {
                m_uiCheckMaterialDrag.gameObject.SetActive(false);
            }
        }
    }

        /// <summary>
        /// Mirrors OnMaterialCardCheckBoxActive but prefers the item. When there are enough items,
        /// the item mark is shown and the card mark hidden. Otherwise the card mark depends on
        /// whether enough cards are owned.
        /// </summary>
        public void OnMaterialDragCheckBoxActive()
    {
          //材料正式卡的拥有数量和需要数量
        int nHasNumCard = 0;
        int nNeedNumCard = 0;
        UILabel uilabelHasNum = GuiMgr.GetComponentOnParent<UILabel>(m_objBtnMateriaCard, "LabelHasNum");
        if(uilabelHasNum != null)
        {
            nHasNumCard = int.Parse(uilabelHasNum.text);
        }
        UILabel uilabelNeedNum = GuiMgr.GetComponentOnParent<UILabel>(m_objBtnMateriaCard, "LabelNeedNum");
        if(uilabelNeedNum != null)
        {
            nNeedNumCard = int.Parse(uilabelNeedNum.text);
        }
        //材料道具药的拥有数量和需要数量
        int nHasNumDrug = 0;
        int nNeedNumDrug = 0;
        UILabel uilabelHasNumItem = GuiMgr.GetComponentOnParent<UILabel>(m_objBtnMateriaDrug, "LabelHasNum");
        if(uilabelHasNumItem != null)
        {
            nHasNumDrug = int.Parse(uilabelHasNumItem.text);
        }
        UILabel uilabelNeedNumItem = GuiMgr.GetComponentOnParent<UILabel>(m_objBtnMateriaDrug, "LabelNeedNum");
        if(uilabelNeedNumItem != null)
        {
            nNeedNumDrug = int.Parse(uilabelNeedNumItem.text);
        }
        // Both check marks must have been found in InitPanel, because their gameObject is used
        // without a null check.
        if(nHasNumDrug >= nNeedNumDrug)
        {
            m_uiCheckMaterialDrag.gameObject.SetActive(true);
            if(m_uiCheckCard.gameObject.activeSelf)
            {
                m_uiCheckCard.gameObject.SetActive(false);
            }
        }
        else
        {
            m_uiCheckMaterialDrag.gameObject.SetActive(false);
            if(nHasNumCard >= nNeedNumCard)
            {
                m_uiCheckCard.gameObject.SetActive(true);
            }
            else
            {
                m_uiCheckMaterialDrag.gameObject.SetActive(false);
            }
        }
    }
    //进阶按钮
    public void OnAdvancedBtnClick()
    {
        bool bIsSelectCard = true; 
        GameObject objSelectIconCard = GuiMgr.GetSingel().GetPanelObj(m_objBtnMateriaDrug, "SpriteSelected");
        if(objSelectIconCard != null && objSelectIconCard.activeSelf)
        {
            bIsSelectCard = false;
        }
        //材料卡的拥有数量和需要数量
        UILabel uilabelHasNum = GuiMgr.GetComponentOnParent<UILabel>(m_objBtnMateriaCard, "LabelHasNum");
        if (uilabelHasNum == null)
        {
            return;
        }
        UILabel uilabelNeedNum = GuiMgr.GetComponentOnParent<UILabel>(m_objBtnMateriaCard, "LabelNeedNum");
        if(uilabelNeedNum == null)
        {
            return;
        }
        //材料药丸的拥有数量和需要数量
        UILabel uilabelHasNumItem = GuiMgr.GetComponentOnParent<UILabel>(m_objBtnMateriaDrug, "LabelHasNum");
        if (uilabelHasNumItem == null)
        {
            return;
        }
        UILabel uilabelNeedNumItem = GuiMgr.GetComponentOnParent<UILabel>(m_objBtnMateriaDrug, "LabelNeedNum");
        if(uilabelNeedNumItem == null)
        {
            return;
        }
        BagEntitySys bagEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if(bagEntitySys == null)
        {
            return;
        }
        AdvancedEntitySys advancedEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ADVANCED) as AdvancedEntitySys;
        if (advancedEntitySys == null)
        {
            return;
        }
        //遍历选择满足条件的正式卡，发送进阶消息
        advancedEntitySys.strMaterial = string.Empty;
        if (m_uiSelectScorllViewEx.ObjGrid != null)
        {
            // Pages are the children of the scroll view's grid, and items are the children of each
            // page's GridPage, matching how AddSelectScorllViewItem placed them.
            foreach (Transform page in m_uiSelectScorllViewEx.ObjGrid.transform)
            {
                GameObject objTempPages = GuiMgr.GetSingel().GetPanelObj(page.gameObject, "GridPage");
                if (objTempPages != null)
                {
                    foreach (Transform material in objTempPages.transform)
                    {
                        UILabel uilabelGUID = GuiMgr.GetComponentOnParent<UILabel>(material.gameObject, "LabelGUID");
                        // LabelSelected is fetched as a UISprite. Its active state is the
                        // selection flag that OnCardsHeadBtnClick toggles.
                        UISprite objSpriteSelected = GuiMgr.GetComponentOnParent<UISprite>(material.gameObject, "LabelSelected");
                        if (uilabelGUID != null && objSpriteSelected != null)
                        {
                            if (objSpriteSelected.gameObject.activeSelf)
                            {
                                if (advancedEntitySys.strMaterial == string.Empty)
                                {
                                    advancedEntitySys.strMaterial = advancedEntitySys.strMaterial + uilabelGUID.text;
                                }
                                else
                                {
                                    advancedEntitySys.strMaterial = advancedEntitySys.strMaterial + "," + uilabelGUID.text;
                                }
                            }
                        }
                    }
                }
            }
        }
        // If the card mark is active, at least one selected GUID is required, and an empty list
        // shows a message. If only the item mark is active, the request is sent with "0". If
        // neither mark is active, a message is shown and nothing is sent.
        if(m_uiCheckCard.gameObject.activeSelf || m_uiCheckMaterialDrag.gameObject.activeSelf)
        {
            //激活的是消耗卡
            if(m_uiCheckCard.gameObject.activeSelf)
            {
                if(advancedEntitySys.strMaterial.CompareTo(string.Empty) == 0)
                {
                    UIMessageBox.GetSingel().Show("@{569}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                else
                {
                    // The advanced card's GUID is stored in the system just before SendAdvanceMsg,
                    // together with the strMaterial built above.
                    advancedEntitySys.m_nAdvanceCardId = advancedEntitySys.itfAdvancedCard.itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID);
                    advancedEntitySys.SendAdvanceMsg();
                }
            }
            //激活的是消耗药丸
            else if(m_uiCheckMaterialDrag.gameObject.activeSelf)
            {
                // Replaces any GUIDs collected above, so item-based advancing never sends card
                // materials.
                advancedEntitySys.strMaterial = "0";
                advancedEntitySys.m_nAdvanceCardId = advancedEntitySys.itfAdvancedCard.itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID);
                advancedEntitySys.SendAdvanceMsg();
            }
        }
        else if(!m_uiCheckCard.gameObject.activeSelf && !m_uiCheckMaterialDrag.gameObject.activeSelf )
        {
            UIMessageBox.GetSingel().Show("@{605}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
        }
    }

    public void ShowAdvanceSuccessPanel()
    {
        // Hides the advance controls and the selection panel first, so only the success panel and
        // the two tweened items remain.
        CloseOrOpenAdvanceItem(false);
        m_objAdvanceSuccessPanel.SetActive(true);
        objItemOne = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "AdvanceItemOne");
        Hashtable itemonehparam = new Hashtable();
        // Both items move toward the same position at speed 0.5. iTween calls the method named in
        // "oncomplete" on the oncompletetarget object, so these strings must match MoveOneOver and
        // MoveTwoOver exactly.
        itemonehparam.Add("position", new Vector3(-0.9f, 0.6f, 0));
        itemonehparam.Add("oncompletetarget", this.gameObject);
        itemonehparam.Add("speed", 0.5f);
        itemonehparam.Add("oncomplete", "MoveOneOver");
        iTween.MoveTo(objItemOne, itemonehparam);
        objItemTwo = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "AdvanceItemTwo");
        Hashtable itemtwohparam = new Hashtable();
        itemtwohparam.Add("position", new Vector3(-0.9f, 0.6f, 0));
        itemtwohparam.Add("oncompletetarget", this.gameObject);
        itemtwohparam.Add("speed", 0.5f);
        itemtwohparam.Add("oncomplete", "MoveTwoOver");
        iTween.MoveTo(objItemTwo, itemtwohparam);
    }

    public void MoveOneOver()
    {
        // Each callback adds to the shared counter before destroying its object. Update clears
        // m_bOpenflag once both have run.
        m_nItemMoveNum ++;
        GameObject.Destroy(objItemOne);
    }

    public void MoveTwoOver()
    {
        m_nItemMoveNum ++;
        GameObject.Destroy(objItemTwo);
    }

    public void CloseOrOpenAdvanceItem(bool isOpen)
    {
        // All five objects must be found before anything changes. If any lookup fails, the method
        // returns with every object left as it was.
        GameObject objBtnAdvanced = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Image ButtonAdvanced");
        if(objBtnAdvanced == null)
        {
            return;
        }
        GameObject objBtnMainPage = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Image ButtonMainPage");
        if(objBtnMainPage == null)
        {
            return;
        }
        GameObject objUITabCheckBoxSource = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ButtonandCheckBoxItem");
        if(objUITabCheckBoxSource == null)
        {
            return;
        }
        GameObject objUITabCheckBox = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "SpriteandLabelItem");
        if(objUITabCheckBox == null)
        {
            return;
        }
        GameObject objMaterialCards = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "CardSelectPanel");
        if(objMaterialCards == null)
        {
            return;
        }
        // False hides the advance button, the main page button, both tab groups and the selection
        // panel, and true shows them all again.
        if(!isOpen)
        {
            objBtnAdvanced.SetActive(false);
            objBtnMainPage.SetActive(false);
            objUITabCheckBoxSource.SetActive(false);
            objUITabCheckBox.SetActive(false);
            objMaterialCards.SetActive(false);
        }
        else if(isOpen)
        {
            objBtnAdvanced.SetActive(true);
            objBtnMainPage.SetActive(true);
            objUITabCheckBoxSource.SetActive(true);
            objUITabCheckBoxSource.SetActive(true);
            objUITabCheckBox.SetActive(true);
            objMaterialCards.SetActive(true);
        }
    }

    public void OnCloseBtnClick()
    {
        if (Global.GetMainPlayer() != null)
        {
            AdvancedEntitySys advancedEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ADVANCED) as AdvancedEntitySys;
            if (advancedEntitySys == null)
            {
                return;
            }
            // Closing goes through the advanced system rather than hiding this object directly.
            // The main page button below does the same.
            advancedEntitySys.ShowAdvancedPanel(false, null, string.Empty);
        }
    }
    public void OnMainPageBtnClick()
    {
        if (Global.GetMainPlayer() != null)
        {
            AdvancedEntitySys advancedEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ADVANCED) as AdvancedEntitySys;
            if (advancedEntitySys == null)
            {
                return;
            }
            advancedEntitySys.ShowAdvancedPanel(false, null, string.Empty);
        }
    }

    public override void OnReConnection()
    {
        // Repeats the end of InitPanel after a reconnection. A null card makes UpdateCardInfo and
        // UpdateMaterialBtn return early, and the check-box handler then parses whatever the
        // labels already hold.
        AdvancedEntitySys advancedEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ADVANCED) as AdvancedEntitySys;
        if (advancedEntitySys != null)
        {
             UpdateCardInfo(advancedEntitySys.itfAdvancedCard);
             UpdateMaterialBtn(advancedEntitySys.itfAdvancedCard);
                    //默认选择消耗正式卡，Checkbox激活状态
                    OnMaterialCardCheckBoxActive();
        }
    }
}
