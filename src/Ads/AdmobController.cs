/*
 * Persistent singleton that loads a bottom smart banner and an interstitial ad on Start, then
 * shows the interstitial on every second call to SceneLoading. Each closed interstitial is
 * replaced by a freshly requested one, so a new ad starts loading right after the last one is
 * dismissed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;

namespace Ads
{
	public class AdmobController : MonoBehaviour
	{
		[SerializeField] private string androidBanner;
		[SerializeField] private string androidInterstitial;
		[SerializeField] private string iosBanner;
		[SerializeField] private string iosInterstitial;
		
		private InterstitialAd interstitial;
		private BannerView bannerView;

		private string bannerId;
		private string interId;
		private bool inited;

		private int loadingsCount;
  
		
		public static void SceneLoading()
		{
			// The counter is read before it is incremented: the first call sees 0 and skips, the
			// second sees 1 and shows, and so on for calls two, four and six.
			if (instance.loadingsCount++ % 2 != 0)
			{
				instance.Show(0.0f);
			}
		}
		
		#region setup

		public static AdmobController instance { get; private set; }

		private void Awake()
		{
			DontDestroyOnLoad(gameObject);
			// Set in Awake so other scripts can test instance before Start runs.
			instance = this;
		}

		private void Start() => Init();

		private void Init()
		{
			// Start runs only once per component, so this branch sets up the Android ids and sends
			// both ad requests.
			if (!inited)
			{
				this.bannerId = this.androidBanner;
				this.interId = this.androidInterstitial;
				this.inited = true;
				this.RequestBanner();
				this.RequestInterstitial();
			}
			else
				RemoveAds();
		}

		private void RemoveAds()
		{
			if (bannerView != null)
				bannerView.Hide();
		}

		#endregion

		#region Обычная реклама


		private void RequestBanner()
		{
			this.bannerView = new BannerView(this.bannerId, AdSize.SmartBanner, AdPosition.Bottom);
			this.bannerView.LoadAd(GetAdRequest());
		}

		private static AdRequest GetAdRequest()
			=> new AdRequest.Builder()
				.AddTestDevice("SIMULATOR")
				.AddTestDevice("385633C23F8EBF698D9BC20B9B7B3B1E")
				.AddTestDevice("7F6D5FE288A3287BCE16ACF4BCEB0438")
				.AddTestDevice("965f5d0ab714c5fa00992359689be97b")
				.AddTestDevice("d7b4a3f02dba1fce50f755cadb5dc0c3")
				.AddTestDevice("ecce56b5d8b0e031bc8ad0f70ca2962c")
				.AddTestDevice("D0E978DAEBD8F9978738E19BAED010BC")
				.Build();

		#endregion


		#region еще реклама

		private void RequestInterstitial()
		{
			interstitial = new InterstitialAd(interId);
			interstitial.LoadAd(GetAdRequest());
			// The handler is attached to this particular ad object, and HandleAdClosed detaches it
			// before RequestInterstitial puts a new object in the field.
			interstitial.OnAdClosed += HandleAdClosed;
		}

		private void HandleAdClosed(object a, EventArgs _)
		{
			interstitial.OnAdClosed -= HandleAdClosed;
			RequestInterstitial();
		}


		private void Show()
		{
			// If the ad is still loading, the call does nothing and nothing is queued to show
			// later.
			if (interstitial != null && interstitial.IsLoaded())
			{
				interstitial.Show();
			}
		}

		private void Show(float time)
		{
			// A positive delay waits in a coroutine, and zero or a negative value shows the ad at
			// once.
			if (time > 0.0f)
				StartCoroutine(WaitAndShowAd(time));
			else Show();
		}

		private IEnumerator WaitAndShowAd(float waitTime)
		{
			yield return new WaitForSeconds(waitTime);
			Show();
		}

		#endregion
	}
}
