// Stand-in for the Unity engine (UnityEngine): host API for the start and tests, Time, Input, Screen, Application, PlayerPrefs, Resources, Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;
        public static void RegisterPrefab(string pathPrefix, Func<string, GameObject> build)
        {
            Engine.prefabs.RemoveAll(p => p.Key == pathPrefix);
            Engine.prefabs.Add(new KeyValuePair<string, Func<string, GameObject>>(pathPrefix ?? "", build));
            Engine.handles.Clear();
        }
        public static void RegisterScene(int index, Action build) { Engine.scenes[index] = build; }
        public static void LoadScene(int index) { Engine.LoadLevel(index); }
        public static void Frame() { Engine.Frame(); }
        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < n && !Quit; i++) Frame();
        }
        public static void PressKey(KeyCode key) { Input.pending.Add(key); }
        public static bool Quit { get; internal set; }
        public static event Action<string, object[]> SceneLog;
        internal static void RaiseLog(string what, object[] args) { SceneLog?.Invoke(what, args); }
        public static IEnumerable<GameObject> AllObjects { get { return Engine.Live(); } }
        // Script exceptions caught by the engine (one line each, first occurrence only).
        public static IReadOnlyList<string> Errors { get { return Engine.errors; } }
        // First live object of that type (components: active or not).
        public static T Find<T>() where T : Object { return Engine.FindAll(typeof(T), true).OfType<T>().FirstOrDefault(); }
        public static void SetScreen(int width, int height, float dpi) { Screen.width = width; Screen.height = height; Screen.dpi = dpi; }

        public static void Reset()
        {
            Engine.ResetAll();
            Time.Reset();
            Input.Reset();
            Quit = false;
            PlayerPrefs.Unload();
            Physics.Reset();
            AndroidPhone.Reset();
            SetScreen(480, 800, 160f);
            Application.loadedLevelIndex = 0;
        }
        public static void ResetPrefs() { PlayerPrefs.DeleteAll(); PlayerPrefs.DeleteFile(); }
    }

    public static class Time
    {
        static float sTime, sUnscaled, sDelta, sUnscaledDelta, sFixedTime, sFixedAccum, sTimeScale = 1f;
        static bool sInFixed;
        public static float time { get { return sInFixed ? sFixedTime : sTime; } }
        public static float deltaTime { get { return sInFixed ? fixedDeltaTime : sDelta; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float unscaledTime { get { return sUnscaled; } }
        public static float unscaledDeltaTime { get { return sUnscaledDelta; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get { return sTimeScale; } set { sTimeScale = Math.Max(0f, value); } }

        internal static void BeginFrame()
        {
            frameCount++;
            sUnscaledDelta = Host.FrameTime; sUnscaled += sUnscaledDelta;
            // deltaTime here is always one sixtieth of a second times timeScale, unlike Unity,
            // which measures the real time between frames. At scale 1, 60 frames always advance
            // time by exactly 1.
            sDelta = Math.Min(Host.FrameTime, maximumDeltaTime) * sTimeScale; sTime += sDelta;
            sFixedAccum += sDelta;
            Input.BeginFrame();
        }
        internal static bool NextFixedStep()
        {
            if (fixedDeltaTime <= 0f || sFixedAccum < fixedDeltaTime - 1e-6f) return false;
            sFixedAccum -= fixedDeltaTime; sFixedTime += fixedDeltaTime; sInFixed = true; return true;
        }
        internal static void EndFixedStep() { sInFixed = false; }
        internal static void Reset()
        {
            sTime = sUnscaled = sDelta = sUnscaledDelta = sFixedTime = sFixedAccum = 0f; sTimeScale = 1f; sInFixed = false;
            fixedDeltaTime = 0.02f; frameCount = 0;
        }
    }

    public class Gyroscope
    {
        /// <summary>
        /// attitude stays at identity unless it is set from inside the stub, unlike Unity, which
        /// reads the device's gyroscope.
        /// </summary>
        public Quaternion attitude { get; internal set; } = Quaternion.identity;
        public bool enabled { get; set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly Gyroscope sGyro = new Gyroscope();
        /// <summary>
        /// A key counts as down only after Host.PressKey, and only for the next frame, unlike
        /// Unity, which reads the keyboard or device.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static Gyroscope gyro { get { return sGyro; } }
        internal static void BeginFrame() { down.Clear(); down.UnionWith(pending); pending.Clear(); }
        internal static void EndFrame() { down.Clear(); }
        internal static void Reset() { pending.Clear(); down.Clear(); sGyro.attitude = Quaternion.identity; sGyro.enabled = false; }
    }

    public static class Screen
    {
        /// <summary>
        /// Size and dpi are fixed values set through Host.SetScreen, unlike Unity, which reports
        /// the real display.
        /// </summary>
        public static int width { get; internal set; } = 480;
        public static int height { get; internal set; } = 800;
        public static float dpi { get; internal set; } = 160f;
    }

    public static class Debug
    {
        static readonly bool sLog = Environment.GetEnvironmentVariable("UNITY_STUB_LOG") == "1";
        /// <summary>
        /// Always false here, unlike Unity, which returns true in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }
        /// <summary>
        /// Messages go to standard error only when UNITY_STUB_LOG is 1, unlike Unity, which always
        /// writes them to its log.
        /// </summary>
        static void Write(string kind, object message) { if (sLog) Console.Error.WriteLine("[" + kind + "] " + message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }
    }

    public static class Application
    {
        internal static int loadedLevelIndex;
        public static int loadedLevel { get { return loadedLevelIndex; } }
        public static void LoadLevel(int index) { Engine.LoadLevel(index); }
        public static void Quit() { Engine.Quit(); Host.Quit = true; Host.RaiseLog("Quit", new object[0]); }
        public static string persistentDataPath
        {
            get
            {
                // The folder comes from an environment variable or the local application data
                // folder, unlike Unity, whose path depends on platform, company and product.
                string dir = Environment.GetEnvironmentVariable("UNITY_STUB_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "FruitBall");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, KeyValuePair<char, string>> sData;
        static Dictionary<string, KeyValuePair<char, string>> Data { get { if (sData == null) Load(); return sData; } }
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

        static string Esc(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t"); }
        static string Unesc(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i]; sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 't' ? '\t' : c);
            }
            return sb.ToString();
        }
        // File: one entry a line, "<type>\t<key>\t<value>" (type i, f or s), backslash escapes.
        static void Load()
        {
            sData = new Dictionary<string, KeyValuePair<char, string>>();
            try
            {
                if (!File.Exists(FilePath)) return;
                foreach (var line in File.ReadAllLines(FilePath))
                {
                    var p = line.Split('\t');
                    if (p.Length == 3 && p[0].Length == 1) sData[Unesc(p[1])] = new KeyValuePair<char, string>(p[0][0], Unesc(p[2]));
                }
            }
            catch (IOException) { }
        }
        static void Write()
        {
            try { File.WriteAllLines(FilePath, Data.Select(k => k.Value.Key + "\t" + Esc(k.Key) + "\t" + Esc(k.Value.Value))); }
            catch (IOException e) { Debug.LogError("PlayerPrefs: " + e.Message); }
        }
        /// <summary>
        /// Every change is written to the file at once, unlike Unity, which writes to disk on Save
        /// or when the application quits.
        /// </summary>
        static void Set(string key, char type, string value) { Data[key] = new KeyValuePair<char, string>(type, value); Write(); }
        static string Get(string key, char type) { return Data.TryGetValue(key, out var v) && v.Key == type ? v.Value : null; }
        internal static void Unload() { sData = null; }
        internal static void DeleteFile() { try { File.Delete(FilePath); } catch (IOException) { } }

        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { var s = Get(key, 'i'); return s != null ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { var s = Get(key, 'f'); return s != null ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Data.Remove(key)) Write(); }
        public static void DeleteAll() { Data.Clear(); Write(); }
        public static void Save() { Write(); }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            if (type == typeof(GameObject) || type == typeof(Object)) return Engine.PrefabHandle(path);
            if (type == typeof(TextAsset))
            {
                foreach (var ext in new[] { ".csv", ".txt", ".json", ".bytes", ".xml" })
                {
                    var f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(f)) return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) };
                }
                return null;
            }
            // An AudioClip is returned for any path, even with no file behind it, unlike Unity,
            // which returns null when no asset is found.
            if (type == typeof(AudioClip)) return new AudioClip { name = path };
            return null;
        }
    }
}
