// Stand-in for UnityEngine's static services: Time, Input, Application (paths from settings), Screen, Debug,
// PlayerPrefs (kept in a file), LayerMask, Physics (hits nothing), RenderSettings, SleepTimeout.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        static float s_TimeScale = 1f;
        static double s_UnscaledTime;

        // kept in double, so that a second of game time is 30 frames however long the game runs
        internal static double exactTime { get; private set; }

        public static float deltaTime { get { return Engine.FrameTime * s_TimeScale; } }
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
        public static float time { get { return (float)exactTime; } }
        public static float unscaledTime { get { return (float)s_UnscaledTime; } }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance()
        {
            frameCount++;
            exactTime += (double)s_TimeScale / 30;
            s_UnscaledTime += 1.0 / 30;
        }

        internal static void Reset()
        {
            s_TimeScale = 1f;
            exactTime = 0;
            s_UnscaledTime = 0;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        None = 0, Space = 32, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
        G = 103, K = 107, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Home = 278, F1 = 282, Escape = 27, Return = 13, Mouse0 = 323, JoystickButton11 = 361
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    /// <summary>Key and mouse state that host/ or a test sets; a press holds for the next frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<int> s_MouseDown = new HashSet<int>();

        public static bool GetKey(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return s_MouseDown.Contains(button); }

        /// <summary>The key goes down in the next frame (and up after it).</summary>
        public static void PressKey(KeyCode key) { s_Down.Add(key); }

        /// <summary>The mouse button (or a touch) goes down in the next frame.</summary>
        public static void PressMouseButton(int button) { s_MouseDown.Add(button); }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_MouseDown.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    /// <summary>Paths come from settings (environment variables): GAME_DATA_PATH (default: the checkout's
    /// src/Assets, found from the working directory), GAME_PERSISTENT_PATH (default: a folder under the
    /// system temp dir), GAME_HTTP_HOST (host:port that every http(s) request goes to).</summary>
    public static class Application
    {
        static string s_DataPath;
        static string s_PersistentPath;

        public static string dataPath
        {
            get
            {
                string setting = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (setting != null) return setting;
                if (s_DataPath == null) s_DataPath = FindDataPath();
                return s_DataPath;
            }
        }

        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        public static string persistentDataPath
        {
            get
            {
                string setting = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
                if (setting != null) return setting;
                if (s_PersistentPath == null) s_PersistentPath = Path.Combine(Path.GetTempPath(), "ttbc3d");
                Directory.CreateDirectory(s_PersistentPath);
                return s_PersistentPath;
            }
        }

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static NetworkReachability internetReachability
        {
            get { return WWW.HttpHost == null ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }

        static string FindDataPath()
        {
            for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
            {
                string p = Path.Combine(d.FullName, "src", "Assets");
                if (Directory.Exists(p)) return p.Replace('\\', '/');
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "Assets").Replace('\\', '/');
        }
    }

    public static class Screen
    {
        public static int width { get { return 1136; } }
        public static int height { get { return 640; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    /// <summary>Logs go to the console (stdout); set GAME_QUIET=1 to keep them quiet.</summary>
    public static class Debug
    {
        static readonly bool s_Quiet = Environment.GetEnvironmentVariable("GAME_QUIET") == "1";

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }

        static void Write(string kind, object message)
        {
            if (!s_Quiet) Console.WriteLine(kind + message);
        }
    }

    /// <summary>Kept in persistentDataPath/PlayerPrefs.json; written by Save and on quit.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = File.Exists(FilePath)
                        ? Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return s_Values;
            }
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            string v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetString(string key, string value) { Values[key] = value; }

        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            if (s_Values == null) return;
            File.WriteAllText(FilePath, Newtonsoft.Json.JsonConvert.SerializeObject(s_Values));
        }

        /// <summary>Forgets what is in memory, so that the next read comes from the file (a new start).</summary>
        internal static void Reload() { s_Values = null; }
    }

    public struct LayerMask
    {
        // Unity's built-in layers, then the ones the project names, in the order they are first asked for
        static readonly List<string> s_Layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static int NameToLayer(string layerName)
        {
            int i = s_Layers.IndexOf(layerName);
            if (i >= 0) return i;
            if (s_Layers.Count >= 32) return -1;
            s_Layers.Add(layerName);
            return s_Layers.Count - 1;
        }
    }

    /// <summary>No physics here: a ray hits nothing. Contacts are sent by callers as OnTriggerEnter/OnCollisionEnter.</summary>
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public sealed class RenderSettings : Object
    {
        public static Material skybox { get; set; }
    }
}
