/*
 * Multi-level slider puzzle. Each slider drop calls CheckCompleted. When every slider matches its
 * goal for the current level, that level's light turns on, the level advances and the sliders
 * recenter. Once m_numLevels levels are passed, the completion coroutine runs instead. Start links
 * the sliders back to the puzzle and hides the blocker collider, which sliders enable while they
 * are being dragged.
 */
using System;
using UnityEngine;

public class StarsignPuzzle : DWPuzzle {
	public StarsignSlider[] m_sliders;
	public int m_numLevels;
	public Renderer[] m_lights;
	public AudioClip m_levelUpSFX;
	public Collider m_blocker;
	
	protected int m_currentLevel = 0;
	
	
	public void CheckCompleted() {
		if (Array.TrueForAll(m_sliders, (s) => s.InGoalPosition(m_currentLevel))) {
			// The light index is the level before the increment, so m_lights needs at least
			// m_numLevels entries.
			m_lights[m_currentLevel].enabled = true;
			m_currentLevel++;
			AudioManager.PlaySFX(m_levelUpSFX);
			if (m_currentLevel >= m_numLevels) {
				StartCoroutine(OnCompleted());
			} else {
				foreach (StarsignSlider slider in m_sliders) {
					slider.Center();
				}
			}
		}
	}

	public override bool HelpAvailable {
		get { return true; }
	}

	public override void OnHelpRequest() {
		HintStatus.GiveChallengeGraphHint(true);
	}

	protected void Start() {
		m_blocker.gameObject.active = false;
		Active = true;
		foreach (StarsignSlider slider in m_sliders) {
			slider.ParentPuzzle = this;
			slider.Center();
		}
	}

	[ContextMenu("Copy Slider[0] In")]
	protected void SetInPositions() {
		// Editor helper: slider 0's distance from the puzzle centre becomes the radius. Each
		// slider keeps its direction but is moved to that radius and stored as its in-position.
		// For example, with a radius of 5, a slider at distance 10 is pulled halfway toward the
		// centre.
		float mag = (m_sliders[0].transform.position - transform.position).magnitude;
		foreach (StarsignSlider slider in m_sliders) {
			slider.transform.position = ((slider.transform.position - transform.position).normalized*mag) + transform.position;
			slider.m_inPosition = slider.transform.position;
		}
	}

	[ContextMenu("Copy Slider[0] Out")]
	protected void SetOutPositions() {
		// Same radius normalisation as the in-position helper, but the results are stored as
		// out-positions.
		float mag = (m_sliders[0].transform.position - transform.position).magnitude;
		foreach (StarsignSlider slider in m_sliders) {
			slider.transform.position = ((slider.transform.position - transform.position).normalized*mag) + transform.position;
			slider.m_outPosition = slider.transform.position;
		}
	}
}
