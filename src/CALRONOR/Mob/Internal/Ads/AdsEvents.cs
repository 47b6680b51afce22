/*
 * Static events carrying the ad plugin's answers, grouped by ad kind, each paired with a Raise
 * method that invokes it. A Raise call runs the subscribers synchronously on the caller's thread
 * and does nothing when no one has subscribed; AdsEvents itself neither queues nor switches
 * threads. Ad events pass the ad id, failure events add an error text, and the splash events pass
 * no id at all. Subscriptions are static and outlive any ad object, so a handler stays attached
 * until it is removed with -=.
 */
using System;

namespace CALRONOR.Mob.Internal.Ads
{
	/// <summary>
	/// The native callbacks as C# events: AdsAndroidCallbacks raises them on the main thread and
	/// the ad classes subscribe, each checking the ad id itself.
	/// </summary>
	public static class AdsEvents
	{
		#region Rewarded video

		/// <summary>
		/// Raised once a rewarded video is ready. A successful show sends GotReward and then Closed
		/// for the same id, so a subscriber sees the reward before the close.
		/// </summary>
		public static event Action<string> OnRewardedVideoLoadedEvent;
		public static event Action<string> OnRewardedVideoGotRewardEvent;
		public static event Action<string> OnRewardedVideoClosedEvent;
		/// <summary>
		/// The plugin sends no expiry itself; the tests reach this event by invoking the callbacks
		/// directly.
		/// </summary>
		public static event Action<string> OnRewardedVideoExpiredEvent;
		/// <summary>
		/// Rewarded and fullscreen videos split failures into load and play events, so a failed
		/// load can be told apart from a show that found nothing loaded.
		/// </summary>
		public static event Action<string, string> OnRewardedVideoFailedToLoadEvent;
		public static event Action<string, string> OnRewardedVideoFailedToPlayEvent;

		/// <summary>
		/// Each Raise method follows one pattern: an event with no subscribers is null, and
		/// invoking it would throw NullReferenceException, hence the check.
		/// </summary>
		public static void RaiseRewardedVideoLoadedEvent(string adId)
		{
			if (OnRewardedVideoLoadedEvent != null) OnRewardedVideoLoadedEvent(adId);
		}

		public static void RaiseRewardedVideoGotRewardEvent(string adId)
		{
			if (OnRewardedVideoGotRewardEvent != null) OnRewardedVideoGotRewardEvent(adId);
		}

		public static void RaiseRewardedVideoClosedEvent(string adId)
		{
			if (OnRewardedVideoClosedEvent != null) OnRewardedVideoClosedEvent(adId);
		}

		public static void RaiseRewardedVideoExpiredEvent(string adId)
		{
			if (OnRewardedVideoExpiredEvent != null) OnRewardedVideoExpiredEvent(adId);
		}

		/// <summary>
		/// The error text is passed through unchanged, e.g. "no fill" in the relay test.
		/// </summary>
		public static void RaiseRewardedVideoFailedToLoadEvent(string adId, string error)
		{
			if (OnRewardedVideoFailedToLoadEvent != null) OnRewardedVideoFailedToLoadEvent(adId, error);
		}

		public static void RaiseRewardedVideoFailedToPlayEvent(string adId, string error)
		{
			if (OnRewardedVideoFailedToPlayEvent != null) OnRewardedVideoFailedToPlayEvent(adId, error);
		}

		#endregion

		#region Interstitial

		public static event Action<string> OnInterstitialLoadedEvent;
		public static event Action<string> OnInterstitialShownEvent;
		public static event Action<string> OnInterstitialClickedEvent;
		public static event Action<string> OnInterstitialClosedEvent;
		public static event Action<string> OnInterstitialExpiredEvent;
		/// <summary>
		/// Interstitials have a single failure event, used for a failed load; a show with nothing
		/// loaded gets no answer from the plugin at all.
		/// </summary>
		public static event Action<string, string> OnInterstitialFailedEvent;

		public static void RaiseInterstitialLoadedEvent(string adId)
		{
			if (OnInterstitialLoadedEvent != null) OnInterstitialLoadedEvent(adId);
		}

