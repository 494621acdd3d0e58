/*
 * Drives the arena against scripted server replies. OpenArena logs in and goes from the main
 * screen's third scroll button through the match hub's first item until the opponents are listed;
 * both tests start from there. The first test turns the start reply into a power shortage and
 * checks the list, the enemy tab, the confirm panel and the stamina shop that follows. The second
 * lets the start succeed, has PushAfterStart replay arena.txt's pushes, and follows the match to
 * its end screen, the rewards and back to the arena.
 */
using System;
using System.IO;
using System.Linq;
using GameServer;
using Xunit;

/// <summary>The arena (jobs.md J13): TournamentPanel in TournamentAnchor, opened from the match hub's first item.</summary>
public class TournamentTests
{
    internal static void OpenArena(GameRun run)
    {
        run.LogInToMain();
        run.Do("click ScorllItemButton(Clone)3/UpButton");
        Assert.True(run.RunUntil(() => GameRun.Shown("MatchItem0")), "the match hub did not open");
        run.Do("click MatchItem0");
        // It waits for the second opponent's name, not the first, so the list holds at least two
        // entries before callers read it.
        Assert.True(run.RunUntil(() => GameRun.Shown("E_Tournament_SOHOCards2/LabelName")), "the arena did not list the opponents");
    }

    [Fact]
    public void TheArenaListsTheOpponentsAndStartingSendsTheChosenIdAndShowsTheStaminaShopWhenPowerIsShort()
    {
        // Only the start reply changes. Its text must match arena.txt's spacing exactly, or
        // Replace leaves the ok reply in place and no shortage is shown.
        string replies = GameRun.Replies("login.txt", "enter.txt", "arena.txt")
            .Replace("/zqtx/arena/start       msg=ok", "/zqtx/arena/start msg=arena_power_not_enough");
        using (GameRun run = new GameRun(replies))
        {
            OpenArena(run);
            Assert.False(GameRun.Shown("MatchCheckAnchor"));
            Assert.Equal("20/40", GameRun.Label("LabelVatailyNum"));
            Assert.Equal("Rival", GameRun.Label("E_Tournament_SOHOCards1/LabelName"));
            Assert.Equal("650", GameRun.Label("E_Tournament_SOHOCards1/LabelTeamAttack"));
            Assert.Equal("Tiger", GameRun.Label("E_Tournament_SOHOCards2/LabelName"));
            Assert.False(GameRun.Shown("EnemyPanel"));
            run.Do("click Image ButtonEnemy");
            Assert.True(run.RunUntil(() => GameRun.Label("E_Tournament_EnemyCards1/LabelName") == "Avenger"), "the enemy tab did not list the enemy reply");
            run.Do("click Image ButtonSoHo");

            // VS shows the confirm panel at once, so no frames are run before it is checked.
            run.Do("click E_Tournament_SOHOCards1/ButtonVS");
            Assert.True(GameRun.Shown("ResaultPanel"));
            Assert.Equal("Rival", GameRun.Label("LabelSelectPlayerName"));
            Assert.Equal("+120", GameRun.Label("LabelVictoryGoldNum"));
            // result_exp.txt: level 2 gives 40
            Assert.Equal("+40", GameRun.Label("LabelVictoryExpNum"));

            run.Do("click ButtonOK");
            Assert.True(run.RunUntil(() => GameRun.Shown("BuyPropAskPanel")), "the power shortage was not shown");
            Assert.Equal("\"700001\"", run.Requests("/zqtx/arena/start").Single().Text("id"));
            // The shortage message is two language strings joined: 608, then 680.
            Assert.Equal(DataManager.GetLanguage(608) + DataManager.GetLanguage(680), GameRun.Label("LabelTellToManager"));
            Assert.False(GameRun.Shown("ResaultPanel"));
        }
    }

