/*
 * Shows the journal book: one page prefab at a time from the unlocked pages, ordered by when each
 * page unlocked, plus a map hover label and visited/unvisited icons. Awake subscribes to each
 * page's state variable. OnStateChange gives newly unlocked pages the next recency number and
 * marks locked ones -1. SortJournal then orders the pages, renumbers the unlocked ones 0 to
 * s_pageMax-1 and jumps to the newest. The IProfileData members save and restore the order by page
 * prefab name. Most state is static and reached through s_instance, so the static members expect a
 * Book to have woken.
 */
using UnityEngine;


public class Book : MonoBehaviour, IStateListener, IProfileData
{
	// public
	public AudioClip m_bookOpenSound;
	public AudioClip m_bookCloseSound;
	public AudioClip[] m_pageTurnSound;
	public GameObject m_journalItems;
	public Sprite m_backgroundSprite = null;
	public SpriteUV m_journalBackground;
	public OnGUIText m_hintText = null;
	public GUISkin m_guiSkin;
	public Rect m_mapLabelRect;
	
	public JournalPageData[] m_journalPageData;
	public GameObject m_nextPageButton;
	public GameObject m_prevPageButton;

	/// <summary>
	/// Highest page index viewed; JournalHasUnreadEntries compares it with the last page index.
	/// </summary>
	public StateInt m_highestPageReadVar;

	/// <summary>
	/// Parallel with m_unvisitedIcons and m_visitedVars; UpdateCarDisplay walks the length of this
	/// array.
	/// </summary>
	public Sprite[] m_visitedIcons;
	public Sprite[] m_unvisitedIcons;

	public StateBool[] m_visitedVars;

	// private
	// visibility
	static bool s_bookVisibility = false;
	static Book s_instance = null;
	/// <summary>
	/// Count of unlocked pages after the last sort; valid page indices run from 0 to s_pageMax-1.
	/// </summary>
	static int s_pageMax = 0;
	static int s_currentPage = 0;
	static GameObject m_journalPage = null;
	/// <summary>
	/// Set by MapAreaHovered on each frame that a map area is hovered; Update clears the bubble
	/// text on the first frame without it.
	/// </summary>
	bool m_mapAreaActive;
	string m_bubbleText;

	public StateBool m_tutorialCompleteVar = null;
	
	public PopupMessage m_tutorialMessage = null;
	public PopupMessageStyle m_tutorialStyle = null;

	public static bool Open
	{
		get
		{
			return s_bookVisibility;
		}
		
		set
		{
			if (s_instance == null)
			{
				Debug.LogWarning("Trying to open/close book, but there's no instance yet.");
			}
			
			// Sound and show/hide run only on a real change, so assigning the current value does
			// nothing.
			if (value && !s_bookVisibility) 
			{
				AudioManager.PlaySFX(s_instance.m_bookOpenSound);
				ShowBook();
			}
			
			if (!value && s_bookVisibility)
			{
				AudioManager.PlaySFX(s_instance.m_bookCloseSound);
				HideBook();
			}
		}
	}

	public static bool JournalHasUnreadEntries
	{
		get
		{
			// E.g. with 4 pages, the journal is unread while the highest read page is below 3;
			// with no pages, -1 < -1 is false.
			return s_instance.m_highestPageReadVar.Value < s_pageMax-1;
		}
	}

	public static void ResetAndHide()
	{
		if (s_instance != null)
		{
			Debug.Log ("Resetting challenge to null.");
			HideBook();
		}
	}
	
	public static Matrix4x4 AdjustedMatrix
	{
		get
		{
			return SystemGUI.LocalAdjustedMatrix(s_instance.transform);
		}
	}
	
	public static Rect GroupRect
	{
		get { return SystemGUI.GroupRect(s_instance.transform); }
	}
	
	public static Rect AdjustedRect(Rect original)
	{
		return SystemGUI.AdjustedRect(s_instance.transform, original);
	}

	public static void MapAreaHovered(SpriteUV icon, string textKey)
	{
		s_instance.m_mapAreaActive = true;
		s_instance.m_bubbleText = LocalText.Get(textKey);
	}

