// Stand-in host API (not Unity API): the host drives the player loop, the device and the input through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.StandIn
{
    public static partial class Player
    {
        internal static readonly List<MonoBehaviour> s_pendingStarts = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Object> s_destroys = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> s_delayedDestroys = new List<KeyValuePair<Object, float>>();

        // What Debug wrote, one line an entry, and the exceptions that messages and coroutines threw.
        public static readonly List<string> log = new List<string>();
        public static readonly List<Exception> exceptions = new List<Exception>();

        // HTTP transfers in flight; each frame waits for them, so an answer is seen by the next frame.
        internal static readonly List<System.Threading.Tasks.Task> s_transfers = new List<System.Threading.Tasks.Task>();
        static readonly Dictionary<string, string> s_hostMap = new Dictionary<string, string>();

        // Points a host name that the code fixes at an address of this machine, such as "127.0.0.1:8765"; the request goes there over plain HTTP.
        public static void MapHost(string host, string address)
        {
            s_hostMap[host] = address;
        }

        internal static string Mapped(string url)
        {
            Uri uri = new Uri(url);
            string address;
            return s_hostMap.TryGetValue(uri.Host, out address) ? "http://" + address + uri.PathAndQuery : url;
        }

        // Runs once a frame after the destroys; SceneManager hangs its pending load here.
        internal static Action s_endOfFrame;

        // Puts the player back as it was at start: no objects, time 0, the default tablet.
        public static void Reset()
        {
            foreach (GameObject go in GameObject.Live())
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components)
                {
                    c.m_destroyed = true;
                }
            }
            GameObject.ForgetAll();
            s_pendingStarts.Clear();
            s_coroutines.Clear();
            s_destroys.Clear();
            s_delayedDestroys.Clear();
            s_transfers.Clear();
            log.Clear();
            exceptions.Clear();
            s_endOfFrame = null;
            Time.Reset();
            Random.InitState(0);
            Screen.Reset();
            Input.Reset();
            Application.Reset();
            if (ResetHook != null)
            {
                ResetHook();
            }
        }

        // Other stand-ins (scenes, assets, network) clear their own state here on Reset.
        public static event Action ResetHook;

        public static void SetScreen(int width, int height, float dpi)
        {
            Screen.s_width = width;
            Screen.s_height = height;
            Screen.s_dpi = dpi;
        }

        public static void SetPlatform(RuntimePlatform platform)
        {
            Application.s_platform = platform;
        }

        public static void SetPersistentDataPath(string path)
        {
            Directory.CreateDirectory(path);
            Application.s_persistentDataPath = path;
        }

        public static void SetMouse(Vector3 position, bool pressed)
        {
            Input.s_mousePosition = position;
            Input.s_mouseDown = pressed && !Input.s_mouseHeld;
            Input.s_mouseHeld = pressed;
        }

        public static void SetAcceleration(Vector3 acceleration)
        {
            Input.s_acceleration = acceleration;
        }

        // One frame: pending Starts, the mouse messages, Update, coroutines, LateUpdate, end-of-frame coroutines, destroys, a pending scene load.
        public static void Frame()
        {
            System.Threading.Tasks.Task.WaitAll(s_transfers.ToArray(), TimeSpan.FromSeconds(30));
            s_transfers.Clear();
            foreach (MonoBehaviour mb in s_pendingStarts.ToList())
            {
                s_pendingStarts.Remove(mb);
                mb.m_startPending = false;
                if (mb.isActiveAndEnabled && !mb.m_started)
                {
                    mb.m_started = true;
                    object result = Messages.Send(mb, "Start", null);
                    if (result is IEnumerator routine)
                    {
                        StartCoroutine(mb, routine);
                    }
                }
            }
            // Unity would run FixedUpdate and the physics step before the mouse messages; this
            // frame sends neither.
            SendMouseMessages();
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.m_started && mb.isActiveAndEnabled)
                {
                    Send(mb, "Update");
                }
            }
            // A coroutine that was started earlier in this same frame and yielded null gets
            // stepped again here, because its null wait reads as ready; Unity would resume it only
            // in the next frame.
            StepCoroutines(false);
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.m_started && mb.isActiveAndEnabled)
                {
                    Send(mb, "LateUpdate");
                }
            }
            StepCoroutines(true);
            foreach (KeyValuePair<Object, float> due in s_delayedDestroys.Where(d => d.Value <= Time.time).ToList())
            {
                s_delayedDestroys.Remove(due);
                Object.Destroy(due.Key);
            }
            while (s_destroys.Count > 0)
            {
                Object obj = s_destroys[0];
                s_destroys.RemoveAt(0);
                obj.DestroyNow();
            }
            if (s_endOfFrame != null)
            {
                s_endOfFrame();
            }
            Time.s_time += Time.deltaTime;
            Time.s_realtime += Time.deltaTime;
            // A press reads as down for one frame, as in Unity.
            Input.s_mouseDown = false;
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Frame();
            }
        }

        // Runs frames until done() is true; false when maxFrames ran out first.
        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done())
                {
                    return true;
                }
                Frame();
            }
            return done();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return GameObject.Live().SelectMany(g => g.m_components.OfType<MonoBehaviour>()).ToList();
        }

        static void Send(MonoBehaviour mb, string message)
        {
            if (Messages.Find(mb.GetType(), message, 0) != null)
            {
                Messages.Send(mb, message, null);
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            s_destroys.Add(obj);
        }

        internal static void QueueDelayedDestroy(Object obj, float when)
        {
            s_delayedDestroys.Add(new KeyValuePair<Object, float>(obj, when));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            s_coroutines.Add(coroutine);
            coroutine.Run();
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_coroutines.Where(c => c.m_owner == owner))
            {
                c.m_done = true;
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_coroutines.ToList())
            {
                if (c.m_done || c.m_owner.m_destroyed)
                {
                    s_coroutines.Remove(c);
                    c.m_done = true;
                }
                else if (c.Ready(endOfFrame))
                {
                    c.Run();
                }
            }
        }
    }
}

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !m_predicate(); }
        }
    }

    public partial class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        object m_wait;
        float m_resumeAt;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
            m_stack.Push(routine);
        }

        internal bool Ready(bool endOfFrame)
        {
            object wait = m_wait;
            if (wait is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return Time.time >= m_resumeAt;
            }
            if (wait is CustomYieldInstruction custom)
            {
                return !custom.keepWaiting;
            }
            if (wait is AsyncOperation operation)
            {
                return operation.isDone;
            }
            if (wait is Coroutine other)
            {
                return other.m_done;
            }
            return true;
        }

        // Steps the routine until it yields something to wait for, running nested routines in place.
        internal void Run()
        {
            while (!m_done && m_stack.Count > 0)
            {
                IEnumerator top = m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    m_done = true;
                    return;
                }
                if (m_done)
                {
                    return;
                }
                if (!moved)
                {
                    m_stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    m_stack.Push(nested);
                    continue;
                }
                m_wait = current;
                if (current is WaitForSeconds seconds)
                {
                    m_resumeAt = Time.time + seconds.m_seconds;
                }
                return;
            }
            m_done = true;
        }
    }
}
