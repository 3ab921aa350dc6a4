/*
 * Checks how pointer and touch input reach game objects through the hosted engine. A press goes to
 * one object, later drags follow that object, and the release goes to whatever lies under the
 * pointer. Each test builds boxes carrying a Log component, drives input with the base class
 * helpers, and compares the recorded messages. Later tests cover a scroller registered during a
 * press, a soaked release, zoomup spots with their blockers, a wide screen, and an exit spot that
 * loads a level.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The rules of HybridInput and Draggable that the scripts rest on.</summary>
public class InputTests : GameTest {
	/// <summary>
	/// Records, in arrival order, which input messages reached its object, so a test can compare
	/// one string against the expected sequence. Each entry ends with a space, so a press, a drag
	/// and a release read "down drag up ".
	/// </summary>
	public class Log : MonoBehaviour {
		public string m_text = "";
		void OnInputDown(Vector2 position) { m_text += "down "; }
		void OnInputDrag() { m_text += "drag "; }
		void OnInputUp() { m_text += "up "; }
		void OnButtonPressed() { m_text += "click "; }
	}

	/// <summary>
	/// Every test starts with a camera and the input handler in place, before any boxes are made.
	/// </summary>
	public InputTests() {
		MakeCamera();
		MakeInput();
	}

	/// <summary>A clickable object at (x, y, z).</summary>
	GameObject Box(string name, float x, float y, float z, float size, params Type[] types) {
		// Forwards to the base Box with a Vector3, so tests can place a box in one line.
		return Box(name, new Vector3(x, y, z), size, types);
	}

	[Fact]
	public void PressGoesToNearestInputObjectAndReleaseToTheOneUnderThePointer() {
		// Back is large and farthest, at z 0. Front is small, nearer at z -10 and offset to x 100,
		// so both lie under the press point (100, 0).
		Log back = Box("Back", 0, 0, 0, 600, typeof(Log)).GetComponent<Log>();
		Log front = Box("Front", 100, 0, -10, 50, typeof(Log)).GetComponent<Log>();
		// These two boxes sit nearest of all and cover the whole view. The test still expects the
		// press to pass them and reach Front.
		Box("Ignored", 0, 0, -20, 1000).layer = Layer.IgnoreRaycast;
		Box("Cursor", 0, 0, -30, 1000, typeof(CursorFollower)).layer = Layer.Default;

		Press(new Vector2(100, 0));
		Assert.True(HybridInput.Dragging);
		// The drag ends at (-100, 50), off Front but still over Back. Front keeps the drag, and
		// the release goes to Back, so Back logs only "up ".
		DragTo(new Vector2(-100, 50));
		Release();
		Assert.False(HybridInput.Dragging);
		Assert.Equal("down drag ", front.m_text);
		Assert.Equal("up ", back.m_text);
		Assert.Same(back.gameObject, HybridInput.LastHovered);
		Assert.True((HybridInput.LastInputPosition - new Vector2(-100, 50)).magnitude < 0.01f);

		// A touch that begins and ends on the same spot of Front delivers a down and an up to it,
		// then a click, after the earlier "down drag ".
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
		// The list is nearer than the item (z -10 against 0) and carries the scroller. The 10-unit
		// move threshold and the ±1000 limits let a 100-unit drag scroll freely.
		GameObject list = Box("List", 0, 0, -10, 400);
		HOListTouchScroller scroller = list.AddComponent<HOListTouchScroller>();
		Set(scroller, "m_scrolled", strip);
		Set(scroller, "m_moveThreshold", 10f);
		Set(scroller, "m_minimum", -1000f);
		Set(scroller, "m_maximum", 1000f);
		Log item = Box("Item", 0, 0, 0, 400, typeof(Log)).GetComponent<Log>();

		// The -100 move on x passes the threshold, so the strip follows the drag by the same
		// amount. The item under the pointer hears nothing of it.
		Drag(Vector2.zero, new Vector2(-100, 0));
		Assert.Equal(-100f, strip.position.x, 1);
		Assert.Equal("", item.m_text);
		// A click on the list that does not move ends with only "up " on the item.
		Click(list);
		Assert.Equal("up ", item.m_text);
	}

	[Fact]
	public void SoakSwallowsOneReleaseAndAnUpPhaseDeliversOne() {
		Log log = Box("Thing", 0, 0, 0, 100, typeof(Log)).GetComponent<Log>();
		// The flag swallows the next release, so the first click logs only "down ". The second
		// click logs a full "down up click ".
		HybridInput.SoakNextInputUp = true;
		Click(log.gameObject);
		Click(log.gameObject);
		Assert.Equal("down down up click ", log.m_text);
		// Feeding kUp straight into ProcessInput at the box's screen point delivers a release
		// without a fresh press.
		HybridInput.ProcessInput(HybridInput.kUp, ToScreen(Vector3.zero));
		Assert.Equal("down down up click up ", log.m_text);
	}

	[Fact]
	public void ASpotShowsItsIconOpensItsZoomupWhoseBlockerClosesItOnATapOutside() {
		Log lever = Box("Lever", 0, 0, 0, 100, typeof(Log)).GetComponent<Log>();
		InteractSpot spot = ZoomupSpot(new Vector3(300, 300, 0), lever.gameObject);
		Engine.Frame();
		Renderer icon = Engine.Objects.Find(o => o.name == "icon(Clone)").renderer;
		// Hovering the spot for half a second brings its icon to an alpha of 0.35.
		Hover(new Vector2(300, 300));
		Engine.RunSeconds(0.5f);
		Assert.Equal(0.35f, icon.material.color.a);
		// Before the zoomup opens, a click on the lever is not delivered. With the pointer moved
		// away, the icon fades back to 0 within half a second.
		Click(Vector2.zero);
		Assert.Equal("", lever.m_text);
		Engine.RunSeconds(0.5f);
		Assert.Equal(0f, icon.material.color.a);

		Open(spot);
		Assert.Same(spot.m_zoomup, Zoomup.Current);
		// Inside the open zoomup the lever takes the click. A tap at (-450, -330), away from the
		// content, closes the zoomup within 0.6 s, disables its camera and leaves the lever on the
		// Scroll layer.
		Click(Vector2.zero);
		Assert.Equal("down up click ", lever.m_text);
		Click(new Vector2(-450, -330));
		Engine.RunSeconds(0.6f);
		Assert.False(spot.m_zoomup.camera.enabled);
		Assert.Equal(Layer.Scroll, lever.gameObject.layer);
		AssertNoErrors();
	}

	[Fact]
	public void AZoomupOnAWideScreenIsNotStretched() {
		// At 1280 by 720 the zoomup must still map the pointer onto the lever at x 300, so the
		// click reaches it.
		Screen.HostSetSize(1280, 720);
		Log lever = Box("Lever", 300, 0, 0, 100, typeof(Log)).GetComponent<Log>();
		Open(ZoomupSpot(new Vector3(300, 300, 0), lever.gameObject));
		Click(lever.gameObject);
		Assert.Equal("down up click ", lever.m_text);
		AssertNoErrors();
	}

	[Fact]
	public void AnExitSpotPlaysItsTransitionSoundAndWalksToItsNode() {
		Tips();
		// Only the TRAINDOOR group is registered, with a single clip named door, so the exit has
		// to pick its sound by its transition type.
		Add<TransitionSounds>(Make("transitions"), t => t.m_soundGroups = new[] { new TransitionSoundGroup { m_type = TransitionType.TRAINDOOR, m_sfx = new[] { Clip("door") } } });
		InteractSpot exit = Box("exit", 0, 0, 0, 100, typeof(InteractSpot)).GetComponent<InteractSpot>();
		exit.m_nodeName = "Platform";
		exit.m_transition = TransitionType.TRAINDOOR;
		// Clicking the exit plays that clip and, within 0.6 s, loads the level named by
		// m_nodeName.
		Click(exit.gameObject);
		Engine.RunSeconds(0.6f);
		Assert.Equal(new[] { "door" }, Played);
		Assert.Equal("Platform", Application.loadedLevelName);
		AssertNoErrors();
	}
}
