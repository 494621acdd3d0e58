/*
 * Keeps the client's copy of the player's storage (player, badge, equipment, baby and goods cards)
 * in a CardsManager and keeps it in step with the server. InitData creates the manager, requests
 * the full storage with INIT_STORAGE and subscribes to the ADD_STORAGE and DEDUCT_STORAGE pushes.
 * The initial reply is fed through the same add handler as the pushes. OnReConnection clears all
 * cards and repeats the request, after which the open card panels are told to refresh. Equip,
 * badge, decompose and item-use requests are sent from here, and their replies update the Use
 * flags and the slot GUIDs kept on player cards. Each add or deduct batch sorts the touched card
 * types and fires an end event on the main player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Driven through the BaseSystem overrides InitData, BackInit, OnTimer, Destory and OnReConnection.
/// InitData must run before any message arrives, because most handlers below use m_CardsMgr, and
/// the add handler uses m_sysSkill, without creating them.
/// </summary>
public class BagEntitySys : BaseSystem
{
    /// <summary>
    /// Does no work; every field keeps its initializer until InitData runs.
    /// </summary>
    public BagEntitySys()
    {
    }
	// 卡牌管理
	CardsManager m_CardsMgr=null;
	//队标ID
	string m_arrayTeamIconIdTemp;
	/// <summary>
	/// Skill system of the same entity, looked up once in InitData; the add handler passes each
	/// player card's skills to it.
	/// </summary>
	private SkillEntitySys m_sysSkill = null;
	//卡牌记录
	private bool m_bDoAddOrDelMsg = false;
	// 玩家标示符.
	private static string m_playerId = string.Empty;
    /// <summary>
    /// 卡牌传到BigCard界面消息
    /// </summary>
    private tagBigCardsElement m_tagBigCardsElement = null;
	/// <summary>
	/// 卡牌分解规则
	/// </summary>
	private Dictionary<int, Property> m_CardDecomposeRule = null;
	/// <summary>
	/// 进入游戏之间不过滤的物品列表
	/// </summary>
	private List<int> m_PropFilterSids = null;

	#region 公开接口
	//在途
	public bool itfDoAddOrDelMsg
	{
		// Because the per-item ADD_ITEM_NUM event fires inside the add batch, its listeners see
		// true here, while listeners of the end events see false.
		get { return m_bDoAddOrDelMsg; }
	}

    /// <summary>
    /// 设置传到BigCardPanel的参数
    /// </summary>
    /// <param name="tagElement"></param>
    public void SetTagBigCardsPanelElement(tagBigCardsElement tagElement)
    {
        // Null passes straight through and clears the stored element. A non-null element is stored
        // only when cards, callBackSelected and openedPanelName are all set; otherwise the call
        // returns and the previous element stays.
        if (tagElement != null)
        {
            if (tagElement.cards == null || 
                tagElement.callBackSelected == null || 
                tagElement.openedPanelName == null)
            {
                return;
            }
        }

        m_tagBigCardsElement = tagElement;
    }

    /// <summary>
    /// 获得传到BigCardPanel的参数
    /// </summary>
    /// <returns></returns>
    public tagBigCardsElement GetTagBigCardsPanelElement()
    {
        // May be null if nothing was stored or the element was cleared with null.
        return m_tagBigCardsElement;
    }
	//! 卡牌管理对象
	public CardsManager itfCardsMgr
	{
		get { return m_CardsMgr; }
	}
		
	public override bool InitData(uint uType, Entity entity, byte[] data)
	{
		base.InitData(uType,entity,data);

		// The manager is created and initialised only on the first call, so repeated InitData
		// calls keep the existing manager and its cards.
		if( m_CardsMgr == null )
		{
            m_CardsMgr = new CardsManager();
			m_CardsMgr.Init();
		}

		if( m_sysSkill == null )
		{
			// The as cast leaves m_sysSkill null if the entity's skill system is missing or of
			// another type.
			m_sysSkill = entity.GetSystem(EntitySystemType.EST_SKILL) as SkillEntitySys;
		}

		// 分解规则
		if( m_CardDecomposeRule == null )
		{
			// Fetched once from DataManager and cached; later InitData calls keep the first
			// dictionary.
			m_CardDecomposeRule = DataManager.GetSingel().itfCardDecomposeRulePropertyLoader.GetDictionary();
		}

		//加入时因为卡牌还是空的就是没加载。
		m_bEnterGame = false;

		// Rebuilds the sid list that IsFilterPropSid consults.
		initPropFilterList();

		//init_storage
		ErlKVMessage kvmsg = new ErlKVMessage(SMutual2CMsgCMD.INIT_STORAGE);
		// The full storage reply goes to OnRecinit_storageMsg, which sets m_bEnterGame and loads
		// every card through the add handler.
		MsgManager.GetSingel().SendMsg(kvmsg, OnRecinit_storageMsg);
		
		// Destory unsubscribes these same two handlers, so the subscribe and unsubscribe pairs
		// must name matching commands and methods.
		MsgManager.GetSingel().eventSrv.SubscribeEvent(S2CMsgCMD.DEDUCT_STORAGE,OnRecDelCardsMsg);
		MsgManager.GetSingel().eventSrv.SubscribeEvent(S2CMsgCMD.ADD_STORAGE, OnRecAddCardsMsg);

		return true;
	}

	/// <summary>
	/// 初始化物品过滤列表.
	/// </summary>
	private void initPropFilterList()
	{
		// A new list is created each time, so calling this again replaces the set instead of
		// appending to it.
		m_PropFilterSids = new List<int>();
		m_PropFilterSids.Add(46001);
		m_PropFilterSids.Add(46002);
		m_PropFilterSids.Add(46003);
		m_PropFilterSids.Add(46006);
		m_PropFilterSids.Add(46007);
		m_PropFilterSids.Add(46008);
		m_PropFilterSids.Add(46012);
		m_PropFilterSids.Add(46013);
		m_PropFilterSids.Add(47001);
		m_PropFilterSids.Add(47002);
		m_PropFilterSids.Add(47003);
		m_PropFilterSids.Add(47004);
		
	}

	/// <summary>
	/// 检测是否是物品过滤列表中的物品.
	/// </summary>
	/// <param name="sid"> Property sid value.</param>
	public bool IsFilterPropSid(int sid)
	{
		// Returns true when the sid is absent from the list, and also true when the list has not
		// been built; only a listed sid gives false. For example 46001 gives false, and a sid not
		// added below gives true.
		bool bIs = true;
		if(null == m_PropFilterSids)
		{
			return bIs;
		}
		bIs = !m_PropFilterSids.Contains(sid);

		return bIs;
	}

	/// <summary>
	/// 得到分解规则.
	/// </summary>
	/// <param name="startLevl">雇员星级.</param>
	/// <param name="cardType">卡牌类型.</param>
	public Property GetDecomposeRule(int startLevl, eCardsType cardType)
	{
		Property itfProperty = null;
		if(null == m_CardDecomposeRule)
		{
			return itfProperty ;
		}
		// Linear scan in dictionary enumeration order; the first rule whose star level and card
		// type both match is returned, so that order decides between duplicate rules.
		foreach(System.Collections.Generic.KeyValuePair<int, Property> kv in m_CardDecomposeRule)
		{
			if(kv.Value == null)
			{
				continue;
			}

			Property itf = kv.Value;
			int targetStarLevel = itf.ToInt((uint)eCardDecomposeRule.CARD_DECOMPOSE_STARTLEVL);
			// The type column is read as an int, truncated to a byte and then cast to eCardsType,
			// so only its low eight bits count; a stored 258 would compare as 2.
			eCardsType targetCardType = (eCardsType)((byte)(itf.ToInt((uint)eCardDecomposeRule.CARD_DECOMPOSE_CARDTYPE)));
			if(targetStarLevel == startLevl && targetCardType == cardType)
			{
				itfProperty = itf;
				return itfProperty;
			}
		}
		// Null when the table is empty or no rule matches both values.
		return itfProperty;
	}
	
	public override void BackInit()
	{
	}

	/// <summary>
	/// Empty per-frame update; this system changes only in response to messages and calls.
	/// </summary>
	public override void OnTimer(float fdeltaTime)
	{
	}
	
	public override void Destory()
	{
		if (m_CardsMgr != null)
		{
			// The manager releases its cards, but m_CardsMgr itself stays assigned, so a later
			// InitData reuses the same object.
			m_CardsMgr.Destory();


		}		
		// Removes the two handlers InitData subscribed.
		MsgManager.GetSingel().eventSrv.UnSubscribeEvent(S2CMsgCMD.DEDUCT_STORAGE, OnRecDelCardsMsg);
		MsgManager.GetSingel().eventSrv.UnSubscribeEvent(S2CMsgCMD.ADD_STORAGE, OnRecAddCardsMsg);
	}

	private void OnRecinit_storageMsg(Connect c, object obj)
	{
		// Marked as loaded before parsing, since this reply carries the whole card set.
		m_bEnterGame = true;
	
		// Wrapping the reply in a tagMsgEvent lets OnRecAddCardsMsg parse the initial storage
		// exactly like an ADD_STORAGE push, including sorting and the ON_ADD_MSG_END event.
		tagMsgEvent evt = new tagMsgEvent();
		
		evt.msg = obj as ErlKVMessage;

		OnRecAddCardsMsg(evt);
		
		// itfReConntion is set by OnReConnection; only then are panels refreshed, and the flag is
		// cleared first so a later storage reply without a reconnection does not repeat the
		// refresh.
		if(itfReConntion)
		{
			itfReConntion = false;
			
			// 包裹界面重连
			BasePanel ItfloadpanelBag = GuiMgr.GetSingel().GetBasePanelOnList("BagAnchor");
			if (ItfloadpanelBag != null)
			{
				ItfloadpanelBag.OnReConnection();
			}
			// BigCard界面重连
			BasePanel ItfloadpanelBigCard = GuiMgr.GetSingel().GetBasePanelOnList("BigCardAnchor");
			if (ItfloadpanelBigCard != null)
			{
				ItfloadpanelBigCard.OnReConnection();
			}
			// 卡牌管理器界面重连
			BasePanel ItfloadpanelManager = GuiMgr.GetSingel().GetBasePanelOnList("ManagersAnchor");
			if (ItfloadpanelManager != null)
			{
				ItfloadpanelManager.OnReConnection();
			}
			//队伍界面重连
			BasePanel ItfloadpanelTeam = GuiMgr.GetSingel().GetBasePanelOnList("TeamAnchor");
			if (ItfloadpanelTeam != null)
			{
				ItfloadpanelTeam.OnReConnection();
			}
			//强化界面
			BasePanel ItfloadpanelStrengthen = GuiMgr.GetSingel().GetBasePanelOnList("StrengthenAnchor");
			if (ItfloadpanelStrengthen != null)
			{
				ItfloadpanelStrengthen.OnReConnection();
			}
			// 进阶界面重连
			BasePanel ItfloadpanelAdvanced = GuiMgr.GetSingel().GetBasePanelOnList("AdvancedAnchor");
			if (ItfloadpanelAdvanced != null)
			{
				ItfloadpanelAdvanced.OnReConnection();
			}
		}	
	}
	
	private void OnRecDelCardsMsg(tagBaseEvent baseEvent)
	{
		// Events that are not tagMsgEvent, or that carry no message or no msg list, are ignored
		// and no end event is fired.
		tagMsgEvent msgEvent = baseEvent as tagMsgEvent;
		if (null != msgEvent)
		{
			ErlKVMessage kvmsg = msgEvent.msg;
			if (null != kvmsg)
            {
                //扣除全部的投放列表信息
                ErlList errlist = kvmsg.getValue("msg") as ErlList;
                if (errlist != null)
                {
                    // Collects the card types touched by this batch, so only those lists are
                    // sorted and listeners learn what changed.
                    tagEntityCardsOnDestroyMsgEndEvent Evt = new tagEntityCardsOnDestroyMsgEndEvent();
                    if (null == Evt)
                    {
                        return;
                    }
                    m_bDoAddOrDelMsg = true;

                    // Each entry is an array whose first element is an atom naming the category
                    // and whose second element is the list of items; entries of another shape or
                    // with an unknown atom are skipped.
                    for (int idex = 0; idex != errlist.Value.Length; idex++)
                    {
                        //一组物品 
                        ErlArray erarr = errlist.Value[idex] as ErlArray;
                        if (erarr == null)
                        {
                            continue;
                        }
                         
                        //具体的物品的类型的数据
                        ErlAtom erObj = erarr.Value[0] as ErlAtom;
                        if(erObj == null)
                        {
                            continue;
                        }

                        {
                            // CompareTo returning zero means the atom text matches exactly; the
                            // categories handled are player, badge, equipment, baby and goods.
                            if (erObj.Value.CompareTo("player") == 0)
                            {
                                ErlArray datasObj = erarr.Value[1] as ErlArray;
                                if (datasObj == null)
                                {
                                    continue;
                                }
                                //扣除对应的雇员
                                for (int idx = 0; idx != datasObj.Value.Length; idx++)
                                {
                                    //卡牌唯一ID
                                    string carGuid = datasObj.Value[idx].getValueString();
                                    // Player, badge, equipment and baby deductions list bare
                                    // GUIDs, each removed from its own list; the type is recorded
                                    // whatever DeleteCards does with an unknown GUID.
                                    m_CardsMgr.DeleteCards(eCardsType.E_CARDS_PLAYER, carGuid);
                                    Evt.AddCardsType(eCardsType.E_CARDS_PLAYER);
                                }
                            }
                            else if (erObj.Value.CompareTo("badge") == 0)
                            {
                                ErlArray datasObj = erarr.Value[1] as ErlArray;
                                if (datasObj == null)
                                {
                                    continue;
                                }
                                //扣除对应的队标
                                for (int idx = 0; idx != datasObj.Value.Length; idx++)
                                {
                                    //卡牌唯一ID
                                    string teGuid = datasObj.Value[idx].getValueString();
                                    m_CardsMgr.DeleteCards(eCardsType.E_CARDS_TEAMICON, teGuid);
                                    Evt.AddCardsType(eCardsType.E_CARDS_TEAMICON);
                                }

                            }
                            else if (erObj.Value.CompareTo("equipment") == 0)
                            {

                                ErlArray datasObj = erarr.Value[1] as ErlArray;
                                if (datasObj == null)
                                {
                                    continue;
                                }
                                //扣除对应的装备
                                for (int idx = 0; idx != datasObj.Value.Length; idx++)
                                {
                                    //卡牌唯一ID
                                    string euGuid = datasObj.Value[idx].getValueString();
                                    m_CardsMgr.DeleteCards(eCardsType.E_CARDS_EQUIP, euGuid);
                                    Evt.AddCardsType(eCardsType.E_CARDS_EQUIP);
                                }

                            }
                            else if (erObj.Value.CompareTo("baby") == 0)
                            {
                                ErlArray datasObj = erarr.Value[1] as ErlArray;
                                if (datasObj == null)
                                {
                                    continue;
                                }
                                //扣除对应的宝贝
                                for (int idx = 0; idx != datasObj.Value.Length; idx++)
                                {
                                    //卡牌唯一ID
                                    string euGuid = datasObj.Value[idx].getValueString();
                                    m_CardsMgr.DeleteCards(eCardsType.E_CARDS_BABY, euGuid);
                                    Evt.AddCardsType(eCardsType.E_CARDS_BABY);
                                }

                            }
                            else if (erObj.Value.CompareTo("goods") == 0)
                            {
                                ErlArray datasObj = erarr.Value[1] as ErlArray;
                                if (datasObj == null)
                                {
                                    continue;
                                }
                                //扣除对应的物品
                                for (int idx = 0; idx != datasObj.Value.Length; idx++)
                                {

                                    //物品sid,num
                                    ErlArray datarr = datasObj.Value[idx] as ErlArray;
                                    if (datarr == null)
                                    {
                                        continue;
                                    }
                                    int indarr = 0;
                                    int sid = StringKit.toInt(datarr.Value[indarr++].getValueString());
                                    int num = StringKit.toInt(datarr.Value[indarr++].getValueString());
                                    bool iRett = m_CardsMgr.UseItem(sid, (uint)num);
                                    // Only a successful UseItem records the item type, so a failed
                                    // deduction causes no item sort.
                                    if (iRett == true)
                                    {
                                        Evt.AddCardsType(eCardsType.E_CARDS_ITEM);
                                    }
                                }

                            }

                        }
                    }

                    // Cleared before sorting and firing, so end-event listeners see the batch as
                    // finished.
                    m_bDoAddOrDelMsg = false;

                    //对卡牌进行排序
                    if (null != Evt.listCardsType)
                    {
                        // Each recorded type is sorted through CardsSort, which does nothing
                        // before the game scene is entered.
                        foreach (eCardsType type in Evt.listCardsType)
                        {
                            CardsSort(type);
                        }

                    }

                    //发送事件
                    Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ON_DESTORY_MSG_END, Evt);

                }
            }		
		}
	}

	private void OnRecAddCardsMsg(tagBaseEvent baseEvent)
	{
		// Serves both ADD_STORAGE pushes and the INIT_STORAGE reply routed through
		// OnRecinit_storageMsg.
		tagMsgEvent msgEvent = baseEvent as tagMsgEvent;
		if(null != msgEvent)
		{
			ErlKVMessage kvmsg = msgEvent.msg;
			if (null != kvmsg)
            {
                //投放的列表信息
                ErlList errlist = kvmsg.getValue("msg") as ErlList;
                if (errlist != null)
                {
                    //发出事件消息
                    tagEntityCardsOnAddMsgEndEvent Evt = new tagEntityCardsOnAddMsgEndEvent();
                    if (null == Evt)
                    {
                        return;
                    }
					// While true, the ADD_ITEM_NUM listeners called from the goods branch can tell
					// through itfDoAddOrDelMsg that the batch is still being applied.
					m_bDoAddOrDelMsg = true;

                    for (int idex = 0; idex != errlist.Value.Length; idex++)
                    {
                        //一组物品 
                        ErlArray erarr = errlist.Value[idex] as ErlArray;
                        if(erarr == null)
                        {
                            continue;
                        }
                        //物品的类型
                        ErlAtom erObj = erarr.Value[0] as ErlAtom;
                        if (erObj == null)
                        {
                            continue;
                        }

                        {
                            if (erObj.Value.CompareTo("player") == 0)
                            {
                                ErlArray datasObj = erarr.Value[1] as ErlArray;
                                if (datasObj == null)
                                {
                                    continue;
                                }
                                for (int idx = 0; idx != datasObj.Value.Length; idx++)
                                {
                                    ErlArray datarrObj = datasObj.Value[idx] as ErlArray;
                                    if (datarrObj == null)
                                    {
                                        continue;
                                    }
                                    // Player entries are read in fixed order: GUID, sid, level,
                                    // star level, exp, owned flag, skill list, a [clothes, shoes]
                                    // GUID pair, then the badge GUID; indarr advances one slot per
                                    // read, so reordering these reads shifts every later field.
                                    int indarr = 0;
                                    string carGuid = datarrObj.Value[indarr++].getValueString();         //球员的唯一id
                                    int sid = StringKit.toInt(datarrObj.Value[indarr++].getValueString()); //球员的ID
                                    int level = StringKit.toInt(datarrObj.Value[indarr++].getValueString());   //球员等级
                                    int startlevel = StringKit.toInt(datarrObj.Value[indarr++].getValueString());  //星级
                                    int exp = StringKit.toInt(datarrObj.Value[indarr++].getValueString());         //经验数据
                                    int owned = StringKit.toInt(datarrObj.Value[indarr++].getValueString());       //是否是自己的卡牌 
                                    //初始化技能信息
                                    ErlArray erskilllistObj = datarrObj.Value[indarr++] as ErlArray;
                                    //表示技能信息的数据
                                    if (erskilllistObj != null)
                                    {
                                        // Each skill is [sid, level, flag], where a flag of 1
                                        // becomes true and anything else false.
                                        for (int idr = 0; idr != erskilllistObj.Value.Length; idr++)
                                        {
                                            ErlArray erskillObj = erskilllistObj.Value[idr] as ErlArray;
                                            if (erskillObj != null)
                                            {
                                                int skiSid = StringKit.toInt(erskillObj.Value[0].getValueString());        //技能sid
                                                int skiLevel = StringKit.toInt(erskillObj.Value[1].getValueString());      //技能级别
                                                bool skiBac = StringKit.toInt(erskillObj.Value[2].getValueString()) == 1 ?
                                                    true : false; //技能是否
												// Inside the game scene the skill is created at
												// once; before that the skill system only saves the
												// data, keyed by the card GUID.
												if(Global.isEnterGameScene)
												{
													m_sysSkill.CreateSkill(carGuid, skiSid, skiLevel, skiBac);
												}
												else
												{
													m_sysSkill.SaveSkillInfo(carGuid, skiSid, skiLevel, skiBac);
												}
                                            }
                                        }
                                    }

                                    //初始化装备信息
                                    ErlArray erequiplistObj = datarrObj.Value[indarr++] as ErlArray;
                                    // Clothes GUID first, shoes GUID second; these become the slot
                                    // GUIDs that OnRecUpdateEquipMsg later reads and overwrites.
                                    string clothesGuid = erequiplistObj.Value[0].getValueString();
                                    string shoesGuid = erequiplistObj.Value[1].getValueString();


                                    //初始化队标
                                    string tmGuid = datarrObj.Value[indarr++].getValueString();
                                    //卡牌数据传递
                                    if (m_CardsMgr != null)
                                    {
										Cards cardsPlayer = m_CardsMgr.CreateCards(eCardsType.E_CARDS_PLAYER, carGuid, level,
											    0, (uint)sid, (uint)exp, false);
                                        // A null result from CreateCards leaves the type
                                        // unrecorded and skips the state and slot fields for this
                                        // entry.
                                        if (null != cardsPlayer)
                                        {
                                            Evt.AddCardsType(eCardsType.E_CARDS_PLAYER);

                                            //扩展一个属性交其他的扩展值
                                            cardsPlayer.itfBaseProperty.SetProperty((uint)eCardsBaseProperty.EXP, owned);

                                            {
                                                // Without a main player or team system the handler
                                                // returns at once, skipping the remaining entries
                                                // and the end-of-batch steps.
                                                Entity entity = Global.GetMainPlayer();
                                                if (null == entity)
                                                {
                                                    return;
                                                }
                                                TeamEntitySys SysT = entity.GetSystem(EntitySystemType.EST_TEAM) as TeamEntitySys;
                                                if (null == SysT)
                                                {
                                                    return;
                                                }

                                                //确认时那个编组的球员
                                                if (SysT.IsPlay(carGuid) == true)
                                                {
                                                    cardsPlayer.itfBaseProperty.SetProperty((uint)eCardsBaseProperty.PlayerCradsState, 2);
                                                }
                                                else if (SysT.IsSubPlayer(carGuid) == true)
                                                {
                                                    cardsPlayer.itfBaseProperty.SetProperty((uint)eCardsBaseProperty.PlayerCradsState, 1);
                                                }
                                                else
                                                {
                                                    cardsPlayer.itfBaseProperty.SetProperty((uint)eCardsBaseProperty.PlayerCradsState, 0);
                                                }
                                            }
                                            // Slot GUIDs are stored on the player card so
                                            // GetUseEquipmentPlayer can later find the wearer of
                                            // an equipment or badge GUID.
                                            PlayerCards itfplayerCards = cardsPlayer as PlayerCards;

                                            //装备guid
                                            itfplayerCards.itfEquipClothesGUID = clothesGuid;
                                            itfplayerCards.itfEquipShoesGUID = shoesGuid;

											//队标GUID
                                            itfplayerCards.itfTeamIconGUID = tmGuid;
                                            
                                        }
                                        
                                    }
                                    
                                }
                            }
                            else if (erObj.Value.CompareTo("badge") == 0)
                            {
                                ErlArray datasObj = erarr.Value[1] as ErlArray;
                                if (datasObj == null)
                                {
                                    continue;
                                }
                                //添加对应的队标
                                for (int idx = 0; idx != datasObj.Value.Length; idx++)
                                {
                                    ErlArray datarrObj = datasObj.Value[idx] as ErlArray;
                                    if (datarrObj == null)
                                    {
                                        continue;
                                    }
                                    int indarr = 0;
                                    // Badge entries are [GUID, level, sid, owned]; an owned value
                                    // greater than zero becomes the bool argument, and exp is
                                    // always zero.
                                    string guid = datarrObj.Value[indarr++].getValueString(); //队标的唯一id
                                    int level = StringKit.toInt(datarrObj.Value[indarr++].getValueString());   //队标等级
                                    int sid = StringKit.toInt(datarrObj.Value[indarr++].getValueString()); //队标的ID
                                    int owned = StringKit.toInt(datarrObj.Value[indarr++].getValueString());       //是否是自己的卡牌 
                                    uint temExp = 0;
                                    //卡牌数据传递
                                    if (m_CardsMgr != null)
                                    {
										Cards cards = m_CardsMgr.CreateCards(eCardsType.E_CARDS_TEAMICON, guid, sid,
											    0, (uint)level, temExp, owned > 0);
                                        if (null != cards)
                                        {
                                            Evt.AddCardsType(eCardsType.E_CARDS_TEAMICON);
                                        }
                                    }
                                    
                                }
                            }
                            else if (erObj.Value.CompareTo("equipment") == 0)
                            {
                                
                                ErlArray datasObj = erarr.Value[1] as ErlArray;
                                if (datasObj == null)
                                {
                                    continue;
                                }
                                //添加对应的装备
                                for (int idx = 0; idx != datasObj.Value.Length; idx++)
                                {
                                    ErlArray datarrObj = datasObj.Value[idx] as ErlArray;
                                    if (datarrObj == null)
                                    {
                                        continue;
                                    }
                                    int indarr = 0;
                                    // Equipment entries use the same [GUID, level, sid, owned]
                                    // layout as badges.
                                    string guid = datarrObj.Value[indarr++].getValueString(); //装备的唯一id
                                    int level = StringKit.toInt(datarrObj.Value[indarr++].getValueString());   //装备等级
                                    int sid = StringKit.toInt(datarrObj.Value[indarr++].getValueString()); //装备的ID
                                    int owned = StringKit.toInt(datarrObj.Value[indarr++].getValueString());       //是否是自己的卡牌 
                                    uint EquipExp = 0;
                                    //卡牌数据传递
                                    if (m_CardsMgr != null)
                                    {
										Cards cards = m_CardsMgr.CreateCards(eCardsType.E_CARDS_EQUIP, guid, sid,
											    0, (uint)level, EquipExp, owned > 0);
                                        if (null != cards)
                                        {
                                            Evt.AddCardsType(eCardsType.E_CARDS_EQUIP);
                                        }
                                    }
                                    
                                }
                            }
                            else if (erObj.Value.CompareTo("baby") == 0)
                            {
                                ErlArray datasObj = erarr.Value[1] as ErlArray;
                                if (datasObj == null)
                                {
                                    continue;
                                }
                                //添加对应的宝贝
                                for (int idx = 0; idx != datasObj.Value.Length; idx++)
                                {
                                    ErlArray datarrObj = datasObj.Value[idx] as ErlArray;
                                    if (datarrObj == null)
                                    {
                                        continue;
                                    }
                                    int indarr = 0;
                                    // Baby entries also use the [GUID, level, sid, owned] layout.
                                    string guid = datarrObj.Value[indarr++].getValueString(); //宝贝的唯一id
                                    int level = StringKit.toInt(datarrObj.Value[indarr++].getValueString());   //宝贝等级
                                    int sid = StringKit.toInt(datarrObj.Value[indarr++].getValueString()); //宝贝的ID
                                    int owned = StringKit.toInt(datarrObj.Value[indarr++].getValueString());       //是否是自己的卡牌 
                                    uint EquipExp = 0;
                                    //卡牌数据传递
                                    if (m_CardsMgr != null)
                                    {
										Cards cards = m_CardsMgr.CreateCards(eCardsType.E_CARDS_BABY, guid, sid,
											    0, (uint)level, EquipExp, owned > 0);
                                        if (null != cards)
                                        {
                                            Evt.AddCardsType(eCardsType.E_CARDS_BABY);
                                        }
                                    }
                                    
                                }
                            }
                            else if (erObj.Value.CompareTo("goods") == 0)
                            {
                                ErlArray datasObj = erarr.Value[1] as ErlArray;
                                if (datasObj == null)
                                {
                                    continue;
                                }
								for (int idx = 0; idx != datasObj.Value.Length; idx++)
								{
									// Each goods entry is [sid, num]; entries that are not arrays,
									// or that arrive without a manager, are skipped.
									ErlArray errInfoArr = datasObj.Value[idx] as ErlArray;
									if(null == errInfoArr || null == m_CardsMgr)
									{
										continue;
									}
									int indArr = 0;
									int sid = StringKit.toInt(errInfoArr.Value[indArr++].getValueString());
									int num = StringKit.toInt(errInfoArr.Value[indArr++].getValueString());
									// Item cards are keyed by the sid as a decimal string, so one
									// card holds the whole stack for that sid.
									ItemCards ItfCard = m_CardsMgr.GetCards( eCardsType.E_CARDS_ITEM, sid.ToString() ) as ItemCards;
									//卡牌数据传递
									if( ItfCard != null )
									{
										// Existing stack: num is added, so 2 held plus 3 received
										// gives 5. This path does not record the item type, so no
										// item sort follows it.
										ItfCard.itfOverlayNum += (uint)num;
									}
									else
									{
										// New stack: the card is created with an overlay count
										// that num is then added to, and only this path records
										// the item type.
										Cards itemcard = m_CardsMgr.CreateCards( eCardsType.E_CARDS_ITEM, sid.ToString(),
											0, 0, (uint)sid, 0, false);
										if( null != itemcard )
										{
											ItemCards _itemCard = itemcard as ItemCards;
											if( null != _itemCard )
											{
												_itemCard.itfOverlayNum += (uint)num;
												ItfCard = _itemCard;
											}
											
											Evt.AddCardsType( eCardsType.E_CARDS_ITEM );
										}
									}
									// One ADD_ITEM_NUM event fires per goods entry, before the
									// batch ends; cardsItem is null if the card could not be
									// created.
									tagEntityCardsAddItemNumEvent Evt2 = new tagEntityCardsAddItemNumEvent();
									Evt2.cardsItem = ItfCard;
									//发送事件
									Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ADD_ITEM_NUM, Evt2);
                                }
                            }
                        }
                    }

					// Cleared before sorting and the end event, as in the deduct handler.
					m_bDoAddOrDelMsg = false;

                    //对卡牌列表进行排序
                    if (null != Evt.listCardsType && Global.isEnterGameScene)
                    {
                        foreach (eCardsType type in Evt.listCardsType)
                        {
                            CardsSort(type);
                        }

                    }

                    //发送事件
					Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_ON_ADD_MSG_END, Evt);
                }
			}		
		}
	}

	/// <summary>
	/// 将不同类型的卡牌进行排序.
	/// </summary>
	public void CardsSort( eCardsType type )
	{
		// Before the game scene is entered no sorting is done.
		if(Global.isEnterGameScene)
		{
			m_CardsMgr.Sort(type);
		}
	}

	//更新玩家卡牌的状态 是否在编组球队里面——有战队才有。
	public void UpdatePlayerCardState()
	{
		// Nothing changes when there is no main player.
		if( Global.GetMainPlayer() == null)
			return;
		TeamEntitySys tSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAM) as TeamEntitySys;
		//上场
		for( int i = 0; i < 11; i++)
		{
			PlayerCards player = (PlayerCards)m_CardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, tSys.itfArryLineUpPlayer[i]);
			if(null != player)
			{
				player.itfBaseProperty.SetProperty((uint)eCardsBaseProperty.PlayerCradsState, 2);
			}
		}

		//替補
		for( int i = 0; i < tSys.m_nSubstitutePlayernum; i++)
		{
			PlayerCards sPlayer = (PlayerCards)m_CardsMgr.GetCards (eCardsType.E_CARDS_PLAYER, tSys.itfArryLineUpSubstitutePlayer[i]);
			if(null != sPlayer)
			{
				sPlayer.itfBaseProperty.SetProperty((uint)eCardsBaseProperty.PlayerCradsState, 1);
			}

		}
		// The bag's player list is redrawn only when the BagAnchor panel object and its BagPanel
		// component exist.
		GameObject gameObjectsBagAnchor = GuiMgr.GetSingel().GetPanelObj("BagAnchor");
		if( gameObjectsBagAnchor != null)
		{
			BagPanel m_itfBagPanel = GuiMgr.GetComponentOnParent<BagPanel>(gameObjectsBagAnchor, "BagPanel");
			if (m_itfBagPanel != null)
			{
				m_itfBagPanel.UpdateScorllViewPanel (eCardsType.E_CARDS_PLAYER);
			}
		}
		
	}

	//设置点击球员雇员相关数据
	public void SetClickPlayerGuid(string PlayerGuid)
	{
		// Written to the static field, so every instance sees the new value.
		m_playerId = PlayerGuid;
	}
	
	//获取点击球员Guid数据
	public string GetClickPlayerGuid()
	{
		return m_playerId;
	}

    /// <summary>
    /// 添加装备消息（客户端用）
    /// </summary>
    /// <param name="eGuid">当前装备的Guid</param>
    public void AddEquipment(string eGuid)
    {
        // Only equipment the manager holds is sent; the slot number comes from the card's TYPE
        // data property, and the card's GUID base property is used to find its wearer.
        Cards card = m_CardsMgr.GetCards(eCardsType.E_CARDS_EQUIP, eGuid);
        if (card != null)
        {
            SendUpdateEquipMsg(card.itfDataProperty.ToInt((uint)eEquipCardsDataProperty.TYPE), card.itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID), eGuid);

        }
    }

    /// <summary>
    /// 删除装备消息（客户端用）
    /// </summary>
    /// <param name="eGuid">当前装备的Guid</param>
    public void DeleteEquipment(string eGuid)
    {
        Cards card = m_CardsMgr.GetCards(eCardsType.E_CARDS_EQUIP, eGuid);
        if (card != null)
        {
            // Sending "0" as the equipment uid empties the slot; OnRecUpdateEquipMsg then writes
            // "0" into the player's slot GUID.
            SendUpdateEquipMsg(card.itfDataProperty.ToInt((uint)eEquipCardsDataProperty.TYPE), card.itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID), "0");
        }
    }


    /// <summary>
    /// 获取使用当前装备或队标的球员Guid
    /// </summary>
    /// <param name="eGuid"></param>
    /// <returns></returns>
    private string GetUseEquipmentPlayer(string eGuid)
    {
        // Returns the GUID of the first player card whose clothes, shoes or badge GUID equals
        // eGuid, or an empty string when none matches or the list is null.
        string playerUid = string.Empty;

        List<Cards> lstCards = m_CardsMgr.itfListPlayerCrads;
        if (null != lstCards)
        {
            foreach (Cards itemCards in lstCards)
            {
                PlayerCards playerCards = (PlayerCards)itemCards;
                if (null != playerCards)
                {
                    // Checking all three slots lets one lookup serve both equipment and badges.
                    if (playerCards.itfEquipClothesGUID.CompareTo(eGuid) == 0 ||
                        playerCards.itfEquipShoesGUID.CompareTo(eGuid) == 0 ||
                        playerCards.itfTeamIconGUID.CompareTo(eGuid) == 0)
                    {
                        playerUid = playerCards.itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID);  //球员身上有对应唯一id的装备
                        break;
                    }
                }

            }
        }

        return playerUid;
    }

    /// <summary>
    /// 添加队标消息
    /// </summary>
    /// <param name="tGuid">当前队标的Guid</param>
    public void AddTeamIcon(string tGuid)
    {
        // Nothing is sent for a badge the manager does not hold.
        Cards card = m_CardsMgr.GetCards(eCardsType.E_CARDS_TEAMICON, tGuid);
        if (card != null)
        {
            SendUpdateTeamIconMsg(tGuid, true);
        }
    }

    /// <summary>
    /// 删除队标消息
    /// </summary>
    /// <param name="tGuid">当前队标的Guid</param>
    public void DeleteTeamIcon(string tGuid)
    {
        // Nothing is sent for a badge the manager does not hold.
        Cards card = m_CardsMgr.GetCards(eCardsType.E_CARDS_TEAMICON, tGuid);
        if (card != null)
        {
            SendUpdateTeamIconMsg(tGuid, false);
        }
    }

    /// <summary>
    /// 队標条目的消息
    /// </summary>
    /// <param name="tGuid">当前队標的Guid</param>
    public void SendUpdateTeamIconMsg(string tGuid,bool bUse)
    {
        //使用该队標的玩家ID
        string playerUid = GetUseEquipmentPlayer(tGuid);
        // When no player carries the badge the clicked player is used; unlike the equipment path,
        // an empty result is still sent.
        if (string.IsNullOrEmpty(playerUid))
        {
            playerUid = GetClickPlayerGuid();
        }

        string iconUid;
        // True sends the badge GUID to equip it; false sends "0" to take it off.
        if (bUse == true)
        {
            iconUid = tGuid;
        }
        else
        {
            iconUid = "0";
        }
        ErlKVMessage kvmsg = new ErlKVMessage(SMutual2CMsgCMD.UPDATE_TEAMICON);
        kvmsg.addValue("player_uid", new ErlString(playerUid));
        kvmsg.addValue("badge_uid", new ErlString(iconUid));
        MsgManager.GetSingel().SendMsg(kvmsg, OnRecUpdateTeamIconMsg);
    }

    public void OnRecUpdateTeamIconMsg(Connect c, object obj)
    {
        //update_teamicon
        ErlKVMessage err = obj as ErlKVMessage;
        if (err != null)
        {
            // The reply msg is [player uid, badge uid], where the badge uid may be "0".
            ErlArray array = err.getValue("msg") as ErlArray;
            if (array != null)
            {
                string PlayerUid = array.Value[0].getValueString();

                string iconUid = array.Value[1].getValueString();
                //玩家的整个装备的guid 新增队標guid
                //检测
                Cards cards = m_CardsMgr.GetCards(eCardsType.E_CARDS_TEAMICON,iconUid);

                //更新
                PlayerCards playerCards = (PlayerCards)m_CardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, PlayerUid);
                // Unknown players are ignored, so neither Use flags nor slots change.
                if (playerCards != null)
                {
                    //队标

                    {
                        // The old badge loses Use before the new one gains it, so re-equipping the
                        // same badge leaves it in use. Example: slot holds A, reply gives B, then
                        // A.Use is false, B.Use is true and the slot becomes B.
                        Cards choiceTeamIcon = m_CardsMgr.GetCards(eCardsType.E_CARDS_TEAMICON, playerCards.itfTeamIconGUID);
                        if (null != choiceTeamIcon)
                        {
                            choiceTeamIcon.SetBaseProperty((uint)eCardsBaseProperty.Use, false);
                        }

                        if (cards != null)
                        {
                            cards.SetBaseProperty((uint)eCardsBaseProperty.Use, true);
                        }
                        // Written even when the badge is unknown, such as "0" after removal.
                        playerCards.itfTeamIconGUID = iconUid;
                        
                    }


                }
            }

        }
    }

    //装备条目的消息
    public void SendUpdateEquipMsg(int etype,string equmentId,string eGuid)
    {
        // Wearer resolution: the current wearer of equmentId, else the clicked player; if both are
        // empty a message box is shown and nothing is sent. An empty equmentId skips the lookup
        // and sends an empty player uid.
        string playerUid = string.Empty;

        //使用该装备的玩家ID
        if (!string.IsNullOrEmpty(equmentId))
        {
            playerUid = GetUseEquipmentPlayer(equmentId);
            if (string.IsNullOrEmpty(playerUid))
            {
                playerUid = GetClickPlayerGuid();
            }
            if (string.IsNullOrEmpty(playerUid))
            {
                UIMessageBox.GetSingel().Show("@{791}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                return;
            } 
        }

        string equipUid = eGuid;

        // The slot number passes through unchanged; the reply handler treats 1 as clothes and any
        // other value as shoes.
        int loc = etype;
        ErlKVMessage kvmsg = new ErlKVMessage(SMutual2CMsgCMD.UPDATE_EQUIP);
        kvmsg.addValue("player_uid", new ErlString(playerUid));
        kvmsg.addValue("equipment_uid", new ErlString(equipUid));
        kvmsg.addValue("location", new ErlInt(loc));
        MsgManager.GetSingel().SendMsg(kvmsg, OnRecUpdateEquipMsg);
    }

    /// <summary>
    /// 分解卡牌.
    /// </summary>
    /// <param name="cardType">卡牌标识.</param>
    /// <param name="cardGuid">卡牌guid.</param>
    public void SubmitDecomposeMessage(eCardsType cardType, string cardGuid)
    {
        // Requests without a type or GUID are dropped before anything is sent.
        if (cardType == eCardsType.E_CARDS_NONE || string.IsNullOrEmpty(cardGuid))
        {
            return;
        }

        ErlKVMessage kvmsg = new ErlKVMessage(SMutual2CMsgCMD.CARD_DECOMPOSE);
        // The card type is sent as its byte value inside an ErlInt.
        kvmsg.addValue("type", new ErlInt((byte)cardType));
        kvmsg.addValue("uid", new ErlString(cardGuid));
        MsgManager.GetSingel().SendMsg(kvmsg, OnDecomposeCallback);
    }

    /// <summary>
    /// 分解卡牌的回调.
    /// </summary>
    /// <param name="c"> 链接对象.</param>
    /// <param name="obj"> 返回参数. </param>
    public void OnDecomposeCallback(Connect c, object obj)
    {
        // The reply's second value is read as a list of [sid, count] items gained from the
        // decomposition.
        ErlKVMessage err = obj as ErlKVMessage;
        if (err == null)
        {
            return;
        }

        ErlArray array = err.Value[1] as ErlArray;
        if (null == array)
        {
            return;
        }

        string strName = string.Empty;
        for (int index = 0; index < array.Value.Length; ++index)
        {
            ErlArray item = array.Value[index] as ErlArray;
            if (item == null)
            {
                continue;
            }
            // Items whose sid has no property are left out of the prompt.
            int itemSid = StringKit.toInt(item.Value[0].getValueString());
            string itemNum = item.Value[1].getValueString();
            Property iTemProp = this.GetGoodProppertyBySid(itemSid);
            if (iTemProp != null)
            {
                string itemName = iTemProp.ToString((uint)eItemDataProperty.NAME);
                // Each item adds one line made of a language string, the item name inside a color
                // tag and "*count"; two named items give a two-line prompt.
                strName += DataManager.GetLanguage(581) + "[ff0000]" + itemName + "[-]*" + itemNum + "\n";
            }
        }

        // No prompt appears when no item could be named.
        if (!string.IsNullOrEmpty(strName))
        {
            UIMessageBox.GetSingel().ShowPrompT(strName);
        }
    }

    /// <summary>
    /// 获得指定物品.
    /// </summary>
    /// <param name="sid"> 物品对应的sid.</param>
    private Property GetGoodProppertyBySid(int sid)
    {
        Property itfProp = null;
        // Reads the item card table from DataManager on every call; the indexer expects sid to be
        // a key of that table.
        Dictionary<int, Property> itfDicProp = DataManager.GetSingel().itfItemCardsPropertyLoader.GetDictionary();
        if (null != itfDicProp)
        {
            itfProp = itfDicProp[sid];
        }

        return itfProp;
    }

    /// <summary>
    /// 装备条目的消息
    /// </summary>
    /// <param name="c">链接对象</param>
    /// <param name="obj">返回值</param>
    public void OnRecUpdateEquipMsg(Connect c, object obj)
    {
        //update_equipment
        ErlKVMessage err = obj as ErlKVMessage;
        if (err != null)
        {
            ErlArray array = err.getValue("msg") as ErlArray;
            if (array != null)
            {
                // The reply msg is [player uid, equipment uid, location].
                string PlayerUid = array.Value[0].getValueString();
                
                string equipUid = array.Value[1].getValueString();

                int loc = StringKit.toInt(array.Value[2].getValueString());   
            
                //玩家的整个装备的guid 新增equip
                //检测
                Cards equipcards = m_CardsMgr.GetCards(eCardsType.E_CARDS_EQUIP, equipUid);

                //更新
                PlayerCards playerCards = (PlayerCards)m_CardsMgr.GetCards(eCardsType.E_CARDS_PLAYER,PlayerUid);
                if (playerCards!= null)
                {
                    // Location 1 selects the clothes slot; every other value selects the shoes
                    // slot.
                    bool isChothes = false;
                    string equitGuid = "0";
                    //衣服
                    if( loc == 1 )
                    {
                        equitGuid = playerCards.itfEquipClothesGUID;
                        isChothes = true;
                    }
                    //裤子
                    else 
                    {
                        equitGuid = playerCards.itfEquipShoesGUID;
                        
                    }
                    // The item currently in the chosen slot loses its Use flag before the new item
                    // gains it.
                    Cards chocieEquip = m_CardsMgr.GetCards(eCardsType.E_CARDS_EQUIP, equitGuid);
                    if (null != chocieEquip)
                        chocieEquip.itfBaseProperty.SetProperty((uint)eCardsBaseProperty.Use, false);

                    // Example: clothes slot holds A and the reply gives B at location 1, so A.Use
                    // becomes false, B.Use true and the slot stores B. When the reply uid is not a
                    // known card, such as "0", A.Use is cleared again and the slot stores that
                    // uid.
                    if (equipcards != null)
                    {
						//新装备卡牌
                        equipcards.SetBaseProperty((uint)eCardsBaseProperty.Use,true);
                    }
                    else
                    {
						//若找不到新装备就重置原装备
                        equipcards = m_CardsMgr.GetCards(eCardsType.E_CARDS_EQUIP, equitGuid);
                        if (null != equipcards)
                            equipcards.SetBaseProperty((uint)eCardsBaseProperty.Use, false);
                    }

                    // The slot chosen by location is overwritten with the reply uid in every case.
                    if (isChothes == true)
                    {
                        playerCards.itfEquipClothesGUID = equipUid;
                        
                    }
                    else
                    {
                        playerCards.itfEquipShoesGUID = equipUid ;
                    }
                }
            }

        }
    }

	public void UseItem( string nSid, int nNum )
	{
		// Looked up by the sid string, matching how item cards are keyed in the add handler.
		ItemCards ItfCards = m_CardsMgr.GetCards( eCardsType.E_CARDS_ITEM, nSid ) as ItemCards;
		// An unknown item, or a request for more than the stack holds, returns without sending.
		if( ItfCards == null || (long)ItfCards.itfOverlayNum < nNum )
		{
			return;
		}
		
		ErlKVMessage kvmsg = new ErlKVMessage(SMutual2CMsgCMD.USE_ITEM);
		// int.Parse throws if nSid is not a decimal integer.
		kvmsg.addValue("sid", new ErlInt( int.Parse(nSid) ));
		kvmsg.addValue("num", new ErlInt( nNum ));
		// This method does not change the local stack count.
		MsgManager.GetSingel().SendMsg(kvmsg, OnUseItemMsgCallBack);
	}

	private void OnUseItemMsgCallBack( Connect c, object obj )
	{
		ErlKVMessage kvmsg = obj as ErlKVMessage;
		if( kvmsg != null )
		{
			// The reply's msg atom picks one prompt; an atom not listed here shows nothing.
			ErlAtom msg = kvmsg.getValue("msg") as ErlAtom;
			if( msg != null )
			{
				string eMsg = msg.Value;
				if( eMsg.CompareTo("ok") == 0 )
				{
					UIMessageBox.GetSingel().ShowPrompT("@{667}@");
				}
				else if( eMsg.CompareTo("sid_error") == 0 )
				{
					UIMessageBox.GetSingel().ShowPrompT("@{715}@");
				}
				else if( eMsg.CompareTo("num_error") == 0 )
				{
					UIMessageBox.GetSingel().ShowPrompT("@{716}@");
				}
				else if( eMsg.CompareTo("can_not_use") == 0 )
				{
					UIMessageBox.GetSingel().ShowPrompT("@{563}@");
				}
				else if( eMsg.CompareTo("energy_full") == 0 )
				{
					UIMessageBox.GetSingel().ShowPrompT("@{580}@");
				}
				else if( eMsg.CompareTo("power_full") == 0 )
				{
					UIMessageBox.GetSingel().ShowPrompT("@{683}@");
				}
				else if( eMsg.CompareTo("time_limit") == 0 )
				{
					UIMessageBox.GetSingel().ShowPrompT("@{564}@");
				}
			}
		}
	}

    /// <summary>
    /// 卡牌可创建数量，（雇员，装备，队標，物品）
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public int GetCardsNum(eCardsType type,int nsid)
    {
        // Counts the cards of the type whose INDEX_ID data property equals nsid, except items,
        // which return their stack count. Example: three equipment cards with INDEX_ID 7 give 3
        // for nsid 7. Types not handled return 0.
        int num = 0;
        if (type == eCardsType.E_CARDS_TEAMICON)
        {
            for (int i = 0; i != itfCardsMgr.itfListTeamIconCrads.Count; ++i)
            {
                int sidCard = itfCardsMgr.itfListTeamIconCrads[i].itfDataProperty.ToInt((uint)eTeamIconDataProperty.INDEX_ID);
                if (sidCard == nsid)
                {
                    ++num;
                }
            }
        }
        else if (type == eCardsType.E_CARDS_EQUIP)
        {
            for (int i = 0; i != itfCardsMgr.itfListEquipCrads.Count; ++i)
            {
                int sidCard = itfCardsMgr.itfListEquipCrads[i].itfDataProperty.ToInt((uint)eEquipCardsDataProperty.INDEX_ID);
                if (sidCard == nsid)
                {
                    ++num;
                }
            }
        }
        else if (type == eCardsType.E_CARDS_BABY)
        {
            for (int i = 0; i != itfCardsMgr.itfListBabyCrads.Count; ++i)
            {
                int sidCard = itfCardsMgr.itfListBabyCrads[i].itfDataProperty.ToInt((uint)eBabyCardsDataProperty.INDEX_ID);
                if (sidCard == nsid)
                {
                    ++num;
                }
            }
        }
        else if (type == eCardsType.E_CARDS_ITEM)
        {
            // Items are one card per sid, so the overlay count is the amount held.
            ItemCards itemCards = itfCardsMgr.GetCards( eCardsType.E_CARDS_ITEM, nsid.ToString() ) as ItemCards;
            if( itemCards != null )
            {
                num = (int)itemCards.itfOverlayNum;
            }
        }
        else if (type == eCardsType.E_CARDS_PLAYER)
        {
        
            for(int i = 0; i != itfCardsMgr.itfListPlayerCrads.Count; ++i)
            {
                // CompareTo on ints returns zero exactly when the values are equal, so this is the
                // same equality test as the other branches.
                if (itfCardsMgr.itfListPlayerCrads[i].itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.INDEX_ID).CompareTo(nsid) == 0 )
                {
                    ++num;
                }
            }  
        }

        return num;
    }


	/// <summary>
	/// Order matters: cards are cleared, then the flag is set, then storage is requested, so when
	/// OnRecinit_storageMsg runs it rebuilds every card and then refreshes the open panels.
	/// </summary>
	public override void OnReConnection()
	{
		//清除数据
		m_CardsMgr.DestoryAllCard();
		itfReConntion = true;

		//请求数据
		ErlKVMessage kvmsg = new ErlKVMessage(SMutual2CMsgCMD.INIT_STORAGE);
		MsgManager.GetSingel().SendMsg(kvmsg, OnRecinit_storageMsg);
	}

	#endregion


}
/// <summary>
/// 小组赛赛程.
/// </summary>
public class tagGroupMatchInfo
{
	/// <summary>
	/// Both fields start null; the class only carries data.
	/// </summary>
	public string groupName = null;
	public int[] teames = null; 
}
/// <summary>
/// 淘汰赛赛程.
/// </summary>
public class tagDieMatchInfo
{
	/// <summary>
	/// The counters start at zero and the array at null; the class only carries data.
	/// </summary>
	public int intoNum = 0;
	public int gotGoldNum = 0;
	public int[] dieMatches = null;
}
