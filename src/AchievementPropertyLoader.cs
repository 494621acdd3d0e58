/*
 * Loads the achievement table into m_dicProperty, one Property per record keyed by its INDEX_ID
 * field. A false result from LoadPropertyPre, an unopenable file, a wrong field count or a missing
 * record makes it return false.
 */
using UnityEngine;

/// <summary>
/// 成就数据加载
/// </summary>
public class AchievementPropertyLoader : PropertyLoader<Property>
{
    public override bool LoadProperty(string strPath)
    {
        if (!LoadPropertyPre()) return false;
        TableFile tableFile = new TableFile();

        if (tableFile.OpenFile(strPath))
        {
            for (uint i = 0; i != tableFile.g_nCol; ++i)
            {
                // g_nRow serves as the field count of every record and g_nCol as the record count.
                // A file with zero records skips this check and returns true with nothing loaded.
                if (tableFile.g_nRow != (uint)eAchievementDataProperty.MAX)
                {
                    NGUIDebug.Log(strPath + "数据项配置错误，列数不等于" + eAchievementDataProperty.MAX.ToString());
                    return false;
                }

                Property property = new Property();
                property.Init((uint)eAchievementDataProperty.MAX);

                string[] strValue = null;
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

                // Dictionary.Add throws on a repeated INDEX_ID. Records stored before a failing
                // one stay in the dictionary.
                m_dicProperty.Add(property.ToInt((uint)eAchievementDataProperty.INDEX_ID), property);
            }

            tableFile.CloseFile();
            return true;
        }

        return false;
    }
} 
