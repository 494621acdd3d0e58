/*
 * Tests the tour reached from the match hub. OpenFirstLeague opens the tour and the first league's
 * stages and checks which leagues are locked. WinFirstStage battles stage 34001 and then pushes a
 * tournament message into the run, as the server would. The tests assert on the stage rows, on the
 * rewards stored in MatchEntitySys, and on the start, auto_match, finish and reset requests. The
 * rows are opened in order: a stage stays Disabled until the push for the stage before it arrives.
 */
using System.Linq;
using GameServer;
using Xunit;

/// <summary>The tour match (jobs.md J17): TourMatchPanel in TourMatchAnchor, opened from the match hub.</summary>
public class TourMatchTests
{
    /// <summary>enter.txt's coach with exp 20000 instead of 120: level 20 by role_exp.txt, the tour's unlock level.</summary>
    private static string Level20()
    {
        // Exp 20000 gives level 20. Level20 calls WithExp afresh on each use.
        return GameRun.WithExp(20000, "tour.txt");
    }

    /// <summary>Battles the first stage and pushes its win, {won stage, new unlock id, rewards}.</summary>
    private static void WinFirstStage(GameRun run)
    {
        OpenFirstLeague(run);
        // Clicking the row opens the comparison panel, whose battle button sends the start.
        run.Do("click MatchTeamItem0");
        run.Do("click ButtonBattle");
        Assert.True(run.RunUntil(() => run.Requests("/zqtx/tournament/start").Count == 1), "the battle was not sent");
        // The pushed message marks 34001 won and 34002 unlocked. Its money 100 and exp 20 are read
        // back later from m_nMoneyNum and m_nExpNum.
        run.Server.Push(ReplyBook.ParseMessage("tournament", "msg={34001,34002,[{money,100},{exp,20}]}"));
        // DarkBackGround on row 0 is the sign that the push was handled.
        Assert.True(run.RunUntil(() => GameRun.Shown("MatchTeamItem0/DarkBackGround")), "the won stage was not marked played");
    }

    /// <summary>Opens the tour from the match hub and the first league's stages.</summary>
    private static void OpenFirstLeague(GameRun run)
    {
        run.LogInToMain();
        run.Do("click ScorllItemButton(Clone)3/UpButton");
        Assert.True(run.RunUntil(() => GameRun.Shown("MatchItem4")), "the match list was not built");
        // At level 20 the tour item is not locked.
        Assert.False(GameRun.Shown("MatchItem4/OnLock"));
        run.Do("click MatchItem4");
        // The tour must be shown and the match hub hidden.
        Assert.True(run.RunUntil(() => GameRun.Shown("TourMatch1") && !GameRun.Shown("MatchCheckAnchor")), "the tour did not open");

        // tournament.txt: the first league holds the unlocked stage 34001, the second is locked
        Assert.Equal("tour_logo1", GameRun.Find("TourMatch0/MatchLogo").GetComponent<UISprite>().spriteName);
        // The second league still shows the lock sprite.
        Assert.Equal("xunh_lock", GameRun.Find("TourMatch1/MatchLogo").GetComponent<UISprite>().spriteName);

        run.Do("click TourMatch0");
        // The fifth row and the back button together show that all of the league's stages are
        // listed.
        Assert.True(run.RunUntil(() => GameRun.Shown("MatchTeamItem4") && GameRun.Shown("BackButton")), "the league's stages did not show");
    }

