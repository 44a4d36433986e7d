/*
 * Tests the YouTube plug-in without a device by checking the Android calls recorded by EngineHost.
 * They feed stop results back by messaging the bridge object by name. One test calls the static
 * API directly. The other drives the example player through clicks and GUI labels. Dispose stops
 * the static player's finalizer before the base teardown runs.
 */
using System;
using System.Linq;
using System.Reflection;
using Boomlagoon.JSON;
using ELVEVIO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class YouTubeTests : GameTest, IDisposable
	{
		/// <summary>
		/// Prefix of every recorded Android call string.
		/// </summary>
		const string Java = "com.freshlybaked.UnityNativeYoutube.UnityInterface.";

		// The plug-in's finalizer destroys the bridge it finds; after the statics reset it would find none.
		void IDisposable.Dispose()
		{
			object youtube = typeof(ELVEVIO_YouTube).GetField("_youtube", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			if (youtube != null)
				GC.SuppressFinalize(youtube);
			Dispose();
		}

		/// <summary>
		/// Stands in for the native side's stop callback; it fails if no object with that name
		/// exists.
		/// </summary>
		static void Stopped(string json)
		{
			GameObject.Find("ELVEVIOYoutubeBridge").GetComponent<ELVEVIO_YouTubeBridge>().SendMessage("VideoStoppedPlaying", json);
		}

		[Fact]
		public void PlayVideoGoesThroughTheBridgeAndTheStopResultComesBack()
		{
			// Before Init, PlayVideo records nothing.
			ELVEVIO_YouTube.PlayVideo("early");
			Assert.Empty(EngineHost.AndroidCalls);

			ELVEVIO_YouTube.Init("key");
			// A second Init adds no call, so only the first key reaches Android.
			ELVEVIO_YouTube.Init("other");
			Assert.Equal(new[] { Java + "Init(null, key)" }, EngineHost.AndroidCalls);
			JSONObject options = new JSONObject();
			options.Add("AutoPlay", true);
			options.Add("AutoClose", false);
			ELVEVIO_YouTube.PlayVideo("abc", options);
			Assert.Equal(Java + "PlayVideo(abc, {\"AutoPlay\":true,\"AutoClose\":false})", EngineHost.AndroidCalls[1]);

			Frames(1);
			// The stop result is sent after a scene load, so the bridge and its event must survive
			// it.
			UnityEngine.SceneManagement.SceneManager.LoadScene("Level1");
			Frames(1);
			JSONObject result = null;
			ELVEVIO_YouTube.VideoPlaybackEvent += r => result = r;
			Stopped("{\"CompletedVideo\":true}");
			Assert.True(result.GetBoolean("CompletedVideo"));
		}

		[Fact]
		public void ExamplePlayerButtonsPlayWithTheChosenOptionsAndShowTheResult()
		{
			Make<Example_Youtube_Player>("Player");
			Frames(1);
			Assert.Equal(new[] { Java + "Init(null, Your Key Here)" }, EngineHost.AndroidCalls);
			EngineHost.Click(new Vector2(10, 30));
			Frames(1);
			// 640 / 3f + 50 is about 263.3.
			EngineHost.Click(new Vector2(10, 640 / 3f + 50));
			Frames(1);
			Assert.Equal(Java + "PlayVideo(ZOkdWBz3oPI, {\"AutoPlay\":false,\"AutoClose\":true})", EngineHost.AndroidCalls[1]);

			Stopped("{\"CompletedVideo\":true,\"ScrubbedVideo\":false,\"Errors\":[\"e1\",\"e2\"]}");
			Frames(1);
			string[] labels = EngineHost.GuiLabels.Select(l => l.Value).ToArray();
			Assert.Contains("The user has completed the video", labels);
			Assert.Contains("The user didn't scrub the video", labels);
			// Each error is followed by ". ", so two errors give "e1. e2. ".
			Assert.Contains("Errors: e1. e2. ", labels);
		}
	}
}
