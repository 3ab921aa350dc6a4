/// <summary>
/// Three hint modes, SKIP, CANTSKIP and HINT, returned by IHintUser.GetHintMode.
/// </summary>
public enum HintMode
{
    SKIP,
    CANTSKIP,
    HINT,
}
