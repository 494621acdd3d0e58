/*
 * Loads the chest mall table into m_dicProperty, keyed by each record's MALL_CHEST_SERID. Every
 * record must have exactly eMallChestDataProperty.MAX fields, and any layout or parse error
 * returns false.
 */
using UnityEngine;

public class GameMallChestPropertyLoader : PropertyLoader<Property>
{
    public override bool LoadProperty(string strPath)
    {
        if (!LoadPropertyPre()) return false;
        TableFile tableFile = new TableFile();

        if (tableFile.OpenFile(strPath))
        {
            for (uint i = 0; i != tableFile.g_nCol; ++i)
            {
                // The check uses the table-wide field count, so it passes or fails identically for
                // every record.
                if (tableFile.g_nRow != (uint)eMallChestDataProperty.MAX)
                {
                    NGUIDebug.Log(strPath + "数据项配置错误，列数不等于" + eMallChestDataProperty.MAX.ToString());
                    return false;
                }

                Property property = new Property();
                property.Init((uint)eMallChestDataProperty.MAX);

                string[] strValue = null;
                if (tableFile.Data.TryGetValue(i, out strValue))
                {
                    for (uint k = 0; k != tableFile.g_nRow; ++k)
                    {
                        // Field k fills slot k. A short record array throws.
                        property.SetProperty((uint)k, strValue[k]);
                    }
                }
                else
                {
                    NGUIDebug.Log(strPath + (i + 1).ToString() + "数据项解析错误！");
                    return false;
                }

                // Add throws on a duplicate MALL_CHEST_SERID.
                m_dicProperty.Add(property.ToInt((uint)eMallChestDataProperty.MALL_CHEST_SERID), property);
            }

            tableFile.CloseFile();
            return true;
        }

        return false;
    }
} 
