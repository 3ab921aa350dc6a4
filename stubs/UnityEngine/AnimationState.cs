// Stand-in for the Unity engine's AnimationState (not the engine): the play position of one clip of an Animation, judged from Time.time.
namespace UnityEngine
{
	public class AnimationState
	{
		protected string m_name;
		protected AnimationClip m_clip;
		protected bool m_enabled;
		// The time was m_baseTime at Time.time == m_baseAt; while enabled it moves on at m_speed.
		protected float m_baseTime;
		protected float m_baseAt;
		protected float m_speed = 1f;
		protected float m_sampledNormalizedTime = -1f;

		internal AnimationState(AnimationClip clip, string name)
		{
			m_clip = clip;
			m_name = name;
		}

		public string name
		{
			get { return m_name; }
		}

		public float length
		{
			get { return m_clip != null ? m_clip.length : 0f; }
		}

		/// <summary>Seconds into the clip. Not clamped: a state left enabled past its end reads past length.</summary>
		public float time
		{
			get { return m_enabled ? m_baseTime + (Time.time - m_baseAt) * m_speed : m_baseTime; }
			set
			{
				m_baseTime = value;
				m_baseAt = Time.time;
			}
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		/// <summary>Host: normalizedTime at the last Animation.Sample() (the pose shown), -1 before any.</summary>
		public float HostSampledNormalizedTime
		{
			get { return m_sampledNormalizedTime; }
		}

		internal bool IsPlaying
		{
			get
			{
				if (!m_enabled)
					return false;
				float t = time;
				if (m_speed > 0f)
					return t < length;
				if (m_speed < 0f)
					return t > 0f;
				return true;
			}
		}

		/// <summary>Starts playing; from the beginning if it has run off its end.</summary>
		internal void Play()
		{
			if (IsPlaying)
				return;
			float t = time;
			if (m_speed >= 0f && t >= length)
				t = 0f;
			else if (m_speed < 0f && t <= 0f)
				t = length;
			m_enabled = true;
			time = t;
		}

		/// <summary>Stops and rewinds.</summary>
		internal void Stop()
		{
			m_enabled = false;
			time = 0f;
		}

		/// <summary>Records the pose of a switched-on state, even one standing at its end.</summary>
		internal void Sample()
		{
			if (m_enabled)
				m_sampledNormalizedTime = normalizedTime;
		}

		internal AnimationState Copy()
		{
			return (AnimationState)MemberwiseClone();
		}
	}
}
