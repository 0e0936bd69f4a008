// Stand-in for the Unity engine: the host's side of the engine. The Player (and tests) configure the
// engine, register scenes, make prefabs and run frames through this class.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Game time runs this many times faster than the wall clock.</summary>
        public static float TimeScale = 1f;

        /// <summary>Application.persistentDataPath.</summary>
        public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "persistent");

        /// <summary>Application.platform; a desktop value unless set.</summary>
        public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;

        /// <summary>Set by Application.Quit; OnApplicationQuit is sent at the end of that frame.</summary>
        public static bool QuitRequested;

        /// <summary>When set, UnityEngine.Debug.Log writes to stdout.</summary>
        public static bool DebugLog;

        /// <summary>Turns the bytes given to AssetBundle.CreateFromMemory into a bundle (null: no bundle).</summary>
        public static Func<byte[], AssetBundle> AssetBundleLoader;

        /// <summary>Receives every AndroidJavaObject/Class call: (class name, member name, arguments).</summary>
        public static Func<string, string, object[], object> AndroidHandler;

        /// <summary>Called with every exception that the game's code throws inside the engine (also printed to stderr).</summary>
        public static Action<Exception> ExceptionHandler;

        /// <summary>Registers the builder that creates a scene's objects for Application.LoadLevel(name).</summary>
        public static void RegisterScene(string name, Action build) { World.s_Scenes[name] = build; }

        /// <summary>Runs build as an asset, not a scene object: what it creates gets no messages, is not found,
        /// and survives scene loads; Instantiate makes live copies of it.</summary>
        public static GameObject CreatePrefab(Func<GameObject> build) { return World.BuildPrefab(build); }

        /// <summary>One frame: Starts, FixedUpdates and physics, Update, Invoke timers, coroutines,
        /// LateUpdate, then deferred destroys, scene loads and OnApplicationQuit.</summary>
        public static void Frame() { World.Frame(); }

        /// <summary>Input.GetKeyDown(key) is true during the next frame.</summary>
        public static void PressKey(KeyCode key) { World.s_KeysPressed.Add(key); }

        /// <summary>Sends OnApplicationPause(paused) to every live behaviour.</summary>
        public static void Pause(bool paused) { World.SendToAll("OnApplicationPause", paused); }

        /// <summary>Live scene objects, in creation order.</summary>
        public static IEnumerable<GameObject> AllGameObjects
        {
            get { return World.s_Objects.FindAll(go => !go.m_Destroyed); }
        }

        /// <summary>Destroys every object and puts the engine and these settings back to their defaults.</summary>
        public static void Reset()
        {
            World.Reset();
            TimeScale = 1f;
            PersistentDataPath = Path.Combine(Path.GetTempPath(), "persistent");
            Platform = RuntimePlatform.LinuxPlayer;
            QuitRequested = false;
            DebugLog = false;
            AssetBundleLoader = null;
            AndroidHandler = null;
            ExceptionHandler = null;
        }

        internal static void Report(Exception e)
        {
            Console.Error.WriteLine(e);
            if (ExceptionHandler != null) ExceptionHandler(e);
        }
    }
}
