using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class CompletionFanfare {
	public static Coroutine Go() {
		return default(Coroutine);
	}
}
