/*
 * Data asset pairing a localized text key with an image for one popup.
 */
using UnityEngine;

public class PopupMessage : ScriptableObject 
{
	public string key;
	public Texture2D image;
}
