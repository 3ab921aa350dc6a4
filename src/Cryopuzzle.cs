/*
 * Three rows of cryotubes slide sideways in steps. When the top, middle and bottom tubes in the
 * selected slot share a symbol and the middle one isn't empty, the middle tube can be ejected, and
 * six ejections complete the puzzle. Each row keeps an integer offset and a moving flag.
 * MoveTubesCoroutine animates a row and then commits its offset, and OffsetToIndex turns an offset
 * into the index of the selected tube. Nothing moves until m_wiresPlacedVar is true, and Update
 * drives the red and blue lights from the same flags.
 */
using UnityEngine;
using System;
using System.Collections;

public class Cryopuzzle : DWPuzzle
{
	/// <summary>
	/// Slots each row has shifted, wrapped to the row length after every move.
	/// </summary>
	protected Int32 m_topOffset;
	protected Int32 m_middleOffset;
	protected Int32 m_bottomOffset;
	
	/// <summary>
	/// Set while a row animates; they block a second move of that row and any ejection.
	/// </summary>
	protected Boolean m_topMoving;
	protected Boolean m_middleMoving;
	protected Boolean m_bottomMoving;
	
	protected Int32 m_tubesEjected;
	
	public Single m_tubeSpacing = 400f;
	public Single m_moveTime = 0.75f;
	/// <summary>
	/// Slot indices below this are placed at non-negative x, and the rest wrap to the left.
	/// </summary>
	public Int32 m_wrapPoint = 3;
	
	public Cryotube[] m_tops;
	public Cryotube[] m_middles;
	public Cryotube[] m_bottoms;
	
	public AudioClip m_tubesMoveSFX;
	public AudioClip m_wrongSFX;
	public AudioClip m_ejectSFX;
	
	public Sprite m_blueLight;
	public Sprite m_redLight;
	
	public StateBool m_wiresPlacedVar;
	
	public SpriteUV[] m_symbols;
	public SpriteUV[] m_topUVs;
	public SpriteUV[] m_bottomUVs;
	public SpriteUV[] m_middleUVs;
	public Vector3 m_topSymbolEngaged;
	public Vector3 m_bottomSymbolEngaged;
	public Sprite m_largeTube;
	public SpriteUV m_largeEmptyUV;
	public Sprite m_ejectGlow;
	
	public ActionQueue m_noWiresActionQueue;
	
	public void MoveTubes(TubeLevel level, Int32 direction)
	{
		// The wires check comes before Active, so missing wires give feedback even while the
		// puzzle is inactive.
		if (!m_wiresPlacedVar.Value)
		{
			AudioManager.PlaySFX(m_wrongSFX);
			m_noWiresActionQueue.StartActionQueue();
			return;
		}
		
		if (!Active) return;

		StartCoroutine(MoveTubesCoroutine(level, direction));
	}
	
	public void EjectTube()
	{
		if (Active && !m_topMoving && !m_middleMoving && !m_bottomMoving && IsEjectable())
		{
			StartCoroutine(EjectTubeCoroutine());
		}
		else
		{
			AudioManager.PlaySFX(m_wrongSFX);
			if (!m_wiresPlacedVar.Value)
			{
				m_noWiresActionQueue.StartActionQueue();
			}
		}
	}
	
	protected void OnMetaStateChange(MetaState meta)
	{
		Active = (meta.State == MetaState.ACTIVITY);
	}
	
	protected override void Update()
	{
		base.Update();
		
		// The red light shows while any row moves or the wires are missing, and the blue light
		// only when red is off and ejecting is possible.
		if (m_topMoving || m_bottomMoving || m_middleMoving || !m_wiresPlacedVar.Value)
		{
			m_redLight.renderer.enabled = true;
		}
		else
		{
			m_redLight.renderer.enabled = false;
		}
		m_blueLight.renderer.enabled = !m_redLight.renderer.enabled && IsEjectable();
		
		m_ejectGlow.renderer.enabled = m_wiresPlacedVar.Value;
	}
	
