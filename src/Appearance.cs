using UnityEngine;
using System;

/// <summary>
/// Chooses the look of its object from the game state: the last of m_states whose requirements all
/// hold (an empty list always holds) is the current appearance. A visible one shows its SpriteUV on
/// the object's Sprite (if it names one), an invisible one hides the sprite; changes cross-fade
/// over CrossfadeTime (0 or less: at once).
/// </summary>
public class Appearance : MonoBehaviour, IStateListener {
	static float s_crossfadeTime = 0.5f;

	/// <summary>Seconds of the cross-fade between appearances.</summary>
	public static float CrossfadeTime {
		get { return s_crossfadeTime; }
		set { s_crossfadeTime = value; }
	}

	public AppearanceState[] m_states = new AppearanceState[0];

	protected AppearanceState m_current = new AppearanceState();

	/// <summary>The appearance shown; a visible one without a sprite while no state holds.</summary>
	public AppearanceState CurrentAppearance() {
		return m_current;
	}

	public void OnStateChange() {
		for (int i = m_states.Length - 1; i >= 0; --i) {
			if (Array.TrueForAll(m_states[i].requirements, delegate(StateBool sb) { return sb.Value; })) {
				Show(m_states[i]);
				return;
			}
		}
	}

	protected void Show(AppearanceState state) {
		m_current = state;
		Sprite sprite = GetComponent<Sprite>();
		SpriteUV uv = state.visible ? state.spriteUV : null;
		if (!sprite || (state.visible && uv == null)) {
			return;
		}
		if (CrossfadeTime <= 0f) {
			sprite.SetSpriteUV(uv);
		} else {
			sprite.FadeToSpriteUV(uv, CrossfadeTime);
		}
	}

	protected void Start() {
		foreach (AppearanceState state in m_states) {
			foreach (StateBool sb in state.requirements) {
				StateManager.Subscribe(sb, this);
			}
		}
		OnStateChange();
	}

	protected void OnDisable() {
		foreach (AppearanceState state in m_states) {
			foreach (StateBool sb in state.requirements) {
				StateManager.Unsubscribe(sb, this);
			}
		}
	}
}
