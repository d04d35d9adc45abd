// Stand-in for UnityEngine (Unity engine), headless: Time, Debug, Application, Screen, Input, PlayerPrefs, JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_Real;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// Advances only by the dt of each StandIn.Step, unlike Unity, where it follows wall-clock
        /// time.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_Real; } }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Debug
    {
        public static void Log(object message) { Print(message?.ToString() ?? "Null"); }
        public static void LogWarning(object message) { Print("Warning: " + (message?.ToString() ?? "Null")); }
        public static void LogError(object message) { Print("Error: " + (message?.ToString() ?? "Null")); }
        public static void LogException(Exception exception) { Print("Exception: " + exception); }
        static void Print(string line)
        {
            StandIn.Logs.Add(line);
            Console.WriteLine(line);
        }
    }

    public enum RuntimePlatform { Android = 11, LinuxPlayer = 13 }

    public enum SystemLanguage { English = 10, ChineseSimplified = 40 }

    public static class Application
    {
        static string s_PersistentDataPath;
        /// <summary>
        /// Fixed values in this stub; Unity reports the running device's platform and language.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        // 宿主/测试可改；改后 PlayerPrefs 从新目录重新读取
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null) s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "StandIn", "persistentData");
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            set { s_PersistentDataPath = value; PlayerPrefs.s_Data = null; }
        }
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3, LandscapeRight = 4 }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 640 by 1136 and 160 dpi, unlike Unity, which reports the actual display.
        /// </summary>
        public static int width { get { return 640; } }
        public static int height { get { return 1136; } }
        public static float dpi { get { return 160; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    // 由 StandIn.SetMouse 设置，下一帧开始时生效
    public static class Input
    {
        internal static Vector2 s_NextPosition;
        internal static bool s_NextDown, s_Down, s_WasDown;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 is tracked here; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonUp(int button) { return button == 0 && !s_Down && s_WasDown; }
        internal static void Frame() { s_WasDown = s_Down; s_Down = s_NextDown; mousePosition = s_NextPosition; }
    }

    // 内存字典，每次改动写到 persistentDataPath/PlayerPrefs.json
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> s_Data;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, int> D
        {
            get
            {
                if (s_Data == null) s_Data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
                return s_Data;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return D.TryGetValue(key, out var v) ? v : defaultValue; }
        /// <summary>
        /// Writes the file on every SetInt, whereas Unity defers disk writes until Save or
        /// application quit.
        /// </summary>
        public static void SetInt(string key, int value) { D[key] = value; Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(D)); }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), s_Options); }
        // 同 Unity: 空的 json 给 null
        public static T FromJson<T>(string json) { return string.IsNullOrEmpty(json) ? default(T) : JsonSerializer.Deserialize<T>(json, s_Options); }
        public static object FromJson(string json, Type type) { return JsonSerializer.Deserialize(json, type, s_Options); }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Ignores camera, pivot, rotation and scale and always returns true, unlike Unity.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }

    // 只在 Android 上用到；这里不是 Android，调用都返回默认值
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public T GetStatic<T>(string fieldName) { return default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
