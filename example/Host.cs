// The host's part: what a player's finger and the engine's clock do, for the session and the tests.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host {
    /// <summary>Presses the mouse on a world point, moves it to another over some frames, and lets go.</summary>
    public static void Drag(Vector3 from, Vector3 to, int frames) {
        Input.mousePosition = Camera.main.WorldToScreenPoint(from);
        Input.mouseButtonHeld = true;
        Engine.Frame();
        for (int i = 1; i <= frames; i++) {
            Input.mousePosition = Camera.main.WorldToScreenPoint(from + (to - from) * ((float)i / frames));
            Engine.Frame();
        }
        Input.mouseButtonHeld = false;
        Engine.Frame();
    }

    /// <summary>Plays frames until done is true, for at most this many seconds; tells whether it came true.</summary>
    public static bool RunUntil(Func<bool> done, float seconds) {
        for (int i = (int)(seconds / Engine.FrameTime); i > 0; i--) {
            if (done()) {
                return true;
            }
            Engine.Frame();
        }
        return done();
    }

    /// <summary>Plays frames, a millisecond apart, until done is true or this many real seconds pass (for web requests).</summary>
    public static bool WaitFor(Func<bool> done, float seconds) {
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done() && clock.Elapsed.TotalSeconds < seconds) {
            Engine.Frame();
            System.Threading.Thread.Sleep(1);
        }
        return done();
    }

    /// <summary>The player's shape.</summary>
    public static Transform Player() => GameObject.FindGameObjectWithTag("Player").transform;

    public static bool SceneIs(string name) => SceneManager.GetActiveScene().name == name;

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>A player's click on the button of that name, under parent if one is named.</summary>
    public static void Click(string name, string parent = null) {
        Transform within = parent == null ? null : GameObject.Find(parent).transform;
        foreach (UnityEngine.UI.Button button in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>()) {
            if (button.name == name && (within == null || button.transform.parent == within)) {
                button.Click();
                return;
            }
        }
        throw new ArgumentException("No active button " + name);
    }
}
