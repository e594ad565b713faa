// Stand-in for the engine's player loop, scenes, life cycle, coroutines, Invoke and Destroy. It runs
// frames on request of the host program (play/ or a test); nothing is drawn. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Length of one frame in seconds of game time.</summary>
        public const float FrameLength = 1f / 30f;

        internal class SceneData
        {
            public string name;
            public int buildIndex;
            public readonly List<GameObject> roots = new List<GameObject>();
        }

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due, rate;
            public int addedFrame;
        }

        static readonly Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)>();
        static SceneData active = new SceneData { name = "", buildIndex = -1 };
        static readonly SceneData kept = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1 };
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static string pendingScene;
        static bool building;
        internal static float unscaledTime;

        /// <summary>Exceptions thrown by game code; like the engine, the frame goes on after each.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static bool QuitRequested { get; internal set; }
        public static event Action<string> SceneLoaded;

        internal static SceneData ActiveScene => active;

        // ---- host side ----

        public static void AddScene(string name, int buildIndex, Action build) => scenes[name] = (buildIndex, build);

        /// <summary>Keeps an object out of the scene, as an asset is: never awoken, updated or found.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            RemoveRoot(go);
            foreach (var t in go.transform.SelfAndDescendants())
            {
                t.gameObject.prefab = true;
                behaviours.RemoveAll(b => b.gameObject == t.gameObject);
            }
            return go;
        }

        public static void SetLayerName(int layer, string name) => LayerMask.names[layer] = name;

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameLength) && !QuitRequested; i++) Frame();
        }

        public static void SendApplicationPause(bool pause)
        {
            foreach (var m in behaviours.ToList().Where(m => m.awoken && !m.destroyed)) Call(m, "OnApplicationPause", pause);
        }

        internal static void Quit()
        {
            foreach (var m in behaviours.ToList().Where(m => m.awoken && !m.destroyed)) Call(m, "OnApplicationQuit");
            QuitRequested = true;
        }

        /// <summary>Drops every object, kept ones too, and starts the clock again, for a fresh run.</summary>
        public static void Reset()
        {
            foreach (var root in active.roots.Concat(kept.roots).ToList())
                MarkDestroyed(root.transform.SelfAndDescendants().Select(t => t.gameObject));
            active = new SceneData { name = "", buildIndex = -1 };
            kept.roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            Errors.Clear();
            Physics2D.touching.Clear();
            Animator.Reset();
            pendingScene = null;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Reset();
            PlayerPrefs.Reload();
        }

        public static void Frame()
        {
            Time.frameCount++;
            // Each frame here lasts exactly FrameLength of game time scaled by Time.timeScale, so
            // deltaTime is 1/30 of a second at scale 1. The engine instead takes deltaTime from
            // the real time each frame took.
            Time.deltaTime = FrameLength * Time.timeScale;
            Time.time += Time.deltaTime;
            unscaledTime += FrameLength;
            Input.BeginFrame();
            RunStarts();
            if (Time.timeScale > 0)
            {
                // FixedUpdate and the 2D physics step run once per frame here, over the frame's
                // scaled deltaTime. The engine runs them zero or more times per frame, each over
                // its fixed timestep.
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.deltaTime);
                RunStarts();
            }
            // Only Update is broadcast here, and LateUpdate is never called. The engine calls
            // LateUpdate on each active, enabled script after Update.
            Broadcast("Update");
            Animator.StepAll(Time.deltaTime);
            RunInvokes();
            RunCoroutines(false);
            RunCoroutines(true);
            RunDestroys();
            Input.EndFrame();
            if (pendingScene != null) LoadPending();
        }

        // ---- scenes ----

        internal static void RequestLoad(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            pendingScene = name;
        }

        internal static void RequestLoad(int buildIndex) =>
            RequestLoad(scenes.FirstOrDefault(s => s.Value.index == buildIndex).Key ?? "#" + buildIndex);

        static void LoadPending()
        {
            var (index, build) = scenes[pendingScene];
            var old = active;
            active = new SceneData { name = pendingScene, buildIndex = index };
            pendingScene = null;
            foreach (var root in old.roots.ToList()) DestroyNow(root);
            building = true;
            try { build(); }
            catch (Exception e) { Report(e); }
            finally { building = false; }
            SceneLoaded?.Invoke(active.name);
            foreach (var m in behaviours.ToList())
                if (SceneOf(m.gameObject) == active && m.gameObject.activeInHierarchy && !m.destroyed) Awaken(m);
            RunDestroys();
        }

        internal static void AddRoot(GameObject go)
        {
            go.scene = active;
            active.roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            go.scene?.roots.Remove(go);
            go.scene = null;
        }

        internal static void KeepAcrossScenes(Object target)
        {
            var root = target is Component c ? c.gameObject : (GameObject)target;
            if (root.transform.parent != null || root.prefab || root.scene == null) return;
            root.scene.roots.Remove(root);
            root.scene = kept;
            kept.roots.Add(root);
        }

        static SceneData SceneOf(GameObject go)
        {
            var root = go.transform.root.gameObject;
            return root.prefab || root.destroyed ? null : root.scene;
        }

        internal static List<GameObject> ActiveObjects() =>
            active.roots.Concat(kept.roots).ToList().SelectMany(r => r.transform.SelfAndDescendants(false)).Select(t => t.gameObject).ToList();

        // ---- life cycle ----

        static void Awaken(MonoBehaviour m)
        {
            if (m.awoken) return;
            m.awoken = true;
            Call(m, "Awake");
            if (m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) Call(m, "OnEnable");
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour m) || SceneOf(c.gameObject) == null) return;
            behaviours.Add(m);
            if (!building && c.gameObject.activeInHierarchy) Awaken(m);
        }

        internal static void Enabled(MonoBehaviour m)
        {
            if (m.awoken && !building) Call(m, "OnEnable");
        }

        internal static void ActivityChanged(GameObject go, List<GameObject> before)
        {
            var after = go.transform.SelfAndDescendants(false).Select(t => t.gameObject).ToList();
            // Objects that go inactive lose their coroutines, as in the engine, but their scripts
            // get no OnDisable call here. The engine sends OnDisable to each enabled script on
            // them.
            foreach (var g in before.Except(after))
                coroutines.RemoveAll(co => co.owner.gameObject == g);
            if (building || SceneOf(go) == null) return;
            foreach (var g in after.Except(before))
                foreach (var m in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!m.awoken) Awaken(m);
                    else if (m.enabled) Call(m, "OnEnable");
                }
        }

        /// <summary>Calls Start on awoken scripts not yet started; the host also calls it after each command.</summary>
        public static void RunStarts()
        {
            foreach (var m in behaviours.ToList())
                if (!m.started && m.awoken && !m.destroyed && m.isActiveAndEnabled)
                {
                    m.started = true;
                    Call(m, "Start");
                }
        }

        static void Broadcast(string message)
        {
            foreach (var m in behaviours.ToList())
                if (m.started && !m.destroyed && m.isActiveAndEnabled) Call(m, message);
        }

        /// <summary>
        /// Sends a message (a trigger's, an animation event's) to every script on the object, as the
        /// engine does.
        /// </summary>
        internal static void SendMessage(GameObject go, string message, params object[] args)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (var m in go.components.OfType<MonoBehaviour>().ToList())
                if (m.awoken && !m.destroyed) Call(m, message, args);
        }

        static MethodInfo Find(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var mi)) return mi;
            for (var t = type; mi == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            return methods[(type, name, argc)] = mi;
        }

        /// <summary>Calls a script's method by name, private ones too; exceptions are logged and counted.</summary>
        internal static object Call(MonoBehaviour m, string name, params object[] args)
        {
            var mi = Find(m.GetType(), name, args.Length);
            if (mi == null) return null;
            try
            {
                var result = mi.Invoke(m, args);
                if (name == "Start" && result is IEnumerator e) m.StartCoroutine(e);
                return result;
            }
            catch (TargetInvocationException e) { Report(e); }
            return null;
        }

        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Errors.Add(e);
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // ---- instantiate and destroy ----

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            var source = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var c in map.Values.OfType<MonoBehaviour>()) Remap(c, map);
            AddRoot(copy);
            if (position.HasValue)
            {
                copy.transform.localPosition = position.Value;
                copy.transform.localRotation = rotation.Value;
            }
            var added = copy.transform.SelfAndDescendants().SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>()).ToList();
            behaviours.AddRange(added);
            if (!building)
                foreach (var m in added.Where(m => m.gameObject.activeInHierarchy)) Awaken(m);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform, false) { tag = source.tag, layer = source.layer };
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            var t = go.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if (t is RectTransform rt) rt.anchoredPosition = ((RectTransform)source.transform).anchoredPosition;
            if (parent != null)
            {
                t.parentTransform = parent;
                parent.children.Add(t);
            }
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var cc = (Component)c.ShallowCopy();
                go.Attach(cc);
                cc.OnCloned();
                if (cc is MonoBehaviour m) m.awoken = m.started = false;
                map[c] = cc;
            }
            foreach (var child in source.transform.children) CloneTree(child.gameObject, t, map);
            return go;
        }

        /// <summary>Points references into the copied hierarchy at the copy's parts; arrays and lists are copied.</summary>
        static void Remap(MonoBehaviour c, Dictionary<Object, Object> map)
        {
            object Map(object v) => v is Object o && map.TryGetValue(o, out var n) ? n : v;
            for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(c);
                    if (v is Array a)
                    {
                        var na = (Array)a.Clone();
                        for (int i = 0; i < na.Length; i++) na.SetValue(Map(na.GetValue(i)), i);
                        f.SetValue(c, na);
                    }
                    else if (v is IList list && v.GetType().IsGenericType)
                    {
                        var nl = (IList)Activator.CreateInstance(v.GetType());
                        foreach (var item in list) nl.Add(Map(item));
                        f.SetValue(c, nl);
                    }
                    else if (v is Object) f.SetValue(c, Map(v));
                }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            destroys.Add((obj, Time.time + t));
        }

        static void RunDestroys()
        {
            foreach (var d in destroys.ToList())
                if (Time.time >= d.due)
                {
                    destroys.Remove(d);
                    if (d.obj) DestroyNow(d.obj);
                }
        }

        static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                var nodes = go.transform.SelfAndDescendants().Select(t => t.gameObject).ToList();
                // Destroyed scripts get only OnDestroy here, never OnDisable. The engine calls
                // OnDisable first on each script that was enabled and active.
                foreach (var m in nodes.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                    if (m.awoken) Call(m, "OnDestroy");
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                else RemoveRoot(go);
                MarkDestroyed(nodes);
                Forget(c => c.destroyed);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                Forget(x => x == c);
            }
            else obj.destroyed = true;
        }

        static void MarkDestroyed(IEnumerable<GameObject> nodes)
        {
            foreach (var g in nodes)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
        }

        static void Forget(Func<MonoBehaviour, bool> gone)
        {
            behaviours.RemoveAll(m => gone(m));
            coroutines.RemoveAll(co => gone(co.owner));
            invokes.RemoveAll(i => gone(i.owner));
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more)
            {
                co.done = true;
                coroutines.Remove(co);
                return;
            }
            co.waitingFor = co.routine.Current;
            co.stepFrame = Time.frameCount;
            if (co.waitingFor is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (!coroutines.Contains(co)) continue;
                bool ready = co.waitingFor switch
                {
                    WaitForEndOfFrame _ => endOfFrame,
                    WaitForSeconds _ => !endOfFrame && Time.time >= co.resumeAt,
                    Coroutine inner => !endOfFrame && inner.done,
                    _ => !endOfFrame,
                };
                if (ready && (endOfFrame || co.stepFrame < Time.frameCount)) Step(co);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
            invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, rate = rate, addedFrame = Time.frameCount });

        internal static void CancelInvoke(MonoBehaviour owner) => invokes.RemoveAll(i => i.owner == owner);

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToList())
            {
                if (!invokes.Contains(inv) || Time.time < inv.due || inv.addedFrame == Time.frameCount) continue;
                if (inv.rate < 0) invokes.Remove(inv);
                else inv.due += Math.Max(inv.rate, FrameLength);
                Call(inv.owner, inv.method);
            }
        }
    }
}
