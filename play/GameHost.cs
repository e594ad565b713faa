using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Does the engine player's part: registers the scenes, loads MainMenu, tells the game it was
/// resumed, as phones do at start, and runs frames of 1/30 s between typed commands. Before the next
/// command, the scripts awoken so far, a newly loaded scene's too, have run Start, as a player can't
/// tap sooner.
/// </summary>
public class GameHost
{
    bool touching;

    public GameHost(string dataPath = null)
    {
        Engine.Reset();
        if (dataPath != null) Application.persistentDataPath = dataPath;
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Engine.Frame();
        Engine.SendApplicationPause(false);
        Engine.RunStarts();
    }

    /// <summary>Carries out one command line; false once the game has quit.</summary>
    public bool Execute(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "click": Click(arg, words.Length > 2 ? words[2] : null); break;
            case "press": Press(arg, true, true); break;
            case "hold": Press(arg, true, false); break;
            case "release": Press(arg, false, true); break;
            case "key": Input.PressKey(Enum.Parse<KeyCode>(arg)); break;
            case "stick": Stick(Number(arg), Number(words[2])); break;
            case "wait": Engine.Run(Number(arg)); Engine.RunStarts(); return !Engine.QuitRequested;
            case "state": Console.Write(State()); return true;
            case "quit": Application.Quit(); return false;
            default: Console.WriteLine("unknown command: " + line); return true;
        }
        Engine.Frame();
        Engine.RunStarts();
        return !Engine.QuitRequested;
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Presses the active on-screen button of that name, as a tap does, or, for Type.Method, calls a
    /// public handler on the active component of that type, as a button does.
    /// </summary>
    void Click(string target, string arg)
    {
        if (!target.Contains('.'))
        {
            var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == target && b.enabled && b.interactable);
            if (button == null) Console.WriteLine("nothing to click: " + target);
            else button.onClick.Invoke();
            return;
        }
        var parts = target.Split('.');
        var type = typeof(GlobalControl).Assembly.GetTypes().FirstOrDefault(t => t.Name == parts[0]);
        var component = type == null ? null : Object.FindObjectsOfType<Component>().FirstOrDefault(c => type.IsInstanceOfType(c));
        var method = type?.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == (arg == null ? 0 : 1));
        if (method == null || (component == null && !method.IsStatic))
        {
            Console.WriteLine("nothing to click: " + target);
            return;
        }
        var args = arg == null ? new object[0] : new object[] { Convert.ChangeType(int.Parse(arg), method.GetParameters()[0].ParameterType) };
        method.Invoke(component, args);
    }

    static void Press(string name, bool down, bool up)
    {
        // The on-screen inventory button is a cross-platform button; the rest are input buttons.
        if (name == "GunInventory")
        {
            if (down) CrossPlatformInputManager.SetButtonDown(name);
            if (up) CrossPlatformInputManager.SetButtonUp(name);
        }
        else if (down && up) Input.PressButton(name);
        else if (down) Input.HoldButton(name);
        else Input.ReleaseButton(name);
    }

    /// <summary>Touches the stick at its centre and drags toward x, y (each -1 to 1); 0 0 lets go.</summary>
    void Stick(float x, float y)
    {
        var stick = Object.FindObjectOfType<PlayerController>()?.leftJoystick;
        if (stick == null) return;
        Vector2 centre = stick.transform.position;
        if (x == 0 && y == 0)
        {
            if (touching) stick.OnPointerUp(new PointerEventData { position = centre });
            touching = false;
            return;
        }
        if (!touching) stick.OnPointerDown(new PointerEventData { position = centre });
        touching = true;
        stick.OnDrag(new PointerEventData { position = centre + new Vector2(x, y) * stick.radius });
    }

    static readonly string[] Panels = { "OptionsBar", "ShopBar", "DonateBar", "ResetWindow", "PauseButtons", "QuestionToMenu", "HealBar",
        "RateUsBar", "GameOverButtons", "ShopPanel", "TopUpPanel", "TutorialHolder" };

    public static string State()
    {
        var s = new StringBuilder();
        var g = GlobalControl.control;
        s.AppendLine($"scene {SceneManager.GetActiveScene().name}  time {Time.time:F1}s  timeScale {Time.timeScale}");
        if (g != null)
            s.AppendLine($"health {g.healthPoints}/{g.maxHealthPoints}  points {g.xPoints}  kills {g.killedEnemies}  shield {(g.playerInvincibleOn ? "on" : g.shieldButtonOn ? "ready" : "none")}");
        var player = Object.FindObjectOfType<PlayerController>();
        var inventory = Object.FindObjectOfType<InventoryManager>();
        if (player != null)
            s.AppendLine($"player at {player.transform.position}  gun {inventory.guns.FirstOrDefault(gun => gun.activeSelf)?.name}  speed {player.moveSpeed}");
        foreach (var e in Object.FindObjectsOfType<Enemy>())
            s.AppendLine($"enemy {e.name} {e.enemyType} at {e.transform.position}  health {e.healthPoints}{(e.isDead ? "  dead" : "")}");
        foreach (var c in Object.FindObjectsOfType<Companion>())
            s.AppendLine($"companion {c.companionName} at {c.transform.position}  health {c.healthPoints}{(c.readyToGo ? "  following" : "")}{(c.isDead ? "  dead" : "")}");
        foreach (var t in Object.FindObjectsOfType<Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text)))
            s.AppendLine($"text {t.name}: {t.text.Replace("\n", " ")}");
        foreach (var t in Object.FindObjectsOfType<TextMesh>().Where(t => t.GetComponent<MeshRenderer>()?.enabled == true && !string.IsNullOrEmpty(t.text)))
            s.AppendLine($"says {t.transform.root.name}: {t.text.Replace("\n", " ")}");
        var used = typeof(IteractController).GetField("hasBeenUsed", BindingFlags.NonPublic | BindingFlags.Instance);
        foreach (var i in Object.FindObjectsOfType<IteractController>())
            s.AppendLine($"object {i.name} {i.iteractObject} at {i.transform.position}{(i.enabled ? "" : "  off")}{((bool)used.GetValue(i) ? "  used" : "")}");
        foreach (var t in Object.FindObjectsOfType<Transform>().Where(t => t.name == "LockerItem(Clone)"))
            s.AppendLine($"item {t.name} at {t.position}");
        foreach (var gate in Object.FindObjectsOfType<Gates>())
            s.AppendLine($"gate {gate.name} {(gate.gateLocked ? "locked" : "unlocked")} {(gate.tag == "Walls" ? "shut" : "open")}");
        foreach (var e in Object.FindObjectsOfType<Enemy>().Where(e => e.enemyType == Enemy.EnemyType.bossCaptain))
            s.AppendLine($"boss {e.name} gun {e.bossGuns.FirstOrDefault(gun => gun.activeSelf)?.name}  shield {(e.bossShield.activeSelf ? "up" : "down")}");
        // A panel is open while active and, if it slides, slid in.
        foreach (var t in Object.FindObjectsOfType<Transform>().Where(t => Panels.Contains(t.name)
            && new[] { null, "PauseBtnMoveDown", "OptionsAppear", "OptionsMenuAppear" }.Contains(t.GetComponent<Animator>()?.state)))
            s.AppendLine("panel " + t.name);
        return s.ToString();
    }
}
