using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The save profiles on disk (one folder each under ProfilesPath), the one in use, and the
/// objects that drop their profile-derived state when it changes.
/// </summary>
public static class ProfileManager {
	const string kLastProfileFile = "last.txt";

	/// <summary>
	/// Read from disk on first use, then kept up to date by CreateProfile and UserProfile.Delete.
	/// </summary>
	static List<UserProfile> s_profiles;
	static List<IProfileDependent> s_dependents;
	static UserProfile s_currentProfile;

	/// <summary>
	/// The profile in use; null until SetCurrentProfile.
	/// </summary>
	public static UserProfile CurrentProfile {
		get { return s_currentProfile; }
	}

	public static UserProfile[] Profiles {
		get { return ProfileList.ToArray(); }
	}

	/// <summary>
	/// The folder of the profiles (and of last.txt); it exists and ends in a separator.
	/// </summary>
	public static string ProfilesPath {
		get {
			string path = Paths.GameAppDataPath + "Profiles" + Path.DirectorySeparatorChar;
			Directory.CreateDirectory(path);
			return path;
		}
	}

	static List<UserProfile> ProfileList {
		get {
			if (s_profiles == null) {
				s_profiles = new List<UserProfile>();
				foreach (string dir in Directory.GetDirectories(ProfilesPath))
					s_profiles.Add(new UserProfile(Path.GetFileName(dir)));
				s_profiles.Sort(ByName);
			}
			return s_profiles;
		}
	}

	/// <summary>
	/// Makes and saves a fresh profile (an empty folder: its data loads as empty). Null for a name
	/// already taken (in any letter case or by a file such as last.txt) or one that cannot be a folder
	/// name (empty or dots only, or with a character the file system refuses).
	/// </summary>
	public static UserProfile CreateProfile(string name) {
		if (name.Trim('.').Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || Find(name) != null || File.Exists(ProfilesPath + name))
			return null;
		UserProfile profile = new UserProfile(name);
		Directory.CreateDirectory(profile.FolderPath);
		ProfileList.Add(profile);
		s_profiles.Sort(ByName);
		return profile;
	}

	/// <summary>
	/// The profile named in last.txt (written by SystemGUI), or null.
	/// </summary>
	public static UserProfile GetStartingProfile() {
		string path = ProfilesPath + kLastProfileFile;
		return File.Exists(path) ? Find(File.ReadAllText(path)) : null;
	}

	/// <summary>
	/// Its ProfileReset() is called whenever the profile changes; destroyed ones are dropped.
	/// </summary>
	public static void RegisterDependent(IProfileDependent dependent) {
		if (s_dependents == null) s_dependents = new List<IProfileDependent>();
		if (!s_dependents.Contains(dependent)) s_dependents.Add(dependent);
	}

	/// <summary>
	/// Makes the profile current: every registered IProfileData loads its lines from it, then
	/// every dependent resets.
	/// </summary>
	public static void SetCurrentProfile(UserProfile profile) {
		s_currentProfile = profile;
		foreach (IProfileData data in UserProfile.RegisteredData)
			data.LoadFromStrings(profile.Load(data.FileName));
		if (s_dependents == null) return;
		s_dependents.RemoveAll(d => d is Object && !(Object)d);
		foreach (IProfileDependent dependent in s_dependents.ToArray())
			dependent.ProfileReset();
	}

	/// <summary>
	/// Called by UserProfile.Delete: off the list, and no longer current.
	/// </summary>
	public static void Forget(UserProfile profile) {
		ProfileList.Remove(profile);
		if (s_currentProfile == profile) s_currentProfile = null;
	}

	static int ByName(UserProfile a, UserProfile b) {
		return string.Compare(a.Name, b.Name, System.StringComparison.OrdinalIgnoreCase);
	}

	static UserProfile Find(string name) {
		return ProfileList.Find(p => string.Equals(p.Name, name, System.StringComparison.OrdinalIgnoreCase));
	}
}
