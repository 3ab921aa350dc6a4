/// <summary>
/// Six interaction kinds: four directional moves, plus inspect and pick up.
/// </summary>
public enum InteractionType
{
    MoveUp,
    MoveDown,
    MoveLeft,
    MoveRight,
    Inspect,
    PickUp,
}
