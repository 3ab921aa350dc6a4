// Stand-in for the Unity engine's Physics (not the engine): ray casts against the colliders' world boxes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Physics {
		/// <summary>Every layer except 2 (Ignore Raycast).</summary>
		public const int DefaultRaycastLayers = ~(1 << 2);

		/// <summary>All hits within distance on colliders whose layer is in layerMask, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Collider.Live()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float d;
				if (!c.bounds.IntersectRay(ray, out d) || d > distance) continue;
				RaycastHit hit = new RaycastHit();
				hit.m_collider = c;
				hit.m_distance = d;
				hits.Add(hit);
			}
			// OrderBy is stable: equal distances keep the colliders' creation order.
			return hits.OrderBy(h => h.m_distance).ToArray();
		}
	}
}
