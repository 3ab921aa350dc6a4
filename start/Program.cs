using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using com.torreno.primate;
using Primate.Management;

/// <summary>
/// A short example start of the game on the engine stand-in. It does the engine's part and no
/// more: sets the screen and the data folders, builds the title scene's objects, loads the
/// title and runs frames. Lines typed on standard input are the player's hands; after each the
/// screen is printed. A scene the game loads that is not built here stays empty.
/// Usage: dotnet run --project start [saves folder]
///   press TEXT   press the GUI control keyed TEXT ("Play", "Ok", "#2", "[DeleteButton]#1")
///   type NAME    type NAME on the on-screen keyboard and press enter
///   key KEY      press a key (Escape, Menu, C, BackQuote, Alpha1, ...)
///   tap X Y      tap the screen (the scene and the GUI) at pixel X, Y (origin bottom left)
///   wait N       let N seconds pass
///   quit
/// </summary>
public static class Program
{
	const string kTitleScene = "Title";

	public static void Main(string[] args)
	{
		// The game's data (data/, copied beside the program) and the folder of saves and settings.
		string saves = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "game-saves"));
		Screen.HostSetSize(1024, 768);
		Application.HostSetPaths(Path.Combine(AppContext.BaseDirectory, "data"), saves);

		// Assets of the title scene: its state variables and the full-version option.
		StateInt seed = Var<StateInt>("profileHOSeed");
		StateString location = Var<StateString>("profileLocation");
		StateBool needsFullVersion = Var<StateBool>("profileNeedsFullVersion");
		OptionBool fullVersion = ScriptableObject.CreateInstance<OptionBool>();
		fullVersion.name = "fullVersion";

		// The title scene. Its system objects are made with the first load and live on across
		// loads (a later load of the title adds only its node).
		Engine.RegisterScene(kTitleScene, delegate
		{
			if (!StateManager.Loaded)
			{
				GameObject sys = new GameObject(" SystemGUI", typeof(SkippableLockout), typeof(HintStatus), typeof(Cheats));
				sys.active = false;
				StateManager state = sys.AddComponent<StateManager>();
				state.m_allVars = new StateVariable[] { seed, location, needsFullVersion };
				state.m_profileHOSeedVar = seed;
				state.m_profileLocationVar = location;
				AudioManager audio = sys.AddComponent<AudioManager>();
				audio.m_BGMAudioSource = sys.AddComponent<AudioSource>();
				audio.m_AmbAudioSource = sys.AddComponent<AudioSource>();
				audio.m_VoiceAudioSource = sys.AddComponent<AudioSource>();
				GameSystemGUI gui = sys.AddComponent<GameSystemGUI>();
				gui.m_guiSkin = ScriptableObject.CreateInstance<GUISkin>();
				gui.inputBlocker = new GameObject("InputBlocker", typeof(BoxCollider)).collider;
				gui.inputBlocker.transform.parent = sys.transform;
				gui.guiTransitionDuration = 0.25f;
				gui.m_titleSceneName = kTitleScene;
				gui.m_creditsScene = "Credits";
				gui.m_profileLocationVar = location;
				gui.m_fullVersionOption = fullVersion;
				gui.m_fullVersionProfileVar = needsFullVersion;
				sys.active = true;
				UnityEngine.Object.DontDestroyOnLoad(sys);
			}
			new GameObject("Node", typeof(Node));
		});
		Engine.LoadLevelNow(kTitleScene);
		Show();

		string line;
		while (!Application.HostQuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new char[] { ' ' }, 2);
			string rest = words.Length > 1 ? words[1] : string.Empty;
			switch (words[0])
			{
				case "press": GUI.HostPress(rest); break;
				case "type": ForcedKeyboardManager.HostType(rest); ForcedKeyboardManager.HostEnter(); break;
				case "key": Input.HostKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
				case "tap": Tap(rest); break;
				case "wait": Engine.RunSeconds(float.Parse(rest, CultureInfo.InvariantCulture)); break;
				case "quit": return;
				case "": break;
				default: Console.WriteLine("? press TEXT | type NAME | key KEY | tap X Y | wait N | quit"); continue;
			}
			Show();
		}
	}

	static T Var<T>(string name) where T : StateVariable
	{
		T v = ScriptableObject.CreateInstance<T>();
		v.name = name;
		return v;
	}

	static void Tap(string xy)
	{
		string[] p = xy.Split(' ');
		Vector2 at = new Vector2(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture));
		Input.HostMouse(at);
		GUI.HostTap(at.x, Screen.height - at.y);
		Input.HostMouseButton(true);
		Engine.Frame();
		Input.HostMouseButton(false);
	}

	/// <summary>Lets one second of game time pass, then prints the loaded scene and what the screen shows.</summary>
	static void Show()
	{
		Engine.RunSeconds(1.0f);
		Console.WriteLine("== " + Application.loadedLevelName + " ==");
		Console.WriteLine(GUI.HostScreenText());
	}
}
