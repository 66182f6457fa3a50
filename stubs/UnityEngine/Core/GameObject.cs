// Stand-in for UnityEngine (Unity engine): GameObject, an object of the scene hierarchy holding components.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool on = true;
        internal bool asset; // a prefab asset, or a clone being made: no messages, not found
        internal bool keep;  // DontDestroyOnLoad
        Transform t;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            components.Add(t = new Transform { go = this });
            World.roots.Add(this);
        }

        public Transform transform => t;

        public GameObject gameObject => this;

        /// <summary>
        /// Any string is accepted and kept as the tag here, while Unity throws when the tag is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf => on;

        public bool activeInHierarchy => on && (t.parentT is null || t.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (on == value)
                return;
            on = value;
            World.RefreshTree(this);
        }

        // A UI component (or AddComponent<RectTransform>) makes the Transform a RectTransform.
        public T AddComponent<T>() where T : Component
        {
            if (typeof(Transform).IsAssignableFrom(typeof(T)) || typeof(UIBehaviour).IsAssignableFrom(typeof(T)))
            {
                MakeRect();
                if (t is T same)
                    return same;
            }
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.go = this;
            components.Add(c);
            World.Refresh(c);
            return c;
        }

        internal void MakeRect()
        {
            if (t is RectTransform)
                return;
            var r = new RectTransform { go = this };
            r.Take(t);
            t.destroyed = true;
            components[0] = t = r;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            (includeInactive || activeInHierarchy ? World.Walk(this, !includeInactive, new List<GameObject>()) : new List<GameObject>())
            .SelectMany(g => g.components.OfType<T>()).ToArray();

        public static GameObject Find(string name) => Engine.FindActive(name);

        /// <summary>
        /// A tag that no active scene object carries gives an empty array in this stub, whereas
        /// Unity throws for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => World.Scene(true).Where(g => g.tag == tag).ToArray();
    }
}
