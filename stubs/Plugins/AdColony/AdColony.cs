// Stand-in for the AdColony video ads SDK: there are no ads here. Configure is logged and kept,
// no video is ever available, ShowVideoAd is logged.
using System;
using UnityEngine;

public static class AdColony
{
	public static event Action<bool, string> OnAdAvailabilityChange;
	public static event Action<bool> OnVideoFinished;

	public static string AppVersion { get; private set; }
	public static string AppId { get; private set; }
	public static string[] ZoneIds { get; private set; }

	public static void Configure(string appVersion, string appId, string[] zoneIds)
	{
		Debug.Log("AdColony stand-in: configure " + appId + " " + appVersion + " zones " + string.Join(",", zoneIds));
		AppVersion = appVersion;
		AppId = appId;
		ZoneIds = zoneIds;
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		return false;
	}

	public static void ShowVideoAd(string zoneId)
	{
		Debug.Log("AdColony stand-in: show video ad " + zoneId + "; no ads here");
	}
}
