/*
 * Manages the eight baby-card slots and the bonuses they give. InitData resets every slot to
 * {"-1", "0"}, requests the slot configuration and subscribes to player property changes and card
 * base property changes. A VIP or level change of the player, or a level change of a baby card,
 * requests the configuration again. The configuration reply fills each slot with a guid and a
 * flag, then GetCurUseBabyCards sums the bonus effects of flagged slots into m_arrayAdditions.
 * ChangBabyItemUseCard needs m_iCurSelectIndex set first; it stores the pending guid and use flag,
 * and its reply applies the change locally, fires a baby-change event and calls the refresh and
 * prompt callbacks.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Invoked after the slot configuration or a slot change is applied, so the slot grid can redraw.
/// </summary>
public delegate void RefreshCheerleadersGrid();

/// <summary>
/// 变动提示回调
/// </summary>
/// <param name="message"></param>
public delegate void ShowChangePrompt(string message);

/// <summary>
/// 宝宝相关的逻辑
/// </summary>
public class BabyEntitySys : BaseSystem
{
    #region 具体属性变量
    /// <summary>
    /// 回调 界面刷新
    /// </summary>
    public RefreshCheerleadersGrid restCurUseBabyCallback;
    //变动提示回调
    public ShowChangePrompt m_callBackChangePrompt;

    /// <summary>
    /// 头像效果加成
    /// 0 战力
    /// 1 活力
    /// 2 经验
    /// 3 银币
    /// </summary>
    public float[] m_arrayAdditions = new float[4] { 0, 0, 0, 0 };

    /// <summary>
    /// 当前正在使用的宝宝 最多配置8个
    /// 等级 ,  guid
    /// </summary>
    public string[][] m_arrayCurUseBabyCards = new string[8][];
    //用于装备
    public bool m_bIsUse = true;
    /// <summary>
    /// Slot 0 to 7 chosen by the caller before ChangBabyItemUseCard; -1 means no slot is selected,
    /// and a successful reply resets it to -1.
    /// </summary>
    public int m_iCurSelectIndex = -1;
    /// <summary>
    /// Guid of the card in the pending change, read by the reply callback.
    /// </summary>
    public string m_iCurSelectCardGuid = "-1";
    #endregion

    #region  共性方法
    public override bool InitData(UInt32 uType, Entity entity, byte[] data)
    {

        base.InitData(uType, entity, data);
        // Slots and bonuses are reset before the config request, so until the reply arrives every
        // slot reads as empty.
        m_arrayAdditions = new float[4] { 0, 0, 0, 0 };
        m_arrayCurUseBabyCards = new string[8][] { new string[2] { "-1", "0" }, new string[2] { "-1", "0" },new string[2] { "-1", "0" },
        new string[2] { "-1", "0" },new string[2] { "-1", "0" },new string[2] { "-1", "0" },new string[2] { "-1", "0" },new string[2] { "-1", "0" }};
        // The request is sent before the event subscriptions below are added.
        GetCurUseBabyCardsConfig();
        // Without a main player no change events are subscribed, and the config is only fetched
        // this once.
        if (Global.GetMainPlayer() != null)
        {
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_PROPERTYCHANGE, OnMainPlayerVipChangeEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_BASEPROPERTYCHANGE, OnCardsBasePropertChangeEvent);
        }
        return true;
    }

    /// <summary>
    /// 计算当前已经使用的宝宝集合
    /// </summary>
    public void GetCurUseBabyCards()
    {
        // GetMainPlayer is called without a null check, unlike in InitData.
        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        Cards card = null;

        if (bagSys == null)
        {
            return;
        }
        // Zeroing first makes each call a full recomputation instead of adding onto the previous
        // totals.
        Array.Clear(m_arrayAdditions, 0, m_arrayAdditions.Length);
        foreach (string[] curGuid in m_arrayCurUseBabyCards)
        {
            // For example {"g1", "1"} is counted, while {"g1", "0"} and {"-1", "1"} are skipped.
            if (curGuid[0].CompareTo("-1") != 0 && curGuid[1].CompareTo("1") == 0)
            {
                card = bagSys.itfCardsMgr.GetCards(eCardsType.E_CARDS_BABY, curGuid[0]);
                if (card != null)
                {
                    List<tagCradsDataPropertEffectAddtion> addtions = null;
                    card.GetArryDataPropertVal(out addtions);
                    if (addtions != null)
                    {
                        foreach (tagCradsDataPropertEffectAddtion temp in addtions)
                        {
                            // Effects of the same kind add up across cards, so two POWER effects
                            // of 5 and 3 give m_arrayAdditions[0] = 8; other effect indexes are
                            // ignored.
                            switch (temp.uIndex)
                            {
                                case (uint)eBabyCardsDataProperty.POWER:
                                    m_arrayAdditions[0] = m_arrayAdditions[0] + temp.fVal;
                                    break;
                                case (uint)eBabyCardsDataProperty.ENERGY:
                                    m_arrayAdditions[1] = m_arrayAdditions[1] + temp.fVal;
                                    break;
                                case (uint)eBabyCardsDataProperty.EXP:
                                    m_arrayAdditions[2] = m_arrayAdditions[2] + temp.fVal;
                                    break;
                                case (uint)eBabyCardsDataProperty.MONEY:
                                    m_arrayAdditions[3] = m_arrayAdditions[3] + temp.fVal;
                                    break;

                            }

                        }
                    }
                    card = null;
                }
            }
        }


    }
    /// <summary>
    /// 更换某个加成上的宝宝图 是一个异步方法
    /// 本地记录当前正在装备的宝宝 不然服务器返回也进行统一的处理
    /// </summary>
    public void ChangBabyItemUseCard(string guid, bool isUse)
    {
        // "-1" is the empty-slot marker, so it is never sent as a change.
        if (guid.CompareTo("-1") == 0) return;

        // With no valid slot selected, nothing is sent and the pending fields are not touched.
        if (m_iCurSelectIndex >= 0 && m_iCurSelectIndex < 8)
        {
            ErlKVMessage erlKvMsg = new ErlKVMessage(SMutual2CMsgCMD.BABY_CFG_WEAR);
            m_iCurSelectCardGuid = guid;
            m_bIsUse = isUse;
            // The server slot number is 1-based: index 0 is sent as location 1.
            erlKvMsg.addValue("location", new ErlInt(m_iCurSelectIndex + 1));

            if (isUse)
            {
                erlKvMsg.addValue("baby_uid", new ErlString(m_iCurSelectCardGuid));
            }
            else if (m_arrayCurUseBabyCards[m_iCurSelectIndex][0] == guid)
            {
                // Unequipping is only allowed for the card currently in the slot, and is sent as
                // baby_uid "0".
                erlKvMsg.addValue("baby_uid", new ErlString("0"));
            }
            else
            {
                // Unequipping a card that is not in this slot shows a message and sends nothing.
                UIMessageBox.GetSingel().Show("@{788}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                return;
            }

            MsgManager.GetSingel().SendMsg(erlKvMsg, ChangBabyItemUseCardCallBack);
        }
        
    }

    /// <summary>
    /// 更换宝宝图,卸下宝宝图的回调
    /// </summary>
    /// <param name="c"></param>
    /// <param name="obj"></param>
    private void ChangBabyItemUseCardCallBack(Connect c, object obj)
    {
        ErlKVMessage erlKVMsg = obj as ErlKVMessage;
        if (erlKVMsg != null)
        {
            ErlType erType = erlKVMsg.getValue("msg") as ErlType;

            string erTempStr = erType.getValueString();
            // Compares against the text including its surrounding double quotes.
            if (erTempStr.Equals("\"ok\""))
            {
                BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
                if (bagSys == null)
                {
                    return;
                }
                if (!m_bIsUse)
                {
                    // Only the guid is cleared; the slot's flag at [1] keeps its value.
                    m_arrayCurUseBabyCards[m_iCurSelectIndex][0] = "-1";
                }
                else
                {
                    // When a different card already occupies the slot, its Use property is
                    // switched off before the new guid is stored.
                    if (m_arrayCurUseBabyCards[m_iCurSelectIndex][0].CompareTo(m_iCurSelectCardGuid) != 0 && m_arrayCurUseBabyCards[m_iCurSelectIndex][0].CompareTo("-1") != 0)
                    {
                        Cards oldCard = bagSys.itfCardsMgr.GetCards(eCardsType.E_CARDS_BABY, m_arrayCurUseBabyCards[m_iCurSelectIndex][0]);
                        if (oldCard == null)
                        {
                            // If the old card is not in the bag, handling stops here: the slot,
                            // the pending fields and the callbacks are all left as they were.
                            return;
                        }
                        //取消上一个装备上的卡牌
                        oldCard.itfBaseProperty.SetProperty((uint)eCardsBaseProperty.Use, false);

                    }
                    m_arrayCurUseBabyCards[m_iCurSelectIndex][0] = m_iCurSelectCardGuid;

                }

                Cards card = bagSys.itfCardsMgr.GetCards(eCardsType.E_CARDS_BABY, m_iCurSelectCardGuid);
                // Sets Use to true for an equip and to false for an unequip, on the card named in
                // the request.
                card.itfBaseProperty.SetProperty((uint)eCardsBaseProperty.Use, m_bIsUse);
                // MAX marks that none of the four bonus properties below is positive.
                eBabyCardsDataProperty ebabyPro = eBabyCardsDataProperty.MAX;

                string babyProValInInt = string.Empty;
                string tempMessage = DataManager.GetLanguage(789);
                // The first positive property in the order POWER, ENERGY, EXP, MONEY is reported,
                // so a card with several bonuses reports only one.
                if (card.itfDataProperty.ToInt((uint)eBabyCardsDataProperty.POWER) > 0)
                {
                    ebabyPro = eBabyCardsDataProperty.POWER;
                    babyProValInInt = card.itfDataProperty.ToString((uint)eBabyCardsDataProperty.POWER);
                    tempMessage += DataManager.GetLanguage(682);
                }
                else if (card.itfDataProperty.ToInt((uint)eBabyCardsDataProperty.ENERGY) > 0)
                {
                    ebabyPro = eBabyCardsDataProperty.ENERGY;
                    babyProValInInt = card.itfDataProperty.ToString((uint)eBabyCardsDataProperty.ENERGY);
                    tempMessage += DataManager.GetLanguage(579);
                }
                else if (card.itfDataProperty.ToInt((uint)eBabyCardsDataProperty.EXP) > 0)
                {
                    ebabyPro = eBabyCardsDataProperty.EXP;
                    babyProValInInt = card.itfDataProperty.ToString((uint)eBabyCardsDataProperty.EXP);
                    tempMessage += DataManager.GetLanguage(609);
                }
                else if (card.itfDataProperty.ToInt((uint)eBabyCardsDataProperty.MONEY) > 0)
                {
                    ebabyPro = eBabyCardsDataProperty.MONEY;
                    babyProValInInt = card.itfDataProperty.ToString((uint)eBabyCardsDataProperty.MONEY);
                    tempMessage += DataManager.GetLanguage(682);
                }
                // For a POWER card the reported value is replaced by "0", and an extra text is
                // appended.
                if (ebabyPro == eBabyCardsDataProperty.POWER)
                {
                    babyProValInInt = "0";
                    tempMessage += DataManager.GetLanguage(556);
                }
                if (m_bIsUse)
                {
                    // For example an equipped ENERGY card with value 10 gives newVal "+10" and a
                    // message ending in "+10%".
                    babyProValInInt = "+" + babyProValInInt;
                    tempMessage = DataManager.GetLanguage(760) + tempMessage+DataManager.GetLanguage(749);
                }
                else
                {
                    // An unequip reports the same value with a minus sign, for example "-10".
                    babyProValInInt = "-" + babyProValInInt;
                    tempMessage = DataManager.GetLanguage(790)+tempMessage+DataManager.GetLanguage(592);
                }
                tagEntityBabyChangeEvent t404 = new tagEntityBabyChangeEvent();
                t404.nEventId = (int)(eEntityEvent.ENTITY_EVENT_BABY_CHANGE);
                t404.destProperty = ebabyPro;
                t404.newVal = babyProValInInt;
                tempMessage = tempMessage + babyProValInInt.ToString()+"%";
                if (Global.GetMainPlayer() != null)
                {
                    Global.GetMainPlayer().eventSrv.FireEvent(t404.nEventId, t404);
                }
                // Clears the pending change, so the next change needs the slot index set again.
                m_bIsUse = true;
                m_iCurSelectIndex = -1;
                m_iCurSelectCardGuid = "-1";
                // Bonuses are recomputed from the slot flags, which this callback does not change.
                GetCurUseBabyCards();
                if (restCurUseBabyCallback != null)
                {
                    restCurUseBabyCallback();
                }
                if (m_callBackChangePrompt != null)
                {
                    m_callBackChangePrompt(tempMessage);
                }
               
               
            }
            else if (erTempStr.Equals("\"baby_is_equiped\""))
            {
                //如果这个id已经存在了
                string contentHasExit = DataManager.GetLanguage(537);
                // In this case no slot state or card property is changed.
                UIMessageBox.GetSingel().Show(contentHasExit, true,null,MessageBoxType.E_BUTTON_TYPE_ONE);
            }
        }
    }
    /// <summary>
    /// 首次加载获取已经设置的宝宝
    /// </summary>
    public void GetCurUseBabyCardsConfig()
    {
         // The reply is handled by GetCurUseBabyCardsCallBack, which overwrites slot contents from
         // the server.
         ErlKVMessage erlKvMsg = new ErlKVMessage(SMutual2CMsgCMD.BABY_CFG_INIT);
         MsgManager.GetSingel().SendMsg(erlKvMsg, GetCurUseBabyCardsCallBack);
    }

    /// <summary>
    /// 获取已经设置的宝宝的回调
    /// </summary>
    /// <param name="c"></param>
    /// <param name="obj"></param>
    private void GetCurUseBabyCardsCallBack(Connect c, object obj)
    {
        ErlKVMessage erlKVMsg = obj as ErlKVMessage;
        if (erlKVMsg != null)
        {
            ErlList erArray = erlKVMsg.getValue("msg") as ErlList;
            if (erArray != null)
            {
                // The list index is used as the slot index, so the server must send at most eight
                // entries; slots beyond the list, and slots whose entry is not an array, keep
                // their previous values.
                for (int i = 0; i < erArray.Value.Length; i++)
                {
                    ErlArray temp = erArray.Value[i] as ErlArray;
                    if (temp != null)
                    {
                        string erPos = temp.Value[0].getValueString();
                        string erGuid = temp.Value[1].getValueString();
                        // The tuple's second value is the guid and its first value goes to [1],
                        // the flag checked by GetCurUseBabyCards.
                        m_arrayCurUseBabyCards[i][0] = erGuid;
                        m_arrayCurUseBabyCards[i][1] = erPos;
                    }
                }
                GetCurUseBabyCards();
                //调用回调发送消息
                if (restCurUseBabyCallback != null)
                {
                    restCurUseBabyCallback();
                }
                // The slot panel's reconnection handler is reused to redraw it with the new
                // configuration.
                BasePanel panel2 = GuiMgr.GetSingel().GetBasePanelOnList("BabyCheerleaderAnchor");
                if (panel2 != null)
                {
                    //重新绘制界面
                    panel2.OnReConnection();
                }

            }
           

        }
    }


    /// <summary>
    /// 每个系统都会有的 方法
    /// </summary>
    public override void OnTimer(float fdeltaTime)
    {

    }

    /// <summary>
    /// 角色升级监听
    /// </summary>
    /// <param name="baseEvent"></param>
    private void OnMainPlayerVipChangeEvent(tagBaseEvent baseEvent)
    {
        if (baseEvent.nEventId==(int)(eEntityEvent.ENTITY_EVENT_PROPERTYCHANGE))
        {
            tagEntityProperTyChangeEvent evnet = (tagEntityProperTyChangeEvent)baseEvent;
            if (evnet != null)
            {
                // Only VIP and level changes refetch the slot configuration; other player
                // properties are ignored.
                if (evnet.destProperty == eRoleBaseProperty.VIP || evnet.destProperty == eRoleBaseProperty.LEVEL)
                {
                    GetCurUseBabyCardsConfig();
                }
            }
        }
    }
    /// <summary>
    /// 其他卡牌的属性变化
    /// </summary>
    /// <param name="baseEvent"></param>
    public void OnCardsBasePropertChangeEvent(tagBaseEvent baseEvent)
    {
        tagEntityCardsBasePropertyChangeEvent tempEvt = baseEvent as tagEntityCardsBasePropertyChangeEvent;
        // Only LEVEL changes on baby cards trigger a refetch; other card types or properties are
        // ignored.
        if (tempEvt != null && tempEvt.cardsType == eCardsType.E_CARDS_BABY && tempEvt.uProperty == (uint)eCardsBaseProperty.LEVEL)
        {
            GetCurUseBabyCardsConfig();
        }
    }
    /// <summary>
    /// 对此系统进行清理 这个在使用的时候显示调用
    /// </summary>
    public override void Destory()
    {
        // Mirrors the InitData subscriptions, which were also made only when a main player
        // existed.
        if (Global.GetMainPlayer() != null)
        {
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_BASEPROPERTYCHANGE, OnCardsBasePropertChangeEvent);
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_PROPERTYCHANGE, OnMainPlayerVipChangeEvent);
        }
    }

    /// <summary>
    /// 重连之后数据是否需要清理
    /// </summary>
    public override void OnReConnection()
    {
        // Resets slots and bonuses to their initial values but sends no config request.
        m_arrayAdditions = new float[4] { 0, 0, 0, 0 };
        m_arrayCurUseBabyCards = new string[8][] { new string[2] { "-1", "0" }, new string[2] { "-1", "0" }, new string[2] { "-1", "0" },
        new string[2] { "-1", "0" },new string[2] { "-1", "0" },new string[2] { "-1", "0" },new string[2] { "-1", "0" },new string[2] { "-1", "0" }};
    }
    #endregion
}
