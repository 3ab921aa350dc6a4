using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class ProfileManager {
	public static UserProfile CurrentProfile { get; set; }

	public static UserProfile[] Profiles { get; set; }

	public static string ProfilesPath { get; set; }

	public static UserProfile CreateProfile(string name) {
		return default(UserProfile);
	}

	public static UserProfile GetStartingProfile() {
		return default(UserProfile);
	}

	public static void RegisterDependent(IProfileDependent dependent) {
	}

	public static void SetCurrentProfile(UserProfile profile) {
	}
}
