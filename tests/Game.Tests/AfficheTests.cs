using GameServer;
using Xunit;

/// <summary>The notice ticker (jobs.md J26): AffichePanel on MainAnchor's ShowMessageInfosPanel, fed by the "radio" push.</summary>
public class AfficheTests
{
    [Fact]
    public void ARadioPushShowsItsTextInTheTickerAndItsLinkJumpsToThePanelUiJumpNames()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt")))
        {
            run.LogInToMain();
            Assert.True(run.RunUntil(() => GameRun.Shown("ShowMessageInfosPanel") && !GameRun.Shown("MessageBg")), "the empty ticker is not hidden");

            // a system notice without template (-1): a plain text, an inner link to window 4 (role info, UiJump 1006)
            // and an outer link to a url
            run.Server.Push(ReplyBook.ParseMessage("radio", "msg={1,-1,[{0,-1,{-1,\"Cup final tonight \"}},"
                + "{1,4,{-1,\"coach\"}},{2,-1,{\"http://news.example/cup\",\"news\"}}]}"));
            Assert.True(run.RunUntil(() => GameRun.Shown("MessageHtml/HtmlText")), "the notice is not in the ticker");
            Assert.Equal("Cup final tonight coachnews", GameRun.Label("MessageHtml/HtmlText"));
            Assert.Equal("coach", GameRun.Label("MessageHtml/INLINK-1&4"));

            run.Do("click MessageHtml/INLINK-1&4");
            Assert.True(run.RunUntil(() => GameRun.Shown("ManagersPanel") && !GameRun.Shown("MainPanel")), "the link did not jump to the managers panel");
        }
    }

    /// <summary>A notice with nothing to show is dropped, so the one behind it still reaches the ticker.</summary>
    [Fact]
    public void AnEmptyNoticeDoesNotHoldUpTheNextOne()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt")))
        {
            run.LogInToMain();
            Assert.True(run.RunUntil(() => GameRun.Shown("ShowMessageInfosPanel") && !GameRun.Shown("MessageBg")), "the empty ticker is not hidden");

            run.Server.Push(ReplyBook.ParseMessage("radio", "msg={1,-1,[]}"));
            run.Server.Push(ReplyBook.ParseMessage("radio", "msg={1,-1,[{0,-1,{-1,\"Cup final tonight\"}}]}"));
            Assert.True(run.RunUntil(() => GameRun.Label("MessageHtml/HtmlText") == "Cup final tonight"), "the notice behind the empty one is not in the ticker");
        }
    }
}
