/*
 * Fills one bet row: the teams, the stake currency and amount, the chosen outcome, the score with
 * any handicap marked, and the payout or loss once a result exists. SetData stores the bet in
 * mData before anything else. getIsWin reads the bet from mData, so SetData must run before the
 * win check.
 */
using UnityEngine;

/// <summary>
/// 投注信息的一条信息
/// </summary>
public class WolMatchMyBetsBar : BasePanel
{
    public UILabel GUI_Index;
    public UILabel GUI_MatchInfo;
    public UISprite GUI_BetsType;
    public UILabel GUI_BetsMoney;
    public UILabel GUI_BetsId;
    public UILabel GUI_Result;
    public UISprite GUI_RewardType;
    public UILabel GUI_RewardMoney;
    public GameObject GUI_Lose;
    //===========================================

    private WolMyBetsInfo mData;

	// Use this for initialization
	void Start () 
    {
	
	}

    public void SetData(WolMyBetsInfo data)
    {
        mData = data;
        ChampionEntitySys sysChampion = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_WORLCUP_CHAMPION)
            as ChampionEntitySys;
        GUI_Index.text = data.index.ToString();
        GUI_MatchInfo.text = "@{" + sysChampion.GetSidOddsByIndex(data.matchInfo.stateInfo[0].id)[0] + "}@" +
            " VS " + "@{" + sysChampion.GetSidOddsByIndex(data.matchInfo.stateInfo[2].id)[0] + "}@";
        // WolMatchSubmitBets sends -1 for currency choice 0, so that choice shows "zhu_jinqian"
        // here and the other choice shows "zhu_daibi".
        GUI_BetsType.spriteName = data.betsMoneyType == -1 ? "zhu_jinqian" : "zhu_daibi";
        GUI_BetsMoney.text = data.betsMoney.ToString();
        GUI_BetsId.text = data.betsId == 0 ? "平局" : "@{" + sysChampion.GetSidOddsByIndex(data.betsId)[0] + "}@胜";

        // The handicap is appended after the handicapped side's score. With a 2:1 score, slot 0 as
        // the handicap state and a count of 1, the text is "2(-1):1".
        string score1 = data.matchInfo.humilityState == data.matchInfo.stateInfo[0].id && data.matchInfo.humilityCount > 0 ?
         "(-" + data.matchInfo.humilityCount + ")" : string.Empty;
        string score2 = data.matchInfo.humilityState == data.matchInfo.stateInfo[2].id && data.matchInfo.humilityCount > 0 ?
             "(-" + data.matchInfo.humilityCount + ")" : string.Empty;
        GUI_Result.text = data.matchInfo.score1 == -1 ? "未开始" : data.matchInfo.score1 + score1 
            + ":" + data.matchInfo.score2 + score2;
        
        //以上显示都一样的，分界线========================
        if(data.matchInfo.score1 == -1)//不显示结果、结果类型、结果钱的数量
        {
            GUI_Lose.SetActive(false);
            GUI_RewardType.gameObject.SetActive(false);
            GUI_RewardMoney.gameObject.SetActive(false);
        }
        else if (getIsWin())
        {
            GUI_Lose.SetActive(false);
            GUI_RewardType.spriteName = GUI_BetsType.spriteName;
            GUI_RewardMoney.text = data.matchInfo.score1 == -1 ? "......" : data.rewardMoney.ToString();
        }
        else
        {

            GUI_RewardType.gameObject.SetActive(false);
            GUI_RewardMoney.gameObject.SetActive(false);
        }
       
    }

    private bool getIsWin()
    {
        float score1 = mData.matchInfo.score1;
        float score2 = mData.matchInfo.score2;
        // Only a positive count changes the scores. Any handicap state other than slot 0's id is
        // taken off slot 2's score.
        if (mData.matchInfo.humilityCount > 0)
        {
            if (mData.matchInfo.humilityState == mData.matchInfo.stateInfo[0].id)
            {
                score1 -= mData.matchInfo.humilityCount;
            }
            else
            {
                score2 -= mData.matchInfo.humilityCount;
            }
        }

        // Bet 0 wins on a level adjusted score, and a team bet wins when its side leads. For
        // example, 2:1 with 0.5 on slot 0 becomes 1.5:1, a win for slot 0; with a count of 1 it
        // becomes 1:1, a win for a draw bet.
        if ((mData.betsId == 0 && score1 == score2) || (mData.betsId > 0 && mData.matchInfo.stateInfo[0].id == mData.betsId && score1 > score2) || 
            (mData.betsId > 0 && mData.matchInfo.stateInfo[2].id == mData.betsId && score1 < score2))
        { 
            return true;
        }
        return false;
    }

    /// <summary>
    /// 释放对象
    /// </summary>
    public void Dispose()
    {
        Destroy(this);
        Destroy(gameObject);
    }
}
