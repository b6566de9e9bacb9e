// Stand-in for the game engine (UnityEngine): audio clips and sources. No sound is made; a source
// counts as playing for its clip's length after Play, for ever when it loops.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>
		/// Seconds; the host makes clips with a length.
		/// </summary>
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public int priority = 128;
		public bool playOnAwake = true;
		[NonSerialized] private bool m_Playing;
		[NonSerialized] private float m_Time;

		public bool isPlaying
		{
			get { return m_Playing && clip != null && (loop || m_Time < clip.length); }
		}

		public void Play()
		{
			m_Playing = true;
			m_Time = 0f;
		}

		public void Stop()
		{
			m_Playing = false;
		}

		public void Pause()
		{
			m_Playing = false;
		}

		internal override void Awaken()
		{
			if (playOnAwake && clip != null)
			{
				Play();
			}
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
		}

		internal void Advance(float deltaTime)
		{
			if (m_Playing)
			{
				m_Time += deltaTime;
			}
		}
	}
}
