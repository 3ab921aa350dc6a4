/// <summary>
/// Three outcomes of using an item: wrong state, wrong item, accepted.
/// </summary>
public enum ItemUsage
{
	WrongState,
	WrongItem,
	Accepted
}
