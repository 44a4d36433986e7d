using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using Boomlagoon.JSON;
using ELVEVIO;
using VideoProcessState = VideoAd.VideoProcessState;

namespace EscapeEngine.UILogic
{
	public class WatchVideoController : MonoBehaviour
	{
#if UNITY_EDITOR
		const bool cantLoadYouTube = true;
#else
		const bool cantLoadYouTube = false;
#endif
		VideoProcessState currentState;
		
		GameManager manager;
		[SerializeField]
		VideoAdController videoController;
		AudioManager audioManager;

		bool isSDKVesrionAvailable;
		
		bool isMusicOn;
		
		void hAwake(){
			if ( (manager == null) || (manager.Equals(null)) )
			{
				manager = GameManager.Instance;
			}
			audioManager = manager.AudioManager;
			isSDKVesrionAvailable = false;
			if(isSDKVesrionAvailable)
			{
				ELVEVIO_YouTube.Init(((YouTubeSettings)SettingsSystem.ApplicationSettings.Get(typeof(YouTubeSettings))).YouTubePublicKey);
			}
			ELVEVIO.ELVEVIO_YouTube.VideoPlaybackEvent += OnWalkthroughVideoStop;
			videoController.Init();
			
			videoController.OnAdUnavailableEvent += OnVideoAdUnavailable;
			videoController.OnAdClosedEvent += StopShowAd;
			
			MoPubController.OnInterstitialDismissedEvent += StopShowAd;
			MoPubController.OnInterstitialClickedEvent += StopShowAd;
			MoPubController.OnInterstitialFailedEvent += StopShowAd;
		}
		
		void hOnDestroy(){
			ELVEVIO.ELVEVIO_YouTube.VideoPlaybackEvent -= OnWalkthroughVideoStop;
			
			videoController.OnAdUnavailableEvent -= OnVideoAdUnavailable;
			videoController.OnAdClosedEvent -= StopShowAd;
			videoController.Clean();
			
			MoPubController.OnInterstitialDismissedEvent -= StopShowAd;
			MoPubController.OnInterstitialClickedEvent -= StopShowAd;
			MoPubController.OnInterstitialFailedEvent -= StopShowAd;
			
			if ( (manager != null) || (!manager.Equals(null)) )
			{
				manager = null;
			}
		}

		void OnApplicationQuit()
		{
			if (isMusicOn)
			{
				audioManager.MuteMusic = false;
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
		
		void PauseAction (bool isPause)
		{
			Debug.Log("Pause Action");
			if (isPause)
			{
				return;
			}
			if (currentState == VideoProcessState.showWalkthroughByUrl)
			{
				Debug.Log("OnApplicationPause isPause = " + isPause + " isVideoShowing = true");
				ReturnToLastMenu();
			}
		}
		
		void OnEnable () {
			hAwake();
			Debug.Log("Enable");
			if (currentState == VideoProcessState.videoDefault)
			{
				isMusicOn = !GameManager.Instance.AudioManager.MuteMusic;
				if (isMusicOn)
				{
					GameManager.Instance.AudioManager.MuteMusic = true;
				}
				if (!manager.bIsAdsEnabled)
				{
					ShowWalkthroughVideo(manager.CurrentVideoIndex);
				}
				else
				{
					Debug.Log("Start video AD");
					ShowVideoAdIfNeed();
				}
			}
		}
		
		void ShowVideoAdIfNeed()
		{
			if ( (videoController != null) && (!videoController.Equals(null)) )
			{
				Debug.Log("Start play video ad");
				currentState = VideoProcessState.showVideoAd;
				videoController.PlayVideoAd();
			}
			else
			{
				Debug.Log("Try show mopub, videoController = null");
				currentState = VideoProcessState.showMopub;
				MoPubController.ShowInterstitialAd();
			}
		}
		
		void OnVideoAdUnavailable()
		{
			Debug.Log("Video unavailable");
			currentState = VideoProcessState.showMopub;
			MoPubController.ShowInterstitialAd();
		}
		
		public void StopShowAd()
		{
			Debug.Log("Stop ad");
			ShowWalkthroughVideo(GameManager.Instance.CurrentVideoIndex);
		}
		
		void ShowWalkthroughVideo(int levelVideoIndex){
			Debug.Log("Show walkthrough video");
			if (isSDKVesrionAvailable)
			{
				currentState = VideoProcessState.showWalkthroughByPlugin;
				manager.PlayVideoWithParameters(levelVideoIndex, true, true);
			}
			else
			{
				currentState = VideoProcessState.showWalkthroughByUrl;
				WalkthroughLinks links = (WalkthroughLinks)SettingsSystem.ApplicationSettings.Get(typeof(WalkthroughLinks));
				Application.OpenURL(GameConstants.kYouTubePrefix + links.Links[levelVideoIndex]);
			}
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
			if (isMusicOn && manager.AudioManager.MuteMusic)
			{
				manager.AudioManager.MuteMusic = false;
				isMusicOn = false;
			}
			if (manager.GameMenuController != null) {
				manager.GameMenuController.MakeTransition(manager.lastTransition[TransitionMenuType.transition_WatchVideo]);
			}else{
				SceneManager.LoadScene(manager.lastTransition[TransitionMenuType.transition_WatchVideo]);	
			}
		}
		
		void Update () {
		
		}
		
		void OnDisable () {
			hOnDestroy();	
		}
	}
}
