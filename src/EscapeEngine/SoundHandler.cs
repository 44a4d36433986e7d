using System;
using UnityEngine;

namespace EscapeEngine
{
    /// <summary>
    /// Plays one sound through its AudioSource; PlayCompleted is raised when a sound that does not
    /// loop ends and when it is stopped, so the AudioManager takes the handler back into its pool.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class SoundHandler : MonoBehaviour
    {
        public event Action<object> PlayCompleted;

        private AudioSource _audioSource;
        private bool _isPlaying;
        private bool _isPaused;

        void Awake()
        {
            _audioSource = GetComponent<AudioSource>();
        }

        void Update()
        {
            if (_isPlaying && !_isPaused && !_audioSource.loop && !_audioSource.isPlaying)
            {
                OnPlayCompleted();
            }
        }

        public void SetParameters(AudioParameters parameters)
        {
            _audioSource.clip = parameters.clip;
            _audioSource.loop = parameters.loop;
            _audioSource.volume = parameters.volume;
        }

        public void Play()
        {
            _isPlaying = true;
            _isPaused = false;
            _audioSource.Play();
        }

        public void Stop()
        {
            _audioSource.Stop();
            if (_isPlaying)
            {
                OnPlayCompleted();
            }
        }

        public void Pause()
        {
            _isPaused = true;
            _audioSource.Pause();
        }

        /// <summary>
        /// Goes on with a paused sound, or starts the set one when none was played yet.
        /// </summary>
        public void Resume()
        {
            if (!_isPlaying)
            {
                Play();
                return;
            }
            _isPaused = false;
            _audioSource.UnPause();
        }

        private void OnPlayCompleted()
        {
            _isPlaying = false;
            _isPaused = false;
            if (PlayCompleted != null)
            {
                PlayCompleted(this);
            }
        }
    }
}
