// Stand-in for the engine's services: Time, Input (a state the host sets), Application, PlayerPrefs
// (a small file), Resources (text files copied beside the build), Debug, SceneManager and the
// settings classes. Not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            deltaTime = time = 0;
            timeScale = 1;
            frameCount = 0;
        }
    }

    public enum KeyCode { Space, Escape }

    /// <summary>Reads a state that the host sets; a press is seen by GetButtonDown on exactly one frame.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
        static readonly HashSet<string> queued = new HashSet<string>(), releaseAfter = new HashSet<string>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysQueued = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static string[] joysticks = new string[0];

        /// <summary>
        /// A button name that was never set reads as not pressed in this stub, unlike Unity, which
        /// throws for a button that is not set up in the input settings.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        /// <summary>
        /// An unknown axis gives 0 in this stub, unlike Unity, which throws for an axis that is not
        /// set up.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static string[] GetJoystickNames() => joysticks;

        /// <summary>Down on the next frame, released after it.</summary>
        public static void PressButton(string name)
        {
            queued.Add(name);
            releaseAfter.Add(name);
        }
        public static void HoldButton(string name) => queued.Add(name);
        public static void ReleaseButton(string name) => held.Remove(name);
        public static void PressKey(KeyCode key) => keysQueued.Add(key);
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetJoystickNames(params string[] names) => joysticks = names;

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(queued);
            held.UnionWith(queued);
            queued.Clear();
            keysDown.Clear();
            keysDown.UnionWith(keysQueued);
            keysQueued.Clear();
        }

        internal static void EndFrame()
        {
            held.ExceptWith(releaseAfter.Intersect(down));
            releaseAfter.ExceptWith(down);
        }

        internal static void Reset()
        {
            foreach (var set in new[] { held, down, queued, releaseAfter }) set.Clear();
            keysDown.Clear();
            keysQueued.Clear();
            axes.Clear();
            joysticks = new string[0];
        }
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, LinuxPlayer }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        static string dataPath, cachePath;

        /// <summary>Folders the host may point elsewhere; tests use a fresh temporary folder.</summary>
        public static string persistentDataPath
        {
            get => Folder(dataPath ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TopDownShooter"));
            set => dataPath = value;
        }
        public static string temporaryCachePath
        {
            get => Folder(cachePath ??= Path.Combine(Path.GetTempPath(), "TopDownShooter"));
            set => cachePath = value;
        }
        static string Folder(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Always LinuxPlayer, whatever the machine, unlike Unity, which reports the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Always English, unlike Unity, which reports the operating system's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>Sends OnApplicationQuit, then ends the host's loop.</summary>
        public static void Quit() => Engine.Quit();
    }

    /// <summary>Kept as a small JSON file in persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        internal static void Reload() => values = null;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
        public static void Save() { }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>Reads text assets from the Resources folder copied beside the build; anything else is not shipped.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            var file = new[] { ".txt", ".json", ".bytes", "" }.Select(ext => Path.Combine(dir, path + ext)).FirstOrDefault(File.Exists);
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
        public static int level { get; private set; }
        public static void SetQualityLevel(int index) => level = index;
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720, unlike Unity, which reports the window's real size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Carried out at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene.name, buildIndex = Engine.ActiveScene.buildIndex };
    }
}
