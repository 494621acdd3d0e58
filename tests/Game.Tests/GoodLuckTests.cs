using System.Text.RegularExpressions;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>The good-luck draw (jobs.md J24): AnimationGoodLuckPanel in AnimationGoodLuckAnchor, shown when a
/// football road event ends after a five_lottery push.</summary>
public class GoodLuckTests
{
    /// <summary>The road as FootballRoadTests has it: the first run meets fans who give 100 money.</summary>
    private static readonly string Road = Regex.Replace(GameRun.Replies("login.txt", "enter.txt"),
        @"/zqtx/football_road/init .*", "/zqtx/football_road/init msg={10,1,60,5,0,[]}")
        + "\n" + GameRun.Replies("road.txt");

    [Fact]
    public void AfterTheLotteryPushTheRoadEventEndsInFiveCardsAndThePickedOneTurnsIntoTheMainPrize()
    {
        using (GameRun run = new GameRun(Road))
        {
            run.LogInToMain();
            run.Do("click ScorllItemButton(Clone)2/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelRoundName") == "第一轮"), "the road did not open");
            run.Do("click ButtonRun");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelRoundName") == "路遇球迷"), "the run's event was not shown");

            // main prize 10011 (孙浩), the five cards player.txt rows 10001-10005
            run.Server.Push(ReplyBook.ParseMessage("five_lottery", "msg={10011,{10001,10002,10003,10004,10005}}"));
            GoodLuckEntitySys sys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_GOODLUCK) as GoodLuckEntitySys;
            Assert.True(run.RunUntil(() => sys.BoolShowGoodLuck()), "the five_lottery push was not taken");

            // ending the event shows the draw instead of the road
            run.Do("click ObjBabyTalkEnd");
            Assert.True(run.RunUntil(() => GameRun.Shown("CardItem5/CardPlayerEntity4")), "the draw did not show its cards");
            Assert.False(GameRun.Shown("FootBallRoadAnchor"));
            string[] names = { "张伟", "李强", "王磊", "刘洋", "陈杰" };
            for (int i = 0; i < 5; i++)
            {
                Assert.Equal(names[i], GameRun.Label("CardItem" + (i + 1) + "/CardPlayerEntity" + i + "/LabelCardName"));
            }

            // the cards can be picked once they have gathered and spread out again
            Assert.True(run.RunUntil(() => GameRun.Find("CardItem3").GetComponent<BoxCollider>().enabled), "the cards never became clickable");
            run.Do("click CardItem3");
            Assert.True(run.RunUntil(() => GameRun.Label("CardItem3/CardPlayerEntity2/LabelCardName") == "孙浩"), "the picked card did not turn into the main prize");
            GameObject panel = GameRun.Find("AnimationGoodLuckPanel");
            Assert.True(run.RunUntil(() => panel.GetComponent<BoxCollider>().enabled), "the draw never allowed closing");
            Assert.False(GameRun.Shown("CardItem1"));
            Assert.False(GameRun.Shown("CardItem5"));

            // closing returns to the road, moved on by the event's reward
            run.Do("click AnimationGoodLuckPanel");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelRoundVal") == "50%" && !GameRun.Shown("AnimationGoodLuckAnchor")), "closing did not return to the road");
            Assert.False(sys.BoolShowGoodLuck());
        }
    }
}
