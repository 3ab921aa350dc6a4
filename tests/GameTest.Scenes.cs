using System;
using System.Reflection;
using Primate.Management;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Builders the tests' scenes share: assets, clickable boxes, the played scene's fixed objects,
/// the state and the kept system objects.
/// </summary>
public abstract partial class GameTest {
	/// <summary>The root the boxes go under (none unless a test sets one).</summary>
	protected Transform m_scene;

	/// <summary>A new asset, named when a name is given.</summary>
	protected static T Var<T>(string name = null) where T : ScriptableObject {
		T asset = ScriptableObject.CreateInstance<T>();
		if (name != null) asset.name = name;
		return asset;
	}

	protected static AudioClip Clip(string name, float seconds = 0.5f) { return new AudioClip(name, seconds); }
	protected static Sprite Spr(string name = "sprite") { return Make(name, typeof(Sprite)).GetComponent<Sprite>(); }
	protected static string[] Played { get { return AudioSource.HostPlayed.ToArray(); } }

	/// <summary>Sets a private inspector field.</summary>
	protected static void Set(object o, string field, object value) {
		o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
	}

	/// <summary>Adds a component whose inspector fields its Awake reads.</summary>
	protected static T Add<T>(GameObject go, Action<T> fill) where T : Component {
		go.active = false;
		T c = go.AddComponent<T>();
		fill(c);
		go.active = true;
		return c;
	}

	protected static void Shows(params string[] entries) {
		foreach (string e in entries) Assert.Contains(e, GUI.HostShown);
	}

	/// <summary>A clickable object: a box collider, size units square, at the point, under m_scene.</summary>
	protected GameObject Box(string name, Vector3 at, float size, params Type[] types) {
		GameObject go = Make(name, types);
		go.AddComponent<BoxCollider>();
		go.transform.parent = m_scene;
		go.transform.position = at;
		go.transform.localScale = new Vector3(size, size, 1f);
		return go;
	}

	/// <summary>A clickable object at (x, y) on the plane z = 0.</summary>
	protected GameObject Box(string name, float x, float y, float size, params Type[] types) {
		return Box(name, new Vector3(x, y, 0f), size, types);
	}

	/// <summary>A played scene's camera, input and lockout (returned), with the skip button and the fanfare if asked.</summary>
	protected GameObject MakeScene(bool skip = false, AudioClip fanfare = null) {
		MakeCamera();
		MakeInput();
		GameObject lockout = Make("lockout", typeof(SkippableLockout));
		if (skip) Make("skip", typeof(Sprite), typeof(SkipButton));
		if (fanfare != null) Make("fanfare", typeof(CompletionFanfare)).GetComponent<CompletionFanfare>().m_sound = fanfare;
		return lockout;
	}

	/// <summary>
	/// A zoom-up in m_scene over the contents and a backdrop, its camera showing the main camera's world
	/// within 320 by 240 of the origin, and its spot at the point, with the scene's icons.
	/// </summary>
	protected InteractSpot ZoomupSpot(Vector3 at, params GameObject[] contents) {
		Transform root = Make("zoom").transform;
		root.parent = m_scene;
		foreach (GameObject go in contents) go.transform.parent = root;
		Box("backdrop", new Vector3(0f, 0f, 100f), 640f).transform.parent = root;
		Tips();
		GameObject cam = Make("Zoomup", typeof(Camera));
		cam.transform.position = new Vector3(0f, 0f, -1000f);
		cam.camera.orthographicSize = 240f;
		cam.camera.cullingMask = 1 << Layer.ZoomupBack;
		InteractSpot spot = Box("spot", at, 40f, typeof(InteractSpot)).GetComponent<InteractSpot>();
		spot.m_zoomup = Add<Zoomup>(cam, z => {
			z.m_root = root;
			z.m_frame = Make("Frame").transform;
			z.m_origin = spot.transform;
			z.m_blocker = Box("Blocker", new Vector3(0f, 0f, -1000f), 2000f, typeof(ZoomupBlocker));
		});
		return spot;
	}

