/*
 * Plain data holders for raid results: a turn number and script id, plus a list of award id and
 * count pairs.
 */
using System.Collections.Generic;

//扫荡通用奖励信息
public class tagRaidsAwardsInfor
{
    public int nRaidsAwardsId;
    public int nRaidsNum;
}

//扫荡信息
public class tagRaidsInfor
{
    public int nRaidsTurnNum;
    public int nRaidsScriptId;
    public List<tagRaidsAwardsInfor> m_ListTagRaidsAwardsInfor = new List<tagRaidsAwardsInfor>();
}
