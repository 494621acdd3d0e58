/*
 * Checks advancing a player card from the bag. WithSpareCard edits enter.txt and advance.txt by
 * exact text replacement, so each Replace works only while its source text is unchanged in those
 * files. Its advanceReply argument swaps the evolution answer, giving one test a success tuple and
 * the other an error atom. OpenAdvanceOnFirstCard must run before ChooseTheSpareCardAndAdvance,
 * which expects the advance panel already open.
 */
using System.Linq;
using GameServer;
using Xunit;

/// <summary>Advancing (evolving) a card (jobs.md J8): AdvancedPanel in AdvancedAnchor, opened from a bag card's advance button.</summary>
public class AdvanceTests
{
    /// <summary>enter.txt's storage with the first card, 900001 (player 10001, three stars), holding the locked
    /// skill 36001, no goods 46003, and a thirteenth card, 900013, of the same player outside the line-up:
    /// the one material card.</summary>
    private static string WithSpareCard(string advanceReply)
    {
        // The chain gives 900001 the skill tuple {36001,1,1}, drops the 46003 goods entry and
        // inserts 900013 after 900012, just before the storage list closes.
        return GameRun.Replies("login.txt", "enter.txt")
            .Replace("{\"900001\",10001,1,3,100,0,{},", "{\"900001\",10001,1,3,100,0,{{36001,1,1}},").Replace(",{46003,10}", "")
            .Replace("{\"900012\",10012,1,4,100,0,{},{\"0\",\"0\"},\"0\"}}}",
                "{\"900012\",10012,1,4,100,0,{},{\"0\",\"0\"},\"0\"},{\"900013\",10001,1,3,100,0,{},{\"0\",\"0\"},\"0\"}}}")
            + "\n" + GameRun.Replies("advance.txt").Replace("msg={36003,110,\"900002\",100}", advanceReply);
    }

    private static void OpenAdvanceOnFirstCard(GameRun run)
    {
        run.LogInToMain();
        run.Do("click ScorllItemButton(Clone)6/UpButton");
        // Waits for the advance button on the first listed player card, 900001.
        Assert.True(run.RunUntil(() => GameRun.Shown("E_CARDS_PLAYERCards1/Image ButtonAdvanced")), "the bag did not list the player cards");
        run.Do("click E_CARDS_PLAYERCards1/Image ButtonAdvanced");
        Assert.True(run.RunUntil(() => GameRun.Shown("AdvancedPanel") && GameRun.Shown("CheckCardmark")), "the advance panel did not open");
        // Opening the advance panel hides the bag.
        Assert.False(GameRun.Shown("BagAnchor"));
    }

    private static void ChooseTheSpareCardAndAdvance(GameRun run)
    {
        run.Do("click ButtonMaterialCard");
        Assert.True(run.RunUntil(() => GameRun.Shown("MaterialCardItem1")), "the material picker did not list the spare card");
        // Only one material is listed: 900013. The card being advanced, also player 10001, is not
        // offered.
        Assert.False(GameRun.Shown("MaterialCardItem2"));
        Assert.Equal("张伟", GameRun.Label("MaterialCardItem1/LabelName"));
        run.Do("click MaterialCardItem1");
        // LabelSelected marks the spare as chosen before the advance button is pressed.
        Assert.True(GameRun.Shown("MaterialCardItem1/LabelSelected"));
        run.Do("click Image ButtonAdvanced");
    }

    [Fact]
    public void AdvancingWithTheSpareCardSendsBothUidsAndPlaysTheAnimationWithTheUnlockedSkill()
    {
        using (GameRun run = new GameRun(WithSpareCard("msg={36001,110,\"900001\",1}")))
        {
            OpenAdvanceOnFirstCard(run);
            // evolution.txt row 1 (the card has not advanced yet): a three-star card needs 1 card of its
            // player (the 900013 spare; the card itself does not count) or 2 of goods 46003 (none owned)
            Assert.Equal("1", GameRun.Label("ButtonMaterialCard/LabelHasNum"));
            // Owned and needed counts come from the card's state: one spare owned of one needed,
            // and none of the two goods needed.
            Assert.Equal("1", GameRun.Label("ButtonMaterialCard/LabelNeedNum"));
            Assert.Equal("0", GameRun.Label("ButtonMateriaDrug/LabelHasNum"));
            Assert.Equal("2", GameRun.Label("ButtonMateriaDrug/LabelNeedNum"));
            // With no goods owned, the goods check mark stays hidden.
            Assert.False(GameRun.Shown("CheckDragmark"));
            // The attack line joins text 543 with the old and new maximum level, 100 and 110.
            Assert.Equal(DataManager.GetLanguage(543) + " 100->110", GameRun.Label("LabelAttackVal"));
            Assert.Equal(DataManager.GetLanguage(594) + " 精准射门", GameRun.Label("LabelDefendVal"));

            ChooseTheSpareCardAndAdvance(run);
            Assert.True(run.RunUntil(() => GameRun.Shown("LabelTipsClick"), 30), "the advance animation did not finish");
            Request advance = run.Requests("/zqtx/player/evolution").Single();
            // Both card ids are sent as quoted strings: mainid for the advanced card, foodsid for
            // the material.
            Assert.Equal("\"900001\"", advance.Text("mainid"));
            Assert.Equal("\"900013\"", advance.Text("foodsid"));
            // The advance panel closes while the animation runs.
            Assert.False(GameRun.Shown("AdvancedAnchor"));
            Assert.Equal("精准射门", GameRun.Label("LabelSkillName"));
            // the reply's new max level and the unlocked skill are applied to the card
            Cards card = Global.GetMainPlayer().GetCards(eCardsType.E_CARDS_PLAYER, "900001");
            // The reply's 110 becomes the card's MAX_LEVEL, and its skill 36001 is unlocked.
            Assert.Equal(110, card.itfBaseProperty.ToInt((uint)eCardsBaseProperty.MAX_LEVEL));
            SkillEntitySys skills = (SkillEntitySys)Global.GetMainPlayer().GetSystem(EntitySystemType.EST_SKILL);
            Assert.False(skills.GetSkill("900001", 36001).bLock);

            run.Do("click LabelTipsClick");
            // Tapping the tip closes the animation and returns to the bag.
            Assert.True(run.RunUntil(() => GameRun.Shown("BagPanel") && !GameRun.Shown("AdvanceAnimationAnchor")), "the tip did not return to the bag");
        }
    }

    [Fact]
    public void AnErrorAtomShowsItsMessageAndKeepsThePanel()
    {
        // The reply is a bare error atom instead of a tuple.
        using (GameRun run = new GameRun(WithSpareCard("msg=not_full_level")))
        {
            OpenAdvanceOnFirstCard(run);
            ChooseTheSpareCardAndAdvance(run);
            // The atom not_full_level is shown as message 651, after exactly one evolution
            // request.
            Assert.True(run.RunUntil(() => GameRun.Label("MessagePanel/LabelValidateInfo") == DataManager.GetLanguage(651)), "the error was not shown");
            Assert.Single(run.Requests("/zqtx/player/evolution"));
            // On error the advance panel stays open and no animation starts.
            Assert.True(GameRun.Shown("AdvancedPanel"));
            Assert.False(GameRun.Shown("AdvanceAnimationAnchor"));
        }
    }
}
