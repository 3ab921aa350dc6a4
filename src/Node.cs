using UnityEngine;

/// <summary>
/// One per scene: the scene as a place of the game, named after the scene. When it starts it
/// becomes the current node. In a game scene it stores its name as the profile's location (Play
/// resumes there, hints look up by it) and shows the HUD; on the title it hides the HUD and
/// opens the main menu. The node holding the challenge text builds the challenge graph.
/// </summary>
public class Node : MonoBehaviour
{
	/// <summary>
	/// Inspector flag read by NodeComplete: the node's badge takes no initial check.
	/// </summary>
	public bool m_titleInitOnly;

	/// <summary>
	/// The challenge graph's tab-separated text (on the title's node): built once StateManager's
	/// variables are registered, before Play loads a profile into them.
	/// </summary>
	public TextAsset m_challengeText;

	public static Node CurrentNode { get; protected set; }

	public string NodeName { get; protected set; }

	/// <summary>
	/// Loads the scene of the named node.
	/// </summary>
	public static void LoadNode(string nodeName)
	{
		Application.LoadLevel(nodeName);
	}

	protected void Awake()
	{
		NodeName = Application.loadedLevelName;
	}

	protected void Start()
	{
		CurrentNode = this;
		bool title = NodeName == SystemGUI.GetTitleSceneName();

		if (m_challengeText)
			ChallengeGraph.Initialize(m_challengeText);

		GameGUIManager.Visible = !title;
		if (title)
			SystemGUI.StartMainMenu();
		else
			StateManager.CurrentLocationVar().Value = NodeName;
	}
}
