/*
 * Drives the glass and sticker panel through the host and checks what the player sees. Each test
 * runs in its own fresh launch through Isolated.Run, so statics such as Global.Scores start new
 * every time. OpenPanel launches into a drink and opens the panel, and the helpers then pick out
 * buttons by key. Tests that check saved unlocks share one prefs file in the temp folder, deleting
 * it before and after, and relaunch in a nested run to read it back.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zaldefen.Missions;
using Zaldefen.UI.Buttons;
using static Tests.Player;

namespace Tests
{
    public class GlassTests
    {
        /// <summary>
        /// The test bodies may not capture locals, but they can read this path because it is a
        /// static field.
        /// </summary>
        static readonly string Prefs = Path.Combine(Path.GetTempPath(), "glass_tests_prefs.json");

        /// <summary>
        /// Single throws when no button, or more than one, has key n, so a missing or duplicated
        /// key fails the test at this point.
        /// </summary>
        static GlassButton Glass(int n) => Object.FindObjectsOfType<GlassButton>().Single(g => g.GlassInfo.NumericKey == n);

        static StickerButton[] Stickers() => Object.FindObjectsOfType<StickerButton>();

        /// <summary>
        /// The Image on the active "Glass" object is the glass on the table, and its sprite and
        /// colour show which glass is placed and how it is tinted.
        /// </summary>
        static Image Table() => Find("Glass").GetComponent<Image>();

        static void OpenPanel(int drink = 0, string prefsFile = null)
        {
            // The one-second wait gives the panel time to open before the test looks for its
            // buttons.
            ToGame(drink, prefsFile);
            Do("tap GlassPanelButton", "wait 1");
        }

        [Fact]
        public void PanelListsTheGlassesWithLocksAndPricesAndMarksTheFirst() => Isolated.Run(() =>
        {
            // Drink 0 starts with glass 1 on the table. Glass 2 is free, and glass 4 is locked
            // with a price of 25 coins.
            OpenPanel();
            Assert.Equal(6, Object.FindObjectsOfType<GlassButton>().Length);
            Assert.Equal("glass_1", Table().sprite.name);
            Assert.True(Glass(1).SelectedObject.activeSelf);
            Assert.False(Glass(2).lockObject.activeSelf);
            Assert.True(Glass(4).lockObject.activeSelf);
            Assert.Equal("25", Glass(4).coastText.text);
        });

        [Fact]
        public void GlassesAndStickersAreChosenTintedSwappedAndCleared() => Isolated.Run(() =>
        {
            OpenPanel(1);
            // The first tap on glass 2 puts it on the table, and the list then holds one Selected
            // marker, on the line after glass_button_2.
            Do("tap GlassCall(Clone) 2");
            Assert.Equal("glass_2", Look("Glass"));
            var list = Show("GlassList");
            Assert.Single(Regex.Matches(list, "Selected"));
            Assert.Matches(@"glass_button_2\]\n +Selected", list);
            // A second tap on the glass already on the table opens tint mode, and `show` then adds
            // the colour because it is no longer white.
            Do("tap GlassCall(Clone) 2");
            Assert.Equal("glass_2 #FF0000", Look("Glass"));
            Do("drag ColorPicker 200 0");
            var tint = Look("Glass");
            Assert.Matches("^glass_2 #[0-9A-F]{6}$", tint);
            Assert.NotEqual("glass_2 #FF0000", tint);
            // Sticker 5 replaces sticker 3, so exactly one StickerOnGlass remains and its sprite
            // belongs to sticker 5.
            Do("tap StickerCall(Clone) 3", "tap StickerCall(Clone) 5");
            var onGlass = Regex.Matches(Show("Glass"), @"StickerOnGlass\(Clone\) \S+ \S+ \[(\w+)\]");
            Assert.StartsWith("sticker_5_", Assert.Single(onGlass).Groups[1].Value);
            var rows = Show("StickerRows");
            Assert.Single(Regex.Matches(rows, "Selected"));
            Assert.Matches(@"sticker_button_5\]\n +Selected", rows);
            // Tapping the selected sticker again takes it off the glass. The short wait lets it be
            // removed before the glass is shown.
            Do("tap StickerCall(Clone) 5", "wait 0.1");
            Assert.DoesNotContain("StickerOnGlass", Show("Glass"));
            Assert.DoesNotContain("Selected", Show("StickerRows"));
            // In tint mode, tapping the placed glass clears it. The output expected here is the
            // Glass line alone: no bracketed sprite, no sticker child, no picker and no Selected
            // marker.
            Do("tap StickerCall(Clone) 1", "tap GlassCall(Clone) 2");
            Assert.Equal("Glass (0, -200)\n", Show("Glass"));
            Assert.Null(Find("ColorPicker"));
            Assert.DoesNotContain("Selected", Show("GlassList"));
        });

        [Fact]
        public void ChoosingAnotherGlassEndsTintMode() => Isolated.Run(() =>
        {
            OpenPanel();
            // Glass 1 is already on the table, so this single tap opens the picker. The test keeps
            // a reference to it because FindObjectsOfType skips inactive objects, and the picker
            // is about to be hidden.
            Tap(Glass(1));
            var picker = One<uCPf.ColorPicker>();
            Tap(Glass(2));
            Assert.False(picker.gameObject.activeSelf);
            // Choosing another glass ends tint mode and resets the tint to white.
            Assert.Equal(Color.white, Table().color);
            Tap(Glass(2));
            Assert.Equal("glass_2", Table().sprite.name);
            Assert.True(picker.gameObject.activeSelf);
        });

        [Fact]
        public void StickersGoOnTheGlassAnimated() => Isolated.Run(() =>
        {
            OpenPanel();
            var free = Stickers().Where(s => !s.SickerInfo.isLock).ToArray();
            Tap(free[0]);
            var placed = Find("StickerOnGlass(Clone)");
            Assert.Same(Table().transform, placed.transform.parent);
            Assert.True(free[0].SelectedObject.activeSelf);
            // Six samples taken 0.7 s apart must show more than one sprite, and each one must be a
            // frame of the chosen sticker, which proves the sticker is animated.
            var shown = Enumerable.Range(0, 6).Select(_ => { Do("wait 0.7"); return placed.GetComponent<Image>().sprite.name; }).ToList();
            Assert.True(shown.Distinct().Count() > 1);
            Assert.All(shown, n => Assert.StartsWith($"sticker_{free[0].SickerInfo.NumericKey}_", n));
        });

        [Fact]
        public void StickerPoolFollowsTheDrinkTypeInRowsOfFive() => Isolated.Run(() =>
        {
            OpenPanel(0);
            // Each drink opens a different sticker pool: 10 keys for drink 0, then 15 in three
            // rows for Min_02.
            Assert.Equal(10, Stickers().Select(s => s.SickerInfo.NumericKey).Distinct().Count());
            Do("tap Back", "wait 1", "tap Play", "wait 1", "tap Min_02(Clone)", "wait 3", "tap GlassPanelButton", "wait 1");
            Assert.Equal(15, Stickers().Select(s => s.SickerInfo.NumericKey).Distinct().Count());
            Assert.Equal(3, Object.FindObjectsOfType<Transform>().Count(t => t.name == "StickerRow(Clone)"));
            Do("tap Back", "wait 1", "tap Play", "wait 1", "tap Min_01(Clone)", "wait 3", "tap GlassPanelButton", "wait 1");
            Assert.Equal(16, Stickers().Length);
            Assert.All(Stickers(), s => Assert.False(s.SickerInfo.DontneedSticker));
            // With Min_01 the 16 buttons fill rows of five: 5 + 5 + 5 + 1.
            Assert.Equal(new[] { 5, 5, 5, 1 }, Object.FindObjectsOfType<Transform>().Where(t => t.name == "StickerRow(Clone)").Select(t => t.childCount));
        });

        [Fact]
        public void StickerWithoutAGlassOnTheTableIsRefusedWithAToast() => Isolated.Run(() =>
        {
            OpenPanel();
            // The first tap opens tint mode and the second clears the glass, so the table is empty
            // when the sticker is tapped.
            Tap(Glass(1));
            Tap(Glass(1));
            Tap(Stickers().First(s => !s.SickerInfo.isLock));
            Assert.Equal("You can not add sticker, the glass is not selected!", Text("Toast"));
            Assert.Null(Find("StickerOnGlass(Clone)"));
        });

        [Fact]
        public void BuyingALockedGlassOrStickerTakesCoinsAndKeepsItUnlocked() => Isolated.Run(() =>
        {
            // Deleting the file first means the earlier unlocks are gone, so glass 4 and sticker 2
            // start locked.
            File.Delete(Prefs);
            OpenPanel(1, Prefs);
            var told = new List<string>();
            // These listeners record the mission events in the order they fire: one kind of event,
            // then the item, for each purchase.
            MainMissionsHandler.instance.MainAction += t => told.Add(t.ToString());
            MainMissionsHandler.instance.UnlockGlasses += told.Add;
            MainMissionsHandler.instance.UnlockStickers += told.Add;
            Tap(Glass(4));
            Assert.Equal("The glass cost 25 coins. Buy?", Text("OfferText"));
            Do("tap OfferOK");
            var sticker = Stickers().Single(s => s.SickerInfo.NumericKey == 2);
            Tap(sticker);
            Assert.Equal("The sticker cost 30 coins. Buy?", Text("OfferText"));
            Do("tap OfferOK");
            // With 888 coins at launch, 888 − 25 − 30 leaves 833.
            Assert.Equal(888 - 25 - 30, Global.Scores);
            Assert.False(Glass(4).lockObject.activeSelf);
            Assert.False(sticker.lockObject.activeSelf);
            Assert.Equal(new[] { "bay_one_glass", "glass_4", "bay_stickers", "stick_2" }, told);
            Isolated.Run(() =>
            {
                // This nested run is a new launch that reads the same prefs file. Glass 4 now goes
                // on the table without an offer, and sticker 2 stays unlocked.
                OpenPanel(1, Prefs);
                Tap(Glass(4));
                Assert.Equal("glass_4", Table().sprite.name);
                Assert.False(Stickers().Single(s => s.SickerInfo.NumericKey == 2).lockObject.activeSelf);
            });
            File.Delete(Prefs);
        });

        [Fact]
        public void TooFewCoinsOfferAnAdButExactlyThePriceIsEnough() => Isolated.Run(() =>
        {
            OpenPanel(1);
            var sticker = Stickers().Single(s => s.SickerInfo.NumericKey == 2);
            // The price check accepts a balance equal to the price: 30 coins buys the 30-coin
            // sticker and 29 coins brings the ad offer. The same holds at 25 and 24 for the glass.
            Global.Scores = 30;
            Tap(sticker);
            Assert.Equal("The sticker cost 30 coins. Buy?", Text("OfferText"));
            Global.Scores = 29;
            // Each offer is closed, and the test waits a second before the next tap, so that tap
            // opens a fresh offer.
            Do("tap OfferClose", "wait 1");
            Tap(sticker);
            Assert.Equal("You don't have enough coins. Viewing ads for 50 coins?", Text("OfferText"));
            Global.Scores = 25;
            Do("tap OfferClose", "wait 1");
            Tap(Glass(4));
            Assert.Equal("The glass cost 25 coins. Buy?", Text("OfferText"));
            Global.Scores = 24;
            Do("tap OfferClose", "wait 1");
            Tap(Glass(4));
            Assert.Equal("You don't have enough coins. Viewing ads for 50 coins?", Text("OfferText"));
            Assert.True(Glass(4).GlassInfo.isLock);
        });

        [Fact]
        public void GlassIconsListTheDrinksGlassesAndClearHidesTheGlass() => Isolated.Run(() =>
        {
            OpenPanel(1);
            var list = Find("GlassIconList").GetComponent<RectTransform>();
            var names = Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i).GetComponent<Image>().sprite.name);
            // Drink 1 lists the clear button and then seven icons, with no glass_icon_6.
            Assert.Equal(new[] { "clear", "glass_icon_0", "glass_icon_1", "glass_icon_2", "glass_icon_3", "glass_icon_4", "glass_icon_5", "glass_icon_7" }, names);
            // The list height is 9 × 80.55 + 20 = 744.95, while the frame stops at six rows, 6 ×
            // 80.55 + 20 = 503.3, compared to two decimals.
            Assert.Equal(9 * 80.55f + 20, list.sizeDelta.y, 2);
            Assert.Equal(6 * 80.55f + 20, Find("GlassIcons").GetComponent<RectTransform>().sizeDelta.y, 2);
            Do("tap ClearGlass(Clone)");
            // Clearing removes the sprite and sets alpha to zero, so no glass is drawn on the
            // table.
            Assert.Null(Table().sprite);
            Assert.Equal(0f, Table().color.a);
        });

        [Fact]
        public void AFewGlassIconsSizeTheFrameToFit() => Isolated.Run(() =>
        {
            OpenPanel(0);
            Assert.Equal(5, Find("GlassIconList").transform.childCount);
            // With only five icons the frame shrinks to them: 5 × 80.55 + 20 = 422.75.
            Assert.Equal(5 * 80.55f + 20, Find("GlassIcons").GetComponent<RectTransform>().sizeDelta.y, 2);
        });
    }
}
