/*
 * Tests the team line-up screen by clicking through it and reading back the update_array and
 * update_tactics requests. OpenTheTeam logs in and waits for the line-up blocks to be named.
 * ChangeForTheSpare swaps a slot for the only spare card, going through the player pop-up and the
 * card picker. Each saved position field is a comma-joined list of uids ending in a comma, except
 * the goalkeeper. TeamEntitySys holds two line-up ids: getLineUpIdTemp follows the arrows, while
 * getLineUpId changes only after a save and a later get_array reply.
 */
using System.Linq;
using GameServer;
using Xunit;

/// <summary>The team line-up (jobs.md J4): TeamPanel in TeamAnchor, opened by the main screen's scroll button 4.</summary>
public class TeamTests
{
    /// <summary>enter.txt, then team.txt; the get_array asked for after the save answers with the saved 4-4-2.</summary>
    private static readonly string Replies = GameRun.Replies("login.txt", "enter.txt", "team.txt")
        + "\n/zqtx/array/get_array msg={10005,31002,[{1,32001}],{{\"900001\",\"900002\"},{\"900011\",\"900003\",\"900004\",\"900005\"},"
        + "{\"900006\",\"900007\",\"900008\",\"900009\"},{\"900010\"}},{\"900012\"}}";

    /// <summary>enter.txt's storage with a thirteenth player, 900013 (高峰, player 10013), in neither the line-up nor
    /// the bench: the card picker offers only such players.</summary>
    private static readonly string WithSpareCard = GameRun.Replies("login.txt", "enter.txt").Replace(
        "{\"900012\",10012,1,4,100,0,{},{\"0\",\"0\"},\"0\"}}}",
        "{\"900012\",10012,1,4,100,0,{},{\"0\",\"0\"},\"0\"},{\"900013\",10013,1,4,100,0,{},{\"0\",\"0\"},\"0\"}}}")
        + "\n" + GameRun.Replies("team.txt");

    /// <summary>
    /// Block 10 has the highest index of the eleven blocks. Waiting for its name is used as the
    /// signal that the line-up has been drawn.
    /// </summary>
    private static void OpenTheTeam(GameRun run)
    {
        run.LogInToMain();
        run.Do("click ScorllItemButton(Clone)4/UpButton");
        Assert.True(run.RunUntil(() => GameRun.Label("objBlockClonePlayer10/LabelName") == "吴刚"), "the team did not show its line-up");
    }

    /// <summary>Taps the player, then the pop-up's change, and picks the picker's only player.</summary>
    private static void ChangeForTheSpare(GameRun run, string player, string name)
    {
        // The player argument is a widget path, either a line-up block or a bench card. The name
        // argument is the pop-up label that confirms the right player was tapped.
        run.Do("click " + player);
        Assert.True(run.RunUntil(() => GameRun.Label("PopPanel/LabelName") == name), "the pop-up did not show " + name);
        run.Do("click ButtonChange");
        Assert.True(run.RunUntil(() => GameRun.Shown("VirtualBagAnchor/E_CARDS_PLAYERCards1/ButtonSelect")), "change did not open the picker");
        // While the picker is open, the team screen is hidden.
        Assert.False(GameRun.Shown("TeamAnchor"));
        Assert.Equal("高峰", GameRun.Label("VirtualBagAnchor/E_CARDS_PLAYERCards1/LabelName"));
        // No second card means the picker lists exactly one player: the storage entry that is in
        // neither the line-up nor the bench.
        Assert.False(GameRun.Shown("VirtualBagAnchor/E_CARDS_PLAYERCards2"));
        run.Do("click VirtualBagAnchor/E_CARDS_PLAYERCards1/ButtonSelect");
        // Both conditions must hold, so a picker that is still closing does not yet count as a
        // return.
        Assert.True(run.RunUntil(() => GameRun.Shown("TeamPanel") && !GameRun.Shown("VirtualBagAnchor")), "the pick did not return to the team");
    }

    [Fact]
    public void AStarterChangedThroughThePopUpForThePickedPlayerIsSavedWithHimInHisLine()
    {
        using (GameRun run = new GameRun(WithSpareCard))
        {
            OpenTheTeam(run);
            // block 2 is the third forward of 3-4-3, 孙浩 (900011)
            ChangeForTheSpare(run, "objBlockClonePlayer2", "孙浩");
            // The picked card takes over block 2, and the pop-up is gone.
            Assert.Equal("高峰", GameRun.Label("objBlockClonePlayer2/LabelName"));
            Assert.False(GameRun.Shown("PopPanel"));

            run.Do("click Image ButtonSaveLineUp");
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/array/update_array").Count == 1), "the line-up was not saved");
            Request save = run.Requests("/zqtx/array/update_array").Single();
            // 900013 takes 900011's third forward slot, and the order of the other forwards is
            // kept.
            Assert.Equal("\"900001,900002,900013,\"", save.Text("forward"));
            // Midfield is untouched by a change among the forwards.
            Assert.Equal("\"900003,900004,900005,900006,\"", save.Text("midfield"));
            // The bench still holds 900012, because the spare replaced a starter and not the
            // substitute.
            Assert.Equal("\"900012,\"", save.Text("waiting"));
        }
    }

