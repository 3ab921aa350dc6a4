/// <summary>
/// Two placements of an image relative to text: above or below.
/// </summary>
public enum OnGUITextImagePlacement
{
	ABOVE,
	BELOW
}
