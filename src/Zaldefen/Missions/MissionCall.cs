/*
 * Drives one mission card. Initialize fills its description, remaining count and reward display
 * from a Mission. After that, ActionStep receives gameplay events and unlockAction receives reward
 * unlocks. A card is drawn in one of three ways: hidden for an empty mission slot, finished with
 * check marks, or active with a live countdown. ActionStep adds progress for matching events; once
 * the target is met or the mission can no longer be done, Waste marks the mission rewarded and
 * tells MissionPopup, passing isTwo through. Initialize must run first, because every later call
 * reads thisMission.
 */
using System;
using System.Linq;
using DG.Tweening;
using Game;
using Localizations;
using Zaldefen.UI.Buttons;
using Zaldefen.UI.Popup;
using UnityEngine;
using UnityEngine.UI;

namespace Zaldefen{namespace Missions{
    public class MissionCall : MonoBehaviour
    {
        public Image OkImage;
        public Image OkGreenImage;
        public Image RewardIcon;
        /// <summary>
        /// Set by Initialize; every other method reads it, so none of them may run before
        /// Initialize.
        /// </summary>
        public Mission thisMission;
        public Text mainDescriptionText;
        public Text rewardText;
        public GameObject Rewardobject;
        public Image coinIcon;
        /// <summary>
        /// Only forwarded to MissionPopup's NotvalideMission and CompliteMission calls; nothing
        /// else in this class reads it.
        /// </summary>
        public bool isTwo;
        /// <summary>
        /// Shows the localized "remain" prefix followed by N_count_event minus progress, and is
        /// hidden for watch_ads missions.
        /// </summary>
        public Text remain;

