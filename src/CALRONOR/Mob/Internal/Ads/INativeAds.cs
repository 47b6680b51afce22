namespace CALRONOR.Mob.Internal.Ads
{
	/// <summary>
	/// The native ad plugin's calls as the ad classes make them; its answers come back through
	/// AdsEvents.
	/// </summary>
	public interface INativeAds
	{
		void LoadRewardedVideoAd(string adId);
		void ShowRewardedVideoAd(string adId);
		void LoadInterstitialAd(string adId);
		void ShowInterstitialAd();
		void LoadFullscreenVideoAd(string adId);
		void ShowFullscreenVideoAd();
		void ShowSplashAd(string adId);
	}
}
