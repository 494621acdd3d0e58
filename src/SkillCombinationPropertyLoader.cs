/*
 * Loads six-field skill-combination records keyed by field 0, and builds the list of combinations
 * one player card carries. GetListAddation reads combination ids from field 12 of the card's data
 * and looks each up through DataManager.GetSingel().itfSkillCombinationPropertyLoader. It then
 * fills a tagSkillComb from fields 2 to 5 of the record it finds.
 */
using System.Collections.Generic;

public class SkillCombinationPropertyLoader : PropertyLoader<Property>
{
    public SkillCombinationPropertyLoader()
    {
    }

    public override bool LoadProperty(string strPath)
    {
        if (!base.LoadPropertyPre())
        {
            return false;
        }
        TableFile tableFile = new TableFile();
        if (tableFile.OpenFile(strPath))
        {
            for (uint i = 0u; i < tableFile.g_nCol; i += 1u)
            {
                // Checked per record. An empty table returns true, and a count other than 6
                // returns false.
                if (tableFile.g_nRow != 6u)
                {
                    NGUIDebug.Log(strPath + "数据项配置错误，列数不等于" + eSkillCombinationDataProperty.MAX);
                    return false;
                }
                Property property = new Property();
                property.Init(6u);
                string[] array;
                if (tableFile.Data.TryGetValue(i, out array))
                {
                    for (uint j = 0u; j < tableFile.g_nRow; j += 1u)
                    {
                        property.SetProperty<string>(j, array[j]);
                    }
                }
                else
                {
                    NGUIDebug.Log(strPath + (i + 1u) + "数据项解析错误！");
                    return false;
                }
                this.m_dicProperty.Add(property.ToInt(0u), property);
            }
            tableFile.CloseFile();
            return true;
        }
        return false;
    }

    // 获取组合技能列表
    public void GetListAddation(PlayerCards cards, ref List<tagSkillComb> listAddition)
    {
        if (Global.GetMainPlayer() == null || cards == null)
        {
            return;
        }
        string[] array = cards.itfDataProperty.ToMultiString(12u, "&");
        if (array != null)
        {
            // The caller's list is replaced only when field 12 yields an array. A missing main
            // player or card returns earlier and leaves the list as passed in.
            listAddition = new List<tagSkillComb>();
            for (int i = 0; i != array.Length; i++)
            {
                tagSkillComb item = new tagSkillComb();
                if (item == null)
                {
                    return;
                }
                // Ids are parsed with int.Parse, so a non-numeric entry throws. An id with no
                // record is skipped.
                Property property = DataManager.GetSingel().itfSkillCombinationPropertyLoader.GetProperty(int.Parse(array[i]));

                if (property != null)
                {
                    int num = property.ToInt(2u);
                    item.eType = (eSkillCombType)((byte)num);
                    // Type 1 keeps the partner ids from field 3 but drops the card's own id,
                    // compared as text with field 0 of the card: for "5&8" on card 5, only 8 is
                    // kept. Type 4 keeps every id, and other types leave listPlayerId unset.
                    if (num == 1)
                    {
                        string[] array2 = property.ToMultiString(3u, "&");
                        if (array2 != null)
                        {
                            item.listPlayerId = new List<int>();
                            for (int j = 0; j != array2.Length; j++)
                            {
                                if (cards.itfDataProperty.ToString(0u) != array2[j])
                                {
                                    item.listPlayerId.Add(StringKit.toInt(array2[j]));
                                }
                            }
                        }
                    }
                    else
                    {
                        if (num == 4)
                        {
                            string[] array3 = property.ToMultiString(3u, "&");
                            item.listPlayerId = new List<int>();
                            for (int k = 0; k < array3.Length; k++)
                            {
                                item.listPlayerId.Add(StringKit.toInt(array3[k]));
                            }
                        }
                    }
                    string[] array4 = property.ToMultiString(4u, "&");
                    // Field 4 must split into exactly two parts, the addition type and the
                    // percent. Otherwise the method returns at once, and listAddition keeps the
                    // entries added so far.
                    if (array4 == null || array4.Length != 2)
                    {
                        return;
                    }
                    item.btAdditionType = StringKit.toByte(array4[0]);
                    item.fAdditionPercent = StringKit.toFloat(array4[1]);
                    item.strOtherId = property.ToString(5u);
                    listAddition.Add(item);
                }
            }
            // A list with no accepted combinations is turned back into null, so callers see null
            // rather than an empty list.
            if (listAddition.Count == 0)
            {
                listAddition = null;
            }
        }
    }
}
