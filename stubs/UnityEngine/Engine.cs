// Stand-in for the Unity engine's player loop, for the console host: the host registers scene
// builders, loads scenes and runs frames; each frame steps physics, calls Start and Update, then
// resumes the coroutines and Invokes that are due.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(double at, Action act, MonoBehaviour owner, string name)> timers = new List<(double, Action, MonoBehaviour, string)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static int depth;
        internal static int frame;
        internal static string nextScene;
        public static readonly List<Exception> errors = new List<Exception>();

        internal static bool building { get { return depth > 0; } }

        public static IEnumerable<GameObject> Objects { get { return objects.ToList(); } }

        public static GameObject Find(string name)
        {
            // Unlike Unity's GameObject.Find, which returns only active objects, this falls back
            // to an inactive object with the name when no active one has it.
            return objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy) ?? objects.FirstOrDefault(g => g.name == name);
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static T Build<T>(Func<T> build)
        {
            depth++;
            T result;
            try { result = build(); }
            finally { depth--; }
            // Awake for every component created during a build, nested builds included, runs only
            // after the outermost build returns; Unity calls Awake as each active object is
            // created.
            if (depth == 0)
            {
                var woken = pending.ToList();
                pending.Clear();
                foreach (var m in woken)
                    if (!m.destroyed && !m.awoken && m.gameObject.activeInHierarchy) m.Wake();
            }
            return result;
        }

        public static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out var build)) throw new ArgumentException("Scene '" + name + "' is not registered.");
            nextScene = null;
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) go.DestroyNow();
            SceneManager.active = name;
            Build(() => { build(); return 0; });
        }

        public static void Frame()
        {
            frame++;
            Time.Advance();
            Input.NextFrame();
            Physics.Step();
            Starts();
            foreach (var m in Behaviours()) if (m.started && Live(m)) m.Call("Update");
            foreach (var c in coroutines.ToList())
                if (coroutines.Contains(c) && c.frame < frame && c.until <= Time.timeAsDouble) Step(c);
            foreach (var t in timers.Where(t => t.at <= Time.timeAsDouble).ToList())
            {
                if (!timers.Remove(t) || (t.owner is object && t.owner.destroyed)) continue;
                t.act();
            }
            if (nextScene != null) LoadNow(nextScene);
        }

        public static void Starts()
        {
            foreach (var m in Behaviours()) if (!m.started && Live(m)) m.DoStart();
        }

        public static bool Receives(GameObject g, string method, int args)
        {
            return g.components.OfType<MonoBehaviour>().Any(m => MonoBehaviour.Method(m.GetType(), method, args) != null);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        static bool Live(MonoBehaviour m) { return !m.destroyed && m.enabled && m.gameObject.activeInHierarchy; }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(m => m.awoken && m.enabled).ToList();
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (c.owner.destroyed) { coroutines.Remove(c); return; }
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { coroutines.Remove(c); return; }
            c.frame = frame;
            // Only WaitForSeconds delays a coroutine here, so a yielded coroutine resumes its
            // caller the next frame, while Unity waits for it to finish.
            c.until = c.routine.Current is WaitForSeconds w ? Time.timeAsDouble + w.seconds : 0;
        }

        internal static void StopCoroutines(MonoBehaviour owner) { coroutines.RemoveAll(c => c.owner == owner); }

        internal static void Later(float seconds, Action act, MonoBehaviour owner = null, string name = null)
        {
            timers.Add((Time.timeAsDouble + seconds, act, owner, name));
        }

        internal static void CancelLater(MonoBehaviour owner, string name)
        {
            timers.RemoveAll(t => ReferenceEquals(t.owner, owner) && (name == null || t.name == name));
        }

        public static void Reset()
        {
            foreach (var go in objects.ToList()) go.DestroyNow();
            pending.Clear();
            coroutines.Clear();
            timers.Clear();
            errors.Clear();
            nextScene = null;
            frame = 0;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Advertisements.Advertisement.Reset();
            PathologicalGames.PoolManager.Pools.Clear();
            Handheld.vibrations = 0;
            Phone.LocalNotifications.scheduled.Clear();
            Phone.AppStore.pays = false;
        }
    }
}
