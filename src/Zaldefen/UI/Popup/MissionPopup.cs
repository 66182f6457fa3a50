/*
 * Shows two mission cards and forwards game events to them. ActualCal shows MainMissionsHandler's
 * ActualMission and complitedCall shows ActualMissionTwo. Start waits for the handler, records the
 * card and banner positions, and hides the all-missions-done banner off to the left. Completing a
 * mission advances a level counter on the handler, then Animation slides the finished card out and
 * either slides in a new card or brings the banner back. Unlock and action events reach the cards
 * through handlers that are added when enabled and removed when disabled.
 */
using System.Collections;
using BonusGames;
using DG.Tweening;
using Zaldefen.Missions;
using UniRx;
using UnityEngine;

namespace Zaldefen.UI.Popup
{
	public class MissionPopup : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake, so it points at the most recently awoken popup.
		/// </summary>
		internal static MissionPopup Instance;

		public MissionCall ActualCal;

		public MissionCall complitedCall;

		public GameObject PrefabCall;

		public GameObject complitedGame;

		public RectTransform perentPopup;

		private RectTransform rtComplited;

		public float xEnded;

		public float y2;

		public float y3;

		private void Awake()
		{
			Instance = this;
		}

		/// <summary>
		/// Runs as a coroutine. The subscription is made right away, and the layout setup waits
		/// until MainMissionsHandler.instance exists.
		/// </summary>
		private IEnumerator Start()
		{
			GameRewardManager.unlocked.TakeUntilDisable(this).Subscribe(delegate
			{
				Instance_MainAction(MissionType.play_game);
			});
			yield return new WaitWhile(() => MainMissionsHandler.instance == null);
			// y2 is the second card's starting height, which the first card moves up to once the
			// second card is gone.
			y2 = complitedCall.transform.localPosition.y;
			y3 = ActualCal.transform.localPosition.y;
			rtComplited = complitedGame.GetComponent<RectTransform>();
			xEnded = rtComplited.localPosition.x;
			Vector3 position = rtComplited.localPosition;
			// Moves the banner left by 1.5 of its widths. At x 0 with width 200 it sits at -300,
			// and it slides back to xEnded when shown.
			position.x = rtComplited.localPosition.x - rtComplited.rect.width * 1.5f;
			rtComplited.localPosition = position;
			ReinitMissions();
			initEvents();
		}

		internal void CompliteMission(bool isTwo = false)
		{
			if (isTwo)
			{
				// Sets the counter to one past the larger of the two counters. With 3 and 5 the
				// result is 6, whichever counter receives it.
				MainMissionsHandler.LastComplitedAtActualLevel = ((MainMissionsHandler.LastComplitedAtActualLevel <= MainMissionsHandler.lastComplitedLevel) ? (MainMissionsHandler.lastComplitedLevel + 1) : (MainMissionsHandler.LastComplitedAtActualLevel + 1));
			}
			else
			{
				MainMissionsHandler.lastComplitedLevel = ((MainMissionsHandler.LastComplitedAtActualLevel <= MainMissionsHandler.lastComplitedLevel) ? (MainMissionsHandler.lastComplitedLevel + 1) : (MainMissionsHandler.LastComplitedAtActualLevel + 1));
			}
			StartCoroutine(Animation(isTwo));
		}

		private IEnumerator Animation(bool isTwo)
		{
			// The short wait comes before the handler's missions are read to decide what to show.
			yield return new WaitForSeconds(0.2f);
			MainMissionsHandler mainMissionsHandler = MainMissionsHandler.instance;
			// If the finished card has no next mission, it slides off right and is destroyed. The
			// banner appears only if the other card is missing or also empty.
			if (isTwo && mainMissionsHandler.ActualMission.thisType == MissionType.neutral)
			{
				if (complitedCall == null || complitedCall.thisMission.thisType == MissionType.neutral)
				{
					complitedGame.gameObject.SetActive(true);
					rtComplited.DOLocalMoveX(xEnded, 1f);
				}
				ActualCal.transform.DOLocalMoveX(ActualCal.GetComponent<RectTransform>().rect.width + 30f, 1f).OnComplete(delegate
				{
					Object.Destroy(ActualCal.gameObject);
				});
				ReinitMissions();
			}
			else if (mainMissionsHandler.ActualMissionTwo.thisType == MissionType.neutral && mainMissionsHandler.ActualMission.thisType != MissionType.neutral)
			{
				// The second slot is empty but the first is not, so the second card leaves and the
				// first moves up into its height, y2.
				complitedCall.transform.DOLocalMoveX(complitedCall.GetComponent<RectTransform>().rect.width + 30f, 1f).OnComplete(delegate
				{
					Object.Destroy(complitedCall.gameObject);
					ActualCal.transform.DOLocalMoveY(y2, 0.2f);
				});
				ReinitMissions();
			}
			else if (mainMissionsHandler.ActualMissionTwo.thisType == MissionType.neutral && mainMissionsHandler.ActualMission.thisType == MissionType.neutral)
			{
				complitedCall.transform.DOLocalMoveX(complitedCall.GetComponent<RectTransform>().rect.width + 30f, 1f).OnComplete(delegate
				{
					Object.Destroy(complitedCall.gameObject);
				});
				complitedGame.gameObject.SetActive(true);
				rtComplited.DOLocalMoveX(xEnded, 1f);
				ReinitMissions();
			}
			else
			{
				// The new card starts one width plus 30 off the left, at the height of the card it
				// replaces.
				GameObject objNewActual = Object.Instantiate(PrefabCall, perentPopup);
				RectTransform rtN = objNewActual.GetComponent<RectTransform>();
				Vector3 vec = rtN.localPosition;
				vec.x = 0f - 30f - rtN.rect.width;
				vec.y = ((!isTwo) ? complitedCall.GetComponent<RectTransform>().localPosition.y : ActualCal.GetComponent<RectTransform>().localPosition.y);
				rtN.localPosition = vec;
				// The field is swapped before ReinitMissions so that the new card is loaded with
				// the next mission, while the old card in cc only animates out and is destroyed.
				MissionCall cc = (isTwo ? ActualCal : complitedCall);
				if (isTwo)
				{
					ActualCal = objNewActual.GetComponent<MissionCall>();
				}
				else
				{
					complitedCall = objNewActual.GetComponent<MissionCall>();
				}
				ReinitMissions();
				cc.transform.DOLocalMoveX(rtN.rect.width + 30f, 1f).OnComplete(delegate
				{
					Object.Destroy(cc.gameObject);
				});
				if (isTwo)
				{
					ActualCal.transform.DOLocalMoveX(0f, 1f);
				}
				else
				{
					complitedCall.transform.DOLocalMoveX(0f, 1f);
				}
			}
		}

