// Stand-in for Unity's player loop, with Time, Input and KeyCode. Host is the entry a program or test drives:
// RunFrame() runs one frame of 1/30 s: Start for new behaviours, Update, Invoke/InvokeRepeating, coroutines,
// LateUpdate, onFrame, WaitForEndOfFrame coroutines, then the destroys that are due. Messages are found by reflection
// (private and inherited methods too); an exception in one is logged as Unity does and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the whole simulated world in static lists shared across the stub: live objects,
    /// pending Invoke calls, coroutines and queued destroys. Reset must be called between
    /// independent runs, or their objects and timers carry over. Awake and OnEnable are sent
    /// through Activate as objects become active, and Start is deferred to the next RunFrame. Each
    /// coroutine is a stack of nested enumerators, and Step records its wait condition for RunFrame
    /// to check. KeyCode declares only Escape, whereas Unity's enum has many keys.
    /// </summary>
    public enum KeyCode
    {
        Escape = 27
    }

    public static class Time
    {
        internal static double s_time, s_realtime;
        public static float timeScale { get; set; } = 1f;
        public static float time => (float)s_time;
        /// <summary>
        /// Always FrameTime times timeScale here, because every RunFrame is one fixed 1/30 s step;
        /// in Unity it follows the real length of the frame.
        /// </summary>
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Grows by FrameTime on each RunFrame whatever timeScale is, rather than by wall-clock
        /// time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => (float)s_realtime;
        public static int frameCount { get; internal set; }
    }

    // Keys come from Host.PressKey; there is no pointer or touch.
    public static class Input
    {
        internal static HashSet<KeyCode> s_pressed = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>();
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);
    }

    public static class Host
    {
        public const float FrameTime = 1f / 30f;
        public static bool quitRequested;
        public static event Action onFrame;

        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float time, repeat;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> s_methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

        public static void RunFrame()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.s_time += Time.deltaTime;
            Time.s_realtime += FrameTime;
            Time.frameCount++;
            Input.s_down = Input.s_pressed;
            Input.s_pressed = new HashSet<KeyCode>();

            var behaviours = LiveBehaviours();
            foreach (Behaviour b in behaviours)
                if (!b.m_started && Runs(b))
                {
                    b.m_started = true;
                    Call(b, "Start", null);
                }
            foreach (Behaviour b in behaviours)
                if (b.m_started && Runs(b))
                    Call(b, "Update", null);
            foreach (Invocation i in invokes.ToArray())
                if (i.time <= Time.time + 1e-5f && invokes.Contains(i))
                {
                    if (i.repeat > 0f)
                        i.time += i.repeat;
                    else
                        invokes.Remove(i);
                    if (i.target)
                        Call(i.target, i.method, null);
                }
            foreach (Coroutine c in s_coroutines.ToArray())
                if (!c.m_endOfFrame && c.m_frame < Time.frameCount && c.m_until <= Time.time + 1e-5f && !Waiting(c))
                    Step(c);
            foreach (Behaviour b in LiveBehaviours())
                if (b.m_started && Runs(b))
                    Call(b, "LateUpdate", null);
            if (onFrame != null)
                onFrame();
            foreach (Coroutine c in s_coroutines.ToArray())
                if (c.m_endOfFrame && c.m_frame <= Time.frameCount)
                    Step(c);
            foreach (var pair in s_destroys.ToArray())
                if (pair.Value <= Time.time + 1e-5f)
                {
                    s_destroys.Remove(pair);
                    DestroyNow(pair.Key);
                }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        public static void RunSeconds(float seconds)
        {
            double end = Time.s_realtime + seconds - 1e-6;
            do
                RunFrame();
            while (Time.s_realtime < end && !quitRequested);
        }

        public static void PressKey(KeyCode key)
        {
            Input.s_pressed.Add(key);
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null)
                    DestroyNow(go);
            objects.Clear();
            invokes.Clear();
            s_coroutines.Clear();
            s_destroys.Clear();
            Time.s_time = Time.s_realtime = 0;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Time.frameCount = 0;
            Input.s_pressed.Clear();
            Input.s_down.Clear();
            quitRequested = false;
            Resources.Clear();
        }

        static List<Behaviour> LiveBehaviours()
        {
            var list = new List<Behaviour>();
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.m_components)
                    if (c is MonoBehaviour)
                        list.Add((Behaviour)c);
            return list;
        }

        static bool Runs(Behaviour b)
        {
            return !b.m_destroyed && b.m_awoken && b.enabled && b.gameObject.activeInHierarchy;
        }

        // The method a message names, private and inherited ones included; with an argument, one taking it is preferred.
        internal static MethodInfo FindMethod(Type type, string name, object arg = null)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            MethodInfo[] found;
            if (!s_methods.TryGetValue(key, out found))
            {
                found = new MethodInfo[0];
                for (Type t = type; t != null && found.Length == 0; t = t.BaseType)
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition).ToArray();
                s_methods[key] = found;
            }
            return found.FirstOrDefault(m => m.GetParameters().Length == (arg == null ? 0 : 1)
                    && (arg == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))) ?? found.FirstOrDefault();
        }

        // Calls a message on a behaviour if it has the method; a method returning IEnumerator runs as a coroutine.
        internal static bool Call(Behaviour b, string name, object arg)
        {
            MethodInfo method = FindMethod(b.GetType(), name, arg);
            if (method == null)
                return false;
            try
            {
                object result = method.Invoke(b, method.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator && b is MonoBehaviour)
                    StartCoroutine((MonoBehaviour)b, (IEnumerator)result, name);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogError("Failed to call function " + name + " of class " + b.GetType().Name + ": " + e.Message);
            }
            return true;
        }

        // Awake (once) and OnEnable for a behaviour whose object has become active.
        internal static void Activate(Behaviour b)
        {
            if (b.m_destroyed || !b.gameObject.activeInHierarchy)
                return;
            if (!b.m_awoken)
            {
                b.m_awoken = true;
                Call(b, "Awake", null);
            }
            if (b.enabled && !b.m_enableSent && !b.m_destroyed && b.gameObject.activeInHierarchy)
            {
                b.m_enableSent = true;
                Call(b, "OnEnable", null);
            }
        }

        static void Deactivate(Behaviour b)
        {
            if (b.m_enableSent)
            {
                b.m_enableSent = false;
                Call(b, "OnDisable", null);
            }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (value)
                Activate(b);
            else
                Deactivate(b);
        }

        internal static void ActivityChanged(GameObject go, bool active)
        {
            if (go.m_template)
                return;
            foreach (GameObject child in go.Tree(true).ToArray())
            {
                if (child.activeInHierarchy != active)
                    continue;
                foreach (Behaviour b in child.m_components.OfType<Behaviour>().ToArray())
                    if (active)
                        Activate(b);
                    else
                    {
                        Deactivate(b);
                        StopCoroutines(b as MonoBehaviour, c => true);
                    }
            }
        }

        internal static void DestroyLater(Object obj, float delay)
        {
            s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed)
                return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            var go = obj as GameObject;
            if (go != null)
            {
                GameObject[] tree = go.Tree(true).ToArray();
                foreach (GameObject g in tree)
                    foreach (Component c in g.m_components.ToArray())
                        DestroyComponent(c);
                foreach (GameObject g in tree)
                {
                    g.m_destroyed = true;
                    objects.Remove(g);
                }
                go.transform.m_parent?.m_children.Remove(go.transform);
                go.transform.m_parent = null;
            }
            else if (obj is Component)
            {
                DestroyComponent((Component)obj);
                ((Component)obj).gameObject.m_components.Remove((Component)obj);
            }
            else
                obj.m_destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            var b = c as Behaviour;
            if (b != null && !c.m_destroyed)
            {
                Deactivate(b);
                if (b.m_awoken)
                    Call(b, "OnDestroy", null);
                StopCoroutines(b as MonoBehaviour, x => true);
                invokes.RemoveAll(i => i.target == (object)b);
            }
            c.m_destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.gameObject.activeInHierarchy || owner.gameObject.m_template)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_owner = owner, m_method = method };
            c.m_stack.Push(routine);
            s_coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in s_coroutines)
                if (c.m_owner == (object)owner && which(c))
                    c.m_done = true;
        }

        static bool Waiting(Coroutine c)
        {
            var co = c.m_waitFor as Coroutine;
            if (co != null)
                return !co.m_done;
            var op = c.m_waitFor as AsyncOperation;
            return op != null && !op.isDone;
        }

        // Runs a coroutine to its next yield and records what it waits for.
        static void Step(Coroutine c)
        {
            if (c.m_done)
                return;
            c.m_endOfFrame = false;
            c.m_waitFor = null;
            c.m_until = 0f;
            c.m_frame = Time.frameCount;
            while (true)
            {
                bool more;
                try
                {
                    more = c.m_stack.Peek().MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.m_done = true;
                    return;
                }
                if (c.m_done)
                    return;
                if (!more)
                {
                    c.m_stack.Pop();
                    if (c.m_stack.Count == 0)
                    {
                        c.m_done = true;
                        foreach (Coroutine waiting in s_coroutines.Where(x => x.m_waitFor == c).ToArray())
                            Step(waiting);
                        return;
                    }
                    continue;
                }
                object y = c.m_stack.Peek().Current;
                if (y is IEnumerator)
                {
                    c.m_stack.Push((IEnumerator)y);
                    continue;
                }
                if (y is WaitForSeconds)
                    c.m_until = Time.time + ((WaitForSeconds)y).m_Seconds;
                else if (y is WaitForEndOfFrame)
                    c.m_endOfFrame = true;
                else if (y is Coroutine || y is AsyncOperation)
                    c.m_waitFor = y;
                return;
            }
        }
    }
}
