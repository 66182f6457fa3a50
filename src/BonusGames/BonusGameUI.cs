/*
 * Hosts the bonus-game popup. While enabled, it listens for GameRewardManager.itsAdventureTime,
 * picks the matching BonusGameBehaviour and opens the offer panel. Play swaps the offer for the
 * game and wires the game's win to OnUnlock and its fail to Close. OnUnlock records the won key
 * and shows the bonus panel, while Close hides the game and the canvas; both run their steps after
 * the hide Sequenser finishes. The selected game is kept in mgb for these later calls.
 */
using System;
using Audio;
using Db;
using Zaldefen.UI.Popup;
using UI.Popup;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace BonusGames {
    public class BonusGameUI : MonoBehaviour {
        [SerializeField] GameObject canvas;
        [SerializeField] GameObject offer;
        [SerializeField] Image icon;

        [SerializeField] private BonusGameBehaviour puzzle;
        [SerializeField] private BonusGameBehaviour memo;
        [SerializeField] private BonusGameBehaviour spinner;
        [SerializeField] private BonusGameBehaviour remember;

        [SerializeField] GameObject close;

        [SerializeField] Sequenser hide;
        [SerializeField] Sequenser show;

        [Header("Bonus")] [SerializeField] GameObject bonus;

        [SerializeField] Image _bonus;
        [SerializeField] Sequenser showBonus;
        [SerializeField] Sequenser hideBonus;
        [Header("Popups")] [SerializeField] private CheckerPopup checkerPopup;

        private BonusGameBehaviour mgb;
        private AudioClips audioClips;

        private AudioClip showClip;

        private void Awake() {
            audioClips = Settings.instance.audioClips;
        }

        private void OnEnable() {
            // Offers that arrive while the canvas is already open are dropped, and the
            // subscription ends when this component is disabled.
            GameRewardManager.itsAdventureTime
                .Where(_ => !canvas.activeSelf)
                .TakeUntilDisable(this)
                .Subscribe(bg => {
                    checkerPopup.AllAnimationClose();
                    Offers.instance.Close();
                    // A value with no case here leaves mgb on the previously chosen game.
                    switch (bg) {
                        case BonusGame.Puzzle:
                            mgb = puzzle;
                            break;
                        case BonusGame.Memo:
                            mgb = memo;
                            break;
                        case BonusGame.Spinner:
                            mgb = spinner;
                            break;
                        case BonusGame.CocktailRemember:
                            mgb = remember;
                            break;
                    }

                    icon.sprite = mgb.icon;

                    offer.SetActive(true);
                    close.SetActive(false);
                    bonus.SetActive(false);

                    canvas.SetActive(true);

                    // showClip is the offer sound here and the game sound after Play, so PlayShow
                    // plays the sound for whichever panel is opening.
                    showClip = audioClips.offerPopupOpen;
                    show.enabled = true;
                });
        }

        public void PlayShow() {
            SoundController.Play(showClip);
        }

        public void PlayHide() {
            MyUtils.Play(audioClips.offerPopupOpen);
        }

        private void Update() {
            // Escape first closes the bonus panel if it is up. Only when it is not does Escape
            // close the whole popup.
            if (!Input.GetKeyDown(KeyCode.Escape) || !canvas.activeSelf) return;
            if (bonus.activeSelf) {
                hideBonus.enabled = true;
                return;
            }

            Close();
        }

        public void OnUnlock(string key) {
            close.SetActive(true);
            _bonus.sprite = Db.Db.GetBonus(key);
            // Publishing on unlocked makes GameRewardManager unlock the key in Db.
            GameRewardManager.unlocked.OnNext(key);
            hide.Play(() => {
                        mgb.OnHide();
                        bonus.SetActive(true);
                        showBonus.enabled = true;
                    }
            );
        }

        public void Click() {
            SoundController.Click();
        }

        public void Close() {
            hide.Play(() => {
                mgb.OnHide();
                canvas.SetActive(false);
            });
        }

        public void Play() {
            showClip = audioClips.gamePopupOpen;
            close.SetActive(true);
            // The game is activated and its callbacks wired only after the offer hides. OnShow,
            // which starts the game's timer and play, then runs when the show sequence ends.
            hide.Play(() => {
                mgb.Active(OnUnlock, Close);
                show.Play(mgb.OnShow);
            });
        }
    }
}
