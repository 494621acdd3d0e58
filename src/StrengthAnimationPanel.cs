/*
 * Plays the result screen shown after a card is strengthened. Start hides the main background and
 * caches child widgets by name. ShowStrengthPanel then reads the main player's strengthen system
 * and builds the strengthened card and up to three material cards. It fills the level, experience
 * and before/after stat text for the card's type, then starts the animation. The animation is a
 * chain of UI tweens whose onFinished callbacks each start the next: the container drops, the
 * materials fly off, a particle burst and scale-up play, the card slides aside, then come the blue
 * back, an optional level-up title, the level bar, the type's stat panel and finally the continue
 * tip; OnTipBtnClick returns to the strengthen screen and clears the selected materials.
 */
using UnityEngine;

/// <summary>
/// Holds widget references found by Init and the small state the tween callbacks share: the card
/// type chosen in ShowStrengthPanel and a flag that is cleared once the strengthened card has
/// finished scaling.
/// </summary>
public class StrengthAnimationPanel : MonoBehaviour {

    #region 成员变量
    GameObject m_objStrengthMaterialPanel = null;
    GameObject m_objStrengthMaterialAndCardPanel = null;
    /// <summary>
    /// Three material slots found by the names StrengthItemTemp0 to 2; ShowStrengthPanel places
    /// material card i in slot i, and OnDownAnimationFinished tweens each slot that is active.
    /// </summary>
    GameObject m_objMaterialCard0 = null;
    GameObject m_objMaterialCard1 = null;
    GameObject m_objMaterialCard2 = null;
    /// <summary>
    /// Parent of the strengthened card's clone; the clone is found again by the name
    /// StrengthCardClone, and this holder is the object slid aside once scaling ends.
    /// </summary>
    GameObject m_objStrengCard = null;
    /// <summary>
    /// Replaced by GuiMgr.CreateParticle through a ref argument in the material callbacks; its
    /// active flag decides whether the burst and card scale still have to start.
    /// </summary>
    GameObject m_objStrengthCardParticle = null;//粒子
    GameObject m_objLeveUpTitle = null;
    GameObject m_objBlueBack = null;
    GameObject m_objLevelInofr = null;

    UILabel m_objNowLevelText = null;
    UILabel m_objNextLevel = null;

    GameObject m_objAttackInofr = null;
    GameObject m_objDefendInofr = null;
    GameObject m_objOrganizeInofr = null;

    #region 玩家属性
    UISlider uiPlayerExpLevel = null;
    UILabel uiLabelNowExpVal = null;
    UILabel uiLabelNextLevelExpVal = null;

    GameObject m_objPlayerProPanel = null;
    UILabel uiLabelBeforAttackVal = null;
    UILabel uiLabelNowAttackVal = null;

    UILabel uiLabelBeforDefendVal = null;
    UILabel uiLabelNowDefendVal = null;

    UILabel uiLabelBeforOrganizeVal = null;
    UILabel uiLabelNowOrganizeVal = null;

    GameObject m_objArrow1 = null;
    GameObject m_objArrow2 = null;
    GameObject m_objArrow3 = null;
    #endregion

    #region 宝宝属性
    GameObject m_objBabyProPanel = null;
    #endregion

    #region 装备属性
    GameObject m_objEquipProPanel = null;
    #endregion

    #region 喽啰属性
    GameObject m_objTeamIconProPanel = null;
    UILabel uiLabelIconBeforAttackVal = null;
    UILabel uiLabelIconNowAttackVal = null;

    UILabel uiLabelIconBeforDefendVal = null;
    UILabel uiLabelIconNowDefendVal = null;

    UILabel uiLabelIconBeforOrganizeVal = null;
    UILabel uiLabelIconNowOrganizeVal = null;
    #endregion

    GameObject m_objGoOnTip = null;
  
    
    /// <summary>
    /// Decoded from the strengthened card's base property 4 in ShowStrengthPanel and read again in
    /// OnLevelUpBarShowFinished to pick which stat panel slides in.
    /// </summary>
    eCardsType cardsType;
    
    /// <summary>
    /// Stays true until OnStrengthCardScaleFinished runs, so a material callback starts the
    /// scale-up only while the card has not finished scaling.
    /// </summary>
    bool bMaterialsMoveFinished = true;
    #endregion

    #region 成员方法
    /// <summary>
    /// Order matters: Init must cache the widget references before ShowStrengthPanel writes to the
    /// labels and starts tweens on them.
    /// </summary>
    void Start () {
        GuiMgr.GetSingel().ShowPanelObj("MainBgAnchor", false);
        Init();
        ShowStrengthPanel();
	}

