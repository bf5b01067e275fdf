// Stand-in for the game engine's main loop: steps the frames of the loaded screen for the console
// start (example/) and the tests. Not the engine: no physics, rendering or input; whoever runs the
// frames builds each screen's objects (screens) and sends the trigger a body drives into (Enter).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public Action call;
            public float at;
        }

        // Builds the named screen's objects; set by whoever runs the frames.
        public static Action<string> screens;

        static int frames;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        static float time => frames * Time.deltaTime;

        public static IEnumerable<GameObject> objects => GameObject.all;

        public static void Load(string screen)
        {
            foreach (var root in GameObject.all.Where(o => o.transform.parent == null).ToArray())
            {
                root.Remove();
            }
            routines.Clear();
            Application.levelToLoad = null;
            screens(screen);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
            {
                Step();
            }
        }

        // One frame: Awake for newly active scripts, Start before the first Update of an enabled
        // script, Update, then the coroutines and Invokes that are due; a screen asked for loads last.
        public static void Step()
        {
            foreach (var script in Scripts().Where(awoken.Add).ToArray())
            {
                Call(script, "Awake");
            }
            foreach (var script in Scripts().Where(s => s.enabled && started.Add(s)).ToArray())
            {
                Call(script, "Start");
            }
            foreach (var script in Scripts().ToArray())
            {
                if (script.enabled && GameObject.all.Contains(script.gameObject) && script.gameObject.activeInHierarchy)
                {
                    Call(script, "Update");
                }
            }
            frames++;
            foreach (var routine in routines.Where(r => r.at <= time + 0.0001f).ToArray())
            {
                routines.Remove(routine);
                if (GameObject.all.Contains(routine.owner.gameObject))
                {
                    routine.call?.Invoke();
                    Resume(routine);
                }
            }
            if (Application.levelToLoad != null)
            {
                Load(Application.levelToLoad);
            }
        }

        // The body stands at the trigger and the trigger is sent to the scripts on the body and on
        // the objects above it.
        public static void Enter(GameObject body, Collider trigger)
        {
            body.transform.position = trigger.transform.position;
            for (var holder = body.transform; holder != null; holder = holder.parent)
            {
                foreach (var script in holder.gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    script.GetType().GetMethod("OnTriggerEnter")?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, new object[] { trigger }, null);
                }
            }
        }

        internal static void Start(MonoBehaviour owner, IEnumerator steps)
        {
            Resume(new Routine { owner = owner, steps = steps });
        }

        internal static void Later(MonoBehaviour owner, string method, float seconds)
        {
            routines.Add(new Routine { owner = owner, call = () => Call(owner, method), at = time + seconds });
        }

        static void Resume(Routine routine)
        {
            if (routine.steps != null && routine.steps.MoveNext())
            {
                routine.at = time + ((routine.steps.Current as WaitForSeconds)?.seconds ?? 0f);
                routines.Add(routine);
            }
        }

        static IEnumerable<MonoBehaviour> Scripts()
        {
            return GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>());
        }

        static void Call(MonoBehaviour script, string method)
        {
            var found = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (found != null)
            {
                ((Action)Delegate.CreateDelegate(typeof(Action), script, found))();
            }
        }
    }
}
