using UnityEngine;

/// <summary>
/// One sprite region of a texture atlas.
/// </summary>
public class SpriteUV : ScriptableObject {
	public Texture2D atlas;
	/// <summary>The region inside the atlas, in normalised texture coordinates.</summary>
	public Rect uvs;
	/// <summary>The region's size in pixels (world units).</summary>
	public Vector2 size;
	/// <summary>The region has no transparent pixels.</summary>
	public bool solid;
	/// <summary>The region is stored turned by 90 degrees in the atlas.</summary>
	public bool transposed;
}
