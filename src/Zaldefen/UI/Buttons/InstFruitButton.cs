/*
 * A purchasable item button. While it is locked, a click opens an offer popup for its coastType if
 * Global.Scores covers the price, or the MainNeed popup if not; once it is unlocked, each click
 * spawns a random prefab from InstObjects into the drink. The lock state is kept in PlayerPrefs as
 * "True"/"False" strings under the object name plus "_itsfruitCall". Unlock reads it, and
 * isLockKey writes it, adding "(Clone)" to names that lack it. Start runs Unlock so that isLock
 * and the lock overlay show the saved state before any click.
 */
using System;
using System.Collections.Generic;
using Audio;
using Db;
using Game;
using Zaldefen.Missions;
using Zaldefen.Mixer;
using Zaldefen.UI.Popup;
using UI;
using UI.Popup;
using UI.ScriptableObjectHandler;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;
using Random = UnityEngine.Random;

namespace Zaldefen.UI.Buttons
{
    public class InstFruitButton : MonoBehaviour,IZaldefen
    {
        public string IDString;
        public bool isLock = true;
        public GameObject lockObject;
        /// <summary>
        /// Score passed to each spawned item's SetUpScores on a normal click.
        /// </summary>
        public double stockScores = 1;

        public bool isToople,isIce;
        
        public coastType coastType;

        public Text coastText;

        internal double price => Global.GetPriceForType(coastType);

        public List<GameObject> InstObjects;

        private void Awake()
        {
            // Supplies the CanvasGroup that the click handler passes to
            // MyUtils.PlayWithIgnoreRaycast.
            gameObject.AddComponent<CanvasGroup>();
        }

        void Start()
        {
            Unlock();

            coastText.text = price.ToString();
            
            GetComponent<Button>().onClick.AddListener(() =>
            {
                if (isLock)
                {
                    MyUtils.PlayWithIgnoreRaycast(GetComponent<CanvasGroup>(), "click");

                    // Equivalent to Scores >= price: with a price of 100, a score of 120 opens the
                    // offer and a score of 80 opens the MainNeed popup.
                    if (Global.Scores - price >= 0)
                    {
                        switch (coastType)
                        {
                            // none opens no popup, but gameInit still receives this button; an
                            // unlisted value throws.
                            case coastType.none:
                                break;
                            case coastType.fruit:
                                Offers.Init(PopupType.game_bay);
                                break;
                            case coastType.fruitMedium:
                                Offers.Init(PopupType.game_bay_m);
                                break;
                            case coastType.fruitHard:
                                Offers.Init(PopupType.game_bay_h);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }

                        Offers.gameInit(this);
                    }
                    else
                        Offers.Init(PopupType.MainNeed);
                }
                else
                    Inst(PopFruitHandler.inst, MyUtils.RandomElement_<GameObject>(InstObjects),
                        TipeAddingScores.one, stockScores,isIce:isIce,isToople:isToople);
            });
        }

        /// <summary>
        /// Reads the normalized key with isLock as the default, so an item with nothing saved
        /// reports its inspector value.
        /// </summary>
        internal bool isLockKey
        {
            get
            {
                if(gameObject.name.Contains("(Clone)"))
                    return bool.Parse(PlayerPrefs.GetString(gameObject.name + "_itsfruitCall", isLock.ToString()));
                else
                    return bool.Parse(PlayerPrefs.GetString(gameObject.name + "(Clone)_itsfruitCall", isLock.ToString()));
            }
            set
            {
                if(gameObject.name.Contains("(Clone)"))
                    PlayerPrefs.SetString(gameObject.name + "_itsfruitCall",value.ToString());
                else
                    PlayerPrefs.SetString(gameObject.name + "(Clone)_itsfruitCall",value.ToString());
            }
        }

