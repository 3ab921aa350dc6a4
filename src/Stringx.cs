using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class Stringx {
	public static string InterpretEscapeStrings(string s) {
		return default(string);
	}
}
