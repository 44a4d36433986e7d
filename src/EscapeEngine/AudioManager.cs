/*
 * Plays one-shot sound effects and one looping background track, using clips loaded by name from
 * the Resources "Sound" folder. One-shots run on pooled SoundHandler components:
 * GetFreeSoundHandler moves a handler from the free list to the active list, and the handler's
 * PlayCompleted event moves it back through SoundHandlerPlayCompleted. The background track has
 * its own handler that belongs to neither list. The mute properties save each change into
 * UserPrefs through SettingsSystem and then stop or pause what is playing. PlaySound and
 * SetBackgroundSound check the mute flags before they play anything.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EscapeEngine
{
    public class AudioManager
    {
        /// <summary>
        /// Number of pooled handlers created up front; GetFreeSoundHandler adds more on demand, so
        /// this is a starting size and not a cap.
        /// </summary>
        private const int initialSoundObjectsCount = 4;

        /// <summary>
        /// Parent object for every handler; it and each child are kept across scene loads with
        /// DontDestroyOnLoad.
        /// </summary>
        private GameObject _soundObjectsPoolGO;
        /// <summary>
        /// Free handlers, used as a stack: GetFreeSoundHandler takes from the end and
        /// SoundHandlerPlayCompleted appends.
        /// </summary>
        private List<SoundHandler> _soundObjectsPool = new List<SoundHandler>();
        /// <summary>
        /// Handlers that are currently playing; setting MuteSFX to true stops these.
        /// </summary>
        private List<SoundHandler> _activeSoundObjectsPool = new List<SoundHandler>();
        private SoundHandler _backgroundSound;


        /// <summary>
        /// Both mute flags start false here; nothing in this class loads them from UserPrefs.
        /// </summary>
        private bool _muteMusic;
        private bool _muteSFX;

        private Dictionary<string, AudioClip> _audioClips;


        public AudioManager()
        {
            _audioClips = new Dictionary<string, AudioClip>();

            // If two clips share a name, the first one loaded is kept and the later one is logged
            // and skipped.
            AudioClip[] allAudioClip = Resources.LoadAll<AudioClip>("Sound");
            foreach (AudioClip audioClip in allAudioClip)
            {
                if (_audioClips.ContainsKey(audioClip.name))
                {
                    Debug.LogError("duplicate audio clip name: " + audioClip.name);
                    continue;
                }

                _audioClips.Add(audioClip.name, audioClip);
            }

            _soundObjectsPoolGO = new GameObject("SoundObjectsPool");
            GameObject.DontDestroyOnLoad(_soundObjectsPoolGO);

            GameObject backgorundSoundGO = new GameObject("BackgroundSound");
            backgorundSoundGO.transform.parent = _soundObjectsPoolGO.transform;
            // The background handler is not subscribed to PlayCompleted and never enters the
            // pools, so one-shot sounds cannot take it over.
            _backgroundSound = backgorundSoundGO.AddComponent<SoundHandler>();
            GameObject.DontDestroyOnLoad(backgorundSoundGO);

            for (int i = 0; i < initialSoundObjectsCount; i++)
            {
                GameObject soundObj = new GameObject("SoundHandler");
                soundObj.transform.parent = _soundObjectsPoolGO.transform;
                SoundHandler soundHandler = soundObj.AddComponent<SoundHandler>();
                soundHandler.PlayCompleted += SoundHandlerPlayCompleted;
                _soundObjectsPool.Add(soundHandler);
                GameObject.DontDestroyOnLoad(soundObj);
            }
        }

        /// <summary>
        /// Completion callback for pooled handlers: moves the finished handler from the active list
        /// back to the free list so the next PlaySound reuses it.
        /// </summary>
        private void SoundHandlerPlayCompleted(object sender)
        {
            SoundHandler sh = (SoundHandler)sender;
            _activeSoundObjectsPool.Remove(sh);
            _soundObjectsPool.Add(sh);
        }

        public bool MuteSFX
        {
            set
            {
                // Only a real change writes UserPrefs and touches playback; setting the same value
                // again does nothing.
                if (_muteSFX != value)
                {
                    _muteSFX = value;

                    UserPrefs userPrfs = (UserPrefs)SettingsSystem.UserSettings.Get(typeof(UserPrefs));
                    userPrfs.MuteSFX = value;
                    SettingsSystem.UserSettings.Set(userPrfs);

                    if (_muteSFX == true)
                    {
                        // Iterates a copy, so the loop is unaffected if SoundHandlerPlayCompleted
                        // removes entries from the active list while handlers stop.
                        foreach (SoundHandler sh in _activeSoundObjectsPool.ToArray())
                        {
                            sh.Stop();
                        }
                    }
                }
            }

            get
            {
                return _muteSFX;
            }
        }

        public bool MuteMusic
        {
            set
            {
                if (_muteMusic != value)
                {
                    _muteMusic = value;

                    UserPrefs userPrfs = (UserPrefs)SettingsSystem.UserSettings.Get(typeof(UserPrefs));
                    userPrfs.MuteMusic = value;
                    SettingsSystem.UserSettings.Set(userPrfs);

                    // Muting pauses and unmuting resumes the single background handler; one-shot
                    // sounds are handled separately by MuteSFX.
                    if (_muteMusic == true)
                    {
                        _backgroundSound.Pause();
                    }
                    else
                    {
                        _backgroundSound.Resume();
                    }
                }
            }

            get
            {
                return _muteMusic;
            }
        }


        /// <summary>
        /// Plays a clip once at full volume, or does nothing when SFX are muted or the name is
        /// unknown. The handler is taken only after both checks pass, so a call that fails never
        /// moves a handler into the active list.
        /// </summary>
        public void PlaySound(string soundName)
        {
            if (MuteSFX == true)
            {
                return;
            }

            AudioClip audioClip = FindAudioClip(soundName);
            if (audioClip == null)
            {
                return;
            }

            SoundHandler sh = GetFreeSoundHandler();

            AudioParameters ss = new AudioParameters();
            ss.clip = audioClip;
            ss.loop = false;
            ss.volume = 1.0f;
            sh.SetParameters(ss);

            sh.Play();
        }

        /// <summary>
        /// Puts a clip on the background handler as a looping track at full volume and plays it
        /// when play is true.
        /// </summary>
        public void SetBackgroundSound(string soundName, bool play)
        {
            // While muted the clip is still set, and unmuting starts it.
            if (MuteMusic == true)
            {
                _backgroundSound.Stop();
                play = false;
            }

            // An unknown name returns here and leaves the previous background clip in place
            // (already stopped if music is muted).
            AudioClip audioClip = FindAudioClip(soundName);
            if (audioClip == null)
            {
                return;
            }

            AudioParameters ss = new AudioParameters();
            ss.clip = audioClip;
            ss.loop = true;
            ss.volume = 1.0f;
            _backgroundSound.SetParameters(ss);

            if (play == true)
            {
                _backgroundSound.Play();
            }
        }

        /// <summary>
        /// Example: with 4 free handlers and 5 overlapping PlaySound calls, the first four pop
        /// existing handlers and the fifth creates a new one, which joins the free list after
        /// playing. The pool therefore grows to the peak number of sounds playing at once.
        /// </summary>
        private SoundHandler GetFreeSoundHandler()
        {
            SoundHandler sh;
            if (_soundObjectsPool.Count > 0)
            {                
                sh = _soundObjectsPool[_soundObjectsPool.Count - 1];
                _soundObjectsPool.RemoveAt(_soundObjectsPool.Count - 1);                
                _activeSoundObjectsPool.Add(sh);
                return sh;
            }

            // The new handler gets the same parent, completion subscription and DontDestroyOnLoad
            // as those made in the constructor, so it rejoins the free list after playing.
            GameObject soundObj = new GameObject("SoundHandler");
            soundObj.transform.parent = _soundObjectsPoolGO.transform;
            sh = soundObj.AddComponent<SoundHandler>();
            sh.PlayCompleted += SoundHandlerPlayCompleted;
            _activeSoundObjectsPool.Add(sh);
            GameObject.DontDestroyOnLoad(soundObj);
            return sh;
        }

        /// <summary>
        /// Returns null for any name not loaded at construction; both callers treat null as "do
        /// nothing".
        /// </summary>
        private AudioClip FindAudioClip(string soundName)
        {
            if (_audioClips.ContainsKey(soundName) == true)
            {
                return _audioClips[soundName];
            }
            return null;
        }
    }
}
