/*
 * Holds a player card and turns its data properties, equipped clothes, shoes and team icon, skills
 * and team combinations into rating values. GetDataPropertAdditionVal scales one raw property by
 * advance and level percents and adds equipment and skill bonuses. GetPosVal averages weighted
 * sets of those values for a position. GetAttackVal, GetOrganizationVal, GetDefendVal and
 * GetGoalkeepingVal apply shoe-gas, skill, combination and team-icon multipliers, and
 * GetAbilityVal blends them by the card's small station. The overall ability is cached in
 * m_nAbilityVal and recomputed only while m_bAbilityValChange is set; the equipment setters and
 * PropertyChange set it. Skill, team and bag systems are fetched lazily from the main player and
 * shared statically by every instance.
 */
using System.Collections.Generic;

public class PlayerCards : Cards
{
    /// <summary>
    /// Equipped item GUIDs. The string "0" means the slot is empty, and every slot check below
    /// compares against "0" rather than null or empty.
    /// </summary>
    private string m_nEquipClothesGUID = "0";
    private string m_nEquipShoesGUID = "0";
    private string m_nTeamIconGUID = "0";
    /// <summary>
    /// Overall ability stored by the last GetAbilityVal(NONE) call. It is returned instead of
    /// recomputed only while m_bAbilityValChange is false.
    /// </summary>
    private int m_nAbilityVal;

    /// <summary>
    /// Starts true so the first GetAbilityVal(NONE) computes a value instead of returning the
    /// default 0 in m_nAbilityVal.
    /// </summary>
    private bool m_bAbilityValChange = true;

    /// <summary>
    /// Write-only. Assigning here does not clear m_bAbilityValChange, so GetAbilityVal(NONE)
    /// returns the assigned value only once that flag is false.
    /// </summary>
    public int itfAbilityVal
    {
        set { m_nAbilityVal = value; }
    }

