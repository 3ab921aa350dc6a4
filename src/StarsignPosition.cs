/// <summary>
/// Three positions, CENTER, IN and OUT, implicitly numbered 0, 1 and 2.
/// </summary>
public enum StarsignPosition
{
	CENTER,
	IN,
	OUT
}
