/*
 * Exercises the bag screen opened from scroll button 6 through its tabs, each listing cards named
 * E_CARDS_<type>Cards<n> in display order. Each test starts on the player tab and switches tabs
 * with the Image ButtonTitel buttons. It then checks the requests sent by the use, decompose and
 * badge-wear buttons and how the bag reacts to them. An item's count changes only on the
 * deduct_storage push, and a badge shows as worn only after the server's wear reply.
 */
using System.Linq;
using GameServer;
using Xunit;

/// <summary>The bag (jobs.md J5): BagPanel in BagAnchor, opened from the main screen's scroll button 6.</summary>
public class BagTests
{
    [Fact]
    public void TheBagListsThePlayersAndUsingAnItemSendsItsSidAndThePushLowersItsCount()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt", "bag.txt")))
        {
            run.LogInToMain();

            run.Do("click ScorllItemButton(Clone)6/UpButton");
            // Waiting on the sixth card makes sure the whole first page is built before the names
            // are read.
            Assert.True(run.RunUntil(() => GameRun.Shown("E_CARDS_PLAYERCards6/LabelName")), "the bag did not list the player cards");
            Assert.False(GameRun.Shown("MainAnchor"));
            // the first page holds the first six of the twelve players of the storage reply, in its order,
            // named from player.txt; the second page is built when it scrolls into view
            string[] names = { "张伟", "李强", "王磊", "刘洋", "陈杰", "杨帆" };
            Assert.Equal(names, Enumerable.Range(1, 6).Select(i => GameRun.Label("E_CARDS_PLAYERCards" + i + "/LabelName")));
            Assert.True(GameRun.Shown("E_CARDS_PLAYERCardsPage2"));
            Assert.Equal("Lv.1", GameRun.Label("E_CARDS_PLAYERCards1/LabelLevel"));
            Assert.Equal(DataManager.GetLanguage(665), GameRun.Label("E_CARDS_PLAYERCards1/LabelUse"));

            // goods: the main screen sorts the item cards by goods.txt's TYPE, then the higher sid first
            // (46003 of type 4 before the drinks of type 3)
            run.Do("click Image ButtonTitel5");
            Assert.True(run.RunUntil(() => GameRun.Shown("E_CARDS_ITEMCards3/LabelHasNum")), "the item tab did not list the goods");
            Assert.False(GameRun.Shown("PlayerPanel"));
            // Card 1 is 46003, so the drinks follow in positions 2 and 3, with 46002 in position
            // 2.
            Assert.Equal("精力饮料", GameRun.Label("E_CARDS_ITEMCards2/LabelName"));
            Assert.Equal("3", GameRun.Label("E_CARDS_ITEMCards2/LabelHasNum"));
            Assert.Equal("体力饮料", GameRun.Label("E_CARDS_ITEMCards3/LabelName"));
            Assert.Equal("5", GameRun.Label("E_CARDS_ITEMCards3/LabelHasNum"));
            // goods have no decompose rule (prop_chip.txt), so no decompose button
            Assert.False(GameRun.Shown("E_CARDS_ITEMCards2/Image ButtonDecompose"));

            run.Do("click E_CARDS_ITEMCards2/Image ButtonPropUse");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelPrompt") == DataManager.GetLanguage(667)), "the use reply was not shown");
            Request use = run.Requests("/zqtx/storage/use").Single();
            Assert.Equal("46002", use.Text("sid"));
            Assert.Equal("1", use.Text("num"));
            // The use reply alone leaves the count at 3; only the deduct push below lowers it.
            Assert.Equal("3", GameRun.Label("E_CARDS_ITEMCards2/LabelHasNum"));

            // The push lists {sid, amount} pairs under goods: 3 minus 1 for 46002 gives 2, while
            // the other drink stays at 5.
            run.Server.Push(ReplyBook.ParseMessage("deduct_storage", "msg=[{goods,{{46002,1}}}]"));
            Assert.True(run.RunUntil(() => GameRun.Label("E_CARDS_ITEMCards2/LabelHasNum") == "2"), "the deduct push did not lower the count");
            Assert.Equal("5", GameRun.Label("E_CARDS_ITEMCards3/LabelHasNum"));

            run.Do("click ButtonMianPage");
            Assert.True(run.RunUntil(() => GameRun.Shown("MainPanel") && !GameRun.Shown("BagAnchor")), "the main-page button did not return");
        }
    }

    [Fact]
    public void DecomposingAnEquipmentShowsItsRuleAndSendsItsTypeAndUid()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt", "disintegrate.txt")))
        {
            run.LogInToMain();
            run.Do("click ScorllItemButton(Clone)6/UpButton");
            // disintegrate.txt gives the players decompose buttons as well, so their presence
            // shows that the bag has loaded.
            Assert.True(run.RunUntil(() => GameRun.Shown("E_CARDS_PLAYERCards1/Image ButtonDecompose")), "the bag did not list the players with their decompose buttons");
            run.Do("click Image ButtonTitel2");
            Assert.True(run.RunUntil(() => GameRun.Shown("E_CARDS_EQUIPCards1/Image ButtonDecompose")), "the equipment had no decompose button");

            // prop_chip.txt row 3: equipment is looked up with key 0
            run.Do("click E_CARDS_EQUIPCards1/Image ButtonDecompose");
            Assert.True(run.RunUntil(() => GameRun.Label("GetRewardPanel/LabelDesInfo") == "分解装备获得碎片"), "the decompose box did not open");
            run.Do("click ButtonSubmit");
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/prop/chip").Count == 1), "the decompose was not sent");
            // The request carries type 2 for equipment, although the rule lookup above uses key 0,
            // and it sends the uid as a quoted string.
            Assert.Equal(new[] { "2", "\"930001\"" }, new[] { "type", "uid" }.Select(run.Requests("/zqtx/prop/chip")[0].Text));
        }
    }

    [Fact]
    public void PickingAPlayerForTheBadgeSendsTheWearWithThePlayerAndTheBadge()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt", "bag.txt")))
        {
            run.LogInToMain();

            run.Do("click ScorllItemButton(Clone)6/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("E_CARDS_PLAYERCards1/LabelName")), "the bag did not open");
            run.Do("click Image ButtonTitel3");
            // badge 920001 of the storage reply is badge.txt's 40001
            Assert.True(run.RunUntil(() => GameRun.Label("E_CARDS_TEAMICONCards1/LabelName") == "红星队徽"), "the badge tab did not list the badge");

            run.Do("click E_CARDS_TEAMICONCards1/Image ButtonAddEquip");
            // The picker's cards reuse the bag's card names, so their paths are prefixed with
            // VirtualBagAnchor.
            Assert.True(run.RunUntil(() => GameRun.Shown("VirtualBagAnchor/E_CARDS_PLAYERCards1/ButtonSelect")), "the picker did not list the players");
            // 40001's CLUB_DES is 星城队: only the players of that club (player.txt CLUB) are offered
            string[] club = { "张伟", "王磊", "陈杰", "赵勇", "周斌", "孙浩" };
            Assert.Equal(club, Enumerable.Range(1, 6).Select(i => GameRun.Label("VirtualBagAnchor/E_CARDS_PLAYERCards" + i + "/LabelName")));

            // The second player offered is 王磊, third in the bag, because 李强 is left out as a
            // member of another club; the wear sends that card's uid, 900003.
            run.Do("click VirtualBagAnchor/E_CARDS_PLAYERCards2/ButtonSelect");
            Assert.True(run.RunUntil(() => GameRun.Shown("E_CARDS_TEAMICONCards1/Image ButtonUnload")), "the wear reply did not mark the badge used");
            Request wear = run.Requests("/zqtx/badge/wear").Single();
            Assert.Equal("\"900003\"", wear.Text("player_uid"));
            Assert.Equal("\"920001\"", wear.Text("badge_uid"));
            BagEntitySys bag = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
            // The bag's card manager now records the badge uid, unquoted, on the player card.
            Assert.Equal("920001", ((PlayerCards)bag.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, "900003")).itfTeamIconGUID);
        }
    }
}
