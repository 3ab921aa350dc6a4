using UnityEngine;
using System.Collections;
using System.Linq;

[AddComponentMenu("Inventory/Item Parade")]
public class ItemParade : MonoBehaviour
{
	public const float 	m_initialAutoCollectDelay	= 0.6f;		// Time to wait after intro is done before starting collection.
	public const float 	m_perItemAutoCollectDelay	= 0.5f;		// Time to wait between picking up each item before collection.
	
	public float 		m_spread 					= 200f;		// Delta-x per item.
	public float 		m_itemVerticalPosition 		= -40f;		// Delta-y from top.
	public float		m_exitNodeDelay				= 4f;		// Time after last item acquired to leave the scene.
	
	public StateBool[]	m_setToTrueWhenDone;					// Variables to get set to true when we're done with things.
	public Vector2		m_maxItemSpriteSize;					// Max sprite size after which a scaler is added.
	public ItemParadePair[]	m_items;							// Items to collect!
	public string 		m_exitNode;								// Where to go when done.
	public Sprite 		m_itemPrefab;							// What to spawn to acquire items.
	public GameObject[]	m_children;								// Object to enable when activating.
	public SubtitledAudio	m_subtitle;							// Subtitle to play while things are popping.
	public AudioClip[] 	m_appearSFX;							// SFX to play for each item appearance.
	protected int 		m_currentSFX;							// SFX to play next.
	
	protected int		m_itemsPickedUp					= 0;	// Total number of items we've picked up.
	protected float		m_itemsFinishedTime;					// Time that we finished picking up items.
	
	protected static ItemParade	m_instance;						// There is only one Item Parade.
		
	/// <summary>
	/// True while an ItemParade is awake and enabled; OnDisable clears it.
	/// </summary>
	public static bool ItemParadeExists
	{
		get { return m_instance; }
	}
	
	public static void StartItemParade()
	{
		if (!m_instance)
		{
			Debug.LogError("Asked for Item Parade when there is none.");
			return;
		}
		
		for (int i = 0; i < m_instance.m_children.Length; i++)
			m_instance.m_children[i].SetActiveRecursively(true);
		
		m_instance.StartCoroutine(m_instance.Appear ());
	}
	
	// Something picked up an item.
	public static void PickedUpItem()
	{
		// Each collected item must call this exactly once, or the finish time is never set or is
		// set too early.
		m_instance.m_itemsPickedUp++;
		if (m_instance.m_itemsPickedUp >= m_instance.m_items.Length)
			m_instance.m_itemsFinishedTime = Time.time;
	}
	
	// Waits until we've got everything we need to get out of the scene.
	protected static IEnumerator LeaveSceneWhenReady()
	{
		// Wait until we've picked up all items and 
		// done nothing for a while.
		while (m_instance.m_itemsPickedUp < m_instance.m_items.Length
				|| Time.time < m_instance.m_itemsFinishedTime + m_instance.m_exitNodeDelay
				|| Subtitles.IsPlaying())
		{
			yield return 0;	
		}
		
		// Set all variables to true.
		for (int i = 0; i < m_instance.m_setToTrueWhenDone.Length; i++)
			m_instance.m_setToTrueWhenDone[i].Value = true;
		
		// Release the skip lockout and go to the exit scene.
		SkippableLockout.Subtract();
		// If any item goes to the scroll, the scene is left when the scroll closes instead of
		// straight away.
		if (System.Array.Exists(
				m_instance.m_items, 
				delegate(ItemParadePair ipp) { return ipp.m_takeToScroll; } ))
		{
			Scroll.Open = true;
			Scroll.EjectToOnClose = m_instance.m_exitNode;
		}
		else
		{
			SceneLoader.LoadSceneThroughBlack(m_instance.m_exitNode);
		}
	}
	
	/// <summary>
	/// Children stay hidden until StartItemParade activates them.
	/// </summary>
	protected void Awake()
	{
		m_instance = this;
		for (int i = 0; i < m_children.Length; i++)
			m_children[i].SetActiveRecursively(false);
	}
	
	protected void OnDisable()
	{
		m_instance = null;	
	}
	
