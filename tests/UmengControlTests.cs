using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The code keeps static state (AdsEvents, the dispatcher, the player loop): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UmengControlTests
{
	[Fact]
	public void StartsTheSdkAndSendsEvents()
	{
		Player.Start();

		Assert.Equal("taptap", Umeng.Analytics.ChannelId);
		Assert.Equal(Debug.isDebugBuild, Umeng.Analytics.LogEnabled);

		UmengControl.Event("level");
		UmengControl.Event("reward", "rewarded");
		Assert.Equal(new KeyValuePair<string, string>("level", null), Umeng.Analytics.Events[^2]);
		Assert.Equal(new KeyValuePair<string, string>("reward", "rewarded"), Umeng.Analytics.Events[^1]);
	}
}
