/*
 * A 3D button that opens the in-game menu under a localized label, and each frame follows the game
 * GUI's visibility and interactivity.
 */
using UnityEngine;

public class MenuButton : Button3D
{
	public string m_menuKey = "Menu";

	public void Start()
	{
		GetComponent<OnGUIText>().Text = LocalText.Get(m_menuKey);
	}

	public void OnButtonPressed()
	{
		SystemGUI.StartInGameMenu();
	}
	
	protected override void Update()
	{
		if (renderer)
		{
			renderer.enabled = GameGUIManager.Visible;
		}
		var text = GetComponent<OnGUIText>();
		if (text)
		{
			text.Visible = GameGUIManager.Visible && !FullscreenFader.Visible && !Book.Open && !Scroll.Open;
		}
		// Switched to IgnoreRaycast whenever the game GUI is not interactive.
		gameObject.layer = GameGUIManager.Interactive ? Layer.Default : Layer.IgnoreRaycast;
	}
}
