// Stand-in for the MoPub ads SDK: there is no ad network here. Banner calls are logged and their
// state kept; an interstitial request fails on a later frame (no ad to show).
using System;
using UnityEngine;

public enum MoPubAdPosition
{
	BottomCenter
}

public static class MoPub
{
	public static string BannerAdUnitId { get; private set; }
	public static bool BannerShown { get; private set; }

	public static void enableLocationSupport(bool shouldUseLocation)
	{
		Debug.Log("MoPub stand-in: location support " + shouldUseLocation);
	}

	public static void createBanner(string adUnitId, MoPubAdPosition position)
	{
		Debug.Log("MoPub stand-in: create banner " + adUnitId + " at " + position);
		BannerAdUnitId = adUnitId;
	}

	public static void showBanner(bool shouldShow)
	{
		Debug.Log("MoPub stand-in: show banner " + shouldShow);
		BannerShown = shouldShow && BannerAdUnitId != null;
	}

	public static void destroyBanner()
	{
		Debug.Log("MoPub stand-in: destroy banner");
		BannerAdUnitId = null;
		BannerShown = false;
	}

	public static void requestInterstitialAd(string adUnitId, string keywords)
	{
		Debug.Log("MoPub stand-in: request interstitial " + adUnitId + "; no ad network here, it will fail");
		SdkCallbacks.Later(MoPubManager.InterstitialFailed);
	}

	public static void showInterstitialAd(string adUnitId)
	{
		Debug.Log("MoPub stand-in: show interstitial " + adUnitId + "; no ad is loaded");
	}
}

public static class MoPubManager
{
	/// <summary>
	/// Only the failed event is ever raised here; the SDK also raises loaded, shown, clicked and
	/// dismissed as an ad loads and shows.
	/// </summary>
	public static event Action onInterstitialLoadedEvent;
	public static event Action onInterstitialFailedEvent;
	public static event Action onInterstitialShownEvent;
	public static event Action onInterstitialClickedEvent;
	public static event Action onInterstitialDismissedEvent;

	internal static void InterstitialFailed()
	{
		if (onInterstitialFailedEvent != null)
		{
			onInterstitialFailedEvent();
		}
	}
}
