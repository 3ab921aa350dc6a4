using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CursorFollower : MonoBehaviour {
	public void SetSpriteUV(SpriteUV uv) {
	}

	public void UpdatePosition() {
	}
}
