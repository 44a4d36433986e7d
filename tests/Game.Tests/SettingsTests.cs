/*
 * Checks the two settings stores. ApplicationSettings and UserSettings each hand out one cached
 * object per settings type, filled from defaults, and Set writes it to XML under Persistent.
 * Forget clears a store's cache so the next Get reads the files again, which is how the tests show
 * what was kept on disk. Times are also read under a comma-decimal culture, and the UI settings
 * groups are read from their XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using EscapeEngine;
using SettingsSystem;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SettingsTests : GameTest
	{
		// As a new process would: what was read is forgotten, the files are read again.
		static void Forget(Type settings)
		{
			// Reaches the given store's private static _settings field and clears its _cache
			// dictionary; the files on disk stay as they are.
			Get<IDictionary>(settings.GetField("_settings", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null), "_cache").Clear();
		}

		[Fact]
		public void SettingsComeFromDefaultsAndWhatIsSetIsKept()
		{
			AppSettings app = (AppSettings)ApplicationSettings.Get(typeof(AppSettings));
			// A second Get returns the same object until the cache is cleared.
			Assert.Same(app, ApplicationSettings.Get(typeof(AppSettings)));
			Assert.Equal(6, app.GetCellsInInventoryCount());
			WalkthroughLinks links = (WalkthroughLinks)ApplicationSettings.Get(typeof(WalkthroughLinks));
			Assert.Equal(16, links.Links.Count);
			Assert.Equal("secret_room", links.Links[15]);
			ItemSettings items = (ItemSettings)UserSettings.Get(typeof(ItemSettings));
			Assert.Equal(5, items.ItemsCount);
			Assert.False(items.Contains(3));

			// Only the first link changes. After the reload, the second link still reads level_2
			// and the list keeps all 16 entries.
			links.Links[0] = "changed";
			ApplicationSettings.Set(links);
			items.AddID(3);
			items.AddID(4);
			UserSettings.Set(items);
			UserPrefs prefs = (UserPrefs)UserSettings.Get(typeof(UserPrefs));
			prefs.WasRate = true;
			UserSettings.Set(prefs);
			Assert.True(File.Exists(Path.Combine(Persistent, "ApplicationSettings", "WalkthroughLinks.xml")));

			Forget(typeof(ApplicationSettings));
			Forget(typeof(UserSettings));
			links = (WalkthroughLinks)ApplicationSettings.Get(typeof(WalkthroughLinks));
			Assert.Equal(new[] { "changed", "level_2" }, links.Links.GetRange(0, 2));
			Assert.Equal(16, links.Links.Count);
			items = (ItemSettings)UserSettings.Get(typeof(ItemSettings));
			// Ids 3 and 4 are kept and 5 was never added, while ItemsCount stays 5 after the two
			// AddID calls.
			Assert.True(items.Contains(3) && items.Contains(4) && !items.Contains(5));
			Assert.Equal(5, items.ItemsCount);
			Assert.True(((UserPrefs)UserSettings.Get(typeof(UserPrefs))).WasRate);
			// IsAdEnable was never set, yet it reads true after the reload.
			Assert.True(((UserPrefs)UserSettings.Get(typeof(UserPrefs))).IsAdEnable);
		}

		[Fact]
		public void TimesReadTheSameUnderACommaLocale()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			// de-DE writes decimals with a comma, yet the times must still read 0.5 and 0.3. The
			// finally block restores the previous culture so later tests run under it.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				AppSettings app = (AppSettings)ApplicationSettings.Get(typeof(AppSettings));
				Assert.Equal(0.5f, app.GetAnimationToInventoryTime());
				Assert.Equal(0.3f, app.GetAnimationInInventoryTime());
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void AnEmptyLinkListIsReadBackEmpty()
		{
			ApplicationSettings.Set(new WalkthroughLinks { Links = new List<string>() });
			Forget(typeof(ApplicationSettings));
			// A saved empty list comes back empty rather than refilled from the defaults.
			Assert.Empty(((WalkthroughLinks)ApplicationSettings.Get(typeof(WalkthroughLinks))).Links);
		}

		[Fact]
		public void UISettingsReadEveryGroupFromItsXml()
		{
			// Constructing UISettings reads every group, so no Get call is needed.
			UISettings ui = new UISettings();
			Assert.Equal(200, ui.defaultButton.width);
			Assert.Equal(80, ui.bigButton.height);
			Assert.Equal(24, ui.inventoryButton.label.size);
			Assert.Equal("ad_bar", ui.adBarPanel.bgSpriteName);
			Assert.Equal(36, ui.caption.caption.size);
			Assert.Equal(300, ui.mentor.imgHeight);
			Assert.Equal(Color.white, ui.mentor.backgroundColor);
			Assert.Equal("mentor_background", ui.mentor.backgroundName);
		}
	}
}
