/*
 * Shows the current balance by raising the card whose index equals money in minus money out and
 * lowering all the others. Start places the cards instantly and makes the first subscription.
 * OnEnable resubscribes only after Start has run. OnStateChange animates the change.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;


public class VendMaster : MonoBehaviour, IStateListener {
	public StateInt m_moneyIn;
	public StateInt m_moneyOut;
	public Transform[] m_moneyCards;
	public Vector3 m_upPosition;
	public Vector3 m_downPosition;
	public float m_transitTime;
	
	protected int m_money;
	protected bool m_started;
	
	public void OnStateChange() {
		// Running transitions are stopped first so they don't fight the new ones over the same
		// cards.
		StopAllCoroutines();
		m_money = m_moneyIn.Value - m_moneyOut.Value;
		for (int i = 0; i < m_moneyCards.Length; i++) {
			// A balance outside the card range raises no card.
			if (i == m_money) {
				// The raised card waits one transit time before moving while the others drop at
				// once, so it rises only after the drop animations have finished.
				StartCoroutine(Transition(m_transitTime, m_moneyCards[i], m_upPosition));
			} else {
				StartCoroutine(Transition(0, m_moneyCards[i], m_downPosition));
			}
		}
	}

	protected void Start() {
		m_money = m_moneyIn.Value - m_moneyOut.Value;
		StateManager.Subscribe(m_moneyIn, this);
		StateManager.Subscribe(m_moneyOut, this);
		for (int i = 0; i < m_moneyCards.Length; i++) {
			if (i == m_money) {
				m_moneyCards[i].localPosition = m_upPosition;
			} else {
				m_moneyCards[i].localPosition = m_downPosition;
			}
		}
		m_started = true;
	}
	
	protected void OnEnable() {
		if (m_started) {
			StateManager.Subscribe(m_moneyIn, this);
			StateManager.Subscribe(m_moneyOut, this);
		}
	}
	
	protected void OnDisable() {
		StateManager.Unsubscribe(m_moneyIn, this);
		StateManager.Unsubscribe(m_moneyOut, this);
	}
	
	protected IEnumerator Transition(float delay, Transform trans, Vector3 dest) {
		yield return new WaitForSeconds(delay);
		Vector3 start = trans.localPosition;
	
		for (float t = 0; t < m_transitTime; t += Time.deltaTime) {
			trans.localPosition = Vector3.Lerp(start, dest, Mathfx.Cerp01(0, -0.3f, t / m_transitTime));
			yield return 1;
		}
	
		// The loop stops just short of the full time, so the card is set exactly on its
		// destination here.
		trans.localPosition = dest;
	}
}
