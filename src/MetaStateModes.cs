/// <summary>
/// MetaState indices of scene-specific modes. The urn puzzle is played in its scene's activity
/// mode (MetaState.ACTIVITY).
/// </summary>
public enum MetaStateModes {
	URN = MetaState.ACTIVITY
}
