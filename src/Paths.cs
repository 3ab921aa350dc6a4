using UnityEngine;
using System.IO;

/// <summary>
/// The game's folders on disk.
/// </summary>
public static class Paths {
	/// <summary>
	/// The folder for the game's own files (settings, profiles, state dumps): the app's persistent
	/// data folder. It exists, and the path ends in a separator so file names can be appended.
	/// </summary>
	public static string GameAppDataPath {
		get {
			string path = Application.persistentDataPath + Path.DirectorySeparatorChar;
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
