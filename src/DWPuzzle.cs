/*
 * A puzzle base whose help plays m_helpVoice as a subtitle. Help is offered only when that voice
 * is assigned, and it never plays over a subtitle that is already playing.
 */
using UnityEngine;

public class DWPuzzle : Puzzle
{
	public SubtitledAudio m_helpVoice;
	
	public override bool HelpAvailable
	{
		get { return (m_helpVoice != null); }
	}
	
	public override void OnHelpRequest()
	{
		if (m_helpVoice != null && !Subtitles.IsPlaying())
		{
			Subtitles.PlaySubtitle(m_helpVoice);
		}
	}
}
