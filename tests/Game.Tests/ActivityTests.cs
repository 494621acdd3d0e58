using System.Linq;
using GameServer;
using Xunit;

/// <summary>The activities (jobs.md J21): ActivityPanel in ActivityAnchor, opened by the main screen's scroll button 1.</summary>
public class ActivityTests
{
    /// <summary>enter.txt's init chain gives the titles; the first gift code exchange is answered "got", the next one "ok".</summary>
    private static readonly string Replies = GameRun.Replies("login.txt", "enter.txt")
        + "\n/zqtx/gift/award msg=got\n" + GameRun.Replies("activity.txt");

    [Fact]
    public void TheListShowsTheTitlesAndAGiftCodeIsExchanged()
    {
        using (GameRun run = new GameRun(Replies))
        {
            run.LogInToMain();

            run.Do("click ScorllItemButton(Clone)1/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("ActivityTitle10/LabelButtonText")), "the activity list was not built");
            Assert.Equal("Training", GameRun.Label("ActivityTitle7/LabelButtonText"));
            Assert.Equal("Special training", GameRun.Label("ActivityTitle8/LabelButtonText"));
            Assert.Equal("Gift code", GameRun.Label("ActivityTitle10/LabelButtonText"));

            run.Do("click ActivityTitle10");
            Assert.True(run.RunUntil(() => GameRun.Shown("GiftBagexchangeActivityPanel")), "the gift code activity did not open");
            Assert.Equal(DataManager.GetLanguage(813), GameRun.Label("Labelkey"));

            // without a code nothing is sent
            run.Do("click ButtonExchange");
            Assert.True(run.RunUntil(() => GameRun.Label("MessagePanel/LabelValidateInfo") == DataManager.GetLanguage(645)), "the missing code was not told");
            Assert.Empty(run.Requests("/zqtx/gift/award"));
            run.Do("click MessagePanel");

            run.Do("type GiftBagexchangeActivityPanel/Input GIFT-2014");
            run.Do("click ButtonExchange");
            Assert.True(run.RunUntil(() => GameRun.Label("MessagePanel/LabelValidateInfo") == DataManager.GetLanguage(785)), "the got reply was not shown");
            Assert.Equal("\"GIFT-2014\"", run.Requests("/zqtx/gift/award").Single().Text("cdkey"));
            Assert.Equal("GIFT-2014", GameRun.Label("Labelkey"));
            run.Do("click MessagePanel");

            // a code that is accepted clears the input
            run.Do("click ButtonExchange");
            Assert.True(run.RunUntil(() => GameRun.Label("MessagePanel/LabelValidateInfo") == DataManager.GetLanguage(787)), "the ok reply was not shown");
            Assert.Equal(2, run.Requests("/zqtx/gift/award").Count);
            Assert.Equal(DataManager.GetLanguage(813), GameRun.Label("Labelkey"));
        }
    }

    [Fact]
    public void TrainingCountsTheSessionAndThenWaitsForTheCountdown()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt", "activity.txt")))
        {
            run.LogInToMain();
            run.Do("click ScorllItemButton(Clone)1/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("ActivityTitle7")), "the activity list was not built");

            run.Do("click ActivityTitle7");
            Assert.True(run.RunUntil(() => GameRun.Shown("TrainingActivityPanel")), "the training activity did not open");
            Assert.Equal("9", GameRun.Label("LabelTip2"));
            Assert.False(GameRun.Shown("BootomTime"));

            run.Do("click ButtonTraining");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelPrompt") == DataManager.GetLanguage(727)), "the training was not confirmed");
            Assert.Single(run.Requests("/zqtx/training/training"));
            Assert.Equal("8", GameRun.Label("LabelTip2"));
            Assert.Equal(string.Format(DataManager.GetLanguage(802), 1, 8), GameRun.Label("LabelHadTrainingNumTip"));
            Assert.True(GameRun.Shown("BootomTime"));

            // while the countdown runs no new session is asked for
            run.Do("click ButtonTraining");
            Assert.True(run.RunUntil(() => GameRun.Label("MessagePanel/LabelValidateInfo") == DataManager.GetLanguage(717)), "the countdown was not told");
            Assert.Single(run.Requests("/zqtx/training/training"));
        }
    }
}
