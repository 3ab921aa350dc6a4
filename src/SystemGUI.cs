using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Primate.Management;

/// <summary>
/// The System GUI, contains all of the non-game
/// related GUI bits and components. Should be persistent
/// across the entire application (detatached from the SceneManager's graph).
/// </summary>
public abstract class SystemGUI : MonoBehaviour 
{
	// Key values for localised text, so we don't have to rely on magic strings.
	// This will be mainly used with the LocalText.cs
	public const string kWelcomeKey						= "Welcome,";						// Welcome, $Player
	public const string kChangeProfileKey				= "Not you?";						// Change Profile button
	public const string kPlayButtonKey					= "Play";							// Main Menu: Play button
	public const string kOptionsKey						= "Options";						// Main Menu: Options / Settings button
	public const string kFullVersionKey					= "Purchase";						// Main Menu: Full version button
	public const string kSupportKey						= "Support";						// Main Menu: Support
	public const string kSupportUrlKey					= "http://www.bigfishgames.com/help/index.html?rn=362";
	public const string kMoreGamesKey					= "More Games";						// Main Menu: More Games
	public const string kMoreGamesUrlPart1				= "https://store.bigfishgames.com/biz_dev/coupon.php?c&npc=mob&npi=101&npv1=01&npv2=2freedbgupsell&npv3=moregames01&npv4=";
	public const string kMoreGamesUrlPart2				= "&npv5=bizdevofferravenfairway&npv6=";
	public const string kSendFriendTellKey				= "Tell a Friend";					// Main Menu: Send Friend Tell
	public const string kExitKey						= "Exit";							// Main Menu: Exit button
	public const string kChooseProfileInstructionsKey	= "Choose a Profile";				// Text above profiles list
	public const string kNewProfileKey					= "New Profile";					// Profile: New profile button
	public const string kCancelKey						= "Cancel";							// Profile: Cancel button
	public const string kDeleteQueryKey					= "Are you sure you want to delete this profile?";
	public const string kDeleteConfirmKey				= "Yes, delete";
	public const string kDeleteCancelKey				= "No, don't delete";
	public const string kEnterNameKey					= "What is your Name?";				// Profile: New profile, enter your details
	public const string kNameFailedKey					= "Please choose a different name.";// Profile: New profile name validation failed
	public const string kOkKey							= "Ok";
	public const string kMusicVolumeKey					= "Music Volume";					// Settings Menu: Music volume
	public const string kVoiceVolumeKey					= "Voice Volume";					// Settings Menu: Voice volume
	public const string kEffectsVolumeKey				= "Effects Volume";					// Settings Menu: Effects volume
	public const string kFullscreenKey					= "Fullscreen";						// Settings Menu: Fullscreen toggle
	public const string kResumeKey						= "Resume Game";					// Pause Menu: Resume
	public const string kExitToTitleKey					= "Exit to Title";					// Pause Menu: Exit to title
	public const string kCopyrightKey					= "© 2012 Silverback, © 2012 Veltalia Games Publishing"; 	// Settings Menu: copyright text
	public const string kPellaRaCopyrightKey			= "© 2012 Pella Ra";											// Settings Menu: second copyright text
	public const string kBigFishCopyrightKey			= "Big Fish Games and the Big Fish Games logo are trademarks of Big Fish Games, Inc.";
	public const string kProfileNeedsFullGameErrorKey	= "You must unlock the full version to continue playing this profile.";

	// Key to lookup java class
	protected const string kJavaKeyboardManagerClass	= "com.torreno.primate.ForcedKeyboardManager";

	/// <summary>
	/// Singleton pattern for static access to the instance.
	/// </summary>
	protected static SystemGUI		s_instance;
	
	/// <summary>
	/// Do we start accepting text for the profile name?
	/// </summary>
	protected static bool 			m_acceptName		= false;

	/// <summary>
	/// The skin for the entire GUI
	/// </summary>
	public GUISkin 					m_guiSkin;

	/// <summary>
	/// The position on the screen for the main menu (buttons)
	/// </summary>
	public Rect 					m_mainMenuRect;

	/// <summary>
	/// The position on the screen for the welcome box
	/// </summary>
	public Rect 					m_welcomeRect;

	/// <summary>
	/// Position of the version, if any
	/// </summary>
	public Rect						m_versionRect;

	/// <summary>
	/// Profile box
	/// </summary>
	public float 					m_profilesWidth;

	/// <summary>
	/// New profile box
	/// </summary>
	public float 					m_newProfileWidth;

	/// <summary>
	/// Settings box
	/// </summary>
	public float 					m_settingWidth;

