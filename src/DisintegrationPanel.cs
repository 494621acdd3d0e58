/*
 * Lists the main player's eligible cards in a paged scroll view, lets the user select cards one at
 * a time or a whole page at once, shows the running decomposition yield, and submits the selected
 * GUIDs for decomposition. The panel stays shrunk until a global title-open event starts
 * Initialization, which looks up its UI parts, subscribes to the card-destroy-end event and builds
 * the list through RestScrollView. Selection lives in m_ListSelectedCards, keyed by each item's
 * IndexValue label text. Every selection change goes through ChangeSelectCards, so the totals in
 * m_WillGetNum and the two labels follow it. Each rebuild clears the selection and the totals.
 */
using UnityEngine;
using System.Collections;

public class DisintegrationPanel : MonoBehaviour
{
    private eCardsType m_ECardType;
    /// <summary>
    /// RestScrollView does nothing while this or any of the other looked-up UI references below is
    /// still null.
    /// </summary>
    private UIScorllViewEx m_UIScrollView = null;
    private GameObject m_ObjCardItemTemp = null;
    private GameObject m_ObjPageTemp = null;
    private UILabel m_UILabelUp = null;
    private UILabel m_UILabelDown = null;
    private UIImageButton m_UIimageBtn = null;
    /// <summary>
    /// GUID strings of the selected cards, compared against IndexValue label text; the selection
    /// handlers check Contains before adding, so a GUID appears at most once.
    /// </summary>
    private System.Collections.Generic.List<string> m_ListSelectedCards;
    // 0包含黄卡 1不包含黄卡
    private int[][] m_WillGetNum;
    /// <summary>
    /// Set by OnCenterMoveFinished; OnSelectPage does nothing until some page has been centered at
    /// least once.
    /// </summary>
    private GameObject m_objCurCenterPageView = null;
    /// <summary>
    /// Its active state stands for "every card on the centered page is selected", and OnSelectPage
    /// reads it after toggling to decide whether to add or remove.
    /// </summary>
    private GameObject m_objSelectPageBtnStuts = null;
    /// <summary>
    /// Name of the panel to return to; OnBackLastPanel does nothing while this is empty.
    /// </summary>
    public string itfStrLastOpenPanelName = string.Empty;
    /// <summary>
    /// Cards per page; AddPlayerCards derives both the page number and the first card of each page
    /// from it.
    /// </summary>
    private int m_IPageNumItm = 10;

    /// <summary>
    /// Must hold a non-default value before Initialization runs, or RestScrollView returns without
    /// building anything.
    /// </summary>
    public eCardsType itfCardsType
    {
        get
        {
            return m_ECardType;
        }
        set
        {
            m_ECardType = value;
        }
    }

