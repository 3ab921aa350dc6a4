using UnityEngine;

/// <summary>
/// This is used for map fog of war
/// </summary>

public class MapSprite : MonoBehaviour
{
	public StateBool m_visibleVar; 
	
	public SpriteUV m_visibleSprite;
	
	/// <summary>
	/// Fog of war is lifted while m_visibleVar is true; checked only on enable.
	/// </summary>
	public bool Visible {
		get {
			return m_visibleVar.Value;
		}
	}
	
	protected void OnEnable()
	{
		if(Visible)
			GetComponent<Sprite>().SetSpriteUV(m_visibleSprite);
		else
			GetComponent<Sprite>().SetSpriteUV(null);
	}
}
