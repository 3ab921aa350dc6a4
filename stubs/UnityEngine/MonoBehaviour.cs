// Stand-in for the Unity engine's MonoBehaviour (not the engine): script components and their coroutines.
using System.Collections;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal bool m_started;

		/// <summary>Runs the routine to its first yield at once; the Engine resumes it frame by frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			return Engine.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines() {
			Engine.StopCoroutines(this);
		}

		internal override void Deactivate() {
			base.Deactivate();
			Engine.StopCoroutines(this);
		}

		internal override void ResetForClone() {
			base.ResetForClone();
			m_started = false;
		}
	}
}
