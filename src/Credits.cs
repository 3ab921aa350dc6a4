/*
 * Plays the credits as pages taken from m_credits. An entry without a tab is a plain indented
 * name. Otherwise the letters before the tab are flags: h for heading style, l for text passed
 * through LocalText.Get, s for shown only when m_showSpoilerCreditsVar is null or true, and b for
 * ending a page. ShowCredits fades each page in, holds it and fades it out, moving the index range
 * OnGUI draws. At the end it loads m_exitToLevel unless SkippableLockout is active.
 */
using UnityEngine;
using System.Collections;

public class Credits : MonoBehaviour
{
    public static string[] m_credits = {
        "hls\tTo Be Continued...",
        "bs\t",
		"hl\tEpiphany O'Day Adventures:",
		"l\tSecrets of the Dragon Wheel",
		"b\t",
        "Northbrook Studio",
        "b\t",
        "hl\tExecutive Producers",
        "Sam Carter",
        "Robin Hale",
		"Alex Pike",
		"b\t",
		"hl\tProject Lead",
		"Chris Ellison",
		"b\t",
		"hl\tProgrammers",
		"Chris Ellison",
        "Taylor Brooks",
        "Morgan Reyes",
		"b\t",
		"hl\tArt 2d",
		"Jamie Lund",
		"Robin Hale",
		"Taylor Brooks",
		"Casey Ward",
		"b\t",
		"hl\tArt 3d",
		"Drew Fallon",
		"Riley Novak",
		"Sam Carter",
		"b\t",
		"hl\tVoices",
		"Dana Whitfield",
		"Jamie Lund",
		"Lee Harlow",
		"Sam Carter",
		"b\t",
		"hl\tOriginal Music/Sound design",
		"Kim Ashby",
		"b\t",
		"hl\tTesting",
		"Avery Stone",
		"b\t",
		"hl\tSpecial Thanks",
		"Quinn Mercer",
		"Sky Barnett",
		"b\t",
    };
	
	public string m_exitToLevel;
	public float m_baseDelay;
	public float m_perNameDelay;
	public float m_betweenEntryDelay;
	public GUISkin m_skin;
	public string m_headingStyle;
	public string m_nameStyle;
	public float m_fadeTime;
	public float m_fadeOffset;	
	public StateBool m_showSpoilerCreditsVar;
	
	protected bool m_transitioning = false;
	
	protected int m_startIndex;
	protected int m_stopIndex;
	protected float m_startTime;
	protected float m_endTime;
	protected bool m_fadeIn;
	protected bool m_fadeOut;

    protected void Start()
    {
		StartCoroutine(ShowCredits());
    }
	
	protected IEnumerator ShowCredits()
	{
		m_startIndex = m_stopIndex = -1;
		FindNextStop();
		
		// Ends once the start index passes the last entry, after a page ending at or beyond the
		// table's end.
		while(m_startIndex < m_credits.Length)
		{
			m_startTime = Time.time;
			m_endTime = Time.time + m_fadeTime;
			m_fadeOut = false;
			m_fadeIn = true;
			
			yield return new WaitForSeconds(m_fadeTime);
			
			m_fadeIn = false;
			
			// The hold counts every entry on the page, headings and hidden spoiler lines included:
			// base 2, per-name 0.5 and four entries give 4 seconds.
			yield return new WaitForSeconds(m_baseDelay + m_perNameDelay * (m_stopIndex - m_startIndex));
			
			m_startTime = Time.time;
			m_endTime = Time.time + m_fadeTime;
			m_fadeOut = true;
			
			yield return new WaitForSeconds(m_fadeTime + m_betweenEntryDelay);
			
			FindNextStop();
		}
	
		if(!SkippableLockout.Active())
        {
			SceneLoader.LoadSceneThroughWhite(m_exitToLevel);
        }
	}
	
	/// <summary>
	/// A page starts just past the previous break and runs up to the next one; a break flagged s
	/// counts only while spoilers show. For entries 0 hls, 1 bs, 2 hl, 3 l, 4 b, shown spoilers
	/// give pages 0 to 0 and 2 to 3. Hidden spoilers give one page 0 to 3, where OnGUI skips 0 and
	/// 1.
	/// </summary>
	protected void FindNextStop()
	{
		m_startIndex = m_stopIndex + 1;
		m_stopIndex = m_startIndex;
		
		while(m_stopIndex < m_credits.Length)
		{
			char[] delims = {'\t'};
			string[] parts = m_credits[m_stopIndex].Split(delims);
			
			if(parts.Length > 1 && parts[0].Contains("b") &&
                (!parts[0].Contains("s") || m_showSpoilerCreditsVar == null || m_showSpoilerCreditsVar.Value))
			{
				break;
			}
			
			m_stopIndex++;
		}
	}

    protected void OnGUI()
    {
        GUI.matrix = SystemGUI.AdjustedMatrix;
        
		float alpha;
		float offset;
		
		if(m_fadeIn)
		{
			// Fade in raises alpha from 0 to 1 while the page slides from m_fadeOffset to 0; fade
			// out continues to minus m_fadeOffset. Halfway through a fade in, alpha is 0.5 and
			// offset is half of m_fadeOffset. InverseLerp clamps, so the values hold at the ends.
			alpha = Mathf.InverseLerp(m_startTime, m_endTime, Time.time);
			offset = m_fadeOffset * (1.0f - Mathf.InverseLerp(m_startTime, m_endTime, Time.time));
		}
		else if(m_fadeOut)
		{
			alpha = 1.0f - Mathf.InverseLerp(m_startTime, m_endTime, Time.time);
			offset = -m_fadeOffset * Mathf.InverseLerp(m_startTime, m_endTime, Time.time);
		}
		else
		{
			alpha = 1.0f;
			offset = 0.0f;
		}
		
		GUI.color = new Color(1.0f, 1.0f, 1.0f, alpha);
		
        GUILayout.BeginArea(new Rect(200, offset, 824, 768));

        // The flexible spaces before and after the entries centre the page vertically.
        GUILayout.FlexibleSpace();

        for(int i = m_startIndex; i < m_stopIndex; i++)
        {
			char[] delims = {'\t'};
			string[] parts = m_credits[i].Split(delims);
			
			if(parts.Length == 1)
			{
            	GUILayout.BeginHorizontal();

                GUILayout.Space(20);
                GUILayout.Label(parts[0], m_skin.GetStyle(m_nameStyle));

            	GUILayout.EndHorizontal();
			}
			else
			{
				GUIStyle style;
				float indent = 0;
				bool localize = false;
				
				if(parts[0].Contains("s") && m_showSpoilerCreditsVar != null && !m_showSpoilerCreditsVar.Value)
				{
					continue;
				}
				
				if(parts[0].Contains("h"))
				{
					style = m_skin.GetStyle(m_headingStyle);
				}
				else
				{
					style = m_skin.GetStyle(m_nameStyle);
					indent = 20;
				}
				
				if(parts[0].Contains("l"))
				{
					localize = true;
				}
				
				GUILayout.BeginHorizontal();
				
				if(indent != 0)
				{
					GUILayout.Space(indent);
				}
				
				if(localize)
				{
					GUILayout.Label(LocalText.Get(parts[1]), style);
				}
				else
				{
					GUILayout.Label(parts[1], style);
				}
				
				GUILayout.EndHorizontal();
			}
        }

        GUILayout.FlexibleSpace();

        GUILayout.EndArea();
    }
}
