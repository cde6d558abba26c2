// Stand-in for the Unity engine: Time, Screen, Application, Debug, Resources and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// A plain settable field here, where Unity's Time.time is a read-only property that the
        /// engine advances each frame.
        /// </summary>
        public static float time;
        public static float deltaTime = 0.02f;
        public static int frameCount;
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Application
    {
        /// Set by Quit; the host reads it to end its frame loop.
        public static bool quitRequested;
        public static void Quit() { quitRequested = true; }
    }

    public static class Debug
    {
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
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

        public static Object Load(string path, Type type)
        {
            var key = type.FullName + ":" + path;
            if (s_Cache.TryGetValue(key, out var cached) && cached) return cached;
            Object asset = null;
            var file = FindFile(path);
            var name = Path.GetFileName(path);
            // When no file is found, a request for Object or GameObject still yields a new empty
            // GameObject named after the path, where Unity's Resources.Load returns null.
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
    }
}
