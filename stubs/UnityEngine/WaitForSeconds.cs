// Stand-in for the Unity engine's WaitForSeconds (not the engine): a coroutine waits this much game time.
namespace UnityEngine {
	public sealed class WaitForSeconds : YieldInstruction {
		internal float m_seconds;

		public WaitForSeconds(float seconds) {
			m_seconds = seconds;
		}
	}
}
