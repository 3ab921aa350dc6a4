/*
 * On release, the button always plays its sound. It buys once when the balance (money in minus
 * money out) covers the cost and the buy flag is unset. Buying sets the flag and adds the cost to
 * money out. Example: in 5, out 2, cost 3 buys, and out becomes 5.
 */
using UnityEngine;

public class VendButton : MonoBehaviour {
	public StateInt m_moneyIn;
	public StateInt m_moneyOut;
	public StateBool m_setOnBuy;
	public int m_cost;
	public AudioClip m_sfx;
	public AudioClip m_vendSfx;

	protected void OnInputUp() {
		AudioManager.PlaySFX(m_sfx);
		if (m_setOnBuy && m_moneyIn.Value - m_moneyOut.Value >= m_cost && !m_setOnBuy.Value) {
			m_setOnBuy.Value = true;
			m_moneyOut.Value += m_cost;
			AudioManager.PlaySFX(m_vendSfx);
		}
	}
}
