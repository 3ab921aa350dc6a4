// Supports saving/loading strings in the form of:
// "ValueName"
// "ValueName|Value"

public interface IProfileData
{
    /// <summary>
    /// Strings follow the "ValueName" or "ValueName|Value" forms noted above.
    /// </summary>
    string FileName { // Where to save/load.
        get;
    }
    string[] SaveToStrings();
    void LoadFromStrings(string[] strings);    
}
