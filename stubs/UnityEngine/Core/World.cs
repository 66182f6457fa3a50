// Stand-in for the Unity engine's object lifecycle: the scene hierarchy, messages sent by reflection, destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static bool building; // a scene is being built: its messages wait until it is done
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Scene objects (not assets) in hierarchy order; with activeOnly, the active ones.
        internal static List<GameObject> Scene(bool activeOnly)
        {
            var list = new List<GameObject>();
            foreach (var g in roots)
                if (!g.asset)
                    Walk(g, activeOnly, list);
            return list;
        }

        internal static List<GameObject> Walk(GameObject g, bool activeOnly, List<GameObject> list)
        {
            if (activeOnly && !g.on)
                return list;
            list.Add(g);
            foreach (var c in g.transform.children)
                Walk(c.go, activeOnly, list);
            return list;
        }

        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            var i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0)
                list.RemoveAt(i);
        }

        internal static void RefreshTree(GameObject root)
        {
            foreach (var g in Walk(root, false, new List<GameObject>()))
                foreach (var c in g.components.ToArray())
                    Refresh(c);
        }

        // Brings a component to the state its object and enabled flag call for: Awake once when
        // its object is first active, then OnEnable / OnDisable.
        internal static void Refresh(Component c)
        {
            if (building && !c.destroyed)
                return;
            var active = !c.destroyed && c.go.activeInHierarchy;
            if (!active || c.go.asset)
            {
                Disable(c);
                if (!active && c is MonoBehaviour mb)
                    Coroutines.StopAll(mb);
            }
            else if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
                Refresh(c);
            }
            else if (!(c is Behaviour b) || b.on)
            {
                if (!c.live)
                {
                    c.live = true;
                    Send(c, "OnEnable");
                }
            }
            else
                Disable(c);
        }

        static void Disable(Component c)
        {
            if (c.live)
            {
                c.live = false;
                Send(c, "OnDisable");
            }
        }

        internal static void Send(Component c, string message)
        {
            var m = Method(c.GetType(), message);
            try
            {
                if (m?.Invoke(c, null) is IEnumerator routine && c is MonoBehaviour mb)
                    mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        // A parameterless instance method of any access, declared on the type or a base.
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m))
                return m;
            for (var t = type; m is null && t != typeof(Component); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        // As the engine does, a script's exception is logged and the game goes on.
        internal static void Report(Exception e)
        {
            Engine.Say("exception: " + e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine(e);
        }

        // OnDisable for all, then OnDestroy for all.
        internal static void DestroyNow(Object o)
        {
            // A Transform is silently skipped here, while Unity refuses to destroy a Transform and
            // logs an error saying to destroy its GameObject instead.
            if (o is null || o.destroyed || o is Transform)
                return;
            if (o is Component c)
            {
                Kill(c);
                RemoveRef(c.go.components, c);
            }
            else if (o is GameObject g)
            {
                var list = Walk(g, false, new List<GameObject>());
                list.ForEach(x => x.components.ToArray().ForEach(Disable));
                list.ForEach(x => x.components.ToArray().ForEach(Kill));
                g.transform.Detach();
                list.ForEach(x => x.destroyed = true);
            }
            else
                o.destroyed = true;
        }

        static void Kill(Component c)
        {
            Disable(c);
            if (c.awoken)
                Send(c, "OnDestroy");
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                Coroutines.CancelInvokes(mb);
            }
        }

        static void ForEach<T>(this T[] items, Action<T> action) => Array.ForEach(items, action);
    }
}
