/*
 * Static wrapper around the MoPub plugin for banners and interstitials. LazyInit runs once, turns
 * off location support and subscribes to the MoPubManager events; the show and hide methods call
 * it before using the plugin. ShowInterstitialAd requests an interstitial, which is shown as soon
 * as the loaded event arrives. The failure, shown, click and dismiss events are forwarded to this
 * class's public events, and the ad unit keys are read from AdsSettings on each call.
 */
using UnityEngine;

namespace EscapeEngine
{ 
    public static class MoPubController
    {
        /// <summary>
        /// Guards LazyInit so the MoPubManager handlers are added only once.
        /// </summary>
        private static bool bInitialized = false;

        #region Public events and delegates

        public static event System.Action OnInterstitialFailedEvent;
        public static event System.Action OnInterstitialShownEvent;
        public static event System.Action OnInterstitialClickedEvent;
        public static event System.Action OnInterstitialDismissedEvent;
        #endregion

        #region Public methods
        
        public static void LazyInit()
        {
            if (bInitialized == true)
            {
                return;
            }

            bInitialized = true;

            MoPub.enableLocationSupport(false);

            MoPubManager.onInterstitialLoadedEvent += OnInterstitialDidLoadAd;
            MoPubManager.onInterstitialFailedEvent += OnInterstitialFailed;
            MoPubManager.onInterstitialShownEvent += OnInterstitialShown;
            MoPubManager.onInterstitialClickedEvent += OnInterstitialClicked;
            MoPubManager.onInterstitialDismissedEvent += OnInterstitialDismissed;
        }

        /// <summary>
        /// Shows the interstitial as soon as it loads, using the same settings key that the request
        /// used.
        /// </summary>
        private static void OnInterstitialDidLoadAd()
        {            
            MoPub.showInterstitialAd(((AdsSettings)SettingsSystem.ApplicationSettings.Get(typeof(AdsSettings))).MoPubIntersticialKey);
        }

        private static void OnInterstitialFailed()
        {
            if (OnInterstitialFailedEvent != null)
            {
                OnInterstitialFailedEvent();
            }
        }

        private static void OnInterstitialShown()
        {
            if (OnInterstitialShownEvent != null)
            {
                OnInterstitialShownEvent();
            }
        }

        private static void OnInterstitialClicked()
        {
            if (OnInterstitialClickedEvent != null)
            {
                OnInterstitialClickedEvent();
            }
        }

        private static void OnInterstitialDismissed()
        {
            if (OnInterstitialDismissedEvent != null)
            {
                OnInterstitialDismissedEvent();
            }
        }

        /// <summary>
        /// Does nothing when ads are disabled. Any existing banner is hidden and destroyed first,
        /// so repeated calls leave a single banner at the bottom center.
        /// </summary>
        public static void ShowBanner()
        {
            if (GameManager.Instance.bIsAdsEnabled == false)
            {
                return;
            }

            LazyInit();
            HideBanner();
            MoPub.createBanner(((AdsSettings)SettingsSystem.ApplicationSettings.Get(typeof(AdsSettings))).MoPubAdKey, MoPubAdPosition.BottomCenter);
            MoPub.showBanner(true);
        }

        /// <summary>
        /// Has no ads-enabled check, so it also removes a banner after ads have been disabled.
        /// </summary>
        public static void HideBanner()
        {
            LazyInit();
            MoPub.showBanner(false);
            MoPub.destroyBanner();
        }

        public static void ShowInterstitialAd()
        {
            if (GameManager.Instance.bIsAdsEnabled == false)
            {
                return;
            }

            LazyInit();
            MoPub.requestInterstitialAd(((AdsSettings)SettingsSystem.ApplicationSettings.Get(typeof(AdsSettings))).MoPubIntersticialKey, string.Empty);
        }
        #endregion
    }
}
