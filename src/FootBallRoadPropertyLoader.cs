/*
 * Loads football road events keyed by INDEX_ID and answers two queries over them.
 * GetNearVsTeamProperty scans from a given event id for the first event whose ROUND_VS_TEAM field
 * splits into more than one '&' entry, counting the events passed. GetRoundAllNum counts events in
 * a given root and round. Both walk m_dicProperty in its enumeration order, so their results
 * depend on that order.
 */
using UnityEngine;
using System.Collections.Generic;

public class FootBallRoadPropertyLoader : PropertyLoader<Property>
{
    public override bool LoadProperty(string strPath)
    {
        if (!LoadPropertyPre()) return false;
        TableFile tableFile = new TableFile();

        if (tableFile.OpenFile(strPath))
        {
            for (uint i = 0; i != tableFile.g_nCol; ++i)
            {
                // A table-wide field count other than MAX fails the whole load. The logged row
                // number is i + 2.
                if (tableFile.g_nRow != (uint)eFootballRoadEventDataProperty.MAX)
                {
                    NGUIDebug.Log(strPath +" "+(i+2).ToString()+ "行数据项配置错误，列数不等于" + eFootballRoadEventDataProperty.MAX.ToString());
                    return false;
                }

                Property property = new Property();
                property.Init((uint)eFootballRoadEventDataProperty.MAX);

                string[] strValue = null;
                if (tableFile.Data.TryGetValue(i, out strValue))
                {
                    // Unlike a field-count mismatch, a record with too few values is logged and
                    // skipped, and the load continues.
                    if (strValue.Length < tableFile.g_nRow)
                    {
                        NGUIDebug.Log(strPath + " " + (i + 2).ToString() + "行数据项配置错误，提取列数小于" + tableFile.g_nRow.ToString());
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
                m_dicProperty.Add(property.ToInt((uint)eFootballRoadEventDataProperty.INDEX_ID), property);
            }

            tableFile.CloseFile();
            return true;
        }

        return false;
    }

    /// <summary>
    /// nNum is reset to 0 only when the dictionary has entries; otherwise it is left as passed and
    /// null is returned.
    /// </summary>
    public Property GetNearVsTeamProperty(int nEventId, ref int nNum)
    {
        if (m_dicProperty != null && m_dicProperty.Count > 0)
        {
            nNum = 0;
            foreach (KeyValuePair<int, Property> kvp in m_dicProperty)
            {
                // Keys below nEventId are ignored. Each key above it adds one to nNum. For
                // example, with start 5 and keys 5, 6, 7 where only 7 qualifies, nNum ends at 2.
                if (kvp.Key >= nEventId)
                {
                    if (kvp.Key == nEventId)
                        nNum = 0;
                    else
                        nNum++;
                    string[] str = kvp.Value.ToMultiString((uint)eFootballRoadEventDataProperty.ROUND_VS_TEAM, "&");
                    // Returns the first event whose ROUND_VS_TEAM yields at least two entries.
                    // Returns null if none does.
                    if (str != null && str.Length > 1)
                    {
                        return kvp.Value;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Counts events whose ROOT_ID equals nRootId and ROUND_ID equals nRoundId.
    /// </summary>
    public int GetRoundAllNum(int nRootId, int nRoundId)
    {
        int n = 0;
        foreach (KeyValuePair<int, Property> kvp in m_dicProperty)
        {
            int nRound = kvp.Value.ToInt((uint)eFootballRoadEventDataProperty.ROOT_ID);
            int nPos = kvp.Value.ToInt((uint)eFootballRoadEventDataProperty.ROUND_ID);

            if (nRound == nRootId && nPos == nRoundId)
            {
                n++;
            }
            // Stops at the first event with a larger ROOT_ID. Matches enumerated after it are not
            // counted, so the count assumes root ids come in ascending order.
            if (nRound > nRootId)
            {
                break;
            }
        }
        return n;
    }
}
