/*
 * Shows a help button for the registered puzzle only while that puzzle reports help available, and
 * forwards presses to it. Setting RegisteredPuzzle refreshes the one static instance.
 */
using UnityEngine;

public class PuzzleHelp : Button3D
{
	public Sprite m_sprite;
	public SpriteUV m_spriteUV;
	
	private static PuzzleHelp s_instance;
	private static Puzzle s_currentPuzzle;
	private Vector3 m_originalPosition;
	
	public static Puzzle RegisteredPuzzle
	{
		get
		{
			return s_currentPuzzle;
		}
		set
		{
			s_currentPuzzle = value;
			if(s_instance)
			{
				s_instance.UpdateDisplay();
			}
		}
	}
	
	private void OnButtonPressed()
	{
		if(RegisteredPuzzle != null)
			RegisteredPuzzle.OnHelpRequest();
	}
	private void UpdateDisplay()
	{
		if(gameObject.active)
		{
			if(RegisteredPuzzle == null || !RegisteredPuzzle.HelpAvailable)
			{
				// Hides the button by moving it 500 units right of its Awake position and clearing
				// the sprite. Showing it puts it back and fades the sprite in.
				transform.position = m_originalPosition + Vector3.right*500;
				m_sprite.SetSpriteUV(null);
			}
			else
			{
				transform.position = m_originalPosition;
				m_sprite.FadeToSpriteUV(m_spriteUV,0.5f);
			}
		}
	}
	private void OnLevelWasLoaded()
	{
		UpdateDisplay();
	}
	protected void Awake()
	{
		if(s_instance == null)
		{
			s_instance = this;
		}
		else Debug.LogWarning("Multiple instances of PuzzleHelp");
		m_originalPosition = transform.position;
		UpdateDisplay();
	}
}
