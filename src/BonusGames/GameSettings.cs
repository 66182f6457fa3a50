/*
 * An inspector-set bundle for one bonus game: its theme clip, icon, attempts text and countdown
 * Timer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BonusGames {
    [Serializable]
    public class GameSettings {
        public BonusGame game;
        public AudioClip theme;
        public Sprite icon;
        public Text attemptsText;
        public Timer timer;
    }
}
