// Stand-in for the Unity engine's Application (not the engine): host-set folders and network; records Quit; level loads go to Engine.
using System.IO;

namespace UnityEngine
{
	public sealed class Application
	{
		private static string s_dataPath;
		private static string s_persistentDataPath;
		private static NetworkReachability s_internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		private static bool s_quitRequested;

		/// <summary>The game's data folder (default: a folder under the system temp dir, created).</summary>
		public static string dataPath
		{
			get
			{
				if (s_dataPath == null)
					s_dataPath = MakeFolder(DefaultFolder("data"));
				return s_dataPath;
			}
		}

		/// <summary>The folder for files kept between runs (default: a folder under the system temp dir, created).</summary>
		public static string persistentDataPath
		{
			get
			{
				if (s_persistentDataPath == null)
					s_persistentDataPath = MakeFolder(DefaultFolder("persistent"));
				return s_persistentDataPath;
			}
		}

		public static NetworkReachability internetReachability
		{
			get { return s_internetReachability; }
		}

		public static string loadedLevelName
		{
			get { return Engine.LoadedLevelName; }
		}

		public static void Quit()
		{
			s_quitRequested = true;
		}

		public static void LoadLevel(string name)
		{
			Engine.LoadLevel(name);
		}

		/// <summary>Host: whether Quit() was called.</summary>
		public static bool HostQuitRequested
		{
			get { return s_quitRequested; }
		}

		/// <summary>Host: sets dataPath and persistentDataPath (the folders are created).</summary>
		public static void HostSetPaths(string data, string persistent)
		{
			s_dataPath = MakeFolder(data);
			s_persistentDataPath = MakeFolder(persistent);
		}

		/// <summary>Back to the defaults: temp folders, reachable by LAN, no quit.</summary>
		internal static void HostReset()
		{
			s_dataPath = null;
			s_persistentDataPath = null;
			s_internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			s_quitRequested = false;
		}

		private static string DefaultFolder(string leaf)
		{
			return Path.Combine(Path.GetTempPath(), "unity-standin-" + System.Environment.ProcessId, leaf);
		}

		private static string MakeFolder(string path)
		{
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
