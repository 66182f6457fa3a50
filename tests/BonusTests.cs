/*
 * Each test passes its body to Isolated.Run and plays through the Player helpers: ToGame, Do with
 * tap, drag, wait and key commands, Tap, DrinkUp and Shake. It then checks objects found by name,
 * their texts and sprite names, what Heard and Said report, and PlayerPrefs values. Glass and
 * Offer chain those helpers so that one call reaches an offer, and the fixed seeds choose which
 * game it shows. Several tests count emptied glasses between offers, so the number of Glass calls
 * before an assertion is part of what they check.
 */
using System.Linq;
using BonusGames;
using BonusGames.Puzzle;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Player;

namespace Tests
{
    /// <summary>
    /// The bonus games: the offer after emptied glasses, the four games, the reward.
    /// Seeds 1–4 offer Spinner, Puzzle, Memo and Recall first.
    /// </summary>
    public class BonusTests
    {
        // Shakes the empty glass full again, then empties it.
        static void Glass()
        {
            Shake();
            DrinkUp();
        }

        // Opens the game with the free drink and empties two glasses: the first offer shows.
        static void Offer(int seed)
        {
            ToGame(0, seed: seed);
            DrinkUp();
            Glass();
        }

        /// <summary>
        /// Unlocks through Db.Db.UnlockKey every record key in the Store resource that passes the
        /// filter; OnlyGamesWithLockedRewardsLaunch uses it to leave three keys locked, then to
        /// unlock the rest.
        /// </summary>
        static void Unlock(System.Func<string, bool> which)
        {
            foreach (var r in Resources.Load<Db.Store>("Store").Records.Where(r => which(r.key)))
                Db.Db.UnlockKey(r.key);
        }


        /// <summary>
        /// Index 1 skips the first Image found, which is the card's own when it has one. The true
        /// argument includes inactive children, so the face sprite is read even while that child is
        /// inactive.
        /// </summary>
        static string Face(Card c) => c.GetComponentsInChildren<Image>(true)[1].sprite.name;

        /// <summary>
        /// Checks the state right after PlayNow opens a game. Its objects are named after the game,
        /// e.g. PuzzleTimer and PuzzleAttempts.
        /// </summary>
        static void Shown(string game, string time, string attempts)
        {
            Assert.True(Heard("theme_" + game));
            Assert.Equal("TIME: " + time, Text(game + "Timer"));
            Assert.Equal("ATTEMPT: " + attempts, Text(game + "Attempts"));
            Assert.Null(Find("Offer"));
        }

        /// <summary>
        /// Reads the word after the first space of the Speed text as a whole number; a text with no
        /// space, or with a non-numeric word there, throws.
        /// </summary>
        static int Speed() => int.Parse(Text("Speed").Split(' ')[1]);

        /// <summary>
        /// One emptied glass brings no offer and the second one does; Later then closes the canvas
        /// and leaves the glass in place.
        /// </summary>
        [Fact]
        public void OfferShowsAfterTheSecondGlassAndLaterClosesIt() => Isolated.Run(() =>
        {
            ToGame(0, seed: 1);
            DrinkUp();
            Assert.Null(Find("BonusCanvas"));
            Glass();
            Assert.Equal("icon_Spinner", Look("OfferIcon"));
            Assert.True(Heard("offer_open"));
            Do("tap Later", "wait 1");
            Assert.Null(Find("BonusCanvas"));
            Assert.NotNull(Find("Glass"));
        });

