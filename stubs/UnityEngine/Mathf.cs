// Stand-in for the Unity engine's Mathf (not the engine): float math helpers in degrees/radians, Lerp with clamped t.
using System;

namespace UnityEngine {
	public struct Mathf {
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }

		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }

		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		// Halves round to the even neighbour.
		public static int RoundToInt(float f) { return (int)Math.Round(f); }

		public static float Clamp(float value, float min, float max) {
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}

		public static float Clamp01(float value) {
			return Clamp(value, 0f, 1f);
		}

		public static float Lerp(float from, float to, float t) {
			return from + (to - from) * Clamp01(t);
		}

		// Where value lies between from and to, as 0..1 (clamped); 0 when from equals to.
		public static float InverseLerp(float from, float to, float value) {
			if (from == to) return 0f;
			return Clamp01((value - from) / (to - from));
		}

		// Like Lerp, but eases in and out (Hermite curve 3t^2 - 2t^3 on the clamped t).
		public static float SmoothStep(float from, float to, float t) {
			t = Clamp01(t);
			t = t * t * (3f - 2f * t);
			return from + (to - from) * t;
		}

		// t wrapped into [0, length).
		public static float Repeat(float t, float length) {
			return t - (float)Math.Floor(t / length) * length;
		}

		// t bounced between 0 and length: up, down, up...
		public static float PingPong(float t, float length) {
			t = Repeat(t, length * 2f);
			return length - Math.Abs(t - length);
		}
	}
}
