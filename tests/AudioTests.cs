using System.IO;
using UnityEngine;
using Xunit;

public class AudioTests : GameTest {
	AudioSource m_bgm, m_amb, m_voice;
	/// <summary>
	/// Field initialisers run before the constructor body, so both variables exist when MakeState
	/// receives them.
	/// </summary>
	StateBool m_flag = Var<StateBool>();
	StateString m_place = Var<StateString>();

	public AudioTests() {
		MakeState(m_flag, m_place).m_profileLocationVar = m_place;
		Make("lockout", typeof(SkippableLockout));
		GameObject go = Make("Audio", typeof(AudioManager));
		AudioManager am = go.GetComponent<AudioManager>();
		am.m_BGMAudioSource = m_bgm = go.AddComponent<AudioSource>();
		am.m_AmbAudioSource = m_amb = go.AddComponent<AudioSource>();
		am.m_VoiceAudioSource = m_voice = go.AddComponent<AudioSource>();
	}

	/// <summary>A music or ambience track: a minute-long clip of the name, at the priority, under the conditions.</summary>
	static GameObject Track<T>(string clip, int priority, StateBool playIf = null, StateBool playUnless = null) where T : Component {
		GameObject go = Make(clip, typeof(T));
		// dynamic lets one helper set m_bgm on a VarBGM and m_ambient on anything else, plus the
		// like-named priority and condition fields, without a shared type.
		dynamic track = go.GetComponent(typeof(T));
		if (track is VarBGM) track.m_bgm = Clip(clip, 60f); else track.m_ambient = Clip(clip, 60f);
		track.m_priority = priority; track.m_playIf = playIf; track.m_playUnless = playUnless;
		return go;
	}

	static string Now(AudioSource s) => s.isPlaying ? s.clip.name + "@" + s.volume : "-";
	string[] Both() => new[] { Now(m_bgm), Now(m_amb) };

	[Fact]
	public void MusicAndAmbienceFollowTheStateByPriority() {
		// Setup: town music at 10 always, danger music at 20 only while m_flag is set, wind
		// ambience at 10 unless m_flag is set, and clock ambience at 30 inside a zoom-up spot.
		Track<VarBGM>("town", 10);
		GameObject danger = Track<VarBGM>("danger", 20, m_flag);
		Track<VarAmbient>("wind", 10, null, m_flag);
		MakeCamera();
		MakeInput();
		InteractSpot spot = ZoomupSpot(new Vector3(0f, 300f, 0f), Track<VarAmbient>("clock", 30));
		Engine.Frame();
		// With the flag clear, the higher danger track is off, so town and wind play at full
		// volume.
		Assert.Equal(new[] { "town@1", "wind@1" }, Both());
		m_flag.Value = true;
		Engine.RunSeconds(0.2f);
		// Setting the flag starts a fade: after 0.2 seconds both sources are below 0.9, and by 0.5
		// seconds danger plays while the ambience is silent because wind's playUnless now holds.
		Assert.True(m_bgm.volume < 0.9f && m_amb.volume < 0.9f);
		Engine.RunSeconds(0.3f);
		Assert.Equal(new[] { "danger@1", "-" }, Both());
		Object.Destroy(danger);
		Open(spot);
		// With danger destroyed, town is back, and the open zoom-up spot lets clock, at priority
		// 30, take the ambience.
		Assert.Equal(new[] { "town@1", "clock@1" }, Both());
		Click(new Vector2(-450f, -330f));
		Engine.RunSeconds(0.6f);
		m_flag.Value = false;
		Engine.RunSeconds(0.5f);
		// Every start is recorded in order, so town and wind appear a second time after the click,
		// the wait and the cleared flag.
		Assert.Equal(new[] { "town", "wind", "danger", "clock", "town", "wind" }, AudioSource.HostPlayed);
		AssertNoErrors();
	}

	[Fact]
	public void ReenabledAmbienceFollowsTheStateAgain() {
		GameObject wind = Track<VarAmbient>("wind", 10, null, m_flag);
		Engine.Frame();
		wind.active = false;
		Engine.RunSeconds(0.5f);
		// Wind is switched off and on again, then must still play and still stop once the flag is
		// set.
		wind.active = true;
		Engine.RunSeconds(0.5f);
		Assert.Equal("wind@1", Now(m_amb));
		m_flag.Value = true;
		Engine.RunSeconds(0.5f);
		Assert.Equal("-", Now(m_amb));
		AssertNoErrors();
	}