	/// <summary>
	/// In game box
	/// </summary>
	public float 					m_inGameWidth;


	/// <summary>
	/// How long we have transitions between different menu states
	/// </summary>
	public float 					guiTransitionDuration;

	/// <summary>
	/// The name of the scene/level that is loaded when we
	/// quit the game after choosing "Exit to Title" from
	/// the in game menu.
	/// </summary>
	public string 					m_titleSceneName;

	/// <summary>
	/// This prevents click through of mouse when out of interactive games.
	/// </summary>
	public Collider 				inputBlocker;

	/// <summary>
	/// Variable for per-scene profile start overrides
	/// </summary>
	public StateString				m_profileLocationVar;

	public OptionBool				m_fullVersionOption;
	public StateBool				m_fullVersionProfileVar;

	/// <summary>
	/// The mode the GUI is heading to
	/// </summary>
	protected int					m_currentModeLogical;

	/// <summary>
	/// The mode the GUI is currently drawing
	/// </summary>
	protected int					m_currentModeDisplayed;

	protected bool					m_invalidNotification;
	protected bool					m_disallowProfileCreation;
	protected UserProfile			m_profileToDelete;
	protected UserProfile			m_profileToLoad;
	protected bool					m_justCreatedFirstProfile;
	protected bool					m_guiTransitioning;
	protected float					m_guiFadeParam;
	protected bool					m_waitingForNewsletter;
	protected string				m_versionString;
	protected static AndroidJavaClass	m_javaKeyboardManager;


	/// <summary>
	/// Maximum profiles that can be in play at once
	/// </summary>
	public int						m_maxProfiles		= 5;

	/// <summary>
	/// Maximum number of characters to allow, for display
	/// purposes.
	/// </summary>
	public int						m_maxCharLength		= 18;


	/// <summary>
	/// The window style to use with the welcome screen
	/// </summary>
	public string					m_welcomeWindowStyle = "box";

	/// <summary>
	/// The name of the scene/level to use when starting a new
	/// game with no save state data.
	/// </summary>
	public string					m_startScene		 = "newGameIntro";

	/// <summary>
	/// If we need to make sure buttons are a certain width.
	/// </summary>
	public float					m_mainMenuButtonWidth	= 300.0f;
	
	/// <summary>
	/// Which mode should return from the Settings?
	/// </summary>
	protected int					m_settingsReturnsTo		= SystemGUIMode.MAIN;

	/// <summary>
	/// The name committed from the keyboard entry
	/// </summary>
	protected static string			m_typedName				= string.Empty;

	/// <summary>
	/// Check if the GUI is currently available/open/active.
	/// </summary>
	/// <value><c>true</c> if this instance is open; otherwise, <c>false</c>.</value>
	public static bool IsOpen
	{
		get
		{
			if (s_instance)
			{
				return s_instance._IsOpen;
			}
			else return false;
		}
	}

	/// <summary>
	/// The design resolution for this system GUI
	/// </summary>
	public static Vector2 DesignResolution
	{
	    get { return new Vector2(1024, 768); }
	}
	
	/// <summary>
	/// Mostly used for world objects
	/// </summary>
	public static float DesignAspectRatio
	{
		get { return DesignResolution.x / DesignResolution.y; } // 1.333333...
	}

	/// <summary>
	/// Gets the ratio, in width and height, between our design resolution and our
	/// actual screen size (Screen.width, Screen.height).
	/// 
	/// Example: A design resolution of 1024x768 on a screen of 2048x1536 gets a value of (2.0f, 2.0f).
	/// </summary>
	public static Vector2 ResolutionRatio
	{
		get {
			if (ScreenLetterboxed)
			{
				// With letterboxing, both axes use the smaller ratio so the design keeps its
				// aspect. For example, 2048x1152 gives min(2, 1.5) = 1.5. Without it, each axis
				// stretches on its own.
				float r = Mathf.Min(Screen.width / DesignResolution.x, Screen.height / DesignResolution.y);
				return new Vector2(r, r);
			}
			else
				return new Vector2(Screen.width / DesignResolution.x, Screen.height / DesignResolution.y);
		}
	}

	public static Vector3 UIWorldSpaceRatio
	{
		get { return new Vector3(1.0f, 1.0f, 1.0f); }
	}
	
	public static bool ScreenLetterboxed
	{
		get { return false; }
	}
	

	
	public static Vector2 GUIOrigin
	{ 
		get
		{
			// The scaled design is centred on screen. For example, at 2048x1152 and a scale of
			// 1.5, the design covers 1536x1152, so the origin is (256, 0).
			if (ScreenLetterboxed) return (new Vector2(Screen.width, Screen.height) - Vector2.Scale(new Vector2(DesignResolution.x, DesignResolution.y), ResolutionRatio)) / 2.0f;
			return Vector2.zero;
		}
	}

