/*
 * Reads no table. LoadProperty only runs the pre-load hook and stores nothing, and ParseData just
 * logs the given string or a fixed message when it is null or empty.
 */
using UnityEngine;

/// <summary>
/// 充值商城配置数据
/// </summary>
public class GameMallRechargePropertyLoader : PropertyLoader<Property>
{
    public override bool LoadProperty(string strFile)
    {
        if (!LoadPropertyPre()) return false;
        return true;
    }

    public void ParseData(string strData)
    {
        if (!string.IsNullOrEmpty(strData))
        {
            NGUIDebug.Log(strData);
        }
        else
        {
            NGUIDebug.Log("SDK 充值数据NULL");
        }
    }

}
