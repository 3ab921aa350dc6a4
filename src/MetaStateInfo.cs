using System;

/// <summary>
/// One mode of a MetaState; its id stays the same when modes are added or reordered.
/// </summary>
[Serializable]
public class MetaStateInfo {
	public int id;
}
