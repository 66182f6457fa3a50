/*
 * Shows one sticker as a Unity button with its price and lock overlay, and sends clicks either to
 * an offer popup or to sticker selection. Init copies a Stickers record and subscribes to the
 * popup's selection event. Lock state is kept on that shared record, and SetUpLockStatus rewrites
 * it and refreshes the overlay.
 */
using System;
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace Zaldefen.UI.Buttons {
	public class StickerButton : MonoBehaviour, IZaldefen {
		internal double price => Global.GetPriceForType(coastType);

		public GameObject lockObject;
		public GameObject SelectedObject;
		public global::Game.Stickers SickerInfo;
		public coastType coastType;
		public Text coastText;
		public string ID;
		public bool isLock = true;

		private void Awake() {
			// The click handler later fetches this CanvasGroup for locked buttons.
			gameObject.AddComponent<CanvasGroup>();
		}

		internal void Init(Stickers inStickers) {
			ID = inStickers.ID;
			GetComponent<Image>().sprite = inStickers.buttonSprite;
			SickerInfo = inStickers;
			isLock = inStickers.isLock;
			coastType = inStickers.coastType;
			Unlock();
			coastText.text = price.ToString();
			SelectedObject.SetActive(false);
			GameUI.instance.GASPop.SelectStickerResult += delegate(global::Game.Stickers value, bool status) {
				// Reference comparison: the marker shows only for this exact Stickers instance
				// when status is true, and any other sticker's event hides it.
				SelectedObject.SetActive(!ReferenceEquals(value, SickerInfo) ? false : status);
			};
			GetComponent<Button>().onClick.AddListener(delegate {
				if( isLock ) {
					MyUtils.PlayWithIgnoreRaycast(GetComponent<CanvasGroup>(), "click");
				} else {
					Audio.SoundController.Play("click", false);
				}

				if(SickerInfo.isLock) {
					// With Scores 50, price 30 opens the tier's offer popup and price 80 opens
					// MainNeed; tier none opens nothing but still calls stickInit.
					if(Global.Scores - price >=0){
						switch (SickerInfo.coastType) {
							case coastType.glass_s_c:
								UI.Popup.Offers.Init(PopupType.stick_s);
								break;
							case coastType.glass_m_c:
								UI.Popup.Offers.Init(PopupType.stick_m);
								break;
							case coastType.glass_h_c:
								UI.Popup.Offers.Init(PopupType.stick_h);
								break;
							case coastType.none:
								break;
							default:
								throw new ArgumentOutOfRangeException();
						}
						UI.Popup.Offers.stickInit(this);
					}else{
						UI.Popup.Offers.Init(PopupType.MainNeed);
					}
				}else{
					GameUI.instance.GASPop.OnSelectSticker(SickerInfo);
				}
			});
		}

		private void Unlock() {
			lockObject.SetActive(SickerInfo.isLock);
		}

		internal void SetUpLockStatus(bool value) {
			SickerInfo.isLock = value;
			Unlock();
		}

		public void UnlockNow() {
			SetUpLockStatus(false);
		}

		public string keyString => SickerInfo.keyString;
		/// <summary>
		/// True if either the copy taken in Init or the shared record is locked.
		/// </summary>
		public bool areYouLocked => isLock || SickerInfo.isLock;
	}
}
