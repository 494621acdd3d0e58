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

    /// <summary>Opens the guess page from the main screen and its win/draw/lose tab.</summary>
    private static void OpenWolTab(GameRun run)
    {
        run.LogInToMain();
        run.Do("click 4Speculate");
        Assert.True(run.RunUntil(() => GameRun.Shown("ChampionPanel")), "the guess page did not open");
        run.Do("click Image ButtonTitel2");
        Assert.True(run.RunUntil(() => GameRun.Shown("MatchBar(Clone)/BetsBtn")), "the matches were not listed");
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
    public void AChampionGuessIsSentWithThePicksAndTheStakeAndTheHistoryListsIt()
    {
        using (GameRun run = Level20())
        {
            run.LogInToMain();
            run.Do("click 4Speculate");
            Assert.True(run.RunUntil(() => GameRun.Label("AteamGroup/Team1/UnLock/LabelCountryName") == "雄狮"), "the groups did not show");
            foreach (string team in new[] { "AteamGroup/Team1", "AteamGroup/Team2", "BteamGroup/Team1", "BteamGroup/Team2" })
            {
                run.Do("click " + team);
            }
            run.Do("click BtnNext");
            Assert.True(run.RunUntil(() => GameRun.Label("DieOutMatch/Team2/UnLock/LabelCountryName") == "野狼"), "the knockout did not show");
            Assert.Equal("\"a,1,2;b,5,6;\"", run.Requests("/zqtx/guess_wcup/change_group").Single().Text("info"));

            // the first team of each pair goes on, round by round, to the champion (34) and third place (33)
            for (int slot = 1; slot <= 31; slot += 2)
            {
                run.Do("click Team" + slot);
            }
            run.Do("click BtnSubmit");
            Assert.Equal("雄狮", GameRun.Label("ShowGroup1/LabelName"));
            run.Do("click ButtonAdd");
            run.Do("click ButtonSubmit");

            // the plan comes back with its stake; its history row lists the champion
            Assert.True(run.RunUntil(() => { run.Do("click BtnMyIntoes"); return GameRun.Shown("GuessHistories"); }), "the history did not open");
            Request guess = run.Requests("/zqtx/guess_wcup/guess_champion").Single();
            Assert.Equal("2000", guess.Text("money"));
            Assert.Equal("\"1,6,5,2,9,10,11,12,13,14,15,16,17,18,19,20,1,5,9,11,13,15,17,19,1,9,13,17,1,13,9,17,9,1\"", guess.Text("info"));
            Assert.Equal("2000", GameRun.Label("BtnInput/Label"));
            Assert.Equal(new[] { "注1", "雄狮", "2000" },
                new[] { "LabelNum", "LabelTeamName", "LabelIntoNum" }.Select(l => GameRun.Label("1DragItem/" + l)));
            Assert.True(GameRun.Shown("2DragItem/Lock"));
        }
    }

    [Fact]
    public void TheWolTabListsTheMatchesWithOddsAndABetIsSent()
    {
        using (GameRun run = Level20())
        {
            OpenWolTab(run);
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

    [Fact]
    public void WithMyBetsOpenANewBetRedrawsTheListsWithTheBet()
    {
        using (GameRun run = Level20())
        {
            OpenWolTab(run);
            run.Do("click MyBetsBtn");
            run.Frames(1);
            run.Do("click BetsBtn");
            Assert.True(run.RunUntil(() => GameRun.Label("SubmitAwayName") == "猛虎"), "the bet form did not open");
            run.Do("click BetsBtn_2");
            run.Do("click PlusMoneyBtn");
            run.Do("click SureBtn");
            Assert.True(run.RunUntil(() => GameRun.Label("BetsLabel") == "猛虎胜"), "the match list did not show the bet");
            Assert.True(GameRun.Shown("MyBetsPanel"));

            run.Do("click MyBetsBtn");
            Assert.True(run.RunUntil(() => GameRun.Label("MyBetsId") == "猛虎胜"), "my bets did not list the bet");
            Assert.Equal("20", GameRun.Label("MyBetsMoney"));
        }
    }
}
