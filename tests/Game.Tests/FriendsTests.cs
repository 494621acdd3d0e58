/*
 * Exercises the friends screen against friends.txt replies. It lists friends with the first one
 * picked from data in the list reply, fetches a chosen friend's details, searches for and invites
 * players, deletes a friend after a confirm, and runs the one-key add. Each test logs in to the
 * main screen first and opens the screen by scroll button 7.
 */
using System.Linq;
using Xunit;

/// <summary>The friends screen (jobs.md J27): FriendsPanel in FriendsAnchor, opened from the main screen.</summary>
public class FriendsTests
{
    [Fact]
    public void TheListShowsTheFriendsAChosenFriendIsAskedForAndAFoundPlayerIsInvited()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt", "friends.txt")))
        {
            run.LogInToMain();

            run.Do("click ScorllItemButton(Clone)7/UpButton");
            // Waiting for the second row makes sure the whole list has been drawn.
            Assert.True(run.RunUntil(() => GameRun.Label("OwnerFriend2/LabelFriendName") == "Tigers"), "the friend list did not show the friends");
            Assert.Equal("Lions", GameRun.Label("OwnerFriend1/LabelFriendName"));
            Assert.Equal("2/100", GameRun.Label("LabelFriendNum"));
            // the first friend is chosen at once and shown from the details that came with the list
            Assert.Equal("20001&Lions", GameRun.Label("LabelFriendGUIDAndName"));
            Assert.Equal("3-4-3", GameRun.Label("LabelLineUpValue"));
            Assert.Empty(run.Requests("/zqtx/friend/get_friend_info"));

            // Picking the second row asks for that friend by quoted id, and the reply fills
            // attack, line-up and formation.
            run.Do("click OwnerFriend2");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelFriendGUIDAndName") == "20002&Tigers"), "the chosen friend was not shown");
            Assert.Equal("\"20002\"", run.Requests("/zqtx/friend/get_friend_info").Single().Text("friend"));
            Assert.Equal("90", GameRun.Label("LabelAttackValue"));
            Assert.Equal("4-4-2", GameRun.Label("LabelLineUpValue"));
            Assert.Equal("高位逼抢", GameRun.Label("Formation1/LabelFormationDes"));

            // finding friends first lists suggested players, then a typed name is searched
            run.Do("click Image ButtonTitel2");
            Assert.True(run.RunUntil(() => GameRun.Label("FindFriend2/LabelPalyerName") == "Wolves"), "the suggested players were not listed");
            // The first search carries no target, which is how the suggested list is asked for.
            Assert.Null(run.Requests("/zqtx/friend/search").Single().Text("target"));
            run.Do("click InputBox");
            run.Do("type InputBox Eagles");
            // The send button is waited for rather than clicked at once, as it shows up after the
            // text has been typed.
            Assert.True(run.RunUntil(() => GameRun.Shown("Image ButtonSendChar")), "the search button did not come");
            run.Do("click Image ButtonSendChar");
            Assert.True(run.RunUntil(() => GameRun.Label("FindFriend1/LabelPalyerName") == "Eagles"), "the found player was not listed");
            // The typed name is sent quoted as the second search's target.
            Assert.Equal("\"Eagles\"", run.Requests("/zqtx/friend/search")[1].Text("target"));

            run.Do("click FindFriend1/Image ButtonInvite");
            Assert.True(run.RunUntil(() => GameRun.Label("MessagePanel/LabelValidateInfo") == DataManager.GetLanguage(728)), "the invitation was not confirmed");
            // The invite sends the found player's id, 20005, and not the name.
            Assert.Equal("\"20005\"", run.Requests("/zqtx/friend/add").Single().Text("target"));
            // a sent invitation fetches the suggested players again
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/friend/search").Count == 3), "the list was not fetched again after the invitation");
        }
    }

    [Fact]
    public void DeletingTheChosenFriendAfterConfirmingRemovesItAndChoosesTheNextOne()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt", "friends.txt")))
        {
            run.LogInToMain();
            run.Do("click ScorllItemButton(Clone)7/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelFriendGUIDAndName") == "20001&Lions"), "the first friend was not shown");

            // The delete asks first, and the remove is sent after the confirm panel's submit.
            run.Do("click Image ButtonDeleteFriend");
            Assert.True(run.RunUntil(() => GameRun.Shown("ConfirmMessagePanel/ButtonSubmit")), "the delete was not asked to be confirmed");
            run.Do("click ConfirmMessagePanel/ButtonSubmit");
            // After the removal the next friend is chosen, the count drops from 2/100 to 1/100,
            // and the list closes up to one row.
            Assert.True(run.RunUntil(() => GameRun.Label("LabelFriendGUIDAndName") == "20002&Tigers"), "the next friend was not chosen");
            Assert.Equal("\"20001\"", run.Requests("/zqtx/friend/remove").Single().Text("target"));
            Assert.Equal("1/100", GameRun.Label("LabelFriendNum"));
            Assert.Equal("Tigers", GameRun.Label("OwnerFriend1/LabelFriendName"));
            Assert.False(GameRun.Shown("OwnerFriend2"));
        }
    }

    [Fact]
    public void OneKeyAddSendsThePlayersOfThePageShown()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt", "friends.txt")))
        {
            run.LogInToMain();
            run.Do("click ScorllItemButton(Clone)7/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Label("OwnerFriend1/LabelFriendName") == "Lions"), "the friend list did not show the friends");

            // Switching to the find tab fetches the suggested players, and one-key add works on
            // that page, so its second row is waited for first.
            run.Do("click Image ButtonTitel2");
            Assert.True(run.RunUntil(() => GameRun.Label("FindFriend2/LabelPalyerName") == "Wolves"), "the suggested players were not listed");
            run.Do("click Image ButtonOneKeyAdd");
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/friend/add").Count == 1), "the one-key add was not sent");
            // The target joins the shown page's player ids, each followed by a comma, into one
            // quoted string.
            Assert.Equal("\"20003,20004,\"", run.Requests("/zqtx/friend/add").Single().Text("target"));
        }
    }
}
