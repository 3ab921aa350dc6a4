using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Sprite : MonoBehaviour {
	public float m_leftBorder;

	public float m_rightBorder;

	public SpriteUV m_spriteUV;

	public SpriteMaterial SpriteMaterial { get; set; }

	public void AlignToScreen() {
	}

	public Coroutine FadeToSpriteUV(SpriteUV uv, float duration) {
		return default(Coroutine);
	}

	public SpriteUV GetSpriteUV() {
		return default(SpriteUV);
	}

	public void SetSpriteUV(SpriteUV uv) {
	}

	public void SyncWithAtlas() {
	}
}
