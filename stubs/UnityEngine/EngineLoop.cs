// Stand-in for Unity's engine (UnityEngine): the frame loop that a console start runs in the engine's
// place, with its messages, coroutines and time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames: each frame sends Start once to new behaviours, then Update, then steps coroutines,
    /// all by a fixed frame time.
    /// </summary>
    public static class EngineLoop
    {
        /// <summary>
        /// Seconds of one frame: an eighth, so that sums of frames stay exact
        /// </summary>
        public const float FrameTime = 0.125f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static double now;
        private static int frame;

        /// <summary>
        /// Runs that much frame time, in whole frames, rounded up.
        /// </summary>
        public static void Run(float seconds)
        {
            for (var i = 0; i < Math.Ceiling(seconds / FrameTime - 1e-4); i++)
            {
                Step();
            }
        }

        public static void Step()
        {
            frame++;
            now += FrameTime;
            Time.time = (float) now;
            Time.deltaTime = FrameTime;
            foreach (var behaviour in LiveBehaviours().Where(item => !item.isStarted))
            {
                behaviour.isStarted = true;
                Send(behaviour, "Start");
            }

            foreach (var behaviour in LiveBehaviours())
            {
                Send(behaviour, "Update");
            }

            foreach (var coroutine in coroutines.ToArray())
            {
                if (coroutine.owner.isDestroyed)
                {
                    coroutine.isDone = true;
                }
                else if (!coroutine.isDone && frame > coroutine.resumeFrame && now + 1e-4 >= coroutine.resumeTime)
                {
                    Resume(coroutine);
                }
            }

            coroutines.RemoveAll(item => item.isDone);
        }

        /// <summary>
        /// Sends a message to every live behaviour, as Unity does on quit.
        /// </summary>
        public static void SendToAll(string methodName)
        {
            foreach (var behaviour in LiveBehaviours())
            {
                Send(behaviour, methodName);
            }
        }

        /// <summary>
        /// Destroys every object and forgets every coroutine, for a new start in the same process.
        /// </summary>
        public static void Reset()
        {
            foreach (var gameObject in objects.ToArray())
            {
                gameObject.MarkDestroyed();
            }

            objects.Clear();
            coroutines.Clear();
        }

        internal static void Send(MonoBehaviour behaviour, string methodName)
        {
            if (behaviour.isDestroyed)
            {
                return;
            }

            var key = (behaviour.GetType(), methodName);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var type = key.Item1; method == null && type != null; type = type.BaseType)
                {
                    method = type.GetMethod(methodName,
                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, Type.EmptyTypes, null);
                }

                messages[key] = method;
            }

            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        /// <summary>
        /// Sends Awake once to each behaviour of an active object in the scene and its active children.
        /// </summary>
        internal static void Awaken(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            foreach (var behaviour in gameObject.GetComponents<MonoBehaviour>().Where(item => !item.isAwake))
            {
                behaviour.isAwake = true;
                Send(behaviour, "Awake");
            }

            foreach (var child in gameObject.transform.children.ToArray())
            {
                Awaken(child.gameObject);
            }
        }

        internal static void Resume(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutine.isDone = true;
                return;
            }

            if (!coroutines.Contains(coroutine))
            {
                coroutines.Add(coroutine);
            }

            coroutine.resumeFrame = frame;
            coroutine.resumeTime = now + (coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
        }

        /// <summary>
        /// Unity stops the coroutines of an object when it is deactivated.
        /// </summary>
        internal static void StopInactiveCoroutines()
        {
            foreach (var coroutine in coroutines.Where(item => !item.owner.gameObject.activeInHierarchy))
            {
                coroutine.isDone = true;
            }
        }

        private static MonoBehaviour[] LiveBehaviours()
        {
            return objects.Where(item => item.activeInHierarchy)
                .SelectMany(item => item.GetComponents<MonoBehaviour>())
                .Where(item => item.enabled && item.isAwake && !item.isDestroyed)
                .ToArray();
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool isDone;
        internal int resumeFrame;
        internal double resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    public static class Application
    {
        /// <summary>
        /// The engine's quit: OnApplicationQuit goes to every live behaviour.
        /// </summary>
        public static void Quit()
        {
            EngineLoop.SendToAll("OnApplicationQuit");
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>
        /// A whole number from min up to, not including, max.
        /// </summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }
}
