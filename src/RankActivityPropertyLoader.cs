/// <summary>
/// Loads two-field rank-activity records into m_dicProperty, keyed by the int in field 0. This
/// happens after the base pre-load check and a successful file open, and each field is copied in
/// order into a new Property.
/// </summary>
public class RankActivityPropertyLoader : PropertyLoader<Property>
{
    public RankActivityPropertyLoader()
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
                // Checked per record, so an empty table returns true unchecked. A count other than
                // 2 returns false, and records already stored are kept.
                if (tableFile.g_nRow != 2u)
                {
                    NGUIDebug.Log(strPath + "数据项配置错误，列数不等于" + eRankActivityDataProperty.MAX);
                    return false;
                }
                Property property = new Property();
                property.Init(2u);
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
}
