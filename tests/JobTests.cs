/*
 * Drives the game end to end. Each test builds a World, plays it with Player taps, swipes, clicks,
 * keys and timed Player.Run waits, then checks scenes, HUD text, World.Texts, the prefs file and
 * captured output. Services are fetched through Dependencies only after the World is built. Tests
 * that change process-wide state, such as the REMOTE_SETTINGS variable, screen size or static
 * fields, set it before the World and restore it in finally, so later tests see the defaults.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Achievements;
using fenladex.input;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job, from the start as the example makes it.</summary>
public class JobTests
{
    /// <summary>
    /// Looked up through Dependencies on every access rather than cached, so each test reads the
    /// instance that exists at that moment.
    /// </summary>
    static LevelManager Levels { get { return Dependencies.Get<LevelManager>(); } }
    static Hud Hud { get { return Dependencies.Get<Hud>(); } }

    /// <summary>
    /// Plays the one-row layout and makes two rightward swipes, waiting after each so the roll can
    /// finish. Other tests rely on the outcome: the goal is done and the saved result for id "test"
    /// has 2 moves and 3 stars.
    /// </summary>
    static void Complete(World w)
    {
        w.Play("R.r");
        Player.Swipe(1, 0);
        Player.Run(0.4f);
        Player.Swipe(1, 0);
        Player.Run(1.5f);
    }

    [Fact]
    public void StartLoadsTheGameSceneBehindTheLoadingScreen()
    {
        using (var w = new World(run: 1.2f))
        {
            // Right after construction the loading scene is active with its text shown; the game
            // scene follows only after the further 3 seconds.
            Assert.Equal("Loading", SceneManager.GetActiveScene().name);
            Assert.Contains("Loading...", w.Texts);
            Player.Run(3);
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.DoesNotContain("Loading...", w.Texts);
            AudioSource music = Dependencies.Get<MusicPlayer>().GetComponent<AudioSource>();
            Assert.Equal("menu music", music.clip.name);
            Assert.True(music.isPlaying);
            var loader = Dependencies.Get<SceneLoader>();
            // Reloading brings the loading text back. After HideLoadingScreen a single Host.Frame
            // is enough to remove it.
            loader.ReloadScene();
            Player.Run(0.5f);
            Assert.Contains("Loading...", w.Texts);
            loader.HideLoadingScreen();
            Host.Frame();
            Assert.DoesNotContain("Loading...", w.Texts);
        }
    }

    [Fact]
    public void TheFirstLevelWithoutAResultIsBuiltFromTheLevelData()
    {
        // Only L01 has a saved result, so the first level without one is index 1.
        using (var w = new World(World.Save(d => d.SaveResult("L01", 3, 3, false))))
        {
            Assert.Same(Levels.GetLevelInfo(1), w.Game.CurrentLevel);
            Assert.Equal(2, w.Game.Cubers.Count);
            // The HUD number is one-based, so level index 1 shows "#2". "Best: -" means no saved
            // result, and the move counter starts at 0.
            Assert.Equal("#2 | Best: - | 0", string.Join(" | ", Hud.LevelIndex.text, Hud.MovesBest.text, Hud.Moves.text));
            GridObject cuber = w.Game.Cubers[0].GetComponent<GridObject>();
            Assert.Same(Dependencies.Get<ColorMaterialMap>().Get(cuber.Color), w.Game.Cubers[0].Renderer.sharedMaterial);
            // Grid X maps to world x and grid Y to world z, with the cuber resting at height 0.5.
            Assert.Equal(new Vector3(cuber.GridPos.X, 0.5f, cuber.GridPos.Y), cuber.transform.position);
        }
    }

    [Fact]
    public void EachFixedLevelIsSolvedInItsGoldMoves()
    {
        using (var w = new World())
        {
            // Each line of Solutions.txt is a level id followed by space-separated move tokens.
            foreach (string[] moves in File.ReadAllLines("Solutions.txt").Select(l => l.Split(' ')))
            {
                int index = Levels.LevelInfos.FindIndex(l => l.Id == moves[0]);
                w.Game.BuildLevel(index);
                Player.Run(0.1f);
                foreach (string move in moves.Skip(1))
                {
                    // The last character of a token is the direction. Every character before the
                    // last two is read as a digit with c - '0' to give cuber indices. For a
                    // four-character token the first two characters are indices and the third is
                    // skipped.
                    w.Move(move.Substring(move.Length - 1), move.Substring(0, move.Length - 2).Select(c => c - '0').ToArray());
                }
                Player.Run(1);
                LevelResult result = w.Saved.GetResult(moves[0], false);
                // Each listed solution must land exactly on the level's gold move count and earn 3
                // stars.
                Assert.Equal((Levels.GetLevelInfo(index).GoldMoves, 3), (result.MovesMade, result.Stars));
            }
            // The count of saved results must equal the level count, so Solutions.txt has to cover
            // every fixed level.
            Assert.Equal(Levels.LevelCount, w.Saved.LevelResults.Count);
        }
    }

    [Fact]
    public void TapsSelectAndASwipeRollsTheSelectedCubersOneMove()
    {
        using (var w = new World())
        {
            w.Play("RB.", "  y");
            // One tap selects two cubers, and each selection adds an effect mesh under the
            // FxManager.
            Player.Tap(1, 0);
            Assert.Equal(2, w.Game.SelectedCubers.Count);
            Assert.Equal(2, Dependencies.Get<FxManager>().GetComponentsInChildren<MeshRenderer>().Length);
            Player.Swipe(1, 0);
            Player.Run(0.4f);
            Assert.Equal((1, 2), (w.Pos(0).X, w.Pos(1).X));
            // This second swipe is blocked, so both X values stay at 1 and 2. The transform checks
            // show the cubers are back at rest on their tiles.
            Player.Swipe(1, 0);
            Player.Run(0.4f);
            Assert.Equal((1, 2), (w.Pos(0).X, w.Pos(1).X));
            Assert.Equal(2, w.Game.Cubers[1].transform.position.x, 3);
            Assert.Equal(0.5f, w.Game.Cubers[1].transform.position.y, 3);
            Player.Tap(2, 0);
            Player.Swipe(-1, 0);
            Player.Run(0.4f);
            Assert.Equal((0, 2), (w.Pos(0).X, w.Pos(1).X));
            // Three swipes were made but the counter shows 2, so the blocked swipe is not counted
            // as a move.
            Assert.Equal("2", Hud.Moves.text);
        }
    }

    [Fact]
    public void CompletingALevelSavesItAndOpensThePanelWithStars()
    {
        using (var w = new World())
        {
            Complete(w);
            Assert.True(Host.Live<Goal>().Single().Done);
            // The goal is done at once, but the panel text only appears after this extra 0.3 s.
            Player.Run(0.3f);
            Assert.Contains("Level complete! | Star 1 | Star 2 | Star 3 | New record!", w.Texts);
            Assert.Equal("StarRecieved", Dependencies.Get<AudioPlayer>().GetComponent<AudioSource>().lastOneShot.name);
            Assert.Contains("\\u0022test\\u0022:{\\u0022Id\\u0022:\\u0022test\\u0022,\\u0022TimesPlayed\\u0022:1,\\u0022Stars\\u0022:3,\\u0022MovesMade\\u0022:2}", File.ReadAllText(w.Prefs));
            Assert.True(Hud.IsMenuOpen);
            w.Play("R...r");
            // This level takes four moves, more than the silver count of 3. It earns one star, and
            // the panel lists the 2- and 3-move thresholds instead of "New record!".
            for (int i = 0; i < 4; i++) w.Move("R", 0);
            Player.Run(1);
            Assert.Contains("Level complete! | Star 1 | 2 | moves for 3 stars | 3 | moves for 2 stars", w.Texts);
        }
    }

    [Fact]
    public void PanelAndHudButtonsRestartGoOnOpenTheMenuAndLiftCubers()
    {
        using (var w = new World())
        {
            Complete(w);
            Player.Click("Restart");
            Player.Run(0.5f);
            Assert.False(Hud.IsMenuOpen);
            // Restart closes the panel and puts the cuber back at X 0, while the best of 2 stays
            // on the HUD.
            Assert.Equal(0, w.Pos(0).X);
            Assert.Equal("Best: 2", Hud.MovesBest.text);
            Complete(w);
            Player.Click("Next");
            Player.Run(0.5f);
            Assert.Same(Levels.GetLevelInfo(1), w.Game.CurrentLevel);
            Player.Click("Lift cubers");
            Player.Run(0.3f);
            // Partway through, the lifted cubers are above 1.5. After another second they are back
            // at rest height 0.5.
            Assert.True(w.Game.Cubers[0].transform.position.y > 1.5f);
            Player.Run(1);
            Assert.Equal(0.5f, w.Game.Cubers[0].transform.position.y, 3);
            Player.Click("Menu");
            // Menu opens without any Player.Run, so its activation is synchronous.
            Assert.True(Hud.Menu.gameObject.activeSelf);
        }
    }

    [Fact]
    public void TheMenuOpensClosesItsPanelsAndQuitsWithoutBack()
    {
        using (var w = new World())
        {
            Player.Key(KeyCode.Escape);
            Player.Run(0.5f);
            Player.Click("About");
            Player.Run(0.5f);
            Assert.Contains("About: a puzzle of rolling cubes", w.Texts);
            // While the About panel is open, no button named LevelSelectBtn is among
            // Player.Buttons().
            Assert.DoesNotContain(Player.Buttons(), b => b.name == "LevelSelectBtn");
            Player.Key(KeyCode.Escape);
            Player.Run(1);
            Assert.DoesNotContain("About", w.Texts);
            // More games is checked only through the text World.Capture collects while the click
            // runs.
            Assert.Contains("http://games.example", World.Capture(() => Player.Click("More games")));
            Player.Key(KeyCode.Escape);
            Player.Run(1);
            Assert.False(Hud.Menu.gameObject.activeSelf);
            Player.Swipe(0, 1);
            // After a swipe, Restart from the menu resets the counter to 0 and also closes the
            // menu.
            Player.Click("Menu");
            Player.Click("Restart");
            Player.Run(1);
            Assert.Equal("0", Hud.Moves.text);
            Assert.False(Hud.Menu.gameObject.activeSelf);
            Complete(w);
            Player.Click("Menu");
            Player.Run(0.5f);
            // After a completion the menu has no BackBtn, and Escape asks the host to quit instead
            // of closing the menu.
            Assert.DoesNotContain(Player.Buttons(), b => b.name == "BackBtn");
            Player.Key(KeyCode.Escape);
            Assert.True(Host.QuitRequested);
        }
    }

    [Fact]
    public void LevelSelectionUnlocksInOrderAndStartsALevel()
    {
        using (var w = new World(World.Save(d => d.SaveResult("L01", 3, 2, false))))
        {
            Player.Click("Menu");
            Player.Click("Levels");
            Player.Run(1);
            LevelButton[] entries = Hud.Menu.GetComponentsInChildren<LevelButton>();
            Assert.Equal(Levels.LevelCount, entries.Length);
            // The first entry shows two stars: only its third star keeps NoStarColor, matching the
            // 2 stars saved for L01.
            Assert.Equal(new[] { false, false, true }, entries[0].Stars.Select(s => s.color.Equals(entries[0].NoStarColor)));
            // Levels unlock one past the last saved result: entries one and two can be pressed,
            // entry three cannot.
            Assert.Equal(new[] { true, true, false }, entries.Take(3).Select(e => e.GetComponent<Button>().interactable));
            Player.Click("02");
            Player.Run(1);
            Assert.Same(Levels.GetLevelInfo(1), w.Game.CurrentLevel);
            Assert.False(Hud.Menu.gameObject.activeSelf);
        }
    }

    [Fact]
    public void DailyLevelsUnlockAfterNineLevelsAndPlayTheDaysSeeds()
    {
        using (var w = new World())
        {
            Player.Click("Menu");
            Player.Click("Daily levels");
            Assert.Contains("Daily levels unlock at level 10", w.Texts);
            // Saves nine results, L00 to L08, which is enough for the unlock message to stop
            // appearing.
            for (int i = 0; i < 9; i++) w.Saved.SaveResult("L0" + i, 9, 1, false);
            Player.Click("OK");
            Player.Click("Daily levels");
            Player.Run(1);
            Assert.Contains("New levels in", w.Texts);
            LevelButton[] slots = Hud.Menu.GetComponentsInChildren<LevelButton>();
            // There are 16 daily slots, and only the first is unlocked with no daily results
            // saved.
            Assert.Equal((16, true, false), (slots.Length, slots[0].Unlocked, slots[1].Unlocked));
            // The first slot's button label and level id are Days * 100 in hexadecimal.
            string id = (RandomLevels.Days * 100).ToString("X");
            Player.Click(id);
            Player.Run(1);
            Assert.Equal(id, w.Game.CurrentLevel.Id);
            Assert.Equal("#" + id, Hud.LevelIndex.text);
            // Solver returns (cuber index, direction) pairs, which World.Move takes in the
            // opposite order.
            foreach (var move in Solver.Solve(w.Game.CurrentLevel, 30)) w.Move(move.Item2.ToString(), move.Item1);
            Player.Run(1);
            // A daily completion is stored among the random results, identified by the hexadecimal
            // id.
            Assert.Equal(id, w.Saved.RandomLevelResults.Single().Id);
            Assert.Contains("Level complete!", w.Texts);
        }
    }

    [Fact]
    public void AchievementsProgressPopUpAndShowInTheirPanel()
    {
        using (var w = new World(World.Save(d => d.SaveResult("L02", 9, 1, false))))
        {
            w.Play("R.r");
            // With L02 saved, this second completion reaches the "Complete 2 levels" goal. The
            // sound is played during Move, before any Player.Run.
            w.Move("R", 0);
            w.Move("R", 0);
            Assert.Equal("AchievementCompleted", Dependencies.Get<AudioPlayer>().GetComponent<AudioSource>().lastOneShot.name);
            Player.Run(1);
            Assert.Contains("Achievement unlocked: | First Steps", w.Texts);
            Assert.Equal(1, w.Saved.AchievementData.Single(a => a.Id == AchievementType.FirstSteps).Achived);
            Player.Click("Menu");
            Player.Click("Achievements");
            Player.Run(1);
            // Going Places reads 20% because two of its ten levels are complete.
            Assert.Contains("First Steps | Complete 2 levels | DONE | Going Places | Complete 10 levels | 20%", w.Texts);
        }
    }

    [Fact]
    public void SoundButtonsToggleAndSaveAtOnce()
    {
        using (var w = new World())
        {
            AudioSource music = Dependencies.Get<MusicPlayer>().GetComponent<AudioSource>();
            Player.Click("Menu");
            // Opening the menu turns on a low-pass filter on the music, and going Back turns it
            // off again.
            Assert.True(music.GetComponent<AudioLowPassFilter>().enabled);
            Player.Click("Music");
            Player.Click("Sfx");
            // Both switches are written to the prefs file at once, without running any frames.
            Assert.Contains("\\u0022SfxEnabled\\u0022:false,\\u0022MusicEnabled\\u0022:false", File.ReadAllText(w.Prefs));
            Assert.False(music.isPlaying);
            AudioSource effects = Dependencies.Get<AudioPlayer>().GetComponent<AudioSource>();
            // Clearing lastOneShot first shows that Play does nothing while sound effects are off.
            effects.lastOneShot = null;
            Dependencies.Get<AudioPlayer>().Play(AudioMap.ID.ButtonClick);
            Assert.Null(effects.lastOneShot);
            Assert.Contains("[Music off] [Sfx off]", Player.View());
            Player.Click("Back");
            Player.Run(1);
            Assert.False(music.GetComponent<AudioLowPassFilter>().enabled);
        }
    }

    [Fact]
    public void ASaveLoadsBackOnTheNextStart()
    {
        using (var w = new World())
        {
            Complete(w);
            // Starting again reads the saved file, so the earlier result and achievement progress
            // come back.
            w.Start();
            Assert.Equal(2, w.Saved.GetResult("test", false).MovesMade);
            // A progress of 0.5, one of two levels, is checked as Progress * 2 == 1 to keep an
            // integer comparison.
            Assert.Equal(1, w.Saved.AchievementData.Single(a => a.Id == AchievementType.FirstSteps).Progress * 2);
        }
    }

    [Fact]
    public void AnInterstitialShowsOnceTheRemoteGatesAllowAndNotAfterNoAds()
    {
        // Sets every ad gate to pass. REMOTE_SETTINGS points the game at this file.
        File.WriteAllText("ads.json", "{\"AdIntervalSeconds\":0,\"MinAttempts\":1,\"MinLevelsCompleteCount\":0}");
        Environment.SetEnvironmentVariable("REMOTE_SETTINGS", "ads.json");
        try
        {
            using (var w = new World())
            {
                Complete(w);
                Assert.Contains("[ad] an interstitial is shown", World.Capture(() => Player.Click("Next")));
                Player.Run(0.5f);
                Assert.Same(Levels.GetLevelInfo(1), w.Game.CurrentLevel);
                w.Saved.AddIAPProduct(ProductId.NoAds);
                Complete(w);
                Assert.DoesNotContain("[ad]", World.Capture(() => Player.Click("Next")));
            }
        }
        finally
        {
            // Cleared so later tests do not read the ad settings.
            Environment.SetEnvironmentVariable("REMOTE_SETTINGS", null);
        }
    }

    [Fact]
    public void TheStoreRefusesTheNoAdsPurchaseUnlessATestMakesItPay()
    {
        using (var w = new World())
        {
            Player.Click("Menu");
            Player.Run(0.5f);
            Player.Click("Remove ads");
            Assert.Contains("Purchase failed: PaymentDeclined", w.Texts);
            Player.Click("OK");
            // Until this call the store declines the purchase with PaymentDeclined.
            IAPButton.StoreAnswersPaid();
            Player.Click("Remove ads");
            Assert.Contains("Thank you! Ads are removed.", w.Texts);
            Assert.Contains("\\u0022IAPProducts\\u0022:[\\u0022NoAds\\u0022]", File.ReadAllText(w.Prefs));
        }
    }

    [Fact]
    public void TheGameServiceIsNotSignedInOffIos()
    {
        using (var w = new World())
        {
            Complete(w);
            Assert.Equal(SavedData.SocialStatusType.Unknown, w.Saved.SocialStatus);
        }
    }

    [Fact]
    public void AnalyticsGetScreensLevelsAndEventsAndRemoteSettingsApply()
    {
        File.WriteAllText("tracking.json", "{\"ExtendedTracking\":true,\"MinAttempts\":7}");
        Environment.SetEnvironmentVariable("REMOTE_SETTINGS", "tracking.json");
        try
        {
            World w = null;
            // The World is built inside the capture so that its startup output is recorded too. It
            // is assigned from the lambda and disposed by the using below.
            string log = World.Capture(() => { w = new World(); Complete(w); Player.Run(1); }, true);
            using (w)
            {
                Assert.Contains("[google] screen start", log);
                Assert.Contains("[analytics] screen screenId=Level_L01", log);
                Assert.Contains("[google] event level_result test 2 1", log);
                // MinAttempts is static, so the value 7 from the remote file is still visible
                // after the World is disposed.
                Assert.Equal(7, InterstitialHelper.MinAttempts);
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("REMOTE_SETTINGS", null);
            // ExtendedTracking is reset here because the remote file turned it on in static state.
            GameConfig.ExtendedTracking = false;
        }
    }

    [Fact]
    public void ThePromoAreaShowsTheRemoteImageAndOpensItsUrl()
    {
        var server = new HttpListener();
        // Uses a port from 18000 to 18999 chosen by process id; for example, id 4321 gives 18321.
        int port = 18000 + Environment.ProcessId % 1000;
        string url = "http://127.0.0.1:" + port + "/";
        server.Prefixes.Add(url);
        server.Start();
        // BeginGetContext is called once, so the listener answers a single request with three
        // bytes.
        server.BeginGetContext(r => {
            HttpListenerResponse response = server.EndGetContext(r).Response;
            response.OutputStream.Write(new byte[] { 1, 2, 3 });
            response.Close();
        }, null);
        File.WriteAllText("promo.json", "{\"CrossPromoImg\":\"" + url + "img\",\"CrossPromoUrl\":\"" + url + "\"}");
        Environment.SetEnvironmentVariable("REMOTE_SETTINGS", "promo.json");
        // Resets the promo area's non-constant static fields to false or null so earlier tests
        // leave no state. Constant fields are skipped because SetValue cannot write them.
        foreach (var f in typeof(FenladexPromoArea).GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static))
        {
            if (!f.IsLiteral) f.SetValue(null, f.FieldType == typeof(bool) ? (object)false : null);
        }
        try
        {
            using (var w = new World(World.Save(d => { d.SaveResult("a", 1, 1, false); d.SaveResult("b", 1, 1, false); })))
            {
                var promo = Dependencies.Get<Hud>().GetComponentInChildren<FenladexPromoArea>();
                Player.Run(1);
                // The texture bytes must equal those the listener served.
                Assert.Equal(new byte[] { 1, 2, 3 }, ((Texture2D)promo.ImageContainer.texture).bytes);
                Assert.Contains("[browser] opens " + url, World.Capture(() => Player.Click("Open promotion")));
                Player.Click("Close promotion");
                Assert.False(promo.gameObject.activeSelf);
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("REMOTE_SETTINGS", null);
            server.Stop();
        }
    }

    [Fact]
    public void TutorialsHintTheFirstSwipeAndTheTap()
    {
        using (var w = new World())
        {
            var tutorial = Dependencies.Get<TutorialManager>();
            // The swipe hint shows at start and is hidden after the first swipe and a wait.
            Assert.True(tutorial.SwipeTutorial.gameObject.activeSelf);
            Player.Swipe(0, 1);
            Player.Run(1.2f);
            Assert.False(tutorial.SwipeTutorial.gameObject.activeSelf);
            w.Game.BuildLevel(1);
            Player.Run(0.2f);
            Assert.Same(w.Game.Cubers[1].transform, tutorial.TapTutorial.WorldTarget);
            // The tap hint sits at the screen point of cuber 1 and disappears once that cuber is
            // tapped.
            Assert.Equal((Vector2)Camera.main.WorldToScreenPoint(w.Game.Cubers[1].transform.position), (Vector2)tutorial.TapTutorial.transform.position);
            Player.Tap(w.Pos(1).X, w.Pos(1).Y);
            Assert.False(tutorial.TapTutorial.gameObject.activeSelf);
        }
    }

    [Fact]
    public void TouchInputCountsTapsLongTapsAndMoves()
    {
        using (var w = new World())
        {
            var input = Dependencies.Get<TouchInputV2>();
            var p = new Vector2(100, 100);
            int[] counts = new int[3];
            // Three quick press-release pairs, with a one-second wait before the third. The counts
            // 1, 2, 1 show that quick taps accumulate and the wait resets the count.
            for (int i = 0; i < 3; i++)
            {
                if (i == 2) Player.Run(1);
                Host.Mouse(p, true);
                Host.Frame();
                Host.Mouse(p, false);
                Host.Frame();
                counts[i] = input.Touch.StationaryTapCount;
            }
            Assert.Equal(new[] { 1, 2, 1 }, counts);
            Host.Mouse(p, true);
            Player.Run(1.3f);
            Assert.True(input.Touch.IsLongTap);
            // Moving the held pointer 200 pixels changes the phase to Moved.
            Host.Mouse(p + new Vector2(200, 0), true);
            Host.Frame();
            Assert.Equal(TouchPhase.Moved, input.Touch.Phase);
            Host.Mouse(p, false);
            Player.Run(0.1f);
            // A press made while input is disabled is reported as Began on the first frame after
            // it is enabled again.
            input.Enable(false);
            Host.Mouse(p, true);
            Host.Frame();
            input.Enable(true);
            Host.Frame();
            Assert.Equal(TouchPhase.Began, input.Touch.Phase);
        }
    }

    [Fact]
    public void LayoutAndSmallPartsWork()
    {
        // Landscape size for the layout checks. The finally restores the 1080 by 1920 portrait
        // size.
        Screen.width = 2400;
        Screen.height = 1080;
        try
        {
            using (var w = new World(run: 1.2f))
            {
                var spinner = Host.Roots.SelectMany(r => r.GetComponentsInChildren<ImageStepAnim>()).Single().GetComponent<Image>();
                Sprite before = spinner.sprite;
                Player.Run(0.2f);
                Assert.NotSame(before, spinner.sprite);
                Player.Run(3);
                // At this aspect the camera field of view is set to 50, and the safe area is inset
                // 96 on the left.
                Assert.Equal(50, Camera.main.fieldOfView);
                var safe = Hud.GetComponentInChildren<SafeScreenArea>().GetComponent<RectTransform>();
                Assert.Equal(new Vector2(96, 0), safe.offsetMin);
                var hand = Dependencies.Get<TutorialManager>().SwipeTutorial.GetComponentInChildren<GameObjectStepAnim>();
                Assert.Single(hand.Frames, f => f.activeSelf);
            }
        }
        finally
        {
            Screen.width = 1080;
            Screen.height = 1920;
        }
        var go = new GameObject("copy");
        var original = new GameObject("original", typeof(GridObject)).GetComponent<GridObject>();
        original.PosOffset = Vector3.up;
        Assert.Equal(Vector3.up, fenladex.ComponentHelper.CopyComponent(original, go).PosOffset);
        // At t = 0.5 the quadratic point is 0.25 * p0 + 0.5 * p1 + 0.25 * p2 = (1, 0.5, 0) + (0.5,
        // 0, 0) = (1.5, 0.5, 0).
        Assert.Equal(new Vector3(1.5f, 0.5f, 0), Bezier.GetPoint(Vector3.zero, new Vector3(2, 1, 0), new Vector3(2, 0, 0), 0.5f));
        // Runs after the objects made outside any World.
        Host.Reset();
    }
}