    /// <summary>The pushes that follow the ok start reply in arena.txt: the match report, then the rewards;
    /// the report's rounds may be replaced.</summary>
    internal static void PushAfterStart(GameRun run, string rounds = null)
    {
        // In arena.txt, lines starting with '>' are server pushes, and they are sent in file
        // order.
        foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "replies", "arena.txt")).Where(l => l.StartsWith(">")))
        {
            string push = line.Substring(1).Trim();
            // The given rounds replace the report's two shots so that a caller can script other
            // match events. The pattern must match arena.txt exactly, or the report goes out
            // unchanged.
            if (rounds != null)
                push = push.Replace("[[{shoot,0,900001,900002}],[{shoot,0,900011,900001}]]", rounds);
            // The first space splits the message name from its body, and the body is passed with
            // its leading space.
            int space = push.IndexOf(' ');
            run.Server.Push(ReplyBook.ParseMessage(push.Substring(0, space), push.Substring(space)));
        }
    }

    [Fact]
    public void AStartedMatchIsPlayedToTheEndScreenWithItsScoreAndRewardsAndReturnGoesBackToTheArena()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt", "arena.txt")))
        {
            OpenArena(run);
            run.Do("click E_Tournament_SOHOCards1/ButtonVS");
            run.Do("click ButtonOK");
            // The pushes are sent only after the start request has been seen, so they arrive after
            // it.
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/arena/start").Count == 1));
            PushAfterStart(run);

            // the line-up show before the match: each tap moves it on once it may be skipped
            Assert.True(run.RunUntil(() => GameRun.Label("LabelTitelTeamName2") == "Rival"), "the match report did not start the match");
            Assert.Equal("Coach", GameRun.Label("LabelTitelTeamName1"));
            Assert.False(GameRun.Shown("TournamentAnchor"));
            // The tap repeats on every check because the show ignores taps until it may be
            // skipped, and RunUntil keeps tapping until MatchPanel appears.
            Assert.True(run.RunUntil(() => { run.Do("click AnimationMathBeginPanel"); return GameRun.Shown("MatchPanel"); }), "the line-up show did not lead to the match");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelTeamName2") == "Rival"), "the match screen did not show the teams");

            // Jumping skips the rest of the playback, and the score and shots checked next come
            // from the pushed report.
            run.Do("click ButtonJump");
            Assert.True(run.RunUntil(() => GameRun.Shown("GameEndPanel") && !GameRun.Shown("MatchAnchor")), "jumping did not end the match");
            Assert.Equal("2", GameRun.Label("LabelOwnGoalNUm"));
            Assert.Equal("0", GameRun.Label("LabelMatchGoalNUm"));
            Assert.Equal("Rival", GameRun.Label("LabelMatchPlayerName"));
            Assert.Equal("2", GameRun.Label("LabelOwnShotNum"));

            // Two reward animations follow, and each needs its own tap before FinalPanel appears.
            run.Do("click LabelTipsClick");
            // first the item of the arena push, then the level-up of the role push, each closed by a tap
            Assert.True(run.RunUntil(() => GameRun.Shown("AnimationGetCardPanel/LabelForTypeOne")), "the item reward was not shown");
            run.Do("click AnimationGetCardPanel");
            Assert.True(run.RunUntil(() => GameRun.Shown("AnimationManagersLevelUpPanel/LabelTipsClick")), "the level-up was not shown");
            run.Do("click AnimationManagersLevelUpPanel");
            Assert.True(run.RunUntil(() => GameRun.Shown("FinalPanel")), "the statistics did not lead to the rewards");
            Assert.Equal("+120", GameRun.Label("FinalPanel/LabelMoney"));
            Assert.Equal("+30", GameRun.Label("LabelExp"));
            // Language 831 is a format string, filled here with the beaten opponent's name.
            Assert.Equal(string.Format(DataManager.GetLanguage(831), "Rival"), GameRun.Label("LabelVictoryTipText"));

            run.Do("click Image ButtonReturn");
            // Return must remove GameEndAnchor and show the arena panel again, with the main
            // background behind it.
            Assert.True(run.RunUntil(() => GameRun.Shown("TournamentPanel") && !GameRun.Shown("GameEndAnchor")), "return did not go back to the arena");
            Assert.True(GameRun.Shown("MainBgAnchor"));
        }
    }
}
