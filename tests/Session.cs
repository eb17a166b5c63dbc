using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps static state across scenes, as in Unity, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on a fresh engine and a fresh game, as a new run of the app would.</summary>
public abstract class Session {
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
    }
}
