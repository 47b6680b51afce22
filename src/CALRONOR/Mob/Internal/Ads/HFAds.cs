namespace CALRONOR.Mob.Internal.Ads
{
	public static class HFAds
	{
		/// <summary>
		/// When set, each ad loads on creation and again after it completes, expires or fails to
		/// load.
		/// </summary>
		public static bool autoLoad = true;
	}
}
