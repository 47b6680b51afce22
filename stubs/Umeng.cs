// Stand-in for the Umeng analytics SDK for Unity (no registry serves it): it keeps the app key and
// channel it was started with, and queues each event as the SDK would for upload, in Events.
namespace Umeng
{
	using System.Collections.Generic;
	using UnityEngine;

	public static class Analytics
	{
		public static string AppKey { get; private set; }
		public static string ChannelId { get; private set; }
		public static bool LogEnabled { get; private set; }

		/// <summary>The queued events: id and label (null for none).</summary>
		public static readonly List<KeyValuePair<string, string>> Events = new List<KeyValuePair<string, string>>();

		public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
		{
			AppKey = appKey;
			ChannelId = channelId;
		}

		public static void SetLogEnabled(bool value)
		{
			LogEnabled = value;
		}

		public static void Event(string eventId)
		{
			Event(eventId, null);
		}

		public static void Event(string eventId, string label)
		{
			Events.Add(new KeyValuePair<string, string>(eventId, label));
			if (LogEnabled) Debug.Log("[Umeng] Event " + eventId + (label != null ? " " + label : ""));
		}
	}
}
