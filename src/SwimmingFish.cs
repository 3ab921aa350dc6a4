/*
 * Wanders a sprite fish left and right: it picks a target on its moving side, accelerates, drifts
 * once inside braking distance, rests a random time and picks again. The swim phase sets both
 * speed and animation frame rate, and nothing updates while an attached Appearance is not visible.
 * OverrideTarget, ClearOverride and WaitOnReachTarget let other code steer it to a goal and wait
 * for arrival.
 */
using UnityEngine;
using System.Collections;

public class SwimmingFish : MonoBehaviour
{
	public SpriteSequence m_animationFrames;
	protected SwimMode m_swimPhase;
	protected int m_currentFrame;
	protected float m_nextFrameTime;
	protected Vector2 m_targetPosition;
	protected float m_urgency;
	protected float m_velocity;
	protected Appearance m_appearance;

	// Overrides for controlled movement (i.e. chase mode).
	protected bool m_suppressGetNewTarget;
	protected bool m_targetReached;

	// Controlled movement; this position provides an correct point of origin for
	// managing direction for chase mode.
	protected Vector2 m_overridePosition;

	public float m_baseAnimationDelay = 0.1f;
	public float m_fastAnimationDelay = 0.04f;
	public float m_slowAnimationDelay = 0.15f;
	public Rect m_boundary = new Rect(-480f, -360f, 960f, 720f);
	public float m_offscreenExcessLimit = 200f;
	public float m_minMovement = 80f;
	public float m_maxVelocity = 160f;
	public float m_minVelocity = 8f;
	public float m_acceleration = 80f;
	public float m_deceleration = 48f;
	public float m_maxAngle = 35f;
	public float m_minUrgency = 0.8f;
	public float m_maxUrgency = 1.2f;
	public float m_restOnTargetTimeMin = 0.3f;
	public float m_restOnTargetTimeMax = 1.2f;

	/// <summary>
	/// A negative localScale.x makes GetNewTarget pick targets to the fish's right.
	/// </summary>
	protected bool FlipX
	{
		set
		{
			if (value)
			{
				transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
			}
			else
			{
				transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
			}
		}
	}

	// Control mode only!  Will stop this fish where it stands!
	public void OverrideTarget(Vector2 goal)
	{
		m_targetPosition = m_overridePosition;
		// Override FlipX - this can get confused if the fish just happens to stop where it's left/right edge happens to be oriented
		// to the left of the screen, or in the right half of the screen.
		FlipX = m_targetPosition.x > transform.position.x;
	
		// Suppressing new targets keeps the goal fixed; urgency 6 makes the default top speed 960
		// and acceleration 480 per second.
		m_suppressGetNewTarget = true;
		m_urgency = 6f;
		m_targetPosition = goal;
		m_targetReached = false;
		m_swimPhase = SwimMode.ACCEL;
	}

	// Control mode only!  Allow this fish wander back into normal state.
	public void ClearOverride()
	{
		m_suppressGetNewTarget = false;
	}

	// Control mode only!  Wait to reach the target point, then return to base state wander.
	public Coroutine WaitOnReachTarget()
	{
		// The returned Coroutine lets callers yield until m_targetReached is set.
		return StartCoroutine(WaitOnReachTargetCoroutine());
	}

	protected void Start()
	{
		m_appearance = GetComponent<Appearance>();
		GetNewTarget();
	}

