/*
 * Tests for the title flow on the simulated engine. A registered "Title" scene makes the system
 * objects on its first load only and a Node on every load. The tests type a profile name, press
 * GUI controls and check the loaded scene, the labels shown and the state variables. Other tests
 * cover challenge text parsing, credits, the rating teaser, and start-up data copying with its
 * logo sequence and quit scene.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Primate.Management;
using com.torreno.primate;
using Xunit;

/// <summary>
/// The title and its scenes: the system objects come with the first title scene and live on
/// across loads; each scene holds its node.
/// </summary>
public class TitleTests : GameTest
{
	/// <summary>
	/// These variables are passed to MakeTitleSystem as the profile's state, so the title and its
	/// challenge graph read them.
	/// </summary>
	StateString m_location = Var<StateString>("location");
	StateBool m_needsFull = Var<StateBool>("needsFull"), m_door = Var<StateBool>("door");
	StateInt m_keys = Var<StateInt>("keys");
	/// <summary>
	/// Read when the Title scene builds its node, so a test must assign it before calling
	/// NewProfile.
	/// </summary>
	TextAsset m_challenges;
	GUISkin m_skin = Var<GUISkin>();

	public TitleTests()
	{
		// These scenes hold only a node, which is enough for loading and recording the location.
		foreach (string scene in new string[] { "newGameIntro", "Game" })
			Engine.RegisterScene(scene, delegate { Make("Node", typeof(Node)); });
	}

	/// <summary>The title with no profile opens the name entry; a typed name makes one.</summary>
	void NewProfile(string name)
	{
		Engine.RegisterScene("Title", delegate
		{
			// Title's later loads reuse the persistent system objects made on its first load.
			if (!StateManager.Loaded)
				MakeTitleSystem(m_location, m_needsFull, m_skin, new StateVariable[] { m_location, m_needsFull, m_door, m_keys }, typeof(SkippableLockout), typeof(HintStatus));
			Make("Node", typeof(Node)).GetComponent<Node>().m_challengeText = m_challenges;
		});
		Engine.LoadLevelNow("Title");
		Engine.RunSeconds(1);
		Shows("Label: What is your Name?");
		ForcedKeyboardManager.HostType(name);
		ForcedKeyboardManager.HostEnter();
		Engine.RunSeconds(1);
	}

	/// <summary>
	/// Presses a GUI control by its label, then runs two seconds so any scene change or menu
	/// transition finishes.
	/// </summary>
	static void Press(string control)
	{
		GUI.HostPress(control);
		Engine.RunSeconds(2);
	}

	[Fact]
	public void MainMenuOpensThenPurchaseOpensPayWall()
	{
		NewProfile("Ann");
		Shows("Label: Welcome,", "Label: Ann", "Button: Play", "Button: Purchase", "Button: Options", "Button: Credits");
		Press("Purchase");
		Assert.Equal(FullVersionUpgrade.PayWallSceneName, Application.loadedLevelName);
		// The pay wall records Title as the scene to return to.
		Assert.Equal("Title", FullVersionUpgrade.NextSceneName);
		AssertNoErrors();
	}

	[Fact]
	public void PlayGoesToStartSceneThenSavedLocation_InGameMenuExitsToTitle()
	{
		NewProfile("Ann");
		Press("Play");
		// A new profile starts at the intro scene, and loading the Game node records it as the
		// saved location.
		Assert.Equal("newGameIntro", Application.loadedLevelName);
		Node.LoadNode("Game");
		Engine.RunSeconds(1);
		Assert.Equal("Game", m_location.Value);

		ExitToTitle();
		Shows("Label: Ann", "Button: Play");
		Press("Play");
		Assert.Equal("Game", Application.loadedLevelName);

		// Saved at "Game", the profile now needs the full version, which is off.
		m_needsFull.Value = true;
		// Play is refused, the title stays loaded, and the saved location is kept.
		ExitToTitle();
		Press("Play");
		Shows("Label: You must unlock the full version to continue playing this profile.");
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.Equal("Game", m_location.Value);
		AssertNoErrors();
	}

	static void ExitToTitle()
	{
		// Escape opens the in-game menu, which offers Exit to Title.
		Input.HostKeyDown(KeyCode.Escape);
		Engine.RunSeconds(1);
		Shows("Button: Resume Game", "Button: Options");
		Press("Exit to Title");
	}

	[Fact]
	public void CreditsRollThenLeaveForExitScene()
	{
		// Each credit line carries a tab-separated style prefix. "The End" is a spoiler line,
		// hidden while m_door, the variable it reads, is false.
		Credits.m_credits = new string[] { "hl\tProducers", "Sam Carter", "b\t", "hs\tThe End", "b\t" };
		Engine.RegisterScene("Credits", delegate
		{
			Credits c = Make("Credits", typeof(Credits)).GetComponent<Credits>();
			c.m_exitToLevel = "Title";
			c.m_skin = m_skin;
			c.m_fadeTime = c.m_baseDelay = 0.1f;
			c.m_showSpoilerCreditsVar = m_door;
		});
		NewProfile("Ann");
		GUI.HostPress("Credits");
		// RunUntil returns whether the condition held within the given number of seconds.
		Assert.True(Engine.RunUntil(() => GUI.HostShown.Contains("Label: Sam Carter"), 2));
		Shows("Label: Producers");
		bool spoiler = false;
		Assert.True(Engine.RunUntil(delegate
		{
			spoiler |= GUI.HostShown.Contains("Label: The End");
			return Application.loadedLevelName == "Title";
		}, 10));
		Assert.False(spoiler);
		Engine.RunSeconds(1);
		Shows("Button: Play");
		AssertNoErrors();
	}

	[Fact]
	public void RatingTeaserThenMainMenu()
	{
		NewProfile("Ann");
		Make("Teaser", typeof(MeshRenderer), typeof(RatingTeaser));
		foreach (string button in new string[] { "Not Now", "Rate" })
		{
			// The teaser is triggered twice. It hides the main menu, and only the Rate button
			// sends the rating request.
			BFGLibAdapter.HostCallback("ShowRatingTeaser");
			Engine.RunSeconds(1);
			Shows("Button: Not Now", "Button: Rate");
			Assert.DoesNotContain("Button: Play", GUI.HostShown);
			Press(button);
			Shows("Button: Play");
			Assert.Equal(button == "Rate", BFGLib.HostRequests.Contains("RateGameImmediately"));
		}
	}

	[Fact]
	public void ChallengeGraphFromTextCompletesFromVariables()
	{
		// Lines are tab-separated: begin names a challenge, c is a variable with an optional
		// count, r requires another challenge, l gives a location, and end closes it. Here first
		// needs door, and second needs first plus keys = 2, both at Game.
		m_challenges = new TextAsset("begin\tfirst\nc\tdoor\nl\tGame\nend\nbegin\tsecond\nr\tfirst\nc\tkeys\t2\nl\tGame\nend");
		NewProfile("Ann");
		Press("Play");
		Assert.Equal("first", ChallengeGraph.GetChallenge("Game").Name);
		m_door.Value = true;
		Assert.Equal("second", ChallengeGraph.GetChallenge("Game").Name);

		// Back at the title the graph is built again, and Play's profile load completes it.
		SceneLoader.LoadSceneThroughBlack("Title");
		Engine.RunSeconds(2);
		Press("Play");
		// After Play loads the profile, door is still true, so first is complete and second is
		// current. Setting keys to 2 completes second, which leaves no challenge for Game.
		Assert.Equal("second", ChallengeGraph.GetChallengeForLocation("Game").Name);
		m_keys.Value = 2;
		Assert.Null(ChallengeGraph.GetChallengeForLocation("Game"));
		AssertNoErrors();
	}

	[Fact]
	public void MalformedChallengeLinesAreLoggedAndSkipped()
	{
		// The first ten text lines are each malformed in a different way, except the fourth, which
		// validly begins first. The fifth is a nested begin, and then come an unknown requirement,
		// a non-numeric count, an unknown variable, too many fields and an unknown tag. Second
		// ends with no location.
		m_challenges = new TextAsset("end\nc\tdoor\nbegin\nbegin\tfirst\nbegin\tx\nr\tnone\nc\tkeys\tmany\nc\tghost\nc\tdoor\t1\t2\nx\n"
			+ "c\tdoor\nl\tGame\nend\nbegin\tsecond\nr\tfirst\nend");
		NewProfile("Ann");
		Assert.Equal("1 2 3 5 6 7 8 9 10", string.Join(" ", Debug.HostLog.FindAll(l => l.StartsWith("Error: ")).ConvertAll(l => Regex.Match(l, @"line (\d+)").Groups[1].Value)));
		Assert.Contains("Warning: No location specified for challenge second", Debug.HostLog);
		Assert.Equal("first", ChallengeGraph.GetChallenge("Game").Name);
		m_door.Value = true;
		// Second has no location, so once first is complete nothing is found for Game by location,
		// although GetChallenge still returns second.
		Assert.Null(ChallengeGraph.GetChallengeForLocation("Game"));
		Assert.Equal("second", ChallengeGraph.GetChallenge("Game").Name);
		AssertNoErrors();
	}

	[Fact]
	public void StartUpCopiesDataThenLogoParadeThenQuit()
	{
		// The Copy scene must copy the files under dataPath/assets into persistentDataPath before
		// it moves on to Logos.
		Directory.CreateDirectory(Path.Combine(Application.dataPath, "assets"));
		File.WriteAllText(Path.Combine(Application.dataPath, "assets/versionInfo.bin"), "r1");
		File.WriteAllText(Path.Combine(Application.dataPath, "assets/Logo0.png"), "png");
		Engine.RegisterScene("Copy", delegate { Set(Make("Copy", typeof(CopyAndroidData)).GetComponent<CopyAndroidData>(), "m_nextLevel", "Logos"); });
		Engine.RegisterScene("Logos", delegate
		{
			MakeCamera();
			MakeInput();
			GameObject go = Make("Logos", typeof(BoxCollider), typeof(MeshRenderer), typeof(Animation), typeof(DynamicLogoParade));
			go.animation.clip = new AnimationClip("logo", 3);
			DynamicLogoParade p = go.GetComponent<DynamicLogoParade>();
			Set(p, "m_animation", go.animation);
			Set(p, "m_renderer", go.renderer);
			Set(p, "logos", new System.Collections.Generic.List<Texture2D> { new Texture2D(4, 4) });
			Set(p, "m_nextScene", "Quit");
		});
		Engine.RegisterScene("Quit", delegate { MakeCamera(); MakeInput(); Make("Quit", typeof(BoxCollider), typeof(ClickToQuit)); });
		Engine.LoadLevelNow("Copy");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Logos", 1));
		Assert.Equal("r1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "versionInfo.bin")));
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Logo0.png")));

		Engine.RunSeconds(0.5f);
		// A click skips the logo animation, so Quit loads well before the three-second clip ends.
		Click(GameObject.Find("Logos"));
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Quit", 0.5f));
		Click(GameObject.Find("Quit"));
		Assert.True(Application.HostQuitRequested);
	}
}
