/// <summary>
/// Four sprite blend kinds, solid, transparent, additive and multiplicative, numbered 0 to 3.
/// </summary>
public enum SpriteMaterial
{
	Solid,
	Transparent,
	Additive,
	Multiplicative
}
