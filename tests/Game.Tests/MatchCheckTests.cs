using System.Linq;
using Xunit;

/// <summary>The match select hub opened from the main screen (jobs.md J12).</summary>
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
}
