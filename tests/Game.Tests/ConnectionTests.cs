/*
 * Drives a logged-in run through a pushed account message that reports a login elsewhere, then
 * checks that the reconnect panel appears and that confirming it logs in again as the same account
 * and fetches the user again.
 */
using System.Linq;
using GameServer;
using Xunit;

/// <summary>The account push, the dropped connection and the reconnect (jobs.md J3 and J37).</summary>
public class ConnectionTests
{
    [Fact]
    public void AnOtherLoginDropsTheConnectionAndOkReconnectsWithTheSameAccount()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt")))
        {
            run.LogInToMain();

            run.Server.Push(ReplyBook.ParseMessage("account", "msg=other_login"));
            Assert.True(run.RunUntil(() => GameRun.Label("ReConnitonPanel/LabelInfo") == DataManager.GetLanguage(635)));
            Assert.Equal(DataManager.GetLanguage(636), GameRun.Label("LabelValidateInfo"));

            run.Do("click ButtonOK");
            // A count of 2 means the first login plus the reconnect, and the panel must also have
            // gone by then.
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/user_login").Count == 2 && !GameRun.Shown("ReConnitonPanel")));
            Assert.Equal("\"coach1\"", run.Requests("/zqtx/user_login")[1].Text("userid"));
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/role/get_user").Count == 2));
        }
    }
}
