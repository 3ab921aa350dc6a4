using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LinkedBool {
	public int msiID;

	public bool val;
}