        /// <summary>
        /// isComplite selects the finished-card layout. For an empty (nullable) mission it only
        /// chooses which message key goes into the description text, which stays hidden.
        /// </summary>
        public void Initialize(Mission _mission, bool _two,bool isComplite=false)
        {
            thisMission = _mission;
            isTwo = _two;
            // Empty slot: hide the description, both check images and the reward, and return
            // before any Mission method is called.
            if (thisMission.thisType==MissionType.nullable)
            {
                mainDescriptionText.gameObject.SetActive(false);
                mainDescriptionText.text = Localization.GetString(isComplite ? "Not_complited_mission":"eny_complited_missions");
                OkImage.gameObject.SetActive(false);
                OkGreenImage.gameObject.SetActive(false);
                Rewardobject.SetActive(false);
                return;
            }

            // Finished card: the mission is neither validated nor initialized here; this branch
            // only sets up the display.
            if (isComplite)
            {
                OkImage.gameObject.SetActive(true);
                OkGreenImage.gameObject.SetActive(true);
                Rewardobject.SetActive(true);
                string s = Localization.GetString(thisMission.thisType.ToString());
                // Picks the plural form of the message. A target of 1 or less keeps the base key,
                // 2 to 4 appends "2", and 5 or more appends "3". For example, a drinked mission
                // with N_count_event 3 uses "drinked2", formatted with 3.
                if (thisMission.N_count_event>1 && thisMission.N_count_event<5)
                {
                    s = Localization.GetString(thisMission.thisType.ToString() + "2");
                }
                if (thisMission.N_count_event>4)
                {
                    s = Localization.GetString(thisMission.thisType.ToString()+"3");
                }
                // The {0} placeholder gets the coin reward for watch_ads missions and the target
                // count for every other type.
                mainDescriptionText.text = string.Format(s, thisMission.thisType == MissionType.watch_ads ? thisMission.rewardMoney : thisMission.N_count_event);
                rewardText.text = thisMission.rewardMoney.ToString();
                RewardIcon.gameObject.SetActive(false);
                // Example: a target of 5 with progress 2 shows the "remain" text followed by 3.
                remain.text = Localization.GetString("remain")+(thisMission.N_count_event-thisMission.progress).ToString();
                remain.gameObject.SetActive(thisMission.thisType!=MissionType.watch_ads);
                // A "zero" reward ID leaves the reward icon hidden and skips the sprite lookup
                // below.
                if (thisMission.RewardID == "zero")
                {
                    return;
                }
                // Completed cards switch on GetTypeReward, while active cards switch on
                // thisRewardType.
                switch (thisMission.GetTypeReward)
                {
                    case reward_missionType.money:
                        RewardIcon.gameObject.SetActive(false);
                        break;
                    case reward_missionType.money_sticker:
                        RewardIcon.gameObject.SetActive(true);
                        RewardIcon.sprite =Fruits.instance.stickersList.FirstOrDefault(t => t.ID == thisMission.RewardID).buttonSprite;
                        break;
                    case reward_missionType.money_fruit:
                        RewardIcon.gameObject.SetActive(true);
                        RewardIcon.sprite = MainMissionsHandler.instance.IFBListFruit.FirstOrDefault(t => t.IDString == thisMission.RewardID).GetComponent<Image>().sprite;
                        break;
                    case reward_missionType.money_glass:
                        RewardIcon.gameObject.SetActive(true);
                        RewardIcon.sprite = Fruits.instance.glassesList.FirstOrDefault(t => t.ID == thisMission.RewardID).SpriteButton;
                        break;
                    case reward_missionType.money_toople:
                        RewardIcon.gameObject.SetActive(true);
                        RewardIcon.sprite = MainMissionsHandler.instance.IFBListToople.FirstOrDefault(t => t.IDString == thisMission.RewardID).GetComponent<Image>().sprite;
                        break;
                    default:
                        // Any reward type without a case throws, so a new reward_missionType value
                        // needs a case here and in the other two reward switches.
                        throw new ArgumentOutOfRangeException();
                }
                return;
            }

            // A mission that fails Validate is not drawn and its Initialize is skipped;
            // MissionPopup is told instead.
            if (!thisMission.Validate())
            {
                MissionPopup.Instance.NotvalideMission(isTwo);
                return;
            }

            // Runs only for active missions that passed Validate, before any text is built from
            // the mission.
            thisMission.Initialize();
            string t1 = Localization.GetString(thisMission.thisType.ToString());
            if (thisMission.N_count_event>1 && thisMission.N_count_event<5)
            {
                // Adding a string to the enum concatenates its name, so this yields the same key
                // as the ToString form used on the finished path.
                t1 = Localization.GetString(thisMission.thisType + "2");
            }
            if (thisMission.N_count_event>4)
            {
                t1 = Localization.GetString(thisMission.thisType+"3");
            }
            mainDescriptionText.text = string.Format(t1, thisMission.thisType==MissionType.watch_ads ? thisMission.rewardMoney : thisMission.N_count_event);
            remain.text = Localization.GetString("remain")+(thisMission.N_count_event-thisMission.progress).ToString();
            remain.gameObject.SetActive(thisMission.thisType != MissionType.watch_ads);
            // A coin reward shows the amount and the coin icon. An item reward hides both and
            // shows the item's sprite, looked up by RewardID in the matching list.
            switch (thisMission.thisRewardType)
            {
                case reward_missionType.money:
                    rewardText.text = thisMission.rewardMoney.ToString();
                    rewardText.gameObject.SetActive(true);
                    RewardIcon.gameObject.SetActive(false);
                    coinIcon.gameObject.SetActive(true);
                    break;
                case reward_missionType.money_sticker:
                    RewardIcon.gameObject.SetActive(true);
                    rewardText.gameObject.SetActive(false);
                    coinIcon.gameObject.SetActive(false);
                    RewardIcon.sprite =Fruits.instance.stickersList.FirstOrDefault(t => t.ID == thisMission.RewardID).buttonSprite;
                    break;
                case reward_missionType.money_fruit:
                    RewardIcon.gameObject.SetActive(true);
                    rewardText.gameObject.SetActive(false);
                    coinIcon.gameObject.SetActive(false);
                    RewardIcon.sprite = MainMissionsHandler.instance.IFBListFruit.FirstOrDefault(t => t.IDString == thisMission.RewardID).GetComponent<Image>().sprite;
                    break;
                case reward_missionType.money_glass:
                    RewardIcon.gameObject.SetActive(true);
                    rewardText.gameObject.SetActive(false);
                    coinIcon.gameObject.SetActive(false);
                    RewardIcon.sprite = Fruits.instance.glassesList.FirstOrDefault(t => t.ID == thisMission.RewardID).SpriteButton;
                    break;
                case reward_missionType.money_toople:
                    RewardIcon.gameObject.SetActive(true);
                    rewardText.gameObject.SetActive(false);
                    coinIcon.gameObject.SetActive(false);
                    RewardIcon.sprite = MainMissionsHandler.instance.IFBListToople.FirstOrDefault(t => t.IDString == thisMission.RewardID).GetComponent<Image>().sprite;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Shared finish step: marks the mission rewarded, reports completion to MissionPopup, then
        /// fades the green check to white over 0.2 seconds. SetTarget ties the tween to the image
        /// so it can be killed by that target.
        /// </summary>
        private void Waste()
        {
            thisMission.Rewarded();
            MissionPopup.Instance.CompliteMission(isTwo);
            DOTween.To(() => OkGreenImage.color, x => OkGreenImage.color = x, Color.white, 0.2f).SetTarget(OkGreenImage);
        }
        /// <summary>
        /// Called once per gameplay event with that event's type; a single call adds at most one
        /// step of progress.
        /// </summary>
        public void ActionStep(MissionType mType)
        {
            // Any play_game event first checks whether this mission can still be done. Purchase
            // missions that no longer validate, and play_game missions whose target is not below
            // gamesCount, the rewards the games can still give, are completed at once.
            if (mType == MissionType.play_game)
            {
                // Mission types other than the purchase types and play_game are always treated as
                // still doable.
                bool isValid = true;
                switch (thisMission.thisType)
                {
                    case MissionType.nullable:
                        break;
                    case MissionType.mixed:
                        break;
                    case MissionType.drinked:
                        break;
                    case MissionType.shaked:
                        break;
                    case MissionType.added_fruit:
                        break;
                    case MissionType.added_ice:
                        break;
                    case MissionType.added_toople:
                        break;
                    case MissionType.bay_one_toople:
                    case MissionType.bay_one_glass:
                    case MissionType.bay_stickers:
                    case MissionType.bay_fruits:
                        isValid = thisMission.Validate();
                        break;
                    case MissionType.watch_ads:
                        break;
                    case MissionType.play_game:
                        // Example: a play_game mission asking for 3 games when gamesCount is 3
                        // fails this test and completes at once.
                        isValid = thisMission.N_count_event < BonusGames.GameRewardManager.gamesCount;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                if (!isValid)
                {
                    Waste();
                    return;
                }
            }
            // Events of another type stop here, and so does a play_game event on a mission of
            // another type that passed the check above.
            if (mType != thisMission.thisType)
            {
                return;
            }
            // Progress and the remaining count are updated before the completion test, so the card
            // shows 0 left on the finishing event.
            thisMission.progress += 1;
            remain.text = Localization.GetString("remain") + (thisMission.N_count_event - thisMission.progress).ToString();
            remain.gameObject.SetActive(thisMission.thisType != MissionType.watch_ads);
            // Completion needs progress to equal the target exactly, except for watch_ads
            // missions, which finish on their first matching event. Example: with a target of 3,
            // progress going from 2 to 3 reaches Waste.
            if (thisMission.progress != thisMission.N_count_event && mType != MissionType.watch_ads)
            {
                return;
            }

            Waste();
        }

        /// <summary>
        /// Redraws the reward only when both the unlocked item's ID and its type match this
        /// mission's reward; any other unlock is ignored.
        /// </summary>
        public void unlockAction(string id, reward_missionType typeunlock)
        {
            if (typeunlock != thisMission.thisRewardType || id != thisMission.RewardID)
            {
                return;
            }
            // The switch below reads thisRewardType after this call, so it draws whatever reward
            // type SetRewardType(true) leaves. Its sprites come from the mission's Unlock
            // properties rather than from the lookup lists that Initialize uses.
            thisMission.SetRewardType(true);
            switch (thisMission.thisRewardType)
            {
                case reward_missionType.money:
                    rewardText.text = thisMission.rewardMoney.ToString();
                    rewardText.gameObject.SetActive(true);
                    RewardIcon.gameObject.SetActive(false);
                    coinIcon.gameObject.SetActive(true);
                    break;
                case reward_missionType.money_sticker:
                    RewardIcon.gameObject.SetActive(true);
                    rewardText.gameObject.SetActive(false);
                    coinIcon.gameObject.SetActive(false);
                    RewardIcon.sprite = thisMission.UnlockSticker.buttonSprite;
                    break;
                case reward_missionType.money_fruit:
                    RewardIcon.gameObject.SetActive(true);
                    rewardText.gameObject.SetActive(false);
                    coinIcon.gameObject.SetActive(false);
                    RewardIcon.sprite = thisMission.UnlockFruit.GetComponent<Image>().sprite;
                    break;
                case reward_missionType.money_glass:
                    RewardIcon.gameObject.SetActive(true);
                    rewardText.gameObject.SetActive(false);
                    coinIcon.gameObject.SetActive(false);
                    RewardIcon.sprite = thisMission.UnlockGlass.SpriteButton;
                    break;
                case reward_missionType.money_toople:
                    RewardIcon.gameObject.SetActive(true);
                    rewardText.gameObject.SetActive(false);
                    coinIcon.gameObject.SetActive(false);
                    RewardIcon.sprite = thisMission.UnlockToople.GetComponent<Image>().sprite;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}}
