// Stand-in for the Unity engine: the player loop behind EngineHost (objects, Awake/Start, updates,
// coroutines, Invoke timers, deferred destroys and scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
    /// <summary>
    /// Drives each frame in Unity's order: pending Start calls, fixed steps paid out of the capped
    /// delta time, Update, Invoke timers, coroutine steps and LateUpdate, then queued destroys and
    /// scene loads, and OnApplicationQuit once. Awake runs as soon as a behaviour sits on an
    /// active, non-asset object. While a scene or prefab is being built, Awake is held until the
    /// outermost build ends. Start waits for the first frame in which the behaviour is enabled and
    /// active. Destroy only queues the object, and teardown, which sends OnDestroy before marking
    /// the whole tree destroyed, happens after LateUpdate. BuildPrefab takes whatever its builder
    /// created off the object list and marks it as an asset, so those objects never awake or
    /// update.
    /// </summary>
    internal static class World
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly List<MonoBehaviour> s_PendingAwake = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly HashSet<Object> s_Dying = new HashSet<Object>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<string, bool>> s_Loads = new List<KeyValuePair<string, bool>>();
        internal static HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> s_KeysPressed = new HashSet<KeyCode>();
        internal static int s_FrameCount;
        static int s_Loading;   // while a scene or prefab is built, Awake waits for the build to end
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static double s_LastWall;
        static float s_FixedAccum;
        static bool s_QuitSent;
        const double MaxDeltaTime = 1.0 / 3.0;

        sealed class InvokeEntry
        {
            internal MonoBehaviour m_Owner;
            internal string m_Name;
            internal float m_Due;
            internal float m_Repeat;
        }

        internal static void Register(GameObject go) { s_Objects.Add(go); }

        internal static IEnumerable<Component> LiveComponents()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (!c.m_Destroyed) yield return c;
            }
        }

        // ---- Awake / Start ----

        internal static void TryAwake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb == null || mb.m_Awoken || mb.m_Destroyed) return;
            GameObject go = mb.m_GameObject;
            if (go.m_IsAsset || !go.activeInHierarchy) return;
            if (s_Loading > 0)
            {
                if (!s_PendingAwake.Contains(mb)) s_PendingAwake.Add(mb);
                return;
            }
            mb.m_Awoken = true;
            s_PendingStart.Add(mb);
            // Unity calls OnEnable on an enabled behaviour right after Awake, but nothing here
            // ever sends OnEnable or OnDisable.
            Messages.Call(mb, "Awake", null);
        }

        internal static void OnActivated(GameObject go)
        {
            if (go.m_Destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray()) TryAwake(c);
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) OnActivated(child.m_GameObject);
        }

        // Coroutines stop when their object becomes inactive.
        internal static void OnDeactivated()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (!co.m_Owner.m_GameObject.activeInHierarchy) Finish(co);
        }

        static void BeginBuild() { s_Loading++; }

        static void EndBuild()
        {
            if (--s_Loading > 0) return;
            MonoBehaviour[] pending = s_PendingAwake.ToArray();
            s_PendingAwake.Clear();
            foreach (MonoBehaviour mb in pending) TryAwake(mb);
        }

        internal static GameObject BuildPrefab(Func<GameObject> build)
        {
            BeginBuild();
            int start = s_Objects.Count;
            try
            {
                return build();
            }
            finally
            {
                for (int i = start; i < s_Objects.Count; i++) s_Objects[i].m_IsAsset = true;
                s_Objects.RemoveRange(start, s_Objects.Count - start);
                EndBuild();
            }
        }

        static void RunStarts()
        {
            for (int i = 0; i < s_PendingStart.Count; i++)
            {
                MonoBehaviour mb = s_PendingStart[i];
                if (mb.m_Destroyed) { s_PendingStart.RemoveAt(i--); continue; }
                if (!mb.m_Enabled || !mb.m_GameObject.activeInHierarchy) continue;
                s_PendingStart.RemoveAt(i--);
                mb.m_Started = true;
                Messages.Call(mb, "Start", null);
            }
        }

        // ---- frame ----

        internal static void Frame()
        {
            s_FrameCount++;
            double now = s_Clock.Elapsed.TotalSeconds;
            double raw = (now - s_LastWall) * EngineHost.TimeScale;
            s_LastWall = now;
            Time.s_Realtime += (float)raw;
            Time.s_DeltaTime = (float)Math.Min(raw, MaxDeltaTime);
            Time.s_Time += Time.s_DeltaTime;
            s_KeysDown = s_KeysPressed;
            s_KeysPressed = new HashSet<KeyCode>();

            RunStarts();
            s_FixedAccum += Time.s_DeltaTime;
            while (s_FixedAccum >= Time.s_FixedDeltaTime)
            {
                float step = Time.s_FixedDeltaTime;
                s_FixedAccum -= step;
                Time.s_InFixedStep = true;
                try
                {
                    Broadcast("FixedUpdate");
                    foreach (Component c in LiveComponents())
                        if (c is Rigidbody2D) ((Rigidbody2D)c).Step(step);
                }
                finally { Time.s_InFixedStep = false; }
            }
            RunStarts();
            Broadcast("Update");
            RunInvokes();
            RunCoroutines();
            Broadcast("LateUpdate");

            while (s_DestroyQueue.Count > 0)
            {
                Object[] queue = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (Object o in queue) DestroyNow(o);
            }
            while (s_Loads.Count > 0)
            {
                KeyValuePair<string, bool> load = s_Loads[0];
                s_Loads.RemoveAt(0);
                LoadNow(load.Key, load.Value);
            }
            if (EngineHost.QuitRequested && !s_QuitSent)
            {
                s_QuitSent = true;
                SendToAll("OnApplicationQuit", null);
            }
        }

        // Update, LateUpdate and FixedUpdate reach started, enabled behaviours on active objects.
        static void Broadcast(string message)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb == null || !mb.m_Started || !mb.m_Enabled || mb.m_Destroyed) continue;
                    if (Messages.Find(mb.GetType(), message, null) == null || !go.activeInHierarchy) continue;
                    Messages.Call(mb, message, null);
                }
            }
        }

        internal static void SendToAll(string message, object arg)
        {
            foreach (Component c in LiveComponents())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null && mb.m_Awoken) Messages.Call(mb, message, arg);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            s_Coroutines.Remove(co);
        }

        // Runs the coroutine to its next yield; a yielded IEnumerator runs nested.
        static void Step(Coroutine co)
        {
            co.m_StepFrame = s_FrameCount;
            try
            {
                while (true)
                {
                    IEnumerator top = co.m_Stack.Peek();
                    if (!top.MoveNext())
                    {
                        co.m_Stack.Pop();
                        if (co.m_Stack.Count == 0) { Finish(co); return; }
                        continue;
                    }
                    if (top.Current is IEnumerator) { co.m_Stack.Push((IEnumerator)top.Current); continue; }
                    co.m_Wait = top.Current;
                    return;
                }
            }
            catch (Exception e)
            {
                EngineHost.Report(e);
                Finish(co);
            }
        }

        // WWW and async operations resume once done; anything else after one frame.
        static bool Ready(object wait)
        {
            if (wait is WWW) return ((WWW)wait).isDone;
            if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
            if (wait is Coroutine) return ((Coroutine)wait).m_Done;
            // In Unity, yield instructions such as WaitForSeconds hold a coroutine for their time.
            // Here any such value, like null, resumes on the next frame.
            return true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy) { Finish(co); continue; }
                if (co.m_StepFrame != s_FrameCount && Ready(co.m_Wait)) Step(co);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat)
        {
            InvokeEntry e = new InvokeEntry();
            e.m_Owner = owner;
            e.m_Name = name;
            e.m_Due = Time.time + time;
            e.m_Repeat = repeat;
            s_Invokes.Add(e);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            s_Invokes.RemoveAll(e => (object)e.m_Owner == owner && (name == null || e.m_Name == name));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e)) continue;
                if (e.m_Owner.m_Destroyed) { s_Invokes.Remove(e); continue; }
                if (e.m_Due > Time.time) continue;
                if (e.m_Repeat > 0f) e.m_Due += e.m_Repeat;
                else s_Invokes.Remove(e);
                if (!Messages.Call(e.m_Owner, e.m_Name, null))
                    Debug.LogError("Trying to Invoke method: " + e.m_Owner.GetType().Name + "." + e.m_Name + " couldn't be called.");
            }
        }

        // ---- destroy ----

        internal static void DestroyLater(Object obj)
        {
            if (obj == null || s_DestroyQueue.Contains(obj)) return;
            s_DestroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject) DestroyGameObject((GameObject)obj);
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component)
            {
                Component c = (Component)obj;
                if (!s_Dying.Add(c)) return;
                if (c is MonoBehaviour && ((MonoBehaviour)c).m_Awoken) Messages.Call(c, "OnDestroy", null);
                c.m_Destroyed = true;
                c.m_GameObject.m_Components.Remove(c);
                s_Dying.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        // Destroys the object with its children; OnDestroy reaches every awoken behaviour first.
        static void DestroyGameObject(GameObject go)
        {
            if (!s_Dying.Add(go)) return;
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go, tree);
            foreach (GameObject g in tree)
                foreach (Component c in g.m_Components.ToArray())
                    if (c is MonoBehaviour && ((MonoBehaviour)c).m_Awoken && !c.m_Destroyed) Messages.Call(c, "OnDestroy", null);
            go.m_Transform.SetParentRaw(null);
            foreach (GameObject g in tree)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components) c.m_Destroyed = true;
                s_Objects.Remove(g);
            }
            s_Dying.Remove(go);
        }

        static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.m_Transform.m_Children) CollectTree(child.m_GameObject, tree);
        }

        // ---- scenes ----

        internal static void QueueLoad(string name, bool additive)
        {
            s_Loads.Add(new KeyValuePair<string, bool>(name, additive));
        }

        // A full load destroys every root not kept by DontDestroyOnLoad, then builds the scene;
        // the new objects are awoken together once the builder returns.
        static void LoadNow(string name, bool additive)
        {
            Action build;
            if (!s_Scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            if (!additive)
            {
                foreach (GameObject go in s_Objects.ToArray())
                    if (!go.m_Destroyed && (object)go.m_Transform.m_Parent == null && !go.m_DontDestroy) DestroyGameObject(go);
                Application.s_LoadedLevelName = name;
            }
            BeginBuild();
            try { build(); }
            catch (Exception e) { EngineHost.Report(e); }
            finally { EndBuild(); }
        }

        internal static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && (object)go.m_Transform.m_Parent == null) DestroyGameObject(go);
            s_Objects.Clear();
            s_Scenes.Clear();
            s_PendingAwake.Clear();
            s_PendingStart.Clear();
            s_DestroyQueue.Clear();
            s_Dying.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Loads.Clear();
            s_KeysDown = new HashSet<KeyCode>();
            s_KeysPressed = new HashSet<KeyCode>();
            s_FrameCount = 0;
            s_Loading = 0;
            s_Clock.Restart();
            s_LastWall = 0;
            s_FixedAccum = 0f;
            s_QuitSent = false;
            Time.s_Time = 0f;
            Time.s_DeltaTime = 0f;
            Time.s_Realtime = 0f;
            Time.s_FixedDeltaTime = 0.02f;
            Application.s_LoadedLevelName = "";
            Application.targetFrameRate = -1;
            Screen.sleepTimeout = 0;
        }
    }
}