	protected Boolean IsEjectable()
	{
		// Only the middle tube's Empty flag is checked; the top and bottom tubes just have to
		// match its symbol.
		return m_wiresPlacedVar.Value &&
			!m_middles[OffsetToIndex(m_middleOffset)].Empty &&
			m_tops[OffsetToIndex(m_topOffset)].m_symbolID == m_middles[OffsetToIndex(m_middleOffset)].m_symbolID &&
			m_middles[OffsetToIndex(m_middleOffset)].m_symbolID == m_bottoms[OffsetToIndex(m_bottomOffset)].m_symbolID;
	}
	
	protected Single GetXForSlot(Int32 i)
	{
		// With spacing 400, wrap point 3 and six tubes, slots 0, 1 and 2 give x 0, 400 and 800,
		// and slots 3, 4 and 5 give -1200, -800 and -400. The subtraction uses m_tops.Length for
		// every row.
		if (i < m_wrapPoint)
		{
			return m_tubeSpacing * i;
		}
		else
		{
			return m_tubeSpacing * (i - m_tops.Length);
		}
	}
	
	protected Int32 OffsetToIndex(Int32 offset)
	{
		// Tube i is drawn at slot (i + offset) % length, so the tube in slot 0 is the one with i ≡
		// -offset. The modulus here is fixed at 6 rather than the row length.
		return Mathfx.Repeat(-offset, 6);
	}
	
	protected void Start()
	{
		// Each tube starts in its own slot (offset 0), and its m_symbolID picks its sprite from
		// m_symbols.
		for (Int32 i = 0; i < m_tops.Length; ++i)
		{
			Cryotube tube = m_tops[i];
			tube.transform.position = new Vector3(GetXForSlot(i), tube.transform.position.y, tube.transform.position.z);
			tube.ParentPuzzle = this;
			tube.m_symbol.SetSpriteUV(m_symbols[tube.m_symbolID]);
		}
		for (Int32 i = 0; i < m_middles.Length; ++i)
		{
			Cryotube tube = m_middles[i];
			tube.transform.position = new Vector3(GetXForSlot(i), tube.transform.position.y, tube.transform.position.z);
			tube.ParentPuzzle = this;
			tube.m_symbol.SetSpriteUV(m_symbols[tube.m_symbolID]);
		}
		for (Int32 i = 0; i < m_bottoms.Length; ++i)
		{
			Cryotube tube = m_bottoms[i];
			tube.transform.position = new Vector3(GetXForSlot(i), tube.transform.position.y, tube.transform.position.z);
			tube.ParentPuzzle = this;
			tube.m_symbol.SetSpriteUV(m_symbols[tube.m_symbolID]);
		}
	}
	
	protected IEnumerator MoveTubesCoroutine(TubeLevel level, Int32 direction)
	{
		Cryotube[] tubes;
		Int32 offset;
		// Each branch refuses to move a row that is already moving, while other rows may move at
		// the same time.
		if (level == TubeLevel.TOP)
		{
			if (m_topMoving)
			{
				yield break;
			}
			
			m_topMoving = true;
			tubes = m_tops;
			offset = m_topOffset;
		}
		else if (level == TubeLevel.MIDDLE)
		{
			if (m_middleMoving)
			{
				yield break;
			}
			
			m_middleMoving = true;
			tubes = m_middles;
			offset = m_middleOffset;
		}
		else
		{
			if (m_bottomMoving)
			{
				yield break;
			}
			
			m_bottomMoving = true;
			tubes = m_bottoms;
			offset = m_bottomOffset;
		}
		
		AudioManager.PlaySFX(m_tubesMoveSFX);
		
		Single t = 0;
		while (t < m_moveTime)
		{
			// u is the extra shift in slot widths for this frame; the row's stored offset doesn't
			// change until the loop ends.
			Single u = Mathfx.Cerp01(1f, -0.4f, t / m_moveTime) * direction;
			OffsetTubes(tubes, offset, u);
			
			yield return 1;
			
			t += Time.deltaTime;
		}
		
		// The move is committed by wrapping the offset to the row length; with six tubes, offset 5
		// and direction +1 give 0.
		if (level == TubeLevel.TOP)
		{
			m_topOffset = Mathfx.Repeat(m_topOffset + direction, m_tops.Length);
			offset = m_topOffset;
			m_topMoving = false;
		}
		else if (level == TubeLevel.MIDDLE)
		{
			m_middleOffset = Mathfx.Repeat(m_middleOffset + direction, m_middles.Length);
			offset = m_middleOffset;
			m_middleMoving = false;
		}
		else
		{
			m_bottomOffset = Mathfx.Repeat(m_bottomOffset + direction, m_bottoms.Length);
			offset = m_bottomOffset;
			m_bottomMoving = false;
		}
		// Snaps every tube to its exact slot so that no shift from the last animated frame
		// remains.
		OffsetTubes(tubes, offset, 0f);
	}
	
