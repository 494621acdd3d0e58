/*
 * Drives the badge game end to end through GameRun. Each test logs in, opens the match hub with
 * scroll button 3, and opens MatchItem1 once its lock overlay is hidden. It then clicks widgets by
 * path while RunUntil polls until the screen or the recorded requests change. Requests are looked
 * up by path and their fields compared as text, so the assertions check what the client sent, not
 * how it built it. The compose test uses the same steps on reply text whose storage goods list has
 * been rewritten with string replacement.
 */
using System.Linq;
using GameServer;
using Xunit;

/// <summary>The badge game (jobs.md J14): TeamSpiritPanel in TeamSpiritMatchAnchor, opened from the match hub.</summary>
public class TeamSpiritTests
{
    /// <summary>enter.txt with exp 400 instead of 120: level 3 by role_exp.txt, the badge game's level.</summary>
    private static readonly string AtLevel3 = GameRun.WithExp(400, "spirit.txt");

    [Fact]
    public void ALevel3CoachSeesTheBadgesPicksAFragmentRefreshesItsOpponentsAndChallengesOne()
    {
        // The using block disposes the run even when an assertion throws partway through.
        using (GameRun run = new GameRun(AtLevel3))
        {
            run.LogInToMain();

            run.Do("click ScorllItemButton(Clone)3/UpButton");
            // The condition also requires OnLock to be hidden, so a MatchItem1 that is shown but
            // still locked does not pass.
            Assert.True(run.RunUntil(() => GameRun.Shown("MatchItem1") && !GameRun.Shown("MatchItem1/OnLock")), "the badge game is not open at level 3");
            run.Do("click MatchItem1");
            Assert.True(run.RunUntil(() => GameRun.Shown("TeamScriptItem2")), "the badges of the init reply were not listed");
            // Exactly one init request is expected from opening the panel; a repeated init would
            // fail here.
            Assert.Single(run.Requests("/zqtx/badgegame/init"));
            Assert.False(GameRun.Shown("MatchCheckAnchor"));
            Assert.Equal("队徽碎片一", GameRun.Label("TeamScriptItem1/LabelTeamScriptName"));
            Assert.Equal("队徽碎片二", GameRun.Label("TeamScriptItem2/LabelTeamScriptName"));
            // no fragment held: no set to combine
            Assert.Equal("0", GameRun.Label("TeamScriptItem1/LabelTeamScriptNum"));
            // With a fragment count of 0 the first badge offers no Compose button.
            Assert.False(GameRun.Shown("TeamScriptItem1/Image ButtonCompose"));
            Assert.Equal("20/40", GameRun.Label("LabelVatailyNum"));

            // Fragment button 3 of the first badge is the one whose id, 47003, the refresh request
            // must carry as chipid.
            run.Do("click TeamScriptItem1/Image ButtonFragment3");
            Assert.True(run.RunUntil(() => GameRun.Shown("FragmentPlayer2")), "the fragment's opponents were not shown");
            // Single holds because so far only this fragment click has asked for opponents.
            Assert.Equal("47003", run.Requests("/zqtx/badgegame/refresh").Single().Text("chipid"));
            Assert.False(GameRun.Shown("HomePanel"));
            Assert.Equal("Lions", GameRun.Label("FragmentPlayer1/LabelName"));
            Assert.Equal("LV.4", GameRun.Label("FragmentPlayer2/LabelLevel"));
            // Labels are compared as displayed strings, including the LV. prefix and the percent
            // sign.
            Assert.Equal("25%", GameRun.Label("FragmentPlayer2/LabelGoldNum"));

            run.Do("click Image ButtonRefresh");
            // A changed first opponent name is the sign that the second refresh reply was handled.
            // Index 1 then reads that second request, which keeps chipid 47003 because the
            // selected fragment did not change.
            Assert.True(run.RunUntil(() => GameRun.Label("FragmentPlayer1/LabelName") == "Bears"), "the refresh did not show new opponents");
            Assert.Equal("47003", run.Requests("/zqtx/badgegame/refresh")[1].Text("chipid"));
            // The second row from the first reply does not stay visible after the refresh.
            Assert.False(GameRun.Shown("FragmentPlayer2"));

            // no immunity: the challenge goes at once
            Assert.True(run.RunUntil(() => GameRun.Label("LabelAvoidsTime") == "00:00:00"));
            run.Do("click FragmentPlayer1/Image ButtonBattle");
            Assert.True(run.RunUntil(() => run.Requests("/zqtx/badgegame/start").Count == 1), "the challenge was not sent");
            // Single also proves that the one click sent exactly one start.
            Request start = run.Requests("/zqtx/badgegame/start").Single();
            Assert.Equal("47003", start.Text("chipid"));
            // The id is expected with its quotes, while chipid has none, because Text returns each
            // field as it was sent.
            Assert.Equal("\"u2003\"", start.Text("id"));
            MatchEntitySys match = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
            // The main player's match system records the team spirit match type once the challenge
            // is sent.
            Assert.Equal(eMatchType.E_MT_TEAMSPIRIT, match.itfMatchType);
        }
    }

    [Fact]
    public void AFullSetOfFragmentsShowsComposeAndComposingSendsTheBadgeIdAndStartsTheCountdown()
    {
        // the storage holds one of each fragment of badge 35001 (badgegame_chip.txt)
        string replies = AtLevel3.Replace("{goods,{{46001,5},{46002,3},{46013,1},{46003,10}}}",
            "{goods,{{46001,5},{46002,3},{46013,1},{46003,10},{47001,1},{47002,1},{47003,1},{47004,1},{47005,1},{47006,1}}}");
        // If the goods text is not found in AtLevel3, Replace returns the replies unchanged, and
        // the test then fails at the Compose wait below.
        using (GameRun run = new GameRun(replies))
        {
            run.LogInToMain();
            run.Do("click ScorllItemButton(Clone)3/UpButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("MatchItem1") && !GameRun.Shown("MatchItem1/OnLock")), "the badge game is not open at level 3");
            run.Do("click MatchItem1");
            Assert.True(run.RunUntil(() => GameRun.Shown("TeamScriptItem1/Image ButtonCompose")), "a full set of fragments did not offer Compose");
            // The sixth fragment button shows the one fragment 47006 held in storage.
            Assert.Equal("1", GameRun.Label("TeamScriptItem1/Image ButtonFragment6/LabelFragmentNum"));
            // The set count reads 1 here, where the first test, which held no fragments, read 0.
            Assert.Equal("1", GameRun.Label("TeamScriptItem1/LabelTeamScriptNum"));
            // Compose is decided per badge, so the second badge still shows none.
            Assert.False(GameRun.Shown("TeamScriptItem2/Image ButtonCompose"));

            run.Do("click TeamScriptItem1/Image ButtonCompose");
            // The countdown label under All2Oning appearing is the sign that the compound reply
            // was handled.
            Assert.True(run.RunUntil(() => GameRun.Shown("TeamScriptItem1/All2Oning/LabelTime")), "the compound reply did not start the countdown");
            // The compound request names the badge, 35001, not any of its fragment ids.
            Assert.Equal("35001", run.Requests("/zqtx/badgegame/compound").Single().Text("badgeid"));
            // Compose stays hidden while the countdown runs.
            Assert.False(GameRun.Shown("TeamScriptItem1/Image ButtonCompose"));
        }
    }
}
