using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// One save profile: a folder named after the player under ProfileManager.ProfilesPath, holding
/// one file per registered IProfileData (named by its FileName). Each file's first line is the
/// MD5 of the lines after it; a file whose check fails loads as empty.
/// </summary>
public class UserProfile {
	/// <summary>
	/// The data saved into every profile, in registration order.
	/// </summary>
	static List<IProfileData> s_data;

	protected string m_name;

	public UserProfile(string name) {
		m_name = name;
	}

	public string Name {
		get { return m_name; }
	}

	public string FolderPath {
		get { return ProfileManager.ProfilesPath + m_name + Path.DirectorySeparatorChar; }
	}

	/// <summary>
	/// Every scene's instance registers again: a later registration under the same FileName
	/// replaces the earlier one.
	/// </summary>
	public static void RegisterData(IProfileData data) {
		if (s_data == null) s_data = new List<IProfileData>();
		int i = s_data.FindIndex(d => d.FileName == data.FileName);
		if (i < 0) s_data.Add(data);
		else s_data[i] = data;
	}

	public static IProfileData[] RegisteredData {
		get { return (s_data == null) ? new IProfileData[0] : s_data.ToArray(); }
	}

	/// <summary>
	/// Writes every registered object's lines, as they are, under its FileName.
	/// </summary>
	public void Save() {
		Directory.CreateDirectory(FolderPath);
		foreach (IProfileData data in RegisteredData) {
			List<string> lines = new List<string>(data.SaveToStrings());
			lines.Insert(0, MD5Hasher.GetMd5Hash(lines.ToArray()));
			File.WriteAllLines(FolderPath + data.FileName, lines.ToArray());
		}
	}

	/// <summary>
	/// The saved lines of one file; empty when there is none or it fails its check.
	/// </summary>
	public string[] Load(string fileName) {
		string path = FolderPath + fileName;
		if (!File.Exists(path)) return new string[0];
		string[] lines = File.ReadAllLines(path);
		if (lines.Length == 0 || !MD5Hasher.VerifyMd5Hash(lines, 1, lines.Length - 1, lines[0])) {
			Debug.LogWarning("Profile file " + path + " failed its check and loads as empty.");
			return new string[0];
		}
		string[] data = new string[lines.Length - 1];
		System.Array.Copy(lines, 1, data, 0, data.Length);
		return data;
	}

	/// <summary>
	/// Removes the profile's folder and takes it off ProfileManager.Profiles.
	/// </summary>
	public void Delete() {
		if (Directory.Exists(FolderPath)) Directory.Delete(FolderPath, true);
		ProfileManager.Forget(this);
	}
}
