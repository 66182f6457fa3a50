using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using UnityEngine.UI;

namespace Tests
{
    /// <summary>
    /// Plays the game through the host as a player would, and tells what the player sees and hears.
    /// </summary>
    public static class Player
    {
        public static readonly List<string> Said = new List<string>();
        public static readonly List<MissionType> Steps = new List<MissionType>();
        public static readonly List<double> Paid = new List<double>();

        /// <summary>
        /// Starts the app; with a prefs file, progress is kept there as on a phone.
        /// </summary>
        public static void Launch(int seed = 1, string prefsFile = null)
        {
            Random.InitState(seed);
            if (prefsFile != null) Engine.PrefsFile = prefsFile;
            Engine.Said += Said.Add;
            Program.Start();
            Engine.Run(0.5f);
            Zaldefen.Missions.MainMissionsHandler.instance.MainAction += Steps.Add;
            Global.score += coins => Paid.Add(coins - Global.Scores);
        }

        public static void Do(params string[] lines)
        {
            foreach (var line in lines)
                Program.Command(line);
        }

        /// <summary>
        /// Launches and opens the game with drink n of page 1 (0 free, 1 ads, 2 coins).
        /// </summary>
        public static void ToGame(int n = 0, string prefsFile = null, int seed = 1)
        {
            Launch(seed, prefsFile);
            Do("tap Play", "wait 1", $"tap Min_{n:D2}(Clone)", "wait 3");
        }

        /// <summary>
        /// Tilts the device until the glass is empty, then holds it upright.
        /// </summary>
        public static void DrinkUp()
        {
            Do("tilt 1 0 0");
            for (var i = 0; i < 30 && !One<Game.Drink>().isEmpty; i++) Do("wait 0.5");
            Do("tilt 0 -1 0", "wait 0.5");
        }

        /// <summary>
        /// Shakes the device upright, which refills an empty glass.
        /// </summary>
        public static void Shake() => Do("tilt 0 -3 0", "tilt 0 -1 0", "wait 3");

        public static GameObject Find(string name) => Engine.FindActive(name);

        public static string Show(string name) => Program.Command("show " + name);

        /// <summary>
        /// What `show` prints in brackets on the object's own line: its sprite, and its colour when not white.
        /// </summary>
        public static string Look(string name) => Regex.Match(Show(name), @"^[^\n]*? \[([^\]]+)\]").Groups[1].Value;

        public static string Text(string name) => Find(name).GetComponent<Text>().text;

        public static T One<T>() where T : Object => Object.FindObjectsOfType<T>().Single();

        public static bool Heard(string sound) => Said.Contains("sound: " + sound);

        public static void Tap(Component c) => Engine.Tap(c.gameObject);
    }
}