	public static void NextPage()
	{
		if (s_currentPage >= s_pageMax-1) return;

		AudioManager.PlaySFX(s_instance.m_pageTurnSound);
		s_currentPage++;
		s_instance.LoadCurrentJournalPage();
	}

	public static void PrevPage()
	{
		if (s_currentPage <= 0) return;

		AudioManager.PlaySFX(s_instance.m_pageTurnSound);
		s_currentPage--;
		s_instance.LoadCurrentJournalPage();
	}
	
	public static void LoadOrderingFromArray(string[] data)
	{
		if (s_instance == null) 
		{
			Debug.Log ("There is no instance of the Book, and the pages are trying to be sorted.");
			return;
		}

		for (int i = 0; i < data.Length; i++)
		{
			// Pages are matched by prefab name. Each found, unlocked page takes its saved position
			// as its recency; unknown names and locked pages are skipped.
			JournalPageData journalPage = System.Array.Find<JournalPageData>(
				s_instance.m_journalPageData, jp => jp.m_prefab.name == data[i]);
			
			if (journalPage != null && journalPage.Recency >= 0) 
				journalPage.Recency = i;
			else
				Debug.LogWarning("Journal entry " + data[i] + " not yet obtained or not valid");
		}
		
		// The sort renumbers recencies densely, so gaps left by skipped names close up.
		s_instance.SortJournal();
	}
	
	public static string[] OrderingToArray()
	{
		// Only unlocked pages are written; after SortJournal they fill the front of the array in
		// display order.
		string[] strings = new string[s_pageMax];
		for (int i = 0; i < s_pageMax; i++)
			strings[i] = s_instance.m_journalPageData[i].m_prefab.name;
		return strings;
	}

	static void HideBook()
	{
		s_bookVisibility = false;
		// Toggled on the parent so the whole book hierarchy shows or hides together.
		s_instance.transform.parent.gameObject.SetActiveRecursively(false);
	}

	static void ShowBook()
	{
		s_bookVisibility = true;
		s_instance.transform.parent.gameObject.SetActiveRecursively(true);
		s_instance.transform.parent.GetComponent<PinchZoom>().ZoomOut();
		s_instance.LoadCurrentJournalPage();
		s_instance.UpdateCarDisplay();

		// The tutorial popup appears only on screens that are not large, and only until the flag
		// is set here.
		if(!DisplayMetrics.LargeScreen && !s_instance.m_tutorialCompleteVar.Value)
		{
			PopupMessageDisplay.ShowMessage(s_instance.m_tutorialMessage, s_instance.m_tutorialStyle);
			s_instance.m_tutorialCompleteVar.Value = true;
		}
	}
	
	public void OnStateChange()
	{
		for (int n = 0; n < m_journalPageData.Length; n++)
		{
			JournalPageData data = m_journalPageData[n];
			
			if (!data.m_var.Value) 
			{
				// Locked pages get -1, which sorts them last and keeps them out of s_pageMax.
				data.Recency = -1;
			}
			else if (data.Recency < 0)
			{
				// A newly unlocked page gets s_pageMax, placing it after every current page; pages
				// already numbered keep their order.
				data.Recency = s_pageMax;
			}
		}

		SortJournal();
	}

	protected void Awake()
	{
		if (s_instance != null)
		{
			Debug.LogWarning("Multiple instances of Book singleton.");
		}
		else
		{
			s_instance = this;
		}
		
		foreach (JournalPageData data in m_journalPageData)
			StateManager.Subscribe(data.m_var, this);

		UserProfile.RegisterData(this);
	}

	void Start()
	{
		// Counts pages already unlocked in the loaded state before any change arrives.
		OnStateChange();
	}

	protected void OnDestroy()
	{
		foreach (JournalPageData data in m_journalPageData)
			StateManager.Unsubscribe(data.m_var, this);
	}

	void Update()
	{
		if (m_mapAreaActive) m_mapAreaActive = false;
		else m_bubbleText = string.Empty;
	}

