using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpriteAnimation : MonoBehaviour {
	public float m_secondsPerFrame;

	public float Duration { get; set; }

	public void Play() {
	}

	public void Stop() {
	}
}
