/*
 * Base for the bonus mini-games. A host calls Active to register win and fail callbacks and enable
 * the object, then OnShow to start the timer and theme and open play, and later OnHide to drop the
 * callbacks and deactivate. Subclasses drive a round through the attempts property and the OnPlay
 * and OnAttemptWasted hooks, and call Win by name. The play flag is set in OnShow and cleared by
 * Win or Fail, so at most one outcome fires per show.
 */
using System;
using Audio;
using Db;
using Zaldefen.UI.Popup;
using Standard_Assets.Scripts;
using Localizations;
using UnityEngine;
using UnityEngine.Events;

namespace BonusGames {
    public abstract class BonusGameBehaviour : MonoBehaviour {
        [SerializeField] private GameSettings settings;

        private readonly UnityEvent<string> win = new WinUnity();
        private readonly UnityEvent fail = new UnityEvent();

        private int _attempts;

        protected bool play;
        protected string key;

        private string label;

        public void Active(UnityAction<string> winAction, UnityAction failAction) {
            UnityEvents.AddAction(win, winAction);
            UnityEvents.AddAction(fail, failAction);
            gameObject.SetActive(true);
        }

        public void OnShow() {
            RunTimer();
            SoundController.PlayTheme(settings.theme);
            play = true;
            OnPlay();
        }

        public void OnHide() {
            win.RemoveAllListeners();
            fail.RemoveAllListeners();
            SoundController.StopTheme();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Only CocktailRemember takes its attempt count from settings. Every other game gets a
        /// single attempt, so its first lost attempt fails it.
        /// </summary>
        private int attemptsCount {
            get {
                switch (settings.game) {
                    case BonusGame.CocktailRemember:
                        return Settings.instance.cocktailRememberSettings.attempts;
                    default:
                        return 1;
                }
            }
        }

        /// <summary>
        /// Timer duration per game, read in Awake. A game without a case here throws.
        /// </summary>
        private int time {
            get {
                switch (settings.game) {
                    case BonusGame.Puzzle:
                        return Settings.instance.puzzleSettings.time;
                    case BonusGame.Memo:
                        return Settings.instance.memoSettings.time;
                    case BonusGame.Spinner:
                        return Settings.instance.spinnerSettings.time;
                    case BonusGame.CocktailRemember:
                        return Settings.instance.cocktailRememberSettings.time;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        internal Sprite icon => settings.icon;

        protected int attempts {
            get => _attempts;
            set {
                // The value is clamped to 0..attemptsCount. With 3 attempts, writing 3 only
                // refreshes the text, 2 or 1 resets the timer and calls OnAttemptWasted, and 0
                // calls Fail without the hook.
                _attempts = Mathf.Clamp(value, 0, attemptsCount);
                if (settings.attemptsText) settings.attemptsText.text = $@"{label}: {_attempts}";
                if (_attempts == attemptsCount) return;
                if (_attempts == 0) {
                    Fail();
                    return;
                }

                if (settings.timer) settings.timer.Reset();
                OnAttemptWasted();
            }
        }

        protected virtual void Awake() {
            if (!settings.timer) return;
            // When the timer runs out, the round loses one attempt through the attempts setter.
            settings.timer.onComplete.AddListener(() => attempts -= 1);
            settings.timer.label = Localization.GetString("time");
            settings.timer.duration = time;
            label = Localization.GetString("attempt");
        }

        protected virtual void OnEnable() {
            // Refills attempts on each enable. At the full count the setter only rewrites the
            // text.
            attempts = attemptsCount;
            if (settings.timer) settings.timer.Reset();
        }

        protected virtual void OnPlay() { }

        protected virtual void OnAttemptWasted() { }

        public void Win() {
            // The play guard stops a Win or Fail that arrives after the round has ended from
            // invoking the callbacks again.
            if (!play) return;
            play = false;
            StopTimer();
            SoundController.Play("fx_game_01");
            win.Invoke(key);
        }

        private void Fail() {
            if (!play) return;
            play = false;
            StopTimer();
            SoundController.Play("fx_game_02");
            fail.Invoke();
        }

        protected void RunTimer() {
            if (settings.timer) settings.timer.Run();
        }

        protected void StopTimer() {
            if (settings.timer) settings.timer.Stop();
        }
    }
}
