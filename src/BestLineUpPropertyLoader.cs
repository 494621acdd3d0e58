/*
 * Loads the best line-up activity table into m_dicProperty, keyed by each record's
 * BestLineUpActivity_INDEX field. A wrong field count or a missing record aborts the load with
 * false.
 */
using UnityEngine;

/// <summary>
/// 最强阵容数据
/// </summary>
public class BestLineUpPropertyLoader : PropertyLoader<Property>
{
    public override bool LoadProperty(string strPath)
    {
        if (!LoadPropertyPre()) return false;
        TableFile tableFile = new TableFile();

        if (tableFile.OpenFile(strPath))
        {
            for (uint i = 0; i != tableFile.g_nCol; ++i)
            {
                // The field count is checked against MAX on every record, but it is one table-wide
                // value. In effect the check passes or fails on the first record.
                if (tableFile.g_nRow != (uint)eBestLineUpActivityDataProperty.MAX)
                {
                    NGUIDebug.Log(strPath + "数据项配置错误，列数不等于" + eBestLineUpActivityDataProperty.MAX.ToString());
                    return false;
                }

                Property property = new Property();
                property.Init((uint)eBestLineUpActivityDataProperty.MAX);

                string[] strValue = null;
                // A record index with no data array is reported as parse error i + 1 and stops the
                // load.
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

                // Dictionary.Add throws if BestLineUpActivity_INDEX repeats, for example on a
                // second load into the same loader.
                m_dicProperty.Add(property.ToInt((uint)eBestLineUpActivityDataProperty.BestLineUpActivity_INDEX), property);
            }

            tableFile.CloseFile();
            return true;
        }

        return false;
    }
} 
