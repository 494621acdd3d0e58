/*
 * Loads the team spirit table into Property records keyed by TEAMSPIRIT_INDEX_ID. Every record's
 * field count g_nRow must equal eTeamSpiritMatchDataProperty.MAX.
 */
using System;
using UnityEngine;


//! 球队精神配置
public class TeamSpiritMatchPropertyLoader : PropertyLoader<Property>
{
    public TeamSpiritMatchPropertyLoader()
    {
    }
    //! 父类实现通用虚函数
    //! 从表格中加载球队精神配置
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
                // The check sits inside the loop but compares a table-wide count, so a mismatch
                // fails on the first record.
                if( tableFile.g_nRow != (UInt32)eTeamSpiritMatchDataProperty.MAX )
                {
                    NGUIDebug.Log(strPath + "数据项配置错误，列数不等于" + eTeamSpiritMatchDataProperty.MAX.ToString());
                    return false;
                }
                Property tempInfo = new Property();
                tempInfo.Init((UInt32)eTeamSpiritMatchDataProperty.MAX);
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
                // The key comes from TEAMSPIRIT_INDEX_ID, and a repeated value makes
                // Dictionary.Add throw.
                m_dicProperty.Add(tempInfo.ToInt((UInt32)eTeamSpiritMatchDataProperty.TEAMSPIRIT_INDEX_ID), tempInfo);
            }
            tableFile.CloseFile();
            return true;
        }
        return false;
    }
}
