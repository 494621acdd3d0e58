/*
 * Shows an auction of player cards and lets the user bid on the card currently on show. The panel
 * starts shrunk to near-zero scale. On the first main-background "open title" event it caches its
 * child objects and the auction system. It hands the system RsetAuctionPanel and CloseConfirmPanel
 * as delegates, requests a sync, and then restores full scale. RsetAuctionPanel redraws everything
 * from itfAuctionInfo: price labels, history rows, card slots, the big card, a phase countdown and
 * the confirm panel. Countdown expiry and card clicks lead back to SynchronousAuctionInfo. The
 * confirm panel steps a bid price by curPlayerOnce, kept above the current maximum and against the
 * player's RMB, and submits it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;


public class AuctionPanel : BasePanel
{
    /// <summary>
    /// Looked up once in InitPanelData from the main player; every handler below dereferences it
    /// without a null check, so they rely on that lookup having succeeded.
    /// </summary>
    private AuctionEntitySys m_AuctionSys = null;

    /// <summary>
    /// Parent of the CardItem1..n slots and the ShowBigCard holder.
    /// </summary>
    private GameObject m_AuctionCards = null;
    /// <summary>
    /// Holds the price, bidder-name and countdown labels that RsetAuctionPanel and OnCounstZero
    /// look up by name.
    /// </summary>
    private GameObject m_LabelGrid = null;
    private GameObject m_HistoryPanelGrid = null;
    /// <summary>
    /// Cloned once per history entry on every refresh; it is not itself parented into the history
    /// grid.
    /// </summary>
    private GameObject m_HistoryItemTemplet = null;

    /// <summary>
    /// Bid dialog, opened by OnStartAuction and hidden by cancel or by the auction system through
    /// CloseConfirmPanel.
    /// </summary>
    private GameObject m_ConfirmAuctionPanel = null;

    public AuctionPanel()
    {

    }
    void Start ()
    {
        // Scaling to 0.001 keeps the object active but practically invisible until Initialization
        // sets the scale back to 1 after the first data load.
        base.gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);

        Global.GetSingel().eventSrv.SubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
	}

    //打开活动面板
    void OnMainBgPanelOpenTitel(tagBaseEvent baseEvent)
    {
        // Unsubscribing inside the handler makes the set-up run only for the first such event.
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
        // The coroutine runs on the GameMainObj singleton rather than on this component.
        GameMainObj.GetSingel().StartCoroutine(Initialization());
    }
    IEnumerator Initialization()
    {
        // Waits one frame before the child lookups in InitPanelData.
        yield return null;
        InitPanelData();
        // Needs m_AuctionSys from InitPanelData; if that lookup failed this call throws.
        SendRestAuctionPanelMessage();
        base.gameObject.transform.localScale = new Vector3(1, 1, 1);
    }

    private void SendRestAuctionPanelMessage()
    {
        // The refresh delegate is registered before the sync request so the reply can redraw the
        // panel; -1 is passed rather than a card id.
        m_AuctionSys.itfRestPanel = RsetAuctionPanel;
        m_AuctionSys.SynchronousAuctionInfo(-1);
    }

    private void RsetAuctionPanel()
    {
        // With no auction info yet, nothing on the panel changes.
        tagAuctionInfo t = m_AuctionSys.itfAuctionInfo;
        if (t != null)
        {

            //更新拍卖信息
            UILabel labelMaxPriceVal = GuiMgr.GetComponentOnParent<UILabel>(m_LabelGrid, "LabelMaxPriceValue");
            UILabel labelAuctionName = GuiMgr.GetComponentOnParent<UILabel>(m_LabelGrid, "LabelAuctionName");
            UILabel labelCounsName = GuiMgr.GetComponentOnParent<UILabel>(m_LabelGrid, "LabelCounsTitle");
            UIGrid labelHistoryGrid = GuiMgr.GetComponentOnParent<UIGrid>(m_HistoryPanelGrid, "HistoryListGrid");
            CountDownTool labelCounstDown = GuiMgr.GetComponentOnParent<CountDownTool>(m_LabelGrid, "LabelCounsValue");
            // Any missing label aborts the whole refresh, including cards, big card and confirm
            // panel.
            if (labelMaxPriceVal == null || labelAuctionName == null || labelHistoryGrid == null || labelCounstDown == null || labelCounsName == null)
            {
                return;
            }
            labelMaxPriceVal.text = t.curMaxPrice.ToString();
            // When the stored name is the string "-1", language text 610 is shown instead of a
            // name.
            labelAuctionName.text = t.curMaxPersonName.CompareTo("-1") == 0 ? DataManager.GetLanguage(610) : t.curMaxPersonName;

            //更新历史记录
            for (int i = 0; i < labelHistoryGrid.transform.childCount; i++)
            {
                Transform t1 = labelHistoryGrid.transform.GetChild(i);
                if (t1 != null)
                {
                    // Destroy only takes effect at the end of the frame, so these old rows stay
                    // under the grid for now; the rename sets them apart from the new rows named
                    // "info"+n.
                    t1.gameObject.name = "destroy" + i.ToString();
                    GameObject.Destroy(t1.gameObject);
                }

            }

            UIImageButton imageBtn = GuiMgr.GetComponentOnParent<UIImageButton>(base.gameObject, "Image ButtonStartAuction");
            if (imageBtn == null)
            {
                return;
            }

            

            // curEndTag and nextSatrTag are compared with this server time, so they are absolute
            // times on the same scale.
            long curSrvTime = Global.GetSingel().GetSrvTime();

            // The countdown restarts from the current local real time; only m_fMaxSencends carries
            // the server-based length.
            labelCounstDown.setTagsTime((long)Time.realtimeSinceStartup);
            labelCounstDown.reSetInvoke = false;
            labelCounstDown.onCountDownZero = OnCounstZero;
            //设置当前某状态时间
            if (t.curEndTag > 0 && t.nextSatrTag == -1)
            {
                // Bidding phase: an end time is set and no next start. Example: curEndTag 1000
                // with server time 940 counts down 60, and the start button is enabled.
                labelCounsName.text = DataManager.GetLanguage(616);
                labelCounstDown.m_fMaxSencends = t.curEndTag - curSrvTime;
                imageBtn.isEnabled = true;

            }
            else if (t.curEndTag == -1 && t.nextSatrTag > 0)
            {
                // Waiting phase: counts down to the next start and the start button is disabled.
                // If neither pattern matches, the label text and duration keep their previous
                // values.
                labelCounsName.text = DataManager.GetLanguage(718);
                labelCounstDown.m_fMaxSencends = t.nextSatrTag - curSrvTime;
                imageBtn.isEnabled = false;
            }

            //更新历史记录
            int i1 = 1;
            UILabel labelHistoryName = null;
            UILabel labelHistoryValue = null;
            if (t.historyInfos != null)
            {
                foreach (tagAuctionHistoryInfo historyInfos in t.historyInfos)
                {
                    // A row is only named, parented and shown when both of its labels are found.
                    GameObject hisItem = GameObject.Instantiate(m_HistoryItemTemplet) as GameObject;
                    if (hisItem != null && historyInfos != null)
                    {
                        labelHistoryName = GuiMgr.GetComponentOnParent<UILabel>(hisItem, "LabelHistoryName");
                        labelHistoryValue = GuiMgr.GetComponentOnParent<UILabel>(hisItem, "LabelHistoryValue");
                        if (labelHistoryName != null && labelHistoryValue != null)
                        {
                            labelHistoryName.text = historyInfos.personName;
                            labelHistoryValue.text = historyInfos.successPrice.ToString();

                            // Rows are numbered info1, info2, … in list order, and the counter
                            // only advances for rows actually added.
                            hisItem.name = "info" + i1.ToString();
                            ++i1;
                            hisItem.transform.parent = labelHistoryGrid.gameObject.transform;
                            hisItem.transform.localPosition = Vector3.zero;
                            hisItem.transform.localScale = Vector3.one;
                            hisItem.SetActive(true);
                        }
                    }
                }
            }

            // Asks the grid to lay out the newly parented rows.
            labelHistoryGrid.repositionNow = true;


            //重设竞拍卡牌
            int i2 = 1;
            UILabel labelCardmValue = null;
            UISlider progressCardBar = null;
            UILabel labelCardType = null;
            UISprite spCardbg = null;
            UISprite spTypeBg = null;
            UITexture tHalf = null;
            GameObject go = null;
            // The nth id in playerIds fills slot "CardItem"+n; ids without a matching slot or card
            // are skipped, while the numbering still advances.
            foreach (int pids in t.playerIds)
            {
                Cards c = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_PLAYER, (uint)pids);
                GameObject objCard = GuiMgr.GetSingel().GetPanelObj(m_AuctionCards, "CardItem" + i2.ToString());
                if (c != null && objCard != null)
                {
                    PlayerCards vCard = (PlayerCards)c;
                    if (vCard != null)
                    {
                        labelCardmValue = GuiMgr.GetComponentOnParent<UILabel>(objCard, "LabelmValue");
                        progressCardBar = GuiMgr.GetComponentOnParent<UISlider>(objCard, "Progress BarStarLevel");
                        labelCardType = GuiMgr.GetComponentOnParent<UILabel>(objCard, "LabelType");
                        spCardbg = GuiMgr.GetComponentOnParent<UISprite>(objCard, "SpriteCardbg");
                        spTypeBg = GuiMgr.GetComponentOnParent<UISprite>(objCard, "SpriteType");
                        tHalf = GuiMgr.GetComponentOnParent<UITexture>(objCard, "TextureHalf");

                        go = GuiMgr.GetSingel().GetPanelObj(objCard, "Selected");
                        if (labelCardmValue != null && progressCardBar != null && labelCardType != null && spCardbg != null &&
                            spTypeBg != null && tHalf != null && go != null)
                        {
                            labelCardmValue.text = vCard.GetAbilityVal(ePlayerCardsSmallStations.NONE).ToString();
                            // Star level is divided by 5 to get a 0–1 slider value, e.g. 3 stars
                            // gives 0.6.
                            progressCardBar.sliderValue = vCard.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.STAR_LEVEL) / 5.0f;

                            GuiMgr.SetPlayerHalfTexture(ref tHalf, vCard.itfDataProperty.ToString((uint)ePlayerCardsDataProperty.PIC));

                            // The four positions pick texts 996–999 and sprites
                            // cardtype1–cardtype4; any other value leaves the previous text and
                            // sprite in place.
                            ePlayerCardsBigStations BigType = (ePlayerCardsBigStations)vCard.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.GOOD_LOC);
                            switch (BigType)
                            {
                                case ePlayerCardsBigStations.FORWARD:
                                    labelCardType.text = "@{996}@";
                                    spTypeBg.spriteName = "cardtype1";
                                    break;
                                case ePlayerCardsBigStations.MIDFIELDER:
                                    labelCardType.text = "@{997}@";
                                    spTypeBg.spriteName = "cardtype2";
                                    break;
                                case ePlayerCardsBigStations.BACKCOURT:
                                    labelCardType.text = "@{998}@";
                                    spTypeBg.spriteName = "cardtype3";
                                    break;
                                case ePlayerCardsBigStations.GOALKEEPER:
                                    labelCardType.text = "@{999}@";
                                    spTypeBg.spriteName = "cardtype4";
                                    break;
                            }

                            GuiMgr.SetTeamPanelPlayerCardsStarLevelBg(ref spCardbg, ref c);
                            //选中状态
                            if (pids == t.curShowId)
                            {
                                // Only the slot whose id equals curShowId shows its Selected
                                // marker.
                                go.SetActive(true);
                            }
                            else
                            {
                                go.SetActive(false);
                            }
                        }
                    }
                }
                // Increments even for skipped ids so slot numbers stay aligned with list
                // positions.
                ++i2;


            }

            //显示正在竞拍的玩家大卡牌
            GameObject bigCardParent = GuiMgr.GetSingel().GetPanelObj(m_AuctionCards, "ShowBigCard");
            if (bigCardParent != null)
            {
                GameObject bit = GuiMgr.GetSingel().GetPanelObj(bigCardParent, "BigCard");
                if (bit != null)
                {
                    // Renamed before the deferred Destroy so a lookup of "BigCard" finds only the
                    // new card created below.
                    bit.name = "destroyBigCard";
                    GameObject.Destroy(bit);
                }
                // Builds a fresh card entity for curShowId, scaled to 0.83 inside ShowBigCard.
                GameObject newList = GuiMgr.GetSingel().CreateCardEntity((eCardsType)1, t.curShowId);
                if (newList != null)
                {
                    newList.name = "BigCard";
                    newList.transform.parent = bigCardParent.transform;
                    newList.transform.localScale = new Vector3(0.83f, 0.83f, 1.0f);
                    newList.transform.localPosition = Vector3.zero;
                }
            }
            
            //重设确认拍卖面板
            RestConfirmPanel();
        }
    }
    //倒计时完成后得到的回调函数
    private void OnCounstZero(GameObject labelObj)
    {
        // Called by the countdown at zero and works as a two-step cycle. While either time is
        // positive it starts a 5-second countdown, disables the start button and sets both times
        // to -1. At the next zero both are -1, so it requests a new sync, whose refresh restarts
        // the phase countdown. Example: bidding ends, 5 s pass with the button off, then the
        // system is asked for new info.
        UIImageButton imageBtn = GuiMgr.GetComponentOnParent<UIImageButton>(base.gameObject, "Image ButtonStartAuction");
        CountDownTool labelCounstDown = GuiMgr.GetComponentOnParent<CountDownTool>(m_LabelGrid, "LabelCounsValue");
        if (imageBtn == null || labelCounstDown == null)
        {
            return;
        }
        tagAuctionInfo t = m_AuctionSys.itfAuctionInfo;
        if (t != null)
        {
            if (t.curEndTag > 0 || t.nextSatrTag > 0)
            {
                //刷新拍卖时间 (5秒)
                labelCounstDown.setTagsTime((long)Time.realtimeSinceStartup);
                labelCounstDown.onCountDownZero = OnCounstZero;
                labelCounstDown.reSetInvoke = false;
                labelCounstDown.m_fMaxSencends = 5;
                imageBtn.isEnabled = false;

                t.curEndTag = -1;
                t.nextSatrTag = -1;
            }
            else if (t.curEndTag == -1 && t.nextSatrTag == -1)
            {
                m_AuctionSys.SynchronousAuctionInfo(-1);
            }
        }
    }

    //点击了其他玩家
    private void OnSelectCard(GameObject btn)
    {
        // Uses only the last character of the button name, e.g. "CardItem3" gives "3" and
        // playerIds[2]; this supports single-digit slot numbers only.
        string objs = btn.name[btn.name.Length - 1] + string.Empty;
        objs.Trim();
        if (!string.IsNullOrEmpty(objs))
        {
            // Requests the clicked card's info, which the registered refresh then shows.
            m_AuctionSys.SynchronousAuctionInfo(m_AuctionSys.itfAuctionInfo.playerIds[int.Parse(objs) - 1]);
        }

    }

    //点击了确定进行拍卖
    private void OnConfirm(GameObject btn)
    {
        UILabel selfPriceValue = GuiMgr.GetComponentOnParent<UILabel>(m_ConfirmAuctionPanel, "LabelSelfPriceValue");
        if (selfPriceValue == null)
        {
            return;
        }
        // The label holds whatever RestConfirmPanel or the step buttons last wrote, so it parses
        // as an integer.
        int price = int.Parse(selfPriceValue.text);
        m_AuctionSys.SubmitAuctionInfo(price);
    }

    //点击了返回主界面
    private void OnReturnMainPanelBtnClick(GameObject btn)
    {
        // Shows the main anchor and hides this auction anchor.
        GuiMgr.GetSingel().ShowPanelObj("MainAnchor", true, false);
        GuiMgr.GetSingel().ShowPanelObj("AuctionAnchor", false, true);
    }

    //点击半场竞拍
    private void OnStartAuction(GameObject btn)
    {
        // Re-registers the refresh, syncs the card on show and opens the bid dialog.
        m_AuctionSys.itfRestPanel = RsetAuctionPanel;
        m_AuctionSys.SynchronousAuctionInfo(m_AuctionSys.itfAuctionInfo.curShowId);
        m_ConfirmAuctionPanel.SetActive(true);
    }


    //重设确认拍卖面板
    private void RestConfirmPanel()
    {
        tagAuctionInfo t = m_AuctionSys.itfAuctionInfo;
        if (t != null && Global.GetMainPlayer() != null)
        {
            UILabel labelCurMaxPriceValue = GuiMgr.GetComponentOnParent<UILabel>(m_ConfirmAuctionPanel, "LabelCurMaxPriceValue");
            UILabel labelOnceAddVal = GuiMgr.GetComponentOnParent<UILabel>(m_ConfirmAuctionPanel, "LabelOnecAddValue");
            UILabel labelSelfPriceVal = GuiMgr.GetComponentOnParent<UILabel>(m_ConfirmAuctionPanel, "LabelSelfPriceValue");
            UIImageButton imageBtnConfirm = GuiMgr.GetComponentOnParent<UIImageButton>(m_ConfirmAuctionPanel, "ButtonConfirm");
            if (labelCurMaxPriceValue == null || labelOnceAddVal == null || labelSelfPriceVal == null || imageBtnConfirm == null)
            {
                return;
            }

            labelCurMaxPriceValue.text = t.curMaxPrice.ToString();
            labelOnceAddVal.text = t.curPlayerOnce.ToString();
            // Default bid is one step above the current maximum, e.g. max 500 and step 50 give
            // 550; confirm is enabled only when the player's RMB is strictly greater than 550.
            labelSelfPriceVal.text = (t.curMaxPrice + t.curPlayerOnce).ToString();
            //如果元宝大于最高价则可以购买
            imageBtnConfirm.isEnabled = Global.GetMainPlayer().itfBaseProperty.ToInt((uint)eRoleBaseProperty.RMB) > t.curMaxPrice + t.curPlayerOnce ? true : false;
        }
    }

    void InitPanelData()
    {
        if (m_AuctionSys == null)
        {
            // Each cached reference is looked up only while still null, so a repeated call keeps
            // earlier results.
            m_AuctionSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_AUCTION) as AuctionEntitySys;
        }
        if (m_AuctionCards == null)
        {
            m_AuctionCards = GuiMgr.GetSingel().GetPanelObj(base.gameObject, "AuctionCards");
        }
        if (m_HistoryPanelGrid == null)
        {
            m_HistoryPanelGrid = GuiMgr.GetSingel().GetPanelObj(base.gameObject, "HistoryListPanel");
        }
        if (m_HistoryItemTemplet == null)
        {
            m_HistoryItemTemplet = GuiMgr.GetSingel().GetPanelObj(base.gameObject, "HistoryItem");
        }
        if (m_ConfirmAuctionPanel == null)
        {
            m_ConfirmAuctionPanel = GuiMgr.GetSingel().GetPanelObj(base.gameObject, "ConfirmAuctionPanel");
        }
        if (m_LabelGrid == null)
        {
            m_LabelGrid = GuiMgr.GetSingel().GetPanelObj(base.gameObject, "LabelGrid");
        }
        // If any lookup failed, the close-dialog delegate is not registered.
        if (m_AuctionSys == null || m_AuctionCards == null ||
            m_HistoryPanelGrid == null || m_HistoryItemTemplet == null ||
            m_ConfirmAuctionPanel == null || m_LabelGrid == null)
        {
            return;
        }
        
        m_AuctionSys.itfCloseConfirmPanel = CloseConfirmPanel;
    }

	void Update ()
    {
	    
	}

    void OnDestroy()
    {
        // Clears both delegates so the auction system no longer holds methods of this destroyed
        // panel.
        m_AuctionSys.itfRestPanel = null;
        m_AuctionSys.itfCloseConfirmPanel = null;
    }

    //点击取消购买
    private void OnCanelConfirm(GameObject btn)
    {
        m_ConfirmAuctionPanel.SetActive(false);
    }
    /// <summary>
    /// Handed to the auction system in InitPanelData so it can close the bid dialog.
    /// </summary>
    public void CloseConfirmPanel()
    {
        m_ConfirmAuctionPanel.SetActive(false);
    }

    //减少一口价
    private void OnCutOnce(GameObject btn)
    {
        tagAuctionInfo t = m_AuctionSys.itfAuctionInfo;
        if (Global.GetMainPlayer() != null && t != null)
        {
            int mPayGold = Global.GetMainPlayer().itfBaseProperty.ToInt((uint)eRoleBaseProperty.RMB);
            UILabel labelSelfPriceVal = GuiMgr.GetComponentOnParent<UILabel>(m_ConfirmAuctionPanel, "LabelSelfPriceValue");
            if (labelSelfPriceVal == null)
            {
                return;
            }
            // The label text parses as an integer.
            int lastPrice = int.Parse(labelSelfPriceVal.text);
            // Steps down only while the result stays above the maximum. Example: max 500, step 50,
            // label 600 becomes 550. At 550, 500 is not above 500, so OnMax runs instead.
            if (lastPrice - t.curPlayerOnce > t.curMaxPrice)
            {
                labelSelfPriceVal.text = (lastPrice - t.curPlayerOnce).ToString();
            }
            else
            {
                OnMax(btn);
            }
        }
    }

    //增加一口价
    private void OnAddOnce(GameObject btn)
    {
        tagAuctionInfo t = m_AuctionSys.itfAuctionInfo;
        if (Global.GetMainPlayer() != null && t != null)
        {
            int mPayGold = Global.GetMainPlayer().itfBaseProperty.ToInt((uint)eRoleBaseProperty.RMB);
            UILabel labelSelfPriceVal = GuiMgr.GetComponentOnParent<UILabel>(m_ConfirmAuctionPanel, "LabelSelfPriceValue");
            if (labelSelfPriceVal == null)
            {
                return;
            }
            int lastPrice = int.Parse(labelSelfPriceVal.text);
            // Steps up only while RMB stays strictly above the new price; otherwise it resets to
            // max plus one step. Example: RMB 700, label 650, step 50 resets to 550.
            if (mPayGold > lastPrice + t.curPlayerOnce)
            {
                labelSelfPriceVal.text = (lastPrice + t.curPlayerOnce).ToString();
            }

            else
            {
                labelSelfPriceVal.text = (t.curMaxPrice + t.curPlayerOnce).ToString();
            }
        }
    }
    //加价最多
    private void OnMax(GameObject btn)
    {
        tagAuctionInfo t = m_AuctionSys.itfAuctionInfo;
        if (Global.GetMainPlayer() != null && t != null)
        {
            int mPayGold = Global.GetMainPlayer().itfBaseProperty.ToInt((uint)eRoleBaseProperty.RMB);
            UILabel labelSelfPriceVal = GuiMgr.GetComponentOnParent<UILabel>(m_ConfirmAuctionPanel, "LabelSelfPriceValue");
            if (labelSelfPriceVal == null)
            {
                return;
            }
            int lastPrice = int.Parse(labelSelfPriceVal.text);
            // Changes the label only when the player can strictly afford one step above the
            // maximum; otherwise the label stays as it was.
            if (mPayGold > t.curMaxPrice + t.curPlayerOnce)
            {
                // Rounds RMB down to a whole number of steps, floored at max plus one step.
                // Example: RMB 730 and step 50 give 700; with max 700 the floor of 750 wins.
                labelSelfPriceVal.text = Math.Max((mPayGold / t.curPlayerOnce) * t.curPlayerOnce, t.curMaxPrice + t.curPlayerOnce).ToString();
            }
        }
    }
}
