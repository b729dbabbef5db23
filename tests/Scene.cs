using System;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test begins from an empty scene, with its own save folder.</summary>
public abstract class Scene : IDisposable
{
    protected Scene()
    {
        EngineLoop.Reset();
        Application.dataPath = Application.persistentDataPath = Directory.CreateTempSubdirectory("game-test").FullName;
        Application.platform = RuntimePlatform.LinuxPlayer;
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        Directory.Delete(Application.persistentDataPath, true);
    }

    /// <summary>Adds a component to an inactive object, lets init set it up as the scene file
    /// would, then activates the object.</summary>
    protected static T Make<T>(string name, Action<T> init = null, params Type[] others) where T : Component
    {
        GameObject go = new GameObject(name, others);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        init?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    protected static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Xunit.Assert.True(expected == actual, expected + " != " + actual);
    }

    protected static void Frames(int count, float deltaTime = 0.05f)
    {
        for (int i = 0; i < count; i++) EngineLoop.Step(deltaTime);
    }
}
