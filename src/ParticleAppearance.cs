/// <summary>
/// Three particle settings, ON, OFF and NONLOCKOUT, implicitly numbered 0 to 2.
/// </summary>
public enum ParticleAppearance
{
	ON,
	OFF,
	NONLOCKOUT
}
