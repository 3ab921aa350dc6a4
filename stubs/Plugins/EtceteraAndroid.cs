// Stand-in for the Etcetera Android plug-in's EtceteraAndroid: records the web views the game opens.
using System.Collections.Generic;

/// <summary>
/// No web view is shown; each is recorded.
///
/// Host-facing: HostReset() (internal, called by Engine.Reset) clears them.
/// </summary>
public class EtceteraAndroid
{
	static List<(string Title, string Url)>	s_webViews = new List<(string Title, string Url)>();

	public static void showWebView(string title, string url)
	{
		s_webViews.Add((title, url));
	}

	// ---- Host side ----

	internal static void HostReset()
	{
		s_webViews.Clear();
	}
}
