/*
 * Builds a small hidden-object scene in the constructor, then checks finding, labels, flydown, the
 * jade box, the hint ring, the click penalty, list scrolling and the parade. Four objects sit in
 * the scene, two named Cup, with three labels, so both cups share one label that counts down from
 * "Cup x 2". The helpers map an object to its label by name, test a label's strikeout by whether
 * its sprite has a frame, and find objects by the index the scene chose for them. Setup sounds are
 * cleared so each test sees only its own.
 */
using UnityEngine;
using Xunit;

/// <summary>A hidden-object scene: list, finds, flydown, jade box, hint ring, penalty, scrolling, parade.</summary>
public class HiddenObjectTests : GameTest {
	readonly HiddenObjectLabel[] m_labels = new HiddenObjectLabel[3];
	readonly Sprite[] m_strikes = new Sprite[3];
	readonly GameObject m_list, m_paradeChild;
	readonly HiddenObject[] m_objects;

	HiddenObject Object(Transform scene, string name, float x) {
		// Each object is a 50-unit box at height 100, parented under the scene object.
		HiddenObject ho = Box(name, new Vector3(x, 100f, 0f), 50f, typeof(HiddenObject)).GetComponent<HiddenObject>();
		ho.transform.parent = scene;
		ho.m_name = name;
		return ho;
	}

	public HiddenObjectTests() {
		MakeScene();
		StateInt seed = Var<StateInt>();
		MakeState(seed).m_profileHOSeedVar = seed;
		seed.Value = 7;

		// The list sits at y = -300 with a 1000 by 100 collider for dragging, and the scroller may
		// move it as far as x = -1000.
		m_list = Make("list", typeof(BoxCollider), typeof(HOListTouchScroller));
		m_list.transform.position = new Vector3(0f, -300f, 0f);
		((BoxCollider)m_list.collider).size = new Vector3(1000f, 100f, 1f);
		HOListTouchScroller scroller = m_list.GetComponent<HOListTouchScroller>();
		Set(scroller, "m_scrolled", m_list.transform);
		Set(scroller, "m_minimum", -1000f);
		for (int i = 0; i < 3; i++) {
			m_labels[i] = Make("label", typeof(MeshRenderer), typeof(HiddenObjectLabel)).GetComponent<HiddenObjectLabel>();
			m_labels[i].transform.parent = m_list.transform;
			// Labels are 300 apart along the list, so showing label i means moving the list to x =
			// -300 * i.
			m_labels[i].transform.localPosition = new Vector3(300f * i, 0f, 0f);
			m_strikes[i] = Spr("strike");
			m_strikes[i].SetSpriteUV(Var<SpriteUV>());
		}
		HiddenObjectLabelList list = Make("labels", typeof(HiddenObjectLabelList)).GetComponent<HiddenObjectLabelList>();
		Set(list, "m_labels", m_labels);
		Set(list, "m_strikeouts", m_strikes);

		HiddenObjectScene scene = Make("scene", typeof(HiddenObjectScene)).GetComponent<HiddenObjectScene>();
		scene.m_labelList = list;
		scene.m_listScroller = scroller;
		scene.m_pickupSound = Clip("pickup");
		scene.m_hintRingPrefab = Make("ring", typeof(ParticleEmitter), typeof(HOHintRing)).GetComponent<HOHintRing>();
		scene.m_hintRingPrefab.m_sound = Clip("ring");
		m_objects = new[] { Object(scene.transform, "Cup", -200f), Object(scene.transform, "Cup", 0f), Object(scene.transform, "Key", 200f), Object(scene.transform, "Jade box", -400f) };

		m_paradeChild = Make("parade child");
		// The parade gets its intro clip and single child before it wakes; the child is checked
		// inactive until every object is found.
		Add<ItemParade>(Make("ItemParade"), p => {
			p.gameObject.AddComponent<Animation>().clip = new AnimationClip("intro", 1f);
			p.m_children = new[] { m_paradeChild };
			p.m_items = new ItemParadePair[0];
		});
		Engine.Frame();
		// Sounds from setup are dropped so Played holds only what a test causes.
		AudioSource.HostPlayed.Clear();
	}

	/// <summary>
	/// Both cups have the same name, so they map to the same label.
	/// </summary>
	int LabelIndex(HiddenObject ho) { return System.Array.FindIndex(m_labels, l => l.Name == ho.m_name); }
	string Text(HiddenObject ho) { return m_labels[LabelIndex(ho)].GetComponent<TextMesh>().text; }
	/// <summary>
	/// A label counts as struck once its strikeout sprite has a frame.
	/// </summary>
	bool Struck(HiddenObject ho) { return m_strikes[LabelIndex(ho)].GetSpriteUV() != null; }
	HiddenObject Chosen(int index) { return System.Array.Find(m_objects, o => o.ChosenIndex == index); }

	[Fact]
	public void ClicksFindObjectsAndTheLastStartsTheParade() {
		HiddenObject cup = m_objects[0];
		Assert.Equal(0, LabelIndex(Chosen(0)));
		Assert.Equal("Cup x 2", Text(cup));
		Assert.False(Struck(cup));

		Click(cup.gameObject);
		// The second click on the same cup counts nothing more: one pickup sound, and the label
		// goes from x 2 to x 1.
		Click(cup.gameObject);
		Assert.Equal("Cup x 1", Text(cup));
		Assert.Equal(new[] { "pickup" }, Played);
		Engine.RunSeconds(1.2f);
		Assert.False(cup.gameObject.active);
		// After 1.2 seconds the found cup has flown down to y = -384 and been deactivated, and the
		// list has scrolled to show its label.
		Assert.Equal(-384f, cup.transform.position.y);
		Assert.Equal(-300f * LabelIndex(cup), m_list.transform.position.x);

		Click(m_objects[1].gameObject);
		// Finding the second cup strikes out the shared label, while the key's label stays
		// unstruck.
		Assert.True(Struck(cup));
		Assert.False(Struck(m_objects[2]));
		Assert.False(m_paradeChild.active);

		Click(m_objects[2].gameObject);
		Click(m_objects[3].gameObject);
		// Finding the last two starts the parade, whose child is active 1.2 seconds later.
		Engine.RunSeconds(1.2f);
		Assert.True(m_paradeChild.active);
		AssertNoErrors();
	}

