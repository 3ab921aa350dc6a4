/// <summary>
/// Two choices for writing a boolean: set it true or false.
/// </summary>
public enum SetBoolMode
{
	SetTrue,
	SetFalse
}
