/*
 * Holds the clip, loop flag and volume that SoundHandler.SetParameters copies onto its
 * AudioSource.
 */
using UnityEngine;

namespace EscapeEngine
{
    public class AudioParameters
    {
        public AudioClip clip;
        public bool loop;
        public float volume;
    }
}
