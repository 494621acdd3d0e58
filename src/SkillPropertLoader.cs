/*
 * Loads the skill table into Property records keyed by skill id and answers questions about them:
 * the experience a level needs, the per-level attribute bonuses of a skill, and its formatted
 * description. Bonus columns hold entries like "index:v1&v2&v3" with one value per level.
 * GetAdditionList turns the value for the requested level into tagSkillAddition items, and
 * GetSkillInfo fills those values into the {n} placeholders of the translated description. Skills
 * whose TYPE column is 1 yield no bonuses and keep their raw description.
 * StringToPlayerDataPropert maps a table attribute name to a player or complex property enum.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;


// 技能加成属性定义
public class SkillPropertLoader : PropertyLoader<Property>
{
    public SkillPropertLoader()
    {
        
    }
    //! 从表格中加载技能配置
    public override bool LoadProperty( string strPath )
    {
        // Runs the base class preparation first; if it fails, nothing is loaded.
        if( !base.LoadPropertyPre() )
        {
            return false;
        }
        TableFile tableFile = new TableFile();
        if( tableFile.OpenFile(strPath) )
        {
            // The table is read transposed: each i below g_nCol is one skill record, and g_nRow
            // must equal the number of eSkillDataProperty fields, otherwise the whole load fails.
            for ( UInt32 i = 0; i != tableFile.g_nCol; ++i )
            {
                if( tableFile.g_nRow != (UInt32)eSkillDataProperty.MAX )
                {
                    NGUIDebug.Log(strPath + "数据项配置错误，列数不等于" + eSkillDataProperty.MAX.ToString());
                    return false;
                }
                Property tempInfo = new Property();
                tempInfo.Init((UInt32)eSkillDataProperty.MAX);
                string[] szTemp = null;
                // A record index missing from Data aborts the load, and any records already added
                // stay in m_dicProperty.
                if( tableFile.Data.TryGetValue(i, out szTemp) )
                {
                    for ( UInt32 j = 0; j != tableFile.g_nRow; ++j )
                    {
                        tempInfo.SetProperty<string>(j, szTemp[j]);
                    }
                }
                else
                {
                    NGUIDebug.Log(strPath + (i + 1).ToString("D") + "数据项解析错误！");
                    return false;
                }
                // Keyed by the INDEX_ID field read as an int. Dictionary.Add throws if two records
                // share an id.
                m_dicProperty.Add(tempInfo.ToInt((UInt32)eSkillDataProperty.INDEX_ID), tempInfo);
            }
            tableFile.CloseFile();
            return true;
        }
        return false;
    }
    /*!
		\brief 获得技能升级到指定等级的最小经验
		\param nSid 技能ID
		\param nLevel 技能等级
		\return 
	*/
    public int GetMinExp(int nSid , int nLevel)
    {
        // Levels below 1 need no experience. Levels above 9 are clamped, so 9 is the highest level
        // ever looked up.
        if( nLevel < 1 )
        {
            return 0;
        }
        if( nLevel > 9 )
        {
            nLevel = 9;
        }
        Property data = GetProperty(nSid);
        if( data != null )
        {
            // LEVEL_EXP holds "&"-separated "level:exp" pairs in level order, and only the part
            // after the colon is used. Example: "1:0&2:150&3:400" with nLevel 3 picks "3:400" and
            // returns 400.
            string[] aval = data.ToMultiString((UInt32)eSkillDataProperty.LEVEL_EXP , "&");
            if( aval != null && ((nLevel-1)  < aval.Length))
            {
                string[] point = aval[nLevel-1].Split(new string[]{":"} , StringSplitOptions.None );
                if( point != null && point.Length == 2)
                {
                    // int.Parse throws if the exp part is not an integer. A missing skill, a
                    // missing level entry or a pair without exactly one colon returns 0 instead.
                    return int.Parse(point[1]);
                }
            }
        }
        return 0;
    }
	
	//! 获得技能属性附加表
    public void GetAdditionList( eSkillDataProperty ePptType , int nSkillId , int nLevel , ref List<tagSkillAddition> listAddition )
    {
        // Only the three bonus columns are accepted, and a null output list is rejected. Results
        // are appended to listAddition, never cleared first.
        if( (ePptType != eSkillDataProperty.PROPERTY_VAL &&
			 ePptType != eSkillDataProperty.PROPERTY_PERCENT &&
			 ePptType != eSkillDataProperty.COMPLEX_PERCENT)||
			  listAddition == null)
        {
            return;
        }
        
		if( listAddition != null)
        {  
			//! 检查技能属性有无效果
            Property pptSkillData = DataManager.GetSingel().itfSkillPropertLoader.GetProperty( nSkillId );
            if( pptSkillData != null )
            {
                GetAdditionList(ePptType ,ref pptSkillData, nLevel, ref listAddition);
            }
        }
    }
	
	public void GetAdditionList(eSkillDataProperty ePptType ,ref Property pptSkillData, int nLevel, ref List<tagSkillAddition> listAddition )
    {
        if( (ePptType != eSkillDataProperty.PROPERTY_VAL &&
             ePptType != eSkillDataProperty.PROPERTY_PERCENT &&
             ePptType != eSkillDataProperty.COMPLEX_PERCENT)||
             listAddition == null)
        {
            return;
        }
        
        //! 检查技能属性有无效果
        int nOpenType = pptSkillData.ToInt( (UInt32)eSkillDataProperty.TYPE );
        // TYPE 1 skills add nothing here; GetSkillInfo returns their description text unchanged.
        if( nOpenType == 1 )
        {
            return;
        }
            
        if( listAddition != null)
        { 
            //! 检查有无作用效果
            
            string[] szPpt = pptSkillData.ToMultiString( (byte)ePptType ,"-");
            if( szPpt != null )
            {   
                for( int i = 0 ; i != szPpt.Length ; ++i )
                {
                    string[] szSplit = ToMultiString(ref szPpt[i] , ":");  //! aaaa:bbbb||cccc
                        
                    //! 有意义的
                    if( szSplit != null && szSplit.Length == 2)
                    {
                        tagSkillAddition tempAddition = new tagSkillAddition();
                        // The column that was read maps one to one onto the addition type.
                        if( ePptType == eSkillDataProperty.PROPERTY_VAL )
                        {
                            tempAddition.eType = eSkillAdditionType.ESAT_BASE_VAL;
                        }
                        else if( ePptType == eSkillDataProperty.PROPERTY_PERCENT )
                        {
                            tempAddition.eType  = eSkillAdditionType.ESAT_BASE_PERCENT;
                        }
                        else if( ePptType == eSkillDataProperty.COMPLEX_PERCENT )
                        {
                            tempAddition.eType = eSkillAdditionType.ESAT_COMPLEX_PERCENT;
                        }

                        // 名字索引
                        tempAddition.nIndex = StringKit.toInt(szSplit[0]);
                        string[] splitPpt = ToMultiString(ref szSplit[1] , "&");
                        // The level picks the nLevel-th "&" value. Too few values for that level
                        // is logged, but a value that is not a float is dropped silently.
                        if( splitPpt != null && splitPpt.Length >= nLevel )
                        {           
                            float val = 0.0f;
                            if( float.TryParse(splitPpt[nLevel-1] , out val) )
                            {
                                tempAddition.fVal = val;
                                listAddition.Add(tempAddition);
                            }
                        }
                        else
                        {
                            NGUIDebug.Log("技能id=" + pptSkillData.ToString(0) +"Lv:"+ nLevel.ToString() + "属性等级加成配置错误" + ePptType.ToString());
                        }
                    }
                }                  
           }
        }
    }

	//! 从属性表中获得技能的属性描述
	public string GetSkillInfo(int nSkillId , ref List<tagSkillAddition> listAddition)
	{
		// A null list, or a skill id not found in the table, yields an empty string.
		if( listAddition != null)
        {
			Property pptSkillData = DataManager.GetSingel().itfSkillPropertLoader.GetProperty( nSkillId );
		    if( pptSkillData != null )
	        {
	            return GetSkillInfo(ref pptSkillData , ref listAddition);
	        }
		}
		return string.Empty;
	}
	
	//! 从属性表中获得技能的属性描述
	public string GetSkillInfo(ref Property pptSkillData , ref List<tagSkillAddition> listAddition)
	{
		//! 技能id
		int nSkillId = pptSkillData.ToInt( (UInt32)eSkillDataProperty.INDEX_ID );
		//! 效果开启类型  0：同属性网络通知类型，1：UI解析属性
        int nOpenType = pptSkillData.ToInt( (UInt32)eSkillDataProperty.TYPE );   
        //! 效果显示文本，其中属性用大括号[...]表示
        string strInfo = pptSkillData.ToString( (UInt32)eSkillDataProperty.PROPERTYINFO );
		// TYPE 1 text is returned without language lookup or placeholder filling.
		if( nOpenType == 1 )
        {
            return strInfo;
        }
	
		if( pptSkillData != null && listAddition != null)
        {   
            // PROPERTYINFO holds a language key, and the translated text is then filled with the
            // bonus values.
            strInfo = DataManager.GetLanguage(strInfo);
            if( !string.IsNullOrEmpty(strInfo) )
            {
                //! 检测加成表参数
                if( listAddition.Count > 0 )
                {
                    // Counts every {n} token, so a placeholder used twice counts twice and needs
                    // two additions. Example: "Shooting +{0}, Passing +{1}" needs exactly 2
                    // entries in listAddition.
                    MatchCollection matches = Regex.Matches(strInfo, "\\{\\d+\\}");
                    if( matches != null )
                    {
                        // A count mismatch, an empty list or a null value list all fall through to
                        // the generic text 779, never to a partly filled string.
                        if( matches.Count != listAddition.Count)
                        {
                            NGUIDebug.Log("技能id=" + nSkillId + "的描述信息与属性加成值不匹配。");
                        }
                        else
                        {
                            List<string> listVal = tagSkill.GetListVal(ref listAddition);
                            if( listVal != null)
                            {
                                // string.Format fills {0}, {1} and so on by position, so the
                                // additions must be in the order their placeholders are numbered.
                                return string.Format(strInfo , listVal.ToArray() );
                            }
                        }
                    }
                }
            }
            else
            {
                // An empty translation gives language text 778 with the skill id filled in.
                return string.Format(DataManager.GetLanguage(778u) , nSkillId.ToString());
            }
        }
        return string.Format(DataManager.GetLanguage(779u) , nSkillId.ToString());
	}

    /*!
	\brief 字符串转换为球员属性
	\param strVal 属性名字符串
	\return 
	*/
    public Enum StringToPlayerDataPropert(string strVal)
    {
        // Matches are exact and case-sensitive. An empty, null or unknown name returns null, so
        // callers must check for null and for which enum type came back. Several names map to
        // differently named members: "struggle" to AIR, "intercept" to INTERCEPT_PASS,
        // "determination" to DECISIVENESS, "determined" to DETERMINATION and "reaction" to
        // POSITIONAL_SENSE.
        if( !string.IsNullOrEmpty(strVal) )
        {
            if( strVal.CompareTo("corner") == 0 )
            {
                return ePlayerCardsDataProperty.CORNER;
            }
            else if( strVal.CompareTo("struggle") == 0 )
            {
                return ePlayerCardsDataProperty.AIR;
            }
            else if( strVal.CompareTo("pass_in") == 0 )
            {
                return ePlayerCardsDataProperty.PASS_IN;
            }
            else if( strVal.CompareTo("dribbling") == 0 )
            {
                return ePlayerCardsDataProperty.DRIBBLING;
            }
            else if( strVal.CompareTo("shooting") == 0 )
            {
                return ePlayerCardsDataProperty.SHOOTING;
            }
            else if( strVal.CompareTo("stopping") == 0 )
            {
                return ePlayerCardsDataProperty.STOPPING;

            }
            else if( strVal.CompareTo("hand_ball") == 0 )
            {
                return ePlayerCardsDataProperty.HAND_BALL;
            }
            else if( strVal.CompareTo("free_kick") == 0 )
            {
                return ePlayerCardsDataProperty.FREE_KICK;
            }
            else if( strVal.CompareTo("header") == 0 )
            {
                return ePlayerCardsDataProperty.HEADER;
            }
            else if( strVal.CompareTo("long_shots") == 0 )
            {
                return ePlayerCardsDataProperty.LONG_SHOTS;
            }
            else if( strVal.CompareTo("out_ball") == 0 )
            {
                return ePlayerCardsDataProperty.OUT_BALL;
            }
            else if( strVal.CompareTo("marking") == 0 )
            {
                return ePlayerCardsDataProperty.MARKING;
            }
            else if( strVal.CompareTo("passing") == 0 )
            {
                return ePlayerCardsDataProperty.PASSING;
            }
            else if( strVal.CompareTo("kick") == 0 )
            {
                return ePlayerCardsDataProperty.KICK;
            }
            else if( strVal.CompareTo("tackle") == 0 )
            {
                return ePlayerCardsDataProperty.TACKLE;
            }
            else if( strVal.CompareTo("technology") == 0 )
            {
                return ePlayerCardsDataProperty.TECHNOLOGY;
            }
            else if( strVal.CompareTo("pos") == 0 )
            {
                return ePlayerCardsDataProperty.POS;
            }
            else if( strVal.CompareTo("intercept") == 0 )
            {
                return ePlayerCardsDataProperty.INTERCEPT_PASS;
            }
            else if( strVal.CompareTo("aggressive") == 0 )
            {
                return ePlayerCardsDataProperty.AGGRESSIVE;
            }
            else if( strVal.CompareTo("anticipation") == 0 )
            {
                return ePlayerCardsDataProperty.ANTICIPATION;
            }
            else if( strVal.CompareTo("brave") == 0 )
            {
                return ePlayerCardsDataProperty.BRAVE;

            }
            else if( strVal.CompareTo("calm") == 0 )
            {
                return ePlayerCardsDataProperty.CALM;
            }
            else if( strVal.CompareTo("concentration") == 0 )
            {
                return ePlayerCardsDataProperty.CONCENTRATION;
            }
            else if( strVal.CompareTo("creativity") == 0 )
            {
                return ePlayerCardsDataProperty.CREATIVITY;
            }
            else if( strVal.CompareTo("determination") == 0 )
            {
                return ePlayerCardsDataProperty.DECISIVENESS;
            }
            else if( strVal.CompareTo("determined") == 0 )
            {
                return ePlayerCardsDataProperty.DETERMINATION;
            }
            else if( strVal.CompareTo("talent") == 0 )
            {
                return ePlayerCardsDataProperty.TALENT;
            }
            else if( strVal.CompareTo("influence") == 0 )
            {
                return ePlayerCardsDataProperty.INFLUENCE;

            }
            else if( strVal.CompareTo("no_ball_run") == 0 )
            {
                return ePlayerCardsDataProperty.NO_BALL_RUN;
            }
            else if( strVal.CompareTo("reaction") == 0 )
            {
                return ePlayerCardsDataProperty.POSITIONAL_SENSE;
            }
            else if( strVal.CompareTo("teamwork") == 0 )
            {
                return ePlayerCardsDataProperty.TEAMWORK;
            }
            else if( strVal.CompareTo("effort") == 0 )
            {
                return ePlayerCardsDataProperty.EFFORT;
            }
            else if( strVal.CompareTo("power") == 0 )
            {
                return ePlayerCardsDataProperty.POWER;
            }
            else if( strVal.CompareTo("flexibility") == 0 )
            {
                return ePlayerCardsDataProperty.FLEXIBILITY;
            }
            else if( strVal.CompareTo("balance") == 0 )
            {
                return ePlayerCardsDataProperty.BALANCE;
            }
            else if( strVal.CompareTo("jumping") == 0 )
            {
                return ePlayerCardsDataProperty.JUMPING;
            }
            else if( strVal.CompareTo("speed") == 0 )
            {
                return ePlayerCardsDataProperty.SPEED;
            }
            else if( strVal.CompareTo("physical") == 0 )
            {
                return ePlayerCardsDataProperty.PHYSICAL;
            }
            else if( strVal.CompareTo("endurance") == 0 )
            {
                return ePlayerCardsDataProperty.ENDURANCE;
            }
            else if( strVal.CompareTo("strong") == 0 )
            {
                return ePlayerCardsDataProperty.STRONG;
            }
            else if( strVal.CompareTo("organizational_power") == 0 )
            {
                // The last four names return eCardsComplexPropert members instead of
                // ePlayerCardsDataProperty, boxed in the same Enum result.
                return eCardsComplexPropert.E_CARDS_CPT_ORGANIZATION;
            }
            else if( strVal.CompareTo("attack_power") == 0 )
            {
                return eCardsComplexPropert.E_CARDS_CPT_ATTACK;
            }
            else if( strVal.CompareTo("defense_power") == 0 )
            {
                return eCardsComplexPropert.E_CARDS_CPT_DEFEND;
            }   
            else if( strVal.CompareTo("guard_power") == 0 )
            {
                return eCardsComplexPropert.E_CARDS_CPT_GOAL;
            }              
        }
        return null;
    }
}
