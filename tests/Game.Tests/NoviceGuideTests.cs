using System.Linq;
using GameServer;
using Xunit;

/// <summary>The novice guide (jobs.md J25): NoviceGuideEntitySys follows noviceGuide.txt and drives NoviceGuideAnchorPanel.</summary>
public class NoviceGuideTests
{
    /// <summary>login.txt with the saved guide root 1 instead of -1 (finished), as a new player's login has it, so the guide starts from its first step.</summary>
    private static readonly string WithGuide = GameRun.Replies("login.txt", "enter.txt")
        .Replace("/zqtx/recruit_guide/get msg=-1", "/zqtx/recruit_guide/get msg=1")
        + "\n" + GameRun.Replies("guide.txt");

    private static NoviceGuideEntitySys Guide()
    {
        return (NoviceGuideEntitySys)Global.GetMainPlayer().GetSystem(EntitySystemType.EST_NOVICEGUIDE);
    }

    [Fact]
    public void FollowingTheGuideMovesItOnAndClosingItSavesItAsFinished()
    {
        using (GameRun run = new GameRun(WithGuide))
        {
            run.LogInToMain();
            // step 1 (shown with the main screen): the arrow and the skip button
            Assert.True(run.RunUntil(() => GameRun.Shown("StretchWidthPanel/OjbGuideArrow")), "the guide did not show its arrow on the main screen");
            Assert.True(Guide().itfActive);
            Assert.Equal(1, Guide().GetAvtiveId());
            Assert.True(GameRun.Shown("ButtonCloseGuide"));

            // following it: the team button opens the team, step 2 shows its arrow there
            run.Do("click ScorllItemButton(Clone)4/UpButton");
            Assert.True(run.RunUntil(() => Guide().GetAvtiveId() == 2 && GameRun.Shown("TeamPanel") && GameRun.Shown("StretchWidthPanel/OjbGuideArrow")),
                "opening the team did not move the guide to step 2");
            Assert.False(GameRun.Shown("ButtonCloseGuide"));

            // back on the main screen step 2 ends: its arrow goes and the guide is saved (no flag), step 3 of root 2 follows
            run.Do("click ButtonMainPanel");
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/recruit_guide/update").Count == 1), "finishing step 2 did not save the guide");
            Assert.Null(run.Requests("/zqtx/recruit_guide/update")[0].Text("flag"));
            Assert.True(run.RunUntil(() => Guide().GetAvtiveId() == 3 && GameRun.Shown("ButtonCloseGuide")), "the guide did not go on with step 3");

            // closing the guide saves it with flag -1 and takes the guide away
            run.Do("click ButtonCloseGuide");
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/recruit_guide/update").Count == 2), "closing the guide sent no save");
            Assert.Equal("-1", run.Requests("/zqtx/recruit_guide/update")[1].Text("flag"));
            Assert.True(run.RunUntil(() => !GameRun.Shown("NoviceGuideAnchor") && Guide().GetAvtiveId() == 0), "the closed guide did not go");
        }
    }
}
