/*
 * Loads this activity gifts table using the eTourMatchDataProperty field layout. Each record
 * becomes a Property keyed by its TOUR_INDEX_ID field in m_dicProperty, and any layout or parse
 * failure returns false.
 */
using UnityEngine;

/// <summary>
/// 活动奖励数据
/// </summary>
public class ActivityGiftsPropertcyLoader : PropertyLoader<Property>
{
    public override bool LoadProperty(string strPath)
    {
        if (!LoadPropertyPre()) return false;
        TableFile tableFile = new TableFile();

        if (tableFile.OpenFile(strPath))
        {
            for (uint i = 0; i != tableFile.g_nCol; ++i)
            {
                // The field count g_nRow must equal eTourMatchDataProperty.MAX. Otherwise the load
                // stops at the first record and returns false.
                if (tableFile.g_nRow != (uint)eTourMatchDataProperty.MAX)
                {
                    NGUIDebug.Log(strPath + "数据项配置错误，列数不等于" + eTourMatchDataProperty.MAX.ToString());
                    return false;
                }

                Property property = new Property();
                property.Init((uint)eTourMatchDataProperty.MAX);

                string[] strValue = null;
                if (tableFile.Data.TryGetValue(i, out strValue))
                {
                    for (uint k = 0; k != tableFile.g_nRow; ++k)
                    {
                        // Fields are copied in table order into slots 0 to g_nRow - 1. A shorter
                        // record array throws instead of returning false.
                        property.SetProperty((uint)k, strValue[k]);
                    }
                }
                else
                {
                    NGUIDebug.Log(strPath + (i + 1).ToString() + "数据项解析错误！");
                    return false;
                }

                // Dictionary.Add throws on a duplicate TOUR_INDEX_ID. Records stored before that
                // stay in the dictionary.
                m_dicProperty.Add(property.ToInt((uint)eTourMatchDataProperty.TOUR_INDEX_ID), property);
            }

            tableFile.CloseFile();
            return true;
        }

        return false;
    }
} 
