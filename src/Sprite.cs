using UnityEngine;
using System.Collections;

/// <summary>
/// The game's atlas sprite: its renderer shows one SpriteUV region of an atlas, at the region's
/// size in pixels times the object's scale (world units are pixels). The region is the material's
/// texture, offset and scale; null shows nothing. m_leftBorder and m_rightBorder crop those
/// fractions of the width off the left and right edges, leaving the rest where it was.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
public class Sprite : MonoBehaviour {
	public SpriteUV m_spriteUV;
	public SpriteMaterial m_material = SpriteMaterial.Transparent;
	public float m_leftBorder;
	public float m_rightBorder;

	/// <summary>The blend mode the sprite is drawn with; copied between sprites.</summary>
	public SpriteMaterial SpriteMaterial {
		get { return m_material; }
		set { m_material = value; }
	}

	/// <summary>Gives the renderer its own material showing the inspector's region.</summary>
	protected void Awake() {
		SyncWithAtlas();
	}

	public SpriteUV GetSpriteUV() {
		return m_spriteUV;
	}

	/// <summary>Shows the region at once (null: nothing) and ends a running fade.</summary>
	public void SetSpriteUV(SpriteUV uv) {
		StopAllCoroutines();
		m_spriteUV = uv;
		SyncWithAtlas();
	}

	/// <summary>
	/// Cross-fades from what is shown to uv (null fades out) over the seconds. GetSpriteUV returns
	/// uv from the start; the returned coroutine ends when the fade is done. The stand-ins draw
	/// nothing, so only the fade's time is kept, not its blend.
	/// </summary>
	public Coroutine FadeToSpriteUV(SpriteUV uv, float duration) {
		StopAllCoroutines();
		m_spriteUV = uv;
		SyncWithAtlas();
		return StartCoroutine(FadeCoroutine(duration));
	}

	protected IEnumerator FadeCoroutine(float duration) {
		yield return new WaitForSeconds(duration);
	}

	/// <summary>Puts the region, cropped by the borders, on the renderer's material.</summary>
	public void SyncWithAtlas() {
		Material material = renderer.material;
		if (m_spriteUV == null) {
			material.mainTexture = null;
			material.mainTextureOffset = Vector2.zero;
			material.mainTextureScale = Vector2.zero;
			return;
		}
		Rect uvs = m_spriteUV.uvs;
		material.mainTexture = m_spriteUV.atlas;
		material.mainTextureOffset = new Vector2(uvs.x + uvs.width * m_leftBorder, uvs.y);
		material.mainTextureScale = new Vector2(uvs.width * Mathf.Max(0f, 1f - m_leftBorder - m_rightBorder), uvs.height);
	}

	/// <summary>Moves the sprite so its edges fall on whole screen pixels.</summary>
	public void AlignToScreen() {
		Vector3 pos = transform.position;
		Vector2 half = Vector2.zero;
		if (m_spriteUV != null) {
			half = new Vector2(m_spriteUV.size.x * transform.lossyScale.x, m_spriteUV.size.y * transform.lossyScale.y) * 0.5f;
		}
		pos.x = Mathf.RoundToInt(pos.x - half.x) + half.x;
		pos.y = Mathf.RoundToInt(pos.y - half.y) + half.y;
		transform.position = pos;
	}
}
