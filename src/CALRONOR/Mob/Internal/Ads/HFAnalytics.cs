namespace CALRONOR.Mob.Internal.Ads
{
	#region usings

	using UnityEngine;

	#endregion

	public static class HFAnalytics
	{
		private const string LaunchCountKey = "HFAppLaunchCount";

		private static bool _launchCounted;

		/// <summary>
		/// How many times the app has been launched, this launch included. The stored count is
		/// raised once per launch, on the first call.
		/// </summary>
		public static int GetAppLaunchCount()
		{
			if (!_launchCounted)
			{
				_launchCounted = true;
				PlayerPrefs.SetInt(LaunchCountKey, PlayerPrefs.GetInt(LaunchCountKey) + 1);
				PlayerPrefs.Save();
			}

			return PlayerPrefs.GetInt(LaunchCountKey);
		}
	}
}
