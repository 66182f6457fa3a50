using System;
using UniRx;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Ads
{
	/// <summary>
	/// Persistent rewarded-video controller: each action sent to onWatchAdAccepted runs once a
	/// video has been watched to the end.
	/// </summary>
	public class UnityAd : MonoBehaviour
	{
		public static readonly Subject<Action> onWatchAdAccepted = new Subject<Action>();

		public static UnityAd instance { get; private set; }

		[SerializeField] private string gameId;
		[SerializeField] private string placementId = "rewardedVideo";
		[SerializeField] private bool testMode = true;

		private void Awake()
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
			Advertisement.Initialize(gameId, testMode);
			onWatchAdAccepted.Subscribe(ShowRewarded);
		}

		private void ShowRewarded(Action reward)
		{
			if (!Advertisement.IsReady(placementId))
			{
				Toast.Show(Localizations.Localization.GetString("ad_error"));
				return;
			}

			Advertisement.Show(placementId, new ShowOptions
			{
				resultCallback = result =>
				{
					if (result == ShowResult.Finished)
						reward();
				}
			});
		}
	}
}