    [Fact]
    public void ABenchPlayerChangedThroughThePopUpForThePickedPlayerIsSavedAsWaiting()
    {
        using (GameRun run = new GameRun(WithSpareCard))
        {
            OpenTheTeam(run);
            // CardButtonTemp1 is the bench card, which holds 900012 in enter.txt.
            ChangeForTheSpare(run, "CardButtonTemp1", "马超");
            Assert.Equal("高峰", GameRun.Label("CardButtonTemp1/LabelName"));
            // Block 2 keeps its starter, so only the bench slot changed.
            Assert.Equal("孙浩", GameRun.Label("objBlockClonePlayer2/LabelName"));

            run.Do("click Image ButtonSaveLineUp");
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/array/update_array").Count == 1), "the line-up was not saved");
            Request save = run.Requests("/zqtx/array/update_array").Single();
            // The bench list now holds only 900013, still with its trailing comma.
            Assert.Equal("\"900013,\"", save.Text("waiting"));
            // The forwards are saved as they were, with 900011 in the third slot.
            Assert.Equal("\"900001,900002,900011,\"", save.Text("forward"));
        }
    }

    [Fact]
    public void ChoosingAnotherTacticsCardSendsItsTypeAndTheTacticsPanelShowsItsName()
    {
        // These are plain replies without the spare card, since this test changes only the tactic.
        using (GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt", "team.txt")))
        {
            OpenTheTeam(run);
            run.Do("click ButtonTactics");
            // get_array's tactic {1,32001}: type 1 is the pass list, headed by TacticsComplex; at level 2 it
            // lists 32001 and 32004 (tactics.txt), the others need higher levels
            Assert.True(run.RunUntil(() => GameRun.Label("TacticsComplex/LabelTacticsName") == "防守反击"), "the tactics panel did not show the team's tactic");
            // The line-up panel is hidden while the tactics panel is open.
            Assert.False(GameRun.Shown("LengupPanel"));
            // The check mark on row 1 marks the team's current tactic, 32001.
            Assert.True(GameRun.Shown("PassScorllPlane/Type1/SpriteCheck"));
            Assert.Equal("边路突破", GameRun.Label("PassScorllPlane/Type2/Label"));

            run.Do("click PassScorllPlane/Type2");
            Assert.True(run.RunUntil(() => GameRun.Label("TacticsComplex/LabelTacticsName") == "边路突破"), "the tactic's reply did not show the new tactic");
            Request update = run.Requests("/zqtx/array/update_tactics").Single();
            // Both type and tacticstype are sent as 1, and tacticsid carries the card picked from
            // row 2.
            Assert.Equal("1", update.Text("type"));
            Assert.Equal("32004", update.Text("tacticsid"));
            Assert.Equal("1", update.Text("tacticstype"));
            // The check mark moves to the picked row and leaves the old one.
            Assert.True(GameRun.Shown("PassScorllPlane/Type2/SpriteCheck"));
            Assert.False(GameRun.Shown("PassScorllPlane/Type1/SpriteCheck"));
            TeamEntitySys team = (TeamEntitySys)Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAM);
            // Once the reply is handled, the team system's first tactic slot holds the new card
            // id.
            Assert.Equal(32004, team.itfArryTacticsCard[0]);
        }
    }

