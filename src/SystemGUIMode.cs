using UnityEngine;

/// <summary>
/// Menu mode codes; 101 lies apart from the 0 to 7 range of regular menu screens.
/// </summary>
public class SystemGUIMode
{
	public const int OFF = 0;
	public const int MAIN = 1;					// Main menu
	public const int PROFILES = 2;				// Available profiles list
	public const int CONFIRMDELETE = 3;			// Are you sure? for deleting a profile
	public const int MAKENEW = 4;				// Make New Profile Screen
	public const int SETTINGS = 5;				// Settings
	public const int INGAME = 6;				// In-Game-menu
	public const int PROFILENEEDSFULLGAME = 7; // Profile needs full game (but has not played full game)
	public const int BFGMENU = 101;				// BFG Menu
}
