/*
 * Exercises the inventory bar against state variables. Items appear in slots when an enabler is
 * set and leave when a disabler is set, and a held count shows through a quantity sprite. The
 * constructor builds three items, two slots at y -350, a tab, and a display wired to the slots and
 * sounds. Tests then set variables or start actions, advance the clock, and check slot sprites,
 * the tab's height and the clips played. Pickups, drops onto a cog spot, merges, a one-slot bar,
 * and the bonus item with the item parade each get a test.
 */
using UnityEngine;
using Xunit;

/// <summary>The inventory bar, pickups, using and merging items, the item parade, bonus items.</summary>
public class InventoryTests : GameTest {
	/// <summary>
	/// Shared empty array for items that have no int enablers, and for the int disablers of every
	/// item.
	/// </summary>
	static readonly StateInt[] s_noInts = new StateInt[0];
	/// <summary>
	/// haveA enables Apple and usedA removes it. merged removes both Apple and Bell and enables
	/// Machine.
	/// </summary>
	readonly StateBool m_haveA = Var<StateBool>(), m_usedA = Var<StateBool>(), m_merged = Var<StateBool>();
	/// <summary>
	/// Bell is enabled by this count, and the bar also shows a quantity sprite for it.
	/// </summary>
	readonly StateInt m_countB = Var<StateInt>();
	readonly InventoryItem m_a, m_b, m_m;
	/// <summary>
	/// m_big is 100 units square, twice the 50-unit item icons, so a found sprite can be told from
	/// the icon it turns into.
	/// </summary>
	readonly SpriteUV m_big = Uv(100f);
	readonly SpriteUV[] m_quantities = { Uv(10f), Uv(10f) };
	readonly Sprite[] m_slots = new Sprite[2], m_counts = new Sprite[2];
	readonly InventoryDisplay m_display;

	static SpriteUV Uv(float size) { SpriteUV uv = Var<SpriteUV>(); uv.size = new Vector2(size, size); return uv; }

	/// <summary>
	/// Every item gets a 50-unit icon. on and count are its enablers, off its disablers, and it has
	/// no int disablers.
	/// </summary>
	static InventoryItem Item(string name, StateBool[] on, StateInt[] count, params StateBool[] off) {
		InventoryItem item = Var<InventoryItem>();
		item.name = item.m_name = name;
		item.m_icon = Uv(50f);
		item.m_enablers = on;
		item.m_intEnablers = count;
		item.m_disablers = off;
		item.m_intDisablers = s_noInts;
		return item;
	}

	public InventoryTests() {
		MakeScene();
		GameGUIManager.Visible = true;
		StateInt seed = Var<StateInt>();
		// The seed variable is registered in the state and also named as the profile's HO seed.
		// The profile is created only after the state exists.
		MakeState(m_haveA, m_usedA, m_merged, m_countB, seed).m_profileHOSeedVar = seed;
		ProfileManager.SetCurrentProfile(ProfileManager.CreateProfile("Ann"));

		m_a = Item("Apple", new[] { m_haveA }, s_noInts, m_usedA, m_merged);
		m_b = Item("Bell", new StateBool[0], new[] { m_countB }, m_merged);
		m_m = Item("Machine", new[] { m_merged }, s_noInts);
		// The tab starts below the bar. Its mouse-over rectangle spans (-512, -384) by 1024 by
		// 768, so a hover at y 500 falls outside it, which is what lowers the tab in the bar test.
		Box("tab", 0f, -350f, 400f).AddComponent<InventoryTab>().m_mouseOverRect = new Rect(-512f, -384f, 1024f, 768f);
		m_display = Make("inventory").AddComponent<InventoryDisplay>();
		for (int i = 0; i < 2; i++) {
			// Slots sit 100 units apart, at x -50 and 50, in front of the tab.
			m_slots[i] = Box("slot", new Vector3(100f * i - 50f, -350f, -10f), 80f, typeof(InventoryButton), typeof(Sprite)).GetComponent<Sprite>();
			m_slots[i].GetComponent<InventoryButton>().m_slotNumber = i;
			m_counts[i] = Make("count").AddComponent<Sprite>();
		}
		m_display.m_inventoryItems = new[] { m_a, m_b, m_m };
		m_display.m_itemGraphicSlots = m_slots;
		m_display.m_itemCountSlots = m_counts;
		m_display.m_quantitySpriteUVs = m_quantities;
		m_display.m_inventoryItemCursorFollower = Make("cursor").AddComponent<CursorFollower>();
		m_display.m_getItemSound = Clip("get", 1f);
		m_display.m_cancelItemSound = Clip("cancel", 1f);
		m_display.m_assemblySFX = Clip("assemble", 1f);
		m_display.m_merges = new ItemMerge[0];
		// The merge tests need intro and outro clips on the background's Animation.
		m_display.m_mergeBackground = Make("merge", typeof(Animation)).AddComponent<Sprite>();
		foreach (string clip in new[] { "intro", "outro" })
			m_display.m_mergeBackground.animation.AddClip(new AnimationClip(clip, 1f), "merge background " + clip);
		Engine.Frame();
	}

