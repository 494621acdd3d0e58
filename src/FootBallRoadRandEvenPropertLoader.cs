/*
 * Loads football road random events into m_dicProperty, keyed by each record's INDEX_ID. A wrong
 * table-wide field count or a missing record aborts with false, while individual short records are
 * skipped.
 */
using UnityEngine;

public class FootBallRoadRandEvenPropertLoader : PropertyLoader<Property>
{
    public override bool LoadProperty(string strPath)
    {
        if (!LoadPropertyPre()) return false;
        TableFile tableFile = new TableFile();

        if (tableFile.OpenFile(strPath))
        {
            for (uint i = 0; i != tableFile.g_nCol; ++i)
            {
                // The field count must equal eFootBallRoadRandEventDataPropert.MAX. On a mismatch
                // it logs i + 2 with the message and returns false.
                if (tableFile.g_nRow != (uint)eFootBallRoadRandEventDataPropert.MAX)
                {
                    NGUIDebug.Log(strPath + " " + (i + 2).ToString() + "行数据项配置错误，列数不等于" + eFootBallRoadRandEventDataPropert.MAX.ToString());
                    return false;
                }

                Property property = new Property();
                property.Init((uint)eFootBallRoadRandEventDataPropert.MAX);

                string[] strValue = null;
                if (tableFile.Data.TryGetValue(i, out strValue))
                {
                    // A record array shorter than the field count is logged and skipped. It is
                    // neither stored nor fatal, which keeps the copy loop below within bounds.
                    if (strValue.Length < tableFile.g_nRow)
                    {
                        NGUIDebug.Log(strPath + " " + (i + 2).ToString() + "行数据项配置错误，提取列数小于"+tableFile.g_nRow.ToString());
                        continue;
                    }
                    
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

                // Add throws on a duplicate INDEX_ID.
                m_dicProperty.Add(property.ToInt((uint)eFootBallRoadRandEventDataPropert.INDEX_ID), property);
            }

            tableFile.CloseFile();
            return true;
        }

        return false;
    }
 }
