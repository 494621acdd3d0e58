using System.Linq;
using GameServer;
using Xunit;

/// <summary>The bag (jobs.md J5): BagPanel in BagAnchor, opened from the main screen's scroll button 6.</summary>
public class BagTests
{
    [Fact]
    public void TheBagListsThePlayersAndUsingAnItemSendsItsSidAndThePushLowersItsCount()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt", "bag.txt")))
        {
            run.LogInToMain();

            run.Do("click ScorllItemButton(Clone)6/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("E_CARDS_PLAYERCards6/LabelName")), "the bag did not list the player cards");
            Assert.False(GameRun.Shown("MainAnchor"));
            // the first page holds the first six of the twelve players of the storage reply, in its order,
            // named from player.txt; the second page is built when it scrolls into view
            string[] names = { "张伟", "李强", "王磊", "刘洋", "陈杰", "杨帆" };
            Assert.Equal(names, Enumerable.Range(1, 6).Select(i => GameRun.Label("E_CARDS_PLAYERCards" + i + "/LabelName")));
            Assert.True(GameRun.Shown("E_CARDS_PLAYERCardsPage2"));
            Assert.Equal("Lv.1", GameRun.Label("E_CARDS_PLAYERCards1/LabelLevel"));
            Assert.Equal(DataManager.GetLanguage(665), GameRun.Label("E_CARDS_PLAYERCards1/LabelUse"));

            // goods: the higher sid first (the main screen sorts the item cards)
            run.Do("click Image ButtonTitel5");
            Assert.True(run.RunUntil(() => GameRun.Shown("E_CARDS_ITEMCards2/LabelHasNum")), "the item tab did not list the goods");
            Assert.False(GameRun.Shown("PlayerPanel"));
            Assert.Equal("精力饮料", GameRun.Label("E_CARDS_ITEMCards1/LabelName"));
            Assert.Equal("3", GameRun.Label("E_CARDS_ITEMCards1/LabelHasNum"));
            Assert.Equal("体力饮料", GameRun.Label("E_CARDS_ITEMCards2/LabelName"));
            Assert.Equal("5", GameRun.Label("E_CARDS_ITEMCards2/LabelHasNum"));

            run.Do("click E_CARDS_ITEMCards1/Image ButtonPropUse");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelPrompt") == DataManager.GetLanguage(667)), "the use reply was not shown");
            Request use = run.Requests("/zqtx/storage/use").Single();
            Assert.Equal("46002", use.Text("sid"));
            Assert.Equal("1", use.Text("num"));
            Assert.Equal("3", GameRun.Label("E_CARDS_ITEMCards1/LabelHasNum"));

            run.Server.Push(ReplyBook.ParseMessage("deduct_storage", "msg=[{goods,{{46002,1}}}]"));
            Assert.True(run.RunUntil(() => GameRun.Label("E_CARDS_ITEMCards1/LabelHasNum") == "2"), "the deduct push did not lower the count");
            Assert.Equal("5", GameRun.Label("E_CARDS_ITEMCards2/LabelHasNum"));

            run.Do("click ButtonMianPage");
            Assert.True(run.RunUntil(() => GameRun.Shown("MainPanel") && !GameRun.Shown("BagAnchor")), "the main-page button did not return");
        }
    }
}
