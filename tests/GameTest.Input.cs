using UnityEngine;

/// <summary>
/// Input for the tests: the agreed main camera, the scene's HybridInput, and the mouse driven
/// through the engine's Input, one frame per step.
/// </summary>
public abstract partial class GameTest {
	/// <summary>The main camera of a game scene: orthographic, pixels as world units, at z -1000 looking along +z.</summary>
	protected Camera MakeCamera() {
		Camera camera = Make("Main Camera", typeof(Camera)).GetComponent<Camera>();
		camera.orthographicSize = Screen.height / 2f;
		camera.transform.position = new Vector3(0f, 0f, -1000f);
		return camera;
	}

	/// <summary>The scene's input object.</summary>
	protected void MakeInput() {
		Make("HybridInput", typeof(HybridInput));
	}

	/// <summary>Screen pixels of a world point through the main camera.</summary>
	protected Vector2 ToScreen(Vector3 world) {
		return Camera.main.WorldToScreenPoint(world);
	}

	/// <summary>Presses and releases the mouse over the centre of the object's collider (two frames).</summary>
	protected void Click(GameObject go) {
		Click(go.collider.bounds.center);
	}

	/// <summary>Presses and releases the mouse at the world point (two frames).</summary>
	protected void Click(Vector2 world) {
		Press(world);
		Release();
	}

	/// <summary>Presses at from, drags to to and releases there (three frames).</summary>
	protected void Drag(Vector2 from, Vector2 to) {
		Press(from);
		DragTo(to);
		Release();
	}

	/// <summary>Moves the unpressed mouse to the world point (two frames).</summary>
	protected void Hover(Vector2 world) {
		Input.HostMouse(ToScreen(world));
		Engine.Frames(2);
	}

	/// <summary>Moves the mouse to the world point and presses there (one frame).</summary>
	protected void Press(Vector2 world) {
		Input.HostMouse(ToScreen(world));
		Input.HostMouseButton(true);
		Engine.Frame();
	}

	/// <summary>Moves the held mouse to the world point (one frame).</summary>
	protected void DragTo(Vector2 world) {
		Input.HostMouse(ToScreen(world));
		Engine.Frame();
	}

	/// <summary>Releases the mouse where it is (one frame).</summary>
	protected void Release() {
		Input.HostMouseButton(false);
		Engine.Frame();
	}
}