		public static void RaiseInterstitialShownEvent(string adId)
		{
			if (OnInterstitialShownEvent != null) OnInterstitialShownEvent(adId);
		}

		public static void RaiseInterstitialClickedEvent(string adId)
		{
			if (OnInterstitialClickedEvent != null) OnInterstitialClickedEvent(adId);
		}

		public static void RaiseInterstitialClosedEvent(string adId)
		{
			if (OnInterstitialClosedEvent != null) OnInterstitialClosedEvent(adId);
		}

		public static void RaiseInterstitialExpiredEvent(string adId)
		{
			if (OnInterstitialExpiredEvent != null) OnInterstitialExpiredEvent(adId);
		}

		public static void RaiseInterstitialFailedEvent(string adId, string error)
		{
			if (OnInterstitialFailedEvent != null) OnInterstitialFailedEvent(adId, error);
		}

		#endregion

		#region Fullscreen video

		/// <summary>
		/// Fullscreen videos have no reward or click event, so Closed alone ends a successful show.
		/// </summary>
		public static event Action<string> OnFullscreenVideoLoadedEvent;
		public static event Action<string> OnFullscreenVideoClosedEvent;
		public static event Action<string> OnFullscreenVideoExpiredEvent;
		public static event Action<string, string> OnFullscreenVideoFailedToLoadEvent;
		public static event Action<string, string> OnFullscreenVideoFailedToPlayEvent;

		public static void RaiseFullscreenVideoLoadedEvent(string adId)
		{
			if (OnFullscreenVideoLoadedEvent != null) OnFullscreenVideoLoadedEvent(adId);
		}

		public static void RaiseFullscreenVideoClosedEvent(string adId)
		{
			if (OnFullscreenVideoClosedEvent != null) OnFullscreenVideoClosedEvent(adId);
		}

		public static void RaiseFullscreenVideoExpiredEvent(string adId)
		{
			if (OnFullscreenVideoExpiredEvent != null) OnFullscreenVideoExpiredEvent(adId);
		}

		public static void RaiseFullscreenVideoFailedToLoadEvent(string adId, string error)
		{
			if (OnFullscreenVideoFailedToLoadEvent != null) OnFullscreenVideoFailedToLoadEvent(adId, error);
		}

		public static void RaiseFullscreenVideoFailedToPlayEvent(string adId, string error)
		{
			if (OnFullscreenVideoFailedToPlayEvent != null) OnFullscreenVideoFailedToPlayEvent(adId, error);
		}

		#endregion

		#region Banner

		/// <summary>
		/// Banners have only shown, clicked and failed events, with no load or close.
		/// </summary>
		public static event Action<string> OnBannerShownEvent;
		public static event Action<string> OnBannerClickedEvent;
		public static event Action<string, string> OnBannerFailedEvent;

		public static void RaiseBannerShownEvent(string adId)
		{
			if (OnBannerShownEvent != null) OnBannerShownEvent(adId);
		}

		public static void RaiseBannerClickedEvent(string adId)
		{
			if (OnBannerClickedEvent != null) OnBannerClickedEvent(adId);
		}

		public static void RaiseBannerFailedEvent(string adId, string error)
		{
			if (OnBannerFailedEvent != null) OnBannerFailedEvent(adId, error);
		}

		#endregion

		#region Splash

		/// <summary>
		/// Splash events carry no ad id, so every splash subscriber hears every splash completion.
		/// A second completion after the first leaves a splash's callbacks at one call each, as
		/// AdTests checks.
		/// </summary>
		public static event Action OnSplashCompletedEvent;
		public static event Action<string> OnSplashFailedEvent;

		public static void RaiseSplashCompletedEvent()
		{
			if (OnSplashCompletedEvent != null) OnSplashCompletedEvent();
		}

		/// <summary>
		/// Splash failure carries only the error text; the tests show a failure still runs
		/// onComplete and then cleanupAction.
		/// </summary>
		public static void RaiseSplashFailedEvent(string error)
		{
			if (OnSplashFailedEvent != null) OnSplashFailedEvent(error);
		}

		#endregion
	}
}
