/*
 * Keeps a row of inventory slots in step with game state. A state change rebuilds a list of held
 * items and their quantities, and the slot sprites are redrawn from that list. Units still flying
 * in are held back from their slot until they land. Clicking a slot puts the item on a cursor
 * follower and registers this object as the input interloper, so the next input-up tries the item
 * on any ItemUser under the pointer or flies it back to its slot. Each frame the display forces
 * the tab up while a registered ItemUser wants a held item, and it plays an assembly animation
 * once every item of a merge is held.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The static members reach the one scene instance through s_instance. Apart from
/// PleaseRebuildDisplay, TurnOff and TurnOn, they use it without a check, so Awake must have run
/// first.
/// </summary>
public class InventoryDisplay : MonoBehaviour, IProfileDependent, IStateListener, IInputInterloper {
	/// <summary>
	/// Every item the display can show. RebuildInternalList walks it in order, and Start subscribes
	/// to each item's enabler and disabler variables.
	/// </summary>
	public InventoryItem[] m_inventoryItems;
	/// <summary>
	/// The visible slots. Slot i shows display list entry i + m_scrollOffset, and this array must
	/// be as long as m_itemCountSlots or RebuildDisplay draws nothing.
	/// </summary>
	public Sprite[] m_itemGraphicSlots;
	public Sprite[] m_itemCountSlots;
	/// <summary>
	/// Count graphics indexed by quantity minus two: entry 0 is for 2, entry 1 for 3, and so on.
	/// </summary>
	public SpriteUV[] m_quantitySpriteUVs;
	/// <summary>
	/// Seconds the tab stays forced up after an acquisition fly lands, before DoneForceUpInventory.
	/// </summary>
	public float m_retractDelayAfterItemAnimation;
	public AudioClip m_getItemSound, m_cancelItemSound, m_assemblySFX;
	public CursorFollower m_inventoryItemCursorFollower;
	
	/// <summary>
	/// Checked in order each Update; the first merge whose required items all have a supposed
	/// quantity above zero starts ItemAssemblyCoroutine.
	/// </summary>
	public ItemMerge[] m_merges;
	public Sprite m_mergeBackground;
	public float m_mergeSpacing;
	/// <summary>
	/// m_mergeFlyTime is each actor's own fly time, and actor i starts i times m_mergePerItemDelay
	/// late.
	/// </summary>
	public float m_mergeFlyTime, m_mergePerItemDelay;
	public float m_mergeVerticalOffset;
	
	/// <summary>
	/// Takes the visible slot index, not the display list index.
	/// </summary>
	public static void MouseDownOnSlot(int slotNumber) {
		s_instance.MouseDownOnSlot_Instance(slotNumber);
	}
	
	public static void MouseOverSlot(int slotNumber){
		s_instance.MouseOverSlot_Instance(slotNumber);
	}
	
	/// <summary>
	/// Does nothing while no instance has been set by Awake.
	/// </summary>
	public static void PleaseRebuildDisplay() {
		if(s_instance) {
			s_instance.RebuildDisplay();
		}
	}
	
	private static InventoryDisplay s_instance;
	
	public float m_fadeDuration = 0.25f;
	/// <summary>
	/// Acquisition fly speed in world units per second; a fly's duration is its distance divided by
	/// this.
	/// </summary>
	public float m_attractRate = 500.0f;
	
	/// <summary>
	/// Animates the item acquisition. Used elsewhere.
	/// </summary>
	/// <param name='item'>
	/// Item.
	/// </param>
	/// <param name='trans'>
	/// Trans. Used to identify origin of animation.
	/// </param>
	/// <param name='uv'>
	/// Uv.Graphical representation when animation begins. Completes as icon at destination.
	/// </param>
	/// <param name='mat'>
	/// Mat. Used for SpriteMaterial when uv is being built.
	/// </param>
	/// <param name='stateVar'>
	/// The StateVariable that triggered this event, if any. Can pass null. Used to check
	/// VarQuantityEffect to mark down the quantity added.
	/// </param>
	public static Coroutine AnimateItemAcquisition(InventoryItem item, Transform trans, SpriteUV uv, SpriteMaterial mat, StateVariable stateVar) {
		AudioManager.PlaySFX(s_instance.m_getItemSound);
		// Runs on the singleton, so a caller can yield on the returned Coroutine to wait for the
		// fly and the retract delay.
		return s_instance.StartCoroutine(s_instance.AnimateItemAcquisitionCoroutine(item, trans, uv, mat, stateVar));
	}
	
	public static bool Hidden {
		set {
		}
	}
	
	public static void TurnOff() {
		if(s_instance != null)
			Hidden = true;
	}
	
	public static void TurnOn() {
		if(s_instance != null)
			Hidden = false;
	}
	
	/// <summary>
	/// Held items with their quantities. Existing entries are updated in place and new ones are
	/// appended, so an item keeps its position while it stays held.
	/// </summary>
	private List<InventoryDisplayItem> m_displayList = new List<InventoryDisplayItem>();
	
	// <summary>
	// Items with an animation in progress in some other function. RebuildDisplay
	// subtracts m_animatingItemCount from the quantity to actually display.
	// </summary>
	private Dictionary<InventoryItem, Vector3> m_animatingItemTarget = new Dictionary<InventoryItem, Vector3>();
	/// <summary>
	/// Concurrent acquisitions of one item add to the same count, and the entry is removed when it
	/// returns to zero.
	/// </summary>
	private Dictionary<InventoryItem, int> m_animatingItemCount = new Dictionary<InventoryItem, int>();
	
	/// <summary>
	/// Index of the display list entry shown in slot 0.
	/// </summary>
	private int m_scrollOffset;
	private InventoryItem m_currentlySelectedItem;
	public static InventoryItem CurrentlySelectedItem {
		get {
			return s_instance.m_currentlySelectedItem;
		}
		// A non-null value makes this object the input interloper, so the next InputUp comes here,
		// and shows the icon at the pointer. Null only hides the follower, because InputUp clears
		// the interloper itself.
		private set {
			s_instance.m_currentlySelectedItem = value;
			if(value != null) {
				HybridInput.RegisterInterloper(s_instance);
				
				s_instance.m_inventoryItemCursorFollower.SetSpriteUV(value.m_icon);
				s_instance.m_inventoryItemCursorFollower.gameObject.active = true;
				s_instance.m_inventoryItemCursorFollower.UpdatePosition();
			} else {
				s_instance.m_inventoryItemCursorFollower.gameObject.active = false;
			}
		}
	}
	public static void RegisterItemUser(ItemUser iu) { s_instance.m_registeredItemUsers.Add(iu); }
	public static void DeregisterItemUser(ItemUser iu) { s_instance.m_registeredItemUsers.Remove(iu); }
	private List<ItemUser> m_registeredItemUsers = new List<ItemUser>();
	
	/// <summary>
	/// Rebuilds m_displayList in three passes: collect items with a supposed quantity above zero,
	/// update or append them, then drop entries no longer held. For example, [A×1, B×2] with fresh
	/// quantities A 0, B 3, C 1 becomes [B×3, C×1].
	/// </summary>
	private void RebuildInternalList() {
		List<InventoryDisplayItem> freshlist = new List<InventoryDisplayItem>();
		
		for(int i = 0; i < m_inventoryItems.Length; i++) {
			// Should we have one of these things right now?
			int quantity = QuantityOughtToHave(m_inventoryItems[i]);
			
			if(quantity > 0) {
				// Add that item.
				
				freshlist.Add(new InventoryDisplayItem() {
					item = m_inventoryItems[i],
					quantity = quantity
				});
			}
		}
		
		// Entries are matched by item reference.
		for(int i = 0; i < freshlist.Count; i++) {
			// Are we updating something that already exists?
			InventoryDisplayItem idi = m_displayList.Find((InventoryDisplayItem idis) => { return idis.item == freshlist[i].item; });
			if(idi == null) {
				m_displayList.Add(freshlist[i]);
			} else {
				idi.quantity = freshlist[i].quantity;
			}
		}
		
		List<InventoryDisplayItem> termList = new List<InventoryDisplayItem>(); 
		for(int i = 0; i < m_displayList.Count; i++) {
			// Are we removing something that's supposed to be gone?
			InventoryDisplayItem idi = freshlist.Find((InventoryDisplayItem idis) => { return idis.item == m_displayList[i].item; });
			if(idi == null) {
				termList.Add(m_displayList[i]);
			}
		}
		
		// The tooltip may refer to a removed entry, so it is cleared whenever anything is removed.
		if(termList.Count > 0) {
			InventoryTab.SetTooltip(null);
		}
		for(int i = 0; i < termList.Count; i++) {
			m_displayList.Remove(termList[i]);
		}
		
		RebuildDisplay();
	}
	
	/// <summary>
	/// Redraws every visible slot from the display list without changing the list. Slots past its
	/// end fade out. An item with units in flight shows its quantity minus those units and records
	/// the slot as the fly target. The held item shows one fewer, and other items show their icon
	/// and a count.
	/// </summary>
	private void RebuildDisplay() {
		if(m_itemGraphicSlots.Length != m_itemCountSlots.Length) {
			Debug.LogWarning("Number of inventory graphic sprites not equal to number of inventory count sprites.");
			return;
		}
		
		// Change SpriteUV whereever necessary based on quantity.
		for(int i = 0; i < m_itemGraphicSlots.Length; i++) {
			int displayItemIndex = i + m_scrollOffset;
			if(displayItemIndex >= m_displayList.Count) {
				m_itemGraphicSlots[i].FadeToSpriteUV(null, m_fadeDuration);
				m_itemCountSlots[i].SetSpriteUV(null);
			} else {
				InventoryDisplayItem idi = m_displayList[displayItemIndex];
				
				if(m_animatingItemCount.ContainsKey(idi.item)) {
					int adjustedQuantity = m_animatingItemCount[idi.item];
					
					// When every held unit is still in flight, e.g. quantity 1 with 1 animating,
					// the slot stays empty until the fly lands.
					if(idi.quantity - adjustedQuantity == 0) {
						m_itemGraphicSlots[i].SetSpriteUV(null);
						m_itemCountSlots[i].SetSpriteUV(null);
					} else {
						m_itemGraphicSlots[i].SetSpriteUV(idi.item.m_icon);
						SetQuantity(idi.quantity - adjustedQuantity, m_itemCountSlots[i]);
					}
					
					// Recorded even for an emptied slot, so an acquisition fly knows where to go.
					m_animatingItemTarget[idi.item] = m_itemGraphicSlots[i].transform.position;
				} else if(m_currentlySelectedItem == idi.item) {
					// The picked-up unit is on the cursor, so one unit empties the slot and three
					// show a count of 2.
					if(idi.quantity == 1) {
						m_itemGraphicSlots[i].SetSpriteUV(null);
						m_itemCountSlots[i].SetSpriteUV(null);
					} else {
						m_itemGraphicSlots[i].SetSpriteUV(idi.item.m_icon);
						SetQuantity(idi.quantity - 1, m_itemCountSlots[i]);
					}
				} else {
					m_itemGraphicSlots[i].SetSpriteUV(idi.item.m_icon);
					if(m_displayList[i].quantity >= 2) {
						SetQuantity(idi.quantity, m_itemCountSlots[i]);
					} else {
						m_itemCountSlots[i].SetSpriteUV(null);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Maps a count to m_quantitySpriteUVs[quantity - 2]: 0 and 1 clear the sprite and 3 uses entry
	/// 1. A quantity with no entry, or a negative one, is logged and leaves the sprite unchanged.
	/// </summary>
	private void SetQuantity(int quantity, Sprite sprite) {
		if(quantity == 0 || quantity == 1) {
			sprite.SetSpriteUV(null);
		} else if(m_quantitySpriteUVs.Length <= quantity - 2 || quantity < 2) {
			Debug.Log("Non existent quantity graphic. No SpriteUV for " + quantity + " of something.");
		} else {
			sprite.SetSpriteUV(m_quantitySpriteUVs[quantity - 2]);
		}
	}
	
	private int QuantityOughtToHave(InventoryItem item) {
		return item.SupposedQuantity();
	}
	
	/// <summary>
	/// Clicking the selected item deselects it, clicking another item switches the selection, and
	/// clicks on empty slots are ignored.
	/// </summary>
	private void MouseDownOnSlot_Instance(int slotNumber) {
		if(slotNumber + m_scrollOffset >= m_displayList.Count) {
			return;
		}
		
		InventoryTab.SetTooltip(m_displayList[slotNumber]);
		
		if(CurrentlySelectedItem == m_displayList[slotNumber + m_scrollOffset].item) {
			CurrentlySelectedItem = null;
		} else {
			CurrentlySelectedItem = m_displayList[slotNumber + m_scrollOffset].item;
		}
		
		RebuildDisplay();
	}
	
	private void MouseOverSlot_Instance(int slotNumber) {
		if(slotNumber + m_scrollOffset >= m_displayList.Count) {
			return;
		}
		
		InventoryTab.SetTooltip(m_displayList[slotNumber]);
	}
	
	/// <summary>
	/// Flies a temporary sprite from trans to the item's slot, scaling it toward the icon's size.
	/// The item's animating count rises by VarQuantityEffect(stateVar) first, so RebuildDisplay
	/// hides those units and records the slot target. It falls after landing, so the slot fills
	/// only when the sprite arrives.
	/// </summary>
	private IEnumerator AnimateItemAcquisitionCoroutine(InventoryItem item, Transform trans, SpriteUV spriteUV, SpriteMaterial material, StateVariable stateVar) {
		if(trans == null || item == null) {
			Debug.LogWarning("Can't animate item acquisition without item and transform.");
			yield break;
		}
		
		// Raised only after the null check, so the early exit needs no matching
		// DoneForceUpInventory.
		InventoryTab.ForceUpInventory();
		
		if(m_animatingItemCount.ContainsKey(item)) {
			m_animatingItemCount[item] += item.VarQuantityEffect(stateVar);
		} else {
			m_animatingItemCount[item] = item.VarQuantityEffect(stateVar);
		}
		
		GameObject go = new GameObject("Inventory Pickup Actor " + item.name, typeof(Sprite));
		Sprite sprite = go.GetComponent<Sprite>();
		sprite.SpriteMaterial = material;
		sprite.SetSpriteUV(spriteUV);
		sprite.transform.position = trans.position;
		sprite.transform.localScale = trans.localScale;
		sprite.transform.eulerAngles = trans.eulerAngles;
		
		Vector3 startScale = go.transform.localScale;
		// Uniform end scale that fits the start graphic to the icon: a 128x64 graphic and a 64x64
		// icon give min(0.5, 1) = 0.5.
		float scale = Mathf.Min(item.m_icon.size.x / spriteUV.size.x, item.m_icon.size.y / spriteUV.size.y);
		Vector3 endScale = new Vector3(scale, scale, 1);
		
		// This rebuild is what fills m_animatingItemTarget for an item that has a visible slot.
		RebuildDisplay();
		if(!m_animatingItemTarget.ContainsKey(item)) {
			// An item scrolled out of view past the last slot has no slot of its own; it flies to the last one.
			m_animatingItemTarget[item] = m_itemGraphicSlots[m_itemGraphicSlots.Length - 1].transform.position;
		}
		
		Vector3 start = go.transform.position;
		// Depth is taken from the target, so the fly moves only in x and y.
		start.z = m_animatingItemTarget[item].z;
		Vector3 end = m_animatingItemTarget[item];
		
		float distance = (start - m_animatingItemTarget[item]).magnitude;
		// For example, 300 units at an attract rate of 500 gives 0.6 seconds.
		float duration = distance / m_attractRate;
		
		for(float t = 0; t < duration; t += Time.deltaTime) {
			// OnLevelWasLoaded clears the targets, and a level load can destroy the actor; either
			// one ends the fly early.
			if(!m_animatingItemTarget.ContainsKey(item) || !go) {
				break;
			}
			
			float u = t / duration;
			
			end = m_animatingItemTarget[item];
			go.transform.position = Vector3.Lerp(start, end, Mathf.SmoothStep(0, 1, u));
			go.transform.localScale = Vector3.Lerp(startScale, endScale, Mathf.SmoothStep(0, 1, u));
			
			yield return 1;
		}
		
		// Guarded because a level load may have cleared the counts mid-fly. Subtracting the same
		// VarQuantityEffect keeps concurrent flies of one item balanced.
		if(m_animatingItemCount.ContainsKey(item)) {
			m_animatingItemCount[item] -= item.VarQuantityEffect(stateVar);
			
			if(m_animatingItemCount[item] == 0) {
				m_animatingItemCount.Remove(item);
			}
		}
		
		if(go) {
			Destroy(go);
		}
		
		RebuildDisplay();
		
		yield return new WaitForSeconds(m_retractDelayAfterItemAnimation);
		InventoryTab.DoneForceUpInventory();
	}
	
	/// <summary>
	/// Called for changes to the variables Start subscribed to.
	/// </summary>
	public void OnStateChange() {
		RebuildInternalList();
	}
	
	public bool InputDown(Vector2 inputPosition, GameObject hitObject) { return false; }
	public bool InputDrag(Vector2 inputPosition, GameObject hitObject) { return false; }
	/// <summary>
	/// Ends a drag: clears the interloper, then tries the held item on each ItemUser of the hit
	/// object until one accepts. If none accepts, the cursor sprite flies back to its slot with the
	/// cancel sound. Returns false when nothing was held, or when some user reported WrongItem and
	/// none accepted.
	/// </summary>
	public bool InputUp(Vector2 inputPosition, GameObject hitObject) {
		HybridInput.RegisterInterloper(null);
		
		if(m_currentlySelectedItem == null) {
			return false;
		}
		
		bool hitItemUser = false;
		// Puts the item back in inventory, animates it if true.
		bool noGo = true;
		if(hitObject != null) {
			ItemUser[] itemUsers = hitObject.GetComponents<ItemUser>();
			if(itemUsers.Length > 0) {
				for(int i = 0; i < itemUsers.Length; i++) {
					ItemUsage usage = itemUsers[i].TryUsing(m_currentlySelectedItem);
					if(usage == ItemUsage.Accepted) {
						// Acceptance overrides any earlier WrongItem and stops the loop.
						hitItemUser = false;
						noGo = false;
						break;
					} else if(usage == ItemUsage.WrongItem) {
						hitItemUser = true;
					}
					
					noGo = true;
				}
			} else {
				InventoryButton ib = hitObject.GetComponent<InventoryButton>();
				if(ib != null) {
					if(ib.SlotNumber + m_scrollOffset >= m_displayList.Count || m_displayList[ib.SlotNumber + m_scrollOffset].item != m_currentlySelectedItem) {
						noGo = true;
					}
				}
			}
		}
		
		if(noGo) {
			AudioManager.PlaySFX(m_cancelItemSound);
			
			// Instead of recreating the graphic and re-animating it,
			// take the current item grab graphic and return it.
			StartCoroutine(AnimateItemAcquisitionCoroutine(CurrentlySelectedItem,
															m_inventoryItemCursorFollower.transform,
															m_inventoryItemCursorFollower.GetComponent<Sprite>().GetSpriteUV(),
															m_inventoryItemCursorFollower.GetComponent<Sprite>().SpriteMaterial,
															null));
		}
		
		// The return fly has already run to its first yield, so its count is registered and this
		// rebuild keeps the landing unit hidden.
		CurrentlySelectedItem = null;
		
		RebuildDisplay();
		
		return !hitItemUser;
	}
	
	/// <summary>
	/// Only the first instance becomes s_instance; later ones log a warning but still register with
	/// ProfileManager.
	/// </summary>
	private void Awake() {
		if(s_instance != null) {
			Debug.LogWarning("Multiple instances of InventoryDisplay singleton.");
		} else {
			s_instance = this;
		}
		ProfileManager.RegisterDependent(this);
	}
	
	public void ProfileReset() {
		PleaseRebuildDisplay();
	}
	
	/// <summary>
	/// Drops in-flight counts and targets, which ends running flies on their next frame. It also
	/// clears the forced-up flag without calling DoneForceUpInventory.
	/// </summary>
	private void OnLevelWasLoaded() {
		m_animatingItemTarget.Clear();
		m_animatingItemCount.Clear();
		m_forcedInventoryUp = false;
	}
	
	/// <summary>
	/// Subscribes to all four variable lists of every item so that any change rebuilds the list,
	/// then builds it once. A null item or null list is logged and skipped.
	/// </summary>
	private void Start() {
		// Hook into enplacedness changes for each item.
		for(int i = 0; i < m_inventoryItems.Length; i++) {
			InventoryItem item = m_inventoryItems[i];
			if(item == null) {
				Debug.LogError("There's a null item in the inventory display item list. List needs to be rebuilt.");
				continue;
			}
			
			if(item.m_enablers == null) {
				Debug.LogError("No enablers for " + item.name);
			} else {
				for(int j = 0; j < item.m_enablers.Length; j++) {
					StateManager.Subscribe(item.m_enablers[j], this);
				}
			}
			
			if(item.m_disablers == null) {
				Debug.LogError("No disablers for " + item.name);
			} else {
				for(int j = 0; j < item.m_disablers.Length; j++) {
					StateManager.Subscribe(item.m_disablers[j], this);
				}
			}
			
			if(item.m_intEnablers == null) {
				Debug.LogError("No enablers for " + item.name);
			} else {
				for(int j = 0; j < item.m_intEnablers.Length; j++) {
					StateManager.Subscribe(item.m_intEnablers[j], this);
				}
			}
			
			if(item.m_intDisablers == null) {
				Debug.LogError("No disablers for " + item.name);
			} else {
				for(int j = 0; j < item.m_intDisablers.Length; j++) {
					StateManager.Subscribe(item.m_intDisablers[j], this);
				}
			}
		}
		
		RebuildInternalList();
	}
	
	/// <summary>
	/// Polled every frame: forces the tab up while a registered user desires a held item. It
	/// launches at most one merge, and only while none is running and no SkippableLockout is
	/// active.
	/// </summary>
	private void Update() {
		bool anyoneCare = false;
		foreach(InventoryDisplayItem item in m_displayList) {
			if(m_registeredItemUsers.Exists((ItemUser iu) => { return iu.DesiredItems().Contains(item.item); })) {
				anyoneCare = true;
				break;
			}
		}
		
		// The flag pairs each ForceUpInventory with one DoneForceUpInventory; a lockout delays
		// only the raise, not the release.
		if(anyoneCare && !m_forcedInventoryUp && !SkippableLockout.Active()) {
			m_forcedInventoryUp = true;
			InventoryTab.ForceUpInventory();
		} else if(!anyoneCare && m_forcedInventoryUp) {
			m_forcedInventoryUp = false;
			InventoryTab.DoneForceUpInventory();
		}
		
		if(!m_mergeInProgress && !SkippableLockout.Active()) {
			foreach(ItemMerge im in m_merges) {
				// Uses supposed quantities rather than the display list, so a merge can start
				// while its parts are still flying in.
				bool startItHoney = Array.TrueForAll(im.m_itemsRequired, (InventoryItem i) => { return i.SupposedQuantity() > 0; } );
				if(startItHoney) {
					StartCoroutine(ItemAssemblyCoroutine(im));
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// True while Update holds one ForceUpInventory on the tab.
	/// </summary>
	private bool m_forcedInventoryUp = false;
	
	/// <summary>
	/// Plays a merge. It waits for flies of the parts, then hides the parts by marking their full
	/// quantities as animating. Actors fly from the slots into a centred row, then to x = 0 while
	/// brightening. Finally it sets m_boolSet, rebuilds the list and flies the granted item to its
	/// slot. The lockout and m_mergeInProgress are held throughout.
	/// </summary>
	protected IEnumerator ItemAssemblyCoroutine(ItemMerge im) {
		SkippableLockout.Add();
		m_mergeInProgress = true;
		// Waits until no part is still in flight, since the counts set below overwrite theirs.
		while(Array.Exists(im.m_itemsRequired, (InventoryItem i) => { return m_animatingItemCount.ContainsKey(i); })) {
			yield return 1;
		}
		
		if(im.m_sayThis != null) {
			Subtitles.PlaySubtitle(im.m_sayThis);
		}
		
		m_mergeBackground.animation.Play("merge background intro");
		InventoryTab.ForceUpInventory();
		
		yield return new WaitForSeconds(1);
		
		Sprite[] graphics = new Sprite[im.m_itemsRequired.Length];
		for(int i = 0; i < graphics.Length; i++) {
			InventoryItem seek = im.m_itemsRequired[i];
			for(int j = 0; j < m_displayList.Count; j++) {
				if(m_displayList[j].item == seek) {
					// Slot index is the list index minus the scroll offset; a required item
					// scrolled out of view past the last slot starts from the last slot.
					graphics[i] = m_itemGraphicSlots[Mathf.Min(j - m_scrollOffset, m_itemGraphicSlots.Length - 1)];
					break;
				}
			}
			if(!graphics[i]) {
				Debug.Log("Item not displayed during assembly?");
			}
		}
		
		foreach(InventoryItem item in im.m_itemsRequired)
		{
			// Marking the whole quantity as animating makes RebuildDisplay empty those slots while
			// the actors fly.
			m_animatingItemCount[item] = item.SupposedQuantity();
		}
		
		GameObject[] actors = new GameObject[graphics.Length];
		for(int i = 0; i < actors.Length; i++) {
			GameObject actor = new GameObject("Item Merge Actor " + i, typeof(Sprite));
			Sprite actorSprite = actor.GetComponent<Sprite>();
			actorSprite.SpriteMaterial = graphics[i].SpriteMaterial;
			actorSprite.SetSpriteUV(im.m_itemsRequired[i].m_icon);
			actorSprite.transform.position = new Vector3(graphics[i].transform.position.x, graphics[i].transform.position.y, m_mergeBackground.transform.position.z - 5);
			actorSprite.transform.localScale = graphics[i].transform.localScale;
			actorSprite.transform.eulerAngles = graphics[i].transform.eulerAngles;
			actors[i] = actor;
		}
		
		RebuildDisplay();
		
		Vector3[] starts = new Vector3[actors.Length];
		Vector3[] ends = new Vector3[actors.Length];
		for(int i = 0; i < starts.Length; i++) {
			starts[i] = actors[i].transform.position;
			// A row centred on x = 0: with 3 actors at spacing 2, x is 2, 0 and -2, so the first
			// part goes rightmost.
			ends[i] = new Vector3(m_mergeSpacing * (actors.Length - 1) * 0.5f - m_mergeSpacing * i, m_mergeVerticalOffset, actors[i].transform.position.z);
		}
		
		// The last actor starts (n - 1) delays late: 3 actors with fly time 1 and delay 0.25 take
		// 1.5 seconds.
		float duration = m_mergeFlyTime + (actors.Length - 1) * m_mergePerItemDelay;
		for(float t = 0; t < duration; t += Time.deltaTime) {
			for(int i = 0; i < actors.Length; i++) {
				if(!actors[i]) {
					continue;
				}
				
				// The clamp holds actors that haven't started at their slot and finished ones at
				// their end.
				float u = Mathf.Clamp01((t - m_mergePerItemDelay * i) / m_mergeFlyTime);
				actors[i].transform.position = Vector3.Lerp(starts[i], ends[i], Mathf.SmoothStep(0, 1, u));
			}
			yield return 1;
		}
		
		AudioManager.PlaySFX(m_assemblySFX);
		
		// One second of converging on x = 0 while the colour rises from half to full white.
		for(float t = 0; t < 1; t += Time.deltaTime) {
			for(int i = 0; i < actors.Length; i++) {
				actors[i].renderer.material.color = Color.white * Mathf.Lerp(0.5f, 1, t);
				actors[i].transform.position = Vector3.Lerp(ends[i], new Vector3(0, m_mergeVerticalOffset, actors[i].transform.position.z), t);
			}
			yield return 1;
		}
		
		foreach(InventoryItem item in im.m_itemsRequired)
		{
			m_animatingItemCount.Remove(item);
		}
		for(int i = 0; i < actors.Length; i++) {
			Destroy(actors[i]);
		}
		
		// The list is rebuilt after the bool is set, so the quantities it reads reflect it.
		im.m_boolSet.Value = true;
		RebuildInternalList();
		// Hides the granted item's slot contents until its fly lands.
		m_animatingItemCount[im.m_itemGranted] = im.m_itemGranted.SupposedQuantity();
		
		Sprite newGraphic = null;
		for(int i = 0; i < m_displayList.Count; i++) {
			if(m_displayList[i].item == im.m_itemGranted) {
				// Granted out of view past the last slot, it lands in the last slot.
				newGraphic = m_itemGraphicSlots[Mathf.Min(i - m_scrollOffset, m_itemGraphicSlots.Length - 1)];
				break;
			}
		}
		GameObject newItem = new GameObject("Item Merge Actor", typeof(Sprite));
		Sprite sprite = newItem.GetComponent<Sprite>();
		sprite.SpriteMaterial = newGraphic.SpriteMaterial;
		sprite.SetSpriteUV(im.m_itemGranted.m_icon);
		sprite.transform.position = new Vector3(0, m_mergeVerticalOffset, newGraphic.transform.position.z);
		sprite.transform.localScale = newGraphic.transform.localScale;
		RebuildDisplay();
		
		for(float t = 0; t < 1; t += Time.deltaTime) {
			sprite.renderer.material.color = Color.white * Mathf.Lerp(1, 0.5f, t);
			yield return 1;
		}
		
		// The slot graphic is left at half white, the tint the new sprite ends at.
		newGraphic.renderer.material.color = Color.white * 0.5f;
		
		Vector3 start = newItem.transform.position;
		Vector3 end = newGraphic.transform.position;
		
		for(float t = 0; t < m_mergeFlyTime; t += Time.deltaTime) {
			float u = t / m_mergeFlyTime;
			newItem.transform.position = Vector3.Lerp(start, end, Mathf.SmoothStep(0, 1, u));
			yield return 1; 
		}
		
		m_animatingItemCount.Remove(im.m_itemGranted);
		Destroy(newItem);
		RebuildDisplay();
		
		InventoryTab.DoneForceUpInventory();
		m_mergeBackground.animation.Play("merge background outro");
		
		m_mergeInProgress = false;
		// Released last, matching the Add at the start.
		SkippableLockout.Subtract();
	}
	
	private bool m_mergeInProgress;
}

/// <summary>
/// Data for one merge: when every required item is held, the assembly plays, m_boolSet is set and
/// m_itemGranted flies in; m_sayThis is optional.
/// </summary>
[Serializable()]
public class ItemMerge {
	public InventoryItem[] m_itemsRequired;
	public InventoryItem m_itemGranted;
	public StateBool m_boolSet;
	public SubtitledAudio m_sayThis;
}

/// <summary>
/// Base class for objects that take dragged items. InputUp calls TryUsing on each of these on the
/// hit object, and Update reads DesiredItems to decide whether to force the tab up.
/// </summary>
public abstract class ItemUser : MonoBehaviour {
	public abstract ItemUsage TryUsing(InventoryItem item);
	public abstract List<InventoryItem> DesiredItems();
	
	/// <summary>
	/// Keeps OnEnable, which Unity runs before Start, from registering a second time on first
	/// activation.
	/// </summary>
	protected bool m_started;
	
	/// <summary>
	/// Registration happens in Start and again on every re-enable; removal in OnDisable.
	/// </summary>
	protected virtual void Start() {
		InventoryDisplay.RegisterItemUser(this);
		m_started = true;
	}
	
	protected virtual void OnEnable() {
		if(m_started) InventoryDisplay.RegisterItemUser(this);
	}
	
	protected virtual void OnDisable() {
		InventoryDisplay.DeregisterItemUser(this);
	}
}
