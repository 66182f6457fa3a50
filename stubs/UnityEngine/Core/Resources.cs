// Stand-in for UnityEngine (Unity engine): Resources and ResourceRequest, over the assets the host registers and Resources/<path>.json beside the program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        // A ScriptableObject nobody registered is read from its JSON file (fields by name).
        public static T Load<T>(string path) where T : Object
        {
            if (assets.TryGetValue(path, out var a))
                return As<T>(a);
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            // Only ScriptableObjects come from files here, read from JSON. Any other type that the
            // host has not registered gives null, unlike Unity, which also loads textures,
            // prefabs, audio and other assets from Resources folders.
            if (!typeof(ScriptableObject).IsAssignableFrom(typeof(T)) || !File.Exists(file))
                return null;
            using var doc = JsonDocument.Parse(File.ReadAllText(file));
            var so = (T)Read(typeof(T), doc.RootElement);
            so.name = Path.GetFileName(path);
            assets[path] = so;
            return so;
        }

        // The assets directly in the folder, in name order.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var prefix = path.TrimEnd('/') + "/";
            return assets.Where(p => p.Key.StartsWith(prefix, StringComparison.Ordinal) && p.Key.IndexOf('/', prefix.Length) < 0)
                .OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => As<T>(p.Value)).Where(x => x is not null).ToArray();
        }

        /// <summary>
        /// The asset is loaded at once, during this call, and only isDone waits until the next
        /// frame, whereas Unity loads in the background.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest(Load<T>(path), Engine.frameCount + 1);

        // A prefab stands for any of its components.
        static T As<T>(Object a) where T : Object => a as T ?? (a is GameObject g ? g.GetComponent<T>() : null);

        static object Read(Type t, JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Null:
                    return null;
                case JsonValueKind.String:
                    var s = e.GetString();
                    return typeof(Object).IsAssignableFrom(t) ? Named(t, s) : t.IsEnum ? Enum.Parse(t, s) : s;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return e.GetBoolean();
                case JsonValueKind.Number:
                    return t.IsEnum ? Enum.ToObject(t, e.GetInt64()) : Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
                case JsonValueKind.Array:
                    var item = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    var items = e.EnumerateArray().Select(x => Read(item, x)).ToArray();
                    var list = t.IsArray ? Array.CreateInstance(item, items.Length) : (IList)Activator.CreateInstance(t);
                    for (var i = 0; i < items.Length; i++)
                        if (t.IsArray)
                            list[i] = items[i];
                        else
                            list.Add(items[i]);
                    return list;
                default:
                    var o = Activator.CreateInstance(t, true);
                    foreach (var p in e.EnumerateObject())
                    {
                        var f = Clone.Fields(t).FirstOrDefault(x => x.Name == p.Name);
                        f?.SetValue(o, Read(f.FieldType, p.Value));
                    }
                    return o;
            }
        }

        // The asset registered under that path, else a blank placeholder of that name.
        static Object Named(Type t, string name)
        {
            if (assets.TryGetValue(name, out var a) && t.IsInstanceOfType(a))
                return a;
            if (placeholders.TryGetValue(t.Name + ":" + name, out var p))
                return p;
            if (t == typeof(Sprite))
                p = Sprite.Create(new Texture2D(256, 256), new Rect(0, 0, 256, 256), new Vector2(0.5f, 0.5f));
            else if (t == typeof(Texture2D))
                p = new Texture2D(256, 256);
            else if (t == typeof(AudioClip))
                p = AudioClip.Create(name, 44100, 1, 44100, false);
            else
                return null;
            p.name = name;
            return placeholders[t.Name + ":" + name] = p;
        }
    }

    // Done on a later frame.
    public class ResourceRequest
    {
        readonly int frame;

        internal ResourceRequest(Object asset, int frame)
        {
            this.asset = asset;
            this.frame = frame;
        }

        public bool isDone => Engine.frameCount >= frame;

        public Object asset { get; }
    }
}
