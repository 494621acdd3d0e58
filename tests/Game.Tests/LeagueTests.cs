/*
 * Drives the league screen at coach level 30, opened from the match hub's fifth item through
 * OpenLeague. The tests read the table, battle rows and headers, and check the init, course,
 * guess_open and guess requests the run recorded. Requests are checked by index in send order: the
 * opening init carries no type, the league-type button sends the second init and the group button
 * sends the third. The guess test checks the stake range and the budget text as the stake changes.
 * It also checks that nothing is sent until the confirm box is accepted.
 */
using System.Linq;
using GameServer;
using Xunit;

/// <summary>The league and the league guess (jobs.md J16): LeagueMatchPanel in LeagueMatchAnchor, opened from the match hub.</summary>
public class LeagueTests
{
    /// <summary>enter.txt's coach with exp 46000 instead of 120: level 30 by role_exp.txt, the league's unlock level.</summary>
    private static string Level30()
    {
        // Unlike the ladder tests, league.txt is passed to WithExp itself rather than appended
        // after it.
        return GameRun.WithExp(46000, "league.txt");
    }

    private static void OpenLeague(GameRun run)
    {
        run.LogInToMain();
        run.Do("click ScorllItemButton(Clone)3/UpButton");
        Assert.True(run.RunUntil(() => GameRun.Shown("MatchItem5")), "the match list was not built");
        Assert.False(GameRun.Shown("MatchItem5/OnLock"));
        run.Do("click MatchItem5");
        Assert.True(run.RunUntil(() => GameRun.Label("RankItem1/LabelName") == "Coach" && !GameRun.Shown("MatchCheckAnchor")), "the league table was not shown");
        // The opening init carries no type field, which sets it apart from the later init requests
        // that the tests read by index.
        Assert.Null(run.Requests("/zqtx/league/init").Single().Text("type"));
    }

    [Fact]
    public void TheHubOpensTheLeagueTableAnotherTypeAsksForItsTableAndMyMatchShowsTheCourse()
    {
        using (GameRun run = new GameRun(Level30()))
        {
            OpenLeague(run);
            Assert.Equal("30", GameRun.Label("PlayerInfor/LabelLevelNum"));
            Assert.Equal("9", GameRun.Label("RankItem1/LabelIntegral"));
            Assert.Equal("Eagles", GameRun.Label("RankItem4/LabelName"));
            // The default table fills four rows, so the fifth row's name is empty; the type-4
            // table below fills three, leaving RankItem4 empty.
            Assert.Equal("", GameRun.Label("RankItem5/LabelName"));
            Assert.Equal("Lions", GameRun.Label("LeagueBattle0/LabelUserName2"));
            Assert.Equal("2 : 1", GameRun.Label("LeagueBattle0/LabelAttackScore"));
            Assert.True(GameRun.Shown("LeagueBattle1/ButtonGuess"));
            Assert.Equal("Tigers", GameRun.Label("LeagueBattle2/LabelUserName2"));
            Assert.Equal("3", GameRun.Label("teamIndex2/LabelTeamGUID"));

            // another league type asks for its table and shows it
            run.Do("click FourthGrade");
            Assert.True(run.RunUntil(() => GameRun.Label("RankItem1/LabelName") == "Sharks"), "the table of league type 4 was not shown");
            Assert.Equal("4", run.Requests("/zqtx/league/init")[1].Text("type"));
            Assert.Equal("Bears", GameRun.Label("RankItem3/LabelName"));
            Assert.Equal("", GameRun.Label("RankItem4/LabelName"));
            Assert.Equal("3 : 0", GameRun.Label("LeagueBattle0/LabelAttackScore"));
            // teamIndex2, shown with 3 for the default type, is hidden for type 4.
            Assert.False(GameRun.Shown("teamIndex2"));

            // my match asks for the coach's course and shows it instead of the table
            run.Do("click ButtonMyMatch");
            Assert.True(run.RunUntil(() => GameRun.Label("MyMatchPanel/LeagueBattle1/LabelUserName2") == "Lions"), "my matches were not shown");
            Assert.Single(run.Requests("/zqtx/league/course"));
            // The course replaces the table: CenterPanel is hidden while MyMatchPanel shows.
            Assert.False(GameRun.Shown("CenterPanel"));
            Assert.Equal("2 : 1", GameRun.Label("MyMatchPanel/LeagueBattle1/LabelAttackScore"));
            Assert.Equal(DataManager.GetLanguage(4947), GameRun.Label("MyMatchPanel/LeagueBattle1/LabelLeagueName"));
            // The second course row has no match, so it shows its no-match label and hides its
            // match list.
            Assert.True(GameRun.Shown("MyMatchPanel/LeagueBattle2/LabelNoMatch"));
            Assert.False(GameRun.Shown("MyMatchPanel/LeagueBattle2/ScorllViewMatchItem"));

            run.Do("click ButtonMainPage");
            Assert.True(run.RunUntil(() => GameRun.Shown("MatchCheckPanel") && !GameRun.Shown("LeagueMatchAnchor")), "the league did not return to the hub");
        }
    }

