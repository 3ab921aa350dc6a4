using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class Paths {
	public static string GameAppDataPath { get; set; }
}
