// Stand-in for the Unity engine's runtime services (time, input, saved preferences, logging,
// assets, camera, animation, audio, particles, renderers): plain, nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeAsDouble;
        static double unscaled;
        public static float timeScale = 1f;
        public static float time { get { return (float)timeAsDouble; } }
        public static float unscaledTime { get { return (float)unscaled; } }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// This returns the raw frame delta with no smoothing, unlike Unity's smoothDeltaTime.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }

        internal static void Advance()
        {
            unscaled += Engine.FrameTime;
            deltaTime = Engine.FrameTime * timeScale;
            timeAsDouble += deltaTime;
        }

        internal static void Reset()
        {
            timeAsDouble = unscaled = 0;
            deltaTime = 0f;
            timeScale = 1f;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum KeyCode { Space, UpArrow, LeftArrow, RightArrow, C, V, X, Z }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<(KeyCode key, bool press)> queued = new List<(KeyCode, bool)>();

        public static void Press(KeyCode key, bool press) { queued.Add((key, press)); }

        internal static void NextFrame()
        {
            down.Clear();
            up.Clear();
            foreach (var (key, press) in queued)
            {
                if (press && held.Add(key)) down.Add(key);
                if (!press && held.Remove(key)) up.Add(key);
            }
            queued.Clear();
        }

        internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); queued.Clear(); }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;

        static T Get<T>(string key, T defaultValue) { return values.TryGetValue(key, out var v) && v is T t ? t : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }

        public static IEnumerable<string> Lines
        {
            get
            {
                return values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "\t"
                    + (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t"
                    + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
            }
        }

        public static void Load(string file)
        {
            path = file;
            values.Clear();
            if (!File.Exists(file)) return;
            foreach (var line in File.ReadAllLines(file))
            {
                var p = line.Split('\t');
                if (p.Length < 3) continue;
                values[p[0]] = p[1] == "int" ? int.Parse(p[2], CultureInfo.InvariantCulture)
                    : p[1] == "float" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
            }
        }

        public static void Save()
        {
            if (path != null) File.WriteAllLines(path, Lines);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message)
        {
            Engine.errors.Add(new Exception(message.ToString()));
            Console.Error.WriteLine(message);
        }
        public static void LogException(Exception e)
        {
            Engine.errors.Add(e);
            Console.Error.WriteLine(e);
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
    }

    public static class Handheld
    {
        public static int vibrations;
        /// <summary>
        /// This only counts calls, and the tests can read that count.
        /// </summary>
        public static void Vibrate() { vibrations++; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// Unity's RangeAttribute keeps the bounds in its min and max fields; here they are
        /// discarded.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;

        public static Camera main
        {
            get { return Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public class Animator : Behaviour
    {
        public string state { get; private set; }
        double playedAt;
        float startTime;

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            state = stateName;
            playedAt = Time.timeAsDouble;
            startTime = normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // This is the number of seconds elapsed plus the starting value, as if every clip
            // lasted one second; Unity divides the elapsed time by the clip's length. The layer
            // argument is ignored.
            return new AnimatorStateInfo { normalizedTime = startTime + (float)(Time.timeAsDouble - playedAt) };
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true from the first Play onward, whereas Unity clears it when the clip
        /// ends or is stopped.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) { return floats.TryGetValue(property, out var v) ? v : 0f; }
    }

    public class SkinnedMeshRenderer : Component
    {
        Material instance;

        public Material material
        {
            get { return instance ?? (instance = new Material()); }
        }

        internal override Component Clone()
        {
            var c = (SkinnedMeshRenderer)base.Clone();
            c.instance = null;
            return c;
        }
    }

    public class Sprite : Object { }
}
