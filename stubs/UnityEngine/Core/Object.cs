// Stand-in for UnityEngine (Unity engine): Object, the base of every engine object, and ScriptableObject.
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int id = ++lastId;
        internal bool destroyed;

        public virtual string name { get; set; } = "";

        static bool Dead(Object o) => o is null || o.destroyed;

        // A destroyed object equals null.
        public static implicit operator bool(Object o) => !Dead(o);

        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;

        public override int GetHashCode() => id;

        public static T Instantiate<T>(T original) where T : Object => (T)Clone.Instantiate(original, null, null, Quaternion.identity);

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            (T)Clone.Instantiate(original, parent, null, Quaternion.identity);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Clone.Instantiate(original, null, position, rotation);

        // At the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj)
                World.pendingDestroy.Add(obj);
        }

        // Keeps the object's root, with all under it.
        public static void DontDestroyOnLoad(Object target)
        {
            // A child object here makes its whole root kept, whereas Unity ignores a non-root
            // object and logs a warning.
            var t = (target as GameObject)?.transform ?? (target as Component)?.transform;
            while (t?.parentT is not null)
                t = t.parentT;
            if (t is not null)
                t.go.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        // Components of active scene objects, in hierarchy order.
        public static T[] FindObjectsOfType<T>() where T : Object =>
            World.Scene(true).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class ScriptableObject : Object
    {
    }
}
