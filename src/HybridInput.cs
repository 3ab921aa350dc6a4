using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class HybridInput {
	public static bool Dragging { get; set; }

	public static GameObject LastHovered { get; set; }

	public static Vector2 LastInputPosition { get; set; }

	public static bool SoakNextInputUp { get; set; }

	public static void ProcessInput(int phase, Vector2 screenPosition) {
	}

	public static void RegisterInterloper(IInputInterloper interloper) {
	}
}
