/*
 * Wraps one fullscreen video ad id. It asks INativeAds to load and show the ad, records whether a
 * load has succeeded, and reacts to the static AdsEvents filtered by that id. The constructor
 * caches log text and subscribes to the events, and it starts a load at once when HFAds.autoLoad
 * is set. Until Destroy unsubscribes, the static events keep the instance reachable and reacting.
 * A close and a play failure both end in Complete, which hands OnCompleted its single call and
 * reloads under autoLoad. A load failure under autoLoad schedules a delayed retry through
 * HFMobBehaviour.InvokeAfter.
 */
using System;

namespace CALRONOR.Mob.Internal.Ads
{
	#region usings

	using UnityEngine;

	#endregion

	public class FullscreenVideoAd
	{
		public Action OnAdLoaded;
		public Action OnCompleted;
		public Action OnAdFailed;

		/// <summary>
		/// Set to null by Destroy, which turns any pending or later LoadAd into a no-op.
		/// </summary>
		private INativeAds _nativeAds;

		private string _adId;
		private bool _loaded;

		/// <summary>
		/// The method group is converted to a delegate once and reused for every retry scheduled
		/// through InvokeAfter.
		/// </summary>
		private Action _loadingAction;
		/// <summary>
		/// Both retry waits are created on first failure and then reused, so repeated failures
		/// allocate no new WaitForSeconds.
		/// </summary>
		private WaitForSeconds _retryWait;
		private WaitForSeconds _retryNoNetworkWait;

		/// <summary>
		/// Log strings are built once by CacheLogs, because _adId never changes after construction.
		/// </summary>
		private string _loadingLog;
		private string _loadedLog;
		private string _showLog;
		private string _closeLog;
		private string _expireLog;
		private string _failToLoadLog;
		private string _failToPlayLog;

		public FullscreenVideoAd(INativeAds nativeAds, string adId)
		{
			Debug.Log("[HFAds] Creating a fullscreen video for ad id " + adId);

			_nativeAds = nativeAds;

			_adId = adId;
			_loaded = false;

			_loadingAction = LoadAd;

			CacheLogs();
			RegisterEvents();

			// Without autoLoad, nothing loads this ad, because LoadAd is private and no public
			// member calls it.
			if (HFAds.autoLoad)
			{
				LoadAd();
			}
		}

		public void Destroy()
		{
			Debug.Log("[HFAds] Destroying fullscreen video for ad id " + _adId);

			UnregisterEvents();
			OnAdLoaded = null;
			OnCompleted = null;
			OnAdFailed = null;
			// Show after Destroy would dereference this null field, so Destroy must be the last
			// call.
			_nativeAds = null;
		}

		public bool IsLoaded()
		{
			return _loaded;
		}

		public void Show()
		{
			Debug.Log(_showLog);

			// No ad id is passed and _loaded stays true until a close or a play failure reaches
			// Complete.
			_nativeAds.ShowFullscreenVideoAd();
		}

		private void CacheLogs()
		{
			_loadingLog = "[HFAds] Loading fullscreen video for ad id " + _adId;
			_loadedLog = "[HFAds] Fullscreen video ad for ad id " + _adId + " loaded";
			_showLog = "[HFAds] Showing fullscreen video for ad id " + _adId;
			_closeLog = "[HFAds] Fullscreen video for ad id " + _adId + " closed";
			_expireLog = "[HFAds] Fullscreen video for ad id " + _adId + " expired";
			_failToLoadLog = "[HFAds] Fullscreen video for ad id " + _adId + " failed to load";
			_failToPlayLog = "[HFAds] Fullscreen video for ad id " + _adId + " failed to play";
		}

		private void LoadAd()
		{
			if (_nativeAds == null) return;

			Debug.Log(_loadingLog);

			// _loaded is cleared before the request so IsLoaded reports false while a load is
			// pending, until the loaded event arrives.
			_loaded = false;

			_nativeAds.LoadFullscreenVideoAd(_adId);
		}

