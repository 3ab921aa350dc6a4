/*
 * Shows each texture in logos on m_renderer in turn. For each one it plays m_animation, waits the
 * clip's length and rewinds, then loads the node named by m_nextScene. Unity runs the IEnumerator
 * Start as a coroutine; calling OnInputDown loads that node at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DynamicLogoParade : MonoBehaviour
{
	protected const string kLogoPrefix = "TextAssets/Logos/Logo";
	protected const string kLogoExtension = ".png";
	
	[SerializeField]
	protected List<Texture2D> logos = new List<Texture2D>();
	
	[SerializeField]
	protected Animation m_animation;
	
	[SerializeField]
	protected Renderer m_renderer;
	
	[SerializeField]
	protected string m_nextScene;
	
	protected IEnumerator Start()
	{
		for(int index = 0; index < logos.Count; index++)
		{
			m_renderer.material.mainTexture = logos[index];
			
			Debug.Log("Playing animation for logo " + index);
			m_animation.Play();
			yield return new WaitForSeconds(m_animation.clip.length);
			m_animation.Rewind();
		}
		
		Debug.Log("Going to next scene.");
		GoToNextScene();
	}
	
	protected void OnInputDown()
	{
		GoToNextScene();
	}
	
	protected void GoToNextScene()
	{
		Node.LoadNode(m_nextScene);
	}
}