	protected void Update()
	{
		if (m_appearance && !m_appearance.CurrentAppearance().visible)
		{
			return;
		}
		if (m_nextFrameTime < Time.time)
		{
			// Defaults give 0.04 s per frame accelerating, 0.1 s travelling and 0.15 s drifting or
			// resting.
			if (m_swimPhase == SwimMode.ACCEL)
			{
				m_nextFrameTime = Time.time + m_fastAnimationDelay;
			}
			else if (m_swimPhase == SwimMode.TRAVEL)
			{
				m_nextFrameTime = Time.time + m_baseAnimationDelay;
			}
			else
			{
				m_nextFrameTime = Time.time + m_slowAnimationDelay;
			}
			m_currentFrame = ++m_currentFrame % m_animationFrames.sprites.Length;
			GetComponent<Sprite>().SetSpriteUV(m_animationFrames.sprites[m_currentFrame]);
		}
		switch (m_swimPhase)
		{
		case SwimMode.ACCEL:
			m_velocity += m_acceleration * m_urgency * Time.deltaTime;
			// Top speed scales with urgency, e.g. 160 * 1.2 = 192.
			if (m_velocity >= m_maxVelocity * m_urgency)
			{
				m_velocity = m_maxVelocity * m_urgency;
				m_swimPhase = SwimMode.TRAVEL;
			}
			// A close target can switch straight to DRIFT, skipping TRAVEL.
			if ((transform.position - new Vector3(m_targetPosition.x, m_targetPosition.y, transform.position.z)).magnitude <= BrakingDistance())
			{
				m_swimPhase = SwimMode.DRIFT;
			}
			break;
		case SwimMode.TRAVEL:
			if ((transform.position - new Vector3(m_targetPosition.x, m_targetPosition.y, transform.position.z)).magnitude <= BrakingDistance())
			{
				m_swimPhase = SwimMode.DRIFT;
			}
			break;
		case SwimMode.DRIFT:
			m_velocity -= m_deceleration * Time.deltaTime;
			if (m_velocity <= m_minVelocity)
			{
				m_velocity = m_minVelocity;
			}
			break;
		}
		if (m_swimPhase != SwimMode.REST)
		{
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(m_targetPosition.x, m_targetPosition.y, transform.position.z), m_velocity * Time.deltaTime);
			// Arrival is when the remaining gap is within one frame's step; REST stops this block,
			// so ResumeSwimmingAfterDelay starts once.
			if ((transform.position - new Vector3(m_targetPosition.x, m_targetPosition.y, transform.position.z)).magnitude <= m_velocity * Time.deltaTime)
			{
				// In controlled mode this flag ends WaitOnReachTarget; the delayed GetNewTarget
				// then returns early, leaving the target unchanged.
				if (m_suppressGetNewTarget)
				{
					m_targetReached = true;
				}
				m_swimPhase = SwimMode.REST;
				StartCoroutine(ResumeSwimmingAfterDelay());
			}
		}
	}

	protected void GetNewTarget()
	{
		// We are in controlled mode here.
		if (m_suppressGetNewTarget)
		{
			return;
		}
		// Past the left limit (default x below -680) it is set to move right; past the right limit
		// it is set to move left.
		if (transform.position.x < m_boundary.x - m_offscreenExcessLimit)
		{
			FlipX = true;
		}
		if (transform.position.x > m_boundary.xMax + m_offscreenExcessLimit)
		{
			FlipX = false;
		}
		if (transform.localScale.x < 0f)
		{
			// E.g. at x 0 moving right, the target x is between 80 and 680.
			m_targetPosition = new Vector2(Random.Range(transform.position.x + m_minMovement, m_boundary.xMax + m_offscreenExcessLimit), 0f);
		}
		else
		{
			m_targetPosition = new Vector2(Random.Range(m_boundary.x - m_offscreenExcessLimit, transform.position.x - m_minMovement), 0f);
		}
		float deltaX = Mathf.Abs(m_targetPosition.x - transform.position.x);
		// The vertical offset is limited by m_maxAngle and the boundary, e.g. deltaX 400 at 35
		// degrees allows about 229 up or down.
		float deltaY = Mathf.Sin(Mathf.Deg2Rad * m_maxAngle) * deltaX;
		float upperLimit = m_boundary.yMax < transform.position.y + deltaY ? m_boundary.yMax : transform.position.y + deltaY;
		float lowerLimit = m_boundary.y > transform.position.y - deltaY ? m_boundary.y : transform.position.y - deltaY;
		m_targetPosition.y = Random.Range(lowerLimit, upperLimit);
		m_urgency = Random.Range(m_minUrgency, m_maxUrgency);
		m_swimPhase = SwimMode.ACCEL;
	}

	protected IEnumerator ResumeSwimmingAfterDelay()
	{
		yield return new WaitForSeconds(Random.Range(m_restOnTargetTimeMin, m_restOnTargetTimeMax));
		GetNewTarget();
	}

	protected float BrakingDistance()
	{
		// Distance needed to slow from m_velocity to zero at m_deceleration, e.g. 160 * 160 / 96 ≈
		// 267; DRIFT never drops below m_minVelocity, so the fish still arrives.
		return m_velocity * m_velocity / (2f * m_deceleration);
	}

	protected IEnumerator WaitOnReachTargetCoroutine()
	{
		while (!m_targetReached)
		{
			yield return 1;
		}
	}

	protected enum SwimMode
	{
		ACCEL,
		TRAVEL,
		DRIFT,
		REST
	}
}
