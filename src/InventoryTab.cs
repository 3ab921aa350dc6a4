/*
 * Slides an inventory tab between an extended and a retracted local position, and draws a fading
 * tooltip label for an item. The tab should be up while any forced request is outstanding, counted
 * in s_upCount, or while the player has raised it by hover or click. AnimateTab eases toward
 * whichever position that state calls for. Each slide takes a fresh coroutine ID, and an older
 * slide stops after its next frame once its ID is no longer current. ResetTab, run on Awake,
 * profile reset and level load, snaps the tab down and clears both sources of up.
 */
using UnityEngine;
using System.Collections;

public class InventoryTab : MonoBehaviour, IProfileDependent
{
	public float m_retractDistance = 100.0f;
	public float m_transitionTime = 0.5f;
	
	public float m_tooltipFadeInTime;
	public float m_tooltipFadeOutTime;
	
	public GUISkin m_guiskin;
	public Rect m_tooltipTextRect, m_flavorTextRect;
	public Rect m_mouseOverRect; // Area of the screen that keeps the tab open.
	public Color m_tooltipColor, m_flavorTextColor;
	
	private static int s_upCount = 0;
	private static bool s_playerUp = false;
	
	private bool m_transitioning;

	private Vector3 m_extendedOffset;
	private Vector3 m_retractedOffset;
	
	private int m_currentCoroutineID;
		 
	protected bool m_tooltipActive;
	protected float m_tooltipAlpha;
	protected InventoryDisplayItem m_tooltipItem;
	
	private static InventoryTab s_instance = null;
	
	//These are used for ForceUpInventory() & DoneForceUpInventory() Calls
	public static void ForceUpInventory()
	{
		// The static calls go through s_instance, so an InventoryTab must have run Awake first.
		s_upCount++;
		s_instance.StartCoroutine(s_instance.AnimateTab());
	}
	
	public static void DoneForceUpInventory()
	{
		// Clamped at zero so that extra Done calls cannot make the count negative. The tab slides
		// down only when nothing else keeps it up.
		s_upCount = Mathf.Max(0,s_upCount-1);
		if(!OughtToBeUp)
			s_instance.StartCoroutine(s_instance.AnimateTab());
	}
	protected static void ResetTab()
	{
		if(s_instance != null)
		{
			s_instance.transform.localPosition = s_instance.m_retractedOffset;
			// A new ID stops any slide in progress from moving the tab back.
			s_instance.NewCoroutineID();
			s_instance.m_transitioning = false;
			s_upCount = 0;
			s_playerUp = false;
		}
	}
	public static void SetTooltip(InventoryDisplayItem item)
	{
		s_instance.m_tooltipActive = !(item == null);
		s_instance.m_tooltipItem = item;
	}
	
	private static bool OughtToBeUp {
		get {
			// For example, s_upCount of 2 with s_playerUp false still means up.
			return s_upCount > 0 || s_playerUp;
		}
	}
	
	private int NewCoroutineID()
	{
		return ++m_currentCoroutineID;
	}
	private IEnumerator AnimateTab()
	{
		int myID = NewCoroutineID();
		m_currentCoroutineID = myID;
		m_transitioning = true;
		Vector3 startingOffset = transform.localPosition;
		Vector3 endingOffset = OughtToBeUp? m_extendedOffset: m_retractedOffset;

		float t = 0;
		while (t < m_transitionTime) {
			transform.localPosition = Vector3.Lerp(startingOffset, endingOffset, Mathf.SmoothStep(0.0f, 1.0f, t / m_transitionTime));
			//Rebuild the inventory display.
			InventoryDisplay.PleaseRebuildDisplay();
			yield return 1;
			// Stops this slide once a newer one has taken the current ID, so only the latest slide
			// writes the position.
			if (myID != m_currentCoroutineID) yield break;
			t += Time.deltaTime;
		}
		
		transform.localPosition = endingOffset;
		m_transitioning = false;
	}
	
	/// <summary>
	/// Called when you click the button with the mouse.  This is a private callback
	/// that gets registered by the nifty Button script.
	/// </summary>
	public void OnButtonPressed()
	{
		// Clicks during a slide are ignored. Closing clears both the forced count and the player
		// flag, so a click overrides outstanding forced requests.
		if (m_transitioning) return;
		if (OughtToBeUp) {
			s_upCount = 0;
			s_playerUp = false;
		} else {
			s_playerUp = true;
		}
		StartCoroutine(AnimateTab());
		
	}

	protected void Awake()
	{
		if(s_instance != null) 
		{
			Debug.LogWarning("Multiple instances of InventoryTab singleton.");
		}
		else s_instance = this;
		ProfileManager.RegisterDependent(this);
		m_extendedOffset = transform.localPosition;
		// The extended position is where the tab sits in the scene, and the retracted one is
		// m_retractDistance below it. A tab at y 0 with the default 100 rests at y -100.
		m_retractedOffset = transform.localPosition + Vector3.down * m_retractDistance;
		transform.localPosition = m_retractedOffset;
		m_transitioning = false;
		s_upCount = 0;
		s_playerUp = false;
		ResetTab();
	}

	public void ProfileReset()
	{
		ResetTab();
	}
	
	protected void OnLevelWasLoaded()
	{
		ResetTab();
	}

	protected void Update()
	{
		if (HybridInput.LastHovered == gameObject && !m_transitioning && !OughtToBeUp) 
		{
			s_playerUp = true;
			StartCoroutine(AnimateTab());
		}
		
		// Leaving m_mouseOverRect lowers only a tab the player raised. Forced requests keep it up.
		if (!m_mouseOverRect.Contains(HybridInput.LastInputPosition) && s_upCount == 0 && s_playerUp && !m_transitioning)
		{
			s_playerUp = false;
			StartCoroutine(AnimateTab());
		}
		
		if (m_tooltipActive && OughtToBeUp) {
			m_tooltipActive = false;
			if(m_tooltipFadeInTime <= 0.0f)
				m_tooltipAlpha = 1.0f;
			else
				m_tooltipAlpha = Mathf.Clamp01(m_tooltipAlpha + Time.deltaTime / m_tooltipFadeInTime);
		} else {
			// At a fade-out time of zero or less the tooltip vanishes at once. Otherwise alpha
			// falls by deltaTime over that time, and at zero the item is cleared so that OnGUI
			// draws nothing.
			if(m_tooltipFadeOutTime <= 0.0f)
			{
				m_tooltipAlpha = 0.0f;
				m_tooltipActive = false;
			}
			else
				m_tooltipAlpha = Mathf.Clamp01(m_tooltipAlpha - Time.deltaTime / m_tooltipFadeOutTime);
			if (m_tooltipAlpha == 0.0f) {
				m_tooltipActive = false;
				m_tooltipItem = null;
			}
		} 
	}
	
	#region Drawing
	
	protected void OnGUI()
	{
		
		// No tooltip is drawn while any of these overlays is open.
		if(SystemGUI.IsOpen || Book.Open || Scroll.Open || FullscreenFader.Visible)
		{
			return;
		}
		
		if(m_tooltipItem == null || m_tooltipItem.item == null)
		{
			return;
		}
		
		GUI.matrix = SystemGUI.AdjustedMatrix;
		GUI.skin = m_guiskin;
		// Alpha comes from the fade state that Update maintains.
		m_tooltipColor.a = m_tooltipAlpha;
		GUI.color = m_tooltipColor;
		
		GUI.Label(m_tooltipTextRect, LocalText.Get(m_tooltipItem.item.m_name));
		
	}
	#endregion
}
