using UnityEngine;
using Xunit;

public class ActionQueueTests : GameTest {
	SpriteUV m_uv;
	Sprite m_door;
	Transform m_cog;

	/// <summary>A queue that turns a cog for the seconds, then sets the door's UV.</summary>
	ActionQueue MakeQueue(float seconds) {
		MakeState();
		CogMaster master = Make("cogs", typeof(CogMaster)).GetComponent<CogMaster>();
		// One StateBool serves all four of the master's flags.
		master.m_cog1placedVar = master.m_cog2placedVar = master.m_cog3placedVar = master.m_neverAgainVar = Var<StateBool>();
		m_cog = Make("cog").transform;
		master.m_rotators = new[] { m_cog };
		// The inverse list is an empty array, so m_cog is the only transform the master turns.
		master.m_inverseRotators = new Transform[0];
		m_door = Spr("door");
		m_uv = Var<SpriteUV>();
		// The action components are added before ActionQueue in the order the asserts expect them
		// to take effect: the cog turn first, then the UV.
		GameObject go = Make("queue", typeof(CogTurnAction), typeof(SetSpriteUVAction), typeof(ActionQueue));
		CogTurnAction cogs = go.GetComponent<CogTurnAction>();
		cogs.m_cogMaster = master;
		cogs.m_cogSpeed = 90f;
		cogs.m_duration = seconds;
		go.GetComponent<SetSpriteUVAction>().m_target = m_door;
		go.GetComponent<SetSpriteUVAction>().m_uv = m_uv;
		return go.GetComponent<ActionQueue>();
	}

	GameObject MakeSkipButton() {
		MakeCamera();
		MakeInput();
		GameObject skip = Make("skip", typeof(Sprite), typeof(BoxCollider), typeof(SkipButton));
		((BoxCollider)skip.collider).size = new Vector3(100f, 100f, 1f);
		return skip;
	}

	[Fact]
	public void StepsRunInOrder() {
		GameObject skip = MakeSkipButton();
		ActionQueue queue = MakeQueue(1f);
		Engine.Frame();
		queue.StartActionQueue();
		Engine.RunSeconds(0.5f);
		// Half a second into the one-second turn the cog has moved past 30, the door has no UV yet
		// and the skip button is still on the Default layer.
		Assert.True(m_cog.eulerAngles.z > 30f);
		Assert.Null(m_door.GetSpriteUV());
		Assert.Equal(Layer.Default, skip.layer);
		// After 1.5 seconds in all the turn is over, the UV step has run and the skip button has
		// gone to IgnoreRaycast.
		Engine.RunSeconds(1f);
		Assert.Same(m_uv, m_door.GetSpriteUV());
		Assert.Equal(Layer.IgnoreRaycast, skip.layer);
		AssertNoErrors();
	}

	[Fact]
	public void SkipButtonSkipsCriticalQueue() {
		GameObject skip = MakeSkipButton();
		Make("lockout", typeof(SkippableLockout));
		ActionQueue queue = MakeQueue(10f);
		Engine.Frame();
		// MakeCritical comes before StartActionQueue; a second later the lockout is active and
		// exactly one skippable is counted.
		queue.MakeCritical();
		queue.StartActionQueue();
		Engine.RunSeconds(1f);
		Assert.True(SkippableLockout.Active());
		Assert.Equal(1, SkipManager.SkippableCount);

		// The click cuts the ten-second turn short: the angle read after one frame stays the same
		// over the next second, the UV step has already been applied and the lockout has ended.
		Click(skip);
		Engine.Frame();
		float angle = m_cog.eulerAngles.z;
		Engine.RunSeconds(1f);
		Assert.Equal(angle, m_cog.eulerAngles.z);
		Assert.Same(m_uv, m_door.GetSpriteUV());
		Assert.False(SkippableLockout.Active());
		Assert.Equal(Layer.IgnoreRaycast, skip.layer);
		AssertNoErrors();
	}

	[Fact]
	public void HintSkipsPuzzleOnlyAfterSkipTime() {
		MakeScene(true, Clip("fanfare", 2f));
		SafeButton safe = Make("safe", typeof(SafeButton)).GetComponent<SafeButton>();
		// With m_skipTime at 5, the hint button can skip the safe only once five seconds have
		// passed.
		safe.m_skipTime = 5f;
		safe.m_completedVar = Var<StateBool>();
		safe.m_actionQueue = Make("empty", typeof(ActionQueue)).GetComponent<ActionQueue>();
		// A zero-second queue for completion, so only the fanfare and the UV step decide when the
		// door changes.
		safe.m_actionQueueOnCompleted = MakeQueue(0f);
		Open(ZoomupSpot(new Vector3(0f, 300f, 0f), safe.gameObject));
		HintStatus.Fullness = 1f;

		// At four seconds the mode is CANTSKIP; pressing hint leaves the safe active and the full
		// hint meter untouched.
		Engine.RunSeconds(4f);
		Assert.Equal(HintMode.CANTSKIP, HintStatus.DetectCurrentMode());
		HintStatus.PressedHintButton();
		Assert.True(safe.Active);
		Assert.Equal(1f, HintStatus.Fullness);

		// At 5.1 seconds the mode is SKIP; pressing it closes the safe, clears the active puzzle,
		// empties the meter to 0 and plays the fanfare.
		Engine.RunSeconds(1.1f);
		Assert.Equal(HintMode.SKIP, HintStatus.DetectCurrentMode());
		HintStatus.PressedHintButton();
		Assert.False(safe.Active);
		Assert.Null(Puzzle.m_activePuzzle);
		Assert.Equal(0f, HintStatus.Fullness);
		Assert.Contains("fanfare", Played);
		// The UV is still unset 1.5 seconds after the skip and set by 2.5 seconds, around the end
		// of the two-second fanfare.
		Engine.RunSeconds(1.5f);
		Assert.Null(m_door.GetSpriteUV());
		Engine.RunSeconds(1f);
		Assert.Same(m_uv, m_door.GetSpriteUV());
		AssertNoErrors();
	}

