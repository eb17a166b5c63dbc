using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

/// <summary>Level 1, opened from the level screen of the example's scenes and played there.</summary>
public class LevelTests : Session {
    /// <summary>
    /// The spawn test reads the first wave's sides by index from this array, so it relies on
    /// FindObjectsOfType giving the attractees in spawn order.
    /// </summary>
    static AttracteeSetup[] Attractees() => UnityEngine.Object.FindObjectsOfType<AttracteeSetup>();
    static EndScreen End() => LevelManager.instance.endScreenObject.GetComponent<EndScreen>();

    /// <summary>
    /// Every test begins here; the tier flag is written before Open so it is already stored when
    /// the level scene's scripts start.
    /// </summary>
    static void OpenLevel() {
        PlayerPrefs.SetInt("tier_1_isActive", 1);
        Open("Level 1");
    }

    /// <summary>Drags the shape to the left, where the level's obstacles do not reach.</summary>
    static void SteerClear() => Host.Drag(Host.Player().position, Host.Player().position + new Vector3(-1.2f, 0.5f, 0f), 20);

    /// <summary>Puts attractees on the danger zone's edge, once it has come in, and lets them pop.</summary>
    static void Endanger(params AttracteeSetup[] attractees) {
        // Waits up to 5 s for the danger zone to rise from its start below -6 to above -4.95. It
        // then puts each given attractee on the Danger Edge, and the 0.6 s run lets them pop; as
        // the danger-zone test shows, a popped attractee is gone only one frame later.
        Host.RunUntil(() => GameObject.Find("Danger Zone").transform.localPosition.y > -4.95f, 5f);
        foreach (AttracteeSetup attractee in attractees) {
            attractee.transform.position = GameObject.Find("Danger Edge").transform.position;
        }
        Engine.Run(0.6f);
    }

    /// <summary>
    /// Fails the test unless the end screen is active within 90 s of play.
    /// </summary>
    static void PlayToTheEnd() => Assert.True(Host.RunUntil(() => LevelManager.instance.endScreenObject.activeSelf, 90f));

    /// <summary>
    /// Level 1 is worth 10 points, with the star at 6. The player colour is the tier green passed
    /// through ConvertColor with 1 and 0.9, then given alpha 0.6, while the attractees keep the
    /// plain green.
    /// </summary>
    [Fact]
    public void ALevelTakesItsPointsAndColoursFromItsButtonAndTierAndSpawnsItsAttractees() {
        OpenLevel();
        LevelManager manager = LevelManager.instance;
        Assert.Equal((10f, 6f), (manager.pointsTotal, manager.pointsStar));
        Color player = VariableHolder.ConvertColor(new Color(0.43f, 0.69f, 0.28f), 1f, 0.9f);
        player.a = 0.6f;
        Assert.Equal(player, Host.Player().GetComponent<SpriteRenderer>().color);
        Assert.Equal(new Color(0.43f, 0.69f, 0.28f), manager.attracteeColor);
        Assert.Equal(new Color(0.69f, 0.25f, 0.25f), manager.dangerZoneColorA);
        Assert.Equal(manager.backgroundStartColor, Camera.main.GetComponentInChildren<SpriteRenderer>().color);

        // The first wave alternates sides by index: attractee 0 at x 1.5, attractee 1 at -1.5,
        // attractee 2 at 1.5 and so on, each checked to three places.
        Host.RunUntil(() => LevelManager.attracteeCount > 0, 1f);
        AttracteeSetup[] first = Attractees();
        Assert.InRange(first.Length, 2, 6);
        for (int i = 0; i < first.Length; i++) {
            Assert.Equal(i % 2 == 0 ? 1.5f : -1.5f, first[i].transform.position.x, 3);
        }
        // After 0.5 s the wave is complete. The sizes add up to the 10 total points, with up to
        // 0.01 of slack per attractee, and the last two sizes are equal.
        Engine.Run(0.5f);
        AttracteeSetup[] all = Attractees();
        float[] sizes = all.Select(a => a.transform.localScale.x).ToArray();
        Assert.InRange(sizes.Sum(), 10f, 10f + 0.01f * sizes.Length);
        Assert.Equal(sizes[sizes.Length - 2], sizes[sizes.Length - 1]);
        AttracteeSetup small = all.OrderBy(a => a.transform.localScale.x).First(), large = all.OrderBy(a => a.transform.localScale.x).Last();
        // Smaller attractees are greener than larger ones, and the progress bar starts full.
        Assert.True(small.GetComponent<SpriteRenderer>().color.g > large.GetComponent<SpriteRenderer>().color.g);
        Assert.Equal(1f, Find<ProgressBar>("Progress Bar").progressFill.fillAmount);
        Assert.Equal(240f, GameObject.Find("Star Mark").GetComponent<RectTransform>().anchoredPosition.x, 3);

        Assert.Equal((manager.wallColor, "Wall"), (Find<SpriteRenderer>("Left Wall").color, GameObject.Find("Left Wall").tag));
        Assert.Equal((manager.dangerousWallColor, "Danger"), (Find<SpriteRenderer>("Dangerous Wall").color, GameObject.Find("Dangerous Wall").tag));
        // The danger front's red lies between colour B's red and colour A's red, so B must carry
        // the lower red of the two.
        Color zone = Find<SpriteRenderer>("Danger Front").color;
        Assert.InRange(zone.r, manager.dangerZoneColorB.r, manager.dangerZoneColorA.r);
    }

