/*
 * Wraps one rewarded video ad id. It loads and shows through INativeAds, tracks load state, and
 * reacts to the static AdsEvents filtered by that id. OnCompleted receives whether a reward was
 * earned: true from the reward event, false from a close or a play failure. Complete calls it once
 * and then clears it. So for a reward followed by a close, the caller sees only true, and the
 * later close just triggers another reload under autoLoad. The constructor subscribes and, under
 * HFAds.autoLoad, loads at once, and Destroy must be called to unsubscribe. Load failures retry
 * after 1 second, or after 5 seconds when the network is unreachable.
 */
using System;
namespace CALRONOR.Mob.Internal.Ads
{
	#region usings

	using UnityEngine;

	#endregion
	
	public class RewardedVideoAd
	{
		public Action OnAdFailed;
		public Action OnAdLoaded;
		/// <summary>
		/// The bool is true only when the reward event arrived before any close or play failure for
		/// this show.
		/// </summary>
		public Action<bool> OnCompleted;

		private INativeAds _nativeAds;
		
		private string _adId;
		private bool _loaded;

		private Action _loadingAction;
		private WaitForSeconds _retryWait;
		private WaitForSeconds _retryNoNetworkWait;

		private string _loadingLog;
		private string _loadedLog;
		private string _showLog;
		private string _getRewardLog;
		private string _closeLog;
		private string _expireLog;
		private string _failToLoadLog;
		private string _failToPlayLog;

		public RewardedVideoAd(INativeAds nativeAds, string adId)
		{
			Debug.Log("[HFAds] Creating a rewarded video for ad id " + adId);

			_nativeAds = nativeAds;
			
			_adId = adId;
			_loaded = false;

			_loadingAction = LoadAd;
			
			CacheLogs();
			RegisterEvents();
			
			if (HFAds.autoLoad)
			{
				LoadAd();
			}
		}

		public void Destroy()
		{
			Debug.Log("[HFAds] Destroying rewarded video for ad id " + _adId);

			UnregisterEvents();
			OnAdLoaded = null;
			OnAdFailed = null;
			OnCompleted = null;
			// Nulling this makes pending retries do nothing, but Show must not be called after
			// Destroy.
			_nativeAds = null;
		}

		public bool IsLoaded()
		{
			return _loaded;
		}

		public void Show()
		{
			Debug.Log(_showLog);
			
			// Unlike the other ad types, Show passes the ad id. _loaded is cleared right after the
			// request, so IsLoaded is false as soon as a show starts.
			_nativeAds.ShowRewardedVideoAd(_adId);
			_loaded = false;
		}

		private void CacheLogs()
		{
			_loadingLog = "[HFAds] Loading rewarded video for ad id " + _adId;
			_loadedLog = "[HFAds] Rewarded video ad for ad id " + _adId + " loaded";
			_showLog = "[HFAds] Showing rewarded video for ad id " + _adId;
			_getRewardLog = "[HFAds] Rewarded video ad for ad id " + _adId + " did get reward";
			_closeLog = "[HFAds] Rewarded video for ad id " + _adId + " closed";
			_expireLog = "[HFAds] Rewarded video for ad id " + _adId + " expired";
			_failToLoadLog = "[HFAds] Rewarded video for ad id " + _adId + " failed to load";
			_failToPlayLog = "[HFAds] Rewarded video for ad id " + _adId + " failed to play";
		}

		private void LoadAd()
		{
			if (_nativeAds == null) return;

			Debug.Log(_loadingLog);
			
			_loaded = false;

			_nativeAds.LoadRewardedVideoAd(_adId);
		}

		/// <summary>
		/// success is true only when called from the reward handler. The first call after a Show
		/// decides what the caller receives, because OnCompleted is cleared here.
		/// </summary>
		private void Complete(bool success)
		{
			if (OnCompleted != null)
			{
				OnCompleted(success);
			}

			// With the callback cleared, any later close or failure for the same show reaches no
			// caller, so assign OnCompleted again before each Show.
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
			AdsEvents.OnRewardedVideoLoadedEvent += OnRewardedVideoLoaded;
			AdsEvents.OnRewardedVideoGotRewardEvent += OnRewardedVideoDidGetReward;
			AdsEvents.OnRewardedVideoClosedEvent += OnRewardedVideoClosed;
			AdsEvents.OnRewardedVideoFailedToLoadEvent += OnRewardedVideoFailedToLoad;
			AdsEvents.OnRewardedVideoFailedToPlayEvent += OnRewardedVideoFailedToPlay;
			AdsEvents.OnRewardedVideoExpiredEvent += OnRewardedVideoExpired;
		}

		private void UnregisterEvents()
		{
			AdsEvents.OnRewardedVideoLoadedEvent -= OnRewardedVideoLoaded;
			AdsEvents.OnRewardedVideoGotRewardEvent -= OnRewardedVideoDidGetReward;
			AdsEvents.OnRewardedVideoClosedEvent -= OnRewardedVideoClosed;
			AdsEvents.OnRewardedVideoFailedToLoadEvent -= OnRewardedVideoFailedToLoad;
			AdsEvents.OnRewardedVideoFailedToPlayEvent -= OnRewardedVideoFailedToPlay;
			AdsEvents.OnRewardedVideoExpiredEvent -= OnRewardedVideoExpired;
		}

		private void OnRewardedVideoLoaded(string adId)
		{
			// Events for other rewarded ad ids reach every instance and are dropped here.
			if (_adId == adId)
			{
				Debug.Log(_loadedLog);

				_loaded = true;
				
				if (OnAdLoaded != null) OnAdLoaded();
			}
		}

		private void OnRewardedVideoDidGetReward(string adId)
		{
			if (_adId == adId)
			{
				Debug.Log(_getRewardLog);
				
				// The reward event completes the show with true before the close event arrives.
				// The close that follows then finds OnCompleted already null.
				Complete(true);
			}
		}
		
		private void OnRewardedVideoClosed(string adId)
		{
			if (_adId == adId)
			{
				Debug.Log(_closeLog);
				
				Complete(false);
			}
		}
		
		private void OnRewardedVideoExpired(string adId)
		{
			if (_adId == adId)
			{
				Debug.Log(_expireLog);
				
				// Expiry only resets load state. It does not complete a show, so OnCompleted is
				// untouched.
				_loaded = false;
				if (HFAds.autoLoad)
				{
					LoadAd();
				}
			}
		}

		private void OnRewardedVideoFailedToLoad(string adId, string error)
		{
			if (_adId == adId)
			{
				Debug.Log(_failToLoadLog);
				Debug.Log(error);

				if (HFAds.autoLoad)
				{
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
							// The retry here waits 1 second, shorter than the 3 seconds the other
							// ad types use. Offline, it waits 5 seconds.
							_retryWait = new WaitForSeconds(1);
						}
						HFMobBehaviour.InvokeAfter(_loadingAction, _retryWait);
					}	
				}

				if (OnAdFailed != null) OnAdFailed();
			}
		}

		private void OnRewardedVideoFailedToPlay(string adId, string error)
		{
			if (_adId == adId)
			{
				Debug.Log(_failToPlayLog);
				Debug.Log(error);
				// A play failure ends the show as not rewarded, through the same Complete path as
				// a close.
				Complete(false);
			}
		}

		#endregion
	}
}
