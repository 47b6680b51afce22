// Stand-in for the native Android ad plugin (Java class com.hf.mob.ads.UnityPlugin), an ad service
// that is not rebuilt here. It keeps which ads are loaded and answers each call through the
// callbacks that init gave it, by the UnityCallbacks interface's method names, from a worker thread
// as the Java plugin does. An empty ad id fails; it sends no expiry, click or banner callback.
namespace com.hf.mob.ads
{
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using UnityEngine;

	public static class UnityPlugin
	{
		private const string Error = "no fill for an empty ad id";

		private static AndroidJavaProxy _callbacks;
		private static readonly HashSet<string> _loaded = new HashSet<string>();
		private static string _interstitial;
		private static string _fullscreenVideo;

		public static void init(AndroidJavaProxy callbacks)
		{
			_callbacks = callbacks;
		}

		public static void loadRewardedVideo(string adId)
		{
			Load("RewardedVideo", adId, "OnPluginRewardedVideoFailedToLoad");
		}

		public static void showRewardedVideo(string adId)
		{
			if (_loaded.Remove("RewardedVideo" + adId))
			{
				Answer(new[] { "OnPluginRewardedVideoDidGetReward", "OnPluginRewardedVideoClosed" }, adId);
			}
			else
			{
				Answer("OnPluginRewardedVideoFailedToPlay", adId, Error);
			}
		}

		public static void loadInterstitial(string adId)
		{
			_interstitial = adId;
			Load("Interstitial", adId, "OnPluginInterstitialFailed");
		}

		/// <summary>An interstitial that is not loaded gets no answer.</summary>
		public static void showInterstitial()
		{
			if (_loaded.Remove("Interstitial" + _interstitial))
			{
				Answer(new[] { "OnPluginInterstitialShown", "OnPluginInterstitialClosed" }, _interstitial);
			}
		}

		public static void loadFullscreenVideo(string adId)
		{
			_fullscreenVideo = adId;
			Load("FullscreenVideo", adId, "OnPluginFullscreenVideoFailedToLoad");
		}

		public static void showFullscreenVideo()
		{
			if (_loaded.Remove("FullscreenVideo" + _fullscreenVideo))
			{
				Answer("OnPluginFullscreenVideoClosed", _fullscreenVideo);
			}
			else
			{
				Answer("OnPluginFullscreenVideoFailedToPlay", _fullscreenVideo, Error);
			}
		}

		public static void showSplash(string adId)
		{
			if (string.IsNullOrEmpty(adId))
			{
				Answer("OnPluginSplashFailed", Error);
			}
			else
			{
				Answer("OnPluginSplashCompleted");
			}
		}

		private static void Load(string kind, string adId, string failure)
		{
			if (string.IsNullOrEmpty(adId))
			{
				Answer(failure, adId, Error);
			}
			else
			{
				_loaded.Add(kind + adId);
				Answer("OnPlugin" + kind + "Loaded", adId);
			}
		}

		private static void Answer(string name, params object[] args)
		{
			Answer(new[] { name }, args);
		}

		/// <summary>Sends the named callbacks in order, with the same arguments, from a worker thread.</summary>
		private static void Answer(string[] names, params object[] args)
		{
			var callbacks = _callbacks;
			Task.Run(() =>
			{
				foreach (var name in names) callbacks.Invoke(name, args);
			});
		}
	}
}
