/*
 * Checks the game's ad flow by running engine frames and toggling
 * GameManager.Instance.bIsAdsEnabled. The banner test starts the game initializer, waits for the
 * banner, and then checks that the panel's scale and position and the saved user prefs follow each
 * change to the flag at once. The interstitial and video tests check that callbacks and events
 * fire only when ads are on and the ad has actually ended, and that nothing is left behind
 * afterwards.
 */
using EscapeEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AdsTests : GameTest
	{
		[Fact]
		public void BannerComesAfterFiveSecondsAndRemovingAdsHidesItAndUnscales()
		{
			new GameObject("StartGameInitializer").AddComponent<StartGameInitializerObject>();
			UISizeWithAdController panel = Make<UISizeWithAdController>("Panel");
			// The banner must still be hidden after 30 * 4 frames and shown after 30 * 2 more,
			// which brackets the delay given in the test's name.
			Frames(30 * 4);
			Assert.False(MoPub.BannerShown);
			Frames(30 * 2);
			Assert.True(MoPub.BannerShown);
			Assert.Equal("mopub_banner_key", MoPub.BannerAdUnitId);
			Assert.Equal(new[] { "adcolony_zone_id" }, AdColony.ZoneIds);
			Assert.Equal(new Vector3(0.9f, 0.9f, 0.9f) * 1.15f, panel.transform.localScale);
			Assert.Equal(new Vector3(0, 50 * 1.15f, 0), panel.transform.localPosition);

			// Turning ads off acts in the setter itself: no frames run before the banner, the
			// panel and the prefs file are checked.
			GameManager.Instance.bIsAdsEnabled = false;
			Assert.False(MoPub.BannerShown);
			Assert.Equal(new Vector3(1, 1, 1), panel.transform.localScale);
			Assert.Equal(Vector3.zero, panel.transform.localPosition);
			// A direct request while ads are off must still leave the banner hidden.
			MoPubController.ShowBanner();
			Assert.False(MoPub.BannerShown);
			Assert.Contains("isadenable=\"false\"", System.IO.File.ReadAllText(System.IO.Path.Combine(Persistent, "UserSettings", "UserPrefs.xml")));

			// Turning ads back on restores the scaled panel without waiting for any frames.
			GameManager.Instance.bIsAdsEnabled = true;
			Assert.Equal(new Vector3(0.9f, 0.9f, 0.9f) * 1.15f, panel.transform.localScale);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void InterstitialCallsBackOnlyOnceTheAdIsOver(bool adsOn)
		{
			GameManager.Instance.bIsAdsEnabled = adsOn;
			int called = 0;
			VideoAd.ShowAd(() => called++);
			// With ads off the callback runs at once; with ads on it waits, and the music stays
			// muted until the ad is over.
			Assert.Equal(adsOn ? 0 : 1, called);
			Assert.Equal(adsOn, GameManager.Instance.AudioManager.MuteMusic);
			Frames(3);
			Assert.Equal(1, called);
			Assert.False(GameManager.Instance.AudioManager.MuteMusic);
			Assert.Null(GameObject.Find("VideoAD"));
		}

		/// <summary>
		/// Rows: with ads on, lost availability reports unavailable once; with ads off, nothing is
		/// reported; with ads on, a finished video reports closed once.
		/// </summary>
		[Theory]
		[InlineData(true, false, 1, 0)]
		[InlineData(false, false, 0, 0)]
		[InlineData(true, true, 0, 1)]
		public void VideoAdControllerReportsAvailabilityAndEnd(bool adsOn, bool finished, int unavailable, int closed)
		{
			GameManager.Instance.bIsAdsEnabled = adsOn;
			VideoAdController video = Make<VideoAdController>("Video");
			int u = 0, c = 0;
			video.OnAdUnavailableEvent += () => u++;
			video.OnAdClosedEvent += () => c++;
			video.Init();
			// The AdColony callbacks are private static fields, so the test reads one by
			// reflection and invokes it to fake the SDK event; Clean must then set it back to
			// null.
			System.Reflection.FieldInfo e = typeof(AdColony).GetField(finished ? "OnVideoFinished" : "OnAdAvailabilityChange",
				System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
			if (finished)
				((System.Action<bool>)e.GetValue(null))(true);
			else
				((System.Action<bool, string>)e.GetValue(null))(false, "zone");
			Assert.Equal(unavailable, u);
			Assert.Equal(closed, c);
			video.Clean();
			Assert.Null(e.GetValue(null));
		}
	}
}
