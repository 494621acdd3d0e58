using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GameServer;
using Xunit;

/// <summary>The football road (jobs.md J11): FootballRoadPanel in FootBallRoadAnchor, opened by the main screen's scroll button 2.</summary>
public class FootballRoadTests
{
    /// <summary>enter.txt with the road at its first event (football_road.txt row 1), rank 5 and 60% won,
    /// then road.txt: the runs are answered 100 money, 40 exp, out of energy.</summary>
    private static readonly string Road = Regex.Replace(GameRun.Replies("login.txt", "enter.txt"),
        @"/zqtx/football_road/init .*", "/zqtx/football_road/init msg={10,1,60,5,0,[]}")
        + "\n" + GameRun.Replies("road.txt");

    [Fact]
    public void RunningShowsTheEventAndItsRewardMovesOnAndShortEnergyOpensTheQuickBuyBox()
    {
        using (GameRun run = new GameRun(Road))
        {
            run.LogInToMain();

            run.Do("click ScorllItemButton(Clone)2/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelRoundName") == "第一轮"), "the road did not open at its first event");
            Assert.Equal("热身赛", GameRun.Label("LabelRoundInfo"));
            Assert.Equal("0%", GameRun.Label("LabelRoundVal"));
            Assert.Equal("-1", GameRun.Label("LabelVal1"));
            Assert.Equal(DataManager.GetLanguage(829) + "5", GameRun.Label("LabelRank"));
            Assert.Equal("胜率 ：60%", GameRun.Label("LabelWin"));
            // the next opponent (row 3) and its reward of 1000 money
            Assert.Equal("青年队", GameRun.Label("LabelOtherTeamName"));
            Assert.Equal("1000", GameRun.Label("LabelGiftMoney"));

            // a run meets fans who give 100 money
            run.Do("click ButtonRun");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelRoundName") == "路遇球迷"), "the run's event was not shown");
            Assert.Equal("0", run.Requests("/zqtx/football_road/start").Single().Text("xunhui"));
            Assert.Equal("一群球迷围了上来，送上100金币", GameRun.Label("LabelBabyInfo"));

            // tapping the talk ends the event: the reward as a prompt, the road at its next event
            run.Do("click ObjBabyTalkEnd");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelRoundVal") == "50%"), "the road did not move on");
            Assert.Equal(" 获得50金币+50金币\n", GameRun.Label("LabelPrompt"));
            Assert.Equal("第一轮", GameRun.Label("LabelRoundName"));
            Assert.False(GameRun.Shown("ObjBabyTalkEnd"));

            // the next run gives exp, the one after finds the energy short: the energy quick-buy box
            run.Do("click ButtonRun");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelBabyInfo") == "教练安排了加练，获得40经验"), "the exp event was not shown");
            run.Do("click ObjBabyTalkEnd");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelRoundName") == "第二轮"), "the road did not move on to round 2");

