public interface IHintUser
{
    /// <summary>
    /// Hint targets report their mode and may change state when asked.
    /// </summary>
    HintMode GetHintMode();
    HintUsageMode OnHintRequest(); // Hintables CAN, if they wish, undergo state changes from this
}
