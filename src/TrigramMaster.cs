/*
 * Runs the trigram-wheel puzzle: items added through TrigramAccepter put random glyphs into empty
 * wheel slots, and the player drags glyphs between slots until each slot shows its goal glyph.
 * PickupTrigram moves a slot's glyph onto the floating trigram. DropFloatingTrigram places it on
 * the nearest slot and swaps out any glyph already there. Every change is saved as a
 * space-separated id string that Start reloads after building the glyph table. Completion starts
 * OnCompleted and stops the slots from taking input.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class TrigramMaster : DWPuzzle
{
	public StateInt m_trigramCountVar;
	public StateString m_trigramStateVar;
	public InventoryItem m_trigramItem;
	public StateBool m_completedVar;

	public Trigram[] m_trigrams;
	public SpriteUV[] m_glyphUVs;

	public Trigram m_floatingTrigram;

	public AudioClip m_pickupTrigramSound;
	public AudioClip m_dropTrigramSound;

	public GameObject m_backButton;

	protected TrigramGlyph[] m_glyphs;
	protected Trigram m_floatingOrigin;

	/// <summary>
	/// Fills the first empty slot in array order, and leaves the wheel unchanged apart from the
	/// count when no slot is empty.
	/// </summary>
	public void AddTrigram()
	{
		m_trigramCountVar.Value += 1;

		Trigram targetEmptyTrigram = null;

		for (int i = 0; i < m_trigrams.Length; ++i)
		{
			if (m_trigrams[i].Glyph == null)
			{
				targetEmptyTrigram = m_trigrams[i];
				break;
			}
		}

		if (targetEmptyTrigram == null)
		{
			Debug.LogWarning("Tried to add a trigram, but the wheel is already full!");
			return;
		}

		// Only glyphs that are not already on the wheel are candidates, so no glyph appears twice.
		List<TrigramGlyph> glyphsLeft = new List<TrigramGlyph>();
		glyphsLeft.AddRange(m_glyphs);

		foreach (Trigram other in m_trigrams)
		{
			if (other.Glyph != null)
			{
				glyphsLeft.Remove(other.Glyph);
			}
		}

		// The target slot's own goal glyph is excluded unless it is the only one left, so an added
		// glyph lands in its correct place only as the last one. For example, with one glyph
		// remaining, it is placed even if it matches.
		if (glyphsLeft.Count > 1)
		{
			glyphsLeft.Remove(GlyphByID(targetEmptyTrigram.m_goal));
		}

		targetEmptyTrigram.Glyph = Randomx.Element<TrigramGlyph>(glyphsLeft);

		SaveState();

		AudioManager.PlaySFX(m_dropTrigramSound);
	}
	
	public TrigramGlyph GlyphByID(int id)
	{
		return System.Array.Find(m_glyphs, (TrigramGlyph g)=>g.id == id);
	}
	
	/// <summary>
	/// Has no effect once the puzzle is completed. The floater copies the base sprite UV and the
	/// glyph's local offset and rotation from the picked slot, so it looks the same while dragged.
	/// </summary>
	public void PickupTrigram(Trigram t)
	{
        if (m_completedVar.Value)
        {
            return;
        }

		if (t == null)
			return;

		m_floatingOrigin = t;

		m_floatingTrigram.Glyph = t.Glyph;
		
		m_floatingTrigram.GetComponent<Sprite>().SetSpriteUV(t.GetComponent<Sprite>().GetSpriteUV());
		m_floatingTrigram.m_glyphSprite.transform.localPosition = t.m_glyphSprite.transform.localPosition;
		m_floatingTrigram.m_glyphSprite.transform.localRotation = t.m_glyphSprite.transform.localRotation;
		
		// Emptying the source slot hides it, and m_floatingOrigin remembers it so a displaced
		// glyph can be sent back.
		t.Glyph = null;
		
		m_floatingTrigram.UpdateFloaterPosition();

		AudioManager.PlaySFX(m_pickupTrigramSound);

		// Prevent the back button from being opened while holding.
		m_backButton.layer = Layer.IgnoreRaycast;
	}

	/// <summary>
	/// Picks the nearest slot whether or not it holds a glyph. Dropping back onto the origin just
	/// restores the glyph there, because the origin was emptied at pickup.
	/// </summary>
	public void DropFloatingTrigram()
	{
		Trigram nearestTrigram = null;
		
		Vector2 pos = HybridInput.LastInputPosition;
		
		float bestDistanceSquared = float.MaxValue;
		for (int i = 0; i < m_trigrams.Length; ++i)
		{
			Vector2 slotPos = new Vector2(m_trigrams[i].transform.position.x, m_trigrams[i].transform.position.y);
			
			float distanceSquared = (slotPos - pos).sqrMagnitude;
			
			if (distanceSquared < bestDistanceSquared)
			{
				nearestTrigram = m_trigrams[i];
				bestDistanceSquared = distanceSquared;
			}
		}

		// A swap: the glyph already on the target moves to the slot the drag started from.
		if (nearestTrigram.Glyph != null)
			m_floatingOrigin.Glyph = nearestTrigram.Glyph;

		nearestTrigram.Glyph = m_floatingTrigram.Glyph;
		
		m_floatingTrigram.Glyph = null;

		SaveState();

		CheckCompleted();

		AudioManager.PlaySFX(m_dropTrigramSound);

		m_backButton.layer = Layer.Default;
	}
	
	/// <summary>
	/// Drops any held glyph first so it is not lost, then puts each slot's goal glyph in place and
	/// saves.
	/// </summary>
	public override void Skip()
	{
		if (m_floatingTrigram.Glyph != null)
			DropFloatingTrigram();
			
		m_trigramCountVar.Value = m_trigrams.Length;
								
		foreach (Trigram t in m_trigrams)
		{
			t.Glyph = GlyphByID(t.m_goal);
		}

		SaveState();
		CheckCompleted();
	}
	
	/// <summary>
	/// Writes the glyph id per slot, or "x" for an empty one, separated by spaces. For example,
	/// three slots holding 3, nothing and 0 give "3 x 0".
	/// </summary>
	protected void SaveState()
	{
		StringBuilder builder = new StringBuilder();
		for (int i = 0; i < m_trigrams.Length; ++i)
		{
			if (m_trigrams[i].Glyph != null)
			{
				builder.Append(m_trigrams[i].Glyph.id);
			}
			else
			{
				builder.Append("x");
			}
			
			if (i < m_trigrams.Length - 1)
			{
				builder.Append(" ");
			}
		}

		m_trigramStateVar.Value = builder.ToString();
	}
	
	/// <summary>
	/// Any token that is not an integer empties its slot, and slots past the last token are emptied
	/// too. An empty saved string splits into one unparsable token, so every slot clears.
	/// </summary>
	protected void LoadState()
	{
		string[] elements = m_trigramStateVar.Value.Split(' ');
			
		for (int i = 0; i < elements.Length; ++i)
		{
			int id = 0;
			if (int.TryParse(elements[i], out id))
			{
				m_trigrams[i].Glyph = GlyphByID(id);
			}
			else
			{
				m_trigrams[i].Glyph = null;
			}
		}

		for (int i = elements.Length; i < m_trigrams.Length; ++i)
		{
			m_trigrams[i].Glyph = null;
		}
	}

    protected void Start()
    {
        if (m_completedVar.Value)
        {
			IgnoreTrigrams();
        }

        // Activates only when held items plus items already added reach 8.
        if (!m_completedVar.Value && m_trigramItem.SupposedQuantity() + m_trigramCountVar.Value >= 8)
        {
            Active = true;
        }

        for (int i = 0; i < m_trigrams.Length; ++i)
        {
            m_trigrams[i].ParentPuzzle = this;
        }

        m_floatingTrigram.ParentPuzzle = this;

        // Must run before LoadState, because GlyphByID searches m_glyphs.
        ConstructGlyphs();
        LoadState();
    }
    protected void ConstructGlyphs()
    {
        m_glyphs = new TrigramGlyph[m_glyphUVs.Length];

        for (int i = 0; i < m_glyphs.Length; ++i)
        {
            m_glyphs[i] = new TrigramGlyph(i, m_glyphUVs[i]);
        }
    }

    protected void CheckCompleted()
    {
        // Every slot must hold a glyph whose id equals its goal; an empty slot fails the check.
        if (System.Array.TrueForAll(m_trigrams, (Trigram t)=>{return t.Glyph != null && t.m_goal == t.Glyph.id;}))
        {
            StartCoroutine(OnCompleted());
			IgnoreTrigrams();
        }
    }
	
	protected void IgnoreTrigrams()
	{
		for (int i = 0; i < m_trigrams.Length; ++i)
		{
			Layer.SetLayerRecursive(m_trigrams[i].gameObject, Layer.IgnoreRaycast);
		}
	}
}
