/*
 * Keeps in-memory skill records per card, keyed by a GUID string, and works out each skill's level
 * from a configured experience table. Level-dependent additions are loaded lazily, and server
 * replies for skill refresh and experience gain are applied to the records, each raising an event
 * on the main player. SkillEntitySys also builds the display lines for a card's skill combinations
 * by checking which teammates, the card itself or its equipment are in play. InitData must run
 * before CreateSkill or InitSkillMapByListTemp, because both use the dictionary that InitData
 * creates. Skills can be queued with SaveSkillInfo and then built all at once by
 * InitSkillMapByListTemp. StrengthenEntitySys is separate: it holds the strengthen panel's
 * selection state, sends strengthen requests and writes the returned levels back to bag cards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One additive bonus of a skill: eType picks the kind (base value, base percent or complex
/// percent), nIndex is the property index it applies to, and fVal is the amount; the tagSkill
/// lookups match on the first two fields.
/// </summary>
public class tagSkillAddition
{
    public eSkillAdditionType eType;
    public int nIndex;
    public float fVal;
}

/// <summary>
/// Per-card record of one skill. It holds the skill's configuration Property, its experience and
/// the derived level, and a cached list of additions that is rebuilt only when the level or the
/// configuration changes.
/// </summary>
public class tagSkill
{
	public int nSkillId = 0;
	public int nExp = 0;
	public bool bLock = true;      // 是锁不能升级，此项为false才能升级

	/// <summary>
	/// Derived from nExp by GetLevel; it starts at 1 and GetLevel only ever raises it, except when
	/// experience is zero or less, which resets it to 1.
	/// </summary>
	public int nLevel = 1;
	
    /// <summary>
    /// Set by CreateSkill and SetSkillExp when experience is written and cleared by GetLevel once
    /// the level has been recomputed.
    /// </summary>
    public bool bExpChanged = true;
    /// <summary>
    /// Starts true so that the first GetAdditionList call loads the additions; it is set again when
    /// GetLevel raises the level or RefreshSkill swaps the configuration.
    /// </summary>
    public bool bLevelChanged = true;

	public Property dataProperty = null;

    /// <summary>
    /// Cached result of GetAdditionList, reused by the three GetAddition* lookups and by
    /// GetSkillInfo; it stays null until the first load.
    /// </summary>
    public List<tagSkillAddition> listAddition = null;

    /// <summary>
    /// Key of the SkillEntitySys dictionary list that holds this record, copied in by CreateSkill.
    /// </summary>
    public string lCardGUID = string.Empty;

    /// <summary>
    /// Converts each addition's fVal to its default string form, in list order; a null list gives
    /// null rather than an empty list, and the ref list itself is not modified.
    /// </summary>
    public static List<string> GetListVal(ref List<tagSkillAddition> listAdditionVal)
    {
        if (listAdditionVal != null)
        {
            List<string> listVal = new List<string>();
            foreach (tagSkillAddition node in listAdditionVal)
            {
                listVal.Add(node.fVal.ToString());
            }
            return listVal;
        }
        return null;
    }

    //获取技能等级  
    public int GetLevel()
    {
        // Without configuration the stored nLevel is returned unchanged; otherwise the level is
        // looked up from the LEVEL_EXP table, and the table walk can also cap nExp at the last
        // threshold.
        if (dataProperty != null)
        {
            bExpChanged = false;
            // Zero or negative experience always means level 1 and skips the table; bLevelChanged
            // is not set on this path.
            if (nExp <= 0)
            {

                nLevel = 1;
                return 1;
            }
            // The table is a "&"-separated list of "level:exp" pairs, e.g. "1:100&2:300&3:600",
            // walked in order until the first entry that decides the level.
            string[] tempString = dataProperty.ToMultiString((uint)eSkillDataProperty.LEVEL_EXP, "&");
            if (tempString != null)
            {
                int tLevel = 0;//技能等级  
                foreach (string node in tempString)
                {
                    // Entries that do not split into exactly two parts are skipped; the numeric
                    // parts go through int.Parse, so non-numeric text throws.
                    string[] tempStr = node.Split(new string[] { ":" }, StringSplitOptions.None);
                    if (tempStr != null && tempStr.Length == 2)
                    {
                        // Reaching a threshold exactly moves past that entry's level: with the
                        // example table, nExp 100 gives level 2.
                        if (nExp == int.Parse(tempStr[1]))
                        {
                            tLevel = int.Parse(tempStr[0]);
                            tLevel++;
                            break;
                        }
                        else if (nExp < int.Parse(tempStr[1]))
                        {
                            // Being below a threshold gives that entry's level: nExp 250 is above
                            // 100, then below 300, so the result is level 2.
                            tLevel = int.Parse(tempStr[0]);
                            break;
                        }
                        else if (tempString[tempString.Length - 1].CompareTo(node) == 0 && nExp > int.Parse(tempStr[1]))
                        {
                            // Past the final entry the level stays at the last level and
                            // experience is capped: nExp 700 with the example gives level 3 and
                            // nExp becomes 600.
                            tLevel = int.Parse(tempStr[0]);
                            nExp = int.Parse(tempStr[1]);
                            break;
                        }
                    }
                }
                // Only a higher result is stored; a lower or equal one (or no match, leaving 0)
                // keeps the current nLevel, and a raise also marks the additions for reload.
                if (tLevel > nLevel)
                {
                    nLevel = tLevel;
                    bLevelChanged = true;
                    return nLevel;
                }
            }
        }
        return nLevel;
    }

    //获取附加属性列表  
    public List<tagSkillAddition> GetAdditionList()
    {
        // Without configuration there is nothing to load, and null is returned.
        if (dataProperty == null)
        {
            return null;
        }
        //被动技能  
        int tSkillType = dataProperty.ToInt((uint)eSkillDataProperty.TYPE);
        // Passive skills return null without touching the cached list or the bLevelChanged flag.
        if (tSkillType == (int)eSkillType.EST_PASSIVE)//被动技能没有附加属性
        {
            return null;
        }
        // The additions are reloaded only after a level change or a refresh. Otherwise the list
        // built for the current level is returned as cached.
        if (bLevelChanged)
        {
            bLevelChanged = false;
            if (listAddition == null)
            {
                listAddition = new List<tagSkillAddition>();
            }
            // The list object is reused and emptied, so callers holding the earlier reference see
            // the new contents.
            listAddition.Clear();
            // All three addition kinds for the current nLevel are appended into one list by the
            // loader; the ESAT_* lookups below tell them apart by eType.
            DataManager.GetSingel().itfSkillPropertLoader.GetAdditionList(eSkillDataProperty.PROPERTY_VAL, ref dataProperty, nLevel, ref listAddition);
            DataManager.GetSingel().itfSkillPropertLoader.GetAdditionList(eSkillDataProperty.PROPERTY_PERCENT, ref dataProperty, nLevel, ref listAddition);
            DataManager.GetSingel().itfSkillPropertLoader.GetAdditionList(eSkillDataProperty.COMPLEX_PERCENT, ref dataProperty, nLevel, ref listAddition);
        }
		return listAddition;
	}
    /// <summary>
    /// Ensures the additions are loaded for the current level before handing the configuration and
    /// the list to the loader, which builds the description text.
    /// </summary>
    public string GetSkillInfo()
    {
        GetAdditionList();
        return DataManager.GetSingel().itfSkillPropertLoader.GetSkillInfo(ref dataProperty,ref listAddition);
    }

	/// <summary>
	/// Refreshes the cache if needed, then returns the first base-value addition for the property
	/// index, or 0 when none exists, the skill is passive or it has no configuration.
	/// </summary>
	public float GetAdditionBaseVal(uint uPptIndex)
	{
        GetAdditionList();
		if(listAddition != null)
		{
			// Find stops at the first match, so if a property index appears more than once only
			// the earliest entry in load order counts.
			tagSkillAddition ret = listAddition.Find((tagSkillAddition child)=>{
			    return child.eType == eSkillAdditionType.ESAT_BASE_VAL && child.nIndex == uPptIndex;
			});
			if(ret != null)
			{
                return ret.fVal;
			}
		}
		return 0.0f;
	}


	/// <summary>
	/// Same lookup as GetAdditionBaseVal but for ESAT_BASE_PERCENT entries; a missing entry reads
	/// as 0.
	/// </summary>
	public float GetAdditionBasePercent(uint uPptIndex)
	{
        GetAdditionList();
		if(listAddition != null)
		{
			tagSkillAddition ret = listAddition.Find((tagSkillAddition child)=>{
			    return child.eType == eSkillAdditionType.ESAT_BASE_PERCENT && child.nIndex == uPptIndex;
			});
			if(ret != null)
			{
                return ret.fVal;
			}
		}
		return 0.0f;
	}

	/// <summary>
	/// Same lookup for ESAT_COMPLEX_PERCENT entries, again 0 when absent.
	/// </summary>
	public float GetAdditionComplexPercent(uint uPptIndex)
	{
        GetAdditionList();
		if(listAddition != null)
		{
			tagSkillAddition ret = listAddition.Find((tagSkillAddition child)=>{
			    return child.eType == eSkillAdditionType.ESAT_COMPLEX_PERCENT && child.nIndex == uPptIndex;
			});
			if(ret != null)
			{
                return ret.fVal;
			}
		}
		return 0.0f;
	}
}

/// <summary>
/// Entity system that owns all tagSkill records for the entity, grouped by card GUID. It routes
/// skill refresh and level-up requests to the server and applies the replies.
/// </summary>
public class SkillEntitySys : BaseSystem
{
	/// <summary>
	/// Card GUID to that card's skills. Lookups by skill id return the first match, so duplicate
	/// ids in one list shadow the later ones.
	/// </summary>
	private Dictionary<string, List<tagSkill>> m_mapSkill;
    /// <summary>
    /// Each entry is {guid, skill id, exp, "1"/"0" lock flag} as strings, filled by SaveSkillInfo
    /// and read by InitSkillMapByListTemp.
    /// </summary>
    private List<string[]> m_ListSkillTemp;//用于缓存创建技能的ID

    public Dictionary<string, List<tagSkill>> itfSkillMap
    {
        get { return m_mapSkill; }
    }

    /// <summary>
    /// Creates both collections only if they are absent, so a repeated call keeps existing skills.
    /// </summary>
    public override bool InitData(uint uType, Entity entity, byte[] data)
    {
		if(m_mapSkill == null)
		{
			m_mapSkill = new Dictionary<string, List<tagSkill>>();
		}
        if (m_ListSkillTemp == null)
        {
            m_ListSkillTemp = new List<string[]>();
        }
		base.InitData (uType, entity, data);
		return true;
    }

	public override void BackInit()
	{

	}
	
	public override void OnTimer(float fdeltaTime)
	{
	}

    /// <summary>
    /// After a reconnection every skill is dropped, so the records can be built again from fresh
    /// data.
    /// </summary>
    public override void OnReConnection()
    {
        DestoryAllSkill();
    }

	// 销毁系统  
	public override void Destory()
	{
        DestoryAllSkill();
	}

    /// <summary>
    /// Empties the dictionary but keeps the instance, so later CreateSkill calls still work; the
    /// queued list is untouched.
    /// </summary>
    public void DestoryAllSkill()
    {
        if (m_mapSkill != null)
        {
            m_mapSkill.Clear();
        }
    }

    //保存技能Id  
    public void SaveSkillInfo(string nCardGUID,int nSkillId, int nExp,bool bLock)
    {
        // Lock is stored as "1" or "0" so that InitSkillMapByListTemp can parse it back with
        // int.Parse.
        string[] strSkill = new string[] { nCardGUID,nSkillId.ToString(), nExp.ToString(), bLock ? "1" : "0" };
        if (m_ListSkillTemp != null)
        {
            m_ListSkillTemp.Add(strSkill);
        }
    }

    //创建所有技能  
    public void InitSkillMapByListTemp()
    {
        if (m_ListSkillTemp != null && m_mapSkill != null)
        {
            for (int i = 0; i < m_ListSkillTemp.Count; i++)
            {
                // Parses each queued entry back into typed arguments and creates the skill;
                // entries whose skill id has no configuration are logged by CreateSkill and
                // skipped.
                CreateSkill(m_ListSkillTemp[i][0],int.Parse(m_ListSkillTemp[i][1]), int.Parse(m_ListSkillTemp[i][2]), (int.Parse(m_ListSkillTemp[i][3]) == 1) ? true : false);
            }
        }
    }

    /// <summary>
    /// Returns null and adds nothing when the skill id has no configuration; otherwise the card's
    /// list is created on first use, the record is appended and its level is derived.
    /// </summary>
    public tagSkill CreateSkill(string nCardGUID,int nSkillId, int nExp, bool bLock)
    {
        tagSkill newSkill = new tagSkill();

        if (newSkill != null)
        {
            // The configuration is looked up before the dictionary is touched, so a failed
            // creation leaves no empty list behind for the GUID.
            Property plastpergrade = DataManager.GetSingel().itfSkillPropertLoader.GetProperty(nSkillId);
            if (plastpergrade != null)
            {
                List<tagSkill> mSkillList = null;
                // Uses m_mapSkill without a null check, so InitData must have run first.
                if (!m_mapSkill.TryGetValue(nCardGUID, out mSkillList))
                {
                    mSkillList = new List<tagSkill>();
                    m_mapSkill.Add(nCardGUID, mSkillList);
                }
                newSkill.dataProperty = plastpergrade;
                newSkill.nSkillId = nSkillId;
                newSkill.nExp = nExp;
                newSkill.bExpChanged = true;
                newSkill.bLock = bLock;
                newSkill.lCardGUID = nCardGUID;
                mSkillList.Add(newSkill);
                // Runs the shared experience path so the level is computed from nExp and the
                // experience-change event fires for the new skill as well.
                SetSkillExp(nCardGUID, nSkillId, nExp);

				return newSkill;
            }
            NGUIDebug.Log("创建技能失败，没有找到技能id=" + nSkillId.ToString() + "的配置");
        }

		return null;
    }
	
	//销毁技能  
	public void DestorySkill(string nPlayerId, int nSkillId)
	{
		List<tagSkill> mSkillList = null;
		// Nothing happens when the GUID has no list or no skill in it has the id.
		if (m_mapSkill != null && m_mapSkill.TryGetValue(nPlayerId, out mSkillList))
		{
			if (mSkillList != null && mSkillList.Count > 0)
			{
				foreach(tagSkill node in mSkillList)
				{
					if(node.nSkillId == nSkillId)
					{
						// Only the first matching record is removed; the break is required because
						// removing from a List during foreach makes the next iteration throw.
						mSkillList.Remove(node);
						break;
					}
				}
			}
		}
	}

	//销毁玩家所有技能  
	public void DestoryPlayerAllSkill(string nPlayerId)
	{
		if (m_mapSkill != null)
		{
			m_mapSkill.Remove(nPlayerId);
		}
    }

	//获取所有技能  
	public bool GetSkillList(string nPlayerId, out List<tagSkill> outList)
    {
		// outList is always assigned; it is null and the result false when the GUID has no entry
		// or the dictionary was never created.
		outList = null;
        if (m_mapSkill != null)
        {
            return m_mapSkill.TryGetValue(nPlayerId, out outList);
        }
		return false;
    }

	//获取技能  
	public tagSkill GetSkill(string nPlayerId, int nSkillId)
    {
        // A linear scan of the card's list by skill id; null means the GUID or the skill is
        // unknown.
        List<tagSkill> mSkillList = null;
		if (m_mapSkill != null && m_mapSkill.TryGetValue(nPlayerId, out mSkillList))
        {
            if (mSkillList != null && mSkillList.Count > 0 )
            {
				foreach(tagSkill node in mSkillList)
				{
					if(node.nSkillId == nSkillId)
					{
						return node;
					}
				}
            }
        }
		return null;
    }

    //设置技能的经验  
	public void SetSkillExp(string nPlayerId, int nSkillId, int nExp)
    {
        // Silently ignores unknown GUID/skill pairs, so no event fires for them.
        tagSkill TempSkill = GetSkill(nPlayerId,nSkillId);
        if (TempSkill != null)
        {
            // Captured before overwriting so that the event can report the previous value.
            int oldTempSki = TempSkill.nExp;
            TempSkill.nExp = nExp;
            TempSkill.bExpChanged = true;
            // Recomputes the level straight away; GetLevel may cap the stored nExp at the table's
            // last threshold, while the event still reports the nExp argument as passed.
            TempSkill.GetLevel();
            // The event goes through the main player's event service and is only raised when a
            // main player exists; the stored value changes either way.
            if (Global.GetMainPlayer() != null)
            {
                tagEntitySkillExpChangeEvent evt = new tagEntitySkillExpChangeEvent();
                evt.nOldExp = oldTempSki;
                evt.nNewExp = nExp;
				evt.nPlayerGuid = nPlayerId;
                evt.nSkillId = nSkillId;
                Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ENTITY_EVENT_SKILL_EXPCHANGE, evt);
            }
        }
    }

    //设置技能是否锁住  
	public void SetSkillLock(string nPlayerId, int nSkillId, bool bLock)
    {
        // Updates the flag the server checks before adding experience, then notifies listeners
        // through the main player, if one exists.
        tagSkill TempSkill = GetSkill(nPlayerId, nSkillId);
        if (TempSkill != null)
        {
            TempSkill.bLock = bLock;
            if (Global.GetMainPlayer() != null)
            {
                tagEntitySkillLockChangeEvent evt = new tagEntitySkillLockChangeEvent();
				evt.nPlayerGuid = nPlayerId;
                evt.nSkillId = nSkillId;
                evt.bLock = bLock;
                Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ENTITY_EVENT_SKILL_LOCKCHANGE, evt);
            }
        }

    }

    //技能洗练  
	public void RefreshSkill(string nPlayerId, int nOldSkillId, int nNewSkillId)
    {
        // The record is found by its old id and changed in place, so its experience, level, lock
        // and GUID carry over to the new skill.
        tagSkill TempSkill = GetSkill(nPlayerId, nOldSkillId);
        if (TempSkill != null)
        {
            // After this line the record is only reachable by nNewSkillId; a second call with the
            // old id finds nothing.
            TempSkill.nSkillId = nNewSkillId;
            // The new skill's additions are reloaded on the next query.
            TempSkill.bLevelChanged = true;
            // If the new id has no configuration, dataProperty becomes null; GetLevel then keeps
            // the stored level and GetAdditionList returns null.
            TempSkill.dataProperty = DataManager.GetSingel().itfSkillPropertLoader.GetProperty(nNewSkillId);
            if (Global.GetMainPlayer() != null)
            {
                tagEntitySkillRefreshEvent evt = new tagEntitySkillRefreshEvent();
				evt.nPlayerGuid = nPlayerId;
                evt.nOldSkillId = nOldSkillId;
                evt.nNewSkillId = nNewSkillId;
                Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ENTITY_EVENT_SKILL_REFRESH, evt);
            }
        }
    }

    //发送服务器 技能洗练 信息  
    public void SendRefreshMsg(string nPlayerId, int nSkillId)
    {
        // Asks the server to reroll one skill; the reply arrives in OnRecSkillRefresMsg.
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.SKILL_REFRESH);
        kv.addValue("playerid", new ErlString(nPlayerId));
        kv.addValue("abilityid", new ErlInt(nSkillId));
        MsgManager.GetSingel().SendMsg(kv, OnRecSkillRefresMsg );
    }
    //服务器返回 技能洗练 信息  
    void OnRecSkillRefresMsg(Connect c, object obj)
    {
        // "msg" carries either an atom with an error code or an array {player guid, old skill id,
        // new skill id}; anything else is ignored.
        ErlKVMessage kvMsg = obj as ErlKVMessage;
        if (kvMsg != null)
        {
            // Known error atoms show a one-button message box; unknown atoms just end the handling
            // without a message.
            ErlAtom retMsg = kvMsg.getValue("msg") as ErlAtom;
            if (retMsg != null)
            {
                if (retMsg.Value.CompareTo("player_error") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{652}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                else if (retMsg.Value.CompareTo("level_not_enough") == 0)//等级不够  
                {
                    UIMessageBox.GetSingel().Show("@{653}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                else if (retMsg.Value.CompareTo("ability_not_exist") == 0)//技能不存在  
                {
                    UIMessageBox.GetSingel().Show("@{588}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                // An error reply never changes local state.
                return;
            }
            // On success the same change is applied locally through RefreshSkill, which also
            // raises the refresh event.
            ErlArray ret = kvMsg.getValue("msg") as ErlArray;
            if (ret != null)
            {
                string nPlayerId = ret.Value[0].getValueString();
                int nOldSkillId = StringKit.toInt(ret.Value[1].getValueString());
                int nNewSkillId = StringKit.toInt(ret.Value[2].getValueString());
                RefreshSkill(nPlayerId, nOldSkillId, nNewSkillId);
            }
        }
    }

    //获取技能升级，升级一次需要消耗的升级道具数量  
    public int GetSkillUpLevlConsumeNum(tagSkill oneSkill)
    {
        // Returns -1 for a missing skill so callers can tell it apart from a real cost, which is
        // always at least 10.
        if (oneSkill == null)
        {
            return -1;
        }
        //起初始数量为10，1—5级每次消耗数量都为上一级所需道具数量的2倍，6-10级在第5级道具数量的2倍基础上每次递增80个道具  
        int nConsumeNum = 10;
        // Reads the level through GetLevel, which can recompute and store it first.
        int nLevel = oneSkill.GetLevel();
        if (nLevel <= 5)
        {
            // Doubles from 10 each level: level 1 costs 10, level 3 costs 40, level 5 costs 160.
            nConsumeNum *= (int)Math.Pow(2, (nLevel - 1));
        }
        else
        {
            // Grows linearly past level 5: 160 plus 80 per level above 5, so level 6 costs 240 and
            // level 8 costs 400.
            nConsumeNum = nConsumeNum * (int)Math.Pow(2, 4) + 80 * (nLevel - 5);
        }
        return nConsumeNum;
    }

    //发送技能升级信息  
    public void SendSkillLevelUpMsg(string nPlayerId, int nSkillId, int nItemId, int nItemNum)
    {
        // Sends the item id and count used to feed the skill; the reply is handled by
        // OnRecSkillExpChangeMsg.
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.SKILL_ADDEXP);
        kv.addValue("playerid", new ErlString(nPlayerId));
        kv.addValue("abilityid", new ErlInt(nSkillId));
        kv.addValue("goodsid", new ErlInt(nItemId));
        kv.addValue("goodsnum", new ErlInt(nItemNum));
        MsgManager.GetSingel().SendMsg(kv, OnRecSkillExpChangeMsg);
    }
    //服务器返回 技能升级 信息  
    void OnRecSkillExpChangeMsg(Connect c, object obj)
    {
        // As with refresh, "msg" is either an error atom or an array {player guid, skill id, new
        // exp, wasted exp}.
        ErlKVMessage kvMsg = obj as ErlKVMessage;
        if (kvMsg != null)
        {
            ErlAtom retMsg = kvMsg.getValue("msg") as ErlAtom;
            if (retMsg != null)
            {
                if (retMsg.Value.CompareTo("player_error") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{652}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                else if (retMsg.Value.CompareTo("ability_is_locked") == 0)//技能被锁上了
                {
                    UIMessageBox.GetSingel().Show("@{590}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                else if (retMsg.Value.CompareTo("ability_not_exist") == 0)//技能不存在  
                {
                    UIMessageBox.GetSingel().Show("@{588}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                else if (retMsg.Value.CompareTo("exp_full") == 0)//技能经验满了  
                {
                    UIMessageBox.GetSingel().Show("@{794}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                // Error replies leave the skill unchanged.
                return;
            }
            ErlArray ret = kvMsg.getValue("msg") as ErlArray;
            if (ret != null)
            {
                // Values are read by position, so the reply array must keep this order.
                string nPlayerId = ret.Value[0].getValueString();
                int nSkillId = StringKit.toInt(ret.Value[1].getValueString());
                int nNewSkillExp = StringKit.toInt(ret.Value[2].getValueString());
                int nWasteExp = StringKit.toInt(ret.Value[3].getValueString());
                // Experience the server could not apply is reported in a prompt only when
                // positive.
                if (nWasteExp > 0)
                {
                    UIMessageBox.GetSingel().ShowPrompT("@{795}@" + nWasteExp.ToString());
                }
                // The server's total replaces the local experience, recomputing the level and
                // raising the change event.
                SetSkillExp(nPlayerId, nSkillId, nNewSkillExp);
            }
        }
    }
    /// <summary>
    /// 生成技能组合信息 类似：蒙彼利埃中场：詹姆斯+利马，我方阵容集齐后较果断>50。若未集齐，详情至阵容特色信息中查看
    /// </summary>
    /// <param name="cards"> 传入的球员 </param>
    /// <param name="listInfo"></param>
    /// <returns>true:获取成功 false:获取失败 listInfo内容为空</returns>
    public static bool GetCombSkillInfo(Cards cards,out List<string> listInfo)
    {
        // listInfo is created first, so callers always get a non-null list, even when false is
        // returned.
        listInfo = new List<string>();
        if (null == Global.GetMainPlayer() || null == cards)
        {
            return false;
        }

        // The on-field checks below need the team system, so without it nothing is built.
        TeamEntitySys teamSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAM) as TeamEntitySys;
        if (null == teamSys)
        {
            return false;
        }

        //获取该球员卡所有的技能组合id
        string[] szCombSkId = cards.itfDataProperty.ToMultiString((uint)ePlayerCardsDataProperty.SKILLCOMBINATION, "&");
        // A card without combination ids returns false with an empty list.
        if (szCombSkId != null)
        {
            for (int i = 0; i != szCombSkId.Length; ++i)
            {
                // Ids without configuration are skipped; the "TYPE" field then decides which of
                // the four layouts below is used, and any other type adds no line.
                Property PropertyCombSkillInfo = DataManager.GetSingel().itfSkillCombinationPropertyLoader.GetProperty(int.Parse(szCombSkId[i]));
                if (PropertyCombSkillInfo != null)
                {
                    string strCombSkillInfo = string.Empty;
                    //+0～+w   2：撑个数满足条件的技能组合加成（满足n名队友条件）。3：撑个数满足条件的技能组合加成（不满足n名队友条件）
                    int nIndex = PropertyCombSkillInfo.ToInt((uint)eSkillCombinationDataProperty.TYPE);
                    // Type 1: a fixed list of named teammates, whose presence on the field (as
                    // starter or substitute) decides the text and colour.
                    if (nIndex == 1)
                    {
                        //依次读取 指定的队友id列表  
                        string strPlayInfo = string.Empty;
                        // Stays true when the list is empty or every listed teammate with a known
                        // card configuration is on the field.
                        bool bAllPlay = true;//是否所有配置列表中的队员都上场了
                        string[] szPlayId = PropertyCombSkillInfo.ToMultiString((uint)eSkillCombinationDataProperty.ARRYPLAYER, "&");
                        if (szPlayId != null)
                        {
                            for (int j = 0; j != szPlayId.Length; ++j)
                            {
                                // The card's own id is left out of the teammate list, so a
                                // combination that names it only checks the others.
                                if (cards.itfDataProperty.ToString((uint)ePlayerCardsDataProperty.INDEX_ID) != szPlayId[j])
                                {
                                    //服务器配置中存在 但资源中找不到这个卡片信息   则不存储
                                    Property PropertyPlayerSid = DataManager.GetSingel().itfPlayerCardsPropertyLoader.GetProperty(int.Parse(szPlayId[j]));
                                    if (null != PropertyPlayerSid)
                                    {
                                        // A starter check first, falling back to the substitute
                                        // check, so either one counts as on the field.
                                        bool bIsPlay = teamSys.IsPlayOnSid(int.Parse(szPlayId[j]));
                                        if (!bIsPlay)
                                        {
                                            //如果首发队员没上场 判断是否替补队员上场
                                            bIsPlay = teamSys.IsSubPlayOnSid(int.Parse(szPlayId[j]));
                                        }
                                        if (!bIsPlay)
                                        {
                                            //依旧有 队员没上场
                                            bAllPlay = false;
                                        }
                                        // Names are joined with commas; names of teammates on the
                                        // field are wrapped in "[8d1818]" … "[-]" colour markup.
                                        if (strPlayInfo.CompareTo(string.Empty) != 0)
                                        {
                                            strPlayInfo += ",";
                                        }

                                        strPlayInfo = strPlayInfo + (bIsPlay ? "[8d1818]" : string.Empty) + PropertyPlayerSid.ToString((uint)ePlayerCardsDataProperty.NAME) + (bIsPlay ? "[-]" : string.Empty);
                                    }
                                }
                            }
                        } 

                        // Expects exactly two parts, a code from "1" to "5" and a value; any other
                        // shape aborts the whole call with false, leaving lines already added in
                        // listInfo.
                        string[] szPlayerInfo = PropertyCombSkillInfo.ToMultiString((uint)eSkillCombinationDataProperty.GIFT_INFO, "&");
                        if (szPlayerInfo == null || szPlayerInfo.Length != 2)
                        {
                            return false;
                        }
                        string strGap = string.Empty;
                        // Maps the code to a localized text key for the bonus kind; unknown codes
                        // leave strGap empty.
                        if (szPlayerInfo[0].CompareTo("1") == 0)
                        {
                            strGap = "@{6409}@";
                        }
                        else if (szPlayerInfo[0].CompareTo("2") == 0)
                        {
                            strGap = "@{6408}@";
                        }
                        else if (szPlayerInfo[0].CompareTo("3") == 0)
                        {
                            strGap = "@{6410}@";
                        }
                        else if (szPlayerInfo[0].CompareTo("4") == 0)
                        {
                            strGap = "@{15004}@";
                        }
                        else if (szPlayerInfo[0].CompareTo("5") == 0)
                        {
                            strGap = "@{6411}@";
                        }

                        //是否上阵
                        bool bCheck = teamSys.IsPlay(cards.itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID));
                        if (!bCheck)
                        {
                            bCheck = teamSys.IsSubPlayer(cards.itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID));
                        }
                        int nSkId = PropertyCombSkillInfo.ToInt((uint)eSkillCombinationDataProperty.NAME);
                        string strSkillName = DataManager.GetLanguage((uint)nSkId);
                        strCombSkillInfo = strCombSkillInfo + strSkillName + "    " + DataManager.GetLanguage(6405);
                        // string.Format fills {0}, {1} and {2} in the assembled text with the
                        // teammate names, the bonus kind and the bonus value; the four cases
                        // choose a status text from whether all teammates and the card itself are
                        // in play.
                        if (bAllPlay && bCheck)
                        {
                            // Only when everything is satisfied is the whole line coloured; in the
                            // other cases only the status text is.
                            strCombSkillInfo = string.Format("[8d1818]"+strCombSkillInfo + "  " + DataManager.GetLanguage(6404) + "[-]", strPlayInfo, strGap, szPlayerInfo[1]);
                        }
                        else if (bAllPlay && !bCheck)
                        {
                            strCombSkillInfo = string.Format(strCombSkillInfo + "  " + "[8d1818]"+DataManager.GetLanguage(6402)+"[-]", strPlayInfo, strGap, szPlayerInfo[1]);
                        }
                        else if (!bAllPlay && bCheck)
                        {
                            strCombSkillInfo = string.Format(strCombSkillInfo + "  [8d1818]" + DataManager.GetLanguage(6403) + "[-]", strPlayInfo, strGap, szPlayerInfo[1]);
                        }
                        else
                        {
                            strCombSkillInfo = string.Format(strCombSkillInfo + "  [8d1818]" + DataManager.GetLanguage(6401) + "[-]", strPlayInfo, strGap, szPlayerInfo[1]);
                        }                            

                        listInfo.Add(strCombSkillInfo);
                    }
                    else if (nIndex == 2 || nIndex == 3)
                    {
                        // Types 2 and 3 need the same two-part GIFT_INFO; a malformed entry
                        // returns false here as well.
                        string[] szPlayerInfo = PropertyCombSkillInfo.ToMultiString((uint)eSkillCombinationDataProperty.GIFT_INFO, "&");
                        if (szPlayerInfo == null || szPlayerInfo.Length != 2)
                        {
                            return false;
                        }
                        //去掉'@{' '}@'
                        string strPos = PropertyCombSkillInfo.ToString((uint)eSkillCombinationDataProperty.OTHER_ID);
                        // OTHER_ID is resolved through GetLanguage, and its localized text takes
                        // the place of the teammate list in the {0} placeholder.
                        strPos = DataManager.GetLanguage(strPos);
                        string strGap = string.Empty;
                        if (szPlayerInfo[0].CompareTo("1") == 0)
                        {
                            strGap = "@{6409}@";
                        }
                        else if (szPlayerInfo[0].CompareTo("2") == 0)
                        {
                            strGap = "@{6408}@";
                        }
                        else if (szPlayerInfo[0].CompareTo("3") == 0)
                        {
                            strGap = "@{6410}@";
                        }
                        else if (szPlayerInfo[0].CompareTo("4") == 0)
                        {
                            strGap = "@{15004}@";
                        }
                        else if (szPlayerInfo[0].CompareTo("5") == 0)
                        {
                            strGap = "@{6411}@";
                        }

                        //是否上阵
                        bool bCheck = teamSys.IsPlay(cards.itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID));
                        if (!bCheck)
                        {
                            bCheck = teamSys.IsSubPlayer(cards.itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID));
                        }

                        int nSkId = PropertyCombSkillInfo.ToInt((uint)eSkillCombinationDataProperty.NAME);
                        string strSkillName = DataManager.GetLanguage((uint)nSkId);
                        if (nIndex == 2)
                        {
                            strCombSkillInfo = strCombSkillInfo + strSkillName + "    " + DataManager.GetLanguage(6406);
                        }
                        else
                        {
                            strCombSkillInfo = strCombSkillInfo + strSkillName + "    " + DataManager.GetLanguage(6407);
                        }

                        // Only whether the card itself is on the field (starter or substitute)
                        // matters for these types; type 2 and 3 differ only in the text used, 6406
                        // or 6407.
                        if (bCheck)
                        {
                            strCombSkillInfo = string.Format("[8d1818]"+strCombSkillInfo + "  " + DataManager.GetLanguage(6404) + "[-]",
                                strPos, strGap, szPlayerInfo[1]);
                        }
                        else
                        {
                            // When the card is not in play, text 6402 is appended uncoloured,
                            // followed by the coloured 6401.
                            strCombSkillInfo = string.Format(strCombSkillInfo + DataManager.GetLanguage(6402) + "  [8d1818]" + DataManager.GetLanguage(6401) + "[-]",
                            strPos, strGap, szPlayerInfo[1]);
                        }
                        listInfo.Add(strCombSkillInfo);
                    }
                    else if (nIndex == 4)
                    {
                        // Type 4 concerns equipment worn by a player card, so other card kinds get
                        // no line for it.
                        if (cards is PlayerCards)
                        {
                            string showStr = "穿戴{0}上场,{1}+{2}%";
                            string strSkName = DataManager.GetLanguage("@{"+PropertyCombSkillInfo.ToString((uint)eSkillCombinationDataProperty.NAME)+"}@");
                            // Result codes, following the notes below: 1 = the condition is met, 0
                            // = the required equipment is not worn, 2 = it is not worn but the bag
                            // holds such an item.
                            int result = 1;
                            //0：当前球员装备了配置球员队服 
                            //1：满足条件，技能组合加成生效 
                            //2：当前球员没有穿着其他t恤
                            BagEntitySys pBagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
                            string[] szCardList = PropertyCombSkillInfo.ToMultiString((uint)eSkillCombinationDataProperty.ARRYPLAYER, "&");           
                            // Each equipment id in ARRYPLAYER is replaced in the array by that
                            // item's name, so the same array later supplies the {0} text.
                            for (int k = 0; k < szCardList.Length; k++)
                            {
                                Property CardData = DataManager.GetSingel().itfEquipCardsPropertyLoader.GetProperty(int.Parse(szCardList[k]));
                                szCardList[k] = CardData.ToString((uint)eEquipCardsDataProperty.NAME);
                                //确保 1  2 
                                if (result == 1)
                                {
                                    // Only evaluated while result is still 1, so the first item
                                    // that fails fixes the result for the rest of the list.
                                    if (((PlayerCards)cards).itfEquipClothesGUID == "0" &&
                                        ((PlayerCards)cards).itfEquipShoesGUID == "0")
                                    {
                                        result = 0;
                                    }
                                    else if (((PlayerCards)cards).itfEquipClothesGUID != "0" && 
                                        pBagSys.itfCardsMgr.GetCards(eCardsType.E_CARDS_EQUIP,((PlayerCards)cards).itfEquipClothesGUID)
                                        .itfDataProperty.ToString((uint)eEquipCardsDataProperty.INDEX_ID) != CardData.ToString((uint)eEquipCardsDataProperty.INDEX_ID))
                                    {
                                        result = 0;                                        
                                    }
                                    else if (((PlayerCards)cards).itfEquipShoesGUID != "0" && 
                                        pBagSys.itfCardsMgr.GetCards(eCardsType.E_CARDS_EQUIP,((PlayerCards)cards).itfEquipShoesGUID)
                                        .itfDataProperty.ToString((uint)eEquipCardsDataProperty.INDEX_ID) != CardData.ToString((uint)eEquipCardsDataProperty.INDEX_ID))
                                    {
                                        result = 0;
                                    }

                                    // Downgrades a failure to 2 when the bag has an equipment card
                                    // of this item's index id.
                                    if (result == 0 && pBagSys.itfCardsMgr.GetCardsBySid(eCardsType.E_CARDS_EQUIP, CardData.ToString((uint)eEquipCardsDataProperty.INDEX_ID)) != null)
                                    {
                                        result = 2;
                                    }
                                }
                                
                            }

                            string[] szPlayerInfo = PropertyCombSkillInfo.ToMultiString((uint)eSkillCombinationDataProperty.GIFT_INFO, "&");                                        
                            // Here the code in the first part is replaced in place by its text
                            // key, and szPlayerInfo feeds the {1} and {2} placeholders of showStr.
                            if (szPlayerInfo[0].CompareTo("1") == 0)
                            {
                                szPlayerInfo[0] = "@{6409}@";
                            }
                            else if (szPlayerInfo[0].CompareTo("2") == 0)
                            {
                                szPlayerInfo[0] = "@{6408}@";
                            }
                            else if (szPlayerInfo[0].CompareTo("3") == 0)
                            {
                                szPlayerInfo[0] = "@{6410}@";
                            }
                            else if (szPlayerInfo[0].CompareTo("4") == 0)
                            {
                                szPlayerInfo[0] = "@{15004}@";
                            }
                            else if (szPlayerInfo[0].CompareTo("5") == 0)
                            {
                                szPlayerInfo[0] = "@{6411}@";
                            } 
                            string strRet = string.Empty;
                            // A met condition colours the whole line; otherwise only the status
                            // text is coloured, using 6403 for result 0 and 6402 for result 2.
                            if (result == 1)
                            {
                                strRet = "[8d1818]"+strSkName + "    " + string.Format(showStr, string.Join(",", szCardList), szPlayerInfo[0], szPlayerInfo[1])
                                    + "  " + DataManager.GetLanguage(6404)+"[-]";
                            }
                            else
                            {
                                strRet = strSkName + "    " + string.Format(showStr, string.Join(",", szCardList), szPlayerInfo[0], szPlayerInfo[1])                                    
                                    + "[8d1818]" + "  "+DataManager.GetLanguage((uint)((result == 0) ? 6403 : 6402))+"[-]";
                            }
                            listInfo.Add(strRet);
                            
                        }
                    }
                }//if (PropertyCombSkillInfo != null)
            }
            // Returns true once the id list exists, even if no configuration matched and listInfo
            // is empty.
            return true;            
        }
        return false;
    }
}

/// <summary>
/// Entity system for the strengthen (enhancement) screen. It remembers the chosen card, the
/// materials and the panel to return to, sends the strengthen request and writes the resulting
/// levels back to the bag's cards.
/// </summary>
public class StrengthenEntitySys : BaseSystem
{ 
    #region 公共数据  
    /// <summary>
    /// Set by ShowStrengthenPanel when the panel opens and cleared on close; SendStrengthenMsgToSrv
    /// does nothing while it is null.
    /// </summary>
    private Cards m_StrengthenCard = null;//强化界面 选中强化的某张卡  
    public List<Cards> m_ListStrengthMaterialCards;//强化界面 选中强化的材料集合  
    public int m_nLastAttack = 0;
    public int m_nLastDefend = 0;
    public int m_nLastOrganize = 0;
    public int m_nLastLevel = 0;
    public int m_nLastProVal = 0;
    public List<tagCradsDataPropertEffectAddtion> m_ListLastProperty;
    public List<tagCradsDataPropertEffectAddtion> m_ListNowProperty;
    public eStrengType eSType;
    public int m_nNowLevel = 0;
    /// <summary>
    /// Cleared by OnRecStrengthenMsg when a reply does not carry a result list.
    /// </summary>
    public List<Cards> m_ListSelectCardsTemp;//卡牌管理器 缓存界面 选中的卡牌集合 
    #endregion

    #region 属性
    /// <summary>
    /// Created on first access so that callers never get null; OnRecStrengthenMsg clears it after a
    /// successful strengthen.
    /// </summary>
    public List<Cards> itfSelectMaterialCards
    {
        get
        {
            if (m_ListStrengthMaterialCards == null)
            {
                m_ListStrengthMaterialCards = new List<Cards>();
            }
            return m_ListStrengthMaterialCards;
        }
    }
    /// <summary>
    /// Same lazy creation as the material list.
    /// </summary>
    public List<Cards> itfSelectCards
    {
        get
        {
            if (m_ListSelectCardsTemp == null)
            {
                m_ListSelectCardsTemp = new List<Cards>();
            }
            return m_ListSelectCardsTemp;
        }
    }
    public Cards itfStrengthenCard
    {
        get { return m_StrengthenCard; }
        set{m_StrengthenCard = value;}
    }
    public string itfStrOpenedPanelName
    {
        get { return m_strOpenedPanelName; }
        set { m_strOpenedPanelName = value; }
    }
    public eCardsType itfcardsTypeBagPanelClick
    {
        get { return m_cardsTypeBagPanelClick; }
        set { m_cardsTypeBagPanelClick = value; }
    }
    #endregion

    #region 初始化  
    public override bool InitData(uint uType, Entity entity, byte[] data)
    {
        base.InitData(uType, entity, data);
        return true;
    }
    public override void BackInit()
    {

    }
    #endregion

    #region 相关操作
    /// <summary>
    /// Read by ShowStrengthenPanel when the panel closes, to show the previous panel again.
    /// </summary>
    private string m_strOpenedPanelName = string.Empty;//保存打开强化界面之前 所打开的界面  
    /// <summary>
    /// When this differs from the player type, closing the panel over the bag switches the bag
    /// panel back to that tab, then resets it.
    /// </summary>
    private eCardsType m_cardsTypeBagPanelClick = eCardsType.E_CARDS_PLAYER;//记录 从背包卡牌界面 进入强化界面  
  
    public override void OnTimer(float fdeltaTime)
    {

    }


    // 销毁系统  
    public override void Destory()
    {
    }


    /// <summary>
    /// 显示强化界面
    /// </summary>
    /// <param name="bShow">是否显示</param>
    /// <param name="cardSelected">当前选中的卡片</param>
    /// <param name="strOpenedPanelName">当前打开的Panel的名字</param>
    public void ShowStrengthenPanel(bool bShow, Cards cardSelected, string strOpenedPanelName)
    {
        // Opening needs both a card and the name of the panel being covered; otherwise the call
        // does nothing and no state changes.
        if (bShow)
        {
            if (cardSelected != null && !string.IsNullOrEmpty(strOpenedPanelName))
            {
                m_StrengthenCard = cardSelected;
                m_strOpenedPanelName = strOpenedPanelName;
                GuiMgr.GetSingel().ShowPanelObj("StrengthenAnchor", true);
                GuiMgr.GetSingel().ShowPanelObj(strOpenedPanelName, false);
            }
        }
        else
        {
            // Closing shows the stored previous panel again before hiding the strengthen panel, so
            // m_strOpenedPanelName must still be set at this point.
            GuiMgr.GetSingel().ShowPanelObj(m_strOpenedPanelName, true);
            GuiMgr.GetSingel().ShowPanelObj("StrengthenAnchor", false, true);

            //背包界面的话要进行特殊处理
            if (m_strOpenedPanelName == "BagAnchor" && m_cardsTypeBagPanelClick != eCardsType.E_CARDS_PLAYER)
            {
                // The bag panel is looked up under the UI root; if it is not found, the stored tab
                // type is kept for a later close.
                BagPanel bagPanel = GuiMgr.GetComponentOnRoot<BagPanel>("BagPanel");
                if (bagPanel != null)
                {
                    bagPanel.ClickBtnTitel(m_cardsTypeBagPanelClick);
                    m_cardsTypeBagPanelClick = eCardsType.E_CARDS_PLAYER;
                }
            }
            //清理数据  
            m_StrengthenCard = null;
            // Both the card and the panel name are reset, so a second close call has no previous
            // panel to show.
            m_strOpenedPanelName = string.Empty;
        }
    }
    #endregion

    #region 强化操作
    /// <summary>
    /// 发送强化消息
    /// </summary>
    /// <param name="strMaterial"></param>
    public void SendStrengthenMsgToSrv(string strMaterial)
    {
        // Without a selected card no request is sent.
        if (m_StrengthenCard != null)
        {
            // The card type picks one of four message names; strMaterial is passed through
            // unchanged as "material_uid".
            eCardsType temptype = (eCardsType)(byte)m_StrengthenCard.itfBaseProperty.ToInt((uint)eCardsBaseProperty.CardsType);
            string strGuid = m_StrengthenCard.itfBaseProperty.ToString((uint)eCardsBaseProperty.GUID);
            string strMsgName = string.Empty;
            if (temptype == eCardsType.E_CARDS_PLAYER)
            {
                strMsgName = SMutual2CMsgCMD.PLAYER_STRENGTHEN;
            }
            else if (temptype == eCardsType.E_CARDS_EQUIP)
            {
                strMsgName = SMutual2CMsgCMD.EQUIPMENT_STRENGTHEN;
            }
            else if (temptype == eCardsType.E_CARDS_TEAMICON)
            {
                strMsgName = SMutual2CMsgCMD.BADGE_STRENGTHEN;
            }
            else if (temptype == eCardsType.E_CARDS_BABY)
            {
                strMsgName = SMutual2CMsgCMD.BABYCARD_STRENGTHEN;
            }
            ErlKVMessage kv = new ErlKVMessage(strMsgName);
            kv.addValue("main_uid", new ErlString(strGuid));
            kv.addValue("material_uid", new ErlString(strMaterial));
            MsgManager.GetSingel().SendMsg(kv, OnRecStrengthenMsg);
        }
    }
    
    private void OnRecStrengthenMsg(Connect c, object obj)
    {
        // The bag system is needed to find the cards whose levels are updated, so the reply is
        // dropped without a main player or bag system.
        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (bagSys == null)
        {
            return;
        }
        ErlKVMessage kvMsg = obj as ErlKVMessage;
        if (kvMsg != null)
        {
            eCardsType eCardType = eCardsType.E_CARDS_NONE;
            // A successful reply is a list of arrays {type atom, card guid, new level}; any other
            // "msg" only clears the selected-cards cache.
            ErlList list = kvMsg.getValue("msg") as ErlList;
            if (list != null)
            {
                for (int i = 0; i != list.Value.Length; ++i)
                {
                    ErlArray temp = list.Value[i] as ErlArray;
                    if (temp != null)
                    {
                        int j = 0;
                        //struct在魔典中的类型是atom，相应的在c++ c#中的类型都是ErlAtom
                        ErlAtom type = temp.Value[j++] as ErlAtom;
                        // An entry whose first element is not an atom is skipped entirely.
                        if (type != null)
                        {
                            // Maps the server's type atom to a card type; an unknown atom keeps
                            // the type from the previous entry, or E_CARDS_NONE for the first.
                            if (type.Value.CompareTo("player") == 0)
                            {
                                eCardType = eCardsType.E_CARDS_PLAYER;
                            }
                            else if (type.Value.CompareTo("badge") == 0)
                            {
                                eCardType = eCardsType.E_CARDS_TEAMICON;
                            }
                            else if (type.Value.CompareTo("equipment") == 0)
                            {
                                eCardType = eCardsType.E_CARDS_EQUIP;
                            }
                            else if (type.Value.CompareTo("baby") == 0)
                            {
                                eCardType = eCardsType.E_CARDS_BABY;
                            }
                            // The guid and the level follow the type in fixed positions.
                            string strGuid = temp.Value[j++].getValueString();
                            int nLevel = StringKit.toInt(temp.Value[j++].getValueString());
                            //更新强化卡片强化等级  
                            Cards TempCard = bagSys.itfCardsMgr.GetCards(eCardType, strGuid);
                            if (TempCard != null)
                            {
                                // Only the LEVEL base property is updated; cards missing from the
                                // bag are skipped.
                                TempCard.SetBaseProperty<int>((uint)eCardsBaseProperty.LEVEL, nLevel);
                            }
                        }
                    }//if (temp != null) 
                }//for (int i = 0; i != list.Value.Length; ++i)
                
                // UI follow-up runs only while the strengthen panel exists; the card levels above
                // are updated either way.
                StrengthPanel panel = GuiMgr.GetComponentOnRoot<StrengthPanel>("StrengthenPanel");
                if (panel != null)
                {
                    //清空材料集合  
                    itfSelectMaterialCards.Clear();
                    // The scroll view is reset for the type of the last entry processed, after the
                    // chosen materials were cleared.
                    panel.RestScorllViewPanel(eCardType);
                    
                    GuiMgr.GetSingel().ShowPanelObj("StrengthAnimationAnchor", true);
                    GuiMgr.GetSingel().ShowPanelObj("StrengthenAnchor", false, false);
                }
            }
            else
            {
                // Non-list replies, such as an error, clear only the card manager's selection
                // cache.
                itfSelectCards.Clear();
            }
        }//if (kvMsg != null)
    }//OnRecStrengthenMsg
    #endregion
}
