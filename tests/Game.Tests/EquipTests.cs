using System.Linq;
using GameServer;
using Xunit;

/// <summary>Wearing equipment (jobs.md J36): from the bag's equipment tab, an equipment card's add button opens the
/// card picker (VirtualBagPanel in VirtualBagAnchor) on the players who may wear it; the chosen player wears it.</summary>
public class EquipTests
{
    [Fact]
    public void PickingAPlayerForTheEquipmentSendsTheWearAndTheReplyMarksItUsed()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt", "equip.txt")))
        {
            run.LogInToMain();

            run.Do("click ScorllItemButton(Clone)6/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("E_CARDS_PLAYERCards1/LabelName")), "the bag did not open");
            run.Do("click Image ButtonTitel2");
            // equipment 930001 of the storage reply is equipment.txt's 20001
            Assert.True(run.RunUntil(() => GameRun.Label("E_CARDS_EQUIPCards1/LabelName") == "训练球衣"), "the equipment tab did not list the equipment");
            Assert.Equal(DataManager.GetLanguage(721), GameRun.Label("E_CARDS_EQUIPCards1/LabelUse"));

            run.Do("click E_CARDS_EQUIPCards1/Image ButtonAddEquip");
            Assert.True(run.RunUntil(() => GameRun.Shown("VirtualBagAnchor/E_CARDS_PLAYERCards1/ButtonSelect")), "the picker did not list the players");
            Assert.False(GameRun.Shown("BagAnchor"));
            // 20001 is for forwards (RECOMMEND_STATION 1): only the players whose GOOD_LOC is 1 are offered
            string[] forwards = { "张伟", "李强", "孙浩", "马超" };
            Assert.Equal(forwards, Enumerable.Range(1, 4).Select(i => GameRun.Label("VirtualBagAnchor/E_CARDS_PLAYERCards" + i + "/LabelName")));
            Assert.False(GameRun.Shown("VirtualBagAnchor/E_CARDS_PLAYERCards5"));

            run.Do("click VirtualBagAnchor/E_CARDS_PLAYERCards2/ButtonSelect");
            Assert.True(run.RunUntil(() => GameRun.Label("E_CARDS_EQUIPCards1/LabelUse") == DataManager.GetLanguage(760)), "the wear reply did not mark the equipment used");
            Assert.False(GameRun.Shown("VirtualBagAnchor"));
            Request wear = run.Requests("/zqtx/equipment/wear").Single();
            Assert.Equal("\"900002\"", wear.Text("player_uid"));
            Assert.Equal("\"930001\"", wear.Text("equipment_uid"));
            Assert.Equal("1", wear.Text("location"));
            Assert.True(GameRun.Shown("E_CARDS_EQUIPCards1/Image ButtonUnload"));
            Assert.False(GameRun.Shown("E_CARDS_EQUIPCards1/Image ButtonAddEquip"));
            BagEntitySys bag = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
            Assert.Equal("930001", ((PlayerCards)bag.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, "900002")).itfEquipClothesGUID);
        }
    }
}
