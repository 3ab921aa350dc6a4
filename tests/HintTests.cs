/*
 * Covers the hint features on a scene whose location is Hall and whose challenge graph holds two
 * entries: open, in Hall with c door and hint Open door, and map, which requires open, in Library
 * with hint Read map. The hint meter fills in two seconds. The popup display is built inactive and
 * filled before it wakes through Inactive, with a full-screen collider so any tap lands on it.
 * Tests change door to move the current challenge, press the hint button or call HintStatus
 * directly, and check drawn controls, sprite frames, the meter and played sounds.
 */
using UnityEngine;
using Xunit;

/// <summary>Hints (all but skipping): the meter and its button, repeat hints, the map mark, the help voice, popups, the lockout indicator and the menu button.</summary>
public class HintTests : GameTest {
	readonly StateString m_loc = Var<StateString>();
	readonly StateBool m_door = Var<StateBool>();
	readonly PopupMessageDisplay m_popup;


	/// <summary>A new object of the component, filled before it wakes, and the more components.</summary>
	static T Inactive<T>(System.Action<T> fill, params System.Type[] more) where T : Component {
		// The object is built with the extra component types, then Add fills the new T; the tests
		// rely on this to set fields before the component's own start-up reads them.
		return Add(new GameObject(typeof(T).Name, more), fill);
	}

	static GameObject Button(GameObject go, float x) {
		// Buttons sit at y = -300, in front at z = -5, with a 100 by 100 collider.
		go.transform.position = new Vector3(x, -300, -5);
		((BoxCollider)go.collider).size = new Vector3(100, 100, 1);
		return go;
	}

	public HintTests() {
		MakeScene(true);
		m_door.name = "door";
		MakeState(m_loc, m_door).m_profileLocationVar = m_loc;
		m_loc.Value = "Hall";
		ChallengeGraph.Initialize(new TextAsset("begin\topen\nc\tdoor\nh\tOpen door\nl\tHall\nend\nbegin\tmap\nr\topen\nh\tRead map\nl\tLibrary\nend"));
		// With m_secondsToFill at 2, one second fills half the meter.
		Make("hints", typeof(HintStatus)).GetComponent<HintStatus>().m_secondsToFill = 2;
		m_popup = Inactive<PopupMessageDisplay>(p => {
			p.text = p.gameObject.AddComponent<OnGUITextImage>();
			p.m_backdropSprite = Spr();
			p.m_continueSprite = Spr();
			p.m_continueSpriteUV = Var<SpriteUV>();
			p.m_emitters = new[] { p.gameObject.AddComponent<ParticleEmitter>() };
		}, typeof(BoxCollider));
		((BoxCollider)m_popup.collider).size = new Vector3(1024, 768, 1);
	}

	[Fact]
	public void FullMeterGivesHintPopup_NeedleAndLabelFollowMode() {
		var go = Button(Make("hint", typeof(BoxCollider), typeof(HintButton)), 400);
		var button = go.GetComponent<HintButton>();
		button.m_hintLabel = Var<SpriteUV>();
		button.m_cantSkipLabel = Var<SpriteUV>();
		button.m_skipLabel = Var<SpriteUV>();
		Sprite label = button.m_labelSprite = Spr();
		Transform needle = button.m_needlePivot = Make("needle").transform;
		button.m_fullRotation = 90;
		button.m_needleSpeed = 1000;

		Engine.RunSeconds(1);
		// Half of the 90-degree full rotation is 45, so after one second the needle is near 45.
		Assert.InRange(needle.eulerAngles.z, 43, 46);
		Click(go);
		Engine.Frame();
		// A click before the meter is full shows no popup and leaves the label empty.
		Assert.Null(label.GetSpriteUV());
		Assert.Empty(GUI.HostShown);
		Engine.RunSeconds(1);
		Assert.Same(button.m_hintLabel, label.GetSpriteUV());
		Click(go);
		Engine.Frame();
		// Once full, the click shows the hint for open, the first unfinished challenge since door
		// is false, and empties the meter.
		Assert.Equal(new[] { "Label: Open door" }, GUI.HostShown);
		Assert.True(HintStatus.Fullness < 0.1f);
		Assert.Null(label.GetSpriteUV());

		var puzzle = Make("puzzle", typeof(DWPuzzle)).GetComponent<DWPuzzle>();
		puzzle.m_skipTime = 2;
		puzzle.Active = true;
		Engine.RunSeconds(1);
		// With a puzzle whose skip time is 2, the label switches to the can't-skip frame.
		Assert.Same(button.m_cantSkipLabel, label.GetSpriteUV());
		Assert.InRange(needle.eulerAngles.z, 40, 46);
		var queue = Make("queue", typeof(SetSpriteUVAction), typeof(ActionQueue));
		queue.GetComponent<SetSpriteUVAction>().m_target = Spr();
		queue.GetComponent<SetSpriteUVAction>().m_time = 0.2f;
		queue.GetComponent<ActionQueue>().StartActionQueue();
		Engine.RunSeconds(0.5f);
		Assert.Same(button.m_cantSkipLabel, label.GetSpriteUV());
		Engine.RunSeconds(1.1f);
		// 2.6 seconds after the puzzle became active, the skip label shows and the needle rests at
		// the full 90 degrees.
		Assert.Same(button.m_skipLabel, label.GetSpriteUV());
		Assert.Equal(90, needle.eulerAngles.z, 1);
		AssertNoErrors();
	}