    /// <summary>
    /// SteerClear keeps the shape off the obstacles so the climb runs undisturbed. The camera waits
    /// at y 0, rises within 2 s and stops at exactly y 21 when progress reaches 1.
    /// </summary>
    [Fact]
    public void TheCameraClimbsAfterItsDelayAndStopsAtTheGoalWhereTheAttracteesFillTheStar() {
        OpenLevel();
        SteerClear();
        Assert.Equal((0f, 0f), (CameraTransform().position.y, LevelManager.levelProgress));
        Engine.Run(2f);
        Assert.True(CameraTransform().position.y > 0f);
        Assert.True(Host.RunUntil(() => LevelManager.levelProgress == 1f, 60f));
        Assert.Equal(21f, CameraTransform().position.y);
        // The background reaches its end colour only one frame after the goal is reached.
        Engine.Frame();
        Assert.Equal(LevelManager.instance.backgroundEndColor, Camera.main.GetComponentInChildren<SpriteRenderer>().color);

        // At the goal every attractee is drawn into the star, which fills, fires a single Full
        // trigger and gives all 10 points.
        Assert.True(Host.RunUntil(() => LevelManager.attracteeCount == 0, 20f));
        Assert.Equal(1f, Find<Image>("Star").fillAmount);
        Assert.Equal(new[] { "Full" }, Find<Animator>("Goal Star").triggers);
        Assert.Equal(10f, LevelManager.pointsEarned);
    }

    /// <summary>
    /// Dragging 5 units down stops the shape at y -3.85. It then stays within half a pixel of its
    /// screen place while the camera climbs more than 1 unit in 4 s.
    /// </summary>
    [Fact]
    public void TheShapeKeepsItsScreenPlaceAboveTheBottomAndAttracteesStayNearTheView() {
        OpenLevel();
        Host.Drag(Host.Player().position, Host.Player().position + new Vector3(0.5f, -5f, 0f), 10);
        Assert.Equal(new Vector3(0.5f, -3.85f, 0f), Host.Player().position);
        Vector2 onScreen = Camera.main.WorldToScreenPoint(Host.Player().position);
        Engine.Run(4f);
        Assert.True(CameraTransform().position.y > 1f);
        Assert.True((onScreen - (Vector2)Camera.main.WorldToScreenPoint(Host.Player().position)).magnitude < 0.5f);

        // An attractee sent to x 10, 20 units above the camera, is pulled back within one frame to
        // x 3.3125 and to 5.5 above the camera, both checked to one decimal.
        AttracteeSetup straying = Attractees()[0];
        straying.transform.position = new Vector3(10f, CameraTransform().position.y + 20f, 0f);
        Engine.Frame();
        Assert.Equal(3.3125f, straying.transform.position.x, 1);
        Assert.Equal(CameraTransform().position.y + 5.5f, straying.transform.position.y, 1);
    }

