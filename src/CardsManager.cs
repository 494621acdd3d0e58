/*
 * Holds the main player's cards in five lists, one per card type, and builds, finds, deletes and
 * orders them. CreateCards builds a card from its config row, sets its max level from the level
 * tables, appends it and fires an add event. DeleteCards removes a card by GUID and fires a
 * destroy event; both events go through the main player's event service. Init must run first,
 * because it creates the lists and subscribes the handlers that flag a player card's ability as
 * changed or re-sort a list. Destory removes only those subscriptions.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 卡牌管理类
/// </summary>
public class CardsManager
{
    private List<Cards> m_listPlayerCrads; //玩家卡牌列表
    private List<Cards> m_listEquipCrads; //装备卡牌列表
    private List<Cards> m_listTeamIconCrads; //战印卡牌列表
    private List<Cards> m_listBabyCrads; //宝宝卡牌列表
    private List<Cards> m_listItemCrads; //物品卡牌列表
    /// <summary>
    /// Read only by OnCardsBasePropertChangeEvent. Its re-sort is skipped while this system's
    /// itfDoAddOrDelMsg is true, and also when the system was never found.
    /// </summary>
    private BagEntitySys m_sysEntityBag; //背包系统

    public CardsManager()
    {
    }
    /// <summary>
    /// Each itfList property hands out the live list, not a copy, so callers see later adds,
    /// removals and sorts, and their own edits change this manager's state. Every one is null until
    /// Init runs.
    /// </summary>
    public List<Cards> itfListPlayerCrads
    {
        get
        {
            return m_listPlayerCrads;
        }
    }

    public List<Cards> itfListEquipCrads
    {
        get
        {
            return m_listEquipCrads;
        }
    }
    public List<Cards> itfListTeamIconCrads
    {
        get
        {
            return m_listTeamIconCrads;
        }
    }
    public List<Cards> itfListBabyCrads
    {
        get
        {
            return m_listBabyCrads;
        }
    }
    public List<Cards> itfListItemCrads
    {
        get
        {
            return m_listItemCrads;
        }
    }
    /// <summary>
    /// 初始化方法
    /// </summary>
    public void Init()
    {
        // Each list is created only when it is null, so a second Init keeps existing cards. The
        // numbers are starting capacities, not limits.
        if (m_listPlayerCrads == null)
        {
            m_listPlayerCrads = new List<Cards>(400);
        }
        if (m_listEquipCrads == null)
        {
            m_listEquipCrads = new List<Cards>(100);
        }
        if (m_listTeamIconCrads == null)
        {
            m_listTeamIconCrads = new List<Cards>(100);
        }
        if (m_listBabyCrads == null)
        {
            m_listBabyCrads = new List<Cards>(100);
        }
        if (m_listItemCrads == null)
        {
            m_listItemCrads = new List<Cards>(100);
        }
        // Without a main player nothing is subscribed and the bag system stays null, which also
        // turns off automatic re-sorting.
        if (Global.GetMainPlayer() != null)
        {
            // Three of these events share OnCardSkillEvent, which tells them apart by their raw
            // event id.
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_BASEPROPERTYCHANGE, OnCardsBasePropertChangeEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_SKILL_REFRESH, OnCardSkillEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_SKILL_EXPCHANGE, OnCardSkillEvent);
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_SKILL_LOCKCHANGE, OnCardSkillEvent);
            if (m_sysEntityBag == null)
            {
                m_sysEntityBag = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
            }
        }


    }
    /// <summary>
    /// 卡牌战力变化之前收到技能操作事件 监听技能操作事件重新计算玩家的战力值
    /// </summary>
    /// <param name="baseEvent"></param>
    public void OnCardSkillEvent(tagBaseEvent baseEvent)
    {
        // The raw event ids decide which event class the argument is cast to. An unmatched id or a
        // failed cast leaves the GUID as "0", so the lookup below searches for a player card
        // stored under "0".
        var playerGuid = "0";
        if (baseEvent.nEventId == 18)
        {
            var refreshEvent = baseEvent as tagEntitySkillRefreshEvent;
            if (refreshEvent != null)
                playerGuid = refreshEvent.nPlayerGuid;
        }
        else if (baseEvent.nEventId == 16)
        {
            var refreshEvent = baseEvent as tagEntitySkillExpChangeEvent;
            if (refreshEvent != null)
                playerGuid = refreshEvent.nPlayerGuid;
        }
        else if (baseEvent.nEventId == 17)
        {
            var refreshEvent = baseEvent as tagEntitySkillLockChangeEvent;
            if (refreshEvent != null)
                playerGuid = refreshEvent.nPlayerGuid;
        }
        // Only the change flag on the matching player card is set here; this handler computes no
        // ability value itself.
        var cards = GetCards(eCardsType.E_CARDS_PLAYER,playerGuid) as PlayerCards;
        if (cards != null)
            cards.itfAbilityValChange = true;
    }
    /// <summary>
    /// 销毁所有卡牌
    /// </summary>
    public void DestoryAllCard()
    {
        // Empties every list without firing destroy events and without the skill and equipment
        // release that DeleteCards performs for player cards. Event subscriptions stay active.
        if (m_listPlayerCrads != null)
        {
            m_listPlayerCrads.Clear();
        }
        if (m_listEquipCrads != null)
        {
            m_listEquipCrads.Clear();
        }
        if (m_listTeamIconCrads != null)
        {
            m_listTeamIconCrads.Clear();
        }
        if (m_listBabyCrads != null)
        {
            m_listBabyCrads.Clear();
        }
        if (m_listItemCrads != null)
        {
            m_listItemCrads.Clear();
        }
    }
    /// <summary>
    /// 销毁方法
    /// </summary>
    public void Destory()
    {
        // Removes the same four subscriptions Init adds. The card lists are left as they are.
        if (Global.GetMainPlayer() != null)
        {
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_BASEPROPERTYCHANGE, OnCardsBasePropertChangeEvent);
			Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_SKILL_REFRESH, OnCardSkillEvent);
			Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_SKILL_EXPCHANGE, OnCardSkillEvent);
			Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_SKILL_LOCKCHANGE, OnCardSkillEvent);
        }
    }
    /// <summary>
    ///创建一张卡牌
    /// </summary>
    /// <param name="type"></param>
    /// <param name="nGUID"></param>
    /// <param name="nExp"></param>
    /// <param name="nPos"></param>
    /// <param name="uIndexId"></param>
    /// <param name="uMaxLevel"></param>
    /// <param name="bUse"></param>
    public Cards CreateCards(eCardsType type, string nGUID, int nExp, int nPos, uint uIndexId, uint uMaxLevel,bool bUse)
    {
        // Item cards are stacked by config id: their GUID becomes uIndexId as a string, which is
        // why UseItem looks items up by sid.
        if (type == eCardsType.E_CARDS_ITEM)
        {
            nGUID = uIndexId.ToString();
        }
        Cards cards = null;
        List<Cards> listCards = null;
        Property dataProperty = null;
        uint uConfigLevelIndex = 0;
        // Each branch picks the card class, its list, the config loader for that type, and the
        // config slot that holds the star level.
        if (type == eCardsType.E_CARDS_PLAYER)
        {
            //创建玩家卡牌
            cards = new PlayerCards();
            // Init runs before any property is written because it prepares the base property
            // store. The CardsType constant it stores is replaced further down with the requested
            // type.
            cards.Init();
            listCards = m_listPlayerCrads;
            dataProperty = (Property)DataManager.GetSingel().itfPlayerCardsPropertyLoader.GetProperty((int)uIndexId);
            uConfigLevelIndex = (uint)ePlayerCardsDataProperty.STAR_LEVEL;
        }

        else if (type == eCardsType.E_CARDS_EQUIP)
        {
            //创建装备卡牌
            cards = new EquipCards();
            cards.Init();
            listCards = m_listEquipCrads;
            dataProperty = (Property)DataManager.GetSingel().itfEquipCardsPropertyLoader.GetProperty((int)uIndexId);
            uConfigLevelIndex = (uint)eEquipCardsDataProperty.STAR_LEVEL;
        }
        else if (type == eCardsType.E_CARDS_TEAMICON)
        {
            //创建战印卡牌
            cards = new TeamIconCards();
            cards.Init();
            listCards = m_listTeamIconCrads;
            dataProperty = (Property)DataManager.GetSingel().itfTeamIconCardsPropertyLoader.GetProperty((int)uIndexId);
            uConfigLevelIndex = (uint)eTeamIconDataProperty.STAR_LEVEL;
        }
        else if (type == eCardsType.E_CARDS_BABY)
        {
            //创建宝宝卡牌
            cards = new BabyCards();
            cards.Init();
            listCards = m_listBabyCrads;
            dataProperty = (Property)DataManager.GetSingel().itfBabyCardsPropertyLoader.GetProperty((int)uIndexId);
            uConfigLevelIndex = (uint)eBabyCardsDataProperty.STAR_LEVEL;
        }
        else if (type == eCardsType.E_CARDS_ITEM)
        {
            // When the stack already exists, the same object is reused; it is not added to the
            // list again below and no second add event fires.
            Cards tempCards = GetCards(type, nGUID);
            if (tempCards != null)
            {
                cards = tempCards;
            }
            else
            {
                //创建物品牌
                cards = new ItemCards();
                cards.Init();
            }
            listCards = m_listItemCrads;
            dataProperty = (Property)DataManager.GetSingel().itfItemCardsPropertyLoader.GetProperty((int)uIndexId);
        }
        // An unknown type also ends here, since both the card and its config stay null. Nothing
        // has been added to a list at this point, and a reused item stack is left untouched.
        if (dataProperty == null)
        {
            //创建的卡牌配置不存在
            NGUIDebug.Log("【" + type.ToString() + "】的卡牌没有" + uIndexId.ToString() + "的配置属性，创建卡牌失败！");
            return null;
        }
        if (dataProperty != null)
        {
            cards.itfDataProperty = dataProperty;
        }

        // These writes overwrite a reused item stack's previous position, use flag and experience
        // with the new call's values.
        cards.itfBaseProperty.SetProperty<string>((UInt32)(eCardsBaseProperty.GUID), nGUID);
        cards.itfBaseProperty.SetProperty<int>((UInt32)(eCardsBaseProperty.CardsType), (byte)type);
        cards.itfBaseProperty.SetProperty<int>((UInt32)(eCardsBaseProperty.POS), nPos);
        cards.itfBaseProperty.SetProperty<bool>((UInt32)(eCardsBaseProperty.Use), bUse);

        if (type != eCardsType.E_CARDS_ITEM)
        {
            // Player cards take the caller's max level; equipment, team-icon and baby cards read
            // it from the experience row for their type.
            if (type == eCardsType.E_CARDS_PLAYER)
            {
                cards.itfBaseProperty.SetProperty<int>((UInt32)(eCardsBaseProperty.MAX_LEVEL), (int)uMaxLevel);
            }
            else
            {
                Property expDataPropert = DataManager.GetSingel().itfCardsExpDataPropertyLoader.GetProperty((byte)type); //卡牌表
                if (expDataPropert != null)
                {
                    // The row holds one max level per star, separated by '&': star 3 with
                    // "10&20&30&40" gives MAX_LEVEL 30. A star above the entry count leaves
                    // MAX_LEVEL unwritten here.
                    string[] levelRate = expDataPropert.ToMultiString((uint)eCardsExpDataProperty.GROUND_MAXLEVEL_STAR, "&");
                    if (levelRate != null)
                    {

                        int nLevel = cards.itfDataProperty.ToInt(uConfigLevelIndex);

                        if (nLevel <= levelRate.Length)
                        {
                            int nMaxPercent = int.Parse(levelRate[nLevel - 1]);
                            cards.itfBaseProperty.SetProperty<int>((UInt32)(eCardsBaseProperty.MAX_LEVEL), nMaxPercent);
                        }
                    }
                }

            }


        }
        cards.itfBaseProperty.SetProperty<int>((UInt32)(eCardsBaseProperty.EXP), nExp);
        // The list is null only when Init never ran; in that case the configured card is dropped
        // and null is returned.
        if (listCards != null)
        {
            // Only a reused item stack can already be in the list. It is returned without a second
            // add event.
            if (listCards.Contains(cards))
            {
                return cards;
            }
            listCards.Add(cards);
            //抛出卡牌增加事件
            if (Global.GetMainPlayer() != null)
            {
                tagEntityCardsAddEvent arg = new tagEntityCardsAddEvent();
                arg.nGUID = nGUID;
                arg.cardsType = type;
                arg.cards = cards;
                arg.nEventId = (int)eEntityEvent.ENTITY_EVENT_CARDS_ADD;
                // startLevl is the config star level. For item cards the slot index is still 0, so
                // the value comes from data slot 0.
                arg.startLevl = cards.itfDataProperty.ToInt(uConfigLevelIndex);
                Global.GetMainPlayer().eventSrv.FireEvent(arg.nEventId, arg);
            }
            return cards;
        }
        return null;
    }

    /// <summary>
    /// Builds a player card that is not stored in any list. It writes the caller's max level and
    /// level, then stores the caller's ability value with the change flag cleared. This is the same
    /// flag OnCardSkillEvent sets to true.
    /// </summary>
    public static PlayerCards CreateVirtualPlayerCards(uint uSid, int nLevel,int nMaxLevel, int nAbilityval)
    {
        var card = CreateVirtualCards(eCardsType.E_CARDS_PLAYER, uSid) as PlayerCards;
        if (card != null)
        {
            card.SetBaseProperty<int>((UInt32)(eCardsBaseProperty.MAX_LEVEL), nMaxLevel);
            card.SetBaseProperty<int>((UInt32)(eCardsBaseProperty.LEVEL), nLevel);
            card.GetLevel();
            card.itfAbilityValChange = false;
            card.itfAbilityVal = nAbilityval;
            return card;
        }
        return null;
    }

    /// <summary>
    /// 创建一张虚拟的卡牌
    /// </summary>
    /// <param name="type"></param>
    public static Cards CreateVirtualCards(eCardsType type, uint uSid)
    {
        // Works like CreateCards but without a list, events or caller data. The card is never
        // stored, its GUID is the fixed "99999999" and Use is false. Experience is 0, POS is never
        // written, and a player card's max level is fixed at 100.
        Cards cards = null;
        Property dataProperty = null;
        uint uConfigLevelIndex = 0;
        if (type == eCardsType.E_CARDS_PLAYER)
        {
            //创建玩家卡牌
            cards = new PlayerCards();
            cards.Init();
            dataProperty = (Property)DataManager.GetSingel().itfPlayerCardsPropertyLoader.GetProperty((int)uSid);
            uConfigLevelIndex = (uint)ePlayerCardsDataProperty.STAR_LEVEL;
        }

        else if (type == eCardsType.E_CARDS_EQUIP)
        {
            //创建装备卡牌
            cards = new EquipCards();
            cards.Init();
            dataProperty = (Property)DataManager.GetSingel().itfEquipCardsPropertyLoader.GetProperty((int)uSid);
            uConfigLevelIndex = (uint)eEquipCardsDataProperty.STAR_LEVEL;
        }
        else if (type == eCardsType.E_CARDS_TEAMICON)
        {
            //创建战印卡牌
            cards = new TeamIconCards();
            cards.Init();
            dataProperty = (Property)DataManager.GetSingel().itfTeamIconCardsPropertyLoader.GetProperty((int)uSid);
            uConfigLevelIndex = (uint)eTeamIconDataProperty.STAR_LEVEL;
        }
        else if (type == eCardsType.E_CARDS_BABY)
        {
            //创建宝宝卡牌
            cards = new BabyCards();
            cards.Init();
            dataProperty = (Property)DataManager.GetSingel().itfBabyCardsPropertyLoader.GetProperty((int)uSid);
            uConfigLevelIndex = (uint)eBabyCardsDataProperty.STAR_LEVEL;
        }
        else if (type == eCardsType.E_CARDS_ITEM)
        {
            //创建物品牌
            cards = new ItemCards();
            cards.Init();
            dataProperty = (Property)DataManager.GetSingel().itfItemCardsPropertyLoader.GetProperty((int)uSid);
        }
        if (dataProperty == null)
        {
            //创建的卡牌配置不存在
            NGUIDebug.Log("【" + type.ToString() + "】的卡牌没有" + uSid.ToString() + "的配置属性，创建虚拟卡牌失败！");
            return null;
        }
        if (dataProperty != null)
        {
            cards.itfDataProperty = dataProperty;
        }

        cards.itfBaseProperty.SetProperty<string>((UInt32)(eCardsBaseProperty.GUID), "99999999");
        cards.itfBaseProperty.SetProperty<int>((UInt32)(eCardsBaseProperty.CardsType), (byte)type);
        cards.itfBaseProperty.SetProperty<bool>((UInt32)(eCardsBaseProperty.Use), false);

        if (type != eCardsType.E_CARDS_ITEM)
        {
            if (type == eCardsType.E_CARDS_PLAYER)
            {
                cards.itfBaseProperty.SetProperty<int>((UInt32)(eCardsBaseProperty.MAX_LEVEL), 100);
            }
            else
            {
                Property expDataPropert = DataManager.GetSingel().itfCardsExpDataPropertyLoader.GetProperty((byte)type); //卡牌表
                if (expDataPropert != null)
                {
                    string[] levelRate = expDataPropert.ToMultiString((uint)eCardsExpDataProperty.GROUND_MAXLEVEL_STAR, "&");
                    if (levelRate != null)
                    {

                        int nLevel = cards.itfDataProperty.ToInt(uConfigLevelIndex);

                        if (nLevel <= levelRate.Length)
                        {
                            // Same per-star lookup as in CreateCards: star n reads the n-th
                            // '&'-separated entry of the type's experience row.
                            int nMaxPercent = int.Parse(levelRate[nLevel - 1]);
                            cards.itfBaseProperty.SetProperty<int>((UInt32)(eCardsBaseProperty.MAX_LEVEL), nMaxPercent);
                        }
                    }
                }

            }


        }
        cards.itfBaseProperty.SetProperty<int>((UInt32)(eCardsBaseProperty.EXP), 0);

        return cards;
    }
    /// <summary>
    /// 使用道具
    /// </summary>
    /// <param name="uSid"></param>
    /// <param name="uNum"></param>
    /// <returns></returns>
    public bool UseItem(int nSid, uint uNum)
    {
        // Items are looked up by sid string, which matches the GUID CreateCards gives item cards.
        ItemCards cardsItem = GetCards(eCardsType.E_CARDS_ITEM, nSid.ToString()) as ItemCards;
        if (cardsItem != null)
        {
            // The count-change event fires after the decrement and before any deletion, so
            // listeners see the new count while the card is still listed.
            cardsItem.itfOverlayNum -= uNum;
            if (Global.GetMainPlayer() != null)
            {
                tagEntityCardsDelItemNumEvent arg = new tagEntityCardsDelItemNumEvent();
                arg.cardsItem = cardsItem;
                Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_DEL_ITEM_NUM, arg);
            }

            // Returns true only when the stack reaches exactly zero and is deleted. A missing item
            // or a stack with items left returns false.
            if (cardsItem.itfOverlayNum == 0)
            {
                DeleteCards(eCardsType.E_CARDS_ITEM, nSid.ToString());
                return true; ;
            }
        }
        return false;
    }
    /// <summary>
    /// 删除一张卡牌
    /// </summary>
    /// <param name="type"></param>
    /// <param name="nGUID"></param>
    public void DeleteCards(eCardsType type, string nGUID)
    {
        // The type-to-list mapping is the same here as in GetCards and GetCardsBySid. An unknown
        // type finds no list and the call does nothing.
        List<Cards> listCards = null;
        if (type == eCardsType.E_CARDS_PLAYER)
        {
            listCards = m_listPlayerCrads;
        }

        else if (type == eCardsType.E_CARDS_EQUIP)
        {
            listCards = m_listEquipCrads;
        }
        else if (type == eCardsType.E_CARDS_TEAMICON)
        {
            listCards = m_listTeamIconCrads;
        }
        else if (type == eCardsType.E_CARDS_BABY)
        {
            listCards = m_listBabyCrads;
        }
        else if (type == eCardsType.E_CARDS_ITEM)
        {
            listCards = m_listItemCrads;
        }
        if (listCards != null)
        {
            if (listCards.Count > 0)
            {
                // Linear scan that stops at the first card with this GUID; any later card with the
                // same GUID stays in the list.
                foreach (var cards in listCards)
                {
                    // The sid is read through the player enum's INDEX_ID slot for every card type.
                    int nSid = cards.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.INDEX_ID);
                    int startLevel = 0;
                    if (type == eCardsType.E_CARDS_PLAYER)
                    {
                        int nlevelIndex = cards.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.STAR_LEVEL);
                        // startLevel is 6 only for player cards whose CardsType base value is 1;
                        // for every other card it stays 0.
                        if (cards.itfBaseProperty.ToInt((uint)eCardsBaseProperty.CardsType) == 1)
                        {
                            startLevel = 6;
                        }
                    }
                    else if (type == eCardsType.E_CARDS_EQUIP)
                    {
                        int nlevelIndex = cards.itfDataProperty.ToInt((uint)eEquipCardsDataProperty.STAR_LEVEL);
                    }
                    else if (type == eCardsType.E_CARDS_BABY)
                    {
                        int nlevelIndex = cards.itfDataProperty.ToInt((uint)eBabyCardsDataProperty.STAR_LEVEL);
                    }
                    if (cards.itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID).CompareTo(nGUID) == 0)
                    {
                        if (type == eCardsType.E_CARDS_PLAYER)
                        {
                            PlayerCards playercards = cards as PlayerCards;
                            if (playercards != null)
                            {
                                // Player cards release their skills and their equipped equipment
                                // and team icons before they leave the list.
                                playercards.DestoryAllSkill();
                                playercards.UnUseEquipAndTeamIcon();
                            }
                        }
                        listCards.Remove(cards);
                        if (Global.GetMainPlayer() != null)
                        {
                            tagEntityCardsDestroyEvent arg = new tagEntityCardsDestroyEvent();
                            // The destroy event carries the GUID that was asked for, plus the sid
                            // and startLevel read from the removed card.
                            arg.startLevl = startLevel;
                            arg.sid = nSid;
                            arg.nGUID = nGUID;
                            arg.cardsType = type;
                            arg.nEventId = (int)eEntityEvent.ENTITY_EVENT_CARDS_DESTORY;
                            Global.GetMainPlayer().eventSrv.FireEvent(arg.nEventId, arg);
                        }
                        // The break is required: the list was just changed, and continuing the
                        // foreach would make the enumerator throw InvalidOperationException.
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// 获取指定的卡牌
    /// </summary>
    /// <param name="type"></param>
    /// <param name="nGUID"></param>
    /// <returns></returns>
    public Cards GetCards(eCardsType type, string nGUID)
    {
        List<Cards> listCards = null;
        if (type == eCardsType.E_CARDS_PLAYER)
        {
            listCards = m_listPlayerCrads;
        }

        else if (type == eCardsType.E_CARDS_EQUIP)
        {
            listCards = m_listEquipCrads;
        }
        else if (type == eCardsType.E_CARDS_TEAMICON)
        {
            listCards = m_listTeamIconCrads;
        }
        else if (type == eCardsType.E_CARDS_BABY)
        {
            listCards = m_listBabyCrads;
        }
        else if (type == eCardsType.E_CARDS_ITEM)
        {
            listCards = m_listItemCrads;
        }

        if (listCards != null)
        {
            if (listCards.Count > 0)
            {
                // Find returns the first card whose GUID compares equal, or null. string.CompareTo
                // is culture-sensitive, so 0 here means equal under the current culture's rules.
                return listCards.Find(child => child.itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID).CompareTo(nGUID) == 0);
            }
        }
        return null;
    }
    /// <summary>
    /// 获取指定的卡牌
    /// </summary>
    /// <param name="type"></param>
    /// <param name="sid"></param>
    /// <returns></returns>
    public Cards GetCardsBySid(eCardsType type, string sid)
    {
        List<Cards> listCards = null;
        if (type == eCardsType.E_CARDS_PLAYER)
        {
            listCards = m_listPlayerCrads;
        }

        else if (type == eCardsType.E_CARDS_EQUIP)
        {
            listCards = m_listEquipCrads;
        }
        else if (type == eCardsType.E_CARDS_TEAMICON)
        {
            listCards = m_listTeamIconCrads;
        }
        else if (type == eCardsType.E_CARDS_BABY)
        {
            listCards = m_listBabyCrads;
        }
        else if (type == eCardsType.E_CARDS_ITEM)
        {
            listCards = m_listItemCrads;
        }

        if (listCards != null)
        {
            if (listCards.Count > 0)
            {
                // Matches the config INDEX_ID as a string, read through the player enum's slot for
                // every list. So sid "1001" finds the first card configured with index 1001,
                // whatever its GUID.
                return listCards.Find(child => child.itfDataProperty.ToString((uint)ePlayerCardsDataProperty.INDEX_ID).CompareTo(sid) == 0);
            }
        }
        return null;
    }
    /// <summary>
    /// 根据状态,品阶,类型,等级,战力来排序玩家卡牌
    /// </summary>
    public static int SortByPlayerRule(Cards a, Cards b)
    {
        // Every key sorts in descending order, because a smaller value on a returns 1: star 5
        // against star 3 gives -1 and puts the 5 first. The keys are checked in this order: state,
        // star level, GOOD_LOC, level, then ability value. Both arguments must be PlayerCards for
        // the final cast.
        int stateCompore = 0;
        ePlayerCradsState aState = (ePlayerCradsState)(byte)(a.itfBaseProperty.ToInt((uint)eCardsBaseProperty.PlayerCradsState));
        ePlayerCradsState bState = (ePlayerCradsState)(byte)(b.itfBaseProperty.ToInt((uint)eCardsBaseProperty.PlayerCradsState));
        if (aState != bState)
        {
            stateCompore = (byte)(aState) < (byte)(bState) ? 1 : -1;
            return stateCompore;
        }

        int aRank = a.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.STAR_LEVEL);
        int bRank = b.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.STAR_LEVEL);
        if (aRank != bRank)
        {
            stateCompore = aRank < bRank ? 1 : -1;
            return stateCompore;
        }
        int asort = a.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.GOOD_LOC);
        int bsort = b.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.GOOD_LOC);
        if (asort != bsort)
        {
            stateCompore = asort < bsort ? 1 : -1;
            return stateCompore;
        }
        int aLevel = a.GetLevel();
        int bLevel = b.GetLevel();
        if (aLevel != bLevel)
        {
            stateCompore = aLevel < bLevel ? 1 : -1;
            return stateCompore;
        }
        int aablitiveal = ((PlayerCards)a).GetAbilityVal(ePlayerCardsSmallStations.NONE);
        int bablitiveal = ((PlayerCards)b).GetAbilityVal(ePlayerCardsSmallStations.NONE);
        if (aablitiveal != bablitiveal)
        {
            stateCompore = aablitiveal < bablitiveal ? 1 : -1;
            return stateCompore;
        }
        return 0;
    }
    /// <summary>
    /// 根据等级,品阶,sid来排序装备
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    public static int SortByEquipRule(Cards a, Cards b)
    {
        // Same descending scheme as the player comparer. The keys are the Use value, star level,
        // level and finally config index, so cards whose Use reads as 1 come before those reading
        // 0.
        int stateCompore = 0;
        int aState = (int)(a.itfBaseProperty.ToInt((uint)eCardsBaseProperty.Use));
        int bState = (int)(b.itfBaseProperty.ToInt((uint)eCardsBaseProperty.Use));
        if (aState != bState)
        {
            stateCompore = aState < bState ? 1 : -1;
            return stateCompore;
        }
        int aRank = a.itfDataProperty.ToInt((uint)eEquipCardsDataProperty.STAR_LEVEL);
        int bRank = b.itfDataProperty.ToInt((uint)eEquipCardsDataProperty.STAR_LEVEL);
        if (aRank != bRank)
        {
            stateCompore = aRank < bRank ? 1 : -1;
            return stateCompore;
        }
        int aLevel = a.GetLevel();
        int bLevel = b.GetLevel();
        if (aLevel != bLevel)
        {
            stateCompore = aLevel < bLevel ? 1 : -1;
            return stateCompore;
        }
        int aPos = a.itfDataProperty.ToInt((uint)eEquipCardsDataProperty.INDEX_ID);
        int bPos = b.itfDataProperty.ToInt((uint)eEquipCardsDataProperty.INDEX_ID);
        if (aPos != bPos)
        {
            stateCompore = aPos < bPos ? 1 : -1;
            return stateCompore;
        }
        return 0;
    }
    /// <summary>
    /// 根据等级,品阶,sid来排序宝宝
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    public static int SortByBabyRule(Cards a, Cards b)
    {
        // Same shape as the equipment comparer, but it reads the baby config slots for star level
        // and index.
        int stateCompore = 0;
        int aState = (int)(a.itfBaseProperty.ToInt((uint)eCardsBaseProperty.Use));
        int bState = (int)(b.itfBaseProperty.ToInt((uint)eCardsBaseProperty.Use));
        if (aState != bState)
        {
            stateCompore = aState < bState ? 1 : -1;
            return stateCompore;
        }
        int aRank = a.itfDataProperty.ToInt((uint)eBabyCardsDataProperty.STAR_LEVEL);
        int bRank = b.itfDataProperty.ToInt((uint)eBabyCardsDataProperty.STAR_LEVEL);
        if (aRank != bRank)
        {
            stateCompore = aRank < bRank ? 1 : -1;
            return stateCompore;
        }
        int aLevel = a.GetLevel();
        int bLevel = b.GetLevel();
        if (aLevel != bLevel)
        {
            stateCompore = aLevel < bLevel ? 1 : -1;
            return stateCompore;
        }
        int aPos = a.itfDataProperty.ToInt((uint)eBabyCardsDataProperty.INDEX_ID);
        int bPos = b.itfDataProperty.ToInt((uint)eBabyCardsDataProperty.INDEX_ID);
        if (aPos != bPos)
        {
            stateCompore = aPos < bPos ? 1 : -1;
            return stateCompore;
        }
        return 0;
    }
    /// <summary>
    /// 根据等级,品阶,sid来排序战印
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    public static int SortByTeamIconRule(Cards a, Cards b)
    {
        // Same shape again with the team-icon config slots. Sort also applies it to the item list,
        // where those slot numbers index item config.
        int stateCompore = 0;
        int aState = (int)(a.itfBaseProperty.ToInt((uint)eCardsBaseProperty.Use));
        int bState = (int)(b.itfBaseProperty.ToInt((uint)eCardsBaseProperty.Use));
        if (aState != bState)
        {
            stateCompore = aState < bState ? 1 : -1;
            return stateCompore;
        }
        int aRank = a.itfDataProperty.ToInt((uint)eTeamIconDataProperty.STAR_LEVEL);
        int bRank = b.itfDataProperty.ToInt((uint)eTeamIconDataProperty.STAR_LEVEL);
        if (aRank != bRank)
        {
            stateCompore = aRank < bRank ? 1 : -1;
            return stateCompore;
        }
        int aLevel = a.GetLevel();
        int bLevel = b.GetLevel();
        if (aLevel != bLevel)
        {
            stateCompore = aLevel < bLevel ? 1 : -1;
            return stateCompore;
        }
        int aPos = a.itfDataProperty.ToInt((uint)eTeamIconDataProperty.INDEX_ID);
        int bPos = b.itfDataProperty.ToInt((uint)eTeamIconDataProperty.INDEX_ID);
        if (aPos != bPos)
        {
            stateCompore = aPos < bPos ? 1 : -1;
            return stateCompore;
        }
        return 0;
    }

    public void Sort(eCardsType type)
    {
        // List.Sort is unstable, so cards equal on every key can swap places between sorts. An
        // unknown type sorts nothing; a list that Init never created would throw.
        if (type == eCardsType.E_CARDS_PLAYER)
        {
            m_listPlayerCrads.Sort(SortByPlayerRule);
        }
        else if (type == eCardsType.E_CARDS_EQUIP)
        {
            m_listEquipCrads.Sort(SortByEquipRule);
        }
        else if (type == eCardsType.E_CARDS_TEAMICON)
        {
            m_listTeamIconCrads.Sort(SortByTeamIconRule);
        }
        else if (type == eCardsType.E_CARDS_BABY)
        {
            m_listBabyCrads.Sort(SortByBabyRule);
        }
        else if (type == eCardsType.E_CARDS_ITEM)
        {
            m_listItemCrads.Sort(SortByTeamIconRule);
        }
    }
    /// <summary>
    /// 监听属性变化事件
    /// </summary>
    /// <param name="baseEvent"></param>
    public void OnCardsBasePropertChangeEvent(tagBaseEvent baseEvent)
    {
        var arg = baseEvent as tagEntityCardsBasePropertyChangeEvent;
        if (arg != null)
        {
            // Only these properties, plus the one with raw id 8, trigger a re-sort, and only of
            // the list for the changed card's type.
            if (arg.uProperty == (uint)eCardsBaseProperty.PlayerCradsState
                || arg.uProperty == (uint)eCardsBaseProperty.Use
                || arg.uProperty == (uint)eCardsBaseProperty.LEVEL
                || arg.uProperty == 8u
               )
            {
                // While the bag reports itfDoAddOrDelMsg the re-sort is skipped, so cards changed
                // during that time keep their old order until a later qualifying change.
                if (m_sysEntityBag != null && !m_sysEntityBag.itfDoAddOrDelMsg)
                {
                    Sort(arg.cardsType);
                }
            }
        }
    }
}
