/*
 * Button that toggles the book, glows while the journal has unread pages, and animates a collected
 * journal item flying into it. CollectJournalItem plays a sound and starts a coroutine on the
 * stored instance. The coroutine moves and shrinks a temporary sprite toward the button, destroys
 * it, then plays the button's animation.
 */
using UnityEngine;
using System.Collections;

public class BookButton : MonoBehaviour
{
	public Sprite m_newEntryGlow = null;
	public AudioClip m_journalItemAdded = null;
	public float m_attractRate;

	/// <summary>
	/// Each Awake overwrites this, so the last button to wake receives collections.
	/// </summary>
	protected static BookButton s_instance;

	public static Coroutine CollectJournalItem(Transform trans, SpriteUV spriteUV, SpriteMaterial material)
	{
		AudioManager.PlaySFX(s_instance.m_journalItemAdded);
		return s_instance.StartCoroutine(s_instance._CollectJournalItem(trans, spriteUV, material));
	}

	protected void Awake()
	{
		s_instance = this;
	}

	void OnButtonPressed()
	{
		Book.Open = !Book.Open;
	}

	void Update()
	{
		if (m_newEntryGlow)
		{
			// Glows only while pages are unread, the game GUI is visible and the book is closed.
			m_newEntryGlow.renderer.enabled = Book.JournalHasUnreadEntries && GameGUIManager.Visible && !Book.Open;
		}
	}

	IEnumerator _CollectJournalItem(Transform trans, SpriteUV spriteUV, SpriteMaterial material)
	{
		if (trans == null)
		{
			Debug.LogWarning("Can't animate acquisition without transform.");
			yield break;
		}

		GameObject o = new GameObject("Journal Pickup Actor", new System.Type[]{typeof(Sprite)});
		Sprite s = o.GetComponent<Sprite>();
		s.SpriteMaterial = material;
		s.SetSpriteUV(spriteUV);
		s.transform.position = trans.position;
		s.transform.localScale = trans.localScale;
		s.transform.eulerAngles = trans.eulerAngles;

		Vector3 startScale = o.transform.localScale;
		// The sprite shrinks to a quarter of its starting scale during the flight.
		Vector3 endScale = startScale * 0.25f;
		Vector3 start = o.transform.position;
		// The start is set 20 units below the button's z, and the duration is measured from that
		// adjusted start.
		start.z = transform.position.z - 20.0f;

		float distance = (start - transform.position).magnitude;
		float duration = distance / m_attractRate;

		for (float u = 0.0f; u < duration; u += Time.deltaTime)
		{
			if (!o)
				break;
			
			float u0 = u / duration;
			// The button's position is re-read each frame, so the sprite tracks it if it moves.
			o.transform.position = Vector3.Lerp(start, transform.position, Mathf.SmoothStep(0.0f, 1.0f, u0));
			o.transform.localScale = Vector3.Lerp(startScale, endScale, Mathf.SmoothStep(0.0f, 1.0f, u0));
			yield return 1;
		}

		if (o)
			Destroy(o);

		// Plays the default animation whether the sprite arrived or was destroyed early.
		animation.Play();
	}
}
