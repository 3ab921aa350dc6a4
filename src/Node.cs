using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Node : MonoBehaviour {
	public bool m_titleInitOnly;

	public static Node CurrentNode { get; set; }

	public string NodeName { get; set; }

	public static void LoadNode(string nodeName) {
	}
}