	public static Matrix4x4 AdjustedMatrix
	{
		// Adding forward makes the z scale 1 instead of 0.
		get { return Matrix4x4.TRS(GUIOrigin, Quaternion.identity, (Vector3)ResolutionRatio + Vector3.forward); }
	}

	public static Matrix4x4 LocalAdjustedMatrix(Transform t)
	{
		Vector3 localPos = Vector3.Scale(t.localPosition, UIWorldSpaceRatio);
		// 512 and 384 are half of the 1024x768 design, so a transform at the origin maps to the
		// screen centre. GUI y runs downward, hence the negation.
		localPos.x += 512; // Center at design resolution
		localPos.y = -localPos.y + 384; // Center at design resolution

		return AdjustedMatrix * Matrix4x4.TRS(localPos, Quaternion.identity, t.localScale);
	}

		
	public static Rect GroupRect(Transform t)
	{
		Vector3 localPos = Vector3.Scale(t.localPosition, UIWorldSpaceRatio);
		Vector3 localScale = t.localScale;
		// The rect is the full design area in the group's scaled space, offset so it covers the
		// screen from the transform's position.
		return new Rect((-512 - localPos.x) / localScale.x, (-384 + localPos.y) / localScale.y, DesignResolution.x / localScale.x, DesignResolution.y / localScale.y);
	}
	
	/// <summary>
	/// Adjust a rect from the transform of a game object in the world.
	/// </summary>
	/// <param name="t">Transform to pull properties from</param>
	/// <param name="original">Original GUI rect</param>
	/// <returns>Translated/scaled context-dependent GUI rect</returns>
	public static Rect AdjustedRect(Transform t, Rect original)
	{
		
		Vector3 localPos = Vector3.Scale(t.localPosition, UIWorldSpaceRatio);
		Vector3 localScale = t.localScale;
		
		Rect newRect = original;
		// The offset is divided by the scale because the rect is given in the transform's scaled
		// space.
		newRect.x += (localPos.x + 512.0f) / localScale.x;
		newRect.y += (-localPos.y + 384.0f) / localScale.y;
		
		return newRect;
	}
				
	/// <summary>
	/// Set the GUI mode to the main menu.
	/// </summary>
	public static void StartMainMenu()
	{
		s_instance._StartMainMenu();
	}

	/// <summary>
	/// Set the GUI mode to in-game menu for using mid-game instead of the pause button.
	/// </summary>
	public static void StartInGameMenu()
	{
		s_instance._StartInGameMenu();
	}

	/// <summary>
	/// Gets the current GUI mode.
	/// </summary>
	/// <returns>The current mode.</returns>
	public static int GetCurrentMode()
	{
		return s_instance.CurrentMode;
	}

	/// <summary>
	/// Gets the title scene name to reset the system GUI for new scenes.
	/// </summary>
	/// <returns>The title scene name.</returns>
	public static string GetTitleSceneName()
	{
		return s_instance.m_titleSceneName;
	}

	public virtual UserProfile ProfileToLoad
	{
		get { return m_profileToLoad; }
		set
		{
			m_profileToLoad = value;
			if (value != null)
				File.WriteAllText(ProfileManager.ProfilesPath + "last.txt", value.Name);
		}
	}

	protected static AndroidJavaClass JavaKeyboardManager
	{
		get
		{
			if (m_javaKeyboardManager == null)
				m_javaKeyboardManager = new AndroidJavaClass(kJavaKeyboardManagerClass);
			return m_javaKeyboardManager;
		}
	}

	protected static string AndroidKeyboardText
	{
		get
		{
			return JavaKeyboardManager.CallStatic<string>("GetText");
		}
	}

	protected virtual string VersionString
	{
		get
		{
			if (m_versionString == null)
				m_versionString = string.Format("{1} r{2}", VersionInfo.ProductName, VersionInfo.TargetName, VersionInfo.Revision);
			return m_versionString;
		}
	}

	protected virtual int CurrentMode
	{
		get { return m_currentModeLogical; }
		set
		{
			if (value != m_currentModeLogical)
			{
				// show ads only on the main menu
				if (BFGLibSettings.EnableBFGLib)
				{
					// Ads are shown only in MAIN and hidden in every other mode.
					if (value == SystemGUIMode.MAIN)
						BFGLib.ShowAds();
					else
						BFGLib.HideAds();
				}

				// start a new entry on the name entry
				if (value == SystemGUIMode.MAKENEW)
				{
					// Each entry into MAKENEW starts a fresh keyboard entry on the Java side.
					JavaKeyboardManager.CallStatic("NewEntry");
				}

				m_currentModeLogical = value;
				TransitionTo(value);
			}
		}
	}

