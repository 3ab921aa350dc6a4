/*
 * Runs a tracing puzzle with two closed loops, inner and outer. In Start each loop is built as
 * points spaced m_pointSpacing apart along the segments joining consecutive checkpoints. A press
 * near a loop makes it the active list, and dragging visits every point within m_activationRange
 * while emitting particles. After each drag step, runs of unvisited points are gathered as breaks
 * and short ones are filled in. The loop passes once enough points are visited and no break is
 * left, and passing both loops completes the puzzle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LoopTrace : DWPuzzle
{
	public Transform[] m_innerCheckpoints;
	public Transform[] m_outerCheckpoints;
	public float m_activationRange = 32.0f;
	public float m_passThreshold = 0.925f;
	public float m_maxAllowableGap = 0.04f;
	public float m_pointSpacing = 3.0f;
	public float m_particleSize = 10.0f;
	public ParticleEmitter m_emitter;
	public ParticleEmitter m_dragEmitter;
	
	public Sprite m_innerLoopSprite;
	public SpriteUV m_innerLoopUV;
	public Sprite m_outerLoopSprite;
	public SpriteUV m_outerLoopUV;
	public AudioClip m_loopStartSound;
	public AudioClip m_loopDoneSound;
	public AudioClip[] m_loopProgressSounds;
	public int m_pointsPerSound;

	protected List<LoopPoint> m_innerLoopPoints;
	protected List<LoopPoint> m_outerLoopPoints;
	protected Vector2 m_lastInput;
	protected List<LoopPoint> m_activeList;
	protected bool m_innerLoopDone;
	protected bool m_outerLoopDone;
	protected int m_pointsSinceSound;

	/// <summary>
	/// A trace is under way whenever an active point list is set; PassLoop clears it.
	/// </summary>
	public bool InProgress
	{
		get { return( m_activeList != null ); }
	}
	
	protected void Start()
	{
		Active = true;
		
		m_innerLoopPoints = new List<LoopPoint>();
		for( int i = 0; i < m_innerCheckpoints.Length-1; ++i )
		{
			AddLoopPoints( m_innerLoopPoints, m_innerCheckpoints[i], m_innerCheckpoints[i+1] );
		}
		// Joining the last checkpoint back to the first closes the loop: with checkpoints A, B and
		// C, the segments are A-B, B-C and C-A.
		AddLoopPoints( m_innerLoopPoints, m_innerCheckpoints[m_innerCheckpoints.Length-1], m_innerCheckpoints[0] ); // closed loop

		m_outerLoopPoints = new List<LoopPoint>();
		for( int i = 0; i < m_outerCheckpoints.Length-1; ++i )
		{
			AddLoopPoints( m_outerLoopPoints, m_outerCheckpoints[i], m_outerCheckpoints[i+1] );
		}
		AddLoopPoints( m_outerLoopPoints, m_outerCheckpoints[m_outerCheckpoints.Length-1], m_outerCheckpoints[0] ); // closed loop
	}
	
	protected override void Update()
	{
		base.Update();

		m_dragEmitter.emit = HybridInput.Dragging;
		// The drag emitter follows the last press or drag position at a fixed depth of -600.
		m_dragEmitter.transform.position = new Vector3( m_lastInput.x, m_lastInput.y, -600 );
	}
	
	/// <summary>
	/// Sets the alpha and green channels of every live particle to u and leaves red and blue
	/// unchanged.
	/// </summary>
	protected void UpdateLoopParticles( float u )
	{
		Particle[] particles = m_emitter.particles;
		for( int i = 0; i < particles.Length; ++i )
		{
			Color c = particles[i].color;
			c.a = u;
			c.g = u;
			particles[i].color = c;
		}
		m_emitter.particles = particles;
	}
	
	[ContextMenu( "Sort Checkpoints" )]
	protected void SortCheckpoints()
	{
		// Orders both checkpoint arrays by comparing object names with English.NaturalCompareTo.
		// Start joins checkpoints in array order, so this order sets each loop's path.
		Array.Sort( m_innerCheckpoints, (a, b) => { return( English.NaturalCompareTo( a.name, b.name ) ); } );
		Array.Sort( m_outerCheckpoints, (a, b) => { return( English.NaturalCompareTo( a.name, b.name ) ); } );
	}
	
	protected void AddLoopPoints( List<LoopPoint> list, Transform current, Transform next )
	{
		Vector3 lineVec = next.position - current.position;
		// Depth is dropped, so spacing and angles are measured in the xy plane only.
		lineVec.z = 0.0f;
		Vector3 lineDir = lineVec.normalized;
		
		// Points start at current and stop short of next, so each checkpoint appears once per
		// loop. For a 10-unit segment and spacing 3, points fall at 0, 3, 6 and 9.
		for( float d = 0.0f; d < lineVec.magnitude; d += m_pointSpacing )
		{
			LoopPoint p = new LoopPoint();
			Vector3 v = current.position + lineDir * d;
			p.position = new Vector2( v.x, v.y );
			// All points on a segment share the segment's direction, which VisitPoint negates to
			// rotate the emitted particle.
			p.particleAngle = Mathf.Atan2( lineVec.y, lineVec.x ) * Mathf.Rad2Deg;
			list.Add( p );
		}
	}
	
	protected void OnInputDown( Vector2 position )
	{
		m_lastInput = position;
		if( !InProgress )
		{
			List<LoopPoint> innerList = LoopPointsWithinRange( m_innerLoopPoints, position );
			List<LoopPoint> outerList = LoopPointsWithinRange( m_outerLoopPoints, position );
			
			// The loop with more points in reach is chosen. A tie chooses neither unless the other
			// loop is already done. All points in reach are visited at once.
			if( !m_innerLoopDone && innerList.Count > 0 && ( innerList.Count > outerList.Count || m_outerLoopDone ) )
			{
				m_activeList = m_innerLoopPoints;

				foreach( LoopPoint pt in innerList )
				{
					VisitPoint( pt );
				}
			
				AudioManager.PlaySFX( m_loopStartSound );
			}
			else if( !m_outerLoopDone && outerList.Count > 0 && ( outerList.Count > innerList.Count || m_innerLoopDone ) )
			{
				m_activeList = m_outerLoopPoints;

				foreach( LoopPoint pt in outerList )
				{
					VisitPoint( pt );
				}
			
				AudioManager.PlaySFX( m_loopStartSound );
			}
		}
	}
	
	protected void OnInputDrag( Vector2 position )
	{
		m_lastInput = position;
		
		if( !InProgress )
		{
			return;
		}
		
		// keep visiting points
		List<LoopPoint> withinRange = LoopPointsWithinRange( m_activeList, position );
		// Only unvisited points are visited again, so each point emits and counts toward the
		// progress sound once per trace.
		foreach( LoopPoint pt in withinRange )
		{
			if( !pt.visited )
			{
				VisitPoint( pt );
			}
		}
		
		// check for breaks
		List<List<LoopPoint>> breaks = new List<List<LoopPoint>>();
		int numVisited = 0;
		bool foundUnvisited = true;
		bool gapOnLoopEdge = false;
		// Scanning in list order, each run of consecutive unvisited points becomes one break, and
		// foundUnvisited is true while no break is open. gapOnLoopEdge ends true only if the last
		// point is unvisited.
		foreach( LoopPoint point in m_activeList )
		{
			if( point.visited )
			{
				++numVisited;
				gapOnLoopEdge = false;
				foundUnvisited = true;
			}
			else
			{
				if( foundUnvisited )
				{
					List<LoopPoint> newBreak = new List<LoopPoint>();
					newBreak.Add( point );
					breaks.Add( newBreak );
					foundUnvisited = false;
				}
				else
				{
					breaks[breaks.Count-1].Add( point );
				}
				
				gapOnLoopEdge = true;
			}
		}
		
		// handle the end-of-loop cross-gap
		if( gapOnLoopEdge && breaks.Count > 1 && !m_activeList[0].visited )
		{
			// Because the loop is circular, a break at the end and a break starting at point 0 are
			// one gap, so the last is merged into the first. With 100 points and gaps at 0-1 and
			// 97-99, this gives one break of five.
			breaks[0].AddRange( breaks[breaks.Count-1] );
			breaks.RemoveAt( breaks.Count-1 );
		}
		
		// check for breaks that are easily bridgeable and cheat them in
		for( int i = 0; i < breaks.Count; )
		{
			// With the default 0.04 and 100 points, breaks of up to four points are filled in as
			// if traced and added to numVisited. The index advances only when nothing is removed,
			// because removal shifts the next break into slot i.
			if( breaks[i].Count <= m_maxAllowableGap * m_activeList.Count )
			{
				foreach( LoopPoint pt in breaks[i] )
				{
					VisitPoint( pt );
					++numVisited;
				}
				
				breaks.RemoveAt( i );
			}
			else
			{
				++i;
			}
		}
		
		// complete?
		if( numVisited >= m_passThreshold * m_activeList.Count && breaks.Count == 0 )
		{
			// Passing needs at least m_passThreshold of the points (92.5 of 100 by default) and no
			// remaining break.
			PassLoop();
		}
	}
	
	protected void PassLoop()
	{
		if( InProgress )
		{
			// reset the points
			foreach( LoopPoint point in m_activeList )
			{
				point.visited = false;
			}
			
			// The finished loop gets its done UV and flag, and the flag keeps OnInputDown from
			// choosing it again.
			if( m_activeList == m_innerLoopPoints )
			{
				m_innerLoopSprite.SetSpriteUV( m_innerLoopUV );
				m_innerLoopDone = true;
			}
			else
			{
				m_outerLoopSprite.SetSpriteUV( m_outerLoopUV );
				m_outerLoopDone = true;
			}
			
			// done all?
			if( m_innerLoopDone && m_outerLoopDone )
			{
				StartCoroutine( OnCompleted() );
			}
			
			// Clearing the active list ends InProgress, so the next press starts a fresh trace.
			m_activeList = null;
			m_emitter.ClearParticles();
			AudioManager.PlaySFX( m_loopDoneSound );
		}
	}
	
	protected List<LoopPoint> LoopPointsWithinRange( List<LoopPoint> list, Vector2 position )
	{
		// Distance is measured in 2D, so with the default range of 32, points up to 32 units from
		// the input are in reach.
		return( list.FindAll( pt => ( pt.position - position ).magnitude <= m_activationRange ) );
	}
	
	protected void VisitPoint( LoopPoint pt )
	{
		pt.visited = true;
		m_emitter.Emit( new Vector3( pt.position.x, pt.position.y, -500 ), Vector3.zero, m_particleSize, 8, Color.white, -pt.particleAngle, 0.0f );
		
		// One progress sound plays every m_pointsPerSound visited points; with 5, it plays on the
		// fifth, tenth and so on.
		m_pointsSinceSound++;
		if( m_pointsSinceSound >= m_pointsPerSound )
		{
			AudioManager.PlaySFX( m_loopProgressSounds );
			m_pointsSinceSound = 0;
		}
	}
	
	/// <summary>
	/// One sampled position on a loop, its visited flag for the current trace, and the angle of the
	/// segment it lies on.
	/// </summary>
	protected class LoopPoint
	{
		public Vector2 position;
		public bool visited;
		public float particleAngle;
	}
}
