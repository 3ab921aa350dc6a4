/*
 * Shows a box asking for a rating, with Not Now and Rate buttons, through a static instance that
 * the latest Awake sets and OnDestroy clears.
 */
using UnityEngine;

[AddComponentMenu("GUI/RatingTeaser")]

public class RatingTeaser : MonoBehaviour
{
	protected const string kTeaserText = "Help us create our next game, Theatre of the Absurd, by giving us a 5-star rating!";
	protected const string kNotNowText = "Not Now";
	protected const string kRateText = "Rate";
	
	public const string kAdapterClass = "com.torreno.primate.BFGLibAdapter";
    public const string kAdapterMethod = "setCallbackNames";
	
	protected static RatingTeaser m_instance;
	
	public GUISkin m_skin;

	public Rect m_boxRect;
	protected bool m_showing = false;
	
	/// <summary>
	/// Returns false when no instance exists, so the caller can go on without the teaser; otherwise
	/// it starts drawing the box and enables the renderer.
	/// </summary>
	public static bool ShowTeaser()
	{
		if (m_instance)
		{
			m_instance.m_showing = true;
			m_instance.renderer.enabled = true;
			BFGLib.FlurryEvent("Rating teaser");
			return true;
		}
		else
		{
			return false;
		}
	}
	
	protected void Awake()
	{
		m_instance = this;
	}
	
	protected void OnDestroy()
	{
		m_instance = null;
	}
		
	protected void OnGUI()
	{
		if (!m_showing)
			return;
		
		GUI.skin = m_skin;
		GUI.matrix = SystemGUI.AdjustedMatrix;
	    GUILayout.BeginArea(m_boxRect, GUI.skin.box);
		
		GUI.color = Color.black;
		// The English constants are passed to LocalText.Get as keys.
		GUILayout.Label(LocalText.Get(kTeaserText));
		GUI.color = Color.white;
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal();
	    if (GUILayout.Button(LocalText.Get(kNotNowText)))
		{
			StopShowing();
		}
		
		GUILayout.FlexibleSpace();
		
	    if (GUILayout.Button(LocalText.Get(kRateText)))
		{
			StopShowing();
			BFGLib.RateGameImmediately();
		}
		GUILayout.EndHorizontal();
		
	    GUILayout.EndArea();
	}
	
	/// <summary>
	/// Both buttons end here, which hides the box and returns to the main menu; Rate then also
	/// calls BFGLib.RateGameImmediately.
	/// </summary>
	protected void StopShowing()
	{
		m_showing = false;
		renderer.enabled = false;
		
		SystemGUI.StartMainMenu();
	}
}
