using System;
using System.Globalization;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Plays the engine's part: registers the scenes and assets, loads "Start", runs frames and
    /// reads one command a line from standard input (see README.md).
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Engine.PrefsFile = "playerprefs.json";
            Engine.Said += Console.WriteLine;
            Start();
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                var shown = Command(line);
                if (shown != null) Console.Write(shown);
            }
        }

        /// <summary>
        /// Registers everything and loads the start screen, as launching the app does.
        /// </summary>
        public static void Start()
        {
            Assets.Register();
            Scenes.Register();
            Engine.LoadScene("Start");
            Engine.Frame();
        }

        /// <summary>
        /// Runs one command; returns what "show" prints, else null.
        /// </summary>
        public static string Command(string line)
        {
            var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return null;
            float F(int i) => w.Length > i ? float.Parse(w[i], CultureInfo.InvariantCulture) : 0f;
            switch (w[0])
            {
                case "tap":
                    if (!Engine.Tap(w[1], w.Length > 2 ? int.Parse(w[2]) : 1)) Console.WriteLine("nothing to tap: " + w[1]);
                    break;
                case "drag":
                    if (!Engine.Drag(w[1], F(2), F(3), F(4), F(5))) Console.WriteLine("nothing to drag: " + w[1]);
                    break;
                case "key":
                    Engine.Key(Enum.Parse<KeyCode>(w[1]));
                    break;
                case "tilt":
                    Engine.Tilt(new Vector3(F(1), F(2), F(3)));
                    break;
                case "swipe":
                    var dx = w[1] == "left" ? -200f : w[1] == "right" ? 200f : 0f;
                    Engine.Swipe(dx, w[1] == "up" ? 200f : w[1] == "down" ? -200f : 0f);
                    break;
                case "wait":
                    Engine.Run(F(1));
                    break;
                case "show":
                    Engine.Frame();
                    return Engine.Show(w.Length > 1 ? w[1] : null);
                case "quit":
                    Engine.QuitRequested = true;
                    return null;
                default:
                    Console.WriteLine("unknown command: " + w[0]);
                    break;
            }

            Engine.Frame();
            return null;
        }
    }
}
