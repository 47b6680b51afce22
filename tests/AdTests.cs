/*
 * xUnit tests driving each ad kind end to end: AdsAndroid calls the plugin, whose answers arrive
 * from worker threads and run at the next Player.Update, so each test turns frames until an
 * expected state holds. Player.Update with a positive delta advances the game clock that the tests
 * time retries and the interstitial timeout with, while Update(0) only delivers queued answers.
 * Shared static state is handled in place: HFAds.autoLoad is reset in Dispose, the launch count is
 * written to PlayerPrefs and network reachability is overridden.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CALRONOR.Mob.Internal.Ads;
using UnityEngine;
using Xunit;

/// <summary>
/// The ads through AdsAndroid and the native plugin's stand-in, as the example joins them. Each
/// test uses ad ids of its own, since every ad hears every callback.
/// </summary>
public class AdTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance per test, so init runs again and the plugin answers through the
	/// latest callbacks.
	/// </summary>
	private readonly AdsAndroid _ads = new AdsAndroid();

	public void Dispose()
	{
		// autoLoad is static; a test that turns it off would otherwise leave later tests without
		// automatic loads.
		HFAds.autoLoad = true;
	}

	/// <summary>Turns frames with no game time until the plugin's answers make the condition hold.</summary>
	private static void FramesUntil(Func<bool> condition)
	{
		// At most 500 frames 10 ms apart, about 5 seconds of real time, before the final assertion
		// fails; the zero delta keeps game-time waits from running out meanwhile.
		for (int i = 0; i < 500 && !condition(); i++)
		{
			Thread.Sleep(10);
			Player.Update(0);
		}
		Assert.True(condition());
	}

	/// <summary>Lets any answer still on its way land.</summary>
	private static void Settle()
	{
		// 100 ms lets the plugin's worker tasks queue their answers, and the frame then delivers
		// them.
		Thread.Sleep(100);
		Player.Update(0);
	}

	[Fact]
	public void RewardedVideoLoadsShowsAndRewardsOnceThenLoadsAgain()
	{
		var ad = new RewardedVideoAd(_ads, "rewarded");
		var results = new List<bool>();
		ad.OnCompleted = results.Add;
		FramesUntil(ad.IsLoaded);

		ad.Show();
		// Show uses up the load at once, before any answer arrives.
		Assert.False(ad.IsLoaded());
		// With autoLoad on, the ad loads again after the reward and close arrive; the reward is
		// reported once, as true.
		FramesUntil(ad.IsLoaded);
		Settle();
		ad.Destroy();
		Assert.Equal(new[] { true }, results);
	}

	[Fact]
	public void InterstitialShowsAndCompletesWhenClosed()
	{
		var ad = new InterstitialAd(_ads, "interstitial");
		var completed = 0;
		ad.OnCompleted = () => completed++;
		FramesUntil(ad.IsLoaded);

		ad.Show();
		// Closed with no game time passed: not the 5-second timeout.
		FramesUntil(() => completed == 1);
		ad.Destroy();
	}

	[Fact]
	public void FullscreenVideoShowsAndCompletes()
	{
		var ad = new FullscreenVideoAd(_ads, "fullscreen");
		var completed = 0;
		ad.OnCompleted = () => completed++;
		FramesUntil(ad.IsLoaded);

		ad.Show();
		FramesUntil(() => completed == 1);
		ad.Destroy();
	}

	[Fact]
	public void SplashShownOnALaterLaunchRunsOnCompleteThenCleanupOnceEach()
	{
		// The first call does this launch's one increment, so the value set next stays as set when
		// the count is read later.
		HFAnalytics.GetAppLaunchCount();
		// A count of 2 is a later launch, so the splash goes through the plugin.
		PlayerPrefs.SetInt("HFAppLaunchCount", 2);
		var splash = new SplashAd(_ads, "splash", true);
		var calls = new List<string>();
		splash.onComplete = () => calls.Add("complete");
		splash.cleanupAction = () => calls.Add("cleanup");

		splash.Show();
		// Show returns before the plugin answers, so nothing runs until a frame delivers it.
		Assert.Empty(calls);
		FramesUntil(() => calls.Count == 2);
		// A second completion after both callbacks ran must add no call, as the final assertion
		// checks.
		AdsEvents.RaiseSplashCompletedEvent();
		splash.Destroy();
		Assert.Equal(new[] { "complete", "cleanup" }, calls);
	}

	[Fact]
	public void SplashIsSkippedOnTheFirstLaunchWithoutThePlugin()
	{
		HFAnalytics.GetAppLaunchCount();
		// A count of 1 is the first launch: both callbacks run inside Show, with no frame turned
		// and no plugin call.
		PlayerPrefs.SetInt("HFAppLaunchCount", 1);
		// No plugin at all: a call to it would throw.
		var splash = new SplashAd(null, "splash-first-launch", true);
		var calls = 0;
		splash.onComplete = () => calls++;
		splash.cleanupAction = () => calls++;

		splash.Show();
		splash.Destroy();
		Assert.Equal(2, calls);
	}

	[Fact]
	public void SplashFailureRunsBothCallbacks()
	{
		// An empty ad id makes the plugin send a splash failure.
		var splash = new SplashAd(_ads, "", false);
		var calls = new List<string>();
		splash.onComplete = () => calls.Add("complete");
		splash.cleanupAction = () => calls.Add("cleanup");

		splash.Show();
		FramesUntil(() => calls.Count == 2);
		splash.Destroy();
		Assert.Equal(new[] { "complete", "cleanup" }, calls);
	}

	/// <summary>
	/// The wait column is the game time, in seconds, before the retry: 1 for a rewarded video and 3
	/// for the others with a reachable network, 5 for all without one.
	/// </summary>
	[Theory]
	[InlineData("rewarded", true, 1)]
	[InlineData("interstitial", true, 3)]
	[InlineData("fullscreen", true, 3)]
	[InlineData("rewarded", false, 5)]
	[InlineData("interstitial", false, 5)]
	[InlineData("fullscreen", false, 5)]
	public void FailedLoadCallsOnAdFailedAndLoadsAgainAfterTheWait(string kind, bool network, int wait)
	{
		Application.internetReachability = network
			? NetworkReachability.ReachableViaLocalAreaNetwork
			: NetworkReachability.NotReachable;
		var failures = 0;
		Action failed = () => failures++;
		Action destroy;
		// An empty ad id fails to load.
		switch (kind)
		{
			case "rewarded":
				var rewarded = new RewardedVideoAd(_ads, "");
				rewarded.OnAdFailed = failed;
				destroy = rewarded.Destroy;
				break;
			case "interstitial":
				var interstitial = new InterstitialAd(_ads, "");
				interstitial.OnAdFailed = failed;
				destroy = interstitial.Destroy;
				break;
			default:
				var fullscreen = new FullscreenVideoAd(_ads, "");
				fullscreen.OnAdFailed = failed;
				destroy = fullscreen.Destroy;
				break;
		}
		FramesUntil(() => failures == 1);
		// The retry now scheduled is the last one.
		HFAds.autoLoad = false;

		// For a reachable interstitial this is 2.5 s, short of the 3 s retry, so failures stays at
		// 1; one more second brings the clock to 3.5 s, past it, and the retry fails again.
		Player.Update(wait - 0.5f);
		Settle();
		Assert.Equal(1, failures);
		Player.Update(1);
		FramesUntil(() => failures == 2);
		destroy();
	}

	[Fact]
	public void InterstitialWithNothingLoadedCompletesAfterFiveSecondsOfGameTime()
	{
		HFAds.autoLoad = false;
		var ad = new InterstitialAd(_ads, "interstitial-unloaded");
		var completed = false;
		ad.OnCompleted = () => completed = true;

		ad.Show();
		Settle();
		// 4.5 s of game time leaves the timeout pending; one more second passes the 5-second mark
		// and completes the ad with no answer from the plugin.
		Player.Update(4.5f);
		Assert.False(completed);
		Player.Update(1);
		Assert.True(completed);
		ad.Destroy();
	}

	[Fact]
	public void FailedToPlayCompletesRewardedVideoWithFalseAndFullscreenVideo()
	{
		var fullscreen = new FullscreenVideoAd(_ads, "fullscreen-played");
		FramesUntil(fullscreen.IsLoaded);
		// The fullscreen ad is loaded first; with autoLoad then off, the rewarded ad never loads,
		// so its show fails to play and completes with false.
		HFAds.autoLoad = false;
		var rewarded = new RewardedVideoAd(_ads, "rewarded-unloaded");
		var results = new List<bool>();
		rewarded.OnCompleted = results.Add;

		rewarded.Show();
		FramesUntil(() => results.Count == 1);
		Assert.False(results[0]);

		// Shown once and not loaded again, the second show fails to play.
		var completed = 0;
		fullscreen.OnCompleted = () => completed++;
		fullscreen.Show();
		FramesUntil(() => completed == 1);
		fullscreen.OnCompleted = () => completed++;
		fullscreen.Show();
		FramesUntil(() => completed == 2);
		rewarded.Destroy();
		fullscreen.Destroy();
	}

	[Fact]
	public void ExpiryLoadsAgain()
	{
		var rewarded = new RewardedVideoAd(_ads, "rewarded-expiring");
		var interstitial = new InterstitialAd(_ads, "interstitial-expiring");
		var fullscreen = new FullscreenVideoAd(_ads, "fullscreen-expiring");
		var loads = 0;
		// One handler shared by all three ads: 3 counts the initial loads, 6 one reload after each
		// expiry.
		rewarded.OnAdLoaded = interstitial.OnAdLoaded = fullscreen.OnAdLoaded = () => loads++;
		FramesUntil(() => loads == 3);

		// Expiry is delivered by invoking the callbacks directly, since the plugin sends none.
		var callbacks = new AdsAndroidCallbacks();
		callbacks.Invoke("OnPluginRewardedVideoExpired", new object[] { "rewarded-expiring" });
		callbacks.Invoke("OnPluginInterstitialExpired", new object[] { "interstitial-expiring" });
		callbacks.Invoke("OnPluginFullscreenVideoExpired", new object[] { "fullscreen-expiring" });
		FramesUntil(() => loads == 6);

		// Without autoLoad an expired ad is no longer ready.
		HFAds.autoLoad = false;
		callbacks.Invoke("OnPluginRewardedVideoExpired", new object[] { "rewarded-expiring" });
		callbacks.Invoke("OnPluginInterstitialExpired", new object[] { "interstitial-expiring" });
		callbacks.Invoke("OnPluginFullscreenVideoExpired", new object[] { "fullscreen-expiring" });
		FramesUntil(() => !rewarded.IsLoaded() && !interstitial.IsLoaded() && !fullscreen.IsLoaded());
		rewarded.Destroy();
		interstitial.Destroy();
		fullscreen.Destroy();
	}

	[Fact]
	public void ClickReachesOnAdClicked()
	{
		HFAds.autoLoad = false;
		var ad = new InterstitialAd(_ads, "interstitial-clicked");
		var clicked = false;
		ad.OnAdClicked = () => clicked = true;

		new AdsAndroidCallbacks().Invoke("OnPluginInterstitialClicked", new object[] { "interstitial-clicked" });
		// One frame delivers the queued click, with no plugin involved.
		Player.Update(0);
		ad.Destroy();
		Assert.True(clicked);
	}

	[Fact]
	public void DestroyBeforeTheRetryDropsIt()
	{
		// With a reachable network the retry would come at 1 s of game time; the test passes if
		// destroying first and then passing that second throws nothing.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		var ad = new RewardedVideoAd(_ads, "");
		var failures = 0;
		ad.OnAdFailed = () => failures++;
		FramesUntil(() => failures == 1);

		ad.Destroy();
		Player.Update(1);
		Settle();
	}

	[Fact]
	public void DestroyedAdNoLongerReacts()
	{
		HFAds.autoLoad = false;
		var ad = new RewardedVideoAd(_ads, "rewarded-destroyed");

		ad.Destroy();
		// Raised synchronously on this thread, yet the destroyed ad does not take the load.
		AdsEvents.RaiseRewardedVideoLoadedEvent("rewarded-destroyed");
		Assert.False(ad.IsLoaded());
	}
}
