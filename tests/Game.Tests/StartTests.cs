/*
 * Checks what the start scene does with and without saved files. Save writes an XML file under
 * Persistent, making its folder first, before the StartGameInitializerObject is added, so the
 * start reads it. The tests then run frames and check the game manager, music, banner, language
 * and the build label drawn through the GUI.
 */
using System.IO;
using System.Linq;
using CustomPromotion;
using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests : GameTest
	{
		void Start()
		{
			new GameObject("StartGameInitializer").AddComponent<StartGameInitializerObject>();
			new GameObject("StartMenu").AddComponent<StartMenuController>();
		}

		void Save(string file, string xml)
		{
			string path = Path.Combine(Persistent, file);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, xml);
		}

		static AudioSource Music()
		{
			return GameObject.Find("BackgroundSound").GetComponent<AudioSource>();
		}

		[Fact]
		public void StartSceneStartsGameManagerAndShowsBannerAfterFiveSeconds()
		{
			// Show set to false keeps the build label off the screen.
			Save("ApplicationSettings/BuildDate.xml", "<BuildDate Show=\"false\" Date=\"hidden-2023\" />");
			Start();
			// The ad SDK is configured as soon as the components are added, before any frame runs.
			Assert.Equal(new[] { "1.0", "adcolony_app_id", "adcolony_zone_id" }, new[] { AdColony.AppVersion, AdColony.AppId, AdColony.ZoneIds.Single() });
			Frames();
			Assert.Empty(EngineHost.GuiLabels);
			// After three frames, purchases are available, the loop is playing and no level is
			// chosen (-1).
			Frames(2);
			Assert.True(GameManager.Instance.PurchaseHelper.IsPurchaseAvailable);
			Assert.True(Music().isPlaying);
			Assert.Equal("loop1", Music().clip.name);
			Assert.Equal(-1, PackConfigManager.Instance.ActualLevelIndex);

			// 30 * 5 - 10 is 140 frames, short of five seconds at 30 frames each, so no banner
			// shows yet. Fifteen more frames make 155, and the banner shows.
			Frames(30 * 5 - 10);
			Assert.False(MoPub.BannerShown);
			Frames(15);
			Assert.True(MoPub.BannerShown);
			Assert.Equal("mopub_banner_key", MoPub.BannerAdUnitId);
			Assert.Equal(GameTransitionState.MainMenu, GameManager.Instance.CurrentTransitionState);
			Assert.Equal("English", Localization.language);
			Assert.Empty(EngineHost.GuiLabels);
		}

		[Fact]
		public void SavedSettingsShapeTheStart()
		{
			// With ads off and music muted, neither the banner nor the music may appear, even
			// after six seconds.
			Save("UserSettings/UserPrefs.xml", "<UserPrefs mutemusic=\"true\" mutesfx=\"false\" isadenable=\"false\" />");
			Save("UserSettings/UserData.xml", "<UserData SavedLevelIndex=\"3\" CollectedItems=\"2\" />");
			Save("ApplicationSettings/BuildDate.xml", "<BuildDate Show=\"true\" Date=\"2026-01-02\" />");
			string promo = Path.Combine(Persistent, "promo.xml");
			// Copies the shipped promotion file with its remote base address replaced by local
			// file URLs, and points the promotion settings at that copy. The feature download then
			// works while reachability reports no network.
			File.WriteAllText(promo, File.ReadAllText(Path.Combine(EngineHost.DataPath, "Resources/CustomPromotion/CustomPromotion.xml"))
				.Replace("https://example.com/", "file://" + Path.Combine(EngineHost.DataPath, "Resources/CustomPromotion/")));
			Save("ApplicationSettings/CustomPromotionSettings.xml", "<CustomPromotionSettings xmlurl=\"file://" + promo + "\" />");
			FeatureInfo received = null;
			PromotionManager.OnReceivedMainFeatureInfoEvent += info => received = info;
			EngineHost.Reachability = NetworkReachability.NotReachable;

			new GameObject("StartGameInitializer").AddComponent<StartGameInitializerObject>();
			// Saved progress is read as soon as the initializer is added, before any frame.
			Assert.Equal(3, PackConfigManager.Instance.ActualLevelIndex);
			Assert.Equal(2, GameManager.Instance.CollectedItemsCount);
			Assert.Equal(ReachabilityConstants.ReachabilityStatus.NotReachable, ReachabilityManager.Instance.CurrentReachabilityStatus);
			Frames(30 * 6);
			// Runs frames until the promotion callback arrives, giving up after five seconds of
			// real time since the download finishes on its own clock.
			for (var clock = System.Diagnostics.Stopwatch.StartNew(); received == null && clock.ElapsedMilliseconds < 5000; System.Threading.Thread.Sleep(1))
				Frames();
			Assert.False(MoPub.BannerShown);
			Assert.False(Music().isPlaying);
			// Show set to true puts exactly one GUI label on screen, holding the saved Date.
			Assert.Equal("2026-01-02", EngineHost.GuiLabels.Single().Value);
			Assert.True(File.Exists(Path.Combine(Persistent, "CustomPromotion")));
			Assert.NotNull(received);
		}

		[Theory]
		[InlineData(SystemLanguage.Russian, "Russian")]
		[InlineData(SystemLanguage.Unknown, "English")]
		public void LanguageFollowsTheSystemLanguage(SystemLanguage system, string expected)
		{
			// Copies every resource file into a writable folder, keeping each path relative to the
			// data folder so the Resources layout is unchanged.
			string data = Path.Combine(Persistent, "data");
			foreach (string file in Directory.GetFiles(Path.Combine(EngineHost.DataPath, "Resources"), "*", SearchOption.AllDirectories))
			{
				string copy = Path.Combine(data, Path.GetRelativePath(EngineHost.DataPath, file));
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(file, copy);
			}
			string csv = Path.Combine(data, "Resources/Localization.csv");
			// Adds a Russian column to every line: the header line gets "Russian" and each other
			// line "ru".
			File.WriteAllLines(csv, File.ReadAllLines(csv).Select((line, i) => line + "," + (i == 0 ? "Russian" : "ru")));
			EngineHost.DataPath = data;
			EngineHost.Language = system;

			Start();

			// A system language that has a column is used, and Unknown falls back to English.
			Assert.Equal(expected, Localization.language);
		}
	}
}
