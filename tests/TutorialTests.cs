/*
 * Plays the tutorial scene from the level screen with simulated taps, touches and drags, and tells
 * which instruction box is showing by looking up its name among seven known boxes. The walkthrough
 * checks where the camera stops for each box and that completion is saved. A second test drives
 * the steps with keys one to five, and a third calls OnValidate on Level 1 objects to check the
 * editor-time fixes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The tutorial, opened from the level screen, and the editor's helpers, on the example's scenes.</summary>
public class TutorialTests : Session {
    /// <summary>
    /// A tap is the mouse held for one frame, then released for one frame.
    /// </summary>
    static void Tap() {
        Input.mouseButtonHeld = true;
        Engine.Frame();
        Input.mouseButtonHeld = false;
        Engine.Frame();
    }

    /// <summary>
    /// Gives the one box currently found, or null; SingleOrDefault throws if two boxes are active
    /// at once.
    /// </summary>
    static string Shown() => new[] { "welcome", "intro 01", "intro 02", "obstacles 01", "obstacles 02", "speed change 01", "goal 01" }.SingleOrDefault(box => GameObject.Find(box) != null);

    /// <summary>Waits for the box to show, for a tap to count, and taps.</summary>
    static void TapThrough(string box) {
        // Waits up to a minute for the box, then a second before tapping, since a tap made right
        // after the welcome box appears is ignored.
        Assert.True(Host.RunUntil(() => Shown() == box, 60f));
        Engine.Run(1f);
        Tap();
        Assert.NotEqual(box, Shown());
    }

    [Fact]
    public void TheTutorialWalksThroughItsStepsAndIsSavedAsComplete() {
        Open("Tutorial");
        Assert.False(LevelManager.instance.tutorialPlay);
        Assert.True(Host.RunUntil(() => Shown() == "welcome", 1f));
        Tap();
        Assert.Equal("welcome", Shown());
        // Two fingers that touch down in the same frame are one tap.
        Engine.Run(1f);
        Input.touches = new[] { new Touch { fingerId = 0, phase = TouchPhase.Began }, new Touch { fingerId = 1, phase = TouchPhase.Began } };
        Engine.Frame();
        Input.touches = new Touch[0];
        Engine.Run(0.5f);
        Assert.Equal("intro 01", Shown());
        Assert.True(LevelManager.instance.tutorialPlay);
        Assert.NotEmpty(Object.FindObjectsOfType<AttracteeSetup>());
        TapThrough("intro 01");
        TapThrough("intro 02");

        Engine.Run(1f);
        // The camera holds at 0 and the danger edge stays off until the player first drags the
        // shape.
        Assert.Equal(0f, CameraTransform().position.y);
        Assert.False(Find<BoxCollider2D>("Danger Edge").enabled);
        Transform player = Host.Player();
        Host.Drag(player.position, player.position + new Vector3(-1.2f, 0.5f, 0f), 20);
        Engine.Run(0.5f);
        Assert.True(Find<BoxCollider2D>("Danger Edge").enabled);
        Assert.True(CameraTransform().position.y > 0f);

        // Each box stops the camera at its height, within 0.1, pauses play and holds the camera
        // for a second; a tap resumes the climb.
        foreach ((string box, float height) in new[] { ("obstacles 01", 8f), ("obstacles 02", 18f), ("speed change 01", 28f) }) {
            Assert.True(Host.RunUntil(() => Shown() == box, 60f));
            Assert.InRange(CameraTransform().position.y, height, height + 0.1f);
            Assert.False(LevelManager.instance.tutorialPlay);
            float stopped = CameraTransform().position.y;
            Engine.Run(1f);
            Assert.Equal(stopped, CameraTransform().position.y);
            Tap();
            Engine.Run(0.5f);
            Assert.True(CameraTransform().position.y > stopped);
        }
        TapThrough("goal 01");
        // After the goal box the progress is full and completion is saved within twenty seconds,
        // with at least the star's points earned.
        Assert.Equal(1f, LevelManager.levelProgress);
        Assert.True(Host.RunUntil(() => PlayerPrefs.GetInt("Tutorial_complete") == 1, 20f));
        Assert.True(LevelManager.pointsEarned >= LevelManager.instance.pointsStar);

        LevelScreen();
        Assert.Null(GameObject.Find("Tutorial Hint"));
    }

    [Fact]
    public void TheKeysOneToFiveCallTheTutorialStepsDirectly() {
        Open("Tutorial");
        LevelManager manager = LevelManager.instance;
        CameraMovement camera = Camera.main.GetComponent<CameraMovement>();
        // Each step's condition is false before and true after its key is held for half a second,
        // in order, so the keys replay the steps without taps.
        foreach ((KeyCode key, System.Func<bool> done) in new (KeyCode, System.Func<bool>)[] {
            (KeyCode.Alpha1, () => manager.tutorialPlay && LevelManager.attracteeCount > 0),
            (KeyCode.Alpha2, () => Find<BoxCollider2D>("Danger Edge").enabled),
            (KeyCode.Alpha3, () => camera.moveCamera),
            (KeyCode.Alpha4, () => !manager.tutorialPlay),
            (KeyCode.Alpha5, () => manager.tutorialPlay) }) {
            Assert.False(done());
            Input.SetKey(key, true);
            Engine.Run(0.5f);
            Input.SetKey(key, false);
            Assert.True(done());
        }
    }

    [Fact]
    public void TheEditorPutsALooseObstacleFirstInObstaclesAndKeepsOneSetColorFlag() {
        Load("Level 1");
        GameObject obstacle = GameObject.Find("Falling Block");
        // Once Falling Block is unparented and validated, it must be the first ObstacleBehavior
        // under Obstacles.
        obstacle.transform.parent = null;
        obstacle.SendMessage("OnValidate");
        Assert.Same(obstacle.GetComponent<ObstacleBehavior>(), GameObject.Find("Obstacles").transform.GetComponentsInChildren<ObstacleBehavior>()[0]);

        GameObject wall = GameObject.Find("Left Wall");
        SetColor setColor = wall.GetComponent<SetColor>();
        wall.SendMessage("OnValidate");
        // The three SetColor flags exclude each other: setting one and validating clears the
        // others and sets the wall's tag and color to match.
        setColor.isDangerousWall = true;
        wall.SendMessage("OnValidate");
        Assert.Equal((false, false, "Danger", (Color)new Color32(174, 76, 76, 255)), (setColor.isWall, setColor.isDangerZone, wall.tag, wall.GetComponent<SpriteRenderer>().color));
        setColor.isWall = true;
        wall.SendMessage("OnValidate");
        Assert.Equal((false, "Wall", (Color)new Color32(109, 176, 70, 255)), (setColor.isDangerousWall, wall.tag, wall.GetComponent<SpriteRenderer>().color));
        setColor.isDangerZone = true;
        wall.SendMessage("OnValidate");
        Assert.Equal((false, false), (setColor.isWall, setColor.isDangerousWall));
    }
}
