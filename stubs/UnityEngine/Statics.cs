// Stand-in for the Unity engine: Time, Screen, Application, Debug, Resources and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime = 0.02f;
        public static int frameCount;
        public static float timeScale = 1f;
        public static float unscaledTime { get { return time; } }
        public static float unscaledDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get { return deltaTime; } }
        public static float realtimeSinceStartup { get { return time; } }
        public static float timeSinceLevelLoad { get { return time; } }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, Android, IPhonePlayer, WindowsEditor, OSXEditor, LinuxEditor }

    public static class Application
    {
        /// Set by Quit; the host reads it to end its frame loop.
        public static bool quitRequested;
        public static void Quit() { quitRequested = true; }
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string dataPath { get { return Directory.GetCurrentDirectory(); } }
        public static string persistentDataPath { get { return Path.Combine(Path.GetTempPath(), "persistent"); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        public static int targetFrameRate { get; set; } = 30;
        public static bool runInBackground { get; set; }
        public static string version { get { return "1.0"; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this(new byte[0]) { }
        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        /// The folder that stands for the game's Resources folders (stand-in setting).
        public static string folder;
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        internal static void ClearCache() { s_Cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            var key = type.FullName + ":" + path;
            if (s_Cache.TryGetValue(key, out var cached) && cached) return cached;
            Object asset = null;
            var file = FindFile(path);
            var name = Path.GetFileName(path);
            if (file != null && (type == typeof(Object) || type == typeof(TextAsset)))
                asset = new TextAsset(File.ReadAllBytes(file));
            else if (type == typeof(Object) || type == typeof(GameObject))
                asset = new GameObject(name, false);
            else if (type != typeof(TextAsset) && typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type))
                asset = (Object)Activator.CreateInstance(type, true);
            if (asset == null) return null;
            asset.name = name;
            return s_Cache[key] = asset;
        }

        static string FindFile(string path)
        {
            if (folder == null) return null;
            var full = Path.Combine(folder, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            if (File.Exists(full)) return full;
            var found = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            return found.Length > 0 ? found[0] : null;
        }

        public static void UnloadUnusedAssets() { }
        public static void UnloadAsset(Object asset) { }
    }
}
