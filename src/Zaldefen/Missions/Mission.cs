/*
 * Holds one mission's settings and keeps its reward choice, progress and completion flag in
 * PlayerPrefs, under keys built from numericMission (and N_count_event for the reward).
 * SetRewardType either restores a saved reward item by its stored ID or rolls a new reward. A new
 * roll is mostly money, otherwise a random still-locked sticker, fruit, glass or toople from the
 * shared Fruits and MainMissionsHandler lists. Validate checks that buy missions still have enough
 * locked items and otherwise turns the reward into money. Rewarded grants the chosen reward,
 * unlocking the item and refreshing its button in the GameUI popups, and rewardKey reads that
 * button's key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Audio;
using BonusGames;
using Game;
using UnityEngine;
using UnityEngine.UI;
using Zaldefen.UI;
using Zaldefen.UI.Buttons;
using Zaldefen.UI.Popup;
using Random = UnityEngine.Random;

namespace Zaldefen.Missions { 
    
    [Serializable]
    public class Mission
    {
        [Header("номер миссия (1 - 80)")]
        public int numericMission;

        [Header("тип миссии")]
        public MissionType thisType;

        [Header("тип награды")]
        public reward_missionType thisRewardType;
            
        /// <summary>
        /// Candidate non-money reward types, filled by the constructor; SetRewardType draws one of
        /// them at random.
        /// </summary>
        [HideInInspector]
        public List<reward_missionType> RewardType;
        /// <summary>
        /// The chosen item for each reward type is set by SetRewardType, and Rewarded and rewardKey
        /// expect the field for the current thisRewardType to be set.
        /// </summary>
        public InstFruitButton UnlockFruit;
        public Glasses UnlockGlass;
        public Stickers UnlockSticker;
        public InstFruitButton UnlockToople;

        /// <summary>
        /// Taken from GameUI.instance in the constructor and used only by rewardKey.
        /// </summary>
        private GameUI gui;

        /// <summary>
        /// Number of events the mission needs; it is also part of the reward PlayerPrefs keys, so
        /// the same mission number with a different count has its own saved reward.
        /// </summary>
        public int N_count_event;
        /// <summary>
        /// Money paid by Rewarded for a money reward: 30 for watch_ads missions, 5 for any other
        /// type.
        /// </summary>
        public int rewardMoney { get => thisType == MissionType.watch_ads ? 30 : 5; }

        public string RewardID
        {
            // "zero" is the default when nothing is stored, and SetRewardType treats it as meaning
            // no saved reward.
            get => PlayerPrefs.GetString("ID_REWARDED_" + numericMission + "_N_" + N_count_event, "zero");
            private set => PlayerPrefs.SetString("ID_REWARDED_" + numericMission + "_N_" + N_count_event, value);
        }

        public reward_missionType GetTypeReward
        {
            // Stored as the enum name and parsed back; with nothing stored it falls back to money.
            get => (reward_missionType)Enum.Parse(typeof(reward_missionType), PlayerPrefs.GetString("ENUM_TYPE_REWARDED_" + numericMission + "_N_" + N_count_event, reward_missionType.money.ToString()));
            private set => PlayerPrefs.SetString("ENUM_TYPE_REWARDED_" + numericMission + "_N_" + N_count_event, value.ToString());
        }

        /// <summary>
        /// Has no getter: saves True or False as text under a key for each mission number.
        /// </summary>
        bool isComplited
        {
            set => PlayerPrefs.SetString("mission_status_CC_" + numericMission, value.ToString());
        }

        /// <summary>
        /// Events done so far, kept per mission number with a default of 0; Validate subtracts it
        /// from N_count_event.
        /// </summary>
        public int progress {
            get => PlayerPrefs.GetInt("mission_status_PROGRESS_" + numericMission, 0);
            set => PlayerPrefs.SetInt("mission_status_PROGRESS_" + numericMission, value);
        }

        /// <summary>
        /// With a saved RewardID and inGameOppenned false it restores the saved type and looks the
        /// saved item up again; otherwise it rolls a new reward and saves its type and, for item
        /// rewards, its ID. Passing true forces a new roll even when a reward is saved.
        /// </summary>
        public void SetRewardType(bool inGameOppenned = false)
        {
            if (RewardID != "zero" && !inGameOppenned)
            {
                switch (GetTypeReward)
                {
                    case reward_missionType.money:
                        break;
                    case reward_missionType.money_sticker:
                        // Restore branch: the lookup gives Rewarded and rewardKey their item
                        // reference again, and the key is announced on missionSnatchReward as in a
                        // fresh roll; glass rewards are not announced in either branch.
                        UnlockSticker = Fruits.instance.stickersList.FirstOrDefault(t => t.ID == RewardID);
                        GameRewardManager.missionSnatchReward.OnNext(UnlockSticker.keyString);
                        break;
                    case reward_missionType.money_fruit:
                        UnlockFruit = MainMissionsHandler.instance.IFBListFruit.FirstOrDefault(t => t.IDString == RewardID);
                        GameRewardManager.missionSnatchReward.OnNext(UnlockFruit.keyString);
                        break;
                    case reward_missionType.money_glass:
                        UnlockGlass = Fruits.instance.glassesList.FirstOrDefault(t => t.ID == RewardID);
                        break;
                    case reward_missionType.money_toople:
                        UnlockToople = MainMissionsHandler.instance.IFBListToople.FirstOrDefault(t => t.IDString == RewardID);
                        GameRewardManager.missionSnatchReward.OnNext(UnlockToople.keyString);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                thisRewardType = GetTypeReward;
                return;
            }
            // Random.Range with ints excludes the upper bound, so rnd is 0 to 99. Values 0 to 15
            // (16 in 100) draw an item type: rnd 10 picks from RewardType, while rnd 16 gives
            // money.
            int rnd = Random.Range(0, 100);
            thisRewardType = rnd > 15 ? reward_missionType.money : RewardType.RandomElement_();
            
            switch (thisRewardType)
            {
                case reward_missionType.money:
                    GetTypeReward = reward_missionType.money;
                    break;
                case reward_missionType.money_sticker:

                    // Only locked stickers not flagged DontneedSticker count; with none left the
                    // reward falls back to money and RewardID keeps whatever it held.
                    if (Fruits.instance.stickersList.Where(t => t.isLock && !t.DontneedSticker).ToList().Count < 1)
                    {
                        thisRewardType = reward_missionType.money;
                    }
                    else
                    {
                        UnlockSticker = Fruits.instance.stickersList
                            .Where(t => t.isLock && !t.DontneedSticker)
                            .ToList()
                            .RandomElement_();
                        RewardID = UnlockSticker.ID;
                        GameRewardManager.missionSnatchReward.OnNext(UnlockSticker.keyString);
                    }
                    
                    break;
                case reward_missionType.money_fruit:
                    // Fruits and tooples count as available while isLockKey is set, not isLock.
                    if (MainMissionsHandler.instance.IFBListFruit.Count(t => t.isLockKey) < 1)
                    {
                        thisRewardType = reward_missionType.money;
                    }
                    else
                    {
                        UnlockFruit = MainMissionsHandler.instance.IFBListFruit
                            .Where(t => t.isLockKey)
                            .ToList()
                            .RandomElement_();
                        RewardID = UnlockFruit.IDString;
                        GameRewardManager.missionSnatchReward.OnNext(UnlockFruit.keyString);
                    }

                    break;
                case reward_missionType.money_glass:
                    if (Fruits.instance.glassesList.Count(t => t.isLock) < 1)
                    {
                        thisRewardType = reward_missionType.money;
                    }
                    else
                    {
                        UnlockGlass = Fruits.instance.glassesList
                            .Where(t => t.isLock)
                            .ToList()
                            .RandomElement_();
                        RewardID = UnlockGlass.ID;
                    }
                    break;
                case reward_missionType.money_toople:
                    if (MainMissionsHandler.instance.IFBListToople.Count(t => t.isLockKey) < 1)
                    {
                        thisRewardType = reward_missionType.money;
                    }
                    else
                    {
                        UnlockToople = MainMissionsHandler.instance.IFBListToople
                            .Where(t => t.isLockKey)
                            .ToList()
                            .RandomElement_();
                        RewardID = UnlockToople.IDString;
                        
                        GameRewardManager.missionSnatchReward.OnNext(UnlockToople.keyString);
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Saved after any fallback, so a later restore sees the same type.
            GetTypeReward = thisRewardType;
            
            // Runs after the roll, so these mission types end as money in memory and in storage,
            // while any item picked above keeps its saved RewardID and its announcement.
            if (thisType == MissionType.watch_ads || thisType == MissionType.play_game )
            {
                thisRewardType = reward_missionType.money;
                GetTypeReward = reward_missionType.money;
            }
        }

        /// <summary>
        /// For the four buy mission types it needs at least N_count_event - progress locked items;
        /// with N_count_event 3 and progress 1, 2 are needed. Other mission types always pass.
        /// </summary>
        public bool Validate()
        {
            bool valid = true;

            // Sprites now shown as reward icons in the mission popup, with nulls dropped; items
            // showing one of them are not counted, so an item already offered as a reward does not
            // also count as buyable.
            var reward = new[]
            {
                MissionPopup.Instance.ActualCal.RewardIcon.sprite,
                MissionPopup.Instance.complitedCall.RewardIcon.sprite
            }.Where(s => s != null);

            switch (thisType)
            {
                case MissionType.bay_one_toople:
                    // Fruit and toople buttons are matched by the sprite on their Image component.
                    valid = MainMissionsHandler.instance.IFBListToople.Where(fb => reward.All(s => fb.GetComponent<Image>().sprite != s)).Count(t => t.isLockKey) >= this.N_count_event - progress;
                    break;
                case MissionType.bay_one_glass:
                    // Glasses are counted without leaving out the reward icons.
                    valid = Fruits.instance.glassesList.Count(t => t.isLock) >= this.N_count_event - progress;
                    break;
                case MissionType.bay_stickers:
                    valid = Fruits.instance.stickersList.Where(st => reward.All(s => st.buttonSprite != s)).Count(t => t.isLock && !t.DontneedSticker) >= this.N_count_event - progress;
                    break;
                case MissionType.bay_fruits:
                    valid = MainMissionsHandler.instance.IFBListFruit.Where(fb => reward.All(s => fb.GetComponent<Image>().sprite != s)).Count(t => t.isLockKey) >= this.N_count_event - progress;
                    break;
            }

            // Only the in-memory reward type changes; the saved GetTypeReward and RewardID stay as
            // they were.
            if (!valid)
            {
                thisRewardType = reward_missionType.money;
            }
            
            return valid;
        }

        /// <summary>
        /// Clears the completion flag and chooses a reward; a reward already saved for this mission
        /// and count is restored rather than rolled again.
        /// </summary>
        public void Initialize()
        {
            isComplited = false;
            SetRewardType();
        }
        /// <summary>
        /// Marks the mission complete, plays the mission sound and grants thisRewardType; an item
        /// reward needs its matching Unlock field set by SetRewardType.
        /// </summary>
        public void Rewarded()
        {
            isComplited = true;
            SoundController.Play("mission");
            switch (thisRewardType)
            {
                case reward_missionType.money:
                    Global.Scores += rewardMoney;
                    break;
                case reward_missionType.money_sticker:
                    // The item data is unlocked first, then its popup button is refreshed if one
                    // with the same ID exists; the Unity object truth test skips a missing or
                    // destroyed button.
                    UnlockSticker.isLock = false;
                        
                    var sb = Zaldefen.UI.GameUI.instance.GASPop.sbList.FirstOrDefault(t => t.ID == UnlockSticker.ID);
                    if (sb)
                    {
                        sb.SetUpLockStatus(false);
                    }
                    break;
                case reward_missionType.money_fruit:
                    // Fruits and tooples both look up their buttons in popFH.ifbList by IDString.
                    UnlockFruit.isLockKey = false;
                    var ifb = GameUI.instance.popFH.ifbList.FirstOrDefault(t=>t.IDString == UnlockFruit.IDString);
                    if (ifb)
                    {
                        ifb.SetUpLockStatus(false);
                    }
                    break;
                case reward_missionType.money_glass:
                    UnlockGlass.isLock = false;
                    var gb = Zaldefen.UI.GameUI.instance.GASPop.gbList.FirstOrDefault(t => t.ID == UnlockGlass.ID);
                    if (gb)
                    {
                        gb.SetUpLockStatus(false);
                    }
                    break;
                case reward_missionType.money_toople:
                    UnlockToople.isLockKey = false;
                    var ifb2 = GameUI.instance.popFH.ifbList.FirstOrDefault(t => t.IDString == UnlockToople.IDString);
                    if (ifb2)
                    {
                        ifb2.SetUpLockStatus(false);
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Key string of the popup button that shows the current reward item, found by its ID; a
        /// money reward yields null.
        /// </summary>
        public string rewardKey
        {
            get
            {
                switch (thisRewardType)
                {
                    case reward_missionType.money_sticker:
                        return gui.GASPop.sbList.FirstOrDefault(t => t.ID == UnlockSticker.ID)
                            .SickerInfo.keyString;
                    case reward_missionType.money_fruit:
                        return gui.popFH.ifbList.FirstOrDefault(t => t.IDString == UnlockFruit.IDString).keyString;
                    case reward_missionType.money_glass:
                        return gui.GASPop.gbList.FirstOrDefault(t => t.ID == UnlockGlass.ID).GlassInfo.keyString;
                    case reward_missionType.money_toople:
                        return gui.popFH.ifbList.FirstOrDefault(t => t.IDString == UnlockToople.IDString).keyString;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Sets the four non-money reward types as candidates and takes GameUI.instance as it is
        /// when the object is built.
        /// </summary>
        public Mission()
        {
            RewardType = new List<reward_missionType>()
            {
                reward_missionType.money_sticker,
                reward_missionType.money_fruit,
                reward_missionType.money_glass,
                reward_missionType.money_toople
            };
            
            gui = GameUI.instance;
        }
    }
}
