/*
 * Checks the mall screen end to end by replaying canned server replies and driving clicks through
 * GameRun. Each test logs in, opens the mall through OpenMall, switches tabs or presses buttons,
 * and then checks three things: labels on screen, the requests the client sent, and the player's
 * diamond count. Server pushes made with ReplyBook.ParseMessage stand for messages that arrive
 * after a purchase. The recharge test gives the mall its goods list through
 * MallEntitySys.ParseData before opening it, because the tab builds its rows from that list.
 */
using System.Linq;
using GameServer;
using Xunit;

/// <summary>The mall (jobs.md J20): GameMallPanel opened from the main screen's mall button.</summary>
public class MallTests
{
    /// <summary>
    /// The replies are joined once and shared by every test, but each test builds its own GameRun
    /// from them, so no run state carries over between tests.
    /// </summary>
    private static readonly string MallReplies = GameRun.Replies("login.txt", "enter.txt", "mall.txt");

    /// <summary>Clicks the main screen's mall button and runs until the mall has set itself up: it opens on
    /// the draw tab and, a frame after its set-up, grows from its hidden 0.001 scale to full size.</summary>
    private static void OpenMall(GameRun run)
    {
        run.Do("click GameMallButton");
        // The scale check is needed because the draw tab shows before the panel grows from 0.001
        // to full size. Waiting for the tab alone could return while the panel is still shrunk and
        // not ready for the next clicks.
        Assert.True(run.RunUntil(() => GameRun.Shown("LuckDrawPanel") && !GameRun.Shown("PropPanel")
            && GameRun.Find("GameMallPanel").transform.localScale.x == 1f), "the mall did not open on the draw tab");
    }

