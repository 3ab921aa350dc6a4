/*
 * Slides a tab up and down and animates each collected bonus item flying into its slot on the tab.
 * Two static values decide whether the tab should be extended: a force-up count raised by each
 * collection, and a flag set when the player hovers over or clicks the tab. Each change restarts
 * AnimateTab, which cancels any earlier run through a shared coroutine ID. Collect marks the
 * item's state, saves the profile, then runs the acquisition coroutine. That coroutine hides the
 * slot icon while a temporary sprite flies to it, then releases its force-up after a delay.
 */
using UnityEngine;
using System.Collections;

public class BonusItemTab : MonoBehaviour
{
	// private static
	static int s_upCount = 0;
	static bool s_playerUp = false;
	/// <summary>
	/// Set by the first Awake; every static method goes through it.
	/// </summary>
	static BonusItemTab s_instance = null;

	// public
	public Rect m_mouseOverRect;
	public GameObject m_bonusEffectPrefab = null;
	public AudioClip m_findItemSound = null;
	/// <summary>
	/// Parallel with m_vars: item i is drawn only while m_vars[i] is true, so Update needs m_vars
	/// to be at least as long as m_items.
	/// </summary>
	public GameObject[] m_items = null;
	public StateBool[] m_vars = null;
	public float m_retractDelayAfterItemAnimation;
	public float m_retractDistance = 100;
	public float m_transitionTime = 0.5f; // seconds
	/// <summary>
	/// The flight lasts distance divided by this rate, e.g. 300 units at 600 per second takes 0.5
	/// s.
	/// </summary>
	public float m_attractRate; // units per second

	// private
	bool m_transitioning = false;
	Vector3 m_extendedOffset = Vector3.zero;
	Vector3 m_retractedOffset = Vector3.zero;
	/// <summary>
	/// Bumped by each new AnimateTab; a run that sees a different value stops, so only the newest
	/// run moves the tab.
	/// </summary>
	int m_currentCoroutineID = 0;
	/// <summary>
	/// Slot icons whose pickup sprite is still in flight; Update keeps them hidden until the sprite
	/// arrives.
	/// </summary>
	System.Collections.Generic.List<GameObject> m_animatingList 
		= new System.Collections.Generic.List<GameObject>();


	public static void ForceUp()
	{
		s_upCount++;
		s_instance.StartCoroutine(s_instance.AnimateTab());
	}

	public static void DoneForceUp()
	{
		// Clamped so an unmatched call cannot push the count below zero; the tab retracts only if
		// no other request still holds it up.
		s_upCount = Mathf.Max(0, s_upCount - 1);
		if (!OughtToBeUp)
			s_instance.StartCoroutine(s_instance.AnimateTab());
	}
	
	/// <summary>
	/// Snaps the tab to retracted without animating, drops every up request and unhides all slots.
	/// </summary>
	protected static void ResetTab()
	{
		if (s_instance != null)
		{
			s_instance.transform.localPosition = s_instance.m_retractedOffset;
			s_upCount = 0;
			s_playerUp = false;
			s_instance.m_animatingList.Clear();
		}
	}
	
	public static void Collect(Transform trans, SpriteUV uv, SpriteMaterial mat, StateBool stateVar)
	{
		// The state is set and saved before any animation, so the item counts as found even if the
		// animation is cut short.
		stateVar.Value = true;
		ProfileManager.CurrentProfile.Save();
		s_instance.StartCoroutine(s_instance.AnimateAcquisitionCoroutine(trans, uv, mat, stateVar));
	}

	
	static bool OughtToBeUp
	{
		get
		{
			return s_upCount > 0 || s_playerUp;
		}
	}
	
	int NewCoroutineID()
	{
		return ++m_currentCoroutineID;
	}
	
