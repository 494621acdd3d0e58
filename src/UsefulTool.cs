using UnityEngine;
using UnityEngine.UI;
using System.IO;//路径
using ICSharpCode.SharpZipLib.Zip;//解压
using ICSharpCode.SharpZipLib.Core;
using System.Collections.Generic;//列表
using System.Security.Cryptography;


/// <summary>
/// 球员能力
/// </summary>
public enum eSkillCombType
{
    /// <summary>
    /// SKILLCOMB_NUM counts the real types and must stay last.
    /// </summary>
    SKILLCOMB_NORMAL = 0,
    SKILLCOMB_GOAL,
    SKILLCOMB_ATTACK,
    SKILLCOMB_ASSISTATTACK,
    SKILLCOMB_MIDFIELD,
    SKILLCOMB_DEFEND,
    SKILLCOMB_CORNER,//角球
    SKILLCOMB_SIKILLON,//射正
    SKILLCOMB_NUM,
}

public class tagSkillComb
{
    public eSkillCombType eType;
    public List<int> listPlayerId;
    public byte btAdditionType;
    /// <summary>
    /// Addition values for a skill combination shared by the players in listPlayerId.
    /// </summary>
    public float fAdditionPercent;
    public string strOtherId = string.Empty;
};
