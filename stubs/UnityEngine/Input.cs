// Stand-in for the Unity engine's Input (not the engine): keys, mouse and touches the host feeds for the coming frame, latched by the Engine at each frame's start.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Input
	{
		// Fed by the host, taken into the next frame by BeginFrame.
		private static List<KeyCode> s_pendingKeyDowns = new List<KeyCode>();
		private static Vector3 s_pendingMousePosition;
		private static List<bool> s_pendingButtonChanges = new List<bool>();
		private static Touch[] s_pendingTouches = new Touch[0];

		// The current frame.
		private static HashSet<KeyCode> s_keyDowns = new HashSet<KeyCode>();
		private static Vector3 s_mousePosition;
		private static bool s_buttonHeld;
		private static bool s_buttonDown;
		private static bool s_buttonUp;
		private static Touch[] s_touches = new Touch[0];

		/// <summary>Host: key goes down in the next frame (for that frame only).</summary>
		public static void HostKeyDown(KeyCode key)
		{
			s_pendingKeyDowns.Add(key);
		}

		/// <summary>Host: the mouse is at screenPos (pixels, origin bottom left) from the next frame on.</summary>
		public static void HostMouse(Vector2 screenPos)
		{
			s_pendingMousePosition = new Vector3(screenPos.x, screenPos.y, 0f);
		}

		/// <summary>Host: the left button is pressed (true) or released (false) from the next frame on.</summary>
		public static void HostMouseButton(bool held)
		{
			s_pendingButtonChanges.Add(held);
		}

		/// <summary>Host: the touches of the next frame (for that frame only).</summary>
		public static void HostTouches(params Touch[] touches)
		{
			s_pendingTouches = touches != null ? (Touch[])touches.Clone() : new Touch[0];
		}

		/// <summary>Engine, at the start of a frame: what the host fed becomes this frame's input.</summary>
		internal static void BeginFrame()
		{
			s_keyDowns.UnionWith(s_pendingKeyDowns);
			s_pendingKeyDowns.Clear();

			s_mousePosition = s_pendingMousePosition;

			// A press and a release fed between two frames both show in the next one.
			foreach (bool held in s_pendingButtonChanges)
			{
				if (held && !s_buttonHeld)
					s_buttonDown = true;
				else if (!held && s_buttonHeld)
					s_buttonUp = true;
				s_buttonHeld = held;
			}
			s_pendingButtonChanges.Clear();

			s_touches = s_pendingTouches;
			s_pendingTouches = new Touch[0];
		}

		/// <summary>Engine, at the end of a frame: one-frame key downs, button edges and touches are over.</summary>
		internal static void EndFrame()
		{
			s_keyDowns.Clear();
			s_buttonDown = false;
			s_buttonUp = false;
			s_touches = new Touch[0];
		}

		internal static void HostReset()
		{
			s_pendingKeyDowns.Clear();
			s_pendingMousePosition = Vector3.zero;
			s_pendingButtonChanges.Clear();
			s_pendingTouches = new Touch[0];
			s_keyDowns.Clear();
			s_mousePosition = Vector3.zero;
			s_buttonHeld = false;
			s_buttonDown = false;
			s_buttonUp = false;
			s_touches = new Touch[0];
		}

		/// <summary>Whether key went down this frame.</summary>
		public static bool GetKeyDown(KeyCode key)
		{
			return s_keyDowns.Contains(key);
		}

		/// <summary>Whether any key or the mouse button went down this frame.</summary>
		public static bool anyKeyDown
		{
			get { return s_keyDowns.Count > 0 || s_buttonDown; }
		}

		public static Vector3 mousePosition
		{
			get { return s_mousePosition; }
		}

		/// <summary>Only button 0 (left) is fed; the others are never pressed.</summary>
		public static bool GetMouseButton(int button)
		{
			return button == 0 && s_buttonHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_buttonDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_buttonUp;
		}

		/// <summary>A copy of this frame's touches.</summary>
		public static Touch[] touches
		{
			get { return (Touch[])s_touches.Clone(); }
		}

		public static int touchCount
		{
			get { return s_touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return s_touches[index];
		}
	}
}