	protected IEnumerator Appear()
	{	
		// Lock out skipping.
		SkippableLockout.Add();
	
		// Start subtitles.
		if (m_subtitle)
			Subtitles.PlaySubtitle(m_subtitle);
		
		// Start intro animation.
		float introStartTime = Time.time;
		animation.Play();
		// The items only start popping after the whole intro clip has played.
		yield return new WaitForSeconds(animation.clip.length);
		
		// Create and animate sprites for each item.
		Sprite[] collectables = new Sprite[m_items.Length];
		for (int i = 0; i < m_items.Length; i++)
		{
			// Create a game object with the large sprite of the item.
			Vector3 itemPosition = new Vector3(((1 - m_items.Length) / 2f + i) * m_spread, 
				m_itemVerticalPosition, -2200f);
			Sprite itemSprite = (Sprite)Instantiate(
				m_itemPrefab,
				itemPosition,
				Quaternion.identity);
			
			collectables[i] = itemSprite;
				
			itemSprite.SetSpriteUV(m_items[i].largeSprite);		
			itemSprite.AlignToScreen();
			
			ItemParadeItem itemParadeItem = itemSprite.GetComponent<ItemParadeItem>();
			
			itemParadeItem.m_item = m_items[i].item;
			itemParadeItem.m_sprite = itemSprite;
			itemParadeItem.m_stateVariable = m_items[i].m_stateVariable;
			itemParadeItem.m_takeToScroll = m_items[i].m_takeToScroll;
			
			// Ignore-raycast layer while the item animates, so it cannot be collected
			// mid-animation; it is reset to layer 0 once the animation ends.
			itemSprite.gameObject.layer = Layer.IgnoreRaycast;
			
			BoxCollider itemCollider = itemSprite.GetComponent<BoxCollider>();
			itemCollider.size = new Vector3(itemSprite.m_spriteUV.size.x, itemSprite.m_spriteUV.size.y, 0);
			
			// Add a scaler if necessary to fit on screen.
			float oversizeRatio = Mathf.Max(itemSprite.m_spriteUV.size.x / m_maxItemSpriteSize.x,
				itemSprite.m_spriteUV.size.y / m_maxItemSpriteSize.y);
			// A sprite at most m_maxItemSpriteSize on both axes gets no holder. One 400 wide
			// against a max of 200 gets ratio 2 and a holder scaled to 0.5.
			GameObject spriteScaler = null;
			if (oversizeRatio > 1)
			{
				spriteScaler = new GameObject(itemSprite.name + " Holder");	
				spriteScaler.transform.position = itemSprite.transform.position;
				itemSprite.transform.parent = spriteScaler.transform;
				spriteScaler.transform.localScale = 
					new Vector3(1 / oversizeRatio, 1 / oversizeRatio, 1);
			}
		
			// Play its animation and wait for it to finish.
			itemSprite.animation.Play();
			// Appear sounds cycle through m_appearSFX; the array must not be empty or the modulo
			// divides by zero.
			AudioManager.PlaySFX(m_appearSFX[m_currentSFX++ % m_appearSFX.Length]);
			while (itemSprite.animation.isPlaying)
				yield return 0;
			
			// Unparent from the holder so we don't delete it.
			if (spriteScaler)
			{
				itemSprite.transform.parent = null;
				Destroy(spriteScaler);
			}
			
			// Set it back to game layer.
			itemSprite.gameObject.layer = Layer.Default;
		}
		
	
		// Compute skippable time and wait until we get a chance to skip.
		float introEndTime = Time.time;
		// The wait stretches the collection so that collecting, plus the exit delay, ends with the
		// subtitle, but never drops below the initial delay. Example: a 10 s subtitle, a 2 s intro
		// and three items give 10 - 2 - 0.6 - 1.5 - 4 = 1.9 s.
		if (m_subtitle)
		{
			yield return new WaitForSeconds(
				Mathf.Max(m_initialAutoCollectDelay,
					m_subtitle.Duration() - (introEndTime - introStartTime) 
						- m_initialAutoCollectDelay 
						- m_perItemAutoCollectDelay * m_items.Length
						- m_exitNodeDelay));
		}
		else
		{
			yield return new WaitForSeconds(m_initialAutoCollectDelay);	
		}
		
		// Collect each item in turn.
		for (int i = 0; i < collectables.Length; i++)
		{
			// Collect ignores repeat calls, so an item the player already took is not counted
			// twice here.
			collectables[i].GetComponent<ItemParadeItem>().Collect();
			yield return new WaitForSeconds(m_perItemAutoCollectDelay);
		}
		
		// Start a new coroutine to leave the scene for us once we've gotten all the items.
		StartCoroutine(LeaveSceneWhenReady());
	}
}
