/*
 * Checks team creation and entry to the main screen against scripted replies. A user_login reply
 * without a role leads to the team screen, where an emblem and a name are sent in create_role. A
 * normal login goes through the enter replies to the main screen. LogIn types the account and
 * clicks start, and AtTeamScreen and ChooseSecondEmblem build on it, so each test starts at the
 * stage it needs.
 */
using System.Linq;
using GameServer;
using Xunit;

/// <summary>Creating a team and entering the main screen (jobs.md section 1, J2 and J3).</summary>
public class EnterTests
{
    private static readonly string Enter = GameRun.Replies("enter.txt");

    /// <summary>
    /// login is the reply line for user_login and replies holds the rest; joined by a newline they
    /// form one reply script for the run.
    /// </summary>
    private static GameRun LogIn(string login, string replies)
    {
        GameRun run = new GameRun(login + "\n" + replies);
        run.AtLogin();
        run.Do("type AccountInput coach1");
        run.Do("click StartButton");
        return run;
    }

    private static GameRun AtTeamScreen(string replies)
    {
        // The msg=no_role reply to user_login is what leads to the team screen, whose second
        // emblem button marks it as ready.
        GameRun run = LogIn("/zqtx/user_login msg=no_role", replies);
        Assert.True(run.RunUntil(() => GameRun.Shown("TeamIconBtn2")), "the team screen did not open");
        return run;
    }

    private static void ChooseSecondEmblem(GameRun run)
    {
        run.Do("click TeamIconBtn2");
        // CorePlayer showing means the emblem choice was taken.
        Assert.True(run.RunUntil(() => GameRun.Shown("CorePlayer")));
    }

    [Fact]
    public void CreatingATeamSendsNameAndEmblemAndShowsTheStarters()
    {
        using (GameRun run = AtTeamScreen(Enter))
        {
            ChooseSecondEmblem(run);
            run.Do("type NameInput Lions");
            run.Do("click OKButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("objBlockClonePlayer10")));
            Request create = run.Requests("/zqtx/create_role").Single();
            Assert.Equal("\"Lions\"", create.Text("name"));
            // The second emblem goes out as logo 40002, while the name is sent quoted as text.
            Assert.Equal("40002", create.Text("logo"));
            // the ten starters of the reply and the emblem's core player, sorted by position
            Assert.Equal("前锋", GameRun.Label("objBlockClonePlayer0/LabelPosName"));
            Assert.Equal("门将", GameRun.Label("objBlockClonePlayer10/LabelPosName"));

            run.Do("click EnterGameButton");
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/role/get_user").Count == 1));
        }
    }

    [Fact]
    public void AnEmptyNameShowsText8502AndSendsNothing()
    {
        using (GameRun run = AtTeamScreen(Enter))
        {
            ChooseSecondEmblem(run);
            // No name is typed, so OKButton is clicked with the input empty.
            run.Do("click OKButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("MessagePanel")));
            Assert.Equal(DataManager.GetLanguage(8502), GameRun.Label("LabelValidateInfo"));
            Assert.Empty(run.Requests("/zqtx/create_role"));
        }
    }

    [Fact]
    public void ANameRepeatReplyShowsText8515()
    {
        // Only the create_role reply is given, and it answers name_repeat, so the creation panel
        // must stay open.
        using (GameRun run = AtTeamScreen("/zqtx/create_role msg=name_repeat"))
        {
            ChooseSecondEmblem(run);
            run.Do("type NameInput Lions");
            run.Do("click OKButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("MessagePanel")));
            Assert.Equal(DataManager.GetLanguage(8515), GameRun.Label("LabelValidateInfo"));
            Assert.True(GameRun.Shown("CreateTeamIconPanel"));
        }
    }

    [Fact]
    public void EnteringShowsTheMainScreenWithThePlayerFromGetUser()
    {
        using (GameRun run = LogIn(GameRun.Replies("login.txt"), Enter))
        {
            Assert.True(run.RunUntil(() => GameRun.Shown("MainPanel") && GameRun.Label("LabelRoleName") == "Coach"), "the main screen did not open");
            Assert.Equal("LV.2", GameRun.Label("LabelLevel"));
            Assert.Equal("5000", GameRun.Label("LabelMoney"));
            Assert.Equal("30/60", GameRun.Label("LabelTili"));
            Assert.False(GameRun.Shown("LoginAnchor"));

            // A role push carrying money 7000 should reach the top bar label.
            run.Server.Push(ReplyBook.ParseMessage("role", "msg=[{money,7000}]"));
            Assert.True(run.RunUntil(() => GameRun.Label("LabelMoney") == "7000"), "the role push did not change the top bar");
        }
    }

    [Fact]
    public void TheMainScreenWaitsForEveryGatingReply()
    {
        // Every get_mails reply line is dropped so that request goes unanswered; the main screen
        // must then wait.
        string withoutMail = string.Join("\n", Enter.Split('\n').Where(l => !l.StartsWith("/zqtx/mail/get_mails")));
        using (GameRun run = LogIn(GameRun.Replies("login.txt"), withoutMail))
        {
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/gift/init").Count == 1 && run.Requests("/zqtx/mail/get_mails").Count == 1));
            // Once both requests have been seen, 100 more frames give the main screen time in
            // which it would otherwise open.
            run.Frames(100);
            Assert.False(GameRun.Shown("MainPanel"));
            Assert.True(GameRun.Shown("LoginPanel"));
        }
    }
}
