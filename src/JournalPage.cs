using UnityEngine;

public class JournalPage : MonoBehaviour
{
	public const float m_scaleFactor = 1f;
	
	public string m_textKey; ///the text on the page
	
	protected OnGUIText m_textDisplay;						 ///what renders the text
	
	/// <summary>
	/// Offset the specified In Locator Space
	/// This is used by JournalButton and Scroll
	/// </summary>
	public void Offset(Vector2 offset)
	{
		transform.position = new Vector3(
			transform.position.x + offset.x*m_scaleFactor,
			transform.position.y + offset.y*m_scaleFactor,
			transform.position.z);
		
		m_textDisplay.m_rect.x += offset.x;
		// GUI rects count y downward while world y counts upward, so the y offset is subtracted.
		m_textDisplay.m_rect.y -= offset.y;
	}
	
	protected void Start()
	{
		m_textDisplay = GetComponent<OnGUIText>();
		
		// Escape sequences in the key are turned into characters before the localized lookup.
		m_textDisplay.Text = LocalText.Get(Stringx.InterpretEscapeStrings(m_textKey));
		m_textDisplay.Visible = true;
	}
}
