/*
 * Holds the language text table and substitutes its entries into labels. LoadProperty fills
 * m_dicProperty with three-field records keyed by field 0, and both GetString overloads return
 * field 1 as the text, so they need a completed load. AdaptationLabelLanguage finds each @{id}@
 * marker in a label and replaces it in place through the numeric lookup.
 */
using System;

public class LanguagePacksPropertLoader : PropertyLoader<Property>
{
    public LanguagePacksPropertLoader()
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
                    NGUIDebug.Log(string.Concat(new string[]
                    {
                        strPath,
                        " ",
                        (i + 2u).ToString(),
                        "行数据项配置错误，列数不等于",
                        eLanguagePacksDataProperty.MAX.ToString()
                    }));
                    return false;
                }
                Property property = new Property();
                property.Init(3u);
                string[] array;
                if (tableFile.Data.TryGetValue(i, out array))
                {
                    // A record shorter than the three expected fields is logged with its row
                    // number (i + 2) and skipped without being added, and loading continues. Only
                    // a missing record index fails the whole load.
                    if (array.Length < tableFile.g_nRow)
                    {
                        NGUIDebug.Log(string.Concat(new string[]
                        {
                            strPath,
                            " ",
                            (i + 2u).ToString(),
                            "行数据项配置错误，提取列数小于",
                            tableFile.g_nRow.ToString()
                        }));
                        continue;
                    }
                    else
                    {
                        for (uint j = 0u; j < tableFile.g_nRow; j += 1u)
                        {
                            property.SetProperty<string>(j, array[j]);
                        }
                    }
                }
                else
                {
                    NGUIDebug.Log(strPath + (i + 2u) + "数据项解析错误！");
                    return false;
                }
                this.m_dicProperty.Add(property.ToInt(0u), property);
            }
            tableFile.CloseFile();
            return true;
        }
        return false;
    }

    // 根据语言表ID获取文本
    public string GetString(uint uIndex)
    {
        // Gives null when the id is not in the table.
        Property property = base.GetProperty((int)uIndex);

        if (property != null)
        {
            return property.ToString(1u);
        }
        return null;
    }

    public string GetString(string strIndex)
    {
        // "@{105}@" becomes "105" and looks up id 105. Text that still does not parse returns an
        // empty string rather than null, and strIndex must not be null.
        strIndex = strIndex.Replace("@{", string.Empty);
        strIndex = strIndex.Replace("}@", string.Empty);
        uint result = 0u;
        if (UInt32.TryParse(strIndex, out result))
        {
            return this.GetString(result);
        }
        return string.Empty;
    }

    public void AdaptationLabelLanguage(ref string strVal)
    {
        if (!string.IsNullOrEmpty(strVal) && this.m_dicProperty != null && this.m_dicProperty.Count > 0)
        {
            string text = strVal;
            string key = string.Empty;
            string[] array = text.Split(new string[]
            {
                "@{",
                "}@"
            }, StringSplitOptions.RemoveEmptyEntries);
            if (array.Length > 0)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    string text2 = array[i];
                    int num = -1;
                    // Splitting "Win @{12}@!" on both markers gives "Win ", "12" and "!". Only
                    // pieces that parse to a positive int are looked up, and when text exists
                    // every "@{12}@" in strVal is replaced. The search string is rebuilt from the
                    // parsed number, so "@{012}@" looks for "@{12}@" and stays unchanged.
                    if (int.TryParse(text2, out num) && num > 0)
                    {
                        key = this.GetString((uint)num);
                        if (!string.IsNullOrEmpty(key))
                        {
                            strVal = strVal.Replace("@{" + num + "}@", key);
                        }
                    }
                }
            }
        }
    }
}
