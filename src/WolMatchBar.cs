/*
 * Shows one match as a row: kickoff time, three betting slots with odds and stakes, the handicap,
 * and either the final score or the player's bet state. WolPanel creates the rows and calls
 * SetData. The bet button hands the stored match to WolMatchSubmitBets. Team names and icons are
 * the first field of the champion system's odds row for each slot's id.
 */
using UnityEngine;

/// <summary>
/// 比赛条
/// </summary>
public class WolMatchBar : BasePanel
{
    public UILabel GUI_DateTime;
    public UISprite[] GUI_StateIcon;
    public UILabel[] GUI_StateName;
    public UILabel[] GUI_StateOdds;
    public UILabel[] GUI_StatePeopleRmb;
    public UILabel GUI_Humility;
    public GameObject GUI_HumilityBg;
    public UIImageButton GUI_BetsBtn;
    public UILabel GUI_BetsLabel;
    public GameObject[] GUI_ResultState;
    public UISprite[] GUI_ResultStateIcon;
    public UILabel[] GUI_ResultStateName;
    public UILabel GUI_ResultScore;
    public WolMatchSubmitBets GUI_SubmitBetsPanel;
    public UISprite GUI_Bg;
    //===========================================

    public WolMatchInfo data;

    void Start()
    {
        UIEventListener.Get(GUI_BetsBtn.gameObject).onClick = OnClickBetes;
    }

    private void OnClickBetes(GameObject go)
    {
        // Passes the stored field by ref, so the submit panel gets the match this row was last
        // given.
        GUI_SubmitBetsPanel.Show(ref data);
    }

    /// <summary>
    /// 装载数据
    /// </summary>
    /// <param name="data"></param>
    public void SetData(WolMatchInfo data, int index)
    {
        this.data = data;
        ChampionEntitySys sysChampion = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_WORLCUP_CHAMPION)
            as ChampionEntitySys;
        GUI_DateTime.text = Utils.GetTime(data.dateTime).ToString("yyyy/MM/dd\nHH:mm");
        GUI_Bg.spriteName = "bar" + index % 2;
        for (int i = 0; i < 3; i++)
        {
            GUI_StatePeopleRmb[i].text = data.stateInfo[i].rmbCount + "钻";
            GUI_StateOdds[i].text = data.stateInfo[i].odds.ToString("F2");
            // Slot 1 gets only odds and stake. Slots 0 and 2 also get a team icon and name, and an
            // id of 0 or below shows dashes instead of a name.
            if (i != 1)
            {
                GUI_StateIcon[i].spriteName = sysChampion.GetSidOddsByIndex(data.stateInfo[i].id)[0];
                GUI_StateName[i].text = data.stateInfo[i].id <= 0 ? "-----" : "@{" + sysChampion.GetSidOddsByIndex(data.stateInfo[i].id)[0] + "}@"; 
            }
        }
        float count = data.humilityCount;
        // A count of exactly 0.5 reads "半"; any other value is printed as it is, so 1.5 stays
        // "1.5".
        string countStr = count == .5f ? "半" : "" + count;

        GUI_Humility.text = "@{" + sysChampion.GetSidOddsByIndex(data.humilityState)[0] + "}@让" + countStr + "球";
        if (data.humilityState == 0)
        {
            GUI_Humility.text = string.Empty;
            GUI_HumilityBg.SetActive(false);
        }

        // A negative score1 takes the else branch, which hides the score and shows the bet state
        // instead.
        if (data.score1 >= 0)
        {
            //比赛已经开始且有结果
            GUI_BetsBtn.gameObject.SetActive(false);
            for (int i = 0; i < 2; i++)
            {

                // i == 1 maps to slot 2, so the two result rows show the teams in slots 0 and 2.
                GUI_ResultStateIcon[i].spriteName = sysChampion.GetSidOddsByIndex(data.stateInfo[i == 1 ? 2 : i].id)[0];
                GUI_ResultStateName[i].text = "@{" + sysChampion.GetSidOddsByIndex(data.stateInfo[i == 1 ? 2 : i].id)[0] + "}@";

            }
            GUI_ResultScore.text = data.score1 + " : " + data.score2;
        }
        else
        {
            for (int i = 0; i < 2; i++)
            {
                GUI_ResultState[i].SetActive(false);
            }
            GUI_ResultScore.gameObject.SetActive(false);
            // A bets value of -1 means no bet yet and keeps the button usable. A value of 0 shows
            // a draw bet, and any other value is a team id; in both cases the button is disabled.
            if (data.bets == -1)
            {
                GUI_BetsBtn.isEnabled = true;
                GUI_BetsLabel.text = "参与投注";
            }
            else
            {
                GUI_BetsLabel.text = data.bets == 0 ? "平局" : ("@{" + sysChampion.GetSidOddsByIndex(data.bets)[0] + "}@胜");
                GUI_BetsBtn.isEnabled = false;
            }
        }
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
