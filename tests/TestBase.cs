// Shared set-up: every test starts on an empty engine world with a fresh persistentDataPath.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestBase : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected TestBase()
    {
        Engine.Reset();
        Engine.persistentDataPath = dataPath;
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }

    /// <summary>Makes an object whose components wake after <paramref name="setup"/> has set their fields, as a scene's do.</summary>
    protected static T Make<T>(Action<T> setup = null, string name = null) where T : Component
    {
        T c = null;
        Engine.Build(() =>
        {
            c = new GameObject(name ?? typeof(T).Name).AddComponent<T>();
            setup?.Invoke(c);
        });
        return c;
    }
}
