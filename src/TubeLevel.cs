/// <summary>
/// Three vertical levels ordered TOP, MIDDLE, BOTTOM, implicitly numbered 0 to 2.
/// </summary>
public enum TubeLevel
{
	TOP,
	MIDDLE,
	BOTTOM
}
