using System.Linq;
using Xunit;

/// <summary>The help pages opened from the main screen's side button (jobs.md J34).</summary>
public class HelpTests
{
    [Fact]
    public void ChoosingATitleShowsItsHelpTextsAndTheMainPageButtonReturns()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt")))
        {
            run.LogInToMain();

            run.Do("click 1HelpBtn");
            // the first title is chosen when the bars have slid back in
            Assert.True(run.RunUntil(() => GameRun.Shown("Content1")), "the help panel did not list the first title's items");
            Assert.Equal(new[] { "球队", "强化", "背包" },
                new[] { "Title1", "Title2", "Title3" }.Select(t => GameRun.Label(t + "/LabelButtonText")));
            Assert.False(GameRun.Shown("MainPanel"));

            run.Do("click Title2");
            Assert.True(run.RunUntil(() => GameRun.Label("Content1/LabelItemTitleText") == "强化"));
            Assert.Equal("用其他卡牌为球员增加经验", GameRun.Label("Content1/LabelContentText"));
            Assert.False(GameRun.Shown("Content2"));

            // an item with no screen to jump to (-1) keeps the help page and its text
            run.Do("click Content1");
            run.Frames(10);
            Assert.Equal("用其他卡牌为球员增加经验", GameRun.Label("Content1/LabelContentText"));
            Assert.True(GameRun.Shown("HelpPanel"));

            run.Do("click Title1");
            Assert.True(run.RunUntil(() => GameRun.Shown("Content2")));
            Assert.Equal("阵型", GameRun.Label("Content1/LabelItemTitleText"));
            Assert.Equal("战术", GameRun.Label("Content2/LabelItemTitleText"));
            Assert.Equal("在球队界面选择战术", GameRun.Label("Content2/LabelContentText"));

            run.Do("click Image ButtonReturnMainPage");
            Assert.True(run.RunUntil(() => GameRun.Shown("MainPanel") && !GameRun.Shown("HelpPanel")), "the main screen did not come back");

            // the bag's item (UiJump row 2) opens the bag on its goods tab
            run.Do("click 1HelpBtn");
            Assert.True(run.RunUntil(() => GameRun.Shown("Title3")), "the help panel did not open again");
            run.Do("click Title3");
            Assert.True(run.RunUntil(() => GameRun.Label("Content1/LabelItemTitleText") == "道具"));
            run.Do("click Content1");
            Assert.True(run.RunUntil(() => GameRun.Shown("E_CARDS_ITEMCards1")), "the bag did not open on its goods");
            Assert.False(GameRun.Shown("PlayerPanel"));
        }
    }
}
