/*
 * Shows or hides a collectible sprite from a shared boolean state. On click it hands its sprite
 * data and that state to BonusItemTab.Collect.
 */
using UnityEngine;

// Script attached to cat toys/scrolls on Main and HO Map.
public class BonusItem : MonoBehaviour, IStateListener
{
	public StateBool m_var;
	protected SpriteUV m_uv;

	public void OnStateChange()
	{
		GetComponent<Sprite>().SetSpriteUV(m_var.Value ? null : m_uv);
		Layer.SetLayerRecursive(gameObject, m_var.Value ? Layer.GetIgnore(gameObject) : Layer.GetDefault(gameObject));
	}

	protected void Start()
	{
		// Cached before the first OnStateChange can null it, so the original UV can be restored
		// when the state turns false.
		m_uv = GetComponent<Sprite>().GetSpriteUV();
		StateManager.Subscribe(m_var, this);
		OnStateChange();
	}

	protected void OnDestroy()
	{
		StateManager.Unsubscribe(m_var, this);
	}

	protected void OnInputUp()
	{
		var sprite = GetComponent<Sprite>();
		BonusItemTab.Collect(
			transform,
			sprite.GetSpriteUV(),
			sprite.SpriteMaterial,
			m_var);
	}
}
