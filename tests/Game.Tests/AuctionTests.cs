/*
 * Drives the auction screen through GameRun against the canned replies of login.txt, enter.txt and
 * auction.txt, clicking named UI objects and pushing server messages. The first test follows a
 * full bid: open the panel from the side button, switch lots, raise the price in the confirm box,
 * send the bid, then close the auction by push while the panel is still open. The second test uses
 * bidding_status pushes alone to hide and show the side button on the main screen.
 */
using System.Linq;
using GameServer;
using Xunit;

/// <summary>The auction (jobs.md J30): AuctionPanel in AuctionAnchor, opened by MainPanel's side button while the auction is open.</summary>
public class AuctionTests
{
    /// <summary>enter.txt has the auction open (status 0).</summary>
    private static readonly string Open = GameRun.Replies("login.txt", "enter.txt", "auction.txt");

    [Fact]
    public void ABidOnTheChosenLotSendsItsSidAndMoneyAndClosingTheAuctionHidesTheButton()
    {
        using (GameRun run = new GameRun(Open))
        {
            run.LogInToMain();
            Assert.True(run.RunUntil(() => GameRun.Shown("3AuctionBtn")), "the open auction did not show the side button");

            run.Do("click 3AuctionBtn");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelMaxPriceValue") == "120"), "the auction panel did not show the lot");
            Assert.Equal("Lions", GameRun.Label("LabelAuctionName"));
            Assert.Equal(new[] { "Bears", "Lions" }, new[] { "info1", "info2" }.Select(i => GameRun.Label(i + "/LabelHistoryName")));
            Assert.Equal("100", GameRun.Label("info1/LabelHistoryValue"));
            Assert.True(GameRun.Shown("CardItem1/Selected"));
            Assert.False(GameRun.Shown("CardItem2/Selected"));
            // Opening the panel asks for its lot without a sid; only choosing a card sends one,
            // which is the second init request checked below.
            Assert.Null(run.Requests("/zqtx/bidding/init").Single().Text("sid"));

            run.Do("click CardItem2");
            Assert.True(run.RunUntil(() => GameRun.Shown("CardItem2/Selected")), "choosing the second card did not show its lot");
            Assert.Equal("10002", run.Requests("/zqtx/bidding/init")[1].Text("sid"));
            Assert.Equal("Wolves", GameRun.Label("LabelAuctionName"));
            Assert.False(GameRun.Shown("CardItem1/Selected"));

            // the bid starts at the top price plus one step; one more step stays below the coach's 100 rmb
            run.Do("click Image ButtonStartAuction");
            // The wait also requires a third init request, which opening the confirm box sends.
            Assert.True(run.RunUntil(() => GameRun.Shown("ConfirmAuctionPanel") && run.Requests("/zqtx/bidding/init").Count == 3));
            // A few more frames let the box fill in its price before it is read.
            run.Frames(5);
            Assert.Equal("40", GameRun.Label("LabelSelfPriceValue"));
            run.Do("click ButtonAddOnce");
            // Going from 40 to 50 makes one step 10, so the lot's top price before the bid was 30.
            Assert.Equal("50", GameRun.Label("LabelSelfPriceValue"));

            run.Do("click ButtonConfirm");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelMaxPriceValue") == "50"), "the bid was not followed by the new top price");
            Request bid = run.Requests("/zqtx/bidding/bidding").Single();
            Assert.Equal("10002", bid.Text("sid"));
            Assert.Equal("50", bid.Text("money"));
            // The name label now shows the coach, the new top bidder, next to the bid's 50 as the
            // top price.
            Assert.Equal("Coach", GameRun.Label("LabelAuctionName"));
            Assert.False(GameRun.Shown("ConfirmAuctionPanel"));
            Assert.Equal("竞拍成功", GameRun.Label("LabelPrompt"));
            Assert.Equal("距离竞拍结束", GameRun.Label("LabelCounsTitle"));

            // closing the auction while its panel is open goes back to the main screen without the button
            run.Server.Push(ReplyBook.ParseMessage("bidding_status", "status=1b"));
            Assert.True(run.RunUntil(() => GameRun.Shown("MainPanel") && !GameRun.Shown("AuctionPanel")), "closing the auction did not return to the main screen");
            // Waiting for the rebuilt scroll buttons stops the next assertion from passing before
            // the main screen has built any side buttons at all.
            Assert.True(run.RunUntil(() => GameRun.Shown("ScorllItemButton(Clone)11/UpButton")), "the main screen did not build its buttons");
            Assert.False(GameRun.Shown("3AuctionBtn"));
        }
    }

    [Fact]
    public void ABiddingStatusPushOnTheMainScreenShowsAndHidesTheButton()
    {
        using (GameRun run = new GameRun(Open))
        {
            run.LogInToMain();
            Assert.True(run.RunUntil(() => GameRun.Shown("3AuctionBtn")), "the open auction did not show the side button");

            // status=1b closes the auction and status=0b reopens it, and the button follows each
            // push while the main screen stays open.
            run.Server.Push(ReplyBook.ParseMessage("bidding_status", "status=1b"));
            Assert.True(run.RunUntil(() => !GameRun.Shown("3AuctionBtn")), "the closing push did not hide the button");

            run.Server.Push(ReplyBook.ParseMessage("bidding_status", "status=0b"));
            Assert.True(run.RunUntil(() => GameRun.Shown("3AuctionBtn")), "the opening push did not show the button");
        }
    }
}
