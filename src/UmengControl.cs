/*
 * Starts Umeng analytics at game launch under a fixed channel, logging only in debug builds, and
 * forwards named events with optional labels.
 */
using UnityEngine;
public static class UmengControl
{
    /// <summary>
    /// Unity runs this once on its own after the first scene loads, so no caller is needed.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void InitUmeng()
    {
        string channelId = "taptap";
        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", channelId);
        Umeng.Analytics.SetLogEnabled(Debug.isDebugBuild);
    }
    public static void Event(string name)
    {
        Umeng.Analytics.Event(name);
    }
    public static void Event(string name, string label)
    {
        Umeng.Analytics.Event(name, label);
    }
}
