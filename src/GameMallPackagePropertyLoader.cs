/*
 * Loads the card pack mall table into m_dicProperty, keyed by each record's MALL_PACKAGE_SERID
 * field. Any wrong field count, missing record or unopenable file makes the load return false.
 */
using UnityEngine;

/// <summary>
/// 卡包商城配置数据
/// </summary>
public class GameMallPackagePropertyLoader : PropertyLoader<Property>
{
    public override bool LoadProperty(string strPath)
    {
        if (!LoadPropertyPre()) return false;
        TableFile tableFile = new TableFile();

        if (tableFile.OpenFile(strPath))
        {
            for (uint i = 0; i != tableFile.g_nCol; ++i)
            {
                // The field count must equal eMallPackageDataProperty.MAX exactly, or the whole
                // table is rejected.
                if (tableFile.g_nRow != (uint)eMallPackageDataProperty.MAX)
                {
                    NGUIDebug.Log(strPath + "数据项配置错误，列数不等于" + eMallPackageDataProperty.MAX.ToString());
                    return false;
                }

                Property property = new Property();
                property.Init((uint)eMallPackageDataProperty.MAX );

                string[] strValue = null;
                if (tableFile.Data.TryGetValue(i, out strValue))
                {
                    for (uint k = 0; k != tableFile.g_nRow; ++k)
                    {
                        // Fields are copied by position. A shorter record array throws
                        // IndexOutOfRangeException.
                        property.SetProperty((uint)k, strValue[k]);
                    }
                }
                else
                {
                    NGUIDebug.Log(strPath + (i + 1).ToString() + "数据项解析错误！");
                    return false;
                }

                // Dictionary.Add throws on a duplicate MALL_PACKAGE_SERID. Records added before
                // that remain.
                m_dicProperty.Add(property.ToInt((uint)eMallPackageDataProperty.MALL_PACKAGE_SERID), property);
            }

            tableFile.CloseFile();
            return true;
        }

        return false;
    }
} 