	[Fact]
	public void BarFollowsTheStateAndNamesTheItem() {
		// Apple fills slot 0 and Bell slot 1. Bell's count of 3 shows the second quantity sprite.
		m_haveA.Value = true;
		m_countB.Value = 3;
		Assert.Same(m_a.m_icon, m_slots[0].GetSpriteUV());
		Assert.Same(m_b.m_icon, m_slots[1].GetSpriteUV());
		Assert.Same(m_quantities[1], m_counts[1].GetSpriteUV());
		Transform tab = GameObject.Find("tab").transform;
		// With no hover yet the tab rests at -450, 100 below the slots.
		Assert.Equal(-450f, tab.position.y);
		// Hovering a slot names its item in a label, and a second later the tab has risen to -350.
		Hover(new Vector2(150f, -350f));
		Hover(m_slots[0].transform.position);
		Assert.Contains("Label: Apple", GUI.HostShown);
		Engine.RunSeconds(1f);
		Assert.Equal(-350f, tab.position.y);
		Hover(new Vector2(0f, 500f));
		Engine.RunSeconds(1f);
		Assert.Equal(-450f, tab.position.y);
		// Using Apple disables it, so Bell shifts down to slot 0 and slot 1 is cleared.
		m_usedA.Value = true;
		Assert.Same(m_b.m_icon, m_slots[0].GetSpriteUV());
		Assert.Null(m_slots[1].GetSpriteUV());
		AssertNoErrors();
	}

	/// <summary>A found sprite of item A, picked up by its action.</summary>
	void PickUpA() {
		// The found sprite starts at (0, 200) with the large UV. StartAction is what sets haveA.
		Sprite found = Make("found", typeof(GetItemAction)).AddComponent<Sprite>();
		found.transform.position = new Vector3(0f, 200f, 0f);
		found.SetSpriteUV(m_big);
		GetItemAction get = found.GetComponent<GetItemAction>();
		get.m_sprite = found;
		get.m_item = m_a;
		get.m_stateVar = m_haveA;
		get.StartAction();
	}

	[Fact]
	public void PickedUpItemFliesIntoItsSlot() {
		PickUpA();
		// One frame in, the variable is set but the slot stays empty while the sprite flies. Two
		// seconds later the slot holds the icon.
		Engine.Frame();
		Assert.True(m_haveA.Value);
		Assert.Null(m_slots[0].GetSpriteUV());
		Engine.RunSeconds(2f);
		Assert.Same(m_a.m_icon, m_slots[0].GetSpriteUV());
		AssertNoErrors();
	}

	[Fact]
	public void DroppedItemIsUsedOrFliesBack() {
		// The spot at (0, 100) takes Apple as its old cog, and usedA is its first used variable,
		// so placing Apple there sets it.
		CogSpot spot = Box("spot", new Vector3(0f, 100f, -10f), 100f, typeof(Sprite)).AddComponent<CogSpot>();
		spot.m_id = 1;
		spot.m_oldCog1 = m_a;
		spot.m_itemUsedVars = new[] { m_usedA, Var<StateBool>(), Var<StateBool>() };
		spot.m_cogPlacedHereVar = Var<StateBool>();
		spot.m_specialCogSlotVar = Var<StateInt>();
		spot.m_oldCogUV = Uv(100f);
		spot.m_placementSound = Clip("place", 1f);
		m_haveA.Value = true;
		m_countB.Value = 1;
		Engine.Frame();

		// Bell does not fit the spot. The cancel sound plays, its slot empties while the item
		// returns, and Bell is back within two seconds.
		Drag(m_slots[1].transform.position, new Vector2(0f, 100f));
		Assert.Null(m_slots[1].GetSpriteUV());
		Engine.RunSeconds(2f);
		Assert.Same(m_b.m_icon, m_slots[1].GetSpriteUV());
		// Apple fits, so usedA is set at once and Bell moves to slot 0. The spot's sprite takes
		// the old-cog UV, and place follows cancel.
		Drag(m_slots[0].transform.position, new Vector2(0f, 100f));
		Assert.True(m_usedA.Value);
		Assert.Same(m_b.m_icon, m_slots[0].GetSpriteUV());
		Assert.Same(spot.m_oldCogUV, spot.GetComponent<Sprite>().GetSpriteUV());
		Assert.Equal(new[] { "cancel", "place" }, Played);
		AssertNoErrors();
	}

	[Fact]
	public void HeldPartsMergeIntoANewItem() {
		// One merge needs Apple and Bell and grants Machine by setting merged. Through the item
		// definitions, that flag also disables both parts.
		m_display.m_merges = new[] { new ItemMerge { m_itemsRequired = new[] { m_a, m_b }, m_itemGranted = m_m, m_boolSet = m_merged } };
		m_haveA.Value = true;
		m_countB.Value = 1;
		// Six seconds covers the merge sequence. Afterwards Machine alone fills slot 0, and only
		// the assemble sound has played.
		Engine.RunSeconds(6f);
		Assert.True(m_merged.Value);
		Assert.Same(m_m.m_icon, m_slots[0].GetSpriteUV());
		Assert.Null(m_slots[1].GetSpriteUV());
		Assert.Equal(new[] { "assemble" }, Played);
		AssertNoErrors();
	}

