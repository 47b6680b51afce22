/*
 * Serializable data holder for a config reply: status, message, ads flag, version.
 */
using System;

namespace CALRONOR.Mob.Internal.Ads
{
	[Serializable]
	public class ConfigResponse
	{
		public int status;
		public string msg;
		public int ads_enabled;
		public string version;
	}
}
