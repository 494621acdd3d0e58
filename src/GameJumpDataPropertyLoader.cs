/*
 * Loads the game jump table into m_dicProperty, keyed by each record's INDEX_ID. Each record must
 * carry exactly eJumpDataProperty.MAX fields, and any layout or parse error returns false.
 */
using UnityEngine;

public class GameJumpDataPropertyLoader : PropertyLoader<Property>
{
    public override bool LoadProperty(string strPath)
    {
        if (!LoadPropertyPre()) return false;
        TableFile tableFile = new TableFile();

        if (tableFile.OpenFile(strPath))
        {
            for (uint i = 0; i != tableFile.g_nCol; ++i)
            {
                // A zero-record table never runs this check and loads as an empty success.
                if (tableFile.g_nRow != (uint)eJumpDataProperty.MAX)
                {
                    NGUIDebug.Log(strPath + "数据项配置错误，列数不等于" + eJumpDataProperty.MAX.ToString());
                    return false;
                }

                Property property = new Property();
                property.Init((uint)eJumpDataProperty.MAX);

                string[] strValue = null;
                if (tableFile.Data.TryGetValue(i, out strValue))
                {
                    for (uint k = 0; k != tableFile.g_nRow; ++k)
                    {
                        // Field k goes to slot k. A short record array throws instead of returning
                        // false.
                        property.SetProperty((uint)k, strValue[k]);
                    }
                }
                else
                {
                    NGUIDebug.Log(strPath + (i + 1).ToString() + "数据项解析错误！");
                    return false;
                }

                // Add throws on a repeated INDEX_ID.
                m_dicProperty.Add(property.ToInt((uint)eJumpDataProperty.INDEX_ID), property);
            }

            tableFile.CloseFile();
            return true;
        }

        return false;
    }
}
