/*
 * Slots that hold alchemy items. Every enabled slot registers in a shared static list, and
 * ClosestAvailableSlot searches that list to place a dropped item. Placing an item starts a
 * coroutine that slides it in: trash slots destroy whatever arrives, and supply slots hand out
 * copies rather than releasing their occupant.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AlchemySlot : MonoBehaviour
{
	public bool				m_isTrash;
	public bool				m_isSupply;
	public AlchemyItem		m_occupant;
	
	public const float 		kAttractRate = 1400f;
	
	protected bool			m_attracting;
	/// <summary>
	/// Shared by every slot and kept current by OnEnable and OnDisable, so a disabled slot is never
	/// a candidate.
	/// </summary>
	protected static List<AlchemySlot> m_slots = new List<AlchemySlot>();
	
	/// <summary>
	/// Compares squared distances over unoccupied slots only, and returns null when all are
	/// occupied; trash slots never record an occupant, so they always count as free.
	/// </summary>
	public static AlchemySlot ClosestAvailableSlot(Vector3 position)
	{
		AlchemySlot ret = null;
		float dmin = float.MaxValue;
		for (int i = 0; i < m_slots.Count; i++)
		{
			if (m_slots[i].m_occupant)
				continue;
			float dsqr = (m_slots[i].transform.position - position).sqrMagnitude;
			if (dsqr < dmin)
			{
				ret = m_slots[i];
				dmin = dsqr;
			}
		}
		
		return ret;
	}
	
	// Slides item, wherever it is, into this slot.
	public void OccupySlotWith(AlchemyItem item)
	{
		StartCoroutine(OccupySlotCoroutine(item));
	}
	
	protected IEnumerator OccupySlotCoroutine(AlchemyItem item)
	{
		// Fix to our stuff.
		if (!m_isTrash)
		{
			// Set before the slide so that other drops skip this slot while the item is still
			// travelling, and so that OnInputDown refuses a grab until it lands.
			m_occupant = item;
			m_attracting = true;	
		}
		
		// Slide to the desired position.
		while ((item.transform.position - transform.position).sqrMagnitude > 1f)
		{
			// Steps at kAttractRate units per second, about 23 units per frame at 60 fps; the loop
			// ends once the item is within one unit of the slot.
			item.transform.position = Vector3.MoveTowards(item.transform.position,
				transform.position,
				kAttractRate * Time.deltaTime);
			yield return 0;
		}
		
		// Trash destroys the item; otherwise snap it into place.
		if (m_isTrash)
		{
			Destroy(item.gameObject);
		}
		else
		{
			item.transform.position = transform.position;
			m_attracting = false;
		}
	}
	
	protected void OnInputDown()
	{
		// If we're a supply slot, toss out a copy.
		if (m_isSupply)
		{
			// The occupant stays in place, and the player drags away a fresh copy.
			AlchemyItem newItem = (AlchemyItem)Instantiate(
				m_occupant, transform.position, Quaternion.identity);
			newItem.Grab();
		}
		// Otherwise, grab our occupant.
		else if (m_occupant && !m_attracting)
		{
			m_occupant.Grab();
			m_occupant = null;	
		}
	}
	
	protected void OnEnable()
	{
		m_slots.Add(this);
	}
	
	protected void OnDisable()
	{
		m_slots.Remove(this);	
	}
	
	protected void OnMetaStateChange(MetaState meta)
	{
		if (meta.State == MetaState.ACTIVITY)
			Layer.SetLayerRecursive(gameObject, Layer.Default);
		else
			Layer.SetLayerRecursive(gameObject, Layer.IgnoreRaycast);
	}
}