	// Use this for initialization
	void Start () {
        // Shrunk almost to nothing so the panel cannot be seen until Initialization restores the
        // scale as its last step.
        this.gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        Global.GetSingel().eventSrv.SubscribeEvent((byte)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
	}

    void OnMainBgPanelOpenTitel(tagBaseEvent baseEvent)
    {
        // Unsubscribes first so initialization starts only once; the coroutine runs on
        // GameMainObj, not on this component.
        Global.GetSingel().eventSrv.UnSubscribeEvent((byte)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
        GameMainObj.GetSingel().StartCoroutine(Initialization());
    }

    IEnumerator Initialization() 
    {
        // Waits one frame before looking up child objects and building the list.
        yield return null;

        if (m_UIScrollView == null)
        {
            m_UIScrollView = GuiMgr.GetComponentOnParent<UIScorllViewEx>(this.gameObject, "CardsPanelScrollView");
        }

        if (m_ObjCardItemTemp == null)
        {
            m_ObjCardItemTemp =  GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ScorllViewCardItemTemp");
        }

        if (m_ObjPageTemp == null)
        {
            m_ObjPageTemp = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ScorllViewBagPageTemp");
        }

        if (m_UILabelUp == null)
        {
            m_UILabelUp = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelWillGetValueUp");
        }

        if (m_UILabelDown == null)
        {
            m_UILabelDown = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelWillGetValueDown");
        }

        if (m_UIimageBtn == null)
        {
            m_UIimageBtn = GuiMgr.GetComponentOnParent<UIImageButton>(this.gameObject, "ImageButtondisinte");
        }        

        if ( m_objSelectPageBtnStuts == null )
        {
            m_objSelectPageBtnStuts = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "SpriteMask");
        }        

        if (m_ListSelectedCards == null)
        {
            m_ListSelectedCards = new System.Collections.Generic.List<string>();
        }

        if (m_WillGetNum == null)
        {
            // Rows are picked by the rule check in ChangeSelectCards; in each row index 0 holds
            // the lower and index 1 the upper bound of the yield shown as "low~high".
            m_WillGetNum = new int[2][];
            m_WillGetNum[0] = new int[2] {0, 0};
            m_WillGetNum[1] = new int[2] {0, 0};
        }

        // Any later card-destroy-end event rebuilds the list; OnDestroy removes this subscription.
        Global.GetMainPlayer().eventSrv.SubscribeEvent((byte)eEntityEvent.ENTITY_EVENT_CARDS_ON_DESTORY_MSG_END, OnCardsOnDelMsgEndEvent);
        RestScrollView(m_ECardType);

        this.gameObject.transform.localScale = new Vector3(1, 1, 1);
    }


    public void OnCardsOnDelMsgEndEvent(tagBaseEvent baseEvent)
    {
        tagEntityCardsOnDestroyMsgEndEvent cardsOnMsgEndEvent = baseEvent as tagEntityCardsOnDestroyMsgEndEvent;
        if (cardsOnMsgEndEvent != null)
        {
            // Rebuilds the player-card list whatever itfCardsType holds, so the current selection
            // and yield totals are dropped.
            RestScrollView(eCardsType.E_CARDS_PLAYER);
        }
    }

    private void RestScrollView(eCardsType cardsType)
    {
        // Returns before touching the selection if initialization has not finished or no card type
        // was set.
        if (m_UIScrollView == null || m_ObjCardItemTemp == null || m_ObjPageTemp == null || m_UILabelUp == null || m_UILabelDown == null || m_UIimageBtn == null || m_ECardType == default(eCardsType))
        {
            return;
        }

        // The selection, the yield totals and their labels start afresh on every rebuild.
        m_ListSelectedCards = new System.Collections.Generic.List<string>();
        m_WillGetNum[0] = new int[2] {0, 0};
        m_WillGetNum[1] = new int[2] {0, 0};
        m_UILabelUp.text = "";
        m_UILabelDown.text = "";
        
        System.Collections.Generic.List<Cards> ListPlayerCards = null;

        if (Global.GetMainPlayer() == null)
        {
            return;
        }

        BagEntitySys bagSystem = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (bagSystem == null)
        {
            return;
        }

        // Only the player card type has a source list here.
        if (cardsType == eCardsType.E_CARDS_PLAYER)
        {
            ListPlayerCards = bagSystem.itfCardsMgr.itfListPlayerCrads;
        }
         
        // 如果批量卡牌操作界面隐藏,那么置按钮查询是否选择当前页面的状态位置为假
        if (m_objSelectPageBtnStuts != null)
        {
            m_objSelectPageBtnStuts.SetActive(false);
        }

        m_UIScrollView.ClearAllItem();
        if (ListPlayerCards.Count > 0)
        {
            // nPosition counts only cards that pass the filter, so listed cards are numbered from
            // 1 with no gaps and page boundaries fall every m_IPageNumItm listed cards.
            int nPosition = 1;
            foreach (Cards tempCards in ListPlayerCards)
            {
                ePlayerCradsState PlayerState = (ePlayerCradsState)tempCards.itfBaseProperty.ToInt((uint)eCardsBaseProperty.PlayerCradsState);
                int quality = tempCards.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.STAR_LEVEL);
                // Only cards whose state is the default value and whose star level is 3 or more
                // are offered for decomposition.
                if (PlayerState == default(ePlayerCradsState) && quality >= 3)
                {
                    AddPlayerCards(tempCards, cardsType, nPosition, m_UIScrollView);
                    ++ nPosition;
                }
            }
        }

        m_UIScrollView.LayOut();
        // Centering a page updates the whole-page selection mask through OnCenterMoveFinished.
        m_UIScrollView.m_OnCenterMoveFinished = OnCenterMoveFinished;

        
    }


