/*
 * Tracks the player's mission progress and relays mission and unlock notifications to listeners.
 * One component registers itself in the static instance and survives scene loads. Progress is held
 * as two indexes in PlayerPrefs, and ActualMission and ActualMissionTwo each map one index to an
 * element of missionList, returning nullableMission once the index passes the end. Drink.onAction
 * is forwarded through MainAction, and each OnUnlock method re-raises its id through the matching
 * event.
 */
using System.Collections.Generic;
using Game;
using UnityEngine;

namespace Zaldefen.Missions
{
    public sealed class MainMissionsHandler : MonoBehaviour
    {
        [Header("список миссий")] public List<Mission> missionList = new List<Mission>();

        public static MainMissionsHandler instance { get; private set; }
        public delegate void UnlockGlassesEvent(string id);

        public delegate void UnlockStickersEvent(string id);

        public delegate void UnlockFroutEvent(string id);

        public delegate void UnlockToopleEvent(string id);
        public delegate void MissionMainEvent(MissionType id);

        public event UnlockGlassesEvent UnlockGlasses;

        public event UnlockStickersEvent UnlockStickers;

        public event UnlockFroutEvent UnlockFruit;

        public event UnlockToopleEvent UnlockToople;
        public event MissionMainEvent MainAction;


        /// <summary>
        /// Sentinel returned when no mission remains. Awake tags it MissionType.nullable so callers
        /// can tell it from a real mission.
        /// </summary>
        public Mission nullableMission = new Mission();


        #region  Fruits and Toople

        [Header("Фрукты и Трубочки")] public List<Zaldefen.UI.Buttons.InstFruitButton> IFBListFruit =
            new List<Zaldefen.UI.Buttons.InstFruitButton>();

        public List<Zaldefen.UI.Buttons.InstFruitButton> IFBListToople =
            new List<Zaldefen.UI.Buttons.InstFruitButton>();

        #endregion

        private void Awake()
        {
            // Keeps this object alive across scene loads. Every Awake overwrites instance, so the
            // last component to wake is the one all static accessors use.
            DontDestroyOnLoad(gameObject);

            instance = this;
            nullableMission.thisType = MissionType.nullable;
        }

        private void OnEnable()
        {
            // Routes every Drink.onAction report to subscribers of MainAction through
            // OnMainAction.
            Drink.onAction += OnMainAction;
        }


        internal void OnUnlockGlasses(string id)
        {
            UnlockGlasses?.Invoke(id);
        }

        internal void OnUnlockStickers(string id)
        {
            UnlockStickers?.Invoke(id);
        }

        internal void OnUnlockFruit(string id)
        {
            UnlockFruit?.Invoke(id);
        }

        internal void OnUnlockToople(string id)
        {
            UnlockToople?.Invoke(id);
        }
        
        internal void OnMainAction(MissionType id)
        {
            MainAction?.Invoke(id);
        }

        public Mission ActualMission
        {
            get
            {
                // For a play_game mission whose N_count_event is greater than
                // GameRewardManager.gamesCount, the stored index moves on by one and the write
                // persists. A single read advances it at most one step. Example: with three
                // missions, an index of 3 returns nullableMission.
                if (LastComplitedAtActualLevel < missionList.Count &&
                    missionList[LastComplitedAtActualLevel].thisType == MissionType.play_game)
                    if (missionList[LastComplitedAtActualLevel].N_count_event >
                        BonusGames.GameRewardManager.gamesCount)
                        LastComplitedAtActualLevel++;

                return LastComplitedAtActualLevel >= missionList.Count
                    ? nullableMission
                    : missionList[LastComplitedAtActualLevel];
            }
        }

        public Mission ActualMissionTwo
        {
            get
            {
                // Same check on the second index. It defaults to 1, so on a fresh install this
                // getter starts at missionList[1].
                if (lastComplitedLevel < missionList.Count &&
                    missionList[lastComplitedLevel].thisType == MissionType.play_game)
                    if (missionList[lastComplitedLevel].N_count_event > BonusGames.GameRewardManager.gamesCount)
                        lastComplitedLevel++;

                return lastComplitedLevel >= missionList.Count ? nullableMission : missionList[lastComplitedLevel];
            }
        }

        internal static int lastComplitedLevel
        {
            get { return PlayerPrefs.GetInt("COMPLITED_MISSION_INDEX", 1); }
            set { PlayerPrefs.SetInt("COMPLITED_MISSION_INDEX", value); }
        }

        public static int LastComplitedAtActualLevel
        {
            get { return PlayerPrefs.GetInt("LAST_COMPLITED_MISSION_INDEX", 0); }
            set { PlayerPrefs.SetInt("LAST_COMPLITED_MISSION_INDEX", value); }
        }

        public static string activeMissionRewardKey
        {
            // Needs instance to be set, otherwise this throws NullReferenceException. Reading it
            // can also advance LAST_COMPLITED_MISSION_INDEX through ActualMission.
            get { return MainMissionsHandler.instance.ActualMission.rewardKey; }
        }
    }
}