	[Fact]
	public void EffectsVoicesAndTransitionSoundsPlay() {
		// The object starts inactive, so the component is activated only once active is set true
		// below, after its sound groups are assigned.
		GameObject go = new GameObject("transitions") { active = false };
		go.AddComponent<TransitionSounds>().m_soundGroups = new[] { new TransitionSoundGroup { m_type = TransitionType.TRAINDOOR, m_sfx = new[] { Clip("door", 1f) } } };
		go.active = true;
		TransitionSounds.Play(TransitionType.WALK);
		TransitionSounds.Play(TransitionType.TRAINDOOR);
		TransitionSounds.Play();
		// WALK has no group and plays nothing; TRAINDOOR plays "door", and the argument-less Play
		// also gave "door", so two starts in all.
		Assert.Equal(new[] { "door", "door" }, AudioSource.HostPlayed);
		AudioManager.SFXVolume = 0.5f;
		AudioSource hit = AudioManager.PlaySFX(Clip("hit", 1f));
		// The effect plays at the SFXVolume of 0.5.
		Assert.Equal("hit@0.5", Now(hit));
		var steps = System.Array.ConvertAll(new[] { "a", "b", "c" }, c => Clip(c, 0.1f));
		string last = null;
		// Arguments are evaluated left to right, so each NotEqual compares the previous pick with
		// the new one before last takes it: eight random picks from three clips, never the same
		// twice running.
		for (int i = 0; i < 8; ++i) Assert.NotEqual(last, last = AudioManager.PlaySFX(steps).clip.name);
		AudioManager.PlayVoice(Clip("hello", 5f));
		AudioManager.PlayVoice(Clip("bye", 5f));
		Engine.RunSeconds(0.5f);
		// The second voice replaces the first, and StopVoice silences the voice source at once.
		Assert.Equal("bye@1", Now(m_voice));
		AudioManager.StopVoice();
		Assert.Equal("-", Now(m_voice));
		Engine.RunSeconds(0.6f);
		// 1.1 seconds after the one-second "hit" started, its source has been destroyed, and a
		// destroyed object equals null.
		Assert.True(hit == null);
		AssertNoErrors();
	}

	[Fact]
	public void PeriodicSoundWaitsForAnAllowedModeAndPlace() {
		GameObject go = Make("periodic", typeof(MetaState), typeof(PeriodicAudio));
		MetaState meta = go.GetComponent<MetaState>();
		PeriodicAudio periodic = go.GetComponent<PeriodicAudio>();
		meta.m_states = new[] { new MetaStateInfo { id = 5 }, new MetaStateInfo { id = 7 } };
		// Two states with ids 5 and 7, the current one being index 1, id 7.
		meta.m_state = 1;
		periodic.m_info = new LinkedBool[0];
		periodic.SyncToMetaState(meta);
		// After SyncToMetaState has filled one entry per state, the entry for id 7 is set false,
		// so the sound may not play in the current state.
		periodic.m_info[1].val = false;
		periodic.m_clips = new[] { Clip("owl", 3f) };
		periodic.m_excludeNodesByPrefix = new[] { "Zoom" };
		periodic.m_minSeconds = periodic.m_maxSeconds = 10f;
		periodic.m_missedDelay = 5f;
		m_place.Value = "ZoomDesk";
		// Twelve seconds pass in a banned state at a place whose name starts with "Zoom", then
		// four more in the allowed state but the same place, all without a sound.
		Engine.RunSeconds(12f);
		meta.State = 0;
		Engine.RunSeconds(4f);
		Assert.Empty(AudioSource.HostPlayed);
		m_place.Value = "Town";
		Engine.RunSeconds(4.1f);
		// Only with both the state and the place allowed does one owl play, within 4.1 seconds of
		// the move to Town; 13 seconds more, past the 10-second period, give a second.
		Assert.Single(AudioSource.HostPlayed);
		Engine.RunSeconds(13f);
		Assert.Equal(2, AudioSource.HostPlayed.Count);
		meta.m_states = new[] { meta.m_states[1], new MetaStateInfo { id = 9 } };
		periodic.SyncToMetaState(meta);
		// Resyncing matches entries by id: 7 keeps its false, the new id 9 starts true, and id 5
		// is dropped.
		Assert.Equal(new[] { "7False", "9True" }, System.Array.ConvertAll(periodic.m_info, b => b.msiID + "" + b.val));
		AssertNoErrors();
	}

