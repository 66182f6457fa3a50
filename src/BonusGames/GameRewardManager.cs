/*
 * Static hub for bonus rewards. Its static constructor runs on first use of the class; it routes
 * hidden and unlocked keys to Db and turns drink counts into game launches. itsAdventureTime
 * carries the chosen game to the popup, and ValidateGameLaunch decides which games have enough
 * keys to start.
 */
using System;
using System.Linq;
using Db;
using UniRx;
using UnityEngine;
using Game;

namespace BonusGames {
    public static class GameRewardManager {
        public static readonly Subject<string> missionSnatchReward = new Subject<string>();
        public static readonly Subject<string> buyBuyReward = new Subject<string>();
        public static readonly Subject<string> unlocked = new Subject<string>();

        public static readonly Subject<BonusGame> itsAdventureTime = new Subject<BonusGame>();

        private static Settings settings;
        
        static GameRewardManager() {
            var drinkLimit = 2;
            var random = false;
            missionSnatchReward.Subscribe(Db.Db.HideKey);
            Observable.Merge(buyBuyReward, unlocked)
             .Subscribe(Db.Db.UnlockKey);
            // Trace: the first launch comes at 2 drinks, which raises the limit to 3 and sets
            // random. The next launch comes at 3, after which each limit is Random.Range(3, 7),
            // giving 3 to 6. The count is zeroed at each launch, and the c != 0 filter stops that
            // zero from matching.
            Drink.drinkCount
                .Where(c => c != 0 && c == drinkLimit)
                .Do(_ => {
                        if (!random) {
                            random = ++drinkLimit == 3;
                        } else {
                            drinkLimit = UnityEngine.Random.Range(3, 7);
                        }

                        Drink.drinkCount.Value = 0;
                    })
                .Subscribe(_ => LaunchRandomGame());

            settings = Settings.instance;
        }

        public static bool hasPuzzle =>
            Db.Db.puzzleKeys.Count > settings.puzzleSettings.launchLimit;

        public static string puzzleKey => Db.Db.puzzleKeys.RandomElement();
        public static string bonusKey => Db.Db.bonusKeysWoDrinks.RandomElement();

        public static int gamesCount => Db.Db.bonusKeysWoDrinks.Count + Db.Db.puzzleKeys.Count(k => k.Contains("ItemLock_"));

        private static void LaunchRandomGame() {
            var games = System.Enum.GetValues(typeof(BonusGame))
             .Cast<BonusGame>()
             .ToList();

            // Games are drawn without repeats until one validates. If none does, nothing is
            // published and only a warning is logged.
            while (games.Count > 0) {
                var gameToLaunch = games.RandomElement(true);
                if (!ValidateGameLaunch(gameToLaunch)) continue;
                
                itsAdventureTime.OnNext(gameToLaunch);
                return;
            }
            
            Debug.LogWarning("Party is over");
        }

        internal static bool ValidateGameLaunch(BonusGame bonusGame) {
            switch (bonusGame) {
                case BonusGame.Puzzle:
                    return hasPuzzle;
                case BonusGame.Memo:
                    // A game is offered only when the key count exceeds its launchLimit. With a
                    // limit of 3, four keys are needed.
                    return Db.Db.bonusKeysWoDrinks.Count > settings.memoSettings.launchLimit;
                case BonusGame.Spinner:
                    return Db.Db.bonusKeysWoDrinks.Count > settings.spinnerSettings.launchLimit;                
                case BonusGame.CocktailRemember:
                    return Db.Db.bonusKeysWoDrinks.Count > settings.cocktailRememberSettings.launchLimit;
                default:
                    return false;
            }
        }
    }
}
