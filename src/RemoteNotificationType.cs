/// <summary>
/// Values are separate bits (1, 2, 4), so they combine with bitwise OR.
/// </summary>
public enum RemoteNotificationType
{
	None	= 0,
	Badge = 1,
	Sound = 2,
	Alert = 4
}
