/*
 * Drives the title scene's profile dialogs, options and state storage through the hosted GUI and
 * keyboard. Title registers and loads a scene built from the shared system objects and four named
 * state variables. Type and Press each act and then run half a second so the GUI settles. Tests
 * cover refused and duplicate names, the remembered last profile, delete confirmation, saved
 * volumes, loading and a changed vars file, listener notification and batching, the line format of
 * saved state, and translated labels.
 */
using System.IO;
using UnityEngine;
using Primate.Management;
using com.torreno.primate;
using Xunit;

/// <summary>
/// Profiles, settings, state variables and text, through the title scene's objects.
/// </summary>
public class ProfileTests : GameTest
{
	/// <summary>
	/// Named variables; the names appear in the saved lines, as in "doors\tTrue False".
	/// </summary>
	StateBool m_flag = Var<StateBool>("flag");
	StateInt m_count = Var<StateInt>("count");
	StateString m_location = Var<StateString>("location");
	StateBoolArray m_doors = Var<StateBoolArray>("doors");

	class Listener : IStateListener
	{
		public int m_calls;
		public void OnStateChange() { m_calls++; }
	}

	/// <summary>
	/// Runs an action when notified, so a test can change state or subscribe from inside a
	/// notification.
	/// </summary>
	class Call : IStateListener
	{
		public System.Action m_do;
		public void OnStateChange() { m_do(); }
	}

	/// <summary>Loads the title scene: the system objects (state, audio, GUI) and its node.</summary>
	void Title()
	{
		// The scene is built on load, with these four variables listed as the state to save.
		Engine.RegisterScene("Title", delegate
		{
			MakeTitleSystem(m_location, Var<StateBool>("needsFull"), Var<GUISkin>(), new StateVariable[] { m_flag, m_count, m_location, m_doors });
			Make("Node", typeof(Node));
		});
		Engine.LoadLevelNow("Title");
		Engine.RunSeconds(0.5f);
	}

	static void Type(string name)
	{
		ForcedKeyboardManager.HostType(name);
		ForcedKeyboardManager.HostEnter();
		Engine.RunSeconds(0.5f);
	}

	static void Press(string control)
	{
		GUI.HostPress(control);
		Engine.RunSeconds(0.5f);
	}

	[Fact]
	public void NameEntryRefusesEmptyBlankUnfitAndTakenNames()
	{
		Screen.HostSetSize(800, 480);
		Title();
		// A tap anywhere off the dialog starts the entry afresh.
		ForcedKeyboardManager.HostType("Bo");
		GUI.HostTap(790f, 470f);
		Engine.Frame();
		// An empty name, a blank one and one with a slash are each refused, and no profile is
		// created.
		foreach (string refused in new string[] { "", "  ", "A/B" })
		{
			Type(refused);
			Shows("Label: Please choose a different name.");
		}
		Assert.Empty(ProfileManager.Profiles);
		Type("Ann");
		Shows("Label: Welcome,", "Label: Ann", "Button: Play");
		// Accepting a name creates a folder of that name under ProfilesPath.
		Assert.True(Directory.Exists(ProfileManager.ProfilesPath + "Ann"));

		// A second Ann is refused, and Cancel leaves a single profile.
		Press("Not you?");
		Press("New Profile");
		Type("Ann");
		Shows("Label: Please choose a different name.");
		Press("Cancel");
		Assert.Single(ProfileManager.Profiles);
		AssertNoErrors();
	}

	[Fact]
	public void ChosenProfileIsRememberedForTheNextStart()
	{
		ProfileManager.CreateProfile("Ann");
		ProfileManager.CreateProfile("Bob");
		Title();
		Shows("Label: Choose a Profile", "Button: Ann");
		Press("Bob");
		Shows("Label: Bob", "Button: Play");

		// After a restart the next title greets Bob directly.
		Restart();
		Title();
		Shows("Label: Welcome,", "Label: Bob");
	}

	[Fact]
	public void DeleteAsksFirst_NoKeepsTheProfile_YesRemovesItsFiles()
	{
		ProfileManager.CreateProfile("Ann");
		Title();
		ProfileManager.CreateProfile("Bob").Save();
		Press("Not you?");
		// The second delete button is Bob's, with Ann listed first.
		Press("[DeleteButton]#2");
		Shows("Label: Are you sure you want to delete this profile?", "Label: Bob");
		Press("No, don't delete");
		Shows("Button: Bob");

		Press("[DeleteButton]#2");
		Press("Yes, delete");
		Shows("Button: Ann");
		Assert.DoesNotContain("Button: Bob", GUI.HostShown);
		Assert.False(Directory.Exists(ProfileManager.ProfilesPath + "Bob"));
		AssertNoErrors();
	}

