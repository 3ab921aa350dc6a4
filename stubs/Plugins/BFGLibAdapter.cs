// Stand-in for the game's Java class com.torreno.primate.BFGLibAdapter (plug-in, reached through AndroidJavaClass): keeps the callback names and lets the host fire them.
using UnityEngine;

namespace com.torreno.primate
{
	/// <summary>
	/// The Java adapter between the publisher SDK and the game, written in C#. The game reaches
	/// it only through AndroidJavaClass("com.torreno.primate.BFGLibAdapter").CallStatic("setCallbackNames", objectName, method).
	/// When the SDK wants the game's rating teaser shown, the Java side sends the registered
	/// method to the registered object with an unused string argument ("").
	///
	/// Host-facing (the Java bridge does not see members named Host...):
	///   HostCallback(string which)  sends method `which` (it must be the registered one) to the
	///                               registered object: GameObject.Find(objectName).SendMessage(which, "");
	///                               false (and a warning) if it is not registered or the object is not found.
	///   HostReset()                 (internal, called by Engine.Reset) forgets them.
	/// </summary>
	public static class BFGLibAdapter
	{
		static string		s_objectName;
		static string		s_ratingTeaserMethod;

		// ---- Java side (called by the game through AndroidJavaClass.CallStatic) ----

		/// <summary>
		/// Keeps the object and the method that show the rating teaser; a later call replaces them.
		/// </summary>
		public static void setCallbackNames(string objectName, string ratingTeaserMethod)
		{
			s_objectName = objectName;
			s_ratingTeaserMethod = ratingTeaserMethod;
		}

		// ---- Host side ----

		/// <summary>
		/// Fires a registered callback, as the SDK does through the Java side.
		/// </summary>
		public static bool HostCallback(string which)
		{
			if (which == null || which != s_ratingTeaserMethod)
			{
				Debug.LogWarning("BFGLibAdapter: no callback named '" + which + "' was registered");
				return false;
			}
			GameObject target = (s_objectName == null) ? null : GameObject.Find(s_objectName);
			if (target == null)
			{
				Debug.LogWarning("BFGLibAdapter: SendMessage target object '" + s_objectName + "' not found");
				return false;
			}
			target.SendMessage(which, string.Empty);
			return true;
		}

		internal static void HostReset()
		{
			s_objectName = null;
			s_ratingTeaserMethod = null;
		}
	}
}