    [Fact]
    public void TheTeamShowsItsLineUpAndSavingAnotherLineUpSendsItAndAsksForTheTeamAgain()
    {
        // Replies ends with a second get_array reply, which answers the request the game makes
        // after saving.
        using (GameRun run = new GameRun(Replies))
        {
            run.LogInToMain();

            run.Do("click ScorllItemButton(Clone)4/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Label("objBlockClonePlayer10/LabelName") == "吴刚"), "the team did not show its line-up");
            // get_array of enter.txt: line-up 31001 (3-4-3 in lineup.txt), uid 9000NN holds player 100NN of player.txt
            Assert.Equal("3-4-3", GameRun.Label("ButtonLineUpScorllItem0/Label"));
            string[] names = { "张伟", "李强", "孙浩", "王磊", "刘洋", "陈杰", "杨帆", "赵勇", "黄涛", "周斌", "吴刚" };
            // Blocks 0 to 10 follow the 3-4-3 order: three forwards, four midfielders, three backs
            // and then the goalkeeper.
            for (int i = 0; i < names.Length; i++)
            {
                Assert.Equal(names[i], GameRun.Label("objBlockClonePlayer" + i + "/LabelName"));
            }
            // the substitute 900012
            Assert.Equal("马超", GameRun.Label("CardButtonTemp1/LabelName"));
            // Only the get_array made on opening has been sent so far.
            Assert.Single(run.Requests("/zqtx/array/get_array"));

            // The right arrow changes only the edited line-up id. The saved id stays 31001 until
            // the save is answered.
            run.Do("click RightChangeLineUpBtn");
            Assert.True(run.RunUntil(() => ((TeamEntitySys)Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAM)).getLineUpIdTemp() == 31002),
                "the right arrow did not switch to the next line-up");
            run.Do("click Image ButtonSaveLineUp");
            // A second get_array shows that the save went out and the team was asked for again.
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/array/get_array").Count == 2), "the saved line-up did not make the game ask for the team again");
            Request save = run.Requests("/zqtx/array/update_array").Single();
            // 31002 is 4-4-2 by the lines of lineup.txt (2 forwards, 4 midfield, 4 backs); the players keep their order
            Assert.Equal("31002", save.Text("schemeid"));
            Assert.Equal("\"900001,900002,\"", save.Text("forward"));
            // Trace of the kept order: in 3-4-3, 900011 is the third forward, while 4-4-2 takes
            // only two forwards. So 900011 moves to the head of midfield, and 900005 and 900006
            // each move one line later.
            Assert.Equal("\"900011,900003,900004,900005,\"", save.Text("midfield"));
            Assert.Equal("\"900006,900007,900008,900009,\"", save.Text("guard"));
            // The goalkeeper is the one field sent without a trailing comma.
            Assert.Equal("\"900010\"", save.Text("goalkeeper"));
            Assert.Equal("\"900012,\"", save.Text("waiting"));

            // The saved id becomes 31002 only after the appended get_array reply is handled.
            Assert.True(run.RunUntil(() => ((TeamEntitySys)Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAM)).getLineUpId() == 31002));
            // Block 2 shows the same player as before, now as the first midfielder of 4-4-2.
            Assert.Equal("孙浩", GameRun.Label("objBlockClonePlayer2/LabelName"));

            // nothing left unsaved: the main-page button goes straight back
            run.Do("click ButtonMainPanel");
            // The team screen must be hidden and the main screen shown.
            Assert.True(run.RunUntil(() => GameRun.Shown("MainPanel") && !GameRun.Shown("TeamPanel")), "the team did not return to the main screen");
        }
    }

    [Fact]
    public void LeavingWithAnUnsavedLineUpAsksAndNoKeepsTheSavedOne()
    {
        using (GameRun run = new GameRun(Replies))
        {
            run.LogInToMain();
            run.Do("click ScorllItemButton(Clone)4/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Label("objBlockClonePlayer10/LabelName") == "吴刚"), "the team did not show its line-up");
            TeamEntitySys team = (TeamEntitySys)Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAM);

            run.Do("click RightChangeLineUpBtn");
            // The arrow leaves the edited id at 31002, which differs from the saved 31001.
            Assert.True(run.RunUntil(() => team.getLineUpIdTemp() == 31002), "the right arrow did not switch to the next line-up");
            run.Do("click ButtonMainPanel");
            // Because the edited and saved line-ups differ, leaving raises a confirmation instead
            // of going straight back.
            Assert.True(run.RunUntil(() => GameRun.Shown("ConfirmMessagePanel")), "leaving did not ask to save");
            // The question is language entry 753.
            Assert.Equal(DataManager.GetLanguage(753), GameRun.Label("ConfirmMessagePanel/LabelValidateInfo"));
            // The team panel stays open until the question is answered.
            Assert.True(GameRun.Shown("TeamPanel"));

            run.Do("click ConfirmMessagePanel/ButtonCancel");
            Assert.True(run.RunUntil(() => GameRun.Shown("MainPanel") && !GameRun.Shown("TeamPanel")), "no did not return to the main screen");
            // Answering no sends no update_array, and the saved line-up stays 31001.
            Assert.Empty(run.Requests("/zqtx/array/update_array"));
            Assert.Equal(31001, team.getLineUpId());
        }
    }
}
