public interface IProfileDependent
{
    /// <summary>
    /// Implementers drop profile-derived state on reset.
    /// </summary>
    void ProfileReset(); // Called when a profile needs to be reset
}
