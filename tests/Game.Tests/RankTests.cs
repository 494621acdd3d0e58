/*
 * Checks the rank boards opened from main-screen scroll button 10. Opening the board asks for rank
 * type 1 and fills the friend rows. The ladder tab then asks for type 3 and shows scores, rewards
 * and a place count, and going back to the first tab reuses the rows already fetched.
 */
using System.Linq;
using Xunit;

/// <summary>The rank boards (jobs.md J28): GameRankPanel in GameRankAnchor, opened from the main screen.</summary>
public class RankTests
{
    [Fact]
    public void TheBoardAsksForTheFirstTabShowsItsRowsAndAnotherTabAsksForItsType()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt", "rank.txt")))
        {
            run.LogInToMain();

            run.Do("click ScorllItemButton(Clone)10/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Label("E_RANK_FRIENDRankInfo4/LabelTeamName") == "Bears"), "the friend board did not show its rows");
            // The board's first request asks for type 1, the friend board.
            Assert.Equal("1", run.Requests("/zqtx/rank").Single().Text("type"));
            Assert.Equal("Lions", GameRun.Label("E_RANK_FRIENDRankInfo1/LabelTeamName"));
            Assert.Equal("75%", GameRun.Label("E_RANK_FRIENDRankInfo1/LabelTeamWinRatio"));
            Assert.Equal("4", GameRun.Label("E_RANK_FRIENDRankInfo4/LabelRankValue"));

            run.Do("click TitleButton3");
            Assert.True(run.RunUntil(() => GameRun.Label("E_RANK_LADDERRankInfo2/LabelTeamName") == "Lions"), "the ladder board did not show its rows");
            // The ladder tab's request is the second one sent and asks for type 3.
            Assert.Equal("3", run.Requests("/zqtx/rank")[1].Text("type"));
            Assert.Equal("1500", GameRun.Label("E_RANK_LADDERRankInfo1/LabelFractionNum"));
            // the reward of place 1 on the ladder comes from rank.txt
            Assert.Equal("天梯第一名奖励", GameRun.Label("E_RANK_LADDERRankInfo1/LabelReward"));
            // The place label is language string 837 formatted with 1 and 2.
            Assert.Equal(string.Format(DataManager.GetLanguage(837), 1, 2), GameRun.Label("LadderMatchRankPanel/LabelCounst"));
            Assert.False(GameRun.Shown("FriendliesRankPanel"));

            // a tab already fetched is shown again without a new request
            run.Do("click TitleButton1");
            run.Frames(10);
            // After 10 frames on the first tab the count is still 2, which shows the friend rows
            // came from what was already fetched.
            Assert.Equal(2, run.Requests("/zqtx/rank").Count);
            Assert.Equal("Lions", GameRun.Label("E_RANK_FRIENDRankInfo1/LabelTeamName"));
        }
    }
}
