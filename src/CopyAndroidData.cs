/*
 * Copies the version info file and the numbered logo images from the Android package's
 * StreamingAssets into Application.persistentDataPath, then loads the node named by m_nextLevel.
 * Awake starts both copy coroutines before the waiter. StartCoroutine runs each up to its first
 * yield, so both have raised the static m_coroutines counter before the waiter first checks it.
 * The waiter then polls once per frame until both have lowered it.
 */
using UnityEngine;
using System.Collections;
using System.IO;

[AddComponentMenu("Android/CopyAndroidData")]
public class CopyAndroidData : MonoBehaviour
{
	#region Class Variables
	protected static int m_coroutines = 0;
	
	protected const string kVersionInfoFile = "versionInfo.bin";
	protected const string kLogoFile = "Logo";
	protected const string kLogoExtension = ".png";
	protected const string kAndroidPrefix = @"jar:file://";
	protected const string kAndroidSuffix = @"!/assets/";
	protected static string StreamingPath
	{ 
		get
		{
			return kAndroidPrefix + Application.dataPath + kAndroidSuffix;
		}
	}
	
	[SerializeField]
	protected string m_nextLevel;
	#endregion
	
	#region Monobehaviours
	protected void Awake()
	{		
		Debug.Log("Copying StreamingAssets...");
		
		StartCoroutine(CopyVersionInfo());
		StartCoroutine(CopyLogos());
		
		StartCoroutine(SwitchWhenCoroutinesFinish());
	}
	#endregion
		
	#region Copying routines
	protected IEnumerator SwitchWhenCoroutinesFinish()
	{
		while(m_coroutines > 0)
		{
			yield return 1;
		}
		
		Debug.Log("Finished copying StreamingAssets");
		
		float xDensity = DisplayMetricsAndroid.XDPI;
		float xSize = DisplayMetricsAndroid.WidthPixels;
		
		float yDensity = DisplayMetricsAndroid.YDPI;
		float ySize = DisplayMetricsAndroid.HeightPixels;
		
		// Inches are pixels over dots per inch: 1280 pixels at 320 DPI logs 4.0.
		Debug.Log("Screen reported as " + (xSize/xDensity).ToString("f1") + "\"x" + (ySize/yDensity).ToString("f1") + "\"");
		
		Node.LoadNode(m_nextLevel);
	}
	
	protected IEnumerator CopyVersionInfo()
	{
		m_coroutines++;
		
		string input = Path.Combine(StreamingPath, kVersionInfoFile);
		WWW www = new WWW(input);
		
		yield return www;
		
		string output = Path.Combine(Application.persistentDataPath, kVersionInfoFile);
		File.WriteAllBytes(output, www.bytes);
		
		Debug.Log("Copied " + kVersionInfoFile);
		m_coroutines--;
	}
	
	protected IEnumerator CopyLogos()
	{
		m_coroutines++;
		int index = 0;
		
		// Requests Logo0.png, Logo1.png and so on until one errors. With Logo0, Logo1 and Logo3
		// present, only the first two are copied.
		for(;;)
		{
			string fileName = kLogoFile + index + kLogoExtension;
			
			string input = Path.Combine(StreamingPath, fileName);
			WWW www = new WWW(input);
			
			yield return www;
			
			if(www.error != null)
			{
				break;
			}
			
			string output = Path.Combine(Application.persistentDataPath, fileName);
			File.WriteAllBytes(output, www.bytes);
			
			Debug.Log("Copied " + fileName);
			index++;
		}
		m_coroutines--;
	}
	#endregion
}
