// Stand-in for the publisher SDK plug-in's BFGLibSettings: the build switches the game reads (SDK enabled, support page URL).
/// <summary>
/// The game was built with the publisher SDK, so EnableBFGLib is true. SupportUrl is the
/// support page configured for this build (the same page as the game's own support link).
///
/// Host-facing: HostReset() (internal, called by Engine.Reset) restores both defaults.
/// </summary>
public class BFGLibSettings
{
	public const string kDefaultSupportUrl = "http://www.bigfishgames.com/help/index.html?rn=362";

	static bool		s_enableBFGLib		= true;
	static string	s_supportUrl		= kDefaultSupportUrl;

	public static bool EnableBFGLib
	{
		get { return s_enableBFGLib; }
	}

	public static string SupportUrl
	{
		get { return s_supportUrl; }
	}

	// ---- Host side ----

	internal static void HostReset()
	{
		s_enableBFGLib = true;
		s_supportUrl = kDefaultSupportUrl;
	}
}
