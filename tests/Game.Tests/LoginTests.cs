/*
 * Checks start-up and login against plain one-line replies. StartAtLogin builds a run and brings
 * it to the login screen through AtLogin. The tests check the default server, the port and fields
 * of user_login and the trust path through RegistButton. They also cover choosing the second
 * server, the empty-account message that sends nothing, a password error that keeps the login
 * screen, and the escape box that asks to quit.
 */
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>Start-up, the server list and logging in (jobs.md section 1 and J1).</summary>
public class LoginTests
{
    /// <summary>
    /// The trailing newline lets this reply line stand alone or be joined with others.
    /// </summary>
    private const string LoginOk = "/zqtx/user_login msg=login_ok\n";

    private static GameRun StartAtLogin(string replies)
    {
        GameRun run = new GameRun(replies);
        run.AtLogin();
        return run;
    }

    [Fact]
    public void LoadingRunsToTheLoginScreen()
    {
        using (GameRun run = new GameRun(LoginOk))
        {
            Assert.True(run.RunUntil(() => GameRun.Shown("LoadingPanel")));
            Assert.True(run.RunUntil(() => GameRun.Shown("LoginPanel") && !GameRun.Shown("SrvListPanel")));
            Assert.False(GameRun.Shown("LoadingAnchor"));
            run.Do("click SrvButton");
            Assert.Equal("0 : 127.0.0.1 : 9301", GameRun.Label("LabelIndex") + " : " + GameRun.Label("LabelIp"));
        }
    }

    [Fact]
    public void TheTypedAccountLogsInAndLoginOkAsksForThePlayer()
    {
        using (GameRun run = StartAtLogin(LoginOk))
        {
            run.Do("type AccountInput coach1");
            run.Do("click StartButton");
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/role/get_user").Count == 1));
            Request login = run.Requests("/zqtx/user_login").Single();
            // The port comes from the chosen server, 9301 by default. userid is sent quoted and
            // server is sent as 1.
            Assert.Equal(9301, login.Port);
            Assert.Equal("\"coach1\"", login.Text("userid"));
            Assert.Equal("1", login.Text("server"));
        }
    }

    [Fact]
    public void TheOtherStartLogsInThroughTrust()
    {
        using (GameRun run = StartAtLogin("/zqtx/login_trust msg=login_ok\n"))
        {
            run.Do("type AccountInput coach1");
            run.Do("click RegistButton");
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/role/get_user").Count == 1));
            // RegistButton reaches get_user through login_trust alone and sends no user_login.
            Assert.Empty(run.Requests("/zqtx/user_login"));
        }
    }

    [Fact]
    public void ChoosingTheSecondServerLogsInThere()
    {
        using (GameRun run = StartAtLogin(LoginOk))
        {
            run.Do("click SrvButton");
            // #2 picks the second server clone; the show dump must contain its 9302 address.
            Assert.Contains("LabelIp  [UILabel: 127.0.0.1 : 9302]", run.Do("show ButtonSrvTemp(Clone)#2"));
            Assert.Equal("clicked ButtonSrvTemp(Clone)#2", run.Do("click ButtonSrvTemp(Clone)#2"));
            Assert.False(GameRun.Shown("SrvListPanel"));
            run.Do("type AccountInput coach2");
            run.Do("click StartButton");
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/user_login").Count == 1));
            Assert.Equal(9302, run.Requests("/zqtx/user_login").Single().Port);
        }
    }

    [Fact]
    public void AnEmptyAccountShowsText646AndSendsNothing()
    {
        using (GameRun run = StartAtLogin(LoginOk))
        {
            run.Do("click StartButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("MessagePanel")));
            Assert.Equal(DataManager.GetLanguage(646), GameRun.Label("LabelValidateInfo"));
            run.Frames(20);
            // Received is empty, so nothing at all was sent, not only no login.
            Assert.Empty(run.Server.Received);

            // each box closes on its tap, the second as the first
            for (int i = 0; i < 2; i++)
            {
                // Each pass closes the box with a tap and opens it again. The second pass shows
                // that a closed box can be raised again.
                run.Do("click MessagePanel");
                Assert.False(GameRun.Shown("MessagePanel"));
                run.Do("click StartButton");
                Assert.True(GameRun.Shown("MessagePanel"));
            }
        }
    }

    [Fact]
    public void APasswordErrorLeavesThePlayerOnTheLoginScreen()
    {
        using (GameRun run = StartAtLogin("/zqtx/user_login msg=password_error\n"))
        {
            run.Do("type AccountInput coach1");
            run.Do("click StartButton");
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/user_login").Count == 1));
            // After 30 frames the run is still on the login screen and no get_user was sent.
            run.Frames(30);
            Assert.True(GameRun.Shown("LoginPanel"));
            Assert.Empty(run.Requests("/zqtx/role/get_user"));
        }
    }

    [Fact]
    public void EscapeAsksToQuitOnceUntilTheAnswer()
    {
        using (GameRun run = StartAtLogin(LoginOk))
        {
            run.Do("key escape");
            Assert.True(run.RunUntil(() => GameRun.Shown("ConfirmMessagePanel")));
            Assert.Equal(DataManager.GetLanguage(637), GameRun.Label("ConfirmMessagePanel/LabelValidateInfo"));
            // This second escape comes while the box is up. One Cancel then leaves no box shown,
            // so it did not open another.
            run.Do("key escape");
            run.Frames(5);
            run.Do("click ButtonCancel");
            Assert.False(GameRun.Shown("ConfirmMessagePanel"));
            run.Do("key escape");
            Assert.True(run.RunUntil(() => GameRun.Shown("ConfirmMessagePanel")));

            // Submit hands the exit to the SDK, which ends the program as the device does
            run.Do("click ConfirmMessagePanel/ButtonSubmit");
            // QuitRequested is how the run records the exit that the SDK was asked to make.
            Assert.True(EngineLoop.QuitRequested);
        }
    }
}
