/*
 * Keeps the first instance as a static holder of icon prefabs; SpawnIcon clones, at the origin,
 * the prefab whose index equals the interaction type's numeric value.
 */
using UnityEngine;

[RequireComponent(typeof(DontDestroyOnLoad))]
public class InteractTipManager : MonoBehaviour
{
	protected static InteractTipManager m_instance;
	
	public GameObject[] m_interactIconPrefabs;
	
	protected void Awake()
	{
		if (m_instance == null)
			m_instance = this;
		else
			Debug.LogWarning("Tried to set up multiple InteractTipManagers", this);
	}

	public static GameObject SpawnIcon(InteractionType type)
	{
		return Instantiate(m_instance.m_interactIconPrefabs[(int)type], Vector3.zero, Quaternion.identity) as GameObject;
	}
}
