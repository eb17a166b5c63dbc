using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game keeps static state across scenes, as in Unity, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on a fresh engine and a fresh game, as a new run of the app would, with the example's scenes.</summary>
public abstract class Session {
    static readonly WebEndpoint endpoint = new WebEndpoint();

    protected Session() {
        Engine.Reset();
        foreach (Type type in typeof(LevelManager).Assembly.GetTypes()) {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
                if (!field.IsLiteral && !field.IsInitOnly) {
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                }
            }
            type.TypeInitializer?.Invoke(null, null);
        }
        Scenes.endpointUrl = endpoint.url;
        Scenes.Register();
    }

    protected static WebEndpoint Endpoint => endpoint;

    /// <summary>Loads a scene as the engine does at a frame's end, and plays that frame.</summary>
    protected static void Load(string scene) {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    protected static T Find<T>(string name) => Host.Find<T>(name);
}