	[Fact]
	public void DisabledPuzzleIsNoLongerHintUser() {
		Maze maze = Make("maze", typeof(Maze)).GetComponent<Maze>();
		maze.Active = true;
		// Active is set twice to check that a repeated set still leaves the maze as the one
		// registered puzzle.
		maze.Active = true;
		Assert.Same(maze, PuzzleHelp.RegisteredPuzzle);
		// Deactivating the object alone clears both the active puzzle and the hint registration,
		// and the hint mode falls back to HINT.
		maze.gameObject.active = false;
		Assert.Null(Puzzle.m_activePuzzle);
		Assert.Null(PuzzleHelp.RegisteredPuzzle);
		Assert.Equal(HintMode.HINT, HintStatus.DetectCurrentMode());
	}

	[Fact]
	public void FishStepWaits_ThenBookOpensAndHintShows_SkipStillGivesHint() {
		MakeScene(true);
		StateString loc = Var<StateString>();
		MakeState(loc).m_profileLocationVar = loc;
		loc.Value = "Hall";
		// A one-challenge graph whose hint text is "Open door" at location Hall, the value loc was
		// just given.
		ChallengeGraph.Initialize(new TextAsset("begin\topen\nh\tOpen door\nl\tHall\nend"));
		Add<PopupMessageDisplay>(Make("popup", typeof(OnGUITextImage)), d => {
			d.text = d.GetComponent<OnGUITextImage>();
			d.m_backdropSprite = d.m_continueSprite = Spr();
			d.m_emitters = new ParticleEmitter[0];
		});
		GameObject book = Make("Book");
		// The Book sits under a Journal object that has a PinchZoom.
		book.transform.parent = Make("Journal", typeof(PinchZoom)).transform;
		Add<Book>(book, b => {
			b.m_bookOpenSound = Clip("open");
			b.m_journalPageData = new JournalPageData[0];
			b.m_highestPageReadVar = Var<StateInt>();
			b.m_nextPageButton = b.m_prevPageButton = Make("page");
			b.m_visitedIcons = new Sprite[0];
		});
		SwimmingFish fish = Make("Fish", typeof(Sprite), typeof(SwimmingFish)).GetComponent<SwimmingFish>();
		fish.m_animationFrames = Var<SpriteSequence>();
		fish.m_animationFrames.sprites = new[] { Var<SpriteUV>() };
		// Three steps in order: swim the fish, open the book, give the hint.
		GameObject go = Make("queue", typeof(FishControlAction), typeof(OpenBookAction), typeof(GiveDagHintAction), typeof(ActionQueue));
		FishControlAction swim = go.GetComponent<FishControlAction>();
		swim.m_fish = fish;
		swim.m_target = new Vector2(300f, 100f);
		ActionQueue queue = go.GetComponent<ActionQueue>();
		Engine.Frame();
		queue.StartActionQueue();
		// The queue waits for the swim: half a second in, the book is shut and nothing is on
		// screen; RunUntil then allows up to ten seconds for the book to open, by which time the
		// fish is within 3 units of (300, 100).
		Engine.RunSeconds(0.5f);
		Assert.False(Book.Open);
		Assert.Empty(GUI.HostShown);
		Assert.True(Engine.RunUntil(() => Book.Open, 10f));
		Assert.InRange(Vector3.Distance(new Vector3(300f, 100f, 0f), fish.transform.position), 0f, 3f);
		// One more frame shows the hint label and the book's "open" sound is the only clip played.
		Engine.Frame();
		Assert.Equal(new[] { "Label: Open door" }, GUI.HostShown);
		Assert.Equal(new[] { "open" }, Played);

		PopupMessageDisplay.Clear();
		swim.m_target = Vector2.zero;
		queue.StartActionQueue();
		// Skipping straight after the restart still shows the hint, and the fish is not jumped to
		// its new target at zero.
		SkipManager.TriggerSkip();
		Engine.Frame();
		Assert.Equal(new[] { "Label: Open door" }, GUI.HostShown);
		Assert.NotEqual(Vector3.zero, fish.transform.position);
		AssertNoErrors();
	}
}
