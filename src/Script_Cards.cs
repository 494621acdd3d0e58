/*
 * Base class for cards. A card holds a base Property set and a data Property set. The base set's
 * indices used here are 0 for the identifier, 2 for experience, 3 for level, 4 for card type and 7
 * for the level cap. GetLevel derives the level from experience through the experience table,
 * computing it lazily behind m_bExpChanged, which SetBaseProperty raises whenever index 2 is
 * written. Every base write goes through SetBaseProperty, which calls the PropertyChange hook and
 * then fires the event on the main player's event service. The virtual addition methods return
 * zero here for subclasses to override. Init must run before any base property is read.
 */
using System.Collections.Generic;
using UnityEngine;

//卡牌属性加成（可能取相加和相乘的形式）
public class tagCradsDataPropertEffectAddtion
{
    /// <summary>
    /// Index, display name and amount of one data-property bonus, as filled by
    /// GetArryDataPropertVal.
    /// </summary>
    public uint uIndex;
    public string strName = string.Empty;
    public float fVal;
}

public class Cards
{
    protected Property m_BaseProperty = null;
    protected Property m_DataProperty = null;
    /// <summary>
    /// Starts true so the first GetLevel call computes the level.
    /// </summary>
    protected bool m_bExpChanged = true;

    public Cards()
    {
    }
    public Property itfDataProperty
    {
        set { m_DataProperty = value; }
        get { return m_DataProperty; }
    }
    //base为只读
    public Property itfBaseProperty
    {
        get { return m_BaseProperty; }
    }


    public virtual void Init()
    {
        // Only the first Init builds the base set; later calls keep existing values.
        if (m_BaseProperty == null)
        {
            m_BaseProperty = new Property();
            m_BaseProperty.Init(9);

            // Level 1 is what GetLevel returns while experience is zero or no table entry exists.
            m_BaseProperty.SetProperty<int>(3, 1);					//等级默认为1
        }
    }

    //属性变化导致的事件
    protected virtual void PropertyChange(tagEntityCardsBasePropertyChangeEvent changeEvent) { }

    //通过经验获得等级
    public virtual int GetLevel()
    {
        if (m_bExpChanged)
        {
            // Cleared before computing, so an early exit keeps the stored level until experience
            // changes again.
            m_bExpChanged = false;
            int exp = itfBaseProperty.ToInt(2);
            if(exp != 0)
            {
                eCardsType cardsType = (eCardsType)itfBaseProperty.ToInt(4);
                uint starIndex = 0;
                // The star count lives in a different data-property column per card type; other
                // types read column 0.
                if (cardsType == eCardsType.E_CARDS_PLAYER) { starIndex = 3; }
                if (cardsType == eCardsType.E_CARDS_EQUIP) { starIndex = 4; }
                if (cardsType == eCardsType.E_CARDS_TEAMICON) { starIndex = 4; }
                if (cardsType == eCardsType.E_CARDS_BABY) { starIndex = 3; }
                int star = itfDataProperty.ToInt(starIndex);

                Property tabLoader = DataManager.GetSingel().itfCardsExpDataPropertyLoader.GetProperty((byte)cardsType);
                if(tabLoader != null)
                {
                    //在大师表里面匹配等级经验
                    string[] exps = tabLoader.ToMultiString((uint)star, "&");
                    // Each entry is "level:exp". With entries "1:100&2:250": exp 50 gives level 1,
                    // exp 100 equals a threshold and gives 2, exp 180 gives 2, and exp 300 matches
                    // nothing and gives 3.
                    if(exps != null)
                    {
                        int curLevel = 0;
                        foreach(string s in exps)
                        {
                            string[] infos = s.Split(new string[] { ":" }, System.StringSplitOptions.None);
                            if(infos != null)
                            {
                                // Malformed entries are logged and skipped, while non-numeric
                                // parts make int.Parse throw.
                                if(infos.Length < 2)
                                {
                                    NGUIDebug.Log("卡牌等级配置表错误,星级为:" + star + "类型为" + cardsType);
                                    continue;
                                }

                                if(exp == int.Parse(infos[1]))
                                {
                                    curLevel = int.Parse(infos[0]);
                                    curLevel += 1;//升级到下一级(满级以后不会升级)
                                    break;
                                }
                                else if (exp < int.Parse(infos[1]))
                                {
                                    curLevel = int.Parse(infos[0]);
                                    break;
                                }
                            }
                        }

                        // Zero means no threshold at or above the experience was found, so the
                        // level is one past the table.
                        if(0 == curLevel)
                        {
                            curLevel = exps.Length + 1;//经验在表格外
                        }

                        // 条件2：服务器限制人物等级不能超过竞技等级
                        int maxLevel = itfBaseProperty.ToInt(7);
                        if (curLevel > maxLevel)
                        {
                            curLevel = maxLevel;
                        }

                        // 如果表格大于当前等级，升级.
                        // 如果表格小于当前等级，不进行升级处理. 
                        int lastLevel = m_BaseProperty.ToInt(3);
                        // The level only ever rises, so a lower computed value leaves the stored
                        // level in place.
                        if (curLevel > lastLevel)
                        {
                            // Goes through SetBaseProperty so listeners see the level change;
                            // index 3 does not reset the experience flag.
                            SetBaseProperty<int>(3, curLevel);
                        }

                        return m_BaseProperty.ToInt(3);
                    }
                }

            }

        }
        return m_BaseProperty.ToInt(3);
    }

