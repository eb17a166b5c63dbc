// The host's part, in place of Unity's scene files (which are not written): builds the game's five scenes in
// code, in build order, with the objects, tags and Inspector values that the scripts look up. Art and sound are
// blank placeholders.
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class Scenes {
    public const int PlayerLayer = 8;

    /// <summary>Where the level scenes' ConnectToMySQL sends its requests: the endpoint stand-in on this machine.</summary>
    public static string endpointUrl = string.Empty;

    static readonly Sprite blank = new Sprite { name = "Blank" };

    public static void Register() {
        Engine.AddScene("_Start Screen", StartScreen);
        Engine.AddScene("_Level Screen", LevelScreen);
        Engine.AddScene("Tutorial", () => Level(true, 34f));
        Engine.AddScene("Level 1", () => Level(false, 24f));
        Engine.AddScene("Level 2", () => Level(false, 28f));
    }

    // ---- scene 0 ----

    public static void StartScreen() {
        Camera camera = MainCamera();
        Make("Background", camera.transform, new Vector3(0f, 0f, 10f), typeof(SpriteRenderer));

        LevelManager manager = Make("Level Manager", null, Vector3.zero).AddComponent<LevelManager>();
        manager.useOwnSettings = true;
        manager.pointsTotal = 3f;
        manager.pointsStar = 3f;
        manager.attracteePrefab = AttracteePrefab();
        manager.playerColor = new Color(0.9f, 0.6f, 0.2f);
        manager.attracteeColor = new Color(1f, 0.8f, 0.4f);
        manager.backgroundStartColor = new Color(0.2f, 0.2f, 0.3f);
        manager.dangerousWallColor = new Color(0.7f, 0.2f, 0.3f);

        Player(true);
        GameObject play = Make("Play", null, Vector3.zero, typeof(RectTransform), typeof(SplashScreen));
        OnClick(play, play.GetComponent<SplashScreen>().StartApp);
        Make("Frame Rate", null, Vector3.zero, typeof(SetFrameRate));
        GameObject fps = Make("FPS", null, Vector3.zero, typeof(RectTransform));
        fps.AddComponent<FPSCounter>().counterText = Label("Counter", fps.transform);
        Music("Menu Music", true);
    }

    // ---- scene 1 ----

    public static void LevelScreen() {
        Camera camera = MainCamera();
        GameObject menu = Make("Level Scroll Menu", null, Vector3.zero, typeof(RectTransform));
        menu.tag = "LevelScrollMenu";
        menu.AddComponent<SetLevelScreenPosition>();

        LevelMenuBackgroundColor background = Make("Background", camera.transform, new Vector3(0f, 0f, 10f), typeof(SpriteRenderer)).AddComponent<LevelMenuBackgroundColor>();
        background.rectTrans = menu.GetComponent<RectTransform>();
        background.startColor = new Color(0.3f, 0.5f, 0.3f);
        background.bgColor = new[] {
            new BgColor { coordinate = 800f, name = "Tier 1", color = new Color(0.3f, 0.3f, 0.6f) },
            new BgColor { coordinate = 1600f, name = "Tier 2", color = new Color(0.6f, 0.3f, 0.3f) }
        };
        SpawnBackgroundLevelScreen spawner = camera.gameObject.AddComponent<SpawnBackgroundLevelScreen>();
        spawner.gameObjects = new[] { DriftingShape("Circle"), DriftingShape("Square") };
        spawner.timeInterval = Pair(0.5f, 1.5f);
        spawner.speedX = Pair(0.3f, 0.8f);
        spawner.speedY = Pair(0f, 0.3f);
        spawner.rotationSpeed = Pair(10f, 40f);
        spawner.scale = Pair(0.5f, 1.5f);

        LevelButton("Tutorial", menu.transform, 10f, 8f, 1f).isTutorialLevel = true;
        Make("Tutorial Hint", menu.transform, Vector3.zero, typeof(RectTransform), typeof(CheckTutorial));
        Tier(menu.transform, "Tier 1", "tier_1", 0, 0, new Color(0.43f, 0.69f, 0.28f), new Color(0.69f, 0.25f, 0.25f), LevelButton("Level 1", null, 10f, 6f, 1f));
        Tier(menu.transform, "Tier 2", "tier_2", 1, 1, new Color(0.3f, 0.5f, 0.8f), new Color(0.8f, 0.4f, 0.1f), LevelButton("Level 2", null, 12f, 8f, 1.5f));

        Label("Stars", null).gameObject.AddComponent<ReadAmountOfStars>().normalStars = true;
        Label("Perfect Stars", null).gameObject.AddComponent<ReadAmountOfStars>().perfectStars = true;

        GameObject home = Make("Home", null, Vector3.zero, typeof(RectTransform), typeof(Image), typeof(SetHomeButtonColor));
        ChangeScene change = home.AddComponent<ChangeScene>();
        change.specificScene = "_Start Screen";
        change.saveLevelScreenPosition = true;
        OnClick(home, change.LoadScene);

        SettingsMenu settings = Make("Settings", null, Vector3.zero, typeof(RectTransform)).AddComponent<SettingsMenu>();
        VolumeSlider("Music", settings.transform).isMusic = true;
        VolumeSlider("Effects", settings.transform).isSFX = true;
        OnClick(Make("Settings Button", null, Vector3.zero, typeof(RectTransform)), settings.OpenMenu);
        OnClick(Make("Close", settings.transform, Vector3.zero, typeof(RectTransform)), settings.CloseMenu);

        GameObject panel = Make("Info Panel", null, Vector3.zero, typeof(RectTransform), typeof(Image));
        panel.SetActive(false);
        GameObject info = Make("Info", null, Vector3.zero, typeof(RectTransform), typeof(DisplayGameObject));
        OnClick(info, () => info.GetComponent<DisplayGameObject>().ToggleActive(panel));

        Loading();
        Music("Menu Music", true);
    }

    static LevelMenu LevelButton(string name, Transform parent, float totalPoints, float starPoints, float multiplier) {
        GameObject button = Make(name, parent, Vector3.zero, typeof(RectTransform));
        LevelMenu level = button.AddComponent<LevelMenu>();
        OnClick(button, level.LoadLevel);
        level.sceneName = name;
        level.displayName = name;
        level.totalPoints = totalPoints;
        level.starPoints = starPoints;
        level.multiplier = multiplier;
        level.title = Label("Title", button.transform);
        level.score = Label("Score", button.transform);
        level.starFill = Picture("Star Fill", button.transform);
        level.completeImage = Picture("Complete", button.transform);
        level.completeImage.gameObject.AddComponent<Animator>();
        level.perfectImage = Picture("Perfect", button.transform);
        level.perfectImage.gameObject.AddComponent<Animator>();
        return level;
    }

    static void Tier(Transform menu, string name, string id, int starsNeeded, int perfectStarsNeeded, Color good, Color evil, LevelMenu level) {
        GameObject tier = Make(name, menu, Vector3.zero, typeof(RectTransform), typeof(Image), typeof(AudioSource));
        LevelTierSetup setup = tier.AddComponent<LevelTierSetup>();
        setup.id = id;
        setup.title = name;
        setup.goodColor = good;
        setup.evilColor = evil;
        setup.textGO = Label("Tier Title", tier.transform);

        CheckStars stars = tier.AddComponent<CheckStars>();
        stars.starsNeeded = starsNeeded;
        stars.perfectStarsNeeded = perfectStarsNeeded;
        stars.starText = Label("Star Text", tier.transform);
        stars.perfectText = Label("Perfect Text", Make("Perfect Label", tier.transform, Vector3.zero, typeof(RectTransform)).transform);
        stars.unlockGraphics = Make("Unlock", tier.transform, Vector3.zero, typeof(RectTransform), typeof(Animator));
        OnClick(stars.unlockGraphics, stars.ActivateTier);
        stars.unlockGraphics.SetActive(false);
        stars.specialBorder = Make("Special Border", tier.transform, Vector3.zero, typeof(RectTransform), typeof(CanvasGroup), typeof(SpecialBorder));
        stars.unlockSound = Clip("Unlock");

        level.transform.parent = tier.transform;
        level.lockImage = Picture("Lock", level.transform);
    }

    static VolumeSlider VolumeSlider(string name, Transform parent) {
        VolumeSlider slider = Make(name, parent, Vector3.zero, typeof(RectTransform), typeof(Slider), typeof(AudioSource)).AddComponent<VolumeSlider>();
        slider.sfxVolume = new[] { Clip("Volume 1"), Clip("Volume 2") };
        slider.GetComponent<Slider>().onValueChanged.AddListener(value => slider.NewValue());
        return slider;
    }

    static GameObject DriftingShape(string name) {
        return Engine.Prefab(Make(name, null, Vector3.zero, typeof(SpriteRenderer), typeof(BackgroundSpeed), typeof(RemoveBackgroundObject)));
    }

    // ---- scenes 2 to 4 ----

    public static void Level(bool isTutorial, float goalHeight) {
        Camera camera = MainCamera();
        camera.gameObject.AddComponent<CameraMovement>();
        SpawnBackground spawner = camera.gameObject.AddComponent<SpawnBackground>();
        spawner.objectToSpawn = FloatingShape();
        spawner.deltaSpawnDistance = 4f;
        spawner.yPositionOffset = 6f;

        Make("Background", camera.transform, new Vector3(0f, 0f, 10f), typeof(SpriteRenderer), typeof(BackgroundColorChange));
        GameObject zone = Make("Danger Zone", camera.transform, new Vector3(0f, -7f, 10f), typeof(DangerZoneMoveIn));
        Make("Danger Back", zone.transform, new Vector3(0f, -1f, 0f), typeof(SpriteRenderer)).AddComponent<SetColor>().isDangerZone = true;
        Make("Danger Front", zone.transform, new Vector3(0f, -0.5f, 0f), typeof(SpriteRenderer)).AddComponent<SetColor>().isDangerZone = true;
        GameObject edge = Make("Danger Edge", zone.transform, Vector3.zero);
        edge.tag = "Danger";
        edge.AddComponent<BoxCollider2D>().size = new Vector2(8f, 1f);

        Player(false);

        GameObject goal = Make("Goal", null, new Vector3(0f, goalHeight, 0f));
        goal.tag = "Goal";
        goal.AddComponent<BoxCollider2D>().size = new Vector2(6f, 4f);
        GameObject goalStar = Make("Goal Star", goal.transform, Vector3.zero, typeof(RectTransform), typeof(Animator));
        GameObject star = Make("Star", goalStar.transform, Vector3.zero, typeof(RectTransform), typeof(Image), typeof(AudioSource));
        star.tag = "Star";
        star.AddComponent<BoxCollider2D>().isTrigger = true;
        star.AddComponent<FillStar>().starIsFull = Clip("Star Full");
        goal.AddComponent<DefineGoalTarget>().goalTarget = star;

        LevelManager manager = Make("Level Manager", null, Vector3.zero).AddComponent<LevelManager>();
        manager.attracteePrefab = AttracteePrefab();
        manager.isTutorial = isTutorial;
        GameObject end = Make("End Screen", null, Vector3.zero, typeof(RectTransform));
        EndScreen endScreen = end.AddComponent<EndScreen>();
        endScreen.buttons = Make("Buttons", end.transform, Vector3.zero, typeof(RectTransform));
        OnClick(Make("Retry", endScreen.buttons.transform, Vector3.zero, typeof(RectTransform)), endScreen.RetryLevel);
        OnClick(Make("Level Screen", endScreen.buttons.transform, Vector3.zero, typeof(RectTransform)), endScreen.LevelScreen);
        endScreen.highscore = Make("Highscore", end.transform, Vector3.zero, typeof(RectTransform));
        endScreen.perfect = Make("Perfect", end.transform, Vector3.zero, typeof(RectTransform));
        endScreen.textToDisplay = Label("Score Text", end.transform);
        manager.endScreenObject = end;

        Make("Ads", null, Vector3.zero, typeof(Ads));
        ConnectToMySQL database = Make("Database", null, Vector3.zero).AddComponent<ConnectToMySQL>();
        database.url = endpointUrl;
        database.securityCode = "local-stand-in";
        PauseMenu pause = Make("Pause Menu", null, Vector3.zero, typeof(RectTransform), typeof(CanvasGroup)).AddComponent<PauseMenu>();
        pause.pause = new AudioMixerSnapshot { name = "Paused" };
        pause.normal = new AudioMixerSnapshot { name = "Normal" };
        OnClick(Make("Pause", null, Vector3.zero, typeof(RectTransform)), pause.PauseGame);
        OnClick(Make("Resume", pause.transform, Vector3.zero, typeof(RectTransform)), pause.ResumeGame);
        OnClick(Make("Retry", pause.transform, Vector3.zero, typeof(RectTransform)), pause.Retry);
        OnClick(Make("Level Screen", pause.transform, Vector3.zero, typeof(RectTransform)), pause.LevelScreen);
        GameObject bar = Make("Progress Bar", null, Vector3.zero, typeof(RectTransform));
        bar.GetComponent<RectTransform>().sizeDelta = new Vector2(400f, 20f);
        ProgressBar progress = bar.AddComponent<ProgressBar>();
        progress.progressFill = Picture("Fill", bar.transform);
        progress.normalStar = Make("Star Mark", bar.transform, Vector3.zero, typeof(RectTransform), typeof(Animator));
        progress.perfectStar = Make("Perfect Mark", bar.transform, new Vector3(400f, 0f, 0f), typeof(RectTransform), typeof(Animator));
        Loading();
        Music("Level Music", false);

        Wall("Left Wall", new Vector3(-3.3f, 15f, 0f), new Vector2(0.5f, 40f)).isWall = true;
        Wall("Right Wall", new Vector3(3.3f, 15f, 0f), new Vector2(0.5f, 40f)).isWall = true;
        Wall("Dangerous Wall", new Vector3(2.6f, 9f, 0f), new Vector2(0.8f, 0.8f)).isDangerousWall = true;

        Transform obstacles = Make("Obstacles", null, Vector3.zero).transform;
        Obstacle(obstacles, "Sliding Block", new Vector3(2f, 6f, 0f), null, 1f,
                 Step(StepType.Move, 0.5f, 0.2f, move: new Vector2(-1f, 0f)), Step(StepType.Rotate, 0.5f, 0f, degrees: 90f),
                 Step(StepType.Scale, 0.5f, 0f, scale: 0.6f), Step(StepType.Disappear, 0.3f, 0.3f), Step(StepType.Appear, 0.3f, 0f),
                 Step(StepType.Scale, 0.5f, 0f, scale: 1f), Step(StepType.Move, 0.5f, 0.2f, move: new Vector2(1f, 0f)));
        GameObject trigger = Make("Trigger Zone", null, new Vector3(0f, 12f, 0f), typeof(TriggerZone));
        Obstacle(obstacles, "Falling Block", new Vector3(1.8f, 18f, 0f), trigger, 0f,
                 Step(StepType.Move, 1f, 0f, move: new Vector2(0f, -2f))).loop = false;

        SpeedPickup("Speed Up", new Vector3(0f, 4f, 0f), 3f);
        SpeedPickup("Slow Down", new Vector3(0f, 14f, 0f), 2f);

        if (isTutorial) {
            TutorialManager tutorial = Make("Tutorial Manager", null, Vector3.zero).AddComponent<TutorialManager>();
            string[] boxes = { "welcome", "intro 01", "intro 02", "obstacles 01", "obstacles 02", "speed change 01", "goal 01" };
            tutorial.textBoxes = Array.ConvertAll(boxes, box => new TutorialTextBox {
                name = box, id = Array.IndexOf(boxes, box) + 1, textBox = Label(box, null).gameObject
            });
        }
    }

    static GameObject FloatingShape() {
        GameObject shape = Make("Shape", null, Vector3.zero, typeof(SpriteRenderer), typeof(RemoveBackgroundObject), typeof(RotateObject));
        ObjectMovement movement = shape.AddComponent<ObjectMovement>();
        movement.activateScaling = true;
        movement.scaleTime = Pair(1f, 2f);
        movement.scaleSize = Pair(1.1f, 1.3f);
        shape.AddComponent<GraphicsHQ>().imageHQ = new Sprite { name = "Blank HQ" };
        return Engine.Prefab(shape);
    }

    static SetColor Wall(string name, Vector3 position, Vector2 size) {
        GameObject wall = Make(name, null, position, typeof(SpriteRenderer));
        wall.AddComponent<BoxCollider2D>().size = size;
        return wall.AddComponent<SetColor>();
    }

    static ObstacleBehavior Obstacle(Transform container, string name, Vector3 position, GameObject trigger, float startDelay, params ObstacleStep[] steps) {
        GameObject obstacle = Make(name, container, position, typeof(SpriteRenderer), typeof(BoxCollider2D));
        obstacle.tag = "Danger";
        ObstacleBehavior behavior = obstacle.AddComponent<ObstacleBehavior>();
        behavior.trigger = trigger;
        behavior.startDelay = startDelay;
        behavior.steps = steps;
        obstacle.AddComponent<ToggleActive>();
        obstacle.AddComponent<ChildToContainer>();
        return behavior;
    }

    static ObstacleStep Step(StepType type, float executeTime, float waitTime, float degrees = 0f, float scale = 1f, Vector2 move = default) {
        return new ObstacleStep { name = type.ToString(), stepType = type, executeTime = executeTime, waitTime = waitTime, rotateDergrees = degrees, absoluteScaleSize = scale, moveDistance = move };
    }

    static void SpeedPickup(string name, Vector3 position, float speed) {
        NewCameraSpeed pickup = Make(name, null, position, typeof(SpriteRenderer), typeof(AudioSource)).AddComponent<NewCameraSpeed>();
        pickup.newCameraSpeed = speed;
        pickup.speedUp = Clip("Speed Up");
        pickup.speedDown = Clip("Speed Down");
    }

    // ---- shared pieces ----

    static Camera MainCamera() {
        GameObject go = Make("Main Camera", null, new Vector3(0f, 0f, -10f));
        go.tag = "MainCamera";
        Camera camera = go.AddComponent<Camera>();
        camera.orthographicSize = 5f;
        return camera;
    }

    static void Player(bool onStartScreen) {
        GameObject player = Make("Player", null, new Vector3(0f, -2f, 0f), typeof(SpriteRenderer), typeof(CircleCollider2D));
        player.tag = "Player";
        player.layer = PlayerLayer;
        player.AddComponent<Rigidbody2D>().isKinematic = true;
        Movement movement = player.AddComponent<Movement>();
        movement.onStartScreen = onStartScreen;
        movement.touchMask = 1 << PlayerLayer;
    }

    static GameObject AttracteePrefab() {
        GameObject attractee = Make("Attractee", null, Vector3.zero, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(AudioSource));
        attractee.AddComponent<Rigidbody2D>().drag = 0.5f;
        AttracteeSetup setup = attractee.AddComponent<AttracteeSetup>();
        for (int i = 0; i < setup.pop.Length; i++) {
            setup.pop[i] = Clip("Pop " + (i + 1));
        }
        return Engine.Prefab(attractee);
    }

    static void Loading() {
        GameObject loading = Make("Loading", null, Vector3.zero, typeof(Canvas), typeof(LoadingScreen));
        loading.tag = "Loading";
        loading.GetComponent<Canvas>().enabled = false;
    }

    static void Music(string name, bool isMenuMusic) {
        GameObject music = Make(name, null, Vector3.zero, typeof(AudioSource));
        music.GetComponent<AudioSource>().clip = Clip(name);
        music.AddComponent<PlayMusic>().isMenuMusic = isMenuMusic;
    }

    static GameObject Make(string name, Transform parent, Vector3 localPosition, params Type[] components) {
        GameObject go = new GameObject(name, components);
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        if (go.GetComponent<SpriteRenderer>() is SpriteRenderer renderer) {
            renderer.sprite = blank;
        }
        return go;
    }

    static void OnClick(GameObject go, UnityEngine.Events.UnityAction call) {
        (go.GetComponent<Button>() ?? go.AddComponent<Button>()).onClick.AddListener(call);
    }

    static Text Label(string name, Transform parent) => Make(name, parent, Vector3.zero, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
    static Image Picture(string name, Transform parent) => Make(name, parent, Vector3.zero, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
    static AudioClip Clip(string name) => AudioClip.Create(name, 11025, 1, 44100, false);
    static TwoValues Pair(float min, float max) => new TwoValues { min = min, max = max };
}
