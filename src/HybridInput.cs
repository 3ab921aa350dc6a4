using UnityEngine;
using System.Linq;

/// <summary>
/// The game's one input path: a scene holds one. Each frame it reads the mouse, or the first touch
/// when there are touches, finds the object under the pointer and sends it OnInputDown, OnInputDrag
/// and OnInputUp with the pointer's world position, and OnButtonPressed on a click (press and
/// release on the same object). A registered interloper is offered every press, drag and release
/// first and swallows those it returns true for.
///
/// The object under the pointer is the nearest collider on an input layer (Layer.IsInputLayer),
/// never a CursorFollower, seen through the cameras from the top down (highest depth first, the
/// later one first on a tie), each through its own viewport and culling mask: an open zoom-up's
/// camera comes before the main camera. World positions are in the camera of the hit (during a
/// press, the press's camera; with no hit, Camera.main).
/// </summary>
public class HybridInput : MonoBehaviour {
	/// <summary>Phases of ProcessInput: the pointer moved with no press.</summary>
	public const int kHover = 1;
	/// <summary>The press: OnInputDown to the object under the pointer.</summary>
	public const int kDown = 2;
	/// <summary>While pressed: OnInputDrag to the pressed object.</summary>
	public const int kDrag = 3;
	/// <summary>The release: OnInputUp to the object under the pointer, OnButtonPressed on a click.</summary>
	public const int kUp = 4;

	static IInputInterloper s_interloper;
	static GameObject s_pressed;
	static Camera s_pressCamera;
	static Vector2 s_lastMouse;

	/// <summary>True from a press until its release has been delivered.</summary>
	public static bool Dragging { get; private set; }

	/// <summary>The object under the pointer at the last input.</summary>
	public static GameObject LastHovered { get; private set; }

	/// <summary>The pointer's world position (x, y) at the last input.</summary>
	public static Vector2 LastInputPosition { get; private set; }

	/// <summary>Set to swallow the next release (OnInputUp and OnButtonPressed).</summary>
	public static bool SoakNextInputUp { get; set; }

	/// <summary>Sets the one interloper (null clears it). One set during a press sees that press's drags and release.</summary>
	public static void RegisterInterloper(IInputInterloper interloper) {
		s_interloper = interloper;
	}

	protected void Update() {
		if (Input.touchCount > 0) {
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began) {
				ProcessInput(kDown, touch.position);
			} else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				ProcessInput(kUp, touch.position);
			} else {
				ProcessInput(kDrag, touch.position);
			}
			return;
		}
		Vector2 mouse = Input.mousePosition;
		bool down = Input.GetMouseButtonDown(0);
		if (down) {
			ProcessInput(kDown, mouse);
		}
		if (Input.GetMouseButtonUp(0)) {
			ProcessInput(kUp, mouse);
		} else if (!down && Input.GetMouseButton(0)) {
			ProcessInput(kDrag, mouse);
		} else if (!down && mouse != s_lastMouse) {
			ProcessInput(kHover, mouse);
		}
		s_lastMouse = mouse;
	}

	/// <summary>Handles one input of the phase (kHover, kDown, kDrag, kUp) at a screen position.</summary>
	public static void ProcessInput(int phase, Vector2 screenPosition) {
		Camera hitCamera;
		GameObject hit = Pick(screenPosition, out hitCamera);
		Camera camera = s_pressCamera ? s_pressCamera : hitCamera;
		if (!camera) {
			return;
		}
		Vector2 position = camera.ScreenToWorldPoint(screenPosition);
		LastHovered = hit;
		LastInputPosition = position;
		if (phase == kDown) {
			Dragging = true;
			s_pressCamera = camera;
			s_pressed = null;
			if (s_interloper == null || !s_interloper.InputDown(position, hit)) {
				s_pressed = hit;
				Send(hit, "OnInputDown", position);
			}
		} else if (phase == kDrag) {
			if (s_interloper == null || !s_interloper.InputDrag(position, hit)) {
				Send(s_pressed, "OnInputDrag", position);
			}
		} else if (phase == kUp) {
			bool swallowed = s_interloper != null && s_interloper.InputUp(position, hit);
			swallowed |= SoakNextInputUp;
			SoakNextInputUp = false;
			if (!swallowed) {
				Send(hit, "OnInputUp", position);
				if (hit && hit == s_pressed) {
					Send(hit, "OnButtonPressed", null);
				}
			}
			s_pressed = null;
			s_pressCamera = null;
			Dragging = false;
		}
	}

	static void Send(GameObject target, string message, object position) {
		if (target) {
			target.SendMessage(message, position, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>The nearest object taking input under the screen point, and the camera it was seen through.</summary>
	static GameObject Pick(Vector2 screenPosition, out Camera camera) {
		foreach (Camera c in Camera.allCameras.Reverse().OrderByDescending(cam => cam.depth)) {
			if (!c.pixelRect.Contains(screenPosition)) {
				continue;
			}
			foreach (RaycastHit hit in Physics.RaycastAll(c.ScreenPointToRay(screenPosition), float.PositiveInfinity, c.cullingMask)) {
				GameObject go = hit.collider.gameObject;
				if (Layer.IsInputLayer(go.layer) && !go.GetComponent<CursorFollower>()) {
					camera = c;
					return go;
				}
			}
		}
		camera = Camera.main;
		return null;
	}
}
