// Stand-in for Unity's engine: Time, Input, Screen, Camera, Application, PlayerPrefs and Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, unscaledNow; // kept in double so that long runs stay exact
        internal static bool inFixedStep;
        static float delta;

        public static float time => (float)now;
        public static float unscaledTime => (float)unscaledNow;
        /// <summary>
        /// In Unity, realtimeSinceStartup is wall-clock time since startup; here it is the unscaled
        /// simulated time, so it moves with the frames and not with real time.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaledNow;
        public static float unscaledDeltaTime { get; private set; }
        // As Unity: inside FixedUpdate, deltaTime is the fixed step.
        public static float deltaTime => inFixedStep ? fixedDeltaTime : delta;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            delta = step * timeScale;
            now += delta;
            unscaledNow += step;
        }

        internal static void Reset()
        {
            now = unscaledNow = 0;
            delta = unscaledDeltaTime = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            inFixedStep = false;
        }
    }

    // Set by the host (mouse button 0 and keys), one frame at a time.
    public static class Input
    {
        internal static Vector3 pointer;
        internal static bool held, pressed, released;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition => pointer;
        /// <summary>
        /// Only button 0 is modelled here, so buttons 1 and 2 always read as up; Unity reports the
        /// right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && released;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        internal static void Reset()
        {
            pointer = Vector3.zero;
            held = pressed = released = false;
            keysDown.Clear(); keysUp.Clear();
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 720;
        public static int height { get; internal set; } = 1280;
        /// <summary>
        /// This stub gives a fixed 320, while Unity reports the actual density of the device's
        /// screen.
        /// </summary>
        public static float dpi => 320f;
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public RenderTexture targetTexture;

        bool Shown => !destroyed && enabledFlag && go.activeInHierarchy;

        // The enabled camera on an active object tagged "MainCamera".
        public static Camera main => World.components.Find(c => c is Camera cam && cam.Shown && cam.tag == "MainCamera") as Camera;

        public static Camera[] allCameras
        {
            get
            {
                var list = new List<Camera>();
                foreach (Component c in World.components) if (c is Camera cam && cam.Shown) list.Add(cam);
                return list.ToArray();
            }
        }

        // World units per screen pixel at a depth in front of the camera.
        float UnitsPerPixel(float depth) => orthographic
            ? 2f * orthographicSize / Screen.height
            : 2f * depth * (float)Math.Tan(fieldOfView * Math.PI / 360.0) / Screen.height;

        // The screen centre is the camera's x / y; z is the depth in front of the camera (rotation ignored).
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float u = UnitsPerPixel(p.z);
            return new Vector3(c.x + (p.x - Screen.width / 2f) * u, c.y + (p.y - Screen.height / 2f) * u, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float z = p.z - c.z, u = UnitsPerPixel(z);
            return new Vector3((p.x - c.x) / u + Screen.width / 2f, (p.y - c.y) / u + Screen.height / 2f, z);
        }
    }

    public static class Application
    {
        // PERSISTENT_DATA_PATH, else persistent/ under the working directory; read each time and made when missing.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Fixed values: this stub always reports an Android player outside the editor, while Unity
        /// reports the platform it is really running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;

        // From the UI culture's language; a machine without a culture reports English (as its java Locale, en_US).
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                if (c.Name.Length == 0) return SystemLanguage.English;
                if (c.TwoLetterISOLanguageName == "zh")
                    return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") || c.Name.EndsWith("MO")
                        ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                CultureInfo neutral = c.IsNeutralCulture ? c : c.Parent;
                return Enum.TryParse(neutral.EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;
            }
        }

        /// <summary>
        /// Here the address is only logged, while Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    // Kept in PlayerPrefs.json in persistentDataPath: read on first use, written by Save.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> cache;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (cache != null) return cache;
                cache = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return cache;
                using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath));
                foreach (JsonProperty entry in doc.RootElement.EnumerateObject())
                    foreach (JsonProperty typed in entry.Value.EnumerateObject())
                        cache[entry.Name] = typed.Name switch
                        {
                            "int" => typed.Value.GetInt32(),
                            _ => (object)typed.Value.GetString()
                        };
                return cache;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetString(string key, string value) => Prefs[key] = value ?? "";
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) => Prefs.Remove(key);

        public static void Save()
        {
            var file = new Dictionary<string, Dictionary<string, object>>();
            foreach (var pair in Prefs)
                file[pair.Key] = new Dictionary<string, object> { [pair.Value is int ? "int" : "string"] = pair.Value };
            File.WriteAllText(FilePath, JsonSerializer.Serialize(file));
        }

        // Unity writes the preferences when the application quits; Host.Reset is that quit.
        internal static void ClearCache() { if (cache != null) Save(); cache = null; }
    }

    // Printed to the console and kept in Host.Logs.
    public static class Debug
    {
        public static void Log(object message) => Write(message, Console.Out);
        public static void LogWarning(object message) => Write(message, Console.Error);
        public static void LogError(object message) => Write(message, Console.Error);

        static void Write(object message, TextWriter console)
        {
            string text = message?.ToString() ?? "Null";
            Host.Logs.Add(text);
            console.WriteLine(text);
        }
    }
}
