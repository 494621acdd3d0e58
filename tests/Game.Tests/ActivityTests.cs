/*
 * Checks the activity panel against scripted server replies. Each test logs in, opens the activity
 * list with the main screen's scroll button 1 and picks one activity. It then asserts both the
 * labels shown and the requests recorded under a path such as /zqtx/gift/award. RunUntil advances
 * the run until its condition holds or fails, so each assertion after it reads the state left by
 * the awaited reply. The shared Replies text puts an extra gift award answer ahead of
 * activity.txt's replies. That is how the two exchanges in the first test get different answers.
 */
using System.Linq;
using GameServer;
using Xunit;

/// <summary>The activities (jobs.md J21): ActivityPanel in ActivityAnchor, opened by the main screen's scroll button 1.</summary>
public class ActivityTests
{
    /// <summary>enter.txt's init chain gives the titles (every type); the first gift code exchange is answered "got", the next one "ok".</summary>
    private static readonly string Replies = GameRun.Replies("login.txt", "enter.txt")
        + "\n/zqtx/gift/award msg=got\n" + GameRun.Replies("activity.txt");

    /// <summary>
    /// Walks the gift code panel through three clicks: one with no code, one answered "got" and one
    /// answered "ok".
    /// </summary>
    [Fact]
    public void TheListShowsTheTitlesAndAGiftCodeIsExchanged()
    {
        using (GameRun run = new GameRun(Replies))
        {
            run.LogInToMain();

            run.Do("click ScorllItemButton(Clone)1/UpButton");
            // Title 10 is awaited because it is the last one asserted, so titles 7 and 8 are read
            // only once the list is built.
            Assert.True(run.RunUntil(() => GameRun.Shown("ActivityTitle10/LabelButtonText")), "the activity list was not built");
            Assert.Equal("Training", GameRun.Label("ActivityTitle7/LabelButtonText"));
            Assert.Equal("Special training", GameRun.Label("ActivityTitle8/LabelButtonText"));
            Assert.Equal("Gift code", GameRun.Label("ActivityTitle10/LabelButtonText"));

            run.Do("click ActivityTitle10");
            Assert.True(run.RunUntil(() => GameRun.Shown("GiftBagexchangeActivityPanel")), "the gift code activity did not open");
            // Text 813 is what the code field shows before anything is typed; the last assertion
            // expects the same text once an accepted code clears the field.
            Assert.Equal(DataManager.GetLanguage(813), GameRun.Label("Labelkey"));

            // without a code nothing is sent
            run.Do("click ButtonExchange");
            // An empty field is answered locally with message 645, and the next assertion proves
            // no award request left the client.
            Assert.True(run.RunUntil(() => GameRun.Label("MessagePanel/LabelValidateInfo") == DataManager.GetLanguage(645)), "the missing code was not told");
            Assert.Empty(run.Requests("/zqtx/gift/award"));
            // The message is dismissed before the next step, which waits for a different message
            // text.
            run.Do("click MessagePanel");

            run.Do("type GiftBagexchangeActivityPanel/Input GIFT-2014");
            run.Do("click ButtonExchange");
            Assert.True(run.RunUntil(() => GameRun.Label("MessagePanel/LabelValidateInfo") == DataManager.GetLanguage(785)), "the got reply was not shown");
            // The code is sent as a quoted string, hence the escaped quotes in the expected cdkey
            // value.
            Assert.Equal("\"GIFT-2014\"", run.Requests("/zqtx/gift/award").Single().Text("cdkey"));
            // After the "got" reply the typed code stays in the field, and the next click sends it
            // again.
            Assert.Equal("GIFT-2014", GameRun.Label("Labelkey"));
            run.Do("click MessagePanel");

            // a code that is accepted clears the input
            run.Do("click ButtonExchange");
            // This second click reuses the code left in the field and is answered with message
            // 787.
            Assert.True(run.RunUntil(() => GameRun.Label("MessagePanel/LabelValidateInfo") == DataManager.GetLanguage(787)), "the ok reply was not shown");
            // A count of two shows the second click was sent rather than blocked.
            Assert.Equal(2, run.Requests("/zqtx/gift/award").Count);
            Assert.Equal(DataManager.GetLanguage(813), GameRun.Label("Labelkey"));
        }
    }

