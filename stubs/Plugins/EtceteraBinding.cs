// Stand-in for the Etcetera iOS plug-in's EtceteraBinding: records the native alerts the game asks for.
using System.Collections.Generic;

/// <summary>
/// No alert is shown; each is recorded.
///
/// Host-facing: HostReset() (internal, called by Engine.Reset) clears them.
/// </summary>
public class EtceteraBinding
{
	static List<(string Title, string Message, string Button)>	s_alerts = new List<(string Title, string Message, string Button)>();

	public static void showAlertWithTitleMessageAndButton(string title, string message, string buttonTitle)
	{
		s_alerts.Add((title, message, buttonTitle));
	}

	// ---- Host side ----

	internal static void HostReset()
	{
		s_alerts.Clear();
	}
}
