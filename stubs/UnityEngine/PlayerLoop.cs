// Stand-in for Unity's player loop: drives Awake/OnEnable/Start/FixedUpdate/Update/LateUpdate/OnDisable/OnDestroy, coroutines, delayed calls, destruction and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        // Length of one frame in seconds (unscaled).
        public static float FrameStep = 1f / 30f;

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static int s_FixedStep;
        // While > 0, new components wait for Awake/OnEnable (a scene is being built).
        internal static int s_Suspended;
        // While > 0, a scene builder runs: the objects it makes belong to the scene being loaded.
        internal static int s_SceneBuild;
        static int s_AssetDepth;

        class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Repeat;
        }

        internal static bool BuildingAssets { get { return s_AssetDepth > 0; } }

        // Runs one frame.
        public static void Step()
        {
            Time.s_FrameCount++;
            // Real time moves by a fixed FrameStep each frame, not by the clock as in Unity.
            Time.s_Realtime += FrameStep;
            Time.s_DeltaTime = Math.Min(FrameStep, Time.maximumDeltaTime) * Time.timeScale;
            Time.s_Time += Time.s_DeltaTime;

            RunStarts();
            if (Time.timeScale > 0f)
            {
                while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time)
                {
                    Time.s_FixedTime += Time.fixedDeltaTime;
                    Time.s_InFixedUpdate = true;
                    try
                    {
                        // Unlike Unity, no physics simulation or collision and trigger messages
                        // run between fixed updates; only the FixedUpdate messages are sent.
                        CallAll("FixedUpdate");
                        s_FixedStep++;
                        ResumeCoroutines(c => c.m_Wait is WaitForFixedUpdate && c.m_WaitStamp < s_FixedStep);
                    }
                    finally
                    {
                        Time.s_InFixedUpdate = false;
                    }
                }
            }
            CallAll("Update");
            RunInvokes();
            ResumeCoroutines(ReadyAfterUpdate);
            CallAll("LateUpdate");
            // Nothing is rendered, so end-of-frame waits resume right after LateUpdate, where
            // Unity resumes them after the frame is rendered.
            ResumeCoroutines(c => c.m_Wait is WaitForEndOfFrame);
            RunDestroys();
            SceneTable.RunPendingLoads();
        }

        // Runs the given number of frames.
        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        // Forgets every object, coroutine, delayed call and loaded prefab, and restarts the clock (the scene table and prefab table stay).
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (go.transform.m_Parent == null) DestroyNow(go);
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            SceneTable.Clear();
            Resources.Clear();
            Time.s_FrameCount = 0;
            Time.s_Realtime = Time.s_Time = Time.s_FixedTime = Time.s_LevelLoadTime = Time.s_DeltaTime = 0f;
            Time.timeScale = 1f;
            Input.Touches.Clear();
            Input.KeysDown.Clear();
            Application.QuitRequested = false;
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed) yield return go;
        }

        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (!b.m_Destroyed) yield return b;
        }

        internal static void Register(GameObject go)
        {
            if (!go.m_IsAsset) s_Objects.Add(go);
            if (s_SceneBuild > 0 && !go.m_IsAsset) SceneTable.s_Building.Add(go);
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour b && !c.m_GameObject.m_IsAsset) s_Behaviours.Add(b);
        }

        // Builds prefab objects that stay out of the scene.
        internal static GameObject BuildAsset(Func<GameObject> factory)
        {
            s_AssetDepth++;
            try
            {
                return factory();
            }
            finally
            {
                s_AssetDepth--;
            }
        }

        // --- activation ---

        internal static void SyncTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray()) Sync(c);
            foreach (Transform child in go.transform.m_Children.ToArray()) SyncTree(child.m_GameObject);
        }

        internal static void Sync(Component c)
        {
            if (s_Suspended > 0 || c.m_Destroyed || c.m_GameObject.m_IsAsset) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !mb.m_Awoken && c.m_GameObject.activeInHierarchy)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            Behaviour b = c as Behaviour;
            if (b != null && !c.m_Destroyed)
            {
                bool active = c.m_GameObject.activeInHierarchy;
                bool live = active && b.m_Enabled && (mb == null || mb.m_Awoken);
                if (live && !b.m_Live)
                {
                    b.m_Live = true;
                    if (mb != null) Call(mb, "OnEnable");
                }
                else if (!live && b.m_Live)
                {
                    b.m_Live = false;
                    if (mb != null) Call(mb, "OnDisable");
                }
                if (mb != null && !active) StopCoroutines(mb, null);
            }
        }

        // --- messages ---

        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = (type, name);
            MethodInfo m;
            if (s_Methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) break;
            }
            s_Methods[key] = m;
            return m;
        }

        internal static object Call(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, b);
            }
            catch (Exception e)
            {
                Debug.LogException(e, b);
            }
            return null;
        }

        // Unity calls OnApplicationPause / OnApplicationQuit and the like on every live script.
        public static void SendToAll(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.m_Live) Call(b, message);
        }

        // The same with one argument, e.g. OnApplicationPause(true) when the app goes to the background and (false) when it comes back.
        public static void SendToAll(string message, object argument)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.m_Live) continue;
                for (Type t = b.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { argument.GetType() }, null);
                    if (m == null) continue;
                    try
                    {
                        m.Invoke(b, new[] { argument });
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException ?? e, b);
                    }
                    break;
                }
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.m_Started || !b.m_Live || b.m_Destroyed) continue;
                b.m_Started = true;
                IEnumerator e = Call(b, "Start") as IEnumerator;
                if (e != null) StartCoroutine(b, e, null);
            }
        }

        static void CallAll(string name)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.m_Live || !b.m_Started || b.m_Destroyed) continue;
                if (FindMethod(b.GetType(), name) != null) Call(b, name);
            }
        }

        // --- coroutines ---

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            if (routine == null) return null;
            Coroutine c = new Coroutine();
            c.m_Owner = owner;
            c.m_MethodName = methodName;
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Owner != (object)owner || (methodName != null && c.m_MethodName != methodName)) continue;
                Finish(c);
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            c.m_Stack.Clear();
            s_Coroutines.Remove(c);
        }

        static bool ReadyAfterUpdate(Coroutine c)
        {
            object w = c.m_Wait;
            if (w == null) return c.m_WaitStamp < Time.s_FrameCount;
            if (w is WaitForSeconds) return Time.s_Time >= c.m_WaitUntil;
            if (w is Coroutine) return ((Coroutine)w).m_Done;
            if (w is AsyncOperation) return ((AsyncOperation)w).m_IsDone;
            if (w is WaitForEndOfFrame || w is WaitForFixedUpdate) return false;
            return c.m_WaitStamp < Time.s_FrameCount;
        }

        static void ResumeCoroutines(Predicate<Coroutine> ready)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                if (c.m_Owner.m_Destroyed)
                {
                    Finish(c);
                    continue;
                }
                if (ready(c)) Advance(c);
            }
        }

        static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                if (c.m_Owner.m_Destroyed)
                {
                    Finish(c);
                    return;
                }
                if (c.m_Stack.Count == 0)
                {
                    Finish(c);
                    // Coroutines waiting for this one go on at once.
                    foreach (Coroutine w in s_Coroutines.ToArray())
                        if (w.m_Wait == (object)c && !w.m_Done) Advance(w);
                    return;
                }
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, c.m_Owner);
                    Finish(c);
                    return;
                }
                if (c.m_Done) return;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    c.m_Stack.Push((IEnumerator)y);
                    continue;
                }
                c.m_Wait = y;
                c.m_WaitStamp = y is WaitForFixedUpdate ? s_FixedStep : Time.s_FrameCount;
                if (y is WaitForSeconds) c.m_WaitUntil = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
                return;
            }
        }

        // --- Invoke ---

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_Invokes.Add(new Invocation { Owner = owner, Method = method, Time = Time.s_Time + time, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Invokes.Exists(i => i.Owner == (object)owner && i.Method == method);
        }

        static void RunInvokes()
        {
            foreach (Invocation i in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(i)) continue;
                if (i.Owner.m_Destroyed)
                {
                    s_Invokes.Remove(i);
                    continue;
                }
                if (Time.s_Time < i.Time) continue;
                if (i.Repeat > 0f) i.Time += i.Repeat;
                else s_Invokes.Remove(i);
                if (FindMethod(i.Owner.GetType(), i.Method) == null)
                    Debug.LogError("Trying to Invoke method: " + i.Owner.GetType().Name + "." + i.Method + " couldn't be called.");
                else
                    Call(i.Owner, i.Method);
            }
        }

        // --- destruction ---

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.s_Time + t));
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> d in s_Destroys.ToArray())
            {
                if (d.Value > Time.s_Time) continue;
                s_Destroys.Remove(d);
                if (!d.Key.m_Destroyed) DestroyNow(d.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> tree = new List<GameObject>();
                CollectTree(go, tree);
                foreach (GameObject g in tree)
                    foreach (Component c in g.m_Components.ToArray())
                        Disable(c);
                foreach (GameObject g in tree)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour && ((MonoBehaviour)c).m_Awoken) Call((MonoBehaviour)c, "OnDestroy");
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
                foreach (GameObject g in tree)
                {
                    g.m_Destroyed = true;
                    foreach (Component c in g.m_Components) Forget(c);
                    s_Objects.Remove(g);
                }
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + comp.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    return;
                }
                Disable(comp);
                if (comp is MonoBehaviour && ((MonoBehaviour)comp).m_Awoken) Call((MonoBehaviour)comp, "OnDestroy");
                comp.m_GameObject.m_Components.Remove(comp);
                Forget(comp);
                return;
            }
            // Any other engine object, such as an asset, is only flagged so that it compares equal
            // to null; nothing is released as Unity would.
            obj.m_Destroyed = true;
        }

        static void CollectTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform t in go.transform.m_Children.ToArray()) CollectTree(t.m_GameObject, list);
        }

        static void Disable(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.m_Live)
            {
                b.m_Live = false;
                if (b is MonoBehaviour) Call((MonoBehaviour)b, "OnDisable");
            }
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            s_Behaviours.Remove(mb);
            StopCoroutines(mb, null);
            CancelInvoke(mb, null);
        }
    }
}
