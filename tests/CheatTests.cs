/*
 * Exercises the cheat system end to end by feeding host-side key presses, touches and GUI presses
 * into the engine one frame at a time. The constructor builds a kept system object holding three
 * state variables, the SkippableLockout type and a Cheats component, then steps one frame so they
 * are running before any test sends input. Each test must type C H E A T before hotkeys or the
 * panel respond. Tests then check static results such as Cheats.m_cheatsEnabled,
 * HintStatus.Fullness and SkippableLockout.Active(), and the control labels recorded in
 * GUI.HostShown.
 */
using System.IO;
using UnityEngine;
using Xunit;
using K = UnityEngine.KeyCode;

/// <summary>The cheat code, hotkeys, twist gesture and the cheat panel.</summary>
public class CheatTests : GameTest
{
	StateBool m_flag = Var<StateBool>("flag");
	StateInt m_count = Var<StateInt>("count");
	StateString m_loc = Var<StateString>("location");

	/// <summary>The kept system object holding the state, the lockout and the cheats.</summary>
	public CheatTests()
	{
		// The location variable is passed both as the location and inside the full list, and Keep
		// is applied before the first frame; the loader and teleporter tests later load other
		// levels and still read these variables.
		GameObject sys = MakeSystem("sys", m_loc, new StateVariable[] { m_flag, m_count, m_loc }, typeof(SkippableLockout));
		sys.AddComponent<Cheats>();
		Keep(sys);
		Engine.Frame();
	}

	static void Keys(params K[] keys)
	{
		// Each key gets its own frame, so a sequence arrives one key per update in the order
		// given.
		foreach (K k in keys) { Input.HostKeyDown(k); Engine.Frame(); }
	}

	static void Press(string control)
	{
		GUI.HostPress(control);
		// Two frames pass after each press or field edit before the caller asserts on values or on
		// GUI.HostShown.
		Engine.Frames(2);
	}

	static void Field(string key, string value)
	{
		GUI.HostSetField(key, value);
		Engine.Frames(2);
	}

	/// <summary>
	/// The panel counts as open exactly when a "Close Panel" button was among the controls last
	/// drawn.
	/// </summary>
	static bool Open { get { return GUI.HostShown.Contains("Button: Close Panel"); } }

	static void Twist(float ax, float bx, float by)
	{
		// Fingers 0 and 1 sit together at (ax, 0) and finger 2 at (bx, by), so each call describes
		// one vector from the pair to the third finger: Twist(0, 200, 0) gives (200, 0), and
		// Twist(170, 0, 0) gives (-170, 0), a half turn at 170/200 = 85% of the starting length.
		Input.HostTouches(new Touch(0, new Vector2(ax, 0), TouchPhase.Moved), new Touch(1, new Vector2(ax, 0), TouchPhase.Moved), new Touch(2, new Vector2(bx, by), TouchPhase.Moved));
		Engine.Frame();
	}

	[Fact]
	public void TypingCheatUnlocks_HotkeysFindAllRefillAndTogglePanel()
	{
		HiddenObjectLabelList list = Make("list", typeof(HiddenObjectLabelList)).GetComponent<HiddenObjectLabelList>();
		Sprite strike = Spr("strike");
		strike.SetSpriteUV(Var<SpriteUV>());
		Set(list, "m_labels", new[] { Make("label", typeof(MeshRenderer), typeof(HiddenObjectLabel)).GetComponent<HiddenObjectLabel>() });
		Set(list, "m_strikeouts", new[] { strike });
		HOListTouchScroller scroller = Make("scroller", typeof(HOListTouchScroller)).GetComponent<HOListTouchScroller>();
		Set(scroller, "m_scrolled", scroller.transform);
		HiddenObjectScene scene = Make("scene", typeof(HiddenObjectScene)).GetComponent<HiddenObjectScene>();
		scene.m_labelList = list;
		scene.m_listScroller = scroller;
		scene.m_pickupSound = Clip("pickup", 0.1f);
		// Two objects share the name Cup, so the find-all hotkey has more than one object to
		// collect.
		HiddenObject[] cups = new HiddenObject[2];
		for (int i = 0; i < 2; i++)
		{
			cups[i] = Make("Cup", typeof(HiddenObject), typeof(BoxCollider)).GetComponent<HiddenObject>();
			cups[i].transform.parent = scene.transform;
			cups[i].m_name = "Cup";
		}
		Engine.Frame();

		Keys(K.C, K.H, K.E, K.A, K.T);
		Assert.True(Cheats.m_cheatsEnabled);
		// Alpha1 collects every object: both pickup sounds play and both cups are inactive after
		// 1.5 seconds.
		Keys(K.Alpha1);
		Engine.RunSeconds(1.5f);
		Assert.Equal(new[] { "pickup", "pickup" }, Played);
		Assert.False(cups[0].gameObject.active || cups[1].gameObject.active);
		HintStatus.Fullness = 0f;
		// Alpha2 refills the hint meter from 0 to 1.
		Keys(K.Alpha2);
		Assert.Equal(1f, HintStatus.Fullness);

		// BackQuote toggles the panel and the lockout together, so both are on after one press and
		// both off after the next.
		Keys(K.BackQuote);
		Assert.True(Open && SkippableLockout.Active());
		Keys(K.BackQuote);
		Assert.False(Open || SkippableLockout.Active());
		AssertNoErrors();
	}

