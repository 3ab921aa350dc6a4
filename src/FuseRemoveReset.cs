/*
 * A lever that resets the fuse puzzle when released, then shows its down sprite for 0.4 seconds.
 */
using UnityEngine;
using System.Collections;

public class FuseRemoveReset : MonoBehaviour
{
	public FuseRemove m_puzzle;
	public AudioClip m_sfx;
	public Sprite m_leverDown;
	
	protected void OnInputUp()
	{
		// The lever's own renderer is hidden while it is down, so presses during that animation
		// are ignored.
		if (this.renderer.enabled)
		{
			m_puzzle.Revert();
			AudioManager.PlaySFX(m_sfx);
			StartCoroutine(Lever());
		}
	}
	
	protected IEnumerator Lever()
	{
		m_leverDown.renderer.enabled = true;
		this.renderer.enabled = false;
		
		yield return new WaitForSeconds(0.4f);
		
		this.renderer.enabled = true;
		m_leverDown.renderer.enabled = false;
	}
}