	/// <summary>Subtitles that fade, with Ann in red, and a French text.</summary>
	Subtitles MakeFrenchSubtitles() {
		// Writes the tab-separated translation file into Application.dataPath, so "Hello" shows as
		// "Bonjour".
		File.WriteAllText(Path.Combine(Application.dataPath, "LocalText.txt"), "Hello\tBonjour");
		Subtitles subs = MakeSubtitles();
		subs.m_subtitleTransitionTime = 0.5f;
		subs.m_characters = new[] { new SubtitleCharacter { characterName = "Ann", subtitleColour = Color.red } };
		return subs;
	}

	static SubtitledAudio Line(string clip, params SubtitleLine[] lines) {
		SubtitledAudio audio = Var<SubtitledAudio>();
		audio.audioClip = Clip(clip, 3f);
		audio.lines = lines;
		return audio;
	}

	[Fact]
	public void SubtitleShowsTimedColouredLocalisedLines() {
		Subtitles subs = MakeFrenchSubtitles();
		// Frames of 0.05 seconds make five frames 0.25 seconds, halfway into the 0.5-second fade,
		// where the backing's alpha is checked as 0.25.
		Engine.FrameTime = 0.05f;
		Subtitles.PlaySubtitle(Line("greeting",
			new SubtitleLine { speaker = "Ann", endTime = 1.5f, text = "Hello" },
			new SubtitleLine { speaker = "Bob", startTime = 2f, endTime = 4f, text = "Bye" }));
		Assert.Equal("greeting@1", Now(m_voice));
		Engine.Frames(5);
		Assert.Equal(0.25f, subs.m_subtitleBacking.renderer.material.color.a, 3);
		Engine.RunSeconds(0.5f);
		// At 0.75 seconds Ann's line shows in French and in her red.
		Assert.Equal(new[] { "Label: Bonjour" }, GUI.HostShown);
		Assert.Equal(Color.red, GUI.color);
		Engine.RunSeconds(0.95f);
		// At 1.7 seconds Ann's line, ending at 1.5, is gone and Bob's, starting at 2, has not
		// begun.
		Assert.Empty(GUI.HostShown);
		Engine.RunSeconds(1.05f);
		Assert.Equal(new[] { "Label: Bye" }, GUI.HostShown);
		// Bob has no character entry, so his line is drawn in white.
		Assert.Equal(Color.white, GUI.color);
		FullscreenFader.Visible = true;
		Engine.Frame();
		// A visible full-screen fader hides the subtitle while it is still playing.
		Assert.Empty(GUI.HostShown);
		Engine.RunSeconds(1.3f);
		Assert.False(Subtitles.IsPlaying());
		AssertNoErrors();
	}

	[Fact]
	public void ANewerOrHaltedSubtitleEndsTheOldOne() {
		MakeFrenchSubtitles();
		SubtitleLine line = new SubtitleLine { endTime = 2f, text = "Hello" };
		Subtitles.PlaySubtitle(Line("first", line));
		Engine.RunSeconds(1f);
		Subtitles.PlaySubtitle(Line("second", new SubtitleLine { endTime = 2f, text = "Bye" }));
		Engine.RunSeconds(1f);
		// The second subtitle replaced the first, so at 2 seconds only "Bye" shows, and it ends 2
		// seconds after it began.
		Assert.Equal(new[] { "Label: Bye" }, GUI.HostShown);
		Engine.RunSeconds(1.1f);
		Assert.False(Subtitles.IsPlaying());
		Subtitles.PlaySubtitle(Line("third", line));
		Engine.RunSeconds(1f);
		Subtitles.HaltSubtitle();
		Engine.Frame();
		// Halting stops the voice, clears the screen text and ends playback in one go.
		Assert.Equal(new object[] { "-", "", false }, new object[] { Now(m_voice), GUI.HostScreenText(), Subtitles.IsPlaying() });
		AssertNoErrors();
	}
}