	[Fact]
	public void BrokenOrRestartedCodeDoesNotUnlock_NorDoHotkeysBefore()
	{
		// The second run, C C H E A T, ends with the whole code yet must not unlock, so a key that
		// breaks the sequence is not taken as the first letter of a new try; the BackQuote and
		// Alpha2 hotkeys sent before unlocking leave the panel closed and the meter at 0.
		Keys(K.C, K.H, K.C, K.E, K.A, K.T, K.C, K.C, K.H, K.E, K.A, K.T, K.BackQuote, K.Alpha2, K.BackQuote);
		Assert.False(Cheats.m_cheatsEnabled || Open);
		Assert.Equal(0f, HintStatus.Fullness);
		// A clean CHEAT still works afterwards, so failed attempts leave no lasting block.
		Keys(K.C, K.H, K.E, K.A, K.T);
		Assert.True(Cheats.m_cheatsEnabled);
	}

	[Fact]
	public void ThreeFingerHalfTurnOpensPanelOnce_CloseEndsTheLockout()
	{
		// Starts too close; shrinks below 85%; turns only 90 degrees; a finger lifted between.
		float[][] refused = { new float[] { 0, 90, 0, 90, 0, 0 }, new float[] { 0, 200, 0, 160, 0, 0 }, new float[] { 0, 200, 0, 0, 0, 200 } };
		// Each refused case is two twists and then an empty frame: (90, 0) starts too close, (200,
		// 0) to (-160, 0) keeps only 80% of its length, and (200, 0) to (0, 200) turns a quarter,
		// not a half.
		foreach (float[] f in refused) { Twist(f[0], f[1], f[2]); Twist(f[3], f[4], f[5]); Engine.Frame(); }
		// An untouched frame between the two halves counts as a lifted finger, so even a valid 85%
		// half turn is refused.
		Twist(0, 200, 0); Engine.Frame(); Twist(170, 0, 0); Engine.Frame();
		Assert.False(Open);

		// The closing position is held for a second frame, yet the panel must open only once.
		Twist(0, 200, 0); Twist(170, 0, 0); Twist(170, 0, 0); Engine.Frame();
		Assert.True(Open);
		// A second twist while the panel is open must not add a lockout that Close never removes.
		Twist(0, 200, 0); Twist(200, 0, 0); Engine.Frame();
		// Closing also sets HybridInput.SoakNextInputUp.
		Press("Close Panel");
		Assert.False(Open || SkippableLockout.Active());
		Assert.True(HybridInput.SoakNextInputUp);
	}

