// Stand-in for the Unity engine's AudioClip (not the engine): a named sound of a given length in seconds; it holds no samples.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>Sample rate every clip here is taken to have.</summary>
		internal const int kFrequency = 44100;

		protected float m_length;

		/// <summary>Host: a clip called name that lasts length seconds.</summary>
		public AudioClip(string name, float length)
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
