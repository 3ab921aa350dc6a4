using UnityEngine;

/// <summary>
/// Applies a color to the renderer's material on start.
/// </summary>
public class OnStartColor : MonoBehaviour
{
	public Color m_color;
	
	private void Start()
	{
		// Accessing .material makes a per-renderer material copy, so other objects sharing the
		// material keep their color.
		renderer.material.color = m_color;
	}
}