	[Fact]
	public void RepeatHintIsFreeUntilReset_ThenNextChallenge() {
		float[] after = new float[3];
		for (int i = 0; i < 3; i++) {
			if (i == 1) HintStatus.ResetStatus();
			PopupMessageDisplay.Clear();
			HintStatus.Fullness = 1;
			HintStatus.PressedHintButton();
			after[i] = HintStatus.Fullness;
		}
		// A full meter is charged for the first hint and again after ResetStatus, but not for
		// repeating the same hint, giving {0, 0, 1}.
		Assert.Equal(new[] { 0f, 0f, 1f }, after);
		m_door.Value = true;
		PopupMessageDisplay.Clear();
		// With door true, open is done, so the next hint is map's text and the meter, left at 1,
		// is charged to 0.
		HintStatus.PressedHintButton();
		Engine.Frame();
		Assert.Equal(new[] { "Label: Read map" }, GUI.HostShown);
		Assert.Equal(0, HintStatus.Fullness, 1);
		AssertNoErrors();
	}

	[Fact]
	public void MapMarksTheChallengeLocation() {
		var mark = Make("mark", typeof(Sprite), typeof(MapHint)).GetComponent<MapHint>();
		mark.m_prefixes = new[] { "L" };
		mark.m_including = new[] { "Hall" };
		// The mark is allowed for Hall and refused for Library.
		mark.m_except = new[] { "Library" };
		Transform here = Make("here").transform;
		Inactive<MapLocator>(l => {
			l.m_indicator = here;
			foreach (string node in new[] { "Hall", "Library" }) {
				var location = Make(node, typeof(MapLocation)).GetComponent<MapLocation>();
				location.m_nodeName = node;
				location.transform.parent = l.transform;
				// Each location stands at x equal to its name's length, Hall at 4 and Library at
				// 7, so the indicator at 4 shows the locator placed it on Hall on waking.
				location.transform.position = new Vector3(node.Length, 0, 0);
			}
		});
		Assert.Equal(4, here.position.x);
		Engine.Frame();
		bool[] shown = { mark.renderer.enabled, false, false };
		for (int i = 1; i < 3; i++) {
			// Pass 1 keeps door false, pointing the hint at open in Hall, so the mark shows; pass
			// 2 sets door, pointing at map in Library, which is excepted, so the mark hides;
			// before any hint it is hidden.
			m_door.Value = i == 2;
			PopupMessageDisplay.Clear();
			HintStatus.GiveChallengeGraphHint(true);
			Engine.Frame();
			shown[i] = mark.renderer.enabled;
		}
		Assert.Equal(new[] { false, true, false }, shown);
		AssertNoErrors();
	}

	[Fact]
	public void HelpButtonPlaysHelpVoiceOnce() {
		var audio = Make("audio", typeof(AudioManager), typeof(AudioSource));
		audio.GetComponent<AudioManager>().m_VoiceAudioSource = audio.GetComponent<AudioSource>();
		MakeSubtitles();
		var help = Inactive<PuzzleHelp>(h => {
			Button(h.gameObject, -400);
			h.m_sprite = h.GetComponent<Sprite>();
			h.m_spriteUV = Var<SpriteUV>();
		}, typeof(Sprite), typeof(BoxCollider));
		// With no puzzle active, the help button has moved from -400 to x = 100.
		Assert.Equal(100, help.transform.position.x);
		var puzzle = Make("puzzle", typeof(DWPuzzle)).GetComponent<DWPuzzle>();
		SubtitledAudio voice = puzzle.m_helpVoice = Var<SubtitledAudio>();
		voice.audioClip = Clip("help voice", 2);
		voice.lines = new[] { new SubtitleLine { text = "Turn the dials", endTime = 2 } };
		puzzle.Active = true;
		// Activating a puzzle brings the button back to -400.
		Assert.Equal(-400, help.transform.position.x);
		Click(help.gameObject);
		Click(help.gameObject);
		// Two clicks play the voice once, and its subtitle line is drawn.
		Assert.Equal(new[] { "help voice" }, Played);
		Assert.Contains("Label: Turn the dials", GUI.HostShown);
		AssertNoErrors();
	}

