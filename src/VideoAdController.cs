/*
 * Wraps the video ad SDK. Init subscribes to its availability and finish events and reads the zone
 * ID. PlayVideoAd shows an ad or raises OnAdUnavailableEvent, and a finished video raises
 * OnAdClosedEvent. Clean removes both subscriptions.
 */
using UnityEngine;

public class VideoAdController : MonoBehaviour
{
	public delegate void OnAdClosed();
	public delegate void OnAdUnavailable();
	
	public OnAdUnavailable OnAdUnavailableEvent;
	public OnAdClosed OnAdClosedEvent;
	
	string zoneString;
	
	public void Init(){
		Debug.Log("Init AdColony");
		AdColony.OnAdAvailabilityChange += OnAdAvailabilityChange;
		AdColony.OnVideoFinished += OnVideoFinished;
		zoneString = EscapeEngine.GameManager.Instance.videoAdHelper.GetZoneID();
	}
	
	public void Clean()
	{
		AdColony.OnAdAvailabilityChange -= OnAdAvailabilityChange;
		AdColony.OnVideoFinished -= OnVideoFinished;
	}

	public void PlayVideoAd()
	{
		if(AdColony.IsVideoAvailable(zoneString))
		{
			Debug.Log("AdColony available");
			Debug.Log("Start play AdColony");
			AdColony.ShowVideoAd(zoneString);
		}
		
		else
		{
			Debug.Log("Not available AdColony");
			if(OnAdUnavailableEvent != null)
			{
				OnAdUnavailableEvent();	
			}
		}
		// The availability subscription is dropped after every play attempt, so later availability
		// changes no longer raise OnAdUnavailableEvent.
		AdColony.OnAdAvailabilityChange -= OnAdAvailabilityChange;
	}
	
	void OnAdAvailabilityChange(bool availability, string zoneId) 
	{
		Debug.Log("Video availability change");
		// Availability changes are ignored while ads are disabled.
		if(!EscapeEngine.GameManager.Instance.bIsAdsEnabled)
		{
			Debug.Log("Not need show video ad");
			return;
		}
		
		if(!availability || zoneId == null || zoneId.Equals(null))
		{
			if(OnAdUnavailableEvent != null)
			{
				OnAdUnavailableEvent();
			}
		}
	}
	
	void OnVideoFinished(bool adWasShown) 
	{
		Debug.Log("AdColony FINISH");
		if(OnAdClosedEvent != null)
		{
			OnAdClosedEvent();
		}
	}
}