    /// <summary>
    /// One background shape exists at the start and three once the camera reaches y 8; each frame
    /// changes a shape's turn and its size.
    /// </summary>
    [Fact]
    public void BackgroundShapesSpawnAsTheCameraClimbsSpinPulseAndGoFarBelowTheView() {
        OpenLevel();
        Engine.Frame();
        Assert.Single(UnityEngine.Object.FindObjectsOfType<RotateObject>());
        Assert.True(Host.RunUntil(() => CameraTransform().position.y >= 8f, 30f));
        Engine.Frame();
        RotateObject[] shapes = UnityEngine.Object.FindObjectsOfType<RotateObject>();
        Assert.Equal(3, shapes.Length);
        (float turn, float size) = (shapes[0].transform.eulerAngles.z, shapes[0].transform.localScale.x);
        Engine.Frame();
        Assert.NotEqual(turn, shapes[0].transform.eulerAngles.z);
        Assert.NotEqual(size, shapes[0].transform.localScale.x);

        // A shape put 10.5 below the camera is destroyed within a frame; Assert.False relies on a
        // destroyed Object converting to false.
        shapes[0].transform.position = new Vector3(0f, CameraTransform().position.y - 10.5f, 0f);
        Engine.Frame();
        Assert.False(shapes[0]);
    }

    /// <summary>
    /// Popping the largest attractee lowers the attractee value from 10 by exactly its size and
    /// plays one sound. The Perfect Mark gets Destroy, but the Star Mark gets nothing yet.
    /// </summary>
    [Fact]
    public void TheDangerZoneComesInPopsWhatTouchesItAndTheBarDropsItsStars() {
        OpenLevel();
        Assert.True(GameObject.Find("Danger Zone").transform.localPosition.y < -6f);
        Engine.Run(0.5f);
        AttracteeSetup[] bySize = Attractees().OrderByDescending(a => a.transform.localScale.x).ToArray();
        float size = bySize[0].transform.localScale.x;
        Animator perfect = Find<Animator>("Perfect Mark"), star = Find<Animator>("Star Mark");

        Endanger(bySize[0]);
        Assert.True(Find<BoxCollider2D>("Danger Edge").enabled);
        Assert.Equal(10f - size, LevelManager.attracteeValue, 3);
        Assert.Single(bySize[0].GetComponent<AudioSource>().playedOneShots);
        Assert.Equal(new[] { "Destroy" }, perfect.triggers);
        Assert.Empty(star.triggers);
        Engine.Frame();
        Assert.False(bySize[0]);

        // Popping up to eight more brings the value under the 6 star points, and only then does
        // the Star Mark get Destroy.
        Endanger(bySize.Skip(1).Take(8).ToArray());
        Assert.True(LevelManager.attracteeValue < 6f);
        Assert.Equal(new[] { "Destroy" }, star.triggers);
    }

    /// <summary>
    /// The sliding block still sits at x 2 after 0.9 s and reaches x 1 by 1.6 s. It then turns to
    /// 270 degrees at scale 0.6 with its collider and sprite off, fades back to full alpha, returns
    /// to x 2 and starts over.
    /// </summary>
    [Fact]
    public void ObstaclesRunTheirStepsAfterTheirDelayOrTriggerAndGoFarBelowTheView() {
        OpenLevel();
        Transform sliding = GameObject.Find("Sliding Block").transform, falling = GameObject.Find("Falling Block").transform;
        Engine.Run(0.9f);
        Assert.Equal(2f, sliding.position.x);
        Engine.Run(0.7f);
        Assert.Equal(1f, sliding.position.x, 3);
        Assert.True(Host.RunUntil(() => !sliding.GetComponent<BoxCollider2D>().enabled, 3f));
        Assert.Equal((270f, 0.6f, false), (sliding.eulerAngles.z, sliding.localScale.x, sliding.GetComponent<SpriteRenderer>().enabled));
        Assert.True(Host.RunUntil(() => sliding.GetComponent<SpriteRenderer>().color.a == 1f, 2f));
        Assert.True(sliding.GetComponent<SpriteRenderer>().enabled);
        Assert.True(Host.RunUntil(() => sliding.position.x == 2f, 3f));
        Assert.True(Host.RunUntil(() => sliding.position.x < 2f, 2f));

        // The falling block waits at y 18 until the shape's y plus 0.48 reaches 12, then drops 2
        // units in 1.2 s.
        Assert.True(Host.RunUntil(() => Host.Player().position.y + 0.48f >= 12f, 30f));
        Assert.Equal(18f, falling.position.y);
        Engine.Run(1.2f);
        Assert.Equal(16f, falling.position.y, 3);

        // Like the background shapes, an obstacle 8 below the camera is destroyed within one
        // frame.
        sliding.position = new Vector3(2f, CameraTransform().position.y - 8f, 0f);
        Engine.Frame();
        Assert.False(sliding);
    }

