using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game keeps static state across scenes, as in Unity, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on a fresh engine and a fresh game, as a new run of the app would, with the example's scenes.</summary>
public abstract class Session : IDisposable {
    /// <summary>The endpoint stand-in that this test's level scenes report to.</summary>
    protected readonly WebEndpoint Endpoint = new WebEndpoint();
    static readonly List<(FieldInfo field, object value)> initialStatics = new List<(FieldInfo, object)>();

    static Session() {
        foreach (Type type in typeof(LevelManager).Assembly.GetTypes()) {
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
                if (!field.IsLiteral && !field.IsInitOnly) {
                    initialStatics.Add((field, field.GetValue(null)));
                }
            }
        }
    }

    protected Session() {
        Engine.Reset();
        foreach ((FieldInfo field, object value) in initialStatics) {
            field.SetValue(null, value is Array array ? array.Clone() : value);
        }
        UnityEngine.Random.InitState(7);
        Scenes.endpointUrl = Endpoint.url;
        Scenes.Register();
    }

    public void Dispose() => Endpoint.Dispose();

    /// <summary>Loads a scene as the engine does at a frame's end, and plays that frame.</summary>
    protected static void Load(string scene) {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    protected static T Find<T>(string name) => Host.Find<T>(name);

    /// <summary>Loads the level screen and plays its first frame.</summary>
    protected static void LevelScreen() {
        Load("_Level Screen");
        Engine.Frame();
    }

    /// <summary>Opens a level (or the tutorial) with its button on the level screen and plays its first frame.</summary>
    protected static void Open(string level) {
        LevelScreen();
        Host.Click(level);
        Assert.True(Host.RunUntil(() => Host.SceneIs(level), 3f));
        Engine.Frame();
    }

    protected static Transform CameraTransform() => Camera.main.transform;

    /// <summary>Saves the player's settings as a session before this one left them.</summary>
    protected static void SaveSettings(int normalStars, int perfectStars, float volumeMusic = 1f, float volumeSFX = 1f) {
        UserSettings settings = UserManager.SharedInstance().userSettings;
        (settings.normalStars, settings.perfectStars, settings.volumeMusic, settings.volumeSFX) = (normalStars, perfectStars, volumeMusic, volumeSFX);
        UserManager.SharedInstance().SaveUserSettings();
    }
}