	protected virtual void TransitionTo(int newMode)
	{
		StartCoroutine(TransitionToCoroutine(newMode));			
	}

	protected virtual bool Validate(string s)
	{
		// Rejects empty names and names that are only whitespace.
		return (!Regex.IsMatch(s, @"^\s*$"));
	}
	
	protected virtual string LiveSanitize(string s)
	{
		// Cuts the name to m_maxCharLength; a 25-character name keeps its first 18. A single space
		// becomes empty.
		s = s.Substring(0, Mathf.Min(s.Length, SystemGUI.s_instance.m_maxCharLength));
		if (s == " ")
			s = string.Empty;
		return s;
	}

	protected virtual void OpenMakeNewDialog()
	{
		m_disallowProfileCreation	= false;
		m_invalidNotification		= false;
		CurrentMode = SystemGUIMode.MAKENEW;
	}
	
	protected static Rect CenteredRectFromSize(Vector2 size)
	{
		return new Rect
		(
			(DesignResolution.x - size.x) / 2,
			(DesignResolution.y - size.y) / 2,
			size.x,
			size.y
		);
	}

	public static void StartFlexibleCenteredBox(float width)
	{
		// The area is the full design height. Flexible space above and below the box centres it
		// vertically.
		GUILayout.BeginArea(CenteredRectFromSize(new Vector2(width, DesignResolution.y)));
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical(s_instance.m_guiSkin.box);

	}

	public static void EndFlexibleCenteredBox()
	{
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();
	}
	
	protected virtual bool _IsOpen
	{
		get { return (m_currentModeDisplayed != SystemGUIMode.OFF); }
	}
	
	public void ShowRatingTeaser(string unusedParam)
	{
		if (RatingTeaser.ShowTeaser())
		{
			// A shown teaser closes the menu so it does not sit over the teaser.
			CurrentMode = SystemGUIMode.OFF;
		}
	}

	protected virtual void _StartMainMenu()
	{
		if (BFGLibSettings.EnableBFGLib)
		{
			BFGLib.FlurryEvent("Opened Main Menu");
		}

		m_settingsReturnsTo = SystemGUIMode.MAIN;
					
		// With no profiles, the main menu opens the new profile dialog instead.
		if (ProfileManager.Profiles.Length == 0)
		{
			s_instance.OpenMakeNewDialog();
		}
		else
		{
			CurrentMode = SystemGUIMode.MAIN;
		}
	}

	protected virtual void _StartInGameMenu()
	{
		m_settingsReturnsTo = SystemGUIMode.INGAME;
		CurrentMode = SystemGUIMode.INGAME;
	}

	protected virtual void NotifyInvalid()
	{
		Debug.Log("SystemGUI.NotifyInvalid()");

		// refresh the entry context
		JavaKeyboardManager.CallStatic("NewEntry");
		// The flag stays set until the dialog is reopened or a name is accepted.
		m_invalidNotification = true;
	}

	
	protected virtual IEnumerator TransitionToCoroutine(int newMode)
	{
		m_guiTransitioning = true;
		
		// A transition takes two durations: one fading out, then one fading in. The displayed mode
		// switches only at the midpoint. A duration of zero skips both loops and switches at once.
		for (float t = 0.0f; t < guiTransitionDuration; t += Time.deltaTime)
		{
			m_guiFadeParam = Mathf.Lerp(1.0f, 0.0f, t / guiTransitionDuration);
			yield return 1;
		}

		m_currentModeDisplayed = newMode;
		
		for (float t = 0.0f; t < guiTransitionDuration; t += Time.deltaTime)
		{
			m_guiFadeParam = Mathf.Lerp(0.0f, 1.0f, t / guiTransitionDuration);
			yield return 1;
		}
		
		m_guiFadeParam = 1.0f;
		m_guiTransitioning = false;

	}
	
	protected virtual Color GetGUIColour()
	{
		if (m_guiTransitioning)
			return new Color(1, 1, 1, m_guiFadeParam * 2.0f);
		else 
			return Color.white;
	}
	
