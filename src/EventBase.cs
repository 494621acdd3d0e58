/*
 * Defines the payload classes for in-game events. Each derives from tagBaseEvent, which supplies
 * an id and a Type, and adds the fields one kind of change needs, mostly old and new values as
 * strings or card GUID strings. Only the card-add and card-destroy completion events carry
 * behaviour: they gather a list of distinct card types. The two item-count events fix their change
 * kind in their constructors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//! 事件基类
public class tagBaseEvent
{
    /// <summary>
    /// Defaults to -1 until a sender assigns an id.
    /// </summary>
    public int nEventId = -1;
    /// <summary>
    /// Runtime Type object paired with the id; null until set.
    /// </summary>
    public Type enumType = null;
}

//! 每帧每个活动屏的通知刷新事件通知。
public class tagActivityPaneRest : tagBaseEvent
{
    /// <summary>
    /// Position of the activity pane within its array, 0 by default.
    /// </summary>
    public int indexInArray = 0;
}

// 全局窗口调用事件

public class tagGlobalPanelEvent : tagBaseEvent
{
    public string strPanelName;
}

// 全局升级指令框弹出控制事件
public class tagGlobalGuideWidgetShowEvent : tagBaseEvent
{
    public int widgetType;
}

// 全局升级指令框关闭控制事件
public class tagGlobalGuideWidgetCloseEvent : tagBaseEvent
{
    public int widgetType;
}

// 全局网络事件通知
public class tagGlobalRecMsgEvent : tagBaseEvent
{
    /// <summary>
    /// Carries the callback, connection and message of one received network message; all three are
    /// null until filled in.
    /// </summary>
    public ReceiveFun fun                        = null;
    public Connect connect                       = null;
    public ErlKVMessage message                  = null;
}

//! --------------------------------------------
//! 实体角色属性变化事件
//! --------------------------------------------
public class tagEntityProperTyChangeEvent : tagBaseEvent
{
    /// <summary>
    /// Names which role property changed. Old and new values travel as strings, so receivers parse
    /// them to whatever type the property needs.
    /// </summary>
    public eRoleBaseProperty destProperty;
    public string oldVal;
    public string newVal;
}

//! -----------------------------------------------
//! 实体角色球队属性变化事件
//! -----------------------------------------------
public class tagEntityTeamChangeEvent : tagBaseEvent
{
    public string attack;
    public string organize;
    public string defend;
}

//! -----------------------------------------------
//! 实体宝贝卡属性变化事件
//! -----------------------------------------------
public class tagEntityBabyChangeEvent : tagBaseEvent
{
    public eBabyCardsDataProperty destProperty;
    public string newVal;
}

//! -----------------------------------------------
//! 实体卡牌基础属性变化事件
//! -----------------------------------------------
public class tagEntityCardsBasePropertyChangeEvent : tagBaseEvent
{
    /// <summary>
    /// Card GUIDs are kept as strings here, with null meaning not set.
    /// </summary>
    public string nGUID = null;
    public eCardsType cardsType;
    /// <summary>
    /// Property index as an unsigned number, with its values as strings like the other change
    /// events.
    /// </summary>
    public uint uProperty = 0;
    public string oldVal;
    public string newVal;
}

//! -----------------------------------------------
//! 实体卡牌添加事件
//! -----------------------------------------------
public class tagEntityCardsAddEvent : tagBaseEvent
{
    public string            nGUID                          = null;
    public eCardsType         cardsType;
    public Cards             cards                          = null;
    public int startLevl = 0;
}

//! --------------------
//! 球员卡道具数量
//! ---------------------
public class EntityCardsChangeItemNumEvent : tagBaseEvent
{
    /// <summary>
    /// Values 0 and 1 are given explicitly, so the kinds keep fixed numbers wherever they are
    /// compared or stored as ints.
    /// </summary>
    public enum eItemChangeType
    {
        M_ITEM_ADD    = 0,
        M_ITEM_DEL    = 1,
    }
    /// <summary>
    /// Set by the two subclass constructors below. A plain base instance keeps the default,
    /// M_ITEM_ADD.
    /// </summary>
    public eItemChangeType changeTyep;
}

public class tagEntityCardsAddItemNumEvent : EntityCardsChangeItemNumEvent
{
    public ItemCards         cardsItem                      = null;
    public tagEntityCardsAddItemNumEvent()
    {
        // Fixing the kind here lets receivers branch on changeTyep without checking the concrete
        // class.
        changeTyep  = eItemChangeType.M_ITEM_ADD;
    }
}

public class tagEntityCardsDelItemNumEvent : EntityCardsChangeItemNumEvent
{
    public ItemCards         cardsItem                      = null;
    public tagEntityCardsDelItemNumEvent()
    {
        // Delete events always start with M_ITEM_DEL, mirroring the add event above.
        changeTyep = eItemChangeType.M_ITEM_DEL;
    }
}
//! -----------------------------------------------
//! 实体卡牌销毁事件
//! -----------------------------------------------
public class tagEntityCardsDestroyEvent : tagBaseEvent
{
    public string nGUID                                     = null;
    public int sid                                         = 0;
    public int startLevl                                   = 0;
    public eCardsType         cardsType;
}

//! -----------------------------------------------
//! 卡牌添加操作完成结束
//! -----------------------------------------------
public class tagEntityCardsOnAddMsgEndEvent : tagBaseEvent
{
    /// <summary>
    /// Stays null until AddCardsType runs, so a receiver must handle a null list when no type was
    /// added.
    /// </summary>
    public List<eCardsType> listCardsType                       = null;
    public tagEntityCardsOnAddMsgEndEvent()
    {
    }

    /// <summary>
    /// Creates the list on first use and adds eType only if it is not already present, so each card
    /// type appears once, in first-added order. Example: adding A, B, A yields [A, B].
    /// </summary>
    public void AddCardsType(eCardsType eType)
    {
        if( listCardsType == null )
        {
            listCardsType = new List<eCardsType>();
        }

        if( !listCardsType.Exists(eTypeTemp => eTypeTemp == eType ) )
        {
            listCardsType.Add(eType);
        }
    }
}

//! -----------------------------------------------
//! 卡牌销毁操作完成结束
//! -----------------------------------------------
public class tagEntityCardsOnDestroyMsgEndEvent : tagBaseEvent
{
    public List<eCardsType> listCardsType                       = null;
    public tagEntityCardsOnDestroyMsgEndEvent()
    {
    }
    
    /// <summary>
    /// Same lazy creation and duplicate check as the add-completion event.
    /// </summary>
    public void AddCardsType(eCardsType eType)
    {
        if( listCardsType == null )
        {
            listCardsType = new List<eCardsType>();
        }

        if( !listCardsType.Exists( eTypeTemp => eTypeTemp == eType ) )
        {
            listCardsType.Add(eType);
        }
    }
}

//! ------------------------------------------------------------------------
//! 比赛结束事件
//! ------------------------------------------------------------------------
public class tagEntityFinishMatchEvent : tagBaseEvent
{
    /// <summary>
    /// Match result handed to receivers; null by default.
    /// </summary>
    public tagMatchEvnet matchEvent                            = null;
}

//! ------------------------------------------------------------------------
//! 刷新邮件列表事件 and 铜钱增加移除事件
//! ------------------------------------------------------------------------
public class tagEntityMailUpdatePanelEvent : tagBaseEvent
{
    public eMailType      eTitelType;
}

//!------------------------------------------------------------------------
//! 读取邮件事件
//!------------------------------------------------------------------------
public class tagEntityMailReadEvent : tagBaseEvent
{
    /// <summary>
    /// Holds one mail and a second mail object named for the full data; both are null until set.
    /// </summary>
    public tagMailData         mailData                         = null;
    public tagMailData         mailDataAll                      = null;
}

//! ------------------------------------------------------------------------
//! 球衣改变事件
//! ------------------------------------------------------------------------
public class tagEntityClothesChangeEvent : tagBaseEvent
{
    public PlayerCards         cards                 = null;
    /// <summary>
    /// Equipped GUIDs before and after the change; either may be left null.
    /// </summary>
    public string              nOldGUID              = null;
    public string              nNewGUID              = null;
}

//! ------------------------------------------------------------------------
//! 球鞋改变事件
//! ------------------------------------------------------------------------
public class tagEntityShoesChangeEvent : tagBaseEvent
{
    public PlayerCards         cards                 = null;
    public string              nOldGUID              = null;
    public string              nNewGUID              = null;
}

//! ------------------------------------------------------------------------
//! 球队标志改变事件
//! ------------------------------------------------------------------------
public class tagEntityTeamIconChangeEvent : tagBaseEvent
{
    public PlayerCards         cards                  = null;
    public string              nOldGUID               = null;
    public string              nNewGUID               = null;
}

//! ------------------------------------------------------------------------
//! 技能熟练度变化
//! ------------------------------------------------------------------------
public class tagEntitySkillExpChangeEvent : tagBaseEvent
{
    public string              nPlayerGuid            = null;
    /// <summary>
    /// Skill id with the experience before and after, so the gain is nNewExp - nOldExp. For
    /// example, 120 to 150 is a gain of 30.
    /// </summary>
    public int                 nSkillId               = 0;
    public int 					nOldExp              = 0;
    public int 					nNewExp              = 0;
}