	/// <summary>
	/// Shrinks the bar to a single slot, so a second held item has no visible place.
	/// </summary>
	void OneSlot() { m_display.m_itemGraphicSlots = new[] { m_slots[0] }; m_display.m_itemCountSlots = new[] { m_counts[0] }; }
	static float TabY() { return GameObject.Find("tab").transform.position.y; }

	[Fact]
	public void ItemPickedUpOutOfViewLandsAndReleasesTheBar() {
		// Bell holds the only slot before Apple is picked up. After three seconds the tab must be
		// back at -450, and clearing Bell's count brings Apple into slot 0.
		OneSlot();
		m_countB.Value = 1;
		PickUpA();
		Engine.RunSeconds(3f);
		Assert.Equal(-450f, TabY());
		m_countB.Value = 0;
		Assert.Same(m_a.m_icon, m_slots[0].GetSpriteUV());
		AssertNoErrors();
	}

	[Fact]
	public void PartAndProductOutOfViewStillMerge() {
		OneSlot();
		// The merge needs only Apple, while Bell's count keeps the one slot busy. It must still
		// set merged, end any skippable lockout and leave the tab lowered.
		m_display.m_merges = new[] { new ItemMerge { m_itemsRequired = new[] { m_a }, m_itemGranted = m_m, m_boolSet = m_merged } };
		m_countB.Value = 2;
		m_haveA.Value = true;
		Engine.RunSeconds(6f);
		Assert.True(m_merged.Value);
		Assert.False(SkippableLockout.Active());
		Assert.Equal(-450f, TabY());
		AssertNoErrors();
	}

	[Fact]
	public void BonusItemAndParadeItemsFlyToTheirTabsThenTheSceneIsLeft() {
		StateBool done = Var<StateBool>(), bonus = Var<StateBool>();
		// The bonus tab has one slot. The test expects its renderer hidden after the toy is
		// clicked and shown once the toy arrives, with a high attract rate so that happens
		// quickly.
		GameObject slot = Make("bonus slot", typeof(MeshRenderer));
		BonusItemTab tab = Make("bonus tab").AddComponent<BonusItemTab>();
		tab.m_items = new[] { slot };
		tab.m_vars = new[] { bonus };
		tab.m_bonusEffectPrefab = Make("effect");
		tab.m_findItemSound = Clip("bonus", 1f);
		tab.m_attractRate = 500f;
		GameObject toy = Box("toy", new Vector3(0f, 0f, -10f), 50f, typeof(Sprite), typeof(BonusItem));
		toy.GetComponent<BonusItem>().m_var = bonus;
		toy.GetComponent<Sprite>().SetSpriteUV(m_big);
		Sprite prefab = Make("parade item", typeof(BoxCollider), typeof(ItemParadeItem), typeof(Animation)).AddComponent<Sprite>();
		prefab.animation.clip = new AnimationClip("pop", 0.5f);
		// The parade object is built inactive and only switched on after all its fields are set.
		GameObject go = new GameObject("parade");
		go.active = false;
		ItemParade parade = go.AddComponent<ItemParade>();
		go.AddComponent<Animation>().clip = new AnimationClip("intro", 1f);
		parade.m_children = new GameObject[0];
		// The parade shows Apple with the large sprite and ends with haveA set. Parade items are
		// held to 50 by 50.
		parade.m_items = new[] { new ItemParadePair { item = m_a, largeSprite = m_big, m_stateVariable = m_haveA } };
		parade.m_itemPrefab = prefab;
		parade.m_maxItemSpriteSize = new Vector2(50f, 50f);
		parade.m_appearSFX = new[] { Clip("pop", 1f) };
		parade.m_setToTrueWhenDone = new[] { done };
		parade.m_exitNode = "Next";
		go.active = true;
		Engine.Frame();

		// Clicking the toy sets the bonus flag, while the tab's slot is still hidden.
		Click(toy);
		Assert.True(bonus.Value);
		Assert.False(slot.renderer.enabled);
		ItemParade.StartItemParade();
		// 1.2 s into the parade, the cloned item stands at y -40.
		Engine.RunSeconds(1.2f);
		Assert.Equal(-40f, GameObject.Find("parade item(Clone)").transform.position.y);
		// By 4 s the bonus slot shows and Apple is held in slot 0, but done is still false.
		Engine.RunSeconds(2.8f);
		Assert.True(slot.renderer.enabled);
		Assert.True(m_haveA.Value);
		Assert.Same(m_a.m_icon, m_slots[0].GetSpriteUV());
		Assert.False(done.Value);
		// After another 4 s done is set and the exit node's level is loaded.
		Engine.RunSeconds(4f);
		Assert.True(done.Value);
		Assert.Equal("Next", Engine.LoadedLevelName);
		AssertNoErrors();
	}
}
