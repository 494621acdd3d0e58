using System.Linq;
using GameServer;
using Xunit;

/// <summary>
/// The world-cup guess (jobs.md J31, ChampionPanel) and the win/draw/lose betting (J32, WolPanel) in
/// FootBallGamePlayAnchor, opened by the main screen's side button 4Speculate.
/// </summary>
public class GuessTests
{
    /// <summary>enter.txt's coach with exp 20000 instead of 120: level 20 by role_exp.txt, where 4Speculate shows.</summary>
    private static GameRun Level20()
    {
        return new GameRun(GameRun.WithExp(20000, "guess.txt"));
    }

    [Fact]
    public void TheGuessPageAsksForTheChampionDataAndShowsTheGroupsTeams()
    {
        using (GameRun run = Level20())
        {
            run.LogInToMain();

            run.Do("click 4Speculate");
            Assert.True(run.RunUntil(() => GameRun.Label("BteamGroup/Team5/UnLock/LabelCountryName") == "公牛"), "the groups did not show their teams");
            Assert.Single(run.Requests("/zqtx/guess_wcup/init_champion"));
            Assert.Single(run.Requests("/zqtx/guess_wcup/map"));
            // group rows fill Team1, Team2, Team4, Team5; Team3 and Team6 are the picks, still empty
            Assert.Equal(new[] { "雄狮", "猛虎", "雄鹰", "黑熊" },
                new[] { 1, 2, 4, 5 }.Select(n => GameRun.Label("AteamGroup/Team" + n + "/UnLock/LabelCountryName")));
            Assert.True(GameRun.Shown("AteamGroup/Team3/UnSelect"));
            Assert.False(GameRun.Shown("AteamGroup/Team3/SeletedCountry"));
            Assert.False(GameRun.Shown("WOLPanel"));
            Assert.False(GameRun.Shown("MainPanel"));
        }
    }

    [Fact]
    public void TheWolTabListsTheMatchesWithOddsAndABetIsSent()
    {
        using (GameRun run = Level20())
        {
            run.LogInToMain();
            run.Do("click 4Speculate");
            Assert.True(run.RunUntil(() => GameRun.Shown("ChampionPanel")), "the guess page did not open");

            run.Do("click Image ButtonTitel2");
            Assert.True(run.RunUntil(() => GameRun.Shown("MatchBar(Clone)/BetsBtn")), "the matches were not listed");
            Assert.Single(run.Requests("/zqtx/guess_wwinlose/init"));
            Assert.False(GameRun.Shown("ChampionPanel"));
            Assert.Equal(Utils.GetTime(1402056000).ToString("yyyy/MM/dd"), GameRun.Label("NowDate"));
            UILabel[] odds = GameRun.Find("MatchBarContainer").GetComponentsInChildren<UILabel>()
                .Where(l => l.name.EndsWith("Odds")).ToArray();
            Assert.Equal(new[] { "2.10", "3.00", "3.50", "1.85", "3.20", "4.10" }, odds.Select(l => l.text));
            Assert.Equal("雄狮让半球", GameRun.Label("MatchBar(Clone)/MatchHumility"));
            // the played match 102 shows its score and no bet button; only 101 can be bet on
            Assert.Equal("2 : 1", GameRun.Label("ResultScore"));
            Assert.Equal("参与投注", GameRun.Label("BetsLabel"));

            // a new bar wires its button in Start, before its first frame
            run.Frames(1);
            run.Do("click BetsBtn");
            Assert.True(run.RunUntil(() => GameRun.Label("SubmitAwayName") == "猛虎"), "the bet form did not open");
            Assert.Equal("4.10", GameRun.Label("SubmitOdds_2"));
            Assert.Equal("10", GameRun.Label("NowMoney"));
            // away team (Tigers) of 101, the least diamond stake 10 plus one step
            run.Do("click BetsBtn_2");
            run.Do("click PlusMoneyBtn");
            run.Do("click SureBtn");
            Assert.True(run.RunUntil(() => GameRun.Label("BetsLabel") == "猛虎胜"), "the list did not show the bet");
            Request bet = run.Requests("/zqtx/guess_wwinlose/join").Single();
            Assert.Equal(new[] { "101", "2", "20", "1" }, new[] { "matchid", "team", "amount", "type" }.Select(k => bet.Text(k)));
            Assert.Equal(2, run.Requests("/zqtx/guess_wwinlose/init").Count);
            Assert.False(GameRun.Shown("SubmitBetsPanel"));
        }
    }
}
