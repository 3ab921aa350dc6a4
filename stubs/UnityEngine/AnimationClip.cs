// Stand-in for the Unity engine's AnimationClip (not the engine): a named clip with a length in seconds; it has no curves.
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		protected float m_length;

		/// <summary>Host: a clip called name that plays for length seconds.</summary>
		public AnimationClip(string name, float length)
		{
			this.name = name;
			m_length = length < 0f ? 0f : length;
		}

		public float length
		{
			get { return m_length; }
		}
	}
}