		internal void NotvalideMission(bool isTwo = false)
		{
			if (!isTwo)
			{
				// Advances the counter the same way as CompliteMission but skips the animation, so
				// the cards are simply reloaded in place.
				MainMissionsHandler.lastComplitedLevel = ((MainMissionsHandler.LastComplitedAtActualLevel <= MainMissionsHandler.lastComplitedLevel) ? (MainMissionsHandler.lastComplitedLevel + 1) : (MainMissionsHandler.LastComplitedAtActualLevel + 1));
			}
			else
			{
				MainMissionsHandler.LastComplitedAtActualLevel = ((MainMissionsHandler.LastComplitedAtActualLevel <= MainMissionsHandler.lastComplitedLevel) ? (MainMissionsHandler.lastComplitedLevel + 1) : (MainMissionsHandler.LastComplitedAtActualLevel + 1));
			}
			ReinitMissions();
		}

		private void ReinitMissions()
		{
			if (ActualCal != null)
			{
				ActualCal.Initialize(MainMissionsHandler.instance.ActualMission, true);
			}
			if (complitedCall != null)
			{
				complitedCall.Initialize(MainMissionsHandler.instance.ActualMissionTwo, false);
			}
			// The banner slides in when both cards are present and both are empty, or when neither
			// card exists.
			if (ActualCal != null && complitedCall != null && ActualCal.thisMission.thisType == MissionType.neutral && complitedCall.thisMission.thisType == MissionType.neutral)
			{
				complitedGame.gameObject.SetActive(true);
				rtComplited.DOLocalMoveX(xEnded, 1f);
			}
			if (complitedCall == null && ActualCal == null)
			{
				complitedGame.gameObject.SetActive(true);
				rtComplited.DOLocalMoveX(xEnded, 1f);
			}
		}

		/// <summary>
		/// Subscribes again what OnDisable and TakeUntilDisable ended; the first subscriptions are
		/// Start's, which sets rtComplited.
		/// </summary>
		private void OnEnable()
		{
			if (rtComplited == null) return;
			GameRewardManager.unlocked.TakeUntilDisable(this).Subscribe(delegate
			{
				Instance_MainAction(MissionType.play_game);
			});
			initEvents();
		}

		private void OnDisable()
		{
			desEvents();
		}

		private void initEvents()
		{
			// Each handler added here must be removed in desEvents, since re-enabling adds them
			// again.
			MainMissionsHandler.instance.UnlockToople += InstanceOnUnlockToople;
			MainMissionsHandler.instance.UnlockFruit += Instance_UnlockFruit;
			MainMissionsHandler.instance.UnlockGlasses += Instance_UnlockGlasses;
			MainMissionsHandler.instance.UnlockStickers += Instance_UnlockStickers;
			MainMissionsHandler.instance.MainAction += Instance_MainAction;
		}

		private void desEvents()
		{
			MainMissionsHandler.instance.UnlockToople -= InstanceOnUnlockToople;
			MainMissionsHandler.instance.UnlockFruit -= Instance_UnlockFruit;
			MainMissionsHandler.instance.UnlockGlasses -= Instance_UnlockGlasses;
			MainMissionsHandler.instance.UnlockStickers -= Instance_UnlockStickers;
			MainMissionsHandler.instance.MainAction -= Instance_MainAction;
		}

		private void Instance_UnlockStickers(string id)
		{
			Unlocked(id, reward_missionType.money_sticker);
		}

		private void Instance_UnlockGlasses(string id)
		{
			Unlocked(id, reward_missionType.money_glass);
		}

		private void Instance_UnlockFruit(string id)
		{
			Unlocked(id, reward_missionType.money_fruit);
		}

		private void InstanceOnUnlockToople(string s)
		{
			Unlocked(s, reward_missionType.money_toople);
		}

		private void Unlocked(string ID, reward_missionType uT)
		{
			if (ActualCal != null)
			{
				// Each card gets the unlocked id together with the reward type of the event it
				// came from, for example money_glass for glasses.
				ActualCal.unlockAction(ID, uT);
			}
			if (complitedCall != null)
			{
				complitedCall.unlockAction(ID, uT);
			}
		}

		/// <summary>
		/// Reward unlocks from GameRewardManager also come here as play_game steps.
		/// </summary>
		private void Instance_MainAction(MissionType id)
		{
			if (ActualCal != null)
			{
				ActualCal.ActionStep(id);
			}
			if (complitedCall != null)
			{
				complitedCall.ActionStep(id);
			}
		}
	}
}
