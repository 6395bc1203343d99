using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game's scenes on a fresh engine, through the host's own scene code.
public abstract class GameTest : IDisposable
{
    readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());

    protected GameTest()
    {
        Application.persistentDataPath = saveDir;
        Scenes.Register();
        Engine.Reset();
        StarParticle.Manager = null;
    }

    public void Dispose()
    {
        if (Directory.Exists(saveDir)) Directory.Delete(saveDir, true);
    }

    // A new start of the program: everything gone but what was saved.
    protected static void Start(string scene)
    {
        Engine.Reset();
        StarParticle.Manager = null;
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    // The screen's line for the active object of that name, or null.
    protected static string Shown(string name) =>
        Engine.Show().Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(name + " ("));
}
