// Stand-in for Unity: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
// Destroyed objects compare equal to null; Destroy takes effect at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; } = "";
        internal bool destroyed;

        internal static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Serializer.Instantiate(original, null, out GameObject root);
            root.transform.position = position;
            root.transform.rotation = rotation;
            Engine.Awaken(root);
            return copy;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            T copy = Serializer.Instantiate(original, parent, out GameObject root);
            Engine.Awaken(root);
            return copy;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (!Dead(obj)) Engine.Destroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null && go.scene != null) go.transform.root.gameObject.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept;
        internal Engine.Place scene;
        string _tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Engine.Active) { }

        internal GameObject(string name, Engine.Place place)
        {
            this.name = name;
            scene = place;
            var t = new Transform();
            t.gameObject = this;
            components.Add(t);
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any tag is accepted here and null becomes Untagged, while Unity throws for a tag not
        /// defined in the project.
        /// </summary>
        public string tag { get => _tag; set => _tag = value ?? "Untagged"; }
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool live => !destroyed && scene != null && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (value == active) return;
            var before = Engine.Tree(this).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.live).ToList();
            active = value;
            if (value) Engine.Awaken(this);
            else foreach (var b in before) Engine.Send(b, "OnDisable");
        }

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(c => r.m_Type0.IsInstanceOfType(c))) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            Serializer.Defaults(c);
            components.Add(c);
            if (c is Behaviour b && live) Engine.Wake(b);
            return c;
        }

        /// <summary>
        /// The name is matched whole here, while Unity reads a '/' in it as a path through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.live && g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool awoken, started;
        internal bool live => !destroyed && gameObject.live && _enabled;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (value == _enabled) return;
                bool was = live;
                _enabled = value;
                if (value && live) Engine.Wake(this);
                if (was && !value) Engine.Send(this, "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, at = Engine.time + time });

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.Step(c);
            if (!c.done) Engine.coroutines.Add(c);
            return c;
        }
    }

    public class ScriptableObject : Object { }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
        internal long frame;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
