using System;
using System.IO;
using System.Linq;
using com.unity3d.player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Localization;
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

    protected void Walk(float x, float y, float seconds) => Do($"stick {x} {y}", "wait " + seconds, "stick 0 0");

    /// <summary>Walks the stick the length and way of that offset, at the player's speed of 6 a second.</summary>
    protected void WalkBy(Vector2 way) => Walk(way.x / way.magnitude, way.y / way.magnitude, way.magnitude / 6);

    protected static string State(string animator) => Object.FindObjectsOfType<Animator>().Single(a => a.name == animator).state;

    /// <summary>The projectile of the player's gun of that inventory slot.</summary>
    protected static Rigidbody2D PlayerGun(int slot) => Object.FindObjectOfType<InventoryManager>().guns[slot].GetComponent<Gun>().projectileRB;

    /// <summary>The projectile of that enemy's gun.</summary>
    protected static Rigidbody2D GunOf(string enemy) => Enemy(enemy).GetComponentInChildren<EnemyGun>().projectileRB;

    protected static string Line(string key) => Locale.CurrentLanguageStrings[key].Replace("\\n", "\n");

    /// <summary>Whether the player's line on show is one of those whose key starts with prefix.</summary>
    protected static bool SaysOneOf(string prefix)
    {
        var text = Find<PlayerText>();
        return text.textComponent.enabled &&
            Locale.CurrentLanguageStrings.Keys.Any(k => k.StartsWith(prefix) && Line(k) == text.GetComponent<TextMesh>().text);
    }

    protected static GameObject Obj(string name) => Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name)?.gameObject;

    public virtual void Dispose()
    {
        var errors = Engine.Errors.ToArray();
        Engine.Reset();
        Directory.Delete(dataPath, true);
        Assert.Empty(errors);
    }
}
