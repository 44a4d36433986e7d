/*
 * Process-wide singleton that owns the game's helpers for purchases, audio, levels and video ads,
 * and exposes user state stored through SettingsSystem.UserSettings. The Instance getter creates
 * it through MonoSingleton.InitSingleton on first access and then runs Init. Init keeps the object
 * across scene loads, picks the localization language, builds the helpers, loads saved user data,
 * applies saved mute settings and schedules the ad banner. The collected-item and ad-enabled
 * properties read and write settings on every access and raise events so other code can react.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using EscapeEngine;
using UnityEngine;
using SettingsSystem;
using ELVEVIO;
using Boomlagoon.JSON;

namespace EscapeEngine
{
	public sealed class GameManager : MonoSingleton
	{
		#region Data
		private static GameManager m_Instance = null;

		private AudioManager _audioManager;

		private PurchaseHelper _purchaseHelper;
		
		private bool isSecretRoom = false;
		private bool needRate;

		public VideoAdHelper videoAdHelper;
		public LevelHelper LevelHelper;

		public Dictionary<TransitionMenuType, string> lastTransition;
       
		public int forcedUIStartLevelIndex = -1;
		private int _currentVideoIndex;

		private GameTransitionState _currentTransitionState;

		// UI Controllers
		private UILogic.InGameMenuController inGameMenuController; 
		#endregion

        #region GameManager

        /// <summary>
        /// When all items has been collected.
        /// </summary>
        public event Action onItemsCollected;

        public event Action<int> onItemsCountChanged;

		public event Action OnAdChanged;
		public static GameManager Instance
		{
			get
			{
				if (m_Instance == null)
				{
					m_Instance = (GameManager)MonoSingleton.InitSingleton(typeof(GameManager));

					if (m_Instance == null)
					{
						Debug.LogError("Problem during the creation of " + typeof(GameManager).ToString());
					}
					else
					{		
						// m_Instance is assigned before Init runs. Code reached from Init that
						// reads GameManager.Instance, such as LevelHelper.LoadUserData setting
						// CollectedItemsCount, therefore gets this same object instead of starting
						// another creation.
						m_Instance.Init();
					}
				}

				return m_Instance;
			}
		}

		public PurchaseHelper PurchaseHelper
		{
			get { return _purchaseHelper; }
		}

		/// <summary>
		/// Was item in game collected by user
		/// </summary>
		public bool IsItemCollected { get { return CollectedItemsCount >= MaxItemsCount; } }

		/// <summary>
		/// Does user reach secret room
		/// </summary>
		public bool IsSecretRoom
		{
			// Reads false until every item is collected; the setter likewise stores false while
			// items are missing, so the flag can only become true after collection is complete.
			get { return IsItemCollected ? isSecretRoom : false; }
			set { isSecretRoom = IsItemCollected ? value : false; }
		}

        public int MaxItemsCount
        {
            get { return ((ItemSettings)SettingsSystem.UserSettings.Get(typeof(ItemSettings))).ItemsCount; }
        }

        public int MissingItemsCount
        {
            get { return MaxItemsCount - CollectedItemsCount; }
        }

        public int CollectedItemsCount
        {
            get
            {
                UserData data = (UserData) SettingsSystem.UserSettings.Get(typeof (UserData));
                return data.CollectedItems;
            }
            set
            {
                UserData data = (UserData) SettingsSystem.UserSettings.Get(typeof (UserData));
                // Writes are clamped to 0..MaxItemsCount. With a maximum of 10, setting 12 stores
                // 10, fires onItemsCountChanged(10) and then onItemsCollected. Any later set that
                // lands on the maximum fires onItemsCollected again.
                data.CollectedItems = Mathf.Clamp(value, 0, MaxItemsCount);
                UserSettings.Set(data);
                
                if (onItemsCountChanged != null)
                    onItemsCountChanged(data.CollectedItems);

                if (data.CollectedItems == MaxItemsCount)
                {
                    if (onItemsCollected != null) onItemsCollected();
                }
            }
        }

		public bool bIsAdsEnabled
		{
			get
			{
				return ((UserPrefs)SettingsSystem.UserSettings.Get(typeof(UserPrefs))).IsAdEnable;
			}
			
			set
			{
				UserPrefs data = (UserPrefs)SettingsSystem.UserSettings.Get(typeof(UserPrefs));
				bool isAdEnableChanged = false;

				// The events and banner hiding run only on an actual change. Turning ads on only
				// saves the flag and raises OnAdChanged; it does not show a banner here.
				if (data.IsAdEnable != value)
				{
					isAdEnableChanged = true;
				}

				data.IsAdEnable = value;
				UserSettings.Set(data);

				if (!data.IsAdEnable && isAdEnableChanged)
				{
					MoPubController.HideBanner();
				}

				if (isAdEnableChanged && OnAdChanged != null)
				{
					OnAdChanged();
				}
			}
		}

		public bool NeedRate
		{
			get { return needRate; }
			set { needRate = value; }
		}

		public int CurrentVideoIndex 
		{
			get { return _currentVideoIndex; }
			set { _currentVideoIndex = value; }
		}

		public GameTransitionState CurrentTransitionState
		{
			get { return _currentTransitionState; }
		}

		public AudioManager AudioManager
		{
			get { return _audioManager; }
		}

		public UILogic.InGameMenuController GameMenuController
		{
			get { return inGameMenuController; }
			set { inGameMenuController = value; }
		}
		#endregion
		protected override void Init()
        {
           		DontDestroyOnLoad(transform.gameObject);
                
				string[] knownLanguages = Localization.knownLanguages;
                // Matches the system language's enum name against the known language names; when
                // none matches, index -1 falls back to the first known language.
                int languageIndex = Array.IndexOf(knownLanguages, Application.systemLanguage.ToString());

                Localization.language = knownLanguages[languageIndex == -1 ? 0 : languageIndex];

				Debug.Log(string.Format("System language: {0}; Localization language: {1}", Application.systemLanguage.ToString(), Localization.language));

				_purchaseHelper = new PurchaseHelper();
				_purchaseHelper.Init();

				_audioManager = new AudioManager();

				LevelHelper = new LevelHelper();

				videoAdHelper = new VideoAdHelper();

				// Must follow the creation of LevelHelper, and it sets CollectedItemsCount, which
				// already goes through the clamping and event logic.
				LevelHelper.LoadUserData();

				CustomPromotion.PromotionManager.Init();

				UserPrefs data = (UserPrefs)SettingsSystem.UserSettings.Get(typeof(UserPrefs));

				_audioManager.SetBackgroundSound("loop1", !data.MuteMusic);
				_audioManager.MuteMusic = data.MuteMusic;
				_audioManager.MuteSFX = data.MuteSFX;

				// Every listed transition starts out mapped to StartMenu.
				lastTransition = new Dictionary<TransitionMenuType, string>();

				lastTransition.Add(TransitionMenuType.transition_Bonus, "StartMenu");
				lastTransition.Add(TransitionMenuType.transition_Rate, "StartMenu");
				lastTransition.Add(TransitionMenuType.transition_HowToPlay, "StartMenu");
				lastTransition.Add(TransitionMenuType.transition_Walkthroughs, "StartMenu");
				lastTransition.Add(TransitionMenuType.transition_WatchVideo, "StartMenu");
				lastTransition.Add(TransitionMenuType.transition_MoreGamesAndroid, "StartMenu");
				lastTransition.Add(TransitionMenuType.transition_SecretRoom, "StartMenu");

				ReachabilityManager.Instance.Update();

				StartCoroutine(ShowBanner());

				gameObject.AddComponent(typeof(BuildDateComponent));
			}

		private IEnumerator ShowBanner()
		{
			// Delays the banner request five seconds after Init.
			yield return new WaitForSeconds(5f);
			MoPubController.ShowBanner();
		}

		/// <summary>
		/// An item counts as purchased if its own record is purchased. For Pack1, Pack2 or Pack3, a
		/// purchased top-level AllPacks record also counts. For any other ID, a purchased AllPacks
		/// entry nested in some record's items list counts instead. For example, Pack2 with only a
		/// top-level AllPacks purchase returns true.
		/// </summary>
		public bool IsItemPurchased(PurchaseIDType localID)
		{
			UserPrefs data = (UserPrefs)SettingsSystem.UserSettings.Get(typeof(UserPrefs));
			PurchasableItem item = data.purchasableItems.FirstOrDefault(i => i.LocalID == localID);

			if (item != null && item.IsPurchased)
			{
				return true;
			}

			if (localID == PurchaseIDType.Pack1 || localID == PurchaseIDType.Pack2 || localID == PurchaseIDType.Pack3)
			{
				foreach (PurchasableItem dataItem in data.purchasableItems)
				{
					if (dataItem.LocalID == PurchaseIDType.AllPacks && dataItem.IsPurchased)
					{
						return true;
					}
				}
			}
			else
			{			
				foreach (PurchasableItem dataItem in data.purchasableItems)
				{			
					foreach (PurchasableItem j in dataItem.items)
					{					
						if (j.LocalID == PurchaseIDType.AllPacks && j.IsPurchased)
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		public void SaveGameParameters()
		{
			LevelHelper.SaveUserData();
		}

		/// <summary>
		/// Saves progress whenever the application is paused.
		/// </summary>
		public void OnApplicationPause(bool isPaused)
		{
			if (isPaused)
			{
				SaveGameParameters();
			}
		}

		public void OnLevelWasLoaded()
		{
			if (_currentTransitionState == GameTransitionState.Video)
			{
				return;
			}
		}

		public void SwitchToGameTransitionState(GameTransitionState state)
		{
			_currentTransitionState = state;
		}

		/// <summary>
		/// currentVideoIndex must be a valid index into WalkthroughLinks.Links; the options are
		/// passed as JSON to the YouTube player.
		/// </summary>
		public void PlayVideoWithParameters(int currentVideoIndex, bool autoPlay, bool autoClose)
		{
			WalkthroughLinks links = (WalkthroughLinks)SettingsSystem.ApplicationSettings.Get(typeof(WalkthroughLinks));
			string link = links.Links[currentVideoIndex];    

			JSONObject options = new JSONObject();

			options.Add("AutoPlay", autoPlay);
			options.Add("AutoClose", autoClose);            
			ELVEVIO.ELVEVIO_YouTube.PlayVideo(link, options);
		}

		/// <summary>
		/// Calls successCallbackHandler when reachable and errorCallbackHandler when not reachable.
		/// Any other reachability status calls neither, so callers may get no callback at all.
		/// </summary>
		public void IsInternetAvailable(Action successCallbackHandler, Action errorCallbackHandler)
		{
			if (ReachabilityManager.Instance.CurrentReachabilityStatus == ReachabilityConstants.ReachabilityStatus.Reachable)
			{
				if (successCallbackHandler != null)
				{
					successCallbackHandler();
				}	
				return;
			}
			else if(ReachabilityManager.Instance.CurrentReachabilityStatus == ReachabilityConstants.ReachabilityStatus.NotReachable)
			{
				if (errorCallbackHandler != null)
				{
					errorCallbackHandler();	
				}
			}
		}
	}
}
