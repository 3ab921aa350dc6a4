/*
 * Runs the cooking puzzle. Ingredients report clicks to OnUse, which either fires a matching
 * reaction or picks up or drops the held ingredient. A reaction fires once its requirements hold
 * and its effect flag is still false, and only when the clicked and held ingredients match its
 * pair; with m_orViceVersa set, the pair may also come in reverse. Setting the effect flag marks a
 * reaction done, and once every flag is true the puzzle completes. While an ingredient is held,
 * Update keeps it under the cursor and handles the end of a drag.
 */
using UnityEngine;
using System;

public class CookingPuzzle : DWPuzzle
{
	public CookingReaction[] m_reactions;
	public CookingIngredient[] m_ingredients;
	
	protected CookingIngredient m_held;
	
	public CookingIngredient Held
	{
		get { return m_held; }
		set { m_held = value; }
	}
	
	public void OnUse(CookingIngredient ci)
	{
		Boolean reactionMade = false;
		
		foreach (var reaction in m_reactions)
		{
			// Reactions already done are skipped, so each one fires at most once, and the break
			// makes the first match in array order win.
			if (reaction.RequirementsMet() && !reaction.m_effect.Value)
			{
				// m_held may be null here, so a reaction whose held ingredient is unset matches a
				// plain click on its activated ingredient.
				if ((reaction.m_activatedIngredient == ci && reaction.m_heldIngredient == m_held) ||
					(reaction.m_orViceVersa && reaction.m_activatedIngredient == m_held && reaction.m_heldIngredient == ci))
				{
					reactionMade = true;
					reaction.m_effect.Value = true;
					
					if (reaction.m_actionLaunch)
					{
						reaction.m_actionLaunch.MakeCritical();
						reaction.m_actionLaunch.StartActionQueue();
					}
					
					if (reaction.m_sfx)
					{
						AudioManager.PlaySFX(reaction.m_sfx);
					}
					
					if (m_held)
					{
						m_held.Drop();
						m_held = null;
					}
					
					break;
				}
			}
		}
		
		// With no reaction: if something was held, the pair was wrong, so a hint plays for both
		// and the held one drops; if nothing was held, the clicked ingredient becomes held.
		if (!reactionMade)
		{
			if (m_held)
			{
				GiveHint(m_held, ci);
				m_held.Drop();
				m_held = null;
			}
			else
			{
				m_held = ci;
				HybridInput.SoakNextInputUp = true;
				// The held ingredient stays on the ignore layer while it follows the cursor; the
				// OnStateChange inside Drop sets the layer back.
				Layer.SetLayerRecursive(m_held.gameObject, Layer.GetIgnore(m_held.gameObject));
			}
		}
		else if (Array.TrueForAll(m_reactions, delegate(CookingReaction cr) { return cr.m_effect.Value; }))
		{
			StartCoroutine(OnCompleted());
		}
	}

	public override bool HelpAvailable
	{
		get { return true; }
	}
	
	public override void OnHelpRequest()
	{
		if (!Subtitles.IsPlaying())
		{
			// An empty priority list makes GiveHint go straight to the hint of the first pending
			// reaction whose requirements hold.
			GiveHint(new CookingIngredient[0]);
		}
	}
	
	public override void Skip()
	{
		// Marks every reaction done without playing its action queue or sound.
		foreach (CookingReaction cr in m_reactions)
		{
			cr.m_effect.Value = true;
		}
		StartCoroutine(OnCompleted());
	}
	
	protected void Start()
	{
		foreach (CookingIngredient ci in m_ingredients)
		{
			ci.ParentPuzzle = this;
		}
		
		// The puzzle becomes active only if some reaction is still pending; otherwise Active is
		// left untouched.
		if (Array.Exists(m_reactions, delegate(CookingReaction cr) { return !cr.m_effect.Value; }))
		{
			Active = true;
		}
	}
	
	protected override void Update()
	{
		base.Update();

		// Dragging has ended while something is still held. A release is sent at the cursor
		// shifted by (-90, 60), the same shift used to draw the held ingredient, but without its
		// m_dragOffset.
		if (!HybridInput.Dragging && m_held != null)
		{
			Vector2 correctionToUse = new Vector2(-90f, 60f);
			Vector3 mousePos = Camera.main.WorldToScreenPoint(HybridInput.LastInputPosition + correctionToUse);
			HybridInput.ProcessInput(HybridInput.kUp, new Vector2(mousePos.x, mousePos.y));
			
			// That release may already have run OnUse and cleared m_held.
			if (m_held != null)
			{
				GiveHint(m_held);
				m_held.Drop();
				m_held = null;
			}
		}
		else if (m_held != null)
		{
			Vector2 offset = m_held.m_dragOffset;
			offset.x -= 90f;
			offset.y += 60f;
			
			// For example, with LastInputPosition (500, 400) and m_dragOffset (10, 0), the
			// ingredient sits at (420, 460, -300).
			m_held.transform.position = new Vector3(HybridInput.LastInputPosition.x + offset.x, HybridInput.LastInputPosition.y + offset.y, -300f);
		}
	}
	
	protected void GiveHint(params CookingIngredient[] priority)
	{
		// Each priority ingredient is tried in order, and the first pending reaction with its
		// requirements met that uses that ingredient in either role gives the hint. Failing that,
		// the first such reaction of any kind gives it; if none qualifies, nothing plays.
		for (Int32 i = 0; i < priority.Length; ++i)
		{
			for (Int32 j = 0; j < m_reactions.Length; ++j)
			{
				if (m_reactions[j].RequirementsMet() && !m_reactions[j].m_effect.Value)
				{
					if (m_reactions[j].m_activatedIngredient == priority[i] || m_reactions[j].m_heldIngredient == priority[i])
					{
						Subtitles.PlaySubtitle(m_reactions[j].m_hint);
						return;
					}
				}
			}
		}
		
		for (Int32 i = 0; i < m_reactions.Length; ++i)
		{
			if (m_reactions[i].RequirementsMet() && !m_reactions[i].m_effect.Value)
			{
				Subtitles.PlaySubtitle(m_reactions[i].m_hint);
				return;
			}
		}
	}
	
	[ContextMenu("AutoName All")]
	protected void AutoName()
	{
		for (Int32 i = 0; i < m_reactions.Length; ++i)
		{
			m_reactions[i].AutoName();
		}
	}
}

[Serializable]
public class CookingReaction
{
	public String name;
	
	public CookingIngredient m_activatedIngredient;
	public CookingIngredient m_heldIngredient;
	public Boolean m_orViceVersa;
	public StateBool[] m_requirements;
	
	public StateBool m_effect;
	
	public AudioClip m_sfx;
	public ActionQueue m_actionLaunch;
	public SubtitledAudio m_hint;
	
	public void AutoName()
	{
		if (m_effect != null)
		{
			// Keeps the text after the last space, or the whole name if it has none.
			name = m_effect.name.Substring(m_effect.name.LastIndexOf(" ") + 1);
		}
		else
		{
			name = String.Empty;
		}
	}
	
	public Boolean RequirementsMet()
	{
		// An empty requirements array counts as met.
		return Array.TrueForAll(m_requirements, delegate(StateBool sb) { return sb.Value; });
	}
}
