/*
 * Fills the fruit popup with fruit and topping buttons for the item chosen in SelectUI, read from
 * Game.itemIndex. Initialize picks fruits according to that item's CocktailType and places them in
 * rows of five under PerentTransformToFruit. Toppings go directly under PerentTransformToToople.
 * Every spawned InstFruitButton is also added to ifbList. AdjustPopupSize grows the popup for one
 * or two rows. OnUnlock takes an unlock key and tries child IZaldefen items first, then matching
 * fruit prefabs, then matching topping prefabs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Audio;
using DG.Tweening;
using Zaldefen.UI.Buttons;
using Standard_Assets.Scripts;
using UnityEngine;
using Collection = Standard_Assets.Scripts.Collection;

namespace Zaldefen.UI.Popup {
    [Serializable]
    public class FruitType {
        public CocktailType thisTypeToStickers;
    }

    public class PopFruitHandler : MonoBehaviour, IZaldefenHandler {
        public static PopFruitHandler inst;
        public RectTransform PerentTransformToFruit, PerentTransformToToople;
        public GameObject horizontalCall;
        public GameObject ScrollRectDown;
        public int MaxFruitCount = 10;
        public List<InstFruitButton> ifbList = new List<InstFruitButton>();
        /// <summary>
        /// Popup height with no fruit rows; AdjustPopupSize adds row heights to it.
        /// </summary>
        public float sizeEmpty;
        public DateTime actualDate;

        /// <summary>
        /// The row currently receiving fruit buttons; fruitPlace replaces it when it is full.
        /// </summary>
        RectTransform _fruitPlace;

        void Awake() {
            inst = this;
        }

        /// <summary>
        /// Includes inactive children because of the true argument.
        /// </summary>
        IEnumerable<IZaldefen> ienumZaldefen => GetComponentsInChildren<IZaldefen>(true);

        /// <summary>
        /// Offers the key to child IZaldefen items, then to fruit prefabs, then to topping prefabs.
        /// Take(1) keeps the sound to one play per call.
        /// </summary>
        public void OnUnlock(string key) {
            // Concat reads a source only after the one before it is exhausted, and Take(1) stops
            // at the first element. So fruit and topping prefabs are searched only when the
            // earlier sources yield nothing. Each match is mapped to key just to feed the sound.
            Collection.ForEach(ienumZaldefen.UnlockByKey(key)
                                   .Concat(Fruits.instance.fruits.Where(go => go.GetComponent<InstFruitButton>().keyString == key).Do(InstantiateFruit).Do(_ =>
                                   {
                                       // Resizes using every IZaldefen now under the fruit parent,
                                       // the new button included.
                                       AdjustPopupSize(PerentTransformToFruit.GetComponentsInChildren<IZaldefen>(true).Length);
                                       return;
                                   }).Select(_ => key))
                                   .Concat(Fruits.instance.UpFruitAndToople.Where(go => go.GetComponent<InstFruitButton>().keyString == key).Do(InstantiateToople).Select(_ => key)).Take(1),
                _ =>
                {
                    SoundController.PlayOneShot("fx_puzzle_04");
                    return;
                });
        }

        internal void Initialize() {
            // Game.itemIndex is set by SelectUI before the scene loads and must be a valid index
            // into This_List.
            CocktailType tst = Fruits.instance.This_List[Game.itemIndex].thisTypeToStickers;

            // fruits_ is a second reference to Fruits.instance.fruits, not a new list.
            List<GameObject> fruits_ = Fruits.instance.fruits;
            List<GameObject> SpawnFruits = new List<GameObject>();
            switch (tst) {
                case CocktailType.free:
                    // The float bound is drawn again at every check. i 0–3 always pass and 6 never
                    // does, so this adds 4 to 6 fruits. Removing from this copy of the list keeps
                    // picks unique.
                    for (int i = 0; i <= UnityEngine.Random.Range(3, 5.1f); i++) {
                        GameObject fruitObject = fruits_.RandomElement_();
                        SpawnFruits.Add(fruitObject);

                        fruits_.Remove(fruitObject);
                    }

                    break;
                case CocktailType.ads:
                    // Takes the whole list, so every fruit is spawned.
                    SpawnFruits = Fruits.instance.fruits;

                    break;
                case CocktailType.coins:
                    // Same re-drawn bound: i 0–15 always pass and 21 never does, so 16 to 21
                    // fruits are picked.
                    for (int i = 0; i <= UnityEngine.Random.Range(15, 20.1f); i++) {
                        GameObject fruitObject = fruits_.RandomElement_();
                        SpawnFruits.Add(fruitObject);

                        fruits_.Remove(fruitObject);
                    }

                    break;
                default: throw new ArgumentOutOfRangeException();
            }

            // Sizes from the planned count before any button exists.
            AdjustPopupSize(SpawnFruits.Count);

            // Free items get three toppings, the one named fruit3 plus two random picks from the
            // rest; other types get every non-null topping.
            if (Fruits.instance.This_List[Game.itemIndex].thisTypeToStickers == CocktailType.free) {
                List<GameObject> timeListFruit = Fruits.instance.UpFruitAndToople.Where(t => t.name != "fruit3").ToList();
                // First throws if no topping is named fruit3.
                InstantiateToople(Fruits.instance.UpFruitAndToople.First(t => t.name == "fruit3"));
                for (int i = 0; i < 2; i++) {
                    InstantiateToople(timeListFruit.RandomElement(true));
                }
            } else {
                Collection.ForEach(Fruits.instance.UpFruitAndToople.Where(t => t != null), InstantiateToople);
            }

            // Fruits are spawned after toppings; fruitPlace starts a new horizontalCall row after
            // every fifth button.
            SpawnFruits.ForEach(InstantiateFruit);
        }

        void AdjustPopupSize(int count) {
            ScrollRectDown.SetActive(count != 0);

            RectTransform popupRt = GetComponent<RectTransform>();
            if (count == 0) {
                popupRt.sizeDelta = new Vector2(popupRt.rect.width, sizeEmpty);
            }
            else {
                float horizontalCallHeight = horizontalCall.GetComponent<RectTransform>().rect.height;
                RectTransform scrollRectRt = ScrollRectDown.GetComponent<RectTransform>();
                // Example: with horizontalCallHeight 100 and sizeEmpty 200, 3 fruits give a 320
                // popup, and 7 fruits give a 220 scroll area and a 440 popup. Counts above 10
                // leave both sizes as they were.
                if (count <= 5) {
                    scrollRectRt.sizeDelta = new Vector2(scrollRectRt.rect.width, horizontalCallHeight);
                    popupRt.sizeDelta = new Vector2(popupRt.rect.width, sizeEmpty + horizontalCallHeight + 20);
                }
                else if (count <= 10) {
                    scrollRectRt.sizeDelta = new Vector2(scrollRectRt.rect.width, horizontalCallHeight * 2 + 20f);
                    popupRt.sizeDelta = new Vector2(popupRt.rect.width, sizeEmpty + horizontalCallHeight * 2 + 40);
                }
            }
        }

        RectTransform fruitPlace {
            get {
                // A row is full at five children, matching the five-per-row steps in
                // AdjustPopupSize.
                if (_fruitPlace == null
                    || _fruitPlace.transform.childCount == 5)
                    _fruitPlace = Instantiate(horizontalCall, PerentTransformToFruit).GetComponent<RectTransform>();

                return _fruitPlace;
            }
        }

        void InstantiateFruit(GameObject prefab) {
            ifbList.Add(Instantiate(prefab, fruitPlace).GetComponent<InstFruitButton>());
        }

        void InstantiateToople(GameObject prefab) {
            // Toppings are not put in rows, yet they are still tracked in ifbList with the fruits.
            GameObject toople = Instantiate(prefab, PerentTransformToToople);
            ifbList.Add(toople.GetComponent<InstFruitButton>());
            toople.GetComponent<RectTransform>().localScale = Vector3.one;
        }
    }
}
