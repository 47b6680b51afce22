/*
 * Shows a splash ad through INativeAds and notifies the caller when it ends. A completed and a
 * failed splash both run onComplete and then cleanupAction, and each is cleared after its call, so
 * each runs at most once. Splash events carry no ad id, so every live SplashAd reacts to any
 * splash event until Destroy unsubscribes it. Nothing loads ahead of time: Show asks the plugin to
 * display the ad directly.
 */
using System;

namespace CALRONOR.Mob.Internal.Ads
{
	#region usings

	using UnityEngine;

	#endregion
	
	public class SplashAd 
	{
		public Action onComplete;
		public Action cleanupAction;

		private string _adId;
		private bool _dontShowOnFirstLaunch;

		private INativeAds _nativeAds;

		public SplashAd(INativeAds nativeAds, string adId, bool dontDisplayOnFirstLaunch)
		{
			Debug.Log("[HFAds] Creating a splash for ad id " + adId);

			_nativeAds = nativeAds;

			_adId = adId;
			_dontShowOnFirstLaunch = dontDisplayOnFirstLaunch;

			RegisterEvents();
		}

		public void Destroy()
		{
			Debug.Log("[HFAds] Destroying splash for ad id " + _adId);

			UnregisterEvents();
			onComplete = null;
			cleanupAction = null;
			_nativeAds = null;
		}

		public void Show()
		{
			// On a launch count of 0 or 1, with the flag set, the splash is skipped and the
			// completion path runs at once, so callers always receive a completion.
			if (_dontShowOnFirstLaunch && HFAnalytics.GetAppLaunchCount() <= 1)
			{
				Debug.Log("[HFAds] Skipping splash for app first launch.");

				OnSplashCompleted();
			}
			else
			{
				Debug.Log("[HFAds] Showing splash for ad id " + _adId);

				_nativeAds.ShowSplashAd(_adId);
			}
		}

		#region Event Handlers

		private void RegisterEvents()
		{
			AdsEvents.OnSplashCompletedEvent += OnSplashCompleted;
			AdsEvents.OnSplashFailedEvent += OnSplashFailed;
		}

		private void UnregisterEvents()
		{
			AdsEvents.OnSplashCompletedEvent -= OnSplashCompleted;
			AdsEvents.OnSplashFailedEvent -= OnSplashFailed;
		}

		private void OnSplashCompleted()
		{
			Debug.Log("[HFAds] Splash for ad id " + _adId + " completed");

			// onComplete runs before cleanupAction. Both are cleared after their call, so a
			// duplicate event runs neither again.
			if (onComplete != null)
			{
				onComplete();
				onComplete = null;
			}

			if (cleanupAction != null)
			{
				cleanupAction();
				cleanupAction = null;
			}
		}
		
		private void OnSplashFailed(string error)
		{
			Debug.Log("[HFAds] Splash for ad id " + _adId + " failed");
			Debug.Log(error);

			// Failure takes the same path as completion, so the caller cannot tell from the
			// callbacks whether the splash actually showed.
			if (onComplete != null)
			{
				onComplete();
				onComplete = null;
			}

			if (cleanupAction != null)
			{
				cleanupAction();
				cleanupAction = null;
			}
		}
		
		#endregion
	}
}
