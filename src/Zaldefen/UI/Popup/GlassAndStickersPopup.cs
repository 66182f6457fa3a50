/*
 * Builds the popup where the player picks a glass and one sticker for the current cocktail, and
 * reports each pick through the result events. Initialize has to run first: it fills the glass and
 * sticker button lists, wires the glass and sticker click handlers, and then clicks the glass
 * whose NumericKey is 1. The buttons call OnSelectGlass and OnSelectSticker, and the handlers
 * track state in glassImage, initedObject and selectedStat. OnUnlock adds newly unlocked stickers
 * while the popup is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldefen.UI.Buttons;
using Standard_Assets.Scripts;
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace Zaldefen.UI.Popup
{
	public class GlassAndStickersPopup : MonoBehaviour, IZaldefenHandler
	{
		public delegate void SelectedGlassesEvent(global::Game.Glasses value);

		public delegate void SelectedGlassesEventDONO(global::Game.Glasses value, bool status);

		public delegate void SelectedStickersEvent(global::Game.Stickers value);

		public delegate void SelectedStickersEventDONO(global::Game.Stickers value, bool status);

		private enum selectedStatusColorHue
		{
			notThis = 0,
			setupedToColor = 1,
			hiden = 2
		}

		/// <summary>
		/// Filled by Initialize with one button per glass; sbList gets one entry per sticker made
		/// by InstantiateSticker, including those added later by OnUnlock.
		/// </summary>
		public List<GlassButton> gbList = new List<GlassButton>();

		public List<StickerButton> sbList = new List<StickerButton>();

		/// <summary>
		/// Base popup height that AdjustPopupSize adds the sticker rows to.
		/// </summary>
		public float sizeEmpty;

		public float sizeFull;

		public Image glassImage;

		public GameObject initedObject;

		public GameObject glassesCallPrefab;

		public GameObject stickerCallPrefab;

		public GameObject stickersLineryPrefab;

		public GameObject ScrollRectOBJ;

		public RectTransform GlassesTransform;

		public RectTransform StickersTransform;

		public uCPf.ColorPicker CPicker;

		private RectTransform _stickerPlace;

		/// <summary>
		/// Set to setupedToColor while the color picker is open for the shown glass, and to notThis
		/// after a different glass is picked.
		/// </summary>
		private selectedStatusColorHue selectedStat = selectedStatusColorHue.hiden;

		public event SelectedGlassesEvent SelectGlass;

		public event SelectedStickersEvent SelectSticker;

		public event SelectedGlassesEventDONO SelectGlassResult;

		public event SelectedStickersEventDONO SelectStickerResult;

		internal void OnSelectGlass(global::Game.Glasses value)
		{
			if (SelectGlass != null)
			{
				SelectGlass(value);
			}
		}

		internal void OnSelectSticker(global::Game.Stickers value)
		{
			if (SelectSticker != null)
			{
				SelectSticker(value);
			}
		}

		private void OnSelectGlassResult(global::Game.Glasses value, bool status)
		{
			if (SelectGlassResult != null)
			{
				SelectGlassResult(value, status);
			}
		}

		private void OnSelectStickerResult(global::Game.Stickers value, bool status)
		{
			if (SelectStickerResult != null)
			{
				SelectStickerResult(value, status);
			}
		}

		private IEnumerable<IZaldefen> ienumZaldefen
		{
			get
			{
				return GetComponentsInChildren<IZaldefen>(true);
			}
		}

		public void OnUnlock(string key)
		{
			// Unlocks matching children and adds a button for each needed sticker whose keyString
			// equals the key, resizing after each one. Take(1) caps the sound at one play per
			// call, however many items match.
			ienumZaldefen.UnlockByKey(key).Concat(Fruits.instance.neededStickers.Where((global::Game.Stickers s) => s.keyString == key).Do(InstantiateSticker).Do(delegate
			{
				AdjustPopupSize(StickersTransform.GetComponentsInChildren<IZaldefen>(true).Length);
			}).Select((global::Game.Stickers _) => key)).Take(1)
				.ForEach(delegate
				{
					Audio.SoundController.PlayOneShot("fx_puzzle_04");
				});
		}

		internal void Initialize()
		{
			// The cocktail type picks the sticker pool: 10 random stickers for free, 15 for coins,
			// or the whole stickersList for ads.
			CocktailType thisTypeToStickers = Fruits.instance.This_List[Game.itemIndex].thisTypeToStickers;
			// neededStickers builds a new list on each read. Removing from it stops the same
			// sticker from being drawn twice.
			List<global::Game.Stickers> noUseList = Fruits.instance.neededStickers;
			List<global::Game.Stickers> list = new List<global::Game.Stickers>();
			switch (thisTypeToStickers)
			{
			case CocktailType.free:
				for (int j = 0; j < 10; j++)
				{
					global::Game.Stickers sticker = noUseList.RandomElement_();
					list.Add(sticker);
					noUseList.Remove(sticker);
				}
				break;
			case CocktailType.ads:
				list = Fruits.instance.stickersList;
				break;
			case CocktailType.coins:
				for (int i = 0; i < 15; i++)
				{
					global::Game.Stickers sticker = noUseList.RandomElement_();
					list.Add(sticker);
					noUseList.Remove(sticker);
				}
				break;
			default:
				throw new ArgumentOutOfRangeException();
			}
			// Called with the full count, before stickers flagged DontneedSticker are filtered out
			// on the next steps.
			AdjustPopupSize(list.Count);
			foreach (global::Game.Glasses glasses in Fruits.instance.glassesList)
			{
				GameObject glassCall = UnityEngine.Object.Instantiate(glassesCallPrefab, GlassesTransform);
				glassCall.GetComponent<GlassButton>().Init(glasses);
				gbList.Add(glassCall.GetComponent<GlassButton>());
			}
			list.Where((global::Game.Stickers t) => !t.DontneedSticker).ForEach(InstantiateSticker);
			// Clicking one glass repeatedly cycles it. The first click shows the glass in white,
			// the second opens the color picker and tints the glass, and the third hides the glass
			// and removes its sticker. Picking a different glass always goes back to the first
			// step.
			SelectGlass += delegate(global::Game.Glasses  value)
			{
				if (glassImage.sprite == value.spriteInScene)
				{
					// The tint is the picker's current color with alpha forced to 1, so the glass
					// stays visible.
					if (selectedStat != selectedStatusColorHue.setupedToColor)
					{
						CPicker.gameObject.SetActive(true);
						selectedStat = selectedStatusColorHue.setupedToColor;
						Color pickedColor = CPicker.color;
						pickedColor.a = 1f;
						setColorGlasses(pickedColor);
					}
					else
					{
						// A null sprite is what SelectSticker checks to reject stickers, so
						// clearing it here blocks stickers until a glass is chosen again.
						glassImage.sprite = null;
						glassImage.color = new Color(1f, 1f, 1f, 0f);
						OnSelectGlassResult(value, false);
						if (initedObject != null)
						{
							UnityEngine.Object.Destroy(initedObject);
							OnSelectStickerResult(null, false);
						}
						CPicker.gameObject.SetActive(false);
					}
				}
				else
				{
					glassImage.sprite = value.spriteInScene;
					glassImage.color = Color.white;
					OnSelectGlassResult(value, true);
					selectedStat = selectedStatusColorHue.notThis;
					CPicker.gameObject.SetActive(false);
				}
			};
			// Only one sticker lives on the glass at a time. Clicking the sticker already shown
			// removes it, and clicking a different one replaces it.
			SelectSticker += delegate(global::Game.Stickers value)
			{
				if (glassImage.sprite == null)
				{
					Toast.Show(Localizations.Localization.GetString("stickerErr"));
				}
				else if (initedObject == null)
				{
					initedObject = value.InstObj(glassImage.GetComponent<RectTransform>());
					OnSelectStickerResult(value, true);
				}
				else if (value.initedObject != null && initedObject == value.initedObject)
				{
					UnityEngine.Object.Destroy(initedObject);
					OnSelectStickerResult(value, false);
				}
				else
				{
					UnityEngine.Object.Destroy(initedObject);
					initedObject = value.InstObj(glassImage.GetComponent<RectTransform>());
					OnSelectStickerResult(value, true);
				}
			};
			// Passing true to Click runs the normal selection, so the popup opens with glass 1
			// already chosen.
			GlassButton firstGlass = UnityEngine.Object.FindObjectsOfType<GlassButton>().FirstOrDefault((GlassButton t) => t.GlassInfo.NumericKey == 1);
			if (firstGlass != null)
			{
				firstGlass.Click(true);
			}
		}

		private void AdjustPopupSize(int count)
		{
			// Above 11 stickers the layout is left alone. Otherwise the scroll area is set to two
			// sticker rows plus 50. With rows 100 high, the scroll rect becomes 250 and the popup
			// becomes sizeEmpty + 250.
			if (count > 11)
			{
				return;
			}
			RectTransform scrollRect = ScrollRectOBJ.GetComponent<RectTransform>();
			float rowHeight = stickersLineryPrefab.GetComponent<RectTransform>().rect.height;
			scrollRect.sizeDelta = new Vector2(scrollRect.rect.width, rowHeight * 2f + 50f);
			RectTransform popupRect = GetComponent<RectTransform>();
			popupRect.sizeDelta = new Vector2(popupRect.rect.width, sizeEmpty + rowHeight * 2f + 50f);
		}

		private RectTransform StickerPlace
		{
			get
			{
				// A row holds 5 buttons. The sixth sticker starts a new row under
				// StickersTransform, so 12 stickers use three rows (5, 5, 2).
				if (_stickerPlace == null || _stickerPlace.transform.childCount == 5)
				{
					_stickerPlace = UnityEngine.Object.Instantiate<GameObject>(stickersLineryPrefab, StickersTransform).GetComponent<RectTransform>();
				}
				return _stickerPlace;
			}
		}

		private void InstantiateSticker(global::Game.Stickers sticker)
		{
			StickerButton stickerButton = UnityEngine.Object.Instantiate<GameObject>(stickerCallPrefab, StickerPlace).GetComponent<StickerButton>();
			stickerButton.Init(sticker);
			sbList.Add(stickerButton);
		}

		private void setColorGlasses(Color _color)
		{
			// Fixes the picker's saturation at 0.4 and applies the given color to the glass image.
			CPicker.hsv.s = 0.4f;
			glassImage.color = _color;
			_color.a = (((glassImage.sprite != null)) ? 1f : 0f);
		}
	}
}