	protected virtual void Awake()
	{
		// Singleton
		if (s_instance != null)
		{
			Debug.LogWarning("Multiple instances of SystemGUI singleton");
			return;
		}
		else
			s_instance = this;

		gameObject.name = " SystemGUI";

		// start the entry
		JavaKeyboardManager.CallStatic
		(
			"Start",
			m_maxCharLength,
			base.name,
			"CommitName"
		);

		// Set action for the RatingTeaser
		using (AndroidJavaClass jc = new AndroidJavaClass("com.torreno.primate.BFGLibAdapter")) 
		{
			// The Java side calls ShowRatingTeaser by name on this object. That is why the method
			// takes a string parameter it does not use.
			jc.CallStatic("setCallbackNames",base.name, "ShowRatingTeaser");
		}
	}
		

	protected virtual void Start()
	{
		// Order of preference: the current profile, then the manager's starting profile, then the
		// value already held.
		ProfileToLoad = ProfileManager.CurrentProfile ?? ProfileManager.GetStartingProfile() ?? ProfileToLoad;
		GameSettings.SaveSettings();
	}

	protected void Update()
	{
		// Escape or Menu opens the pause menu only when no system menu is active and the game GUI
		// is visible, interactive and not locked out.
		if ((CurrentMode == SystemGUIMode.OFF) && GameGUIManager.Visible && GameGUIManager.Interactive && !SkippableLockout.Active())
		{
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
			{
				StartInGameMenu();
			}
			
		}
		
	}

	protected virtual void OnGUI()
	{
		// The blocker follows the logical mode. It is already active while a menu is still fading
		// in and is still active while one fades out.
		inputBlocker.gameObject.active = (m_currentModeLogical != SystemGUIMode.OFF);
		
		if (!IsOpen)
		{
			// Don't draw, but handle updates.
			return;
		}
		
		GUI.skin = m_guiSkin;
		// Controls are disabled for the whole transition, so clicks on a fading screen are
		// ignored.
		GUI.enabled = !m_guiTransitioning;
		GUI.color = GetGUIColour();
		
		// The whole GUI is shifted 10 units down at fade 0 and sits in place at fade 1, so screens
		// slide as they fade.
		GUI.matrix = Matrix4x4.TRS(Vector3.up * 10.0f * (1.0f - m_guiFadeParam), Quaternion.identity, Vector3.one) * AdjustedMatrix;
		
		if (ProfileManager.Profiles.Length == 0 && CurrentMode != SystemGUIMode.MAKENEW)
			OpenMakeNewDialog();
		else if (ProfileToLoad == null && CurrentMode == SystemGUIMode.MAIN) m_currentModeLogical = m_currentModeDisplayed = SystemGUIMode.PROFILES;

		// Any other mode draws nothing.
		switch (m_currentModeDisplayed)
		{
			case SystemGUIMode.MAIN:
				OnGUI_Main();
				break;
			case SystemGUIMode.PROFILES:
				OnGUI_Profiles();
				break;
			case SystemGUIMode.CONFIRMDELETE:
				OnGUI_ConfirmDelete();
				break;
			case SystemGUIMode.MAKENEW:
				OnGUI_MakeNew();
				break;
			case SystemGUIMode.SETTINGS:
				OnGUI_Settings();
				break;
			case SystemGUIMode.INGAME:
				OnGUI_InGame();
				break;
			case SystemGUIMode.PROFILENEEDSFULLGAME:
				OnGUI_ProfileRequiresFullGameError();
				break;
		}
	}

	protected virtual void OnGUI_Main()
	{
		OnGUI_Main_Welcome();
		OnGUI_Main_Menu();
	}
	
	protected virtual void OnGUI_Main_Welcome()
	{
		GUILayout.BeginArea(m_welcomeRect, m_guiSkin.GetStyle(m_welcomeWindowStyle));
		GUI.color = Color.black;
		GUILayout.Label(LocalText.Get(kWelcomeKey));
		if (ProfileToLoad != null)
		{
			GUILayout.Label(ProfileToLoad.Name);
		}
		else
		{
			GUILayout.Label("Player");
		}
		GUI.color = Color.white;

		if (GUILayout.Button(LocalText.Get(kChangeProfileKey)))
			CurrentMode = SystemGUIMode.PROFILES;
		
		GUILayout.EndArea();
	}
	
	protected virtual void OnGUI_Main_Menu()
	{
		GUILayout.BeginArea(m_mainMenuRect);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginVertical(GUILayout.Width(m_mainMenuButtonWidth));
		
		GUILayout.FlexibleSpace();
		OnGUI_Main_Menu_PlayButton();
		
		if (GUILayout.Button(LocalText.Get(kOptionsKey)))
			CurrentMode = SystemGUIMode.SETTINGS;
		
		if (GUILayout.Button(LocalText.Get(kExitKey)))
			Application.Quit();

		GUILayout.EndVertical();
		
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}

