/*
 * Reads the activity award bag table into m_dicProperty. Each record becomes a Property sized to
 * eActivityAwardBagDataProperty.MAX and is keyed by its ACTIVITY_BAG_INDEX field; any layout or
 * parse error returns false.
 */
using UnityEngine;

/// <summary>
/// 活动奖励数据
/// </summary>
public class ActivityAwardBagPropertyLoader : PropertyLoader<Property>
{
    public override bool LoadProperty(string strPath)
    {
        if (!LoadPropertyPre()) return false;
        TableFile tableFile = new TableFile();

        if (tableFile.OpenFile(strPath))
        {
            for (uint i = 0; i != tableFile.g_nCol; ++i)
            {
                // g_nRow is treated as the number of fields per record and must equal MAX exactly.
                // One extra or missing field column rejects the whole file.
                if (tableFile.g_nRow != (uint)eActivityAwardBagDataProperty.MAX)
                {
                    NGUIDebug.Log(strPath + "数据项配置错误，列数不等于" + eActivityAwardBagDataProperty.MAX.ToString());
                    return false;
                }

                Property property = new Property();
                property.Init((uint)eActivityAwardBagDataProperty.MAX);

                string[] strValue = null;
                // Records are fetched by their 0-based index i. The log reports i + 1 appended
                // directly to the path.
                if (tableFile.Data.TryGetValue(i, out strValue))
                {
                    for (uint k = 0; k != tableFile.g_nRow; ++k)
                    {
                        property.SetProperty((uint)k, strValue[k]);
                    }
                }
                else
                {
                    NGUIDebug.Log(strPath + (i + 1).ToString() + "数据项解析错误！");
                    return false;
                }

                // Add throws if two records share an ACTIVITY_BAG_INDEX value. Records already
                // stored stay in place when a later record fails.
                m_dicProperty.Add(property.ToInt((uint)eActivityAwardBagDataProperty.ACTIVITY_BAG_INDEX), property);
            }

            tableFile.CloseFile();
            return true;
        }

        return false;
    }
} 
