/*
 * Shows a MoPub interstitial on a temporary GameObject and runs a callback when it ends. ShowAd
 * creates the object. Awake finds GameManager and subscribes to the interstitial dismissed,
 * clicked and failed events. OnEnable mutes playing music and requests the interstitial unless ads
 * are disabled. Any of those events leads to ReturnToLastMenu, which restores music, runs the
 * callback and destroys the object, after which OnDestroy unsubscribes.
 */
using UnityEngine;
using EscapeEngine;
using System;
using Boomlagoon;
using Boomlagoon.JSON;

public class VideoAd : MonoBehaviour
{
    public enum VideoProcessState
    {
        // video ad state
        videoDefault = 0,
        showVideoAd,
        showMopub,
        DoCallback,
        // walkthrough state
        showWalkthroughByUrl,
        showWalkthroughByPlugin
    }

    EscapeEngine.GameManager manager;

    System.Action _callback = null;

    VideoProcessState currentState = VideoProcessState.videoDefault;

    AudioManager audioManager;
    
    bool isMusicOn = false;

    public static void ShowAd(System.Action callback)
    {
        GameObject go = new GameObject("VideoAD");

        VideoAd ad = (VideoAd)go.AddComponent(typeof(VideoAd));
        // AddComponent runs Awake and OnEnable before this line, so the interstitial is requested
        // before the callback is stored.
        ad.PrivatePlayAd(callback);
    }

    void PrivatePlayAd(System.Action callback)
    {
        _callback = callback;

        // When ads are off, OnEnable has already called ReturnToLastMenu while _callback was still
        // null; this second call is the one that runs the callback. Destroy takes effect only at
        // the end of the frame, so the object is still usable here.
        if (manager.bIsAdsEnabled == false)
        {
            ReturnToLastMenu();
            return;
        }
    }

    void Awake() 
    {
        if (manager == null || manager.Equals(null))
            manager = EscapeEngine.GameManager.Instance;

        MoPubController.OnInterstitialDismissedEvent += StopShowAd;
        MoPubController.OnInterstitialClickedEvent += StopShowAd;
        MoPubController.OnInterstitialFailedEvent += StopShowAd;
    }

    void OnDestroy()
    {
        MoPubController.OnInterstitialDismissedEvent -= StopShowAd;
        MoPubController.OnInterstitialClickedEvent -= StopShowAd;
        MoPubController.OnInterstitialFailedEvent -= StopShowAd;
    }

    void OnApplicationQuit()
    {
        if (isMusicOn)
        {
            manager.AudioManager.MuteMusic = false;
            isMusicOn = false;
        }
    }

    void OnApplicationPause(bool isPause)
    {
        PauseAction(isPause);
    }

    void OnApplicationFocus(bool isFocus)
    {
        PauseAction(!isFocus);
    }

    void PauseAction(bool isPause)
    {
        Debug.Log("Pause Action");

        if(isPause)
            return;
    }
    


    void OnEnable()
    {
        Debug.Log("Enable");

        if (currentState == VideoProcessState.videoDefault)
        {
            // isMusicOn records that this component muted playing music, so only that case is
            // undone later.
            isMusicOn = !EscapeEngine.GameManager.Instance.AudioManager.MuteMusic;
            
            if(isMusicOn)
                EscapeEngine.GameManager.Instance.AudioManager.MuteMusic = true;

            if (manager.bIsAdsEnabled == false)
            {
                ReturnToLastMenu();
                return;
            }
            
            Debug.Log("Start video AD");
            ShowVideoAdIfNeed();
        }
    }

    private void ShowVideoAdIfNeed()
    {
        Debug.Log("Try show mopub, videoController = null");
        
        // Leaving videoDefault keeps a later OnEnable from requesting the ad again.
        currentState = VideoProcessState.showMopub;
        MoPubController.ShowInterstitialAd();
    }
    
    private void OnVideoAdUnavailable()
    {
        Debug.Log("Video unavailable");
        
        currentState = VideoProcessState.showMopub;
        MoPubController.ShowInterstitialAd();
    }
    
    public void StopShowAd()
    {
        Debug.Log("Stop ad");

        ReturnToLastMenu();
    }

    void OnWalkthroughVideoStop(JSONObject result)
    {
        Debug.Log("Stop walk video");

        ReturnToLastMenu();
    }

    public void ReturnToLastMenu()
    {
        Debug.Log("Return to last menu");

        currentState = VideoProcessState.videoDefault;

        // Unmutes only when this instance did the muting and the music is still muted.
        if (isMusicOn && manager.AudioManager.MuteMusic)
        {
            manager.AudioManager.MuteMusic = false;
            isMusicOn = false;
        }

        if (_callback != null)
        {
            _callback();
        }

        Destroy(gameObject);                
    }    
}
