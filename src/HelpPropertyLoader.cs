/// <summary>
/// Loads help entries into m_dicProperty after the base pre-load check, keyed by the int in field 0
/// of each record. Each record must have exactly three fields, which are copied in order into a
/// three-slot Property.
/// </summary>
public class HelpPropertyLoader : PropertyLoader<Property>
{
    public HelpPropertyLoader()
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
                if (tableFile.g_nRow != 3u)
                {
                    NGUIDebug.Log(strPath + "数据项配置错误，列数不等于" + eHelpDataProperty.MAX);
                    return false;
                }
                Property property = new Property();
                property.Init(3u);
                string[] array;
                // A record index with no data logs its 1-based number (i + 1) and fails the whole
                // load rather than being skipped.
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
