/*
 * Reads ad and app settings and configures AdColony with an app version, an app ID and a single
 * zone, keeping the zone ID for later lookup through GetZoneID.
 */
using EscapeEngine;
using UnityEngine;

public class VideoAdHelper
{
    private string appVersion;
    private string appId;
    private string zoneString;

    public void InitVideoAd()
    {
        var ads = (AdsSettings)SettingsSystem.ApplicationSettings.Get(typeof(AdsSettings));
        var app = (AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings));
        
        // Each {v} in the configured version string is replaced by the app's bundle version.
        appVersion = ads.AdColonyAppVersion.Replace("{v}", app.bundleVersion);
        appId = ads.AdColonyAppId;
        zoneString = ads.AdColonyZoneId;
        Debug.Log("Ad colony config INIT, app id = " + appId + ", and zone string = " + zoneString);

        AdColony.Configure(
            appVersion,
            appId,
            new string[] { zoneString }
            );
    }

    /// <summary>
    /// Null until InitVideoAd has run.
    /// </summary>
    public string GetZoneID()
    {
        return zoneString;
    }
}
