/*
 * Plays the mission cards and the offers popup through the host and checks each card's goal,
 * progress and reward. Every test runs in a fresh launch, and the seed passed to Open decides
 * which missions are drawn. SavedAt writes progress before the launch, so a test can start partway
 * through the mission list. Tests that check persistence run two launches in a row that share one
 * prefs file, deleting it first and last.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zaldefen.Missions;
using Zaldefen.UI.Buttons;
using Zaldefen.UI.Popup;
using static Tests.Player;

namespace Tests
{
    /// <summary>
    /// The missions panel and the offers popup, played through the host.
    /// </summary>
    public class MissionTests
    {
        /// <summary>
        /// This file keeps the help-opened flag and mission progress between the two launches of a
        /// test.
        /// </summary>
        static readonly string Prefs = Path.Combine(Path.GetTempPath(), "mission-tests.json");
        /// <summary>
        /// Launches with Random seeded and opens drink 2 (coins: every fruit and topping laid out).
        /// </summary>
        static void Open(int seed, string prefsFile = null) => ToGame(2, prefsFile, seed);

        /// <summary>
        /// A saved game whose two cards are at these places of the mission list.
        /// </summary>
        static void SavedAt(int one, int two)
        {
            // SavedAt runs before Open, so the launch reads these values as saved progress.
            PlayerPrefs.SetInt("LAST_COMPLITED_MISSION_INDEX", one);
            PlayerPrefs.SetInt("COMPLITED_MISSION_INDEX", two);
        }

        /// <summary>
        /// The popup is looked up with Single, so these properties throw if the popup is missing or
        /// duplicated. ActualCal is the first card and complitedCall the second.
        /// </summary>
        static MissionCall One => Player.One<MissionPopup>().ActualCal;
        static MissionCall Two => Player.One<MissionPopup>().complitedCall;

        /// <summary>
        /// When the coin icon shows, the reward part is the coin amount. Otherwise it is the name
        /// of the item sprite, for example "Add 3 fruits / Left: 3 / button_Tubule2".
        /// </summary>
        static string Card(MissionCall c) => c.mainDescriptionText.text + " / " + c.remain.text + " / " +
            (c.coinIcon.gameObject.activeSelf ? c.rewardText.text : c.RewardIcon.sprite.name);

        static void DropFruit() => Tap(Object.FindObjectsOfType<InstFruitButton>().First(b => b.name.StartsWith("Fruit") && !b.isLock));

        /// <summary>
        /// Taps the first locked T whose name starts so, and takes the offer.
        /// </summary>
        static void Buy<T>(string name = "") where T : Component
        {
            // An active first child is the lock overlay, so this taps the first item still locked.
            // The waits let the offer open and then let the purchase settle.
            Tap(Object.FindObjectsOfType<T>().First(b => b.name.StartsWith(name) && b.transform.GetChild(0).gameObject.activeSelf));
            Do("wait 1", "tap OfferOK", "wait 2");
        }

        [Fact]
        public void HelpOpensAndClosesTheMissionsAndPulsesUntilFirstOpened()
        {
            File.Delete(Prefs);
            Isolated.Run(() =>
            {
                Open(1, Prefs);
                // The alpha is sampled 0.2 s apart and must differ, which shows the pulse is
                // animating.
                var pulse = Find("HelpPulse").GetComponent<Image>().color.a;
                Do("wait 0.2");
                Assert.NotEqual(pulse, Find("HelpPulse").GetComponent<Image>().color.a);
                Do("tap HelpButton", "wait 1");
                Assert.Null(Find("HelpPulse"));
                // An x of 0 means the help panel has slid fully into view.
                Assert.Equal(0, Find("HelpPanel").transform.localPosition.x);
                Assert.True(Heard("mission_open"));
                Do("tap HelpButton", "wait 1");
                Assert.Null(Find("HelpPanel"));
            });
            Isolated.Run(() =>
            {
                // The second launch reads the same prefs file, so the pulse stays off once the
                // missions have been opened.
                Open(1, Prefs);
                Assert.Null(Find("HelpPulse"));
            });
            File.Delete(Prefs);
        }

        [Fact]
        public void CardsShowTheGoalWhatRemainsAndTheRewardKeptOverARestart()
        {
            File.Delete(Prefs);
            Isolated.Run(() =>
            {
                // Seed 31 draws "Drink 1 cocktail", worth 5 coins, and "Add 3 fruits", which
                // rewards the Tubule2 topping.
                Open(31, Prefs);
                Do("tap HelpButton", "wait 1");
                Assert.Equal("Drink 1 cocktail / Left: 1 / 5", Card(One));
                Assert.Equal("Add 3 fruits / Left: 3 / button_Tubule2", Card(Two));
                Do("tap FruitPanelButton", "wait 1");
                DropFruit();
                Do("wait 1");
                Assert.Equal("Add 3 fruits / Left: 2 / button_Tubule2", Card(Two));
            });
            Isolated.Run(() =>
            {
                // The missions are read back from the prefs file rather than drawn again, so Left:
                // 2 survives the restart even with a different seed.
                Open(1, Prefs);
                Assert.Equal("Add 3 fruits / Left: 2 / button_Tubule2", Card(Two));
            });
            File.Delete(Prefs);
            // With Tubule2 bought, the same draw gives a topping still locked.
            Isolated.Run(() =>
            {
                // The key is unlocked before the launch starts, so the launch sees Tubule2 as
                // already bought.
                Db.Db.UnlockKey("Tubule2(Clone)_itsfruitCall");
                Open(31);
                Assert.Equal("Add 3 fruits / Left: 3 / button_Tubule3", Card(Two));
            });
        }

        [Fact]
        public void PlayingAdvancesTheMissionsWhichPayAndMakeWayForTheNext() => Isolated.Run(() =>
        {
            Open(1);
            Do("tap HelpButton", "wait 1");
            var done = One;
            DrinkUp();
            // Finishing "Drink 1 cocktail" leaves 888 + 3 + 5 = 896 coins.
            Assert.Equal(888 + 3 + 5, Global.Scores);
            // The finished card shows its green check at full alpha, even though its text already
            // shows the next mission.
            Assert.True(done.OkGreenImage.gameObject.activeInHierarchy && done.OkGreenImage.color.a == 1);
            Assert.True(Heard("mission"));
            Assert.Equal("Shake 1 cocktail", One.mainDescriptionText.text);
            Do("wait 1");
            // After a second the finished card is destroyed, so Unity's bool test gives false, and
            // the new card has slid in to x 0.
            Assert.False(done);
            Assert.Equal(0, One.transform.localPosition.x);
            Shake();
            Do("tap FruitPanelButton", "wait 1");
            for (var i = 0; i < 3; i++)
                DropFruit();
            Do("tap MixerButton", "wait 8");
            Assert.Equal("View video ads and get 50 coins / Left: 1 / 30", Card(One));
            Do("tap fruit3(Clone)", "wait 1", "tap fruit3(Clone)", "wait 1");
            Assert.Equal("Add 2 tubules", Two.mainDescriptionText.text);
            Do("tap AddCoins", "wait 1");
            var coins = Global.Scores;
            Do("tap OfferOK");
            // The ad pays 50 coins and completing the ad mission pays its 30-coin reward, so the
            // balance rises by 80.
            Assert.Equal(coins + 50 + 30, Global.Scores);
            Do("wait 0.5");
            Assert.Equal("Buy 1 fruit", One.mainDescriptionText.text);
        });

        [Fact]
        public void AnItemRewardUnlocksTheItem() => Isolated.Run(() =>
        {
            Open(14);
            // Seed 14 puts the Tubule2 reward on the first card, and drinking completes that card,
            // which unlocks the item.
            Assert.Equal("button_Tubule2", One.RewardIcon.sprite.name);
            DrinkUp();
            Do("tap FruitPanelButton", "wait 1");
            Assert.False(Find("Tubule2(Clone)").transform.GetChild(0).gameObject.activeSelf);
        });

        [Fact]
        public void PurchasesAdvanceTheMissions() => Isolated.Run(() =>
        {
            SavedAt(7, 8);
            Open(1);
            Assert.Equal("Buy 1 fruit", One.mainDescriptionText.text);
            Do("tap FruitPanelButton", "wait 1");
            Buy<InstFruitButton>("Fruit");
            Do("tap GlassPanelButton", "wait 1");
            Buy<GlassButton>();
            // Buying the fruit and the glass finishes the purchase missions for those items, and
            // the next two cards move up.
            Assert.Equal("Buy 2 stickers on the glass", One.mainDescriptionText.text);
            Assert.Equal("Buy 1 tubule", Two.mainDescriptionText.text);
            Buy<StickerButton>();
            Buy<StickerButton>();
            Do("tap FruitPanelButton", "wait 1");
            Buy<InstFruitButton>("Tubule");
            Assert.Equal("Win 1 game", One.mainDescriptionText.text);
            Assert.Equal("Drink 5 cocktails", Two.mainDescriptionText.text);
        });

        [Fact]
        public void ABonusWinAdvancesAMissionAndTheBannerComesWhenNoneRemain() => Isolated.Run(() =>
        {
            SavedAt(11, 12);
            Open(1);
            DrinkUp();
            Shake();
            DrinkUp();
            Do("tap PlayNow", "wait 2");
            foreach (var slice in Object.FindObjectsOfType<BonusGames.Puzzle.Slice>())
            {
                // Each slice is dragged by the gap between its origin and where it is now, and the
                // engine runs a second after each drag, which solves the puzzle.
                var d = slice.originRect.position - (Vector2)slice.rt.localPosition;
                Engine.Drag(slice.gameObject, d.x, d.y);
                Engine.Run(1);
            }
            Do("tap BonusClose", "wait 2");
            // The bonus win ends a mission, and the first card's text is hidden. The banner does
            // not appear yet because missions remain.
            Assert.False(One.mainDescriptionText.gameObject.activeSelf);
            Assert.Null(Find("AllDone"));
            // Three more rounds of shaking and drinking finish the last missions, so the AllDone
            // banner slides in when help opens.
            for (var i = 0; i < 3; i++)
                {
                    Shake();
                    DrinkUp();
                }
            Do("tap HelpButton", "wait 2");
            Assert.Equal(0, Find("AllDone").transform.localPosition.x);
        });

        [Fact]
        public void WithEveryMissionDoneTheBannerShowsAfterARestart() => Isolated.Run(() =>
        {
            // Saved progress at the end of the list brings up the banner straight after launch.
            SavedAt(13, 14);
            Open(1);
            Do("tap HelpButton", "wait 2");
            Assert.Equal(0, Find("AllDone").transform.localPosition.x);
        });

        [Fact]
        public void ACountOfTwoToFourAndOfFiveOrMoreTakeTheirRussianForms() => Isolated.Run(() =>
        {
            var culture = CultureInfo.CurrentUICulture;
            // The culture is set before launch so the cards use Russian text. It is restored in
            // finally, so later code on this thread keeps the old culture even if an assert fails.
            CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
            try
            {
                SavedAt(4, 12);
                Open(1);
                Assert.Equal("Добавить 2 льдинки", One.mainDescriptionText.text);
                Assert.Equal("Выпить 5 коктейлей", Two.mainDescriptionText.text);
            }
            finally
            {
                CultureInfo.CurrentUICulture = culture;
            }
        });

        [Fact]
        public void APurchaseMissionThatCanNoLongerBeDoneIsPassedOver() => Isolated.Run(() =>
        {
            // After these purchases the first card is expected to skip ahead to "Win 1 game".
            SavedAt(8, 9);
            Open(1);
            Do("tap FruitPanelButton", "wait 1");
            Buy<InstFruitButton>("Tubule");
            Buy<InstFruitButton>("Tubule");
            Do("tap GlassPanelButton", "wait 1");
            Buy<GlassButton>();
            Assert.Equal("Win 1 game", One.mainDescriptionText.text);
        });

        [Fact]
        public void TheTwoCardsNeverShowTheSameMission() => Isolated.Run(() =>
        {
            Open(1);
            Do("tap FruitPanelButton", "wait 1");
            for (var i = 0; i < 3; i++)
                DropFruit();
            Do("wait 1");
            // Finishing the three fruits gives the second card "Shake 1 cocktail", the mission the
            // first card would otherwise take next, so after drinking the first card draws "Blend
            // 1 cocktail" instead.
            Assert.Equal("Shake 1 cocktail", Two.mainDescriptionText.text);
            DrinkUp();
            Assert.Equal("Blend 1 cocktail", One.mainDescriptionText.text);
        });

        [Fact]
        public void TheDearestToppingIsOfferedForThirtyCoinsAndBought() => Isolated.Run(() =>
        {
            Open(1);
            Do("tap FruitPanelButton", "wait 1", "tap Tubule3(Clone)", "wait 1");
            Assert.Equal("The additive cost 30 coins. Buy?", Text("OfferText"));
            Do("tap OfferOK", "wait 1");
            // Tubule3 costs 30 coins, so 888 − 30 leaves 858, and its lock overlay is gone.
            Assert.Equal(888 - 30, Global.Scores);
            Assert.False(Find("Tubule3(Clone)").transform.GetChild(0).gameObject.activeSelf);
        });
    }
}
