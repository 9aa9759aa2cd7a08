// Stand-in for Unity's runtime statics (UnityEngine): Time (driven by PlayerLoop), Debug (to the console),
// PlayerPrefs (in memory), Application, Screen, SystemInfo, SleepTimeout, QualitySettings, Profiler and the
// RuntimePlatform / NetworkReachability enums. Values the host or tests must choose have public setters.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get; private set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
            // realtimeSinceStartup grows by the unscaled step passed to RunFrame, not by
            // wall-clock time as in Unity: 30 frames at the default 1/30 s add 1 s however long
            // they really took.
            realtimeSinceStartup += dt;
            frameCount++;
        }

        internal static void ResetClock()
        {
            deltaTime = time = realtimeSinceStartup = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Debug
    {
        /// <summary>Silences Log and LogWarning (driver use: host and tests). Errors are always written.</summary>
        public static bool Quiet { get; set; }

        public static void Log(object message) { if (!Quiet) Console.Out.WriteLine(message); }
        public static void LogWarning(object message) { if (!Quiet) Console.Out.WriteLine("[warn] " + message); }
        public static void LogError(object message) => Console.Out.WriteLine("[error] " + message);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) { lock (values) return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { lock (values) values[key] = value; }
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) { lock (values) return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { lock (values) values[key] = value ?? ""; }
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) { lock (values) return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static void SetFloat(string key, float value) { lock (values) values[key] = value; }
        public static bool HasKey(string key) { lock (values) return values.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (values) values.Remove(key); }
        public static void DeleteAll() { lock (values) values.Clear(); }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        OSXWebPlayer = 3,
        OSXDashboardPlayer = 4,
        WindowsWebPlayer = 5,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        static readonly string root = Path.Combine(Path.GetTempPath(), "UnityStandIn", Environment.ProcessId.ToString());
        static string data = Path.Combine(root, "Data");
        static string persistent = Path.Combine(root, "Persistent");
        static string streaming = Path.Combine(root, "Data", "StreamingAssets");
        static string cache = Path.Combine(root, "Cache");

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsEditor;
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        // The folders exist once asked for, as on a device.
        public static string dataPath { get => Made(data); set => data = value; }
        public static string persistentDataPath { get => Made(persistent); set => persistent = value; }
        public static string streamingAssetsPath { get => Made(streaming); set => streaming = value; }
        public static string temporaryCachePath { get => Made(cache); set => cache = value; }

        static string Made(string path)
        {
            try { Directory.CreateDirectory(path); } catch (Exception) { }
            return path;
        }

        /// <summary>Set by Quit(); the driver stops running frames when it is true (PlayerLoop.Reset clears it).</summary>
        public static bool quitRequested { get; set; }

        public static void Quit() => quitRequested = true;
    }

    public static class Screen
    {
        public static int width { get; set; } = 960;
        public static int height { get; set; } = 640;
        public static float dpi { get; set; } = 160f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This is a fixed string, the same on every run. Unity returns an identifier of the actual
        /// device.
        /// </summary>
        public static string deviceUniqueIdentifier { get; set; } = "standin-device-0001";
        public static string deviceModel { get; set; } = "Stand-in PC";
        public static string operatingSystem { get; set; } = "Linux (.NET stand-in)";
        public static int systemMemorySize { get; set; } = 4096;
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index) => level = index;
    }

    public static class Profiler
    {
        // No native memory in the stand-in.
        public static int GetRuntimeMemorySize(Object o) => 0;
    }
}
