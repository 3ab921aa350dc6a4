using UnityEngine;
using System;

/// <summary>
/// One look of an Appearance: shown while every requirement is true.
/// </summary>
[Serializable]
public class AppearanceState {
	public StateBool[] requirements = new StateBool[0];
	public SpriteUV spriteUV;
	public bool visible = true;
}
