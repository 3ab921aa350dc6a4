/*
 * Draws a label with the immediate-mode GUI in one of three coordinate spaces: the open book's
 * page, a given UI transform's area, or the adjusted screen. Each space holds a flexible space
 * before and after the label, so the label is centred vertically unless m_alignToTop drops the
 * first one.
 */
using UnityEngine;

public class OnGUIText : MonoBehaviour
{
	public Rect m_rect;
	public GUISkin m_skin;
	public string m_styleInSkin;
	public bool Visible { get; set; }
	public bool m_alignToTop = false;
	public string Text { get; set; }
	public GUIStyle m_style;
	public bool m_isInBook;
	public Transform m_UITransform;
	protected virtual void OnGUI()
	{
		if (!Visible)
			return;
		
		// Book placement wins over m_UITransform when both are set.
		if (m_isInBook)
		{
			GUI.matrix = Book.AdjustedMatrix;
			GUILayout.BeginArea(Book.GroupRect);
			
			GUILayout.BeginArea(Book.AdjustedRect(m_rect));
			if(!m_alignToTop)
				GUILayout.FlexibleSpace();
			// When a skin is set, it supplies the style by name; otherwise m_style is used.
			GUILayout.Label(Text, m_skin == null ? m_style : m_skin.GetStyle(m_styleInSkin));
			GUILayout.FlexibleSpace();
			GUILayout.EndArea();		
			
			GUILayout.EndArea();
		}
		else if(m_UITransform != null)
		{
			GUI.matrix = SystemGUI.LocalAdjustedMatrix(m_UITransform);
			GUILayout.BeginArea(SystemGUI.GroupRect(m_UITransform));
			
			GUILayout.BeginArea(SystemGUI.AdjustedRect(m_UITransform, m_rect));
						
			if(!m_alignToTop)
				GUILayout.FlexibleSpace();
			GUILayout.Label(Text, m_skin == null ? m_style : m_skin.GetStyle(m_styleInSkin));
			GUILayout.FlexibleSpace();
			GUILayout.EndArea();
			
			GUILayout.EndArea();
		}
		else
		{
			GUI.matrix = SystemGUI.AdjustedMatrix;
			GUILayout.BeginArea(m_rect);
			if(!m_alignToTop)
				GUILayout.FlexibleSpace();
			GUILayout.Label(Text, m_skin == null ? m_style : m_skin.GetStyle(m_styleInSkin));
			GUILayout.FlexibleSpace();
			GUILayout.EndArea();
		}
	}
}