    [Fact]
    public void TheFirstStageIsOpenAndBattlesAndRaidsAreSentButOnlyVipPlayersMayFinishARaidAtOnce()
    {
        using (GameRun run = new GameRun(Level20()))
        {
            OpenFirstLeague(run);
            Assert.Equal("对手1", GameRun.Label("MatchTeamItem0/LabelTeamName"));
            Assert.Equal("对手5", GameRun.Label("MatchTeamItem4/LabelTeamName"));
            // tournament.txt's field 5 is the opponent's line-up as shown
            Assert.Equal("4-4-2", GameRun.Label("MatchTeamItem0/LabelLineUpValue"));
            // Only row 0 is open at the start; rows 1 to 4 are Disabled.
            Assert.True(GameRun.Shown("MatchTeamItem0/LightBackGround"));
            Assert.False(GameRun.Shown("MatchTeamItem0/Disabled"));
            for (int i = 1; i < 5; i++)
            {
                Assert.True(GameRun.Shown("MatchTeamItem" + i + "/Disabled"));
            }

            run.Do("click MatchTeamItem0");
            // The comparison panel is checked right after the click, without RunUntil, so it
            // appears during the click itself.
            Assert.True(GameRun.Shown("CompLineUpPanel"));
            Assert.Equal("Coach", GameRun.Label("LabelOwnPlayerName"));
            Assert.Equal("对手1", GameRun.Label("LabelBattlePlayerName"));
            run.Do("click ButtonBattle");
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/tournament/start").Count == 1), "the battle was not sent");
            // The start request carries the stage id from tournament.txt.
            Assert.Equal("34001", run.Requests("/zqtx/tournament/start").Single().Text("id"));
            // Sending the battle closes the comparison panel.
            Assert.False(GameRun.Shown("CompLineUpPanel"));

            run.Do("click Image ButtonRaids");
            Assert.True(GameRun.Shown("RaidsPanel"));
            run.Do("click Image ButtonStartRaids");
            // Starting raids sends one auto_match and swaps the start button for stop and a timer.
            Assert.True(run.RunUntil(() => GameRun.Shown("Image ButtonStopRaids")), "the raids did not start");
            Assert.Single(run.Requests("/zqtx/tournament/auto_match"));
            Assert.False(GameRun.Shown("Image ButtonStartRaids"));
            Assert.True(GameRun.Shown("LabelTime"));

            run.Do("click Image ButtonAllRaids");
            // The finish reply is shown in MessagePanel, and the raid keeps running, so the stop
            // button stays.
            Assert.True(run.RunUntil(() => GameRun.Shown("MessagePanel")), "the finish reply was not shown");
            Assert.Single(run.Requests("/zqtx/tournament/finish"));
            Assert.Equal("VIP玩家才可以立即完成扫荡", GameRun.Label("MessagePanel/LabelValidateInfo"));
            Assert.True(GameRun.Shown("Image ButtonStopRaids"));
        }
    }

    [Fact]
    public void TheTournamentPushAfterAWinMarksTheStagePlayedAndOpensTheNext()
    {
        using (GameRun run = new GameRun(Level20()))
        {
            WinFirstStage(run);
            // The won row loses its highlight, and row 1 gains it.
            Assert.False(GameRun.Shown("MatchTeamItem0/LightBackGround"));
            Assert.True(GameRun.Shown("MatchTeamItem1/LightBackGround"));
            Assert.False(GameRun.Shown("MatchTeamItem1/Disabled"));
            // Row 2 stays Disabled, since only the next stage is unlocked.
            Assert.True(GameRun.Shown("MatchTeamItem2/Disabled"));
            MatchEntitySys match = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
            // The rewards of the pushed message are stored on the match system.
            Assert.Equal(100, match.m_nMoneyNum);
            Assert.Equal(20, match.m_nExpNum);

            // the next stage now opens the line-up comparison and battles with its own id
            run.Do("click MatchTeamItem1");
            Assert.True(GameRun.Shown("CompLineUpPanel"));
            run.Do("click ButtonBattle");
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/tournament/start").Count == 2), "the second battle was not sent");
            // The second start request carries 34002, the id unlocked by the push.
            Assert.Equal("34002", run.Requests("/zqtx/tournament/start")[1].Text("id"));
        }
    }

    [Fact]
    public void RefreshingAfterAWonStageAsksToConfirmTheCostAndSendsTheReset()
    {
        using (GameRun run = new GameRun(Level20()))
        {
            WinFirstStage(run);

            // one stage played: the refresh costs 50 money
            run.Do("click Image ButtonRefresh");
            // Refreshing waits for confirmation, and no reset is sent before it.
            Assert.True(run.RunUntil(() => GameRun.Shown("ConfirmMessagePanel/ButtonSubmit")), "the refresh was not asked to be confirmed");
            // The cost, 50 for one played stage, is formatted into language entry 862.
            Assert.Equal(string.Format(DataManager.GetLanguage(862), 50), GameRun.Label("ConfirmMessagePanel/LabelValidateInfo"));
            Assert.Empty(run.Requests("/zqtx/tournament/reset"));

            run.Do("click ConfirmMessagePanel/ButtonSubmit");
            // Only the submit button sends the reset.
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/tournament/reset").Count == 1), "the reset was not sent");
        }
    }
}