    [Fact]
    public void TrainingCountsTheSessionAndThenWaitsForTheCountdown()
    {
        // Uses the plain reply files without the extra gift line, since no code is exchanged here.
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt", "activity.txt")))
        {
            run.LogInToMain();
            run.Do("click ScorllItemButton(Clone)1/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("ActivityTitle7")), "the activity list was not built");

            run.Do("click ActivityTitle7");
            Assert.True(run.RunUntil(() => GameRun.Shown("TrainingActivityPanel")), "the training activity did not open");
            // Before any session LabelTip2 reads 9, and the countdown row BootomTime is hidden.
            Assert.Equal("9", GameRun.Label("LabelTip2"));
            Assert.False(GameRun.Shown("BootomTime"));

            run.Do("click ButtonTraining");
            // Message 727 confirms the session; one training request is sent, the count drops from
            // 9 to 8 and 802 is formatted with 1 done and 8 left.
            Assert.True(run.RunUntil(() => GameRun.Label("LabelPrompt") == DataManager.GetLanguage(727)), "the training was not confirmed");
            Assert.Single(run.Requests("/zqtx/training/training"));
            Assert.Equal("8", GameRun.Label("LabelTip2"));
            Assert.Equal(string.Format(DataManager.GetLanguage(802), 1, 8), GameRun.Label("LabelHadTrainingNumTip"));
            Assert.True(GameRun.Shown("BootomTime"));

            // while the countdown runs no new session is asked for
            run.Do("click ButtonTraining");
            // With the countdown shown, a second click gives message 717 and the request count
            // stays at one.
            Assert.True(run.RunUntil(() => GameRun.Label("MessagePanel/LabelValidateInfo") == DataManager.GetLanguage(717)), "the countdown was not told");
            Assert.Single(run.Requests("/zqtx/training/training"));
        }
    }

    /// <summary>
    /// The Replace works only if activity.txt holds the exact training_info text; it swaps the
    /// leading zeros for three counted sessions and a past time.
    /// </summary>
    [Fact]
    public void TheSessionsOfTheSameDayAMonthAgoDoNotFillToday()
    {
        // three sessions on 13 April at 12:00; get_user's server time is 13 May
        string replies = GameRun.Replies("login.txt", "enter.txt", "activity.txt")
            .Replace("/zqtx/training/training_info msg={0,0,0,", "/zqtx/training/training_info msg={3,3,1397390400,");
        using (GameRun run = new GameRun(replies))
        {
            run.LogInToMain();
            run.Do("click ScorllItemButton(Clone)1/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("ActivityTitle7")), "the activity list was not built");
            run.Do("click ActivityTitle7");
            Assert.True(run.RunUntil(() => GameRun.Shown("TrainingActivityPanel")), "the training activity did not open");

            run.Do("click ButtonTraining");
            // A training request being sent proves the past-dated sessions were not counted
            // against today.
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/training/training").Count == 1), "today's sessions were taken as done");
        }
    }

    [Fact]
    public void ThePanelOpensOnTheLoginActivityAndADayIsClaimed()
    {
        using (GameRun run = new GameRun(Replies))
        {
            run.LogInToMain();
            run.Do("click ScorllItemButton(Clone)1/UpButton");
            // No title is clicked: the login activity is what the panel shows when it opens.
            Assert.True(run.RunUntil(() => GameRun.Shown("LoginActivityPanel/Item3")), "the login activity did not open");
            Assert.Equal(string.Format(DataManager.GetLanguage(803), 2), GameRun.Label("Item2/LabelItemTitleTip"));
            // Day 1 is already claimed and day 3 is not yet claimable, leaving day 2 as the one to
            // claim.
            Assert.True(GameRun.Shown("Item1/Image ButtonHadGet"));
            Assert.True(GameRun.Shown("Item3/Image ButtonNotGet"));

            run.Do("click Item2/Image ButtonCanGet");
            Assert.True(run.RunUntil(() => GameRun.Shown("Item2/Image ButtonHadGet")), "the day was not marked claimed");
            // Unlike the quoted cdkey, the sid is sent as a bare number.
            Assert.Equal("302", run.Requests("/zqtx/la/get_award").Single().Text("sid"));
            // The reward prompt joins text 581, the amount 1000, text 597 and a newline.
            Assert.Equal(DataManager.GetLanguage(581) + "1000" + DataManager.GetLanguage(597) + "\n", GameRun.Label("LabelPrompt"));
            Assert.False(GameRun.Shown("Item2/Image ButtonCanGet"));
        }
    }

    [Fact]
    public void AnExchangeSendsItsSidAndNumber()
    {
        using (GameRun run = new GameRun(Replies))
        {
            run.LogInToMain();
            run.Do("click ScorllItemButton(Clone)1/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("ActivityTitle2")), "the activity list was not built");
            run.Do("click ActivityTitle2");
            Assert.True(run.RunUntil(() => GameRun.Shown("ExchangeActivityPanel/Item2")), "the exchange activity did not open");
            // the goods in the bag: five of the three 46001 asked for, three of the five 46002
            Assert.Equal("5", GameRun.Label("Item1/LabelNumHave"));
            Assert.True(GameRun.Shown("Item2/Image ButtonNotGet"));

            run.Do("click Item1/Image ButtonCanGet");
            // The title's "(1/3)" suffix counts one exchange done out of three allowed.
            Assert.True(run.RunUntil(() => GameRun.Label("Item1/LabelItemTitleTip").EndsWith("(1/3)")), "the exchange was not counted");
            Request request = run.Requests("/zqtx/exchange/execute_exchange").Single();
            Assert.Equal("201", request.Text("sid"));
            Assert.Equal("1", request.Text("num"));
            Assert.Equal(DataManager.GetLanguage(581) + "1000" + DataManager.GetLanguage(597) + "\n", GameRun.Label("LabelPrompt"));
        }
    }

    [Fact]
    public void ALevelAwardNotYetReachedCannotBeClaimed()
    {
        using (GameRun run = new GameRun(Replies))
        {
            run.LogInToMain();
            run.Do("click ScorllItemButton(Clone)1/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("ActivityTitle4")), "the activity list was not built");
            run.Do("click ActivityTitle4");
            Assert.True(run.RunUntil(() => GameRun.Shown("LevelActivityPanel/Item2")), "the level activity did not open");

            // the coach is level 2: the level 2 award is offered, the level 5 one is not
            Assert.Equal(2, Global.GetMainPlayer().GetLevel());
            Assert.True(GameRun.Shown("Item1/Image ButtonCanGet"));
            Assert.False(GameRun.Shown("Item2/Image ButtonCanGet"));
            // The not-reached button is clicked anyway; the 20 frames give any request time to
            // appear before the emptiness check.
            run.Do("click Item2/Image ButtonNotGet");
            run.Frames(20);
            Assert.Empty(run.Requests("/zqtx/ga/get_award"));
        }
    }
}
