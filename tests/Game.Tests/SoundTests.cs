/*
 * Checks AudioManager: the looping background track, one-shot sounds played through a pool of
 * SoundHandler objects, and the music and effect mute flags, which are written to UserPrefs.xml
 * and applied again at start.
 */
using System.Collections.Generic;
using System.IO;
using EscapeEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SoundTests : GameTest
	{
		static AudioSource Background()
		{
			return GameObject.Find("BackgroundSound").GetComponent<AudioSource>();
		}

		[Fact]
		public void SoundsPlayFromThePoolAndMuteIsKept()
		{
			AudioManager audio = GameManager.Instance.AudioManager;
			Assert.True(Background().isPlaying);
			Assert.Equal("loop1", Background().clip.name);
			Assert.True(Background().loop);

			// Five plays of a known sound move five handlers into the active list, and the unknown
			// name adds none. Two frames later all five are back in the idle pool.
			for (int i = 0; i < 5; i++)
				audio.PlaySound("Tap the screen");
			audio.PlaySound("no such sound");
			Assert.Equal(5, Get<List<SoundHandler>>(audio, "_activeSoundObjectsPool").Count);
			Assert.Equal(6, GameObject.Find("SoundObjectsPool").GetComponentsInChildren<SoundHandler>().Length);
			Frames(2);
			Assert.Empty(Get<List<SoundHandler>>(audio, "_activeSoundObjectsPool"));
			Assert.Equal(5, Get<List<SoundHandler>>(audio, "_soundObjectsPool").Count);

			audio.PlaySound("Tap the screen");
			// Muting effects empties the active list at once, and later plays add nothing.
			audio.MuteSFX = true;
			Assert.Empty(Get<List<SoundHandler>>(audio, "_activeSoundObjectsPool"));
			audio.PlaySound("Tap the screen");
			Assert.Empty(Get<List<SoundHandler>>(audio, "_activeSoundObjectsPool"));

			// Music stops a frame after muting, and the mutes are saved with it; unmuting starts
			// the music again with no frame needed.
			audio.MuteMusic = true;
			Frames(1);
			Assert.False(Background().isPlaying);
			string saved = File.ReadAllText(Path.Combine(Persistent, "UserSettings", "UserPrefs.xml"));
			Assert.Contains("mutemusic=\"true\"", saved);
			Assert.Contains("mutesfx=\"true\"", saved);
			audio.MuteMusic = false;
			Assert.True(Background().isPlaying);

			audio.MuteMusic = true;
			// A new background set while music is muted stays silent, and it starts playing when
			// music is unmuted.
			audio.SetBackgroundSound("Tap the screen", true);
			Assert.False(Background().isPlaying);
			audio.MuteMusic = false;
			Assert.True(Background().isPlaying);
			Assert.Equal("Tap the screen", Background().clip.name);
		}

		[Fact]
		public void SavedMuteIsAppliedAtStartAndUnmutingStartsTheLoop()
		{
			Directory.CreateDirectory(Path.Combine(Persistent, "UserSettings"));
			// Written before GameManager.Instance is first used, so the start picks up these
			// mutes.
			File.WriteAllText(Path.Combine(Persistent, "UserSettings", "UserPrefs.xml"),
				"<UserPrefs mutemusic=\"true\" mutesfx=\"true\" isadenable=\"true\" wasrate=\"false\" lastratelevel=\"0\" />");
			AudioManager audio = GameManager.Instance.AudioManager;
			Frames(1);
			Assert.True(audio.MuteMusic);
			Assert.True(audio.MuteSFX);
			Assert.False(Background().isPlaying);

			audio.MuteMusic = false;
			Frames(1);
			Assert.True(Background().isPlaying);
			Assert.Equal("loop1", Background().clip.name);
		}
	}
}
