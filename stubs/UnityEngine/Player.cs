// Stand-in for Unity's player loop: a simulated clock stepped frame by frame, running Start, Update,
// LateUpdate, Invoke timers, coroutines and deferred destruction as the engine does. Time, Debug,
// Application and the yield instructions live here too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The stand-in's engine loop; the start and the tests drive it.</summary>
    public static class Player
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<(MonoBehaviour owner, string method, float due, float repeat, Action action)> timers = new List<(MonoBehaviour, string, float, float, Action)>();
        /// <summary>Work queued for the start of the next frame (scene loads).</summary>
        internal static readonly List<Action> nextFrame = new List<Action>();

        /// <summary>
        /// With no target set the frame is fixed at 1/30 s; in Unity, frame length follows the real
        /// clock.
        /// </summary>
        public static float FrameSeconds => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);

        /// <summary>Runs one frame of the simulated clock.</summary>
        public static void Frame()
        {
            foreach (Action a in nextFrame.ToList()) { nextFrame.Remove(a); Guard(a); }
            Time.Advance(FrameSeconds);
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.running && !b.started) { b.started = true; b.CallMessage("Start"); }
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.running && b.started) b.CallMessage("Update");
            RunTimers();
            Coroutines.Step(false);
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.running && b.started) b.CallMessage("LateUpdate");
            Coroutines.Step(true);
            Input.EndFrame();
            FlushDestroy();
        }

        /// <summary>Lets that much unscaled time pass, frame by frame.</summary>
        public static void Run(float seconds)
        {
            float end = Time.unscaledTime + seconds - FrameSeconds / 2;
            do Frame(); while (Time.unscaledTime < end && !Application.quitRequested);
        }

        public static void FlushDestroy()
        {
            foreach (Object o in pendingDestroy.ToList()) Object.DestroyNow(o);
            pendingDestroy.Clear();
        }

        /// <summary>Ends everything: objects, timers, clock, input, PlayerPrefs (reread from the working folder on next use).</summary>
        public static void Reset()
        {
            foreach (GameObject g in GameObject.all.ToList()) if (g && g.transform.parent == null) Object.DestroyNow(g);
            GameObject.all.Clear();
            behaviours.Clear(); pendingDestroy.Clear(); timers.Clear(); nextFrame.Clear();
            Coroutines.Clear();
            Time.Reset();
            Input.Reset();
            Application.quitRequested = false;
            Application.targetFrameRate = -1;
            PlayerPrefs.Unload();
            SceneManager.Reset();
        }

        internal static void Guard(Action a)
        {
            try { a(); } catch (Exception ex) { Debug.LogException(ex); }
        }

        internal static void After(float seconds, Action action) => timers.Add((null, null, Time.time + seconds, -1f, action));
        internal static void Schedule(MonoBehaviour owner, string method, float time, float repeat) => timers.Add((owner, method, Time.time + time, repeat, null));
        internal static void Unschedule(MonoBehaviour owner, string method) => timers.RemoveAll(t => t.owner == (object)owner && (method == null || t.method == method));

        static void RunTimers()
        {
            foreach (var t in timers.ToList())
            {
                if (t.due > Time.time || !timers.Contains(t)) continue;
                timers.Remove(t);
                if (t.action != null) { Guard(t.action); continue; }
                if (!t.owner) continue;
                if (t.repeat > 0) timers.Add((t.owner, t.method, t.due + t.repeat, t.repeat, null));
                if (t.owner.running) t.owner.CallMessage(t.method);
            }
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
        internal static void Reset() { timeScale = 1f; time = deltaTime = unscaledTime = unscaledDeltaTime = 0f; frameCount = 0; }
    }

    /// <summary>
    /// There is no Assert member, so the numeric values differ from Unity's enum, which has Assert
    /// between Error and Warning.
    /// </summary>
    public enum LogType { Error, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.RaiseLog(text, type);
        }
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
        public static void LogException(Exception exception, Object context) => Write(LogType.Exception, exception);
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        /// <summary>
        /// The stack trace argument is always empty here; Unity passes one to the callback.
        /// </summary>
        internal static void RaiseLog(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);

        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        /// <summary>Set by Quit; the start ends the run when it sees it.</summary>
        public static bool quitRequested { get; internal set; }
        public static void Quit()
        {
            if (quitRequested) return;
            quitRequested = true;
            foreach (MonoBehaviour b in Player.behaviours.ToList()) b.CallMessage("OnApplicationQuit");
        }
    }

    public static class QualitySettings { public static int vSyncCount { get; set; } }
    public static class Resources
    {
        /// <summary>
        /// Nothing is unloaded, and the operation is already done when returned, while in Unity it
        /// completes later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }
    public static class SystemInfo
    {
        /// <summary>One id per machine; a setting (UNITY_DEVICE_ID) may name another, as a second device would have.</summary>
        public static string deviceUniqueIdentifier => Environment.GetEnvironmentVariable("UNITY_DEVICE_ID") ?? Environment.MachineName;
    }

    public sealed class WaitForEndOfFrame { }
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.unscaledTime + time; }
        public override bool keepWaiting => Time.unscaledTime < until;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        internal void Complete() { isDone = true; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float waitUntil;
        internal int startedFrame;
        internal bool done;
    }

    /// <summary>Runs coroutines as Unity does: to the first yield at once, then each frame.</summary>
    static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, startedFrame = Time.frameCount };
            co.stack.Push(routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine co) { if (co != null) Finish(co); }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.Where(c => c.owner == owner).ToList()) Finish(co);
        }
        internal static void Clear() => running.Clear();

        static void Finish(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            switch (co.waitingOn)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= co.waitUntil;
                case Coroutine inner: return !endOfFrame && inner.done;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                case IEnumerator e: return !endOfFrame && !e.MoveNext();
                default: return !endOfFrame;
            }
        }

        internal static void Step(bool endOfFrame)
        {
            foreach (Coroutine co in running.ToList())
            {
                if (co.done || co.startedFrame == Time.frameCount && !(co.waitingOn is WaitForEndOfFrame)) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { Finish(co); continue; }
                if (Ready(co, endOfFrame)) Advance(co);
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogException(ex, co.owner);
                    Finish(co);
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingOn = y;
                if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
                if (y is CustomYieldInstruction c && !c.keepWaiting) { co.waitingOn = null; }
                return;
            }
        }
    }
}