	[Fact]
	public void PopupShowsTextAndImageUntilALateTap() {
		var note = Var<PopupMessage>();
		note.key = "A note";
		note.image = new Texture2D(4, 4) { name = "note" };
		var style = Var<PopupMessageStyle>();
		style.m_backdropSpriteUV = Var<SpriteUV>();
		style.m_textImageRect = new Rect(10, 20, 300, 200);
		PopupMessageDisplay.ShowMessage(note, style);
		// A second message while one is showing is refused with a warning, and the first stays.
		PopupMessageDisplay.ShowMessage(Var<PopupMessage>(), Var<PopupMessageStyle>());
		// A tap at once does not close the popup.
		Click(m_popup.gameObject);
		Assert.Equal(new[] { "Image: note", "Label: A note" }, GUI.HostShown);
		Assert.Contains("Warning: Was already showing a popup message.", Debug.HostLog);
		Assert.Same(style.m_backdropSpriteUV, m_popup.m_backdropSprite.GetSpriteUV());
		Assert.Equal(style.m_textImageRect, m_popup.text.m_rect);

		Engine.RunSeconds(0.4f);
		// After 0.4 seconds the continue sprite appears; a tap then closes the popup and moves it
		// to the ignore-raycast layer.
		Assert.Same(m_popup.m_continueSpriteUV, m_popup.m_continueSprite.GetSpriteUV());
		Click(m_popup.gameObject);
		Engine.Frame();
		Assert.Empty(GUI.HostShown);
		Assert.Equal(Layer.IgnoreRaycast, m_popup.gameObject.layer);
		AssertNoErrors();
	}

	[Fact]
	public void LockoutShowsIndicatorHidesCursor() {
		var indicator = Make("indicator", typeof(MeshRenderer), typeof(LockoutIndicator)).renderer;
		indicator.enabled = false;
		SkippableLockout.Add();
		// Add shows the indicator and hides the cursor, and Subtract reverses both.
		Assert.True(indicator.enabled && !Screen.showCursor);
		SkippableLockout.Subtract();
		Assert.False(indicator.enabled || !Screen.showCursor);
	}

	[Fact]
	public void MenuButtonOpensMenu_BadgeFollowsNode() {
		Inactive<GameSystemGUI>(g => {
			g.m_guiSkin = Var<GUISkin>();
			g.inputBlocker = Make("blocker", typeof(BoxCollider)).collider;
			g.m_titleSceneName = "Title";
		});
		ProfileManager.CreateProfile("Ann");
		m_door.Value = true;
		var badge = Make("badge", typeof(Animation), typeof(NodeCompleteBadge)).animation;
		badge.clip = new AnimationClip("badge", 1);
		Make("Node", typeof(Node), typeof(NodeComplete)).GetComponent<NodeComplete>().m_checks = new[] { new StateVariableChecker(m_door) };
		var menu = Button(Make("menu", typeof(MeshRenderer), typeof(BoxCollider), typeof(OnGUIText), typeof(MenuButton)), 0);
		Engine.Frame();
		// With door true at the first frame, the badge clip is sampled at its end; setting door
		// false samples its start, and setting it true again plays it.
		Assert.Equal(1, badge["badge"].HostSampledNormalizedTime);
		m_door.Value = false;
		Assert.Equal(0, badge["badge"].HostSampledNormalizedTime);
		m_door.Value = true;
		Assert.True(badge.isPlaying);

		Assert.Contains("Label: Menu", GUI.HostShown);
		FullscreenFader.Visible = true;
		Engine.Frame();
		// While the fader is visible, the menu button is moved to the ignore-raycast layer and its
		// label is not drawn.
		Assert.Equal(Layer.IgnoreRaycast, menu.layer);
		Assert.Empty(GUI.HostShown);
		FullscreenFader.Visible = false;
		Engine.Frame();
		Click(menu);
		Engine.RunSeconds(1);
		// Once the fader is gone, a click opens the menu, which shows Resume Game a second later.
		Assert.Contains("Button: Resume Game", GUI.HostShown);
		AssertNoErrors();
	}
}
