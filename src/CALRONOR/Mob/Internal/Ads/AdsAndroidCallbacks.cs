/*
 * Receives ad lifecycle callbacks from the Android plugin and re-raises each one as the matching
 * AdsEvents event on Unity's main thread. The class is an AndroidJavaProxy for the Java interface
 * named in the base constructor. Unity finds and calls these private methods by name, so no C#
 * code references them, and renaming one or changing its parameters silently stops that callback
 * from arriving. Each handler forwards its arguments unchanged inside a lambda given to
 * UnityThreadDispatcher.DispatchInUnityThread. That way the AdsEvents subscribers, the ad wrapper
 * classes, run on Unity's thread and not on the Java thread that made the call.
 */
namespace CALRONOR.Mob.Internal.Ads
{
    #region usings

    using UnityEngine;

    #endregion

    public class AdsAndroidCallbacks : AndroidJavaProxy
    {
        /// <summary>
        /// The string passed to base must match the plugin's Java interface name exactly, or the
        /// plugin cannot bind this proxy.
        /// </summary>
        public AdsAndroidCallbacks() : base("com.hf.mob.ads.UnityCallbacks")
        {
            // The dispatcher is initialised here, before the plugin can invoke any callback, so
            // that the first dispatched lambda has somewhere to run.
            UnityThreadDispatcher.Init();
        }

        #region Rewarded video callback
        
        /// <summary>
        /// Ad events carry the ad id string from the plugin, and each wrapper compares it against
        /// its own id to ignore events for other ads.
        /// </summary>
        void OnPluginRewardedVideoLoaded(string adId)
        {
            // The raise happens inside the lambda, not directly, so subscriber code that touches
            // Unity objects runs on the main thread. The captured adId is the value the plugin
            // passed for this call.
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseRewardedVideoLoadedEvent(adId);
            });
        }

        void OnPluginRewardedVideoDidGetReward(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseRewardedVideoGotRewardEvent(adId);
            });
        }

        void OnPluginRewardedVideoClosed(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseRewardedVideoClosedEvent(adId);
            });
        }
        
        void OnPluginRewardedVideoExpired(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseRewardedVideoExpiredEvent(adId);
            });
        }

        /// <summary>
        /// Failure callbacks carry the plugin's error text as a second argument, which subscribers
        /// only log.
        /// </summary>
        void OnPluginRewardedVideoFailedToLoad(string adId, string error)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseRewardedVideoFailedToLoadEvent(adId, error);
            });
        }

        void OnPluginRewardedVideoFailedToPlay(string adId, string error)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseRewardedVideoFailedToPlayEvent(adId, error);
            });
        }

        #endregion
        
        #region Interstitial callback

        void OnPluginInterstitialLoaded(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseInterstitialLoadedEvent(adId);
            });
        }

        void OnPluginInterstitialShown(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseInterstitialShownEvent(adId);
            });
        }
        
        void OnPluginInterstitialClicked(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseInterstitialClickedEvent(adId);
            });
        }

        void OnPluginInterstitialClosed(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseInterstitialClosedEvent(adId);
            });
        }
        
        void OnPluginInterstitialExpired(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseInterstitialExpiredEvent(adId);
            });
        }

        /// <summary>
        /// Interstitials have a single failure callback, unlike the separate load and play failures
        /// for rewarded and fullscreen videos.
        /// </summary>
        void OnPluginInterstitialFailed(string adId, string error)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseInterstitialFailedEvent(adId, error);
            });
        }
        #endregion
        
        #region Fullscreen Video callback
        
        void OnPluginFullscreenVideoLoaded(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseFullscreenVideoLoadedEvent(adId);
            });
        }

        void OnPluginFullscreenVideoClosed(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseFullscreenVideoClosedEvent(adId);
            });
        }
        
        void OnPluginFullscreenVideoExpired(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseFullscreenVideoExpiredEvent(adId);
            });
        }

        void OnPluginFullscreenVideoFailedToLoad(string adId, string error)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseFullscreenVideoFailedToLoadEvent(adId, error);
            });
        }

        void OnPluginFullscreenVideoFailedToPlay(string adId, string error)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseFullscreenVideoFailedToPlayEvent(adId, error);
            });
        }
        
        #endregion

        #region Banner callback

        void OnPluginBannerShown(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseBannerShownEvent(adId);
            });
        }

        void OnPluginBannerClicked(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseBannerClickedEvent(adId);
            });
        }

        /// <summary>
        /// Banner events are only forwarded here; none of the wrapper classes handle them.
        /// </summary>
        void OnPluginBannerFailed(string adId, string error)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseBannerFailedEvent(adId, error);
            });
        }
        
        #endregion

        #region Splash Callback

        /// <summary>
        /// Splash callbacks carry no ad id, so every subscribed SplashAd reacts to them.
        /// </summary>
        void OnPluginSplashCompleted()
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseSplashCompletedEvent();
            });
        }

        /// <summary>
        /// A failed splash is forwarded with its error alone. SplashAd treats it the same way as a
        /// completed one for its callbacks.
        /// </summary>
        void OnPluginSplashFailed(string error)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseSplashFailedEvent(error);
            });
        }

        #endregion

    }
}
