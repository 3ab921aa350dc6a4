/*
 * Plays a voice clip and shows its timed subtitle lines one at a time with fades, through a single
 * scene instance reached by static calls. PlaySubtitle starts a coroutine that steps through the
 * lines against Time.time. Every new playback or halt takes a fresh ticket, so any older coroutine
 * notices the change after its next frame and exits. m_activeSubtitleCount tracks running
 * coroutines for IsPlaying. OnGUI draws the current text in the speaker's colour with the current
 * alpha, and UpdateDisplay fades the backing to half that alpha.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SubtitleLine
{
	public string    speaker;
	public float        startTime;
	public float        endTime;
	
	public string    text;
}

public class SubtitledAudio : ScriptableObject
{
    public string tag;
	public AudioClip audioClip;
	public SubtitleLine[] lines;

    /// <summary>
    /// Returns false when either list is null, even if both are. Otherwise it compares the lines
    /// pairwise by speaker, exact float times and text, in order.
    /// </summary>
    public bool HasIdenticalLineList(SubtitleLine[] other)
    {
        if (lines == null || other == null)
        {
            return false;
        }

        if (lines.Length != other.Length)
        {
            return false;
        }

        for (int i = 0; i < lines.Length; ++i)
        {
                        if (lines[i].speaker != other[i].speaker ||
                lines[i].startTime != other[i].startTime ||
                lines[i].endTime != other[i].endTime ||
                lines[i].text != other[i].text)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Requires at least one line. The result is the longer of the clip length and the last line's
    /// end time, which assumes the last line ends latest.
    /// </summary>
    public float Duration()
    {
        if (audioClip != null)
        {
            return Mathf.Max(audioClip.length, lines[lines.Length - 1].endTime);
        }
        else
        {
            return lines[lines.Length - 1].endTime;
        }
    }
}

[Serializable]
public class SubtitleCharacter
{
	public string	characterName;
	public Color	subtitleColour;
}

public class Subtitles : MonoBehaviour
{
    public float m_subtitleTransitionTime;
    public SubtitleCharacter[] m_characters;
    public GameObject m_subtitleBacking;
	
    public GUISkin guiskin;
    public Rect m_subtitleTextRect;

	static Subtitles s_instance;
	static Dictionary<string, List<SubtitleLine>> s_subtitles;
    /// <summary>
    /// Static, so it counts coroutines on every instance. DisplayLinesCoroutine raises it at the
    /// start and lowers it once on each exit path.
    /// </summary>
    static int m_activeSubtitleCount = 0;

	string m_text = string.Empty;

    float m_alpha = 0.0f;
    Color m_colour = Color.white;

    /// <summary>
    /// Changes whenever playback starts or halts, and a running coroutine compares this against the
    /// ticket it took when it began.
    /// </summary>
    int m_currentTicket = 0;

    public static void PlaySubtitle(SubtitledAudio subtitledAudio)
    {
        if (subtitledAudio.audioClip != null)
        {
            AudioManager.PlayVoice(subtitledAudio.audioClip);
        }

        s_instance.DisplayLines(subtitledAudio.lines);
    }

    public static void HaltSubtitle()
    {
        AudioManager.StopVoice();
        s_instance.StopDisplayingLines();
    }

    public static bool IsPlaying()
    {
        return m_activeSubtitleCount > 0;
    }

    void DisplayLines(SubtitleLine[] lines)
    {
        StartCoroutine(DisplayLinesCoroutine(lines));
    }
    /// <summary>
    /// Taking a ticket is enough to stop the running coroutine after its next frame. The text and
    /// alpha are cleared here so nothing stays visible until then.
    /// </summary>
    void StopDisplayingLines()
    {
        GetNewTicket();
        m_alpha = 0.0f;
        m_text = string.Empty;
        UpdateDisplay();
    }

    int GetNewTicket()
    {
        return ++m_currentTicket;
    }

    IEnumerator DisplayLinesCoroutine(SubtitleLine[] lines)
    {
        int myTicket = GetNewTicket();

        // Line times are offsets from this moment, not absolute times.
        float startTime = Time.time;
        m_activeSubtitleCount++;
        for (int i = 0; i < lines.Length; ++i)
        {
            m_colour = Color.white;
            // Speakers not listed in m_characters keep white, and when a name appears more than
            // once, the last match wins.
            for (int c = 0; c < m_characters.Length; ++c)
            {
                if (m_characters[c].characterName == lines[i].speaker)
                    m_colour = m_characters[c].subtitleColour;
            }

            while ((Time.time - startTime) < lines[i].endTime)
            {
                m_text = LocalText.Get(lines[i].text);
                float lineProgress = Time.time - startTime - lines[i].startTime;
                float lineLength = lines[i].endTime - lines[i].startTime;

                // Fades in over m_subtitleTransitionTime and out over the same span before
                // endTime. With a transition of 0.5 and a line from 0 to 3, progress 0.25 gives
                // alpha 0.5, and progress 2.75 gives 1 - (2.75 - 3 + 0.5) / 0.5 = 0.5.
                if (lineProgress < m_subtitleTransitionTime)
                {
                    m_alpha = lineProgress / m_subtitleTransitionTime;
                }
                else if (lineProgress > (lineLength - m_subtitleTransitionTime))
                {
                    m_alpha = 1.0f - (lineProgress - lineLength + m_subtitleTransitionTime) / m_subtitleTransitionTime;
                }
                else
                {
                    m_alpha = 1.0f;
                }

                UpdateDisplay();
                yield return 1;

                // This check comes after the yield, so a newer playback or halt ends this
                // coroutine within one frame.
                if (myTicket != m_currentTicket)
                {
                    m_activeSubtitleCount--;
                    yield break;
                }
            }

            // Between lines the alpha stays at zero, but the text keeps the previous line until
            // the next one starts.
            m_alpha = 0.0f;

            if (i < lines.Length - 1)
            {
                while ((Time.time - startTime) < lines[i + 1].startTime)
                {
                    UpdateDisplay();
                    yield return 1;
                    if (myTicket != m_currentTicket)
                    {
                        m_activeSubtitleCount--;
                        yield break;
                    }
                }
            }
        }
        m_activeSubtitleCount--;

        // Clamps the shared counter at zero so IsPlaying cannot be left false by a negative total.
        if (m_activeSubtitleCount < 0)
        {
            Debug.Log("Active sub count dropped below 0, somehow.");
            m_activeSubtitleCount = 0;
        }
        UpdateDisplay();
    }

    void UpdateDisplay()
    {
        // The backing is grey at half the subtitle alpha, so full text alpha gives a backing alpha
        // of 0.5.
        m_subtitleBacking.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, m_alpha / 2.0f);
        DontDestroyOnLoad(m_subtitleBacking.renderer.material);
    }

    void Awake()
	{
		// The first instance to wake becomes s_instance, and later instances are left unused by
		// the static calls.
		if (s_instance != null)
		{
            Debug.LogWarning("Multiple instances of Subtitles singleton.");
		}
		else
		{
			s_instance = this;
		}
	}
	
	public void Start()
	{
        UpdateDisplay();
	}
	
	void OnGUI()
	{
        // Draws nothing while the fader is visible or the text is empty.
        if (FullscreenFader.Visible)
        {
            return;
        }
		
		if (m_text == string.Empty)
		{
			return;
		}

        GUI.matrix = SystemGUI.AdjustedMatrix;
        GUI.skin = guiskin;

        Color col = m_colour;
        col.a = m_alpha;
        GUI.color = col;

        GUI.Label(m_subtitleTextRect, m_text);
    }
}
