// A plain stand-in for the Unity engine: the player loop, scenes, coroutines, time and the web page's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds (float seconds) => this.seconds = seconds;
    }

    public static class Application {
        /// <summary>Stand-in: the scenes by name, each the code that creates its objects.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        /// <summary>This run comes from a local file, which is on no portal.</summary>
        public static readonly string absoluteURL = new Uri(AppContext.BaseDirectory).AbsoluteUri;
        /// <summary>Stand-in: set by Quit; the program ends after that frame.</summary>
        public static bool hasQuit;

        static readonly List<(MonoBehaviour owner, IEnumerator routine, float until)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static bool building, busy, additive;
        static string pending;

        public static void LoadLevel (string name) => Load(name, false);
        public static void LoadLevelAdditive (string name) => Load(name, true);
        public static void ExternalEval (string script) => Console.WriteLine("ExternalEval: " + script);
        public static void ExternalCall (string functionName, params object[] args) => Console.WriteLine($"ExternalCall: {functionName}({string.Join(", ", args)})");

        public static void Quit () {
            Console.WriteLine("Quit");
            hasQuit = true;
        }

        /// <summary>Called during a frame, the load waits for the frame's end; outside one, it is done at once.</summary>
        static void Load (string name, bool add) {
            pending = name;
            additive = add;
            if (busy) return;
            busy = true;
            while (pending != null) {
                name = pending;
                pending = null;
                if (!scenes.TryGetValue(name, out var build)) {
                    Console.WriteLine("no scene " + name);
                    continue;
                }
                if (!additive)
                    foreach (var go in GameObject.all.ToArray())
                        if (go.transform.parent == null && !go.kept) Object.Destroy(go);
                building = true;
                build();
                building = false;
                Console.WriteLine("scene loaded: " + name);
                WakeAll();
            }
            busy = false;
        }

        /// <summary>Awake for every component of an active object that has not had it.</summary>
        internal static void WakeAll () {
            if (building) return;
            foreach (var go in GameObject.all.ToArray())
                foreach (var c in go.components.ToArray())
                    if (!c.awoken && go.activeInHierarchy) {
                        c.awoken = true;
                        c.Send("Awake");
                    }
        }

        internal static void StartCoroutine (MonoBehaviour owner, IEnumerator routine) {
            if (routine.MoveNext()) routines.Add((owner, routine, Wait(routine)));
        }

        static float Wait (IEnumerator routine) => Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);

        /// <summary>One frame: Start, the physics step, Update, coroutines, LateUpdate, OnGUI, then a pending scene load.</summary>
        public static void Frame () {
            busy = true;
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            Each("Start");
            Physics.Step();
            Each("Update");
            foreach (var r in routines.ToArray()) {
                var alive = r.owner && r.owner.gameObject.activeInHierarchy;
                if (alive && Time.time < r.until) continue;
                routines.Remove(r);
                if (alive) StartCoroutine(r.owner, r.routine);
            }
            Each("LateUpdate");
            GUILayout.next = 0;
            Each("OnGUI");
            Input.EndFrame();
            busy = false;
            if (pending != null) Load(pending, additive);
        }

        /// <summary>The message to each enabled behaviour of an active object; Start once, before its first Update.</summary>
        static void Each (string message) {
            foreach (var go in GameObject.all.ToArray())
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour b && b.enabled && !b.destroyed && b.awoken && go.activeInHierarchy && b.started != (message == "Start")) {
                        b.started = true;
                        b.Send(message);
                    }
        }
    }
}
