using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UserProfile {
	public string Name { get; set; }

	public static void RegisterData(IProfileData data) {
	}

	public void Delete() {
	}

	public void Save() {
	}
}
