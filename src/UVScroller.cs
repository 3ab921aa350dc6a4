using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UVScroller : MonoBehaviour {
	public Vector2 m_bgScrollRate;

	public Vector2 BgOffset { get; set; }
}
