/*
 * Drives the chat panel opened by ChatButton: sending a line records a /zqtx/chat request, and a
 * "chat" push adds a row to its channel's list and a preview on the main background. The open tab
 * sets the channel of a public line. A private chat starts when a sender's name is tapped; it
 * sends channel 4 with the target's roleuid until the check button ends it. Each row's name link
 * carries the sender's uid in its object name.
 */
using System.Linq;
using GameServer;
using Xunit;

/// <summary>Chat (jobs.md J22): ChatInterFlowPanel in ChatInterFlowAnchor, opened from the main background's chat button.</summary>
public class ChatTests
{
    [Fact]
    public void ASentLineGoesToTheServerAndAPushedLineShowsInTheListAndThePreview()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt", "chat.txt")))
        {
            run.LogInToMain();

            run.Do("click ChatButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("WorldChatPanel") && !GameRun.Shown("AllChatPanel")), "the chat panel did not open on the world channel");

            run.Do("type InputBox hello all");
            run.Do("click SendButton");
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/chat").Count == 1), "the line was not sent");
            Request sent = run.Requests("/zqtx/chat").Single();
            // a line that is not private goes to the channel of the open tab, here the world (2)
            Assert.Equal("2", sent.Text("channel"));
            // The text is sent as a quoted string, and a public line sends no roleuid.
            Assert.Equal("\"hello all\"", sent.Text("str"));
            Assert.Null(sent.Text("roleuid"));
            // After sending, the input hint goes back to language 644.
            Assert.Equal(DataManager.GetLanguage(644), GameRun.Label("LabelSelfInput"));

            // The pushed tuple gives the sender uid first, the name second, the channel sixth (2,
            // world) and the text last.
            run.Server.Push(ReplyBook.ParseMessage("chat", "msg={\"700001\",\"Rival\",0,0,1400000000,2,\"good game\"}"));
            Assert.True(run.RunUntil(() => GameRun.Shown("Chat1/HtmlText")), "the pushed line is not in the chat list");
            // The name link's object name ends in the sender's uid, which the private chat test
            // relies on.
            Assert.Equal("Rival", GameRun.Label("Chat1/OnChatNameClick&700001"));
            Assert.Contains("good game", GameRun.Label("Chat1/HtmlText"));
            Assert.True(run.RunUntil(() => GameRun.Shown("CahtTipMessageLabel/HtmlText")), "the main background shows no preview");
            Assert.Equal("[世界]Rival : good game", GameRun.Label("CahtTipMessageLabel/HtmlText"));
            // The preview hides by itself, so RunUntil has to keep running past its 6 s.
            Assert.True(run.RunUntil(() => !GameRun.Shown("ChatTipButton")), "the preview did not go after 6 s");
        }
    }

    /// <summary>A guild (3) line from the server shows in the guild list.</summary>
    [Fact]
    public void AReceivedGuildLineShowsInTheGuildList()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt", "chat.txt")))
        {
            run.LogInToMain();
            run.Do("click ChatButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("WorldChatPanel") && !GameRun.Shown("AllChatPanel")), "the chat panel did not open");
            run.Server.Push(ReplyBook.ParseMessage("chat", "msg={\"40001\",\"Coach\",0,0,1400000000,3,\"hello all\"}"));
            // The frames let the push land before the tab switch, so the guild list is built with
            // the line already in it.
            run.Frames(5);

            run.Do("click Image ButtonTitel3");
            Assert.True(run.RunUntil(() => GameRun.Shown("GuildChatPanel") && GameRun.Shown("Chat1/HtmlText")), "the guild line is not in the guild list");
            Assert.Contains("[公会] Coach", GameRun.Label("Chat1/HtmlText"));
            Assert.Contains("hello all", GameRun.Label("Chat1/HtmlText"));
        }
    }

    /// <summary>A tap on a sender's name offers a private chat; a private line names its target (roleuid).</summary>
    [Fact]
    public void TappingASendersNameStartsAPrivateChatWithHim()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt", "chat.txt")))
        {
            run.LogInToMain();
            run.Do("click ChatButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("WorldChatPanel")), "the chat panel did not open");
            run.Server.Push(ReplyBook.ParseMessage("chat", "msg={\"700001\",\"Rival\",0,0,1400000000,2,\"good game\"}"));
            Assert.True(run.RunUntil(() => GameRun.Shown("Chat1/OnChatNameClick&700001")), "the pushed line is not in the chat list");

            run.Do("click Chat1/OnChatNameClick&700001");
            Assert.True(run.RunUntil(() => GameRun.Shown("PrivateChatButton")), "the name gave no private chat button");
            run.Do("click PrivateChatButton");
            // Starting a private chat puts the target's name into the input hint (language 825)
            // and changes the check button's label.
            Assert.Equal(string.Format(DataManager.GetLanguage(825), "Rival"), GameRun.Label("LabelSelfInput"));
            Assert.Equal(DataManager.GetLanguage(673), GameRun.Label("PanelCheckButton/Label"));

            run.Do("type InputBox see you");
            run.Do("click SendButton");
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/chat").Count == 1), "the line was not sent");
            Request sent = run.Requests("/zqtx/chat").Single();
            // Channel 4 marks a private line whatever tab is open, and roleuid names the target
            // taken from the tapped link.
            Assert.Equal("4", sent.Text("channel"));
            Assert.Equal("\"see you\"", sent.Text("str"));
            Assert.Equal("\"700001\"", sent.Text("roleuid"));

            // the check button leaves the private chat
            run.Do("click PanelCheckButton");
            // Leaving the private chat restores the check label (668) and the public input hint
            // (644).
            Assert.Equal(DataManager.GetLanguage(668), GameRun.Label("PanelCheckButton/Label"));
            Assert.Equal(DataManager.GetLanguage(644), GameRun.Label("LabelSelfInput"));
        }
    }
}