    private void AddPlayerCards(Cards cards, eCardsType type, int nIndex, UIScorllViewEx uiScorllView)
    {
        if (cards != null)
        {
            GameObject objPage = null;
            // With 10 cards per page, nIndex 10 gives (9 / 10) + 1 = page 1 and nIndex 11 gives
            // (10 / 10) + 1 = page 2.
            int nPage = (nIndex - 1) / m_IPageNumItm + 1;
                string strPageTxtCMD = type.ToString() + "CardsPage" + nPage.ToString();
                // True for nIndex 1, 11, 21 and so on, the first card of each page; later cards on
                // that page find the page by the name built above, so both must stay in step.
                if (nIndex % m_IPageNumItm == 1)
                {
                    objPage = GameObject.Instantiate(m_ObjPageTemp) as GameObject;
                    objPage.name = strPageTxtCMD;
                    objPage.SetActive(true);

                    uiScorllView.AddItem(objPage);
                }

                if (objPage == null)
                {
                    objPage = GuiMgr.GetSingel().GetPanelObj(uiScorllView.gameObject, strPageTxtCMD);
                }
                

                UISprite UIspritePage = GuiMgr.GetComponentOnParent<UISprite>(objPage, "Sprite (transparent)");
                // Without this sprite the card is never registered with the scroll view and does
                // not appear.
                if (UIspritePage == null)
                {
                    return;
                }

                // The card item is not built here; the closure captures the card, type, index and
                // page and builds the item only when the scroll view invokes it.
                OnPageItemCallFuc clickFunCall = ()=>
                {
                    GameObject objCardsItem = GameObject.Instantiate(m_ObjCardItemTemp) as GameObject;
                    if (objCardsItem != null)
                    {
                        objCardsItem.name = type.ToString() + "Cards" + nIndex.ToString();
                        objCardsItem.SetActive(true);
                        // 塞入子页面的表格中
                        UIGridEx UIGridPage = GuiMgr.GetComponentOnParent<UIGridEx>(objPage, "GridPage");
                        if (UIGridPage != null)
                        {
                            objCardsItem.transform.parent = UIGridPage.gameObject.transform;
                            objCardsItem.transform.localPosition = Vector3.zero;
                            objCardsItem.transform.localScale = Vector3.one;
                            // Asks the grid to lay out its children again now that the new item
                            // has been added.
                            UIGridPage.repositionNow = true;
                        }

                        UpdataCardsPropert(cards, type, objCardsItem, true);
                    }
                };

                uiScorllView.AddPageItemCallFuc(objPage, ref UIspritePage, clickFunCall);
        }
        
    }

    void OnDestroy()
    {
        if (Global.GetMainPlayer() != null)
        {
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((byte)eEntityEvent.ENTITY_EVENT_CARDS_ON_DESTORY_MSG_END, OnCardsOnDelMsgEndEvent);
        }
    }

