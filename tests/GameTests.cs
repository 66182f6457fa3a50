/*
 * Drives the drink scene through the Player helpers inside Isolated.Run. The tests cover pouring,
 * tilting, drinking up and refilling by shaking, the fruit and glass panels, dropping items into
 * the glass, buying locked items with coins, fallen items, the blender and leaving the game.
 * Besides objects found by name, they read what Paid, Steps, Said and Heard collected, the Global
 * scores and localization table, and PlayerPrefs. Only BuyingALockedFruitUnlocksItForGood runs
 * twice against one prefs file, to see that purchases last past a run.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zaldefen;
using Zaldefen.UI.Buttons;
using static Tests.Player;

namespace Tests
{
    public class GameTests
    {
        /// <summary>
        /// Both runs of BuyingALockedFruitUnlocksItForGood share this temp file; the test deletes
        /// it first so that the first run begins with nothing bought.
        /// </summary>
        static readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests-prefs.json");

        static List<InstFruitButton> Buttons(string parent) =>
            Find(parent).GetComponentsInChildren<InstFruitButton>().ToList();

        /// <summary>
        /// Items appear as clones, so "Fruit01" looks up "Fruit01(Clone)".
        /// </summary>
        static InstFruitButton Button(string name) => Find(name + "(Clone)").GetComponent<InstFruitButton>();

        /// <summary>
        /// First throws when FruitRows holds no button in the requested lock state.
        /// </summary>
        static InstFruitButton FirstFruit(bool locked) => Buttons("FruitRows").First(b => b.isLock == locked);

        [Fact]
        public void DrinkingPaysThreeAndShakingRefills() => Isolated.Run(() =>
        {
            ToGame();
            var drink = One<Drink>();
            Assert.True(Heard("pour_00"));
            Assert.True(drink.relativeSpace > 0.7f);
            var lines = new HashSet<string>();
            // Ten samples 0.1 s apart (the wait runs in the loop's step) must see the waterline
            // sprite change at least once.
            for (var i = 0; i < 10; i++, Do("wait 0.1")) lines.Add(Find("Waterline").GetComponent<SpriteRenderer>().sprite.name);
            Assert.True(lines.Count > 1);
            Do("tilt 1 0 0", "wait 1");
            // A one-second full tilt turns the glass to about 270 degrees on z.
            Assert.InRange(drink.transform.eulerAngles.z, 260f, 280f);
            DrinkUp();
            Assert.True(drink.isEmpty);
            // Emptying a glass with nothing in it pays 3 and logs exactly one drinked step.
            Assert.Equal(3, Paid[0]);
            Assert.Single(Steps, MissionType.drinked);
            Assert.NotNull(Find("Shake"));
            Shake();
            Assert.Null(Find("Shake"));
            Assert.True(drink.relativeSpace > 0.4f);
            Assert.Contains(MissionType.shaked, Steps);
        });

        [Fact]
        public void AGlassWithThingsPaysOneAndAnEmptyGlassIsPaidOnce() => Isolated.Run(() =>
        {
            ToGame();
            Do("tap FruitPanelButton", "wait 1", "tap Tubule1(Clone)", "wait 0.5");
            DrinkUp();
            // Five more seconds must neither pay again nor add a drinked step; the payment is 1,
            // not the 3 of a bare glass.
            Do("wait 5");
            Assert.Single(Steps, MissionType.drinked);
            Assert.DoesNotContain(3.0, Paid);
            Assert.Equal(1, Paid[0]);
        });

        [Fact]
        public void FruitPanelOpensClosesAndLaysOutTheDrinksFruit() => Isolated.Run(() =>
        {
            ToGame(0);
            Do("tap FruitPanelButton", "wait 1");
            Assert.Equal(0, Find("FruitPanel").transform.localPosition.x);
            var fruits = Buttons("FruitRows");
            // Drink 0 lays out four to six fruit buttons and three toppings, with fruit3 exactly
            // once among the toppings.
            Assert.InRange(fruits.Count, 4, 6);
            Assert.Equal(new[] { "fruit3(Clone)" }, Buttons("Toppings").Select(b => b.name).Where(n => n == "fruit3(Clone)"));
            Assert.Equal(3, Buttons("Toppings").Count);
            // Each button shows its lock exactly when isLock is set, and its price is
            // Global.GetPriceForType of its coastType.
            Assert.All(fruits.Concat(Buttons("Toppings")), b =>
            {
                Assert.Equal(b.isLock, b.lockObject.activeSelf);
                Assert.Equal(Global.GetPriceForType(b.coastType).ToString(), b.coastText.text);
            });
            Do("tap GlassPanelButton", "wait 1");
            // Opening the glass panel slides the fruit panel out to -700; a second tap removes the
            // glass panel.
            Assert.Equal(-700, Find("FruitPanel").transform.localPosition.x);
            Assert.Equal(0, Find("GlassPanel").transform.localPosition.x);
            Do("tap GlassPanelButton", "wait 1");
            Assert.Null(Find("GlassPanel"));

            Do("tap Back", "wait 1", "tap Play", "wait 1", "tap Min_02(Clone)", "wait 3", "tap FruitPanelButton", "wait 1");
            // Drink Min_02 lays out 16 to 21 fruits in rows of one to five, plus five toppings;
            // Min_01 shows every fruit counted in Host.Assets.
            Assert.InRange(Buttons("FruitRows").Count, 16, 21);
            Assert.Equal(5, Buttons("Toppings").Count);
            Assert.All(Find("FruitRows").GetComponentsInChildren<RectTransform>().Where(r => r.name == "FruitRow(Clone)"),
                row => Assert.InRange(row.childCount, 1, 5));
            Do("tap Back", "wait 1", "tap Play", "wait 1", "tap Min_01(Clone)", "wait 3", "tap FruitPanelButton", "wait 1");
            Assert.Equal(Host.Assets.FruitCount, Buttons("FruitRows").Count);
        });

        [Fact]
        public void UnlockedItemsDropIntoTheUprightGlass() => Isolated.Run(() =>
        {
            ToGame();
            Do("tap FruitPanelButton", "wait 1");
            Tap(FirstFruit(false));
            Do("tap fruit3(Clone)", "tap Tubule1(Clone)", "wait 0.1");
            var things = Object.FindObjectsOfType<Thing>();
            // Three quick taps give three Things within 1.5 of x = 0 and three mission steps in
            // this order.
            Assert.Equal(3, things.Length);
            Assert.All(things, t => Assert.InRange(t.transform.position.x, -1.5f, 1.5f));
            Assert.Equal(new[] { MissionType.added_fruit, MissionType.added_ice, MissionType.added_toople }, Steps);
            Assert.True(Heard("coktail_splash"));
            Do("tilt 1 0 0", "wait 0.1", "tap fruit3(Clone)", "wait 0.1");
            // Once tilted, the glass takes nothing more: the count stays 3.
            Assert.Equal(3, Object.FindObjectsOfType<Thing>().Length);
        });

        [Fact]
        public void AFullGlassSaysSo() => Isolated.Run(() =>
        {
            ToGame();
            Do("tap FruitPanelButton", "wait 1");
            for (var i = 0; i < 11; i++) Do("tap fruit3(Clone)", "wait 0.2");
            // Eleven taps leave ten Things: the eleventh is refused, and the full toast shows.
            Assert.Equal(10, Object.FindObjectsOfType<Thing>().Length);
            Assert.Equal("Your cocktail is full", Text("Toast"));
        });

        [Fact]
        public void BuyingALockedFruitUnlocksItForGood()
        {
            File.Delete(prefs);
            Isolated.Run(() =>
            {
                ToGame(1, prefs);
                Do("tap FruitPanelButton", "wait 1", "tap Fruit01(Clone)", "wait 1");
                // A locked fruit first opens the buy offer; after OK, the next tap drops the fruit
                // in.
                Assert.Equal(Global.LocalizationDict["game_bay_m"].en, Text("OfferText"));
                Do("tap OfferOK", "wait 0.5", "tap Fruit01(Clone)", "wait 0.5");
                // 888 less the 25 paid; the purchase logs bay_fruits before added_fruit.
                Assert.Equal(888 - 25, Global.Scores);
                Assert.False(Button("Fruit01").lockObject.activeSelf);
                Assert.Single(Object.FindObjectsOfType<Thing>());
                Assert.Equal(new[] { MissionType.bay_fruits, MissionType.added_fruit }, Steps);
                Do("tap Tubule2(Clone)", "wait 1", "tap OfferOK", "wait 0.5", "tap Ice2(Clone)", "wait 1", "tap OfferOK", "wait 0.5");
                // Tubule2 and Ice2 cost 25 each, and together they add just one step.
                Assert.Equal(888 - 25 - 25 - 25, Global.Scores);
                Assert.Equal(3, Steps.Count);
                Assert.Equal(MissionType.bay_one_toople, Steps[2]);
            });
            Isolated.Run(() =>
            {
                // A new run on the same prefs: the bought items stay unlocked, and Fruit03 stays
                // locked.
                ToGame(1, prefs);
                Do("tap FruitPanelButton", "wait 1");
                Assert.False(Button("Fruit01").lockObject.activeSelf);
                Assert.False(Button("Ice2").lockObject.activeSelf);
                Assert.True(Button("Fruit03").lockObject.activeSelf);
            });
        }

        [Fact]
        public void TooFewCoinsForALockedFruitOffersAnAd() => Isolated.Run(() =>
        {
            ToGame();
            // Set after the game opens, 19 coins make the locked fruit open the MainNeed offer
            // instead of the buy offer.
            PlayerPrefs.SetInt("Scores", 19);
            Do("tap FruitPanelButton", "wait 1");
            Tap(FirstFruit(true));
            Do("wait 1");
            Assert.Equal(Global.LocalizationDict["MainNeed"].en, Text("OfferText"));
        });

        [Fact]
        public void FallenThingsPayUnlessTheGlassHasLongBeenEmpty() => Isolated.Run(() =>
        {
            ToGame();
            Do("tap FruitPanelButton", "wait 1", "tap fruit3(Clone)", "wait 0.2");
            var thing = One<Thing>();
            var body = thing.GetComponent<Rigidbody2D>();
            var before = body.velocity.y;
            Do("swipe up");
            Assert.True(body.velocity.y > before + 0.3f);
            Do("swipe left");
            Assert.True(body.velocity.x < -0.1f);
            // Within six seconds the pushed Thing is gone and has paid exactly 1.
            Do("wait 6");
            Assert.Empty(Object.FindObjectsOfType<Thing>());
            Assert.Equal(new[] { 1.0 }, Paid);

            // After drinking up, a Thing dropped into the empty glass is gone within eight seconds
            // and pays 0.
            DrinkUp();
            Do("tap fruit3(Clone)", "wait 0.2");
            Assert.Single(Object.FindObjectsOfType<Thing>());
            Do("wait 8");
            Assert.Empty(Object.FindObjectsOfType<Thing>());
            Assert.Equal(0, Paid.Last());
        });

        [Fact]
        public void TheBlenderBreaksThingsIntoSlicesAndPaysThem() => Isolated.Run(() =>
        {
            ToGame();
            Do("tap FruitPanelButton", "wait 1", "tap fruit3(Clone)", "tap Tubule1(Clone)", "tap fruit3(Clone)", "tap fruit3(Clone)", "wait 0.2");
            Do("tap MixerButton", "wait 1");
            Assert.Equal(-400, Find("MixerBody").transform.localPosition.y);
            Assert.True(Heard("blender"));
            // After 3.5 s only the tubule is left, slices exist, each of the three fruits has paid
            // 1 and the body is back at 0.
            Do("wait 3.5");
            var left = Object.FindObjectsOfType<Thing>();
            Assert.Single(left);
            Assert.True(left[0].isTubule);
            Assert.NotEmpty(Object.FindObjectsOfType<Zaldefen.Mixer.SliceHandler>());
            Assert.Equal(new[] { 1.0, 1.0, 1.0 }, Paid);
            Assert.Single(Steps, MissionType.mixed);
            Assert.Equal(0, Find("MixerBody").transform.localPosition.y);

            // Switched off within a second, the blender is back at 0 and leaves the new fruit
            // whole.
            Do("tap fruit3(Clone)", "wait 0.2", "tap MixerButton", "wait 1", "tap MixerButton", "wait 1");
            Assert.Equal(0, Find("MixerBody").transform.localPosition.y);
            Assert.Contains(Object.FindObjectsOfType<Thing>(), t => !t.isTubule);
            Do("wait 5", "tap fruit3(Clone)", "wait 0.2", "tap MixerButton", "wait 5");
            // A second full mix adds no second mixed step.
            Assert.Single(Steps, MissionType.mixed);
            // On again while it still slides back: the head stays shown.
            Do("tap MixerButton", "wait 1", "tap MixerButton", "wait 0.1", "tap MixerButton", "wait 1");
            Assert.NotNull(Find("MixerHead"));
        });

        [Fact]
        public void BackAndEscapeLeaveTheGame() => Isolated.Run(() =>
        {
            ToGame();
            // Back with the blender on returns to the menu, with no sound controller AudioSource
            // still playing and one interstitial ad.
            Do("tap FruitPanelButton", "wait 1", "tap MixerButton", "wait 1", "tap Back", "wait 1");
            Assert.NotNull(Find("Play"));
            Assert.DoesNotContain(Find("SoundController(Clone)").GetComponents<AudioSource>(), s => s.isPlaying);
            Assert.Single(Said, "ad: interstitial");

            Do("tap Play", "wait 1", "tap Min_00(Clone)", "wait 3", "tap AddCoins", "wait 1");
            Assert.Equal(Global.LocalizationDict["MainAdd"].en, Text("OfferText"));
            // The first Escape closes only the AddCoins offer, the second leaves for the menu, and
            // nothing logs an exception.
            Do("key Escape", "wait 1");
            Assert.Null(Find("OfferBody"));
            Assert.NotNull(Find("Drink_00(Clone)"));
            Do("key Escape", "wait 1");
            Assert.NotNull(Find("Play"));
            Assert.DoesNotContain(Said, s => s.StartsWith("exception"));
        });
    }
}
