// Stand-in for the game's Java class com.torreno.primate.ForcedKeyboardManager (plug-in, reached through AndroidJavaClass): an on-screen keyboard entry the host types into.
using UnityEngine;

namespace com.torreno.primate
{
	/// <summary>
	/// The Java keyboard manager, written in C#. The game reaches it only through
	/// AndroidJavaClass("com.torreno.primate.ForcedKeyboardManager").CallStatic(...), which
	/// calls the public static methods below by name (Start, NewEntry, DismissEntry, GetText).
	///
	/// Host-facing (a test or the host program; the Java bridge does not see members named Host...):
	///   HostType(string text)  types text into the open entry (cut to the max chars given to Start);
	///                          false (and a warning) if no entry is open.
	///   HostEnter()            presses enter: the keyboard closes and the text is sent with
	///                          GameObject.Find(objectName).SendMessage(methodName, text);
	///                          false (and a warning) if no entry is open or the object is not found.
	///   HostReset()            (internal, called by Engine.Reset) forgets everything.
	/// </summary>
	public static class ForcedKeyboardManager
	{
		static int			s_maxChars;
		static string		s_objectName;
		static string		s_methodName;
		static string		s_text				= string.Empty;
		static bool			s_keyboardShown;

		// ---- Java side (called by the game through AndroidJavaClass.CallStatic) ----

		/// <summary>
		/// Registers the entry's maximum length and the object and method that receive the text
		/// on enter. The keyboard is not shown until NewEntry.
		/// </summary>
		public static void Start(int maxChars, string objectName, string methodName)
		{
			s_maxChars = maxChars;
			s_objectName = objectName;
			s_methodName = methodName;
			s_text = string.Empty;
			s_keyboardShown = false;
		}

		/// <summary>
		/// Starts a fresh entry: the text is cleared and the keyboard shown.
		/// </summary>
		public static void NewEntry()
		{
			s_text = string.Empty;
			s_keyboardShown = true;
		}

		/// <summary>
		/// Cancels the entry: the keyboard is hidden and the text cleared; nothing is sent.
		/// </summary>
		public static void DismissEntry()
		{
			s_text = string.Empty;
			s_keyboardShown = false;
		}

		/// <summary>
		/// The text typed into the current (or last entered) entry.
		/// </summary>
		public static string GetText()
		{
			return s_text;
		}

		// ---- Host side ----

		/// <summary>
		/// Types text at the end of the open entry. Characters past the maximum given to Start
		/// are dropped, as the keyboard refuses them (a maximum of 0 or less means no limit).
		/// </summary>
		public static bool HostType(string text)
		{
			if (!s_keyboardShown)
			{
				Debug.LogWarning("ForcedKeyboardManager: no entry is open (NewEntry was not called); typing ignored");
				return false;
			}
			s_text += text ?? string.Empty;
			if (s_maxChars > 0 && s_text.Length > s_maxChars)
				s_text = s_text.Substring(0, s_maxChars);
			return true;
		}

		/// <summary>
		/// Presses enter: hides the keyboard and sends the text to the registered object and
		/// method. The text stays readable through GetText until the next NewEntry or DismissEntry.
		/// </summary>
		public static bool HostEnter()
		{
			if (!s_keyboardShown)
			{
				Debug.LogWarning("ForcedKeyboardManager: no entry is open (NewEntry was not called); enter ignored");
				return false;
			}
			s_keyboardShown = false;

			GameObject target = (s_objectName == null) ? null : GameObject.Find(s_objectName);
			if (target == null)
			{
				Debug.LogWarning("ForcedKeyboardManager: SendMessage target object '" + s_objectName + "' not found");
				return false;
			}
			target.SendMessage(s_methodName, s_text);
			return true;
		}

		internal static void HostReset()
		{
			s_maxChars = 0;
			s_objectName = null;
			s_methodName = null;
			s_text = string.Empty;
			s_keyboardShown = false;
		}
	}
}
