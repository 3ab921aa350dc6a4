// Stand-in for the Unity engine's Coroutine (not the engine): a running routine; yielding it waits until it ends.
using System.Collections;

namespace UnityEngine {
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal object m_waitingOn;
		internal float m_resumeTime;
		internal bool m_done;
		internal int m_lastFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			m_owner = owner;
			m_routine = routine;
		}
	}
}
