// The base of the tests: a fresh engine, globals, prefabs and scenes (the example's), and a save
// folder of the test's own, so no test sees another's state.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(SaveFolder);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", SaveFolder);
        Scenes.Install();
        UnityEngine.Random.InitState(1);
    }

    /// <summary>Loads the Intro scene, as the engine does at launch.</summary>
    protected static void LoadIntro()
    {
        Host.LoadScene("Intro");
    }

    /// <summary>Builds objects in the active scene; their Awake waits until build returns.</summary>
    protected static T Build<T>(Func<T> build)
    {
        T made = default(T);
        Host.Build(() => made = build());
        return made;
    }

    public void Dispose()
    {
        Host.Reset();
        Directory.Delete(SaveFolder, true);
    }
}
