using UnityEngine;
using System.Collections;

/// <summary>
/// Changes scene behind a full-screen fade: the screen fades out (FullscreenFader.Visible), the
/// current profile is saved, the engine loads the scene (a scene name is a node name), and the
/// screen fades in again. Each call makes a loader object that lives across the load and goes
/// when the fade in is done.
/// </summary>
public class SceneLoader : MonoBehaviour
{
	/// <summary>
	/// Seconds of the fade out, and again of the fade in.
	/// </summary>
	public const float kFadeTime = 0.5f;

	/// <summary>
	/// The colour the screen fades through. The fade itself is FullscreenFader's.
	/// </summary>
	public Color m_colour;

	protected string m_sceneName;

	public static float LoadSceneThroughBlack(string sceneName)
	{
		return LoadScene(sceneName, Color.black);
	}

	/// <summary>
	/// Returns the seconds until the scene switches.
	/// </summary>
	public static float LoadSceneThroughWhite(string sceneName)
	{
		return LoadScene(sceneName, Color.white);
	}

	protected static float LoadScene(string sceneName, Color colour)
	{
		GameObject go = new GameObject("SceneLoader");
		DontDestroyOnLoad(go);
		SceneLoader loader = go.AddComponent<SceneLoader>();
		loader.m_sceneName = sceneName;
		loader.m_colour = colour;
		loader.StartCoroutine(loader.FadeAndLoad());
		return kFadeTime;
	}

	protected IEnumerator FadeAndLoad()
	{
		FullscreenFader.Visible = true;
		yield return new WaitForSeconds(kFadeTime);

		if (ProfileManager.CurrentProfile != null)
			ProfileManager.CurrentProfile.Save();
		Application.LoadLevel(m_sceneName);

		// The engine switches at the end of this frame; the new scene then fades in.
		yield return new WaitForSeconds(kFadeTime);
		FullscreenFader.Visible = false;
		Destroy(gameObject);
	}
}
