// Stand-in for the Unity engine: Application, Screen, SystemInfo, Input, Debug and their enums.
using System;

namespace UnityEngine
{
    public sealed class Application
    {
        internal static string s_LoadedLevelName = "";

        public static RuntimePlatform platform { get { return EngineHost.Platform; } }

        public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }

        public static string loadedLevelName { get { return s_LoadedLevelName; } }

        public static int targetFrameRate { get; set; } = -1;

        // Scene loads happen at the end of the frame.
        public static void LoadLevel(string name) { World.QueueLoad(name, false); }

        public static void LoadLevelAdditive(string name) { World.QueueLoad(name, true); }

        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        // OnApplicationQuit is sent at the end of the frame; the host reads EngineHost.QuitRequested.
        public static void Quit() { EngineHost.QuitRequested = true; }
    }

    public sealed class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public sealed class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
        }
    }

    public sealed class Input
    {
        public static bool GetKeyDown(KeyCode key) { return World.s_KeysDown.Contains(key); }
    }

    public enum KeyCode
    {
        Escape = 27,
        Menu = 319,
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
    }

    // Log goes to stdout only when EngineHost.DebugLog is set; errors always go to stderr.
    public sealed class Debug
    {
        public static void Log(object message)
        {
            if (EngineHost.DebugLog) Console.WriteLine(message);
        }

        public static void LogError(object message) { Console.Error.WriteLine(message); }

        public static void LogError(object message, Object context) { Console.Error.WriteLine(message); }
    }
}