	[Fact]
	public void OptionSlidersSetTheVolumes_OkSavesThemForTheNextStart()
	{
		ProfileManager.CreateProfile("Ann");
		// last.txt names Ann, so the title opens on her welcome screen.
		File.WriteAllText(ProfileManager.ProfilesPath + "last.txt", "Ann");
		Title();
		Press("Options");
		GUI.HostSetSlider("Music Volume", 0.25f);
		GUI.HostSetSlider("Voice Volume", 0.5f);
		GUI.HostSetSlider("Effects Volume", 0.75f);
		Press("Ok");
		Shows("Button: Play");
		// The ambience volume follows the Effects slider.
		Assert.Equal(0.75f, AudioManager.AmbVolume);

		Restart();
		Title();
		Assert.Equal(new float[] { 0.25f, 0.5f, 0.75f, 0.75f },
			new float[] { AudioManager.BGMVolume, AudioManager.VoiceVolume, AudioManager.SFXVolume, AudioManager.AmbVolume });
	}

	[Fact]
	public void PlayLoadsTheSavedProfile_ATamperedFileLoadsEmpty()
	{
		Title();
		Type("Ann");
		UserProfile ann = ProfileManager.Profiles[0];
		m_flag.Value = true;
		m_count.Value = 3;
		ann.Save();
		// After the state is reset, Play must bring back Ann's saved values.
		StateManager.ResetState();
		Press("Play");
		Assert.Same(ann, ProfileManager.CurrentProfile);
		Assert.True(m_flag.Value);
		Assert.Equal(3, m_count.Value);

		string file = ProfileManager.ProfilesPath + "Ann/vars";
		// The vars file holds tab-separated name and value lines. Changing count to 99 must make
		// the whole file fail, leaving every variable at its default, flag included.
		File.WriteAllText(file, File.ReadAllText(file).Replace("count\t3", "count\t99"));
		ProfileManager.SetCurrentProfile(ann);
		Assert.False(m_flag.Value);
		Assert.Equal(0, m_count.Value);
	}

	[Fact]
	public void StateVariablesTellListenersOnce_BatchAndRoundTripAsLines()
	{
		Title();
		Listener listener = new Listener();
		StateManager.Subscribe(m_flag, listener);
		StateManager.Subscribe(m_count, listener);
		// Setting the same value twice notifies only once.
		m_flag.Value = true;
		m_flag.Value = true;
		Assert.Equal(1, listener.m_calls);
		// Two changes inside a batch reach the listener as one further call, for a total of 2.
		StateManager.StartBatching();
		m_flag.Value = false;
		m_count.Value = 2;
		StateManager.EndBatching();
		Assert.Equal(2, listener.m_calls);

		m_doors.Value = new bool[] { true, false };
		m_location.Value = "Hall";
		string[] lines = StateManager.GetStateArray();
		// A bool array saves as its values, separated by spaces, after the tab.
		Assert.Contains("doors\tTrue False", lines);
		StateManager.ResetState();
		StateManager.LoadStateArray(lines);
		Assert.Equal(new bool[] { true, false }, m_doors.Value);
		Assert.Equal(2, m_count.Value);
		Assert.Equal("Hall", m_location.Value);
	}

	[Fact]
	public void ListenerSettingAnotherVariable_AllStillHear_NewSubscriberJoinsAfter()
	{
		Title();
		Listener last = new Listener(), late = new Listener();
		// Changing flag makes the first listener raise count, and count's listener then subscribes
		// late to flag mid-notification. last hears this change, but late only the next one.
		StateManager.Subscribe(m_flag, new Call { m_do = () => m_count.Value++ });
		StateManager.Subscribe(m_flag, last);
		StateManager.Subscribe(m_count, new Call { m_do = () => StateManager.Subscribe(m_flag, late) });
		m_flag.Value = true;
		Assert.Equal(new[] { 1, 0 }, new[] { last.m_calls, late.m_calls });
		m_flag.Value = false;
		Assert.Equal(new[] { 2, 1 }, new[] { last.m_calls, late.m_calls });
	}

	[Fact]
	public void LabelsShowTheTranslation_OrTheKeyWithoutOne()
	{
		// LocalText.txt maps a key to its translation, separated by a tab. Options has no entry,
		// so it shows as its key.
		File.WriteAllLines(Path.Combine(Application.dataPath, "LocalText.txt"), new string[] { "Welcome,\tBienvenue,", "Play\tJouer" });
		ProfileManager.CreateProfile("Ann");
		File.WriteAllText(ProfileManager.ProfilesPath + "last.txt", "Ann");
		Title();
		Shows("Label: Bienvenue,", "Button: Jouer", "Button: Options");
	}
}
