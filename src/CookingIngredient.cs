/*
 * Drives one clickable ingredient of a cooking puzzle. It subscribes to every StateBool that its
 * states depend on, and on each change it picks a sprite and a layer. Clicks go to the parent
 * CookingPuzzle, which decides whether the ingredient is picked up or reacts with the held one.
 * Drop puts it back where Start found it and re-applies its state. ParentPuzzle must be set before
 * any input arrives.
 */
using UnityEngine;
using System;

public class CookingIngredient : MonoBehaviour, IStateListener
{
	public IngredientState[] m_states;
	
	public bool m_canLift;
	public Vector2 m_dragOffset;
	
	protected Vector3 m_restPosition;
	
	public CookingPuzzle ParentPuzzle { get; set; }
	
	public void OnStateChange()
	{
		// Scans from the last state backward and stops at the first whose requirements all hold,
		// so later entries take priority. If none match, the sprite and layer are left as they
		// were.
		for (Int32 i = m_states.Length - 1; i >= 0; --i)
		{
			if (m_states[i].RequirementsMet())
			{
				if (Appearance.CrossfadeTime <= 0f)
				{
					GetComponent<Sprite>().SetSpriteUV(m_states[i].m_appearance);
				}
				else
				{
					GetComponent<Sprite>().FadeToSpriteUV(m_states[i].m_appearance, Appearance.CrossfadeTime);
				}
				
				if (m_states[i].m_disabled)
				{
					Layer.SetLayerRecursive(gameObject, Layer.GetIgnore(gameObject));
				}
				else
				{
					Layer.SetLayerRecursive(gameObject, Layer.GetDefault(gameObject));
				}
				break;
			}
		}
		// With no states the loop above does nothing, so the default layer is set here instead.
		if (m_states.Length == 0)
		{
			Layer.SetLayerRecursive(gameObject, Layer.GetDefault(gameObject));
		}
	}

	public void Drop()
	{
		transform.position = m_restPosition;
		// Re-applying state also restores the layer that CookingPuzzle switched to ignore when the
		// ingredient was picked up.
		OnStateChange();
	}
	
	protected void Start()
	{
		m_restPosition = transform.position;
		foreach (IngredientState state in m_states)
		{
			foreach (StateBool sb in state.m_requirements)
			{
				StateManager.Subscribe(sb, this);
			}
		}
		
		OnStateChange();
	}
	
	protected void OnDisable()
	{
		foreach (IngredientState state in m_states)
		{
			foreach (StateBool sb in state.m_requirements)
			{
				StateManager.Unsubscribe(sb, this);
			}
		}
	}
	
	protected void OnInputDown()
	{
		if (m_canLift)
		{
			ParentPuzzle.OnUse(this);
		}
	}
	
	protected void OnInputUp()
	{
		// Calls OnUse on release for ingredients that can't be lifted, and for any ingredient
		// while another one is held.
		if (!m_canLift || ParentPuzzle.Held != null)
		{
			ParentPuzzle.OnUse(this);
		}
	}
}

[Serializable]
public class IngredientState
{
	public String m_stateName;
	public StateBool[] m_requirements;
	
	public Boolean m_disabled;
	public SpriteUV m_appearance;
	
	public Boolean RequirementsMet()
	{
		// An empty requirements array counts as met.
		return Array.TrueForAll(m_requirements, delegate(StateBool sb) { return sb.Value; });
	}
}
