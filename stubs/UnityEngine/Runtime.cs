// Stand-in for the Unity engine: Time, Input, Screen, Random, Debug, Application and Resources,
// fed by the host (EngineHost) instead of a device.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
    }

    public enum KeyCode { Space, UpArrow, DownArrow, RightArrow, LeftArrow }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly bool[] buttonHeld = new bool[3], buttonDown = new bool[3], buttonUp = new bool[3];

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return buttonDown[button]; }
        public static bool GetMouseButtonUp(int button) { return buttonUp[button]; }

        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            for (int i = 0; i < 3; i++) { buttonDown[i] = false; buttonUp[i] = false; }
        }

        internal static void Clear()
        {
            held.Clear(); EndFrame();
            for (int i = 0; i < 3; i++) buttonHeld[i] = false;
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 here, whereas Unity reports the size of the actual window or
        /// display.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int Range(int minInclusive, int maxExclusive)
        {
            return minInclusive >= maxExclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
        }
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);
        }
        public static float value { get { return (float)rng.NextDouble(); } }
    }

    public static class Debug
    {
        /// <summary>
        /// Both calls discard their message, whereas Unity writes it to the console and the log.
        /// </summary>
        public static void Log(object message) { }
        public static void LogError(object message) { }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get { return EngineHost.PersistentDataPath ?? Path.Combine(Path.GetTempPath(), "unity-persistent-data"); }
        }
    }

    /// <summary>Loads assets from the Resources folders that are copied beside the program.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            // Only Texture2D can be loaded here, and any other type gives null, whereas Unity
            // loads any asset type.
            if (typeof(T) != typeof(Texture2D)) return null;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (!File.Exists(file)) return null;
            byte[] png = File.ReadAllBytes(file);
            int width = (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19];
            int height = (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23];
            Texture2D texture = new Texture2D(width, height);
            texture.name = Path.GetFileName(path);
            return texture as T;
        }
    }
}
