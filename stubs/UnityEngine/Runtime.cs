// Stand-in for the Unity engine: time, input, screen, camera, application, logging, saved preferences,
// resources and scene management.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The stand-in's fixed frame length in seconds.</summary>
        public const float frameTime = 0.02f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get { return Engine.frameCount; } }
        internal static void advance()
        {
            // Every clock advances by the fixed 0.02 s per frame, with deltaTime and time scaled
            // by timeScale; Unity measures the real length of each frame.
            deltaTime = frameTime * timeScale;
            unscaledDeltaTime = frameTime;
            time += deltaTime;
            unscaledTime += frameTime;
            realtimeSinceStartup += frameTime;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static bool held, heldNext, down, up;
        static Vector3 position, positionNext;
        public static Vector3 mousePosition { get { return position; } }
        /// <summary>
        /// Only button 0 is ever reported here, so any other button always reads false, unlike
        /// Unity.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        /// <summary>
        /// No touches are ever reported here: touchCount is 0 and GetTouch always throws, while
        /// Unity reports the fingers on a touch screen.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Touch GetTouch(int index) { throw new IndexOutOfRangeException(); }
        /// <summary>The host's finger: position in screen pixels and whether it is down, taken at the next frame.</summary>
        public static void SetPointer(Vector2 screenPosition, bool pressed) { positionNext = screenPosition; heldNext = pressed; }
        internal static void beginFrame()
        {
            down = heldNext && !held;
            up = !heldNext && held;
            held = heldNext;
            position = positionNext;
        }
        internal static void endFrame() { down = up = false; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static float dpi { get; set; } = 420;
        /// <summary>
        /// The fullscreen argument is ignored here, unlike Unity, which also sets the fullscreen
        /// mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 9.6f;
        /// <summary>
        /// Any camera found is returned here, while Unity's Camera.main gives the first enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
        float unitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }
        /// <summary>
        /// The camera is always treated as orthographic and unrotated here, whatever orthographic
        /// says; Unity uses the camera's full projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / unitsPerPixel + Screen.width / 2f, (p.y - c.y) / unitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    public enum RuntimePlatform { WindowsEditor, OSXEditor, Android, IPhonePlayer, LinuxPlayer }

    public static class Application
    {
        /// <summary>
        /// platform, isEditor, identifier and version are fixed here; Unity reports the real
        /// platform and build settings.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string identifier { get { return "com.example.game"; } }
        public static string version { get { return "1.0"; } }
        /// <summary>Saved data lives here: the folder that GAME_DATA_DIR names, else one in the user's data folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static bool quitRequested { get; private set; }
        /// <summary>
        /// Quit does not end the process here; it only sets quitRequested, while Unity closes the
        /// player.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("[app] quit");
            Engine.SendToAll("OnApplicationQuit");
            PlayerPrefs.Save();
            quitRequested = true;
        }
        /// <summary>
        /// The URL is only logged here, not opened as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[url] " + url); }
    }

    public static class Debug
    {
        /// <summary>Every line the game logs goes to standard output through this writer.</summary>
        public static TextWriter output = Console.Out;
        public static void Log(object message) { output.WriteLine(message); }
        public static void LogWarning(object message) { output.WriteLine("Warning: " + message); }
        public static void LogError(object message) { output.WriteLine("Error: " + message); }
        public static void LogException(Exception ex) { output.WriteLine("Exception: " + ex); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string file { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
        static Dictionary<string, object> store
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(file)) return values;
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    string key = unescape(parts[1]), text = unescape(parts[2]);
                    if (parts[0] == "i") values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                    else if (parts[0] == "f") values[key] = float.Parse(text, CultureInfo.InvariantCulture);
                    else values[key] = text;
                }
                return values;
            }
        }
        static string escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
        static string unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length) { char n = s[++i]; b.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n); }
                else b.Append(s[i]);
            }
            return b.ToString();
        }
        static T get<T>(string key, T defaultValue) { return store.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return get(key, defaultValue); }
        public static void SetInt(string key, int value) { store[key] = value; }
        public static void SetFloat(string key, float value) { store[key] = value; }
        public static void SetString(string key, string value) { store[key] = value; }
        public static bool HasKey(string key) { return store.ContainsKey(key); }
        public static void DeleteKey(string key) { store.Remove(key); }
        public static void DeleteAll() { store.Clear(); }
        public static void Save()
        {
            IEnumerable<string> lines = store.Select(p =>
                (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + escape(p.Key) + "\t" +
                escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            File.WriteAllLines(file, lines);
        }
    }

    public static class Resources
    {
        static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();
        /// <summary>The host's call: makes an asset loadable under a path, as a Resources folder would.</summary>
        public static void Register(string path, Object asset) { assets.Add(new KeyValuePair<string, Object>(path, asset)); }
        static Object convert(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }
        public static Object Load(string path, Type type)
        {
            return assets.Where(a => a.Key == path).Select(a => convert(a.Value, type)).FirstOrDefault(a => a != null);
        }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path, Type type)
        {
            string prefix = path.TrimEnd('/') + "/";
            return assets.Where(a => a.Key.StartsWith(prefix)).Select(a => convert(a.Value, type)).Where(a => a != null).ToArray();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public struct Scene
    {
        readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        public string name { get { return data != null ? data.name : null; } }
        public bool isLoaded { get { return data != null && data.loaded; } }
        public GameObject[] GetRootGameObjects() { return data == null ? new GameObject[0] : data.roots.Select(t => t.gameObject).ToArray(); }
    }
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// mode is ignored here, unlike Unity, where Additive keeps the scenes already open.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.loadScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene(Engine.activeSceneData); }
    }
}
