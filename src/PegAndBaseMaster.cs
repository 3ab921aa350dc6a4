/*
 * Runs a peg-placing puzzle with a red board and a blue board, each shown only after its base is
 * placed and every peg of that colour is available. Pegs dropped from the inventory go into the
 * nearest free slot of their colour. Each board's occupancy is saved as a string of '0' and '1'
 * characters, one per slot, which Start replays through EnforceState to rebuild the pegs. After
 * every change, CheckComplete saves that string and compares it with the board's goal string. A
 * match runs OnCompleted, which plays the fanfare, launches the board's action queue and updates
 * which pegs can be clicked.
 */
using UnityEngine;
using System.Collections;

public class PegAndBaseMaster : DWPuzzle
{
	/// <summary>
	/// Uses the format SaveState writes: each character is the slot at the same index in
	/// m_blueSlots, so the length must equal the blue slot count for the string comparison in
	/// CheckComplete to succeed.
	/// </summary>
	public const string kBlueGoalState = "10010101011";
	/// <summary>
	/// Same format as the blue goal, indexed against m_redSlots; its length matches the all-zero
	/// default that Start writes for red.
	/// </summary>
	public const string kRedGoalState = "100100111001";

	/// <summary>
	/// OnCompleted launches this queue when the red board finishes. The blue board launches the
	/// inherited m_actionQueueOnCompleted instead.
	/// </summary>
	public ActionQueue m_actionQueueOnCompletedAgain;
    public InventoryItem m_redPeg;
    public InventoryItem m_bluePeg;

    public StateInt m_redPegCountVar;
    public StateInt m_bluePegCountVar;
    public StateBool m_baseLeftPlacedVar;
    public StateBool m_baseRightPlacedVar;
    public StateBool m_baseLeftCompletedVar;
    public StateBool m_baseRightCompletedVar;

	public StateString m_bluePegStateVar;
	public StateString m_redPegStateVar;

	public Peg m_redPegPrefab;
	public Peg m_bluePegPrefab;

	public PegSlot[] m_redSlots;
	public PegSlot[] m_blueSlots;

	public bool RedPegsActive
	{
		get
		{
            // True only while the left base is placed, its board is unfinished, and held plus
            // placed red pegs total 6. For example, 2 still in the inventory and 4 in slots gives
            // true.
            return m_baseLeftPlacedVar.Value && !m_baseLeftCompletedVar.Value && 
                m_redPeg.SupposedQuantity() + m_redPegCountVar.Value == 6;
		}
	}

    public bool BluePegsActive
    {
        get
        {
            return m_baseRightPlacedVar.Value && !m_baseRightCompletedVar.Value &&  
                m_bluePeg.SupposedQuantity() + m_bluePegCountVar.Value == 6;
        }
    }

	/// <summary>
	/// Any item other than m_redPeg is treated as blue. The placed count goes up before the peg is
	/// created, so the held-plus-placed total in the active checks stays constant.
	/// </summary>
	public void PegAdded(InventoryItem peg, Vector2 position)
	{
		if (peg == m_redPeg)
		{
			m_redPegCountVar.Value++;
			CreatePegInSlot(ClosestAvailableSlot(position, PegType.Red), PegType.Red, true);
		}
		else
		{
			m_bluePegCountVar.Value++;
			CreatePegInSlot(ClosestAvailableSlot(position, PegType.Blue), PegType.Blue, true);
		}
		
		CheckComplete();
	}

