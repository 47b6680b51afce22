// Does Unity's and a game's part: starts the player, shows a splash (skipped on the first launch),
// then an interstitial, a rewarded video and a fullscreen video, each once it has loaded, and quits.
using CALRONOR.Mob.Internal.Ads;
using UnityEngine;

Player.Start();
var ads = new AdsAndroid();

var splash = new SplashAd(ads, "splash", true);
splash.onComplete = () => Debug.Log("[Example] Splash completed");
splash.cleanupAction = ShowInterstitial;
splash.Show();

Player.Run();

void ShowInterstitial()
{
	var interstitial = new InterstitialAd(ads, "interstitial");
	interstitial.OnAdLoaded = () =>
	{
		interstitial.OnAdLoaded = null;
		interstitial.Show();
	};
	interstitial.OnCompleted = () =>
	{
		Debug.Log("[Example] Interstitial completed");
		ShowRewardedVideo();
	};
}

void ShowRewardedVideo()
{
	var rewardedVideo = new RewardedVideoAd(ads, "rewarded");
	rewardedVideo.OnAdLoaded = () =>
	{
		rewardedVideo.OnAdLoaded = null;
		rewardedVideo.Show();
	};
	rewardedVideo.OnCompleted = rewarded =>
	{
		Debug.Log("[Example] Rewarded video completed, rewarded: " + rewarded);
		if (rewarded) UmengControl.Event("reward", "rewarded");
		ShowFullscreenVideo();
	};
}

void ShowFullscreenVideo()
{
	var fullscreenVideo = new FullscreenVideoAd(ads, "fullscreen");
	fullscreenVideo.OnAdLoaded = () =>
	{
		fullscreenVideo.OnAdLoaded = null;
		fullscreenVideo.Show();
	};
	fullscreenVideo.OnCompleted = () =>
	{
		Debug.Log("[Example] Fullscreen video completed");
		Application.Quit();
	};
}