	protected IEnumerator EjectTubeCoroutine()
	{
		// we'll need these later
		Cryotube top = m_tops[OffsetToIndex(m_topOffset)];
		Cryotube middle = m_middles[OffsetToIndex(m_middleOffset)];
		Cryotube bottom = m_bottoms[OffsetToIndex(m_bottomOffset)];
		
		// pad this so skip doesn't interfere
		SkippableLockout.Add();
		
		// play sfx
		AudioManager.PlaySFX(m_ejectSFX);
		
		// save the original symbol positions
		Vector3 topSymbolPos = top.m_symbol.transform.localPosition;
		Vector3 bottomSymbolPos = bottom.m_symbol.transform.localPosition;
		
		// crude engagement simulation
		top.GetComponent<Sprite>().SetSpriteUV(m_topUVs[1]);
		bottom.GetComponent<Sprite>().SetSpriteUV(m_bottomUVs[1]);
		top.m_symbol.transform.localPosition = m_topSymbolEngaged;
		bottom.m_symbol.transform.localPosition = m_bottomSymbolEngaged;
		
		// wait a bit
		yield return new WaitForSeconds(0.7f);
		
		// continue engagement simulation
		middle.GetComponent<Sprite>().SetSpriteUV(m_middleUVs[1]);
		
		// return values that were displaced to form engagement
		top.GetComponent<Sprite>().SetSpriteUV(m_topUVs[0]);
		bottom.GetComponent<Sprite>().SetSpriteUV(m_bottomUVs[0]);
		top.m_symbol.transform.localPosition = topSymbolPos;
		bottom.m_symbol.transform.localPosition = bottomSymbolPos;
		
		// wait for ejection
		yield return new WaitForSeconds(0.7f);
		
		// complete engagement simulation
		middle.GetComponent<Sprite>().SetSpriteUV(m_middleUVs[2]);
		middle.m_symbol.SetSpriteUV(null);
		middle.Empty = true;
		
		// Each ejection before the sixth shows the large empty tube and waits for that sequence;
		// the sixth starts completion without waiting.
		m_tubesEjected++;
		if (m_tubesEjected < 6)
		{
			yield return StartCoroutine(EmptyTubeAppearance());
		}
		else
		{
			StartCoroutine(OnCompleted());
		}
		
		// Releases the lockout taken at the start, on both paths.
		SkippableLockout.Subtract();
	}
	
	protected IEnumerator EmptyTubeAppearance()
	{
		m_largeTube.SetSpriteUV(m_largeEmptyUV);
		yield return new WaitForSeconds(1.5f);
		m_largeTube.FadeToSpriteUV(null, 0.5f);
	}
	
	protected override IEnumerator OnCompleted()
	{
		// Deactivates the puzzle and holds the skip lockout until the completion action queue
		// finishes.
		Active = false;
		SkippableLockout.Add();
		m_actionQueueOnCompleted.MakeCritical();
		yield return m_actionQueueOnCompleted.StartActionQueue();
		SkippableLockout.Subtract();
	}
	
	protected void OffsetTubes(Cryotube[] tubes, Int32 offset, Single u)
	{
		for (Int32 i = 0; i < tubes.Length; ++i)
		{
			Transform xform = tubes[i].transform;
			// Example: with six tubes, offset 2 and u 0.5, tube 4 goes to slot (4 + 2) % 6 = 0, at
			// x = 0 + 0.5 × 400 = 200.
			Single x = GetXForSlot((i + offset) % tubes.Length) + (u * m_tubeSpacing);
			xform.position = new Vector3(x, xform.position.y, xform.position.z);
		}
	}
}
