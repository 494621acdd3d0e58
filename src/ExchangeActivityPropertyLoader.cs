/*
 * Loads the exchange activity table into m_dicProperty, keyed by each record's
 * ExchangeActivity_INDEX field. The load returns false on an unopenable file, a wrong field count
 * or a missing record.
 */
using UnityEngine;

/// <summary>
/// 合成数据表
/// </summary>
public class ExchangeActivityPropertyLoader : PropertyLoader<Property>
{
    public override bool LoadProperty(string strPath)
    {
        if (!LoadPropertyPre()) return false;
        TableFile tableFile = new TableFile();

        if (tableFile.OpenFile(strPath))
        {
            for (uint i = 0; i != tableFile.g_nCol; ++i)
            {
                // The field count must be exactly eExchangeActivityDataProperty.MAX. A table with
                // zero records skips this and returns true empty.
                if (tableFile.g_nRow != (uint)eExchangeActivityDataProperty.MAX)
                {
                    NGUIDebug.Log(strPath + "数据项配置错误，列数不等于" + eExchangeActivityDataProperty.MAX.ToString());
                    return false;
                }

                Property property = new Property();
                property.Init((uint)eExchangeActivityDataProperty.MAX);

                string[] strValue = null;
                if (tableFile.Data.TryGetValue(i, out strValue))
                {
                    for (uint k = 0; k != tableFile.g_nRow; ++k)
                    {
                        // Fields are copied by position. A short record array throws
                        // IndexOutOfRangeException.
                        property.SetProperty((uint)k, strValue[k]);
                    }
                }
                else
                {
                    NGUIDebug.Log(strPath + (i + 1).ToString() + "数据项解析错误！");
                    return false;
                }

                // Dictionary.Add throws on a duplicate ExchangeActivity_INDEX. Records added
                // before a failure stay.
                m_dicProperty.Add(property.ToInt((uint)eExchangeActivityDataProperty.ExchangeActivity_INDEX), property);
            }

            tableFile.CloseFile();
            return true;
        }

        return false;
    }
} 
