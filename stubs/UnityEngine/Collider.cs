// Stand-in for the Unity engine's Collider (not the engine): a world box that Physics ray casts can hit.
using System.Collections.Generic;

namespace UnityEngine {
	public abstract class Collider : Component {
		static List<Collider> s_all = new List<Collider>();

		protected Collider() {
			s_all.Add(this);
		}

		/// <summary>World box: a unit cube at the transform's position, scaled by its lossyScale.</summary>
		public virtual Bounds bounds {
			get { return Bounds.FromTransform(transform, Vector3.zero, Vector3.one); }
		}

		/// <summary>Colliders Physics may hit: not destroyed, on an active object; in creation order.</summary>
		internal static List<Collider> Live() {
			s_all.RemoveAll(c => c == null);
			List<Collider> live = new List<Collider>();
			foreach (Collider c in s_all) {
				if (c.gameObject != null && c.gameObject.active) live.Add(c);
			}
			return live;
		}

		internal override void OnAfterClone() {
			base.OnAfterClone();
			s_all.Add(this);
		}

		internal static void HostReset() {
			s_all.Clear();
		}
	}
}
