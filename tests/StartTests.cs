/*
 * Exercises the start screen: each test launches in isolation, drives taps and keys through the
 * Player helpers, and checks scene objects, the Said ad log, heard sounds, sprite names and
 * Engine.QuitRequested. One test swaps CurrentUICulture to check that offer texts follow the
 * device language.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Player;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void ManagersLoadOnceAndTheBannerShows() => Isolated.Run(() =>
        {
            Launch();
            Do("tap Play", "wait 1", "tap Back", "wait 1");
            Assert.NotNull(Find("Play"));
            // After a round trip to selection and back, exactly one Fruits and one Offers instance
            // may exist, and the banner must have been requested once.
            Assert.Single(Object.FindObjectsOfType<Zaldefen.Fruits>());
            Assert.Single(Object.FindObjectsOfType<Zaldefen.UI.Popup.Offers>());
            Assert.Equal(1, Said.Count(s => s.StartsWith("ad: banner")));
        });

        [Fact]
        public void PlayOpensSelectionAndEverySecondLoadShowsAnInterstitial() => Isolated.Run(() =>
        {
            Launch();
            Do("tap Play", "wait 1");
            Assert.NotNull(Find("Page1"));
            // Entering selection shows no interstitial; the first Back shows one, and a second
            // round trip brings the count to exactly two.
            Assert.DoesNotContain("ad: interstitial", Said);
            Do("tap Back", "wait 1");
            Assert.Single(Said, "ad: interstitial");
            Do("tap Play", "wait 1", "tap Back", "wait 1");
            Assert.Equal(2, Said.Count(s => s == "ad: interstitial"));
        });

        [Fact]
        public void LicensePopupClosesAndEscapeQuitsTheStartScreen() => Isolated.Run(() =>
        {
            Launch();
            Do("tap License");
            Assert.NotNull(Find("LicensePopup"));
            Do("tap LicenseClose");
            Assert.Null(Find("LicensePopup"));
            // Escape with the popup open closes it without requesting quit; the next Escape, with
            // nothing open, then quits.
            Do("tap License", "key Escape");
            Assert.Null(Find("LicensePopup"));
            Assert.False(Engine.QuitRequested);
            Do("key Escape");
            Assert.True(Engine.QuitRequested);
        });

        [Fact]
        public void SoundButtonPlaysAndMutesTheIdleMusic() => Isolated.Run(() =>
        {
            Launch();
            Assert.Equal("sound_off", Look("Sound"));
            Assert.False(Heard("idle"));
            Do("tap Sound");
            Assert.True(Heard("idle"));
            Assert.Equal("sound_on", Look("Sound"));
            Do("tap Sound");
            Assert.Equal("sound_off", Look("Sound"));
            // The ?. skips sources without a clip; after the second tap no source on the sound
            // controller may still be playing idle.
            Assert.DoesNotContain(Find("SoundController(Clone)").GetComponents<AudioSource>(), s => s.clip?.name == "idle" && s.isPlaying);
        });

        [Fact]
        public void TextsFollowTheDeviceLanguage() => Isolated.Run(() =>
        {
            var culture = CultureInfo.CurrentUICulture;
            // The original culture is saved and restored in finally, so later tests keep their
            // language even if an assertion throws.
            CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
            try
            {
                Launch();
                Do("tap Play", "wait 1", "tap AddCoins");
                Assert.Equal("Посмотреть рекламу за 50 монет?", Text("OfferText"));
                // Switching to en-US mid-run and reopening the offer must give the English text,
                // so the text has to be chosen when the offer opens, not at launch.
                CultureInfo.CurrentUICulture = new CultureInfo("en-US");
                Do("key Escape", "wait 1", "tap AddCoins");
                Assert.Equal("Viewing ads for 50 coins?", Text("OfferText"));
            }
            finally
            {
                CultureInfo.CurrentUICulture = culture;
            }
        });
    }
}
