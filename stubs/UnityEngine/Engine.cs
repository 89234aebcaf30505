// Stand-in for Unity's player loop: the frame loop that host/ and the tests drive. One frame is a fixed
// 1/30 s of Time (scaled by Time.timeScale): Start, FixedUpdate, Update, Invokes, coroutines, LateUpdate,
// end-of-frame coroutines, Destroy, and OnApplicationQuit once Application.Quit was called.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        static readonly List<GameObject> s_Scene = new List<GameObject>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        /// <summary>Exceptions that the game's callbacks threw; Unity logs them and goes on, and so does this loop.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static bool QuitRequested;

        /// <summary>True once a frame in which Application.Quit was called has ended.</summary>
        public static bool HasQuit { get; private set; }

        class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public double time;
            public float repeat;
        }

        /// <summary>Runs frames until the application quits or maxFrames have run; returns the frames run.</summary>
        public static int Run(int maxFrames)
        {
            int n = 0;
            while (!HasQuit && n < maxFrames)
            {
                Step();
                n++;
            }
            return n;
        }

        /// <summary>Runs frames for that many seconds of scaled game time (at least one frame).</summary>
        public static void RunSeconds(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime));
            Run(frames);
        }

        /// <summary>One frame.</summary>
        public static void Step()
        {
            if (HasQuit) return;
            Time.Advance();
            List<Behaviour> all = Behaviours();
            foreach (Behaviour b in all)
            {
                if (!b.m_Started && Live(b))
                {
                    b.m_Started = true;
                    object r = Call(b, "Start");
                    if (r is IEnumerator) StartCoroutine((MonoBehaviour)b, (IEnumerator)r, null);
                }
            }
            foreach (Behaviour b in all)
            {
                if (Live(b) && b.m_Started) Call(b, "FixedUpdate");
            }
            foreach (Behaviour b in all)
            {
                if (Live(b) && b.m_Started) Call(b, "Update");
            }
            RunInvokes();
            RunCoroutines(false);
            foreach (Behaviour b in all)
            {
                if (Live(b) && b.m_Started) Call(b, "LateUpdate");
            }
            RunCoroutines(true);
            RunDestroyQueue();
            Input.EndFrame();
            if (QuitRequested)
            {
                foreach (Behaviour b in Behaviours()) Call(b, "OnApplicationQuit");
                PlayerPrefs.Save();
                HasQuit = true;
            }
        }

        /// <summary>Empties the scene and the loop, for a new start in the same process (tests).</summary>
        public static void Reset()
        {
            // what the last start left behind is gone, as after a scene unload: it compares equal to null
            foreach (GameObject go in s_Scene)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.ComponentList) c.m_Destroyed = true;
            }
            s_Scene.Clear();
            s_Invokes.Clear();
            s_Coroutines.Clear();
            s_DestroyQueue.Clear();
            Exceptions.Clear();
            QuitRequested = false;
            HasQuit = false;
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            PlayerPrefs.Reload();
            Random.InitState(12345);
        }

        static bool Live(Behaviour b) { return b.m_Enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy; }

        internal static IEnumerable<GameObject> SceneObjects() { return s_Scene.ToArray(); }

        internal static void Register(GameObject go)
        {
            if (!s_Scene.Contains(go)) s_Scene.Add(go);
        }

        static List<Behaviour> Behaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in s_Scene.ToArray())
            {
                foreach (Component c in go.ComponentList.ToArray())
                {
                    if (c is Behaviour) list.Add((Behaviour)c);
                }
            }
            return list;
        }

        internal static object Call(Behaviour b, string method)
        {
            MethodInfo m = Method(b.GetType(), method);
            if (m == null) return null;
            try
            {
                return m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    found = m;
                    break;
                }
            }
            s_Methods[key] = found;
            return found;
        }

        // ---- life cycle ----

        internal static void Wake(Behaviour b)
        {
            if (!b.gameObject.activeInHierarchy || b.m_Destroyed) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Call(b, "Awake");
            }
            if (b.m_Enabled && !b.m_OnEnableCalled && !b.m_Destroyed && b.gameObject.activeInHierarchy)
            {
                b.m_OnEnableCalled = true;
                Call(b, "OnEnable");
            }
        }

        internal static void WakeTree(GameObject root)
        {
            if (!root.activeInHierarchy) return;
            foreach (Component c in root.ComponentList.ToArray())
            {
                if (c is Behaviour) Wake((Behaviour)c);
            }
            foreach (Transform child in root.transform.m_Children.ToArray()) WakeTree(child.gameObject);
        }

        /// <summary>Brings one behaviour's OnEnable/OnDisable in line with its enabled flag and its object's activity.</summary>
        internal static void Sync(Behaviour b)
        {
            bool on = b.gameObject.activeInHierarchy && b.m_Enabled && !b.m_Destroyed;
            if (on && !b.m_OnEnableCalled) Wake(b);
            else if (!on && b.m_OnEnableCalled)
            {
                b.m_OnEnableCalled = false;
                Call(b, "OnDisable");
            }
            if (!b.gameObject.activeInHierarchy && b is MonoBehaviour) StopCoroutines((MonoBehaviour)b, null, null);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go.activeInHierarchy == wasActive) return;
            SyncTree(go);
        }

        static void SyncTree(GameObject go)
        {
            foreach (Component c in go.ComponentList.ToArray())
            {
                if (c is Behaviour) Sync((Behaviour)c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray()) SyncTree(child.gameObject);
        }

        // ---- Destroy ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.exactTime + delay));
        }

        static void RunDestroyQueue()
        {
            foreach (KeyValuePair<Object, double> pair in s_DestroyQueue.ToArray())
            {
                if (pair.Value > Time.exactTime + 1e-5) continue;
                s_DestroyQueue.Remove(pair);
                DestroyNow(pair.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            if (obj is GameObject)
            {
                GameObject go = (GameObject)obj;
                foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.ComponentList.ToArray()) DestroyComponent(c);
                go.m_Destroyed = true;
                Transform p = go.transform.m_Parent;
                if (p != null) p.m_Children.Remove(go.transform);
                s_Scene.Remove(go);
            }
            else if (obj is Transform)
            {
                DestroyNow(((Transform)obj).gameObject);
            }
            else if (obj is Component)
            {
                Component c = (Component)obj;
                DestroyComponent(c);
                c.gameObject.ComponentList.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                if (b.m_OnEnableCalled)
                {
                    b.m_OnEnableCalled = false;
                    Call(b, "OnDisable");
                }
                if (b.m_Awoken) Call(b, "OnDestroy");
                if (b is MonoBehaviour)
                {
                    StopCoroutines((MonoBehaviour)b, null, null);
                    CancelInvoke((MonoBehaviour)b, null);
                }
            }
            c.m_Destroyed = true;
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { target = target, method = method, time = Time.exactTime + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            s_Invokes.RemoveAll(e => e.target == (object)target && (method == null || e.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e) || e.time > Time.exactTime + 1e-5) continue;
                if (e.target.m_Destroyed)
                {
                    s_Invokes.Remove(e);
                    continue;
                }
                if (e.repeat < 0f) s_Invokes.Remove(e);
                else e.time += Math.Max(e.repeat, FrameTime);
                MethodInfo m = Method(e.target.GetType(), e.method);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
                    continue;
                }
                try
                {
                    m.Invoke(e.target, null);
                }
                catch (TargetInvocationException ex)
                {
                    Report(ex.InnerException);
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_Name = name };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name, IEnumerator routine)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Owner != (object)owner) continue;
                if (name != null && co.m_Name != name) continue;
                if (routine != null && co.m_Routine != routine) continue;
                co.m_Done = true;
                s_Coroutines.Remove(co);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done || (!endOfFrame && co.m_LastFrame == Time.frameCount)) continue;
                if (co.m_Owner.m_Destroyed)
                {
                    co.m_Done = true;
                    continue;
                }
                if (Ready(co, endOfFrame)) Advance(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.m_Wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.exactTime + 1e-5 >= co.m_WaitUntil;
            if (w is Coroutine) return ((Coroutine)w).m_Done;
            if (w is WWW) return ((WWW)w).isDone;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return true;
        }

        static void Advance(Coroutine co)
        {
            co.m_LastFrame = Time.frameCount;
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    co.m_Done = true;
                    return;
                }
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) co.m_Done = true;
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator)
                {
                    co.m_Stack.Push((IEnumerator)cur);
                    continue;
                }
                co.m_Wait = cur;
                if (cur is WaitForSeconds) co.m_WaitUntil = Time.exactTime + ((WaitForSeconds)cur).m_Seconds;
                return;
            }
        }
    }
}
