/*
 * Checks the ladder's rule and award pages. The test levels the coach up to the ladder's unlock
 * level, opens the ladder from the match list and presses the rule button. It then switches to the
 * award tab, which changes panels and tab sprites at once, and returns to the ladder with its rank
 * unchanged.
 */
using Xunit;

/// <summary>The rule and award pages (jobs.md J35): RuleAndAwardPanel in RuleAndAwardAnchor, opened from the ladder.</summary>
public class RuleAndAwardTests
{
    [Fact]
    public void TheLadderRuleButtonOpensTheRulePageTheAwardTabShowsTheAwardsAndTheMainPageButtonGoesBack()
    {
        // enter.txt's coach with exp 3000: level 8, the ladder's unlock level (as LadderTests)
        string replies = GameRun.WithExp(3000, "ladder.txt");
        using (GameRun run = new GameRun(replies))
        {
            run.LogInToMain();
            run.Do("click ScorllItemButton(Clone)3/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("MatchItem2")), "the match list was not built");
            run.Do("click MatchItem2");
            // Rank 12 showing means the ladder's reply has been applied, so the rule button is
            // ready.
            Assert.True(run.RunUntil(() => GameRun.Label("LabelPlayerRankNum") == "12"), "the ladder did not open");

            run.Do("click ButtonRule");
            Assert.True(run.RunUntil(() => GameRun.Shown("LadderRulePanel")), "the rule page did not open");
            Assert.Equal("天梯比赛胜利增加积分，失败扣除积分，按积分排名", GameRun.Label("LadderRulePanel/LabelInfo"));
            Assert.False(GameRun.Shown("LadderMatchAnchor"));
            Assert.False(GameRun.Shown("LadderAwardPanel"));

            run.Do("click Image ButtonTitel5");
            // No RunUntil is needed here: the award tab swaps the pages within the click itself.
            Assert.Equal("每天按天梯名次发放荣誉奖励", GameRun.Label("LadderAwardPanel/LabelInfo"));
            Assert.False(GameRun.Shown("LadderRulePanel"));
            // The selected sprite shows on tab 5 and the plain background on tab 4, so both tabs'
            // looks follow the switch.
            Assert.True(GameRun.Shown("Image ButtonTitel5/Sprite (bagbtnselect_1)"));
            Assert.True(GameRun.Shown("Image ButtonTitel4/Background"));

            run.Do("click Image ButtonReturnMainPage");
            Assert.True(run.RunUntil(() => GameRun.Shown("LadderMatchPanel") && !GameRun.Shown("RuleAndAwardAnchor")), "the ladder did not come back");
            // The ladder still shows rank 12 after returning from the rule pages.
            Assert.Equal("12", GameRun.Label("LabelPlayerRankNum"));
        }
    }
}
