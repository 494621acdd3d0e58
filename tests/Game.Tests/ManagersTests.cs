/*
 * Checks the manager profile panel. OpenManagers logs in, presses the role button and waits until
 * the line-up label is filled. Both tests then read labels built from the login and enter replies,
 * and leave either through the main-page button or through the close button that appears after the
 * slide-in.
 */
using System.Linq;
using Xunit;

/// <summary>The manager's profile opened from the main background's role button (jobs.md J3).</summary>
public class ManagersTests
{
    /// <summary>
    /// Returns a live GameRun that the caller owns and must dispose, as the using blocks in both
    /// tests do.
    /// </summary>
    private static GameRun OpenManagers()
    {
        GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt"));
        run.LogInToMain();
        run.Do("click ButtonRole");
        // Waiting for a non-null line-up label, not just the panel, makes sure the panel has
        // filled its values before any assertion reads them.
        Assert.True(run.RunUntil(() => GameRun.Shown("ManagersPanel") && GameRun.Label("Lineup/LabelValue") != null), "the managers panel did not open");
        return run;
    }

    [Fact]
    public void TheRoleButtonShowsTheLineUpAndPlayerCountsAndMainPageReturns()
    {
        using (GameRun run = OpenManagers())
        {
            // The request count is kept so the test can later show that opening statistics and
            // leaving the panel sent nothing.
            int requests = run.Server.Received.Count;
            // line-up 31001 of get_array in lineup.txt; the twelve player cards of init_storage by star level in player.txt
            Assert.Equal("3-4-3", GameRun.Label("Lineup/LabelValue"));
            // the team's tactic 32001 of get_array in tactics.txt
            Assert.Equal("防守反击", GameRun.Label("Tactical/LabelValue"));
            // The star counts 1 + 9 + 2 + 0 add up to the twelve player cards in storage.
            Assert.Equal("1", GameRun.Label("ThreeStarPlayer/LabelNumberValue"));
            Assert.Equal("9", GameRun.Label("TwoStarPlayer/LabelNumberValue"));
            Assert.Equal("2", GameRun.Label("FourStarPlayer/LabelNumberValue"));
            Assert.Equal("0", GameRun.Label("SixStarPlayer/LabelNumberValue"));
            // the baby slot of baby/init is empty: no bonus
            Assert.Equal("+0%", GameRun.Label("GoldAddition/LabelAdditionValue"));
            // The role button is hidden while the profile is open, and the close test expects it
            // back afterwards.
            Assert.False(GameRun.Shown("ButtonRole"));

            run.Do("click StatisticalButton");
            Assert.True(GameRun.Shown("StatisticalPanel"));

            run.Do("click ManagersPanel/MainPageButton");
            Assert.True(run.RunUntil(() => !GameRun.Shown("ManagersPanel")), "the managers panel did not close");
            Assert.True(GameRun.Shown("MainPanel"));
            Assert.Equal(requests, run.Server.Received.Count);
        }
    }

    [Fact]
    public void TheCloseButtonAppearsAfterTheSlideInAndBringsBackTheRoleButton()
    {
        using (GameRun run = OpenManagers())
        {
            // The close button is hidden at first and only shows once the slide-in has finished.
            Assert.False(GameRun.Shown("CloseButton"));
            Assert.True(run.RunUntil(() => GameRun.Shown("CloseButton")), "the slide-in did not finish");

            run.Do("click CloseButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("ButtonRole") && !GameRun.Shown("ManagersPanel")), "the close did not slide the panel out");
            Assert.True(GameRun.Shown("MainPanel"));
        }
    }
}