    /// <summary>
    /// The camera's top speed starts at 1. The Speed Up pickup sets it to 2, plays speedUp and
    /// turns Slow Down from the evil colour to the good one; Slow Down later sets it back to 1 and
    /// plays speedDown once.
    /// </summary>
    [Fact]
    public void ASpeedPickupSetsTheTopSpeedPlaysItsSoundAndRecoloursTheOthers() {
        OpenLevel();
        NewCameraSpeed faster = Find<NewCameraSpeed>("Speed Up"), slower = Find<NewCameraSpeed>("Slow Down");
        Assert.Equal(VariableHolder.evilColor, slower.GetComponent<SpriteRenderer>().color);
        CameraMovement camera = Camera.main.GetComponent<CameraMovement>();
        Assert.True(Host.RunUntil(() => camera.maxSpeed != 1f, 20f));
        Assert.Equal(2f, camera.maxSpeed);
        Assert.Equal(new[] { faster.speedUp }, faster.GetComponent<AudioSource>().playedOneShots);
        Assert.Equal(VariableHolder.goodColor, slower.GetComponent<SpriteRenderer>().color);

        // Speed Up must be destroyed within 1 s of being taken.
        Assert.True(Host.RunUntil(() => !faster, 1f));
        Assert.True(Host.RunUntil(() => camera.maxSpeed != 2f, 20f));
        Assert.Equal((1f, slower.speedDown), (camera.maxSpeed, slower.GetComponent<AudioSource>().playedOneShots.Single()));
    }

    /// <summary>
    /// With nothing popped, the full 10 points show as 100 / 100, the shown score being ten times
    /// pointsEarned.
    /// </summary>
    [Fact]
    public void AFullClearScoresTheTotalSavesBothStarsAndTheLevelButtonShowsIt() {
        OpenLevel();
        SteerClear();
        PlayToTheEnd();
        EndScreen end = End();
        Assert.Equal("100 / 100 points", end.textToDisplay.text);
        Assert.False(end.highscore.activeSelf);
        // The end screen reveals in steps: the highscore by 1.22 s, the perfect mark 0.5 s later
        // and the buttons 1 s after that. The save then holds a score of 10, one normal star and
        // one perfect star.
        Engine.Run(1.22f);
        Assert.Equal((true, false), (end.highscore.activeSelf, end.perfect.activeSelf));
        Engine.Run(0.5f);
        Assert.Equal((true, false), (end.perfect.activeSelf, end.buttons.activeSelf));
        Engine.Run(1f);
        Assert.True(end.buttons.activeSelf);
        UserSettings saved = (UserSettings)SaveLoad.Load("UserSettings");
        Assert.Equal((10f, 1, 1), (PlayerPrefs.GetFloat("Level 1_score"), saved.normalStars, saved.perfectStars));

        // Leaving shows the Loading canvas at once and the level screen within 3 s; one more frame
        // passes before the level 1 button is read.
        Host.Click("Level Screen", "Buttons");
        Assert.True(GameObject.FindGameObjectWithTag("Loading").GetComponent<Canvas>().enabled);
        Assert.True(Host.RunUntil(() => Host.SceneIs("_Level Screen"), 3f));
        Engine.Frame();
        LevelMenu level = Find<LevelMenu>("Level 1");
        Assert.Equal(("100 / 100", true, true), (level.score.text, level.completeImage.enabled, level.perfectImage.enabled));
    }

