/*
 * Wraps one interstitial ad id. It loads through INativeAds, tracks load state, and reacts to the
 * static AdsEvents filtered by that id. The constructor subscribes and, under HFAds.autoLoad,
 * loads at once, and Destroy must be called to unsubscribe. Show clears _shown and schedules
 * ShowTimeoutCheck for 5 seconds later. If the plugin's shown event has not set _shown by then,
 * the ad is completed by force, so the caller is not left waiting for a close that never comes.
 * Closes and forced timeouts share Complete, which calls OnCompleted once and reloads under
 * autoLoad. Load failures retry after a delay that depends on network reachability.
 */
using System;

namespace CALRONOR.Mob.Internal.Ads
{
	#region usings

	using UnityEngine;

	#endregion
	
	public class InterstitialAd 
	{
		public Action OnAdLoaded;
		public Action OnCompleted;
		public Action OnAdClicked;
		public Action OnAdFailed;

		private INativeAds _nativeAds;
		
		private string _adId;
		private bool _loaded;
		/// <summary>
		/// Set by the plugin's shown event and read by the timeout check. It starts false and is
		/// reset by each Show.
		/// </summary>
		private bool _shown;

		private Action _loadingAction;

		/// <summary>
		/// The timeout check is cached as a delegate, like the load action, so each Show reuses it.
		/// </summary>
		private Action _timeoutCheckAction;
		
		private WaitForSeconds _retryWait;
		private WaitForSeconds _retryNoNetworkWait;
		/// <summary>
		/// Unlike the retry waits, the 5 second show timeout is created with the object, because
		/// every Show needs it.
		/// </summary>
		private WaitForSeconds _timeoutWait = new WaitForSeconds(5.0f);
		
		private string _loadingLog;
		private string _loadedLog;
		private string _showLog;
		private string _isShownLog;
		private string _clickLog;
		private string _closeLog;
		private string _expireLog;
		private string _failLog;

		public InterstitialAd(INativeAds nativeAds, string adId)
		{
			Debug.Log("[HFAds] Creating an interstitial for ad id " + adId);

			_nativeAds = nativeAds;

			_adId = adId;
			_loaded = false;

			_loadingAction = LoadAd;
			_timeoutCheckAction = ShowTimeoutCheck;

			CacheLogs();
			RegisterEvents();

			if (HFAds.autoLoad)
			{
				LoadAd();
			}
		}

		public void Destroy()
		{
			Debug.Log("[HFAds] Destroying interstitial for ad id " + _adId);

			UnregisterEvents();
			OnAdLoaded = null;
			OnAdClicked = null;
			OnAdFailed = null;
			OnCompleted = null;
			// After this, a timeout check or retry still pending in HFMobBehaviour runs without
			// effect on loading, because LoadAd returns early on the null field.
			_nativeAds = null;
		}

		public bool IsLoaded()
		{
			return _loaded;
		}

		public void Show()
		{
			Debug.Log(_showLog);

			// _shown is cleared before the native call so that a shown event raised during or
			// after the call is what marks success.
			_shown = false;
			_nativeAds.ShowInterstitialAd();
			
			// The check runs 5 seconds after Show whatever happens. If the ad was shown and closed
			// within that time, _shown is already true and the check does nothing.
			HFMobBehaviour.InvokeAfter(_timeoutCheckAction, _timeoutWait);
		}

		private void ShowTimeoutCheck()
		{
			if (!_shown)
			{
				Debug.Log ("Intersitial show timeout. Force to complete the Interstitial.");
				// Completing by force runs the same path as a real close: the caller's callback,
				// then a reload under autoLoad.
				Complete();
			}
		}

		private void CacheLogs()
		{
			_loadingLog = "[HFAds] Loading interstitial for ad id " + _adId;
			_loadedLog = "[HFAds] Interstitial ad for ad id " + _adId + " loaded";
			_showLog = "[HFAds] Showing interstitial for ad id " + _adId;
			_isShownLog = "[HFAds] Interstitial for ad id " + _adId + " displayed";
			_clickLog = "[HFAds] Interstitial ad for ad id " + _adId + " clicked";
			_closeLog = "[HFAds] Interstitial for ad id " + _adId + " closed";
			_expireLog = "[HFAds] Interstitial for ad id " + _adId + " expired";
			_failLog = "[HFAds] Interstitial for ad id " + _adId + " failed to load";
		}

		private void LoadAd()
		{
			if (_nativeAds == null) return;

			Debug.Log(_loadingLog);

			_loaded = false;

			_nativeAds.LoadInterstitialAd(_adId);
		}

		/// <summary>
		/// Unlike the video wrappers, this does not clear _loaded first. Under autoLoad, LoadAd
		/// clears it, and otherwise the else branch does.
		/// </summary>
		private void Complete()
		{
			if (OnCompleted != null)
			{
				OnCompleted();
			}

			// OnCompleted is cleared here, so if a forced timeout completion is followed by a real
			// close, the caller is not called a second time.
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
			AdsEvents.OnInterstitialLoadedEvent += OnInterstitialLoaded;
			AdsEvents.OnInterstitialShownEvent += OnInterstitialShown;
			AdsEvents.OnInterstitialClickedEvent += OnInterstitialClicked;
			AdsEvents.OnInterstitialClosedEvent += OnInterstitialClosed;
			AdsEvents.OnInterstitialExpiredEvent += OnInterstitialExpired;
			AdsEvents.OnInterstitialFailedEvent += OnInterstitialFailed;
		}

		private void UnregisterEvents()
		{
			AdsEvents.OnInterstitialLoadedEvent -= OnInterstitialLoaded;
			AdsEvents.OnInterstitialShownEvent -= OnInterstitialShown;
			AdsEvents.OnInterstitialClickedEvent -= OnInterstitialClicked;
			AdsEvents.OnInterstitialClosedEvent -= OnInterstitialClosed;
			AdsEvents.OnInterstitialExpiredEvent -= OnInterstitialExpired;
			AdsEvents.OnInterstitialFailedEvent -= OnInterstitialFailed;
		}

		private void OnInterstitialLoaded(string adId)
		{
			// Every instance receives every interstitial event, so events for other ad ids are
			// ignored.
			if (_adId == adId)
			{
				Debug.Log(_loadedLog);

				_loaded = true;
				
				if (OnAdLoaded != null) OnAdLoaded();
			}
		}

		private void OnInterstitialShown(string adId)
		{
			if (_adId == adId)
			{
				Debug.Log(_isShownLog);
				
				// This is the only place _shown becomes true, and it is what stops the timeout
				// check from forcing completion.
				_shown = true;
			}
		}
		
		private void OnInterstitialClicked(string adId)
		{
			if (_adId == adId)
			{
				Debug.Log(_clickLog);
				
				// Clicks only notify the caller. They do not end the ad or change load state.
				if (OnAdClicked != null) OnAdClicked();
			}
		}
		
		private void OnInterstitialClosed(string adId)
		{
			if (_adId == adId)
			{
				Debug.Log(_closeLog);
				
				Complete();
			}
		}

		private void OnInterstitialExpired(string adId)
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

		private void OnInterstitialFailed(string adId, string error)
		{
			if (_adId == adId)
			{
				Debug.Log(_failLog);
				Debug.Log(error);

				if (HFAds.autoLoad)
				{
					// Offline, the reload is retried after 5 seconds; otherwise after 3 seconds,
					// the same delays as the fullscreen video.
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

				// The caller hears about every load failure, including ones that are about to be
				// retried.
				if (OnAdFailed != null) OnAdFailed();
			}
		}
		
		#endregion
	}
}