    [Fact]
    public void ThePropTabListsThePricesAndBuyingTwoDrinksSendsTheOrderAndFillsTheBag()
    {
        using (GameRun run = new GameRun(MallReplies))
        {
            run.LogInToMain();
            OpenMall(run);

            // Per the assertions that follow, ButtonTitel5 is the prop tab: it hides the draw
            // panel and lists rows 1 to 3.
            run.Do("click Image ButtonTitel5");
            Assert.True(run.RunUntil(() => GameRun.Shown("E_MALL_PROPMallElements3")), "the prop tab did not list Prop.txt");
            Assert.False(GameRun.Shown("LuckDrawPanel"));
            Assert.Equal("体力饮料", GameRun.Label("E_MALL_PROPMallElements1/LabelPublicItemName"));
            Assert.Equal("20", GameRun.Label("E_MALL_PROPMallElements1/LabelPublicItemPrice"));
            // LabelCurNum is the amount the player already holds: 5 drinks in row 1 and none of
            // row 3's item.
            Assert.Equal("5", GameRun.Label("E_MALL_PROPMallElements1/LabelCurNum"));
            Assert.Equal("免战牌(1小时)", GameRun.Label("E_MALL_PROPMallElements3/LabelPublicItemName"));
            Assert.Equal("10", GameRun.Label("E_MALL_PROPMallElements3/LabelPublicItemPrice"));
            Assert.Equal("0", GameRun.Label("E_MALL_PROPMallElements3/LabelCurNum"));

            // the buy button opens the quantity box: one more drink, 40 diamonds
            run.Do("click E_MALL_PROPMallElements1/ButtonSubmitProp");
            Assert.True(run.RunUntil(() => GameRun.Shown("ShortcutBuyPropPanel")), "the quantity box did not open");
            Assert.Equal("1", GameRun.Label("LabelShouldNum"));
            run.Do("click ButtonAddOne");
            Assert.Equal("2", GameRun.Label("LabelShouldNum"));
            // The box starts at 1, and one ButtonAddOne click makes it 2, so the payment is 2 × 20
            // (row 1's price) = 40.
            Assert.Equal("40", GameRun.Label("LabelShouldPayment"));

            run.Do("click ButtonConfirmBuy");
            // The prompt is language strings 793 and 524 around "name *2". Waiting for it proves
            // the buy reply was handled and not just sent.
            Assert.True(run.RunUntil(() => GameRun.Label("LabelPrompt") == DataManager.GetLanguage(793) + "体力饮料 *2" + DataManager.GetLanguage(524)),
                "the buy reply did not show the bought goods");
            // Single also fails if the confirm sent the order twice.
            Request buy = run.Requests("/zqtx/shop/buy").Single();
            Assert.Equal("46001", buy.Text("goods_id"));
            Assert.Equal("2", buy.Text("num"));

            // These pushes act as the server's follow-up to the buy. add_storage of 2 × goods
            // 46001 takes the bag count from 5 to 7, and role sets rmb to 60, which is the 100
            // diamonds held after login minus the 40 paid.
            run.Server.Push(ReplyBook.ParseMessage("add_storage", "msg=[{goods,{{46001,2}}}]"));
            run.Server.Push(ReplyBook.ParseMessage("role", "msg=[{rmb,60}]"));
            Assert.True(run.RunUntil(() => GameRun.Label("E_MALL_PROPMallElements1/LabelCurNum") == "7"), "the bag count did not grow");
            Assert.True(run.RunUntil(() => Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.RMB) == 60));
        }
    }

    /// <summary>Recharge goes to the native payment SDK, which the stand-in leaves unanswered: the goods
    /// list is handed over as the SDK's reply would, and buying sends nothing to the game server.</summary>
    [Fact]
    public void ARechargeItemGoesToThePaymentSdkAndLeavesTheServerAndTheDiamondsAlone()
    {
        using (GameRun run = new GameRun(MallReplies))
        {
            run.LogInToMain();
            MallEntitySys mall = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MALL) as MallEntitySys;
            // There are two goods. For the first, desc2 "pay60&+6" ends up as the "+6" shown in
            // LabelAdditional, and rate becomes the description.
            mall.ParseData("[{\"id\":\"pay60\",\"name\":\"60\",\"amount\":\"6\",\"rate\":\"60 diamonds\",\"desc1\":\"\",\"desc2\":\"pay60&+6\"},"
                + "{\"id\":\"vip1\",\"name\":\"VIP\",\"amount\":\"30\",\"rate\":\"silver VIP\",\"desc1\":\"vip\",\"desc2\":\"vip1\"}]");

            OpenMall(run);
            run.Do("click Image ButtonTitel1");
            Assert.True(run.RunUntil(() => GameRun.Shown("E_MALL_RECHARGEMallElements1")), "the recharge tab did not list the SDK goods");
            Assert.Equal("60 diamonds", GameRun.Label("E_MALL_RECHARGEMallElements1/LabelDescription"));
            Assert.Equal("+6", GameRun.Label("E_MALL_RECHARGEMallElements1/LabelAdditional"));
            // Only the first of the two goods gets a row on the recharge tab.
            Assert.False(GameRun.Shown("E_MALL_RECHARGEMallElements2"));

            // The received count is taken before the click so that, after 20 frames, an equal
            // count shows nothing went to the game server. The diamonds also stay at 100.
            int sent = run.Server.Received.Count;
            run.Do("click E_MALL_RECHARGEMallElements1/ButtonReceiveReward");
            run.Frames(20);
            Assert.Equal(sent, run.Server.Received.Count);
            Assert.Equal(100, Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.RMB));
        }
    }

    /// <summary>enter.txt's draw state makes the diamond draw 37002 free; mall.txt answers it with player 10013.</summary>
    [Fact]
    public void AFreeDrawShowsTheDrawnCardAndATapReturnsToTheMall()
    {
        using (GameRun run = new GameRun(MallReplies))
        {
            run.LogInToMain();
            OpenMall(run);

            run.Do("click E_MALL_LUCKDRAWMallLuckDrawElements2/ButtonFreeReward");
            Assert.True(run.RunUntil(() => GameRun.Shown("AnimationGetCardPanel/LabelForTypeOne")), "the drawn card was not shown");
            // The free draw sends one lottery request with sid 37002 and choose 1. The mall anchor
            // stays hidden while the drawn card is on show.
            Request draw = run.Requests("/zqtx/shop_lottery/lottery").Single();
            Assert.Equal("37002", draw.Text("sid"));
            Assert.Equal("1", draw.Text("choose"));
            Assert.False(GameRun.Shown("GameMallAnchor"));
            Assert.Equal("高峰", GameRun.Label("AnimationGetCardPanel/CardPlayerEntity(Clone)/LabelCardName"));

            run.Do("click AnimationGetCardPanel");
            // A tap on the card panel must both bring back the draw tab and take the card anchor
            // away.
            Assert.True(run.RunUntil(() => GameRun.Shown("LuckDrawPanel") && !GameRun.Shown("AnimationGetCardAnchor")), "the tap did not return to the mall");
        }
    }
}
