/*
 * Loads card experience data keyed by card type, then answers experience thresholds. GetMinExp
 * picks the record for a card type, takes the star-level field as '&'-separated "x:value" entries,
 * and returns the value for the given level. It returns 0 for level 1 or below and -1 when data is
 * missing.
 */
using UnityEngine;



public class CardsExpDataPropertyLoader : PropertyLoader<Property>
{
     public override bool LoadProperty(string strPath)
    {
        if (!LoadPropertyPre()) return false;
        TableFile tableFile = new TableFile();

        if (tableFile.OpenFile(strPath))
        {
            for (uint i = 0; i != tableFile.g_nCol; ++i)
            {
                // Each record must have exactly eCardsExpDataProperty.MAX fields.
                if (tableFile.g_nRow != (uint)eCardsExpDataProperty.MAX)
                {
                    NGUIDebug.Log(strPath + "数据项配置错误，列数不等于" + eCardsExpDataProperty.MAX.ToString());
                    return false;
                }

                Property property = new Property();
                property.Init((uint)eCardsExpDataProperty.MAX);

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

                // One record per card type; Add throws if a CARDSTYPE value repeats.
                m_dicProperty.Add(property.ToInt((uint)eCardsExpDataProperty.CARDSTYPE), property);
            }

            tableFile.CloseFile();
            return true;
        }

        return false;
    }

     /// <summary>
     /// nStarLevel is used directly as the field index into the card type's record.
     /// </summary>
     public int GetMinExp(eCardsType cardsType, int nLevel, int nStarLevel)
     {
         // Level 1 or below needs no experience, so the table is not consulted.
         if (nLevel <= 1)
         {
             return 0;
         }

         Property p = GetProperty((byte)cardsType);
         if (p != null)
         {
             string[] strInfo = p.ToMultiString((uint)nStarLevel, "&");
             if (strInfo != null)
             {
                 int nIndex = 0;
                 // Level L maps to entry L - 2, clamped to the last entry. With 5 entries, level 3
                 // reads index 1, level 6 reads index 4, and level 7 also reads index 4.
                 if (nLevel-1<= strInfo.Length)
                 {
                     nIndex = nLevel - 2;
                 }
                 else
                 {
                     nIndex = strInfo.Length - 1;
                 }

                 // The entry must split on ':' into exactly two parts. The second part is parsed
                 // as an int, and int.Parse throws if it is not numeric.
                 string[] str1 = strInfo[nIndex].Split(':');
                 if (str1 != null && str1.Length == 2)
                 {
                     return int.Parse(str1[1]);
                 }
             }
         }

         return -1;
     }
}
