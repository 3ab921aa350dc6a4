using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpriteUV : ScriptableObject {
	public Texture2D atlas;

	public Vector2 size;

	public bool solid;

	public bool transposed;

	public Rect uvs;
}
