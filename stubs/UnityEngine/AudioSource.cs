// Stand-in for the Unity engine's AudioSource (not the engine): plays a clip for its length (judged from Time.time) and records what started.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		protected static List<string> s_hostPlayed = new List<string>();

		protected AudioClip m_clip;
		protected float m_volume = 1f;
		protected bool m_loop;
		protected bool m_playing;
		// Time.time at which the clip's sample 0 would have played.
		protected float m_startTime;
		// Sample offset set while stopped, where the next Play starts.
		protected int m_pendingSamples;

		/// <summary>Host: the names of the clips started by Play, in order, on every source.</summary>
		public static List<string> HostPlayed
		{
			get { return s_hostPlayed; }
		}

		internal static void HostReset()
		{
			s_hostPlayed.Clear();
		}

		/// <summary>Changing the clip stops the source.</summary>
		public AudioClip clip
		{
			get { return m_clip; }
			set
			{
				if (value != m_clip)
					Stop();
				m_clip = value;
			}
		}

		public float volume
		{
			get { return m_volume; }
			set { m_volume = value < 0f ? 0f : (value > 1f ? 1f : value); }
		}

		/// <summary>Until the clip's length has passed since Play; always while looping.</summary>
		public bool isPlaying
		{
			get
			{
				if (!m_playing || m_clip == null)
					return false;
				return m_loop || Elapsed < m_clip.length;
			}
		}

		/// <summary>Play position in samples at 44100 Hz: (Time.time - start) × frequency; 0 once stopped or ended.</summary>
		public int timeSamples
		{
			get
			{
				if (!m_playing)
					return m_pendingSamples;
				if (!isPlaying)
					return 0;
				float seconds = Elapsed;
				if (m_loop && m_clip.length > 0f)
					seconds %= m_clip.length;
				return (int)(seconds * AudioClip.kFrequency);
			}
			set
			{
				int samples = value < 0 ? 0 : value;
				if (m_playing && !isPlaying)
					m_playing = false;
				if (m_playing)
					m_startTime = Time.time - (float)samples / AudioClip.kFrequency;
				else
					m_pendingSamples = samples;
			}
		}

		protected float Elapsed
		{
			get { return Time.time - m_startTime; }
		}

		/// <summary>Starts the clip from its beginning (or the offset set while stopped).</summary>
		public void Play()
		{
			if (m_clip == null)
				return;
			m_playing = true;
			m_startTime = Time.time - (float)m_pendingSamples / AudioClip.kFrequency;
			m_pendingSamples = 0;
			s_hostPlayed.Add(m_clip.name);
		}

		public void Stop()
		{
			m_playing = false;
			m_pendingSamples = 0;
		}

		internal override void OnAfterClone()
		{
			base.OnAfterClone();
			// A copy starts out silent.
			m_playing = false;
		}
	}
}
