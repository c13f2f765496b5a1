// The host's part of the Unity engine stand-in (not Unity API; for the example and the tests): the
// scene's objects and the engine's loop. One frame is 1/targetFrameRate game seconds: pending
// Starts, due Invokes and coroutines, Update, plain 2-D physics, due Destroys, then the frame's
// input is cleared. Pause, resume and quit are sent to every MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal class Timer { public MonoBehaviour owner; public string name; public double due; public float rate; }
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public double due; }

        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static double time;
        static bool loading;

        // A fresh scene: build creates and wires its objects, then each wakes, as when the engine
        // loads a scene.
        public static void Load(Action build)
        {
            foreach (var g in objects.ToList()) g.Kill();
            timers.Clear();
            routines.Clear();
            destroys.Clear();
            touching.Clear();
            time = 0;
            AndroidActivity.adsReady = true;
            loading = true;
            build();
            loading = false;
            foreach (var g in objects.ToList()) Wake(g);
        }

        // Takes an object out of the scene: a prefab, which only Instantiate and Spawn copy.
        public static void Prefab(GameObject g)
        {
            foreach (var o in g.Tree())
            {
                o.inScene = false;
                objects.Remove(o);
            }
        }

        internal static void Wake(GameObject g)
        {
            if (loading || !g.inScene) return;
            foreach (var o in g.Tree().Where(o => o.activeInHierarchy).ToList())
                foreach (var b in o.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
                {
                    b.awoken = true;
                    b.Send("Awake");
                }
        }

        static MonoBehaviour[] Behaviours() => Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.awoken && b.enabled).ToArray();

        public static void Frame()
        {
            time += Time.deltaTime;
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                // As Unity does at launch, once after Awake.
                b.Send("OnApplicationPause", false);
                b.Send("Start");
            }
            foreach (var t in timers.Where(t => t.due <= time).ToList())
            {
                if (!timers.Contains(t)) continue;
                if (t.rate > 0) t.due += t.rate; else timers.Remove(t);
                if (t.owner.destroyed) timers.Remove(t); else t.owner.Send(t.name);
            }
            foreach (var r in routines.ToList())
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.due <= time) Step(r);
            foreach (var b in Behaviours())
                if (b.gameObject.activeInHierarchy) b.Send("Update");
            Physics(Time.deltaTime);
            foreach (var d in destroys.Where(d => d.due <= time).ToList())
            {
                destroys.Remove(d);
                if (d.obj is GameObject g) g.Kill(); else d.obj.destroyed = true;
            }
            Input.mouseDown = false;
            Input.keyUp = null;
        }

        internal static void Run(Routine r)
        {
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (!more) routines.Remove(r);
            else r.due = time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
        }

        // Bodies fall under gravity; when a body's box starts to overlap another collider, both
        // objects are told: OnTriggerEnter2D when either is a trigger, else OnCollisionEnter2D.
        static void Physics(float dt)
        {
            var bodies = Object.FindObjectsOfType<Rigidbody2D>();
            foreach (var body in bodies)
            {
                body.velocity.y -= 9.81f * dt;
                body.transform.position += (Vector3)(body.velocity * dt);
            }
            var colliders = Object.FindObjectsOfType<Collider2D>();
            touching.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
            foreach (var a in bodies.Select(b => b.GetComponent<Collider2D>()).Where(c => c != null))
                foreach (var b in colliders.Where(c => c.gameObject != a.gameObject))
                {
                    bool now = a.Overlaps(b), was = touching.Contains((a, b)) || touching.Contains((b, a));
                    if (!now)
                    {
                        touching.Remove((a, b));
                        touching.Remove((b, a));
                    }
                    else if (!was)
                    {
                        touching.Add((a, b));
                        bool trigger = a.isTrigger || b.isTrigger;
                        a.gameObject.SendMessage(trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? (object)b : new Collision2D { gameObject = b.gameObject });
                        b.gameObject.SendMessage(trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? (object)a : new Collision2D { gameObject = a.gameObject });
                    }
                }
        }

        public static void Wait(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / Time.deltaTime - 0.001); n > 0; n--) Frame();
        }

        // A click or tap on the field, in the next frame.
        public static void Tap()
        {
            Input.mouseDown = true;
            Frame();
        }

        public static void KeyUp(KeyCode key)
        {
            Input.keyUp = key;
            Frame();
        }

        // As a phone sends them: focus lost then pause, or resume then focus back.
        public static void Pause(bool paused)
        {
            if (paused)
            {
                Broadcast("OnApplicationFocus", false);
                Broadcast("OnApplicationPause", true);
            }
            else
            {
                Broadcast("OnApplicationPause", false);
                Broadcast("OnApplicationFocus", true);
            }
        }

        public static void Quit() => Broadcast("OnApplicationQuit");

        static void Broadcast(string message, params object[] args)
        {
            foreach (var b in Behaviours()) b.Send(message, args);
        }
    }
}
