/*
 * Runs the cocktail memory game. Nine draws deal three cards per cocktail; the cards are shown
 * face up for the remember time, turned back, and then the show Sequenser is enabled. StartGame
 * makes the cards clickable and starts the timer. Each opening goes through OnStartCardOpen, which
 * ends the attempt on a wrong card and wins after three right ones. A lost attempt with attempts
 * left triggers OnAttemptWasted, which redeals the cards and repeats the memorise phase.
 */
using System.Collections;
using System.Linq;
using Standard_Assets.Scripts;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace BonusGames {
    public class CocktailRemember : BonusGameBehaviour {
        [SerializeField] private Card[] cards;

        [SerializeField] private Sprite blueCocktail;
        [SerializeField] private Sprite redCocktail;
        [SerializeField] private Sprite greenCocktail;
        [SerializeField] private Image cocktail;

        [SerializeField] private Sequenser show;
        [SerializeField] private Sequenser hide;

        [SerializeField] private float delay;

        protected override void OnEnable() {
            base.OnEnable();

            key = GameRewardManager.bonusKey;
            ResetCards();

            // Here an opening turn plays fx_puzzle_06 and a closing turn plays fx_puzzle_05. Memo
            // maps them the other way.
            Card.turnSound.Select(isFace => isFace ? "fx_puzzle_06" : "fx_puzzle_05")
                .TakeUntilDisable(this)
                .Subscribe(Audio.SoundController.PlayOneShot);

            Card.onStartOpen
                .TakeUntilDisable(this)
                .Subscribe(OnStartCardOpen);
        }

        protected override void OnPlay() {
            // The timer stays stopped through the memorise phase, and StartGame restarts it.
            StopTimer();
            StartCoroutine(ShowCardsRoutine());
        }

        private IEnumerator ShowCardsRoutine() {
            yield return new WaitForSecondsRealtime(delay);
            // The cards were dealt as non-physic, so this reveal raises no onStartOpen events and
            // plays no turn sounds.
            cards.ForEach(c => c.TurnFace());
            yield return new WaitForSecondsRealtime(Db.Settings.instance.cocktailRememberSettings.rememberTime);
            cards.ForEach(c => c.TurnBack());
            yield return new WaitForSecondsRealtime(delay);
            show.enabled = true;
        }

        protected override void OnAttemptWasted() {
            hide.Play(() => {
                          ResetCards();
                          OnPlay();
                      }
            );
        }

        private void ResetCards() {
            var sprites = new[] {blueCocktail, greenCocktail, redCocktail};
            var cardList = new System.Collections.Generic.List<Card>(cards);
            // The draws come from a copy, so the serialized array keeps its order. Three draws per
            // sprite give each cocktail three cards, and all of them stay locked and silent until
            // StartGame.
            foreach (var cocktail in sprites)
            for (var i = 0; i < 3; i++)
                cardList.RandomElement(true).Init(cocktail, false, false);

            // The target image is hidden and shrunk to zero until the show sequence brings it in.
            this.cocktail.SetAlpha(0f);
            this.cocktail.transform.localScale = Vector3.zero;

            this.cocktail.sprite = sprites.ToList().RandomElement();
        }

        public void StartGame() {
            cards.ForEach(c => c.isPhysic = c.active = true);

            RunTimer();
        }

        private void EndAttempt(System.Action action) {
            StopTimer();

            cards.ForEach(c => c.isPhysic = c.active = false);
            action();
        }

        private IEnumerator TurnAllBackRoutine() {
            yield return new WaitForSecondsRealtime(delay);
            cards.Where(c => c.isFace)
                 .ForEach(c => c.TurnBack());

            yield return StartCoroutine(WaitTweenCompleteRoutine(() => attempts -= 1));
        }

        private void OnStartCardOpen(Card card) {
            // Cancels any pending turn-back or tween wait from an earlier opening before this one
            // is judged.
            StopAllCoroutines();
            // A wrong card locks every card, while a right card locks only itself, so the player
            // can keep opening.
            cards.Where(c => card.face != cocktail.sprite || c == card)
                 .ForEach(c => c.isPhysic = c.active = false);

            StartCoroutine(WaitTweenCompleteRoutine(() => {
                                                        // The opening is judged once all flips finish.
                                                        // Example with a red target: opening red, red, then
                                                        // green ends the attempt, turns the open cards back
                                                        // after delay and takes one attempt, while opening
                                                        // red three times calls Win after delay.
                                                        if (cards.Any(c => c.isFace && c.face != cocktail.sprite)) {
                                                            EndAttempt(() => StartCoroutine(TurnAllBackRoutine()));
                                                            return;
                                                        }

                                                        if (cards.Count(c => c.isFace && c.face == cocktail.sprite) == 3)
                                                            EndAttempt(() => Invoke("Win", delay));
                                                    }));
        }

        private IEnumerator WaitTweenCompleteRoutine(System.Action action) {
            yield return new WaitUntil(() => cards.All(c => !c.seq.IsActive()));
            action();
        }
    }
}
