using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum MetaStateModes {
	URN
}
