/*
 * Checks WWWLoading with two local file downloads. The callback gets the loading object and a key,
 * which is the given key or, when none is passed, the URL. Polling stops after 500 tries of 10 ms,
 * and one last frame lets the loader remove its object.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class WWWLoadingTests : GameTest
	{
		[Fact]
		public void DownloadCallsBackWithItsKeyAndErrorThenGoes()
		{
			string file = Path.Combine(Persistent, "data.txt");
			File.WriteAllText(file, "hello");
			WWWLoadingObject found = null, missing = null;
			string missingKey = null;
			WWWLoading.CreateLoading().DownloadObject("file://" + file, (o, k) => found = o, "data");
			WWWLoading.CreateLoading().DownloadObject("file://" + file + ".none", (o, k) => { missing = o; missingKey = k; });
			for (int i = 0; i < 500 && (found == null || missing == null); i++)
			{
				System.Threading.Thread.Sleep(10);
				Frames(1);
			}
			Frames(1);

			Assert.Equal("data", found.key);
			Assert.Equal(WWWLoadingError.None, found.error);
			Assert.Equal("hello", found.www.text);
			Assert.Equal("file://" + file + ".none", missingKey);
			Assert.Equal(WWWLoadingError.WWWError, missing.error);
			Assert.Null(GameObject.Find("WWWLoading"));
		}
	}
}
