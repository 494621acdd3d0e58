/*
 * Loads the player card advancement table keyed by its LAYER field, and overrides lookup to clamp
 * large ids. The clamp returns the last layer when a layer beyond the table is asked for.
 */
using UnityEngine;

public class AdvancedPropertyLoader : PropertyLoader<Property>
{
    public override bool LoadProperty(string strPath)
    {
        if (!LoadPropertyPre()) return false;
        TableFile tableFile = new TableFile();

        if (tableFile.OpenFile(strPath))
        {
            for (uint i = 0; i != tableFile.g_nCol; ++i)
            {
                // Each record must carry exactly ePlayerCardsAdvancedDataProperty.MAX fields, or
                // the load fails with false.
                if (tableFile.g_nRow != (uint)ePlayerCardsAdvancedDataProperty.MAX)
                {
                    NGUIDebug.Log(strPath + "数据项配置错误，列数不等于" + ePlayerCardsAdvancedDataProperty.MAX.ToString());
                    return false;
                }

                Property property = new Property();
                property.Init((uint)ePlayerCardsAdvancedDataProperty.MAX);

                string[] strValue = null;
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

                // Layers are keyed by value, so the clamp in GetProperty only lands on a stored
                // entry if the keys run 1 to Count.
                m_dicProperty.Add(property.ToInt((uint)ePlayerCardsAdvancedDataProperty.LAYER), property);
            }

            tableFile.CloseFile();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns null when the table is empty or the key is absent.
    /// </summary>
    public override Property GetProperty(int nId)
    {
        if (m_dicProperty.Count > 0)
        {
            // An id above the entry count is lowered to Count. With 10 layers, a request for 15
            // looks up key 10. Ids of zero or below pass through unchanged.
            if (m_dicProperty.Count < nId)
                nId = m_dicProperty.Count;
            Property property = null;
            m_dicProperty.TryGetValue((int)nId, out property);
            return property;
        }
        return null;
    }
}