    /// <summary>
    /// Popping the three largest leaves between 6 and 9.9 points in steps of 0.1. The score is
    /// shown as a whole number out of 100, saved as it is, and earns one normal star and no perfect
    /// one.
    /// </summary>
    [Fact]
    public void APartScoreIsFlooredGivesOneStarOnceAndOnlyABetterScoreIsSaved() {
        OpenLevel();
        SteerClear();
        Endanger(Attractees().OrderByDescending(a => a.transform.localScale.x).Take(3).ToArray());
        PlayToTheEnd();
        float score = LevelManager.pointsEarned;
        Assert.InRange(score, 6f, 9.9f);
        Assert.Equal(Math.Round(score * 10f), score * 10f, 3);
        Assert.Equal((score * 10f).ToString("F0") + " / 100 points", End().textToDisplay.text);
        Assert.Equal(score, PlayerPrefs.GetFloat("Level 1_score"));
        Engine.Run(3f);
        Assert.Equal((true, false), (End().highscore.activeSelf, End().perfect.activeSelf));
        Assert.Equal((1, 0), (UserManager.SharedInstance().userSettings.normalStars, UserManager.SharedInstance().userSettings.perfectStars));

        // A retry needs two frames before the new attractees are found. A worse second run keeps
        // the saved score, shows no highscore and adds no star.
        Host.Click("Retry", "Buttons");
        Engine.Frame();
        Engine.Frame();
        SteerClear();
        Endanger(Attractees().OrderByDescending(a => a.transform.localScale.x).Take(6).ToArray());
        PlayToTheEnd();
        Engine.Run(3f);
        Assert.True(LevelManager.pointsEarned < score);
        Assert.Equal((score, false), (PlayerPrefs.GetFloat("Level 1_score"), End().highscore.activeSelf));
        Assert.Equal(1, UserManager.SharedInstance().userSettings.normalStars);
    }

    /// <summary>
    /// Popping every attractee ends the level with Game Over while the camera still moves. The
    /// buttons come after 1.5 s with no highscore, and no star or score is saved.
    /// </summary>
    [Fact]
    public void LosingEveryAttracteeIsGameOverWithNoStar() {
        OpenLevel();
        Engine.Run(0.5f);
        Endanger(Attractees());
        PlayToTheEnd();
        Assert.Equal("Game Over", End().textToDisplay.text);
        Assert.True(Camera.main.GetComponent<CameraMovement>().moveCamera);
        Engine.Run(1.5f);
        Assert.Equal((false, true), (End().highscore.activeSelf, End().buttons.activeSelf));
        Assert.Equal((0, 0f), (UserManager.SharedInstance().userSettings.normalStars, PlayerPrefs.GetFloat("Level 1_score")));
    }

    /// <summary>
    /// Advertisement.shown is a static count kept across tests, so it is compared against its value
    /// at the start. With the ad timer starting at 140 s, it is still under 150 at the end, so no
    /// ad shows.
    /// </summary>
    [Fact]
    public void AnAdShowsBeforeTheButtonsOnlyAfterOneHundredFiftySecondsOfPlay() {
        int shown = Advertisement.shown;
        OpenLevel();
        Engine.Run(0.5f);
        Ads.timer = 140f;
        Endanger(Attractees());
        PlayToTheEnd();
        Engine.Run(1.5f);
        Assert.Equal((shown, true), (Advertisement.shown, End().buttons.activeSelf));

        // At 149 s, a 2 s pause leaves the timer unchanged, and by the end it has passed 150. So
        // 1.22 s later an ad shows and the timer resets to 0, while the buttons wait until the
        // stub's five-frame ad is over.
        Host.Click("Retry", "Buttons");
        Engine.Frame();
        Engine.Run(0.5f);
        Ads.timer = 149f;
        Host.Click("Pause");
        Engine.Run(2f);
        Assert.Equal(149f, Ads.timer);
        Host.Click("Resume", "Pause Menu");
        Endanger(Attractees());
        PlayToTheEnd();
        float atEnd = Ads.timer;
        Engine.Run(1.22f);
        Assert.Equal((shown + 1, false, 0f), (Advertisement.shown, End().buttons.activeSelf, Ads.timer));
        Assert.True(Host.RunUntil(() => End().buttons.activeSelf, 1f));
        Assert.True(atEnd >= 150f);
        // The timer does not start counting again while the end screen is up.
        Engine.Run(1f);
        Assert.Equal(0f, Ads.timer);
    }

