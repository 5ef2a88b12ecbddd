// Stand-in for the Unity engine's runtime services: Time, Screen, Input (fed by Host; mouse and
// keys, no touch), Application, PlayerPrefs (kept in a file), Debug (prints to standard error),
// Resources (text files beside the program), SystemInfo, RemoteSettings (read from a local file)
// and WWW (a real download).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0;
            frameCount = 0;
            timeScale = 1;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values in this stub, unlike Unity, where width, height and dpi report the actual
        /// screen.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
        public static float dpi = 320;
    }

    public enum KeyCode { Escape, LeftAlt }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
        public int fingerId;
        public int tapCount;
        public float deltaTime;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool held;
        static bool wasHeld;

        public static Vector3 mousePosition { get; internal set; }
        public static bool touchSupported { get { return false; } }
        /// <summary>
        /// Always 0 in this stub, unlike Unity, which reports the touches currently on the screen.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException(nameof(index)); }
        /// <summary>
        /// Only button 0 is tracked in this stub, so any other button gives false, unlike Unity,
        /// which also reports the other mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
        /// <summary>A key is pressed for one frame.</summary>
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// EndFrame clears keys each frame, so this is true only on the frame of the press, like
        /// GetKeyDown, unlike Unity, where GetKey stays true while the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }

        internal static void EndFrame()
        {
            wasHeld = held;
            keys.Clear();
        }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer in this stub, unlike Unity, which returns the platform the game runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate = 60;
        /// <summary>
        /// Writes the URL to standard output instead of opening it, as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[browser] opens " + url); }
        public static void Quit() { Host.QuitRequested = true; }
    }

    /// <summary>Strings kept in a JSON file; a second start reads what the first saved.</summary>
    public static class PlayerPrefs
    {
        /// <summary>The file; the host or a test may point it elsewhere.</summary>
        public static string FilePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Dictionary<string, string> values;
        static string loadedFrom;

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

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetString(string key, string value) { Values[key] = value; }
        public static void DeleteAll() { Values.Clear(); }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Log("Warning: " + message); }
        public static void LogError(object message) { Log("Error: " + message); }
        public static void LogException(Exception e) { Log("Exception: " + e); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    /// <summary>Text files under Resources/ beside the program, by path without extension.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var file = new FileInfo(Path.Combine(AppContext.BaseDirectory, "Resources", path));
            string found = file.Directory.Exists
                ? file.Directory.GetFiles(file.Name + ".*").Select(f => f.FullName).FirstOrDefault() : null;
            if (found == null) return null;
            // Always builds a TextAsset, so asking for any other type gives null, unlike Unity,
            // which loads assets of any type.
            return new TextAsset { name = path, text = File.ReadAllText(found) } as T;
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Console host"; } }
    }

    /// <summary>
    /// Raises Updated once after start, with the values of the local JSON file named by the
    /// environment setting REMOTE_SETTINGS; without one every key gives its fallback.
    /// </summary>
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();
        public static event UpdatedEventHandler Updated;
        static JsonElement values;

        internal static void Raise()
        {
            string file = Environment.GetEnvironmentVariable("REMOTE_SETTINGS");
            values = string.IsNullOrEmpty(file) ? default(JsonElement) : JsonDocument.Parse(File.ReadAllText(file)).RootElement;
            if (Updated != null) Updated();
        }

        internal static void Clear() { Updated = null; }

        static bool Has(string key, out JsonElement v)
        {
            v = default(JsonElement);
            return values.ValueKind == JsonValueKind.Object && values.TryGetProperty(key, out v);
        }

        public static string GetString(string key, string defaultValue) { return Has(key, out JsonElement v) ? v.GetString() : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { return Has(key, out JsonElement v) ? v.GetSingle() : defaultValue; }
        public static int GetInt(string key, int defaultValue) { return Has(key, out JsonElement v) ? v.GetInt32() : defaultValue; }
        public static bool GetBool(string key, bool defaultValue) { return Has(key, out JsonElement v) ? v.GetBoolean() : defaultValue; }
    }

    /// <summary>
    /// Downloads its URL for real, waiting for it (10 s at most) so that frames running faster
    /// than real time see it done; texture is a Texture2D when bytes came, error the failure's
    /// message. Dispose has nothing native to release.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<byte[]> download;

        public WWW(string url)
        {
            download = client.GetByteArrayAsync(url);
            ((IAsyncResult)download).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(10));
        }

        public bool isDone { get { return download.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return download.IsFaulted ? download.Exception.InnerException.Message : null; } }
        public void Dispose() { }

        public Texture2D texture
        {
            get
            {
                if (!download.IsCompletedSuccessfully || download.Result.Length == 0) return null;
                return new Texture2D { name = "downloaded", bytes = download.Result };
            }
        }
    }
}
