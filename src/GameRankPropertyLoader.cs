/// <summary>
/// Loads a rank table. Once the base pre-load check passes and the file opens, each of the g_nCol
/// records is copied field by field into a four-field Property. That Property is stored in
/// m_dicProperty under the int value of field 0.
/// </summary>
public class GameRankPropertyLoader : PropertyLoader<Property>
{
    public GameRankPropertyLoader()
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
                // The field count is checked per record, so an empty table skips this test and
                // returns true. A count other than 4 stops the load with false, and records
                // already added stay in m_dicProperty.
                if (tableFile.g_nRow != 4u)
                {
                    NGUIDebug.Log(strPath + "数据项配置错误，列数不等于" + eRankDataProperty.MAX);
                    return false;
                }
                Property property = new Property();
                property.Init(4u);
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
