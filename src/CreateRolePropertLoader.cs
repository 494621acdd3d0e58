/*
 * Loads role-creation data into m_dicProperty, one Property per record keyed by its TEAMICON_ID
 * field. Layout or parse errors abort with false, and records stored before the error remain.
 */
using UnityEngine;

/// <summary>
/// 创建角色信息数据加载
/// </summary>
public class CreateRolePropertLoader : PropertyLoader<Property>
{
    public override bool LoadProperty(string strPath)
    {
        if (!LoadPropertyPre()) return false;
        TableFile tableFile = new TableFile();

        if (tableFile.OpenFile(strPath))
        {
            for (uint i = 0; i != tableFile.g_nCol; ++i)
            {
                // Each record must have exactly eCreateRoleDataProperty.MAX fields, judged from
                // the table-wide g_nRow.
                if (tableFile.g_nRow != (uint)eCreateRoleDataProperty.MAX)
                {
                    NGUIDebug.Log(strPath + "数据项配置错误，列数不等于" + eCreateRoleDataProperty.MAX.ToString());
                    return false;
                }

                Property property = new Property();
                property.Init((uint)eCreateRoleDataProperty.MAX);

                string[] strValue = null;
                if (tableFile.Data.TryGetValue(i, out strValue))
                {
                    for (uint k = 0; k != tableFile.g_nRow; ++k)
                    {
                        // Values are copied by position. A short record array throws rather than
                        // returning false.
                        property.SetProperty((uint)k, strValue[k]);
                    }
                }
                else
                {
                    NGUIDebug.Log(strPath + (i + 1).ToString() + "数据项解析错误！");
                    return false;
                }

                // Records are keyed by TEAMICON_ID, so two rows with the same icon id make Add
                // throw.
                m_dicProperty.Add(property.ToInt((uint)eCreateRoleDataProperty.TEAMICON_ID), property);
            }

            tableFile.CloseFile();
            return true;
        }

        return false;
    }
} 
