using System.Linq;
using GameServer;
using Xunit;

/// <summary>Strengthening a card (jobs.md J7): StrengthPanel in StrengthenAnchor, opened from the main screen's scroll button 5.</summary>
public class StrengthenTests
{
    /// <summary>enter.txt's storage with a thirteenth player, 900013 (player 10002, two stars), in neither
    /// the line-up nor the bench: the only card the panel offers as material.</summary>
    private static readonly string WithSpareCard = GameRun.Replies("login.txt", "enter.txt").Replace(
        "{\"900012\",10012,1,4,100,0,{},{\"0\",\"0\"},\"0\"}}}",
        "{\"900012\",10012,1,4,100,0,{},{\"0\",\"0\"},\"0\"},{\"900013\",10002,1,2,100,0,{},{\"0\",\"0\"},\"0\"}}}")
        + "\n" + GameRun.Replies("strengthen.txt");

    [Fact]
    public void StrengtheningTheFirstCardWithTheSpareCardSendsBothUidsAndShowsTheNewLevel()
    {
        using (GameRun run = new GameRun(WithSpareCard))
        {
            run.LogInToMain();

            run.Do("click ScorllItemButton(Clone)5/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("E_CARDS_PLAYERCards1/MaterialCard")), "the strengthen panel did not list a material");
            Assert.False(GameRun.Shown("MainAnchor"));
            // the first card of the storage reply
            Assert.Equal("张伟", GameRun.Label("CardsInfoPanel/LabelCardsName"));
            Assert.Equal("Lv:1", GameRun.Label("CardsInfoPanel/LabelCardsLevel"));
            // the line-up and the bench are not offered
            Assert.False(GameRun.Shown("E_CARDS_PLAYERCards2"));
            Assert.Equal("李强", GameRun.Label("E_CARDS_PLAYERCards1/LabelCardName"));

            run.Do("click E_CARDS_PLAYERCards1");
            Assert.True(GameRun.Shown("E_CARDS_PLAYERCards1/LabelSelected"));
            // a two-star material gives 40-80 (cards_exp.txt) and costs the three-star card's 600
            Assert.Equal("获得经验: 40-80", GameRun.Label("LabelGetEXP"));
            Assert.Equal("强化费用: 600", GameRun.Label("LabelNeedMoney"));

            run.Do("click Image ButtonStrengthen");
            Assert.True(run.RunUntil(() => GameRun.Shown("LabelTipsClick")), "the strengthen animation did not finish");
            Request strengthen = run.Requests("/zqtx/player/strengthen").Single();
            Assert.Equal("\"900001\"", strengthen.Text("main_uid"));
            Assert.Equal("\"900013\"", strengthen.Text("material_uid"));
            Assert.Equal("LV.2", GameRun.Label("LabelLevelBeforeText"));
            Assert.Equal("LV.3", GameRun.Label("LabelLevelNowText"));
            Assert.False(GameRun.Shown("StrengthenPanel"));

            run.Do("click LabelTipsClick");
            Assert.True(run.RunUntil(() => GameRun.Shown("StrengthenPanel") && !GameRun.Shown("StrengthAnimationAnchor")), "the tip did not return to the strengthen panel");
            // the reply's new level is shown on the panel
            Assert.Equal("Lv:2", GameRun.Label("CardsInfoPanel/LabelCardsLevel"));
        }
    }

    [Fact]
    public void WithTooLittleMoneyForTheMaterialNothingIsSent()
    {
        // 500 money, less than the 600 the two-star material costs the three-star card
        using (GameRun run = new GameRun(WithSpareCard.Replace("{\"Coach\",40001,120,30,5000,", "{\"Coach\",40001,120,30,500,")))
        {
            run.LogInToMain();
            run.Do("click ScorllItemButton(Clone)5/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("E_CARDS_PLAYERCards1/MaterialCard")), "the strengthen panel did not list a material");
            run.Do("click E_CARDS_PLAYERCards1");
            run.Do("click Image ButtonStrengthen");
            Assert.True(run.RunUntil(() => GameRun.Label("MessagePanel/LabelValidateInfo") == DataManager.GetLanguage(600)), "the shortage was not shown");
            run.Frames(20);
            Assert.Empty(run.Requests("/zqtx/player/strengthen"));
            Assert.True(GameRun.Shown("StrengthenPanel"));
        }
    }

    /// <summary>enter.txt's storage with a second equipment, 930002 (training shoes 20002), strengthened from the bag.</summary>
    [Fact]
    public void StrengtheningAnEquipmentWithOneMaterialSendsBothUids()
    {
        string replies = GameRun.Replies("login.txt", "enter.txt").Replace(
            "{equipment,{{\"930001\",20001,0,0}}}", "{equipment,{{\"930001\",20001,0,0},{\"930002\",20002,0,0}}}");
        using (GameRun run = new GameRun(replies))
        {
            run.LogInToMain();
            run.Do("click ScorllItemButton(Clone)6/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("E_CARDS_PLAYERCards1")), "the bag did not open");
            run.Do("click Image ButtonTitel2");
            Assert.True(run.RunUntil(() => GameRun.Shown("E_CARDS_EQUIPCards1/Image ButtonStrengthen")), "the bag did not list the equipment");
            run.Do("click E_CARDS_EQUIPCards1/Image ButtonStrengthen");
            Assert.True(run.RunUntil(() => GameRun.Shown("E_CARDS_EQUIPCards1/MaterialCard")), "the strengthen panel did not list the material");
            // the bag lists the shoes first; the jersey is the material
            Assert.Equal("训练球鞋", GameRun.Label("CardsInfoPanel/LabelCardsName"));
            Assert.Equal("训练球衣", GameRun.Label("E_CARDS_EQUIPCards1/LabelCardName"));
            // a player that comes meanwhile does not join the equipment's materials
            run.Server.Push(ReplyBook.ParseMessage("add_storage", "msg=[{player,{{\"900013\",10002,1,2,100,0,{},{\"0\",\"0\"},\"0\"}}}]"));
            run.Frames(20);
            Assert.False(GameRun.Shown("E_CARDS_PLAYERCards1"));

            run.Do("click E_CARDS_EQUIPCards1");
            run.Do("click Image ButtonStrengthen");
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/equipment/strengthen").Count == 1), "nothing was sent");
            Request strengthen = run.Requests("/zqtx/equipment/strengthen").Single();
            Assert.Equal("\"930002\"", strengthen.Text("main_uid"));
            Assert.Equal("\"930001\"", strengthen.Text("material_uid"));
        }
    }
}
