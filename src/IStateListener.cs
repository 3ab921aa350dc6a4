/// <summary>
/// Single callback; VarBGM implements it and subscribes through StateManager to StateBool changes.
/// </summary>
public interface IStateListener
{
	void OnStateChange();
}