        [Fact]
        public void PuzzleSwapsSlicesAndWinsWhenAllAreInPlace() => Isolated.Run(() =>
        {
            Offer(2);
            Do("tap PlayNow", "wait 1", "tap BonusClose", "wait 2");
            // With seed 2, three more glasses bring the next offer here;
            // OffersCountGlassesFromZero allows three to six glasses after a played game.
            for (var i = 0; i < 3; i++) Glass();
            // The second Puzzle reuses the slices of the first.
            Do("tap PlayNow", "wait 1");
            Shown("Puzzle", "60", "1");
            var slices = Find("PuzzleField").GetComponentsInChildren<Slice>();
            // First throws when every slice is already at its origin, so this step needs at least
            // one misplaced slice.
            var s = slices.First(x => x.rect != x.originRect);
            var at = s.rt.localPosition;
            // A 30-unit drag must not move the slice: it ends where it started.
            Do($"drag {s.name} 30 0", "wait 0.5");
            Assert.Equal(at, s.rt.localPosition);
            // Read before the win. Afterwards the prefs int under this key must be 0 (1 if
            // absent), and its bonus names the reward icon.
            var key = PuzzleSlicer.slicedKey;
            // Each pass drags the next misplaced slice straight to its origin and expects it to
            // stay there with one more fx_puzzle_0 sound; the loop ends once no slice is out of
            // place.
            while ((s = slices.FirstOrDefault(x => x.rect != x.originRect)) != null)
            {
                // The Vector2 cast drops z, so the drag is the offset in the rect's plane: origin
                // (100, 0) and position (20, 50) give a drag of 80, -50.
                var by = s.originRect.position - (Vector2)s.rt.localPosition;
                var heard = Said.Count(x => x.StartsWith("sound: fx_puzzle_0"));
                Do($"drag {s.name} {by.x} {by.y}", "wait 0.5");
                Assert.Equal(s.originRect.position, (Vector2)s.rt.localPosition);
                Assert.Equal(heard + 1, Said.Count(x => x.StartsWith("sound: fx_puzzle_0")));
            }
            Assert.Equal(0, PlayerPrefs.GetInt(key, 1));
            Assert.Equal(Db.Db.GetBonus(key).name, Look("BonusRewardIcon"));
        });

        [Fact]
        public void MemoKeepsPairsTurnsBackMismatchesAndWins() => Isolated.Run(() =>
        {
            Offer(3);
            Do("tap PlayNow", "wait 1");
            Shown("Memo", "60", "1");
            var cards = Find("Memo").GetComponentsInChildren<Card>();
            var a = cards[0];
            // cards[0] and the first card with a different face make a certain mismatch.
            var b = cards.First(c => Face(c) != Face(a));
            Tap(a);
            Tap(b);
            Do("wait 1");
            Assert.Equal(8, Find("Memo").GetComponentsInChildren<Image>().Count(i => i.name == "Back"));
            // Ordering by face puts equal faces next to each other, so the taps go pair by pair,
            // e.g. A, A, B, B.
            foreach (var c in cards.OrderBy(Face))
                Tap(c);
            Do("wait 0.2");
            Assert.Equal(0, Find("Memo").GetComponentsInChildren<Image>().Count(i => i.name == "Back"));
            Do("wait 1");
            Assert.NotNull(Find("BonusReward"));
            Assert.True(Heard("fx_puzzle_04")); // unlocked in the glass panel
        });

        [Fact]
        public void SpinnerWinsPastTheTargetAndSlowsWhenHeld() => Isolated.Run(() =>
        {
            Offer(1);
            Do("tap PlayNow", "wait 1");
            Shown("Spinner", "20", "1");
            Assert.Equal("BONUS: 510", Text("BonusSpeed"));
            Do("drag SpinnerToy 40 0 0 150", "wait 0.5");
            Assert.Null(Find("SpinHint"));
            var s1 = Speed();
            // A drag with no movement is the hold. The speed it loses must be more than twice the
            // loss over a free 0.12 s wait.
            Do("drag SpinnerToy 0 0 0 150");
            var held = s1 - Speed();
            s1 = Speed();
            Do("wait 0.12");
            Assert.True(held > 2 * (s1 - Speed()), held + " vs " + (s1 - Speed()));
            Do("drag SpinnerToy 100 0 0 150", "wait 1");
            Assert.NotNull(Find("BonusReward"));
            // Assert.Single with a value demands that exactly one entry of Said equals this text.
            Assert.Single(Said, "sound: fx_game_01");
        });

        [Fact]
        public void RecallCostsAnAttemptOnAWrongCardAndWinsWithTheThree() => Isolated.Run(() =>
        {
            Offer(4);
            Do("tap PlayNow", "wait 1");
            Shown("Recall", "20", "3");
            Do("wait 4.5");
            var cards = Find("Recall").GetComponentsInChildren<Card>();
            var target = Look("TargetCocktail");
            Assert.StartsWith("cocktail_", target);
            // A card whose face differs from the target costs one attempt, 3 to 2.
            Tap(cards.First(c => Face(c) != target));
            Do("wait 2");
            Assert.Equal("ATTEMPT: 2", Text("RecallAttempts"));
            Do("wait 4.5");
            // The target is read again rather than assumed to be unchanged after the miss.
            target = Look("TargetCocktail");
            // ToList fixes the matching cards first. Face is read at query time, so a lazy Where
            // would judge each card again after earlier taps had changed the scene.
            foreach (var c in cards.Where(c => Face(c) == target).ToList())
                Tap(c);
            Do("wait 1");
            Assert.NotNull(Find("BonusReward"));
        });

