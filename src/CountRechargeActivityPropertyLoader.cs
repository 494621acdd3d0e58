/*
 * Loads the recharge-count activity table into m_dicProperty, keyed by each record's
 * CountRechargeActivity_INDEX field. A wrong field count, a missing record or an unopenable file
 * returns false.
 */
using UnityEngine;

/// <summary>
/// 充值活动数据
/// </summary>
public class CountRechargeActivityPropertyLoader : PropertyLoader<Property>
{
    public override bool LoadProperty(string strPath)
    {
        if (!LoadPropertyPre()) return false;
        TableFile tableFile = new TableFile();

        if (tableFile.OpenFile(strPath))
        {
            for (uint i = 0; i != tableFile.g_nCol; ++i)
            {
                // The field count must match eCountRechargeActivityDataProperty.MAX exactly. A
                // zero-record table skips this and succeeds empty.
                if (tableFile.g_nRow != (uint)eCountRechargeActivityDataProperty.MAX)
                {
                    NGUIDebug.Log(strPath + "数据项配置错误，列数不等于" + eCountRechargeActivityDataProperty.MAX.ToString());
                    return false;
                }

                Property property = new Property();
                property.Init((uint)eCountRechargeActivityDataProperty.MAX);

                string[] strValue = null;
                if (tableFile.Data.TryGetValue(i, out strValue))
                {
                    for (uint k = 0; k != tableFile.g_nRow; ++k)
                    {
                        // Field k fills slot k. A record with fewer than g_nRow values throws
                        // IndexOutOfRangeException.
                        property.SetProperty((uint)k, strValue[k]);
                    }
                }
                else
                {
                    NGUIDebug.Log(strPath + (i + 1).ToString() + "数据项解析错误！");
                    return false;
                }

                // Add throws on a duplicate CountRechargeActivity_INDEX.
                m_dicProperty.Add(property.ToInt((uint)eCountRechargeActivityDataProperty.CountRechargeActivity_INDEX), property);
            }

            tableFile.CloseFile();
            return true;
        }

        return false;
    }
} 
