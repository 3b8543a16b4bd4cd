// Stand-in for Unity: the engine's inside. Messages by name, the frame loop, timers and coroutines,
// deferred destroys, contacts begun and ended by the host, scene loads at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal sealed class Place { internal string name; }
        internal sealed class Timer { internal MonoBehaviour owner; internal string method; internal double at; }
        internal sealed class Contact { internal GameObject a, b; internal bool live; }

        internal static Place Active = new Place { name = "scene" };
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        internal static readonly List<Contact> contacts = new List<Contact>();
        internal static readonly List<Exception> errors = new List<Exception>();
        internal static readonly List<string> log = new List<string>();
        internal static double time, accumulator;
        internal static long frame;
        internal static bool inFixed, initialized;
        internal static string pendingLoad;
        internal static AsyncOperation pendingOperation;
        const double Eps = 1e-6;

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo Method(Type type, string name, int count)
        {
            if (methods.TryGetValue((type, name, count), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == count);
            return methods[(type, name, count)] = m;
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            MethodInfo m = Method(c.GetType(), message, args.Length);
            if (m == null) return;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Report(Exception e)
        {
            errors.Add(e);
            Console.Error.WriteLine(e);
        }

        internal static IEnumerable<GameObject> Tree(GameObject g) =>
            new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        internal static void Wake(Behaviour b)
        {
            if (b.destroyed || !b.gameObject.live) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.live) Send(b, "OnEnable");
        }

        internal static void Awaken(GameObject root)
        {
            foreach (GameObject g in Tree(root).ToList())
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList()) Wake(b);
        }

        static List<Behaviour> Behaviours() =>
            objects.Where(g => g.live).SelectMany(g => g.components.OfType<Behaviour>()).ToList();

        static void Run(string message, bool started = true)
        {
            foreach (Behaviour b in Behaviours())
                if (b.live && b.started == started)
                {
                    if (!started) b.started = true;
                    Send(b, message);
                }
        }

        internal static void Frame()
        {
            if (!initialized)
            {
                initialized = true;
                foreach (MethodInfo m in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name == "Assembly-CSharp")
                    .SelectMany(a => a.GetTypes()).SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))))
                    m.Invoke(null, null);
            }
            frame++;
            // Each frame advances time by a fixed 0.02 s scaled by timeScale, unlike Unity, where
            // the length of a frame follows the real clock.
            double step = 0.02 * Time.timeScale;
            time += step;
            accumulator += step;
            Input.BeginFrame();
            Run("Start", false);
            while (accumulator >= Time.fixedDeltaTime - Eps)
            {
                accumulator -= Time.fixedDeltaTime;
                inFixed = true;
                Run("FixedUpdate");
                foreach (Contact c in contacts.ToList())
                {
                    Refresh(c);
                    if (c.live) Pair(c, "Stay");
                }
                inFixed = false;
                Run("Start", false);
            }
            Run("Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner.destroyed || !c.owner.gameObject.live) { coroutines.Remove(c); continue; }
                if (c.frame <= frame && time >= c.resumeAt - Eps) Step(c);
                if (c.done) coroutines.Remove(c);
            }
            foreach (Timer t in timers.ToList())
                if (time >= t.at - Eps)
                {
                    timers.Remove(t);
                    if (!t.owner.destroyed) Send(t.owner, t.method);
                }
            Run("LateUpdate");
            foreach (var d in destroys.ToList())
                if (time >= d.at - Eps)
                {
                    destroys.Remove(d);
                    DestroyNow(d.obj);
                }
            objects.RemoveAll(g => g.destroyed);
            if (pendingLoad != null) Load();
            Input.EndFrame();
        }

        internal static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
                c.frame = frame + 1;
                c.resumeAt = c.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
            }
            catch (Exception e) { c.done = true; Report(e); }
        }

        internal static void Destroy(Object obj, float t) => destroys.Add((obj, time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            // Destroying a Transform here destroys its whole game object, where Unity refuses to
            // destroy a Transform component.
            if (obj is Component comp && !(obj is Transform))
            {
                if (comp is Behaviour b) End(b);
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
                return;
            }
            GameObject go = obj as GameObject ?? ((Transform)obj).gameObject;
            List<GameObject> tree = Tree(go).ToList();
            foreach (GameObject g in tree)
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList()) End(b);
            go.transform.Attach(null);
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            foreach (Contact c in contacts.Where(c => c.a.destroyed || c.b.destroyed).ToList())
            {
                contacts.Remove(c);
                if (!c.live) continue;
                if (c.a.destroyed) (c.a, c.b) = (c.b, c.a);
                if (!c.a.destroyed) Message(c.a, "Exit", c.b);
            }
        }

        static void End(Behaviour b)
        {
            if (b.live) Send(b, "OnDisable");
            if (b.awoken) Send(b, "OnDestroy");
        }

        static void Load()
        {
            string name = pendingLoad;
            pendingLoad = null;
            foreach (GameObject g in objects.Where(g => g.scene != null && g.transform.parent == null && !g.kept).ToList())
                DestroyNow(g);
            objects.RemoveAll(g => g.destroyed);
            Active = new Place { name = name };
            if (pendingOperation != null) pendingOperation.done = true;
            pendingOperation = null;
            SceneManager.Loaded(new Scene(name));
        }

        /// <summary>
        /// An object in a contact that has no 2D collider gets a BoxCollider2D added here, whereas
        /// in Unity an object without a collider takes part in no contact.
        /// </summary>
        static Collider2D Collider(GameObject g) =>
            g.GetComponent<Collider2D>() ?? g.AddComponent<BoxCollider2D>();

        /// <summary>
        /// Contacts begin only when the host calls this: no shapes or positions are tested and no
        /// Rigidbody2D is needed, unlike Unity's physics, which finds overlaps itself.
        /// </summary>
        internal static void Touch(GameObject a, GameObject b)
        {
            var c = new Contact { a = a, b = b };
            contacts.Add(c);
            Refresh(c);
        }

        internal static void Part(GameObject a, GameObject b)
        {
            foreach (Contact c in contacts.Where(c => (c.a == a && c.b == b) || (c.a == b && c.b == a)).ToList())
            {
                contacts.Remove(c);
                if (c.live) Pair(c, "Exit");
            }
        }

        static void Refresh(Contact c)
        {
            bool now = c.a.live && c.b.live && Collider(c.a).enabled && Collider(c.b).enabled;
            if (now == c.live) return;
            c.live = now;
            Pair(c, now ? "Enter" : "Exit");
        }

        static void Pair(Contact c, string phase)
        {
            Message(c.a, phase, c.b);
            Message(c.b, phase, c.a);
        }

        // Sends to `to` the message of a contact with `other`.
        static void Message(GameObject to, string phase, GameObject other)
        {
            Collider2D mine = Collider(to), theirs = Collider(other);
            object arg = theirs;
            string message = "OnTrigger" + phase + "2D";
            if (!mine.isTrigger && !theirs.isTrigger)
            {
                // The reported contact point is the midpoint of the two objects' positions, not
                // the point where their shapes meet as in Unity.
                Vector3 p = (to.transform.position + other.transform.position) * 0.5f;
                arg = new Collision2D(other, theirs, new ContactPoint2D { point = p });
                message = "OnCollision" + phase + "2D";
            }
            foreach (Behaviour b in to.components.OfType<Behaviour>().ToList())
                if (b.live) Send(b, message, arg);
        }
    }
}
