using System.Linq;
using Xunit;

/// <summary>The match select hub opened from the main screen (jobs.md J12), and a match started from it playing by itself.</summary>
public class MatchCheckTests
{
    [Fact]
    public void ALevel2CoachSeesTheLockedMatchesAndCannotOpenTheLadder()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt")))
        {
            run.LogInToMain();

            run.Do("click ScorllItemButton(Clone)3/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("MatchItem5")), "the match list was not built");
            Assert.False(GameRun.Shown("MainAnchor"));
            uint[] names = { 614, 549, 690, 626, 724, 621 };
            for (int i = 0; i < 6; i++)
            {
                Assert.Equal(DataManager.GetLanguage(names[i]), GameRun.Label("MatchItem" + i + "/Label"));
                // only the arena (level 1) is open to a level-2 coach
                Assert.Equal(i > 0, GameRun.Shown("MatchItem" + i + "/OnLock"));
            }
            Assert.Equal(string.Format(DataManager.GetLanguage(855), 8), GameRun.Label("MatchItem2/UnLockDescription"));

            run.Do("click MatchItem2");
            Assert.True(run.RunUntil(() => GameRun.Shown("MessagePanel")));
            Assert.Equal(DataManager.GetLanguage(707), GameRun.Label("LabelValidateInfo"));
            run.Frames(30);
            Assert.False(GameRun.Shown("LadderMatchAnchor"));
            Assert.Empty(run.Requests("/zqtx/ladders/init"));
            Assert.True(GameRun.Shown("MatchCheckPanel"));

            run.Do("click MessagePanel");
            run.Do("click MainPageBtn");
            Assert.True(run.RunUntil(() => GameRun.Shown("MainPanel") && !GameRun.Shown("MatchCheckAnchor")), "the main-page button did not return");
        }
    }

    /// <summary>Starts a match against the arena's first opponent (arena.txt) and taps through the line-up show.</summary>
    private static void StartArenaMatch(GameRun run, string rounds = null)
    {
        int started = run.Requests("/zqtx/arena/start").Count;
        run.Do("click E_Tournament_SOHOCards1/ButtonVS");
        run.Do("click ButtonOK");
        Assert.True(run.RunUntil(() => run.Requests("/zqtx/arena/start").Count == started + 1));
        TournamentTests.PushAfterStart(run, rounds);
        Assert.True(run.RunUntil(() => { run.Do("click AnimationMathBeginPanel"); return GameRun.Shown("MatchAnchor/MatchPanel"); }), "the line-up show did not lead to the match");
    }

    /// <summary>Runs until the end screen shows the report's 2 goals for the coach; the frames it took.</summary>
    private static int FramesToEnd(GameRun run)
    {
        int frames = 0;
        Assert.True(run.RunUntil(() => { frames++; return GameRun.Label("GameEndAnchor/LabelOwnGoalNUm") == "2"; }), "the match did not play to the end screen");
        return frames;
    }

    [Fact]
    public void AnArenaMatchFromTheHubPlaysByItselfToTheEndScreenWithTheReportsScore()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt", "arena.txt")))
        {
            TournamentTests.OpenArena(run);
            StartArenaMatch(run);

            // the match screen counts the report's first goal, and the match ends without Jump
            Assert.True(run.RunUntil(() => GameRun.Label("LabelTeamScore1") == "1"), "the first goal was not played");
            FramesToEnd(run);
            Assert.Equal("0", GameRun.Label("GameEndAnchor/LabelMatchGoalNUm"));
            Assert.False(GameRun.Shown("MatchAnchor"));
        }
    }

    [Fact]
    public void EventsWhoseCardsAreNotOnTheStageDoNotHoldUpTheMatch()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt", "arena.txt")))
        {
            TournamentTests.OpenArena(run);
            // a skill of a player with no card on the stage, a dribble past a member the report does not hold,
            // and a pass from cards that are not on the stage
            StartArenaMatch(run, "[[{shoot,0,900001,900002}],[{ability,0,900005,36001}],[{get,0,900001,999999}],[{b_pass,0,900003,800003,900004,800004}],[{shoot,0,900011,900001}]]");
            FramesToEnd(run);
        }
    }

    [Fact]
    public void TheFastButtonEndsTheSameMatchInFewerFrames()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt", "arena.txt")))
        {
            TournamentTests.OpenArena(run);
            StartArenaMatch(run);
            int normal = FramesToEnd(run);

            run.Do("click Image ButtonReBattle");
            StartArenaMatch(run);
            run.Do("click ButtonFast1");
            Assert.Equal("2", GameRun.Label("MatchAnchor/LabelFast"));
            int fast = FramesToEnd(run);
            Assert.True(fast < normal * 0.75, "twice the speed took " + fast + " frames against " + normal);
        }
    }
}
