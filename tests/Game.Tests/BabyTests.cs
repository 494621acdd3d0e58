/*
 * Walks through the cheerleader screen: it opens from scroll button 8, slot 1 is filled from the
 * card picker, and the bonuses are checked; the second test reaches the picker through the slot's
 * replace button instead. The picker takes the place of the cheerleader anchor on screen. The wear
 * reply, not the click, is what puts the card into the slot and updates the bonus labels.
 */
using System.Linq;
using GameServer;
using Xunit;

/// <summary>The cheerleaders (jobs.md J10): BabyCheerleaderPanel in BabyCheerleaderAnchor, opened from the main
/// screen's scroll button 8; an empty slot opens the card picker (VirtualBagPanel in VirtualBagAnchor).</summary>
public class BabyTests
{
    [Fact]
    public void PickingTheBabyCardForTheEmptySlotWearsItAndShowsItsBonus()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt", "baby.txt")))
        {
            run.LogInToMain();

            run.Do("click ScorllItemButton(Clone)8/UpButton");
            // The exp bonus reads 0% while the only open slot is empty, so waiting on it also
            // waits for the page to load.
            Assert.True(run.RunUntil(() => GameRun.Label("LabelExpAdditionValue") == "0%"), "the baby page did not open");
            Assert.False(GameRun.Shown("MainAnchor"));
            // enter.txt's init reply opens slot 1 and leaves it empty
            Assert.True(GameRun.Shown("Cfg1/CardLock"));
            Assert.False(GameRun.Shown("Cfg1/CardRoot"));

            run.Do("click Cfg1");
            Assert.True(run.RunUntil(() => GameRun.Shown("E_CARDS_BABYCards1/ButtonSelect")), "the picker did not list the baby card");
            Assert.False(GameRun.Shown("BabyCheerleaderAnchor"));
            // baby 940001 of the storage reply is baby.txt's 50001
            Assert.Equal("小美", GameRun.Label("E_CARDS_BABYCards1/LabelName"));
            // The storage reply yields a single baby card, so the picker builds no second row.
            Assert.False(GameRun.Shown("E_CARDS_BABYCards2"));
            Assert.Equal(DataManager.GetLanguage(721), GameRun.Label("E_CARDS_BABYCards1/LabelUse"));

            run.Do("click E_CARDS_BABYCards1/ButtonSelect");
            Assert.True(run.RunUntil(() => GameRun.Shown("Cfg1/CardRoot")), "the wear reply did not put the baby in the slot");
            Request wear = run.Requests("/zqtx/baby/wear").Single();
            Assert.Equal("1", wear.Text("location"));
            // The uid goes out as a quoted string, while the slot number goes out as a bare
            // number.
            Assert.Equal("\"940001\"", wear.Text("baby_uid"));
            Assert.Equal("小美", GameRun.Label("Cfg1/LabelCardName"));
            Assert.False(GameRun.Shown("Cfg1/CardLock"));
            // baby.txt's 50001: power 2, energy 2, exp 3, money 5
            Assert.Equal("3%", GameRun.Label("LabelExpAdditionValue"));
            Assert.Equal("5%", GameRun.Label("LabelGoldAdditionValue"));
            Assert.Equal("2%", GameRun.Label("LabelVitalityAdditionValue"));
            Assert.Equal("2%", GameRun.Label("LabelPhysiqueAdditionValue"));

            // The button name keeps the spelling the scene uses; going back hides the whole
            // cheerleader anchor.
            run.Do("click ButtonMianPage");
            Assert.True(run.RunUntil(() => GameRun.Shown("MainPanel") && !GameRun.Shown("BabyCheerleaderAnchor")), "the main-page button did not return");
        }
    }

    [Fact]
    public void ReplaceOnAnEmptySlotOpensThePicker()
    {
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt", "baby.txt")))
        {
            run.LogInToMain();
            run.Do("click ScorllItemButton(Clone)8/UpButton");
            // The wait checks the lock and the empty bonus together, so the replace click lands on
            // a slot that is built and still empty.
            Assert.True(run.RunUntil(() => GameRun.Shown("Cfg1/CardLock") && GameRun.Label("LabelExpAdditionValue") == "0%"), "the baby page did not open");

            // On an empty slot, replace does the same as a click on the slot itself.
            run.Do("click Cfg1/ButtonReplace");
            Assert.True(run.RunUntil(() => GameRun.Shown("E_CARDS_BABYCards1/ButtonSelect")), "the picker did not list the baby card");
            Assert.False(GameRun.Shown("BabyCheerleaderAnchor"));
            Assert.Equal("小美", GameRun.Label("E_CARDS_BABYCards1/LabelName"));
        }
    }
}
