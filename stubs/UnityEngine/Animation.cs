// Stand-in for the Unity engine's Animation (not the engine): holds named clip states; a played clip plays for its length, judged from Time.time.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		protected AnimationClip m_clip;
		protected List<AnimationState> m_states = new List<AnimationState>();

		/// <summary>The default clip that Play() plays; setting it adds a state named after it.</summary>
		public AnimationClip clip
		{
			get { return m_clip; }
			set
			{
				m_clip = value;
				if (value != null && this[value.name] == null)
					m_states.Add(new AnimationState(value, value.name));
			}
		}

		/// <summary>Whether any state is playing.</summary>
		public bool isPlaying
		{
			get
			{
				foreach (AnimationState state in m_states)
				{
					if (state.IsPlaying)
						return true;
				}
				return false;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState state in m_states)
				{
					if (state.name == name)
						return state;
				}
				return null;
			}
		}

		/// <summary>Adds clip as a state called newName (replacing a state of that name).</summary>
		public void AddClip(AnimationClip clip, string newName)
		{
			m_states.RemoveAll(delegate(AnimationState s) { return s.name == newName; });
			m_states.Add(new AnimationState(clip, newName));
		}

		/// <summary>Plays the default clip; false if there is none.</summary>
		public bool Play()
		{
			if (m_clip == null)
				return false;
			return Play(m_clip.name);
		}

		/// <summary>Plays the named state and stops the others; false if there is no such state.</summary>
		public bool Play(string animation)
		{
			AnimationState played = this[animation];
			if (played == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState state in m_states)
			{
				if (state != played)
					state.Stop();
			}
			played.Play();
			return true;
		}

		/// <summary>Stops and rewinds every state.</summary>
		public void Stop()
		{
			foreach (AnimationState state in m_states)
				state.Stop();
		}

		/// <summary>Rewinds every state to its start; playing states go on playing.</summary>
		public void Rewind()
		{
			foreach (AnimationState state in m_states)
				state.time = 0f;
		}

		/// <summary>Shows the pose of the current times (AnimationState.HostSampledNormalizedTime).</summary>
		public void Sample()
		{
			foreach (AnimationState state in m_states)
				state.Sample();
		}

		public IEnumerator GetEnumerator()
		{
			return m_states.ToArray().GetEnumerator();
		}

		internal override void OnAfterClone()
		{
			base.OnAfterClone();
			// The copy gets its own states, so playing it leaves the original alone.
			List<AnimationState> states = new List<AnimationState>();
			foreach (AnimationState state in m_states)
				states.Add(state.Copy());
			m_states = states;
		}
	}
}
