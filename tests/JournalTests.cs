/*
 * Tests the journal book: the page it opens on, page turns and their buttons, the map page's
 * labels and location marker, journal pickups, the saved page order, and pinch zoom. MakeJournal
 * builds a 480 by 320 scene with a popup display, three page prefabs (Map, Notes, Last) each
 * unlocked by a flag, a Book under a PinchZoom root with Next and Prev buttons, and a BookButton
 * that opens and closes the book. Shown returns the last child under the book's item holder, taken
 * as the page on display, and Marker reads that page's locator indicator.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The journal.</summary>
public class JournalTests : GameTest {
	/// <summary>
	/// Unlock flags for the Map, Notes and Last pages, in that order.
	/// </summary>
	readonly StateBool[] m_unlocked = { Var<StateBool>(), Var<StateBool>(), Var<StateBool>() };
	readonly StateBool m_tutorial = Var<StateBool>(), m_docksSeen = Var<StateBool>();
	readonly StateInt m_read = Var<StateInt>();
	Book m_book;
	GameObject m_button, m_next, m_prev, m_visited;
	Renderer m_glow;

	/// <summary>
	/// Places a 40-unit box under a parent. A negative x keeps y at 0; otherwise y is -120. So the
	/// map areas and Prev lie on the centre line, while Next and the book button sit lower.
	/// </summary>
	static GameObject Box(string name, float x, Transform parent, params Type[] types) {
		GameObject go = Make(name, types);
		go.AddComponent<BoxCollider>();
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, x < 0f ? 0f : -120f, -10f);
		go.transform.localScale = Vector3.one * 40f;
		return go;
	}

	/// <summary>
	/// An empty transform at x along its parent's right axis. The page prefabs use x 5000, far to
	/// the right of the small screen.
	/// </summary>
	static Transform Child(string name, Transform parent, float x) {
		Transform t = Make(name).transform;
		t.parent = parent;
		t.localPosition = Vector3.right * x;
		return t;
	}

	/// <summary>
	/// Adds an area to the map page, linked to a fog sprite whose visibility follows seen.
	/// </summary>
	void Area(string name, float x, Transform page, StateBool seen) {
		MapSprite fog = Add<MapSprite>(Spr(name + " fog").gameObject, s => s.m_visibleVar = seen);
		fog.transform.parent = page;
		Add<MapArea>(Box(name, x, page), a => { a.m_areaName = name; a.m_linkedSprite = fog; });
	}

	/// <summary>A small screen; a hidden book of pages Map, Notes, Last.</summary>
	void MakeJournal(string location) {
		Screen.HostSetSize(480, 320);
		MakeScene(true);
		GameGUIManager.Visible = true;
		StateString where = Var<StateString>();
		Add<StateManager>(Make("state"), s => { s.m_profileLocationVar = where; s.m_profileHOSeedVar = Var<StateInt>(); s.m_allVars = new StateVariable[0]; });
		where.Value = location;
		Add<PopupMessageDisplay>(Make("popup", typeof(OnGUITextImage)), d => {
			d.text = d.GetComponent<OnGUITextImage>();
			d.m_backdropSprite = Spr("backdrop");
			d.m_continueSprite = Spr("continue");
			d.m_emitters = new ParticleEmitter[0];
		});
		// The map holds two areas, Docks at -50 and Caves at -100. Its locator knows only Docks,
		// also at -50, which is where the marker should stand when the location is Docks.
		GameObject map = Child("Map", null, 5000f).gameObject;
		Area("Docks", -50f, map.transform, m_docksSeen);
		Area("Caves", -100f, map.transform, Var<StateBool>());
		Transform locator = Child("Locator", map.transform, 0f);
		Child("Docks", locator, -50f).gameObject.AddComponent<MapLocation>().m_nodeName = "Docks";
		Add<MapLocator>(locator.gameObject, l => l.m_indicator = Child("Marker", map.transform, 0f));
		GameObject notes = Child("Notes", null, 5000f).gameObject;
		notes.AddComponent<OnGUIText>().m_isInBook = true;
		// The key holds a backslash followed by n; the test expects the label to show a real line
		// break there.
		notes.AddComponent<JournalPage>().m_textKey = "Day one\\nrain";
		GameObject[] pages = { map, notes, Child("Last", null, 5000f).gameObject };
		Transform root = Make("Journal", typeof(PinchZoom)).transform;
		m_next = Box("Next", 150f, root, typeof(JournalPageButton));
		m_prev = Box("Prev", -150f, root, typeof(JournalPageButton));
		m_prev.GetComponent<JournalPageButton>().m_pageTurn = -1;
		Sprite visited = Spr("Visited");
		GameObject go = Child("Book", root, 0f).gameObject;
		m_book = Add<Book>(go, b => {
			b.m_bookOpenSound = Clip("open");
			b.m_bookCloseSound = Clip("close");
			b.m_pageTurnSound = new[] { Clip("turn") };
			b.m_journalItems = Child("Items", go.transform, 0f).gameObject;
			// Pairs each page prefab with the unlock flag of the same index.
			b.m_journalPageData = Array.ConvertAll(new[] { 0, 1, 2 }, i => new JournalPageData { m_prefab = pages[i], m_var = m_unlocked[i] });
			b.m_nextPageButton = m_next;
			b.m_prevPageButton = m_prev;
			b.m_highestPageReadVar = m_read;
			b.m_visitedIcons = new[] { visited };
			m_visited = visited.gameObject;
			b.m_unvisitedIcons = new[] { Spr("Unvisited") };
			b.m_visitedVars = new[] { m_docksSeen };
			b.m_tutorialCompleteVar = m_tutorial;
			b.m_tutorialMessage = Var<PopupMessage>();
			b.m_tutorialMessage.key = "Pinch to zoom";
		});
		m_button = Box("Button", 200f, null, typeof(Animation));
		m_button.animation.clip = new AnimationClip("bounce", 1f);
		Add<BookButton>(m_button, b => { b.m_newEntryGlow = Spr("glow"); m_glow = b.m_newEntryGlow.renderer; b.m_journalItemAdded = Clip("added"); b.m_attractRate = 500f; });
		// Docks is visited, and Map and Notes are unlocked, before the profile is set. Last stays
		// locked.
		m_docksSeen.Value = m_unlocked[0].Value = true;
		m_unlocked[1].Value = true;
		Engine.Frame();
		// The Notes prefab's own text is hidden, so the labels checked later come from the open
		// book.
		notes.GetComponent<OnGUIText>().Visible = false;
		ProfileManager.SetCurrentProfile(ProfileManager.CreateProfile("Ann"));
		Engine.Frame();
	}

	GameObject Shown() {
		Transform items = m_book.m_journalItems.transform;
		return items.GetChild(items.childCount - 1).gameObject;
	}

	Transform Marker() { return Shown().GetComponentsInChildren<MapLocator>()[0].m_indicator; }

	[Fact]
	public void BookOpensOnNewestPageTurnsShowsMapAndCloses() {
		MakeJournal("Docks");
		// The glow marks a new entry. Opening lands on Notes, the newest unlocked page, and
		// records 1 as the highest page read. It also completes the tutorial with its popup, and
		// on that last page only Prev is active.
		Assert.True(m_glow.enabled);
		Click(m_button);
		Engine.Frame();
		Assert.Equal("Notes(Clone)", Shown().name);
		Assert.Equal(1, m_read.Value);
		Assert.True(m_tutorial.Value);
		Assert.Contains("Label: Pinch to zoom", GUI.HostShown);
		Assert.Contains("Label: Day one\nrain", GUI.HostShown);
		Assert.True(!m_glow.enabled && m_prev.active && !m_next.active);

		// On Map, hovering Docks names it and the marker stands at x -50. Caves, whose fog flag is
		// unset, shows no label, and the Docks label is gone.
		Click(m_prev);
		Assert.Equal("Map(Clone)", Shown().name);
		Assert.True(m_next.active && !m_prev.active && m_visited.active);
		Hover(new Vector2(-50f, 0f));
		Assert.Contains("Label: Docks", GUI.HostShown);
		Assert.Equal(-50f, Marker().position.x, 2);
		Hover(new Vector2(-100f, 0f));
		Assert.DoesNotContain("Label: Caves", GUI.HostShown);
		Assert.DoesNotContain("Label: Docks", GUI.HostShown);

		// A second click closes the book and clears the glow. One page was turned, so the sounds
		// are open, turn, close.
		Click(m_button);
		Assert.False(Book.Open || m_book.gameObject.active || m_glow.enabled);
		Assert.Equal(new[] { "open", "turn", "close" }, Played);
		AssertNoErrors();
	}

	[Fact]
	public void JournalItemFliesToButtonAndItsPageComesLast() {
		MakeJournal("Docks");
		// A pickup with no item but Last's unlock flag spawns a flying actor. The button starts
		// bouncing only once the actor is gone, about a second later.
		GetItemAction get = Make("Letter", typeof(Sprite), typeof(GetItemAction), typeof(ActionQueue)).GetComponent<GetItemAction>();
		get.m_sprite = get.GetComponent<Sprite>();
		get.m_stateVar = m_unlocked[2];
		get.GetComponent<ActionQueue>().StartActionQueue();
		Engine.Frame();
		Assert.Contains(Engine.Objects, o => o.name == "Journal Pickup Actor");
		Assert.False(m_button.animation.isPlaying);
		Engine.RunSeconds(1f);
		Assert.DoesNotContain(Engine.Objects, o => o.name == "Journal Pickup Actor");
		Assert.True(m_button.animation.isPlaying);
		// Last joins the end of the saved order, and the book then opens on it.
		Assert.Equal(new[] { "Map", "Notes", "Last" }, m_book.SaveToStrings());
		Assert.Equal(new[] { "added" }, Played);
		Book.Open = true;
		Assert.Equal("Last(Clone)", Shown().name);
		AssertNoErrors();
	}

	/// <summary>
	/// Two touches on one row, width apart, both in the given phase. The test widens them from 100
	/// to 300 and expects a root scale of 2.
	/// </summary>
	void Pinch(float width, TouchPhase phase) {
		Input.HostTouches(new Touch(0, new Vector2(100f, 100f), phase), new Touch(1, new Vector2(100f + width, 100f), phase));
		Engine.Frame();
	}

	[Fact]
	public void SavedOrderKeepsUnlockedPagesTurnsStopAtEndsPinchZooms() {
		MakeJournal("Nowhere");
		// Loading keeps only unlocked page names in their saved order, Notes before Map. The
		// unknown Nope and the locked Last are dropped, each with a "Journal entry" log line.
		m_book.LoadFromStrings(new[] { "Notes", "Nope", "Last", "Map" });
		Assert.Equal(new[] { "Notes", "Map" }, m_book.SaveToStrings());
		Assert.Equal(2, Debug.HostLog.FindAll(l => l.Contains("Journal entry")).Count);
		// With the location set to Nowhere and Docks unseen, the book opens on Map with the marker
		// and visited icon hidden.
		m_docksSeen.Value = false;
		Book.Open = true;
		Assert.Equal("Map(Clone)", Shown().name);
		Assert.False(Marker().gameObject.active || m_visited.active);
		// NextPage on the last page does nothing, Prev moves to Notes, and PrevPage on the first
		// page does nothing. With its turn set to 0, Next still moves from Notes to Map, giving
		// the second turn sound.
		Book.NextPage();
		Click(m_prev);
		Book.PrevPage();
		Assert.Equal("Notes(Clone)", Shown().name);
		m_next.GetComponent<JournalPageButton>().m_pageTurn = 0;
		Click(m_next);
		Assert.Equal("Map(Clone)", Shown().name);
		Assert.Equal(new[] { "open", "turn", "turn" }, Played);
		Transform root = m_book.transform.parent;
		Pinch(100f, TouchPhase.Began);
		Pinch(300f, TouchPhase.Ended);
		Assert.Equal(2f, root.localScale.x);
		// Reopening after the location becomes Docks resets the zoom to 1 and shows the marker.
		Book.Open = false;
		StateManager.CurrentLocationVar().Value = "Docks";
		Book.Open = true;
		Assert.Equal(1f, root.localScale.x);
		Assert.True(Marker().gameObject.active);
		AssertNoErrors();
	}
}
