using UnityEngine;
/// <summary>
/// 球队精神消息详细
/// </summary>
//一个球队精神信息
public class tagTeamSpiritInfor
{
    public int nTeamSpiritId;                       //组队精神Id
    public Property pTeamScriptProperty;            //组队精神属性
    public float fBegingMixTime;                      //开始合成倒计时
    public int nTeamSpiritNum;                      //组队精神个数
    public float fMixtureLeftTime;                    //剩余合成时间
    public int[] n_ArrayTeamSpiritFragmentNum;       //组队精神碎片个数
    public bool m_bMix;                             //是否合成
    public bool m_bGot;                             //是否获取

	public tagTeamSpiritInfor()
	{

	}
}

//战斗信息中的人员
public class tagBattlePlayerInfor
{
    public string strBattlePlayerId;             //人员Id
    public string nBattlePlayerName;             //人员名字
    public int nBattlePlayerPic;            //人员头像资源
    public int nBattlePlayerLevel;          //人员位阶
    public int nGotProbability;             //几率分子

	public tagBattlePlayerInfor()
	{

	}
}