	IEnumerator AnimateTab()
	{
		int myID = NewCoroutineID();
		m_currentCoroutineID = myID;
		
		m_transitioning = true;
		Vector3 startingOffset = transform.localPosition;
		// The target is picked once at the start; reversing direction needs a new run, which
		// starts from the current position.
		Vector3 endingOffset = OughtToBeUp ? m_extendedOffset : m_retractedOffset;

		for (float u = 0.0f; u < m_transitionTime; u += Time.deltaTime)
		{
			// SmoothStep eases in and out, e.g. with a 0.5 s transition, at 0.25 s u/T is 0.5 and
			// the tab is halfway.
			transform.localPosition = Vector3.Lerp(startingOffset, endingOffset, Mathf.SmoothStep(0.0f, 1.0f, u / m_transitionTime));
			yield return 1;
			// Checked after the yield because a newer AnimateTab may have started during the frame
			// and now owns the tab.
			if (myID != m_currentCoroutineID)
				yield break;
		}
		
		// Snaps to the exact end, since the loop can stop short of full progress.
		transform.localPosition = endingOffset;
		m_transitioning = false;		
	}
								
	
	// called when the pronged thing is clicked
	public void OnButtonPressed()
	{
		// Clicks during a transition are ignored. A click-close also clears pending force-ups; any
		// later DoneForceUp clamps at zero.
		if (!m_transitioning)
		{
			if (OughtToBeUp)
			{
				s_upCount = 0;
				s_playerUp = false;
			}
			else
				s_playerUp = true;
			
			StartCoroutine(AnimateTab());
		}
	}	

	// unity entry points
	void Awake()
	{
		if (s_instance != null)
			Debug.LogWarning("Multiple instances of BonusItemTab singleton.");
		else
			s_instance = this;

		// The tab's placed position is taken as extended; retracted sits m_retractDistance below
		// it, e.g. 100 units down.
		m_extendedOffset = transform.localPosition;
		m_retractedOffset = transform.localPosition + Vector3.down * m_retractDistance;
		transform.localPosition = m_retractedOffset;
		m_transitioning = false;
		s_upCount = 0;
		s_playerUp = false;
		
		ResetTab();
	}
	
	// UserProfile callback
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
		
		// Retracts when the pointer leaves the rect, but only for a player-raised tab with no
		// force-up pending.
		if (!m_mouseOverRect.Contains(HybridInput.LastInputPosition) && s_upCount == 0 && s_playerUp
		    && !m_transitioning)
		{
			s_playerUp = false;
			StartCoroutine(AnimateTab());
		}
		
		for (int i = 0; i < m_items.Length; i++)
			m_items[i].renderer.enabled = GameGUIManager.Visible
				&& m_vars[i].Value
				&& !m_animatingList.Contains(m_items[i]);
	}

	protected IEnumerator AnimateAcquisitionCoroutine(Transform trans, SpriteUV spriteUV, SpriteMaterial material, StateBool stateVar)
	{
		if (trans == null)
		{
			Debug.LogWarning("Can't animate item acquisition without transform.");
			yield break;
		}
		
		// effect
		GameObject.Instantiate(s_instance.m_bonusEffectPrefab, trans.position - Vector3.forward, Quaternion.identity);
		
		// sound
		AudioManager.PlaySFX(s_instance.m_findItemSound);
		
		// image
		int index = 0;
		// Finds the slot by matching state variable; if none matches, index stays 0.
		for (int i = 0; i < m_vars.Length; i++)
			if (m_vars[i] == stateVar)
				index = i;

		GameObject o = new GameObject("Bonus Pickup Actor " + trans.name, 
			new System.Type[] {typeof(Sprite)});
		Sprite s = o.GetComponent<Sprite>();
		s.SpriteMaterial = material;
		s.SetSpriteUV(spriteUV);
		s.transform.position = trans.position;
		s.transform.localScale = trans.localScale;
		s.transform.eulerAngles = trans.eulerAngles;
		m_animatingList.Add(m_items[index]);

		// Holds the tab up for the whole flight; matched by DoneForceUp at the end.
		ForceUp();

		yield return new WaitForSeconds(1.25f);
		if (!o)
			yield break;

		Vector3 start = o.transform.position;
		// Start takes the slot's depth, so the flight keeps a constant z.
		start.z = m_items[index].transform.position.z;

		float distance = (start - m_items[index].transform.position).magnitude;
		float duration = distance / m_attractRate;

		for (float u = 0.0f; u < duration; u += Time.deltaTime)
		{
			if (!o)
				break;
	
			float u0 = u / duration;
			// The end is re-read each frame so the sprite follows the slot while the tab itself
			// moves.
			Vector3 end = m_items[index].transform.position;
			o.transform.position = Vector3.Lerp(start, end, Mathf.SmoothStep(0.0f, 1.0f, u0)); 
			yield return 1;
		}

		// we may have killed ourselves
		m_animatingList.Remove(m_items[index]);
		if (o)
			Destroy(o);
		
		// force the frame to be up for a little while more
		yield return new WaitForSeconds(m_retractDelayAfterItemAnimation);
		DoneForceUp();
	}

}
