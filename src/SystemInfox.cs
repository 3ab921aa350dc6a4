using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class SystemInfox {
	public static bool IsD3D { get; set; }
}
