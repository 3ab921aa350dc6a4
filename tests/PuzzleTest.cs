using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Base of the puzzle tests: a scene of input, lockout, skip button, fanfare and state, and a completion
/// queue that shows m_doneUV on m_done.
/// </summary>
public abstract class PuzzleTest : GameTest {
	protected readonly GameObject m_lockout;
	protected readonly Sprite m_done;
	protected readonly SpriteUV m_doneUV = Var<SpriteUV>();
	protected readonly ActionQueue m_queue;

	/// <summary>With a root, the boxes go under one in the activity mode; the fanfare's sound is "fanfare" unless given.</summary>
	protected PuzzleTest(bool root = false, AudioClip fanfare = null) {
		m_lockout = MakeScene(true, fanfare ?? Clip("fanfare"));
		MakeState();
		if (root) {
			m_scene = Make("scene", typeof(MetaState)).transform;
			m_scene.GetComponent<MetaState>().m_state = MetaState.ACTIVITY;
		}
		m_done = Spr();
		m_queue = Queue();
	}

	/// <summary>A completion queue: the steps, then showing m_doneUV on m_done.</summary>
	protected ActionQueue Queue(params Type[] steps) {
		GameObject go = Make("queue", steps);
		SetSpriteUVAction set = go.AddComponent<SetSpriteUVAction>();
		set.m_target = m_done;
		set.m_uv = m_doneUV;
		return go.AddComponent<ActionQueue>();
	}

	/// <summary>The puzzle (if any) is over, the fanfare played (or not), m_done shows m_doneUV, and nothing threw.</summary>
	protected void AssertCompleted(Puzzle puzzle = null, bool fanfare = true) {
		Assert.False(puzzle && puzzle.Active);
		Assert.Equal(fanfare, Played.Contains("fanfare"));
		Assert.Same(m_doneUV, m_done.GetSpriteUV());
		AssertNoErrors();
	}

	/// <summary>An item held count times, used up by the variable.</summary>
	protected static InventoryItem Item(int count, StateVariable off) {
		InventoryItem item = Var<InventoryItem>();
		item.m_icon = Var<SpriteUV>();
		StateInt have = Var<StateInt>();
		have.Value = count;
		item.m_enablers = new StateBool[0];
		item.m_intEnablers = new[] { have };
		item.m_disablers = off is StateBool ? new[] { (StateBool)off } : new StateBool[0];
		item.m_intDisablers = off is StateInt ? new[] { (StateInt)off } : new StateInt[0];
		return item;
	}

	/// <summary>The inventory bar, holding the items in slots from (-300, -350) on.</summary>
	protected void Inventory(params InventoryItem[] items) {
		GameGUIManager.Visible = true;
		Make("tab", typeof(InventoryTab));
		InventoryDisplay d = Make("inventory", typeof(InventoryDisplay)).GetComponent<InventoryDisplay>();
		d.m_inventoryItems = items;
		d.m_itemGraphicSlots = new Sprite[items.Length];
		d.m_itemCountSlots = new Sprite[items.Length];
		for (int i = 0; i < items.Length; i++) {
			d.m_itemGraphicSlots[i] = Box("slot", 100f * i - 300f, -350f, 80f, typeof(Sprite), typeof(InventoryButton)).GetComponent<Sprite>();
			d.m_itemGraphicSlots[i].GetComponent<InventoryButton>().m_slotNumber = i;
			d.m_itemCountSlots[i] = Spr();
		}
		d.m_quantitySpriteUVs = new SpriteUV[0];
		d.m_inventoryItemCursorFollower = Make("cursor", typeof(CursorFollower)).GetComponent<CursorFollower>();
		d.m_getItemSound = d.m_cancelItemSound = Clip("cancel");
		d.m_merges = new ItemMerge[0];
	}

	/// <summary>Drags the item in the inventory slot to the world point and drops it there.</summary>
	protected void Use(int slot, Vector2 at) {
		Drag(new Vector2(100f * slot - 300f, -350f), at);
	}
}