		/// <summary>
		/// Runs once per show outcome. It marks the ad unloaded, calls the caller's completion
		/// callback, and then starts the next load under autoLoad.
		/// </summary>
		private void Complete()
		{
			_loaded = false;

			if (OnCompleted != null)
			{
				OnCompleted();
			}

			// The callback is one-shot, so the caller must assign OnCompleted again before each
			// Show.
			OnCompleted = null;

			if (HFAds.autoLoad)
			{
				LoadAd();
			}
			else
			{
				_loaded = false;
			}
		}

		#region Event Handlers

		private void RegisterEvents()
		{
			AdsEvents.OnFullscreenVideoLoadedEvent += OnFullscreenVideoLoaded;
			AdsEvents.OnFullscreenVideoClosedEvent += OnFullscreenVideoClosed;
			AdsEvents.OnFullscreenVideoExpiredEvent += OnFullscreenVideoExpired;
			AdsEvents.OnFullscreenVideoFailedToLoadEvent += OnFullscreenVideoFailedToLoad;
			AdsEvents.OnFullscreenVideoFailedToPlayEvent += OnFullscreenVideoFailedToPlay;
		}

		private void UnregisterEvents()
		{
			AdsEvents.OnFullscreenVideoLoadedEvent -= OnFullscreenVideoLoaded;
			AdsEvents.OnFullscreenVideoClosedEvent -= OnFullscreenVideoClosed;
			AdsEvents.OnFullscreenVideoExpiredEvent -= OnFullscreenVideoExpired;
			AdsEvents.OnFullscreenVideoFailedToLoadEvent -= OnFullscreenVideoFailedToLoad;
			AdsEvents.OnFullscreenVideoFailedToPlayEvent -= OnFullscreenVideoFailedToPlay;
		}

		private void OnFullscreenVideoLoaded(string adId)
		{
			// Every instance receives every fullscreen video event, so events for other ad ids are
			// dropped here.
			if (_adId == adId)
			{
				Debug.Log(_loadedLog);

				_loaded = true;

				if (OnAdLoaded != null) OnAdLoaded();
			}
		}

		private void OnFullscreenVideoClosed(string adId)
		{
			if (_adId == adId)
			{
				Debug.Log(_closeLog);

				Complete();
			}
		}

		/// <summary>
		/// After expiry the ad is no longer marked as loaded; with autoLoad a new load starts.
		/// </summary>
		private void OnFullscreenVideoExpired(string adId)
		{
			if (_adId == adId)
			{
				Debug.Log(_expireLog);

				_loaded = false;
				if (HFAds.autoLoad)
				{
					LoadAd();
				}
			}
		}

		private void OnFullscreenVideoFailedToLoad(string adId, string error)
		{
			if (_adId == adId)
			{
				Debug.Log(_failToLoadLog);
				Debug.Log(error);

				if (HFAds.autoLoad)
				{
					// Retry delay depends on reachability: offline, the reload runs after 5
					// seconds; with any network, after 3 seconds. Each retry that fails again
					// schedules another one the same way.
					if (Application.internetReachability == NetworkReachability.NotReachable)
					{
						Debug.Log("Network is not available, waiting 5 seconds before loading again...");
						if (_retryNoNetworkWait == null)
						{
							_retryNoNetworkWait = new WaitForSeconds(5);
						}
						HFMobBehaviour.InvokeAfter(_loadingAction, _retryNoNetworkWait);
					}
					else 
					{
						if (_retryWait == null)
						{
							_retryWait = new WaitForSeconds(3);
						}
						HFMobBehaviour.InvokeAfter(_loadingAction, _retryWait);
					}	
				}

				// OnAdFailed is invoked after any retry has been scheduled, whether autoLoad is on
				// or not.
				if (OnAdFailed != null) OnAdFailed();
			}
		}

		private void OnFullscreenVideoFailedToPlay(string adId, string error)
		{
			if (_adId == adId)
			{
				Debug.Log(_failToPlayLog);
				Debug.Log(error);

				// A play failure is reported to the caller exactly like a close, through the same
				// OnCompleted.
				Complete();
			}
		}

		#endregion

	}
}