	/// <summary>The scene's interaction icons, one a type.</summary>
	protected static void Tips() {
		GameObject icon = Make("icon", typeof(MeshRenderer), typeof(InteractIcon));
		Make("tips", typeof(InteractTipManager)).GetComponent<InteractTipManager>().m_interactIconPrefabs = new[] { icon, icon, icon, icon, icon, icon };
	}

	/// <summary>Clicks the spot and waits for its zoom-up to open.</summary>
	protected void Open(InteractSpot spot) {
		Click(spot.gameObject);
		Engine.RunSeconds(0.6f);
	}

	/// <summary>The scene's state manager over the variables.</summary>
	protected static StateManager MakeState(params StateVariable[] vars) {
		return Add<StateManager>(Make("state"), s => s.m_allVars = vars);
	}

	/// <summary>The subtitles, with no characters, over a backing.</summary>
	protected static Subtitles MakeSubtitles() {
		Subtitles subs = Make("subtitles", typeof(Subtitles)).GetComponent<Subtitles>();
		subs.m_characters = new SubtitleCharacter[0];
		subs.m_subtitleBacking = Make("backing", typeof(MeshRenderer));
		return subs;
	}

	/// <summary>A traffic grid of 8 by 6 cells of 100 units from (-400, -300).</summary>
	protected static TrafficGrid MakeGrid(Collider blocker) {
		TrafficGrid grid = Make("grid", typeof(TrafficGrid)).GetComponent<TrafficGrid>();
		grid.transform.position = new Vector3(-400f, -300f, 0f);
		grid.m_cellsX = 8;
		grid.m_cellsY = 6;
		grid.m_cellSize = 100f;
		grid.m_oppositeCorner = Make("corner").transform;
		grid.m_oppositeCorner.parent = grid.transform;
		grid.m_oppositeCorner.localPosition = new Vector3(800f, 600f, 0f);
		grid.m_blockerBlocker = blocker;
		return grid;
	}

	/// <summary>
	/// The kept system object, asleep until Keep: the types, and a state manager over a "seed" variable
	/// and the variables, with the profile's location.
	/// </summary>
	protected static GameObject MakeSystem(string name, StateString location, StateVariable[] vars, params Type[] types) {
		GameObject sys = new GameObject(name, types);
		sys.active = false;
		StateManager state = sys.AddComponent<StateManager>();
		state.m_profileLocationVar = location;
		state.m_allVars = new StateVariable[vars.Length + 1];
		state.m_allVars[0] = state.m_profileHOSeedVar = Var<StateInt>("seed");
		vars.CopyTo(state.m_allVars, 1);
		return sys;
	}

	/// <summary>Wakes the system object and keeps it across loads.</summary>
	protected static void Keep(GameObject sys) {
		sys.active = true;
		Object.DontDestroyOnLoad(sys);
	}

	/// <summary>The title's system object: state, audio, and the system GUI with its input blocker.</summary>
	protected static void MakeTitleSystem(StateString location, StateBool needsFull, GUISkin skin, StateVariable[] vars, params Type[] types) {
		GameObject sys = MakeSystem(" SystemGUI", location, vars, types);
		AudioManager audio = sys.AddComponent<AudioManager>();
		audio.m_BGMAudioSource = sys.AddComponent<AudioSource>();
		audio.m_AmbAudioSource = sys.AddComponent<AudioSource>();
		GameSystemGUI gui = sys.AddComponent<GameSystemGUI>();
		gui.m_guiSkin = skin;
		gui.inputBlocker = new GameObject("Blocker", typeof(BoxCollider)).collider;
		gui.inputBlocker.transform.parent = sys.transform;
		gui.m_titleSceneName = "Title";
		gui.m_creditsScene = "Credits";
		gui.m_profileLocationVar = location;
		gui.m_fullVersionOption = Var<OptionBool>();
		gui.m_fullVersionProfileVar = needsFull;
		Keep(sys);
	}
}
