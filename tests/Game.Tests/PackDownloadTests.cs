/*
 * Tests DownloadPack's three entry points, using a prepared DownloadPack prefab and the alert
 * prefab. Run invokes one of them by reflection, and its callback writes "source:error" into
 * result. Frames are pumped until the callback fires or five seconds pass. A pack file placed
 * under Persistent counts as downloaded; without it the error alert appears.
 */
using System.IO;
using System.Linq;
using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PackDownloadTests : GameTest
	{
		readonly GamePack pack;
		string result;

		public PackDownloadTests()
		{
			LevelSelectTests.RegisterAlert();
			GameObject prefab = new GameObject("DownloadPack");
			DownloadPackComponent c = prefab.AddComponent<DownloadPackComponent>();
			Set(c, "_uiContainer", new GameObject("UI"));
			Get<GameObject>(c, "_uiContainer").transform.parent = prefab.transform;
			foreach (string label in new[] { "_caption", "_packCaption", "_text" })
				Set(c, label, Make<UILabel>(label, prefab));
			EngineHost.RegisterAsset("Prefabs/DownloadPack", prefab);

			new GameObject("StartGameInitializer").AddComponent<StartGameInitializerObject>();
			// Pack 1 is the one loaded while the current pack is 0, so any switch of
			// ActualPackIndex shows in the asserts.
			pack = PackConfigManager.Instance.GetPackByIndex(1);
			PackConfigManager.Instance.ActualPackIndex = 0;
		}

		void Run(string method)
		{
			DownloadPackComponent.DownloadPackDoneDelegate done = (sender, name, source, error) => result = source + ":" + error;
			// LoadPackFromBonusMenu takes no scene name, so its argument array is one shorter.
			object[] args = method == "LoadPackFromBonusMenu" ? new object[] { pack, done, null } : new object[] { pack, "Level7", done, null };
			typeof(DownloadPack).GetMethod(method).Invoke(null, args);
			for (var clock = System.Diagnostics.Stopwatch.StartNew(); result == null && clock.ElapsedMilliseconds < 5000; System.Threading.Thread.Sleep(1))
				Frames();
			Frames();
		}

		[Theory]
		[InlineData("LoadSceneAtPackFromGame", "Game", "Level7")]
		[InlineData("LoadSceneAtPackFromSelectMenu", "SelectMenu", "Level7")]
		[InlineData("LoadPackFromBonusMenu", "BonusMenu", null)]
		public void ADownloadedPackLoadsItsScene(string method, string source, string scene)
		{
			Directory.CreateDirectory(Path.Combine(Persistent, "Packs"));
			File.WriteAllBytes(Path.Combine(Persistent, "Packs/bonus_pack_1.unity3d"), new byte[] { 1, 2, 3 });
			Run(method);

			Assert.Equal(source + ":", result);
			Assert.Equal(scene, EngineHost.LoadedScene);
			// Only the in-game source switches the current pack to 1; the menu sources leave it at
			// 0.
			Assert.Equal(source == "Game" ? 1 : 0, PackConfigManager.Instance.ActualPackIndex);
		}

		[Fact]
		public void AMissingPackShowsTheDownloadErrorAlert()
		{
			Run("LoadSceneAtPackFromSelectMenu");

			Assert.StartsWith("SelectMenu:", result);
			// A non-empty error follows the source, no scene loads, and the download UI container
			// is gone.
			Assert.True(result.Length > "SelectMenu:".Length);
			Assert.Null(EngineHost.LoadedScene);
			Assert.False(GameObject.Find("UI"));
			AlertUIController alert = (AlertUIController)Resources.FindObjectsOfTypeAll(typeof(AlertUIController)).Single();
			Assert.True(alert.gameObject.activeSelf);
			// The alert sits at panel depth 1. Clicking it takes the game to the bonus menu two
			// frames later and destroys the alert.
			Assert.Equal(1, alert.GetComponent<UIPanel>().depth);

			alert.SendMessage("OnClick", null);
			Frames(2);
			Assert.Equal("BonusMenu", EngineHost.LoadedScene);
			Assert.True(alert == null);
		}
	}
}
