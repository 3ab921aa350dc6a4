/*
 * Plays through the safe, starsign, steps, traffic, trigram, urn, vending machine and gem meter
 * puzzles with simulated input, stepping time with Engine.RunSeconds and checking vars,
 * transforms, renderer states and the recorded sound names. Every test builds its objects with the
 * base class helpers and gives the puzzle the shared queue m_queue. DragAndWait and
 * AssertCompletedAfterASecond wrap the usual patterns of a drag followed by half a second of
 * settling and a one-second wait before checking completion. Some tests go beyond a solve: a
 * follow-up truck, re-enabling components and raising vars afterwards, checking that later state
 * changes still show. The vending machine and gem meter tests end with AssertNoErrors rather than
 * a completion check.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Safe, starsign, steps, traffic, trigram, urn, vending machine, gem meter.</summary>
public class PuzzleTestsC : PuzzleTest {
	/// <summary>The puzzle scene, its boxes under a root in the activity mode.</summary>
	public PuzzleTestsC() : base(true) { }

	/// <summary>Drags from the one point to the other, and lets things settle for half a second.</summary>
	void DragAndWait(Vector2 from, Vector2 to) {
		Drag(from, to);
		Engine.RunSeconds(0.5f);
	}

	/// <summary>A second on, the puzzle is completed.</summary>
	void AssertCompletedAfterASecond(Puzzle puzzle) {
		Engine.RunSeconds(1f);
		AssertCompleted(puzzle);
	}

	[Fact]
	public void SafeOpensWhenEveryWheelShowsItsGoalAndAWrongPressScramblesThem() {
		// Each wheel has 4 symbols, and the goals are 1 for wheel 0 and 3 for wheel 1. A select
		// button moves its wheel by -1 for each press.
		SafeButton safe = Box("safe", 0f, -200f, 80f, typeof(Animation), typeof(SafeButton)).GetComponent<SafeButton>();
		safe.animation.clip = new AnimationClip("press", 0.2f);
		safe.m_sfx = Clip("clunk");
		safe.m_completedVar = Var<StateBool>();
		safe.m_actionQueue = m_queue;
		SafeSymbols[] wheels = safe.m_selectors = new SafeSymbols[2];
		GameObject[] buttons = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			wheels[i] = Make("wheel", typeof(MeshRenderer), typeof(UVScroller), typeof(SafeSymbols)).GetComponent<SafeSymbols>();
			wheels[i].m_symbolCount = 4;
			wheels[i].m_zeroPoint = 0f;
			wheels[i].m_goalSymbol = 2 * i + 1;
			SafeSelectButton b = (buttons[i] = Box("next", 200f * i - 100f, 0f, 80f, typeof(SafeSelectButton))).GetComponent<SafeSelectButton>();
			b.m_selector = wheels[i];
			b.m_adjustment = -1;
			b.m_sfx = Clip("tick");
		}
		Open(ZoomupSpot(new Vector3(0f, 300f, 0f), safe.gameObject, wheels[0].gameObject, wheels[1].gameObject, buttons[0], buttons[1]));
		// Pressing the safe before the wheels are right plays "clunk" and starts a lockout that
		// ends within two seconds, after which the puzzle is still active.
		Click(safe.gameObject);
		Assert.True(SkippableLockout.Active());
		Engine.RunSeconds(2f);
		Assert.False(SkippableLockout.Active());
		Assert.True(safe.Active);
		for (int i = 0; i < 2; i++) {
			// The symbols after a wrong press are not fixed, so the loop presses at most 4 times,
			// enough to pass through every symbol of a 4-symbol wheel.
			for (int n = 0; n < 4 && wheels[i].m_symbol != wheels[i].m_goalSymbol; n++) {
				Click(buttons[i]);
				Engine.RunSeconds(0.3f);
			}
			Assert.Equal(wheels[i].m_goalSymbol, wheels[i].m_symbol);
			// Each symbol shifts the scroll by a quarter: the goal of 1 gives -0.25, and the goal
			// of 3 gives -0.75.
			Assert.Equal(-0.25f * wheels[i].m_goalSymbol, wheels[i].GetComponent<UVScroller>().BgOffset.y, 4);
		}
		Click(safe.gameObject);
		// Tick sounds are left out because how many there are depends on where the wheels started.
		Assert.Equal(new[] { "clunk", "clunk", "fanfare" }, Played.Where(c => c != "tick"));
		AssertCompletedAfterASecond(safe);
	}

	[Fact]
	public void StarsignLightsALampPerLevelAndCompletesAfterTheLast() {
		StarsignPuzzle puzzle = Make("starsign", typeof(StarsignPuzzle)).GetComponent<StarsignPuzzle>();
		puzzle.m_numLevels = 2;
		puzzle.m_lights = new Renderer[] { Spr().renderer, Spr().renderer };
		foreach (Renderer light in puzzle.m_lights) light.enabled = false;
		puzzle.m_levelUpSFX = Clip("level");
		puzzle.m_blocker = Box("blocker", 400f, -300f, 50f).collider;
		puzzle.m_actionQueueOnCompleted = m_queue;
		StarsignPosition IN = StarsignPosition.IN, OUT = StarsignPosition.OUT;
		StarsignSlider[] s = puzzle.m_sliders = new StarsignSlider[2];
		for (int i = 0; i < 2; i++) {
			s[i] = Box("slider", 0f, 0f, 50f, typeof(StarsignSlider)).GetComponent<StarsignSlider>();
			s[i].m_inPosition = new Vector3(200f * i - 100f, 0f, 0f);
			s[i].m_outPosition = new Vector3(200f * i - 100f, 200f, 0f);
			// Slider 0 must be IN for level 1 and OUT for level 2. Slider 1 must be OUT for both.
			s[i].m_goalPositions = new[] { i == 0 ? IN : OUT, OUT };
		}
		Engine.RunSeconds(1f);
		// After a second, slider 1 rests at y 100, halfway between its in (y 0) and out (y 200)
		// positions.
		Assert.Equal(new Vector3(100f, 100f, 0f), s[1].transform.position);
		Assert.False(puzzle.m_blocker.gameObject.active);

		// The blocker turns on while a slider is held.
		Press(s[0].transform.position);
		Assert.True(puzzle.m_blocker.gameObject.active);
		// Releasing at y 60 settles slider 0 at its in position. Slider 1 let go at y 90 leaves
		// level 1 unlit.
		DragTo(new Vector2(-100f, 60f));
		Release();
		Engine.RunSeconds(0.5f);
		Assert.Equal(s[0].m_inPosition, s[0].transform.position);
		DragAndWait(s[1].transform.position, new Vector2(100f, 90f));
		Assert.False(puzzle.m_lights[0].enabled);
		// Pulling slider 1 to y 300 meets level 1: the first lamp lights, and slider 0 goes back
		// to the middle at (-100,100).
		DragAndWait(s[1].transform.position, new Vector2(100f, 300f));
		Assert.Equal(new[] { true, false }, Array.ConvertAll(puzzle.m_lights, l => l.enabled));
		Assert.Equal(new Vector3(-100f, 100f, 0f), s[0].transform.position);
		Assert.True(puzzle.Active);
		// y 110 and y 200 put both sliders out for level 2, which lights the second lamp and
		// completes the puzzle.
		DragAndWait(s[0].transform.position, new Vector2(-100f, 110f));
		DragAndWait(s[1].transform.position, new Vector2(100f, 200f));
		Assert.True(puzzle.m_lights[1].enabled);
		Assert.Equal(new[] { "level", "level", "fanfare" }, Played);
		AssertCompletedAfterASecond(puzzle);
	}

	StepsMaster StepsPuzzle(params StateBool[] vars) {
		StepsMaster m = Make("steps", typeof(StepsMaster)).GetComponent<StepsMaster>();
		m.m_allVars = vars;
		m.m_completionBool = Var<StateBool>();
		m.m_actionQueueOnCompleted = m_queue;
		return m;
	}

	[Fact]
	public void StepsCompleteOnceEveryToggleIsOn() {
		StateBool a = Var<StateBool>(), b = Var<StateBool>();
		StepsMaster m = StepsPuzzle(a, b);
		// The first step toggles both a and b, and the second toggles only b.
		Steps[] steps = { Box("both", -100f, 0f, 80f, typeof(Steps)).GetComponent<Steps>(), Box("one", 100f, 0f, 80f, typeof(Steps)).GetComponent<Steps>() };
		steps[0].m_toggles = new[] { a, b };
		steps[1].m_toggles = new[] { b };
		foreach (Steps s in steps) {
			s.m_puzzle = m;
			s.m_sfx = Clip("step");
		}
		Engine.Frame();
		// Starting from a = b = false, b goes on and then the first step flips a on and b off.
		Click(steps[1].gameObject);
		Click(steps[0].gameObject);
		Assert.Equal(new[] { true, false }, new[] { a.Value, b.Value });
		Assert.True(m.Active);
		// Turning b on again makes both true. That third click completes the puzzle, so the fourth
		// click plays nothing and leaves the values as they are.
		Click(steps[1].gameObject);
		Click(steps[0].gameObject);
		Assert.Equal(new[] { true, true }, new[] { a.Value, b.Value });
		Assert.Equal(new[] { "step", "step", "step", "fanfare" }, Played);
		AssertCompletedAfterASecond(m);
	}

	[Fact]
	public void StepsSkipTurnsEveryToggleOn() {
		StateBool a = Var<StateBool>(), b = Var<StateBool>();
		StepsMaster m = StepsPuzzle(a, b);
		Engine.Frame();
		// The skip sets every toggle on and completes the puzzle.
		HintStatus.PressedHintButton();
		Assert.True(a.Value && b.Value);
		AssertCompletedAfterASecond(m);
	}

	/// <summary>
	/// Places a car of length 2 in grid row 2 at column x, under the grid transform.
	/// </summary>
	TrafficCar Car(TrafficGrid grid, int x, bool horizontal) {
		TrafficCar car = Box("car", 0f, 0f, 90f, typeof(TrafficCar), typeof(Draggable)).GetComponent<TrafficCar>();
		car.transform.parent = grid.transform;
		car.transform.position = grid.GridToWorld(x, 2);
		car.m_gridX = x;
		car.m_gridY = 2;
		car.m_length = 2;
		car.m_isHorizontal = horizontal;
		return car;
	}

	[Fact]
	public void TrafficIsSolvedOnceTheCarsClearTheExitThenTheTruckDrivesBackAndForth() {
		TrafficGrid grid = MakeGrid(Box("blocker", 400f, 300f, 10f).collider);
		grid.m_completedVar = Var<StateBool>();
		grid.m_actionQueueOnCompleted = m_queue;
		// The car at column 6 and the blocker van at column 5 share row 2, with the car lying
		// horizontally and the van vertically.
		TrafficCar car = Car(grid, 6, true), van = Car(grid, 5, false);
		van.m_isBlocker = true;
		grid.m_cars = new[] { car, van };
		Open(ZoomupSpot(new Vector3(0f, 300f, 0f), grid.gameObject));
		// The van blocks the car's way to the left, so the car stays at column 6. The grid's
		// blocker-blocker is off while the puzzle is active.
		DragAndWait(car.transform.position, new Vector2(-300f, -50f));
		Assert.Equal(6, car.m_gridX);
		Assert.False(grid.m_blockerBlocker.gameObject.active);
		Assert.True(grid.Active);
		// Dragging the van up moves it to row 4, clearing row 2. The car can then slide to column
		// 3, which solves the grid and deactivates its object.
		DragAndWait(van.transform.position, new Vector2(150f, 400f));
		Assert.Equal(4, van.m_gridY);
		DragAndWait(car.transform.position, new Vector2(-50f, -50f));
		Assert.Equal(3, car.m_gridX);
		AssertCompletedAfterASecond(grid);
		Assert.False(grid.gameObject.active);

		Truck truck = Make("truck", typeof(Truck)).GetComponent<Truck>();
		truck.m_appearVar = Var<StateBool>();
		truck.m_appearVar.Value = true;
		truck.m_posA = new Vector3(100f, 0f, 0f);
		truck.m_posB = new Vector3(200f, 0f, 0f);
		truck.m_time = 1f;
		// With the appear var already true, the first frame plays the horn and holds a lockout
		// until the 0.5 s delay has passed.
		truck.m_initialAppearDelay = 0.5f;
		truck.m_sfx = Clip("horn");
		Engine.Frame();
		Assert.True(SkippableLockout.Active());
		Assert.Equal("horn", Played.Last());
		Engine.RunSeconds(0.6f);
		Assert.False(SkippableLockout.Active());
		Engine.RunSeconds(1.4f);
		// Two seconds in, the truck is expected between its two points, 100 and 200, within 130 to
		// 170 on x.
		Assert.InRange(truck.transform.position.x, 130f, 170f);
	}

	/// <summary>
	/// Sets up a trigram with a glyph sprite and its goal index.
	/// </summary>
	Trigram Slot(GameObject go, int goal) {
		Trigram t = go.GetComponent<Trigram>();
		t.m_glyphSprite = Spr();
		t.m_goal = goal;
		return t;
	}

	/// <summary>A two-slot wheel, its accepter at (0, 200), and an inventory holding eight trigrams in the slot at (-300, -350).</summary>
	TrigramMaster Wheel() {
		TrigramMaster m = Make("wheel", typeof(TrigramMaster)).GetComponent<TrigramMaster>();
		// The trigram item starts with 8 in its count var.
		InventoryItem item = m.m_trigramItem = Item(8, m.m_trigramCountVar = Var<StateInt>());
		Inventory(item);
		TrigramAccepter accepter = Box("accepter", 0f, 200f, 100f, typeof(TrigramAccepter)).GetComponent<TrigramAccepter>();
		accepter.m_master = m;
		accepter.m_trigram = item;
		m.m_trigramStateVar = Var<StateString>();
		m.m_completedVar = Var<StateBool>();
		m.m_glyphUVs = new[] { Var<SpriteUV>(), Var<SpriteUV>() };
		// Slot goals are 0 for the left trigram at (-100,0) and 1 for the right one at (100,0).
		// The floater also starts on glyph 0.
		m.m_trigrams = new[] { Slot(Box("trigram", -100f, 0f, 80f, typeof(Sprite), typeof(Trigram)), 0), Slot(Box("trigram", 100f, 0f, 80f, typeof(Sprite), typeof(Trigram)), 1) };
		m.m_floatingTrigram = Slot(Make("floater", typeof(Sprite), typeof(Trigram)), 0);
		m.m_floatingTrigram.m_isFloater = true;
		m.m_pickupTrigramSound = Clip("pick");
		m.m_dropTrigramSound = Clip("drop");
		m.m_backButton = Make("back");
		m.m_actionQueueOnCompleted = m_queue;
		Engine.Frame();
		return m;
	}

	[Fact]
	public void TrigramsFromTheInventoryFillTheWheelAndASwapSolvesIt() {
		TrigramMaster m = Wheel();
		Assert.True(m.Active);
		// Each drag from the inventory onto the accepter drops one trigram and uses up one item.
		// The two drops leave the state "1 0" and a count of 2.
		DragAndWait(new Vector2(-300f, -350f), new Vector2(0f, 200f));
		DragAndWait(new Vector2(-300f, -350f), new Vector2(0f, 200f));
		Assert.Equal("1 0", m.m_trigramStateVar.Value);
		Assert.Equal(2, m.m_trigramCountVar.Value);
		// A short drag that does not reach the other slot leaves the state unchanged.
		DragAndWait(new Vector2(-100f, 0f), new Vector2(-80f, 30f));
		Assert.Equal("1 0", m.m_trigramStateVar.Value);
		// While a trigram is held, the back button moves to IgnoreRaycast so that it cannot catch
		// the drop.
		Press(new Vector2(-100f, 0f));
		Assert.Equal(Layer.IgnoreRaycast, m.m_backButton.layer);
		// Dropping the left glyph on the right slot swaps the two, giving "0 1", which matches
		// both goals. The expected sounds put "fanfare" just before the last "drop", and
		// afterwards the back button is back on the Default layer.
		DragAndWait(new Vector2(-100f, 0f), new Vector2(90f, 0f));
		Assert.Equal("0 1", m.m_trigramStateVar.Value);
		Assert.Equal(new[] { "drop", "drop", "pick", "drop", "pick", "fanfare", "drop" }, Played);
		Assert.Equal(new[] { Layer.IgnoreRaycast, Layer.Default }, new[] { m.m_trigrams[1].gameObject.layer, m.m_backButton.layer });
		AssertCompletedAfterASecond(m);
	}

	[Fact]
	public void TrigramSkipDropsTheHeldGlyphAndPutsEveryGoalInPlace() {
		TrigramMaster m = Wheel();
		// With one trigram placed and its glyph held, the skip still fills both slots with their
		// goals and brings the count used to 2.
		DragAndWait(new Vector2(-300f, -350f), new Vector2(0f, 200f));
		Press(new Vector2(-100f, 0f));
		HintStatus.PressedHintButton();
		Assert.Equal("0 1", m.m_trigramStateVar.Value);
		Assert.Equal(2, m.m_trigramCountVar.Value);
		Release();
		AssertCompletedAfterASecond(m);
	}

	[Fact]
	public void UrnLightsTheChainFromAnEndAndIgnoresOtherPresses() {
		UrnPuzzle urn = Make("urn", typeof(UrnPuzzle)).GetComponent<UrnPuzzle>();
		urn.transform.parent = m_scene;
		urn.m_failSFX = Clip("fail");
		urn.m_actionQueueOnCompleted = m_queue;
		UrnButton[] b = urn.m_buttons = new UrnButton[4];
		for (int i = 0; i < 4; i++) {
			b[i] = Box("button", 150f * i - 225f, 0f, 80f, typeof(UrnButton)).GetComponent<UrnButton>();
			b[i].m_glow = Spr();
			b[i].m_progressSFX = Clip("ding");
		}
		// Buttons 0, 1 and 2 are chained through next and prev links. Button 3 has no links.
		for (int i = 0; i < 2; i++) {
			b[i].m_next = b[i + 1];
			b[i + 1].m_prev = b[i];
		}
		Engine.Frame();
		Assert.True(urn.Active);
		MetaState meta = m_scene.GetComponent<MetaState>();
		// In a different meta state, a press on an end of the chain does nothing.
		meta.State = MetaState.DWINVENTORY;
		Click(b[0].gameObject);
		meta.State = (int)MetaStateModes.URN;
		// In the urn mode, button 1 in the middle of the chain is ignored, and so is the unlinked
		// button 3. Button 0 at an end lights. Button 2 is not its next link, so only button 0
		// ends up lit.
		foreach (int i in new[] { 1, 3, 0, 2 }) Click(b[i].gameObject);
		Assert.Equal(new[] { true, false, false, false }, Array.ConvertAll(b, x => x.m_glow.renderer.enabled));
		// Following the chain through buttons 1 and 2 lights the rest. After completion no button
		// is lit or glowing.
		Click(b[1].gameObject);
		Click(b[2].gameObject);
		Assert.Equal(new[] { "ding", "ding", "ding", "fanfare" }, Played);
		AssertCompletedAfterASecond(urn);
		Assert.DoesNotContain(b, x => x.Lit || x.m_glow.renderer.enabled);
	}

	[Fact]
	public void VendingMachineSellsOnceForEnoughCreditAndRaisesTheCardOfTheBalance() {
		StateInt paid = Var<StateInt>(), spent = Var<StateInt>();
		paid.Value = 2;
		VendMaster vend = Make("vend", typeof(VendMaster)).GetComponent<VendMaster>();
		vend.m_moneyIn = paid;
		vend.m_moneyOut = spent;
		vend.m_transitTime = 0.5f;
		vend.m_upPosition = new Vector3(0f, 100f, 0f);
		// The three cards stand for a balance of 0, 1 and 2. The card for the current balance is
		// the one raised to y 100.
		Transform[] cards = vend.m_moneyCards = new[] { Make("0").transform, Make("1").transform, Make("2").transform };
		StateBool[] bought = { Var<StateBool>(), Var<StateBool>() };
		GameObject[] buttons = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			VendButton v = (buttons[i] = Box("button", 100f * i, -200f, 80f, typeof(VendButton))).GetComponent<VendButton>();
			v.m_moneyIn = paid;
			v.m_moneyOut = spent;
			v.m_setOnBuy = bought[i];
			// Button 0 costs 2 and button 1 costs 1.
			v.m_cost = 2 - i;
			v.m_sfx = Clip("press");
			v.m_vendSfx = Clip("vend");
		}
		Engine.Frame();
		Assert.Equal(new[] { 0f, 0f, 100f }, Array.ConvertAll(cards, c => c.localPosition.y));
		// With 2 paid, button 0 buys and spends 2, leaving 0, so button 1 can only play "press".
		Click(buttons[0]);
		Click(buttons[1]);
		// Paid goes up to 4, so the balance is 2. Button 0 has already sold and only presses,
		// while button 1 buys, bringing spent to 3.
		paid.Value = 4;
		Click(buttons[0]);
		Click(buttons[1]);
		Assert.Equal(new[] { true, true }, Array.ConvertAll(bought, x => x.Value));
		Assert.Equal(3, spent.Value);
		Assert.Equal(new[] { "press", "vend", "press", "press", "press", "vend" }, Played);
		Engine.RunSeconds(1.1f);
		// A balance of 4 - 3 = 1 raises card 1 once the 0.5 s transit is over.
		Assert.Equal(new[] { 0f, 100f, 0f }, Array.ConvertAll(cards, c => c.localPosition.y));
		// Re-enabling the component and then raising paid to 5 gives a balance of 2, which raises
		// card 2.
		vend.enabled = false;
		vend.enabled = true;
		paid.Value = 5;
		Engine.RunSeconds(1.1f);
		Assert.Equal(new[] { 0f, 0f, 100f }, Array.ConvertAll(cards, c => c.localPosition.y));
		AssertNoErrors();
	}

	[Fact]
	public void GemMeterAddsAGemPerPointAndDropsAtOnce() {
		StateBool found = Var<StateBool>();
		StateInt pieces = Var<StateInt>();
		// The gem count is expected to follow the true bools plus the int values.
		Wheelometer w = Make("meter", typeof(Animation), typeof(Wheelometer)).GetComponent<Wheelometer>();
		w.m_bools = new[] { found };
		w.m_ints = new[] { pieces };
		w.m_gemCountVar = Var<StateInt>();
		w.m_gemAddSFX = Clip("gem");
		w.m_appearEffectPrefab = Make("sparkle", typeof(SpriteAnimation)).GetComponent<SpriteAnimation>();
		w.m_appearEffectPrefab.m_frames = new SpriteUV[3];
		w.m_gems = new Sprite[5];
		for (int i = 0; i < 5; i++) {
			w.m_gems[i] = Spr();
			w.m_gems[i].transform.position = new Vector3(50f * i, 0f, 0f);
		}
		w.m_emitterSmall = Make("small", typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
		w.m_emitterLarge = Make("large", typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
		w.m_emitterSmall.emit = w.m_emitterLarge.emit = false;
		Engine.Frame();
		found.Value = true;
		pieces.Value = 3;
		// One found bool plus 3 pieces gives 4 at once, but no gem shows yet.
		Assert.Equal(4, w.m_gemCountVar.Value);
		Assert.DoesNotContain(w.m_gems, g => g.renderer.enabled);
		// Within half a second the first four gems appear, one "gem" sound each. The large emitter
		// sits on the fourth gem at x 150 with z -10.
		Engine.RunSeconds(0.5f);
		Assert.Equal(new[] { true, true, true, true, false }, Array.ConvertAll(w.m_gems, g => g.renderer.enabled));
		Assert.Equal(new Vector3(150f, 0f, -10f), w.m_emitterLarge.transform.position);
		Assert.NotEmpty(w.m_emitterSmall.particles);
		Assert.Equal(new[] { "gem", "gem", "gem", "gem" }, Played);
		// Dropping to 1 piece brings the count to 2, and the gems drop in the same step, with no
		// time run.
		pieces.Value = 1;
		Assert.Equal(new[] { true, true, false, false, false }, Array.ConvertAll(w.m_gems, g => g.renderer.enabled));
		// After re-enabling, 0 pieces leaves only the gem for the found bool.
		w.enabled = false;
		w.enabled = true;
		pieces.Value = 0;
		Assert.Equal(new[] { true, false, false, false, false }, Array.ConvertAll(w.m_gems, g => g.renderer.enabled));
		AssertNoErrors();
	}
}
