/// <summary>
/// Values are explicit, and LandscapeRight is 3 while LandscapeLeft is 4, not declaration order.
/// </summary>
public enum UIInterfaceOrientation
{
	Portrait			= 1,
	PortraitUpsideDown	= 2,
	LandscapeLeft		= 4,
	LandscapeRight		= 3
}
