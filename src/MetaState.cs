using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MetaState : MonoBehaviour {
	public static readonly int ACTIVITY;

	public static readonly int DWINVENTORY;

	public int State { get; set; }

	public MetaStateInfo[] States { get; set; }
}
