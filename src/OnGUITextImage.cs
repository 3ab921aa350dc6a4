/*
 * Extends the label with an image centred above or below the text, always laid out in the adjusted
 * screen space, so the book and transform placements do not apply.
 */
using UnityEngine;

public class OnGUITextImage : OnGUIText
{
	public OnGUITextImagePlacement m_placement;

	public Texture Image { get; set; }

	protected override void OnGUI()
	{
		if (!Visible)
		{
			return;
		}

		GUI.matrix = SystemGUI.AdjustedMatrix;
		GUILayout.BeginArea(m_rect);

		{
			if (!m_alignToTop)
			{
				GUILayout.FlexibleSpace();
			}

			// Flexible spaces on each side centre the image horizontally, and a null Image is
			// skipped.
			if (m_placement == OnGUITextImagePlacement.ABOVE && Image != null)
			{
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.Label(Image);
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
			}

			GUILayout.Label(Text, m_skin == null ? m_style : m_skin.GetStyle(m_styleInSkin));

			if (m_placement == OnGUITextImagePlacement.BELOW && Image != null)
			{
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.Label(Image);
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
			}

			GUILayout.FlexibleSpace();
		}

		GUILayout.EndArea();
	}
}