    /// <summary>
    /// Static, so one cached skill system is shared by all PlayerCards instances.
    /// </summary>
    private static SkillEntitySys m_sysSkillSys = null;
	public static SkillEntitySys itfSysSkillSys
    {
        get
        {
            // Fetched on first use. If there is no main player yet, the getter returns null and
            // tries again on the next call. Assigning null through the setter forces a fresh
            // lookup on the next get.
            if (null == m_sysSkillSys)
            {
				if(null != Global.GetMainPlayer())
				{
					// The `as` cast yields null if the returned system is not a SkillEntitySys, so
					// the cache stays null and the lookup repeats next time.
					m_sysSkillSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_SKILL) as SkillEntitySys;
				}
            }
            return m_sysSkillSys;
        }
        set
        {
            m_sysSkillSys = value;
        }
    }

    /// <summary>
    /// Static team system shared by all instances; it is resolved lazily in the same way as
    /// itfSysSkillSys.
    /// </summary>
    private static TeamEntitySys m_sysTeam = null;
    public static TeamEntitySys itfSysTeam
    {
        get
        {
            if(null == m_sysTeam)
            {
				if(null != Global.GetMainPlayer())
				{
					m_sysTeam = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAM) as TeamEntitySys;
				}
            }
            return m_sysTeam;
        }
        set
        {
            m_sysTeam = value;
        }
    }

		/// <summary>
		/// Static bag system shared by all instances, with the same lazy lookup.
		/// GetSkillCombAdditionPercent and the team-icon multipliers read cards through it.
		/// </summary>
		private static BagEntitySys m_sysBag = null;
		public static BagEntitySys itfSysBag
		{
			get
			{
				if(null == m_sysBag)
				{
					if(null != Global.GetMainPlayer())
					{
						m_sysBag = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
					}
				}
				return m_sysBag;
			}
			set
			{
				m_sysBag = value;
			}
		}

    public string itfEquipClothesGUID
    {
        get { return m_nEquipClothesGUID; }
        set 
		{ 
			// The event is filled before the field is overwritten so that nOldGUID holds the
			// previous value. For example, equipping into an empty slot sends nOldGUID "0".
			tagEntityClothesChangeEvent clothChangeEvent = new tagEntityClothesChangeEvent();
			clothChangeEvent.cards = this;
			clothChangeEvent.nOldGUID = m_nEquipClothesGUID;
			clothChangeEvent.nNewGUID = value;

			m_nEquipClothesGUID = value;
			
			// Marks the cached ability stale so the next GetAbilityVal(NONE) recomputes with the
			// new item's equipment bonus.
			m_bAbilityValChange = true;
			
			// The field changes even when there is no main player; only the event is skipped then.
			// Assigning the same GUID again still fires an event.
			if(null != Global.GetMainPlayer())
				Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_CLOTHESCHANGE, clothChangeEvent);
		}
    }

    public string itfEquipShoesGUID
    {
        get { return m_nEquipShoesGUID; }
        set
		{
			// Same pattern as clothes: capture the old GUID, store the new one, mark the ability
			// stale, then fire the shoes event if a main player exists.
			tagEntityShoesChangeEvent shoesChangeEvent = new tagEntityShoesChangeEvent();
			shoesChangeEvent.cards = this;
			shoesChangeEvent.nOldGUID = m_nEquipShoesGUID;
			shoesChangeEvent.nNewGUID = value;
			
			m_nEquipShoesGUID = value;
			
			m_bAbilityValChange = true;
			
			if(null != Global.GetMainPlayer())
				Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_SHOESCHANGE, shoesChangeEvent);
		}
    }

    public string itfTeamIconGUID
    {
        get { return m_nTeamIconGUID; }
        set
		{
			// The team icon only feeds the final multipliers in GetAttackVal, GetOrganizationVal,
			// GetDefendVal and GetGoalkeepingVal, but it is handled like the equipment slots.
			tagEntityTeamIconChangeEvent teamIconChangeEvent = new tagEntityTeamIconChangeEvent();
			teamIconChangeEvent.cards = this;
			teamIconChangeEvent.nOldGUID = m_nTeamIconGUID;
			teamIconChangeEvent.nNewGUID = value;
			
			m_nTeamIconGUID = value;
			
			// Marked stale because the team-icon multipliers are part of the overall ability
			// value.
			m_bAbilityValChange = true;
			
			if(null != Global.GetMainPlayer())
				Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_TEAMICONCHANGE, teamIconChangeEvent);
		}
    }
    /// <summary>
    /// Other code can read and set the stale flag directly. Clearing it without recomputing makes
    /// GetAbilityVal(NONE) return whatever m_nAbilityVal currently holds.
    /// </summary>
    public bool itfAbilityValChange
    {
        get { return m_bAbilityValChange; }
        set { m_bAbilityValChange = value; }
    }

    public float[] itfArrySkillCombAdditionPercent
    {
        get
        {
            // Computed only when no array is stored and the ability is marked stale. After that,
            // the same array is returned whatever the flag says, until the setter assigns a new
            // one (null allows a new computation). When the flag is false and nothing is stored,
            // this returns null, and the rating methods then skip the combination multiplier.
            if (null == m_fArrySkillCombAdditionPercent && m_bAbilityValChange)
            {
				GetSkillCombAdditionPercent(out m_fArrySkillCombAdditionPercent);
            }

            return m_fArrySkillCombAdditionPercent;
        }
        set
        {
            m_fArrySkillCombAdditionPercent = value;
        }
    }

    public override void Init()
    {
        // After the base initialization, base property 4 is set to 1 whenever the base property
        // set exists.
        base.Init();
        if (null != m_BaseProperty)
        {
            m_BaseProperty.SetProperty(4u, 1);
        }
    }

    /// <summary>
    /// Public load flag for the combination list. Setting it back to false makes the next
    /// itfListSkillComb read reload the list.
    /// </summary>
    public bool m_bInitSkillComb = false;
    public List<tagSkillComb> m_listSkillComb = null;
    public List<tagSkillComb> itfListSkillComb
    {
        get
        {
            // The list is loaded only on the first read; later reads return the stored reference,
            // which may be null.
            if (!m_bInitSkillComb)
            {
                InitCombSkill();
            }

            return m_listSkillComb;
        }
    }

    void InitCombSkill()
    {
        // The flag is set before loading, so a load that leaves the list null is not retried on
        // later reads.
        m_bInitSkillComb = true;

        // The loader fills m_listSkillComb for this card through the ref argument.
        DataManager.GetSingel().itfSkillCombinationPropertyLoader.GetListAddation(this, ref m_listSkillComb);
    }

    /// <summary>
    /// Stored result of GetSkillCombAdditionPercent, managed by itfArrySkillCombAdditionPercent.
    /// </summary>
    private float[] m_fArrySkillCombAdditionPercent = null; 
    /// <summary>
    /// Builds five multipliers that all start at 1. Indices 0 to 3 are read by GetAttackVal,
    /// GetOrganizationVal, GetDefendVal and GetGoalkeepingVal in that order. The first pass applies
    /// this card's own combinations, but only if the card is in the lineup. The second pass applies
    /// combinations held by the other lineup cards.
    /// </summary>
    public void GetSkillCombAdditionPercent(out float[] fArryAdditionVal)
    {
        fArryAdditionVal = new float[]{1, 1, 1, 1, 1}; 
		// Base property 0 is the card's sid. It is used to test lineup membership here and to skip
		// this card in the second pass.
		string mySid = itfBaseProperty.ToString(0u);
				
		// If the team system, the bag system or the combination list is missing, the whole first
		// pass is skipped and the array keeps its 1s from here.
		if(null != itfSysTeam && null!= itfSysBag && null!= itfListSkillComb)
		{
			// Own combinations count only while this card is in the starting lineup or among the
			// substitutes.
			if(itfSysTeam.IsPlayTemp(mySid) || itfSysTeam.IsSudPlayTemp(mySid))
			{    
				foreach(tagSkillComb _temp in itfListSkillComb)
				{
					// Starts as true, so any combination type other than PLAYER or EQUIP, or one
					// with a null id list, is applied unconditionally in this pass.
					bool bFlag = true;
					
					if(_temp.eType == eSkillCombType.ESCT_PLAYER && null!=_temp.listPlayerId)
					{
						// Every listed sid must be on the pitch or on the bench. One missing sid
						// clears bFlag, and later sids cannot set it back.
						foreach(int id in _temp.listPlayerId) //sid
						{
							if(!itfSysTeam.IsPlayOnSid(id) && !itfSysTeam.IsSubPlayOnSid(id))
							{
								bFlag = false;
							}
						}
					}
					else if(_temp.eType ==  eSkillCombType.ESCT_EQUIP && null!=_temp.listPlayerId)
					{
				
						// An EQUIP combination needs both the clothes and the shoes slot filled,
						// whatever ids it lists.
						if(itfEquipClothesGUID=="0" || itfEquipShoesGUID == "0")
						{				
							bFlag = false;
						}
						else
						{
							// Each listed id must equal data property 0 of either the clothes or
							// the shoes. A list [A, B] matches clothes A with shoes B, and a list
							// [A, A] is met by clothes A alone.
							for(int i = 0; i < _temp.listPlayerId.Count; i++)
							{
								bool bMatch = false;
								if(itfEquipClothesGUID!="0")
								{
									if(itfSysBag.itfCardsMgr.GetCards(eCardsType.E_CARDS_EQUIP, itfEquipClothesGUID).itfDataProperty.ToInt(0u) == _temp.listPlayerId[i])
									{
										bMatch = true;
									}
								}

								if(itfEquipShoesGUID!="0")
								{
									if(itfSysBag.itfCardsMgr.GetCards(eCardsType.E_CARDS_EQUIP, itfEquipShoesGUID).itfDataProperty.ToInt(0u) == _temp.listPlayerId[i])
									{
										bMatch = true;
									}
								}

								if(!bMatch)
								{
									bFlag = false;
									// The first id with no match ends the check; the combination
									// is not applied.
									break;
								}
							}
						}
					}

					// btAdditionType must lie in 1 to 5; 0 or anything above 5 is ignored without
					// error.
					if(bFlag && (_temp.btAdditionType-1>=0) && _temp.btAdditionType<=fArryAdditionVal.Length)
					{
                                                // Type 5 adds its percent to indices 0 to 3 only,
                                                // because the loop stops at 4, so index 4 is
                                                // untouched. For example, 10 percent raises the
                                                // first four entries from 1 to 1.1.
                                                if (_temp.btAdditionType == 5)
                                                {
                                                    for (int i = 0; i != 4 ; i++)
                                                    {
                                                        fArryAdditionVal[i] += _temp.fAdditionPercent/100;
                                                    }
                                                }
                                                else
                                                {
						    // Types 1 to 4 map to index type minus 1. For example, type 3 with 20
						    // percent raises index 2 to 1.2. Bonuses add rather than compound: two
						    // 10 percent matches give 1.2, not 1.21.
						    fArryAdditionVal[_temp.btAdditionType -1]+=_temp.fAdditionPercent/100;
                                                }
					}
				}
			}
		}
		
		// The second pass runs whether or not this card itself is in the lineup.
		if(null != itfSysTeam && null!= itfSysBag)
		{
			// Joins the starting and substitute sid arrays, with starters first and substitutes
			// after.
			string[] allPlayer = new string[itfSysTeam.itfArryLineUpPlayerTemp.Length +itfSysTeam.itfArryLineUpSubstitutePlayerTemp.Length];
			itfSysTeam.itfArryLineUpPlayerTemp.CopyTo(allPlayer, 0);
			itfSysTeam.itfArryLineUpSubstitutePlayerTemp.CopyTo(allPlayer, itfSysTeam.itfArryLineUpPlayerTemp.Length);
			
			if( null!= allPlayer)
			{
				// This card's data properties 5 and 6 are compared with each teammate's values for
				// country and club combinations.
				string _country = itfDataProperty.ToString(5u);
				string _club = itfDataProperty.ToString(6u);
				
				for(int i = 0; i != allPlayer.Length; i ++)
				{
					// This card's own sid is skipped, so its combinations are applied only in the
					// first pass.
					if(allPlayer[i] != mySid)
					{
						// Each teammate is looked up in the bag as a player card by sid. Cards
						// that are missing or are not PlayerCards are skipped.
						PlayerCards playerCards = itfSysBag.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, allPlayer[i])as PlayerCards;
						
						if(null != playerCards && null!= playerCards.itfListSkillComb)
						{
							foreach(tagSkillComb _temp in playerCards.itfListSkillComb)
							{
								// Teammates' PLAYER combinations are never applied to this card.
								if(_temp.eType == eSkillCombType.ESCT_PLAYER) //player 检验过了
									continue;
								else if(_temp.eType == eSkillCombType.ESCT_COUNTRY) //country
								{
									string campCountry = playerCards.itfDataProperty.ToString(5u); //登场球员 阵营
									// A COUNTRY combination applies only when the teammate's data
									// property 5 equals this card's; otherwise it is skipped.
									if(_country.CompareTo(campCountry)!=0)
										continue;
								}
								else if(_temp.eType == eSkillCombType.ESCT_CLUB) //club
								{
									string campClub = playerCards.itfDataProperty.ToString(6u); //登场球员 阵营
									// A CLUB combination applies only when data property 6
									// matches, in the same way.
									if(_club.CompareTo(campClub)!=0)
										continue;
								}
								// Every other type, ESCT_EQUIP included, reaches this point with
								// no further check and adds its percent.
								if((_temp.btAdditionType-1>=0) && _temp.btAdditionType<=fArryAdditionVal.Length)
								{
                                                                        // Same rule as the first pass: type 5 spreads over
                                                                        // indices 0 to 3, and types 1 to 4 hit a single
                                                                        // index.
                                                                        if (_temp.btAdditionType == 5)
                                                                        {
                                                                            for (int j = 0; j != 4; j++)
                                                                            {
                                                                                fArryAdditionVal[j] += _temp.fAdditionPercent / 100;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
									    fArryAdditionVal[_temp.btAdditionType-1]+=_temp.fAdditionPercent/100;
                                                                        }
								}	
							}
						}
					}
				}
			}
		}
    }

    public override float GetAdvancedAdditionPercent()
    {
        // Base property 8 is the advance order, and base property change 8 marks the ability stale
        // in PropertyChange.
        int nAdvanceOrder =  itfBaseProperty.ToInt(8u);
        if (nAdvanceOrder > 0)
        {
            float fVal = 0;
            // Sums float field 3 of advanced rows 1 through n. With n = 2 and rows giving 5 and 8,
            // the result is 13 percent. Rows that are not found add nothing, and n of 0 or less
            // returns 0.
            for (int i = 0; i != nAdvanceOrder; i++)
            {
                Property tempID = DataManager.GetSingel().itfAdvancedPropertyLoader.GetProperty(i + 1);
                if (null != tempID)
                {
                    fVal += tempID.ToFloat(3u);
                }
            }

            return fVal;
        }
        return 0;
    }

    
    //根据属性枚举索引 获得附加属性值
    public override float GetDataPropertAdditionVal(uint uDataPropertIndex)
    {
        // Only indices 13 to 55 are handled; any other index returns 0.
        if (uDataPropertIndex < 13u ||
            uDataPropertIndex >= 56u)
        {
            return 0;
        }
        //属性基础值
        float fPropertVal = 0;

        // Raw value of the property before any bonus.
        fPropertVal = m_DataProperty.ToFloat(uDataPropertIndex);

        // Index 15 is returned raw, with no advance, level, equipment or skill adjustment. The
        // rating methods use it as the shoe-gas value.
        if(uDataPropertIndex == 15u)
        {
            return fPropertVal;
        }

        //装备附加值
        float fEquipAdditionVal = 0;
        // Equipment is looked up through the main player's GetCards, not the bag system. Its
        // property index is this index minus 6, so player property 20 reads equipment property 14.
        if (m_nEquipClothesGUID.CompareTo("0") != 0 && null != Global.GetMainPlayer())
        {
            EquipCards tempEquip = Global.GetMainPlayer().GetCards(eCardsType.E_CARDS_EQUIP, m_nEquipClothesGUID) as EquipCards;

            if (null != tempEquip)
            {
                fEquipAdditionVal += tempEquip.GetDataPropertAdditionVal(uDataPropertIndex - 6u);
            }
            
        }

        if (m_nEquipShoesGUID.CompareTo("0") != 0 && null != Global.GetMainPlayer())
        {
            EquipCards tempEquip = Global.GetMainPlayer().GetCards(eCardsType.E_CARDS_EQUIP, m_nEquipShoesGUID) as EquipCards;
            if (null != tempEquip)
            {
                fEquipAdditionVal += tempEquip.GetDataPropertAdditionVal(uDataPropertIndex - 6u);
            }
        }


        //技能加值

        float fBaseAdditioVal = 0;
        float fPercentVal = 1;
        string PlayerId = itfBaseProperty.ToString(0u);
         
        // Flat skill bonuses add and skill percents multiply, with locked skills skipped. Without
        // a main player both stay neutral (0 and 1).
        if (null != Global.GetMainPlayer())
        {
            List<tagSkill> tagList = null;
            if (itfSysSkillSys.GetSkillList(PlayerId, out tagList))
            {
                foreach (tagSkill tagSkillTemp in tagList)
                {
                    //tagSkillTemp.bLock主角技能开启锁定，0开启，1 锁定
                    if (tagSkillTemp.bLock)
                    {
                        continue;
                    }
                    // Two unlocked skills with 10 and 20 percent give fPercentVal = 1.1 × 1.2 =
                    // 1.32.
                    fBaseAdditioVal += tagSkillTemp.GetAdditionBaseVal(uDataPropertIndex);
                    fPercentVal *= (1 + tagSkillTemp.GetAdditionBasePercent(uDataPropertIndex ) / 100);
                }
            }
        }
		
        // The advance and level percents scale only the raw value, while the equipment and flat
        // skill bonuses are added unscaled. For example, raw 50 with advance 10 and level 5 gives
        // 50 × 1.15 = 57.5; adding skill 3 and equipment 2 gives 62.5.
        fPropertVal = fPropertVal * (GetAdvancedAdditionPercent() / 100 + GetLevelAdditionPercent() / 100 + 1 ) * 1 + fBaseAdditioVal+fEquipAdditionVal;
 
        // The skill percent applies to the whole sum, equipment included. Continuing the example,
        // 62.5 × 1.32 = 82.5.
        fPropertVal *= fPercentVal;

        return fPropertVal;
		
    }


    /// <summary>
    /// Returns a weighted average of adjusted properties for one big and small station, truncated
    /// to int. The rating methods call it with a fixed big station and the caller's small station.
    /// </summary>
    public int GetPosVal(ePlayerCardsBigStations bigStations, ePlayerCardsSmallStations smallStations)
    {
        ePlayerCardsBigStations nBigStations = bigStations;
        if (nBigStations == ePlayerCardsBigStations.NONE)
        {
            // When no big station is given, it is taken from data property 10.
            nBigStations = (ePlayerCardsBigStations)m_DataProperty.ToInt(10u);
        }

        //如果选择的位置为 NULL
        if (bigStations == ePlayerCardsBigStations.NONE)
        {
            // With a NONE big station, a small station inside one of these ranges overrides data
            // property 10. The ranges depend on the declared order of ePlayerCardsSmallStations.
            if (smallStations >= ePlayerCardsSmallStations.ZHANZHUANGSTRIKER &&
                smallStations <= ePlayerCardsSmallStations.WINGERSTRIKER)
            {
                nBigStations = ePlayerCardsBigStations.FORWARD;
            }
            else if (smallStations >= ePlayerCardsSmallStations.MIDFIELDER &&
                     smallStations <= ePlayerCardsSmallStations.DEFENSIVEMIDFIELDER)
            {
                nBigStations = ePlayerCardsBigStations.MIDFIELDER;
            }
            else if (smallStations >= ePlayerCardsSmallStations.LINEBACKER &&
                     smallStations <= ePlayerCardsSmallStations.OFFENSIVEBACKER)
            {
                nBigStations = ePlayerCardsBigStations.BACKCOURT;
            }
        }



        //核心能力
        float fHeartAttr = 0;

        // The divisor in every branch equals the sum of its weights. For the general forward
        // formula, 1+3+1+1+1+3+2+1+1+3 = 17, so a card with 60 in every listed property scores 60.
        int nHeartNum = 0;
        //前锋
        if ((int)nBigStations == (int)ePlayerCardsBigStations.FORWARD)
        {
            // A small station outside the forward range, such as a defender's station when
            // GetAttackVal calls in, falls back to the general forward weights.
            bool bComm = true;
            if (smallStations >= ePlayerCardsSmallStations.ZHANZHUANGSTRIKER && smallStations <= ePlayerCardsSmallStations.WINGERSTRIKER)
            {
                bComm = false;
            }

            if (bComm)
            {
                fHeartAttr = GetDataPropertAdditionVal(19u)
                        + 3 * GetDataPropertAdditionVal(20u)
                        + GetDataPropertAdditionVal(21u)
                        + GetDataPropertAdditionVal(35u)
                        + GetDataPropertAdditionVal(37u)
                        + 3 * GetDataPropertAdditionVal(44u)
                        + 2 * GetDataPropertAdditionVal(48u)
                        + GetDataPropertAdditionVal(49u)
                        + GetDataPropertAdditionVal(50u)
                        + 3 * GetDataPropertAdditionVal(52u);

                nHeartNum = 17;
            }
            else if (smallStations == ePlayerCardsSmallStations.SHADOWSTRIKER)
            {
                // Weights sum to 21.
                fHeartAttr =
                        GetDataPropertAdditionVal(19u)
                        + 3 * GetDataPropertAdditionVal(20u)
                        + 2 * GetDataPropertAdditionVal(21u)
                        + 2 * GetDataPropertAdditionVal(25u)
                        + 2 * GetDataPropertAdditionVal(28u)
                        + 2 * GetDataPropertAdditionVal(31u)
                        + GetDataPropertAdditionVal(35u)
                        + GetDataPropertAdditionVal(37u)
                        + 2 * GetDataPropertAdditionVal(39u)
                        + GetDataPropertAdditionVal(40u)
                        + 2 * GetDataPropertAdditionVal(44u)
                        + GetDataPropertAdditionVal(46u)
                        + GetDataPropertAdditionVal(50u);

                nHeartNum = 21;
            }
            else if (smallStations == ePlayerCardsSmallStations.UPFRONTSTRIKER)
            {
                // Weights sum to 17.
                fHeartAttr = 2 * GetDataPropertAdditionVal(18u)
                        + GetDataPropertAdditionVal(19u)
                        + 3 * GetDataPropertAdditionVal(20u)
                        + GetDataPropertAdditionVal(24u)
                        + GetDataPropertAdditionVal(35u)
                        + GetDataPropertAdditionVal(37u)
                        + GetDataPropertAdditionVal(42u)
                        + 3 * GetDataPropertAdditionVal(44u)
                        + GetDataPropertAdditionVal(47u)
                        + 2 * GetDataPropertAdditionVal(52u)
                        + GetDataPropertAdditionVal(21u);

                nHeartNum = 17;
            }
            else if (smallStations == ePlayerCardsSmallStations.ZHANZHUANGSTRIKER)
            {
                // Weights sum to 19.
                fHeartAttr = 3 * GetDataPropertAdditionVal(20u)
                        + 2 * GetDataPropertAdditionVal(44u)
                        + 2 * GetDataPropertAdditionVal(21u)
                        + 2 * GetDataPropertAdditionVal(24u)
                        + GetDataPropertAdditionVal(25u)
                        + GetDataPropertAdditionVal(34u)
                        + GetDataPropertAdditionVal(35u)
                        + GetDataPropertAdditionVal(36u)
                        + GetDataPropertAdditionVal(41u)
                        + GetDataPropertAdditionVal(46u)
                        + GetDataPropertAdditionVal(47u)
                        + 2 * GetDataPropertAdditionVal(51u)
                        + GetDataPropertAdditionVal(55u);

                nHeartNum = 19;

            }
            else if (smallStations == ePlayerCardsSmallStations.QIANGDIANSTRIKER)
            {
                // Same weights and divisor as the general forward formula.
                fHeartAttr = GetDataPropertAdditionVal(19u)
                        + 3 * GetDataPropertAdditionVal(20u)
                        + GetDataPropertAdditionVal(21u)
                        + GetDataPropertAdditionVal(35u)
                        + GetDataPropertAdditionVal(37u)
                        + 3 * GetDataPropertAdditionVal(44u)
                        + 2 * GetDataPropertAdditionVal(48u)
                        + GetDataPropertAdditionVal(49u)
                        + GetDataPropertAdditionVal(50u)
                        + 3 * GetDataPropertAdditionVal(52u);

                nHeartNum = 17;
            }
            else if (smallStations == ePlayerCardsSmallStations.WINGERSTRIKER)
            {
                // Weights sum to 17.
                fHeartAttr =
                        GetDataPropertAdditionVal(18u)
                        + 2 * GetDataPropertAdditionVal(19u)
                        + 2 * GetDataPropertAdditionVal(31u)
                        + GetDataPropertAdditionVal(40u)
                        + GetDataPropertAdditionVal(42u)
                        + GetDataPropertAdditionVal(44u)
                        + 3 * GetDataPropertAdditionVal(48u)
                        + 2 * GetDataPropertAdditionVal(49u)
                        + 2 * GetDataPropertAdditionVal(50u)
                        + 2 * GetDataPropertAdditionVal(52u);
                nHeartNum = 17;
            }
        }//中前卫
        else if ((int)nBigStations == (int)ePlayerCardsBigStations.MIDFIELDER)
        {
            bool bComm = true;
            // Small stations outside the midfield range use the general midfield weights, which
            // are also the MIDFIELDER weights.
            if (smallStations >= ePlayerCardsSmallStations.MIDFIELDER && smallStations <= ePlayerCardsSmallStations.DEFENSIVEMIDFIELDER)
            {
                bComm = false;
            }
            if (bComm)
            {
                fHeartAttr = 3 * GetDataPropertAdditionVal(21u)
                        + GetDataPropertAdditionVal(25u)
                        + 3 * GetDataPropertAdditionVal(28u)
                        + 3 * GetDataPropertAdditionVal(39u)
                        + 2 * GetDataPropertAdditionVal(40u)
                        + GetDataPropertAdditionVal(41u)
                        + GetDataPropertAdditionVal(44u)
                        + 2 * GetDataPropertAdditionVal(46u)
                        + GetDataPropertAdditionVal(47u);
                nHeartNum = 17;
            }
            else if (smallStations == ePlayerCardsSmallStations.MIDFIELDER)
            {
                fHeartAttr = 3 * GetDataPropertAdditionVal(21u)
                        + GetDataPropertAdditionVal(25u)
                        + 3 * GetDataPropertAdditionVal(28u)
                        + 3 * GetDataPropertAdditionVal(39u)
                        + 2 * GetDataPropertAdditionVal(40u)
                        + GetDataPropertAdditionVal(41u)
                        + GetDataPropertAdditionVal(44u)
                        + 2 * GetDataPropertAdditionVal(46u)
                        + GetDataPropertAdditionVal(47u);
                nHeartNum = 17;
            }
            else if (smallStations == ePlayerCardsSmallStations.WINGERMIDFIELDER)
            {
                // Weights sum to 12.
                fHeartAttr = GetDataPropertAdditionVal(18u)
                        + 3 * GetDataPropertAdditionVal(28u)
                        + GetDataPropertAdditionVal(30u)
                        + GetDataPropertAdditionVal(35u)
                        + GetDataPropertAdditionVal(40u)
                        + GetDataPropertAdditionVal(41u)
                        + GetDataPropertAdditionVal(44u)
                        + GetDataPropertAdditionVal(46u)
                        + GetDataPropertAdditionVal(47u)
                        + GetDataPropertAdditionVal(54u);
                nHeartNum = 12;

            }
            else if (smallStations == ePlayerCardsSmallStations.FRONTORGANIZATIONSMIDFIELDER)
            {
                // Weights sum to 19.
                fHeartAttr =  GetDataPropertAdditionVal(19u)
                        + 2 * GetDataPropertAdditionVal(21u)
                        + 2 * GetDataPropertAdditionVal(28u)
                        + 2 * GetDataPropertAdditionVal(31u)
                        + GetDataPropertAdditionVal(35u)
                        + 2 * GetDataPropertAdditionVal(39u)
                        + 2 * GetDataPropertAdditionVal(40u)
                        + 2 * GetDataPropertAdditionVal(42u)
                        + GetDataPropertAdditionVal(44u)
                        + 2 * GetDataPropertAdditionVal(46u)
                        + GetDataPropertAdditionVal(47u)
                          + GetDataPropertAdditionVal(54u);
                nHeartNum = 19;

            }
            else if (smallStations == ePlayerCardsSmallStations.DELAYEDTISSUEMIDFIELDER)
            {
                // Weights sum to 24, the divisor below.
                fHeartAttr =
                            3 * GetDataPropertAdditionVal(21u)
                        + GetDataPropertAdditionVal(27u)
                        + 2 * GetDataPropertAdditionVal(28u)
                        + 2 * GetDataPropertAdditionVal(30u)
                        + 4 * GetDataPropertAdditionVal(31u)
                        + 2 * GetDataPropertAdditionVal(37u)
                        + 2 * GetDataPropertAdditionVal(40u)
                        + 2 * GetDataPropertAdditionVal(39u)
                        + GetDataPropertAdditionVal(44u)
                        + 2 * GetDataPropertAdditionVal(32u)
                        + 2 * GetDataPropertAdditionVal(46u)
                        + GetDataPropertAdditionVal(55u);

                 nHeartNum = 24;
            }
            else if (smallStations == ePlayerCardsSmallStations.ATTACKINGMIDFIELDER)
            {
                // Weights sum to 12.
                fHeartAttr = GetDataPropertAdditionVal(19u)
                        + GetDataPropertAdditionVal(21u)
                        + GetDataPropertAdditionVal(28u)
                        + GetDataPropertAdditionVal(31u)
                        + 2 * GetDataPropertAdditionVal(39u)
                        + GetDataPropertAdditionVal(40u)
                        + 3 * GetDataPropertAdditionVal(44u)
                        + GetDataPropertAdditionVal(47u)
                        + GetDataPropertAdditionVal(48u);
                nHeartNum = 12;
            }
            else if (smallStations == ePlayerCardsSmallStations.DEFENSIVEMIDFIELDER)
            {
                // Weights sum to 17.
                fHeartAttr = GetDataPropertAdditionVal(27u)
                        + GetDataPropertAdditionVal(28u)
                        + GetDataPropertAdditionVal(30u)
                        + GetDataPropertAdditionVal(38u)
                        + GetDataPropertAdditionVal(40u)
                        + GetDataPropertAdditionVal(32u)
                        + 2 * GetDataPropertAdditionVal(46u)
                        + 3 * GetDataPropertAdditionVal(47u)
                        + GetDataPropertAdditionVal(48u)
                          + 3 * GetDataPropertAdditionVal(54u)
                          + GetDataPropertAdditionVal(55u)
                           + GetDataPropertAdditionVal(31u);
                nHeartNum = 17;

            }
        }//后卫
        else if ((int)nBigStations == (int)ePlayerCardsBigStations.BACKCOURT)
        {
            bool bComm = true;
            // Small stations outside the back range use the general back weights, which are also
            // the LINEBACKER weights, summing to 13.
            if (smallStations >= ePlayerCardsSmallStations.LINEBACKER && smallStations <= ePlayerCardsSmallStations.OFFENSIVEBACKER)
            {
                bComm = false;
            }
            if (bComm)
            {
                fHeartAttr = 2 * GetDataPropertAdditionVal(35u)
                        + GetDataPropertAdditionVal(36u)
                        + 2 * GetDataPropertAdditionVal(38u)
                        + GetDataPropertAdditionVal(41u)
                        + GetDataPropertAdditionVal(24u)
                        + GetDataPropertAdditionVal(51u)
                        + 2 * GetDataPropertAdditionVal(27u)
                        + GetDataPropertAdditionVal(32u)
                        + GetDataPropertAdditionVal(55u)
                         + GetDataPropertAdditionVal(30u);
                nHeartNum = 13;
            }
            else if (smallStations == ePlayerCardsSmallStations.LINEBACKER)
            {
                fHeartAttr = 2 * GetDataPropertAdditionVal(35u)
                        + GetDataPropertAdditionVal(36u)
                        + 2 * GetDataPropertAdditionVal(38u)
                        + GetDataPropertAdditionVal(41u)
                        + GetDataPropertAdditionVal(24u)
                        + GetDataPropertAdditionVal(51u)
                        + 2 * GetDataPropertAdditionVal(27u)
                        + GetDataPropertAdditionVal(32u)
                        + GetDataPropertAdditionVal(55u)
                         + GetDataPropertAdditionVal(30u);
                nHeartNum = 13;
            }
            else if (smallStations == ePlayerCardsSmallStations.FULLBACKER)
            {
                // Weights sum to 21.
                fHeartAttr = 2 * GetDataPropertAdditionVal(18u)
                        + GetDataPropertAdditionVal(19u)
                        + 2 * GetDataPropertAdditionVal(27u)
                        + GetDataPropertAdditionVal(30u)
                        + GetDataPropertAdditionVal(35u)
                        + 2 * GetDataPropertAdditionVal(38u)
                        + GetDataPropertAdditionVal(44u)
                        + 2 * GetDataPropertAdditionVal(32u)
                        + 2 * GetDataPropertAdditionVal(46u)
                        + 3 * GetDataPropertAdditionVal(47u)
                        + GetDataPropertAdditionVal(48u)
                        + 3 * GetDataPropertAdditionVal(54u);
                nHeartNum = 21;
            }
            else if (smallStations == ePlayerCardsSmallStations.OFFENSIVEBACKER)
            {
                // Weights sum to 28.
                fHeartAttr = 2 * GetDataPropertAdditionVal(18u)
                        + GetDataPropertAdditionVal(19u)
                        + 3 * GetDataPropertAdditionVal(27u)
                        + 3 * GetDataPropertAdditionVal(30u)
                        + 3 * GetDataPropertAdditionVal(40u)
                        + GetDataPropertAdditionVal(44u)
                        + 3 * GetDataPropertAdditionVal(32u)
                        + 3 * GetDataPropertAdditionVal(46u)
                        + 3 * GetDataPropertAdditionVal(47u)
                        + 3 * GetDataPropertAdditionVal(48u)
                        + 3 * GetDataPropertAdditionVal(54u);
                nHeartNum = 28;


            }
        }
        //门将     
        else if ((int)nBigStations == (int)ePlayerCardsBigStations.GOALKEEPER)
        {
            // The goalkeeper formula ignores the small station. Its weights sum to 11.
            fHeartAttr = GetDataPropertAdditionVal(17u)
                    + GetDataPropertAdditionVal(33u)
                    + GetDataPropertAdditionVal(22u)
                    + 2 * GetDataPropertAdditionVal(45u)
                    + GetDataPropertAdditionVal(37u)
                    + GetDataPropertAdditionVal(38u)
                    + GetDataPropertAdditionVal(40u)
                    + 2 * GetDataPropertAdditionVal(32u)
                    + GetDataPropertAdditionVal(49u);
            nHeartNum = 11;
        }
        //战术位置加成
        if(null != Global.GetMainPlayer())
        {
            // Looked up fresh from the main player instead of through the static itfSysTeam cache.
            TeamEntitySys mTeamSysyem = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAM) as TeamEntitySys;
            if (null != mTeamSysyem)
            {
                // The tactic bonus needs a nonzero first tactic and base property 5 other than 0
                // or 1. Each of the values 1 to 5 does the same thing: it adds property 28 as one
                // more unit-weight term. Any other value adds nothing.
                if (mTeamSysyem.itfArryTacticsType[0] != 0 && m_BaseProperty.ToInt(5u)!=0 && m_BaseProperty.ToInt(5u) !=1)
                {
                    if (mTeamSysyem.itfArryTacticsType[0] == 1)
                    {
                        fHeartAttr += GetDataPropertAdditionVal(28u);
                        nHeartNum++;
                    }
                    else if (mTeamSysyem.itfArryTacticsType[0] == 2)
                    {
                        fHeartAttr += GetDataPropertAdditionVal(28u);
                        nHeartNum++;
                    }
                    else if (mTeamSysyem.itfArryTacticsType[0] == 3)
                    {
                        fHeartAttr += GetDataPropertAdditionVal(28u);
                        nHeartNum++;
                    }
                    else if (mTeamSysyem.itfArryTacticsType[0] == 4)
                    {
                        fHeartAttr += GetDataPropertAdditionVal(28u);
                        nHeartNum++;
                    }
                    else if (mTeamSysyem.itfArryTacticsType[0] == 5)
                    {
                        fHeartAttr += GetDataPropertAdditionVal(28u);
                        nHeartNum++;
                    }
                }
            }
        }

        // When no big station matched, both values stay 0 and the result is 0. With a tactic bonus
        // the general forward divisor becomes 18.
        if (fHeartAttr > 0 && nHeartNum > 0)
        {
            fHeartAttr = fHeartAttr / nHeartNum;
        }

        // The cast truncates toward zero, so 62.9 becomes 62.
        return (int)fHeartAttr;
    }



    //根据攻击属性 求得 战力
    public float GetAttackVal(ePlayerCardsSmallStations smallStations)
    {
        //攻击属性
        float fAttackVal = GetPosVal(ePlayerCardsBigStations.FORWARD, smallStations);

        //取 妖气属性的值
        float fShoeGas = GetDataPropertAdditionVal(15u);

        //额外属性加成
        float fComplexVal = 1;

        // Skills are looked up by the card's sid, base property 0.
        string PlayerId = itfBaseProperty.ToString(0u);
        

        if (null != Global.GetMainPlayer())
        {
            List<tagSkill> tagList = null;
            if (itfSysSkillSys.GetSkillList(PlayerId, out tagList))
            {
                foreach (tagSkill tagSkillTemp in tagList)
                {
                    //tagSkillTemp.bLock主角技能开启锁定，0开启，1 锁定
                    if (tagSkillTemp.bLock)
                    {
                        continue;
                    }
                    // Complex percent slot 1 is used for attack. Unlocked skills compound: 10 and
                    // 10 percent give 1.21.
                    fComplexVal *= (1 + tagSkillTemp.GetAdditionComplexPercent(1u) / 100);
                }
            }
        }

        //妖气属性加成在攻击战力内体现；
        fAttackVal = (fAttackVal / 2 + fAttackVal * (float)System.Math.Pow(fShoeGas / 200, 3)) * 1;

        // The line above keeps half the position value and adds the value times (gas/200) cubed.
        // Position 60 with gas 100 gives 30 + 60 × 0.125 = 37.5, and gas 200 gives 90.
        fAttackVal *= fComplexVal;


        // Attack uses combination index 0. When the getter returns null, this step is skipped.
        if (null != itfArrySkillCombAdditionPercent)
            fAttackVal *= itfArrySkillCombAdditionPercent[0];

        float fAdvancedPercent = 1;
        // Team-icon properties 6 and 9 are percents that each multiply. For example, 10 and 5 give
        // 1.1 × 1.05 = 1.155; zeros leave the value unchanged.
        if (m_nTeamIconGUID.CompareTo("0") != 0)
        {
            TeamIconCards tempTeamIcon;
            tempTeamIcon = itfSysBag.itfCardsMgr.GetCards(eCardsType.E_CARDS_TEAMICON, m_nTeamIconGUID) as TeamIconCards;
            if (null != tempTeamIcon)
            {
                    float fPropertyPercent = tempTeamIcon.GetDataPropertAdditionVal(6u);
                    if (fPropertyPercent != 0)
                    {
                        fAdvancedPercent *= (1 + fPropertyPercent / 100);
                    }
					
					fPropertyPercent = tempTeamIcon.GetDataPropertAdditionVal(9u);
                    if (fPropertyPercent != 0)
                    {
                        fAdvancedPercent *= (1 + fPropertyPercent / 100);
                    }
            }
        }

        fAttackVal *= fAdvancedPercent;


        // The result stays a float; GetAbilityVal truncates only the final blend.
        return fAttackVal;
    }

    //根据组织属性 求得 战力
    public float GetOrganizationVal(ePlayerCardsSmallStations smallStations)
    {
        //组织属性
        float fOrganizationVal = GetPosVal(ePlayerCardsBigStations.MIDFIELDER, smallStations);

        //取 妖气属性的值
        float fShoeGas = GetDataPropertAdditionVal(15u);

        //额外属性加成
        float fComplexVal = 1;

        // Same pipeline as GetAttackVal, but with the midfield position formula, complex slot 2,
        // combination index 1 and team-icon property 5.
        string PlayerId = itfBaseProperty.ToString(0u);
        

        if (null != Global.GetMainPlayer())
        {
            List<tagSkill> tagList = null;
            if (itfSysSkillSys.GetSkillList(PlayerId, out tagList))
            {
                foreach (tagSkill tagSkillTemp in tagList)
                {
                    //tagSkillTemp.bLock主角技能开启锁定，0开启，1 锁定
                    if (tagSkillTemp.bLock)
                    {
                        continue;
                    }
                    // Complex percent slot 2 is used for organization.
                    fComplexVal *= (1 + tagSkillTemp.GetAdditionComplexPercent(2u) / 100);
                }
            }
        }

        //妖气属性加成在组织战力内体现；
        fOrganizationVal = (fOrganizationVal / 2 + fOrganizationVal * (float)System.Math.Pow(fShoeGas / 200, 3)) * 1;

        fOrganizationVal *= fComplexVal;


        if (null != itfArrySkillCombAdditionPercent)
            fOrganizationVal *= itfArrySkillCombAdditionPercent[1];

        float fAdvancedPercent = 1;
        if (m_nTeamIconGUID.CompareTo("0") != 0)
        {
            TeamIconCards tempTeamIcon;
            tempTeamIcon = itfSysBag.itfCardsMgr.GetCards(eCardsType.E_CARDS_TEAMICON, m_nTeamIconGUID) as TeamIconCards;
            if (null != tempTeamIcon)
            {
                    // Team-icon property 5 is specific to organization, and property 9 is shared
                    // by all four ratings.
                    float fPropertyPercent = tempTeamIcon.GetDataPropertAdditionVal(5u);
                    if (fPropertyPercent != 0)
                    {
                        fAdvancedPercent *= (1 + fPropertyPercent / 100);
                    }
					
					fPropertyPercent = tempTeamIcon.GetDataPropertAdditionVal(9u);
                    if (fPropertyPercent != 0)
                    {
                        fAdvancedPercent *= (1 + fPropertyPercent / 100);
                    }
            }
        }

        fOrganizationVal *= fAdvancedPercent;

        return fOrganizationVal;
    }

    //根据防守属性 求得 战力
    public float GetDefendVal(ePlayerCardsSmallStations smallStations)
    {
        //防守属性
        float fDefendVal = GetPosVal(ePlayerCardsBigStations.BACKCOURT, smallStations);

        //取 妖气属性的值
        float fShoeGas = GetDataPropertAdditionVal(15u);

        //额外属性加成
        float fComplexVal = 1;

        // Same pipeline, with the back position formula, complex slot 3, combination index 2 and
        // team-icon property 7.
        string PlayerId = itfBaseProperty.ToString(0u);
        
        

        if (null != Global.GetMainPlayer())
        {
            List<tagSkill> tagList = null;
            
            if (itfSysSkillSys.GetSkillList(PlayerId, out tagList))
            {
                foreach (tagSkill tagSkillTemp in tagList)
                {
                    //tagSkillTemp.bLock主角技能开启锁定，0开启，1 锁定
                    if (tagSkillTemp.bLock)
                    {
                        continue;
                    }
                    // Complex percent slot 3 is used for defence.
                    fComplexVal *= (1 + tagSkillTemp.GetAdditionComplexPercent(3u) / 100);
                }
            }
        }

        //妖气属性加成在防守战力内体现；
        fDefendVal = (fDefendVal / 2 + fDefendVal * (float)System.Math.Pow(fShoeGas / 200, 3)) * 1;

        fDefendVal *= fComplexVal;


        // Defence uses combination index 2.
        if (null != itfArrySkillCombAdditionPercent)
            fDefendVal *= itfArrySkillCombAdditionPercent[2];

        float fAdvancedPercent = 1;
        if (m_nTeamIconGUID.CompareTo("0") != 0)
        {
            TeamIconCards tempTeamIcon;
            tempTeamIcon = itfSysBag.itfCardsMgr.GetCards(eCardsType.E_CARDS_TEAMICON, m_nTeamIconGUID) as TeamIconCards;
            if (null != tempTeamIcon)
            {
                    // Team-icon property 7 is specific to defence, and property 9 is shared.
                    float fPropertyPercent = tempTeamIcon.GetDataPropertAdditionVal(7u);
                    if (fPropertyPercent != 0)
                    {
                        fAdvancedPercent *= (1 + fPropertyPercent / 100);
                    }
					
					fPropertyPercent = tempTeamIcon.GetDataPropertAdditionVal(9u);
                    if (fPropertyPercent != 0)
                    {
                        fAdvancedPercent *= (1 + fPropertyPercent / 100);
                    }
            }
        }

        fDefendVal *= fAdvancedPercent;

        return fDefendVal;
    }

    //根据守门属性 求得 战力
    public float GetGoalkeepingVal(ePlayerCardsSmallStations smallStations)
    {
        //守门属性
        float fGoalkeepingVal = GetPosVal(ePlayerCardsBigStations.GOALKEEPER, smallStations);

        //取 妖气属性的值
        float fShoeGas = GetDataPropertAdditionVal(15u);

        //额外属性加成
        float fComplexVal = 1;

        // Same pipeline, with the goalkeeper formula (which ignores the small station), complex
        // slot 4, combination index 3 and team-icon property 8.
        string PlayerId = itfBaseProperty.ToString(0u);
        
        
        if (null != Global.GetMainPlayer())
        {
            List<tagSkill> tagList = null;
            if (itfSysSkillSys.GetSkillList(PlayerId, out tagList))
            {
                foreach (tagSkill tagSkillTemp in tagList)
                {
                    //tagSkillTemp.bLock主角技能开启锁定，0开启，1 锁定
                    if (tagSkillTemp.bLock)
                    {
                        continue;
                    }
                    // Complex percent slot 4 is used for goalkeeping.
                    fComplexVal *= (1 + tagSkillTemp.GetAdditionComplexPercent(4u) / 100);
                }
            }
        }

        //妖气属性加成在守门战力内体现；
        fGoalkeepingVal = (fGoalkeepingVal / 2 + fGoalkeepingVal * (float)System.Math.Pow(fShoeGas / 200, 3)) * 1;

        fGoalkeepingVal *= fComplexVal;


        // Goalkeeping uses combination index 3.
        if (null != itfArrySkillCombAdditionPercent)
            fGoalkeepingVal *= itfArrySkillCombAdditionPercent[3];

        float fAdvancedPercent = 1;
        if (m_nTeamIconGUID.CompareTo("0") != 0)
        {
            TeamIconCards tempTeamIcon;
            tempTeamIcon = itfSysBag.itfCardsMgr.GetCards(eCardsType.E_CARDS_TEAMICON, m_nTeamIconGUID) as TeamIconCards;
            if (null != tempTeamIcon)
            {
                    // Team-icon property 8 is specific to goalkeeping, and property 9 is shared.
                    float fPropertyPercent = tempTeamIcon.GetDataPropertAdditionVal(8u);
                    if (fPropertyPercent != 0)
                    {
                        fAdvancedPercent *= (1 + fPropertyPercent / 100);
                    }
                    
					fPropertyPercent = tempTeamIcon.GetDataPropertAdditionVal(9u);
                    if (fPropertyPercent != 0)
                    {
                        fAdvancedPercent *= (1 + fPropertyPercent / 100);
                    }
            }
        }

        fGoalkeepingVal *= fAdvancedPercent;

        return fGoalkeepingVal;
    }

    /// <summary>
    /// Blends the four ratings by station. Only a NONE call uses or fills the cache; a specific
    /// station is always computed fresh and leaves the cache alone.
    /// </summary>
    public int GetAbilityVal(ePlayerCardsSmallStations smallStations)
    {

        // The original argument is kept, because smallStations may be replaced below and caching
        // depends on what the caller passed.
        ePlayerCardsSmallStations nSmallStations = smallStations;
        //装配属性有改变重新 计算

        //如果没有属性改变，不是计算总属性
        if (!m_bAbilityValChange && smallStations == ePlayerCardsSmallStations.NONE)
        {
            // The cached value is returned only for NONE while nothing has marked it stale.
            return m_nAbilityVal;
        }
        float fHeartAttr = 0;
        //如果选择的位置为 NULL
        if (smallStations == ePlayerCardsSmallStations.NONE)
        {
            // NONE resolves to the card's own small station from data property 11.
            smallStations = (ePlayerCardsSmallStations)m_DataProperty.ToInt(11u);
        }

        //位置偏向是攻击
        if (smallStations >= ePlayerCardsSmallStations.ZHANZHUANGSTRIKER &&
            smallStations <= ePlayerCardsSmallStations.WINGERSTRIKER)
        {
            if (smallStations == ePlayerCardsSmallStations.WINGERSTRIKER)
            {
                // Both striker branches use 0.8/0.1/0.1. Attack 100, organization 50 and defence
                // 40 give 80 + 5 + 4 = 89. Each rating uses its own fixed big station, so a
                // striker's organization comes from the general midfield weights.
                fHeartAttr = GetAttackVal(smallStations) * 0.8f + GetOrganizationVal(smallStations) * 0.1f + GetDefendVal(smallStations) * 0.1f;
            }
            else
            {
                fHeartAttr = GetAttackVal(smallStations) * 0.8f + GetOrganizationVal(smallStations) * 0.1f + GetDefendVal(smallStations) * 0.1f;
            }
        }
        else if (smallStations >= ePlayerCardsSmallStations.MIDFIELDER &&
            smallStations <= ePlayerCardsSmallStations.DEFENSIVEMIDFIELDER)
        {
            if (smallStations == ePlayerCardsSmallStations.ATTACKINGMIDFIELDER)
            {
                // Attacking midfielders weight organization 0.7 with attack 0.2.
                fHeartAttr = GetAttackVal(smallStations) * 0.2f + GetOrganizationVal(smallStations) * 0.7f + GetDefendVal(smallStations) * 0.1f;
            }
            else if (smallStations == ePlayerCardsSmallStations.DEFENSIVEMIDFIELDER)
            {
                // Defensive midfielders swap those: attack 0.1 and defence 0.2.
                fHeartAttr = GetAttackVal(smallStations) * 0.1f + GetOrganizationVal(smallStations) * 0.7f + GetDefendVal(smallStations) * 0.2f;
            }
            else
            {
                // Other midfield stations use the same weights as attacking midfielders.
                fHeartAttr = GetAttackVal(smallStations) * 0.2f + GetOrganizationVal(smallStations) * 0.7f + GetDefendVal(smallStations) * 0.1f;
            }
        }
        //位置偏向是防守
        else if (smallStations >= ePlayerCardsSmallStations.LINEBACKER &&
            smallStations <= ePlayerCardsSmallStations.OFFENSIVEBACKER)
        {
            if (smallStations == ePlayerCardsSmallStations.OFFENSIVEBACKER)
            {
                // Offensive backs use 0.2/0.2/0.6.
                fHeartAttr = GetAttackVal(smallStations) * 0.2f + GetOrganizationVal(smallStations) * 0.2f + GetDefendVal(smallStations) * 0.6f;
            }
            else
            {
                // Other back stations use 0.1/0.1/0.8.
                fHeartAttr = GetAttackVal(smallStations) * 0.1f + GetOrganizationVal(smallStations) * 0.1f + GetDefendVal(smallStations) * 0.8f;
            }
        }
        else
        {
            // Any station outside the three ranges uses 0.9 goalkeeping plus 0.1 defence, and
            // GetAttackVal and GetOrganizationVal are not called at all.
            fHeartAttr = GetGoalkeepingVal(smallStations) * 0.9f + GetDefendVal(smallStations) * 0.1f;
        }

		if(nSmallStations == ePlayerCardsSmallStations.NONE)
		{
            // Stored truncated and marked fresh, so repeated NONE calls return this value until a
            // setter or PropertyChange marks it stale again.
            m_nAbilityVal = (int)fHeartAttr;
            m_bAbilityValChange = false;
		}	
        return (int)fHeartAttr;
    }
    

    protected override void PropertyChange(tagEntityCardsBasePropertyChangeEvent changeEvent)
    {
        // Base properties 3, 5 and 8 mark the ability stale. Property 8 is the advance order read
        // by GetAdvancedAdditionPercent, and property 5 gates the tactic bonus in GetPosVal. Other
        // property changes leave the cached value alone.
        if (changeEvent.uProperty == 3u
            || changeEvent.uProperty == 5u
            || changeEvent.uProperty == 8u)
        {
            m_bAbilityValChange = true;
        }
    }

    

    public virtual void DestoryAllSkill()
    {
        if(null != Global.GetMainPlayer())
        {
            // Looked up fresh from the main player instead of through the static itfSysSkillSys
            // cache; nothing happens without a main player or skill system.
            SkillEntitySys tempSysSkill = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_SKILL) as SkillEntitySys;
            
            if(null != tempSysSkill)
            {
                // Every skill registered under this card's sid, base property 0, is removed.
                tempSysSkill.DestoryPlayerAllSkill(m_BaseProperty.ToString(0u));
            }
            
        }
    }

        	
	//把主角、替补身上的TeamIcon和equip都 解除
	public virtual void  UnUseEquipAndTeamIcon( ) 
	{
		// For each filled slot, the bag card's base property 6 is set to false. This card's GUID
		// fields are not changed, so no change events fire and the cached ability is not marked
		// stale.
		if(null != Global.GetMainPlayer())
		{
			BagEntitySys sysBag = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
			
			if(null != sysBag)
			{
				if(m_nEquipClothesGUID.CompareTo("0") != 0)
				{
					Cards EquipCards = sysBag.itfCardsMgr.GetCards(eCardsType.E_CARDS_EQUIP, m_nEquipClothesGUID);
					if(null != EquipCards)
					{
						EquipCards.itfBaseProperty.SetProperty(6u,false);
					}
				}
				
				if(m_nEquipShoesGUID.CompareTo("0") != 0)
				{
					Cards EquipCards = sysBag.itfCardsMgr.GetCards(eCardsType.E_CARDS_EQUIP, m_nEquipShoesGUID);
					
					if(null != EquipCards)
					{
						EquipCards.itfBaseProperty.SetProperty(6u,false);
					}
				}
				
				if(m_nTeamIconGUID.CompareTo("0") != 0)
				{
					Cards TeamIcon = sysBag.itfCardsMgr.GetCards(eCardsType.E_CARDS_TEAMICON, m_nTeamIconGUID);
					
					if(null != TeamIcon)
					{
						TeamIcon.itfBaseProperty.SetProperty(6u,false);
					}
				}
			}	
		}	
	}
}
