/*
 * Shows the player's baby bonus percentages and a grid of baby card slots, and lets the player
 * fill, view or replace the card in each slot. Start shrinks the panel almost to nothing and waits
 * for a global event, whose handler starts the Initialization coroutine on GameMainObj. That
 * coroutine looks up the widgets and the baby system, runs RefreshPanel and registers two
 * callbacks on the baby system. It then restores the panel's scale. Slot clicks open either the
 * virtual bag or the big card view, and their selection callback passes the chosen card back to
 * the baby system.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BabyCheerleaderPanel : BasePanel {
    /// <summary>
    /// The four addition labels stay null until Initialization finds them, and RefreshBabyAddition
    /// writes to them without a null check.
    /// </summary>
    private UILabel m_uiLabelPlayerExpAddition = null;
    private UILabel m_uiLabelPlayerGoldAddition = null;
    private UILabel m_uiLabelPlayerVitalityAddition = null;
    private UILabel m_uiLabelPlayerPhysiqueAddition = null;
    private GameObject m_objCfgGrid = null;
    /// <summary>
    /// Cached by Initialization; OnDestroy fetches it again so it can clear the callbacks even if
    /// initialization never completed.
    /// </summary>
    private BabyEntitySys babySys = null;
    /// <summary>
    /// RefreshCheerleadersGrid writes entry i into the unlock text of slot i, so there must be at
    /// least as many entries as rows in m_arrayCurUseBabyCards, or the indexing throws.
    /// </summary>
    private string[] m_arrayBabyDesStr = new string[8] { "10@{817}@",  "25@{817}@",  "50@{817}@", "75@{817}@", 
                                                         "100@{817}@",  "150@{817}@", "200@{817}@" ,"@{817}@" };
    /// <summary>
    /// Floating text that ShowChangePrompt animates; the baby system reaches it through
    /// m_callBackChangePrompt.
    /// </summary>
    private GameObject m_objChangePrompt = null;

    void Start ()
    {
        // The panel stays nearly invisible until Initialization succeeds and sets the scale back
        // to 1; if any lookup fails, it stays shrunk.
        gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        Global.GetSingel().eventSrv.SubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
    }

    System.Collections.IEnumerator Initialization()
    {
        // The coroutine runs on GameMainObj rather than on this panel, so destroying the panel
        // does not stop it; Unity's overloaded null comparison detects a destroyed panel after the
        // one-frame wait.
        yield return null;
        if (this == null)
        {
            yield break;
        }

        m_uiLabelPlayerExpAddition = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelExpAdditionValue");
        m_uiLabelPlayerGoldAddition = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelGoldAdditionValue");
        m_uiLabelPlayerVitalityAddition = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelVitalityAdditionValue");
        m_uiLabelPlayerPhysiqueAddition = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelPhysiqueAdditionValue");
        m_objCfgGrid = GuiMgr.GetSingel().GetPanelObj(gameObject, "CfgGrid");
        m_objChangePrompt = GuiMgr.GetSingel().GetPanelObj(gameObject, "ChangePrompt");
        babySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BABY) as BabyEntitySys;
        // If any widget or the baby system is missing, the coroutine exits without firing the init
        // events, registering callbacks or restoring the scale.
        if (m_uiLabelPlayerExpAddition == null ||
            m_uiLabelPlayerGoldAddition == null || 
            m_uiLabelPlayerVitalityAddition == null ||
            m_uiLabelPlayerPhysiqueAddition == null ||
            m_objCfgGrid == null ||
            babySys == null ||
            m_objChangePrompt == null)
        {
            yield return null;
            yield break;
        }
        // The same event object is fired before and after the first refresh, so listeners see the
        // begin and end of setup for this widget.
        tagGuiInitEvent eventInit = new tagGuiInitEvent();
        eventInit.objWidget = gameObject;
        eventInit.strWidgetName = gameObject.name; 
        GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_INIT_BEGIN, eventInit);
        RefreshPanel();
        // These callbacks let the baby system refresh this panel and show prompts on it; OnDestroy
        // sets them back to null.
        babySys.restCurUseBabyCallback = RefreshPanel;
        babySys.m_callBackChangePrompt = ShowChangePrompt;
        GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_INIT_END, eventInit);
        gameObject.transform.localScale = new Vector3(1, 1, 1);
        yield break;
    }

    void OnMainBgPanelOpenTitel(tagBaseEvent baseEvent)
    {
        // The handler unsubscribes itself first, so one subscription starts Initialization at most
        // once.
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
        GameMainObj.GetSingel().StartCoroutine(Initialization());
    }

    /// <summary>
    /// This handler is not subscribed in this file. Because the test is an OR, any change to a baby
    /// card triggers a refresh, and so does a change of the Use property on any card type.
    /// </summary>
    public void OnCardsBasePropertChangeEvent(tagBaseEvent baseEvent)
    {
        tagEntityCardsBasePropertyChangeEvent changeEvent = baseEvent as tagEntityCardsBasePropertyChangeEvent;
        if (changeEvent != null)
        {
            if ((changeEvent.cardsType == eCardsType.E_CARDS_BABY)
             || (changeEvent.uProperty == (uint)eCardsBaseProperty.Use))
            {
                RefreshPanel();
            }
        }
    }

    

    void OnDestroy()
    {
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
        babySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BABY) as BabyEntitySys;
        if (babySys == null)
        {
            return;
        }
        babySys.restCurUseBabyCallback = null;
        babySys.m_callBackChangePrompt = null;
    }

    void RefreshBabyAddition()
    {
        BabyEntitySys sys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BABY) as BabyEntitySys;
        if (sys == null)
        {
            return;
        }

        // GetCurUseBabyCards is called before m_arrayAdditions is read.
        sys.GetCurUseBabyCards();
        // Experience and gold are shown capped at 100%, while vitality and physique below are
        // capped at 50%. For example, 120 displays "100%" and 37.5 displays "37.5%".
        if (sys.m_arrayAdditions[(int)EBabyItemPropertyAddition.EBIPA_EXPADDITION] > 100.0f)
        {
            m_uiLabelPlayerExpAddition.text = "100%";
        }
        else
        {
            m_uiLabelPlayerExpAddition.text = sys.m_arrayAdditions[(int)EBabyItemPropertyAddition.EBIPA_EXPADDITION].ToString() + "%";
        }

        if (sys.m_arrayAdditions[(int)EBabyItemPropertyAddition.EBIPA_GOLDADDITION] > 100.0f)
        {
            m_uiLabelPlayerGoldAddition.text = "100%";
        }
        else
        {
            m_uiLabelPlayerGoldAddition.text = sys.m_arrayAdditions[(int)EBabyItemPropertyAddition.EBIPA_GOLDADDITION].ToString() + "%";
        }

        if (sys.m_arrayAdditions[(int)EBabyItemPropertyAddition.EBIPA_VITALITYADDITION] > 50.0f)
        {
            m_uiLabelPlayerVitalityAddition.text = "50%";
        }
        else
        {
            m_uiLabelPlayerVitalityAddition.text = sys.m_arrayAdditions[(int)EBabyItemPropertyAddition.EBIPA_VITALITYADDITION].ToString() + "%";
        }

        if (sys.m_arrayAdditions[(int)EBabyItemPropertyAddition.EBIPA_PHYSICALADDITION] > 50.0f)
        {
            m_uiLabelPlayerPhysiqueAddition.text = "50%";
        }
        else
        {
            m_uiLabelPlayerPhysiqueAddition.text = sys.m_arrayAdditions[(int)EBabyItemPropertyAddition.EBIPA_PHYSICALADDITION].ToString()+"%";
        }
    }

    /// <summary>
    /// Called by Initialization, by the baby system's reset callback, by the property-change
    /// handler and on reconnection.
    /// </summary>
    void RefreshPanel()
    {
        RefreshBabyAddition();
        RefreshCheerleadersGrid();
    }

    void RefreshCheerleadersGrid()
    {
        BagEntitySys bag_sys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (bag_sys == null)
        {
            return;
        }
        if (babySys == null)
        {
            return;
        }
        // Each row is one slot. Element 0 is the card guid, written to LabelCfgInfoGUID and used
        // for the bag lookup; element 1 is the lock text, written to LabelLock.
        string[][] curUseBabys = babySys.m_arrayCurUseBabyCards;
        for (int i = 0; i < curUseBabys.Length; i ++)
        {
            // Slot objects are named Cfg1, Cfg2, and so on, so slot index i maps to the name "Cfg"
            // + (i + 1).
            GameObject cfgInstance = GuiMgr.GetSingel().GetPanelObj(gameObject, "Cfg" + (i + 1).ToString());
            UILabel lockLabel = GuiMgr.GetComponentOnParent<UILabel>(cfgInstance, "LabelCfgInfoGUID");
            UILabel unLcokInfoLabel = GuiMgr.GetComponentOnParent<UILabel>(cfgInstance, "LabelUnLockInfo");
            UILabel lockInfoLabel = GuiMgr.GetComponentOnParent<UILabel>(cfgInstance, "LabelLock");
            // A missing widget returns from the whole method, so this slot and every later slot
            // are left unrefreshed.
            if (lockLabel == null || lockInfoLabel == null || unLcokInfoLabel == null)
            {
                return;
            }
            lockInfoLabel.text = curUseBabys[i][1].ToString();
            lockLabel.text = curUseBabys[i][0].ToString();
            unLcokInfoLabel.text = m_arrayBabyDesStr[i];
            UILabel performLabel = GuiMgr.GetComponentOnParent<UILabel>(cfgInstance, "LabelDes");
            UISprite performSrite = GuiMgr.GetComponentOnParent<UISprite>(cfgInstance, "SpriteUnLockLevl");
            if (performLabel == null || performSrite == null)
            {
                return;
            }
            // A lock text of exactly "1" shows the description label; any other value shows the
            // unlock-level sprite instead.
            if (curUseBabys[i][1].CompareTo("1") == 0)
            {
                performLabel.gameObject.SetActive(true);
                performSrite.gameObject.SetActive(false);
            }
            else
            {
                performSrite.gameObject.SetActive(true);
                performLabel.gameObject.SetActive(false);
            }
            Cards card = bag_sys.itfCardsMgr.GetCards(eCardsType.E_CARDS_BABY, curUseBabys[i][0]);
            GameObject CardRootInstance = GuiMgr.GetSingel().GetPanelObj(cfgInstance, "CardRoot");
            GameObject cardLockInstance = GuiMgr.GetSingel().GetPanelObj(cfgInstance, "CardLock");
            if (CardRootInstance == null || cardLockInstance == null )
            {
                return;
            }
            // Both children are hidden first. Later, CardRoot is shown only if a card entity was
            // built, and CardLock only if the bag has no card for the guid; if creation returns
            // null, both stay hidden.
            CardRootInstance.SetActive(false);
            cardLockInstance.SetActive(false);

            // The card from a previous refresh is removed along with the three pieces that an
            // earlier pass moved directly under CardRoot. Those pieces are removed only if the old
            // card exists and all three are found.
            GameObject cardInstance = GuiMgr.GetSingel().GetPanelObj(CardRootInstance, "babyInfo");
            if (cardInstance != null)
            {
                cardInstance.name = "destroy";
                GameObject.DestroyImmediate(cardInstance);

                GameObject LabelCardName = GuiMgr.GetSingel().GetPanelObj(CardRootInstance, "LabelCardName");
                GameObject LabelExtraDes = GuiMgr.GetSingel().GetPanelObj(CardRootInstance, "LabelExtraDes");
                GameObject ProgressBarStarLevel = GuiMgr.GetSingel().GetPanelObj(CardRootInstance, "Progress BarStarLevel");

                if (LabelCardName != null && LabelExtraDes != null && ProgressBarStarLevel != null)
                {
                    LabelCardName.name = "destroy1";
                    GameObject.DestroyImmediate(LabelCardName);
                    LabelExtraDes.name = "destroy2";
                    GameObject.DestroyImmediate(LabelExtraDes);
                    ProgressBarStarLevel.name = "destroy3";
                    GameObject.DestroyImmediate(ProgressBarStarLevel);
                }
            }

            if (card != null)
            {
                // The new card is named "babyInfo" so the next refresh can find and remove it, and
                // it is scaled down to fit the slot.
                GameObject cardInstance1 = GuiMgr.GetSingel().CreateCardEntity(card);
                if (cardInstance1 != null)
                {
                    cardInstance1.name = "babyInfo";
                    cardInstance1.transform.parent = CardRootInstance.transform;
                    cardInstance1.transform.localPosition = Vector3.zero;
                    cardInstance1.transform.localScale = new Vector3(0.45f, 0.38f, 1.0f);
                    CardRootInstance.SetActive(true);

                    UILabel LabelCardName = GuiMgr.GetComponentOnParent<UILabel>(cardInstance1, "LabelCardName");
                    GameObject LabelExtraDes = GuiMgr.GetSingel().GetPanelObj(cardInstance1, "LabelExtraDes");
                    GameObject ProgressBarStarLevel = GuiMgr.GetSingel().GetPanelObj(cardInstance1, "Progress BarStarLevel");
                    UITexture SpriteCardPicture = GuiMgr.GetComponentOnParent<UITexture>(cardInstance1, "SpriteCardPicture");
                    // SpriteCardPicture is only checked for presence. The other three pieces are
                    // moved from the card onto CardRoot with fixed offsets and scales, which is
                    // why cleanup searches for them under CardRoot.
                    if (LabelCardName != null && LabelExtraDes != null && ProgressBarStarLevel != null && SpriteCardPicture != null)
                    {
                        LabelCardName.transform.parent = CardRootInstance.transform;
                        LabelExtraDes.transform.parent = CardRootInstance.transform;
                        ProgressBarStarLevel.transform.parent = CardRootInstance.transform;

                        LabelCardName.transform.localPosition = new Vector3(2.0f, 47f, -5f);
                        LabelCardName.transform.localScale = new Vector3(18.0f, 18.0f, 1.0f);

                        LabelExtraDes.transform.localPosition = new Vector3(-55f, -75, -5f);
                        LabelExtraDes.transform.localScale = new Vector3(18.0f, 18.0f, 1.0f);

                        ProgressBarStarLevel.transform.localPosition = new Vector3(-44f, -45f, 0f);
                        ProgressBarStarLevel.transform.localScale = new Vector3(0.75f, 0.62f, 1.0f);
                        LabelCardName.lineWidth = 144;
                    }
                }
            }
            else
            {
                cardLockInstance.SetActive(true); 
            }
        }
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Switches to the main panel and hides this one, passing a third argument of true;
    /// OnMallPageBtnClick does the same for the mall.
    /// </summary>
    public void OnMianPageBtnClick(GameObject obj){
        GuiMgr.GetSingel().ShowPanelObj("MainAnchor", true);
        GuiMgr.GetSingel().ShowPanelObj("BabyCheerleaderAnchor", false, true);
    }

    public void OnMallPageBtnClick(GameObject obj){
        GuiMgr.GetSingel().ShowPanelObj("GameMallAnchor", true);
        GuiMgr.GetSingel().ShowPanelObj("BabyCheerleaderAnchor", false, true);
    }

    public void OnClickBabyBg(GameObject objBtn) 
    {
        // The slot index comes from the last character of the button name: "Cfg3" gives 3 - 1 = 2,
        // and a trailing 0 maps to 7. A non-digit last character makes int.Parse throw.
        int index = int.Parse(objBtn.name.Substring(objBtn.name.Length - 1, 1));

        if (index == 0)
        {
            index = 7;
        }
        else 
        {
            index -= 1; 
        }
        
        babySys.m_iCurSelectIndex = index;

        string guid = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelCfgInfoGUID").text;
        string lockString = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelLock").text;
        // If both texts are "-1", the slot is locked and only its unlock text is shown. If only
        // the guid is "-1", the slot is empty and the bag opens for selection; otherwise the
        // existing card is shown.
        if (lockString.Equals("-1") && guid.Equals("-1"))
        {
            UILabel checkBabyUnlockInfo = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelUnLockInfo");
            if (checkBabyUnlockInfo != null)
            {
                UIMessageBox.GetSingel().ShowPrompT(checkBabyUnlockInfo.text);
            }
            return ;
        }

        if (guid.CompareTo("-1") == 0)
        {
            OpenBaybBagForSelect(index);
        }
        else 
        {
            OpenBaybBigCardForShow(guid);
        }
    }

    /// <summary>
    /// bag_sys is used without a null check, and a null card from the lookup is passed straight to
    /// InitPanel.
    /// </summary>
    void OpenBaybBigCardForShow(string guid)
    {
        GuiMgr.GetSingel().ShowPanelObj("BabyCheerleaderAnchor", false);
        // The big card panel is told which anchor opened it and gets the same selection callback
        // as the bag path, with the change-baby event.
        GameObject bigCardAnchor = GuiMgr.GetSingel().ShowPanelObj("BigCardAnchor", true);
        BagEntitySys bag_sys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        Cards card = bag_sys.itfCardsMgr.GetCards(eCardsType.E_CARDS_BABY, guid);
        if (bigCardAnchor != null)
        {
            BigCardPanel bigcardPanelObj = GuiMgr.GetComponentOnParent<BigCardPanel>(bigCardAnchor, "BigCardPanel");
            if (bigcardPanelObj != null)
            {
                bigcardPanelObj.itfStrOpenedPanel = "BabyCheerleaderAnchor";
                bigcardPanelObj.InitPanel(card, eCardsType.E_CARDS_BABY, OnSelectedElementCallBack, eVirtualBagPanelOpenEvent.E_VBPO_EVENT_CHANGE_BABY);

            }
        }
    }

    void OpenBaybBagForSelect(int curSelectIndex)
    {
        // Recording the slot index on the baby system tells it which slot the selection from the
        // bag applies to, since the callback itself does not receive the index.
        babySys.m_iCurSelectIndex = curSelectIndex;
        babySys.restCurUseBabyCallback = RefreshPanel;

        GameObject bagAnchor = GuiMgr.GetSingel().ShowPanelObj("VirtualBagAnchor", true);
        VirtualBagPanel vbagPanelObj = GuiMgr.GetComponentOnRoot<VirtualBagPanel>("VirtualBagPanel");
        if (vbagPanelObj != null)
        {
            string openedPanelStr = "BabyCheerleaderAnchor";

            string babyGuid = babySys.m_arrayCurUseBabyCards[curSelectIndex][0];
            // For an empty slot, "-1" is replaced with "1" before it is passed to the bag panel.
            if (babyGuid.CompareTo("-1") == 0)
            {
                babyGuid = "1";
            }
            vbagPanelObj.ShowVirtualBagPanel(openedPanelStr, eCardsType.E_CARDS_BABY, eVirtualBagPanelOpenEvent.E_VBPO_EVENT_CHANGE_BABY, OnSelectedElementCallBack, babyGuid);

            // This panel is hidden only after the bag panel has been found and shown.
            GuiMgr.GetSingel().ShowPanelObj("BabyCheerleaderAnchor", false, false);
        }
    }

    /// <summary>
    /// A local variable shadows the babySys field here. A change event activates desId with true, a
    /// disable event deactivates srcId with false, and any other event does nothing.
    /// </summary>
    void OnSelectedElementCallBack(string srcId, string desId, eVirtualBagPanelOpenEvent openEvent)
    {
        BabyEntitySys babySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BABY) as BabyEntitySys;
        babySys.restCurUseBabyCallback = RefreshPanel;

        if (babySys == null)
        {
            return;
        }

        if (openEvent == eVirtualBagPanelOpenEvent.E_VBPO_EVENT_CHANGE_BABY)
        {
            babySys.ChangBabyItemUseCard(desId, true);
        }

        if (openEvent == eVirtualBagPanelOpenEvent.E_VBPO_EVENT_DISABLE_BABY)
        {
            babySys.ChangBabyItemUseCard(srcId, false);
        }
    }

    /// <summary>
    /// The prompt is reset to the origin, shown, and faded to alpha 0 while moving up to y = 100,
    /// both over one second. When the position tween finishes, the prompt is deactivated, ready for
    /// the next call.
    /// </summary>
    public void ShowChangePrompt(string context)
    {
        if (m_objChangePrompt == null)
        {
            return;
        }

        UILabel checkChangePrompt = m_objChangePrompt.GetComponent<UILabel>();
        if (checkChangePrompt == null)
        {
            return;
        }

        checkChangePrompt.text = context;
        checkChangePrompt.color = new Color(255.0f, 0.0f, 0.0f, 255.0f);
        m_objChangePrompt.transform.localPosition = new Vector3(0f, 0f, -5f);
        m_objChangePrompt.SetActive(true);
        TweenAlpha.Begin(m_objChangePrompt, 1f, 0f);
        TweenPosition positionTweenObj = TweenPosition.Begin(m_objChangePrompt, 1f, new Vector3(0.0f, 100f, -5f));
        positionTweenObj.onFinished = delegate(UITweener tween)
        {
            m_objChangePrompt.SetActive(false);
            return;
        };
    }

    /// <summary>
    /// The index comes from the parent object's name using the same digit mapping as OnClickBabyBg.
    /// The bag opens directly, with no check of the slot's lock or guid text.
    /// </summary>
    public void OnReplaceBaby(GameObject objBtn)
    {
        GameObject obj = objBtn.transform.parent.gameObject;
        int index = int.Parse(obj.name.Substring(obj.name.Length - 1, 1));

        if (index == 0)
        {
            index = 7;
        }
        else
        {
            index -= 1;
        }

        OpenBaybBagForSelect(index);
    }
    /// <summary>
    /// After a reconnection, both the bonus labels and the slot grid are rebuilt from the current
    /// system data.
    /// </summary>
    public override void OnReConnection()
    {
        RefreshPanel();
    }
}
