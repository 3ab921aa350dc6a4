using UnityEngine;

/// <summary>
/// Scrolls the texture offset of its object's material by m_bgScrollRate (texture units per
/// second).
/// </summary>
public class UVScroller : MonoBehaviour {
	public Vector2 m_bgScrollRate;

	/// <summary>The material's texture offset.</summary>
	public Vector2 BgOffset {
		get { return renderer.material.mainTextureOffset; }
		set { renderer.material.mainTextureOffset = value; }
	}

	protected void Update() {
		BgOffset += m_bgScrollRate * Time.deltaTime;
	}
}
