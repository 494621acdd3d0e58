using System;
using System.IO;
using System.Linq;
using GameServer;
using Xunit;

/// <summary>The account push, the dropped connection and the reconnect (jobs.md J3 and J37).</summary>
public class ConnectionTests
{
    private static readonly string Enter = string.Join("\n",
        File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "replies", "enter.txt")).Where(l => !l.StartsWith(">")));

    [Fact]
    public void AnOtherLoginDropsTheConnectionAndOkReconnectsWithTheSameAccount()
    {
        using (GameRun run = new GameRun("/zqtx/user_login msg=login_ok\n" + Enter))
        {
            Assert.True(run.RunUntil(() => GameRun.Shown("StartButton") && !GameRun.Shown("SrvListPanel")));
            run.Do("type AccountInput coach1");
            run.Do("click StartButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("MainPanel")));

            run.Server.Push(ReplyBook.ParseMessage("account", "msg=other_login"));
            Assert.True(run.RunUntil(() => GameRun.Label("ReConnitonPanel/LabelInfo") == DataManager.GetLanguage(635)));
            Assert.Equal(DataManager.GetLanguage(636), GameRun.Label("LabelValidateInfo"));

            run.Do("click ButtonOK");
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/user_login").Count == 2 && !GameRun.Shown("ReConnitonPanel")));
            Assert.Equal("\"coach1\"", run.Requests("/zqtx/user_login")[1].Text("userid"));
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/role/get_user").Count == 2));
        }
    }
}
