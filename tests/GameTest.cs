using System;
using System.IO;
using System.Linq;
using com.unity3d.player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The game keeps static singletons, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as play/ does, with a fresh persistentDataPath, and fails a test whose run threw
/// in game code.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Directory.CreateTempSubdirectory("game-test").FullName;
    protected GameHost host;

    protected GameTest()
    {
        Application.temporaryCachePath = Path.Combine(dataPath, "cache");
        AdActivity.videoCompleted = false;
        UnityEngine.Random.InitState(7);
        host = new GameHost(dataPath);
    }

    protected void Do(params string[] lines)
    {
        foreach (var line in lines) host.Execute(line);
    }

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    protected static GlobalControl Control => GlobalControl.control;

    protected static Enemy Enemy(string name) => Object.FindObjectsOfType<Enemy>().Single(e => e.name == name);

    /// <summary>A new game, then the level of that number, as the level before it would load it.</summary>
    protected void EnterLevel(int number = 2)
    {
        Do("click MenuScreen.StartNewGame");
        SceneManager.LoadScene("Level" + number);
        Do("wait 0.1");
    }

    protected static void Walk(float x, float y, float seconds, GameHost host)
    {
        host.Execute($"stick {x} {y}");
        host.Execute("wait " + seconds);
        host.Execute("stick 0 0");
    }

    public virtual void Dispose()
    {
        var errors = Engine.Errors.ToArray();
        Engine.Reset();
        Directory.Delete(dataPath, true);
        Assert.Empty(errors);
    }
}
