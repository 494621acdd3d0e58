/*
 * Keeps the main player's activity titles, and each entry's claimable flag bGet, in step with
 * server replies and with card, item and property changes. Clearing the list starts a reply chain:
 * general activities, then training, special training and CD-key exchange, each reply handler
 * sending the next request. The last handler sorts the titles and builds m_TitleDistType, which
 * maps condition ids to list positions. Card, item and property events use that index to update
 * counts and notify the panel, and do nothing while it is null. Claim replies update the matching
 * entry and pass a reward text to the panel or a stored callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// Holds all activity state for one main player. InitData subscribes the handlers and starts the
/// init chain, and Destory removes those subscriptions. Between those two calls, server replies and
/// player events both write into the same title list, so the positions used by the change handlers
/// depend on the list not being reordered after the index is built.
/// </summary>
public class ActivityEntitySys :BaseSystem
{
	//回流活动
	public tagReturnActivity m_tagReturn = new tagReturnActivity();
	//最佳阵容活动
	public tagBestLineUpActivity m_tagBestLineUp = new tagBestLineUpActivity();
    /// <summary>
    /// Titles in nSortId order once the init chain finishes. InitData creates the list and
    /// itfListtagActivityTitle creates it lazily. The card, item and property handlers read the
    /// field directly, but only after m_TitleDistType is non-null, and that index is only built
    /// from an existing list.
    /// </summary>
    public List<tagActivityTitle> m_ListtagActivityTitle;
    /// <summary>
    /// One flag per title that has a show-info list. Each flag is set true when the index is built
    /// and again whenever a change handler updates a condition of that title. Handlers index it by
    /// the title's position in m_ListtagActivityTitle, the same position stored in the index
    /// entries.
    /// </summary>
    public List<bool> m_BPanelShouldRest;
    /// <summary>
    /// Maps a condition id to every place that id appears as a condition. Each int[] is
    /// {conditionId, titleIndex, showInfoIndex, conditionIndex}. It is nulled at the start of each
    /// general init reply and rebuilt at the end of the CD-key reply; the card, item and property
    /// handlers return early while it is null.
    /// </summary>
    public Dictionary<int, List<int[]>> m_TitleDistType;
    /// <summary>
    /// Stored by SendClickTrainingMsg only when no callback is already pending. It is invoked once
    /// when a successful training reply arrives and is then cleared, so a second click made before
    /// the reply keeps the first caller's callback.
    /// </summary>
    public OnTrainingSuccess OnTrainingSuccessCallBack;
    /// <summary>
    /// Same pattern as the training callback: it is stored only if empty, invoked after a
    /// special-training reply that is not a plain atom, and then set back to null.
    /// </summary>
    public OnSpecialTrainingSuccess OnSpecialTrainingSuccessCallBack;
    /// <summary>
    /// Overwritten on every CD-key request. It is invoked and cleared only when the reply atom is
    /// "ok"; every other reply leaves it in place.
    /// </summary>
    public OnGetCdkeyAwardSuccess OnGetCdkeyAwardSuccessCallBack;
    public int nInitCount = 0;
    /// <summary>
    /// Overwritten on every cumulative-recharge claim. It receives the reward text when the reply
    /// carries an array, and it is not cleared afterwards.
    /// </summary>
    public OnGetRechargeAwardSuccess onGetRechargeAwardSuccessCallBack;
    //控制活动面板显示按钮有多个活动
    public bool[] m_bArrayOpenActivity = new bool[13];
    
    #region DataFunction

    /// <summary>
    /// Rebuilds m_BPanelShouldRest and m_TitleDistType from scratch by walking every title, show
    /// info and condition. Example: if title 2, show info 0 has conditions with ids 100 and 200,
    /// key 100 gets {100,2,0,0} and key 200 gets {200,2,0,1}. An id used in several places gets one
    /// entry per place. Indices refer to the list order at build time, so the list must already be
    /// sorted; OnRecInitCDkeyActivityMsg sorts it just before the call.
    /// </summary>
    void DistActivityTitleByTpye(List<tagActivityTitle> activityTitles)
    {
        // A null list leaves both the old flags and the old index untouched.
        if(activityTitles == null)
        return ;

        
        // The flag list is replaced, not cleared, so flags from an earlier build never carry over.
        // The count passed in is only a capacity hint, so the list still starts empty.
        m_BPanelShouldRest = new List<bool>(activityTitles.Count);

        // A fresh dictionary means ids that vanished from the new data no longer resolve to stale
        // positions.
        m_TitleDistType = new Dictionary<int,List<int[]>>();

        for (int i =0 ;i < activityTitles.Count ; i ++)
        {
            tagActivityTitle activityTitle = activityTitles[i];
            // Titles without a show-info list are skipped and get no flag.
            if (activityTitle.m_ListTagShowInfo == null)
                continue;

            // Every indexed title starts marked as needing a panel reset.
            m_BPanelShouldRest.Add(true);

            for(int j= 0 ; j < activityTitle.m_ListTagShowInfo.Count ; j++)
            {
                tagActivityShowInfo act_ShowInfo = activityTitle.m_ListTagShowInfo[j];
                // Show infos without a condition list add nothing to the index.
                if (act_ShowInfo.tagListItemCondition == null)
                    continue;

                for(int g =0 ; g < act_ShowInfo.tagListItemCondition.Count ; g++)
                {
                    tagActivityItemCondition tagShowCond = act_ShowInfo.tagListItemCondition[g];

                    List<int[]> distTypes = null;
                    
                    // When the id is new, TryGetValue sets distTypes to null, so a fresh list is
                    // made. The indexer write below then inserts the new list, or rewrites the
                    // same reference for an existing one.
                    m_TitleDistType.TryGetValue(tagShowCond.nConditId,out distTypes);
                    if (distTypes == null)
                    {
                        distTypes = new List<int[]>();
                    }

                    // The stored path lets handlers reach a condition directly as
                    // title[i].m_ListTagShowInfo[j].tagListItemCondition[g], without searching.
                    int[] outKey = new int[] {tagShowCond.nConditId,i,j,g};
                    distTypes.Add(outKey);
                    m_TitleDistType[tagShowCond.nConditId] = distTypes;
                } 
            }
        }
    }
     
    //NOTE:changedata发送事件通知ActivityPanel界面刷新数据
    void SendDataChangeEvent(int index)
    {
        // Without a main player there is no event service to fire on, so the notification is
        // dropped. The event carries the title index, so a listener can refresh just that title.
        if(Global.GetMainPlayer() != null)
        {
            tagActivityPaneRest evt = new tagActivityPaneRest();
            evt.nEventId = (int)eEntityEvent.ACTIVITY_EVENT_PANEL_REST;
            evt.indexInArray = index;
            Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ACTIVITY_EVENT_PANEL_REST,evt);
        }
    }

    /// <summary>
    /// Card add and card destroy share OnCardsChangeEndEvent, which tells them apart by nEventId.
    /// Item add and item delete share OnItemNumChangeEvent, which uses the event's change type.
    /// Destory removes each of these subscriptions. Nothing is subscribed if the main player does
    /// not exist yet.
    /// </summary>
    void RegistEvents()
    {
        if(Global.GetMainPlayer() != null)
        {
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ADD,OnCardsChangeEndEvent); 
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_DESTORY,OnCardsChangeEndEvent);

            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_PROPERTYCHANGE,OnMainPlayerPropertyChangeEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ADD_ITEM_NUM,OnItemNumChangeEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_DEL_ITEM_NUM,OnItemNumChangeEvent);
        }
    }

    //入背包本子数额发生变化
    void OnItemNumChangeEvent(tagBaseEvent baseEvent)
    {
        // While the list is being reloaded the index is null, and item changes are ignored until
        // the chain rebuilds it.
        if(m_TitleDistType == null)
            return ;

        
        // Events that are not item-count events fail the cast and are ignored.
        EntityCardsChangeItemNumEvent eve = baseEvent as EntityCardsChangeItemNumEvent;
        if(eve != null)
        {
            switch(eve.changeTyep)
            {
                case EntityCardsChangeItemNumEvent.eItemChangeType.M_ITEM_ADD:
                    {
                        tagEntityCardsAddItemNumEvent tagEveAddItemNum = eve as tagEntityCardsAddItemNumEvent;
                        if(tagEveAddItemNum != null)
                        {
                            // A missing card ends the handler outright; nothing runs after the
                            // switch, so this acts like a break.
                            ItemCards itemCard = tagEveAddItemNum.cardsItem;

                            if(itemCard == null)
                            return ;

                            // Data property 0 of the card is the id that DistActivityTitleByTpye
                            // stored as nConditId, so it is the lookup key.
                            int ctId = (int)itemCard.itfDataProperty.ToInt(0);

                            List<int[]> listCondLoc = null;
                            // Item ids that no condition uses find no list, and the event does
                            // nothing.
                            m_TitleDistType.TryGetValue(ctId,out listCondLoc);

                            if(listCondLoc != null)
                            {
                                foreach(int[] arrkey in listCondLoc)
                                {
                                    // The title list may have been cleared since the index was
                                    // built, by a recharge or timeout refresh (its refill drops the
                                    // index until it is rebuilt). Entries that point past the
                                    // current end are skipped.
                                    if(arrkey[1] >= m_ListtagActivityTitle.Count)
                                    continue;
                                    
                                    // The stored path indexes straight into the nested lists. It
                                    // relies on the show-info and condition lists keeping the
                                    // shape they had when the index was built.
                                    tagActivityItemCondition tagActCond = m_ListtagActivityTitle[arrkey[1]].m_ListTagShowInfo[arrkey[2]].tagListItemCondition[arrkey[3]];
                                    if(tagActCond != null)
                                    {
                                        // Marks the title so the panel knows its data changed.
                                        m_BPanelShouldRest[arrkey[1]] = true;

                                        // The count becomes the item's current stack size
                                        // (itfOverlayNum), an absolute value rather than a delta,
                                        // so repeated events for the same item never double count.
                                        // Example: need 5, stack goes from 3 to 6, count becomes
                                        // 6.
                                        tagActCond.nConditDoneNum = (int)itemCard.itfOverlayNum ;
                                        tagActivityShowInfo showInfo =  m_ListtagActivityTitle[arrkey[1]].m_ListTagShowInfo[arrkey[2]];
                                        if(showInfo != null)
                                        {
                                            // The entry is claimable only if every condition of
                                            // this show info has reached its need and claims
                                            // remain (nDoneNum < nTotalNum). Example: conditions
                                            // 6/5 and 2/2 with 0 of 1 claims done give true. With
                                            // 1 of 1 done the result is false whatever the counts.
                                            bool bOK = true;
                                            
                                            foreach(tagActivityItemCondition con in showInfo.tagListItemCondition)
                                            {
                                                if(con.nConditDoneNum < con.nConditNeedNum)
                                                {
                                                    bOK = false;
                                                    break;
                                                }
                                            }

                                            if(showInfo.nDoneNum >= showInfo.nTotalNum)
                                            {
                                                bOK = false;
                                            }

                                            showInfo.bGet = bOK;
                                            // Stores the condition and show info back into the
                                            // slots they were read from.
                                            m_ListtagActivityTitle[arrkey[1]].m_ListTagShowInfo[arrkey[2]].tagListItemCondition[arrkey[3]] = tagActCond;
                                            m_ListtagActivityTitle[arrkey[1]].m_ListTagShowInfo[arrkey[2]] = showInfo;
                                            // One notification per index entry, so a title holding
                                            // the id in several conditions is notified several
                                            // times.
                                            SendDataChangeEvent(arrkey[1]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                // Same update as the add branch, except that titles of the show-number type are
                // skipped. Their counts are therefore not lowered when items are removed.
                case EntityCardsChangeItemNumEvent.eItemChangeType.M_ITEM_DEL:
                    tagEntityCardsDelItemNumEvent tagDelItemNum = (eve as tagEntityCardsDelItemNumEvent);
                    if(tagDelItemNum != null)
                    {
                        // The item is taken from the delete event; a null item returns from the
                        // whole handler.
                        ItemCards itemCard = (tagDelItemNum as tagEntityCardsDelItemNumEvent).cardsItem as ItemCards;
                        
                        if(itemCard == null)
                            return ;
                        
                        int ctId = (int)itemCard.itfDataProperty.ToInt(0);
 
                        List<int[]> listCondLoc = null;
                        
                        m_TitleDistType.TryGetValue(ctId,out listCondLoc);
                        
                        // An item id with no conditions only leaves the switch.
                        if( listCondLoc == null)
                            break;
                        
                        foreach(int[] keyloc in listCondLoc)
                        {
                            // Positions beyond the current list end are skipped, as in the add
                            // branch.
                            if(keyloc[1] >= m_ListtagActivityTitle.Count)
                            continue;
                            
                            tagActivityTitle activityTitle = m_ListtagActivityTitle[keyloc[1]];
                            // For show-number titles the count reached earlier stays when items
                            // are removed.
                            if(activityTitle.nMType == (int)eActivityTitleMType.EActivity_Show_Number_Type )
                            {
                                continue;
                            }

                            tagActivityItemCondition tagActCond = m_ListtagActivityTitle[keyloc[1]].m_ListTagShowInfo[keyloc[2]].tagListItemCondition[keyloc[3]];
                            if(tagActCond != null)
                            {
                                m_BPanelShouldRest[keyloc[1]] = true;
                                
                                // As on add, the count is set to the remaining stack size.
                                // Example: need 5, stack drops from 6 to 2, count becomes 2 and
                                // bGet turns false.
                                tagActCond.nConditDoneNum = (int)itemCard.itfOverlayNum ;
                                tagActivityShowInfo showInfo =  m_ListtagActivityTitle[keyloc[1]].m_ListTagShowInfo[keyloc[2]];
                                if(showInfo != null)
                                {
                                    bool bOK = true;

                                    foreach(tagActivityItemCondition con in showInfo.tagListItemCondition)
                                    {
                                        if(con.nConditDoneNum < con.nConditNeedNum)
                                        {
                                            bOK = false;
                                            break;
                                        }
                                    }
                                                                        
                                    // Claims used up override met conditions, so bGet ends false.
                                    if(showInfo.nDoneNum >= showInfo.nTotalNum)
                                    {
                                        bOK = false;
                                    }

                                    showInfo.bGet = bOK;
                                    m_ListtagActivityTitle[keyloc[1]].m_ListTagShowInfo[keyloc[2]].tagListItemCondition[keyloc[3]] = tagActCond;
                                    m_ListtagActivityTitle[keyloc[1]].m_ListTagShowInfo[keyloc[2]] = showInfo;
                                    // The panel is told which title changed.
                                    SendDataChangeEvent(keyloc[1]);
                                }
                            }
                        }
                    }     
                    break;
            }
        }
    }

    //卡片属性发生变化
    public void OnCardsChangeEndEvent(tagBaseEvent baseEvent)
    {
        // Card changes that arrive while the index is null, between a clear and the end of the
        // chain, are dropped.
        if(m_TitleDistType == null)
            return ;
        
        // The bag system is needed to look up the added card by type and GUID.
        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if(bagSys == null)
            return ;

        // These values act as sentinels: card type NONE, id -1 and star level -1 mean nothing
        // usable was read from the event.
        eCardsType cardsType = eCardsType.E_CARDS_NONE;
        int nEventId = baseEvent.nEventId;
        
        Cards cards = null;
        int ctId = -1; //conditId        
        int startLevl = -1 ;

        switch (nEventId)
        {
            // Add: the card is fetched from the bag. Its id (data property 0) and the event's star
            // level are taken only if the card exists; otherwise both stay -1 and the handler
            // returns below.
            case (int)eEntityEvent.ENTITY_EVENT_CARDS_ADD:
                tagEntityCardsAddEvent eveAdd = baseEvent as tagEntityCardsAddEvent;
                if (eveAdd != null)
                {
                    cardsType = eveAdd.cardsType;
                    cards = bagSys.itfCardsMgr.GetCards(eveAdd.cardsType, eveAdd.nGUID);
                    if (cards != null)
                    {
                        ctId = cards.itfDataProperty.ToInt(0);

                        startLevl = eveAdd.startLevl;

                    }
                }
                break;

            // Destroy: the id and star level come from the event's own sid and startLevl fields
            // rather than from the bag lookup.
            case (int)eEntityEvent.ENTITY_EVENT_CARDS_DESTORY:
                tagEntityCardsDestroyEvent evedes = baseEvent as tagEntityCardsDestroyEvent;
                if (evedes != null)
                {
                    cardsType = evedes.cardsType;
                    cards = bagSys.itfCardsMgr.GetCards(evedes.cardsType, evedes.nGUID);
                    ctId = (int)(evedes.sid);

                    startLevl = (int)(evedes.startLevl);
                }
                break;
        }

        // Any other event id, or an add whose card was not found, leaves ctId at -1 and ends here.
        if (ctId == -1)
            return;

        // Without a star level the second pass by star-level goods id could not run, so the whole
        // event is skipped.
        if (startLevl == -1)
            return ;


        // A NONE card type has no star-level mapping and no condition update.
        if(cardsType != eCardsType.E_CARDS_NONE)
        {
            List<int[]> listCondLoc = null;
            // First pass: conditions keyed directly on this card's id.
            m_TitleDistType.TryGetValue(ctId,out listCondLoc);

            //具体的卡片
            if( listCondLoc != null)
            {
                foreach(int[] keyloc in listCondLoc)
                {
                    // Stale positions from a list cleared after the index was built are skipped.
                    if(keyloc[1] >= m_ListtagActivityTitle.Count)
                    continue;
                    
                    tagActivityTitle activityTitle = m_ListtagActivityTitle[keyloc[1]];
                    if(activityTitle != null)
                    {
                        // Show-number titles ignore card destruction, so their count only rises
                        // from card events.
                        if(activityTitle.nMType == (int)eActivityTitleMType.EActivity_Show_Number_Type
                            && nEventId == (int)eEntityEvent.ENTITY_EVENT_CARDS_DESTORY)
                        {
                            continue;
                        }

                        tagActivityItemCondition tagActCond = m_ListtagActivityTitle[keyloc[1]].m_ListTagShowInfo[keyloc[2]].tagListItemCondition[keyloc[3]];
                        if(tagActCond != null)
                        {
                            m_BPanelShouldRest[keyloc[1]] = true;

                            // Unlike item events, card events change the count by one: add gives
                            // +1, destroy gives -1. Example: need 3, count 2, one card added gives
                            // 3. The entry then becomes claimable if the other conditions are met
                            // and claims remain.
                            if(nEventId == (int)eEntityEvent.ENTITY_EVENT_CARDS_DESTORY)
                            {
                                tagActCond.nConditDoneNum = tagActCond.nConditDoneNum -1;
                            }
                            else if (nEventId == (int)eEntityEvent.ENTITY_EVENT_CARDS_ADD)
                            {
                                tagActCond.nConditDoneNum = tagActCond.nConditDoneNum + 1;
                            }

                            tagActivityShowInfo showInfo =  m_ListtagActivityTitle[keyloc[1]].m_ListTagShowInfo[keyloc[2]];
                            if(showInfo != null)
                            {

                                bool bOK = true;

                                // Same claimable rule as the item handler: every condition met and
                                // nDoneNum below nTotalNum.
                                foreach(tagActivityItemCondition con in showInfo.tagListItemCondition)
                                {
                                    if(con.nConditDoneNum < con.nConditNeedNum)
                                    {
                                        bOK = false;
                                        break;
                                    }
                                }
                                                                    
                                if(showInfo.nDoneNum >= showInfo.nTotalNum)
                                {
                                    bOK = false;
                                }
                                
                                showInfo.bGet = bOK;
                                m_ListtagActivityTitle[keyloc[1]].m_ListTagShowInfo[keyloc[2]].tagListItemCondition[keyloc[3]] = tagActCond;
                                m_ListtagActivityTitle[keyloc[1]].m_ListTagShowInfo[keyloc[2]] = showInfo;
                                // The panel is notified for each matching index entry.
                                SendDataChangeEvent(keyloc[1]);
                            }
                        }
                    }
                }
            }

            //等级
            int startLevlGoodsId = GoodsIdByCardStartLevl(cardsType,startLevl);
            // Second pass: the card's type and star level map to a fixed goods id from
            // GoodsIdByCardStartLevl, and conditions keyed on that id are counted the same way. A
            // result of -1 means no mapping and skips the pass. Example: a player card at star
            // level 4 also updates conditions keyed on 44011.
            if(startLevlGoodsId != -1)
            {
                // TryGetValue overwrites listCondLoc and resets it to null when this goods id is
                // not indexed, so the first pass's list is never reused.
                m_TitleDistType.TryGetValue(startLevlGoodsId,out listCondLoc);
                //具体的卡片
                if( listCondLoc != null)
                {
                    foreach(int[] keyloc in listCondLoc)
                    {
                        if(keyloc[1] >= m_ListtagActivityTitle.Count)
                        continue;
                        
                        tagActivityTitle activityTitle = m_ListtagActivityTitle[keyloc[1]];
                        if(activityTitle != null)
                        {
                            // Destruction is ignored for show-number titles here too.
                            if(activityTitle.nMType == (int)eActivityTitleMType.EActivity_Show_Number_Type
                                && nEventId == (int)eEntityEvent.ENTITY_EVENT_CARDS_DESTORY)
                            {
                                continue;
                            }
                            
                            tagActivityItemCondition tagActCond = m_ListtagActivityTitle[keyloc[1]].m_ListTagShowInfo[keyloc[2]].tagListItemCondition[keyloc[3]];
                            if(tagActCond != null)
                            {
                                m_BPanelShouldRest[keyloc[1]] = true;

                                // Same ±1 step as the first pass. A card that matches both its own
                                // id and a star-level id moves two separate conditions.
                                if(nEventId == (int)eEntityEvent.ENTITY_EVENT_CARDS_DESTORY)
                                {
                                    tagActCond.nConditDoneNum = tagActCond.nConditDoneNum - 1;
                                }
                                else if (nEventId == (int)eEntityEvent.ENTITY_EVENT_CARDS_ADD)
                                {
                                    tagActCond.nConditDoneNum = tagActCond.nConditDoneNum + 1;
                                }

                                tagActivityShowInfo showInfo =  m_ListtagActivityTitle[keyloc[1]].m_ListTagShowInfo[keyloc[2]];
                                if(showInfo != null)
                                {
                                    bool bOK = true;

                                    foreach(tagActivityItemCondition con in showInfo.tagListItemCondition)
                                    {
                                        if(con.nConditDoneNum < con.nConditNeedNum)
                                        {
                                            bOK = false;
                                            break;
                                        }
                                    }
                                                                        
                                    if(showInfo.nDoneNum >= showInfo.nTotalNum)
                                    {
                                        bOK = false;
                                    }

                                    showInfo.bGet = bOK;
                                    m_ListtagActivityTitle[keyloc[1]].m_ListTagShowInfo[keyloc[2]].tagListItemCondition[keyloc[3]] = tagActCond;
                                    m_ListtagActivityTitle[keyloc[1]].m_ListTagShowInfo[keyloc[2]] = showInfo;
                                    // Each touched title gets its own panel event.
                                    SendDataChangeEvent(keyloc[1]);
                                }
                            }
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// Runs for every level-change event but acts only when destProperty is LEVEL. For level
    /// titles, each entry whose nTotalNum is at or below the current level and whose state is still
    /// -1 becomes state 0 and claimable. Example: at level 20, an entry with total 15 and state -1
    /// flips, while one with total 25, or one already at state 1, is left alone. It neither marks
    /// m_BPanelShouldRest nor sends the panel event.
    /// </summary>
    public void OnMainPlayerLevelChangeEvent(tagBaseEvent baseEvent)
    {
        tagEntityProperTyChangeEvent eve = baseEvent as tagEntityProperTyChangeEvent;
        if(eve.destProperty == eRoleBaseProperty.LEVEL)
        {
            // The level is read from the player, not from the event's new value.
            int iLevel = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.LEVEL);
            for(int i = 0; i != itfListtagActivityTitle.Count ; ++i)
            {
                if(itfListtagActivityTitle[i].nMType == (int)eActivityType.E_Activity_Level)
                {
                    for(int j = 0; j != itfListtagActivityTitle[i].m_ListTagShowInfo.Count;  ++j )
                    {
                        // Only state -1 entries change, so claimed entries (state 1) never become
                        // claimable again.
                        if(itfListtagActivityTitle[i].m_ListTagShowInfo[j].nTotalNum <= iLevel
                           && itfListtagActivityTitle[i].m_ListTagShowInfo[j].nButtonState == -1)
                        {
                            itfListtagActivityTitle[i].m_ListTagShowInfo[j].nButtonState = 0;
                            itfListtagActivityTitle[i].m_ListTagShowInfo[j].bGet = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fixed table from card type and star level to a goods id that activity conditions use as a
    /// key; -1 means there is no entry. Player cards map star levels 3 to 6, equipment and baby
    /// cards 3 to 5. Team-icon cards map to one id whatever their star level. Other types or levels
    /// give -1, and the caller then skips its second pass.
    /// </summary>
    public int GoodsIdByCardStartLevl(eCardsType cardsType ,int startLevl)
    {
        int retGoodsId = -1 ;

        switch(cardsType)
        {
            case eCardsType.E_CARDS_PLAYER:
            {
                switch(startLevl)
                {
                    case 3:
                        retGoodsId = 44008;
                        break;
                    case 4:
                        retGoodsId = 44011;
                        break;
                    case 5:
                        retGoodsId = 44014;
                        break;
                    case 6:
                        retGoodsId = 46014;
                        break;
                }
            }
                break;
            case eCardsType.E_CARDS_EQUIP:
            {
                switch(startLevl)
                {
                    case 3:
                        retGoodsId = 44009;
                        break;
                    case 4:
                        retGoodsId = 44012;
                        break;
                    case 5:
                        retGoodsId = 44015;
                        break;
                }
            }
                break;
            case eCardsType.E_CARDS_BABY:
            {
                switch(startLevl)
                {
                    case 3:
                        retGoodsId = 44007;
                        break;
                    case 4:
                        retGoodsId = 44010;
                        break;
                    case 5:
                        retGoodsId = 44013;
                        break;
                }
            }
                break;
            case eCardsType.E_CARDS_TEAMICON:
                retGoodsId = 41080;
                break;
        }

        return retGoodsId;
    }

    /// <summary>
    /// Maps four player properties to the goods ids that conditions use for them. Any other
    /// property gives -1, and OnMainPlayerPropertyChangeEvent then ignores the change.
    /// OnRecInitActivityMsg reads MONEY and RMB for ids 48001 and 48002, the same ids mapped here.
    /// </summary>
    public int GoodsIdByPropertyType(eRoleBaseProperty propertyType)
    {
        int retGoodsId = -1;
        switch(propertyType)
        {
            case eRoleBaseProperty.MONEY:
                retGoodsId = 48001;
                break;
            case eRoleBaseProperty.RMB:
                retGoodsId = 48002;
                break;
            case eRoleBaseProperty.HONOR:
                retGoodsId = 48003;
                break;
            case eRoleBaseProperty.ACHIEVE_POINT:
                retGoodsId = 48004;
                break;
        }

        return retGoodsId;
    }

    //玩家属性数值发生变化
    public void OnMainPlayerPropertyChangeEvent(tagBaseEvent baseEvent)
    {
        // Property changes are ignored while the titles are being reloaded.
        if(m_TitleDistType == null)
            return ;

        tagEntityProperTyChangeEvent eve = baseEvent as tagEntityProperTyChangeEvent;
        if(eve != null)
        {
            // Only properties with a goods-id mapping can affect conditions.
            int prpId = GoodsIdByPropertyType(eve.destProperty);
            if(prpId != -1)
            {
                List<int[]> listCondLoc = null;
                m_TitleDistType.TryGetValue(prpId,out listCondLoc);
                
                //具体属性
                if( listCondLoc != null)
                {
                    foreach(int[] keyloc in listCondLoc)
                    {
                        // Positions past the current list end are skipped.
                        if(keyloc[1] >= m_ListtagActivityTitle.Count)
                        continue;

                        tagActivityTitle activityTitle = m_ListtagActivityTitle[keyloc[1]];
                        if(activityTitle != null)
                        {
                            // For show-number titles a decrease is ignored, so the shown count
                            // keeps rising values only. Both strings go through int.Parse, which
                            // throws on text that is not an integer. Example: old 500 and new 300
                            // skips the entry; old 300 and new 500 proceeds.
                            if(activityTitle.nMType == (int)eActivityTitleMType.EActivity_Show_Number_Type
                                && int.Parse(eve.newVal) < int.Parse(eve.oldVal))
                            {
                                continue;
                            }

                            tagActivityItemCondition tagActCond = m_ListtagActivityTitle[keyloc[1]].m_ListTagShowInfo[keyloc[2]].tagListItemCondition[keyloc[3]];
                            if(tagActCond != null)
                            {

                                m_BPanelShouldRest[keyloc[1]] = true;

                                // The condition takes the new property value itself, not the
                                // difference. Example: money goes from 300 to 800 with need 500,
                                // so the count becomes 800 and the condition is met.
                                tagActCond.nConditDoneNum = int.Parse(eve.newVal);

                                tagActivityShowInfo showInfo =  m_ListtagActivityTitle[keyloc[1]].m_ListTagShowInfo[keyloc[2]];
                                if(showInfo != null)
                                {
                                    bool bOK = true;


                                    foreach(tagActivityItemCondition con in showInfo.tagListItemCondition)
                                    {
                                        if(con.nConditDoneNum < con.nConditNeedNum)
                                        {
                                            bOK = false;
                                            break;
                                        }
                                    }
                                                                        
                                    // With all claims used, bGet stays false even if the new value
                                    // meets every need.
                                    if(showInfo.nDoneNum >= showInfo.nTotalNum)
                                    {
                                        bOK = false;
                                    }
  
                                    showInfo.bGet = bOK;
                                    m_ListtagActivityTitle[keyloc[1]].m_ListTagShowInfo[keyloc[2]].tagListItemCondition[keyloc[3]] = tagActCond;
                                    m_ListtagActivityTitle[keyloc[1]].m_ListTagShowInfo[keyloc[2]] = showInfo;
                                    // The panel is notified with the title's position.
                                    SendDataChangeEvent(keyloc[1]);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    
    #endregion
    
    #region FunctionInterFace
    
    //init from server
    public override bool InitData(uint uType, Entity entity, byte[] data)
	{
		// Starts from a fresh title list with m_bEnterGame false, so OnTimer does nothing until a
		// reply sets the flag again.
		base.InitData(uType, entity, data);

        m_ListtagActivityTitle = new List<tagActivityTitle>();
		// Card, item and property handlers are subscribed here, but they stay no-ops until the
		// init chain builds m_TitleDistType.
		RegistEvents();
		m_bEnterGame = false;

        //充值成功 ,断线重连
        MsgManager.GetSingel().eventSrv.SubscribeEvent(S2CMsgCMD.Recharge, OnRecRechargeSuccessMsg);
        // Recharge and timeout-update messages each clear the titles and restart the init chain;
        // Destory removes both handlers.
        MsgManager.GetSingel().eventSrv.SubscribeEvent(S2CMsgCMD.TIMEOUT_UPDATE__ACTIVITY,OnRecUpdateActivityMsg);

        if (itfListtagActivityTitle.Count != 0)
            itfListtagActivityTitle.Clear();


        // Starts the reply chain. The titles are complete only after OnRecInitCDkeyActivityMsg
        // runs.
        SendInitActivityMsg();

        // Level changes feed OnMainPlayerLevelChangeEvent, which flips level entries to claimable.
        Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_LEVEL_CHANGE, OnMainPlayerLevelChangeEvent);
        return true;
	}

    //回流活动
    public void OnReceiveReturnActivityMsg(tagBaseEvent baseEvent)
    {
        // m_bEnterGame is set for any message event, even one whose value is not "ok".
        tagMsgEvent MsgEvent = baseEvent as tagMsgEvent;
        if (MsgEvent != null)
        {
            m_bEnterGame = true;
            ErlKVMessage kvMsg = MsgEvent.msg;
            if (kvMsg != null)
            {
                ErlAtom atomMsg = kvMsg.getValue("msg") as ErlAtom;
                if (atomMsg != null)
                {
                    string value = atomMsg.Value;
                    // An empty value is ignored without further change.
                    if (string.IsNullOrEmpty(value))
                        return;

                    // Only an "ok" reply marks the return activity, sets panel flag 10 and shows
                    // the message box with OnReturnActivityTipCallBack.
                    if (value.Equals("ok"))
                    {
                        m_tagReturn.bReturn = true;
                        //控制红点
                        m_bArrayOpenActivity[10] = true;
                        UIMessageBox.GetSingel().Show("@{572}@", true, OnReturnActivityTipCallBack, MessageBoxType.E_BUTTON_TYPE_ONE);
                    }
                }
            }
        }
    }

    //回流活动奖励提示点击ok后的回调
    public void OnReturnActivityTipCallBack(bool flag)
    {
        // Only a confirm (flag true) opens the activity panel. MainAnchor is hidden only when the
        // ActivityAnchor object was returned, and the panel is told to open on the return-activity
        // type.
        if (flag == true)
        {
            GameObject actObj = GuiMgr.GetSingel().ShowPanelObj("ActivityAnchor", true);
            if (actObj != null)
            {
                GuiMgr.GetSingel().ShowPanelObj("MainAnchor", false, true);
                ActivityPanel actPanel = GuiMgr.GetComponentOnParent<ActivityPanel>(actObj, "ActivityPanel");
                if (actPanel != null)
                {
                    actPanel.itfFirstShowPlaneType = eActivityType.E_Activity_Return;
                }

            }
        }
    }

    public override void BackInit()
    {


    }
	
	/// <summary>
	/// Acts only during a server-time second whose seconds field is 0, and only after a reply has
	/// set m_bEnterGame. On those ticks it recomputes training and special-training availability.
	/// Between ticks bGet keeps whatever the last check or reply set.
	/// </summary>
	public override void OnTimer(float fdeltaTime)
	{
		// Server time in seconds, converted with Utils.GetTime so that the hour and seconds fields
		// can be read.
		int srvTimer = Global.GetSingel().GetSrvTime();
		DateTime srvTime = Utils.GetTime(srvTimer);
        int hour = srvTime.Hour;
        int second = srvTime.Second;
        if (second == 0 && m_bEnterGame)//刷活动时，时间改为0
        {

            for (int i = 0; i != itfListtagActivityTitle.Count; ++i)
            {
                // With fewer than 9 sessions in total and fewer than 3 today, the entry is
                // claimable once server time passes nTimeSpan, which the replies set to the last
                // session time plus 1800 seconds. Example: last session at t; a tick at t+1860
                // gives true and at t+1200 false. Three today gives false. At 9 or more in total,
                // bGet is left unchanged.
                if (itfListtagActivityTitle[i].nMType == (int)eActivityType.E_Activity_Training)
                {
                    if (itfListtagActivityTitle[i].m_tagTraining.nTotalTrainingNum
                        < 9)
                    {
                        if (itfListtagActivityTitle[i].m_tagTraining.nTodayNum < 3)
                        {
                            if (Global.GetSingel().GetSrvTime() > itfListtagActivityTitle[i].m_tagTraining.nTimeSpan)
                            {
                                // Training titles arrive without show infos, so the first check
                                // adds one whose bGet carries availability. Afterwards index 0 is
                                // reused.
                                if (itfListtagActivityTitle[i].m_ListTagShowInfo.Count == 0)
                                {
                                    tagActivityShowInfo showInfo = new tagActivityShowInfo();
                                    showInfo.bGet = true;
                                    itfListtagActivityTitle[i].m_ListTagShowInfo.Add(showInfo);
                                }
                                else
                                    itfListtagActivityTitle[i].m_ListTagShowInfo[0].bGet = true;
                            }
                            else
                            {
                                if (itfListtagActivityTitle[i].m_ListTagShowInfo.Count == 0)
                                {
                                    tagActivityShowInfo showInfo = new tagActivityShowInfo();
                                    showInfo.bGet = false;
                                    itfListtagActivityTitle[i].m_ListTagShowInfo.Add(showInfo);
                                }
                                else
                                    itfListtagActivityTitle[i].m_ListTagShowInfo[0].bGet = false;
                            }
                        }
                        else
                        {
                            if (itfListtagActivityTitle[i].m_ListTagShowInfo.Count == 0)
                            {
                                tagActivityShowInfo showInfo = new tagActivityShowInfo();
                                showInfo.bGet = false;
                                itfListtagActivityTitle[i].m_ListTagShowInfo.Add(showInfo);
                            }
                            else
                                itfListtagActivityTitle[i].m_ListTagShowInfo[0].bGet = false;
                        }
                    }
                    // After a training title is checked, the number of titles with nActiveNum
                    // above 0 is broadcast.
                    int activeCount = 0;
                    for (int j = 0; j != itfListtagActivityTitle.Count; ++j)
                    {
                        if (itfListtagActivityTitle[j].nActiveNum > 0)
                            activeCount++;
                    }
                    tagEntityActivityActiveEvent actEvent = new tagEntityActivityActiveEvent();
                    actEvent.nActiveActivityNum = activeCount;
                    Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.Entity_EVENT_ACTIVITY_ACTIVE, actEvent);
                }
                // nLastDoneSpecialTrainingNum records the window used last: 1 for the noon window
                // and 2 for the evening one, matching the tests below. Inside a window the entry
                // is claimable unless that same window was already used on the same day of the
                // month. Outside both windows bGet is left as it was.
                if (itfListtagActivityTitle[i].nMType == (int)eActivityType.E_Activity_SpecialTraining)
                {
                    
                    int min = srvTime.Minute;
                    // Seconds since midnight on the server clock. 43200 to 46800 inclusive is
                    // 12:00:00 to 13:00:00, and 64800 to 68400 is 18:00:00 to 19:00:00. Example:
                    // 12:30:00 gives 45000, which is inside the noon window.
                    int time = hour * 3600 + min * 60 + second;
                    // A training of an earlier day does not count against today's windows.
                    int lastDay = Utils.GetTime(itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingDayNum).Day;
                    //中午开始
                    if (time >= 43200 && time <= 46800)
                    {
                        //上次训练为非中午训练
                        if (itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingNum != 1 || srvTime.Day != lastDay)
                        {
                            // As with training, a missing show info is created to hold the flag.
                            if (itfListtagActivityTitle[i].m_ListTagShowInfo.Count == 0)
                            {
                                tagActivityShowInfo showInfo = new tagActivityShowInfo();
                                showInfo.bGet = true;
                                itfListtagActivityTitle[i].m_ListTagShowInfo.Add(showInfo);
                            }
                            else
                                itfListtagActivityTitle[i].m_ListTagShowInfo[0].bGet = true;
                            //上次训练为中午训练
                        }
                        else if (itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingNum == 1)
                        {
                            if (itfListtagActivityTitle[i].m_ListTagShowInfo.Count == 0)
                            {
                                tagActivityShowInfo showInfo = new tagActivityShowInfo();
                                showInfo.bGet = false;
                                itfListtagActivityTitle[i].m_ListTagShowInfo.Add(showInfo);
                            }
                            else
                                itfListtagActivityTitle[i].m_ListTagShowInfo[0].bGet = false;
                        }
                        //晚上开始
                    }
                    else if (time >= 64800 && time <= 68400)
                    {
                        //上次训练为非晚上训练
                        if (itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingNum != 2 || srvTime.Day != lastDay)
                        {
                            if (itfListtagActivityTitle[i].m_ListTagShowInfo.Count == 0)
                            {
                                tagActivityShowInfo showInfo = new tagActivityShowInfo();
                                showInfo.bGet = true;
                                itfListtagActivityTitle[i].m_ListTagShowInfo.Add(showInfo);
                            }
                            else
                                itfListtagActivityTitle[i].m_ListTagShowInfo[0].bGet = true;
                        }
                        //上次训练为晚上训练
                        else if (itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingNum == 2)
                        {
                            if (itfListtagActivityTitle[i].m_ListTagShowInfo.Count == 0)
                            {
                                tagActivityShowInfo showInfo = new tagActivityShowInfo();
                                showInfo.bGet = false;
                                itfListtagActivityTitle[i].m_ListTagShowInfo.Add(showInfo);
                            }
                            else
                                itfListtagActivityTitle[i].m_ListTagShowInfo[0].bGet = false;
                        }
                    }
                }

                // After each title the active count is broadcast again, so a tick sends one event
                // per title, plus one more for a training title.
                int activeNum = 0;
                for (int k = 0; k != itfListtagActivityTitle.Count; ++k)
                {
                    if (itfListtagActivityTitle[k].nActiveNum > 0)
                        activeNum++;
                }
                tagEntityActivityActiveEvent activeEvent = new tagEntityActivityActiveEvent();
                activeEvent.nActiveActivityNum = activeNum;
                Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.Entity_EVENT_ACTIVITY_ACTIVE, activeEvent);
            }
        }

	}

    /// <summary>
    /// Removes the message and main-player subscriptions so that no handler runs on this system
    /// afterwards. GetMainPlayer() is dereferenced directly, so a main player must exist when this
    /// is called.
    /// </summary>
    public override void Destory()
    {
        //回流活动
        MsgManager.GetSingel().eventSrv.UnSubscribeEvent(S2CMsgCMD.RETURN_ACTIVITY, OnReceiveReturnActivityMsg);

        MsgManager.GetSingel().eventSrv.UnSubscribeEvent(S2CMsgCMD.Recharge, OnRecRechargeSuccessMsg);
        MsgManager.GetSingel().eventSrv.UnSubscribeEvent(S2CMsgCMD.TIMEOUT_UPDATE__ACTIVITY, OnRecUpdateActivityMsg);

        Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_LEVEL_CHANGE, OnMainPlayerLevelChangeEvent);
        Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ADD, OnCardsChangeEndEvent);
        Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_DESTORY, OnCardsChangeEndEvent);
        Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_PROPERTYCHANGE, OnMainPlayerPropertyChangeEvent);
        Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ADD_ITEM_NUM, OnItemNumChangeEvent);
        Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_DEL_ITEM_NUM, OnItemNumChangeEvent);
    }

    #endregion

    #region NetProtocol

    //update

    public void OnRecRechargeSuccessMsg(tagBaseEvent baseEvent)
    {
        // Acts only when msg is a list, and the list's contents are not read. The titles are
        // dropped and the init chain restarts. The recharge-success event fires right away, before
        // the new data arrives.
        tagMsgEvent MsgEvent = baseEvent as tagMsgEvent;
        if (MsgEvent != null)
        {
            ErlKVMessage kvMsg = MsgEvent.msg;
            if (kvMsg != null)
            {
                ErlList listMsg = kvMsg.getValue("msg") as ErlList;
                if (listMsg != null)
                {
                    // The index still points into the cleared list until OnRecInitActivityMsg
                    // nulls it, so the change handlers skip positions past the end in the
                    // meantime.
                    itfListtagActivityTitle.Clear();

                    SendInitActivityMsg();

                    tagEntityRechargeSuccessEvent evt = new tagEntityRechargeSuccessEvent();
                    evt.bRecharge = true;
                    Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.Entity_EVENT_RECHARGE_SUCCESS, evt);
                }
            }
        }
    }

    /// <summary>
    /// Restarts the init chain only when msg is the atom "ok".
    /// </summary>
    public void OnRecUpdateActivityMsg(tagBaseEvent baseEvent)
    {
        tagMsgEvent MsgEvent = baseEvent as tagMsgEvent;
        if (MsgEvent != null)
        {
            ErlKVMessage kvMsg = MsgEvent.msg;
            if (kvMsg != null)
            {
                ErlAtom atomMsg = kvMsg.getValue("msg") as ErlAtom;
                if (atomMsg != null)
                {
                    string value = atomMsg.Value;
                    if (value.Equals("ok"))
                    {
                        // Clearing here empties the panel's data until the chain's replies refill
                        // it.
                        itfListtagActivityTitle.Clear();

                        SendInitActivityMsg();
                    }
                }
            }
        }
    }

    /// <summary>
    /// First link of the init chain; the reply goes to OnRecInitActivityMsg. Callers clear or reset
    /// their own state first, and the reply handler clears the list again anyway.
    /// </summary>
    public void SendInitActivityMsg()
    {
        ErlKVMessage kvMsg = new ErlKVMessage(SMutual2CMsgCMD.ACTIVITY_INIT);

        MsgManager.GetSingel().SendMsg(kvMsg,OnRecInitActivityMsg);

    }

    /* argu contail:

        stTime:activity begin and end time
        return_data:[[{nType,nSid,nTotalNum,nDoneNum,nIsGet,
                      [{{case:SLEVEL, LEVEL}, {case:EXP, TEXP}, ... }, {...}, ...], ...}, {...}, ...], {...}, {...}, ...]
     */
    public void OnRecInitActivityMsg(Connect c, object obj)
    {
        //清除前面的记录

        #region CleanData

        if (itfListtagActivityTitle.Count != 0)
            itfListtagActivityTitle.Clear();
        // Nulling the index makes the card, item and property handlers no-ops until
        // OnRecInitCDkeyActivityMsg rebuilds it at the end of the chain. No handler can then
        // follow positions into a half-built list.
        m_TitleDistType = null;

        #endregion

        ErlKVMessage kvMsg = obj as ErlKVMessage;
        if (kvMsg != null)
        {
            // msg is an array with one element per title. Any other shape adds no titles and also
            // stops the chain, because the training request below is not sent.
            ErlArray arrayMsg = kvMsg.getValue("msg") as ErlArray;
            if (arrayMsg != null)
            {
               

                for (int i = 0; i != arrayMsg.Value.Length; ++i)
                {
                    tagActivityTitle actTitle = new tagActivityTitle();
                    ErlArray arrayTitleInfo = arrayMsg.Value[i] as ErlArray;
                    if (arrayTitleInfo != null)
                    {
                        // Title layout: [sortId, mType, sType, name, instruction, [begin, end],
                        // showInfos]. The elements are read by position with no length check.
                        actTitle.nSortId = StringKit.toInt(arrayTitleInfo.Value[0].getValueString());
                        actTitle.nMType = StringKit.toInt(arrayTitleInfo.Value[1].getValueString());
                        actTitle.nSType = StringKit.toInt(arrayTitleInfo.Value[2].getValueString());
                        actTitle.strActivityName = arrayTitleInfo.Value[3].getValueString();
                        actTitle.strInstruction = arrayTitleInfo.Value[4].getValueString();//必须和On TableReady 处理相统一

                        // Begin and end times are optional; without the array they keep their
                        // defaults.
                        ErlArray arrayTime = arrayTitleInfo.Value[5] as ErlArray;
                        if (arrayTime != null)
                        {
                            actTitle.nBeginTimeSecond = StringKit.toInt(arrayTime.Value[0].getValueString());
                            actTitle.nEndTimeSecond = StringKit.toInt(arrayTime.Value[1].getValueString());
                        }

                        ErlList actShowInfos = arrayTitleInfo.Value[6] as ErlList;
                        if (actShowInfos != null)
                        {
                            for (int j = 0; j != actShowInfos.Value.Length; ++j)
                            {
                                tagActivityShowInfo showInfo = new tagActivityShowInfo();
                                ErlArray infoArr = actShowInfos.Value[j] as ErlArray;
                                // Show-info layout: [sid, sortId, total, done, buttonState,
                                // conditions, gifts, showGift]. infoArr is used without a null
                                // check, so every element must be an array.
                                showInfo.nSid = StringKit.toInt(infoArr.Value[0].getValueString());
                                showInfo.nSortId = StringKit.toInt(infoArr.Value[1].getValueString());
                                showInfo.nTotalNum = StringKit.toInt(infoArr.Value[2].getValueString());
                                showInfo.nDoneNum = StringKit.toInt(infoArr.Value[3].getValueString());
                                showInfo.nButtonState = StringKit.toInt(infoArr.Value[4].getValueString());

                                // [每日签到,活动期间豪华签到]
                                if (actTitle.nMType == (int)eActivityType.E_Activity_Level
                                    || actTitle.nMType == (int)eActivityType.E_Activity_Login
                                    || actTitle.nMType == (int)eActivityTitleMType.EActivity_Daily_Continuity_Charge
                                    || actTitle.nMType == (int)eActivityTitleMType.EActivity_Time_Continuity_Charge)
                                {
                                    // For level, login and the two continuous-charge types, state
                                    // 0 marks an entry that is claimable when the data arrives.
                                    if (showInfo.nButtonState == 0)
                                        showInfo.bGet = true;
                                }

                                // [每日找回,找回]
                                if (actTitle.nMType == (int)eActivityTitleMType.EActivity_Daily_Lost_REWARD)
                                {
                                    // Daily lost-reward entries are always claimable on load,
                                    // whatever their state.
                                    showInfo.bGet = true;
                                }

                                // Condition layout: [id or atom, done, need].
                                ErlList tagListItemCon = infoArr.Value[5] as ErlList;
                                if (tagListItemCon != null)
                                {
                                    for (int p = 0; p != tagListItemCon.Value.Length; ++p)
                                    {
                                        tagActivityItemCondition tagCond = new tagActivityItemCondition();

                                        ErlArray arrayCond = tagListItemCon.Value[p] as ErlArray;

                                        if (arrayCond != null)
                                        {
                                            // An atom id becomes -1 for "money" or -2 for "rmb";
                                            // any other atom keeps the constructor's default id.
                                            // Numeric ids are parsed from their string form.
                                            ErlAtom atomMsg = arrayCond.Value[0] as ErlAtom;
                                            if (atomMsg != null)
                                            {
                                                string value = atomMsg.Value;
                                                
                                                if (value == "money")
                                                {
                                                    tagCond.nConditId = -1;
                                                }
                                                else if (value == "rmb")
                                                {
                                                    tagCond.nConditId = -2;
                                                }
                                            }
                                            else
                                            {
                                                tagCond.nConditId = StringKit.toInt(arrayCond.Value[0].getValueString());
                                            }

                                            // For exchange titles the server's done value is
                                            // ignored. MONEY is used for 48001, RMB for 48002, and
                                            // otherwise the bag count of that goods id, whose card
                                            // type comes from GetCardsDataProperty. Later item and
                                            // property events overwrite these counts with absolute
                                            // values.
                                            if (actTitle.nMType == (int)eActivityType.E_Activity_Exchange)
                                            {
                                                if (tagCond.nConditId == 48001)
                                                {
                                                    tagCond.nConditDoneNum = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.MONEY);
                                                }
                                                else if(tagCond.nConditId == 48002)
                                                {
                                                    tagCond.nConditDoneNum = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.RMB);
                                                }
                                                else
                                                {
                                                    BagEntitySys bagEntity = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
                                                    // A missing bag system ends the whole reply here.
                                                    // Titles already parsed stay in the list, the
                                                    // current one is not added and the training request
                                                    // is never sent, so the index is not rebuilt.
                                                    if (bagEntity == null)
                                                        return ;

                                                    eCardsType cType = eCardsType.E_CARDS_NONE;
                                                    // Only the card type written back through ref is
                                                    // needed, to count the right kind of card in the
                                                    // bag.
                                                    Property goodPro = GuiMgr.GetSingel().GetCardsDataProperty(tagCond.nConditId,ref cType);
                                                    tagCond.nConditDoneNum = bagEntity.GetCardsNum(cType,tagCond.nConditId);

                                                }
                                            }
                                            else
                                            {
                                                tagCond.nConditDoneNum = StringKit.toInt(arrayCond.Value[1].getValueString());
                                            }
                                            // Need counts are read for every type, including
                                            // exchange.
                                            tagCond.nConditNeedNum = StringKit.toInt(arrayCond.Value[2].getValueString());
                                        }

                                        // A condition whose element is not an array is still
                                        // added, with default values.
                                        showInfo.tagListItemCondition.Add(tagCond);
                                    }
                                }


                                // Gift layout: [id or atom, amount], using the same -1/-2
                                // convention for money and rmb as the conditions.
                                ErlList tagGiftInfo = infoArr.Value[6] as ErlList;

                                if (tagGiftInfo != null)
                                {
                                    for (int p = 0; p != tagGiftInfo.Value.Length; ++p)
                                    {
                                        tagActivityGift tagGift = new tagActivityGift();

                                        ErlArray arrayOgood = tagGiftInfo.Value[p] as ErlArray;

                                        if (arrayOgood != null)
                                        {
                                            ErlAtom atomMsg = arrayOgood.Value[0] as ErlAtom;
                                            if (atomMsg != null)
                                            {
                                                string value = atomMsg.Value;
                                                if (value == "money")
                                                {
                                                    tagGift.nGiftSid = -1;
                                                }
                                                else if (value == "rmb")
                                                {
                                                    tagGift.nGiftSid = -2;
                                                }
                                            }
                                            else
                                            {
                                                tagGift.nGiftSid = StringKit.toInt(arrayOgood.Value[0].getValueString());
                                            }
                                            // The amount is parsed for atom and numeric ids alike.
                                            tagGift.nGiftNum = StringKit.toInt(arrayOgood.Value[1].getValueString());
                                        }

                                        showInfo.taglistGift.Add(tagGift);
                                    }
                                }

                                // Only the first element of the show-gift list is read. It uses
                                // the same atom convention and sets the displayed gift id and
                                // amount.
                                ErlList tagShowGits = infoArr.Value[7] as ErlList;

                                if (tagShowGits != null)
                                {
                                    ErlArray arrayOgood = tagShowGits.Value[0] as ErlArray;

                                    if (arrayOgood != null)
                                    {
                                        ErlAtom atomMsg = arrayOgood.Value[0] as ErlAtom;
                                        if (atomMsg != null)
                                        {
                                            string value = atomMsg.Value;
                                            if (value == "money")
                                            {
                                                showInfo.tagShowGift.nShoewGiftSid = -1;
                                            }
                                            else if (value == "rmb")
                                            {
                                                showInfo.tagShowGift.nShoewGiftSid = -2;
                                            }
                                        }
                                        else
                                        {
                                            showInfo.tagShowGift.nShoewGiftSid = StringKit.toInt(arrayOgood.Value[0].getValueString());
                                        }
                                        showInfo.tagShowGift.nShowGiftNum = StringKit.toInt(arrayOgood.Value[1].getValueString());
                                    }

                                    
                                }

                                // Exchange and collect entries recompute bGet from the conditions,
                                // overriding any preset above. The entry is claimable when every
                                // condition is met and claims remain. Example: two conditions both
                                // met, done 0, total 3 gives true; one unmet condition gives
                                // false.
                                if (actTitle.nMType == (int)eActivityType.E_Activity_Exchange ||
                                    actTitle.nMType == (int)eActivityType.E_Activity_Collect)
                                {
                                    int bGetnum = 0;
                                    for(int p = 0 ; p != showInfo.tagListItemCondition.Count ; ++p)
                                    {
                                        if(showInfo.tagListItemCondition[p].nConditDoneNum
                                            >=
                                           showInfo.tagListItemCondition[p].nConditNeedNum)
                                        {
                                            ++bGetnum;
                                        }
                                    }

                                    if(bGetnum >= showInfo.tagListItemCondition.Count
                                        && showInfo.nDoneNum < showInfo.nTotalNum)
                                    {
                                        showInfo.bGet = true;
                                    }
                                    else
                                    {
                                        showInfo.bGet = false;
                                    }
                                }
                                
                                // Show infos are added in server order and then sorted by nSortId.
                                actTitle.m_ListTagShowInfo.Add(showInfo);
                            }

                            //对活动进行排序
                            actTitle.m_ListTagShowInfo.Sort(CompareActivityShowInfoById);
                        }

                    }
                    // The title is added even when its element was not an array, with default
                    // fields.
                    itfListtagActivityTitle.Add(actTitle);
                }

                #region 训练活动

                // The training request is sent only after every general title has been added; its
                // reply continues the chain.
                ErlKVMessage outMsg = new ErlKVMessage(SMutual2CMsgCMD.TRAINING_ACTIVITY_INIT);
                MsgManager.GetSingel().SendMsg(outMsg, OnRecInitTrainingActivityMsg);

                #endregion

            }

        }
    }
    
    public void OnRecInitTrainingActivityMsg(Connect c, object obj)
    {
        // Training reply layout: [total, today, timer, mType, sType, name, instruction, sortId].
        // nTimeSpan is the timer plus 1800 seconds, the earliest time the next session becomes
        // claimable. The title has no show infos yet; TrainingOpenCharge adds one.
        ErlKVMessage kvMsg = obj as ErlKVMessage;
        if (kvMsg != null)
        {
            tagActivityTitle actTitle = new tagActivityTitle();

            ErlArray arrayMsg = kvMsg.getValue("msg") as ErlArray;
            if (arrayMsg != null)
            {
                actTitle.m_tagTraining.nTotalTrainingNum = StringKit.toInt(arrayMsg.Value[0].getValueString());

                actTitle.m_tagTraining.nTodayNum = StringKit.toInt(arrayMsg.Value[1].getValueString());

                actTitle.m_tagTraining.nTimer = StringKit.toInt(arrayMsg.Value[2].getValueString());
                
                actTitle.m_tagTraining.nTimeSpan = actTitle.m_tagTraining.nTimer + 1800;
                actTitle.nMType = StringKit.toInt(arrayMsg.Value[3].getValueString());
                
                actTitle.nSType = StringKit.toInt(arrayMsg.Value[4].getValueString());

                actTitle.strActivityName = arrayMsg.Value[5].getValueString();
                actTitle.strInstruction = arrayMsg.Value[6].getValueString();

                actTitle.nSortId = StringKit.toInt(arrayMsg.Value[7].getValueString());

                
                // Added only when msg is an array; the next request below is sent either way.
                itfListtagActivityTitle.Add(actTitle);
            }

            // Applies the day reset and sets availability for the newly added training title.
            TrainingOpenCharge();

            //初始化专属训练数据
            ErlKVMessage outMsg = new ErlKVMessage(SMutual2CMsgCMD.SPECIALTRAINING_ACTIVITY_INIT);
            // Next link: special training.
            MsgManager.GetSingel().SendMsg(outMsg, OnRecInitSpecialTrainingActivityMsg);
        }
    }

    //初始化专属训练数据
    public void OnRecInitSpecialTrainingActivityMsg(Connect c, object obj)
    {
        // Special-training reply layout: [lastDay, lastNum, mType, sType, name, instruction,
        // sortId]. The title is added even when msg is not an array, with default fields.
        ErlKVMessage kvMsg = obj as ErlKVMessage;
        if (kvMsg != null)
        {
            tagActivityTitle actTitle = new tagActivityTitle();

            ErlArray arrayMsg = kvMsg.getValue("msg") as ErlArray;
            if (arrayMsg != null)
            {
                actTitle.m_tagSpecialTraining.nLastDoneSpecialTrainingDayNum = StringKit.toInt(arrayMsg.Value[0].getValueString());

                actTitle.m_tagSpecialTraining.nLastDoneSpecialTrainingNum = StringKit.toInt(arrayMsg.Value[1].getValueString());
                
                actTitle.nMType = StringKit.toInt(arrayMsg.Value[2].getValueString());

                actTitle.nSType = StringKit.toInt(arrayMsg.Value[3].getValueString());

                actTitle.strActivityName = arrayMsg.Value[4].getValueString();//必须和On TableReady 处理相统一
                
                actTitle.strInstruction = arrayMsg.Value[5].getValueString();

                actTitle.nSortId = StringKit.toInt(arrayMsg.Value[6].getValueString());
            }
            // The title is added before SpecialTrainingopenCharge, which scans the list for it.
            itfListtagActivityTitle.Add(actTitle);

            //检查专属训练能否训练
            SpecialTrainingopenCharge();

            // Next link: CD-key exchange, the last reply of the chain.
            ErlKVMessage outMsg = new ErlKVMessage(SMutual2CMsgCMD.CDKEY_EXCHANGE_ACTIVITY_INIT);
            MsgManager.GetSingel().SendMsg(outMsg, OnRecInitCDkeyActivityMsg);
        }
    }

    public void OnRecInitCDkeyActivityMsg(Connect c, object obj)
    {
        // Last link. It sets m_bEnterGame, adds the CD-key title, sorts all titles, broadcasts the
        // active count, rebuilds the index and then refreshes the panel. A reply that is not an
        // ErlKVMessage stops all of this, leaving the index null.
        ErlKVMessage kvMsg = obj as ErlKVMessage;
        if (kvMsg != null)
        {
            // From here on OnTimer acts on its zero-second ticks.
            m_bEnterGame = true;
            tagActivityTitle actTitle = new tagActivityTitle();

            ErlArray arrayMsg = kvMsg.getValue("msg") as ErlArray;

            if (arrayMsg != null)
            {
                actTitle.nMType = StringKit.toInt(arrayMsg.Value[0].getValueString());
                
                actTitle.nSType = StringKit.toInt(arrayMsg.Value[1].getValueString());

                actTitle.strActivityName = arrayMsg.Value[2].getValueString();

                actTitle.nSortId = StringKit.toInt(arrayMsg.Value[3].getValueString());

                // Entry layout: [sid, name, money, sortSid]; entries are sorted by sortSid.
                ErlList cdKeyExchangeActivity = arrayMsg.Value[4] as ErlList;

                if (cdKeyExchangeActivity != null)
                {
                    for (int j = 0; j != cdKeyExchangeActivity.Value.Length; ++j)
                    {
                        ErlArray Arr = cdKeyExchangeActivity.Value[j] as ErlArray;

                        tagCdkeyExchangeActivity tagActivity = new tagCdkeyExchangeActivity();

                        tagActivity.nSid = StringKit.toInt(Arr.Value[0].getValueString());
                        tagActivity.strName = Arr.Value[1].getValueString();
                        tagActivity.strMoney = Arr.Value[2].getValueString() as string;
                        tagActivity.nSortSid = StringKit.toInt(Arr.Value[3].getValueString());

                        actTitle.m_ListTagCdkeyExchangeActivity.Add(tagActivity);
                    }

                    //对cdkey兑换活动进行排序
                    actTitle.m_ListTagCdkeyExchangeActivity.Sort(CompareCDkeyActivityById);
                }
                itfListtagActivityTitle.Add(actTitle);
            }
            // Sorting must come before DistActivityTitleByTpye, because the index stores list
            // positions. Example: titles arriving with sort ids 3, 1, 2 are reordered to 1, 2, 3,
            // and the index then records positions 0, 1, 2 in that order.
            itfListtagActivityTitle.Sort(CompareActivityTitleById);

            //这里需要判断是否有活动可以领取
            int activeCount = 0;
            tagEntityActivityActiveEvent evt = new tagEntityActivityActiveEvent();
            for(int i = 0 ; i != itfListtagActivityTitle.Count ; ++i)
            {
                // Counts titles with itfActiveNum above 0 for the broadcast.
                if (itfListtagActivityTitle[i].itfActiveNum > 0)
                    ++activeCount;
            }
            evt.nActiveActivityNum = activeCount;
            Global.GetMainPlayer().eventSrv.FireEvent((int)(eEntityEvent.Entity_EVENT_ACTIVITY_ACTIVE), evt);

            // The index is rebuilt only now, after every title of the chain is in place.
            DistActivityTitleByTpye(m_ListtagActivityTitle);

            // A reconnection triggered by OnReConnection is finished here; the flag is cleared and
            // the panel is told once.
            if (itfReConntion == true)
            {
                itfReConntion = false;

                BasePanel panel = GuiMgr.GetSingel().GetBasePanelOnList("ActivityAnchor");
                if (panel != null)
                    panel.OnReConnection();
            }
            
            //Judge ActivityPanel window is export.
            {
                // If the activity panel is open, it is refreshed with the new data.
                GameObject objAc = GuiMgr.GetSingel().GetPanelObj("ActivityAnchor");
                if( objAc != null && objAc.activeSelf == true)
                {
                    ActivityPanel acPanel = GuiMgr.GetComponentOnRoot<ActivityPanel>("ActivityPanel");
                    if(acPanel != null)
                    {
                        acPanel.OnGetAwardSuccessUpdatePanel();

                    }
                }
            }
           
        }

    }

    /// <summary>
    /// Claims a login entry by sid; the reply is handled by OnRecGetLoginActivityAwardMsg.
    /// </summary>
    public void SendGetLoginActivityAwardMsg(int nSid)
    {
        ErlKVMessage kvMsg = new ErlKVMessage(SMutual2CMsgCMD.LOGIN_ACTIVITY_GETAWARD);

        kvMsg.addValue("sid", new ErlInt(nSid));

        MsgManager.GetSingel().SendMsg(kvMsg, OnRecGetLoginActivityAwardMsg);
    }

    public void OnRecGetLoginActivityAwardMsg(Connect c, object obj)
    {
        ErlKVMessage kvMsg = obj as ErlKVMessage;
        if (kvMsg != null)
        {
            // An atom reply means no reward list: "ok" changes nothing and any other atom shows
            // the error box. An array reply is the success case.
            ErlAtom atomMsg = kvMsg.getValue("msg") as ErlAtom;
            if (atomMsg != null)
            {
                string msg = atomMsg.Value;

                if (msg != null)
                {
                    if (msg.Equals("ok"))
                    {
                    }
                    else
                    {
                        UIMessageBox.GetSingel().Show("@{624}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);//写死的错误
                    }
                }
            }
            else
            {
                ErlArray arrayMsg = kvMsg.getValue("msg") as ErlArray;
                if (arrayMsg != null)
                {
                    // Success layout: [sid, rewards]. Every login title entry with this sid
                    // becomes state 1 and unclaimable.
                    int nSid = StringKit.toInt(arrayMsg.Value[0].getValueString());

                    for (int i = 0; i != itfListtagActivityTitle.Count; ++i)
                    {
                        if (itfListtagActivityTitle[i].nMType == (int)eActivityType.E_Activity_Login)
                        {

                            for (int j = 0; j != itfListtagActivityTitle[i].m_ListTagShowInfo.Count; ++j)
                            {
                                if (itfListtagActivityTitle[i].m_ListTagShowInfo[j].nSid == nSid)
                                {
                                    itfListtagActivityTitle[i].m_ListTagShowInfo[j].nButtonState = 1;//custom
                                    itfListtagActivityTitle[i].m_ListTagShowInfo[j].bGet = false;
                                }
                            }
                        }
                    }

                    string sGetGood = string.Empty;

                    // Each reward is [id or atom, amount]. The atoms money and rmb give language
                    // text 581, the amount and language text 597 or 766. Numeric ids are resolved
                    // to a card type and a virtual card, whose data property 2 (3 for items) gives
                    // the name, producing one line of prefix, name, " *" and count. Unknown atoms
                    // or card types add nothing.
                    ErlList goodList = arrayMsg.Value[1] as ErlList;

                    if (goodList != null)
                    {
                        for (int j = 0; j != goodList.Value.Length; ++j)
                        {
                            ErlArray goodarr = goodList.Value[j] as ErlArray;
                            if (goodarr != null)
                            {
                                if (goodarr.Value[0] is ErlAtom)
                                {
                                    ErlAtom atomGood = goodarr.Value[0] as ErlAtom;

                                    if (atomGood.Value.CompareTo("money") == 0)
                                    {
                                        sGetGood += DataManager.GetLanguage(581) + goodarr.Value[1].getValueString() + DataManager.GetLanguage(597) + "\n";
                                    }
                                    else if (atomGood.Value.CompareTo("rmb") == 0)
                                    {
                                        sGetGood += DataManager.GetLanguage(581) + goodarr.Value[1].getValueString() + DataManager.GetLanguage(766) + "\n";
                                    }
                                }
                                else
                                {
                                    int cardGoodsId = StringKit.toInt(goodarr.Value[0].getValueString());
                                    int goodsNum = StringKit.toInt(goodarr.Value[1].getValueString());

                                    eCardsType cardsType = eCardsType.E_CARDS_NONE;
                                    // Only the card type written back through ref decides which
                                    // branch builds the line.
                                    Property goodsAttrs = GuiMgr.GetSingel().GetCardsDataProperty(cardGoodsId,ref cardsType);
                                    if (cardsType == eCardsType.E_CARDS_PLAYER)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_PLAYER, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(2) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                    else if (cardsType == eCardsType.E_CARDS_EQUIP)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_EQUIP, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(2) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                    else if (cardsType == eCardsType.E_CARDS_BABY)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_BABY, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(2) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                    else if (cardsType == eCardsType.E_CARDS_TEAMICON)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_TEAMICON, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(2) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                    else if (cardsType == eCardsType.E_CARDS_ITEM)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_ITEM, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            // Item cards take their name from data property 3
                                            // instead of 2.
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(3) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The panel receives the text. Without the panel the entry is still updated,
                    // but nothing is shown.
                    ActivityPanel actPanel = GuiMgr.GetComponentOnRoot<ActivityPanel>("ActivityPanel");
                    if (actPanel != null)
                    {
                        actPanel.OnLoginActivityGetAwardSuccessCallBack(true, sGetGood);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Claims a level entry by sid; the reply goes to OnRecGetLevelActivityAwardMsg.
    /// </summary>
    public void SendGetLevelActivityAwardMsg(int nSid)
    {
        ErlKVMessage kvMsg = new ErlKVMessage(SMutual2CMsgCMD.LEVEL_ACTIVITY_GETAWARD);

        kvMsg.addValue("sid", new ErlInt(nSid));

        MsgManager.GetSingel().SendMsg(kvMsg, OnRecGetLevelActivityAwardMsg);
    }

    public void OnRecGetLevelActivityAwardMsg(Connect c, object obj)
    {
        ErlKVMessage kvMsg = obj as ErlKVMessage;
        if (kvMsg != null)
        {
            // As with login: "ok" changes nothing, any other atom shows the error box, and an
            // array is the success case.
            ErlAtom atomMsg = kvMsg.getValue("msg") as ErlAtom;
            if (atomMsg != null)
            {
                string msg = atomMsg.Value;

                if (msg != null)
                {
                    if (msg.Equals("ok"))
                    {
                    }
                    else
                    {
                        UIMessageBox.GetSingel().Show("@{624}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                    }
                }
            }
            else
            {
                ErlArray arrayMsg = kvMsg.getValue("msg") as ErlArray;
                if (arrayMsg != null)
                {
                    // Matching level entries become state 1, so OnMainPlayerLevelChangeEvent,
                    // which only flips state -1, leaves them claimed.
                    int nSid = StringKit.toInt(arrayMsg.Value[0].getValueString());

                    for (int i = 0; i != itfListtagActivityTitle.Count; ++i)
                    {
                        if (itfListtagActivityTitle[i].nMType == (int)eActivityType.E_Activity_Level)
                        {

                            for (int j = 0; j != itfListtagActivityTitle[i].m_ListTagShowInfo.Count; ++j)
                            {
                                if (itfListtagActivityTitle[i].m_ListTagShowInfo[j].nSid == nSid)
                                {
                                    itfListtagActivityTitle[i].m_ListTagShowInfo[j].nButtonState = 1;//custom
                                    itfListtagActivityTitle[i].m_ListTagShowInfo[j].bGet = false;

                                }
                            }

                        }
                    }

                    string sGetGood = string.Empty;

                    // The reward text is built with the same rules as the login reply.
                    ErlList goodList = arrayMsg.Value[1] as ErlList;

                    if (goodList != null)
                    {
                        for (int j = 0; j != goodList.Value.Length; ++j)
                        {
                            ErlArray goodarr = goodList.Value[j] as ErlArray;
                            if (goodarr != null)
                            {

                                if (goodarr.Value[0] is ErlAtom)
                                {
                                    ErlAtom atomGood = goodarr.Value[0] as ErlAtom;

                                    if (atomGood.Value.CompareTo("money") == 0)
                                    {
                                        sGetGood += DataManager.GetLanguage(581) + goodarr.Value[1].getValueString() + DataManager.GetLanguage(597) + "\n";
                                    }
                                    else if (atomGood.Value.CompareTo("rmb") == 0)
                                    {
                                        sGetGood += DataManager.GetLanguage(581) + goodarr.Value[1].getValueString() + DataManager.GetLanguage(766) + "\n";
                                    }
                                }
                                else
                                {
                                    int cardGoodsId = StringKit.toInt(goodarr.Value[0].getValueString());
                                    int goodsNum = StringKit.toInt(goodarr.Value[1].getValueString());
                                    eCardsType cardsType = eCardsType.E_CARDS_NONE;
                                    Property goodsAttrs = GuiMgr.GetSingel().GetCardsDataProperty(cardGoodsId, ref cardsType);
                                    if (cardsType == eCardsType.E_CARDS_PLAYER)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_PLAYER, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(2) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                    else if (cardsType == eCardsType.E_CARDS_EQUIP)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_EQUIP, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(2) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                    else if (cardsType == eCardsType.E_CARDS_BABY)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_BABY, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(2) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                    else if (cardsType == eCardsType.E_CARDS_TEAMICON)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_TEAMICON, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(2) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                    else if (cardsType == eCardsType.E_CARDS_ITEM)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_ITEM, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(3) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                }
                            }
                        }
                    }

                    ActivityPanel actPanel = GuiMgr.GetComponentOnRoot<ActivityPanel>("ActivityPanel");
                    if (actPanel != null)
                    {
                        // After the panel callback, flag 3 is cleared and the number of set flags
                        // is broadcast. This count comes from m_bArrayOpenActivity rather than
                        // from the titles, and it is sent only when the panel exists.
                        actPanel.OnLevelActivityGetAwardSuccessCallBack(true, sGetGood);

                        //领取等级奖励把红点取消掉
                        m_bArrayOpenActivity[3] = false;
                        int activeCount = 0;
                        for (int i = 0; i < m_bArrayOpenActivity.Length; ++i)
                        {
                            if (m_bArrayOpenActivity[i] == true)
                                ++activeCount;
                        }
                        tagEntityActivityActiveEvent evt = new tagEntityActivityActiveEvent();
                        evt.nActiveActivityNum = activeCount;
                        Global.GetMainPlayer().eventSrv.FireEvent((int)(eEntityEvent.Entity_EVENT_ACTIVITY_ACTIVE), evt);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Keeps an earlier pending callback if there is one, then sends the click;
    /// OnRecClickTrainingMsg handles the reply.
    /// </summary>
    public void SendClickTrainingMsg(OnTrainingSuccess onTrainingSuccess)
    {
        if (OnTrainingSuccessCallBack == null)
        {
            OnTrainingSuccessCallBack = onTrainingSuccess;
        }

        ErlKVMessage kvMsg = new ErlKVMessage(SMutual2CMsgCMD.TRAINING_ACTIVITY_CLICK);

        MsgManager.GetSingel().SendMsg(kvMsg, OnRecClickTrainingMsg);
    }

    
    public void OnRecClickTrainingMsg(Connect c, object obj)
    {

        ErlKVMessage kvMsg = obj as ErlKVMessage;
        if (kvMsg != null)
        {
            ErlAtom atomMsg = kvMsg.getValue("msg") as ErlAtom;
            if (atomMsg != null)
            {
                string msg = atomMsg.Value;
                // Only "ok" with an info array updates state. Any other atom leaves everything,
                // including the pending callback, unchanged.
                if (msg.Equals("ok"))
                {

                    ErlArray arrayMsg = kvMsg.getValue("info") as ErlArray;
                    if (arrayMsg != null)
                    {
                        for (int i = 0; i != itfListtagActivityTitle.Count; ++i)
                        {
                            if (itfListtagActivityTitle[i].nMType == (int)eActivityType.E_Activity_Training)
                            {
                                // Info layout: [total, today, timer]. nTimeSpan is recomputed as
                                // timer plus 1800 seconds, so the next session becomes claimable
                                // half an hour after this one.
                                itfListtagActivityTitle[i].m_tagTraining.nTotalTrainingNum = StringKit.toInt(arrayMsg.Value[0].getValueString());

                                itfListtagActivityTitle[i].m_tagTraining.nTodayNum = StringKit.toInt(arrayMsg.Value[1].getValueString());
                                
                                itfListtagActivityTitle[i].m_tagTraining.nTimer = StringKit.toInt(arrayMsg.Value[2].getValueString());
                                //改成30分钟
                                itfListtagActivityTitle[i].m_tagTraining.nTimeSpan = itfListtagActivityTitle[i].m_tagTraining.nTimer + 1800;

                                // Marks the training entry after a successful click.
                                itfListtagActivityTitle[i].m_tagTraining.bCloseTraingFlag = true;

                                //兼容老服务器
                                if (itfListtagActivityTitle[i].m_tagTraining.nTotalTrainingNum == 0
                                    && itfListtagActivityTitle[i].m_tagTraining.nTodayNum == 3)
                                {
                                    // A reply with total 0 and today 3 is treated as total 9. The
                                    // availability checks read that as no training left, because
                                    // the total is not below 9.
                                    itfListtagActivityTitle[i].m_tagTraining.nTotalTrainingNum = 9;
                                }

                                // Recomputes bGet using the new counters and time.
                                TrainingOpenCharge();

                                if (OnTrainingSuccessCallBack != null)
                                {
                                    // The callback runs once per successful reply and is then
                                    // cleared, so the next click can store a new one.
                                    OnTrainingSuccessCallBack();
                                    OnTrainingSuccessCallBack = null;
                                }

                            }
                        }
                    }
                }
            }
        }
    }

    //专属训练活动点击
    public void SendClickSpecialTrainingMsg(OnSpecialTrainingSuccess onSpecialTrainingSuccess)
    {
        // Keeps an earlier pending callback if there is one; the reply goes to
        // OnRecClickSpecialTrainingMsg.
        if (OnSpecialTrainingSuccessCallBack == null)
        {
            OnSpecialTrainingSuccessCallBack = onSpecialTrainingSuccess;
        }

        ErlKVMessage kvMsg = new ErlKVMessage(SMutual2CMsgCMD.SPECIALTRAINING_ACTIVITY_CLICK);

        MsgManager.GetSingel().SendMsg(kvMsg, OnRecClickSpecialTrainingMsg);
    }
    public void OnRecClickSpecialTrainingMsg(Connect c, object obj)
    {
        ErlKVMessage kvMsg = obj as ErlKVMessage;
        if (kvMsg != null)
        {
            ErlAtom atomMsg = kvMsg.getValue("msg") as ErlAtom;
            if (atomMsg != null)
            {
                string msg = atomMsg.Value;
                // An empty atom is ignored, and the pending callback stays.
                if (string.IsNullOrEmpty(msg))
                {
                    return;
                }

                // "already" and "limit" each show their own message box; any other atom does
                // nothing.
                if (msg.CompareTo("already") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{565}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                else if (msg.CompareTo("limit") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{519}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
            }
            else
            {
                // Success layout: [lastNum, lastDay], the reverse of the init reply's order. When
                // msg is not an atom, the message box, the availability check and the callback
                // below run even if it is not an array.
                ErlArray arrayMsg = kvMsg.getValue("msg") as ErlArray;
                if (arrayMsg != null)
                {
                    for (int i = 0; i != itfListtagActivityTitle.Count; ++i)
                    {
                        if (itfListtagActivityTitle[i].nMType == (int)eActivityType.E_Activity_SpecialTraining)
                        {
                            itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingNum = StringKit.toInt(arrayMsg.Value[0].getValueString());

                            itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingDayNum = StringKit.toInt(arrayMsg.Value[1].getValueString());

                        }
                    }
                }
                //发放专属训练金钱奖励
                UIMessageBox.GetSingel().Show("@{679}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                //检查专属训练能否训练
                SpecialTrainingopenCharge();

                // The callback fires once and is cleared.
                if (OnSpecialTrainingSuccessCallBack != null)
                {
                    OnSpecialTrainingSuccessCallBack();
                    OnSpecialTrainingSuccessCallBack = null;
                }
            }
        }
    }

    //本服累积充值领取奖励
    public void SendGetCountRechargeActivityAwardMsg(int sid, OnGetRechargeAwardSuccess callBack)
    {
        // The callback replaces any earlier one and is used by the reply handler for the reward
        // text.
        onGetRechargeAwardSuccessCallBack = callBack;
        ErlKVMessage kvMsg = new ErlKVMessage(SMutual2CMsgCMD.COUNTRECHARGE_ACTIVITY_CLICK);
        kvMsg.addValue("sid", new ErlInt(sid));
        MsgManager.GetSingel().SendMsg(kvMsg, OnRecGetCountRechargeActivityAwardMsg);
    }
    public void OnRecGetCountRechargeActivityAwardMsg(Connect c, object obj)
    {
        ErlKVMessage kvMsg = obj as ErlKVMessage;
        if (kvMsg != null)
        {
            // An atom reply carries no rewards: "ok" does nothing and any other atom shows the
            // error box and returns.
            if (kvMsg.getValue("msg") is ErlAtom)
            {
                ErlAtom atomMsg = kvMsg.getValue("msg") as ErlAtom;
                if (atomMsg != null)
                {
                    string msg = atomMsg.Value;

                    if (msg != null)
                    {
                        if (msg.Equals("ok"))
                        {
                        }
                        else
                        {
                            UIMessageBox.GetSingel().Show("@{624}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);//写死的错误
                            return;
                        }
                    }
                }
            }
            else
            {
                ErlArray arrayMsg = kvMsg.getValue("msg") as ErlArray;
                if (arrayMsg != null)
                {
                    // 1 累积充值, 其他 每日累积充值
                    int ntype = StringKit.toInt(arrayMsg.Value[0].getValueString());
                    // Type 1 selects the cumulative-recharge titles and any other value the
                    // single-recharge ones. The sid is matched against nSid, and iStatus decides
                    // the single-recharge state.
                    if (ntype == 1)
                        ntype = (int)eActivityType.E_Activity_CountRecharge;
                    else
                        ntype = (int)eActivityType.E_Activity_SingleRecharge;
                    

                    //额度
                    int sid = StringKit.toInt(arrayMsg.Value[1].getValueString());
                    //
                    int iStatus = StringKit.toInt(arrayMsg.Value[2].getValueString());
                    
                    for (int i = 0; i != itfListtagActivityTitle.Count; ++i)
                    {
                        if (itfListtagActivityTitle[i].nMType == ntype)
                        {
                            for (int j = 0; j != itfListtagActivityTitle[i].m_ListTagShowInfo.Count; ++j)
                            {
                                if (itfListtagActivityTitle[i].m_ListTagShowInfo[j].nSid == sid)
                                {
                                    // Single recharge counts claims. Example: total 3 and done 1
                                    // becomes 2; with iStatus 0 the entry goes to state 0 and
                                    // stays claimable, with iStatus -1 or 1 it goes to state -1.
                                    // Reaching 3 clamps done to 3, sets state -1 and makes the
                                    // entry unclaimable.
                                    if (ntype == (int)eActivityType.E_Activity_SingleRecharge)
                                    {
                                        itfListtagActivityTitle[i].m_ListTagShowInfo[j].nDoneNum++;
                                        if (itfListtagActivityTitle[i].m_ListTagShowInfo[j].nDoneNum >= itfListtagActivityTitle[i].m_ListTagShowInfo[j].nTotalNum)
                                        {
                                            itfListtagActivityTitle[i].m_ListTagShowInfo[j].nDoneNum = itfListtagActivityTitle[i].m_ListTagShowInfo[j].nTotalNum;
                                            itfListtagActivityTitle[i].m_ListTagShowInfo[j].nButtonState = -1;
                                            itfListtagActivityTitle[i].m_ListTagShowInfo[j].bGet = false;
                                        }
                                        if (itfListtagActivityTitle[i].m_ListTagShowInfo[j].nDoneNum < itfListtagActivityTitle[i].m_ListTagShowInfo[j].nTotalNum)
                                        {
                                            if (iStatus == -1 || iStatus == 1)
                                            {
                                                itfListtagActivityTitle[i].m_ListTagShowInfo[j].nButtonState = -1;
                                                itfListtagActivityTitle[i].m_ListTagShowInfo[j].bGet = false;
                                            }
                                            else
                                            {
                                                itfListtagActivityTitle[i].m_ListTagShowInfo[j].nButtonState = 0;
                                                itfListtagActivityTitle[i].m_ListTagShowInfo[j].bGet = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A cumulative-recharge entry becomes state -1 and
                                        // unclaimable after one claim.
                                        itfListtagActivityTitle[i].m_ListTagShowInfo[j].nButtonState = -1;
                                        itfListtagActivityTitle[i].m_ListTagShowInfo[j].bGet = false;
                                    }
                                }
                            }

                            // Only the first title of the selected type is updated.
                            break;
                        }
                    }

                    string sGetGood = string.Empty;

                    // Rewards sit at index 3 here and are turned into text with the same rules as
                    // the other claims.
                    ErlList goodList = arrayMsg.Value[3] as ErlList;

                    if (goodList != null)
                    {
                        for (int j = 0; j != goodList.Value.Length; ++j)
                        {
                            ErlArray goodarr = goodList.Value[j] as ErlArray;
                            if (goodarr != null)
                            {
                                if (goodarr.Value[0] is ErlAtom)
                                {
                                    ErlAtom atomMsg = goodarr.Value[0] as ErlAtom;

                                    if (atomMsg.Value.CompareTo("money") == 0)
                                    {
                                        sGetGood += DataManager.GetLanguage(581) + goodarr.Value[1].getValueString() + DataManager.GetLanguage(597) + "\n";
                                    }
                                    else if (atomMsg.Value.CompareTo("rmb") == 0)
                                    {
                                        sGetGood += DataManager.GetLanguage(581) + goodarr.Value[1].getValueString() + DataManager.GetLanguage(766) + "\n";
                                    }
                                }
                                else
                                {
                                    int cardGoodsId = StringKit.toInt(goodarr.Value[0].getValueString());
                                    int goodsNum = StringKit.toInt(goodarr.Value[1].getValueString());

                                    eCardsType cardsType = eCardsType.E_CARDS_NONE;
                                    Property goodsAttrs = GuiMgr.GetSingel().GetCardsDataProperty(cardGoodsId, ref cardsType);
                                    if (cardsType == eCardsType.E_CARDS_PLAYER)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_PLAYER, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(2) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                    else if (cardsType == eCardsType.E_CARDS_EQUIP)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_EQUIP, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(2) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                    else if (cardsType == eCardsType.E_CARDS_BABY)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_BABY, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(2) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                    else if (cardsType == eCardsType.E_CARDS_TEAMICON)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_TEAMICON, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(2) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                    else if (cardsType == eCardsType.E_CARDS_ITEM)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_ITEM, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(3) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The text goes to the callback stored by
                    // SendGetCountRechargeActivityAwardMsg, not to the panel.
                    onGetRechargeAwardSuccessCallBack(sGetGood);
                }
            }
        }
    }
    //收藏有礼领取奖励
    public void SendGetCollectActivityAwardMsg(int sid)
    {
        // Claims a collect entry by sid; the reply goes to OnRecGetCollectActivityAwardMsg.
        ErlKVMessage kvMsg = new ErlKVMessage(SMutual2CMsgCMD.COLLECT_ACTIVITY_CLICK);
        kvMsg.addValue("sid", new ErlInt(sid));
        MsgManager.GetSingel().SendMsg(kvMsg, OnRecGetCollectActivityAwardMsg);
    }
    public void OnRecGetCollectActivityAwardMsg(Connect c, object obj)
    {
        ErlKVMessage kvMsg = obj as ErlKVMessage;
        if (kvMsg != null)
        {
            ErlAtom atomMsg = kvMsg.getValue("msg") as ErlAtom;
            if (atomMsg != null)
            {
                string msg = atomMsg.Value;

                if (msg != null)
                {
                    if (msg.Equals("ok"))
                    {
                    }
                    else
                    {
                        // Any atom other than "ok" shows this error box.
                        UIMessageBox.GetSingel().Show("@{669}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);//写死的错误
                    }
                }
            }
            else
            {
                ErlArray arrayMsg = kvMsg.getValue("msg") as ErlArray;
                if (arrayMsg != null)
                {
                    int nSid = StringKit.toInt(arrayMsg.Value[0].getValueString());

                    for (int i = 0; i != itfListtagActivityTitle.Count; ++i)
                    {
                        if (itfListtagActivityTitle[i].nMType == (int)eActivityType.E_Activity_Collect)
                        {
                            for (int j = 0; j != itfListtagActivityTitle[i].m_ListTagShowInfo.Count; ++j)
                            {
                                if (itfListtagActivityTitle[i].m_ListTagShowInfo[j].nSid == nSid)
                                {
                                    // done rises by one and is clamped to total. Example: total 2,
                                    // done 1 gives 2; bGet is then false because no claims remain.
                                    itfListtagActivityTitle[i].m_ListTagShowInfo[j].nDoneNum++;
                                    if (itfListtagActivityTitle[i].m_ListTagShowInfo[j].nDoneNum >= itfListtagActivityTitle[i].m_ListTagShowInfo[j].nTotalNum)
                                    {
                                        itfListtagActivityTitle[i].m_ListTagShowInfo[j].nDoneNum = itfListtagActivityTitle[i].m_ListTagShowInfo[j].nTotalNum;
                                    }
                                    // bGet is recomputed with the same rule as at load: all
                                    // conditions met and claims left.
                                    int bGetnum = 0;
                                  for(int p = 0 ; p != itfListtagActivityTitle[i].m_ListTagShowInfo[j].tagListItemCondition.Count; ++p)
                                    {
                                        if(itfListtagActivityTitle[i].m_ListTagShowInfo[j].tagListItemCondition[p].nConditDoneNum
                                            >=
                                           itfListtagActivityTitle[i].m_ListTagShowInfo[j].tagListItemCondition[p].nConditNeedNum)
                                        {
                                            ++bGetnum;
                                        }
                                    }
                                    if(bGetnum >= itfListtagActivityTitle[i].m_ListTagShowInfo[j].tagListItemCondition.Count 
                                        && itfListtagActivityTitle[i].m_ListTagShowInfo[j].nDoneNum < itfListtagActivityTitle[i].m_ListTagShowInfo[j].nTotalNum)
                                    {
                                        itfListtagActivityTitle[i].m_ListTagShowInfo[j].bGet = true;
                                    }
                                    else
                                    {
                                        itfListtagActivityTitle[i].m_ListTagShowInfo[j].bGet = false;
                                    }

                                    // Stops at the first entry with this sid inside the title.
                                    break;
                                }
                            }
                        }
                    }

                    string sGetGood = string.Empty;

                    ErlList goodList = arrayMsg.Value[1] as ErlList;

                    if (goodList != null)
                    {
                        for (int j = 0; j != goodList.Value.Length; ++j)
                        {
                            ErlArray goodarr = goodList.Value[j] as ErlArray;
                            if (goodarr != null)
                            {

                                if (goodarr.Value[0] is ErlAtom)
                                {
                                    ErlAtom atomGood = goodarr.Value[0] as ErlAtom;

                                    if (atomGood.Value.CompareTo("money") == 0)
                                    {
                                        sGetGood += DataManager.GetLanguage(581) + goodarr.Value[1].getValueString() + DataManager.GetLanguage(597) + "\n";
                                    }
                                    else if (atomGood.Value.CompareTo("rmb") == 0)
                                    {
                                        sGetGood += DataManager.GetLanguage(581) + goodarr.Value[1].getValueString() + DataManager.GetLanguage(766) + "\n";
                                    }
                                }
                                else
                                {
                                    int cardGoodsId = StringKit.toInt(goodarr.Value[0].getValueString());
                                    int goodsNum = StringKit.toInt(goodarr.Value[1].getValueString());
                                    eCardsType cardsType = eCardsType.E_CARDS_NONE;
                                    Property goodsAttrs = GuiMgr.GetSingel().GetCardsDataProperty(cardGoodsId,ref cardsType);
                                    if (cardsType == eCardsType.E_CARDS_PLAYER)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_PLAYER, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(2) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                    else if (cardsType == eCardsType.E_CARDS_EQUIP)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_EQUIP, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(2) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                    else if (cardsType == eCardsType.E_CARDS_BABY)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_BABY, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(2) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                    else if (cardsType == eCardsType.E_CARDS_TEAMICON)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_TEAMICON, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(2) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                    else if (cardsType == eCardsType.E_CARDS_ITEM)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_ITEM, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(3) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The collect text goes to the panel; without the panel only the data is
                    // updated.
                    ActivityPanel actPanel = GuiMgr.GetComponentOnRoot<ActivityPanel>("ActivityPanel");
                    if (actPanel != null)
                    {
                        actPanel.OnGetCollectAwardSuccess(sGetGood);
                    }
                }
            }
        }
    }
    //兑换活动
    public void SendGetExchangeActivityAwardMsg(int sid)
    {
        // Always exchanges one unit per request.
        ErlKVMessage kvMsg = new ErlKVMessage(SMutual2CMsgCMD.EXCHANGE_ACTIVITY_CLICK);
        kvMsg.addValue("sid", new ErlInt(sid));
        kvMsg.addValue("num", new ErlInt(1));
        MsgManager.GetSingel().SendMsg(kvMsg, OnRecGetExchangeActivityAwardMsg);
    }
    public void OnRecGetExchangeActivityAwardMsg(Connect c, object obj)
    {
        ErlKVMessage kvMsg = obj as ErlKVMessage;
        if (kvMsg != null)
        {
            ErlAtom atomMsg = kvMsg.getValue("msg") as ErlAtom;
            if (atomMsg != null)
            {
                string msg = atomMsg.Value;

                if (msg != null)
                {
                    // "time_limit" and "player_limit" show their own boxes; any other atom is
                    // ignored.
                    if (msg.Equals("time_limit"))
                    {
                        UIMessageBox.GetSingel().Show("@{518}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                    }
                    else if (msg.Equals("player_limit"))
                    {
                        UIMessageBox.GetSingel().Show("@{650}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                    }
                }
            }
            else
            {
                ErlArray arrayMsg = kvMsg.getValue("msg") as ErlArray;
                if (arrayMsg != null)
                {
                    int nSid = StringKit.toInt(arrayMsg.Value[0].getValueString());

                    for (int i = 0; i != itfListtagActivityTitle.Count; ++i)
                    {
                        if (itfListtagActivityTitle[i].nMType == (int)eActivityType.E_Activity_Exchange)
                        {
                            for (int j = 0; j != itfListtagActivityTitle[i].m_ListTagShowInfo.Count; ++j)
                            {
                                if (itfListtagActivityTitle[i].m_ListTagShowInfo[j].nSid == nSid)
                                {
                                    // Like the collect reply, done rises by one, is clamped to
                                    // total, and bGet is recomputed from the conditions.
                                    itfListtagActivityTitle[i].m_ListTagShowInfo[j].nDoneNum++;
                                    if (itfListtagActivityTitle[i].m_ListTagShowInfo[j].nDoneNum >= itfListtagActivityTitle[i].m_ListTagShowInfo[j].nTotalNum)
                                    {
                                        itfListtagActivityTitle[i].m_ListTagShowInfo[j].nDoneNum = itfListtagActivityTitle[i].m_ListTagShowInfo[j].nTotalNum;
                                    }

                                    int bGetnum = 0;
                                    for (int p = 0; p != itfListtagActivityTitle[i].m_ListTagShowInfo[j].tagListItemCondition.Count; ++p)
                                    {
                                        if (itfListtagActivityTitle[i].m_ListTagShowInfo[j].tagListItemCondition[p].nConditDoneNum
                                            >=
                                           itfListtagActivityTitle[i].m_ListTagShowInfo[j].tagListItemCondition[p].nConditNeedNum)
                                        {
                                            ++bGetnum;
                                        }
                                    }

                                    if (bGetnum >= itfListtagActivityTitle[i].m_ListTagShowInfo[j].tagListItemCondition.Count
                                        && itfListtagActivityTitle[i].m_ListTagShowInfo[j].nDoneNum < itfListtagActivityTitle[i].m_ListTagShowInfo[j].nTotalNum)
                                    {
                                        itfListtagActivityTitle[i].m_ListTagShowInfo[j].bGet = true;
                                    }
                                    else
                                    {
                                        itfListtagActivityTitle[i].m_ListTagShowInfo[j].bGet = false;
                                    }

                                    // Only the first entry with this sid in each exchange title is
                                    // updated.
                                    break;
                                }
                            }
                        }
                    }

                    string sGetGood = string.Empty;

                    ErlList goodList = arrayMsg.Value[1] as ErlList;

                    if (goodList != null)
                    {
                        for (int j = 0; j != goodList.Value.Length; ++j)
                        {
                            ErlArray goodarr = goodList.Value[j] as ErlArray;
                            if (goodarr != null)
                            {

                                if (goodarr.Value[0] is ErlAtom)
                                {
                                    ErlAtom atomGood = goodarr.Value[0] as ErlAtom;

                                    if (atomGood.Value.CompareTo("money") == 0)
                                    {
                                        sGetGood += DataManager.GetLanguage(581) + goodarr.Value[1].getValueString() + DataManager.GetLanguage(597) + "\n";
                                    }
                                    else if (atomGood.Value.CompareTo("rmb") == 0)
                                    {
                                        sGetGood += DataManager.GetLanguage(581) + goodarr.Value[1].getValueString() + DataManager.GetLanguage(766) + "\n";
                                    }
                                }
                                else
                                {
                                    int cardGoodsId = StringKit.toInt(goodarr.Value[0].getValueString());
                                    int goodsNum = StringKit.toInt(goodarr.Value[1].getValueString());

                                    eCardsType cardsType = eCardsType.E_CARDS_NONE;
                                    Property goodsAttrs = GuiMgr.GetSingel().GetCardsDataProperty(cardGoodsId, ref cardsType);
                                    if (cardsType == eCardsType.E_CARDS_PLAYER)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_PLAYER, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(2) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                    else if (cardsType == eCardsType.E_CARDS_EQUIP)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_EQUIP, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(2) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                    else if (cardsType == eCardsType.E_CARDS_BABY)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_BABY, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(2) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                    else if (cardsType == eCardsType.E_CARDS_TEAMICON)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_TEAMICON, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(2) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                    else if (cardsType == eCardsType.E_CARDS_ITEM)
                                    {
                                        Cards virtualCard = null;
                                        virtualCard = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_ITEM, (uint)cardGoodsId);
                                        if (virtualCard != null)
                                        {
                                            sGetGood += DataManager.GetLanguage(581) + virtualCard.itfDataProperty.ToString(3) + " *" + (goodsNum.ToString()) + "\n";
                                        }
                                    }
                                }
                            }
                        }
                    }

                    ActivityPanel actPanel = GuiMgr.GetComponentOnRoot<ActivityPanel>("ActivityPanel");
                    if (actPanel != null)
                    {
                        // The exchange text goes to the panel when it exists.
                        actPanel.OnGetExchangeAwardSuccess(sGetGood);
                    }
                }
            }
        }
    }
    //cdkey兑换活动
    public void OnGetCdGiftBtnClick(string strkey,OnGetCdkeyAwardSuccess callback)
    {
        // Replaces any earlier callback and sends the typed key as a string.
        OnGetCdkeyAwardSuccessCallBack = callback;
        ErlKVMessage kvMsg = new ErlKVMessage(SMutual2CMsgCMD.GET_CDKEY_EXCHANGE);
        kvMsg.addValue("cdkey", new ErlString(strkey));
        MsgManager.GetSingel().SendMsg(kvMsg, OnRecGetCdkeyExchangeActivityAwardMsg);
    }
    public void OnRecGetCdkeyExchangeActivityAwardMsg(Connect c, object obj)
    {
        ErlKVMessage kvMsg = obj as ErlKVMessage;
        if (kvMsg != null)
        {
            ErlAtom atomMsg = kvMsg.getValue("msg") as ErlAtom;
            if (atomMsg != null)
            {
                string msg = atomMsg.Value;

                if (msg != null)
                {
                    // Each known reply atom shows its own message box. Only "ok" also fires and
                    // clears the callback; unlisted atoms do nothing.
                    if (msg.Equals("time_out"))
                    {
                        UIMessageBox.GetSingel().Show("@{781}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                    }
                    else if (msg.Equals("role_limit"))
                    {
                        UIMessageBox.GetSingel().Show("@{782}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                    }
                    else if (msg.Equals("server_limit"))
                    {
                        UIMessageBox.GetSingel().Show("@{783}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                    }
                    else if (msg.Equals("type_limit"))
                    {
                        UIMessageBox.GetSingel().Show("@{784}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                    }
                    else if (msg.Equals("got"))
                    {
                        UIMessageBox.GetSingel().Show("@{785}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                    }
                    else if (msg.Equals("no_cdkey"))
                    {
                        UIMessageBox.GetSingel().Show("@{786}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                    }
                    else if (msg.Equals("ok"))
                    {
                        UIMessageBox.GetSingel().Show("@{787}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                        if (OnGetCdkeyAwardSuccessCallBack != null)
                        {
                            OnGetCdkeyAwardSuccessCallBack();
                            OnGetCdkeyAwardSuccessCallBack = null;
                        }
                    }
                }
            }
        }
    }
    #endregion
    #region TrainingLogicProcess
    //检查训练能否训练
    public void TrainingOpenCharge()
    {
        // Recomputes the training entry's bGet from server time. It first resets the day counters
        // when the last session's date is earlier than today's.
        for( int i = 0 ; i != itfListtagActivityTitle.Count; ++i)
        {
            if(itfListtagActivityTitle[i].nMType == (int)eActivityType.E_Activity_Training)
            {
                //跨天后训练刷新
                int srvTime = Global.GetSingel().GetSrvTime();
                DateTime srvDateTime = Utils.GetTime(srvTime);
                // A later date than the last session's counts as a new day.
                int day = srvDateTime.Day; //first get day
                
                //上次训练时间
                DateTime srvLastDateTime = Utils.GetTime(itfListtagActivityTitle[i].m_tagTraining.nTimer);
                int lastDay = srvLastDateTime.Day; //second get day

                // Example: last session yesterday with nTodayNum 2 resets both counters to 0. With
                // nTodayNum 3 only nTodayNum is reset and the total is kept. nTimer becomes 0
                // either way, while nTimeSpan keeps its value.
                if (srvLastDateTime.Date < srvDateTime.Date)  //time is not one day
                {
                    if (itfListtagActivityTitle[i].m_tagTraining.nTodayNum < 3)
                    {
                        itfListtagActivityTitle[i].m_tagTraining.nTotalTrainingNum = 0;
                        itfListtagActivityTitle[i].m_tagTraining.nTodayNum = 0;
                    }
                    else
                    {
                        itfListtagActivityTitle[i].m_tagTraining.nTodayNum = 0;
                    }
                    itfListtagActivityTitle[i].m_tagTraining.nTimer = 0;
                }

                // lastDay comes from nTimer before the reset and compares the day of the month
                // only. On a call that has just reset the counters it differs from today, so the
                // block is skipped. With 9 or more sessions in total, nothing here changes bGet.
                if (itfListtagActivityTitle[i].m_tagTraining.nTotalTrainingNum
                       < 9 && lastDay == day)//9次训练否
                {
                    if (itfListtagActivityTitle[i].m_tagTraining.nTodayNum < 3)
                    {
                        // Same timing rule as OnTimer: claimable once server time passes
                        // nTimeSpan, the last session plus 1800 seconds.
                        if (Global.GetSingel().GetSrvTime() > itfListtagActivityTitle[i].m_tagTraining.nTimeSpan)
                        {
                            // A missing show info is created to carry the flag, as in OnTimer.
                            if (itfListtagActivityTitle[i].m_ListTagShowInfo.Count == 0)
                            {
                                tagActivityShowInfo showInfo = new tagActivityShowInfo();
                                showInfo.bGet = true;
                                itfListtagActivityTitle[i].m_ListTagShowInfo.Add(showInfo);
                            }
                            else
                                itfListtagActivityTitle[i].m_ListTagShowInfo[0].bGet = true;
                        }
                        else
                        {
                            if (itfListtagActivityTitle[i].m_ListTagShowInfo.Count == 0)
                            {
                                tagActivityShowInfo showInfo = new tagActivityShowInfo();
                                showInfo.bGet = false;
                                itfListtagActivityTitle[i].m_ListTagShowInfo.Add(showInfo);
                            }
                            else
                                itfListtagActivityTitle[i].m_ListTagShowInfo[0].bGet = false;
                        }
                    }
                    else
                    {
                        if (itfListtagActivityTitle[i].m_ListTagShowInfo.Count == 0)
                        {
                            tagActivityShowInfo showInfo = new tagActivityShowInfo();
                            showInfo.bGet = false;
                            itfListtagActivityTitle[i].m_ListTagShowInfo.Add(showInfo);
                        }
                        else
                            itfListtagActivityTitle[i].m_ListTagShowInfo[0].bGet = false;
                    }
                }
            }
        }
    }

    //检查专属训练能否训练
    public void SpecialTrainingopenCharge()
    {
        // Unlike OnTimer, a window that was already used blocks claiming only when lastDay equals
        // today's day. If the last session used the same window on another day, bGet is left as it
        // was. Outside both windows nothing changes.
        for (int i = 0; i != itfListtagActivityTitle.Count; ++i)
        {
            if (itfListtagActivityTitle[i].nMType == (int)eActivityType.E_Activity_SpecialTraining)
            {
                //获取上次专属训练时间
                int srvTime = Global.GetSingel().GetSrvTime();
                DateTime srvDateTime = Utils.GetTime(srvTime);
                int day = srvDateTime.Day;
                int hour = srvDateTime.Hour;
                int min = srvDateTime.Minute;
                int second = srvDateTime.Second;

                DateTime srvLastDateTime = Utils.GetTime(itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingDayNum);

                int lastDay = srvLastDateTime.Day;
                // Seconds since midnight, compared with the same window bounds as OnTimer.
                int time = hour * 3600 + min * 60 + second;
                //中午开始
                if (time >= 43200 && time <= 46800)
                {
                    //上次训练为非中午训练
                    if (itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingNum != 1)
                    {
                        if (itfListtagActivityTitle[i].m_ListTagShowInfo.Count == 0)
                        {
                            tagActivityShowInfo showInfo = new tagActivityShowInfo();
                            showInfo.bGet = true;
                            itfListtagActivityTitle[i].m_ListTagShowInfo.Add(showInfo);
                        }
                        else
                            itfListtagActivityTitle[i].m_ListTagShowInfo[0].bGet = true;
                        //上次训练为中午训练
                    }
                    else if (itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingNum == 1 && day == lastDay)
                    {
                        if (itfListtagActivityTitle[i].m_ListTagShowInfo.Count == 0)
                        {
                            tagActivityShowInfo showInfo = new tagActivityShowInfo();
                            showInfo.bGet = false;
                            itfListtagActivityTitle[i].m_ListTagShowInfo.Add(showInfo);
                        }
                        else
                            itfListtagActivityTitle[i].m_ListTagShowInfo[0].bGet = false;
                    }
                    //晚上开始
                }
                else if (time >= 64800 && time <= 68400)
                {
                    //上次训练为非晚上训练
                    if (itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingNum != 2)
                    {
                        if (itfListtagActivityTitle[i].m_ListTagShowInfo.Count == 0)
                        {
                            tagActivityShowInfo showInfo = new tagActivityShowInfo();
                            showInfo.bGet = true;
                            itfListtagActivityTitle[i].m_ListTagShowInfo.Add(showInfo);
                        }
                        else
                            itfListtagActivityTitle[i].m_ListTagShowInfo[0].bGet = true;
                    }
                    //上次训练为晚上训练
                    else if (itfListtagActivityTitle[i].m_tagSpecialTraining.nLastDoneSpecialTrainingNum == 2 && day == lastDay)
                    {
                        if (itfListtagActivityTitle[i].m_ListTagShowInfo.Count == 0)
                        {
                            tagActivityShowInfo showInfo = new tagActivityShowInfo();
                            showInfo.bGet = false;
                            itfListtagActivityTitle[i].m_ListTagShowInfo.Add(showInfo);
                        }
                        else
                            itfListtagActivityTitle[i].m_ListTagShowInfo[0].bGet = false;
                    }
                }
            }
        }
    }
    #endregion

    public override void OnReConnection()
    {
        // Clears the counter before the init chain restarts.
        nInitCount = 0;
        // Makes OnRecInitCDkeyActivityMsg call the activity panel's OnReConnection once the chain
        // finishes. The list is not cleared here; OnRecInitActivityMsg clears it when the reply
        // arrives.
        itfReConntion = true;
        SendInitActivityMsg();
    }

    #region Sort
    /// <summary>
    /// Null entries sort first, and the rest sort ascending by nSortSid. List.Sort is not stable,
    /// so entries with equal keys may swap places.
    /// </summary>
    public int CompareCDkeyActivityById(tagCdkeyExchangeActivity itemOne, tagCdkeyExchangeActivity itemTwo)
    {
        if (itemOne == null)
        {
            if (itemTwo == null)
                return 0;

            return -1;
        }

        if (itemTwo == null)
            return 1;

        int ret = 0;

        if (itemOne.nSortSid > itemTwo.nSortSid)
        {
            ret = 1;
        }
        else if (itemOne.nSortSid < itemTwo.nSortSid)
        {
            ret = -1;
        }
        else if (itemOne.nSortSid == itemTwo.nSortSid)
        {
            ret = 0;
        }

        return ret;
    }

    /// <summary>
    /// Orders show infos within a title: null first, then ascending nSortId; equal ids may change
    /// order because List.Sort is unstable.
    /// </summary>
    public int CompareActivityShowInfoById(tagActivityShowInfo itemOne, tagActivityShowInfo itemTwo)
    {
        if (itemOne == null)
        {
            if (itemTwo == null)
                return 0;

            return -1;
        }

        if (itemTwo == null)
            return 1;

        int ret = 0;

        if (itemOne.nSortId > itemTwo.nSortId)
        {
            ret = 1;
        }
        else if (itemOne.nSortId < itemTwo.nSortId)
        {
            ret = -1;
        }
        else if (itemOne.nSortId == itemTwo.nSortId)
        {
            ret = 0;
        }

        return ret;
    }

    /// <summary>
    /// Orders titles: null first, then ascending nSortId. This order is the one the positions in
    /// m_TitleDistType refer to.
    /// </summary>
    public int CompareActivityTitleById(tagActivityTitle itemOne, tagActivityTitle itemTwo)
    {
        if (itemOne == null)
        {
            if (itemTwo == null)
                return 0;

            return -1;
        }

        if (itemTwo == null)
            return 1;

        int ret = 0;

        if (itemOne.nSortId > itemTwo.nSortId)
        {
            ret = 1;
        }
        else if (itemOne.nSortId < itemTwo.nSortId)
        {
            ret = -1;
        }
        else if (itemOne.nSortId == itemTwo.nSortId)
        {
            ret = 0;
        }

        return ret;
    }

    /// <summary>
    /// Reorders the list in place. The positions stored in m_TitleDistType and m_BPanelShouldRest
    /// keep the order from when they were built.
    /// </summary>
    public void SortTitle()
    {
        itfListtagActivityTitle.Sort(CompareActivityTitleById);
    }

    #endregion

    #region Interface

    /// <summary>
    /// Lazily creates the list, so callers never see null. The field itself stays null until
    /// InitData runs or this getter is first read.
    /// </summary>
    public List<tagActivityTitle> itfListtagActivityTitle
    {
        get
        {
            if (m_ListtagActivityTitle == null)
            {
                m_ListtagActivityTitle = new List<tagActivityTitle>();
            }

            return m_ListtagActivityTitle;
        }
    }
    #endregion
};
