using UnityEngine;

/// <summary>
/// Keeps its object across scene loads.
/// </summary>
public class DontDestroyOnLoad : MonoBehaviour {
	protected void Awake() {
		DontDestroyOnLoad(gameObject);
	}
}
