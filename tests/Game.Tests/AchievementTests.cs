using System.Linq;
using GameServer;
using Xunit;

/// <summary>
/// Achievements (jobs.md J29): main-screen button 9 opens AchievementAnchor, which has no panel
/// script in the tree, so the screen shows nothing of the achievements. What the job does is the
/// system's: AchievementEntitySys holds the player's achievements from /zqtx/achieve/init and the
/// "achieve" push, so the test reads them from the main player's system.
/// </summary>
public class AchievementTests
{
    [Fact]
    public void TheButtonOpensTheAchievementScreenAndThePushUpdatesTheAchievements()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt")))
        {
            run.LogInToMain();
            AchievementEntitySys sys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ACHIEVE) as AchievementEntitySys;
            // enter.txt: achievement 1 in progress (-1) at 2
            Assert.Single(run.Requests("/zqtx/achieve/init"));
            Assert.Equal(1, sys.ItfListTagAchieveiInfor.Single().nAchieveSid);
            Assert.Equal(-1, sys.ItfListTagAchieveiInfor[0].nState);

            sys.m_nOpenId = 3;
            run.Do("click ScorllItemButton(Clone)9/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("AchievementAnchor") && !GameRun.Shown("MainPanel")), "the achievement screen did not open");
            // the button resets the screen's choice to the default type and item
            Assert.Equal(0, sys.m_nOpenId);

            tagEntityGetAchieveMsgEvent refresh = null;
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.Entity_EVENT_ACHIEVE_MSG, e => refresh = e as tagEntityGetAchieveMsgEvent);
            // achievement 1 reached its target and can be collected; achievement 3 is new
            run.Server.Push(ReplyBook.ParseMessage("achieve", "msg=[{1,0,{5},0},{3,-1,{0},0}]"));
            Assert.True(run.RunUntil(() => refresh != null), "the push did not reach the achievement system");
            Assert.True(refresh.bRefresh);
            Assert.Equal(new[] { 1, 3 }, sys.ItfListTagAchieveiInfor.Select(a => a.nAchieveSid));
            Assert.Equal(new[] { 0, -1 }, sys.ItfListTagAchieveiInfor.Select(a => a.nState));
            Assert.Equal(new[] { "5" }, sys.ItfListTagAchieveiInfor[0].nDoneProgress);
            // achievement 1 can now be collected, as type 1 in achieve.txt
            Assert.True(sys.ChargeCanGet());
            Assert.Equal(1, sys.m_nOpenId);

            // the bottom bar's button back to the main screen is the way out
            Assert.True(run.RunUntil(() => GameRun.Shown("MianPanelButton")));
            run.Do("click MianPanelButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("MainPanel") && !GameRun.Shown("AchievementAnchor")), "the main screen did not come back");
        }
    }
}
