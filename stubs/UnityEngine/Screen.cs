// Stand-in for the Unity engine's Screen (not the engine): a screen size the host sets (default 1024x768) and the cursor flag.
namespace UnityEngine
{
	public sealed class Screen
	{
		private const int kDefaultWidth = 1024;
		private const int kDefaultHeight = 768;

		private static int s_width = kDefaultWidth;
		private static int s_height = kDefaultHeight;
		private static bool s_showCursor = true;

		public static int width
		{
			get { return s_width; }
		}

		public static int height
		{
			get { return s_height; }
		}

		public static bool showCursor
		{
			get { return s_showCursor; }
			set { s_showCursor = value; }
		}

		/// <summary>Host: the screen size in pixels.</summary>
		public static void HostSetSize(int width, int height)
		{
			s_width = width;
			s_height = height;
		}

		internal static void HostReset()
		{
			s_width = kDefaultWidth;
			s_height = kDefaultHeight;
			s_showCursor = true;
		}
	}
}
