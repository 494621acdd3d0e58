/*
 * Drives the ladder screen through a scripted GameRun. Each test builds the replies with the coach
 * raised to level 8 and opens the ladder from the match hub through OpenLadder. It then clicks,
 * waits on labels and counts the requests the run recorded. The first test checks the places shown
 * from the init reply and the queue countdown, where leaving early sends no start and staying
 * sends one. It also checks the game-end push. The second test edits the init reply to carry a
 * cooldown and checks that going to battle offers clean_cd instead of the countdown.
 */
using GameServer;
using Xunit;

/// <summary>The ladder match (jobs.md J15): LadderMatchPanel in LadderMatchAnchor, opened from the match hub.</summary>
public class LadderTests
{
    /// <summary>enter.txt's coach with exp 3000 instead of 120: level 8 by role_exp.txt, the ladder's unlock level.</summary>
    private static string Level8(string ladder)
    {
        // The ladder replies are joined after the level-8 login replies with a newline, so one
        // reply text serves both login and ladder.
        return GameRun.WithExp(3000) + "\n" + ladder;
    }

    /// <summary>
    /// Every test here starts with this call. It asserts that MatchItem2 is unlocked at level 8 and
    /// that opening the ladder sent exactly one init request.
    /// </summary>
    private static void OpenLadder(GameRun run)
    {
        run.LogInToMain();
        run.Do("click ScorllItemButton(Clone)3/UpButton");
        Assert.True(run.RunUntil(() => GameRun.Shown("MatchItem2")), "the match list was not built");
        Assert.False(GameRun.Shown("MatchItem2/OnLock"));
        run.Do("click MatchItem2");
        Assert.True(run.RunUntil(() => GameRun.Shown("LadderMatchPanel") && !GameRun.Shown("MatchCheckAnchor")), "the ladder did not open");
        Assert.Single(run.Requests("/zqtx/ladders/init"));
    }

    [Fact]
    public void TheLadderShowsTheCoachsPlaceAndGoesToBattleOnlyWhenTheCountdownEnds()
    {
        using (GameRun run = new GameRun(Level8(GameRun.Replies("ladder.txt"))))
        {
            OpenLadder(run);
            Assert.True(run.RunUntil(() => GameRun.Label("LabelPlayerRankNum") == "12"), "the init reply's rank was not shown");
            Assert.Equal("1150", GameRun.Label("LabelLadderIntegrationNum"));
            Assert.Equal("60%", GameRun.Label("LabelLadderWinningNum"));
            Assert.Equal("8", GameRun.Label("PlayerInforPanel/LabelLevelNum"));
            Assert.Equal("Lions", GameRun.Label("PlayerRankInfor1/LabelPlayerName"));
            Assert.Equal("1150", GameRun.Label("PlayerRankInfor3/LabelPlayerIntegration"));
            Assert.False(GameRun.Shown("objCdTip"));

            // leaving the queue before the countdown ends sends nothing
            run.Do("click Image ButtonIn");
            // Checked right after the click with no frames run, so entering the queue shows the
            // tip and the leave button at once.
            Assert.True(GameRun.Shown("TimeTip") && GameRun.Shown("Image ButtonOut"));
            // Waiting for 7 proves the countdown is ticking down from its start of 10.
            Assert.True(run.RunUntil(() => GameRun.Label("LabelSecondNum") == "7"), "the countdown did not run");
            run.Do("click Image ButtonOut");
            Assert.False(GameRun.Shown("TimeTip"));
            // Running 300 frames before checking for start requests shows that leaving the queue
            // stops the countdown, not just the tip.
            run.Frames(300);
            Assert.Empty(run.Requests("/zqtx/ladders/start"));

            // staying in the queue counts down to 0, then asks to start a ladder match
            run.Do("click Image ButtonIn");
            Assert.Equal("10", GameRun.Label("LabelSecondNum"));
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/ladders/start").Count == 1), "the start was not sent");
            Assert.Equal("0", GameRun.Label("LabelSecondNum"));
            MatchEntitySys match = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
            Assert.Equal(eMatchType.E_MT_LADDER, match.itfMatchType);
            // Ten more frames after the first start still leave one start request, so reaching 0
            // sends the start only once.
            run.Frames(10);
            Assert.Single(run.Requests("/zqtx/ladders/start"));

            // the game-end push updates the place and puts the newest match first
            run.Server.Push(ReplyBook.ParseMessage("ladders", "msg={10,1180,0,62,{\"40001\",\"Coach\",\"1:0\",\"Tigers\",\"40001\",\"r2\"},320,[{money,100}],[{1,\"Lions\",1500},{2,\"Coach\",1180}]}"));
            Assert.True(run.RunUntil(() => GameRun.Label("LabelPlayerRankNum") == "10"), "the game-end push was not shown");
            Assert.Equal("1180", GameRun.Label("LabelLadderIntegrationNum"));
            // The 30 asserted here is the rise from the init reply's 1150 to the pushed 1180.
            Assert.Equal(30, (Global.GetMainPlayer().GetSystem(EntitySystemType.EST_LADDERMATCH) as LadderMatchEntitySys).nAddIntegrationNum);
            Assert.True(GameRun.Shown("Image ButtonIn") && !GameRun.Shown("Image ButtonOut"));
            run.Do("click ButtonVideo");
            // The pushed match with Tigers now comes before the Lions match from the init reply.
            Assert.Equal("Tigers", GameRun.Label("MatchRoad1/LabelMatchPlayerName"));
            Assert.Equal("Lions", GameRun.Label("MatchRoad2/LabelMatchPlayerName"));

            run.Do("click ButtonMainPage");
            Assert.True(run.RunUntil(() => GameRun.Shown("MatchCheckPanel") && !GameRun.Shown("LadderMatchAnchor")), "the ladder did not return to the hub");
        }
    }

    [Fact]
    public void DuringACooldownGoingToBattleOffersToCleanItInstead()
    {
        // the init reply with 600 s of cooldown and match state 1
        string ladder = GameRun.Replies("ladder.txt").Replace("1150,0,0,60,", "1150,600,1,60,");
        using (GameRun run = new GameRun(Level8(ladder)))
        {
            OpenLadder(run);
            // A 600 s cooldown shows as 00:09:xx once it has counted down. The ?? "" covers the
            // label being null before the tip is built.
            Assert.True(run.RunUntil(() => (GameRun.Label("objCdTip/LabelCd") ?? "").StartsWith("00:09:")), "the cooldown was not counted down");

            run.Do("click Image ButtonIn");
            Assert.True(run.RunUntil(() => GameRun.Shown("ConfirmMessagePanel/ButtonSubmit")), "cleaning the cooldown was not offered");
            // The expected text is language entry 846 filled in with 1.
            Assert.Equal(string.Format(DataManager.GetLanguage(846), 1), GameRun.Label("ConfirmMessagePanel/LabelValidateInfo"));
            Assert.False(GameRun.Shown("TimeTip"));

            run.Do("click ConfirmMessagePanel/ButtonSubmit");
            Assert.True(run.RunUntil(() => !GameRun.Shown("objCdTip")), "the clean reply did not end the cooldown");
            Assert.Single(run.Requests("/zqtx/ladders/clean_cd"));

            // with the cooldown gone the countdown starts
            run.Do("click Image ButtonIn");
            Assert.True(GameRun.Shown("TimeTip"));
            // Only the tip is shown; no start is sent right after the click, as in the first test.
            Assert.Empty(run.Requests("/zqtx/ladders/start"));
        }
    }
}
