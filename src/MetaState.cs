using UnityEngine;

/// <summary>
/// The current mode of a scene (an index into States). At start, and whenever State changes, it
/// sends OnMetaStateChange(this) to every object under its root (the puzzles and slots of the
/// scene, and PeriodicAudio beside it).
/// </summary>
public class MetaState : MonoBehaviour {
	/// <summary>The mode in which the scene's puzzle is being played.</summary>
	public const int ACTIVITY = 1;
	/// <summary>The mode in which the inventory is open over the puzzle.</summary>
	public const int DWINVENTORY = 2;

	public MetaStateInfo[] m_states = new MetaStateInfo[0];
	public int m_state;

	public MetaStateInfo[] States {
		get { return m_states; }
	}

	public int State {
		get { return m_state; }
		set {
			if (m_state == value) {
				return;
			}
			m_state = value;
			Broadcast();
		}
	}

	protected void Start() {
		Broadcast();
	}

	protected void Broadcast() {
		transform.root.gameObject.BroadcastMessage("OnMetaStateChange", this, SendMessageOptions.DontRequireReceiver);
	}
}
