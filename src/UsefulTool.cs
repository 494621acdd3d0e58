/*
 * Declares tagSkillComb, a plain data holder for a skill combination's type, player ids, addition
 * type and percent, and one more id string.
 */
using UnityEngine;
using System.IO;//路径
using System.Collections.Generic;//列表
using System.Security.Cryptography;


public class tagSkillComb
{
    public eSkillCombType eType;
    public List<int> listPlayerId;
    public byte btAdditionType;
    public float fAdditionPercent;
    public string strOtherId = string.Empty;
};
