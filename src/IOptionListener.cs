/// <summary>
/// Single parameterless callback for objects that react to option changes.
/// </summary>
public interface IOptionListener
{
	void OnOptionChange();
}