    void Update() {

    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Init()
    {
        // Each lookup runs only while its field is still null, so calling Init again keeps
        // references already found.
        if (m_objStrengthMaterialAndCardPanel == null)
        {
            m_objStrengthMaterialAndCardPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "StrengthMaterialAndCardPanel");
        }

        if (m_objMaterialCard0 == null)
        {
            m_objMaterialCard0 = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "StrengthItemTemp0");
        }

        if (m_objMaterialCard1 == null)
        {
            m_objMaterialCard1 = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "StrengthItemTemp1");
        }

        if (m_objMaterialCard2 == null)
        {
            m_objMaterialCard2 = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "StrengthItemTemp2");
        }

        if (m_objStrengthCardParticle == null)
        {
            m_objStrengthCardParticle = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Particle");
        }

        if (m_objStrengCard == null)
        {
            m_objStrengCard = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "StrengthCard");
        }

        if (m_objLeveUpTitle == null)
        {
            m_objLeveUpTitle = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "SpriteLevelUp");
        }

        if (m_objBlueBack == null)
        {
            m_objBlueBack = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "SpriteMiddleBlueBack");
        }

        if (m_objGoOnTip == null)
        {
            m_objGoOnTip = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "LabelTipsClick");
        }

        if (m_objLevelInofr == null)
        {
            m_objLevelInofr = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "LevelInfor");
        }

        if (m_objNowLevelText == null)
        {
            m_objNowLevelText = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelLevelBeforeText");
        }

        if (m_objNextLevel == null)
        {
            m_objNextLevel = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelLevelNowText");
        }

        #region 玩家属性
        if (uiPlayerExpLevel == null)
        {
            uiPlayerExpLevel = GuiMgr.GetComponentOnParent<UISlider>(this.gameObject, "PlayerExpBar");
        }

        if (uiLabelNowExpVal == null)
        {
            uiLabelNowExpVal = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelNowExpVal");
        }


        if (uiLabelNextLevelExpVal == null)
        {
            uiLabelNextLevelExpVal = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelNextLevelExpVal");
        }

        if (m_objPlayerProPanel == null)
        {
            m_objPlayerProPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "PlayerProInfor");
        }

        if (uiLabelBeforAttackVal == null)
        {
            uiLabelBeforAttackVal = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelBeforeAttackText");
        }

        if (uiLabelNowAttackVal == null)
        {
            uiLabelNowAttackVal = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelNowAttackText");
        }

        if (uiLabelBeforDefendVal == null)
        {
            uiLabelBeforDefendVal = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelBeforeDefendText");
        }

        if (uiLabelNowDefendVal == null)
        {
            uiLabelNowDefendVal = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelNowDefendText");
        }

        if (uiLabelBeforOrganizeVal == null)
        {
            uiLabelBeforOrganizeVal = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelBeforeOrganizeText");
        }

        if (uiLabelNowOrganizeVal == null)
        {
            uiLabelNowOrganizeVal = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelNowOrganizeText");
        }
        #endregion

        #region 宝宝属性
        if (m_objBabyProPanel == null)
        {
            m_objBabyProPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "BabyProInfor");
        }

        #endregion

        #region 装备属性
        if (m_objEquipProPanel == null)
        {
            m_objEquipProPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "EquipProInfor");
        }
        #endregion

        #region 喽啰
        if (m_objTeamIconProPanel == null)
        {
            m_objTeamIconProPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "TeamIconProInfor");
        }

        if (uiLabelIconBeforAttackVal == null)
        {
            uiLabelIconBeforAttackVal = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelIconBeforeAttackText");
        }

        if (uiLabelIconNowAttackVal == null)
        {
            uiLabelIconNowAttackVal = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabeIconlNowAttackText");
        }

        if (uiLabelIconBeforDefendVal == null)
        {
            uiLabelIconBeforDefendVal = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelIconBeforeDefendText");
        }

        if (uiLabelIconNowDefendVal == null)
        {
            uiLabelIconNowDefendVal = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelIconNowDefendText");
        }

        if (uiLabelIconBeforOrganizeVal == null)
        {
            uiLabelIconBeforOrganizeVal = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelIconBeforeOrganizeText");
        }

        if (uiLabelIconNowOrganizeVal == null)
        {
            uiLabelIconNowOrganizeVal = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelIconNowOrganizeText");
        }
        #endregion

        #region 通用
        if (m_objArrow1 == null)
        {
            m_objArrow1 = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "SpriteArrow1");
        }

        if (m_objArrow2 == null)
        {
            m_objArrow2 = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "SpriteArrow2");
        }

        if (m_objArrow3 == null)
        {
            m_objArrow3 = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "SpriteArrow3");
        }

        if (m_objAttackInofr == null)
        {
            m_objAttackInofr = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "AttackInfor");
        }

        if (m_objDefendInofr == null)
        {
            m_objDefendInofr = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "DefendInfor");
        }

        if (m_objOrganizeInofr == null)
        {
            m_objOrganizeInofr = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "OrganizeInfor");
        } 
        #endregion
    
    }
    /// <summary>
    /// 显示进阶界面
    /// </summary>
    public void ShowStrengthPanel()
    {
        #region 先把进阶前的三张卡显示出来
        // Each missing piece of the main player's state returns before anything is built, so no
        // card appears and no animation starts.
        if (Global.GetMainPlayer() == null)
        {
            return;
        }

        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (bagSys == null)
        {
            return;
        }

        StrengthenEntitySys strengthenSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_STRENGTHEN) as StrengthenEntitySys;
        if (strengthenSys == null)
        {
            return;
        }

        
        if (strengthenSys.itfStrengthenCard == null)
        {
            return;
        }
        
    
        Cards strengthenCard = strengthenSys.itfStrengthenCard;
        // The strengthened card is shown at 0.75 scale; the name set below is how the material
        // callbacks find it again to scale it up to 1.
        GameObject objStrengthCard = GuiMgr.GetSingel().CreateCardEntity(strengthenSys.itfStrengthenCard);
        if (objStrengthCard == null)
        {
            return;
        }
        objStrengthCard.name = "StrengthCardClone";
        objStrengthCard.transform.parent = m_objStrengCard.transform;
        objStrengthCard.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        objStrengthCard.transform.localRotation = new Quaternion(0, 0, 0, 0);
        objStrengthCard.transform.localPosition = Vector3.zero;

        
        // Material card i goes into slot StrengthItemTemp plus i; the loop stops at the first
        // index with no slot, so extra selected cards are not shown. A card that cannot be created
        // returns from the whole method, so no stat text is filled and no animation starts.
        for (int i = 0; i < strengthenSys.itfSelectCards.Count; ++i)
        {
            GameObject objTemp = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "StrengthItemTemp" + i.ToString());
            if (objTemp == null)
            {
                break;
            }

            GameObject objMaterialCard = GuiMgr.GetSingel().CreateCardEntity(strengthenSys.itfSelectCards[i]);
            
            if (objMaterialCard == null)
            {
                return;
            }

            objMaterialCard.name = "MaterialCard";
            objMaterialCard.transform.parent = objTemp.transform;
            objMaterialCard.transform.localScale = new Vector3(0.64f, 0.64f, 1);
            objMaterialCard.transform.localRotation = new Quaternion(0, 0, 0, 0);
            objMaterialCard.transform.localPosition = Vector3.zero;
        }
        #endregion
        
        #region 显示进阶前和进阶后的属性变化
        // Base property 4 is narrowed to a byte before the enum cast. The result picks one of the
        // four branches below and, later, the stat panel. A value matching none of them leaves
        // only the level and raw exp text filled, while the sound and animation still run.
        cardsType = (eCardsType)(byte)(strengthenSys.itfStrengthenCard.itfBaseProperty.ToInt(4u));


        // Starts as the raw current exp from base property 2; each branch below may replace it and
        // then appends the required exp.
        uiLabelNowExpVal.text = strengthenCard.itfBaseProperty.ToString(2u);
        m_objNowLevelText.text = "LV." + strengthenCard.GetLevel().ToString();
        // Level text example: level 9 with max 10 shows LV.9 then LV.10; level 10 shows LV.Max.
        int nMaxLevelVal = strengthenCard.itfBaseProperty.ToInt(7u);
        if (strengthenCard.GetLevel() >= nMaxLevelVal)
        {
            m_objNextLevel.text = "LV.Max";
        }
        else
        {
            m_objNextLevel.text = "LV." + (strengthenCard.GetLevel() + 1).ToString();
        }

        
        // Saved so OnStrengthCardMoveFinished can compare it with m_nLastLevel and decide whether
        // the level-up title is shown.
        strengthenSys.m_nNowLevel = strengthenCard.GetLevel();
        if (strengthenSys.m_ListNowProperty == null)
        {
            strengthenSys.m_ListNowProperty = new System.Collections.Generic.List<tagCradsDataPropertEffectAddtion>();
        }

        if (cardsType == eCardsType.E_CARDS_PLAYER)
        {
            // Player cards pass data property 3 to the exp table lookup. At or above max level,
            // the current exp is set equal to the requirement so the bar reads full.
            uiLabelNextLevelExpVal.text = DataManager.GetSingel().itfCardsExpDataPropertyLoader.GetMinExp(eCardsType.E_CARDS_PLAYER, strengthenCard.GetLevel() + 1,strengthenCard.itfDataProperty.ToInt(3u)).ToString();
            if (strengthenCard.GetLevel() >= nMaxLevelVal)
            {
                uiLabelNowExpVal.text = uiLabelNextLevelExpVal.text;
            }
            
            // The slider is the ratio of the two label texts; for example, 150 of 300 gives 0.5,
            // and the label then reads 150/300.
            uiPlayerExpLevel.sliderValue = float.Parse(uiLabelNowExpVal.text) / float.Parse(uiLabelNextLevelExpVal.text);

            uiLabelNowExpVal.text = uiLabelNowExpVal.text + "/" + uiLabelNextLevelExpVal.text;
            // Before values come from the m_nLast fields kept on the strengthen system, prefixed
            // by localized names; after values are read live from the card and truncated to int.
            uiLabelBeforAttackVal.text = DataManager.GetLanguage(604) + " " + strengthenSys.m_nLastAttack.ToString();
            uiLabelBeforDefendVal.text = DataManager.GetLanguage(559) + " " + strengthenSys.m_nLastDefend.ToString();
            uiLabelBeforOrganizeVal.text = DataManager.GetLanguage(765) + " " + strengthenSys.m_nLastOrganize.ToString();

            uiLabelNowAttackVal.text = ((int)((PlayerCards)strengthenCard).GetAttackVal(ePlayerCardsSmallStations.NONE)).ToString();
            uiLabelNowDefendVal.text = ((int)((PlayerCards)strengthenCard).GetDefendVal(ePlayerCardsSmallStations.NONE)).ToString();
            uiLabelNowOrganizeVal.text = ((int)((PlayerCards)strengthenCard).GetOrganizationVal(ePlayerCardsSmallStations.NONE)).ToString();
        }
        else if (cardsType == eCardsType.E_CARDS_BABY)
        {
            // Unlike the player branch, the exp is clamped only when it already meets the
            // requirement and the level is at max.
            uiLabelNextLevelExpVal.text = DataManager.GetSingel().itfCardsExpDataPropertyLoader.GetMinExp(eCardsType.E_CARDS_BABY, strengthenCard.GetLevel() + 1, strengthenCard.itfDataProperty.ToInt(3u)).ToString();
            if (int.Parse(uiLabelNowExpVal.text) >= int.Parse(uiLabelNextLevelExpVal.text) && strengthenCard.GetLevel() >= nMaxLevelVal)
            {
                uiLabelNowExpVal.text = uiLabelNextLevelExpVal.text;
            }
            uiPlayerExpLevel.sliderValue = float.Parse(uiLabelNowExpVal.text) / float.Parse(uiLabelNextLevelExpVal.text);
            uiLabelNowExpVal.text = uiLabelNowExpVal.text + "/" + uiLabelNextLevelExpVal.text;

            ((BabyCards)strengthenSys.itfStrengthenCard).GetArryDataPropertVal(out strengthenSys.m_ListNowProperty);
          
            // Previous properties are appended as name:value pairs to one label's existing text,
            // with no separator between entries; the list filled just above supplies the new
            // values the same way.
            foreach (tagCradsDataPropertEffectAddtion tempPropertEffect in strengthenSys.m_ListLastProperty)
            {
                UILabel uiLabelBeforText = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelBeforeText");
                if (uiLabelBeforText != null)
                {
                    uiLabelBeforText.text = uiLabelBeforText.text + tempPropertEffect.strName + ":" + tempPropertEffect.fVal.ToString();
                }

            }

            foreach (tagCradsDataPropertEffectAddtion tempPropertEffect in strengthenSys.m_ListNowProperty)
            {
                UILabel uiLabelNowText = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelNowText");
                if (uiLabelNowText != null)
                {
                    uiLabelNowText.text = uiLabelNowText.text + tempPropertEffect.strName + ":" + tempPropertEffect.fVal.ToString();
                }
            }
        }
        else if (cardsType == eCardsType.E_CARDS_EQUIP)
        {
            // Equipment and team icon cards pass data property 4, not 3, to the exp lookup.
            uiLabelNextLevelExpVal.text = DataManager.GetSingel().itfCardsExpDataPropertyLoader.GetMinExp(eCardsType.E_CARDS_EQUIP, strengthenCard.GetLevel() + 1,strengthenCard.itfDataProperty.ToInt(4u)).ToString();
            if (int.Parse(uiLabelNowExpVal.text) >= int.Parse(uiLabelNextLevelExpVal.text) && strengthenCard.GetLevel() >= nMaxLevelVal)
            {
                uiLabelNowExpVal.text = uiLabelNextLevelExpVal.text;
            }
            uiPlayerExpLevel.sliderValue = float.Parse(uiLabelNowExpVal.text) / float.Parse(uiLabelNextLevelExpVal.text);
            uiLabelNowExpVal.text = uiLabelNowExpVal.text + "/" + uiLabelNextLevelExpVal.text;

            ((EquipCards)strengthenSys.itfStrengthenCard).GetArryDataPropertVal(out strengthenSys.m_ListNowProperty);

            // nTemp counts from 1 and rises even when a numbered label is missing, so the Nth
            // property always maps to LabelEquipBeforeTextN and SpriteEquipArrowN; for example,
            // three properties fill slots 1, 2 and 3.
            int nTemp = 1;
            foreach (tagCradsDataPropertEffectAddtion tempPropertEffect in strengthenSys.m_ListLastProperty)
            {
                UILabel uiLabelBeforText = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelEquipBeforeText" + nTemp.ToString());
                if (uiLabelBeforText != null)
                {
                    // Labels and arrows are switched on here, so slots beyond the property count
                    // stay as the scene left them.
                    uiLabelBeforText.gameObject.SetActive(true);
                    uiLabelBeforText.text = uiLabelBeforText.text + tempPropertEffect.strName + ":" + tempPropertEffect.fVal.ToString();

                    GameObject objArrow = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "SpriteEquipArrow" + nTemp.ToString());
                    if (objArrow != null)
                    {
                        objArrow.SetActive(true);
                    }
                }
                
                nTemp++;
            }

            // Same numbering for the new values; each index shares its arrow with the matching
            // before label.
            int nTemp2 = 1;
            foreach (tagCradsDataPropertEffectAddtion tempPropertEffect in strengthenSys.m_ListNowProperty)
            {
                UILabel uiLabelNowText = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelEquipNowText" + nTemp2.ToString());
                if (uiLabelNowText != null)
                {
                    uiLabelNowText.gameObject.SetActive(true);
                    uiLabelNowText.text = uiLabelNowText.text + tempPropertEffect.strName + ":" + tempPropertEffect.fVal.ToString();

                    GameObject objArrow = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "SpriteEquipArrow" + nTemp2.ToString());
                    if (objArrow != null)
                    {
                        objArrow.SetActive(true);
                    }
                }

                nTemp2++;
            }

           
        }
        else if (cardsType == eCardsType.E_CARDS_TEAMICON)
        {
            uiLabelNextLevelExpVal.text = DataManager.GetSingel().itfCardsExpDataPropertyLoader.GetMinExp(eCardsType.E_CARDS_TEAMICON, strengthenCard.GetLevel() + 1,strengthenCard.itfDataProperty.ToInt(4u)).ToString();
            if (int.Parse(uiLabelNowExpVal.text) >= int.Parse(uiLabelNextLevelExpVal.text) && strengthenCard.GetLevel() >= nMaxLevelVal)
            {
                uiLabelNowExpVal.text = uiLabelNextLevelExpVal.text;
            }
            uiPlayerExpLevel.sliderValue = float.Parse(uiLabelNowExpVal.text) / float.Parse(uiLabelNextLevelExpVal.text);
            uiLabelNowExpVal.text = uiLabelNowExpVal.text + "/" + uiLabelNextLevelExpVal.text;

            ((TeamIconCards)strengthenSys.itfStrengthenCard).GetArryDataPropertVal(out strengthenSys.m_ListNowProperty);

            // Same slot numbering as the equipment branch, using the LabelIconBeforeText,
            // LabelIconNowText and SpriteIconArrow names.
            int nTemp = 1;
            foreach (tagCradsDataPropertEffectAddtion tempPropertEffect in strengthenSys.m_ListLastProperty)
            {
                UILabel uiLabelBeforText = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelIconBeforeText" + nTemp.ToString());
                if (uiLabelBeforText != null)
                {
                    uiLabelBeforText.gameObject.SetActive(true);
                    uiLabelBeforText.text = uiLabelBeforText.text + tempPropertEffect.strName + ":" + tempPropertEffect.fVal.ToString();

                    GameObject objArrow = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "SpriteIconArrow" + nTemp.ToString());
                    if (objArrow != null)
                    {
                        objArrow.SetActive(true);
                    }
                    
                }

                nTemp++;
            }

            int nTemp2 = 1;
            foreach (tagCradsDataPropertEffectAddtion tempPropertEffect in strengthenSys.m_ListNowProperty)
            {
                UILabel uiLabelNowText = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelIconNowText" + nTemp2.ToString());
                if (uiLabelNowText != null)
                {
                    uiLabelNowText.gameObject.SetActive(true);
                    uiLabelNowText.text = uiLabelNowText.text + tempPropertEffect.strName + ":" + tempPropertEffect.fVal.ToString();

                    GameObject objArrow = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "SpriteIconArrow" + nTemp2.ToString());
                    if (objArrow != null)
                    {
                        objArrow.SetActive(true);
                    }
                }

                nTemp2++;
            }
        }


        AudioManager.GetSingel().PlaySound("010", false);
        #endregion
        // The animation starts only after all text is set.
        CardDownAnimation();

    }

    /// <summary>
    /// 卡片下降动画
    /// </summary>
    public void CardDownAnimation()
    {
        // Eases the container holding the card and materials to (0, -188, -10) over one second;
        // its finish hands control to OnDownAnimationFinished.
        TweenPosition tp = TweenPosition.Begin(m_objStrengthMaterialAndCardPanel, 1.0f, new Vector3(0, -188, -10));

        tp.method = UITweener.Method.EaseInOut;
        tp.onFinished = OnDownAnimationFinished;
    }

    /// <summary>
    /// 下降动画结束
    /// </summary>
    /// <param name="tween"></param>
    public void OnDownAnimationFinished(UITweener tween)
    {
        // Each active slot flies to (0, 360, 0) in 0.1 s with its own finish callback. The check
        // reads the slot's own flag, not whether a card was placed in it, so an empty but active
        // slot also tweens.
        if (m_objMaterialCard0.activeSelf)
        {
            TweenPosition tp = TweenPosition.Begin(m_objMaterialCard0, 0.1f, new Vector3(0, 360, 0));

            tp.method = UITweener.Method.EaseInOut;
            tp.onFinished = OnMaterialCard1MoveFinished;
        }


        if (m_objMaterialCard1.activeSelf)
        {
            TweenPosition tp = TweenPosition.Begin(m_objMaterialCard1, 0.1f, new Vector3(0, 360, 0));

            tp.method = UITweener.Method.EaseInOut;
            tp.onFinished = OnMaterialCard2MoveFinished;
        }

        
        if (m_objMaterialCard2.activeSelf)
        {
            TweenPosition tp = TweenPosition.Begin(m_objMaterialCard2, 0.1f, new Vector3(0, 360, 0));

            tp.method = UITweener.Method.EaseInOut;
            tp.onFinished = OnMaterialCard3MoveFinished;
        }
    } 

    /// <summary>
    /// 材料卡1移动结束
    /// </summary>
    /// <param name="tween"></param>
    public void OnMaterialCard1MoveFinished(UITweener tween)
    {
        // The slot is hidden whatever happens next.
        m_objMaterialCard0.SetActive(false);
        // Only the first material callback to find the particle inactive creates and enables it,
        // so the burst and card scale-up start once; later callbacks only hide their slot.
        if (!m_objStrengthCardParticle.activeSelf)
        {
            GuiMgr.CreateParticle(ref this.m_objStrengthCardParticle, "kapianyanhua");
            this.m_objStrengthCardParticle.SetActive(true);
            
            if (bMaterialsMoveFinished)
            {
                // If the clone is not found, the chain ends here and the continue tip is never
                // shown.
                GameObject objStengthCard = GuiMgr.GetSingel().GetPanelObj(m_objStrengCard, "StrengthCardClone");
                if (objStengthCard == null)
                {
                    return;
                }
                // Scales the clone from the 0.75 set in ShowStrengthPanel up to 1 over 0.6 s.
                TweenScale ts = TweenScale.Begin(objStengthCard, 0.6f, new Vector3(1, 1, 1));

                ts.onFinished=OnStrengthCardScaleFinished;
            }
        }
       

    }

    /// <summary>
    /// 材料卡2移动结束
    /// </summary>
    /// <param name="tween"></param>
    public void OnMaterialCard2MoveFinished(UITweener tween)
    {

        // Same steps as OnMaterialCard1MoveFinished, for the second slot.
        m_objMaterialCard1.SetActive(false);

        if (!m_objStrengthCardParticle.activeSelf)
        {
            GuiMgr.CreateParticle(ref this.m_objStrengthCardParticle, "kapianyanhua");
            this.m_objStrengthCardParticle.SetActive(true);
            
            if (bMaterialsMoveFinished)
            {
                GameObject objStengthCard = GuiMgr.GetSingel().GetPanelObj(m_objStrengCard, "StrengthCardClone");
                if (objStengthCard == null)
                {
                    return;
                }

                TweenScale ts = TweenScale.Begin(objStengthCard, 0.6f, new Vector3(1, 1, 1));

                ts.onFinished = OnStrengthCardScaleFinished;
            }
        }
    }

    /// <summary>
    /// 材料卡3移动结束
    /// </summary>
    /// <param name="tween"></param>
    public void OnMaterialCard3MoveFinished(UITweener tween)
    {
        // Same steps, for the third slot.
        m_objMaterialCard2.SetActive(false);
        
        if (!m_objStrengthCardParticle.activeSelf)
        {
            GuiMgr.CreateParticle(ref this.m_objStrengthCardParticle, "kapianyanhua");
            this.m_objStrengthCardParticle.SetActive(true);
            
            if (bMaterialsMoveFinished)
            {
                GameObject objStengthCard = GuiMgr.GetSingel().GetPanelObj(m_objStrengCard, "StrengthCardClone");
                if (objStengthCard == null)
                {
                    return;
                }

                TweenScale ts = TweenScale.Begin(objStengthCard, 0.6f, new Vector3(1, 1, 1));

                ts.onFinished = OnStrengthCardScaleFinished;
            }
        }

    }

    /// <summary>
    /// 主角卡移动结束
    /// </summary>
    /// <param name="tween"></param>
    private void OnStrengthCardScaleFinished(UITweener tween)
    {
        // Cleared so that any material callback running after this does not restart the scale.
        bMaterialsMoveFinished = false;

        // Moves the holder, and so the clone under it, to (-431, 175, 0) over one second.
        TweenPosition tp = TweenPosition.Begin(m_objStrengCard, 1.0f, new Vector3(-431,175, 0));

        tp.method = UITweener.Method.EaseInOut;
        tp.onFinished = OnStrengthCardMoveFinished;
    }

    private void OnStrengthCardMoveFinished(UITweener tween)
    {
        // The blue back tween starts before the system check, so if the system is missing it still
        // plays, but with no callback, and the chain stops.
        TweenPosition tp = TweenPosition.Begin(m_objBlueBack, 0.3f, new Vector3(76, -17, 0));

        tp.method = UITweener.Method.EaseOut;
        StrengthenEntitySys strengthenSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_STRENGTHEN) as StrengthenEntitySys;
        if (strengthenSys == null)
        {
            return;
        }

        // For example, last level 5 and now level 6 go through the level-up title; equal levels
        // skip straight to the level bar.
        if (strengthenSys.m_nLastLevel < strengthenSys.m_nNowLevel)
        {
            tp.onFinished = OnMiddleBlueBackMoveFinished;
        }
        else
        {
            tp.onFinished = OnLevelUpTitleShowFinished;
        }

    }

    /// <summary>
    /// 中间蓝色背景移动结束
    /// </summary>
    /// <param name="tween"></param>
    private void OnMiddleBlueBackMoveFinished(UITweener tween)
    {
        
        // Slides the level-up title to (37, 182, 0); the level bar follows.
        TweenPosition tp = TweenPosition.Begin(m_objLeveUpTitle, 0.3f, new Vector3(37, 182, 0));

        tp.method = UITweener.Method.EaseOut;
        tp.onFinished = OnLevelUpTitleShowFinished;
    }

    /// <summary>
    /// 升级文字提示显示完毕
    /// </summary>
    /// <param name="tween"></param>
    private void OnLevelUpTitleShowFinished(UITweener tween)
    {
        // Level info moves to its local origin with the default easing.
        TweenPosition tp = TweenPosition.Begin(m_objLevelInofr, 0.3f, new Vector3(0, 0, 0));

        tp.onFinished = OnLevelUpBarShowFinished;
    }
    
    private void OnLevelUpBarShowFinished(UITweener tween)
    {
        // cardsType from ShowStrengthPanel picks the stat panel; each panel slides to (600, 0, 0)
        // and ends in OnOrganizeShowFinished. A type matching no branch starts no tween, so the
        // continue tip never appears.
        if (cardsType == eCardsType.E_CARDS_PLAYER)
        {
            UILabel uiLabelBeforText = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelBeforeText");
            UILabel uLabelNowText = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelNowText");
            if (uiLabelBeforText != null && uLabelNowText != null)
            {
                // When either the before or the now text is empty, the arrow named SpriteArrow2
                // under the baby panel is hidden; the baby branch checks the same labels and
                // arrow.
                if (uiLabelBeforText.text == string.Empty || uLabelNowText.text == string.Empty)
                {
                    GameObject objArrow2 = GuiMgr.GetSingel().GetPanelObj(m_objBabyProPanel, "SpriteArrow2");
                    if (objArrow2 != null)
                    {
                        objArrow2.SetActive(false);
                    }
                }
            }

            TweenPosition tp = TweenPosition.Begin(m_objPlayerProPanel, 0.3f, new Vector3(600, 0, 0));

            tp.method = UITweener.Method.EaseInOut;
            tp.onFinished = OnOrganizeShowFinished;
        }
        else if (cardsType == eCardsType.E_CARDS_BABY)
        {
            UILabel uiLabelBeforText = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelBeforeText");
            UILabel uLabelNowText = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelNowText");
            if (uiLabelBeforText != null && uLabelNowText != null)
            {
                if (uiLabelBeforText.text == string.Empty || uLabelNowText.text == string.Empty)
                {
                    GameObject objArrow2 = GuiMgr.GetSingel().GetPanelObj(m_objBabyProPanel, "SpriteArrow2");
                    if (objArrow2 != null)
                    {
                        objArrow2.SetActive(false);
                    }
                }
            }

            TweenPosition tp = TweenPosition.Begin(m_objBabyProPanel, 0.3f, new Vector3(600, 0, 0));

            tp.method = UITweener.Method.EaseInOut;
            tp.onFinished = OnOrganizeShowFinished;
        }
        else if (cardsType == eCardsType.E_CARDS_EQUIP)
        {
            // The equipment and team icon panels slide in without the empty-text check.
            TweenPosition tp = TweenPosition.Begin(m_objEquipProPanel, 0.3f, new Vector3(600, 0, 0));

            tp.method = UITweener.Method.EaseInOut;
            tp.onFinished = OnOrganizeShowFinished;
        }
        else if (cardsType == eCardsType.E_CARDS_TEAMICON)
        {
            TweenPosition tp = TweenPosition.Begin(m_objTeamIconProPanel, 0.3f, new Vector3(600, 0, 0));

            tp.method = UITweener.Method.EaseInOut;
            tp.onFinished = OnOrganizeShowFinished;
        }
    }

    
    private void OnAttackShowFinished(UITweener tween)
    {
        // The defend row slides to (0, -48, 0) and then hands off to OnDefendShowFinished, which
        // slides the organize row to (0, -92, 0) and ends in OnOrganizeShowFinished.
        TweenPosition tp = TweenPosition.Begin(m_objDefendInofr, 0.3f, new Vector3(0, -48, 0));

        tp.onFinished = OnDefendShowFinished;
    }
   
    private void OnDefendShowFinished(UITweener tween)
    {
        TweenPosition tp = TweenPosition.Begin(m_objOrganizeInofr, 0.3f, new Vector3(0, -92, 0));

        tp.onFinished = OnOrganizeShowFinished;
    }

    /// <summary>
    /// 统御力提升界面显示完毕
    /// </summary>
    /// <param name="tween"></param>
    public void OnOrganizeShowFinished(UITweener tween)
    {
        // Final step of each chain that completes: the click-to-continue tip appears, and
        // OnTipBtnClick is what leaves the screen.
        m_objGoOnTip.SetActive(true);
        

    }

    /// <summary>
    /// 点击继续提示按钮
    /// </summary>
    /// <param name="objBtn"></param>
    public void OnTipBtnClick(GameObject objBtn)
    {
        // Panels are switched before the system lookup, so the screen closes even when the
        // strengthen system is missing.
        GuiMgr.GetSingel().ShowPanelObj("MainBgAnchor", true);
        GuiMgr.GetSingel().ShowPanelObj("StrengthAnimationAnchor", false,true);
        GuiMgr.GetSingel().ShowPanelObj("StrengthenAnchor", true);
        
        StrengthenEntitySys strengthenSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_STRENGTHEN) as StrengthenEntitySys;
        if (strengthenSys == null)
        {
            return;
        }
        // The strengthen panel refreshes its material and buy state only if it is found on the
        // root.
        StrengthPanel strengthenPanel = GuiMgr.GetComponentOnRoot<StrengthPanel>("StrengthenPanel");
        if (strengthenPanel != null)
        {
            eCardsType cardType = (eCardsType)(byte)(strengthenSys.itfStrengthenCard.itfBaseProperty.ToInt(4u));
            strengthenPanel.CheckMaterialAndBuyPanel();
        }


        // Selected materials are cleared last, so the next strengthen starts with none.
        strengthenSys.itfSelectCards.Clear();
    }

    #endregion
}
