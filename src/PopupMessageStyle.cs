/*
 * Data asset giving a popup's backdrop sprite UV, text rectangle and continue-sprite offset.
 */
using UnityEngine;

public class PopupMessageStyle : ScriptableObject 
{
	public SpriteUV m_backdropSpriteUV;
	public Rect m_textImageRect;
	public Vector3 m_continueSpriteOffset;
}
