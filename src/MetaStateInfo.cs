using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MetaStateInfo {
	public int id;
}
