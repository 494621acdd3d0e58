/*
 * Loads the tactics table into Property records keyed by INDEX_ID. The table is read transposed:
 * each of g_nCol entries is one record, and g_nRow must equal eTacticsDataProperty.MAX.
 */
using System;
using UnityEngine;


//! 战术配置
public class TacticsPropertyLoader : PropertyLoader<Property>
{
    public TacticsPropertyLoader()
    {   
        
    }
    #region 父类实现通用虚函数
    //! 从表格中加载战术配置
    public override bool LoadProperty( string strPath )
    {
        if( !base.LoadPropertyPre() )
        {
            return false;
        }
        TableFile tableFile = new TableFile();
        if( tableFile.OpenFile(strPath) )
        {
            for ( UInt32 i = 0; i != tableFile.g_nCol; ++i )
            {
                // A field-count mismatch returns false for the whole load, even after some records
                // were already added.
                if( tableFile.g_nRow != (UInt32)eTacticsDataProperty.MAX )
                {
                    NGUIDebug.Log(strPath + "数据项配置错误，列数不等于" + eTacticsDataProperty.MAX.ToString());
                    return false;
                }
                Property tempInfo = new Property();
                tempInfo.Init((UInt32)eTacticsDataProperty.MAX);
                string[] szTemp = null;
                if( tableFile.Data.TryGetValue(i, out szTemp) )
                {
                    for ( UInt32 j = 0; j != tableFile.g_nRow; ++j )
                    {
                        tempInfo.SetProperty<string>(j, szTemp[j]);
                    }
                }
                else
                {
                    NGUIDebug.Log(strPath + (i + 1).ToString("D") + "数据项解析错误！");
                    return false;
                }
                // Dictionary.Add throws when two tactics share an INDEX_ID.
                m_dicProperty.Add(tempInfo.ToInt((UInt32)eTacticsDataProperty.INDEX_ID), tempInfo);
            }
            tableFile.CloseFile();
            return true;
        }
        return false;
    }
    #endregion
}