    /// <summary>
    /// Opening the level sends one check to the endpoint, and the level's end is uploaded as one
    /// form with fourteen fields in this order.
    /// </summary>
    [Fact]
    public void ALevelsEndIsReportedToTheEndpointOnAPhoneAndNotOnADesktop() {
        OpenLevel();
        Assert.True(Host.WaitFor(() => Endpoint.checks == 1, 5f));
        Engine.Run(0.5f);
        Endanger(Attractees());
        PlayToTheEnd();
        Assert.True(Host.WaitFor(() => Endpoint.Forms().Count == 1, 5f));
        var form = Endpoint.Forms()[0];
        Assert.Equal(new[] { "unitySecurityCode", "unityFunction", "levelID", "retries", "devicePlatform", "OS", "deviceModel", "deviceType", "levelName", "userID", "reachedGoal", "levelProgress", "starEarned", "levelPoints" }, form.Select(f => f.Key));
        // OS and deviceModel, at indices 5 and 6, are skipped because the stub takes them from the
        // host machine. Android is the stub's fixed platform, and userID is the device identifier.
        Assert.Equal(new[] { "uploadData", "1", "0", "Android" }, form.Skip(1).Take(4).Select(f => f.Value));
        Assert.Equal(new[] { "Handheld", "Level 1", SystemInfo.deviceUniqueIdentifier, "False" }, form.Skip(7).Take(4).Select(f => f.Value));
        Assert.Equal(("endLevel", 0), (Analytics.events.Last().name, Analytics.events.Last().values["levelCompleted"]));

        // deviceType is static and shared, so finally puts it back. With deviceDetected cleared
        // and the device a desktop, the next level sends neither a check nor a form, leaving both
        // counts at 1.
        SystemInfo.deviceType = DeviceType.Desktop;
        try {
            VariableHolder.deviceDetected = false;
            Host.RunUntil(() => End().buttons.activeSelf, 3f);
            Host.Click("Retry", "Buttons");
            Engine.Run(0.6f);
            Endanger(Attractees());
            PlayToTheEnd();
            // Waits 0.5 s with no condition, giving any upload time to arrive before the counts
            // are read.
            Host.WaitFor(() => false, 0.5f);
            Assert.Equal((1, 1), (Endpoint.checks, Endpoint.Forms().Count));
        } finally {
            SystemInfo.deviceType = DeviceType.Handheld;
        }
    }

    /// <summary>
    /// The stub's Debug.LogError writes to Console.Error, so errors are captured there, and the
    /// original writer is restored in finally.
    /// </summary>
    [Fact]
    public void TheDatabaseRetriesTwiceOnAnErrorAndRefusesBadUploads() {
        TextWriter standardError = Console.Error;
        StringWriter errors = new StringWriter();
        Console.SetError(errors);
        try {
            // With no answer at this address, the opening check logs three errors within 5 s, a
            // first try and two retries, and no more after a further 5 s of play.
            Scenes.endpointUrl = "http://127.0.0.1:9/";
            OpenLevel();
            Assert.True(Host.WaitFor(() => Lines(errors).Length == 3, 5f));
            Engine.Run(5f);
            Host.WaitFor(() => false, 0.3f);
            Assert.Equal(3, Lines(errors).Length);

            // Field and value arrays of unequal length, and an empty value, are each refused with
            // their own message.
            errors.GetStringBuilder().Clear();
            ConnectToMySQL.instance.UploadData("uploadData", new[] { "levelID" }, new[] { "1", "2" });
            ConnectToMySQL.instance.UploadData("uploadData", "levelID", "");
            Assert.Equal(new[] { "The arrays has to be of same length!", "The fieldName and fieldValue can not be empty!" }, Lines(errors));
        } finally {
            Console.SetError(standardError);
        }
    }

