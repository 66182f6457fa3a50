// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): a banner and interstitials that load at once and are shown on the console.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;

            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class BannerView
    {
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) => this.position = position;

        public void LoadAd(AdRequest request) => Engine.Say("ad: banner at the " + position.ToString().ToLowerInvariant());

        public void Hide() => Engine.Say("ad: banner hidden");
    }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request) => loaded = true;

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Engine.Say("ad: interstitial");
            // OnAdClosed is raised right after showing here, while the Google Mobile Ads SDK
            // raises it only once the user closes the ad.
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
