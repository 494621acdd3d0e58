/*
 * Loads the collect activity table into m_dicProperty, keyed by each record's
 * CollectActivity_INDEX field. Any wrong field count or missing record makes the load return
 * false.
 */
using UnityEngine;

/// <summary>
/// 收集活动数据
/// </summary>
public class CollectActivityPropertcyLoader : PropertyLoader<Property>
{
    public override bool LoadProperty(string strPath)
    {
        if (!LoadPropertyPre()) return false;
        TableFile tableFile = new TableFile();

        if (tableFile.OpenFile(strPath))
        {
            for (uint i = 0; i != tableFile.g_nCol; ++i)
            {
                // The table's field count must equal eCollectActivityDataProperty.MAX. A single
                // mismatch rejects the file on the first record.
                if (tableFile.g_nRow != (uint)eCollectActivityDataProperty.MAX)
                {
                    NGUIDebug.Log(strPath + "数据项配置错误，列数不等于" + eCollectActivityDataProperty.MAX.ToString());
                    return false;
                }

                Property property = new Property();
                property.Init((uint)eCollectActivityDataProperty.MAX);

                string[] strValue = null;
                if (tableFile.Data.TryGetValue(i, out strValue))
                {
                    for (uint k = 0; k != tableFile.g_nRow; ++k)
                    {
                        // Each field goes to the same-numbered Property slot. Short record arrays
                        // throw here.
                        property.SetProperty((uint)k, strValue[k]);
                    }
                }
                else
                {
                    NGUIDebug.Log(strPath + (i + 1).ToString() + "数据项解析错误！");
                    return false;
                }

                // Add throws on a repeated CollectActivity_INDEX. Records added before a failure
                // stay stored.
                m_dicProperty.Add(property.ToInt((uint)eCollectActivityDataProperty.CollectActivity_INDEX), property);
            }

            tableFile.CloseFile();
            return true;
        }

        return false;
    }
} 
