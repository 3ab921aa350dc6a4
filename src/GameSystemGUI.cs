/*
 * Draws the in-game system menu on top of SystemGUI. OnGUI first syncs the input blocker and stops
 * if the menu is closed. Otherwise it sets skin, colour and a sliding fade matrix, redirects to
 * profile setup when needed, then calls one drawing method chosen by the displayed mode. The
 * overrides supply the main menu, the More menu with rating, newsletter, terms and privacy
 * buttons, and a sound-only settings box with a version label.
 */
using UnityEngine;

/// <summary>
/// Is the GUISystem during game play
/// </summary>
public class GameSystemGUI : SystemGUI
{
	/// <summary>
	/// The credits button localisation key.
	/// </summary>
	public const string kCreditsButtonKey = "Credits";
	public const string kBfgMenuKey = "More";
	public const string kBackKey = "Back";
	public const string kTermsKey = "Terms of Service";
	public const string kPrivacyKey = "Privacy Policy";

	/// <summary>
	/// The credits scene name.
	/// </summary>
	public string m_creditsScene;

	/// <summary>
	/// BFG Button rect.
	/// </summary>
	public Rect m_iphoneButtonRect;
	
	#region base overrides
	
	/// <summary>
	/// Draws the GUI menu
	/// </summary>
	protected override void OnGUI ()
	{
		// The blocker follows the logical mode and is set before the IsOpen check, so input is
		// blocked even on frames that draw nothing.
		inputBlocker.gameObject.active = m_currentModeLogical != SystemGUIMode.OFF;
		if(!IsOpen)
			return;
		
		GUI.skin = m_guiSkin;
		GUI.enabled = !m_guiTransitioning;
		GUI.color = GetGUIColour();
		// Slides the menu down by 10 units times (1 - fade): 10 units at fade 0, none at fade 1.
		GUI.matrix = Matrix4x4.TRS(Vector3.up * 10.0f * (1.0f - m_guiFadeParam), 
			Quaternion.identity, Vector3.one) * AdjustedMatrix;
		
		// With no profiles at all, the new-profile dialog is forced. Otherwise MAIN with no
		// profile to load jumps straight to the profile list, setting both modes at once so there
		// is no transition.
		if (ProfileManager.Profiles.Length == 0 && CurrentMode != SystemGUIMode.MAKENEW)
		{
			OpenMakeNewDialog();
		}
		else if (ProfileToLoad == null && CurrentMode == SystemGUIMode.MAIN)
		{
			m_currentModeLogical = m_currentModeDisplayed = SystemGUIMode.PROFILES;
		}

		// make the controls at absolute size
		switch(m_currentModeDisplayed)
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
		
		case SystemGUIMode.BFGMENU:
			OnGUI_BfgMenu();
			break;
			
		case SystemGUIMode.PROFILENEEDSFULLGAME:
			OnGUI_ProfileRequiresFullGameError();
			break;
			
		}
	}
	
	/// <summary>
	/// The main menu buttons.
	/// </summary>
	protected override void OnGUI_Main_Menu()
	{
		GUILayout.BeginArea(m_mainMenuRect);
	
		GUILayout.BeginHorizontal();
		// With the lib enabled, the column is pushed right and its buttons sit at the bottom;
		// otherwise the trailing flexible space centres them vertically.
		if(BFGLibSettings.EnableBFGLib)
		{
			GUILayout.FlexibleSpace();
		}
		GUILayout.BeginVertical(GUILayout.Width(m_mainMenuButtonWidth));
		GUILayout.FlexibleSpace();
		OnGUI_Main_Menu_PlayButton();
		
		if(!m_fullVersionOption.Value) 
		{
			if(GUILayout.Button(LocalText.Get(SystemGUI.kFullVersionKey)))
			{
				CurrentMode = SystemGUIMode.OFF;
				// Leaves the menu and loads the pay wall, with the title scene as the scene to
				// load afterwards.
				FullVersionUpgrade.NextSceneName = FullVersionUpgrade.TitleSceneName;
				SceneLoader.LoadSceneThroughWhite(FullVersionUpgrade.PayWallSceneName);
			}
		}
		if (GUILayout.Button(LocalText.Get(SystemGUI.kOptionsKey)))
		{
			CurrentMode = SystemGUIMode.SETTINGS;
		}
		OnGUI_Main_Menu_CreditsButton();
		if(!BFGLibSettings.EnableBFGLib) 
		{
			GUILayout.FlexibleSpace();
		}
		GUILayout.EndVertical();
		// Fixed 200-unit gap to the right of the button column.
		GUILayout.Space(200);
		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();
	}
	#endregion
	
	#region expanded shared overrides
	
	/// <summary>
	/// The credits button.
	/// </summary>
	protected void OnGUI_Main_Menu_CreditsButton()
	{
		if (GUILayout.Button(LocalText.Get(kCreditsButtonKey)))
		{
			// Closes the menu before leaving for the credits scene.
			CurrentMode = SystemGUIMode.OFF;
			SceneLoader.LoadSceneThroughBlack(m_creditsScene);
		}
	}
	
	protected void OnGUI_BfgMenu()
	{
		GUILayout.BeginArea(m_iphoneButtonRect);
		
		// center it
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		// arrange it vertically
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		
		OnGUI_Main_Menu_IPhoneButtons();
		
		// buttons specific to this game
		if (GUILayout.Button(kTermsKey))
		{
			BFGLib.ShowTermsOfService();
		}
		if (GUILayout.Button(kPrivacyKey))
		{
			BFGLib.ShowPrivacyPolicy();
		}
		if (GUILayout.Button(kBackKey))
		{
			CurrentMode = SystemGUIMode.MAIN;	
		}

		// done!
		GUILayout.EndVertical();
		
		// done!
		GUILayout.EndHorizontal();
		
		// done!
		GUILayout.EndArea();
	}
	#endregion
	
	#region overrides
	
	/// <summary>
	/// The extra buttons for the iphone menu.
	/// </summary>
	protected override void OnGUI_Main_Menu_IPhoneAuxilaries()
	{
		GUILayout.BeginHorizontal();

		// The rating button shows only until rated; the menu closes only when ShowTeaser returns
		// true.
		if(!BFGLib.AlreadyRated)
		{
			GUIStyle ratemessage = "RatingTeaserMenuButton";
			if(GUILayout.Button("",ratemessage))
			{
				if(RatingTeaser.ShowTeaser())
				{
					CurrentMode = SystemGUIMode.OFF;
				}
			}
		}
		
		GUILayout.EndHorizontal();	
		GUILayout.BeginHorizontal();
		
		if(!BFGLib.NewsletterSent)	//hide the newsletter if it's already sent!
		{
			GUIStyle newsettermessage = "BFGNewsletterButton";
			if(GUILayout.Button("",newsettermessage))
			{
				BFGLib.SendNewsletterRequest();
				// Marks that a newsletter request is pending after sending it.
				m_waitingForNewsletter = true;
			}
		}

		GUILayout.EndHorizontal();
	}
	/// <summary>
	/// The options mode - only in-game sound options.
	/// </summary>
	protected override void OnGUI_Settings()
	{
		StartFlexibleCenteredBox(m_settingWidth);
		GUI.color = Color.black;
		GUILayout.Label(LocalText.Get(kOptionsKey));
		GUILayout.Space(35);
		GUILayout.Label(LocalText.Get(kMusicVolumeKey));
		GUI.color = Color.white;
		AudioManager.BGMVolume = GUILayout.HorizontalSlider(AudioManager.BGMVolume, 0.0f, 1.0f);
		GUI.color = Color.black;
		GUILayout.Label(LocalText.Get(kVoiceVolumeKey));
		GUI.color = Color.white;
		AudioManager.VoiceVolume = GUILayout.HorizontalSlider(AudioManager.VoiceVolume, 0.0f, 1.0f);
		GUI.color = Color.black;
		GUILayout.Label(LocalText.Get(kEffectsVolumeKey));
		GUI.color = Color.white;
		// One slider drives both effects and ambient volume, starting from the effects value.
		AudioManager.SFXVolume = AudioManager.AmbVolume 
			= GUILayout.HorizontalSlider(AudioManager.SFXVolume, 0.0f, 1.0f);
		
		if(BFGLibSettings.EnableBFGLib)
		{
			if(GUILayout.Button(LocalText.Get(kSupportKey)))
			{
				//show the webview with the support url!
				EtceteraAndroid.showWebView(LocalText.Get(kSupportKey),BFGLibSettings.SupportUrl);
			}
		}
		
		if(GUILayout.Button(LocalText.Get(kOkKey)))
		{
			// Settings are saved only on OK, which returns to the mode stored in
			// m_settingsReturnsTo.
			GameSettings.SaveSettings();
			CurrentMode = m_settingsReturnsTo;
		}
		
		GUILayout.Label(LocalText.Get(kCopyrightKey), "BusinessLabel");
		if(BFGLibSettings.EnableBFGLib)
		{
			GUILayout.Label(LocalText.Get(kPellaRaCopyrightKey), "BusinessLabel");
		}

		GUILayout.EndVertical();
		
		Rect lastRect = GUILayoutUtility.GetLastRect();
		// Right-aligns the version inside the last layout rect, e.g. x 100 and width 400 with a
		// version rect at x 10 and width 80 gives x = 100 + 400 - 10 - 80 = 410.
		Rect versionRect = new 	Rect(
			lastRect.x + lastRect.width - m_versionRect.x - m_versionRect.width,
			lastRect.y + m_versionRect.y,
			m_versionRect.width,
			m_versionRect.height);
		GUIStyle versionStyle = new GUIStyle(GUI.skin.GetStyle("BusinessLabel"));
		versionStyle.alignment = TextAnchor.UpperRight;
		Color tempColor = versionStyle.normal.textColor;
		// The version text is drawn at half the style's text alpha, and contentColor is reset to
		// white afterwards.
		tempColor.a = 0.5f;
		GUI.contentColor = tempColor;
		GUI.Label(versionRect, VersionString, versionStyle);
		GUI.contentColor = Color.white;
		
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();
	}
	#endregion
}
