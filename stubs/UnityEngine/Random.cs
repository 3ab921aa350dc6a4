// Stand-in for the Unity engine's Random (not the engine): one shared seeded generator, reseeded by the host for repeatable runs.
using System;

namespace UnityEngine {
	public sealed class Random {
		const int kHostSeed = 12345;
		static System.Random s_random = new System.Random(kHostSeed);

		Random() {
		}

		// The host's side: back to the fixed seed.
		internal static void HostReset() {
			s_random = new System.Random(kHostSeed);
		}

		// 0..1.
		public static float value {
			get { return (float)s_random.NextDouble(); }
		}

		// min..max.
		public static float Range(float min, float max) {
			return min + (max - min) * (float)s_random.NextDouble();
		}

		// min..max-1 (max excluded); min when the range is empty.
		public static int Range(int min, int max) {
			if (max <= min) return min;
			return s_random.Next(min, max);
		}
	}
}