        [Fact]
        public void AWinUnlocksTheRewardInItsPanelAndStepsTheMissions() => Isolated.Run(() =>
        {
            PlayerPrefs.SetInt("LAST_COMPLITED_MISSION_INDEX", 11); // at the play_game mission
            Offer(3);
            const string key = "Fruit19(Clone)_itsfruitCall"; // not laid out for this drink
            Assert.DoesNotContain(Find("Panels").GetComponentsInChildren<Zaldefen.UI.Buttons.InstFruitButton>(true), b => b.keyString == key);
            Do("tap PlayNow", "wait 1", "drag SpinnerToy 100 0 0 150", "wait 1");
            Assert.Equal("bonus_fruit19", Look("BonusRewardIcon"));
            Assert.Equal("False", PlayerPrefs.GetString(key));
            // Progress 1 for mission 12, the one after the index 11 set above: the win counts as a
            // step.
            Assert.Equal(1, PlayerPrefs.GetInt("mission_status_PROGRESS_12"));
            Do("wait 3");
            Assert.NotNull(Find("BonusReward"));
            Do("key Escape", "wait 1");
            Assert.Null(Find("BonusCanvas"));
            Do("tap FruitPanelButton", "wait 1");
            // Single throws unless exactly one active fruit button carries the key; that button's
            // lock object must be inactive.
            var fruit = Find("FruitPanel").GetComponentsInChildren<Zaldefen.UI.Buttons.InstFruitButton>().Single(b => b.keyString == key);
            Assert.False(fruit.lockObject.activeSelf);
        });

        [Fact]
        public void OnlyGamesWithLockedRewardsLaunch() => Isolated.Run(() =>
        {
            Launch(3);
            // Three rewards left and no puzzle: Memo needs more than its launch limit of 3.
            Unlock(k => k != "Ice2(Clone)_itsfruitCall" && k != "glass3_itsglassCall" && k != "glass_10_itsglassCall");
            Do("tap Play", "wait 1", "tap Min_00(Clone)", "wait 3");
            DrinkUp();
            Glass();
            Assert.Contains(Look("OfferIcon"), new[] { "icon_Spinner", "icon_Recall" });
            Do("key Escape", "wait 1");
            // With nothing left locked, three more glasses open no canvas, and the warning is
            // logged.
            Unlock(k => true);
            Glass();
            Glass();
            Glass();
            Assert.Null(Find("BonusCanvas"));
            Assert.Contains("warning: Party is over", Said);
        });

        [Fact]
        public void RecallLosesWithItsLastAttempt() => Isolated.Run(() =>
        {
            Offer(4);
            // Running out the 20 s timer costs an attempt, just as a wrong card does.
            Do("tap PlayNow", "wait 1", "wait 4.5", "wait 20");
            Assert.Equal("ATTEMPT: 2", Text("RecallAttempts"));
            Do("wait 5");
            Assert.Equal("TIME: 20", Text("RecallTimer"));
            var cards = Find("Recall").GetComponentsInChildren<Card>();
            Tap(cards.First(c => Face(c) != Look("TargetCocktail")));
            Do("wait 2");
            Assert.Equal("ATTEMPT: 1", Text("RecallAttempts"));
            // Timing out with one attempt left loses: fx_game_02 plays, the glass comes back and
            // no fx_puzzle_04 reward sound is heard.
            Do("wait 4.5", "wait 20");
            Assert.True(Heard("fx_game_02"));
            Assert.Null(Find("BonusCanvas"));
            Assert.NotNull(Find("Glass"));
            Assert.False(Heard("fx_puzzle_04"));
        });

        [Fact]
        public void OffersCountGlassesFromZero() => Isolated.Run(() =>
        {
            Offer(1);
            // After Escape dismisses the first offer unplayed, only the third glass shows the next
            // one.
            Do("key Escape", "wait 1");
            Glass();
            Glass();
            Assert.Null(Find("BonusCanvas"));
            Glass();
            Assert.NotNull(Find("Offer"));
            Do("tap PlayNow", "wait 1", "tap BonusClose", "wait 1");
            Assert.Null(Find("BonusCanvas"));
            var n = 0;
            // Stops at 7 so that a missing offer fails InRange instead of looping forever; a
            // canvas after the fourth glass gives n = 4.
            while (Find("BonusCanvas") == null && n < 7)
            {
                Glass();
                n++;
            }
            Assert.InRange(n, 3, 6);
        });
    }
}
