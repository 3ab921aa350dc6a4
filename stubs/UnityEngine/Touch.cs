// Stand-in for the Unity engine's Touch (not the engine): one finger on the screen in a frame, made by the host and fed through Input.HostTouches.
namespace UnityEngine
{
	public struct Touch
	{
		private Vector2 m_position;
		private TouchPhase m_phase;

		/// <summary>Host: finger fingerId at position (screen pixels, origin bottom left); only position and phase are kept.</summary>
		public Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			m_position = position;
			m_phase = phase;
		}

		public Vector2 position
		{
			get { return m_position; }
		}

		public TouchPhase phase
		{
			get { return m_phase; }
		}
	}
}
