// Stand-in for the Unity engine's Touch (not the engine): one finger on the screen in a frame, made by the host and fed through Input.HostTouches.
namespace UnityEngine
{
	public struct Touch
	{
		private int m_fingerId;
		private Vector2 m_position;
		private Vector2 m_deltaPosition;
		private TouchPhase m_phase;

		/// <summary>Host: finger fingerId at position (screen pixels, origin bottom left), not moved since the last frame.</summary>
		public Touch(int fingerId, Vector2 position, TouchPhase phase)
			: this(fingerId, position, Vector2.zero, phase)
		{
		}

		/// <summary>Host: finger fingerId at position, moved by deltaPosition since the last frame.</summary>
		public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase)
		{
			m_fingerId = fingerId;
			m_position = position;
			m_deltaPosition = deltaPosition;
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
