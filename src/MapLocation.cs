/*
 * Holds a node name by which MapLocator finds this marker.
 */
using UnityEngine;

public class MapLocation : MonoBehaviour
{
	public string m_nodeName;
}
