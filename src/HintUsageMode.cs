public enum HintUsageMode
{
    /// <summary>
    /// Tells the hint caller how a hint request was handled.
    /// </summary>
    FREE,					// Not special.  Don't set globals, don't consume lifeforce.
    CONSUME,			// We're consuming a hint...this is us USING it.
    FALLTHROUGH,	// We're going to get outscored by an object with a higher score,
    				// or the hint is only visible/active when other things (like radar) are on.
}