    public void SetBaseProperty<T>(uint uPropertyIndex, T val)
    {
        if (m_BaseProperty != null)
        {
            // The old value is captured as a string before the write so the event can carry both
            // values.
            string oldVal = m_BaseProperty.ToString(uPropertyIndex);
            m_BaseProperty.SetProperty<T>(uPropertyIndex, val);
            if (uPropertyIndex == 2)
            {
                m_bExpChanged = true;
            }
            // Without a main player the value is still stored, but no hook runs and no event
            // fires.
            if (Global.GetMainPlayer() != null)
            {
                tagEntityCardsBasePropertyChangeEvent evt = new tagEntityCardsBasePropertyChangeEvent();
                evt.nGUID = m_BaseProperty.ToString(0);
                evt.cardsType = (eCardsType)m_BaseProperty.ToInt(4);
                evt.nEventId = 2;
                evt.uProperty = uPropertyIndex;
                evt.oldVal = oldVal;
                evt.newVal = val.ToString();
                // The subclass hook runs before listeners on the event service.
                PropertyChange(evt);
                Global.GetMainPlayer().eventSrv.FireEvent(evt.nEventId, evt);
            }
        }
    }

    public virtual float GetAdvancedAdditionPercent() { return 0; }

    //等级加成(返回值是百分比 1==100%)
    public virtual float GetLevelAdditionPercent()
    {
        // Sums the first level-1 entries of column 16. Example: level 3 with "0.1&0.2&0.3" returns
        // 0.3, and level 1 returns 0.
        int curLevel = GetLevel();
        if (curLevel > 1)
        {
            int cardsType = itfBaseProperty.ToInt(4);
            Property tabLoader = DataManager.GetSingel().itfCardsExpDataPropertyLoader.GetProperty(cardsType);
            if (tabLoader != null)
            {
                string[] levelAdditions = tabLoader.ToMultiString(16, "&");
                // The length check keeps the loop's index inside the array.
                if (levelAdditions != null && (curLevel-1) <= levelAdditions.Length)
                {
                    float persent = 0;
                    for(int i=0; i!=curLevel-1; ++i)
                    {
                        persent += float.Parse(levelAdditions[i]);
                    }
                    return persent;
                }
            }
        }

        return 0;
    }

    //实现在详细属性里面查找属性（魂,血，魔,攻击，防御，命中，闪避，暴击，韧性）
    //返回相加的值：
    public virtual float GetDataPropertAdditionVal(uint uDataPropertIndex) { return 0; }

    //Cards里面计算并返回基础数据的加成集合（集合里面包括 基础数据的 中文名，下标和加成值）
    public virtual void GetArryDataPropertVal(out List<tagCradsDataPropertEffectAddtion> listData) { listData = new List<tagCradsDataPropertEffectAddtion>(); }
}
