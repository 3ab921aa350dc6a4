// Stand-in for the Unity engine's Debug (not the engine): prints log lines to the console and keeps them in HostLog for tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Debug
	{
		private static List<string> s_hostLog = new List<string>();

		/// <summary>Host: every line logged, in order, as "Log: ...", "Warning: ..." or "Error: ...".</summary>
		public static List<string> HostLog
		{
			get { return s_hostLog; }
		}

		internal static void HostReset()
		{
			s_hostLog.Clear();
		}

		public static void Log(object message)
		{
			Write("Log: ", message, Console.Out);
		}

		public static void LogWarning(object message)
		{
			Write("Warning: ", message, Console.Error);
		}

		/// <summary>The context object is not shown; the message is logged as without it.</summary>
		public static void LogWarning(object message, Object context)
		{
			Write("Warning: ", message, Console.Error);
		}

		public static void LogError(object message)
		{
			Write("Error: ", message, Console.Error);
		}

		private static void Write(string kind, object message, System.IO.TextWriter console)
		{
			string line = kind + (message != null ? message.ToString() : "Null");
			s_hostLog.Add(line);
			console.WriteLine(line);
		}
	}
}
