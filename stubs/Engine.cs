// Stand-in for the Unity engine's player loop, not the engine: it builds the scenes that the start
// registers and runs their frames (Awake, Start, FixedUpdate, 2D trigger physics, Update, coroutines,
// then scene loads, with OnDestroy). Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> building;
        internal static int level, pending = -1;
        internal static AsyncOperation loading;
        static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static int frame;
        static double clock;
        static List<(IEnumerator routine, int frame, double due)> routines = new List<(IEnumerator, int, double)>();
        static HashSet<Component> awoke = new HashSet<Component>(), started = new HashSet<Component>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static List<Action> later = new List<Action>();

        public static void Register(int index, Action build)
        {
            scenes[index] = build;
        }

        // The old scene's objects and coroutines are gone, its woken scripts told by OnDestroy; statics
        // and Time.timeScale stay.
        public static void Load(int index)
        {
            foreach (Component c in awoke)
            {
                Call(c, "OnDestroy");
            }
            building = new List<GameObject>();
            routines.Clear();
            awoke.Clear();
            started.Clear();
            touching.Clear();
            pending = -1;
            loading = null;
            level = index;
            scenes[index]();
            objects = building;
            building = null;
        }

        public static void Frame()
        {
            frame++;
            clock += Time.deltaTime;
            List<GameObject> live = objects.Where(o => o.activeInHierarchy).ToList();
            Send(live, "Awake", awoke);
            Send(live, "Start", started);
            if (Time.timeScale > 0)
            {
                Send(live, "FixedUpdate", null);
                Physics(live);
            }
            Send(live, "Update", null);
            foreach (var r in routines.ToList())
            {
                if (r.frame < frame && clock >= r.due - 1e-6 && routines.Remove(r))
                {
                    Run(r.routine);
                }
            }
            List<Action> due = later;
            later = new List<Action>();
            due.ForEach(a => a());
            if (loading != null && loading.progress >= 0.9f)
            {
                AsyncOperation done = loading;
                Load(done.scene);
                done.progress = 1;
                done.isDone = true;
            }
            else if (loading != null)
            {
                loading.progress = Math.Min(0.9f, loading.progress + 0.3f);
            }
            if (pending >= 0)
            {
                Load(pending);
            }
        }

        // Runs at the end of the next frame.
        internal static void Later(Action action)
        {
            later.Add(action);
        }

        // Steps a coroutine to its next yield: null waits a frame, WaitForSeconds scaled time.
        internal static void Run(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                double wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
                routines.Add((routine, frame, clock + wait));
            }
        }

        static void Send(List<GameObject> live, string message, HashSet<Component> once, params object[] args)
        {
            foreach (GameObject o in live)
            {
                foreach (MonoBehaviour m in o.components.OfType<MonoBehaviour>().ToList())
                {
                    if (o.activeInHierarchy && (once == null || once.Add(m)))
                    {
                        Call(m, message, args);
                    }
                }
            }
        }

        // Runs the script's method of that name, public or not, if it has one.
        static void Call(Component c, string message, params object[] args)
        {
            c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args);
        }

        // Bodies move by their velocity; a collider that begins to overlap a body's collider sends
        // OnTriggerEnter2D to the scripts of both, once until they part.
        static void Physics(List<GameObject> live)
        {
            List<Collider2D> colliders = live.Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToList();
            foreach (Collider2D a in colliders.Where(c => c.GetComponent<Rigidbody2D>() != null))
            {
                Vector2 v = a.GetComponent<Rigidbody2D>().velocity;
                a.transform.position.x += v.x * Time.deltaTime;
                a.transform.position.y += v.y * Time.deltaTime;
                foreach (Collider2D b in colliders.Where(c => c != a))
                {
                    Bounds p = a.bounds, q = b.bounds;
                    bool on = a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy
                        && Math.Abs(p.center.x - q.center.x) * 2 < p.size.x + q.size.x
                        && Math.Abs(p.center.y - q.center.y) * 2 < p.size.y + q.size.y;
                    if (!on)
                    {
                        touching.Remove((a, b));
                    }
                    else if (touching.Add((a, b)))
                    {
                        Send(new List<GameObject> { a.gameObject }, "OnTriggerEnter2D", null, b);
                        Send(new List<GameObject> { b.gameObject }, "OnTriggerEnter2D", null, a);
                    }
                }
            }
        }
    }
}
