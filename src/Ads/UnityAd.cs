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

		private void Awake()
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
			onWatchAdAccepted.Subscribe(ShowRewarded);
		}

		private void ShowRewarded(Action reward)
		{
			Advertisement.Show("rewardedVideo", new ShowOptions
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
