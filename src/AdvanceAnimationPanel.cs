/*
 * Plays the result screen shown after a card advances. Start hides the main background when a main
 * player exists, caches the panel's child objects in InitPanel, and then calls ShowAnimation.
 * ShowAnimation builds a before clone and an after clone from the advanced system's card, fills in
 * the skill area, and starts the first tween. Each tween's onFinished handler starts the next
 * step, so the order is fixed by these handlers. The chain ends by showing the click tip.
 * OnTipBtnClick then restores the main background, clears the advance data and reopens the earlier
 * panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdvanceAnimationPanel : MonoBehaviour
{

    // 进阶之前的卡片
    GameObject m_objBeforeAdvCardPanel = null;
    GameObject m_objBeforeAdvCardPanelText = null;
    // 进阶之后的卡片
    GameObject m_objAfterAdvCardPanel = null;
    GameObject m_objAfterAdvCardPanelText = null;

    /// <summary>
    /// Title bar that slides to the origin once the before card's text has faded in.
    /// </summary>
    GameObject m_objBuleBarPanel = null;
    GameObject m_objArrow = null;
    GameObject m_objProTip = null;
    GameObject m_objLevelTip = null;

    // 装备封印
    GameObject m_objLock = null;
    GameObject m_objLockUp = null;
    GameObject m_objLockBootom = null;

    GameObject m_objDark = null;

    /// <summary>
    /// 点击提示
    /// </summary>
    GameObject m_objTipBtn = null;


    /// <summary>
    /// Kept as a field because OnBeforAdvFirstMoveFinished scales it later. The after clone never
    /// needs later access, so it stays a local.
    /// </summary>
    GameObject objPlayerClone;
    GameObject m_objLight = null;

    // Use this for initialization
    void Start()
    {
        // Only the hiding depends on the main player here. OnTipBtnClick undoes it with the same
        // check.
        if (Global.GetMainPlayer() != null)
        {
            GuiMgr.GetSingel().ShowPanelObj("MainBgAnchor", false);
        }
        // InitPanel must run first, because ShowAnimation and every tween callback use the cached
        // fields.
        InitPanel();
        ShowAnimation();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Each lookup runs only while its field is still null, so a repeat call leaves assigned
    /// objects alone.
    /// </summary>
    void InitPanel()
    {
        // 获取动画面板
        if (m_objBeforeAdvCardPanel == null)
        {
            m_objBeforeAdvCardPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "AdvanceBeforePlayer");
        }
        if (m_objAfterAdvCardPanel == null)
        {
            m_objAfterAdvCardPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "AdvanceOverPlayer");
        }
        if (m_objBuleBarPanel == null)
        {
            m_objBuleBarPanel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "objTitle");
        }
        if (m_objArrow == null)
        {
            m_objArrow = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "SpriteArrow");
        }
        if (m_objBeforeAdvCardPanelText == null)
        {
            m_objBeforeAdvCardPanelText = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "BeforAdvTextArea");
        }
        if (m_objAfterAdvCardPanelText == null)
        {
            m_objAfterAdvCardPanelText = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "AfterAdvTextArea");
        }
        if (m_objLock == null)
        {
            m_objLock = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Lock");
        }
        if (m_objLockUp == null)
        {
            m_objLockUp = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "SpriteLockUp");
        }
        if (m_objLockBootom == null)
        {
            m_objLockBootom = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "SpriteLockBootom");
        }
        if (m_objDark == null)
        {
            m_objDark = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "SpriteDark");
        }

        if (m_objProTip == null)
        {
            m_objProTip = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "LabelProTip");
        }
        if (m_objLevelTip == null)
        {
            m_objLevelTip = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "LabelLevelTip");
        }

        if (m_objTipBtn == null)
        {
            m_objTipBtn = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "LabelTipsClick");
        }
        if (m_objLight == null)
        {
            m_objLight = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Light");
        }
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    void ShowAnimation()
    {
        // The sound plays before any check, so it is heard even when one of the returns below
        // stops the animation.
        AudioManager.GetSingel().PlaySound("001", false);

        // Every early return here leaves the tween chain unstarted, so m_objTipBtn is never
        // activated and the screen cannot be dismissed through it.
        if (Global.GetMainPlayer() == null)
        {
            return;
        }

        // 动画事件处理
        BagEntitySys BagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (BagSys == null)
        {
            return;
        }

        AdvancedEntitySys AdvSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ADVANCED) as AdvancedEntitySys;
        if (AdvSys == null)
        {
            return;
        }

        // 进阶的卡片
        if (AdvSys.itfAdvancedCard == null)
        {
            return;
        }

        // before animation        
        objPlayerClone = GuiMgr.GetSingel().CreateCardEntity(AdvSys.itfAdvancedCard);
        if (objPlayerClone == null)
        {
            return;
        }

        // The before clone starts at scale 0.75 and grows to 1.0 during the second move, so it
        // ends at the after clone's size.
        objPlayerClone.name = "BeforAdvCardClone";
        objPlayerClone.transform.parent = m_objBeforeAdvCardPanel.transform;
        objPlayerClone.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
        objPlayerClone.transform.localRotation = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);
        objPlayerClone.transform.localPosition = Vector3.zero;


        // After Animation
        GameObject objPlayerClone2 = GuiMgr.GetSingel().CreateCardEntity(AdvSys.itfAdvancedCard);
        if (objPlayerClone2 == null)
        {
            return;
        }

        objPlayerClone2.name = "AfterAdvCardClone";
        objPlayerClone2.transform.parent = m_objAfterAdvCardPanel.transform;
        objPlayerClone2.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        objPlayerClone2.transform.localRotation = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);
        objPlayerClone2.transform.localPosition = Vector3.zero;

        // 进阶后自动学习的技能
        UILabel pLabelSkillName = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelSkillName");
        UILabel pLabelSkillText = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelSkillText");
        UITexture pSpriteSkillIcon = GuiMgr.GetComponentOnParent<UITexture>(this.gameObject, "SpriteSkill");
        UILabel pLabelNoSkill = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelNoSkill");
        GameObject pSkillWidget = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "SkillWidget");

        // 进阶前和进阶后的技能信息
        if (AdvSys.m_nSkillId != -1)
        {

            Property pSkillConfigPropert = DataManager.GetSingel().itfSkillPropertLoader.GetProperty(AdvSys.m_nSkillId);

            if (pLabelSkillName != null && pLabelSkillText != null && pSpriteSkillIcon != null)
            {
                // 技能名称
                pLabelSkillName.text = pSkillConfigPropert.ToString(2);

                SkillEntitySys pSkillSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_SKILL) as SkillEntitySys;
                // Returning here also skips the tween start at the end of this method, so the
                // animation never begins.
                if (pSkillSys == null)
                {
                    return;
                }

                // 技能描述
                List<tagSkill> pLink;
                // Skills are listed under the card's base property column 0. The description comes
                // from the entry whose id matches; if several match, the last one wins, and if
                // none match the label keeps its current text.
                pSkillSys.GetSkillList(AdvSys.itfAdvancedCard.itfBaseProperty.ToString(0), out pLink);
                foreach (tagSkill tagTempSkill in pLink)
                {
                    if (tagTempSkill.nSkillId.CompareTo(AdvSys.m_nSkillId) == 0)
                    {
                        pLabelSkillText.text = tagTempSkill.GetSkillInfo();
                    }
                }

                GuiMgr.SetSkillTexture(ref pSpriteSkillIcon, pSkillConfigPropert.ToString(1));
            }
        }
        else
        {
            if (pLabelNoSkill != null)
            {
                pLabelNoSkill.gameObject.SetActive(true);
                pLabelNoSkill.text = DataManager.GetLanguage(711);                
            }

            if (pSkillWidget != null)
            {
                pSkillWidget.SetActive(false);
            }
        }


        // 动画
        TweenPosition pPosBeforeAdv = TweenPosition.Begin(m_objBeforeAdvCardPanel, 0.8f, new Vector3(361, 87, 0));
        pPosBeforeAdv.method = UITweener.Method.EaseInOut;
        pPosBeforeAdv.onFinished = OnBeforAdvFirstMoveFinished;

    }

    void OnBeforAdvFirstMoveFinished(UITweener tween)
    {

        // The scale tween and the return move both last 0.8 s, so the card grows from 0.75 to 1.0
        // while it slides back.
        TweenScale.Begin(objPlayerClone, 0.8f, new Vector3(1.0f, 1.0f, 1.0f));

        TweenPosition pPosBeforeAdv = TweenPosition.Begin(m_objBeforeAdvCardPanel, 0.8f, new Vector3(0, 0, 0));
        pPosBeforeAdv.method = UITweener.Method.EaseInOut;
        pPosBeforeAdv.onFinished = OnBeforAdvSecondMoveFinished;
    }
    void OnBeforAdvSecondMoveFinished(UITweener tween)
    {
        // Fades the before card's text to full opacity; the title bar is started only after this
        // fade finishes.
        TweenAlpha pAlphaShowText = TweenAlpha.Begin(m_objBeforeAdvCardPanelText, 0.5f, 1.0f);
        pAlphaShowText.onFinished = OnBeforAdvTextShowMoveFinished;
    }
    void OnBeforAdvTextShowMoveFinished(UITweener tween)
    {
        // 蓝色bar    
        TweenPosition pPosMoveIn = TweenPosition.Begin(m_objBuleBarPanel, 0.3f, new Vector3(0, 0, 0));
        pPosMoveIn.method = UITweener.Method.EaseInOut;
        pPosMoveIn.onFinished = OnBlueBarMoveFinished;

    }

    void OnBlueBarMoveFinished(UITweener tween)
    {
        TweenPosition pPosMoveIn = TweenPosition.Begin(m_objProTip, 0.3f, new Vector3(314, -164, 0));
        pPosMoveIn.method = UITweener.Method.EaseInOut;
        pPosMoveIn.onFinished = OnProTipMoveFinished;
    }
    void OnProTipMoveFinished(UITweener tween)
    {
        TweenPosition pPosMoveIn = TweenPosition.Begin(m_objLevelTip, 0.3f, new Vector3(314, -194, 0));
        pPosMoveIn.method = UITweener.Method.EaseInOut;
        pPosMoveIn.onFinished = OnLevelTipMoveFinished;

        // The arrow appears at the same moment the level tip starts moving, not after that move
        // ends.
        m_objArrow.SetActive(true);

    }

    void OnLevelTipMoveFinished(UITweener tween)
    {
        // Slides the after card panel to x = 725, beside the before card, which has returned to
        // the origin.
        TweenPosition pPosAfterAdv = TweenPosition.Begin(m_objAfterAdvCardPanel, 0.3f, new Vector3(725, 0, 0));
        pPosAfterAdv.method = UITweener.Method.EaseInOut;
        pPosAfterAdv.onFinished = OnAfterAdvCardMoveFinished;
    }

    void OnAfterAdvCardMoveFinished(UITweener tween)
    {
        // 特效增加
        GuiMgr.CreateParticle(ref m_objLight, "edgelighteffects");
        m_objLight.SetActive(true);

        // The fade starts before the system check. If AdvSys is null, no onFinished handler is
        // set, so the tip button never shows.
        TweenAlpha pAlphaShowText = TweenAlpha.Begin(m_objAfterAdvCardPanelText, 0.3f, 1.0f);

        AdvancedEntitySys AdvSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ADVANCED) as AdvancedEntitySys;
        if (AdvSys == null)
        {
            return;
        }

        // 进阶后是否自动学习技能，存在自动学习技能的话则和装备封印一块放动画
        if (AdvSys.m_nSkillId != -1)
        {
            pAlphaShowText.onFinished = OnAfterAdvCardTextShowFinished;
        }
        else 
        {
            pAlphaShowText.onFinished = OnDarkNotShowFinished;
        }
    }

    void OnAfterAdvCardTextShowFinished(UITweener tween)
    {
        // The seal bounces to (3, 0) before its halves fade.
        TweenPosition pPosMove = TweenPosition.Begin(m_objLock, 0.3f, new Vector3(3, 0, 0));
        pPosMove.method = UITweener.Method.BounceIn;
        pPosMove.onFinished = OnLockMoveFinished;
    }
    void OnLockMoveFinished(UITweener tween)
    {
        // The upper half fades out first, then the lower half, then the dark overlay, each over
        // 0.5 s.
        TweenAlpha pAlphaLockUpDisapper = TweenAlpha.Begin(m_objLockUp, 0.5f, 0.0f);
        pAlphaLockUpDisapper.onFinished = OnLockUpNotShowFinished;
    }
    void OnLockUpNotShowFinished(UITweener tween)
    {
        TweenAlpha pAlphaLockBootomDisapper = TweenAlpha.Begin(m_objLockBootom, 0.5f, 0.0f);
        pAlphaLockBootomDisapper.onFinished = OnLockBootomNotShowFinished;
    }
    void OnLockBootomNotShowFinished(UITweener tween)
    {
        TweenAlpha pAlphaLockBootomDisapper = TweenAlpha.Begin(m_objDark, 0.5f, 0.0f);
        pAlphaLockBootomDisapper.onFinished = OnDarkNotShowFinished;

    }

    /// <summary>
    /// Both branches end here. The tip becomes visible only after all earlier steps are done.
    /// </summary>
    void OnDarkNotShowFinished(UITweener tween)
    {
        m_objTipBtn.SetActive(true);
    }

    /// <summary>
    /// 点击屏幕
    /// </summary>
    void OnTipBtnClick()
    {
        // Restores the main background that Start hid.
        if (Global.GetMainPlayer() != null)
        {
            GuiMgr.GetSingel().ShowPanelObj("MainBgAnchor", true);
        }

        AdvancedEntitySys AdvSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ADVANCED) as AdvancedEntitySys;
        if (AdvSys == null)
        {
            return;
        }

        // Falls back to BagAnchor when the system recorded no earlier panel name, whether null or
        // empty.
        string szOpenedPanelName = "BagAnchor";
        if (!string.IsNullOrEmpty(AdvSys.itfStrOpenedPanelName))
        {
            szOpenedPanelName = AdvSys.itfStrOpenedPanelName;
        }

        // 将进阶资料清除                        
        AdvSys.CleanData();

        // 从进阶界面返回显示之前打开的界面
        GuiMgr.GetSingel().ShowPanelObj("AdvanceAnimationAnchor", false, true);
        GuiMgr.GetSingel().ShowPanelObj(szOpenedPanelName, true);
    }

}
