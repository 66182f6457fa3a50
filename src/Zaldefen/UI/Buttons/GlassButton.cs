/*
 * Drives one glass button in a selection list. Init copies the sprite, lock flag and cost type
 * from a Glasses record, shows the lock overlay and price, and wires the button click and the
 * popup's SelectGlassResult event. Clicking an unlocked glass asks the popup to select it.
 * Clicking a locked one opens an offer popup when Global.Scores covers the price, and the MainNeed
 * popup otherwise. SetUpLockStatus writes the lock flag back to the Glasses record and refreshes
 * the overlay.
 */
using System;
using Audio;
using Game;
using Zaldefen;
using Zaldefen.UI.Popup;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;
using Random = UnityEngine.Random;

namespace Zaldefen.UI.Buttons
{
    public class GlassButton : MonoBehaviour
    {
        public GameObject lockObject;
        public GameObject SelectedObject;
        
        [HideInInspector]
        public Glasses GlassInfo;
        public coastType coastType;
        public Text coastText;
        public string ID;

        public bool isLock = true;
        
        /// <summary>
        /// Recomputed from Global on every read, so it follows whatever coastType Init last set.
        /// </summary>
        internal double price => Global.GetPriceForType(coastType);

        private void Awake()
        {
            // Click's locked-sound path fetches this CanvasGroup.
            gameObject.AddComponent<CanvasGroup>();
        }

        internal void Init(Glasses inGlasses)
        {
            this.ID = inGlasses.ID;
            
            GlassInfo = inGlasses;
            GetComponent<Image>().sprite = inGlasses.SpriteButton;
            isLock = inGlasses.isLock;
            coastType = inGlasses.coastType;

            SelectedObject.SetActive(false);
            Unlock();

            coastText.text = price.ToString();

            // Subscribed again on each Init call. The marker takes the reported status only on the
            // button whose GlassInfo matches the reported glass by the != comparison, and every
            // other button hides its marker.
            GameUI.instance.GASPop.SelectGlassResult += (glasses, status) =>
            {
                SelectedObject.SetActive(glasses != GlassInfo ? false : status);
            };
            
            GetComponent<Button>().onClick.AddListener(() =>
            {
                Click();
            });
        }
        

        /// <summary>
        /// mute only skips the sound; the unlock or select logic below still runs.
        /// </summary>
        internal void Click(bool mute = false)
        {
            if (!mute)
            {
                if (GlassInfo.isLock)
                {
                    MyUtils.PlayWithIgnoreRaycast( GetComponent<CanvasGroup>(), "click");
                }
                else
                {
                    SoundController.Play("click", false);
                }   
            }

            // Reads GlassInfo.isLock, which SetUpLockStatus changes, as the sound branch above does.
            if (GlassInfo.isLock)
            {
                // Example: with Scores 100 and price 150, the result is -50, so the MainNeed popup
                // opens instead of an offer.
                if (Global.Scores - price >= 0)
                {
                    //кликнули по замочку            
                    switch (GlassInfo.coastType)
                    {
                        case coastType.glass_s_c:
                            Offers.Init(PopupType.glass_s);
                            break;
                        case coastType.glass_m_c:
                            Offers.Init(PopupType.glass_m);
                            break;
                        case coastType.glass_h_c:
                            Offers.Init(PopupType.glass_h);
                            break;
                        case coastType.none:
                            break;
                        case coastType.drink:
                            break;
                        case coastType.fruit:
                            break;
                        case coastType.fruitMedium:
                            break;
                        case coastType.fruitHard:
                            break;
                        default:
                            // Any coastType value not listed above throws here.
                            throw new ArgumentOutOfRangeException();
                    }

                    // Runs for every listed case, including cost types that open no popup above.
                    Offers.glassInit(this);
                }
                else
                {
                    Offers.Init(PopupType.MainNeed);
                }
            }
            else
            {
                GameUI.instance.GASPop.OnSelectGlass(GlassInfo);
            }
        }

        void Unlock()
        {
            lockObject.SetActive(GlassInfo.isLock);
        }

        internal void SetUpLockStatus(bool value)
        {
            // Writes to the Glasses record itself, so other code holding the same object sees the
            // change.
            GlassInfo.isLock = value;
            Unlock();
        }
    }
}
