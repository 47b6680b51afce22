/*
 * Checks that native callbacks invoked from another thread are held until the next frame and then
 * raised, in call order, on the thread that runs Player.Update.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CALRONOR.Mob.Internal.Ads;
using UnityEngine;
using Xunit;

public class RelayTests
{
	[Fact]
	public void NativeCallbacksReachTheirEventsOnTheMainThreadAtTheNextFrame()
	{
		var callbacks = new AdsAndroidCallbacks();
		var mainThread = Environment.CurrentManagedThreadId;
		var got = new List<string>();
		// Records whether the handler ran on the test's own thread, which also turns the frames.
		Action<string> bannerClicked = adId => got.Add("clicked " + adId + " " + (Environment.CurrentManagedThreadId == mainThread));
		Action<string, string> failedToPlay = (adId, error) => got.Add("failed " + adId + " " + error);
		Action splashCompleted = () => got.Add("splash");
		AdsEvents.OnBannerClickedEvent += bannerClicked;
		AdsEvents.OnRewardedVideoFailedToPlayEvent += failedToPlay;
		AdsEvents.OnSplashCompletedEvent += splashCompleted;

		// As Java calls it, from a thread of its own.
		var javaThread = new Thread(() =>
		{
			callbacks.Invoke("OnPluginBannerClicked", new object[] { "banner" });
			callbacks.Invoke("OnPluginRewardedVideoFailedToPlay", new object[] { "relay", "no fill" });
			callbacks.Invoke("OnPluginSplashCompleted", new object[0]);
		});
		javaThread.Start();
		javaThread.Join();
		// The Java-side thread has ended and nothing has run yet: the callbacks only queue.
		Assert.Empty(got);

		// This frame delivers all three in invocation order; the handlers are removed after it
		// because the events are static and would outlive the test.
		Player.Update(0);
		AdsEvents.OnBannerClickedEvent -= bannerClicked;
		AdsEvents.OnRewardedVideoFailedToPlayEvent -= failedToPlay;
		AdsEvents.OnSplashCompletedEvent -= splashCompleted;
		Assert.Equal(new[] { "clicked banner True", "failed relay no fill", "splash" }, got);
	}
}
