using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One per hidden-object scene, parent of its HiddenObjects. The objects are listed in an order
/// shuffled from the profile's seed, each click finds one, and the last one found starts the
/// scene's ItemParade. It is the scene's hint user: a hint rings an object still to find.
/// </summary>
[AddComponentMenu("Hidden Object Scenes/HiddenObjectScene")]
public class HiddenObjectScene : MonoBehaviour, IHintUser {
	public HiddenObjectLabelList m_labelList;
	public HOListTouchScroller m_listScroller;
	public HOHintRing m_hintRingPrefab;
	public AudioClip m_pickupSound;
	public Vector2 m_flydownTarget = new Vector2(0f, -384f);	// The inventory bar, bottom centre.
	public float m_flydownTime = 1f;

	protected static HiddenObjectScene s_instance;

	protected HiddenObject[] m_objects;								// In chosen order.
	protected List<HiddenObject> m_found = new List<HiddenObject>();
	protected Dictionary<string, int> m_labelIndex = new Dictionary<string, int>();
	protected SpriteUV[] m_strikeoutUVs;
	protected int m_collecting;										// Found objects still on their way.

	public static bool InHiddenObjectScene() {
		return s_instance;
	}

	/// <summary>
	/// A click on a hidden object; clicks on one already found are ignored.
	/// </summary>
	public static void GetObject(HiddenObject hiddenObject) {
		s_instance.Find(hiddenObject);
	}

	/// <summary>
	/// The cheat: finds every object still to find.
	/// </summary>
	public static void GetAllObjects() {
		foreach(HiddenObject ho in s_instance.m_objects) GetObject(ho);
	}

	/// <summary>
	/// Flies the item to the inventory bar (keeping its depth) and hides it there; the Coroutine
	/// ends when it has arrived.
	/// </summary>
	public static Coroutine StandardItemFlydown(Transform item) {
		return s_instance.StartCoroutine(s_instance.Flydown(item));
	}

	protected void Awake() {
		s_instance = this;
	}

	protected void OnDisable() {
		if(s_instance == this) s_instance = null;
		if(HintStatus.RegisteredHintUser == this) HintStatus.RegisteredHintUser = null;
	}

	protected void Start() {
		HintStatus.RegisteredHintUser = this;

		// Stable for a profile: the same seed gives the same order on every visit.
		m_objects = GetComponentsInChildren<HiddenObject>();
		Randomx.Shuffle(m_objects, new System.Random(StateManager.HOSeed()).Next);

		// Labels are filled in chosen order; objects of one name share a label.
		HiddenObjectLabel[] labels = m_labelList.Labels;
		for(int i = 0; i < m_objects.Length; i++) {
			m_objects[i].ChosenIndex = i;
			string name = m_objects[i].m_name;
			if(!m_labelIndex.ContainsKey(name)) m_labelIndex[name] = m_labelIndex.Count;
			labels[m_labelIndex[name]].Add(name);
		}
		foreach(int index in m_labelIndex.Values) labels[index].UpdateName();

		// The strike-outs keep the look set in the scene but stay hidden until their label is done.
		Sprite[] strikeouts = m_labelList.Strikeouts;
		m_strikeoutUVs = new SpriteUV[strikeouts.Length];
		for(int i = 0; i < strikeouts.Length; i++) {
			m_strikeoutUVs[i] = strikeouts[i].GetSpriteUV();
			strikeouts[i].SetSpriteUV(null);
		}
	}

	protected void Find(HiddenObject ho) {
		if(m_found.Contains(ho)) return;
		m_found.Add(ho);

		int index = m_labelIndex[ho.m_name];
		HiddenObjectLabel label = m_labelList.Labels[index];
		label.Remove();
		if(label.UpdateName()) m_labelList.Strikeouts[index].SetSpriteUV(m_strikeoutUVs[index]);
		m_listScroller.ScrollToShow(label.transform.localPosition);

		AudioManager.PlaySFX(HiddenObjectOnFound.CheckPickupSoundOverride(ho) ? HiddenObjectOnFound.GetPickupSoundOverride(ho) : m_pickupSound);
		StartCoroutine(Collect(ho));
	}

	/// <summary>
	/// Runs the object's own on-found effect or the standard flydown; the scene is done when the
	/// last object has been found and every found one has arrived.
	/// </summary>
	protected IEnumerator Collect(HiddenObject ho) {
		m_collecting++;
		if(HiddenObjectOnFound.Exists(ho)) {
			yield return HiddenObjectOnFound.OnFound(ho);
		} else {
			yield return StandardItemFlydown(ho.transform);
		}
		m_collecting--;
		if(m_collecting == 0 && m_found.Count == m_objects.Length) {
			ItemParade.StartItemParade();
		}
	}

	protected IEnumerator Flydown(Transform item) {
		Vector3 start = item.position;
		Vector3 end = new Vector3(m_flydownTarget.x, m_flydownTarget.y, start.z);
		for(float t = 0f; t < m_flydownTime; t += Time.deltaTime) {
			item.position = Vector3.Lerp(start, end, Mathf.SmoothStep(0f, 1f, t / m_flydownTime));
			yield return 1;
		}
		item.position = end;
		item.gameObject.active = false;
	}

	public HintMode GetHintMode() {
		return HintMode.HINT;
	}

	/// <summary>
	/// Rings the first object in chosen order still to find; with none left the challenge graph
	/// gives the hint.
	/// </summary>
	public HintUsageMode OnHintRequest() {
		foreach(HiddenObject ho in m_objects) {
			if(!m_found.Contains(ho)) {
				Instantiate(m_hintRingPrefab, ho.transform.position, Quaternion.identity);
				return HintUsageMode.CONSUME;
			}
		}
		return HintUsageMode.FALLTHROUGH;
	}
}
