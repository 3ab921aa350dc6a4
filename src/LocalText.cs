using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The game's text in the current language. A text's key is its English text; the build's
/// translation table is LocalText.txt in the game's data folder, one "English text\ttranslation"
/// line each (escapes such as \n as Stringx reads them; lines without a tab are ignored). English
/// needs no rows: a key without a translation is its own text.
/// </summary>
public static class LocalText {
	const string kFileName = "LocalText.txt";

	static Dictionary<string, string> s_table;

	/// <summary>
	/// The text for the key in the current language; the key itself when there is no
	/// translation; an empty string for null.
	/// </summary>
	public static string Get(string key) {
		if (key == null) return string.Empty;
		if (s_table == null) LoadText();
		string text;
		return s_table.TryGetValue(key, out text) ? text : key;
	}

	/// <summary>
	/// (Re)reads the table from the data folder.
	/// </summary>
	public static void LoadText() {
		s_table = new Dictionary<string, string>();
		string path = Path.Combine(Application.dataPath, kFileName);
		if (!File.Exists(path)) return;
		foreach (string line in File.ReadAllLines(path)) {
			string[] parts = line.Split('\t');
			if (parts.Length >= 2)
				s_table[Stringx.InterpretEscapeStrings(parts[0])] = Stringx.InterpretEscapeStrings(parts[1]);
		}
	}
}