            run.Do("click ButtonRun");
            Assert.True(run.RunUntil(() => GameRun.Shown("BuyPropAskPanel")), "the energy quick-buy box did not open");
            Assert.Equal(DataManager.GetLanguage(608) + DataManager.GetLanguage(578), GameRun.Label("LabelTellToManager"));
            Assert.Equal("体力饮料", GameRun.Label("LabelElementName"));
            Assert.Equal("5", GameRun.Label("LabelCurNum"));
            Assert.Equal(3, run.Requests("/zqtx/football_road/start").Count(r => r.Text("xunhui") == "0"));
        }
    }

    /// <summary>Road without road.txt's first three runs: the first run is the goods outcome, energy drink 46001.</summary>
    [Fact]
    public void AGoodsOutcomeShowsTheCardAndTheRoadMovesOn()
    {
        string goodsFirst = Regex.Replace(Road, @"/zqtx/football_road/start +msg=(\{money|\{exp|energy_not_enough).*\n", "");
        using (GameRun run = new GameRun(goodsFirst))
        {
            run.LogInToMain();
            run.Do("click ScorllItemButton(Clone)2/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelRoundName") == "第一轮"), "the road did not open at its first event");

            run.Do("click ButtonRun");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelRoundName") == "路边补给"), "the goods event was not shown");
            run.Do("click ObjBabyTalkEnd");
            Assert.True(run.RunUntil(() => GameRun.Shown("AnimationGetCardPanel/LabelForTypeOne")), "the goods card was not shown");
            Assert.Equal("体力饮料", GameRun.Label("CardPropEntity(Clone)/LabelCardName"));
            Assert.False(GameRun.Shown("FootBallRoadPanel"));

            run.Do("click AnimationGetCardPanel");
            // the reply's next event, 4: the second station's first round
            Assert.True(run.RunUntil(() => GameRun.Label("LabelRoundInfo") == "挑战预备队" && !GameRun.Shown("AnimationGetCardAnchor")), "the road did not move on");
            Assert.Equal("第2站：第二站", GameRun.Label("LabelLogoTitel"));
        }
    }

    /// <summary>Road with only road.txt's match run: the rival's event, then its "match" push (as the server sends it).</summary>
    [Fact]
    public void ARoadMatchEventPlaysTheMatch()
    {
        string matchFirst = Regex.Replace(Road, @"/zqtx/football_road/start +msg=(?!\{match).*\n", "");
        using (GameRun run = new GameRun(matchFirst))
        {
            run.LogInToMain();
            run.Do("click ScorllItemButton(Clone)2/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelRoundName") == "第一轮"), "the road did not open at its first event");

            run.Do("click ButtonRun");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelRoundName") == "路遇对手"), "the match event was not shown");
            Assert.Equal("Rival", GameRun.Label("LabelOtherTeamName"));
            string report = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "replies", "road.txt")).Single(l => l.StartsWith("> match ")).Substring(8);
            run.Server.Push(ReplyBook.ParseMessage("match", report));
            MatchEntitySys match = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
            Assert.True(run.RunUntil(() => match.itfTeamEnemy != null), "the match push was not taken");

            // tapping the event plays the match to the end screen
            run.Do("click ObjBabyTalkEnd");
            Assert.True(run.RunUntil(() => { run.Do("click AnimationMathBeginPanel"); return GameRun.Shown("MatchPanel"); }), "the line-up show did not lead to the match");
            Assert.Equal(eMatchType.E_MT_FOOTBALLROAD, match.itfMatchType);
            Assert.True(run.RunUntil(() => GameRun.Label("LabelOwnGoalNUm") == "2" && !GameRun.Shown("MatchAnchor"), 60), "the match was not played to the end screen");
            Assert.False(GameRun.Shown("FootBallRoadAnchor"));
            Assert.Equal("Rival", GameRun.Label("LabelMatchPlayerName"));
            run.Do("click LabelTipsClick");
            Assert.True(run.RunUntil(() => GameRun.Shown("FinalPanel")), "the statistics did not lead to the rewards");
            Assert.Equal("+200", GameRun.Label("FinalPanel/LabelMoney"));
            Assert.Equal("+20", GameRun.Label("LabelExp"));

            // return reopens the road at the reply's next event, 4: the second station's first round
            run.Do("click Image ButtonReturn");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelRoundInfo") == "挑战预备队" && !GameRun.Shown("GameEndAnchor")), "return did not go back to the road");
            Assert.Equal("第2站：第二站", GameRun.Label("LabelLogoTitel"));
        }
    }

    [Fact]
    public void ALevelUpBeforeARunShowsTheLevelUpScreenWithTheNextLevelAndATapClosesIt()
    {
        using (GameRun run = new GameRun(Road))
        {
            run.LogInToMain();
            // role_exp.txt: 300 exp is level 3; the coach entered at level 2
            run.Server.Push(ReplyBook.ParseMessage("role", "msg=[{exp,300}]"));
            Assert.True(run.RunUntil(() => GameRun.Label("LabelLevel") == "LV.3"), "the exp push did not raise the level");

            run.Do("click ScorllItemButton(Clone)2/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelRoundName") == "第一轮"), "the road did not open at its first event");
            run.Do("click ButtonRun");
            Assert.True(run.RunUntil(() => GameRun.Shown("ObjBabyTalkEnd")), "the run's event was not shown");
            run.Do("click ObjBabyTalkEnd");
            Assert.True(run.RunUntil(() => GameRun.Shown("AnimationManagersLevelUpPanel/LabelTipsClick")), "the level-up screen did not open");
            Assert.Equal(DataManager.GetLanguage(541) + "3", GameRun.Label("LabelLevelText"));
            Assert.Equal("经理等级提升到3级", GameRun.Label("LabelTip1"));
            Assert.False(GameRun.Shown("FootBallRoadPanel"));

            run.Do("click AnimationManagersLevelUpPanel");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelRoundVal") == "50%" && !GameRun.Shown("AnimationManagersLevelUpAnchor")), "the tap did not return to the road");
        }
    }
}
