using System.Linq;
using GameServer;
using Xunit;

/// <summary>The card detail (jobs.md J6): BigCardPanel in BigCardAnchor, opened from a card's head in the bag.</summary>
public class BigCardTests
{
    /// <summary>enter.txt's storage holds the second player, 900002 (李强, two stars), at level 100 (742500 exp in
    /// the tuple's element 5: the last step of cards_exp.txt) with abilities 36001 and 36003 (locked), one
    /// skill-refresh item 46013 (a skill's refresh button is enabled only on a level-100 card) and ten level-up
    /// items 46003.</summary>
    private static readonly string WithSkills = GameRun.Replies("login.txt", "enter.txt", "bag.txt", "bigcard.txt");

    /// <summary>Logs in, opens the bag and 李强's big card from his head.</summary>
    private static void OpenTheBigCard(GameRun run)
    {
        run.LogInToMain();
        run.Do("click ScorllItemButton(Clone)6/UpButton");
        Assert.True(run.RunUntil(() => GameRun.Label("E_CARDS_PLAYERCards2/LabelName") == "李强"), "the bag did not list 李强 second");
        run.Do("click E_CARDS_PLAYERCards2/Player/HeadBackground");
        Assert.True(run.RunUntil(() => GameRun.Shown("BigCardHead/LabelCardName")), "the big card did not open");
    }

    [Fact]
    public void TheBagOpensAPlayersBigCardWhoseSkillRefreshSendsTheAbilityAndShowsTheNewOne()
    {
        using (GameRun run = new GameRun(WithSkills))
        {
            OpenTheBigCard(run);
            Assert.False(GameRun.Shown("BagAnchor"));
            // the head and the overview come from player.txt's row 10002
            Assert.Equal("李强", GameRun.Label("BigCardHead/LabelCardName"));
            Assert.Equal("LV.100", GameRun.Label("BigCardHead/LabelLevl"));
            Assert.Equal("国籍 : 中国", GameRun.Label("LabelInfo1"));
            Assert.Equal("俱乐部 : 海港队", GameRun.Label("LabelInfo2"));
            Assert.Equal("身高 : 176cm", GameRun.Label("LabelInfo3"));
            // compose.txt's 60001 names his teammates, those in the line-up or on the bench marked
            Assert.Contains("与[8d1818]张伟[-],[8d1818]孙浩[-],[8d1818]马超[-],高峰", GameRun.Label("LabelCombinationInfo1"));

            run.Do("click Image ButtonTitel2");
            Assert.True(run.RunUntil(() => GameRun.Shown("Skilles36001/LabelName")), "the skill tab did not list the skills");
            Assert.Equal("精准射门", GameRun.Label("Skilles36001/LabelName"));
            Assert.True(GameRun.Shown("Skilles36003/SkillLock"));
            Assert.False(GameRun.Shown("Skilles36001/SkillLock"));

            run.Do("click Skilles36001/ImageRefresh");
            Assert.True(run.RunUntil(() => GameRun.Shown("Skilles36002/LabelName")), "the refresh reply did not change the skill");
            Request refresh = run.Requests("/zqtx/player/ability/refresh").Single();
            Assert.Equal("\"900002\"", refresh.Text("playerid"));
            Assert.Equal("36001", refresh.Text("abilityid"));
            Assert.Equal("紧密盯人", GameRun.Label("Skilles36002/LabelName"));
            Assert.False(GameRun.Shown("Skilles36001"));

            run.Do("click ImageButtonBack");
            Assert.True(run.RunUntil(() => GameRun.Shown("BagPanel") && !GameRun.Shown("BigCardAnchor")), "back did not return to the bag");
        }
    }

    /// <summary>36001 (exp 0, level 1) costs ten of the storage's ten level-up items 46003 to level up.</summary>
    [Fact]
    public void LevellingASkillUpShowsItsNewAddition()
    {
        using (GameRun run = new GameRun(WithSkills))
        {
            OpenTheBigCard(run);
            run.Do("click Image ButtonTitel2");
            // ability.txt's 36001 at level 1: 射门提升{0} with 5
            Assert.True(run.RunUntil(() => GameRun.Label("Skilles36001/LabelDsecription") == "射门提升5"), "the skill tab did not show the level-1 addition");

            run.Do("click Skilles36001/ImageLevelUp");
            // the reply's exp 100 reaches level 1's cap (1:100), so level 2 and its addition 10
            Assert.True(run.RunUntil(() => GameRun.Label("Skilles36001/LabelLvl") == "lv.2"), "the level-up reply did not raise the skill");
            Request up = run.Requests("/zqtx/player/ability/addexp").Single();
            Assert.Equal(new[] { "\"900002\"", "36001", "46003", "10" }, new[] { "playerid", "abilityid", "goodsid", "goodsnum" }.Select(up.Text));
            Assert.Equal("射门提升10", GameRun.Label("Skilles36001/LabelDsecription"));
        }
    }
}
