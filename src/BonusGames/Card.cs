/*
 * A flip card for the memory games: a press toggles it. Each turn is a DOTween sequence that
 * squashes the card to zero width, swaps the icon and back objects, and scales it back up. Cards
 * marked isPhysic report their turns through two static subjects shared by every card, which the
 * games subscribe to: onStartOpen for openings and turnSound for both directions. isFace changes
 * at once, before the animation, so listeners already see the new side.
 */
using System;
using System.Collections;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BonusGames {
    public class Card : MonoBehaviour, IPointerDownHandler, IEquatable<Card> {
        [SerializeField] private GameObject icon;
        [SerializeField] private GameObject back;

        [NonSerialized] internal Sprite face;

        internal Sequence seq;

        private const float time = 0.1f;
        /// <summary>
        /// A scale with zero X is the half-way point of a flip. With time at 0.1s, a full turn
        /// lasts 0.2s.
        /// </summary>
        private static readonly Vector3 middle = new Vector3(0f, 1f, 1f);

        internal static readonly Subject<bool> turnSound = new Subject<bool>();
        internal static readonly Subject<Card> onStartOpen = new Subject<Card>();

        public bool isPhysic { private get; set; }

        public bool isFace { internal get; set; }

        public bool active {
            // Turning off raycastTarget stops the card from receiving pointer presses.
            set => GetComponent<Image>().raycastTarget = value;
        }

        public void Init(Sprite sprite, bool isPhys = true, bool active = true) {
            face = sprite;
            icon.GetComponent<Image>().sprite = sprite;
            icon.GetComponent<Image>().preserveAspect = true;
            icon.SetActive(false);
            back.SetActive(true);
            isPhysic = isPhys;
            this.active = active;

            isFace = false;
            // Creates an empty sequence so that seq is not null before the first turn.
            seq = DOTween.Sequence();
        }

        public void OnPointerDown(PointerEventData eventData) {
            if (!isFace)
                TurnFace();
            else
                TurnBack();
        }

        public bool Equals(Card other) {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return false;
            return other.face == face;
        }

        private static Sequence Turn(Card card, bool back = false) {
            return DOTween.Sequence().Pause()
             .OnStart(() => {
                          // Cards that are not physic, such as those in scripted reveals, flip
                          // without raising any events.
                          if (!card.isPhysic) return;
                          if (!back) onStartOpen.OnNext(card);
                          turnSound.OnNext(card.isFace);
                      })
             .Append(card.GetComponent<RectTransform>().DOScale(middle, time))
             .AppendCallback(() => {
                                 card.icon.SetActive(!back);
                                 card.back.SetActive(back);
                             })
             .Append(card.GetComponent<RectTransform>().DOScale(Vector3.one, time));
        }

        public void TurnFace() {
            isFace = true;
            // Killing the running turn stops two flips from animating the same card at once.
            seq.Kill();
            seq = Turn(this).Play();
        }

        private IEnumerator DelayedTurnBackRoutine(float delay) {
            yield return new WaitForSecondsRealtime(delay);
            // A TurnFace during the delay takes precedence, and the pending close is dropped.
            if (isFace) yield break;
            seq.Kill();
            seq = Turn(this, true).Play();
        }

        public void TurnBack(float delay = 0f) {
            isFace = false;
            StartCoroutine(DelayedTurnBackRoutine(delay));
        }
    }
}
