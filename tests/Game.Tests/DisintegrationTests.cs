/*
 * Checks decomposing spare player cards. WithSpares inserts two players after 900012, the last
 * stored card. The bag's disintegration button opens a list of only the cards that may be
 * decomposed, and the selected card is sent in a chip request. The tests remove a card by pushing
 * deduct_storage, as the server would. The second test turns the second spare into a four-star
 * card so that two are listed. It then checks page selection before and after the push rebuilds
 * the list.
 */
using System.Linq;
using GameServer;
using Xunit;

/// <summary>Card disintegration (jobs.md J9): DisintegrationPanel in DisintegrationAnchor, opened from the bag.</summary>
public class DisintegrationTests
{
    /// <summary>enter.txt's storage with two spare players: 900013 (高峰, 4 stars) can be decomposed,
    /// 900014 (李强, 2 stars) cannot; the 3- and 4-star players of the storage are in the line-up or on the bench.</summary>
    private static readonly string WithSpares = GameRun.Replies("login.txt", "enter.txt").Replace(
        "{\"900012\",10012,1,4,100,0,{},{\"0\",\"0\"},\"0\"}",
        "{\"900012\",10012,1,4,100,0,{},{\"0\",\"0\"},\"0\"},{\"900013\",10013,1,4,100,0,{},{\"0\",\"0\"},\"0\"},{\"900014\",10002,1,2,100,0,{},{\"0\",\"0\"},\"0\"}")
        + "\n" + GameRun.Replies("bag.txt", "disintegrate.txt");

    /// <summary>Logs in and opens the disintegration page from the bag, until it lists its first card.</summary>
    private static void OpenDisintegration(GameRun run)
    {
        run.LogInToMain();
        run.Do("click ScorllItemButton(Clone)6/UpButton");
        Assert.True(run.RunUntil(() => GameRun.Shown("ButtonDisintegration")), "the bag did not open");
        run.Do("click ButtonDisintegration");
        // Waits both for the first row's id and for the bag to be hidden.
        Assert.True(run.RunUntil(() => GameRun.Shown("DisintegrationAnchor/E_CARDS_PLAYERCards1/IndexValue") && !GameRun.Shown("BagAnchor")),
            "the disintegration page did not list a card");
    }

    [Fact]
    public void OnlyTheSparePlayerIsListedAndDecomposingItSendsItsUidAndThePushRemovesIt()
    {
        using (GameRun run = new GameRun(WithSpares))
        {
            OpenDisintegration(run);
            // Only 900013 is listed; 900014, a two-star card, gets no row.
            Assert.Equal("900013", GameRun.Label("DisintegrationAnchor/E_CARDS_PLAYERCards1/IndexValue"));
            Assert.Equal("高峰", GameRun.Label("DisintegrationAnchor/E_CARDS_PLAYERCards1/LabelCardName"));
            Assert.False(GameRun.Shown("DisintegrationAnchor/E_CARDS_PLAYERCards2"));

            run.Do("click DisintegrationAnchor/E_CARDS_PLAYERCards1/ButtonSelect");
            // SpriteBS marks the row as selected; the upper total then reads 827 with the range
            // 2~5.
            Assert.True(GameRun.Shown("DisintegrationAnchor/E_CARDS_PLAYERCards1/SpriteBS"));
            // prop_chip.txt row 5: a 4-star player yields 2-5, counted in the upper total
            Assert.Equal(DataManager.GetLanguage(827) + " 2~5", GameRun.Label("LabelWillGetValueUp"));
            run.Do("click ImageButtondisinte");
            // The null check covers the frames before any prompt label exists.
            Assert.True(run.RunUntil(() => (GameRun.Label("LabelPrompt") ?? "").Contains("技能经验书")), "the decompose reply was not shown");
            Request chip = run.Requests("/zqtx/prop/chip").Single();
            // type goes as a bare number and uid as a quoted string.
            Assert.Equal("1", chip.Text("type"));
            Assert.Equal("\"900013\"", chip.Text("uid"));

            run.Server.Push(ReplyBook.ParseMessage("deduct_storage", "msg=[{player,{\"900013\"}}]"));
            // The row disappears only after the deduct_storage push for 900013.
            Assert.True(run.RunUntil(() => !GameRun.Shown("DisintegrationAnchor/E_CARDS_PLAYERCards1")), "the deduct push did not remove the card");

            run.Do("click ButtonBack");
            // Back hides the disintegration anchor and shows the bag again.
            Assert.True(run.RunUntil(() => GameRun.Shown("BagPanel") && !GameRun.Shown("DisintegrationAnchor")), "the back button did not return to the bag");
        }
    }

    /// <summary>After a disintegration the list is rebuilt: the select-page button then takes the new page.</summary>
    [Fact]
    public void AfterADisintegrationSelectPageTakesTheRebuiltPage()
    {
        // Turning 900014 into player 10013 with four stars makes both spares decomposable.
        string twoSpares = WithSpares.Replace("{\"900014\",10002,1,2,", "{\"900014\",10013,1,4,");
        using (GameRun run = new GameRun(twoSpares))
        {
            OpenDisintegration(run);
            Assert.True(GameRun.Shown("DisintegrationAnchor/E_CARDS_PLAYERCards2/IndexValue"), "the disintegration page did not list two cards");
            run.Do("click DisintegrationAnchor/E_CARDS_PLAYERCards1/ButtonSelect");
            // selecting the page then adds only the card not yet selected
            run.Frames(60);
            // With card 1 already chosen, select page adds card 2, so the two 2~5 ranges add up to
            // 4~10.
            run.Do("click ButtonSelectPage");
            Assert.Equal(DataManager.GetLanguage(827) + " 4~10", GameRun.Label("LabelWillGetValueUp"));
            run.Do("click ButtonSelectPage");
            run.Do("click DisintegrationAnchor/E_CARDS_PLAYERCards1/ButtonSelect");
            // Only the number of chip requests is checked here; the push then deducts 900013.
            run.Do("click ImageButtondisinte");
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/prop/chip").Count == 1), "the decompose was not sent");
            run.Server.Push(ReplyBook.ParseMessage("deduct_storage", "msg=[{player,{\"900013\"}}]"));
            // The missing second row shows the list was rebuilt with a single card.
            Assert.True(run.RunUntil(() => !GameRun.Shown("DisintegrationAnchor/E_CARDS_PLAYERCards2")), "the deduct push did not rebuild the list");
            run.Frames(60);
            // After 60 frames the mask is gone, so the next click reaches the page.
            Assert.False(GameRun.Shown("SpriteMask"));

            // On the rebuilt list select page chooses 900014, the one card left, and the total
            // falls back to 2~5.
            run.Do("click ButtonSelectPage");
            Assert.True(GameRun.Shown("DisintegrationAnchor/E_CARDS_PLAYERCards1/SpriteBS"), "select page took no card");
            Assert.Equal(DataManager.GetLanguage(827) + " 2~5", GameRun.Label("LabelWillGetValueUp"));
            run.Do("click ImageButtondisinte");
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/prop/chip").Count == 2), "the second decompose was not sent");
            // The second chip request, at index 1, carries 900014.
            Assert.Equal("\"900014\"", run.Requests("/zqtx/prop/chip")[1].Text("uid"));
        }
    }
}
