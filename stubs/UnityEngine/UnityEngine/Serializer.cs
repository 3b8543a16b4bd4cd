// Stand-in for Unity: what Unity's serializer does to scripts. AddComponent gives serialized fields
// their defaults; Instantiate copies a GameObject tree and its serialized fields, inner references
// pointing at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Serializer
    {
        const BindingFlags Own = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static bool Stub(Type t) => t.Assembly == typeof(Object).Assembly;

        static bool Serialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

        static bool Plain(Type t) => t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t)
            && !typeof(Delegate).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray && t.GetConstructor(Type.EmptyTypes) != null;

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && !Stub(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Own))
                    if (Serialized(f)) yield return f;
        }

        internal static void Defaults(object o, int depth = 0)
        {
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                Type t = f.FieldType;
                object v = f.GetValue(o);
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                    else if (typeof(UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract) v = Activator.CreateInstance(t);
                    else if (Plain(t) && depth < 7) v = Activator.CreateInstance(t);
                    else continue;
                    f.SetValue(o, v);
                }
                if (Plain(t) && depth < 7) Defaults(v, depth + 1);
            }
        }

        internal static T Instantiate<T>(T original, Transform parent, out GameObject root) where T : Object
        {
            if (Object.Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            root = Copy(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            root.transform.Attach(parent);
            foreach (GameObject g in Engine.Tree(root)) g.scene = parent == null ? Engine.Active : parent.gameObject.scene;
            return (T)map[original];
        }

        static GameObject Copy(GameObject g, Dictionary<object, object> map)
        {
            var c = new GameObject(g.name, null) { tag = g.tag, layer = g.layer, active = g.active };
            Transform from = g.transform, to = c.transform;
            to.lp = from.lp; to.lr = from.lr; to.ls = from.ls;
            map[g] = c;
            map[from] = to;
            foreach (Component comp in g.components.Skip(1).Where(x => !x.destroyed))
            {
                var n = (Component)Activator.CreateInstance(comp.GetType(), true);
                n.gameObject = c;
                c.components.Add(n);
                map[comp] = n;
            }
            foreach (Transform child in from.children) Copy(child.gameObject, map).transform.Attach(to);
            return c;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Own))
                    if (t == typeof(MonoBehaviour) || f.IsStatic) continue;
                    else if ((Stub(t) && !f.IsNotSerialized) || Serialized(f))
                    {
                        object v = Clone(f.GetValue(from), map, out bool ok);
                        if (ok) f.SetValue(to, v);
                    }
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        static object Clone(object v, Dictionary<object, object> map, out bool ok)
        {
            ok = true;
            if (v == null) return null;
            Type t = v.GetType();
            // A Material outside the copied tree becomes a new Material that carries only its
            // colour, where Unity's Instantiate keeps the reference to the same material.
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o is Material mat ? new Material { color = mat.color } : o;
            if (t.IsValueType || v is string) return v;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Clone(a.GetValue(i), map, out _), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) n.Add(Clone(e, map, out _));
                return n;
            }
            // The copy keeps every listener, including those added by AddListener at run time;
            // Unity's Instantiate copies only persistent listeners.
            if (v is UnityEventBase e2) return e2.Copy();
            if (Plain(t))
            {
                object n = Activator.CreateInstance(t);
                CopyFields(v, n, map);
                return n;
            }
            ok = false;
            return null;
        }
    }
}
