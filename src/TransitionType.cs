/// <summary>
/// Two transition kinds, WALK and TRAINDOOR, implicitly numbered 0 and 1.
/// </summary>
public enum TransitionType
{
	WALK,
	TRAINDOOR
}
