/*
 * Checks the rules the play tests rely on: star counts, how results are saved, achievement
 * detectors, ad gates, the order of event delivery, walkable tiles, one-sided cubers and random
 * level generation. Some tests call types directly, while others need a World for the services
 * they read. The Listener records delivered events as strings so the expected delivery order can
 * be compared as a list.
 */
using System.Collections.Generic;
using System.Linq;
using Achievements;
using fenladex;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests
{
    /// <summary>
    /// Records each event it gets, adding the move count for NewRecord. Then lets a test react
    /// while delivery is still in progress.
    /// </summary>
    sealed class Listener : IMeventListener<Mevent>
    {
        public readonly List<string> Got = new List<string>();
        public System.Action<Mevent> Then;

        public void OnMevent(Mevent mevent)
        {
            Got.Add(mevent.Type + (mevent.Type == Mevent.MeventType.NewRecord ? " " + mevent.MovesMade : ""));
            if (Then != null) Then(mevent);
        }
    }

    static Mevent Complete(LevelInfo level, int moves, int stars)
    {
        return new Mevent(Mevent.MeventType.LevelComplete) { Level = level, MovesMade = moves, Stars = stars };
    }

    [Fact]
    public void StarCountGivesThreeUpToGoldTwoUpToSilverThenOne()
    {
        var level = new LevelInfo { GoldMoves = 4, SilverMoves = 6 };
        // With gold 4 and silver 6, moves 1 and 4 give 3 stars, 5 and 6 give 2, and 7 gives 1.
        Assert.Equal(new[] { 3, 3, 2, 2, 1 }, new[] { 1, 4, 5, 6, 7 }.Select(m => LevelResult.StarCount(level, m)));
    }

    [Fact]
    public void SaveResultKeepsTheBestAndAtMost32RandomResults()
    {
        var data = new SavedData();
        Assert.True(data.SaveResult("a", 5, 2, false));
        // A worse result is refused but still counted as played, so TimesPlayed reaches 3 over the
        // three calls.
        Assert.False(data.SaveResult("a", 6, 1, false));
        Assert.True(data.SaveResult("a", 3, 3, false));
        LevelResult a = data.GetResult("a", false);
        Assert.Equal((3, 3, 3), (a.MovesMade, a.Stars, a.TimesPlayed));
        // Fixed and random results are kept apart, so "a" is not found among the random ones.
        Assert.Null(data.GetResult("a", true));
        // After 33 random results only 32 remain: the oldest, r0, is dropped and r32 is kept.
        for (int i = 0; i < 33; i++) data.SaveResult("r" + i, 4, 2, true);
        Assert.Equal(32, data.RandomLevelResults.Count);
        Assert.Null(data.GetResult("r0", true));
        Assert.NotNull(data.GetResult("r32", true));
    }

    [Fact]
    public void StarDetectorsCountOnlyTheFirstLevelsWithEnoughStars()
    {
        using (var w = new World())
        {
            var lm = Dependencies.Get<LevelManager>();
            var detector = new CompleteLevelDetector(2, 3) { Data = new AchievementData { Id = AchievementType.WellDone } };
            w.Saved.SaveResult(lm.GetLevelInfo(0).Id, 1, 3, false);
            w.Saved.SaveResult(lm.GetLevelInfo(2).Id, 1, 3, false);
            MeventDispatcher<Mevent>.Instance.DispatchMevent(Complete(lm.GetLevelInfo(2), 1, 3));
            // Levels 0 and 2 both have 3 stars, but only level 0 is among the first two, so
            // progress is 1 of 2.
            Assert.Equal(0.5f, detector.Data.Progress);
            w.Saved.SaveResult(lm.GetLevelInfo(1).Id, 9, 1, false);
            MeventDispatcher<Mevent>.Instance.DispatchMevent(Complete(lm.GetLevelInfo(1), 9, 1));
            // Level 1 with a single star does not count.
            Assert.Equal((0.5f, 0), (detector.Data.Progress, detector.Data.Achived));
            w.Saved.SaveResult(lm.GetLevelInfo(1).Id, 1, 3, false);
            MeventDispatcher<Mevent>.Instance.DispatchMevent(Complete(lm.GetLevelInfo(1), 1, 3));
            // The repeated event leaves Achived at 1.
            MeventDispatcher<Mevent>.Instance.DispatchMevent(Complete(lm.GetLevelInfo(1), 1, 3));
            Assert.Equal((1f, 1), (detector.Data.Progress, detector.Data.Achived));
        }
    }

    /// <summary>Each gate refuses on its own while the other three are open.</summary>
    [Fact]
    public void InterstitialsWaitForAttemptsIntervalLevelsAndNoNoAds()
    {
        using (var w = new World(World.Save(d => d.SaveResult("a", 1, 1, false))))
        {
            var ads = Dependencies.Get<InterstitialHelper>();
            InterstitialHelper.MinAttempts = 2;
            InterstitialHelper.AdIntervalSeconds = 10;
            InterstitialHelper.MinLevelsCompleteCount = 1;
            System.Func<float, bool> shows = wait => {
                Player.Run(wait);
                // A result that is not yet resolved means the ad is being shown.
                bool shown = !ads.ShowAd().IsResolved;
                Player.Run(0.1f);
                return shown;
            };
            // The first call, after 10 s, is refused because it is only attempt one. The second is
            // shown. Two immediate calls are refused by the 10 s interval, and the call after
            // another 10 s is shown.
            Assert.Equal(new[] { false, true, false, false, true }, new[] { 10f, 0, 0, 0, 10 }.Select(shows));
            Player.Run(10);
            ads.ShowAd();
            InterstitialHelper.MinLevelsCompleteCount = 2;
            Assert.True(ads.ShowAd().IsResolved);
            InterstitialHelper.MinLevelsCompleteCount = 1;
            w.Saved.AddIAPProduct(ProductId.NoAds);
            Assert.True(ads.ShowAd().IsResolved);
        }
    }

    [Fact]
    public void PersistentSendsNewRecordOnlyWhenABestIsBeatenAndRebuildsOldStars()
    {
        // The result is saved with 0 stars. After loading, its stars are recomputed from the 9
        // moves.
        string save = World.Save(d => d.SaveResult("L01", 9, 0, false));
        using (var w = new World(save))
        {
            LevelInfo first = Dependencies.Get<LevelManager>().GetLevelInfo(0);
            Assert.Equal(LevelResult.StarCount(first, 9), w.Saved.GetResult("L01", false).Stars);
            var listener = new Listener();
            MeventDispatcher<Mevent>.Instance.AddListener(listener);
            LevelInfo second = Dependencies.Get<LevelManager>().GetLevelInfo(1);
            foreach (int moves in new[] { 8, 8, 7 })
            {
                MeventDispatcher<Mevent>.Instance.DispatchMevent(Complete(second, moves, 1));
            }
            // Only 7 beats a saved best: the first 8 has no earlier result and the second 8 only
            // ties. The NewRecord is delivered before that completion reaches this listener.
            Assert.Equal(new[] { "LevelComplete", "LevelComplete", "NewRecord 7", "LevelComplete" }, listener.Got);
        }
    }

    [Fact]
    public void EventsSentDuringDeliveryWaitUnlessImmediate()
    {
        var dispatcher = new MeventDispatcher<Mevent>();
        var first = new Listener();
        var second = new Listener();
        first.Then = m => {
            if (m.Type != Mevent.MeventType.LevelStart) return;
            dispatcher.DispatchMevent(new Mevent(Mevent.MeventType.FirstSwipe));
            dispatcher.DispatchMevent(new Mevent(Mevent.MeventType.NewRecord), true);
        };
        dispatcher.AddListener(first);
        dispatcher.AddListener(second);
        dispatcher.DispatchMevent(new Mevent(Mevent.MeventType.LevelStart));
        // The immediate NewRecord reaches both listeners straight away, even the second one before
        // it gets LevelStart. The queued FirstSwipe waits until LevelStart has reached everyone.
        Assert.Equal(new[] { "LevelStart", "NewRecord 0", "FirstSwipe" }, first.Got);
        Assert.Equal(new[] { "NewRecord 0", "LevelStart", "FirstSwipe" }, second.Got);
    }

    [Fact]
    public void WalkableTilesAreInsideWithABrickAndNoCuberAndMissingRowsAreEmpty()
    {
        using (var w = new World())
        {
            w.Play("R.");
            // Only (1, 0) is walkable: (-1, 0) is outside the grid and (1, 1) has no tile.
            Assert.Equal(new[] { true, false, false }, new[] { (1, 0), (-1, 0), (1, 1) }.Select(p => w.Game.IsWalkable(p.Item1, p.Item2)));
            var level = World.Level("R.r");
            // Keeps only the first row of tiles, so the level still builds, the missing row counts
            // as not walkable, and rolls along row 0 still work.
            level.Grid.Tiles = level.Grid.Tiles.Take(LevelGrid.GridSize).ToArray();
            Dependencies.Get<LevelManager>().LevelInfos[0] = level;
            w.Game.BuildLevel(0);
            Assert.False(w.Game.IsWalkable(1, 1));
            Player.Swipe(1, 0);
            Player.Run(0.4f);
            Assert.Equal(1, w.Pos(0).X);
        }
    }

    [Fact]
    public void AOneSidedCuberDoesAGoalOnlyColourDown()
    {
        using (var w = new World())
        {
            w.Play("Or");
            // One roll right turns the coloured face from up to +x, so the goal is not done. A
            // second roll turns it down, and only then is the goal done.
            w.Move("R", 0);
            Assert.False(Host.Live<Goal>().Single().Done);
            w.Play("O.r");
            w.Move("R", 0);
            w.Move("R", 0);
            Player.Run(1);
            Assert.True(Host.Live<Goal>().Single().Done);
            Assert.Contains("Level complete!", w.Texts);
        }
    }

    [Fact]
    public void RandomLevelsAreTheSameForASeedAndSolvableWithinGoldMoves()
    {
        foreach (int slot in new[] { 0, 15 })
        {
            // The seed is day 20000 times 100 plus the slot, the same form as the daily level ids.
            int seed = 20000 * 100 + slot;
            LevelInfo level = RandomLevels.Generate(seed, slot);
            string tiles = LitJson.JsonMapper.ToJson(level.Grid.Tiles.Select(t => t.Entries).ToList());
            // Generating twice from the same seed must give the same tiles, compared as JSON.
            Assert.Equal(tiles, LitJson.JsonMapper.ToJson(RandomLevels.Generate(seed, slot).Grid.Tiles.Select(t => t.Entries).ToList()));
            Assert.NotEmpty(Solver.Solve(level, level.GoldMoves));
        }
    }
}