        void Unlock()
        {
            // This key uses the raw object name, so on a non-clone it differs from the one
            // isLockKey writes.
            if (PlayerPrefs.HasKey(gameObject.name + "_itsfruitCall"))
            {
                isLock = bool.Parse((PlayerPrefs.GetString(gameObject.name + "_itsfruitCall")));
            }
            else
                PlayerPrefs.SetString(gameObject.name + "_itsfruitCall", isLock.ToString());
            
            // Mirrors the state into the normalized key so that isLockKey and keyString read the
            // same value.
            isLockKey = isLock;
            lockObject.SetActive(isLock);
        }

        internal void SetUpLockStatus(bool value)
        {
            // Writes the normalized key, then Unlock rereads the raw-name key and refreshes isLock
            // and the overlay.
            isLockKey = value;
            
            Unlock();
        }

        /// <summary>
        /// Same key isLockKey uses; for example "Lime" and "Lime(Clone)" both give
        /// "Lime(Clone)_itsfruitCall".
        /// </summary>
        public string keyString => $"{this.gameObject.name}{(this.gameObject.name.Contains("(Clone)") ? string.Empty : "(Clone)")}_itsfruitCall";
        /// <summary>
        /// True if either the saved normalized value or the in-memory field says locked.
        /// </summary>
        public bool areYouLocked => isLockKey || isLock;

        public void UnlockNow() => Unlock();
       

        static private void Inst(PopFruitHandler popFruitHandler,GameObject instObject, TipeAddingScores isDouble,
            double stockScores,bool isIce,bool isToople)
        {
            if(!Drink.upside)
                return;

            // Blocks once loose items plus mixer slices reach MaxFruitCount: with a cap of 10, 6
            // rigidbodies and 4 slices block the spawn.
            if (GameUI.instance.rigibody.Count >= popFruitHandler.MaxFruitCount 
                || MixerHandler.Instance.sliceList.Count >= popFruitHandler.MaxFruitCount
                || popFruitHandler.MaxFruitCount <= GameUI.instance.rigibody.Count + MixerHandler.Instance.sliceList.Count)
            {
                // The error toast is limited to one per 5 seconds through actualDate; blocked
                // clicks inside that window do nothing.
                if((DateTime.Now - popFruitHandler.actualDate).TotalSeconds < 5)
                    return;
                
                popFruitHandler.actualDate = DateTime.Now;
                Toast.Show(Localizations.Localization.GetString("errFruits"));
                return;
            }
                

            var sownedFruit = UnityEngine.Object.Instantiate(instObject);
            var drink = UnityEngine.Object.FindObjectOfType<Drink>();
            // Picks a random point in the rectangle spanned by the two border transforms and keeps
            // the prefab's own z.
            sownedFruit.transform.position =
                new Vector3(
                    Random.Range(drink.LeftBordToCreate.position.x, drink.RightBordToCreate.position.x),
                    Random.Range(drink.LeftBordToCreate.position.y, drink.RightBordToCreate.position.y),
                    instObject.transform.position.z);
            // none gives 0 points, one gives stockScores and two gives stockScores + 1; the click
            // handler always passes one.
            switch (isDouble)
            {
                case TipeAddingScores.none:
                    sownedFruit.GetComponent<Thing>().SetUpScores(0,drink.isEmpty);

                    break;
                case TipeAddingScores.one:
                    sownedFruit.GetComponent<Thing>().SetUpScores(stockScores,drink.isEmpty);

                    break;
                case TipeAddingScores.two:
                    sownedFruit.GetComponent<Thing>().SetUpScores(stockScores+1,drink.isEmpty);

                    break;
            }

            // Registering the item lets swipes shake it and counts it toward the cap above.
            GameUI.instance.AddExtras(sownedFruit);

            // Ice takes precedence over toople when both flags are set.
            if (isIce)
                MainMissionsHandler.instance.OnMainAction(MissionType.added_ice);
            else if (isToople)
                MainMissionsHandler.instance.OnMainAction(MissionType.added_toople);
            else
                MainMissionsHandler.instance.OnMainAction(MissionType.added_fruit);


            if (drink.isEmpty)
                SoundController.Play((isIce) ? "empty_ice" : "coctail_empty");
            else
                SoundController.Play("coktail_splash");
        }
    }
}