    /// <summary>
    /// The silent listener never reads or answers, so the second upload stays pending. The answer
    /// read, Received 4 fields, is the first upload's two fields plus unitySecurityCode and
    /// unityFunction.
    /// </summary>
    [Fact]
    public void AnUploadReadsItsOwnAnswerWhenAnotherStartsBeforeItEnds() {
        OpenLevel();
        using (TcpListener silent = new TcpListener(IPAddress.Loopback, 0)) {
            silent.Start();
            ConnectToMySQL.instance.UploadData("uploadData", new[] { "levelID", "retries" }, new[] { "1", "0" });
            // The second upload goes to a server that has not answered yet.
            ConnectToMySQL.instance.url = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/";
            ConnectToMySQL.instance.UploadData("uploadData", "levelID", "2");
            Assert.True(Host.WaitFor(() => ConnectToMySQL.dataReceived, 5f));
            Assert.Equal("Received 4 fields", ConnectToMySQL.response);
        }
    }

    /// <summary>
    /// Splits captured output into lines, dropping empty ones such as the one after the final
    /// newline.
    /// </summary>
    static string[] Lines(StringWriter writer) => writer.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);

    /// <summary>
    /// Pause sets the time scale to 0, stops the ad timer, shows the pause menu and switches the
    /// mixer to its Paused snapshot. Camera height and ad timer stay put for 1 s, and Resume undoes
    /// each of these, with the camera moving on the next frame.
    /// </summary>
    [Fact]
    public void PauseFreezesTheLevelAndItsRetryCountsForTheReport() {
        OpenLevel();
        Engine.Run(3f);
        Host.Click("Pause");
        CanvasGroup menu = Find<CanvasGroup>("Pause Menu");
        Assert.Equal((1f, true, true), (menu.alpha, menu.interactable, menu.blocksRaycasts));
        Assert.Equal((0f, false, "Paused"), (Time.timeScale, Ads.countTime, AudioMixerSnapshot.current.name));
        (float height, float timer) = (CameraTransform().position.y, Ads.timer);
        Engine.Run(1f);
        Assert.Equal((height, timer), (CameraTransform().position.y, Ads.timer));

        Host.Click("Resume", "Pause Menu");
        Assert.Equal((0f, false, 1f, true, "Normal"), (menu.alpha, menu.interactable, Time.timeScale, Ads.countTime, AudioMixerSnapshot.current.name));
        Engine.Frame();
        Assert.True(CameraTransform().position.y > height);

        // A retry from the pause menu resets the camera and the time scale and counts one retry,
        // which the next end-of-level form reports as 1.
        Host.Click("Pause");
        Host.Click("Retry", "Pause Menu");
        Engine.Frame();
        Assert.Equal((0f, 1f, 1), (CameraTransform().position.y, Time.timeScale, LevelManager.numberOfRetries));
        Engine.Run(0.5f);
        int before = Endpoint.Forms().Count;
        Endanger(Attractees());
        PlayToTheEnd();
        Assert.True(Host.WaitFor(() => Endpoint.Forms().Count > before, 5f));
        Assert.Equal("1", Endpoint.Forms().Last().First(f => f.Key == "retries").Value);

        // After two further retries, going to the level screen clears the retry count to 0.
        Host.RunUntil(() => End().buttons.activeSelf, 3f);
        Host.Click("Retry", "Buttons");
        Engine.Frame();
        Host.Click("Retry", "Pause Menu");
        Engine.Frame();
        Host.Click("Level Screen", "Pause Menu");
        Assert.Equal(0, LevelManager.numberOfRetries);
        Assert.True(Host.RunUntil(() => Host.SceneIs("_Level Screen"), 3f));
    }
}
