/// <summary>
/// Two integer update modes, Increment and Set, with implicit values 0 and 1.
/// </summary>
public enum SetIntMode
{
	Increment,
	Set
}
