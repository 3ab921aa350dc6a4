using System;

/// <summary>
/// A flag kept for one MetaState mode, found by the mode's id (PeriodicAudio: sound allowed in it).
/// </summary>
[Serializable]
public class LinkedBool {
	public int msiID;
	public bool val;
}
