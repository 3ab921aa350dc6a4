using UnityEngine;

/// <summary>
/// A clickable spot of a scene. Its InteractionType's icon (made once, at the spot) shows while the
/// pointer is over it. A click opens its zoom-up, unless a zoom-up is open or moving; a spot with
/// no zoom-up is an exit: it plays its transition's sound and walks to the named node.
/// </summary>
public class InteractSpot : Button3D
{
	public InteractionType m_interaction;
	public Zoomup m_zoomup;
	public string m_nodeName;
	public TransitionType m_transition;

	protected InteractIcon m_icon;
	protected bool m_hovered;

	protected void Start()
	{
		GameObject icon = InteractTipManager.SpawnIcon(m_interaction);
		icon.transform.position = transform.position;
		m_icon = icon.GetComponent<InteractIcon>();
	}

	protected override void Update()
	{
		bool hovered = HybridInput.LastHovered == gameObject;
		if (hovered != m_hovered)
		{
			m_hovered = hovered;
			if (hovered)
				m_icon.Show();
			else
				m_icon.Hide();
		}
	}

	public void OnButtonPressed()
	{
		if (m_zoomup)
		{
			if (Zoomup.Current == null && !m_zoomup.Transitioning)
				m_zoomup.Open();
		}
		else
		{
			TransitionSounds.Play(m_transition);
			SceneLoader.LoadSceneThroughBlack(m_nodeName);
		}
	}
}
