/*
 * Runs a lock-picking puzzle. While it is active, dragging turns the pick around its pivot.
 * Holding the pick within m_pickThreshold degrees of the current level's angle for m_timeRequired
 * seconds raises the level. Passing every angle in m_pickAngles completes the puzzle. Activation
 * waits for m_pickPlacedVar, which is checked on a state change or when a zoomup opens.
 */
using System;
using UnityEngine;

public class Lockpicking : DWPuzzle, IStateListener
{
	public StateBool m_pickPlacedVar;
	public float[] m_pickAngles;
	public float m_pickThreshold = 22.5f;
	public GameObject m_pickPivot;
	public Sprite m_pickIdleSprite;
	public Sprite m_pickInUseSprite;
	public Sprite m_mechanism;
	public AudioClip[] m_jiggleSFX;
	public AudioClip m_levelUpSFX;
	public float m_timeRequired;
	public float m_jiggleInterval;
	public float m_jiggleIntervalVariance;

	protected float m_progress;
	protected int m_level;
	
	protected float m_lastSoundTime;
	
	#region IStateListener implementation
	public void OnStateChange()
	{
		// Activates only when the pick is placed and the object sits on an input layer, so a state
		// change alone does not start the puzzle.
		if( !Active && m_pickPlacedVar.Value && Layer.IsInputLayer( gameObject.layer ) )
		{
			Active = true;
		}
	}
	#endregion

	protected void OnZoomupBeganOpening()
	{
		if( m_pickPlacedVar.Value )
		{
			Active = true;
		}
	}
	
	protected void Start()
	{
		StateManager.Subscribe( m_pickPlacedVar, this );
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		StateManager.Unsubscribe( m_pickPlacedVar, this );
	}
	
	protected override void Update()
	{
		base.Update();
		
		bool shaking = false;
		if( Active )
		{
			if( HybridInput.Dragging )
			{
				m_pickIdleSprite.renderer.enabled = false;
				m_pickInUseSprite.renderer.enabled = true;
				Vector2 diff = HybridInput.LastInputPosition - new Vector2( m_pickPivot.transform.position.x, m_pickPivot.transform.position.y );
				// The pick turns to face the input point, using the Atan2 angle measured
				// counterclockwise from the positive x axis.
				m_pickPivot.transform.eulerAngles = Vector3.forward * Mathf.Atan2( diff.y, diff.x ) * Mathf.Rad2Deg;
				
				// For example, with m_pickAngles[m_level] at 90 and the default threshold of 22.5,
				// any drag direction between 67.5 and 112.5 degrees counts. The length check stops
				// indexing past the last level.
				if( m_level < m_pickAngles.Length && Vector2.Angle( diff, new Vector2( Mathf.Cos( m_pickAngles[m_level]*Mathf.Deg2Rad ), Mathf.Sin( m_pickAngles[m_level]*Mathf.Deg2Rad ) ) ) < m_pickThreshold )
				{
					shaking = true;
					// Progress is a fraction of m_timeRequired. With 2 seconds required, each
					// frame adds deltaTime/2, so a level takes two seconds of steady aim.
					m_progress += Time.deltaTime/m_timeRequired;
					if( m_progress >= 1.0f )
					{
						m_progress = 0.0f;
						m_level++;
						
						AudioManager.PlaySFX( m_levelUpSFX );
						
						// make sure that the next level doesn't play the
						// idle sound right away
						m_lastSoundTime = Time.time + UnityEngine.Random.Range( -m_jiggleIntervalVariance, m_jiggleIntervalVariance );
						
						if( m_level >= m_pickAngles.Length )
						{
							StartCoroutine( OnCompleted() );
						}
					}
					else if( Time.time > m_lastSoundTime + m_jiggleInterval )
					{
						AudioManager.PlaySFX( m_jiggleSFX );
						m_lastSoundTime = Time.time;
					}
				}
				else
				{
					// Any frame off the target angle resets progress to zero, so each level must
					// be held in one unbroken stretch.
					m_progress = 0.0f;
				}
			}
			else
			{
				m_pickIdleSprite.renderer.enabled = true;
				m_pickInUseSprite.renderer.enabled = false;
			}
		}
		else
		{
			m_pickIdleSprite.renderer.enabled = false;
			m_pickInUseSprite.renderer.enabled = false;
		}
		
		// Each passed level turns the mechanism 80 degrees, and the current progress adds up to 60
		// more. While shaking, three sines of different frequency add a jitter of at most 10
		// degrees. The mechanism eases toward the target at 180 degrees per second.
		float targetAngle = (m_level * 80.0f) + (m_progress * 60.0f) + ( shaking ? Mathf.Sin( Time.time * 3.0f )*Mathf.Sin( Time.time * 7.0f )*Mathf.Sin( Time.time * 8.44f ) * 10.0f : 0.0f );
		m_mechanism.transform.rotation = Quaternion.RotateTowards( m_mechanism.transform.rotation, Quaternion.Euler( 0, 0, -targetAngle ), 180.0f * Time.deltaTime );
	}
}
