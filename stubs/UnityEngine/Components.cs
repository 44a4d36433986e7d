// Stand-in for the Unity engine: colliders, renderer, particles, animation (no clips) and audio playing in game time.
using System.Collections;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
	}

	public class Renderer : Component
	{
		public int sortingOrder;
	}

	public class ParticleSystem : Component
	{
	}

	public class Animation : Behaviour, IEnumerable
	{
		public bool playAutomatically = true;

		/// <summary>
		/// Always false, and enumerating gives no states: no clips exist here, where Unity lists
		/// one state per clip.
		/// </summary>
		public bool isPlaying { get { return false; } }

		public IEnumerator GetEnumerator() { return new AnimationState[0].GetEnumerator(); }
	}

	public class AnimationState
	{
		public bool enabled;
	}

	public class AnimationEvent
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		bool playing;
		float started, pausedAt = -1;

		public bool isPlaying
		{
			get { return playing && clip != null && pausedAt < 0 && (loop || Time.time - started < clip.length); }
		}

		public void Play()
		{
			playing = clip != null;
			started = Time.time;
			pausedAt = -1;
		}

		public void Stop()
		{
			playing = false;
			pausedAt = -1;
		}

		public void Pause()
		{
			if (playing && pausedAt < 0) pausedAt = Time.time;
		}

		public void UnPause()
		{
			if (pausedAt < 0) return;
			started += Time.time - pausedAt;
			pausedAt = -1;
		}
	}
}
