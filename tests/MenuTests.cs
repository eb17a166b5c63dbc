/*
 * Drives the start and level screens through a scripted engine: each test loads a scene, advances
 * frames or seconds with Engine, feeds input through Host or Input, and asserts on scene objects,
 * PlayerPrefs and static fields. Progress is seeded before a scene loads, with SaveSettings and
 * PlayerPrefs keys, so the level screen finds it when it reads saved state. Two helpers measure
 * the attractees' mean distance to the player shape and look up level buttons by name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The start screen and the level screen, played from the example's scenes.</summary>
public class MenuTests : Session {

    /// <summary>
    /// Averages over every attractee in the scene; LINQ's Average throws on an empty sequence, so
    /// callers need at least one attractee, which the first test asserts before using it.
    /// </summary>
    static float MeanDistanceToPlayer() => Object.FindObjectsOfType<AttracteeSetup>().Average(a => (a.transform.position - Host.Player().position).magnitude);

    static LevelMenu Level(string name) => Find<LevelMenu>(name);

    [Fact]
    public void StartScreenShapePullsAttracteesAndFollowsADrag() {
        Load("_Start Screen");
        Engine.Run(0.5f);
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(new Color(0.9f, 0.6f, 0.2f), Host.Player().GetComponent<SpriteRenderer>().color);
        Assert.True(Object.FindObjectsOfType<AttracteeSetup>().Length > 0);

        // A ten-step drag of (2, 1) from the shape's own position; the shape is expected at (2,
        // -1).
        Host.Drag(Host.Player().position, Host.Player().position + new Vector3(2f, 1f, 0f), 10);
        Assert.Equal(new Vector3(2f, -1f, 0f), Host.Player().position);
        // The distance is taken right after the drag, so its halving over the next two seconds
        // shows the attractees pulled toward the shape's new place.
        float distance = MeanDistanceToPlayer();
        Engine.Run(2f);
        Assert.True(MeanDistanceToPlayer() < distance / 2f);
    }

    [Fact]
    public void WithNoGoalAnAttracteeThatTouchesDangerPopsOnce() {
        Load("_Start Screen");
        Engine.Run(0.5f);
        AttracteeSetup attractee = Object.FindObjectsOfType<AttracteeSetup>()[0];
        // The expected total is the current attracteeValue minus this attractee's x scale, so
        // popping subtracts its size exactly once; three decimals absorb float rounding.
        float value = LevelManager.attracteeValue - attractee.transform.localScale.x;
        attractee.transform.position = new Vector3(2f, 3f, 0f);
        new GameObject("Danger", typeof(BoxCollider2D)) { tag = "Danger" }.transform.position = attractee.transform.position;
        Engine.Run(1f);
        // Unity's bool conversion is false for a destroyed object, so this checks that the
        // attractee was removed.
        Assert.False(attractee);
        Assert.Equal(value, LevelManager.attracteeValue, 3);
    }

    [Fact]
    public void ATouchDragMovesTheShapeFromWhereItWasGrabbed() {
        Load("_Start Screen");
        Engine.Run(0.1f);
        // The grab point is 0.3 units right of the shape's centre, in screen pixels, so the drag
        // must keep that offset instead of snapping the centre to the finger.
        Vector2 grab = Camera.main.WorldToScreenPoint(Host.Player().position + new Vector3(0.3f, 0f, 0f));
        // One fingerId runs through Began, Moved and Ended, then an empty array, so the gesture is
        // followed as a single finger.
        Input.touches = new[] { new Touch { fingerId = 3, phase = TouchPhase.Began, position = grab } };
        Engine.Frame();
        Input.touches = new[] { new Touch { fingerId = 3, phase = TouchPhase.Moved, position = grab + new Vector2(54f, 96f) } };
        Engine.Run(0.1f);
        Input.touches = new[] { new Touch { fingerId = 3, phase = TouchPhase.Ended, position = grab + new Vector2(54f, 96f) } };
        Engine.Frame();
        Input.touches = new Touch[0];
        Engine.Run(0.1f);
        // The expected point comes from the main camera's mapping of the (54, 96) pixel move; y
        // ends at -1, as in the mouse drag test.
        Assert.Equal(new Vector3(0.5625f, -1f, 0f), Host.Player().position);
    }

    [Fact]
    public void LevelScreenShowsTheSavedProgress() {
        // One normal and one perfect star go into user settings; the level screen shows these
        // totals in its Stars and Perfect Stars texts.
        SaveSettings(1, 1);
        PlayerPrefs.SetInt("tier_1_isActive", 1);
        PlayerPrefs.SetFloat("Level 1_score", 6.5f);
        PlayerPrefs.SetInt("Level 1_completed", 1);
        PlayerPrefs.SetInt("Tutorial_complete", 1);
        // The saved scroll offset is expected back as the scroll menu's anchored y.
        VariableHolder.levelScreenPos = -300f;
        LevelScreen();

        Assert.Equal("1", Find<Text>("Stars").text);
        Assert.Equal("1", Find<Text>("Perfect Stars").text);
        Assert.Equal(-300f, GameObject.FindGameObjectWithTag("LevelScrollMenu").GetComponent<RectTransform>().anchoredPosition.y);
        // GameObject.Find skips inactive objects, so null means the hint is absent or hidden once
        // the tutorial is complete.
        Assert.Null(GameObject.Find("Tutorial Hint"));
        GameObject tier1 = GameObject.Find("Tier 1"), tier2 = GameObject.Find("Tier 2");
        Assert.Equal("0", tier1.GetComponent<CheckStars>().starText.text);
        Assert.False(tier1.GetComponent<CheckStars>().perfectText.gameObject.activeInHierarchy);
        Assert.True(tier2.GetComponent<CheckStars>().perfectText.gameObject.activeInHierarchy);
        // An unlocked tier's image is its goodColor passed through ConvertColor with 0.8 and 0.85,
        // then given alpha 0.55; a locked tier stays plain gray.
        Color unlocked = VariableHolder.ConvertColor(tier1.GetComponent<LevelTierSetup>().goodColor, 0.8f, 0.85f);
        unlocked.a = 0.55f;
        Assert.Equal(unlocked, tier1.GetComponent<Image>().color);
        Assert.Equal(Color.gray, tier2.GetComponent<Image>().color);
        // Tier 2 stays locked but shows its unlock graphics with one normal and one perfect star
        // saved; the next test shows that one normal star alone is not enough.
        Assert.True(tier2.GetComponent<CheckStars>().unlockGraphics.activeSelf);

        LevelMenu level1 = Level("Level 1"), level2 = Level("Level 2");
        // A saved score of 6.5 is expected to show as "65 / 100" with a full star fill.
        Assert.Equal(("Level 1", "65 / 100", 1f), (level1.title.text, level1.score.text, level1.starFill.fillAmount));
        Assert.True(level1.GetComponent<Button>().interactable);
        Assert.True(level1.completeImage.enabled);
        Assert.Equal(new[] { "Appear Checkmark" }, level1.completeImage.GetComponent<Animator>().triggers);
        Assert.False(level1.perfectImage.enabled);
        // A locked level shows an empty title and score and cannot be clicked.
        Assert.Equal(("", ""), (level2.title.text, level2.score.text));
        Assert.False(level2.GetComponent<Button>().interactable);
    }

    [Fact]
    public void MarksAppearOnceAndUnlockGraphicsNeedBothStarTotals() {
        SaveSettings(1, 0);
        PlayerPrefs.SetInt("Tutorial_perfect", 1);
        LevelScreen();
        Assert.Equal(new[] { "Appear" }, Level("Tutorial").perfectImage.GetComponent<Animator>().triggers);
        Assert.False(GameObject.Find("Tier 2").GetComponent<CheckStars>().unlockGraphics.activeSelf);

        // The reload keeps the same PlayerPrefs: the mark is now shown directly, with no trigger
        // and its Animator off, so its animation plays on one visit only.
        LevelScreen();
        Animator perfect = Level("Tutorial").perfectImage.GetComponent<Animator>();
        Assert.True(Level("Tutorial").perfectImage.enabled);
        Assert.Empty(perfect.triggers);
        Assert.False(perfect.enabled);
    }

    [Fact]
    public void UnlockingATierLightsItFadesItsBorderAndIsSaved() {
        LevelScreen();
        CheckStars tier = GameObject.Find("Tier 1").GetComponent<CheckStars>();
        // Clicks the Unlock button inside Tier 1, which should play the unlockSound once, fire the
        // Unlock trigger and end the gray color.
        Host.Click("Unlock", "Tier 1");
        Assert.Equal(new[] { tier.unlockSound }, tier.GetComponent<AudioSource>().playedOneShots);
        Assert.Equal(new[] { "Unlock" }, tier.unlockGraphics.GetComponent<Animator>().triggers);
        Assert.NotEqual(Color.gray, tier.GetComponent<Image>().color);
        Assert.Equal(("Level 1", true), (Level("Level 1").title.text, Level("Level 1").GetComponent<Button>().interactable));
        CanvasGroup border = tier.specialBorder.GetComponent<CanvasGroup>();
        // At 0.5 s the border's CanvasGroup alpha is near half, and by 1.1 s it is 1, so the fade
        // takes about a second.
        Engine.Run(0.5f);
        Assert.InRange(border.alpha, 0.4f, 0.6f);
        Engine.Run(0.6f);
        Assert.Equal(1f, border.alpha);

        // A fresh load of the level screen shows the unlock was saved.
        LevelScreen();
        Assert.True(GameObject.Find("Tier 1").GetComponent<CheckStars>().tierActive);
        Assert.True(Level("Level 1").GetComponent<Button>().interactable);
    }

    [Fact]
    public void ALevelButtonStoresTheSetupAndOpensTheLevelThroughTheLoadingScreen() {
        PlayerPrefs.SetInt("tier_1_isActive", 1);
        LevelScreen();
        // The scroll offset is set by hand just before the click, so levelScreenPos must be read
        // from the menu at click time.
        GameObject.FindGameObjectWithTag("LevelScrollMenu").GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -250f);
        Host.Click("Level 1");

        // The level's name, total points, star points and multiplier reach the next scene through
        // PlayerPrefs; the completed and perfect flags default to -1 when missing, so 0 means they
        // were written.
        Assert.Equal(("Level 1", 10f, 6f, 1f), (PlayerPrefs.GetString("Level_Name"), PlayerPrefs.GetFloat("Level_TotalPoints"), PlayerPrefs.GetFloat("Level_StarPoints"), PlayerPrefs.GetFloat("Level_Multiplier")));
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("Level_Completed", -1), PlayerPrefs.GetInt("Level_Perfect", -1)));
        Assert.Equal(GameObject.Find("Tier 1").GetComponent<LevelTierSetup>().goodColor, VariableHolder.goodColor);
        Assert.Equal(-250f, VariableHolder.levelScreenPos);
        Assert.True(GameObject.FindGameObjectWithTag("Loading").GetComponent<Canvas>().enabled);
        Assert.False(VariableHolder.playMusic);
        Assert.True(Host.RunUntil(() => Host.SceneIs("Level 1"), 3f));
    }

    [Fact]
    public void ALockedLevelButtonOpensNothing() {
        LevelScreen();
        // LoadLevel is called directly, bypassing the button's non-interactable state, so the
        // locked level must refuse on its own.
        Level("Level 2").LoadLevel();
        Engine.Run(2f);
        Assert.True(Host.SceneIs("_Level Screen"));
        Assert.Equal("", PlayerPrefs.GetString("Level_Name"));
    }

    [Fact]
    public void HomeKeepsTheScrollAndLoadsByNameAndNextSceneLoadsTheNextIndex() {
        LevelScreen();
        GameObject.FindGameObjectWithTag("LevelScrollMenu").GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -120f);
        Host.Click("Home");
        // One frame lets the load run, as scenes load at a frame's end.
        Engine.Frame();
        Assert.Equal(-120f, VariableHolder.levelScreenPos);
        Assert.True(Host.SceneIs("_Start Screen"));

        // With nextScene set, ChangeScene loads the scene after the current one by build index,
        // which from the start screen is the level screen.
        new GameObject("Next").AddComponent<ChangeScene>().nextScene = true;
        Find<ChangeScene>("Next").LoadScene();
        Engine.Frame();
        Assert.True(Host.SceneIs("_Level Screen"));
    }

    [Fact]
    public void BackgroundBlendsWithTheScrollAndTheHomeButtonShowsItBrighter() {
        LevelScreen();
        LevelMenuBackgroundColor background = Camera.main.GetComponentInChildren<LevelMenuBackgroundColor>();
        RectTransform menu = GameObject.FindGameObjectWithTag("LevelScrollMenu").GetComponent<RectTransform>();
        Color start = background.startColor, first = background.bgColor[0].color, last = background.bgColor[1].color;
        // Four scroll offsets: -100 gives startColor, 400 halfway from it to the first bgColor,
        // 1200 halfway between the two bgColor entries, and 2000 the last one.
        foreach ((float y, Color expected) in new[] { (-100f, start), (400f, start + (first - start) * 0.5f), (1200f, first + (last - first) * 0.5f), (2000f, last) }) {
            menu.anchoredPosition = new Vector2(0f, y);
            Engine.Frame();
            Assert.Equal(expected, background.GetComponent<SpriteRenderer>().color);
            // The Home button's Image is the background color scaled by 1.2, alpha included.
            Assert.Equal(expected * 1.2f, Find<Image>("Home").color);
        }
    }

    [Fact]
    public void BackgroundShapesComeFromAlternateSidesDriftInwardAndGoOutsideTheBand() {
        LevelScreen();
        // Background shapes appear over time, so the test waits up to five seconds for two of
        // them.
        Assert.True(Host.RunUntil(() => Object.FindObjectsOfType<BackgroundSpeed>().Length == 2, 5f));
        BackgroundSpeed[] shapes = Object.FindObjectsOfType<BackgroundSpeed>();
        Assert.True(shapes[0].transform.position.x > 2.8f && shapes[1].transform.position.x < -2.8f);
        Assert.All(shapes, shape => Assert.InRange(shape.transform.position.y, -5f, 5f));
        Vector3 before = shapes[0].transform.position;
        float turn = shapes[0].transform.eulerAngles.z;
        Engine.Frame();
        Assert.True(shapes[0].transform.position.x < before.x);
        Assert.NotEqual(turn, shapes[0].transform.eulerAngles.z);

        // At x -6 the shape is outside the band and is gone after one frame.
        shapes[0].transform.position = new Vector3(-6f, 0f, 0f);
        Engine.Frame();
        Assert.False(shapes[0]);
    }

    [Fact]
    public void SettingsStartAtTheSavedVolumesFollowTheSlidersAndAreSavedOnClose() {
        SaveSettings(0, 0, 0.4f, 0.6f);
        LevelScreen();
        Assert.Null(GameObject.Find("Settings"));
        Host.Click("Settings Button");
        Engine.Frame();
        SettingsMenu settings = Find<SettingsMenu>("Settings");
        Slider music = Find<Slider>("Music"), effects = Find<Slider>("Effects");
        Assert.Equal((0.4f, 0.6f), (music.value, effects.value));
        UserSettings current = UserManager.SharedInstance().userSettings;
        Assert.Equal((0.4f, 0.6f), (current.volumeMusic, current.volumeSFX));
        // Setting the sliders from the saved values plays no effect sound.
        Assert.Empty(effects.GetComponent<AudioSource>().playedOneShots);

        // Four changes, the middle two in the same frame and the last with no frame after it, give
        // exactly two one-shots, while volumeSFX follows every change at once.
        effects.value = 0.3f;
        Engine.Run(0.2f);
        effects.value = 0.5f;
        effects.value = 0.7f;
        Engine.Run(0.2f);
        effects.value = 0.9f;
        Assert.Equal(0.9f, current.volumeSFX);
        Assert.Equal(2, effects.GetComponent<AudioSource>().playedOneShots.Count);

        music.value = 0.15f;
        Engine.Frame();
        Assert.Equal(0.15f, Find<AudioSource>("Menu Music").volume);
        Host.Click("Close", "Settings");
        Assert.False(settings.gameObject.activeSelf);
        // Close hides the panel and saves the volumes, which SaveLoad reads back.
        UserSettings saved = (UserSettings)SaveLoad.Load("UserSettings");
        Assert.Equal((0.15f, 0.9f), (saved.volumeMusic, saved.volumeSFX));
    }

    [Fact]
    public void MenuMusicIsKeptOnceUntilALevelOpensAndALevelsMusicGoesWithItsScene() {
        SaveSettings(0, 0, 0.5f);
        PlayerPrefs.SetInt("tier_1_isActive", 1);
        Load("_Start Screen");
        Engine.Frame();
        AudioSource music = Find<AudioSource>("Menu Music");
        Assert.Equal((0.5f, true), (music.volume, music.isPlaying));

        Host.Click("Play");
        Engine.Run(0.1f);
        // After Play, the same AudioSource survives into the level screen and no second PlayMusic
        // exists.
        Assert.Same(music, Object.FindObjectsOfType<PlayMusic>().Single().GetComponent<AudioSource>());

        Host.Click("Level 1");
        Host.RunUntil(() => Host.SceneIs("Level 1"), 3f);
        Engine.Frame();
        // Opening a level destroys the menu music; the level brings its own Level Music, which is
        // in turn gone once the level screen loads again.
        Assert.False(music);
        PlayMusic levelMusic = Object.FindObjectsOfType<PlayMusic>().Single();
        Assert.Equal("Level Music", levelMusic.name);

        LevelScreen();
        Assert.False(levelMusic);
    }

    [Fact]
    public void FpsCounterMeasuresTheRateStaysOverLoadsAndHidesWhenOff() {
        Load("_Start Screen");
        Engine.Frame();
        FPSCounter counter = Find<FPSCounter>("FPS");
        // Until its first measurement the counter shows Calculating, and after half a second it
        // shows the rate with one decimal.
        Assert.Equal("FPS: Calculating...", counter.counterText.text);
        Engine.Run(0.5f);
        Assert.Equal("FPS: 50.0", counter.counterText.text);

        Host.Click("Play");
        Engine.Frame();
        Assert.True(counter);
        counter.displayFPS = false;
        Engine.Frame();
        // With displayFPS off, the counter text's object is deactivated on the next frame.
        Assert.False(counter.counterText.gameObject.activeSelf);
    }

    [Fact]
    public void InfoButtonShowsHidesAndTogglesThePanel() {
        LevelScreen();
        Assert.Null(GameObject.Find("Info Panel"));
        Host.Click("Info");
        GameObject panel = GameObject.Find("Info Panel");
        Assert.True(panel.activeSelf);
        DisplayGameObject info = Find<DisplayGameObject>("Info");
        // SetObjectInactive and SetObjectActive set the panel directly, while the Info button
        // toggles it.
        info.SetObjectInactive(panel);
        Assert.False(panel.activeSelf);
        info.SetObjectActive(panel);
        Assert.True(panel.activeSelf);
        Host.Click("Info");
        Assert.False(panel.activeSelf);
    }
}