	protected virtual void OnGUI_Main_Menu_PlayButton()
	{
		if (GUILayout.Button(LocalText.Get(kPlayButtonKey)))
		{
			CurrentMode = SystemGUIMode.OFF;
			ProfileManager.SetCurrentProfile(ProfileToLoad);

			// These values are read after SetCurrentProfile, so they refer to the profile just
			// chosen.
			if (m_fullVersionProfileVar.Value && !m_fullVersionOption.Value)
			{
				CurrentMode = 7;
			}
			else
			{
				// or the profile's location?
				string profileLocation = m_profileLocationVar.Value;
				// An empty location means the profile has no saved place, so the start scene is
				// loaded.
				if (profileLocation == string.Empty)
				{
					SceneLoader.LoadSceneThroughBlack(m_startScene);
				}
				else
				{
					SceneLoader.LoadSceneThroughBlack(profileLocation);
				}
			}
		}
	}

	protected virtual void OnGUI_Main_Menu_IPhoneButtons()
	{

		if (GUILayout.Button(LocalText.Get(kSendFriendTellKey)))
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				Debug.Log("No internet connection found, did not send email");
				
				EtceteraBinding.showAlertWithTitleMessageAndButton(kSendFriendTellKey, "Internet is unavailable. Please configure your internet settings to send email.","OK");
			}
			else 
			{
				BFGLib.SendFriendTell();
			}
		}
		
		if (GUILayout.Button(LocalText.Get(kSupportKey)))
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				Debug.Log("No internet connection found, did not open webpage");
				
				EtceteraBinding.showAlertWithTitleMessageAndButton("Unable to reach this page", "You have to enable an internet connection in order to access this page.","OK");
			}
			else {
				BFGLib.ShowSupport();
			}
		}
		
		
		if (GUILayout.Button(LocalText.Get(kMoreGamesKey)))
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				Debug.Log("No internet connection found, did not open webpage");
				
				EtceteraBinding.showAlertWithTitleMessageAndButton("Unable to reach this page", "You have to enable an internet connection in order to access this page.","OK");
			}
			else {
				BFGLib.ShowMoreGames();
			}
		}

	}

	protected virtual void OnGUI_Main_Menu_IPhoneAuxilaries()
	{
		GUILayout.BeginVertical();
		
		// Consume the remaining space on top
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal();	// TOP BAR
		
		// Rate Teaser
		GUILayout.BeginVertical();

		GUILayout.FlexibleSpace();

		if (!BFGLib.AlreadyRated)
		{
			if (GUILayout.Button("", "RatingTeaserMenuButton"))
			{
				if (RatingTeaser.ShowTeaser())
				{
					CurrentMode = SystemGUIMode.OFF;
				}
			}
		}
		GUILayout.EndVertical();

		GUILayout.FlexibleSpace();

		GUILayout.EndHorizontal();

		// BFG Promo
		if (!BFGLib.NewsletterSent)
		{
			if (GUILayout.Button("", "BFGNewsletterButton"))
			{
				if (Application.internetReachability == NetworkReachability.NotReachable)
				{
					Debug.Log("No internet connection found, did not send email");
					
					EtceteraBinding.showAlertWithTitleMessageAndButton("Unable to send email", "You have to enable an internet connection in order to send email.","OK");
				}
				else 
				{
					BFGLib.SendNewsletterRequest();
					m_waitingForNewsletter = true;
				}

			}
		}
		
		GUILayout.EndVertical();
	}

	protected virtual void OnGUI_Profiles()
	{
		// Reaching the profile list ends the first-profile state, so later visits to the new
		// profile dialog show Cancel.
		m_justCreatedFirstProfile = false;
		
		StartFlexibleCenteredBox(m_profilesWidth);
		
		GUI.color = Color.black;
		GUILayout.Label(LocalText.Get(kChooseProfileInstructionsKey));
		GUI.color = Color.white;
		
		UserProfile[] profiles = ProfileManager.Profiles;
		for (int i = 0; i < Mathf.Min(profiles.Length, m_maxProfiles); i++)
		{
			GUILayout.BeginHorizontal();
			// The name button's width leaves room for the box padding and the delete button, so
			// both fit on one row.
			if (GUILayout.Button(profiles[i].Name, GUILayout.MaxWidth(m_profilesWidth - m_guiSkin.box.padding.left - m_guiSkin.box.padding.right - m_guiSkin.GetStyle("DeleteButton").CalcSize(new GUIContent(string.Empty)).x)))
			{
				ProfileToLoad = profiles[i];
				CurrentMode = SystemGUIMode.MAIN;
			}
			
			if (GUILayout.Button(string.Empty, m_guiSkin.GetStyle("DeleteButton")))
			{
				m_profileToDelete = profiles[i];
				CurrentMode = SystemGUIMode.CONFIRMDELETE;
			}
			GUILayout.EndHorizontal();
		}
			
		// The New Profile button disappears once m_maxProfiles is reached. The list above never
		// shows more than that many profiles.
		if (ProfileManager.Profiles.Length < m_maxProfiles)
		{
			GUILayout.Space(50);
			if (GUILayout.Button(LocalText.Get(kNewProfileKey)))
			{
				OpenMakeNewDialog();
			}
		}
		
		// Cancel is offered only when there is a chosen profile to return to.
		if (ProfileToLoad != null)
		{
			if (GUILayout.Button(LocalText.Get(kCancelKey)))
			{
				CurrentMode = SystemGUIMode.MAIN;
			}
		}
		
		EndFlexibleCenteredBox();
	}
	
	protected virtual void OnGUI_ConfirmDelete()
	{
		
		if (m_profileToDelete == null)
		{
			CurrentMode = SystemGUIMode.PROFILES;
			return ;
		}
		
		StartFlexibleCenteredBox(m_profilesWidth);
		
		GUI.color = Color.black;
		GUILayout.Label(LocalText.Get(kDeleteQueryKey));
		GUI.color = Color.red;
		GUILayout.Label(m_profileToDelete.Name);
		GUI.color = GetGUIColour();
		
		
		if (GUILayout.Button(LocalText.Get(kDeleteConfirmKey)))
		{
			// The chosen profile is cleared before deleting it, so the main menu never refers to a
			// deleted profile. Setting null leaves last.txt unchanged.
			if (m_profileToDelete == ProfileToLoad)
				ProfileToLoad = null;
			
			m_profileToDelete.Delete();
			
			CurrentMode = SystemGUIMode.PROFILES;
		}
		
		if (GUILayout.Button(LocalText.Get(kDeleteCancelKey)))
		{
			CurrentMode = SystemGUIMode.PROFILES;
		}
		EndFlexibleCenteredBox();	
	}

	protected virtual void OnGUI_MakeNew()
	{
		StartFlexibleCenteredBox(m_newProfileWidth);

		GUI.color = Color.black;
		GUILayout.Label(LocalText.Get(kEnterNameKey));

		GUILayout.Label(AndroidKeyboardText, GUI.skin.textField, GUILayout.Height(50));
		
		if (m_invalidNotification)
		{
			GUILayout.Label(LocalText.Get(kNameFailedKey));
		}
		GUI.color = Color.white;

		// When a name is accepted, m_disallowProfileCreation is set to true. This stops a second
		// commit from creating another profile while the screen fades out. Opening the dialog
		// clears it again.
		if (m_acceptName && !m_disallowProfileCreation)
		{
			if (Validate(m_typedName))
			{
				UserProfile newProfile = ProfileManager.CreateProfile(m_typedName);
				if(newProfile == null)
				{
					// A null result from CreateProfile, such as for a name the manager refuses, is
					// shown as an invalid name and restarts the entry.
					NotifyInvalid();
				}
				else 
				{
					// A count of one means this was the first profile. The flag hides Cancel until
					// the profile list is next drawn.
					if(ProfileManager.Profiles.Length == 1)
					{
						m_justCreatedFirstProfile = true;
					}
					ProfileToLoad = newProfile;
					m_invalidNotification		= false;
					m_disallowProfileCreation	= true;
					m_typedName = string.Empty;
					CurrentMode = SystemGUIMode.MAIN;
				}
			}
			else
			{
				NotifyInvalid();
			}
		}
		// if we have existing profiles, hide the cancel button
		if (ProfileManager.Profiles.Length > 0 && !m_justCreatedFirstProfile)
		{
			if (GUILayout.Button(LocalText.Get(kCancelKey)))
			{
				// cancel the entry
				m_disallowProfileCreation = true;
				JavaKeyboardManager.CallStatic("DismissEntry");
				CurrentMode = SystemGUIMode.PROFILES;
			}
		}
		GUILayout.Space(10);
		// This closes the box opened by StartFlexibleCenteredBox by hand. The extra 300 units of
		// space below it push the box up, clear of the on-screen keyboard area.
		GUILayout.EndVertical();
		GUILayout.Space(300);
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();

		// the entire screen gets a giant button that restarts the entry process.
		if (GUI.Button(new Rect(0, 0, DesignResolution.x, DesignResolution.y), string.Empty, GUIStyle.none))
		{
			Debug.Log("Giant button pushed!");
			JavaKeyboardManager.CallStatic("NewEntry");
		}
		// This runs on every OnGUI pass, so a name from CommitName is handled by one pass only. A
		// name committed while another screen is displayed is dropped.
		m_acceptName = false;
	}

	/// <summary>
	/// CommitName is called by name from the Java keyboard manager, which was registered in Awake.
	/// Renaming it breaks name entry.
	/// </summary>
	public void CommitName(string name)
	{
		m_typedName = name;
		m_acceptName = true;
	}

	protected virtual void OnGUI_Settings()
	{
		StartFlexibleCenteredBox(m_settingWidth);
		
		GUI.color = Color.black;
		GUILayout.Label(LocalText.Get(kOptionsKey));
		GUILayout.Space(35);
		
		GUILayout.Label(LocalText.Get(kMusicVolumeKey));
		GUI.color = Color.white;

		AudioManager.BGMVolume = GUILayout.HorizontalSlider(AudioManager.BGMVolume, 0, 1);
		
		GUI.color = Color.black;
		GUILayout.Label(LocalText.Get(kVoiceVolumeKey));
		GUI.color = Color.white;
		AudioManager.VoiceVolume = GUILayout.HorizontalSlider(AudioManager.VoiceVolume, 0, 1);
		
		GUI.color = Color.black;
		GUILayout.Label(LocalText.Get(kEffectsVolumeKey));
		GUI.color = Color.white;
		// The effects slider sets both effect and ambient volume, and reads its position from the
		// effect volume.
		AudioManager.SFXVolume = AudioManager.AmbVolume = GUILayout.HorizontalSlider(AudioManager.SFXVolume, 0, 1);

		GUILayout.Space(35);
		
		if (GUILayout.Button(LocalText.Get(kOkKey)))
		{
			// Settings are saved only through Ok. Closing any other way keeps the new volumes for
			// the session but does not save them.
			GameSettings.SaveSettings();
			// Returns to the screen that opened settings: MAIN from the main menu, INGAME from the
			// pause menu.
			CurrentMode = m_settingsReturnsTo;
		}
		
		GUILayout.Label(LocalText.Get(kCopyrightKey), "BusinessLabel");
		if (BFGLibSettings.EnableBFGLib)
		{
			GUILayout.Label(LocalText.Get(kBigFishCopyrightKey), "BusinessLabel");
		}
		// The box is closed by hand so GetLastRect returns the box's rect, which the version label
		// is placed against.
		GUILayout.EndVertical();

		Rect boxRect = GUILayoutUtility.GetLastRect();
		// The version rect is measured from the box's top-right corner. Its x value is the gap
		// from the right edge, and its y value is the drop from the top.
		Rect versionLabelRect = new Rect(
			boxRect.x + boxRect.width - m_versionRect.x - m_versionRect.width,
			boxRect.y + m_versionRect.y,
			m_versionRect.width,
			m_versionRect.height);

		GUIStyle versionStyle = new GUIStyle("BusinessLabel");
		versionStyle.alignment = TextAnchor.UpperRight;

		Color c = versionStyle.normal.textColor;
		c.a = 0.5f;

		// The version text is drawn at half the style's text opacity.
		GUI.contentColor = c;
		GUI.Label(versionLabelRect, VersionString, versionStyle);
		GUI.contentColor = Color.white;
		
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();
	}
	
	protected virtual void OnGUI_InGame()
	{
		StartFlexibleCenteredBox(m_inGameWidth);
		
		if (GUILayout.Button(LocalText.Get(kResumeKey)))
		{
			CurrentMode = SystemGUIMode.OFF;
		}
		
		if (GUILayout.Button(LocalText.Get(kOptionsKey)))
		{
			CurrentMode = SystemGUIMode.SETTINGS;
		}
		
		if (GUILayout.Button(LocalText.Get(kExitToTitleKey)))
		{		
			// The book and hint state are reset before the title scene loads, so they do not carry
			// over.
			CurrentMode = SystemGUIMode.OFF;
			Book.Open = false;
			Book.ResetAndHide();
			HintStatus.ResetStatus();
			SceneLoader.LoadSceneThroughBlack(m_titleSceneName);
		}
		
		EndFlexibleCenteredBox();
	}

	protected virtual void OnGUI_ProfileRequiresFullGameError()
	{
		StartFlexibleCenteredBox(m_settingWidth);
		
		GUI.color = Color.black;
		GUILayout.Label(LocalText.Get(kProfileNeedsFullGameErrorKey));
		GUI.color = Color.white;
		GUILayout.Space(12);
		
		if (GUILayout.Button(LocalText.Get(kOkKey)))
		{
			CurrentMode = SystemGUIMode.MAIN;
		}
		
		EndFlexibleCenteredBox();
	}
}
