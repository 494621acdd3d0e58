using System.Linq;
using GameServer;
using Xunit;

/// <summary>
/// Achievements (jobs.md J29): main-screen button 9 opens AchievementPanel in AchievementAnchor, which
/// lists AchievementEntitySys's achievements from /zqtx/achieve/init and the "achieve" push.
/// enter.txt: achievement 1 in progress (-1) at 2 of 5, achievement 3 claimable (0).
/// </summary>
public class AchievementTests
{
    private static void OpenAchievements(GameRun run)
    {
        run.LogInToMain();
        run.Do("click ScorllItemButton(Clone)9/UpButton");
        Assert.True(run.RunUntil(() => GameRun.Shown("AchieveItem1") && !GameRun.Shown("MainPanel")), "the achievement screen did not list the achievements");
    }

    [Fact]
    public void TheScreenListsTheAchievementsClaimableFirstAndTheMainPageButtonReturns()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt")))
        {
            OpenAchievements(run);
            Assert.Single(run.Requests("/zqtx/achieve/init"));
            // names, descriptions and targets from achieve.txt
            Assert.Equal("首场胜利", GameRun.Label("AchieveItem0/LabelName"));
            Assert.Equal("赢得一场比赛", GameRun.Label("AchieveItem0/LabelContent"));
            Assert.Equal("1/1", GameRun.Label("AchieveItem0/LabelProgress"));
            Assert.True(GameRun.Shown("AchieveItem0/ButtonGet"));
            Assert.Equal("初出茅庐", GameRun.Label("AchieveItem1/LabelName"));
            Assert.Equal("2/5", GameRun.Label("AchieveItem1/LabelProgress"));
            Assert.False(GameRun.Shown("AchieveItem1/ButtonGet"));
            Assert.False(GameRun.Shown("AchieveItem1/SpriteGot"));

            run.Do("click ButtonMainPage");
            Assert.True(run.RunUntil(() => GameRun.Shown("MainPanel") && !GameRun.Shown("AchievementAnchor")), "the main screen did not come back");
        }
    }

    [Fact]
    public void ClaimingAnAchievementSendsItsIdAndTheRowShowsItClaimed()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt")))
        {
            OpenAchievements(run);
            run.Do("click AchieveItem0/ButtonGet");
            // the claimed achievement sorts after the one in progress
            Assert.True(run.RunUntil(() => GameRun.Shown("AchieveItem1/SpriteGot")), "the claim did not show on the row");
            Assert.Equal("3", run.Requests("/zqtx/achieve/award").Single().Text("id"));
            Assert.Equal("首场胜利", GameRun.Label("AchieveItem1/LabelName"));
            Assert.False(GameRun.Shown("AchieveItem1/ButtonGet"));
            Assert.Equal("初出茅庐", GameRun.Label("AchieveItem0/LabelName"));
        }
    }

    [Fact]
    public void AnAchievePushChangesARowWhileTheScreenIsOpen()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt")))
        {
            run.LogInToMain();
            AchievementEntitySys sys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ACHIEVE) as AchievementEntitySys;
            sys.m_nOpenId = 3;
            run.Do("click ScorllItemButton(Clone)9/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("AchieveItem1") && !GameRun.Shown("MainPanel")), "the achievement screen did not open");
            // the button resets the screen's choice to the default type and item
            Assert.Equal(0, sys.m_nOpenId);

            // achievement 1 reached its target and can be claimed
            run.Server.Push(ReplyBook.ParseMessage("achieve", "msg=[{1,0,{5},0}]"));
            Assert.True(run.RunUntil(() => GameRun.Label("AchieveItem1/LabelProgress") == "5/5"), "the push did not change the row");
            Assert.Equal("初出茅庐", GameRun.Label("AchieveItem1/LabelName"));
            Assert.True(GameRun.Shown("AchieveItem1/ButtonGet"));

            // the bottom bar's button back to the main screen is another way out
            Assert.True(run.RunUntil(() => GameRun.Shown("MianPanelButton")));
            run.Do("click MianPanelButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("MainPanel") && !GameRun.Shown("AchievementAnchor")), "the main screen did not come back");
        }
    }
}
