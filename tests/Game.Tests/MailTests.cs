using System.Linq;
using GameServer;
using Xunit;

/// <summary>The mail box (jobs.md J23): MailPanel opened from the main screen's mail button.</summary>
public class MailTests
{
    /// <summary>enter.txt's two system mails: a notice and a season reward of 500 money with the take-gift button
    /// (4); the reward is newer, so it is listed first.</summary>
    private static readonly string WithMail = GameRun.Replies("login.txt", "enter.txt", "mail.txt");

    [Fact]
    public void TakingAGiftAndLeavingUpdateTheMailCountAndAPushAddsAMail()
    {
        using (GameRun run = new GameRun(WithMail))
        {
            run.LogInToMain();
            Assert.True(run.RunUntil(() => GameRun.Label("MailImageButton/Label") == "2"), "the main screen did not count 2 mails");

            run.Do("click MailImageButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("MailItem1")), "the mail box did not list the mails");
            Assert.Equal("Season reward", GameRun.Label("MailItem0/LabelInfo"));
            Assert.Equal("Welcome to the league", GameRun.Label("MailItem1/LabelInfo"));
            Assert.Equal("2", GameRun.Label("Image ButtonTitel4/LabelNewNum"));
            Assert.True(GameRun.Shown("MailItem1/ImageButtonIKNOW"));

            run.Do("click MailItem0/ImageButtonLOOKGIFT");
            Assert.True(run.RunUntil(() => GameRun.Shown("MailItem0/ImageButtonRECEIVE")));
            Assert.Equal("500", GameRun.Label("MailItem0Gift/LabelName"));

            run.Do("click MailItem0/ImageButtonRECEIVE");
            Assert.True(run.RunUntil(() => GameRun.Shown("MailItem0/ImageButtonIKNOW")), "the ok reply did not update the mail");
            // Single also proves that one click sent exactly one request; uid and type arrive as
            // quoted text.
            Request handle = run.Requests("/zqtx/mail/handle_mail").Single();
            Assert.Equal("\"m2\"", handle.Text("uid"));
            Assert.Equal("\"4\"", handle.Text("type"));
            Assert.False(GameRun.Shown("MailItem0/ImageButtonRECEIVE"));
            // The new-mail count drops from 2 to 1 because the reward mail no longer asks for
            // anything.
            Assert.Equal("1", GameRun.Label("Image ButtonTitel4/LabelNewNum"));
            Assert.Equal(DataManager.GetLanguage(740), GameRun.Label("LabelPrompt"));

            // leaving marks the mails that ask for nothing as read
            run.Do("click ButtonMianPage");
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/mail/read_mail").Count == 1));
            // Only m1, the notice, is listed, since m2's gift was already taken.
            Assert.Equal("\"m1\"", run.Requests("/zqtx/mail/read_mail")[0].Text("uids"));
            Assert.True(run.RunUntil(() => GameRun.Shown("MainPanel") && GameRun.Shown("MailImageButton") && !GameRun.Shown("MailImageButton/Label")), "the mail count did not go");

            // The push reaches the game without any request, and the count goes from nothing shown
            // to 1.
            run.Server.Push(ReplyBook.ParseMessage("mail", "msg={[\"m3\",3,1400000200,-1,{\"A friend says hi\"},[],0]}"));
            Assert.True(run.RunUntil(() => GameRun.Label("MailImageButton/Label") == "1"), "the mail push did not count a new mail");
        }
    }

    /// <summary>Leaving with the gift untaken marks only the notice read: the gift mail is still counted.</summary>
    [Fact]
    public void LeavingWithTheGiftUntakenMarksOnlyTheNoticeRead()
    {
        using (GameRun run = new GameRun(WithMail))
        {
            run.LogInToMain();
            run.Do("click MailImageButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("MailItem1")), "the mail box did not list the mails");

            run.Do("click ButtonMianPage");
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/mail/read_mail").Count == 1));
            // The count falls only from 2 to 1, because m2 still holds its gift.
            Assert.True(run.RunUntil(() => GameRun.Shown("MainPanel") && GameRun.Label("MailImageButton/Label") == "1"), "the untaken gift is no longer counted");
        }
    }
}
