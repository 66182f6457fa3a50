// Stand-in for UnityEngine (Unity engine): what Instantiate copies, by the engine's serialization rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Clone
    {
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        // The whole hierarchy of a GameObject or Component with all components; returns the clone of original.
        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion rotation)
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src is null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Copy(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var root = Make(src, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform))
                    Copy(c, pair.Value, map, 0);
            root.name = src.name + "(Clone)";
            if (position.HasValue)
            {
                root.transform.localPosition = position.Value;
                root.transform.localRotation = rotation;
            }
            if (parent is not null)
                root.transform.Attach(parent);
            var asset = parent is not null && parent.go.asset;
            foreach (var g in map.Values.OfType<GameObject>())
                g.asset = asset;
            if (!asset)
                World.RefreshTree(root);
            return (Object)map[original];
        }

        // Components made with their field initializers; enabled, tag, active flag and transform copied.
        static GameObject Make(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { asset = true, tag = src.tag, on = src.on };
            var from = src.transform;
            if (from is RectTransform r)
            {
                g.MakeRect();
                ((RectTransform)g.transform).sizeDelta = r.sizeDelta;
            }
            g.transform.localPosition = from.localPosition;
            g.transform.localRotation = from.localRotation;
            g.transform.localScale = from.localScale;
            map[src] = g;
            map[from] = g.transform;
            foreach (var c in src.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                if (n is Behaviour b)
                    b.on = ((Behaviour)c).on;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (var child in from.children)
                Make(child.go, map).transform.Attach(g.transform);
            return g;
        }

        // Serialized fields: the scripts' public or [SerializeField] ones, all of the engine's own
        // types; never readonly, [NonSerialized] or delegate fields.
        internal static FieldInfo[] Fields(Type type)
        {
            if (fields.TryGetValue(type, out var found))
                return found;
            var list = new List<FieldInfo>();
            for (var t = type; t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) &&
                 t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType) &&
                                (t.Assembly == typeof(Object).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField)))));
            return fields[type] = list.ToArray();
        }

        static void Copy(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (var f in Fields(src.GetType()))
                if (Value(f.GetValue(src), map, depth, out var v))
                    f.SetValue(dst, v);
        }

        // The value a clone gets; false where the engine would not serialize it (the clone keeps its own).
        // References into the cloned hierarchy point at the clones; [Serializable] classes, lists and
        // arrays are copied; a UnityEvent's listeners on objects in the hierarchy move to their clones.
        static bool Value(object v, Dictionary<object, object> map, int depth, out object result)
        {
            result = v;
            var t = v?.GetType();
            // A null field stays null in the clone, while Unity's serializer gives a null field of
            // a [Serializable] class of the scripts a new instance.
            if (v is null || v is string || t.IsPrimitive || t.IsEnum)
                return true;
            if (v is Object o)
            {
                result = map.TryGetValue(o, out var clone) ? clone : o;
                return true;
            }
            if (v is UnityEventBase e)
            {
                var n = (UnityEventBase)Activator.CreateInstance(t, true);
                n.calls.AddRange(e.calls.Select(d => d.Target is Object target && map.TryGetValue(target, out var to)
                    ? Delegate.CreateDelegate(d.GetType(), to, d.Method)
                    : d));
                result = n;
                return true;
            }
            if (depth > 10)
                return false;
            if (t.IsArray)
            {
                var a = (Array)v;
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (var i = 0; i < a.Length; i++)
                    if (Value(a.GetValue(i), map, depth + 1, out var x))
                        n.SetValue(x, i);
                result = n;
                return true;
            }
            // Lists of lists and arrays of arrays are copied too, which Unity's serializer leaves
            // out.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v)
                    n.Add(Value(x, map, depth + 1, out var y) ? y : null);
                result = n;
                return true;
            }
            if (!t.IsSerializable || t.Assembly == typeof(object).Assembly)
                return t.IsValueType; // plain structs (vectors, colours) by value
            // The copy takes the value's runtime type, while Unity, without [SerializeReference],
            // serializes the field as its declared type and drops a subclass's extra data.
            Copy(v, result = Activator.CreateInstance(t, true), map, depth + 1);
            return true;
        }
    }
}
