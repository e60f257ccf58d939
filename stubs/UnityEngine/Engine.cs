// A stand-in for the Unity engine: its player loop, game time and log, run in fixed steps of
// game time with no rendering, so that a run repeats exactly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs the frames of the active scene. The example and the tests call it where the engine
    /// would run its own loop.
    /// </summary>
    public static class Engine
    {
        public const float step = 0.02f;

        internal static int frame;
        internal static List<GameObject> objects = new List<GameObject>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<GameObject> destroyed = new List<GameObject>();
        static List<(MonoBehaviour owner, IEnumerator routine, float resumeAt)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

        /// <summary>
        /// Runs frames for the given seconds of game time.
        /// </summary>
        public static void Run(float seconds) {
            for (int i = (int) Math.Round(seconds / step); i > 0; i--) {
                Frame();
            }
        }

        /// <summary>
        /// Sends OnApplicationQuit, as the engine does when the program closes.
        /// </summary>
        public static void Quit() {
            foreach (MonoBehaviour b in behaviours.ToArray()) {
                Send(b, "OnApplicationQuit");
            }
        }

        static void Frame() {
            // Components added during a Start are appended, so they start in this same pass.
            for (int i = 0; i < behaviours.Count; i++) {
                if (!behaviours[i].started && behaviours[i].gameObject.activeInHierarchy) {
                    behaviours[i].started = true;
                    Send(behaviours[i], "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray()) {
                if (b.started && b.gameObject.activeInHierarchy) {
                    Send(b, "Update");
                }
            }
            foreach (var r in routines.ToArray()) {
                if (r.resumeAt <= Time.time) {
                    routines.Remove(r);
                    StartCoroutine(r.owner, r.routine);
                }
            }
            foreach (GameObject o in destroyed) {
                Remove(o);
            }
            destroyed.Clear();
            if (SceneManager.toLoad != null) {
                foreach (GameObject o in objects.ToArray()) {
                    Remove(o);
                }
                SceneManager.Load();
            }
            frame++;
        }

        /// <summary>
        /// Runs the routine up to its next WaitForSeconds, the only yield the scripts use.
        /// </summary>
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            if (routine.MoveNext()) {
                routines.Add((owner, routine, Time.time + ((WaitForSeconds) routine.Current).seconds));
            }
        }

        internal static void Added(MonoBehaviour b) {
            behaviours.Add(b);
            if (b.gameObject.activeInHierarchy) {
                Send(b, "Awake");
            }
        }

        internal static void Destroy(GameObject o) {
            destroyed.Add(o);
        }

        static void Remove(GameObject o) {
            objects.Remove(o);
            foreach (MonoBehaviour b in behaviours.FindAll(c => c.gameObject == o)) {
                behaviours.Remove(b);
                Send(b, "OnDestroy");
            }
            routines.RemoveAll(r => r.owner.gameObject == o);
            foreach (Transform child in o.transform.children) {
                Remove(child.gameObject);
            }
        }

        /// <summary>
        /// Calls the message on the most derived class that declares it, private or public.
        /// </summary>
        static void Send(MonoBehaviour b, string message) {
            for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) {
                    m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }

        internal static void Print(string text) {
            Console.WriteLine(Time.time.ToString("F2", CultureInfo.InvariantCulture) + " " + text);
        }
    }

    public static class Time
    {
        public static float time { get { return Engine.frame * Engine.step; } }

        public static float deltaTime { get { return Engine.step; } }
    }

    public static class Debug
    {
        public static void Log(object message) {
            Engine.Print(message.ToString());
        }
    }
}
