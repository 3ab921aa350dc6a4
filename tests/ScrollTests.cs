/*
 * Tests for the scroll button, a three-page scroll that survives scene loads, the ten-piece scroll
 * puzzle and the button's dance, all run on a simulated engine. The constructor builds one scene
 * that every test shares. Each test then clicks, drags, runs time forward and checks the labels
 * shown, the clips played, positions and layers. The jade flags and the placed count are the same
 * state objects the scroll reads, so a test sets them before it opens the scroll.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The scroll, its puzzle and the scroll button's dance.</summary>
public class ScrollTests : GameTest {
	/// <summary>
	/// Handed to the scroll as its collected-jade flags, one per page; tests set them together with
	/// m_placed.
	/// </summary>
	readonly StateBool[] m_jade = { Var<StateBool>(), Var<StateBool>(), Var<StateBool>() };
	readonly StateInt m_placed = Var<StateInt>();
	/// <summary>
	/// Filled by MakePuzzle and indexed by piece number, not by slot, so m_pieces[i] is always the
	/// same piece whatever order the slots hold.
	/// </summary>
	readonly ScrollPiece[] m_pieces = new ScrollPiece[10];
	Scroll m_scroll;
	ScrollButton m_button;
	GameObject m_left, m_close;

	/// <summary>
	/// Each box gets a collider plus any extra components and sits at depth -10, scaled to 80
	/// units, so clicks and drags at its position land on it.
	/// </summary>
	static GameObject Box(float x, float y, Transform parent, params Type[] types) {
		GameObject go = Make("box", typeof(Sprite), typeof(BoxCollider));
		foreach (Type t in types) go.AddComponent(t);
		go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, -10f);
		go.transform.localScale = Vector3.one * 80f;
		return go;
	}

	static Sprite ChildSprite(Transform parent) {
		Sprite s = Spr();
		s.transform.parent = parent;
		return s;
	}

	/// <summary>
	/// Builds three one-line subtitles that end at 60 seconds, with the index appended to the text:
	/// "First " gives "First 0" to "First 2", so a test can read which page opened from the digit.
	/// </summary>
	static SubtitledAudio[] Subs(string text) {
		return Array.ConvertAll(new[] { 0, 1, 2 }, i => {
			var audio = Var<SubtitledAudio>();
			audio.lines = new[] { new SubtitleLine { endTime = 60f, text = text + i } };
			return audio;
		});
	}

	/// <summary>The scroll button and the hidden scroll of three pages, which outlives scene loads.</summary>
	public ScrollTests() {
		MakeScene(true, Clip("fanfare"));
		GameGUIManager.Visible = true;
		MakeSubtitles();
		MakeState();
		// The object stays inactive until its fields are filled, then it is switched back on, so
		// the button starts with its visibility variable, emitter and clip already set.
		GameObject go = Box(400f, 300f, null, typeof(ParticleEmitter));
		go.active = false;
		m_button = go.AddComponent<ScrollButton>();
		(m_button.m_visibleVar = Var<StateBool>()).Value = true;
		m_button.m_emitter = go.GetComponent<ParticleEmitter>();
		m_button.m_scrollItemAdded = Clip("item");
		go.active = true;
		// The DontDestroyOnLoad component keeps the scroll across scene loads; the eject tests
		// depend on this after loading another level.
		Scroll s = m_scroll = Make("Scroll", typeof(Scroll), typeof(DontDestroyOnLoad)).GetComponent<Scroll>();
		Transform t = s.transform;
		s.m_ejectToVar = Var<StateString>();
		s.m_jadePlacedCountVar = m_placed;
		s.m_jadeCollectedVars = m_jade;
		s.m_scrollPageUVs = new[] { Var<SpriteUV>(), Var<SpriteUV>(), Var<SpriteUV>() };
		s.m_jadePieces = new[] { ChildSprite(t), ChildSprite(t), ChildSprite(t) };
		s.m_mainPage = ChildSprite(t);
		s.m_altPage = ChildSprite(t);
		// One child sprite serves as both heads and the placement glow, and the glow's animation
		// has no frames.
		s.m_leftHead = s.m_rightHead = s.m_jadePlacementGlow = ChildSprite(t);
		s.m_jadePlacementGlow.gameObject.AddComponent<SpriteAnimation>().m_frames = new SpriteUV[0];
		s.m_firstViewSubs = Subs("First ");
		s.m_laterViewSubs = Subs("Page ");
		s.m_zeroJadeSub = Subs("No jade")[0];
		s.m_emitter = Make("sparks", typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
		s.m_scrollOpenTime = 1f;
		s.m_scrollPageTime = 0.5f;
		s.m_pageTurnSound = Clip("turn");
		s.m_jadeAddedSFX = Clip("jade");
		s.m_waterWheelPage = -1;
		m_left = Box(-300f, 0f, t, typeof(ScrollPageButton));
		// A page turn of -1 makes this button go back one page.
		m_left.GetComponent<ScrollPageButton>().m_pageTurn = -1;
		s.m_leftButtonSprite = m_left.GetComponent<Sprite>();
		s.m_rightButtonSprite = Box(300f, 0f, t, typeof(ScrollPageButton)).GetComponent<Sprite>();
		s.m_leftButtonSprite.m_spriteUV = s.m_rightButtonSprite.m_spriteUV = Var<SpriteUV>();
		m_close = Box(0f, -300f, t, typeof(ScrollCloseButton));
		// One frame lets every component start before a test acts.
		Engine.Frame();
	}

	[Fact]
	public void ScrollOpensOnNewJadeTurnsAndClosesToEjectScene() {
		Click(m_button.gameObject);
		// With no jade collected, opening shows the zero-jade subtitle.
		Assert.Contains("Label: No jade0", GUI.HostShown);
		Click(m_close);
		Assert.False(Scroll.Open || m_scroll.gameObject.active);
		m_jade[0].Value = true;
		m_placed.Value = 1;
		// Collecting jade 1 with m_scrollAcquire runs through an action queue, so the scroll opens
		// by itself on the page of the new jade.
		var get = Make("jade", typeof(Sprite), typeof(GetItemAction), typeof(ActionQueue)).GetComponent<GetItemAction>();
		get.m_sprite = get.GetComponent<Sprite>();
		get.m_stateVar = m_jade[1];
		get.m_scrollAcquire = true;
		get.GetComponent<ActionQueue>().StartActionQueue();
		Engine.RunSeconds(6f);
		// Jade 0 was already collected and jade 1 has just been added, so exactly the first two
		// pieces render.
		Assert.Equal(new[] { true, true, false }, Array.ConvertAll(m_scroll.m_jadePieces, p => p.renderer.enabled));
		Assert.Contains("Label: First 1", GUI.HostShown);

		// Opened on page 1, the first left turn reaches page 0. The second turn does nothing
		// there, which is why only one "turn" is played and the left button's UV is cleared.
		Click(m_left);
		Engine.RunSeconds(0.6f);
		Click(m_left);
		Engine.RunSeconds(0.6f);
		Assert.Null(m_scroll.m_leftButtonSprite.GetSpriteUV());
		Click(m_close);
		Click(m_button.gameObject);
		Engine.RunSeconds(1.1f);
		// Reopening a page already seen uses the later-view subtitles.
		Assert.Contains("Label: Page 0", GUI.HostShown);
		Assert.Equal(new[] { "item", "jade", "turn" }, Played);
		// With an eject target set, closing keeps the scroll active while it fades, then loads the
		// target and clears the eject variable.
		Scroll.EjectToOnClose = "Harbour";
		Click(m_close);
		Assert.True(m_scroll.gameObject.active);
		Engine.RunSeconds(0.6f);
		Assert.Equal("Harbour", Engine.LoadedLevelName);
		Assert.Equal("", m_scroll.m_ejectToVar.Value);
		AssertNoErrors();
	}

	[Fact]
	public void ASecondCloseTapDuringTheEjectFadeLeavesTheScrollUsable() {
		Click(m_button.gameObject);
		Scroll.EjectToOnClose = "Harbour";
		Click(m_close);
		// The second tap comes while the first close is still fading out to the eject scene.
		Click(m_close);
		Engine.RunSeconds(2f);
		Assert.Equal("Harbour", Engine.LoadedLevelName);
		Assert.True(Scroll.Open && m_scroll.gameObject.active);
		Assert.False(SkippableLockout.Active());
		AssertNoErrors();
	}

	[Fact]
	public void OpeningEndsWithThePageWholeAndTheHeadsOpen() {
		m_jade[0].Value = true;
		m_placed.Value = 1;
		m_scroll.m_rightHeadOpenPosition = Vector3.right * 100f;
		Click(m_button.gameObject);
		// Frames of 0.4 seconds overshoot the one-second open time, so the asserts check that
		// opening clamps to the page fully shown and the right head at its open position.
		Engine.FrameTime = 0.4f;
		Engine.RunSeconds(2f);
		Assert.Equal(0f, m_scroll.m_mainPage.m_leftBorder + m_scroll.m_mainPage.m_rightBorder);
		Assert.Equal(100f, m_scroll.m_rightHead.transform.localPosition.x);
		AssertNoErrors();
	}

	/// <summary>
	/// The order array names the piece each slot holds. Pieces are built from 9 down so that
	/// m_pieces[i + 1] already exists when piece i is linked to it. Pieces 4 and 9 link to nothing,
	/// because i % 5 is 4 for them. Slots form two rows of five, with x from -200 to 200 in steps
	/// of 100 and y at 100 for the top row and -100 for the bottom.
	/// </summary>
	ScrollPuzzle MakePuzzle(params int[] order) {
		ScrollPuzzle p = Make("puzzle", typeof(ScrollPuzzle), typeof(Animation), typeof(OnGUIText)).GetComponent<ScrollPuzzle>();
		Transform root = p.transform;
		Sprite crescent = ChildSprite(root);
		for (int i = 9; i >= 0; i--) {
			var piece = m_pieces[i] = ChildSprite(root).gameObject.AddComponent<ScrollPiece>();
			piece.m_socketsInto = i % 5 < 4 ? m_pieces[i + 1] : null;
			piece.m_leftWidth = piece.m_failWidth = 50f;
			piece.m_matchWidth = 10f;
			piece.m_crescent = crescent;
		}
		p.m_pieces = Array.ConvertAll(order, i => m_pieces[i]);
		p.m_slots = Array.ConvertAll(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 }, j => {
			var slot = Box(100f * (j % 5) - 200f, j < 5 ? 100f : -100f, root, typeof(ScrollPieceSlot)).GetComponent<ScrollPieceSlot>();
			slot.m_puzzle = p;
			slot.m_pieceHeld = p.m_pieces[j];
			slot.m_swapSounds = new[] { Clip("swap") };
			slot.m_pieceHeld.transform.position = slot.transform.position;
			return slot;
		});
		p.m_crescents = new[] { crescent, crescent };
		p.m_sectionFuseSFX1 = p.m_sectionFuseSFX2 = Clip("fuse");
		p.m_assemblyFailSFX = Clip("fail");
		p.m_assemblySuccessSFX = Clip("solved");
		(p.m_animation = p.animation).clip = new AnimationClip("weld", 1f);
		p.m_assemblyText = p.GetComponent<OnGUIText>();
		p.m_assemblyButton = Box(0f, -300f, root, typeof(ScrollAssembleButton)).GetComponent<Sprite>();
		p.m_assemblyButton.GetComponent<ScrollAssembleButton>().m_puzzle = p;
		Engine.Frame();
		return p;
	}

	[Fact]
	public void WrongOrderFailsDraggedRightItSolvesAndButtonDances() {
		// Pieces 3 and 4 are swapped, so piece 4 sits in slot 3 at x = 100 and piece 3 in slot 4
		// at x = 200.
		var puzzle = MakePuzzle(0, 1, 2, 4, 3, 5, 6, 7, 8, 9);
		var dance = Make("dance", typeof(ScrollDanceAction), typeof(ActionQueue)).GetComponent<ScrollDanceAction>();
		puzzle.m_actionQueueOnCompleted = dance.GetComponent<ActionQueue>();
		dance.m_target = puzzle.transform;
		Click(puzzle.m_assemblyButton.gameObject);
		Engine.RunSeconds(3.2f);
		// After the failed assembly, piece 4 is back in its slot at x = 100.
		Assert.Equal(100f, m_pieces[4].transform.position.x, 1);
		Assert.True(puzzle.Active);

		// Dragging from slot 3 to slot 4 moves piece 4 into its right place, and the swap plays
		// its sound.
		Press(new Vector2(100f, 100f));
		DragTo(new Vector2(200f, 100f));
		Assert.Equal(200f, m_pieces[4].transform.position.x, 1);
		Release();
		Click(puzzle.m_assemblyButton.gameObject);
		Engine.RunSeconds(1.1f);
		Assert.Equal(-120f, m_pieces[0].transform.position.x, 1);
		Engine.RunSeconds(6f);
		Assert.False(puzzle.Active);
		// While dancing, the button moves near the origin and ignores raycasts.
		Assert.True(((Vector2)m_button.transform.position).magnitude < 50f);
		Assert.Equal(Layer.IgnoreRaycast, m_button.gameObject.layer);
		Assert.Equal(new[] { "fail", "swap", "solved", "fanfare", "fuse", "fuse" }, Played);

		// Stopping the dance returns the button to its starting position and to the default layer.
		Make("stop", typeof(StopScrollDanceAction), typeof(ActionQueue)).GetComponent<ActionQueue>().StartActionQueue();
		Engine.RunSeconds(1.1f);
		Assert.Equal(new Vector3(400f, 300f, -10f), m_button.transform.position);
		Assert.Equal(Layer.Default, m_button.gameObject.layer);
		AssertNoErrors();
	}

	[Fact]
	public void SkippedQueueStillStopsTheDance() {
		// The dance starts, a five-second wait follows, and the stop action comes last. A skip
		// right away must still reach the stop.
		GameObject go = Make("queue", typeof(ScrollDanceAction), typeof(SetSpriteUVAction), typeof(StopScrollDanceAction), typeof(ActionQueue));
		go.GetComponent<ScrollDanceAction>().m_target = m_scroll.transform;
		SetSpriteUVAction wait = go.GetComponent<SetSpriteUVAction>();
		wait.m_target = Spr();
		wait.m_time = 5f;
		go.GetComponent<ActionQueue>().StartActionQueue();
		SkipManager.TriggerSkip();
		Engine.RunSeconds(1f);
		Assert.Equal(Layer.Default, m_button.gameObject.layer);
		AssertNoErrors();
	}

	[Fact]
	public void HintSkipSortsThePiecesAndSolvesIt() {
		// Slots 0 and 1 hold swapped pieces, as do slots 6 and 9. Pressing hint should sort every
		// slot back to index order and solve the puzzle.
		var puzzle = MakePuzzle(1, 0, 2, 3, 4, 5, 9, 7, 8, 6);
		HintStatus.PressedHintButton();
		Engine.RunSeconds(6f);
		Assert.False(puzzle.Active);
		Assert.Equal(m_pieces, Array.ConvertAll(puzzle.m_slots, s => s.m_pieceHeld));
		AssertNoErrors();
	}
}