	void UpdateCarDisplay()
	{
		for(int i = 0; i < m_visitedIcons.Length; ++i)
		{
			if(true == m_visitedVars[i].Value)
			{
				m_visitedIcons[i].gameObject.SetActiveRecursively(true);
				m_unvisitedIcons[i].gameObject.SetActiveRecursively(false);
			}
			else
			{
				m_visitedIcons[i].gameObject.SetActiveRecursively(false);
				m_unvisitedIcons[i].gameObject.SetActiveRecursively(true);
			}
		}
	}

	void OnGUI()
	{
		GUI.skin = m_guiSkin;
		GUI.matrix = AdjustedMatrix;
		
		GUI.BeginGroup(GroupRect);

		GUI.Label (AdjustedRect(m_mapLabelRect), m_bubbleText);

		GUI.EndGroup();
	}

	protected void SortJournal()
	{
		// sorting
		System.Array.Sort(m_journalPageData, 
			delegate(JournalPageData a, JournalPageData b) {
				// if a is disabled
				if (a.Recency < 0) {
					// whether b is disabled or enabled makes no difference here
					if (b.Recency < 0)
						return 0;
					else
						// a should come after b
						return 1;
				}
				else {
					if (b.Recency < 0) {
						// a should come before b
						return -1;
					}
					else {
						// both a and b are enabled
						if (a.Recency == b.Recency) {
							// order them by their tiebreaker
							return a.m_tiebreaker.CompareTo(b.m_tiebreaker);
						}
						else {
							// order them from oldest to most recent
							return a.Recency.CompareTo(b.Recency);
						}
					}
			}});

		// trimming
		s_pageMax = 0;
		// Locked pages sort last, so the loop stops at the first one, e.g. recencies [0, 2, 5, -1]
		// become [0, 1, 2] and s_pageMax is 3.
		foreach (JournalPageData data in m_journalPageData)
		{
			if (data.Recency >= 0)
			{
				data.Recency = s_pageMax;
				s_pageMax++;
			}
			else
			{
				break;
			}
		}

		// Jumps to the newest page; with none unlocked this is -1 and no page loads.
		s_currentPage = s_pageMax - 1;
	}

	protected void LoadCurrentJournalPage()
	{
		// clean out the old page
		if (m_journalPage)
			Destroy(m_journalPage);
		
		// Assigning a parent keeps world position, so the book is briefly put at zero with unit
		// scale while the page is created and parented, then restored.
		Vector3 theScale = transform.localScale;
		Vector3 thePosition = transform.localPosition;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		
		if (s_currentPage >= 0 && s_currentPage < s_pageMax)
		{
			m_journalPage = (GameObject) Instantiate(m_journalPageData[s_currentPage].m_prefab, Vector3.zero, Quaternion.identity);
			m_journalPage.transform.parent = m_journalItems.transform;
		}

		transform.localPosition = thePosition;
		transform.localScale = theScale;
		// Viewing a page only raises the read marker, never lowers it.
		if(s_instance.m_highestPageReadVar.Value < s_currentPage)
		{
			s_instance.m_highestPageReadVar.Value = s_currentPage;
		}
		
		// Next shows only below the last page and Prev only above the first.
		if (s_currentPage < s_pageMax - 1)
			m_nextPageButton.SetActiveRecursively(true);
		else
			m_nextPageButton.SetActiveRecursively(false);
		
		if (s_currentPage > 0)
			m_prevPageButton.SetActiveRecursively(true);
		else
			m_prevPageButton.SetActiveRecursively(false);
	}

	#region IProfileData Members
	
	public string FileName
	{
		get 
		{
			return "journal";
		}
	}

	public string[] SaveToStrings()
	{
		return OrderingToArray();
	}
	
	public void LoadFromStrings(string[] strings)
	{
		// Hides the book before the saved order is applied.
		ResetAndHide();
		LoadOrderingFromArray(strings);
	}
	
	#endregion
}


[System.Serializable]
public class JournalPageData
{
	public GameObject m_prefab;
	public StateBool m_var;
	public int m_tiebreaker = 0;

	/// <summary>
	/// -1 means locked; OnStateChange sets it and SortJournal renumbers it.
	/// </summary>
	protected int m_recency = -1;

	public int Recency
	{
		get
		{
			return m_recency;
		}
		
		set
		{
			m_recency = value;
		}
	}
	
}
