/// <summary>
/// Two parameterless callbacks, one for lockout enabling and one for disabling.
/// </summary>
public interface ILockoutWatcher
{
	void OnLockoutEnable();
	void OnLockoutDisable();
}