	[Fact]
	public void JadeBoxOpensOnTapsAndTheJadeFliesDown() {
		HiddenObject box = m_objects[3];
		GameObject opener = Make("box", typeof(SpriteAnimation), typeof(BoxCollider), typeof(JadeBoxFound));
		opener.transform.position = new Vector3(0f, 0f, -5f);
		opener.transform.localScale = new Vector3(100f, 100f, 1f);
		// The opener starts on the ignore-raycast layer, yet the taps below reach it once the box
		// is found.
		opener.layer = Layer.IgnoreRaycast;
		opener.GetComponent<SpriteAnimation>().m_frames = new SpriteUV[0];
		JadeBoxFound found = opener.GetComponent<JadeBoxFound>();
		found.m_hiddenObject = box;
		found.m_boxSprite = opener.GetComponent<Sprite>();
		found.m_glowSprite = Spr("glow");
		found.m_jadeSprite = Spr("jade");
		found.m_boxUV = Var<SpriteUV>();
		found.m_jadeUV = Var<SpriteUV>();
		found.m_findBoxSFX = Clip("find box");
		found.m_openBoxSFX = Clip("open box");
		found.m_getJadeSFX = Clip("get jade");
		Engine.Frame();

		// Finding the box plays its own sound, not pickup, and after 1.5 seconds hides the scene
		// object and shows the closed-box frame.
		Click(box.gameObject);
		Engine.RunSeconds(1.5f);
		Assert.False(box.gameObject.active);
		Assert.Same(found.m_boxUV, found.m_boxSprite.GetSpriteUV());
		// The first tap on the opener shows the jade, and the second sends it down to y = -384 and
		// hides it; the three sounds come in that order.
		Click(opener);
		Engine.RunSeconds(1f);
		Assert.Same(found.m_jadeUV, found.m_jadeSprite.GetSpriteUV());
		Click(opener);
		Engine.RunSeconds(1.5f);
		Assert.Equal(new[] { "find box", "open box", "get jade" }, Played);
		Assert.False(found.m_jadeSprite.gameObject.active);
		Assert.Equal(-384f, found.m_jadeSprite.transform.position.y);
		AssertNoErrors();
	}

	[Fact]
	public void HintRingsTheFirstObjectStillToFind() {
		Make("hints", typeof(HintStatus));
		// Chosen(0) is found first, so the ring must go to Chosen(1), the first object still
		// unfound in chosen order.
		Click(Chosen(0).gameObject);
		HintStatus.Fullness = 1f;
		HintStatus.PressedHintButton();
		// A hint from a full meter empties it to 0.
		Assert.Equal(0f, HintStatus.Fullness);
		GameObject ring = Engine.Objects.Find(o => o.name == "ring(Clone)");
		Assert.Equal(Chosen(1).transform.position, ring.transform.position);
		Engine.Frame();
		// The ring's sound is heard a frame after the ring appears.
		Assert.Equal(new[] { "pickup", "ring" }, Played);
		AssertNoErrors();
	}

	[Fact]
	public void RandomClicksBlockFindingForAWhile() {
		GameObject absorber = Make("absorber", typeof(BoxCollider), typeof(HiddenObjectClickAbsorber));
		// The absorber lies behind the objects at z = 10 and covers the full 1024 by 768 area, so
		// it only takes clicks that miss.
		absorber.transform.position = new Vector3(0f, 0f, 10f);
		absorber.transform.localScale = new Vector3(1024f, 768f, 1f);
		HiddenObjectClickAbsorber penalty = absorber.GetComponent<HiddenObjectClickAbsorber>();
		penalty.emitter = Make("miss", typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
		penalty.clickypantsCursor = Spr("cursor");
		// Three misses in a row start the penalty; a click on the key during it is not counted,
		// and one after 4 seconds is.
		for (int i = 0; i < 3; i++) Click(new Vector2(300f, 300f));
		HiddenObject key = m_objects[2];
		Click(key.gameObject);
		Assert.False(Struck(key));
		Engine.RunSeconds(4f);
		Click(key.gameObject);
		Assert.True(Struck(key));
		AssertNoErrors();
	}

	[Fact]
	public void DraggingTheListScrollsItAndAFlickCoasts() {
		Press(new Vector2(0f, -300f));
		// The list follows the pointer: a drag from 0 to -250 moves it to -250.
		DragTo(new Vector2(-150f, -300f));
		DragTo(new Vector2(-250f, -300f));
		Assert.Equal(-250f, m_list.transform.position.x, 1);
		Input.HostMouse(ToScreen(new Vector2(-350f, -300f)));
		Release();
		// The last move of 100 before release makes a flick, and the list coasts until it is held
		// at the -1000 minimum.
		Engine.RunSeconds(3f);
		Assert.Equal(-1000f, m_list.transform.position.x, 1);
		AssertNoErrors();
	}
}