    private void UpdataCardsPropert(Cards card, eCardsType cardType, GameObject item, bool bSelect)
    {
        // All three child lookups must succeed or the item is left without a card.
        UILabel IndexValueUILable = GuiMgr.GetComponentOnParent<UILabel>(item, "IndexValue");
        UISprite SpriteBSUISprite = GuiMgr.GetComponentOnParent<UISprite>(item, "SpriteBS");
        GameObject CardRootobj = GuiMgr.GetSingel().GetPanelObj(item, "CardRoot");
        if (IndexValueUILable == null || SpriteBSUISprite == null || CardRootobj == null)
        {
            return;
        }

        if (cardType == eCardsType.E_CARDS_PLAYER)
        {
            GameObject playerCardIcom = GuiMgr.GetSingel().CreateCardEntity(card);
            // 销毁面板,有可能在场景中生成但是由于短名重复而不会被抹掉,所以引起深度问题
            UIPanel panel = playerCardIcom.GetComponent<UIPanel>();
            if (panel != null)
            {
                Destroy(panel);
            }

            // 隐藏父亲背景图
            SpriteBSUISprite.gameObject.SetActive(false);

            // The GUID written here is the key the selection handlers read back and store in
            // m_ListSelectedCards.
            IndexValueUILable.text = card.itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID);

            playerCardIcom.transform.parent = CardRootobj.transform;
            playerCardIcom.transform.localPosition = Vector3.zero;
            playerCardIcom.transform.localScale = new Vector3(0.56f, 0.56f, 0.56f);
            playerCardIcom.SetActive(true);
        } 
    }

	// Update is called once per frame
	void Update () {
	}

    public void OnSelectPage(GameObject btn)
    {
        if (m_objSelectPageBtnStuts == null || m_objCurCenterPageView == null)
        {
            return;
        }
        // Toggles the whole-page state; the loop below brings each card on the centered page in
        // line with it.
        m_objSelectPageBtnStuts.SetActive(!m_objSelectPageBtnStuts.activeSelf);

        UILabel []listObjsLabel = m_objCurCenterPageView.GetComponentsInChildren<UILabel>();
        foreach(UILabel objLabel in listObjsLabel)
        {
            if (objLabel.gameObject.name.CompareTo("IndexValue") == 0)
            {
                GameObject objSprBG = GuiMgr.GetSingel().GetPanelObj(objLabel.transform.parent.gameObject, "SpriteBS");
                if (objSprBG == null)
                {
                    continue;
                }

                // Only cards whose selection actually changes reach ChangeSelectCards, so a card
                // is never counted twice in the totals.
                if (!m_objSelectPageBtnStuts.activeSelf && m_ListSelectedCards.Contains(objLabel.text))
                {
                    m_ListSelectedCards.Remove(objLabel.text);
                    objSprBG.SetActive(false);
                }
                else if(m_objSelectPageBtnStuts.activeSelf && !m_ListSelectedCards.Contains(objLabel.text))
                {
                    m_ListSelectedCards.Add(objLabel.text);
                    objSprBG.SetActive(true);
                }
                else
                {
                    continue;
                }

                // The yield changes only with the card's selection.
                ChangeSelectCards(objLabel.text, m_objSelectPageBtnStuts.activeSelf);
            }
        }
    }

    /// <summary>
    /// Called by the scroll view when a page settles in the centre; it records that page and sets
    /// the whole-page mask from its cards.
    /// </summary>
    void OnCenterMoveFinished(GameObject pageView)
    {
        string strName = pageView.name;

        // 存储当前条目
        m_objCurCenterPageView = pageView;

        UILabel[] listObjsLabel = m_objCurCenterPageView.GetComponentsInChildren<UILabel>();
        // A page whose cards are not built yet (a rebuilt list builds them as they come into view)
        // has none selected.
        bool bSelectState = listObjsLabel.Length > 0;
        foreach (UILabel objLabel in listObjsLabel)
        {
            if (objLabel.gameObject.name.CompareTo("IndexValue") == 0)
            {
                // 判断是否有未选中的
                if (!m_ListSelectedCards.Contains(objLabel.text))
                {
                    bSelectState = false;
                    break;
                }
            }
        }

        // Shows the whole-page mask only when the page has labels and every IndexValue GUID on it
        // is selected.
        m_objSelectPageBtnStuts.SetActive(bSelectState);
    }



    public void OnSelectItem(GameObject btn)
    {
        // The highlight sprite is looked up under the clicked button, while the GUID label is
        // looked up under the button's parent.
        GameObject objSprBG = GuiMgr.GetSingel().GetPanelObj(btn, "SpriteBS");
        if (objSprBG != null)
        {
            objSprBG.SetActive(!objSprBG.activeSelf);
        }

        UILabel IndexValueUILable = GuiMgr.GetComponentOnParent<UILabel>(btn.transform.parent.gameObject, "IndexValue");
        if (IndexValueUILable != null)
        {
            // Membership and highlight are each toggled on their own, so they match only as long
            // as they matched before the click.
            if (m_ListSelectedCards.Contains(IndexValueUILable.text))
            {
                m_ListSelectedCards.Remove(IndexValueUILable.text);
            }
            else
            {
                m_ListSelectedCards.Add(IndexValueUILable.text);
            }

            // The highlight's new state tells ChangeSelectCards whether to add the card's yield or
            // take it away.
            ChangeSelectCards(IndexValueUILable.text, objSprBG.activeSelf);
        }
    }

    void ChangeSelectCards(string guid, bool bAdd)
    {
        // 根据guid取得卡牌信息
        BagEntitySys bagSystem = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (bagSystem == null)
        {
            return;
        }

        // Looks up the card again by the GUID taken from the label, then gets the decompose rule
        // for that card's star level.
        Cards cards = bagSystem.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, guid);
        if (cards != null)
        {
            // 取得卡的品质
            int cardEvolveLevel = cards.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.STAR_LEVEL);
            // 取得分解配置
            Property cardResolve = bagSystem.GetDecomposeRule(cardEvolveLevel, eCardsType.E_CARDS_PLAYER);
            if (cardResolve != null)
            {
                // 用于存储换算值
                string[] ConvertValue = cardResolve.ToString((uint)eCardDecomposeRule.CARD_DECOMPOSE_DESCRIPTION).Split(new string[] { "-" }, System.StringSplitOptions.None);
                // The rule description must be "low-high" with exactly two parts, for example
                // "3-8" gives 3 and 8; any other part count leaves the totals unchanged, and
                // int.Parse throws if a part is not a number.
                if (ConvertValue.Length == 2)
                {
                    for (int i = 0; i < ConvertValue.Length; i++)
                    {
                        // A rule whose start level is at or above Type01 feeds row 0, one equal to
                        // Type02 feeds row 1, and any other start level changes neither row.
                        int nConvertValue = int.Parse(ConvertValue[i]);
                        // 判断橙色不包含蓝色
                        if (cardResolve.ToInt((uint)eCardDecomposeRule.CARD_DECOMPOSE_STARTLEVL) >= (int)em_Resolve_Rule_Type.en_Resolve_Rule_Type01)
                        {
                            if (bAdd)
                            {
                                // Example: row 0 holds {2, 5} and a card with rule "3-8" is added,
                                // giving {5, 13} and an upper label ending "5~13"; removing the
                                // same card restores {2, 5}.
                                m_WillGetNum[0][i] += nConvertValue;
                            }
                            else
                            {
                                m_WillGetNum[0][i] -= nConvertValue;
                            }
                        }
                        else if (cardResolve.ToInt((uint)eCardDecomposeRule.CARD_DECOMPOSE_STARTLEVL) == (int)em_Resolve_Rule_Type.en_Resolve_Rule_Type02)
                        {
                            if (bAdd)
                            {
                                m_WillGetNum[1][i] += nConvertValue;
                            }
                            else
                            {
                                m_WillGetNum[1][i] -= nConvertValue;
                            }
                        }
                    }
                }
            }

            // 更新UI
            m_UILabelUp.text = "@{827}@ " + m_WillGetNum[0][0].ToString() + "~" + m_WillGetNum[0][1].ToString();
            // Both labels are refreshed whenever the card is found, even if no rule or no row
            // matched; the "@{827}@" prefix is kept exactly as written.
            m_UILabelDown.text  = "@{827}@ " + m_WillGetNum[1][0].ToString() + "~" + m_WillGetNum[1][1].ToString();
        }
    }

    public void OnDisintegration(GameObject btn)
    {
        if (m_ListSelectedCards.Count > 0)
        {
            BagEntitySys bagSystem = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
            if (bagSystem == null)
            {
                return;
            }

            string strCardsGuid = string.Empty;
            foreach (string str in m_ListSelectedCards)
            {
                // Builds the GUID list joined by semicolons: "a" and "b" become "a;b;", and the
                // trailing semicolon is cut off below, giving "a;b".
                strCardsGuid = strCardsGuid + str + ";";
            }

            if (strCardsGuid.Length > 0)
            {
                strCardsGuid = strCardsGuid.Substring(0, strCardsGuid.Length - 1);
            }

            if (!string.IsNullOrEmpty(strCardsGuid))
            {
                // The selection is not cleared here; it is reset only when RestScrollView runs
                // again, for example from the card-destroy-end event handler.
                bagSystem.SubmitDecomposeMessage(eCardsType.E_CARDS_PLAYER, strCardsGuid);
            }
        }
    }

    // 返回上个界面
	public void OnBackLastPanel(GameObject btn)
	{
        if (!string.IsNullOrEmpty(itfStrLastOpenPanelName))
        {
            // Hides this panel's anchor before showing the panel it was opened from.
            GuiMgr.GetSingel().ShowPanelObj("DisintegrationAnchor", false, true);
            GuiMgr.GetSingel().ShowPanelObj(itfStrLastOpenPanelName, true);
        }
	}
}
