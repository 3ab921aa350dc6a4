using System;
using UnityEngine;
using Xunit;

/// <summary>The rules of HybridInput and Draggable that the scripts rest on.</summary>
public class InputTests : GameTest {
	public class Log : MonoBehaviour {
		public string m_text = "";
		void OnInputDown(Vector2 position) { m_text += "down "; }
		void OnInputDrag() { m_text += "drag "; }
		void OnInputUp() { m_text += "up "; }
		void OnButtonPressed() { m_text += "click "; }
	}

	public InputTests() {
		MakeCamera();
		MakeInput();
	}

	/// <summary>A clickable object at (x, y, z).</summary>
	GameObject Box(string name, float x, float y, float z, float size, params Type[] types) {
		return Box(name, new Vector3(x, y, z), size, types);
	}

	[Fact]
	public void PressGoesToNearestInputObjectAndReleaseToTheOneUnderThePointer() {
		Log back = Box("Back", 0, 0, 0, 600, typeof(Log)).GetComponent<Log>();
		Log front = Box("Front", 100, 0, -10, 50, typeof(Log)).GetComponent<Log>();
		Box("Ignored", 0, 0, -20, 1000).layer = Layer.IgnoreRaycast;
		Box("Cursor", 0, 0, -30, 1000, typeof(CursorFollower)).layer = Layer.Default;

		Press(new Vector2(100, 0));
		Assert.True(HybridInput.Dragging);
		DragTo(new Vector2(-100, 50));
		Release();
		Assert.False(HybridInput.Dragging);
		Assert.Equal("down drag ", front.m_text);
		Assert.Equal("up ", back.m_text);
		Assert.Same(back.gameObject, HybridInput.LastHovered);
		Assert.True((HybridInput.LastInputPosition - new Vector2(-100, 50)).magnitude < 0.01f);

		Vector2 at = ToScreen(front.transform.position);
		Input.HostTouches(new Touch(0, at, TouchPhase.Began));
		Engine.Frame();
		Input.HostTouches(new Touch(0, at, TouchPhase.Ended));
		Engine.Frame();
		Assert.Equal("down drag down up click ", front.m_text);
	}

	[Fact]
	public void InterloperRegisteredOnPressTakesTheDragAndSwallowsAScrollingRelease() {
		Transform strip = Make("Strip").transform;
		GameObject list = Box("List", 0, 0, -10, 400);
		HOListTouchScroller scroller = list.AddComponent<HOListTouchScroller>();
		Set(scroller, "m_scrolled", strip);
		Set(scroller, "m_moveThreshold", 10f);
		Set(scroller, "m_minimum", -1000f);
		Set(scroller, "m_maximum", 1000f);
		Log item = Box("Item", 0, 0, 0, 400, typeof(Log)).GetComponent<Log>();

		Drag(Vector2.zero, new Vector2(-100, 0));
		Assert.Equal(-100f, strip.position.x, 1);
		Assert.Equal("", item.m_text);
		Click(list);
		Assert.Equal("up ", item.m_text);
	}

	[Fact]
	public void SoakSwallowsOneReleaseAndPhase4DeliversOne() {
		Log log = Box("Thing", 0, 0, 0, 100, typeof(Log)).GetComponent<Log>();
		HybridInput.SoakNextInputUp = true;
		Click(log.gameObject);
		Click(log.gameObject);
		Assert.Equal("down down up click ", log.m_text);
		HybridInput.ProcessInput(4, ToScreen(Vector3.zero));
		Assert.Equal("down down up click up ", log.m_text);
	}

	[Fact]
	public void OpenZoomupTakesTapsInsideAndItsBlockerClosesItOnATapOutside() {
		GameObject go = Make("Zoomup", typeof(Camera));
		go.transform.position = new Vector3(5000, 0, -1000);
		go.camera.orthographicSize = 240;
		Transform root = Make("Root").transform;
		Log lever = Box("Lever", 5000, 0, 0, 100, typeof(Log)).GetComponent<Log>();
		lever.transform.parent = root;
		GameObject blocker = Box("Blocker", 0, 0, -1000, 2000, typeof(ZoomupBlocker));
		Add<Zoomup>(go, z => {
			z.m_root = root;
			z.m_frame = Make("Frame").transform;
			z.m_origin = Make("Origin").transform;
			z.m_blocker = blocker;
		}).Open();
		Engine.RunSeconds(0.6f);

		Click(Vector2.zero);
		Assert.Equal("down up click ", lever.m_text);
		Assert.Equal(5000f, HybridInput.LastInputPosition.x, 1);
		Click(new Vector2(-450, -330));
		Engine.RunSeconds(0.6f);
		Assert.False(go.camera.enabled);
		Assert.Equal(Layer.Scroll, lever.gameObject.layer);
	}
}
