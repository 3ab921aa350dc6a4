using UnityEngine;
using System.Collections;

public class AlchemyItem : MonoBehaviour
{
	public int 			m_id;
	public bool			m_isGoal;
	public AudioClip 	m_putDownSFX;
	
	protected bool		m_isHeld;
	
	public void Grab()
	{
		m_isHeld = true;
		HybridInput.SoakNextInputUp = true;
	}
	
	/// <summary>
	/// While held, the item follows the pointer, offset 45 units left and up. When the drag ends it
	/// drops into the nearest free slot.
	/// </summary>
	protected void Update()
	{
		if (m_isHeld)
		{
			if (HybridInput.Dragging)
			{
				transform.position = new Vector3(
					HybridInput.LastInputPosition.x - 45, 
					HybridInput.LastInputPosition.y + 45, 
					transform.position.z);
			}
			else
			{
				m_isHeld = false;
				// ClosestAvailableSlot returns null if every slot is occupied.
				AlchemySlot.ClosestAvailableSlot(transform.position).OccupySlotWith(this);
				AudioManager.PlaySFX(m_putDownSFX);
			}
		}
	}
}

public class AlchemyMachine : DWPuzzle
{
	public AlchemySlot[] 	m_inputSlots;
	public AlchemySlot		m_outputSlot;
	
	public AlchemyReaction[] m_reactions;
	
	public AlchemyItem		m_garbage;
	
	public AudioClip		m_noGoSFX;
	public AudioClip		m_alchemySFX;
	
	public SpriteAnimation[]	m_zaps;
	public Sprite			m_glow;
	
	protected void OnMetaStateChange(MetaState meta)
	{
		// Also active in the inventory state, so items can be used while it is open.
		if (meta.State == MetaState.ACTIVITY || meta.State == MetaState.DWINVENTORY)
			Active = true;
		else
			Active = false;
	}
	
	protected void OnInputDown()
	{
		Alchemize();
	}
	
	protected void Alchemize()
	{
		// We need the output slot to be free.
		if (m_outputSlot.m_occupant != null)
		{
			AudioManager.PlaySFX(m_noGoSFX);
			return;
		}
		
		// We need at least one item in the input slots.
		if (System.Array.TrueForAll(
			m_inputSlots,
			delegate(AlchemySlot slot) { return slot.m_occupant == null; }))
		{
			AudioManager.PlaySFX(m_noGoSFX);
			return;
		}
		
		// Find the appropriate output, or determine that we get garbage.
		AlchemyReaction reaction = FindReactionForInputs();
		// Any input combination with no matching reaction produces the garbage item.
		if (reaction != null)
			StartCoroutine(AlchemyCoroutine(reaction.output));
		else
			StartCoroutine(AlchemyCoroutine(m_garbage));
	}
	
	// Checks for a match between our inputs and some inputs we have.
	// Returns null if no matches, reaction to use if a match has been found.
	protected AlchemyReaction FindReactionForInputs()
	{
		foreach (AlchemyReaction react in m_reactions)
		{
			bool match = true;
			for (int i = 0; i < react.inputs.Length; i++)
			{
				if (m_inputSlots[i].m_occupant == null
						|| react.inputs[i] == null)
				{
					// Reached when at least one side is null, so this only passes when both are
					// null.
					if (m_inputSlots[i].m_occupant != react.inputs[i])
					{
						match = false;
						break;
					}
				}
				else if (react.inputs[i].m_id != m_inputSlots[i].m_occupant.m_id)
				{
					match = false;
					break;
				}
			}
			
			if (match)
				return react;
		}
		
		// Unique garbage.
		return null;
	}
	
	protected IEnumerator AlchemyCoroutine(AlchemyItem output)
	{
		AudioManager.PlaySFX(m_alchemySFX);
		SkippableLockout.Add();
		
		// Start zap animations.
		foreach (SpriteAnimation anim in m_zaps)
			anim.Play();
		
		// Fade in glow.
		m_glow.renderer.enabled = true;
		float t = 0f;
		const float fadeInDuration = 0.3f;
		const float fadeOutDuration = 0.3f;
		const float phaseDuration = 1.25f;
		// The fade-in reaches full alpha 0.5 after 0.3 s; Lerp clamps it there for the rest of the
		// 1.25 s phase.
		while (t < phaseDuration)
		{
			m_glow.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 
				Mathf.Lerp(0, 0.5f, t / fadeInDuration));
			yield return 1;
			t += Time.deltaTime;
		}
		
		// Destroy all input objects.
		foreach (AlchemySlot slot in m_inputSlots)
			if (slot.m_occupant)
				Destroy(slot.m_occupant.gameObject);
		
		// Make an instance of the output object.
		m_outputSlot.OccupySlotWith(
			(AlchemyItem)Instantiate(
				output,
				m_outputSlot.transform.position,
				Quaternion.identity));
		
		// Fade out glow.
		t = 0f;
		// Alpha stays at 0.5 until the last 0.3 s: the Lerp argument is negative before t reaches
		// 0.95 and clamps to 0.
		while (t < phaseDuration)
		{
			m_glow.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 
				Mathf.Lerp(0.5f, 0, (t - (phaseDuration - fadeOutDuration)) / fadeOutDuration));
			yield return 1;
			t += Time.deltaTime;
		}
		m_glow.renderer.enabled = false;
			
		// Cancel zap animation.
		foreach (SpriteAnimation anim in m_zaps)
		{
			anim.Stop();
			anim.GetComponent<Sprite>().SetSpriteUV(null);
		}
		
		SkippableLockout.Subtract();
		
		// I guess we solved the puzzle if we got the goal.
		if (output.m_isGoal)
			StartCoroutine(OnCompleted());
	}
	
	protected override IEnumerator OnCompleted()
	{
		SkippableLockout.Add();
		
		yield return CompletionFanfare.Go();
		Active = false;
		
		SkippableLockout.Subtract();
		
		if (m_actionQueueOnCompleted)
		{
			// The goal item is removed only when a completion action queue runs.
			if (m_outputSlot.m_occupant)
				Destroy (m_outputSlot.m_occupant.gameObject);
			if (m_actionQueueOnCompleted.RequiresCritical)
				m_actionQueueOnCompleted.MakeCritical();
			m_actionQueueOnCompleted.StartActionQueue();
		}
	}
}

[System.Serializable]
public class AlchemyReaction
{
	public AlchemyItem[] inputs;
	public AlchemyItem output;
}
