using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpriteSequence : ScriptableObject {
	public SpriteUV[] sprites;
}
