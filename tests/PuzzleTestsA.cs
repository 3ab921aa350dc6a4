/*
 * Plays puzzles A through C end to end with simulated clicks, drags and time: alchemy, Caine's
 * safe and blocker, chest, clock, cogs, controls, cooking, coupling and cryo tubes. The
 * constructor adds audio and subtitles to the base puzzle scene. It also gives the base lockout a
 * 2000 by 2000 collider at z -500, in front of everything the tests place. Each test wires a
 * puzzle's components by hand, plays it through and checks its sounds in order. AssertDone then
 * requires the lockout to be over before the base check of completion and fanfare.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Alchemy, Caines safe and blocker, chest, clock, cogs, controls, cooking, coupling, cryo tubes.</summary>
public class PuzzleTestsA : PuzzleTest {
	/// <summary>These puzzles' sounds are short.</summary>
	static AudioClip Clip(string name) { return Clip(name, 0.2f); }

	/// <summary>
	/// A voice line with the named clip and no subtitle lines, so its clip name shows in Played.
	/// </summary>
	static SubtitledAudio Voice(string name) {
		SubtitledAudio voice = Var<SubtitledAudio>();
		voice.audioClip = Clip(name);
		voice.lines = new SubtitleLine[0];
		return voice;
	}

	/// <summary>The puzzle scene under a root, with audio and subtitles, and a lockout that takes the clicks while on.</summary>
	public PuzzleTestsA() : base(true, Clip("fanfare")) {
		AudioManager audio = Make("audio", typeof(AudioSource), typeof(AudioManager)).GetComponent<AudioManager>();
		audio.m_BGMAudioSource = audio.m_AmbAudioSource = audio.m_VoiceAudioSource = audio.GetComponent<AudioSource>();
		MakeSubtitles();
		m_lockout.layer = Layer.IgnoreRaycast;
		m_lockout.transform.position = new Vector3(0f, 0f, -500f);
		m_lockout.AddComponent<BoxCollider>().size = new Vector3(2000f, 2000f, 1f);
	}

	void AssertDone(Puzzle puzzle, bool fanfare) {
		Assert.False(SkippableLockout.Active());
		AssertCompleted(puzzle, fanfare);
	}

	/// <summary>Clicks the hint button before and after the puzzle's skip time has passed.</summary>
	void SkipByHint(Puzzle puzzle) {
		HintButton hint = Box("hint", 400f, -300f, 80f, typeof(HintButton)).GetComponent<HintButton>();
		hint.m_labelSprite = Spr("label");
		hint.m_needlePivot = hint.transform;
		// With one second of skip time, the first hint click leaves the puzzle active. The second,
		// made after that second has passed, is expected to finish it.
		puzzle.m_skipTime = 1f;
		Click(hint.gameObject);
		Assert.True(puzzle.Active);
		Engine.RunSeconds(1f);
		Click(hint.gameObject);
	}

	[Fact]
	public void AlchemyMakesTheGoalFromSuppliedItems() {
		// Three slots lie in a row: the supply at -300 holding salt, the input at 0, and the
		// output at 300. Gold is the goal, made from salt.
		AlchemySlot supply = Box("supply", -300f, 0f, 60f, typeof(AlchemySlot)).GetComponent<AlchemySlot>();
		AlchemySlot input = Box("input", 0f, 0f, 60f, typeof(AlchemySlot)).GetComponent<AlchemySlot>();
		AlchemySlot output = Box("output", 300f, 0f, 60f, typeof(AlchemySlot)).GetComponent<AlchemySlot>();
		AlchemyItem salt = Make("salt", typeof(AlchemyItem)).GetComponent<AlchemyItem>();
		AlchemyItem gold = Make("gold", typeof(AlchemyItem)).GetComponent<AlchemyItem>();
		salt.m_id = 1;
		salt.m_putDownSFX = Clip("put");
		gold.m_id = 2;
		gold.m_isGoal = true;
		supply.m_isSupply = true;
		supply.m_occupant = salt;
		AlchemyMachine machine = Box("machine", 0f, -200f, 60f, typeof(AlchemyMachine)).GetComponent<AlchemyMachine>();
		machine.m_inputSlots = new[] { input };
		machine.m_outputSlot = output;
		machine.m_reactions = new[] { new AlchemyReaction { inputs = new[] { salt }, output = gold } };
		// Salt also serves as the machine's garbage item.
		machine.m_garbage = salt;
		machine.m_noGoSFX = Clip("nogo");
		machine.m_alchemySFX = Clip("zap");
		machine.m_zaps = new SpriteAnimation[0];
		machine.m_glow = Spr("glow");
		machine.m_actionQueueOnCompleted = m_queue;
		Engine.Frame();

		// Starting the machine while the input is empty plays nogo first.
		Click(machine.gameObject);
		// Dragging from the supply leaves an item of id 1 in the input that is not the supply's
		// own salt object.
		Drag(supply.transform.position, new Vector2(45f, -45f));
		Engine.RunSeconds(0.5f);
		Assert.Equal(1, input.m_occupant.m_id);
		Assert.NotSame(salt, input.m_occupant);
		// With salt in, the machine runs. After 3.5 s both input and output are empty, and put,
		// zap and fanfare have followed.
		Click(machine.gameObject);
		Engine.RunSeconds(3.5f);
		Assert.False(input.m_occupant);
		Assert.False(output.m_occupant);
		Assert.Equal(new[] { "nogo", "put", "zap", "fanfare" }, Played);
		AssertDone(machine, true);
	}

	[Fact]
	public void CainesSafeOpensWhenTheSpokeReachesTheLastRing() {
		// on enables the blocker from the start. off is set only after its click.
		StateBool on = Var<StateBool>(), off = Var<StateBool>();
		on.Value = true;
		CainesBlocker blocker = Box("blocker", 0f, -250f, 60f, typeof(CainesBlocker)).GetComponent<CainesBlocker>();
		blocker.m_enabler = on;
		blocker.m_disabler = off;
		blocker.m_subs = new[] { Voice("caine") };
		CainesSafePuzzle safe = Make("safe", typeof(CainesSafePuzzle)).GetComponent<CainesSafePuzzle>();
		CainesSafeRing[] rings = new CainesSafeRing[3];
		for (int i = 0; i < 3; i++) {
			// Rings stand at x -150, 0 and 150. Ring 1 has three openings with only the second
			// open, ring 0 a single open one, and ring 2 a single closed one.
			rings[i] = Box("ring", 150f * i - 150f, 0f, 60f, typeof(CainesSafeRing)).GetComponent<CainesSafeRing>();
			rings[i].transform.parent = safe.transform;
			rings[i].m_openings = i == 1 ? new[] { false, true, false } : new[] { i == 0 };
			rings[i].m_meddlesWith = new CainesSafeRing[0];
			rings[i].m_turnSFX = Clip("turn");
		}
		CainesSafeSpoke spoke = Make("spoke", typeof(CainesSafeSpoke)).GetComponent<CainesSafeSpoke>();
		spoke.transform.parent = safe.transform;
		// Spoke levels are 50 units apart, and the safe opens when the spoke reaches the last of
		// them.
		spoke.m_levels = new[] { Vector3.zero, new Vector3(0f, 50f, 0f), new Vector3(0f, 100f, 0f) };
		spoke.m_glow = Make("glow", typeof(MeshRenderer)).renderer;
		safe.m_spokes = new[] { spoke };
		safe.m_rings = rings;
		safe.m_actionQueueOnCompleted = m_queue;
		InteractSpot spot = ZoomupSpot(new Vector3(0f, -250f, 10f), safe.gameObject);
		Engine.Frame();
		// Clicking the blocker plays Caine's voice. Once off is set, the blocker is on the
		// Inventory layer.
		Click(blocker.gameObject);
		off.Value = true;
		Assert.Equal(Layer.Inventory, blocker.gameObject.layer);
		Open(spot);
		Assert.True(safe.Active);

		// Each click turns ring 1 by 120 degrees over one second. The angle still reads the old
		// value right after the click and the new one a second later. The spoke holds at level 1
		// until the second turn moves it to level 2.
		for (int n = 1; n <= 2; n++) {
			Assert.Equal(spoke.m_levels[1], spoke.transform.localPosition);
			Click(rings[1].gameObject);
			Assert.Equal(120f * (n - 1), rings[1].transform.eulerAngles.z, 2);
			Engine.RunSeconds(1f);
			Assert.Equal(120f * n, rings[1].transform.eulerAngles.z, 2);
		}
		Assert.Equal(spoke.m_levels[2], spoke.transform.localPosition);
		Assert.True(spoke.m_glow.enabled);
		Assert.Equal(new[] { "caine", "turn", "turn", "fanfare" }, Played);
		AssertDone(safe, true);
	}

	[Fact]
	public void ChestOpensOnceEveryPieceTurnsHome() {
		StateBool fixedVar = Var<StateBool>(), mended = Var<StateBool>();
		ChestMaster chest = Make("chest", typeof(ChestMaster)).GetComponent<ChestMaster>();
		ChestPiece[] pieces = new ChestPiece[2];
		for (int i = 0; i < 2; i++) {
			pieces[i] = Box("piece", 200f * i - 100f, 0f, 60f, typeof(ChestPiece)).GetComponent<ChestPiece>();
			// The pieces start at rotations 3 and 2. Piece 0 meddles with piece 1, and piece 1
			// turns only once mended is set.
			pieces[i].m_rotation = 3 - i;
			pieces[i].m_meddlesWith = new ChestPiece[0];
			pieces[i].m_glow = Make("glow");
			pieces[i].m_turnSFX = Clip("turn");
		}
		pieces[0].m_meddlesWith = new[] { pieces[1] };
		pieces[1].m_brokenUnlessVar = mended;
		chest.m_pieces = pieces;
		chest.m_fixedVar = fixedVar;
		chest.m_actionQueueOnCompleted = m_queue;
		Engine.Frame();
		// Toggling the object off and on while fixedVar is false leaves the chest inactive.
		// Setting fixedVar then activates it.
		chest.gameObject.active = false;
		chest.gameObject.active = true;
		Assert.False(chest.Active);
		fixedVar.Value = true;
		Assert.True(chest.Active);

		// A click on the unmended piece leaves its rotation at 2.
		Click(pieces[1].gameObject);
		Assert.Equal(2, pieces[1].m_rotation);
		mended.Value = true;
		// Only two turn sounds play in all, so one of the three later clicks turns nothing. Yet
		// both rotations end at 0 and piece 1 glows.
		Click(pieces[1].gameObject);
		Click(pieces[0].gameObject);
		Engine.RunSeconds(1f);
		Click(pieces[0].gameObject);
		Engine.RunSeconds(1f);
		Assert.Equal(new[] { 0, 0 }, pieces.Select(p => p.m_rotation));
		Assert.Equal(180f, pieces[1].transform.eulerAngles.z, 1);
		Assert.True(pieces[1].m_glow.active);
		Assert.Equal(new[] { "turn", "turn" }, Played);
		AssertDone(chest, false);
	}

	[Theory, InlineData(false), InlineData(true)]
	public void ClockStopsAtTheGoalHours(bool skip) {
		StateInt hour1 = Var<StateInt>(), hour2 = Var<StateInt>();
		// hour1 starts at 11. The goals are 1 for hour1 and 11 for hour2.
		hour1.Value = 11;
		ClockPuzzle clock = Box("clock", 0f, 300f, 60f, typeof(ClockPuzzle)).GetComponent<ClockPuzzle>();
		clock.m_goalVar1 = hour1;
		clock.m_goalVar2 = hour2;
		clock.m_goalVal1 = 1;
		clock.m_goalVal2 = 11;
		clock.m_actionQueueOnCompleted = m_queue;
		ClockHand hand = Make("hand", typeof(ClockHand)).GetComponent<ClockHand>();
		hand.m_var = hour2;
		ClockWeight[] weights = new ClockWeight[2];
		for (int i = 0; i < 2; i++) {
			weights[i] = Box("weight", 200f * i - 100f, 0f, 60f, typeof(ClockWeight)).GetComponent<ClockWeight>();
			weights[i].m_var = i == 0 ? hour1 : hour2;
			// Weight 0 moves hour1 by +1, and weight 1 moves hour2 by -1.
			weights[i].m_adjustment = 1 - 2 * i;
			weights[i].m_puzzle = clock;
			weights[i].m_sfx = Clip("tick");
		}
		Engine.Frame();

		if (skip) {
			SkipByHint(clock);
		} else {
			// Two clicks on weight 0 leave hour1 at 0, and two more bring it to its goal. The
			// puzzle stays active until a single click on weight 1 brings hour2 to 11.
			Click(weights[0].gameObject);
			Click(weights[0].gameObject);
			Assert.Equal(0, hour1.Value);
			Click(weights[0].gameObject);
			Click(weights[0].gameObject);
			Assert.True(clock.Active);
			Click(weights[1].gameObject);
		}
		Assert.Equal(new[] { 1, 11 }, new[] { hour1.Value, hour2.Value });
		Engine.RunSeconds(1f);
		// The hand follows hour2, and a second later it stands at 30 degrees.
		Assert.Equal(30f, hand.transform.eulerAngles.z, 1);
		AssertDone(clock, true);
	}

	[Fact]
	public void ThirdCogJamsTheKeyOnce() {
		StateBool[] used = { Var<StateBool>(), Var<StateBool>(), Var<StateBool>() };
		// The fourth cog has no used variable. Spot 1 will take the new cog, whose UV differs from
		// the old cogs'.
		InventoryItem[] cogs = { Item(1, used[0]), Item(1, used[2]), Item(1, used[1]), Item(1, null) };
		Inventory(cogs);
		StateInt special = Var<StateInt>();
		CogSpot[] spots = new CogSpot[3];
		for (int i = 0; i < 3; i++) {
			CogSpot spot = spots[i] = Box("spot", 200f * i - 200f, 100f, 80f, typeof(Sprite), typeof(CogSpot)).GetComponent<CogSpot>();
			spot.m_id = i + 1;
			spot.m_oldCog1 = cogs[0];
			spot.m_oldCog2 = cogs[1];
			spot.m_newCog = cogs[2];
			spot.m_itemUsedVars = used;
			spot.m_cogPlacedHereVar = Var<StateBool>();
			spot.m_specialCogSlotVar = special;
			spot.m_oldCogUV = Var<SpriteUV>();
			spot.m_newCogUV = Var<SpriteUV>();
			spot.m_placementSound = Clip("place");
		}
		CogMaster master = Make("cogs", typeof(CogMaster)).GetComponent<CogMaster>();
		master.m_cog1placedVar = spots[0].m_cogPlacedHereVar;
		master.m_cog2placedVar = spots[1].m_cogPlacedHereVar;
		master.m_cog3placedVar = spots[2].m_cogPlacedHereVar;
		master.m_neverAgainVar = Var<StateBool>();
		master.m_keyActor = Spr("key");
		master.m_rotators = new[] { Make("cog").transform };
		master.m_inverseRotators = new[] { Make("cog").transform };
		master.m_keyJamSFX = Clip("jam");
		Engine.Frame();

		// Five uses pair an inventory slot with a spot: slot 3 and then slot 2 onto spot 1, then
		// slot 0 onto spots 1, 0 and 2. The sounds begin cancel, place, cancel, place, so the
		// first and third are refused.
		int[] slot = { 3, 2, 0, 0, 0 }, at = { 1, 1, 1, 0, 2 };
		for (int i = 0; i < 5; i++) Use(slot[i], spots[at[i]].transform.position);
		Assert.All(used, u => Assert.True(u.Value));
		Assert.Same(spots[1].m_newCogUV, spots[1].GetComponent<Sprite>().GetSpriteUV());
		Assert.Same(spots[0].m_oldCogUV, spots[0].GetComponent<Sprite>().GetSpriteUV());
		Assert.True(master.m_keyActor.renderer.enabled);
		Engine.RunSeconds(2f);
		Assert.True(master.m_neverAgainVar.Value);
		Assert.False(master.m_keyActor.renderer.enabled);
		// The rotators have turned to between 220 and 236 degrees, and the inverse rotators by the
		// same amount the other way.
		Assert.InRange(master.m_rotators[0].eulerAngles.z, 220f, 236f);
		Assert.Equal(360f - master.m_rotators[0].eulerAngles.z, master.m_inverseRotators[0].eulerAngles.z, 1);
		// Clearing and setting the first spot's placed flag again brings no second jam: the list
		// holds a single jam.
		spots[0].m_cogPlacedHereVar.Value = false;
		spots[0].m_cogPlacedHereVar.Value = true;
		Assert.Equal(new[] { "cancel", "place", "cancel", "place", "jam", "place" }, Played);
		AssertNoErrors();
	}

	[Fact]
	public void ControlsRepeatTheGrowingSequence() {
		ControlsPuzzle pad = Box("pad", 0f, 300f, 60f, typeof(ControlsPuzzle)).GetComponent<ControlsPuzzle>();
		pad.m_buttons = new ControlsButton[4];
		pad.m_progressBars = new Sprite[5];
		for (int i = 0; i < 5; i++) {
			pad.m_progressBars[i] = Spr("bar");
		}
		for (int i = 0; i < 4; i++) {
			GameObject go = Box("button", 100f * i - 150f, 0f, 60f);
			// Each button is configured while its object is inactive, then switched on.
			go.active = false;
			ControlsButton button = pad.m_buttons[i] = go.AddComponent<ControlsButton>();
			button.m_index = i + 1;
			button.m_glow = Spr("glow");
			button.m_sfx = Clip("pad" + (i + 1));
			go.active = true;
		}
		pad.m_levelUpAction = Make("up", typeof(ActionQueue)).GetComponent<ActionQueue>();
		pad.m_failureAction = Make("fail", typeof(ActionQueue)).GetComponent<ActionQueue>();
		pad.m_actionQueueOnCompleted = m_queue;
		// After 1.4 s the first step of the sequence, button 2, has been shown with its sound.
		Engine.RunSeconds(1.4f);
		Assert.Equal(new[] { "pad2" }, Played);

		// The correct press of button 2 lights the first bar. By the wrong press made after 2.5 s
		// the bar is dark again, so the run restarts from level one.
		Click(pad.m_buttons[1].gameObject);
		Assert.True(pad.m_progressBars[0].renderer.enabled);
		Click(pad.m_buttons[0].gameObject);
		Assert.Equal(new[] { "pad2", "pad2" }, Played);
		Engine.RunSeconds(2.5f);
		Click(pad.m_buttons[0].gameObject);
		Assert.False(pad.m_progressBars[0].renderer.enabled);
		// The full sequence is 2, 3, 3, 1, 4. Before level n (from 0) the test waits 0.7 s plus
		// 0.9 s times n + 1, e.g. 2.5 s before level 1, then presses the first n + 1 entries.
		int[] sequence = { 2, 3, 3, 1, 4 };
		for (int level = 0; level < 5; level++) {
			Engine.RunSeconds(0.7f + 0.9f * (level + 1));
			for (int i = 0; i <= level; i++) {
				Click(pad.m_buttons[sequence[i] - 1].gameObject);
			}
		}
		Assert.All(pad.m_progressBars, bar => Assert.True(bar.renderer.enabled));
		Engine.RunSeconds(1f);
		AssertDone(pad, true);
	}

	[Theory, InlineData(false), InlineData(true)]
	public void CookingAppliesEachReactionInTurn(bool skip) {
		CookingPuzzle pot = Make("pot", typeof(CookingPuzzle)).GetComponent<CookingPuzzle>();
		CookingIngredient[] items = new CookingIngredient[3];
		for (int i = 0; i < 3; i++) {
			items[i] = Box("item", 200f * i - 200f, 0f, 60f, typeof(CookingIngredient)).GetComponent<CookingIngredient>();
			// The ingredients have no visual states.
			items[i].m_states = new IngredientState[0];
		}
		// Only the first ingredient can be lifted; it is the held ingredient in both reactions.
		items[0].m_canLift = true;
		StateBool cut = Var<StateBool>(), cooked = Var<StateBool>();
		pot.m_ingredients = items;
		// Cooking needs cut, so the two reactions must happen in order.
		pot.m_reactions = new[] {
			new CookingReaction { m_activatedIngredient = items[1], m_heldIngredient = items[0], m_requirements = new StateBool[0], m_effect = cut, m_sfx = Clip("chop"), m_hint = Voice("hint1") },
			new CookingReaction { m_activatedIngredient = items[2], m_heldIngredient = items[0], m_requirements = new[] { cut }, m_effect = cooked, m_hint = Voice("hint2") } };
		pot.m_actionQueueOnCompleted = m_queue;
		Engine.Frame();

		if (skip) {
			SkipByHint(pot);
		} else {
			// The first drop, onto item 2 before anything is cut, plays hint1 instead of cooking.
			// Item 1 then cuts and item 2 cooks. After each drop the held item is back at (-200,
			// 0, 0) on the Default layer.
			foreach (int target in new[] { 2, 1, 2 }) {
				Drag(items[0].transform.position, items[target].transform.position + new Vector3(90f, -60f, 0f));
				Engine.Frames(2);
				Assert.Equal(new Vector3(-200f, 0f, 0f), items[0].transform.position);
				Assert.Equal(Layer.Default, items[0].gameObject.layer);
			}
			Assert.Equal(new[] { "hint1", "chop", "fanfare" }, Played);
		}
		Assert.True(cut.Value && cooked.Value);
		Engine.RunSeconds(1f);
		AssertDone(pot, true);
	}

	[Fact]
	public void CouplingGunShootsOffEveryTarget() {
		CouplingPuzzle coupling = Make("coupling", typeof(CouplingPuzzle)).GetComponent<CouplingPuzzle>();
		CouplingGun gun = Make("gun", typeof(CouplingGun)).GetComponent<CouplingGun>();
		gun.m_flash = Spr("flash");
		gun.m_constraints = new Rect(-400f, -300f, 800f, 600f);
		gun.m_accel = 4000f;
		gun.m_fireSFX = Clip("fire");
		CouplingTarget[] targets = new CouplingTarget[2];
		for (int i = 0; i < 2; i++) {
			targets[i] = Box("target", 200f * i - 100f, 100f, 60f, typeof(CouplingTarget)).GetComponent<CouplingTarget>();
			targets[i].m_crosshairs = Spr("crosshairs");
			// The crosshairs start with the done UV so the test can see them cleared.
			targets[i].m_crosshairs.SetSpriteUV(m_doneUV);
		}
		coupling.m_targets = targets;
		coupling.m_gun = gun;
		coupling.m_onCompleted = m_queue;
		Engine.Frame();

		// The shot makes no sound at click time. After 1.5 s the gun stands at target 0's (-100,
		// 100) and has fired. The target is past x 1000 with its crosshairs cleared, and the done
		// sprite is still empty.
		Click(targets[0].gameObject);
		Assert.Empty(Played);
		Engine.RunSeconds(1.5f);
		Assert.True((gun.transform.position - new Vector3(-100f, 100f, 0f)).magnitude < 0.01f);
		Assert.True(targets[0].ShotOff);
		Assert.Null(targets[0].m_crosshairs.GetSpriteUV());
		Assert.True(targets[0].transform.position.x > 1000f);
		Assert.Null(m_done.GetSpriteUV());
		Click(targets[1].gameObject);
		Engine.RunSeconds(1.5f);
		Assert.Equal(new[] { "fire", "fire" }, Played);
		AssertDone(null, false);
	}

	[Fact]
	public void CryoEjectsSixMatchedTubes() {
		StateBool wires = Var<StateBool>();
		Cryopuzzle cryo = Box("cryo", 0f, 300f, 60f, typeof(Cryopuzzle)).GetComponent<Cryopuzzle>();
		Cryotube[][] racks = new Cryotube[3][];
		for (int r = 0; r < 3; r++) {
			racks[r] = new Cryotube[6];
			for (int i = 0; i < 6; i++) {
				racks[r][i] = Make("tube", typeof(Sprite), typeof(Cryotube)).GetComponent<Cryotube>();
				racks[r][i].m_symbol = Spr("symbol");
			}
		}
		cryo.m_tops = racks[0];
		cryo.m_middles = racks[1];
		cryo.m_bottoms = racks[2];
		// All four UV lists share one three-entry array.
		cryo.m_symbols = cryo.m_topUVs = cryo.m_middleUVs = cryo.m_bottomUVs = new[] { Var<SpriteUV>(), Var<SpriteUV>(), Var<SpriteUV>() };
		cryo.m_blueLight = Spr("blue");
		cryo.m_redLight = Spr("red");
		cryo.m_largeTube = Spr("large");
		cryo.m_ejectGlow = Spr("glow");
		cryo.m_wiresPlacedVar = wires;
		cryo.m_tubesMoveSFX = Clip("move");
		cryo.m_wrongSFX = Clip("wrong");
		cryo.m_ejectSFX = Clip("eject");
		cryo.m_noWiresActionQueue = Make("no wires", typeof(ActionQueue)).GetComponent<ActionQueue>();
		cryo.m_actionQueueOnCompleted = m_queue;
		CryoEjectButton eject = Box("eject", 300f, -200f, 60f, typeof(CryoEjectButton)).GetComponent<CryoEjectButton>();
		eject.m_puzzle = cryo;
		CryoRackButton rack = Box("rack", -300f, -200f, 60f, typeof(CryoRackButton)).GetComponent<CryoRackButton>();
		rack.m_puzzle = cryo;
		// The lever moves the middle row one step per click.
		rack.m_level = TubeLevel.MIDDLE;
		rack.m_direction = 1;
		rack.m_sfx = Clip("lever");
		Engine.Frame();

		// With wires not placed, the eject is refused. wrong plays twice and the red light shows,
		// while the lever has moved middle tube 1 to x 400.
		Click(rack.gameObject);
		Click(eject.gameObject);
		Engine.RunSeconds(1f);
		Assert.Equal(new[] { "lever", "wrong", "wrong" }, Played);
		Assert.Equal(400f, racks[1][1].transform.position.x);
		Assert.True(cryo.m_redLight.renderer.enabled);
		wires.Value = true;
		// Each round needs the blue light. The middle tube at index (6 - n) % 6 is empty three
		// seconds after the eject. A second eject right after is refused, and the lever shifts the
		// row for the next round.
		for (int n = 0; n < 6; n++) {
			Engine.Frame();
			Assert.True(cryo.m_blueLight.renderer.enabled);
			Click(eject.gameObject);
			Engine.RunSeconds(3f);
			Assert.True(racks[1][(6 - n) % 6].Empty);
			Click(eject.gameObject);
			Click(rack.gameObject);
			Engine.RunSeconds(1f);
		}
		Assert.All(racks[1], tube => Assert.True(tube.Empty));
		// After the rounds, middle tube 0 stands at x -400.
		Assert.Equal(-400f, racks[1][0].transform.position.x);
		// wrong plays eight times in all: two before the wires and one per round.
		Assert.Equal(new[] { 8, 6, 5 }, new[] { "wrong", "eject", "move" }.Select(s => Played.Count(p => p == s)));
		AssertDone(cryo, false);
	}
}
