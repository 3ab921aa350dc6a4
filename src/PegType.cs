/// <summary>
/// Two peg kinds, Blue and Red, with implicit values 0 and 1.
/// </summary>
public enum PegType
{
    Blue,
    Red
}
