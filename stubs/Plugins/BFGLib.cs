// Stand-in for the publisher SDK plug-in BFGLib: records ads, analytics events and page/rating/newsletter requests, and keeps the rated/newsletter flags.
using System.Collections.Generic;

/// <summary>
/// Nothing is shown or sent; every call is recorded.
///
/// Host-facing:
///   HostRequests        the name of every call but FlurryEvent, in order: "ShowAds", "HideAds",
///                       "RateGameImmediately", "SendNewsletterRequest", "SendFriendTell",
///                       "ShowSupport", "ShowMoreGames", "ShowTermsOfService", "ShowPrivacyPolicy".
///   HostReset()         (internal, called by Engine.Reset) clears all of it.
///
/// Flags: RateGameImmediately sends the player to the store's rating page, which is what the
/// SDK counts as rated, so AlreadyRated becomes true then. SendNewsletterRequest only opens the
/// sign-up; the callers keep the button until the SDK reports NewsletterSent, so that flag
/// stays false here.
/// </summary>
public class BFGLib
{
	static bool				s_alreadyRated;
	static bool				s_newsletterSent;
	static bool				s_adsShown;
	static List<string>		s_events		= new List<string>();
	static List<string>		s_requests		= new List<string>();

	public static bool AlreadyRated
	{
		get { return s_alreadyRated; }
	}

	public static bool NewsletterSent
	{
		get { return s_newsletterSent; }
	}

	public static void FlurryEvent(string eventName)
	{
		s_events.Add(eventName);
	}

	public static void ShowAds()
	{
		s_adsShown = true;
		s_requests.Add("ShowAds");
	}

	public static void HideAds()
	{
		s_adsShown = false;
		s_requests.Add("HideAds");
	}

	public static void RateGameImmediately()
	{
		s_alreadyRated = true;
		s_requests.Add("RateGameImmediately");
	}

	public static void SendNewsletterRequest()
	{
		s_requests.Add("SendNewsletterRequest");
	}

	public static void SendFriendTell()
	{
		s_requests.Add("SendFriendTell");
	}

	public static void ShowSupport()
	{
		s_requests.Add("ShowSupport");
	}

	public static void ShowMoreGames()
	{
		s_requests.Add("ShowMoreGames");
	}

	public static void ShowTermsOfService()
	{
		s_requests.Add("ShowTermsOfService");
	}

	public static void ShowPrivacyPolicy()
	{
		s_requests.Add("ShowPrivacyPolicy");
	}

	// ---- Host side ----

	public static List<string> HostRequests		{ get { return s_requests; } }

	internal static void HostReset()
	{
		s_alreadyRated = false;
		s_newsletterSent = false;
		s_adsShown = false;
		s_events.Clear();
		s_requests.Clear();
	}
}
