/*
 * Loads the equipment table into m_dicProperty, keyed by each record's INDEX_ID. Every record gets
 * a Property of eEquipCardsDataProperty.MAX fields, and any layout or parse failure returns false.
 */
using UnityEngine;

/// <summary>
/// 装备数据加载
/// </summary>
public class EquipCardsPropertyLoader : PropertyLoader<Property>
{
    public override bool LoadProperty(string strPath)
    {
        if (!LoadPropertyPre()) return false;
        TableFile tableFile = new TableFile();

        if (tableFile.OpenFile(strPath))
        {
            for (uint i = 0; i != tableFile.g_nCol; ++i)
            {
                // g_nRow is the per-record field count and g_nCol the record count. A count other
                // than MAX rejects the file.
                if (tableFile.g_nRow != (uint)eEquipCardsDataProperty.MAX)
                {
                    NGUIDebug.Log(strPath + "数据项配置错误，列数不等于" + eEquipCardsDataProperty.MAX.ToString());
                    return false;
                }

                Property property = new Property();
                property.Init((uint)eEquipCardsDataProperty.MAX);

                string[] strValue = null;
                if (tableFile.Data.TryGetValue(i, out strValue))
                {
                    for (uint k = 0; k != tableFile.g_nRow; ++k)
                    {
                        // Field k goes to slot k. A record array shorter than g_nRow throws.
                        property.SetProperty((uint)k, strValue[k]);
                    }
                }
                else
                {
                    NGUIDebug.Log(strPath + (i + 1).ToString() + "数据项解析错误！");
                    return false;
                }

                // Add throws on a repeated INDEX_ID.
                m_dicProperty.Add(property.ToInt((uint)eEquipCardsDataProperty.INDEX_ID), property);
            }

            tableFile.CloseFile();
            return true;
        }

        return false;
    }
} 
