/*
 * Checks the daily cup against cup.txt replies with a coach raised to level 15. The match hub
 * shows the cup item unlocked, and opening it asks cup_init for the current season and draws the
 * bracket. Joining sends one join request and swaps the buttons. Paging back asks for the earlier
 * season by cycle number and redraws the bracket.
 */
using System.Linq;
using GameServer;
using Xunit;

/// <summary>The daily cup (jobs.md J18): DailyCupMatchPanel in DailyCupMatchAnchor, opened from the match hub's fourth item.</summary>
public class DailyCupTests
{
    /// <summary>enter.txt with a level-15 coach (exp 11000 by role_exp.txt) instead of level 2: the cup opens at 15.</summary>
    private static readonly string Level15 = GameRun.WithExp(11000, "cup.txt");

    [Fact]
    public void TheHubOpensTheCupBracketAndJoiningAndPagingSeasonsReachTheServer()
    {
        // Level15 lifts the coach's exp so the cup item is open, since the plain enter replies
        // leave the coach at level 2.
        using (GameRun run = new GameRun(Level15))
        {
            run.LogInToMain();
            run.Do("click ScorllItemButton(Clone)3/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("MatchItem3")), "the match hub did not open");
            Assert.False(GameRun.Shown("MatchItem3/OnLock"));

            run.Do("click MatchItem3");
            // Waiting on the season label makes sure the cup_init reply has been drawn before any
            // bracket label is read.
            Assert.True(run.RunUntil(() => GameRun.Label("LabelSeason") == "3"), "the cup did not show the bracket");
            Assert.False(GameRun.Shown("MatchCheckAnchor"));
            // the first open asks for the current season: no cycle
            Assert.Null(run.Requests("/zqtx/cup_game/cup_init").Single().Text("cycle"));
            // Text 826 is a format string, and the season number 3 fills its placeholder.
            Assert.Equal(string.Format(DataManager.GetLanguage(826), 3), GameRun.Label("LabelSeasonTip"));
            // played: names and score; not played: the guess button; a lone entrant: no opponent, no guess
            Assert.Equal("Lions", GameRun.Label("ObjEightBattle/Match1/LabelTeam1Name"));
            Assert.Equal("Tigers", GameRun.Label("ObjEightBattle/Match1/LabelTeam2Name"));
            Assert.Equal("3:1", GameRun.Label("ObjEightBattle/Match1/LabelScore"));
            Assert.False(GameRun.Shown("ObjEightBattle/Match1/Image ButtonGuess"));
            Assert.Equal("Bears", GameRun.Label("ObjEightBattle/Match2/LabelTeam1Name"));
            Assert.Equal("Wolves", GameRun.Label("ObjEightBattle/Match2/LabelTeam2Name"));
            Assert.True(GameRun.Shown("ObjEightBattle/Match2/Image ButtonGuess"));
            Assert.False(GameRun.Shown("ObjEightBattle/Match2/ObjScore"));
            Assert.Equal("Eagles", GameRun.Label("ObjEightBattle/Match3/LabelTeam1Name"));
            Assert.False(GameRun.Shown("ObjEightBattle/Match3/LabelTeam2Name"));
            Assert.False(GameRun.Shown("ObjEightBattle/Match3/Image ButtonGuess"));
            // Season 3 has no team in the final yet, so its first slot shows no name.
            Assert.False(GameRun.Shown("ObjFinalBattle/Match1/LabelTeam1Name"));
            // join flag 2: entry open
            Assert.True(GameRun.Shown("Image JoinButton"));
            Assert.False(GameRun.Shown("Image JoinButtonDark"));
            Assert.False(GameRun.Shown("Image MyCupButton"));

            // The join click should send exactly one join request, answered by a message panel
            // with text 506. After that the join button gives way to the my-cup button.
            run.Do("click Image JoinButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("MessagePanel")), "the join reply showed nothing");
            Assert.Single(run.Requests("/zqtx/cup_game/join"));
            Assert.Equal(DataManager.GetLanguage(506), GameRun.Label("LabelValidateInfo"));
            Assert.False(GameRun.Shown("Image JoinButton"));
            Assert.True(GameRun.Shown("Image MyCupButton"));
            run.Do("click MessagePanel");

            // Paging back sends a second cup_init, index 1 of the requests, carrying cycle 2. The
            // bracket then shows season 2, where Lions have reached the four-team round.
            run.Do("click Image ButtonSeasonLast");
            Assert.True(run.RunUntil(() => GameRun.Label("LabelSeason") == "2"), "the previous season was not shown");
            Assert.Equal("2", run.Requests("/zqtx/cup_game/cup_init")[1].Text("cycle"));
            Assert.Equal("2:0", GameRun.Label("ObjEightBattle/Match1/LabelScore"));
            Assert.Equal("Bears", GameRun.Label("ObjEightBattle/Match1/LabelTeam2Name"));
            Assert.False(GameRun.Shown("ObjEightBattle/Match2/LabelTeam1Name"));
            Assert.Equal("Lions", GameRun.Label("ObjFourBattle/Match1/LabelTeam1Name"));
        }
    }
}
