// Stand-in for Unity's Time, coroutines, Input, KeyCode, Application, Debug, Screen and Cursor (the engine can't be had here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Advanced by EngineHost.Frame.</summary>
    public static class Time
    {
        internal static double scaledTime;
        internal static double realTime;

        public static float time => (float)scaledTime;
        public static double timeAsDouble => scaledTime;
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup => (float)realTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Waits while keepWaiting is true, checked once a frame.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float until;

        public WaitForSecondsRealtime(float time) => until = Time.realtimeSinceStartup + time;

        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }

    /// <summary>A running routine: a stack of enumerators (nested IEnumerator yields) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object wait;
        private int waitFrame;
        private double waitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }

        internal bool Ready => wait switch
        {
            WaitForSeconds _ => Time.frameCount > waitFrame && Time.scaledTime >= waitUntil,
            Coroutine c => c.done,
            AsyncOperation op => op.isDone,
            _ => Time.frameCount > waitFrame
        };

        internal void Step()
        {
            while (!done)
            {
                var top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                wait = y;
                waitFrame = Time.frameCount;
                if (y is WaitForSeconds w)
                    waitUntil = Time.scaledTime + w.seconds - 1e-6;
                return;
            }
        }
    }

    /// <summary>
    /// Only these keys exist in this stub, unlike Unity's full KeyCode list. The values shown match
    /// Unity's: D is 100, RightShift is 303 and LeftShift follows as 304.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        D = 100,
        RightShift = 303, LeftShift
    }

    /// <summary>Reads what EngineHost set for the current frame.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> releasedPending = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> released = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyUp(KeyCode key) => released.Contains(key);

        internal static void NextFrame()
        {
            released = releasedPending;
            releasedPending = new HashSet<KeyCode>();
        }

        internal static void Clear()
        {
            held.Clear();
            releasedPending.Clear();
            released.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Application
    {
        private static string data;

        public static bool isPlaying { get; internal set; }

        /// <summary>A writable folder of this run, under the temp folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (data == null)
                {
                    // A fresh random folder is made for each process, so nothing written here is
                    // found by a later run. Unity's persistentDataPath stays the same for an app
                    // across runs.
                    data = Path.Combine(Path.GetTempPath(), "unity-standin-" + Guid.NewGuid().ToString("N"), "Persistent");
                    Directory.CreateDirectory(data);
                }
                return data;
            }
        }

        /// <summary>Ignored, as in the editor.</summary>
        public static void Quit() { }
    }

    /// <summary>Writes to the console.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080 unless set internally. Unity reports the real size of the window or
        /// display.
        /// </summary>
        public static int width { get; internal set; } = 1920;

        public static int height { get; internal set; } = 1080;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }
}
