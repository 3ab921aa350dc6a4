using UnityEngine;

public class NodeCompleteBadge : GameGUIItem
{
	protected static NodeCompleteBadge m_instance;
	
	/// <summary> 
	/// Called from Node Complete Script 
	/// </summary>
	public static void Show()
	{
		if(m_instance) 
		{
			// Playing, jumping every state to the end, sampling and stopping shows the final frame
			// without animating.
			m_instance.animation.Play();
			foreach(AnimationState state in m_instance.animation)
			{
				state.normalizedTime = 1f;
			}
			m_instance.animation.Sample();
			m_instance.animation.Stop();
		}
	}
	
	/// <summary> 
	/// Called from Node Complete Script 
	/// </summary>
	public static void Animate()
	{
		if(m_instance) 
		{
			m_instance.animation.Play();
		}
	}
	
	/// <summary> 
	/// Called from Node Complete Script 
	/// </summary>
	public static void Hide()
	{
		if(m_instance) 
		{
			m_instance.animation.Play();
			
			foreach(AnimationState state in m_instance.animation)
			{
				// Same trick at time 0, which snaps the badge back to its first frame.
				state.normalizedTime = 0f;
			}
			m_instance.animation.Sample();
			m_instance.animation.Stop();
		}
	}
	

	
	protected void Awake()
	{
		// The latest badge to wake replaces any earlier one.
		m_instance = this;
	}

}
