/*
 * Fills a manager screen from the main player's systems and slides it in and out. The screen shows
 * the team logo, lineup and tactic names and attack, command and defense values, energy and power
 * regeneration countdowns, counts of owned player cards by star level, and the current baby's
 * bonus percentages. Start runs the four refresh methods, caches the close button and subscribes
 * to the main player's manager-panel update event, which refreshes only the countdowns.
 * OnReConnection reruns the same four refreshes. ShowManagerPanel tweens the panel between y=550
 * and a height scaled by MainBgPanel, and destroys the panel's parent object once the slide-out
 * ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class ManagersPanel : BasePanel
{

    #region 成员变量

    /// <summary>
    /// Child named "CloseButton". It is found in Start and found again in ShowManagerPanel while
    /// still null, so that method also works when Start has not run yet.
    /// </summary>
    private GameObject m_objCloseBtn;

    #endregion


    #region 初始化界面

    public ManagersPanel()
    {

    }

    void Start()
    {
        // Inherited flag set before the refreshes. This class supplies OnReConnection below, which
        // repeats these same four refreshes.
        itfReConnitonOnSelf = true;

        // 个人信息
        RestManagerPersonalInfo();
        // 体力精力
        RestStatusInfo();
        // 球员
        RestCardsLvlInfo();
        // 宝宝
        RestCurrentUseBaby();

        m_objCloseBtn = GuiMgr.GetSingel().GetPanelObj(gameObject, "CloseButton");

        // Without a main player the subscription is skipped, so OnUpdateMgrPanel never fires for
        // this panel.
        if (Global.GetMainPlayer() != null)
        {
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_UPDATA_MGRPANEL, new tagEventData.CallBackFuntion(OnUpdateMgrPanel));
        }
    }

    /// <summary>
    /// Only the energy and power countdowns react to the event. The profile, card counts and baby
    /// bonuses keep the values from Start or from the last reconnection.
    /// </summary>
    void OnUpdateMgrPanel(tagBaseEvent baseEvent)
    {
        RestStatusInfo();
    }

    void OnDestroy()
    {
        if (Global.GetMainPlayer() != null)
        {
            // Passes a new delegate wrapping the same handler method as the one given in Start.
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_UPDATA_MGRPANEL, new tagEventData.CallBackFuntion(OnUpdateMgrPanel));
        }
    }

    // 开启将员管理面板
    public void ShowManagerPanel(bool bShow)
    {
        // Lazy lookup because this method can run before Start has cached the button.
        if (m_objCloseBtn == null)
        {
            m_objCloseBtn = GuiMgr.GetSingel().GetPanelObj(gameObject, "CloseButton");
        }

        if (bShow)
        {
            // This runs before the MainBgPanel check, so the role-panel hide has already happened
            // when the method returns early just below.
            GuiMgr.GetSingel().HidePanelOnRolePanel(true);

            MainBgPanel mainBgPanel = GuiMgr.GetComponentOnRoot<MainBgPanel>("MainBgPanel");
            if (mainBgPanel == null)
            {
                return;
            }

            // Target height comes from MainBgPanel's vertical scale. For example, sclY 1 gives
            // -92*1+70 = -22, and sclY 0.5 gives -46+70 = 24.
            float sclY = mainBgPanel.GetBothPanelScalY();
            float endY = (-92 * sclY) + 70;

            // Starts the slide from y=550, the same point the slide-out tween returns to.
            gameObject.transform.localPosition = new Vector3(0, 550, -20);

            // The button is hidden and its message name is cleared so a tap during the slide
            // cannot reach CloseSelfPanel. Both are restored in onFinished.
            m_objCloseBtn.SetActive(false);
            m_objCloseBtn.GetComponent<UIButtonMessage>().functionName = string.Empty;

            // Same lookup as mainBgPanel above. It is checked separately before hiding the role
            // button.
            MainBgPanel mainBgPanel1 = GuiMgr.GetComponentOnRoot<MainBgPanel>("MainBgPanel");

            if (mainBgPanel1 != null)
            {
                mainBgPanel1.ShowRoleBtn(false);
            }

            // Half-second ease-out slide from y=550 down to endY.
            TweenPosition tween = TweenPosition.Begin(gameObject, 0.5f, new Vector3(0, endY, -20));
            tween.method = UITweener.Method.EaseOut;
            // Only after arriving does the close button come back, wired by name to
            // CloseSelfPanel, which starts the slide-out.
            tween.onFinished = delegate
            {
                m_objCloseBtn.SetActive(true);

                m_objCloseBtn.GetComponent<UIButtonMessage>().functionName = "CloseSelfPanel";
            };
        }
        else
        {
            // Slide-out goes back to y=550 with ease-in.
            TweenPosition tween = TweenPosition.Begin(gameObject, 0.5f, new Vector3(0, 550, -20));
            // The message name is cleared at once, so further taps cannot start a second close
            // while the tween runs.
            m_objCloseBtn.GetComponent<UIButtonMessage>().functionName = string.Empty;

            tween.method = UITweener.Method.EaseIn;
            tween.onFinished = delegate
            {
                // If MainBgPanel is gone by the end of the tween, nothing is restored and the
                // panel object is not destroyed.
                MainBgPanel mainBgPanel = GuiMgr.GetComponentOnRoot<MainBgPanel>("MainBgPanel");

                if (mainBgPanel != null)
                { 
                    GuiMgr.GetSingel().HidePanelOnRolePanel(false);
                    mainBgPanel.ShowRoleBtn(true);

                    // Destroys the parent object, so the whole panel hierarchy goes, not just this
                    // component's object.
                    GuiMgr.GetSingel().DestoryPanelObj(transform.parent.gameObject);
                    
                }
            };
        }
    }

    #region 以下为将员管理界面数值的刷新

    // 个人信息
    private void RestManagerPersonalInfo()
    {
        // Each missing child or component ends the refresh early. Labels filled before that point
        // keep their new text, and the later ones keep their old text.
        GameObject objPersonInfo = GuiMgr.GetSingel().GetPanelObj(gameObject, "PersonInfo");
        if (objPersonInfo == null)
        {
            return;
        }

        GameObject objHeadInfo = GuiMgr.GetSingel().GetPanelObj(objPersonInfo, "HeadInfo");
        GameObject objLineup = GuiMgr.GetSingel().GetPanelObj(objPersonInfo, "Lineup");
        GameObject objTactical = GuiMgr.GetSingel().GetPanelObj(objPersonInfo, "Tactical");
        GameObject objAttack = GuiMgr.GetSingel().GetPanelObj(objPersonInfo, "Attack");
        GameObject objCommand = GuiMgr.GetSingel().GetPanelObj(objPersonInfo, "Command");
        GameObject objDefense = GuiMgr.GetSingel().GetPanelObj(objPersonInfo, "Defend");

        if (objHeadInfo == null || objLineup == null || objTactical == null || objAttack == null || objCommand == null || objDefense == null)
        {
            return;
        }

        // 头像
        UITexture myTexture = GuiMgr.GetComponentOnParent<UITexture>(objHeadInfo, "SpriteIcon");
        if (myTexture == null)
        {
            return;
        }
        // Team icon texture is set from the main player's LOGO string property.
        GuiMgr.SetTeamIconTexture(ref myTexture, Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.LOGO));

        // 阵型的控件
        UILabel labLineup = GuiMgr.GetComponentOnParent<UILabel>(objLineup, "LabelValue");
        if (labLineup == null)
        {
            return;
        }

        // 阵型加成的容器
        Dictionary<int, Property> dictLineUpProperty = DataManager.GetSingel().itfLineUpPropertyLoader.GetDictionary();

        // 玩家自己是否激活的容器
        TeamEntitySys teamEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAM) as TeamEntitySys;

        if (dictLineUpProperty == null || teamEntitySys == null)
        {
            return;
        }

        // Lineup config row is keyed by the team's current lineup id, and its NAME field becomes
        // the lineup label.
        Property proLineUpProperty = dictLineUpProperty[teamEntitySys.getLineUpId()];

        if (proLineUpProperty != null)
        {
            labLineup.text = proLineUpProperty.ToString((uint)eLineUpDataProperty.NAME);
        }

        // 战术的
        UILabel labTactice = GuiMgr.GetComponentOnParent<UILabel>(objTactical, "LabelValue");
        if (labTactice == null)
        {
            return;
        }

        Dictionary<int, Property> dictTactics = DataManager.GetSingel().itfTacticsPropertyLoader.GetDictionary();

        if (dictTactics == null)
        {
            return;
        }

        // The team's tactic is the card of its first tactics slot (0 when none is chosen).
        Property proTactics;
        dictTactics.TryGetValue(teamEntitySys.itfArryTacticsCard[0], out proTactics);

        // On a TryGetValue miss proTactics stays null and the tactic label keeps its previous
        // text.
        if (proTactics != null)
        {
            labTactice.text = proTactics.ToString((uint)eTacticsDataProperty.TacticsNAME);
        }

        // 进攻的
        UILabel labAttack = GuiMgr.GetComponentOnParent<UILabel>(objAttack, "LabelValue");
        if (labAttack == null)
        {
            return;
        }

        // 指挥的
        UILabel labCommand = GuiMgr.GetComponentOnParent<UILabel>(objCommand, "LabelValue");
        if (labCommand == null)
        {
            return;
        }

        // 防守的
        UILabel labDefense = GuiMgr.GetComponentOnParent<UILabel>(objDefense, "LabelValue");
        // All three value labels must exist before CountTeaamComplexVal, which takes them by ref
        // and writes the attack, command and defense values itself.
        if (labDefense == null)
        {
            return;
        }

        // 计算综合值
        Global.GetMainPlayer().CountTeaamComplexVal(ref labAttack, ref labCommand, ref labDefense);
    }

    // 阵营的刷新
    private void RestTeamLineupInfo()
    {
        // Follows the same lineup, first-tactic and complex-value steps as
        // RestManagerPersonalInfo. Its five labels are found by distinct names directly under the
        // panel root, and the lineup name goes into the number label.
        UILabel labNumber = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelNumberValue");
        UILabel labOperation = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelOperationValue");
        UILabel labAttack = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelAttackValue");
        UILabel labDefen = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelDefenseValue");
        UILabel labCommand = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelCommandValue");

        if (labNumber == null || labOperation == null || labAttack == null || labDefen == null || labCommand == null)
        {
            return;
        }

        // 阵型加成的容器
        Dictionary<int, Property> dictLineUpProperty = DataManager.GetSingel().itfLineUpPropertyLoader.GetDictionary();

        // 玩家自己是否激活的容器
        TeamEntitySys teamEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAM) as TeamEntitySys;

        if (dictLineUpProperty == null || teamEntitySys == null)
        {
            return;
        }

        Property proLineUpProperty = dictLineUpProperty[teamEntitySys.getLineUpId()];

        if (proLineUpProperty != null)
        {
            labNumber.text = proLineUpProperty.ToString((uint)eLineUpDataProperty.NAME);
        }

        Dictionary<int, Property> dictTacticsProperty = DataManager.GetSingel().itfTacticsPropertyLoader.GetDictionary();

        if (dictTacticsProperty == null)
        {
            return;
        }

        Property proTacticsProperty;
        // Reads the first tactics slot, as in RestManagerPersonalInfo.
        dictTacticsProperty.TryGetValue(teamEntitySys.itfArryTacticsCard[0], out proTacticsProperty);

        if (proTacticsProperty != null)
        {
            labOperation.text = proTacticsProperty.ToString((uint)eTacticsDataProperty.TacticsNAME);
        }

        Global.GetMainPlayer().CountTeaamComplexVal(ref labAttack, ref labCommand, ref labDefen);
    }

    // 拥有的球员的等级
    private void RestCardsLvlInfo()
    {
        // Parent node of the six star-group rows; each row holds a "LabelNumberValue" count label.
        GameObject objHasPlayer = GuiMgr.GetSingel().GetPanelObj(gameObject, "HasdPlayeies");
        if (objHasPlayer == null)
        {
            return;
        }

        GameObject objSixStar = GuiMgr.GetSingel().GetPanelObj(objHasPlayer, "SixStarPlayer");
        GameObject objFiveStar = GuiMgr.GetSingel().GetPanelObj(objHasPlayer, "FiveStarPlayer");
        GameObject objFourStar = GuiMgr.GetSingel().GetPanelObj(objHasPlayer, "FourStarPlayer");
        GameObject objThreeStar = GuiMgr.GetSingel().GetPanelObj(objHasPlayer, "ThreeStarPlayer");
        GameObject objTwoStar = GuiMgr.GetSingel().GetPanelObj(objHasPlayer, "TwoStarPlayer");
        GameObject objOneStar = GuiMgr.GetSingel().GetPanelObj(objHasPlayer, "OneStarPlayer");

        if (objSixStar == null || objFiveStar == null || objFourStar == null || objThreeStar == null || objTwoStar == null || objOneStar == null)
        {
            return;
        }

        UILabel labelSixStar = GuiMgr.GetComponentOnParent<UILabel>(objSixStar, "LabelNumberValue");
        UILabel labelOneStar = GuiMgr.GetComponentOnParent<UILabel>(objOneStar, "LabelNumberValue");
        UILabel labelTwoStar = GuiMgr.GetComponentOnParent<UILabel>(objTwoStar, "LabelNumberValue");
        UILabel labelThreeStar = GuiMgr.GetComponentOnParent<UILabel>(objThreeStar, "LabelNumberValue");
        UILabel labelFourStar = GuiMgr.GetComponentOnParent<UILabel>(objFourStar, "LabelNumberValue");
        UILabel labelFiveStar = GuiMgr.GetComponentOnParent<UILabel>(objFiveStar, "LabelNumberValue");

        if (labelSixStar == null || labelOneStar == null || labelTwoStar == null || labelThreeStar == null || labelFourStar == null || labelFiveStar == null)
        {
            return;
        }

        BagEntitySys tmpBagEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;

        if (tmpBagEntitySys == null)
        {
            return;
        }

        List<Cards> tmpListCards = tmpBagEntitySys.itfCardsMgr.itfListPlayerCrads;

        // With a null or empty card list no label is written, so the counts keep whatever text
        // they already had.
        if (tmpListCards != null && tmpListCards.Count > 0)
        {
            // 五星
            int iFiveCounts = 0;
            // 四星
            int iFourCounts = 0;

            // 三星
            int iThreeCounts = 0;
            // 二星
            int iTwoCounts = 0;
            // 一星
            int iOneCounts = 0;
            // 六星
            int iSixCounts = 0;


            foreach (Cards card in tmpListCards)
            {
                // A card with SPECIAL_STAR equal to 1 counts only as six-star and skips the
                // star-level switch. For example, a card with SPECIAL_STAR 1 and STAR_LEVEL 5 adds
                // to the six-star count, not the five-star one.
                int iQualityCounts = card.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.SPECIAL_STAR);

                if (iQualityCounts == 1)
                {
                    iSixCounts++;
                    continue;
                }

                int iCardLvlData = card.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.STAR_LEVEL);

                // Only star levels 1 to 5 are counted. Any other value falls to default and
                // appears in no label.
                switch (iCardLvlData)
                {
                    case 1:
                        iOneCounts++;

                        break;

                    case 2:
                        iTwoCounts++;
                        break;


                    case 3:
                        iThreeCounts++;

                        break;
                        
                    case 4:
                        iFourCounts++;

                        break;

                    case 5:
                        iFiveCounts++;

                        break;

                    default:

                        break;
                }
            }

            // Labels are written once, after the whole list is tallied.
            labelFiveStar.text = iFiveCounts.ToString();
            labelFourStar.text = iFourCounts.ToString();
            labelThreeStar.text = iThreeCounts.ToString();
            labelTwoStar.text = iTwoCounts.ToString();
            labelOneStar.text = iOneCounts.ToString();
            labelSixStar.text = iSixCounts.ToString();
        }
    }

    // 宝宝的
    private void RestCurrentUseBaby()
    {
        // Bonuses come from the baby system's m_arrayAdditions, indexed by
        // EBabyItemPropertyAddition values.
        BabyEntitySys tmpBabyEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BABY) as BabyEntitySys;

        if (tmpBabyEntitySys == null)
        {
            return;
        }

        // 经验 Exp
        GameObject objExpAddition = GuiMgr.GetSingel().GetPanelObj(gameObject, "ExpAddition");
        // 精力 精力
        GameObject objEnergyAddition = GuiMgr.GetSingel().GetPanelObj(gameObject, "EnergyAddition");
        // 体力 体力
        GameObject objPhysicalAddition = GuiMgr.GetSingel().GetPanelObj(gameObject, "PhysicalAddition");
        // 金币 金钱
        GameObject objGoldAddition = GuiMgr.GetSingel().GetPanelObj(gameObject, "GoldAddition");

        if (objExpAddition == null || objEnergyAddition == null || objPhysicalAddition == null || objGoldAddition == null)
        {
            return;
        }

        UILabel labExpValue = GuiMgr.GetComponentOnParent<UILabel>(objExpAddition, "LabelAdditionValue");
        UILabel labEnergyValue = GuiMgr.GetComponentOnParent<UILabel>(objEnergyAddition, "LabelAdditionValue");
        UILabel labPhysicalValue = GuiMgr.GetComponentOnParent<UILabel>(objPhysicalAddition, "LabelAdditionValue");
        UILabel labGoldValue = GuiMgr.GetComponentOnParent<UILabel>(objGoldAddition, "LabelAdditionValue");

        if (labExpValue == null || labEnergyValue == null || labPhysicalValue == null || labGoldValue == null)
        {
            return;
        }

        // 宝宝属性加成的容器
        float[] tmpFloatArray = tmpBabyEntitySys.m_arrayAdditions;

        // Each bonus is shown as "+" followed by the float and "%". For example, 12.5 becomes
        // "+12.5%", and 0 becomes "+0%".
        labPhysicalValue.text = "+" + tmpFloatArray[(int)EBabyItemPropertyAddition.EBIPA_PHYSICALADDITION].ToString() + "%";
        labEnergyValue.text = "+" + tmpFloatArray[(int)EBabyItemPropertyAddition.EBIPA_VITALITYADDITION].ToString() + "%";
        labExpValue.text = "+" + tmpFloatArray[(int)EBabyItemPropertyAddition.EBIPA_EXPADDITION].ToString() + "%";
        labGoldValue.text = "+" + tmpFloatArray[(int)EBabyItemPropertyAddition.EBIPA_GOLDADDITION].ToString() + "%";

    }

    // 体力精力 刷新
    private void RestStatusInfo()
    {
        GameObject objEnergyInfo = GuiMgr.GetSingel().GetPanelObj(gameObject, "EnergyInfo");

        GameObject objPhysicalInfo = GuiMgr.GetSingel().GetPanelObj(gameObject, "PhysicalInfo");

        if (objEnergyInfo == null || objPhysicalInfo == null)
        {
            return;
        }

        GameObject objNextEnergy = GuiMgr.GetSingel().GetPanelObj(objEnergyInfo, "Next");
        GameObject objNextPhysical = GuiMgr.GetSingel().GetPanelObj(objPhysicalInfo, "Next");

        if (objNextEnergy == null || objNextPhysical == null)
        {
            return;
        }

        // Seconds left to the next energy point. They become the "Next" countdown's length and are
        // truncated to whole seconds by the long cast.
        float fNextEnergy = Global.GetMainPlayer().itfEnergyTime;

        // The same itfDeathCountTime is passed to setTagsTime for all four countdowns, energy and
        // power alike.
        float fDeaConEnergy = Global.GetMainPlayer().itfDeathCountTime;

        int iCurEnergy = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.ENERGY);

        int iCurPhysical = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.POWER);

        int iMaxEnergy = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.ENERGY_MAX);

        int iMaxPhysical = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.POWER_MAX);

        // Seconds needed to regenerate one point. They are used only for the "All" countdowns'
        // full-refill totals.
        int iOneEnergySen = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.ENERGY_RTIME_NEXT_ONE);

        int iOnePhisSen = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.POWER_RTIME_NEXT_ONE);

        CountDownTool labNextEnergyValue = GuiMgr.GetComponentOnParent<CountDownTool>(objNextEnergy, "LabelValue");

        if (labNextEnergyValue == null)
        {
            return;
        }

        // The countdown is configured before it is enabled: length, no-unit display, zero
        // callback, then reSetInvoke off.
        labNextEnergyValue.m_fMaxSencends = (long)fNextEnergy;

        labNextEnergyValue.m_bNotShouldUnit = true;

        // When any of the four countdowns reaches zero, OnCountDownZeroUpdata writes "00:00:00"
        // into its label.
        labNextEnergyValue.onCountDownZero = OnCountDownZeroUpdata;

        labNextEnergyValue.reSetInvoke = false;

        labNextEnergyValue.enabled = true;

        labNextEnergyValue.setTagsTime((long)fDeaConEnergy);

        GameObject objAllEnergy = GuiMgr.GetSingel().GetPanelObj(objEnergyInfo, "All");

        GameObject objAllPysical = GuiMgr.GetSingel().GetPanelObj(objPhysicalInfo, "All");

        if (objNextEnergy == null || objNextPhysical == null)
        {
            return;
        }

        CountDownTool labAllEnergyValue = GuiMgr.GetComponentOnParent<CountDownTool>(objAllEnergy, "LabelValue");

        if (labAllEnergyValue == null)
        {
            return;
        }

        // Points still missing after the one in progress. Example: max 100, current 97, 360 s per
        // point, 120 s to the next point gives 2*360+120 = 840 s. At current 99 it is just the 120
        // s.
        int iCountMaxEne = iMaxEnergy - iCurEnergy - 1;

        // At full or over-full energy the count is -1 or lower, so the full-refill countdown is
        // set to 0.
        if (iCountMaxEne >= 0)
        {
            labAllEnergyValue.m_fMaxSencends = (long)(iCountMaxEne * iOneEnergySen + fNextEnergy);
        }
        else
        {
            labAllEnergyValue.m_fMaxSencends = 0;
        }

        labAllEnergyValue.m_bNotShouldUnit = true;

        labAllEnergyValue.onCountDownZero = OnCountDownZeroUpdata;

        labAllEnergyValue.reSetInvoke = false;

        labAllEnergyValue.enabled = true;

        labAllEnergyValue.setTagsTime((long)fDeaConEnergy);

        // Power uses its own time-to-next value but the same itfDeathCountTime as energy.
        float fNextPhysical = Global.GetMainPlayer().itfPowerTime;

        float fDeaConPhysical = Global.GetMainPlayer().itfDeathCountTime;

        CountDownTool labNextPysicalValue = GuiMgr.GetComponentOnParent<CountDownTool>(objNextPhysical, "LabelValue");

        if (labNextPysicalValue == null)
        {
            return;
        }

        labNextPysicalValue.m_fMaxSencends = (long)fNextPhysical;

        labNextPysicalValue.m_bNotShouldUnit = true;

        labNextPysicalValue.onCountDownZero = OnCountDownZeroUpdata;

        labNextPysicalValue.reSetInvoke = false;

        labNextPysicalValue.enabled = true;

        labNextPysicalValue.setTagsTime((long)fDeaConPhysical);

        CountDownTool labAllPhysicalValue = GuiMgr.GetComponentOnParent<CountDownTool>(objAllPysical, "LabelValue");

        if (labAllPhysicalValue == null)
        {
            return;
        }

        // Same full-refill rule as energy. For example, max 50, current 50 gives -1, so the length
        // is 0.
        int iCountMaxPhy = iMaxPhysical - iCurPhysical - 1;

        if (iCountMaxPhy >= 0)
        {
            // The expression repeats iCountMaxPhy: remaining whole points times seconds per point,
            // plus the time to the next point.
            labAllPhysicalValue.m_fMaxSencends = (long)((iMaxPhysical - iCurPhysical - 1) * iOnePhisSen + fNextPhysical);
        }
        else
        {
            labAllPhysicalValue.m_fMaxSencends = 0;
        }

        labAllPhysicalValue.m_bNotShouldUnit = true;

        labAllPhysicalValue.onCountDownZero = OnCountDownZeroUpdata;

        labAllPhysicalValue.reSetInvoke = false;

        labAllPhysicalValue.enabled = true;

        labAllPhysicalValue.setTagsTime((long)fDeaConPhysical);

    }

    // 倒计时为0时的回调函数
    public void OnCountDownZeroUpdata(GameObject obj)
    {
        // The argument is the countdown's own object. The text is written only when that object
        // carries a UILabel.
        if (obj.GetComponent<UILabel>() != null)
        {
            obj.GetComponent<UILabel>().text = "00:00:00";
        }
    }
    

    // 统计侧的
    private void RestStatisticalInfo()
    {


    }

    void Update()
    {

    }

    public void OnMianPageBtnClick(GameObject btn)
    {
        // Switches back: shows the MainAnchor panel and hides ManagersAnchor.
        GuiMgr.GetSingel().ShowPanelObj("MainAnchor", true);
        GuiMgr.GetSingel().ShowPanelObj("ManagersAnchor", false, true);
    }

    public void OnStatistical(GameObject btn)
    {
        // StatisticalPanel is looked up by name on each click, both here and in CloseStatistical,
        // and is only toggled active, not rebuilt.
        GameObject objStatistical = GuiMgr.GetSingel().GetPanelObj(gameObject, "StatisticalPanel");
        if (objStatistical == null)
        {
            return;
        }

        objStatistical.SetActive(true);
    }

    public void CloseStatistical(GameObject btn)
    {
        GameObject objStatistical = GuiMgr.GetSingel().GetPanelObj(gameObject, "StatisticalPanel");
        if (objStatistical == null)
        {
            return;
        }

        objStatistical.SetActive(false);
    }

    /// <summary>
    /// Reruns the four refreshes done in Start. The event subscription is not repeated.
    /// </summary>
    public override void OnReConnection()
    {
        RestManagerPersonalInfo();

        RestStatusInfo();

        RestCardsLvlInfo();

        RestCurrentUseBaby();
    }
    #endregion

    #endregion

    // 触摸的回调函数
    public void CloseSelfPanel(GameObject btn)
    {
        // Called through the close button's UIButtonMessage, whose function name is set to
        // "CloseSelfPanel" only after the slide-in finishes.
        ShowManagerPanel(false);
    }
}
