/*
 * Holds a single-record table whose only field lists "level:exp" pairs joined by "&", and converts
 * between level and exp with it. LoadProperty stores that record under key 1. GetMinExp reads it
 * back through base.GetProperty. GetMinLevel reads it through
 * DataManager.GetSingel().itfRoleExpDataPropertyLoader and caps its answer with the main player's
 * data.
 */
using System;

public class RoleExpDataPropertyLoader : PropertyLoader<Property>
{
    public RoleExpDataPropertyLoader()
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
                if (tableFile.g_nRow != 1u)
                {
                    NGUIDebug.Log(strPath + "数据项配置错误，列数不等于" + eRoleExpDataProperty.MAX);
                    return false;
                }
                Property property = new Property();
                property.Init(1u);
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
                // Every record is stored under key 1, so only a one-record table fits this loader.
                this.m_dicProperty.Add(1, property);
            }
            tableFile.CloseFile();
            return true;
        }
        return false;
    }

    // 获取等级的最小经验
    public int GetMinExp(int nLevel)
    {
        // 小于默认等级
        if (nLevel <= 1)
        {
            return 0;
        }

        Property property = base.GetProperty(1);

        if (property != null)
        {
            string[] array = property.ToMultiString(0u, "&");

            if (array != null)
            {
                int num = 0;

                // Entry nLevel - 2 holds the exp for nLevel, and levels past the list use the last
                // entry. With "1:100&2:250&3:500", level 3 reads index 1 and returns 250, and
                // level 10 reads index 2 and returns 500.
                if (nLevel - 1 <= array.Length)
                {
                    num = nLevel - 2;
                }
                else
                {
                    num = array.Length - 1;
                }
                string[] array2 = array[num].Split(new string[]
				{
					":"
				}, StringSplitOptions.None);
                // An entry that does not split into exactly two parts gives -1, as does a missing
                // record or list. A non-numeric exp part makes int.Parse throw.
                if (array2 != null && array2.Length == 2)
                {
                    return int.Parse(array2[1]);
                }
            }
        }
        return -1;
    }

    // 获取经验对应的等级
    public int GetMinLevel(int nExp)
    {
        if (nExp <= 0)
        {
            return 1;
        }
        int result = 0;
        Property property = DataManager.GetSingel().itfRoleExpDataPropertyLoader.GetProperty(1);
        if (property != null)
        {
            string[] array = property.ToMultiString(0u, "&");
            if (array != null)
            {
                string[] array2 = array;
                for (int i = 0; i < array2.Length; i++)
                {
                    string text = array2[i];
                    string[] array3 = text.Split(new string[]
					{
						":"
					}, StringSplitOptions.None);
                    if (array3 != null)
                    {
                        // Entries are scanned in order, so their exp values must rise. With
                        // "1:100&2:250", exp 100 gives level 2, exp 50 gives 1 and exp 180 gives
                        // 2. Exp 300 matches nothing, so it leaves 0, which becomes the count plus
                        // one, 3. This matches GetMinExp(2) = 100.
                        if (nExp == int.Parse(array3[1]))
                        {
                            result = int.Parse(array3[0]);
                            result++;
                            break;
                        }
                        if (nExp < int.Parse(array3[1]))
                        {
                            result = int.Parse(array3[0]);
                            break;
                        }
                    }
                }
                if (result == 0)
                {
                    result = array.Length + 1;
                }
                // The result is capped at field 4 of the main player's base property, so a main
                // player must exist here. A missing record or list returns 0 instead.
                int num = Global.GetMainPlayer().itfBaseProperty.ToInt(4u);
                if (result > num)
                {
                    result = num;
                }
            }
        }
        return result;
    }
}