    [Fact]
    public void ChangingTheGroupAsksForItAndShowsItsTable()
    {
        using (GameRun run = new GameRun(Level30()))
        {
            OpenLeague(run);
            run.Do("click FourthGrade");
            Assert.True(run.RunUntil(() => GameRun.Label("RankItem1/LabelName") == "Sharks"), "the table of league type 4 was not shown");

            run.Do("click ButtonGroupUp");
            Assert.True(run.RunUntil(() => GameRun.Label("RankItem1/LabelName") == "Pumas"), "the table of group 2 was not shown");
            // Index 2 is the third init: the first from opening, the second from FourthGrade, the
            // third from ButtonGroupUp.
            Request group = run.Requests("/zqtx/league/init")[2];
            Assert.Equal(new[] { "4", "2" }, new[] { "type", "group" }.Select(group.Text));
            Assert.Equal("2", GameRun.Label("LabelTeamValue"));
            Assert.Equal("Hawks", GameRun.Label("RankItem3/LabelName"));
            Assert.Equal("1 : 1", GameRun.Label("LeagueBattle0/LabelAttackScore"));
        }
    }

    [Fact]
    public void AGuessOnAnUnplayedFixtureShowsItsOddsAndSendsTheChosenResultAndStake()
    {
        using (GameRun run = new GameRun(Level30()))
        {
            OpenLeague(run);
            // centring the first page puts its turn in the header, which the guess sends
            Assert.True(run.RunUntil(() => GameRun.Label("LabelCurDiseText") == DataManager.GetLanguage(867) + "5" + DataManager.GetLanguage(865)), "the first turn was not put in the header");

            run.Do("click LeagueBattle1/ButtonGuess");
            Assert.True(run.RunUntil(() => GameRun.Shown("GuessPanel")), "the guess panel did not open");
            Request open = run.Requests("/zqtx/league/guess_open").Single();
            Assert.Equal(new[] { "5", "1", "2", "5", "2" }, new[] { "type", "group", "week", "round", "times" }.Select(open.Text));
            Assert.Equal("Tigers", GameRun.Label("GuessPanel/LabelUserName1"));
            // The two defend values come from the guess_open reply and are shown with a plus sign.
            Assert.Equal("+1", GameRun.Label("GuessPanel/LabelDefendValue1"));
            Assert.Equal("+3", GameRun.Label("GuessPanel/LabelDefendValue2"));
            Assert.Equal("1.5", GameRun.Label("LabelOdds"));
            // a level-30 coach stakes at most 500 on each result
            Assert.Equal("500", GameRun.Label("LabelVictoryMoney"));
            // At odds 1.5, the 500 stake budgets 750.
            Assert.Equal(string.Format(DataManager.GetLanguage(869), 750), GameRun.Label("LabelBudgetText"));

            run.Do("click CheckTwo");
            run.Do("click ButtonReduce2");
            Assert.Equal("499", GameRun.Label("LabelPeaceMoney"));
            // Once the draw is checked, the budget follows its stake: 1497 is three times 499.
            Assert.Equal(string.Format(DataManager.GetLanguage(869), 1497), GameRun.Label("LabelBudgetText"));
            run.Do("click ButtonAdd2");
            run.Do("click ButtonAdd2");
            // Two increases from 499 stop at 500, so the stake cannot pass the level-30 cap.
            Assert.Equal("500", GameRun.Label("LabelPeaceMoney"));

            run.Do("click ButtonGuessConfirm");
            Assert.True(run.RunUntil(() => GameRun.Shown("ConfirmMessagePanel/ButtonSubmit")), "the bet was not asked to be confirmed");
            // Pressing confirm only opens the confirm box; the guess is sent after ButtonSubmit.
            Assert.Empty(run.Requests("/zqtx/league/guess"));
            run.Do("click ConfirmMessagePanel/ButtonSubmit");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelValidateInfo") == DataManager.GetLanguage(612)), "the bet's reply was not shown");
            Request guess = run.Requests("/zqtx/league/guess").Single();
            // choose is 2 for the second check box and money is the capped 500.
            Assert.Equal(new[] { "5", "2", "2", "500" }, new[] { "round", "times", "choose", "money" }.Select(guess.Text));
            Assert.False(GameRun.Shown("GuessPanel"));
        }
    }
}
