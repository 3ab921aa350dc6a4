/*
 * On input release, closes the current zoomup unless none is open or it is still animating.
 */
using UnityEngine;

[AddComponentMenu("Zoomups/ZoomupBlocker")]
public class ZoomupBlocker : MonoBehaviour
{
	protected void OnInputUp(Vector2 inputPosition)
	{
		if(Zoomup.Current != null && !Zoomup.Current.Transitioning)
		{
			Zoomup.Current.Close();
		}
	}
}
