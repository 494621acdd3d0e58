/*
 * Loads the advance activity ranking table into m_dicProperty, keyed by the
 * AdvanceActivity_Index_AdvNUM field of each record. A bad field count or a missing record aborts
 * with false.
 */
using UnityEngine;

/// <summary>
/// 精英赛排行榜数据
/// </summary>
public class AdvanceActivityPropertyLoader : PropertyLoader<Property>
{
    public override bool LoadProperty(string strPath)
    {
        if (!LoadPropertyPre()) return false;
        TableFile tableFile = new TableFile();

        if (tableFile.OpenFile(strPath))
        {
            for (uint i = 0; i != tableFile.g_nCol; ++i)
            {
                // The table must have exactly MAX fields per record, yet the Property below is
                // sized one larger.
                if (tableFile.g_nRow != (uint)eAdvanceActivityDataProperty.MAX)
                {
                    NGUIDebug.Log(strPath + "数据项配置错误，列数不等于" + eAdvanceActivityDataProperty.MAX.ToString());
                    return false;
                }

                Property property = new Property();
                // Init reserves MAX + 1 slots, but the copy loop fills only the first MAX. The
                // last slot is never set from the file here.
                property.Init((uint)eAdvanceActivityDataProperty.MAX + 1);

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

                // Add throws if two records share the same AdvanceActivity_Index_AdvNUM value.
                m_dicProperty.Add(property.ToInt((uint)eAdvanceActivityDataProperty.AdvanceActivity_Index_AdvNUM), property);
            }

            tableFile.CloseFile();
            return true;
        }

        return false;
    }
} 
