namespace CALRONOR.Mob.Internal.Ads
{
	#region usings

	using UnityEngine;

	#endregion

	/// <summary>
	/// INativeAds on Android: each call is one static call on the native plugin, which answers
	/// through the AdsAndroidCallbacks handed to it here.
	/// </summary>
	public class AdsAndroid : INativeAds
	{
		private AndroidJavaClass _plugin;

		public AdsAndroid()
		{
			_plugin = new AndroidJavaClass("com.hf.mob.ads.UnityPlugin");
			_plugin.CallStatic("init", new AdsAndroidCallbacks());
		}

		public void LoadRewardedVideoAd(string adId)
		{
			_plugin.CallStatic("loadRewardedVideo", adId);
		}

		public void ShowRewardedVideoAd(string adId)
		{
			_plugin.CallStatic("showRewardedVideo", adId);
		}

		public void LoadInterstitialAd(string adId)
		{
			_plugin.CallStatic("loadInterstitial", adId);
		}

		public void ShowInterstitialAd()
		{
			_plugin.CallStatic("showInterstitial");
		}

		public void LoadFullscreenVideoAd(string adId)
		{
			_plugin.CallStatic("loadFullscreenVideo", adId);
		}

		public void ShowFullscreenVideoAd()
		{
			_plugin.CallStatic("showFullscreenVideo");
		}

		public void ShowSplashAd(string adId)
		{
			_plugin.CallStatic("showSplash", adId);
		}
	}
}
