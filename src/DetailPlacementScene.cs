using UnityEngine;

/// <summary>
/// One per detail-placement scene: each loose detail belongs on its spot (parallel arrays). The
/// cheat puts every detail on its spot.
/// </summary>
public class DetailPlacementScene : MonoBehaviour {
	public Transform[] m_details;
	public Transform[] m_spots;

	protected static DetailPlacementScene s_instance;

	public static bool InDetailPlacementScene() {
		return s_instance;
	}

	public static void PlaceAllDetails() {
		for(int i = 0; i < s_instance.m_details.Length; i++) {
			s_instance.m_details[i].position = s_instance.m_spots[i].position;
		}
	}

	protected void Awake() {
		s_instance = this;
	}

	protected void OnDisable() {
		if(s_instance == this) s_instance = null;
	}
}
