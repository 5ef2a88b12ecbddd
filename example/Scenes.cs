// The engine's part of the start: the blank placeholder art, the prefabs, and the objects of the
// two scenes, "Loading" and "Game", with their fields set as the scene files would set them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Achievements;
using fenladex;
using fenladex.gui;
using fenladex.input;
using LitJson;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        // Maps each scene name to the method that builds its objects when Host loads it.
        Host.AddScene("Loading", Loading);
        Host.AddScene("Game", GameScene);
    }

    static GameObject Go(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        // SetParent with false keeps the new object's local position, rotation and scale. A null
        // parent makes it a scene root.
        go.transform.SetParent(parent, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    static Text Label(string name, Transform parent, string text, params Type[] components)
    {
        // Text is always the first component added, and the extra types follow in the order given.
        var label = Go(name, parent, components.Prepend(typeof(Text)).ToArray()).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Btn(string name, Transform parent, string label, params Type[] components)
    {
        // The two Prepend calls put Button first, then ScaleInOut, then the extras. The child
        // "Label" Text is what Player.Label reads as the button's label.
        var go = Go(name, parent, components.Prepend(typeof(ScaleInOut)).Prepend(typeof(Button)).ToArray());
        Label("Label", go.transform, label);
        return go.GetComponent<Button>();
    }

    static GameObject Inactive(GameObject go)
    {
        // Deactivates the object and returns it unchanged, so it can be used inside an assignment.
        go.SetActive(false);
        return go;
    }

    static T Named<T>(string name) where T : UnityEngine.Object, new() { return new T { name = name }; }

    static void Fill<TKey, TValue>(ObjectMap<TKey, TValue> map, Func<TKey, TValue> value)
    {
        foreach (TKey key in Enum.GetValues(typeof(TKey)))
        {
            // Adds one entry per enum value, in declaration order. The value may be null, as for
            // GridObjectType.None.
            map.Entries.Add(new ObjectMap<TKey, TValue>.Entry { Key = key, Value = value(key) });
        }
    }

    /// <summary>
    /// Fill looks up each ColorType here to build that colour's material.
    /// </summary>
    static readonly Dictionary<ColorType, Color> Colors = new Dictionary<ColorType, Color> {
        { ColorType.None, Color.white }, { ColorType.Red, Color.red }, { ColorType.Green, Color.green },
        { ColorType.Blue, Color.blue }, { ColorType.Yellow, Color.yellow } };

    static void Loading()
    {
        // One root object holds the managers and maps that the rest of play looks up.
        var global = Go("Global", null, typeof(Startup), typeof(Persistent), typeof(LevelManager),
            typeof(GridObjectMap), typeof(ColorMeshMap), typeof(ColorMaterialMap), typeof(SceneLoader),
            typeof(GenericDialogManager), typeof(SimpleGoogleAnalytics), typeof(TrackingWrapper),
            typeof(SocialWrapper), typeof(InterstitialHelper), typeof(AchievementsManager), typeof(HierarchyVisualizer));

        var levelMap = ScriptableObject.CreateInstance<LevelMap>();
        // The level list is read from the "Levels" text resource as JSON through LitJson.
        levelMap.LevelInfos.AddRange(JsonMapper.ToObject<List<LevelInfo>>(Resources.Load<TextAsset>("Levels").text));
        // LevelMap is a private instance field of LevelManager, so reflection assigns it the list
        // built above.
        typeof(LevelManager).GetField("LevelMap", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(global.GetComponent<LevelManager>(), levelMap);

        Fill(global.GetComponent<ColorMaterialMap>(), c => new Material { name = c + " material", color = Colors[c] });
        Fill(global.GetComponent<ColorMeshMap>(), c => Named<Mesh>(c + " symbol"));
        GameObject brick = BrickPrefab(), cuber = CuberPrefab(false), oneSided = CuberPrefab(true), goal = GoalPrefab();
        // None gets no prefab, and other types are sorted by hundreds. For example, a type valued
        // 150 gets the two-sided cuber and one valued 250 gets the one-sided one; 300 and above
        // get the goal.
        Fill(global.GetComponent<GridObjectMap>(), t => t == GridObjectType.None ? null
            : (int)t < 100 ? brick : (int)t < 200 ? cuber : (int)t < 300 ? oneSided : goal);

        var achievements = global.GetComponent<AchievementsManager>();
        // Adds one achievement per AchievementType value except None.
        achievements.AchievementConf = Enum.GetValues(typeof(AchievementType)).Cast<AchievementType>()
            .Where(t => t != AchievementType.None).Select(t => new AchievementData { Id = t }).ToList();
        achievements.AchievedPrefab = Host.Prefab("AchievementPopup", typeof(RectTransform), typeof(PlayAudio));
        achievements.AchievedPrefab.GetComponent<PlayAudio>().Id = AudioMap.ID.AchievementCompleted;
        // The popup template gets a fixed header and an empty AchiName text.
        Label("Header", achievements.AchievedPrefab.transform, "Achievement unlocked:");
        Label("AchiName", achievements.AchievedPrefab.transform, "");

        var dialogs = global.GetComponent<GenericDialogManager>();
        // The dialog canvas sits under the global object and also parents the IAP buttons below.
        dialogs.Canvas = Go("DialogCanvas", global.transform, typeof(Canvas)).GetComponent<Canvas>();
        dialogs.MessageBoxPrefab = Host.Prefab("MessageBox", typeof(RectTransform));
        Label("Message", dialogs.MessageBoxPrefab.transform, "");
        Btn("OK", dialogs.MessageBoxPrefab.transform, "OK");
        dialogs.LoadingScreenPrefab = LoadingScreenPrefab();

        // The store button's product id comes from ProductId.NoAds. Its purchase-complete and
        // purchase-failed events go to the IAPManager's success and failure methods.
        var iap = Go("IAP", dialogs.Canvas.transform, typeof(IAPManager)).GetComponent<IAPManager>();
        Button buy = Btn("BuyBtn", iap.transform, "Remove ads", typeof(IAPButton));
        var store = buy.GetComponent<IAPButton>();
        store.productId = ProductId.NoAds.ToString();
        store.onPurchaseComplete.AddListener(iap.PurchaseSuccess);
        store.onPurchaseFailed.AddListener(iap.PurchaseFail);
        // Both store buttons start inactive, so Player cannot list or click them until something
        // activates them.
        iap.BuyBtn = Inactive(buy.gameObject);
        iap.RestoreBtn = Inactive(Btn("RestoreBtn", iap.transform, "Restore purchases").gameObject);

        // Only AudioPlayer is added, so the AudioMap read back here must come from AudioPlayer
        // itself or a component it requires. Each clip is named after its id.
        Fill(Go("Audio", global.transform, typeof(AudioPlayer)).GetComponent<AudioMap>(), id => Named<AudioClip>(id.ToString()));
        var music = Go("Music", global.transform, typeof(MusicPlayer)).GetComponent<MusicPlayer>();
        music.MenuMusic = Named<AudioClip>("menu music");
        music.GameMusic = Named<AudioClip>("game music");

        // LoadScene is created last, after every manager above has its fields set.
        Go("LoadScene", null, typeof(LoadScene));
    }

    static GameObject BrickPrefab()
    {
        var brick = Host.Prefab("Brick", typeof(GridObject), typeof(MeshRenderer), typeof(MeshFilter));
        // The brick is offset half a unit down and the cuber half a unit up; the goal sits 0.01
        // up.
        brick.GetComponent<GridObject>().PosOffset = new Vector3(0, -0.5f, 0);
        return brick;
    }

    static GameObject CuberPrefab(bool oneSided)
    {
        var prefab = Host.Prefab(oneSided ? "CuberOneSided" : "Cuber", typeof(GridObject), typeof(MeshRenderer),
            typeof(MeshFilter), typeof(Cuber), typeof(CollisionEventDispatcher));
        prefab.GetComponent<GridObject>().PosOffset = new Vector3(0, 0.5f, 0);
        var cuber = prefab.GetComponent<Cuber>();
        cuber.IsOneSided = oneSided;
        cuber.Renderer = prefab.GetComponent<MeshRenderer>();
        var body = new Material { name = "cuber body" };
        // A one-sided cuber gets two material slots, both holding the same body material, while a
        // plain cuber gets one.
        cuber.Renderer.sharedMaterials = oneSided ? new[] { body, body } : new[] { body };
        var symbol = Go("Symbol", prefab.transform, typeof(MeshFilter), typeof(MeshRenderer));
        // The single Symbol child is the only entry in both symbol arrays.
        cuber.ColorSymbolsMesh = new[] { symbol.GetComponent<MeshFilter>() };
        cuber.ColorSymbolsRend = new[] { symbol.GetComponent<MeshRenderer>() };
        return prefab;
    }

    static GameObject GoalPrefab()
    {
        var prefab = Host.Prefab("Goal", typeof(GridObject), typeof(MeshRenderer), typeof(MeshFilter), typeof(Goal));
        prefab.GetComponent<GridObject>().PosOffset = new Vector3(0, 0.01f, 0);
        var done = Go("Done", prefab.transform, typeof(MeshRenderer));
        done.GetComponent<MeshRenderer>().sharedMaterial = new Material { name = "goal glow" };
        // The "Done" child becomes the goal's completed indicator. The "Ring" child carries
        // GridObjectColorize.
        prefab.GetComponent<Goal>().CompletedIndicator = done;
        var ring = Go("Ring", prefab.transform, typeof(MeshRenderer), typeof(GridObjectColorize));
        ring.GetComponent<MeshRenderer>().sharedMaterial = new Material { name = "goal ring" };
        return prefab;
    }

    static GameObject LoadingScreenPrefab()
    {
        var prefab = Host.Prefab("LoadingScreen", typeof(RectTransform), typeof(LoadingScreen));
        var screen = prefab.GetComponent<LoadingScreen>();
        screen.TransitionMat = new Material { name = "transition" };
        screen.Bg = Go("Bg", prefab.transform, typeof(Image));
        screen.Text = Label("LoadingText", prefab.transform, "Loading...").transform;
        var spinner = Go("Spinner", prefab.transform, typeof(Image), typeof(ImageStepAnim)).GetComponent<ImageStepAnim>();
        // Four spinner sprites at 0.1 s each make 0.4 s for the set.
        spinner.Frames = Enumerable.Range(1, 4).Select(i => Named<Sprite>("spinner " + i)).ToArray();
        spinner.FrameDuration = 0.1f;
        return prefab;
    }

    static void GameScene()
    {
        var cam = Go("Main Camera", null, typeof(Camera), typeof(CameraFovScreenRatio));
        // Euler(60, 0, 0) tilts the camera 60 degrees down toward +z, over the grid that
        // GridToWorld lays out on the x-z plane.
        cam.transform.position = new Vector3(3.5f, 10.4f, -3f);
        cam.transform.rotation = Quaternion.Euler(60, 0, 0);
        Go("Input", null, typeof(TouchInputV2));
        Go("Game", null, typeof(Game));

        var fx = Go("Fx", null, typeof(FxManager)).GetComponent<FxManager>();
        fx.SelectedCuberPrefab = Host.Prefab("SelectionIndicator", typeof(MeshRenderer));
        fx.CuberMoveParticles = Go("MoveParticles", fx.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        fx.CuberMoveParticlesStomp = Go("StompParticles", fx.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();

        var hud = Go("HUD", null, typeof(Canvas), typeof(Hud)).GetComponent<Hud>();
        hud.TopContainer = Go("Top", hud.transform, typeof(RectTransform)).transform;
        hud.LevelIndex = Label("LevelIndex", hud.TopContainer, "", typeof(ScaleInOut));
        hud.MovesBest = Label("MovesBest", hud.TopContainer, "", typeof(ScaleInOut));
        hud.Moves = Label("Moves", hud.TopContainer, "", typeof(ScaleInOut));
        hud.CuborLogo = Go("Logo", hud.TopContainer, typeof(Image)).GetComponent<Image>();
        hud.MenuBtn = Btn("MenuBtn", hud.transform, "Menu", typeof(BackButton));
        // DownButton is added in place of Button, so GetComponent<Button> relies on DownButton
        // being one or requiring one. Its label is added by hand because Btn is not used.
        hud.LiftCubersBtn = Go("LiftCubersBtn", hud.transform, typeof(DownButton), typeof(ScaleInOut)).GetComponent<Button>();
        Label("Label", hud.LiftCubersBtn.transform, "Lift cubers");
        // Collects each HUD element's Anim. ScaleInOut is the only added component that can supply
        // it, so these objects must carry ScaleInOut.
        hud.HideHuds = new Component[] { hud.LevelIndex, hud.MovesBest, hud.Moves, hud.MenuBtn, hud.LiftCubersBtn }
            .Select(c => c.GetComponent<Anim>()).ToArray();
        hud.LevelCompletePanelPrefab = LevelCompletePanelPrefab();
        hud.Menu = MenuObject(hud.transform);

        var tutorial = Go("Tutorial", null, typeof(TutorialManager)).GetComponent<TutorialManager>();
        // Both tutorial hints start inactive and stay out of Player's texts until shown.
        var swipe = Inactive(Go("SwipeHint", hud.transform, typeof(CanvasGroup), typeof(RotateTutorial)));
        Label("Text", swipe.transform, "Swipe to roll the selected cubers");
        var hand = Go("Hand", swipe.transform, typeof(GameObjectStepAnim));
        var steps = hand.GetComponent<GameObjectStepAnim>();
        steps.Frames = new[] { Go("HandUp", hand.transform), Go("HandDown", hand.transform) };
        // The hand gets two frames, up and down, and an empty duration array.
        steps.FrameDurations = new float[0];
        swipe.GetComponent<RotateTutorial>().Hand = hand.transform;
        tutorial.SwipeTutorial = swipe.GetComponent<CanvasGroup>();
        tutorial.TapTutorial = Inactive(Go("TapHint", hud.transform, typeof(WorldAlignedGui))).GetComponent<WorldAlignedGui>();
        Label("Text", tutorial.TapTutorial.transform, "Tap a cuber to select it");

        // The promo area has an image and two buttons, "Open promotion" and "Close promotion".
        var promo = Go("Promo", hud.transform, typeof(RectTransform), typeof(FenladexPromoArea)).GetComponent<FenladexPromoArea>();
        promo.ImageContainer = Go("PromoImage", promo.transform, typeof(RawImage)).GetComponent<RawImage>();
        promo.Button = Btn("PromoBtn", promo.transform, "Open promotion");
        promo.CloseButton = Btn("PromoClose", promo.transform, "Close promotion");
        Go("SafeArea", hud.transform, typeof(RectTransform), typeof(SafeScreenArea));
    }

    static Menu MenuObject(Transform hud)
    {
        var menu = Go("Menu", hud, typeof(RectTransform), typeof(Menu)).GetComponent<Menu>();
        Transform t = menu.transform;
        Text title = Label("Title", t, "Menu", typeof(ScaleInOut));
        menu.LevelSelectBtn = Btn("LevelSelectBtn", t, "Levels");
        menu.RandomLevelsBtn = Btn("RandomLevelsBtn", t, "Daily levels");
        menu.RestartBtn = Btn("RestartBtn", t, "Restart");
        menu.AchievementsBtn = Btn("AchievementsBtn", t, "Achievements");
        menu.SettingsBtn = Btn("SettingsBtn", t, "Settings");
        menu.MoreGamesBtn = Btn("MoreGamesBtn", t, "More games");
        menu.AboutBtn = Btn("AboutBtn", t, "About");
        menu.SocialBtn = Btn("SocialBtn", t, "Game service");
        menu.BackBtn = Btn("BackBtn", t, "Back", typeof(BackButton));
        Button musicBtn = AudioBtn("MusicBtn", t, AudioButton.AudioGroup.Music);
        Button sfxBtn = AudioBtn("SfxBtn", t, AudioButton.AudioGroup.Sfx);
        // The title and both audio buttons carry ScaleInOut, which supplies the Anim read here.
        menu.HideObjects = new List<Anim> { title.GetComponent<Anim>(), musicBtn.GetComponent<Anim>(), sfxBtn.GetComponent<Anim>() };
        Go("IAPPlace", t, typeof(RectTransform), typeof(IAPPlaceholder));

        // One level-entry template is shared by the fixed-level panel and the daily panel.
        GameObject entry = LevelEntryPrefab();
        menu.LevelSelectionPanelPrefab = Panel("LevelSelectionPanel", "Levels", typeof(LevelSelectionPanel));
        var levels = menu.LevelSelectionPanelPrefab.GetComponent<LevelSelectionPanel>();
        levels.LevelListContainer = Go("List", levels.transform, typeof(RectTransform)).transform;
        levels.LevelEntryPrefab = entry;

        menu.RandomLevelsPanelPrefab = Panel("RandomLevelsPanel", "Daily levels", typeof(RandomLevelSelectionPanel));
        var daily = menu.RandomLevelsPanelPrefab.GetComponent<RandomLevelSelectionPanel>();
        daily.LevelListContainer = Go("List", daily.transform, typeof(RectTransform)).transform;
        daily.LevelEntryPrefab = entry;
        daily.DateText = Label("Date", daily.transform, "");
        daily.TimeLeftText = Label("TimeLeft", daily.transform, "");

        menu.AboutPanelPrefab = Panel("AboutPanel", "About: a puzzle of rolling cubes");

        menu.AchievementsPanelPrefab = Panel("AchievementsPanel", "Achievements", typeof(AchievementsPanel));
        var achievements = menu.AchievementsPanelPrefab.GetComponent<AchievementsPanel>();
        // Alpha 0.5 is below 1, so an entry image tinted with this colour would show as "(dim)" in
        // Player.Caption.
        achievements.UnachievedColor = new Color(1, 1, 1, 0.5f);
        achievements.EntriesContainer = (RectTransform)Go("Entries", achievements.transform, typeof(RectTransform)).transform;
        achievements.EntryPrefab = Host.Prefab("AchievementEntry", typeof(RectTransform), typeof(Image), typeof(ScaleInOut));
        foreach (string part in new[] { "Title", "Description", "Progress" })
        {
            Label(part, achievements.EntryPrefab.transform, "");
        }

        // The menu is deactivated only after all its children exist, so none of its buttons appear
        // in Player.Buttons until it opens.
        menu.gameObject.SetActive(false);
        return menu;
    }

    static Button AudioBtn(string name, Transform parent, AudioButton.AudioGroup group)
    {
        // The label is the group's enum name, such as "Music". With the icon's "on" sprite,
        // Player.Caption shows "[Music on]".
        Button button = Btn(name, parent, group.ToString(), typeof(AudioButton));
        var audio = button.GetComponent<AudioButton>();
        audio.Type = group;
        audio.Icon = Go("Icon", button.transform, typeof(Image)).GetComponent<Image>();
        audio.Icon.sprite = Named<Sprite>("on");
        audio.OffStateSprite = Named<Sprite>("off");
        return button;
    }

    static GameObject Panel(string name, string title, params Type[] components)
    {
        // A panel gets RectTransform and ScaleInOut first, then the extras, then a "Title" label.
        var panel = Host.Prefab(name, components.Prepend(typeof(ScaleInOut)).Prepend(typeof(RectTransform)).ToArray());
        Label("Title", panel.transform, title);
        return panel;
    }

    static GameObject LevelEntryPrefab()
    {
        var entry = Host.Prefab("LevelEntry", typeof(Button), typeof(ScaleInOut), typeof(LevelButton));
        var button = entry.GetComponent<LevelButton>();
        button.LevelIndexText = Label("Index", entry.transform, "");
        button.LevelNameText = Label("Name", entry.transform, "");
        // Builds three stars, Star1 to Star3, each an Image given the "star" sprite.
        button.Stars = Enumerable.Range(1, 3).Select(i => Go("Star" + i, entry.transform, typeof(Image)).GetComponent<Image>()).ToArray();
        foreach (Image star in button.Stars)
        {
            star.sprite = Named<Sprite>("star");
        }
        // Alpha 0.3 is below 1, so a star tinted with this colour prints as "star(dim)".
        button.NoStarColor = new Color(1, 1, 1, 0.3f);
        return entry;
    }

    static GameObject LevelCompletePanelPrefab()
    {
        var prefab = Host.Prefab("LevelCompletePanel", typeof(RectTransform), typeof(LevelCompletePanel));
        var panel = prefab.GetComponent<LevelCompletePanel>();
        Transform t = prefab.transform;
        Label("Title", t, "Level complete!");
        // The stars are Texts "Star 1" to "Star 3", so while active they appear in Player.Texts
        // rather than among the buttons.
        panel.Stars = Enumerable.Range(1, 3).Select(i => Label("Star" + i, t, "Star " + i).gameObject).ToArray();
        panel.GoldStarReq = Label("GoldStarReq", t, "");
        // Each requirement Text has a child caption, and Player.Texts lists the number and the
        // caption as separate entries.
        Label("Caption", panel.GoldStarReq.transform, "moves for 3 stars");
        panel.SilverStarReq = Label("SilverStarReq", t, "");
        Label("Caption", panel.SilverStarReq.transform, "moves for 2 stars");
        panel.IsRecordText = Label("IsRecordText", t, "New record!").gameObject;
        panel.MenuBtn = Btn("MenuBtn", t, "Menu");
        panel.RestartBtn = Btn("RestartBtn", t, "Restart");
        // The panel's Menu, Restart and Next buttons share labels with other buttons, so
        // Player.Click picks whichever active one it finds first.
        panel.NextBtn = Btn("NextBtn", t, "Next");
        return prefab;
    }
}
