/*
 * Drives the level-selection screen through the Player helpers. Each test launches inside
 * Isolated.Run, taps through to the selection pages with timed waits, and asserts on found
 * objects, shown text, Global state and the Said log. The tests cover the coin display, page
 * sliding, Escape handling, opening a drink, and unlocking drinks by ad or by coins. One test
 * reuses a saved prefs file across two launches to check that an unlock persists.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Player;

namespace Tests
{
    public class SelectTests
    {
        /// <summary>
        /// Fixed path in the temp folder, so the persistence test can relaunch against the same
        /// saved prefs.
        /// </summary>
        static readonly string prefs = Path.Combine(Path.GetTempPath(), "select-tests-prefs.json");

        /// <summary>
        /// D2 pads to two digits, so Locked(4) reads Min_04(Clone); true means that button's
        /// lockedImage is still active.
        /// </summary>
        static bool Locked(int drink) => Find($"Min_{drink:D2}(Clone)").GetComponent<Zaldefen.UI.Buttons.SelectItemButton>().lockedImage.activeSelf;

        [Fact]
        public void CoinsFollowAndArrowsSlideBetweenPages() => Isolated.Run(() =>
        {
            Launch();
            Do("tap Play", "wait 1");
            // The screen opens with 888 coins; adding 12 to Global.Scores must refresh the label
            // to 900 without any tap.
            Assert.Equal("888", Text("Coins"));
            Global.Scores += 12;
            Assert.Equal("900", Text("Coins"));
            Do("tap Right", "wait 1");
            // After sliding right, page one sits a full 800 units to the left and page two at the
            // origin, and the right arrow's image is hidden.
            Assert.Equal(-800, Find("Page1").transform.localPosition.x);
            Assert.Equal(0, Find("Page2").transform.localPosition.x);
            Assert.Equal(-300, Find("Sun").transform.position.x);
            Assert.False(Find("Right").GetComponent<Image>().enabled);
            Do("tap Left", "wait 1");
            Assert.Equal(0, Find("Page1").transform.localPosition.x);
            Assert.False(Find("Left").GetComponent<Image>().enabled);
            Do("tap Back", "wait 1");
            Assert.NotNull(Find("Play"));
        });

        [Fact]
        public void EscapeClosesTheOfferFirstThenLeaves() => Isolated.Run(() =>
        {
            Launch();
            // The first Escape only closes the open offer and leaves the selection pages; the
            // second Escape returns to the start screen.
            Do("tap Play", "wait 1", "tap AddCoins", "key Escape", "wait 1");
            Assert.Null(Find("OfferBody"));
            Assert.NotNull(Find("Page1"));
            Do("key Escape", "wait 1");
            Assert.NotNull(Find("Play"));
        });

        [Fact]
        public void UnlockedDrinkOpensTheGameWithIt() => Isolated.Run(() =>
        {
            Launch();
            Do("tap Play", "wait 1", "tap Min_07(Clone)", "wait 2");
            Assert.NotNull(Find("Drink_07(Clone)"));
        });

        [Fact]
        public void AdUnlocksAPageOneDrinkForGood()
        {
            // Deleting the file first makes the first launch start without any saved unlocks.
            File.Delete(prefs);
            Isolated.Run(() =>
            {
                Launch(prefsFile: prefs);
                Do("tap Play", "wait 1", "tap Min_04(Clone)", "wait 1");
                Assert.Equal(Global.LocalizationDict["ShowAdDesc"].en, Text("OfferText"));
                Do("tap OfferOK", "wait 1");
                Assert.Contains("ad: rewarded video", Said);
                Assert.False(Locked(4));
                Do("tap Min_04(Clone)", "wait 2");
                Assert.NotNull(Find("Drink_04(Clone)"));
            });
            // A second launch with the same prefs file checks that drink 4 stays unlocked while
            // its neighbour 5 is still locked.
            Isolated.Run(() =>
            {
                Launch(prefsFile: prefs);
                Do("tap Play", "wait 1");
                Assert.False(Locked(4));
                Assert.True(Locked(5));
                Assert.DoesNotContain("ItemLock_4", Db.Db.puzzleKeys);
            });
        }

        [Fact]
        public void PageTwoDrinkCostsFiftyCoins() => Isolated.Run(() =>
        {
            Launch();
            Do("tap Play", "wait 1", "tap Right", "wait 1", "tap Min_15(Clone)", "wait 1");
            // Page-two drinks show a price of 50; buying one takes 888 down to 838 and unlocks the
            // drink.
            Assert.Equal("50", Find("Min_15(Clone)").GetComponentInChildren<Text>().text);
            Assert.Equal(Global.LocalizationDict["SelectorBuy"].en, Text("OfferText"));
            Do("tap OfferOK", "wait 1");
            Assert.Equal(838, Global.Scores);
            Assert.False(Locked(15));
            Assert.DoesNotContain("ItemLock_15", Db.Db.puzzleKeys);
        });

        [Fact]
        public void TooFewCoinsForAPageTwoDrinkOffersAnAd() => Isolated.Run(() =>
        {
            Launch();
            // 49 is one coin short of the 50 price, so the offer shows the MainNeed text instead
            // and the drink stays locked.
            PlayerPrefs.SetInt("Scores", 49);
            Do("tap Play", "wait 1", "tap Right", "wait 1", "tap Min_16(Clone)", "wait 1");
            Assert.Equal(Global.LocalizationDict["MainNeed"].en, Text("OfferText"));
            Assert.True(Locked(16));
        });

        [Fact]
        public void CoinButtonPaysFiftyForAnAdAndCountsTheWatch() => Isolated.Run(() =>
        {
            Launch();
            var steps = new List<MissionType>();
            // Subscribing before the taps records every MainAction raised; watching must add 50
            // coins (888 to 938) and raise watch_ads exactly once.
            Zaldefen.Missions.MainMissionsHandler.instance.MainAction += steps.Add;
            Do("tap Play", "wait 1", "tap AddCoins", "wait 1", "tap OfferOK", "wait 1");
            Assert.Equal("938", Text("Coins"));
            Assert.Equal(new[] { MissionType.watch_ads }, steps);
            Assert.True(Heard("coins"));
        });

        [Fact]
        public void SelectionButtonDarkensWhenPressed() => Isolated.Run(() =>
        {
            Launch();
            Do("tap Play", "wait 1", "tap Min_03(Clone)");
            // Lerp by 0.2 from white (1) toward gray (0.5) gives 0.9 per channel, the tint
            // expected right after the tap.
            Assert.Equal(Color.Lerp(Color.white, Color.gray, 0.2f), Find("Min_03(Clone)").GetComponent<Image>().color);
        });
    }
}