	/// <summary>
	/// This can only turn Active on; it is turned off in OnCompleted. Pegs on a board that is not
	/// active are moved to IgnoreRaycast so they cannot be clicked, and pegs on an active board go
	/// back to Default.
	/// </summary>
	public void CheckActive()
    {
		if (RedPegsActive)
		{
			Active = true;
		}

		foreach (PegSlot slot in m_redSlots)
		{
			if (slot.Occupant)
			{
				if (RedPegsActive)
					Layer.SetLayerRecursive(slot.Occupant.gameObject, Layer.Default);
				else
					Layer.SetLayerRecursive(slot.Occupant.gameObject, Layer.IgnoreRaycast);
			}
		}

		if (BluePegsActive)
		{
			Active = true;
		}

		foreach (PegSlot slot in m_blueSlots)
		{
			if (slot.Occupant)
			{
				if (BluePegsActive)
					Layer.SetLayerRecursive(slot.Occupant.gameObject, Layer.Default);
				else
					Layer.SetLayerRecursive(slot.Occupant.gameObject, Layer.IgnoreRaycast);
			}
		}
	}
	/// <summary>
	/// Both boards are tested independently, so one call can start two OnCompleted coroutines.
	/// </summary>
	public void CheckComplete()
	{
		// Must run first so the state strings describe the current slots before they are compared
		// with the goals.
		SaveState();

        if (RedPegsActive && m_redPegStateVar.Value == kRedGoalState)
        {
            Debug.Log("Red pegs complete");
            StartCoroutine(OnCompleted(true));
        }
        if (BluePegsActive && m_bluePegStateVar.Value == kBlueGoalState)
        {
            StartCoroutine(OnCompleted(false));
        }
    }

    public override void Skip()
    {
        if (RedPegsActive)
        {
            Debug.Log("Skip on red pegs");
            // Put in the red peg config.
            m_redPegCountVar.Value = 6;
            EnforceState(PegType.Red, kRedGoalState);
            // With blue active too, the CheckComplete below completes both boards in one call.
            if (!BluePegsActive)
                CheckComplete();
        }
        if (BluePegsActive)
        {
            // Put in the blue peg config.
            m_bluePegCountVar.Value = 6;
            EnforceState(PegType.Blue, kBlueGoalState);
            CheckComplete();
        }
    }

	/// <summary>
	/// The peg is created at the origin and then placed by SlotTo. EnforceState passes loudly as
	/// false when it rebuilds or skips, while PegAdded passes true.
	/// </summary>
	public Peg CreatePegInSlot(PegSlot slot, PegType type, bool loudly)
	{
		Peg peg;
		if (type == PegType.Red)
		{
			peg = (Peg)Instantiate(m_redPegPrefab, Vector3.zero, Quaternion.identity);
		}
		else
		{
			peg = (Peg)Instantiate(m_bluePegPrefab, Vector3.zero, Quaternion.identity);
		}

		peg.SlotTo(slot, loudly);
        peg.Master = this;
        return peg;
	}

	/// <summary>
	/// Returns null when every slot of that colour is occupied. Only x and y are compared, so slot
	/// depth is ignored.
	/// </summary>
	public PegSlot ClosestAvailableSlot(Vector2 position, PegType type)
	{
		PegSlot[] slots;
		if (type == PegType.Red)
		{
			slots = m_redSlots;
		}
		else
		{
			slots = m_blueSlots;
		}

		PegSlot bestSlot = null;

		float bestDistanceSquared = float.MaxValue;
		for (int i = 0; i < slots.Length; ++i)
		{
			if (slots[i].Occupant)
			{
				continue;
			}

			Vector2 slotPos = new Vector2(slots[i].transform.position.x, slots[i].transform.position.y);
			
			// Squared distances rank slots in the same order as real distances without needing a
			// square root.
			float distanceSquared = (slotPos - position).sqrMagnitude;
			
			if (distanceSquared < bestDistanceSquared)
			{
				bestSlot = slots[i];
				bestDistanceSquared = distanceSquared;
			}
		}
		
		return bestSlot;
	}

	/// <summary>
	/// Walks the slots by index and reads state[i], so the string must be at least as long as the
	/// slot array. A '0' removes and unlinks any occupant, a '1' adds a silent peg where none is,
	/// and any other character leaves the slot unchanged.
	/// </summary>
	public void EnforceState(PegType type, string state)
	{
		PegSlot[] slots;
		if (type == PegType.Red)
		{
			slots = m_redSlots;
		}
		else
		{
			slots = m_blueSlots;
		}

		for (int i = 0; i < slots.Length; ++i)
		{
			if (state[i] == '0' && slots[i].Occupant)
			{
				Destroy(slots[i].Occupant.gameObject);
				slots[i].Occupant = null;
			}

			if (state[i] == '1' && !slots[i].Occupant)
			{
				CreatePegInSlot(slots[i],type, false);
			}
		}
	}

