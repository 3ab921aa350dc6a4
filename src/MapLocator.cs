/*
 * Moves an indicator onto the child MapLocation whose node name matches the current location each
 * time it is enabled. If no child matches, the indicator is deactivated.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapLocator : MonoBehaviour
{
	public Transform m_indicator;
	
	protected Dictionary<string, MapLocation> m_locations;
	
	protected void Awake()
	{
		//Awake instead of Start because Book finds this and OnEnable needs it
		m_locations = new Dictionary<string, MapLocation>();
		foreach(MapLocation location in GetComponentsInChildren<MapLocation>())
		{
			// A later child with the same node name replaces an earlier one.
			m_locations[location.m_nodeName] = location;
		}
	}
	protected void OnEnable()
	{
		MapLocation current;
		m_locations.TryGetValue(StateManager.CurrentLocationVar().Value, out current);
		if(current)
			m_indicator.position = current.transform.position;
		m_indicator.gameObject.active = current;
	}
}
