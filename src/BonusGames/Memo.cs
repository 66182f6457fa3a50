/*
 * Runs the pairs memory game. InitMemo deals a pair of cards for each drawn bonus key, and the
 * reward key is one of the keys dealt. OnStartCardOpen fires as each card starts opening; it locks
 * matched pairs, turns mismatched cards back, and wins once every dealt card is face up.
 */
using System.Collections.Generic;
using System.Linq;
using Audio;
using Standard_Assets.Scripts;
using UniRx;
using UnityEngine;

namespace BonusGames {
    public class Memo : BonusGameBehaviour {
        [SerializeField] private List<Card> cards;
        [SerializeField] private float delayBeforeBack = 0.1f;

        private List<Card> inGameCards;

        protected override void OnEnable() {
            base.OnEnable();

            InitMemo();

            Card.turnSound.Select(isFace => isFace ? "fx_puzzle_05" : "fx_puzzle_06")
                .TakeUntilDisable(this)
                .Subscribe(SoundController.PlayOneShot);

            Card.onStartOpen
                .TakeUntilDisable(this)
                .Subscribe(OnStartCardOpen);
        }

        private void InitMemo() {
            cards.ForEach(c => c.gameObject.SetActive(false));

            inGameCards = new List<Card>();
            var keys = new List<string>();
            var bonusKeys = Db.Db.bonusKeysWoDrinks;
            // With fewer keys than pairs, only the first keys.Count*2 cards play. For example, 12
            // cards and 4 keys give 8 cards in 4 pairs, while 6 or more keys use all 12.
            var cardCopy = new List<Card>(bonusKeys.Count < cards.Count / 2 ? cards.GetRange(0, bonusKeys.Count * 2) : cards);
            while (cardCopy.Count != 0) {
                // Removing the key from this copy of the bonus keys stops duplicate pairs.
                var k = bonusKeys.RandomElement(true);
                var g = Db.Db.GetBonus(k);
                var card1 = cardCopy.RandomElement(true);
                var card2 = cardCopy.RandomElement(true);
                card1.Init(g);
                card2.Init(g);
                inGameCards.Add(card1);
                inGameCards.Add(card2);
                keys.Add(k);
            }

            key = keys.RandomElement();

            inGameCards.ForEach(c => c.gameObject.SetActive(true));
        }

        private void OnStartCardOpen(Card card) {
            // The opened card is already face up, so a group of two open cards with the same face
            // is a found pair and gets locked.
            inGameCards.GroupBy(c => c.isFace && c.face == card.face)
                .Where(g => g.Count() == 2 && g.Key)
                .SelectMany(g => g)
                .ForEach(c => c.active = false);

            inGameCards.Where(c => c.isFace).GroupBy(c => c.face)
                .Where(g => g.Count() != 2 && inGameCards.Count(c => c.isFace) % 2 == 0)
                .SelectMany(g => g)
                .ForEach(c => {
                             c.TurnBack(delayBeforeBack);
                             c.active = true;
                         });

            // A win needs every dealt card face up, and Win is then called by name after half a
            // second.
            if (inGameCards.Any(c => !c.isFace)) return;

            StopTimer();
            inGameCards.ForEach(c => c.active = false);
            Invoke("Win", 0.5f);
        }
    }
}
