// Stand-in for UnityEngine (Unity engine): Transform and RectTransform (a parent hierarchy; world values follow the parents), RectTransformUtility.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp;
        Quaternion lr = Quaternion.identity;
        Vector3 ls = Vector3.one;

        public Vector3 localPosition { get => lp; set => lp = value; }

        public Quaternion localRotation { get => lr; set => lr = value; }

        public Vector3 localScale { get => ls; set => ls = value; }

        public Vector3 position
        {
            get => parentT is null ? lp : parentT.ToWorld(lp);
            set => lp = parentT is null ? value : parentT.ToLocal(value);
        }

        public Quaternion rotation
        {
            get => parentT is null ? lr : parentT.rotation * lr;
            set => lr = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        /// <summary>
        /// This is read-only here, while Unity also lets eulerAngles be set.
        /// </summary>
        public Vector3 eulerAngles => rotation.eulerAngles;

        public Transform parent { get => parentT; set => SetParent(value); }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetAsLastSibling() => Attach(parentT);

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (var t = p; t is not null; t = t.parentT)
                if (ReferenceEquals(t, this))
                    return;
            if (ReferenceEquals(p, parentT))
                return;
            Vector3 wp = position, ws = Scale;
            var wr = rotation;
            Attach(p);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                ls = p is null ? ws : Div(ws, p.Scale);
            }
            if (p is not null && p.go.asset)
                World.Walk(go, false, new List<GameObject>()).ForEach(g => g.asset = true);
            World.RefreshTree(go);
        }

        // Last among its siblings under p (or among the roots).
        internal void Attach(Transform p)
        {
            Detach();
            parentT = p;
            if (p is null)
                World.roots.Add(go);
            else
                p.children.Add(this);
        }

        internal void Detach()
        {
            if (parentT is null)
                World.RemoveRef(World.roots, go);
            else
                World.RemoveRef(parentT.children, this);
        }

        // Takes the place of the Transform it replaces.
        internal void Take(Transform old)
        {
            lp = old.lp;
            lr = old.lr;
            ls = old.ls;
            parentT = old.parentT;
            if (parentT is not null)
                parentT.children[parentT.children.FindIndex(c => ReferenceEquals(c, old))] = this;
            foreach (var c in old.children)
            {
                c.parentT = this;
                children.Add(c);
            }
        }

        internal Vector3 Scale => parentT is null ? ls : Mul(parentT.Scale, ls);

        internal Vector3 ToWorld(Vector3 p)
        {
            var v = lp + lr * Mul(ls, p);
            return parentT is null ? v : parentT.ToWorld(v);
        }

        internal Vector3 ToLocal(Vector3 w) => Div(Quaternion.Inverse(lr) * ((parentT is null ? w : parentT.ToLocal(w)) - lp), ls);

        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));

        static float Div(float a, float b) => b == 0f ? 0f : a / b;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        /// <summary>
        /// The rect is always centred on the object, with sizeDelta as its size, while Unity's rect
        /// also follows the pivot and, for stretched anchors, the parent's size.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);
    }

    public static class RectTransformUtility
    {
        // Screen points are world points (x, y) here.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // This ignores cam and the rectangle's rotation and always returns true, while Unity
            // casts a ray through the camera onto the rectangle's plane and returns false when it
            // misses.
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }
}