	[Fact]
	public void StateEditorFiltersAndEdits_LoaderSavesLoadsTeleportsAndDeletes()
	{
		Keys(K.C, K.H, K.E, K.A, K.T, K.BackQuote);
		Press("State Editor");
		// Both fields are set without stepping frames; the press of the empty-labelled control
		// runs the frames that apply them, and the check also expects flag to be true afterwards.
		GUI.HostSetField("count", "5");
		GUI.HostSetField("location", "Cave");
		Press("");
		Assert.Equal(new object[] { true, 5, "Cave" }, new object[] { m_flag.Value, m_count.Value, m_loc.Value });
		// A non-numeric entry leaves count at 5, and the filter LOC matches location regardless of
		// case; only the last three drawn controls are compared, in order.
		Field("count", "x");
		Field("Filter:", "LOC");
		Assert.Equal(5, m_count.Value);
		Assert.Equal(new[] { "Label: location", "TextField: Cave", "Label: 3 filtered variables" }, GUI.HostShown.GetRange(GUI.HostShown.Count - 3, 3).ToArray());

		Press("State Loader");
		GUI.HostSetField("#1", "d1");
		// The name d1 is saved as d1.dmp under Application.persistentDataPath, and the status
		// field reads SAVED.
		Press("Save");
		string dump = Path.Combine(Application.persistentDataPath, "d1.dmp");
		Assert.True(File.Exists(dump));
		Assert.Contains("TextField: SAVED", GUI.HostShown);
		m_count.Value = 0;
		// Pressing the dump's button restores count to 5 and, with auto-teleport in its starting
		// state, loads the saved level Cave.
		Press("d1.dmp");
		Assert.Equal(5, m_count.Value);
		Assert.Equal("Cave", Application.loadedLevelName);
		Engine.LoadLevelNow("Hall");
		// After this press, loading the same dump restores count but leaves the level at Hall, so
		// the press turns teleport-on-load off.
		Press("Auto-Teleport on Load");
		m_count.Value = 1;
		Press("d1.dmp");
		Assert.Equal(new object[] { 5, "Hall" }, new object[] { m_count.Value, Application.loadedLevelName });
		// A name containing a slash, no/such, makes Save report FAILED.
		GUI.HostSetField("#1", "no/such");
		Press("Save");
		Assert.Contains("TextField: FAILED", GUI.HostShown);

		// Del removes the d1.dmp file and its button from the list.
		Press("Del");
		Assert.False(File.Exists(dump));
		Assert.DoesNotContain("Button: d1.dmp", GUI.HostShown);
		AssertNoErrors();
	}

	[Fact]
	public void TeleporterDagFiltersHintsTranslationsAndClose()
	{
		// Two challenges: first, with c flag and l Hall; second, with r first, c count 9 and l
		// Cave; the filters below hide them by these l and c entries.
		ChallengeGraph.Initialize(new TextAsset("begin\tfirst\nc\tflag\nl\tHall\nend\nbegin\tsecond\nr\tfirst\nc\tcount\t9\nl\tCave\nend"));
		Keys(K.C, K.H, K.E, K.A, K.T, K.BackQuote);
		Press("Teleporter");
		GUI.HostSetField("#1", "Hall");
		// Load Node with Hall in the first field loads the Hall level.
		Press("Load Node");
		Assert.Equal("Hall", Application.loadedLevelName);

		Press("DAGMaster");
		Assert.Contains("Button: first", GUI.HostShown);
		Assert.Contains("Button: second", GUI.HostShown);
		// The location filter CAV matches Cave regardless of case, leaving only second; the
		// variable filter fla then leaves only first.
		Field("Location Filter", "CAV");
		Assert.DoesNotContain("Button: first", GUI.HostShown);
		Assert.Contains("Label: 1 filtered challenges", GUI.HostShown);
		Field("Location Filter", "");
		Field("Variable Filter", "fla");
		Assert.DoesNotContain("Button: second", GUI.HostShown);
		Assert.Contains("Button: first", GUI.HostShown);

		// With this toggle on, a meter emptied to 0 is back at 1 after one frame.
		Press("Keep hint meter full");
		HintStatus.Fullness = 0f;
		Engine.Frame();
		Assert.Equal(1f, HintStatus.Fullness);

		// Before any translation file is read, Get returns the key itself.
		Assert.Equal("Close Panel", LocalText.Get("Close Panel"));
		// The translation file is tab separated, key then text, in Application.dataPath, and it
		// takes effect only after Reload Translations.
		File.WriteAllText(Path.Combine(Application.dataPath, "LocalText.txt"), "Close Panel\tFermer");
		Press("Reload Translations");
		Assert.Equal("Fermer", LocalText.Get("Close Panel"));
		AssertNoErrors();
	}
}
