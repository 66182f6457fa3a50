// Stand-in for the Unity player (no Unity API): Engine, the host's and tests' side: scenes, assets, frames, input, what is shown.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        const int Steps = 5; // frames a drag or swipe moves over

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pendingScene;
        static bool loading;
        static int fixedSteps;
        internal static int frameCount;
        internal static double now;
        internal static bool inFrame;

        public static bool QuitRequested;

        // Everything a player sees or hears.
        public static event Action<string> Said;

        // After the scripts' Update and coroutines.
        public static event Action OnUpdate;

        // After the scripts' FixedUpdate and the bodies' step.
        public static event Action OnFixedUpdate;

        public static void Say(string line) => Said?.Invoke(line);

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void RegisterAsset(string path, Object asset) => Resources.assets[path] = asset;

        // A prefab asset: it and all later put under it get no messages and are not found.
        public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

        public static string PrefsFile
        {
            get => PlayerPrefs.file;
            set => PlayerPrefs.Open(value);
        }

        // Inside a frame, at its end.
        public static void LoadScene(string name)
        {
            pendingScene = name;
            if (!inFrame && !loading)
                LoadPending();
        }

        // Destroys the scene's objects but those kept, builds the next, then wakes it.
        static void LoadPending()
        {
            for (string name; (name = pendingScene) != null;)
            {
                pendingScene = null;
                if (!scenes.TryGetValue(name, out var build))
                    throw new ArgumentException("Scene '" + name + "' is not registered.");
                loading = true;
                try
                {
                    foreach (var g in World.roots.ToArray())
                        if (!g.asset && !g.keep)
                            World.DestroyNow(g);
                    World.building = true;
                    try
                    {
                        build();
                    }
                    finally
                    {
                        World.building = false;
                    }
                    foreach (var g in World.roots.ToArray())
                        if (!g.asset)
                            World.RefreshTree(g);
                }
                finally
                {
                    loading = false;
                }
            }
        }

        public static void Frame() => Frame(null);

        // pointer: the event system's part of the frame, before the scripts' Update.
        static void Frame(Action pointer)
        {
            if (inFrame)
                throw new InvalidOperationException("Engine.Frame inside a frame.");
            inFrame = true;
            try
            {
                now = ++frameCount / 60.0;
                Starts();
                for (Time.delta = 0.02f; (fixedSteps + 1) * 0.02 <= now + 1e-9; fixedSteps++)
                {
                    Send("FixedUpdate");
                    foreach (var body in Live().OfType<Rigidbody2D>())
                        if (body.simulated && !body.destroyed)
                            body.Simulate(0.02f);
                    OnFixedUpdate?.Invoke();
                }
                Time.delta = FrameTime;
                Starts();
                pointer?.Invoke();
                Send("Update");
                Coroutines.Tick();
                OnUpdate?.Invoke();
                Coroutines.EndOfFrame();
                while (World.pendingDestroy.Count > 0)
                {
                    var list = World.pendingDestroy.ToArray();
                    World.pendingDestroy.Clear();
                    Array.ForEach(list, World.DestroyNow);
                }
                LoadPending();
            }
            finally
            {
                inFrame = false;
                Input.EndFrame();
            }
        }

        static List<Component> Live() => World.Scene(true).SelectMany(g => g.components).Where(c => c.live).ToList();

        static void Starts()
        {
            foreach (var c in Live())
                if (c.live && !c.started)
                {
                    c.started = true;
                    World.Send(c, "Start");
                }
        }

        static void Send(string message)
        {
            foreach (var c in Live())
                if (c.live && c.started)
                    World.Send(c, message);
        }

        public static void Run(float seconds)
        {
            for (var end = now + seconds; now < end - 1e-6;)
                Frame();
        }

        // The k-th (from 1) active object of that name, in the order Show lists them.
        public static GameObject FindActive(string name, int k = 1) => World.Scene(true).Where(g => g.name == name).ElementAtOrDefault(k - 1);

        public static bool Tap(string name, int k = 1) => Tap(FindActive(name, k));

        // Press (one frame), then release and click (one frame).
        public static bool Tap(GameObject go)
        {
            if (!Hit(go))
                return false;
            Vector2 p = go.transform.position;
            Press(p);
            Frame(() => Fire<IPointerDownHandler>(go, h => h.OnPointerDown(Data(p))));
            Release(p);
            Frame(() =>
            {
                Fire<IPointerUpHandler>(go, h => h.OnPointerUp(Data(p)));
                if (Hit(go))
                    Fire<IPointerClickHandler>(go, h => h.OnPointerClick(Data(p)));
            });
            return true;
        }

        public static bool Drag(string name, float dx, float dy, float fx = 0, float fy = 0) => Drag(FindActive(name), dx, dy, fx, fy);

        // Press at the object's centre + (fx, fy), move by (dx, dy) over a few frames, release.
        public static bool Drag(GameObject go, float dx, float dy, float fx = 0, float fy = 0)
        {
            if (!Hit(go))
                return false;
            var start = (Vector2)go.transform.position + new Vector2(fx, fy);
            var move = new Vector2(dx, dy);
            Press(start);
            Frame(() => Fire<IPointerDownHandler>(go, h => h.OnPointerDown(Data(start))));
            for (var i = 1; i <= Steps; i++)
            {
                var first = i == 1;
                var at = start + move * i / Steps;
                Input.mousePosition = at;
                Frame(() =>
                {
                    // OnBeginDrag comes with the first move whatever its length, even a zero one,
                    // while Unity's event system waits until the pointer passes its drag
                    // threshold.
                    if (first)
                        Fire<IBeginDragHandler>(go, h => h.OnBeginDrag(Data(start)));
                    Fire<IDragHandler>(go, h => h.OnDrag(Data(at, move / Steps)));
                });
            }
            var end = start + move;
            Release(end);
            // No OnEndDrag or OnDrop is sent on release, unlike Unity's event system, which sends
            // OnEndDrag to the dragged object and OnDrop to a handler under the pointer.
            Frame(() => Fire<IPointerUpHandler>(go, h => h.OnPointerUp(Data(end))));
            return true;
        }

        // Mouse press at (0, 0), move by (dx, dy) and release, with no UI target.
        public static void Swipe(float dx, float dy)
        {
            Press(Vector2.zero);
            Frame();
            for (var i = 1; i <= Steps; i++)
            {
                Input.mousePosition = new Vector2(dx, dy) * i / Steps;
                Frame();
            }
            Release(new Vector2(dx, dy));
            Frame();
        }

        public static void Key(KeyCode key)
        {
            Input.keys.Add(key);
            Frame();
        }

        public static void Tilt(Vector3 acceleration)
        {
            Input.acceleration = acceleration;
            Frame();
        }

        static void Press(Vector2 p)
        {
            Input.mousePosition = p;
            Input.down = true;
        }

        static void Release(Vector2 p)
        {
            Input.mousePosition = p;
            Input.up = true;
        }

        static PointerEventData Data(Vector2 position, Vector2 delta = default) => new PointerEventData { position = position, delta = delta };

        // An active object with an enabled Graphic that takes raycasts, under no CanvasGroup that blocks them.
        static bool Hit(GameObject go)
        {
            // Nothing covering the object is checked, while Unity's GraphicRaycaster gives the
            // press to the topmost graphic under the pointer.
            if (!go || go.asset || !go.activeInHierarchy || !go.GetComponents<Graphic>().Any(g => g.enabled && g.raycastTarget))
                return false;
            // The walk up never stops at a CanvasGroup with ignoreParentGroups, as it does in
            // Unity, so any blocking group above counts.
            for (var t = go.transform; t is not null; t = t.parentT)
                if (t.go.GetComponents<CanvasGroup>().Any(g => g.enabled && !g.blocksRaycasts))
                    return false;
            return true;
        }

        // To all handling components of the nearest object, from the target up its parents, that has one.
        static void Fire<T>(GameObject target, Action<T> call)
        {
            if (!target || !target.activeInHierarchy)
                return;
            for (var t = target.transform; t is not null; t = t.parentT)
            {
                var handlers = t.go.components.Where(c => c is T && (!(c is Behaviour b) || b.on)).Cast<T>().ToList();
                foreach (var h in handlers)
                {
                    try
                    {
                        call(h);
                    }
                    catch (Exception e)
                    {
                        World.Report(e);
                    }
                }
                if (handlers.Count > 0)
                    return;
            }
        }

        // Active objects (under name, or all) as an indented tree: name, local position, a Text's
        // text, an Image's (unless clear) or SpriteRenderer's sprite, and its colour unless white.
        public static string Show(string name = null)
        {
            var sb = new StringBuilder();
            var top = name == null ? World.Scene(true).Where(g => g.transform.parentT is null) : new[] { FindActive(name) }.Where(g => g);
            foreach (var g in top)
                Print(g, 0, sb);
            return sb.ToString();
        }

        static void Print(GameObject g, int depth, StringBuilder sb)
        {
            var p = g.transform.localPosition;
            sb.Append(' ', depth * 2).Append(g.name).Append(" (").Append(F(p.x)).Append(", ").Append(F(p.y)).Append(')');
            var text = g.GetComponent<Text>();
            if (text && text.enabled && !string.IsNullOrEmpty(text.text))
                sb.Append(" \"").Append(text.text).Append('"');
            var image = g.GetComponent<Image>();
            var renderer = g.GetComponent<SpriteRenderer>();
            var shownImage = image && image.enabled && image.sprite && image.color.a > 0;
            var sprite = shownImage ? image.sprite : renderer && renderer.enabled ? renderer.sprite : null;
            if (sprite)
            {
                var c = shownImage ? image.color : renderer.color;
                var rgb = Hex(c.r) + Hex(c.g) + Hex(c.b);
                sb.Append(" [").Append(sprite.name).Append(rgb == "FFFFFF" ? "" : " #" + rgb).Append(']');
            }
            sb.Append('\n');
            foreach (var c in g.transform.children)
                if (c.go.activeSelf)
                    Print(c.go, depth + 1, sb);
        }

        static string Hex(float v) => ((int)Math.Round(Mathf.Clamp(v, 0f, 1f) * 255)).ToString("X2");

        static string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
