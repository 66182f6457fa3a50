// Stand-in for UnityEngine (Unity engine): Time, Input, KeyCode, Application, SystemLanguage, Screen, SleepTimeout, Debug and the field attributes.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    // Game time: a fixed step a frame, never the wall clock.
    public static class Time
    {
        internal static float delta = Engine.FrameTime;

        public static float time => (float)Engine.now;

        public static float deltaTime => delta;

        /// <summary>
        /// This is fixed at 0.02 with no setter in this stub, unlike Unity, where scripts can set
        /// fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
    }

    // Set by the host through Engine (Tap, Drag, Swipe, Key, Tilt).
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool down, up;

        public static Vector3 mousePosition { get; internal set; }

        public static Vector3 acceleration { get; internal set; } = new Vector3(0f, -1f, 0f);

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        /// <summary>
        /// Only button 0 can ever read true here, while Unity also reports the right and middle
        /// buttons (1 and 2).
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        internal static void EndFrame()
        {
            keys.Clear();
            down = up = false;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Only Russian or English comes out of this stub, while Unity reports many other system
        /// languages as well.
        /// </summary>
        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English;

        public static void OpenURL(string url) => Engine.Say("url: " + url);

        public static void Quit()
        {
            Engine.Say("quit");
            Engine.QuitRequested = true;
        }
    }

    public enum SystemLanguage
    {
        English = 10,
        Russian = 30
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Debug
    {
        public static void LogWarning(object message) => Engine.Say("warning: " + message);

        public static void LogError(object message) => Engine.Say("error: " + message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }

        public string fileName { get; set; }
    }
}