	/// <summary>
	/// An occupied slot writes '1' and an empty one writes '0', in slot order. For example, a
	/// three-slot board with only the middle slot filled gives "010".
	/// </summary>
	public void SaveState()
	{
		char[] blueChars = new char[m_blueSlots.Length];
		for (int i = 0; i < m_blueSlots.Length; ++i)
		{
			if (m_blueSlots[i].Occupant)
			{
				blueChars[i] = '1';
			}
			else
			{
				blueChars[i] = '0';
			}
		}

		char[] redChars = new char[m_redSlots.Length];
		for (int i = 0; i < m_redSlots.Length; ++i)
		{
			if (m_redSlots[i].Occupant)
			{
				redChars[i] = '1';
			}
			else
			{
				redChars[i] = '0';
			}
		}

		m_bluePegStateVar.Value = new string(blueChars);
		m_redPegStateVar.Value = new string(redChars);
	}

    /// <summary>
    /// Lists red occupants first, then blue, each in slot order. The array is sized from the two
    /// filtered counts so every entry is filled.
    /// </summary>
    public Peg[] PresentPegArray()
    {
        var redSlotsPresent = System.Array.FindAll(m_redSlots, p => p.Occupant != null);
        var blueSlotsPresent = System.Array.FindAll(m_blueSlots , p => p.Occupant != null);
        Peg[] allPegs = new Peg[blueSlotsPresent.Length + redSlotsPresent.Length];
        int i = 0;
        foreach (PegSlot slot in redSlotsPresent)
        {
            allPegs[i] = slot.Occupant;
            i++;
        }
        foreach (PegSlot slot in blueSlotsPresent)
        {
            allPegs[i] = slot.Occupant;
            i++;
        }
        return allPegs;

    }

	// Use this for initialization
	protected void Start()
	{
		// An empty saved value becomes an all-zero string of the board's length, so EnforceState
		// indexes within range and removes any peg on that board.
		if (m_bluePegStateVar.Value == string.Empty)
		{
			m_bluePegStateVar.Value = "00000000000";
		}

		if (m_redPegStateVar.Value == string.Empty)
		{
			m_redPegStateVar.Value = "000000000000";
		}

		// Both boards are rebuilt before CheckActive so it sets layers on the restored pegs.
		EnforceState(PegType.Blue, m_bluePegStateVar.Value);
		EnforceState(PegType.Red, m_redPegStateVar.Value);	
        CheckActive();
    }
	
	protected IEnumerator OnCompleted(bool red)
	{
        // The add before the fanfare and the subtract after it bracket the wait.
        SkippableLockout.Add();

        yield return CompletionFanfare.Go();

        Active = false;
   
		SkippableLockout.Subtract();

        // The active flags are read again after the fanfare, so a board that is no longer active
        // launches nothing and toLaunch stays null.
        ActionQueue toLaunch = null;

        // Red finishing launches the repeat queue and blue finishing launches the base queue.
        if (red && RedPegsActive)
        {
            Debug.Log("Launching red peg AQ");
            toLaunch = m_actionQueueOnCompletedAgain;
        }
        if (!red && BluePegsActive)
        {
            toLaunch = m_actionQueueOnCompleted;
        }

        if (toLaunch)
        {
            // The queue is made critical only when it reports that it needs to be, before it
            // starts.
            if (toLaunch.RequiresCritical)
            {
                toLaunch.MakeCritical();
            }
            yield return toLaunch.StartActionQueue();
        }
        // Runs after any launched queue has finished, so peg layers reflect the state that queue
        // leaves.
        CheckActive();
        

    }
}
