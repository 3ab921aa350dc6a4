/*
 * Makes the area raycastable only while its linked map sprite is visible or no sprite is linked,
 * and reports the area to Book while it is hovered.
 */
using UnityEngine;

public class MapArea : MonoBehaviour
{
	public SpriteUV m_areaIcon;
	public string m_areaName;
	public MapSprite m_linkedSprite;

	void OnEnable()
	{
		if(!m_linkedSprite || m_linkedSprite.Visible)
			Layer.SetLayerRecursive(gameObject, Layer.Default);
		else
			Layer.SetLayerRecursive(gameObject, Layer.IgnoreRaycast);
	}
	void Update()
	{
		if(HybridInput.LastHovered == gameObject)
		{
			Book.MapAreaHovered(m_areaIcon, m_areaName);
		}
	}
}
