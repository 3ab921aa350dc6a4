/// <summary>
/// Skips the element.  Used to skip cutscenes, for instance.
/// </summary>
public interface ISkippable
{
	/// <summary>
	/// Ends the element immediately, e.g. a cutscene.
	/// </summary>
	void Skip();
}
