/*
 * Runs one shared confirmation popup for purchases and ad rewards. A caller first calls Init with
 * a PopupType, which stores the mode, sets the localized text and shows the body. The caller then
 * calls the matching setter to store the item: selectorInit for selector items, or gameInit,
 * glassInit or stickInit for shop buttons. Ok branches on the stored type. Purchase types deduct
 * the price from Global.Scores, report to MainMissionsHandler and unlock the item. Ad types hand
 * ApplyReward to the ad observable, which grants coins or unlocks a selector item later. Close
 * animates the body away instead.
 */
using System;
using Ads;
using Audio;
using JetBrains.Annotations;
using Zaldefen.Missions;
using Zaldefen.UI.Buttons;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Zaldefen.UI.Popup {
    public class Offers : MonoBehaviour {
        [SerializeField] Sequenser show, hide;
        [SerializeField] Text description;

        [SerializeField] GameObject bodyObject;
        internal static GameObject popup => instance.bodyObject;
        InstFruitButton fruit_object;
        GlassButton glass_object;
        StickerButton stick_object;
        /// <summary>
        /// Index into SelectUI's item buttons; it is read by Ok for SelectorBuy and by ApplyReward
        /// for ShowAdDesc.
        /// </summary>
        int selectorIndex;

        /// <summary>
        /// Set only by Init; every branch in Ok and ApplyReward switches on it.
        /// </summary>
        PopupType actualType;

        public static Offers instance { get; private set; }

        void Awake() {
            // Kept across scene loads, and the last Awake wins the static instance that every
            // static member here dereferences.
            DontDestroyOnLoad(gameObject);
            instance = this;
        }

        [UsedImplicitly]
        public void Ok() {
            MainMissionsHandler missionHandler = MainMissionsHandler.instance;

            SoundController.Play("click");
            switch (actualType) {
                case PopupType.SelectorBuy:
                    SelectUI selectUi = FindObjectOfType<SelectUI>();
                    // If the selector screen is not loaded, nothing is charged and the popup stays
                    // open.
                    if (selectUi == null) return;
                    // The drink price, the same amount SelectUI checks before it opens
                    // SelectorBuy.
                    Global.Scores -= Global.DrinkCoast;
                    selectUi.UnlockItem(selectorIndex);
                    break;
                case PopupType.MainAdd:
                case PopupType.MainNeed:
                case PopupType.ShowAdDesc:
                    // Ok grants nothing here: ApplyReward is passed to the ad observable, and the
                    // body closes right away below.
                    UnityAd.onWatchAdAccepted.OnNext(ApplyReward);
                    break;
                case PopupType.game_bay:
                case PopupType.game_bay_m:
                case PopupType.game_bay_h: {
                    // Returns with the popup still open if no button was stored; otherwise it uses
                    // whichever button the latest gameInit stored.
                    if (fruit_object == null) return;
                    Global.Scores -= fruit_object.price;
                    // Ice items are only charged and unlocked, with no mission action and no
                    // buyBuyReward key.
                    if (!fruit_object.isIce) {
                        // Toppings and fruits count toward different missions and unlock lists,
                        // both keyed by IDString.
                        if (fruit_object.isToople) {
                            missionHandler.OnMainAction(MissionType.bay_one_toople);
                            missionHandler.OnUnlockToople(fruit_object.IDString);
                        } else {
                            missionHandler.OnMainAction(MissionType.bay_fruits);
                            missionHandler.OnUnlockFruit(fruit_object.IDString);
                        }

                        // Publishes keyString, the same value PopFruitHandler.OnUnlock matches
                        // prefabs against.
                        BonusGames.GameRewardManager.buyBuyReward.OnNext(fruit_object.keyString);
                    }

                    fruit_object.SetUpLockStatus(false);
                    break;
                }
                case PopupType.glass_s:
                case PopupType.glass_m:
                case PopupType.glass_h: {
                    if (glass_object == null) return;
                    Global.Scores -= glass_object.price;
                    missionHandler.OnMainAction(MissionType.bay_one_glass);
                    // Glasses use the numeric ID and, unlike fruits and stickers, publish no
                    // buyBuyReward key.
                    missionHandler.OnUnlockGlasses(glass_object.ID);

                    glass_object.SetUpLockStatus(false);
                    break;
                }
                case PopupType.stick_s:
                case PopupType.stick_m:
                case PopupType.stick_h: {
                    if (stick_object == null) return;
                    Global.Scores -= stick_object.price;
                    missionHandler.OnMainAction(MissionType.bay_stickers);
                    missionHandler.OnUnlockStickers(stick_object.ID);

                    stick_object.SetUpLockStatus(false);
                    BonusGames.GameRewardManager.buyBuyReward.OnNext(stick_object.keyString);
                    break;
                }
                // Throws before the body is hidden, so an unlisted type leaves the popup open.
                default: throw new ArgumentOutOfRangeException();
            }

            // Hides instantly, skipping the hide sequence that Close plays.
            bodyObject.SetActive(false);
        }

        /// <summary>
        /// Only MainAdd and MainNeed grant coins (popMoneyCoins), and only ShowAdDesc unlocks the
        /// stored selector item; the other types do nothing.
        /// </summary>
        void ApplyReward() {
            // actualType is read when the ad callback fires, not when Ok handed it over, so an
            // Init in between changes what is granted.
            switch (actualType) {
                case PopupType.SelectorBuy: break;
                case PopupType.MainAdd:
                case PopupType.MainNeed: {
                    Global.Scores += Global.popMoneyCoins;
                    MainMissionsHandler.instance.OnMainAction(MissionType.watch_ads);

                    SoundController.Play("coins");
                    break;
                }
                case PopupType.game_bay: break;
                case PopupType.ShowAdDesc:
                    SelectUI selectUI = FindObjectOfType<SelectUI>();
                    // Unlocks only if the selector screen is still loaded when the ad finishes;
                    // otherwise the reward is dropped.
                    if (selectUI != null) selectUI.UnlockItem(selectorIndex);

                    break;
                case PopupType.game_bay_m:
                case PopupType.game_bay_h: break;
                case PopupType.glass_s:
                case PopupType.glass_m:
                case PopupType.glass_h: break;
                case PopupType.stick_s:
                case PopupType.stick_m:
                case PopupType.stick_h: break;
                default: throw new ArgumentOutOfRangeException();
            }
        }

        [UsedImplicitly]
        public void Close() {
            SoundController.Play("click");
            // Deactivation waits for the hide sequence's completion callback, so the body stays
            // visible while it animates.
            hide.Play(delegate { bodyObject.SetActive(false); });
        }

        internal static void Init(PopupType type_) {
            instance.actualType = type_;
            // The enum member name is the localization key, so renaming a PopupType member needs a
            // matching string entry.
            instance.description.text = Localizations.Localization.GetString(type_.ToString());
            instance.bodyObject.SetActive(true);
            instance.show.enabled = true;
        }

        /// <summary>
        /// Call after Init with SelectorBuy or ShowAdDesc, as SelectUI does; the index stays until
        /// overwritten, so each such Init needs a fresh call.
        /// </summary>
        internal static void selectorInit(int itemIndex) {
            instance.selectorIndex = itemIndex;
        }

        /// <summary>
        /// Stores the shop button for the game_bay types; Ok charges its price and clears its lock
        /// status.
        /// </summary>
        internal static void gameInit(InstFruitButton fruitObject) {
            instance.fruit_object = fruitObject;
        }

        /// <summary>
        /// Stores the glass button that the glass types charge and unlock.
        /// </summary>
        internal static void glassInit(GlassButton g_o) {
            instance.glass_object = g_o;
        }

        /// <summary>
        /// Stores the sticker button that the stick types charge and unlock.
        /// </summary>
        internal static void stickInit(StickerButton s_o) {
            instance.stick_object = s_o;
        }
    }
}
