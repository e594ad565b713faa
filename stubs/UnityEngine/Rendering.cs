// Stand-in for the engine's rendering, animation and audio components as data only: they hold the
// values scripts set and nothing is drawn or heard. Animator records the state last played and its
// parameters, and sends the events its clips carry as the scene gives them; AudioSource reports
// isPlaying for its clip's length. Texture2D encodes a real PNG of a blank screen buffer. Not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum FontStyle { Normal }

    public class Sprite : Object { }
    public class Font : Object { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>A plain linear map: the camera's centre is the screen's centre.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = Screen.height / (2f * orthographicSize);
            Vector3 d = position - transform.position;
            return new Vector3(Screen.width / 2f + d.x * pixelsPerUnit, Screen.height / 2f + d.y * pixelsPerUnit, d.z);
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        HashSet<string> triggers = new HashSet<string>();

        /// <summary>The state last played.</summary>
        public string state { get; private set; } = "";

        public void Play(string stateName) => state = stateName;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);

        class Clip
        {
            public float loop, time;
            public bool held, playing;
            public List<(float time, string method)> events = new List<(float, string)>();
        }

        static readonly List<Animator> withEvents = new List<Animator>();
        Dictionary<string, Clip> clips = new Dictionary<string, Clip>();

        /// <summary>
        /// An event of a clip, as the editor's animation window sets it: the clip is named by what
        /// plays it, a state, a bool, a float above 0.1 or, after "!", a bool turning off. It starts
        /// when that begins to hold and stops when it no longer does; at the event's time it sends
        /// the method to the object's scripts, again each cycle if the clip loops.
        /// </summary>
        public void AddEvent(string clip, float time, string method, float loop = 0)
        {
            if (!clips.TryGetValue(clip, out var c)) clips[clip] = c = new Clip { loop = loop, held = Holds(clip) };
            c.events.Add((time, method));
            if (!withEvents.Contains(this)) withEvents.Add(this);
        }

        bool Holds(string clip)
        {
            if (clip.StartsWith("!")) return !Holds(clip.Substring(1));
            if (bools.TryGetValue(clip, out var b)) return b;
            return floats.TryGetValue(clip, out var f) ? f > 0.1f : state == clip;
        }

        /// <summary>Plays the clips of every live animator that has events, after the scripts' Update.</summary>
        internal static void StepAll(float dt)
        {
            withEvents.RemoveAll(a => a.destroyed);
            foreach (var a in withEvents.ToList())
                if (a.isActiveAndEnabled && !a.gameObject.prefab)
                    foreach (var c in a.clips)
                        a.Step(c.Key, c.Value, dt);
        }

        void Step(string name, Clip c, float dt)
        {
            bool held = Holds(name);
            if (held && !c.held) (c.playing, c.time) = (true, 0);
            c.held = held;
            c.playing &= held;
            if (!c.playing || dt <= 0) return;
            float from = c.time;
            c.time += dt;
            Send(c, from, c.time);
            if (c.loop > 0 && c.time >= c.loop)
            {
                c.time -= c.loop;
                Send(c, 0, c.time);
            }
        }

        void Send(Clip c, float from, float to)
        {
            foreach (var (time, method) in c.events)
                if (time >= from && time < to) Engine.SendMessage(gameObject, method);
        }

        internal static void Reset() => withEvents.Clear();

        internal override void OnCloned()
        {
            bools = new Dictionary<string, bool>(bools);
            floats = new Dictionary<string, float>(floats);
            triggers = new HashSet<string>(triggers);
            clips = clips.ToDictionary(c => c.Key, c => new Clip { loop = c.Value.loop, held = c.Value.held, events = c.Value.events });
            if (clips.Count > 0) withEvents.Add(this);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float startedAt;
        bool playing;

        public void Play()
        {
            playing = clip != null;
            startedAt = Engine.unscaledTime;
        }

        public void Stop() => playing = false;

        /// <summary>True for the clip's length after Play, in real time, until Stop.</summary>
        public bool isPlaying => playing && isActiveAndEnabled && Engine.unscaledTime - startedAt < clip.length;
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Object
    {
        readonly int width, height;
        byte[] pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        /// <summary>Reads the screen buffer, which is blank since nothing is drawn.</summary>
        public void ReadPixels(Rect source, int destX, int destY) => pixels = new byte[width * height * 3];
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                raw.Write(pixels, y * width * 3, width * 3);
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head);
            s.Write(data);
            uint crc = 0xFFFFFFFF;
            foreach (var b in head.Skip(4).Concat(data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var tail = new byte[4];
            BigEndian(tail, 0, (int)~crc);
            s.Write(tail);
        }
    }
}
