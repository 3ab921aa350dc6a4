/*
 * Drives the fuse, jigsaw, lockpicking, loop trace, maze, memory, peg-and-base and persuasion
 * puzzles through simulated clicks, drags, inventory uses and hint presses, then checks state
 * vars, sprite visibility, positions and the sounds played. Each test builds its puzzle from
 * scratch with the base class helpers, hands the puzzle the shared completion queue m_queue, and
 * advances time with Engine.RunSeconds so that timed steps can finish. The Played list records
 * sound clips by name in the order they play, and "fanfare" is expected at the end of every solve.
 * AssertCompleted then checks the finished state after the queue has run. Several puzzles have
 * helper builders, and tests pass a solved puzzle or a preset pattern into them to start from an
 * earlier state.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Fuses, jigsaw, lockpicking, loop trace, maze, memory, peg and base, persuasion.</summary>
public class PuzzleTestsB : PuzzleTest {
	/// <summary>Where a zoom-up's spot is.</summary>
	static readonly Vector3 Spot = new Vector3(0f, 300f, 0f);

	/// <summary>
	/// The three fuses sit at grid (0,0), (1,0) and (1,1), so each one shares a row or a column
	/// only with its neighbour in the array, and f[0] and f[2] share neither.
	/// </summary>
	[Fact]
	public void FusesComeOutAlongRowsAndColumns() {
		FuseRemove puzzle = Make("fuses", typeof(FuseRemove)).GetComponent<FuseRemove>();
		Vector2[] grid = { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(1f, 1f) };
		FuseRemoveFuse[] f = puzzle.m_fuses = new FuseRemoveFuse[3];
		for (int i = 0; i < 3; i++) {
			f[i] = Box("fuse", 100f * grid[i].x, 100f * grid[i].y, 50f, typeof(Sprite), typeof(FuseRemoveFuse)).GetComponent<FuseRemoveFuse>();
			f[i].m_gridPosition = grid[i];
			f[i].m_validMoveGlow = Spr();
			f[i].m_onRemovalSFX = Clip("pull");
		}
		FuseRemoveReset lever = Box("lever", -200f, 0f, 50f, typeof(Sprite), typeof(FuseRemoveReset)).GetComponent<FuseRemoveReset>();
		lever.m_puzzle = puzzle;
		lever.m_sfx = Clip("lever");
		lever.m_leverDown = Spr();
		puzzle.m_actionQueueOnCompleted = m_queue;
		Open(ZoomupSpot(Spot, puzzle.gameObject, f[0].gameObject, f[1].gameObject, f[2].gameObject, lever.gameObject));

		// Once f[0] is out, f[2] shares no row or column with it, so the second click is refused:
		// only f[0] is removed and only f[1] glows as a valid move.
		Click(f[0].gameObject);
		Click(f[2].gameObject);
		Assert.Equal(new[] { true, false, false }, Array.ConvertAll(f, x => x.Removed));
		Assert.Equal(new[] { false, true, false }, Array.ConvertAll(f, x => x.m_validMoveGlow.renderer.enabled));
		// The lever is clicked twice, but the expected sounds hold one "lever", so the second
		// click is expected to play nothing; after it every fuse counts as a valid move again.
		Click(lever.gameObject);
		Click(lever.gameObject);
		Assert.Equal(new[] { true, true, true }, Array.ConvertAll(f, x => x.ValidMove));
		Engine.RunSeconds(0.5f);
		// In array order each fuse lines up with the one before it, (0,0) to (1,0) along the row
		// and then to (1,1) up the column, so all three come out and the puzzle completes.
		foreach (FuseRemoveFuse fuse in f) Click(fuse.gameObject);
		Engine.RunSeconds(1f);
		Assert.Equal(new[] { "pull", "lever", "pull", "pull", "pull", "fanfare" }, Played);
		AssertCompleted();
	}

	/// <summary>With a solved jigsaw, the new one is the scene visited again, on its saved flags.</summary>
	JigsawPuzzle Jigsaw(out StateInt used, JigsawPuzzle solved = null) {
		// The piece item starts with a count of 2 and shares the used var with both pieces. The
		// inventory is filled only for a fresh puzzle, with the piece in slot 0 and a one-off item
		// in slot 1 that the puzzle does not accept.
		used = Var<StateInt>();
		InventoryItem piece = Item(2, used);
		if (solved == null) Inventory(piece, Item(1, null));
		JigsawPuzzle jig = Box("jigsaw", 0f, 0f, 400f, typeof(JigsawPuzzle)).GetComponent<JigsawPuzzle>();
		// The conditional uses the Unity object truth test on solved, so the placed and locked
		// vars are shared with it only while that test passes; otherwise they are new.
		jig.m_piecePlaced = solved ? solved.m_piecePlaced : Var<StateBoolArray>();
		jig.m_pieceLocked = solved ? solved.m_pieceLocked : Var<StateBoolArray>();
		jig.m_correctPlacementSFX = Clip("click");
		jig.m_actionQueueOnCompleted = m_queue;
		jig.m_pieces = new JigsawPiece[2];
		for (int i = 0; i < 2; i++) {
			JigsawPiece p = jig.m_pieces[i] = Box("piece", 0f, 0f, 50f, typeof(Sprite), typeof(Draggable), typeof(JigsawPiece)).GetComponent<JigsawPiece>();
			p.m_item = piece;
			p.m_itemConsumedCountVar = used;
			// The goal points come out as (-100,0) for piece 0 and (100,0) for piece 1.
			p.m_goalPoint = new Vector2(200f * i - 100f, 0f);
		}
		// One frame runs so the puzzle can set itself up before the caller asserts anything.
		Engine.Frame();
		return jig;
	}

	[Fact]
	public void JigsawPiecesFromTheInventoryLockAtTheirGoals() {
		StateInt used;
		JigsawPuzzle jig = Jigsaw(out used);
		Assert.True(jig.Active);
		// Slot 1 holds an item the puzzle does not take, so this use gives "cancel". Dropping the
		// piece exactly on (-100,0) locks piece 0 with a "click". The drop at (0,150) places piece
		// 1 away from its goal, so it stays unlocked and silent, but both uses still count up to
		// 2.
		Use(1, Vector2.zero);
		Use(0, new Vector2(-100f, 0f));
		Use(0, new Vector2(0f, 150f));
		Assert.Equal(2, used.Value);
		Assert.Equal(new[] { true, false }, jig.m_pieceLocked.Value);
		Assert.Equal(new[] { "cancel", "click" }, Played);

		// Dropping piece 1 at (90,10), 10 units from its goal on each axis, snaps it to (100,0) at
		// z -10 and locks it.
		Drag(new Vector2(0f, 150f), new Vector2(90f, 10f));
		Assert.Equal(new Vector3(100f, 0f, -10f), jig.m_pieces[1].transform.position);
		Assert.Equal(new[] { true, true }, jig.m_pieceLocked.Value);
		Engine.RunSeconds(1f);
		AssertCompleted();
	}

	[Fact]
	public void JigsawSkipPlacesAndUsesUpEveryPiece() {
		StateInt used;
		JigsawPuzzle jig = Jigsaw(out used);
		// The hint button acts as a skip: it uses up both pieces and marks each one placed and
		// locked.
		HintStatus.PressedHintButton();
		Assert.Equal(2, used.Value);
		Assert.Equal(new[] { true, true }, jig.m_pieceLocked.Value);
		Assert.Equal(new[] { true, true }, jig.m_piecePlaced.Value);
		// A locked piece ignores dragging and stays on its goal at (-100,0).
		Drag(new Vector2(-100f, 0f), new Vector2(0f, 150f));
		Assert.Equal(new Vector3(-100f, 0f, -10f), jig.m_pieces[0].transform.position);
		Engine.RunSeconds(1f);
		AssertCompleted();
		UnityEngine.Object.Destroy(jig.gameObject);
		// A new puzzle built from the solved one's vars is expected to start inactive.
		Assert.False(Jigsaw(out used, jig).Active);
	}

	[Fact]
	public void LockpickMustBeHeldAtEachAngleInTurn() {
		// Angles are 0 and 90 degrees and each must be held for 0.5 s. A press at (100,0) sits at
		// angle 0, and (0,100) sits at 90.
		Lockpicking pick = Make("lock", typeof(Lockpicking)).GetComponent<Lockpicking>();
		pick.m_pickPlacedVar = Var<StateBool>();
		pick.m_pickAngles = new[] { 0f, 90f };
		pick.m_pickPivot = Make("pivot");
		pick.m_pickIdleSprite = Spr();
		pick.m_pickInUseSprite = Spr();
		pick.m_mechanism = Spr();
		pick.m_jiggleSFX = new AudioClip[0];
		pick.m_levelUpSFX = Clip("level");
		pick.m_timeRequired = 0.5f;
		pick.m_actionQueueOnCompleted = m_queue;
		Open(ZoomupSpot(Spot, pick.gameObject));
		// Until the pick-placed var is true, holding the right angle for a full second plays
		// nothing.
		Press(new Vector2(100f, 0f));
		Engine.RunSeconds(1f);
		Release();
		Assert.Empty(Played);

		pick.m_pickPlacedVar.Value = true;
		Assert.True(pick.Active);
		Press(new Vector2(100f, 0f));
		Engine.RunSeconds(0.3f);
		// Leaving for (-100,0) and coming back to (100,5) restarts the hold: 0.3 s later nothing
		// has played, and only after another 0.3 s, 0.6 s from the return, does the first "level"
		// sound.
		DragTo(new Vector2(-100f, 0f));
		DragTo(new Vector2(100f, 5f));
		Engine.RunSeconds(0.3f);
		Assert.Empty(Played);
		Engine.RunSeconds(0.3f);
		Assert.Equal(new[] { "level" }, Played);
		Assert.True(pick.m_pickInUseSprite.renderer.enabled);
		// Holding (0,100) for 0.6 s passes the 0.5 s needed at 90 degrees, which gives the second
		// "level" and completes the lock, with "fanfare" last.
		DragTo(new Vector2(0f, 100f));
		Engine.RunSeconds(0.6f);
		Release();
		Engine.RunSeconds(1f);
		Assert.Equal(new[] { "level", "level", "fanfare" }, Played);
		AssertCompleted();
	}

	/// <summary>
	/// Returns four checkpoint transforms on the corners of a square of half-size h, going
	/// counter-clockwise from (-h,-h).
	/// </summary>
	static Transform[] Square(float h) {
		return Array.ConvertAll(new[] { new Vector2(-h, -h), new Vector2(h, -h), new Vector2(h, h), new Vector2(-h, h) },
			v => { Transform t = Make("point").transform; t.position = v; return t; });
	}

	/// <summary>
	/// Presses on the first corner and drags along the four edges in steps of 25 units, ending back
	/// where it began. For h = 50 each edge is 100 long, so d takes 25, 50, 75 and 100, which makes
	/// four points per edge and 16 in all.
	/// </summary>
	void Trace(float h) {
		Vector2[] c = { new Vector2(-h, -h), new Vector2(h, -h), new Vector2(h, h), new Vector2(-h, h) };
		Press(c[0]);
		for (int s = 0; s < 4; s++) {
			// d / (2h) is the fraction of the edge covered, so the last step of each edge lands
			// exactly on the next corner.
			for (float d = 25f; d <= 2f * h; d += 25f) DragTo(c[s] + (c[(s + 1) % 4] - c[s]) * (d / (2f * h)));
		}
		Release();
	}

	[Fact]
	public void LoopTraceTakesTheInnerThenTheOuterLoop() {
		LoopTrace loop = Box("loop", 0f, 0f, 400f, typeof(LoopTrace)).GetComponent<LoopTrace>();
		loop.m_innerCheckpoints = Square(50f);
		loop.m_outerCheckpoints = Square(150f);
		loop.m_emitter = Make("emitter", typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
		loop.m_dragEmitter = Make("drag", typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
		loop.m_innerLoopSprite = Spr();
		loop.m_outerLoopSprite = Spr();
		// Both loops share one UV object, so the assertions below tell them apart by which sprite
		// has a UV set.
		loop.m_innerLoopUV = loop.m_outerLoopUV = Var<SpriteUV>();
		loop.m_loopStartSound = Clip("start");
		loop.m_loopDoneSound = Clip("done");
		loop.m_loopProgressSounds = new AudioClip[0];
		loop.m_actionQueueOnCompleted = m_queue;
		Engine.Frame();
		// A short drag that does not go round the inner checkpoints plays nothing.
		Drag(new Vector2(100f, 100f), new Vector2(50f, 50f));
		Assert.Empty(Played);

		Trace(50f);
		Assert.Same(loop.m_innerLoopUV, loop.m_innerLoopSprite.GetSpriteUV());
		Assert.Null(loop.m_outerLoopSprite.GetSpriteUV());
		// Once the inner loop is done, tracing the larger square, with 12 points per edge,
		// completes the outer loop.
		Trace(150f);
		Engine.RunSeconds(1f);
		// In the expected order the outer loop's "fanfare" comes before its "done" sound.
		Assert.Equal(new[] { "start", "done", "start", "fanfare", "done" }, Played);
		AssertCompleted();
	}

	MazeNode Node(float x) {
		MazeNode n = Make("node", typeof(MazeNode)).GetComponent<MazeNode>();
		n.transform.position = new Vector3(x, 0f, 0f);
		return n;
	}

	/// <summary>
	/// Clicks the node and waits 0.6 s, which covers the 0.5 s move time set in the maze test.
	/// </summary>
	void Step(MazeNode n) {
		Click(n.transform.position);
		Engine.RunSeconds(0.6f);
	}

	[Fact]
	public void MazeCharacterWalksAlongArrowsToTheGoal() {
		// Three nodes on a line at x = 0, 100 and 200. s links only to a, and a links to both s
		// and g, so g cannot be reached straight from the start.
		MazeNode s = Node(0f), a = Node(100f), g = Node(200f);
		s.m_neighbours = new[] { a };
		a.m_neighbours = new[] { s, g };
		g.m_neighbours = new MazeNode[0];
		g.m_isGoal = true;
		Maze maze = Make("maze", typeof(Maze)).GetComponent<Maze>();
		MazeCharacter hero = Make("hero", typeof(MazeCharacter)).GetComponent<MazeCharacter>();
		hero.m_moveTime = 0.5f;
		hero.m_rotateSpeed = 360f;
		hero.m_moveSFX = new[] { Clip("step") };
		hero.m_puzzle = maze;
		// The arrow prefab sits far off at y 5000 so that it never catches the test's clicks.
		hero.m_mazeArrowPrefab = Box("arrow", 0f, 5000f, 40f, typeof(MazeMoveArrow)).GetComponent<MazeMoveArrow>();
		hero.m_charSprite = Make("walk", typeof(SpriteAnimation));
		hero.m_charSprite.GetComponent<SpriteAnimation>().m_frames = new SpriteUV[0];
		maze.m_character = hero;
		maze.m_start = s;
		maze.m_allNodes = new[] { s, a, g };
		maze.m_actionQueueOnCompleted = m_queue;
		Engine.Frame();

		// Clicking g from s is not a legal move and leaves the hero on s. The two later steps go s
		// to a to g, one "step" each.
		Step(g);
		Assert.Equal(s.transform.position, hero.transform.position);
		Step(a);
		Assert.Equal(a.transform.position, hero.transform.position);
		Step(g);
		Assert.Equal(g.transform.position, hero.transform.position);
		Engine.RunSeconds(1f);
		Assert.Equal(new[] { "step", "step", "fanfare" }, Played);
		AssertCompleted();
	}

	[Fact]
	public void MemoryClearsMatchingPairsAndTurnsBackTheRest() {
		Memory mem = Make("memory", typeof(Memory)).GetComponent<Memory>();
		mem.m_matchClip = Clip("match");
		mem.m_hideClip = Clip("hide");
		mem.m_sunVar = Var<StateBool>();
		mem.m_actionQueueOnCompleted = m_queue;
		SpriteAnimation glow = Make("glow", typeof(SpriteAnimation)).GetComponent<SpriteAnimation>();
		glow.m_frames = new SpriteUV[0];
		SpriteUV back = Var<SpriteUV>();
		Sprite[] cards = new Sprite[4];
		for (int i = 0; i < 4; i++) {
			cards[i] = Box("card", 100f * i, 0f, 80f, typeof(Sprite), typeof(MemoryCard)).GetComponent<Sprite>();
			cards[i].transform.parent = mem.transform;
			cards[i].m_spriteUV = Var<SpriteUV>();
			MemoryCard card = cards[i].GetComponent<MemoryCard>();
			// The ids come out as "a", "b", "a", "b", so cards 0 and 2 match, and so do cards 1
			// and 3.
			card.id = "ab".Substring(i % 2, 1);
			card.m_revealSound = Clip("flip");
			card.m_matchGlowAnim = glow;
			card.m_flipping = Var<SpriteUV>();
			card.m_faceDown = back;
		}
		Open(ZoomupSpot(Spot, mem.gameObject));
		// While the sun var is false, clicking a card plays nothing.
		Click(cards[0].gameObject);
		Assert.Empty(Played);

		// The expected sounds begin with four "flip" and four "hide" before any tap pair is
		// answered, and this test places them in the two seconds after the sun var is set.
		mem.m_sunVar.Value = true;
		Engine.RunSeconds(2f);
		// The pairs are (0,1), a mismatch, then (0,2) and (1,3), both matches.
		int[] taps = { 0, 1, 0, 2, 1, 3 };
		for (int i = 0; i < taps.Length; i += 2) {
			Click(cards[taps[i]].gameObject);
			Click(cards[taps[i + 1]].gameObject);
			Engine.RunSeconds(1f);
			// After the first pair card 0 is back on the shared back UV. After each matching pair
			// the tapped card keeps a face UV.
			Assert.Equal(i > 0, cards[taps[i]].GetSpriteUV() != back);
		}
		Engine.RunSeconds(1f);
		Assert.Equal(new[] { "flip", "flip", "flip", "flip", "hide", "hide", "hide", "hide", "flip", "flip", "hide", "hide", "flip", "flip", "match", "flip", "flip", "match", "fanfare" }, Played);
		AssertCompleted();
	}

	/// <summary>With a blue pattern, the right base is down with its 6 pegs placed in it.</summary>
	PegAndBaseMaster Pegs(string blue = null) {
		// The red peg item holds 6 and the left base holds 1, and they sit in inventory slots 0
		// and 1.
		PegAndBaseMaster m = Make("pegs", typeof(PegAndBaseMaster)).GetComponent<PegAndBaseMaster>();
		m.m_redPegCountVar = Var<StateInt>();
		m.m_bluePegCountVar = Var<StateInt>();
		m.m_baseLeftPlacedVar = Var<StateBool>();
		m.m_baseRightPlacedVar = Var<StateBool>();
		m.m_baseLeftCompletedVar = Var<StateBool>();
		m.m_baseRightCompletedVar = Var<StateBool>();
		m.m_redPegStateVar = Var<StateString>();
		m.m_bluePegStateVar = Var<StateString>();
		m.m_redPeg = Item(6, m.m_redPegCountVar);
		InventoryItem baseLeft = Item(1, m.m_baseLeftPlacedVar);
		Inventory(m.m_redPeg, baseLeft);
		// One off-screen peg at y 5000 is the prefab for both colours, and its own sprite serves
		// as the glow.
		Peg peg = Box("peg", 0f, 5000f, 40f, typeof(Sprite), typeof(Draggable), typeof(Peg)).GetComponent<Peg>();
		peg.m_type = PegType.Red;
		peg.m_glowSprite = peg.GetComponent<Sprite>();
		m.m_redPegPrefab = m.m_bluePegPrefab = peg;
		m.m_redSlots = new PegSlot[12];
		for (int i = 0; i < 12; i++) {
			m.m_redSlots[i] = Make("slot", typeof(PegSlot)).GetComponent<PegSlot>();
			// Twelve red slots run from x = -330 in steps of 60, at y 100. With a blue pattern
			// there are eleven blue slots on the same x steps, at y 300.
			m.m_redSlots[i].transform.position = new Vector3(60f * i - 330f, 100f, 0f);
			m.m_redSlots[i].m_tone = Clip("tone");
		}
		m.m_blueSlots = new PegSlot[blue == null ? 0 : 11];
		for (int i = 0; i < m.m_blueSlots.Length; i++) {
			m.m_blueSlots[i] = Make("slot", typeof(PegSlot)).GetComponent<PegSlot>();
			m.m_blueSlots[i].transform.position = new Vector3(60f * i - 330f, 300f, 0f);
		}
		// A blue pattern presets the right base as placed, six blue pegs and the given blue state.
		if (blue != null) {
			m.m_baseRightPlacedVar.Value = true;
			m.m_bluePegCountVar.Value = 6;
			m.m_bluePegStateVar.Value = blue;
		}
		ActionQueue blink = Queue(typeof(PegLightBlinkAction));
		blink.GetComponent<PegLightBlinkAction>().m_pegMaster = m;
		blink.GetComponent<PegLightBlinkAction>().m_duration = 1f;
		// On a repeat completion the master runs a blink queue with a one-second duration.
		m.m_actionQueueOnCompletedAgain = blink;
		// The 700-wide accepter is centred at (0,100), so it covers every red slot as well as the
		// base drop point.
		PegAndBaseAccepter acc = Box("base", 0f, 100f, 700f, typeof(PegAndBaseAccepter)).GetComponent<PegAndBaseAccepter>();
		acc.m_master = m;
		acc.m_redPeg = m.m_redPeg;
		acc.m_baseLeft = baseLeft;
		acc.m_bluePeg = acc.m_baseRight = m.m_bluePeg = Item(0, null);
		acc.m_baseLeftVar = m.m_baseLeftPlacedVar;
		acc.m_baseRightVar = m.m_baseRightPlacedVar;
		acc.m_basePlaceSFX = Clip("base");
		Engine.Frame();
		return m;
	}

	[Theory]
	[InlineData(null)]
	[InlineData("11111100000")]
	public void PegsPlacedInTheRedPatternCompleteTheBase(string blue) {
		PegAndBaseMaster m = Pegs(blue);
		Use(1, new Vector2(0f, 100f));
		Assert.True(m.Active);
		// Pegs go into slots 0, 3, 6, 7, 8 and 10, and the state string has a '1' at each of those
		// indices.
		foreach (int i in new[] { 0, 3, 6, 7, 8, 10 }) Use(0, m.m_redSlots[i].transform.position);
		Assert.Equal("100100111010", m.m_redPegStateVar.Value);
		Assert.DoesNotContain("fanfare", Played);

		// Moving the peg from slot 10 to a point 40 units right of and below slot 11 is expected
		// to give the goal pattern.
		Drag(m.m_redSlots[10].transform.position, (Vector2)m.m_redSlots[11].transform.position + new Vector2(40f, -40f));
		Assert.Equal(PegAndBaseMaster.kRedGoalState, m.m_redPegStateVar.Value);
		// There are seven tones: one for each of the six pegs placed and one for the move.
		Assert.Equal(7, Array.FindAll(Played, s => s == "tone").Length);
		Engine.RunSeconds(0.6f);
		// 0.6 s after the goal, m_done still has no sprite UV. The puzzle counts as completed only
		// after a further 1.2 s.
		Assert.Null(m_done.GetSpriteUV());
		Engine.RunSeconds(1.2f);
		AssertCompleted();
	}

	[Fact]
	public void PegSkipNeedsTheBaseThenSetsTheRedPattern() {
		PegAndBaseMaster m = Pegs();
		// A peg used before the base is down is refused with "cancel", the count stays 0 and the
		// puzzle is inactive.
		Use(0, m.m_redSlots[0].transform.position);
		Assert.Equal(0, m.m_redPegCountVar.Value);
		Assert.False(m.Active);

		Use(1, new Vector2(0f, 100f));
		Assert.True(m.m_baseLeftPlacedVar.Value);
		// With the base in place the skip fills the count back to 6 and sets the red goal pattern.
		HintStatus.PressedHintButton();
		Assert.Equal(6, m.m_redPegCountVar.Value);
		Assert.Equal(PegAndBaseMaster.kRedGoalState, m.m_redPegStateVar.Value);
		Assert.Equal(new[] { "cancel", "base", "fanfare" }, Played);
		Engine.RunSeconds(2f);
		AssertCompleted();
	}

	[Fact]
	public void PegSkipWithBothBoardsActiveCompletesEachOnce() {
		// The eleven-character blue pattern matches the eleven blue slots this builder makes.
		PegAndBaseMaster m = Pegs("11111100000");
		Use(1, new Vector2(0f, 100f));
		HintStatus.PressedHintButton();
		Assert.Equal(PegAndBaseMaster.kBlueGoalState, m.m_bluePegStateVar.Value);
		Engine.RunSeconds(2f);
		// The skip completes each board, so "fanfare" plays twice.
		Assert.Equal(2, Array.FindAll(Played, s => s == "fanfare").Length);
		AssertCompleted();
	}

	static SubtitledAudio Line(string text) {
		SubtitledAudio a = Var<SubtitledAudio>();
		// Each audio has one subtitle line that ends at 0.5 s.
		a.lines = new[] { new SubtitleLine { text = text, endTime = 0.5f } };
		return a;
	}

	[Fact]
	public void PersuasionTilesFlipInAChainAndTellTheStory() {
		MakeSubtitles();
		Persuasion p = Make("persuasion", typeof(Persuasion)).GetComponent<Persuasion>();
		p.m_clips = new[] { Line("One"), Line("Two") };
		p.m_faceUVs = new[] { Var<SpriteUV>(), Var<SpriteUV>(), Var<SpriteUV>() };
		p.m_faceSprite = Spr();
		p.m_flippedImage = Var<SpriteUV>();
		// The flipped image covers UV width 0.6 and height 0.4, split over a tile grid 3 wide and
		// 2 high.
		p.m_flippedImage.uvs = new Rect(0f, 0f, 0.6f, 0.4f);
		p.m_tileCount = new Vector2(3f, 2f);
		p.m_numberSprites = new[] { Spr(), Spr() };
		p.m_tileFlipSound = Clip("flip");
		PersuasionArrow arrow = Make("arrow", typeof(MeshRenderer), typeof(PersuasionArrow)).GetComponent<PersuasionArrow>();
		arrow.m_offset = new Vector2(1f, 0f);
		p.m_arrows = new[] { arrow };
		PersuasionTile[] t = p.m_tiles = new PersuasionTile[3];
		for (int i = 0; i < 3; i++) {
			t[i] = Box("tile", 100f * i, 0f, 80f, typeof(Sprite), typeof(PersuasionTile)).GetComponent<PersuasionTile>();
			// Integer division gives grid positions (0,0), (1,0) and (2,1). The tile numbers are
			// 1, 0 and 2.
			t[i].m_gridPosition = new Vector2(i, i / 2);
			t[i].m_number = new[] { 1, 0, 2 }[i];
		}
		GameObject undo = Box("undo", 0f, -200f, 80f, typeof(PersuasionControl));
		undo.GetComponent<PersuasionControl>().m_puzzle = p;
		PersuasionControl reset = Box("reset", 200f, -200f, 80f, typeof(PersuasionControl)).GetComponent<PersuasionControl>();
		reset.m_puzzle = p;
		reset.m_isReset = true;
		p.m_actionQueueOnCompleted = m_queue;
		Engine.Frame();

		// Tile 2 refuses the first click and tile 0 flips. Tile 2 then still refuses, so only tile
		// 0 is flipped. The arrow, offset one column, is shown over tile 1 at (100,0) with z -5,
		// and the first subtitle line is shown.
		Click(t[2].gameObject);
		Click(t[0].gameObject);
		Click(t[2].gameObject);
		Assert.Equal(new[] { true, false, false }, Array.ConvertAll(t, x => x.Flipped));
		Assert.Equal(new Vector3(100f, 0f, -5f), arrow.transform.position);
		Assert.Contains("Label: One", GUI.HostShown);
		// Undo turns tile 0 back and hides the arrow. After tile 0 is flipped again, reset clears
		// the chain, so tile 2 again refuses a click.
		Click(undo);
		Assert.False(t[0].Flipped);
		Assert.False(arrow.renderer.enabled);
		Click(t[0].gameObject);
		Click(reset.gameObject);
		Click(t[2].gameObject);
		Assert.False(t[2].Flipped);

		// Clicking every tile in array order flips all three. The second line shows within a
		// second, but "fanfare" comes only after two more seconds, when the face shows its last
		// UV.
		foreach (PersuasionTile tile in t) Click(tile.gameObject);
		Engine.RunSeconds(1f);
		Assert.Contains("Label: Two", GUI.HostShown);
		Assert.DoesNotContain("fanfare", Played);
		Engine.RunSeconds(2f);
		Assert.Same(p.m_faceUVs[2], p.m_faceSprite.GetSpriteUV());
		Assert.Equal(new[] { "flip", "flip", "flip", "flip", "flip", "flip", "fanfare" }, Played);
		AssertCompleted();
		// The expected 0.2 equals the image's 0.4 height over 2 rows, times the tile's grid y of
		// 1.
		Assert.Equal(0.2f, t[2].GetComponent<Sprite>().GetSpriteUV().uvs.y, 5);
	}
}
