using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// The settings kept outside any profile, in one file of "name\tvalue" lines: AudioManager's
/// volumes and the options (OptionBool, by asset name). The file is read on first use, which
/// gives the saved volumes back to AudioManager (SystemGUI's Start saves the settings, so this
/// happens as the title scene starts).
/// </summary>
public static class GameSettings {
	const string kFileName = "settings.txt";
	const string kBGMVolume = "BGMVolume";
	const string kVoiceVolume = "VoiceVolume";
	const string kSFXVolume = "SFXVolume";
	const string kAmbVolume = "AmbVolume";

	static Dictionary<string, string> s_values;

	static string FilePath {
		get { return Paths.GameAppDataPath + kFileName; }
	}

	public static void SaveSettings() {
		Load();
		s_values[kBGMVolume] = AudioManager.BGMVolume.ToString(CultureInfo.InvariantCulture);
		s_values[kVoiceVolume] = AudioManager.VoiceVolume.ToString(CultureInfo.InvariantCulture);
		s_values[kSFXVolume] = AudioManager.SFXVolume.ToString(CultureInfo.InvariantCulture);
		s_values[kAmbVolume] = AudioManager.AmbVolume.ToString(CultureInfo.InvariantCulture);
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, string> kv in s_values)
			lines.Add(kv.Key + "\t" + kv.Value);
		File.WriteAllLines(FilePath, lines.ToArray());
	}

	public static bool GetOption(string name) {
		Load();
		string value;
		return s_values.TryGetValue(name, out value) && value == bool.TrueString;
	}

	/// <summary>
	/// Kept until the next SaveSettings.
	/// </summary>
	public static void SetOption(string name, bool value) {
		Load();
		s_values[name] = value.ToString();
	}

	static void Load() {
		if (s_values != null) return;
		s_values = new Dictionary<string, string>();
		if (!File.Exists(FilePath)) return;
		foreach (string line in File.ReadAllLines(FilePath)) {
			string[] kv = line.Split('\t');
			if (kv.Length >= 2) s_values[kv[0]] = kv[1];
		}
		if (s_values.ContainsKey(kBGMVolume)) AudioManager.BGMVolume = Volume(kBGMVolume);
		if (s_values.ContainsKey(kVoiceVolume)) AudioManager.VoiceVolume = Volume(kVoiceVolume);
		if (s_values.ContainsKey(kSFXVolume)) AudioManager.SFXVolume = Volume(kSFXVolume);
		if (s_values.ContainsKey(kAmbVolume)) AudioManager.AmbVolume = Volume(kAmbVolume);
	}

	static float Volume(string name) {
		return float.Parse(s_values[name], CultureInfo.InvariantCulture);
	}
}
