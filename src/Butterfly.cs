/*
 * Flies a sprite along a chain of quadratic Bezier segments. After a random delay it appears on a
 * random edge of m_boundary, heads toward the world origin for m_centerSeekingPoints segments,
 * then keeps one random flee heading. Once seeking is done and it leaves the boundary,
 * EnterFromOffScreen restarts after a random cue delay. Scale drifts randomly and also sets flight
 * speed.
 */
using UnityEngine;
using System.Collections;

public class Butterfly : MonoBehaviour
{
	public SpriteSequence m_animation;
	protected int m_seekPointsRemaining;
	protected float m_seekAngle;
	protected float m_sizeT;
	protected bool m_hasOldPath;
	protected bool m_waiting;
	protected float m_pathProgress;
	protected Vector2 m_pathPoint1;
	protected Vector2 m_pathPoint2;
	protected Vector2 m_pathPoint3;

	public int m_centerSeekingPoints = 9;
	public float m_centerSeekingArc = 140;
	public float m_centerFleeingArc = 220;
	public float m_minTimeBetweenCues = 4;
	public float m_maxTimeBetweenCues = 20;
	public float m_initialDelayRandomTime = 5;
	public Rect m_boundary = new Rect(-440f, -336f, 880f, 672f);
	public float m_minScale = 0.16f;
	public float m_maxScale = 0.5f;
	public float m_pathLength = 32f;
	public float m_frameRate = 24f;
	public float m_baseSpeed = 0.08f;

	protected void Start()
	{
		StartCoroutine(EnterFromOffScreen(Random.Range(0, m_initialDelayRandomTime)));
	}

	protected IEnumerator EnterFromOffScreen(float waitTime)
	{
		m_waiting = true;
		yield return new WaitForSeconds(waitTime);
		m_waiting = false;

		// Pick a random edge of the boundary.
		float random = Random.value;
		// Each quarter of the roll picks one edge: top, bottom, left or right.
		if (random < 0.25f)
		{
			transform.position = new Vector3(m_boundary.x + Random.value * m_boundary.width, m_boundary.yMax, transform.position.z);
		}
		else if (random < 0.5f)
		{
			transform.position = new Vector3(m_boundary.x + Random.value * m_boundary.width, m_boundary.y, transform.position.z);
		}
		else if (random < 0.75f)
		{
			transform.position = new Vector3(m_boundary.x, m_boundary.y + Random.value * m_boundary.height, transform.position.z);
		}
		else
		{
			transform.position = new Vector3(m_boundary.xMax, m_boundary.y + Random.value * m_boundary.height, transform.position.z);
		}

		m_seekPointsRemaining = m_centerSeekingPoints;
		// Seek center from current position.
		m_seekAngle = Mathf.Rad2Deg * Mathf.Atan2(-transform.position.y, -transform.position.x);
		m_sizeT = Random.value;
		m_hasOldPath = false;
		GeneratePath();
	}

	protected void Update()
	{
		if (m_waiting)
		{
			return;
		}
		// The frame comes from absolute time, e.g. 2.5 s at 24 fps is frame 60, and modulo 12
		// sprites gives 0.
		int frame = Mathf.FloorToInt(Time.time * m_frameRate) % m_animation.sprites.Length;
		GetComponent<Sprite>().SetSpriteUV(m_animation.sprites[frame]);
		m_sizeT += Random.Range(-0.05f, 0.05f) * Time.deltaTime;
		if (m_sizeT > 1f)
		{
			m_sizeT = 1f;
		}
		if (m_sizeT < 0f)
		{
			m_sizeT = 0f;
		}
		float scale = Mathf.Lerp(m_minScale, m_maxScale, m_sizeT);
		transform.localScale = new Vector3(scale, scale, 1f);
		// Speed scales with size: at m_maxScale a segment takes 1 / 0.08 = 12.5 s, and at
		// m_minScale it moves 0.32 times as fast, about 39 s.
		m_pathProgress += m_baseSpeed * scale / m_maxScale * Time.deltaTime;
		if (m_pathProgress >= 1f)
		{
			GeneratePath();
			m_pathProgress = 0f;
		}
		Vector2 modelPos = Mathfx.Bezier(m_pathPoint1, m_pathPoint2, m_pathPoint3, m_pathProgress);
		transform.position = new Vector3(modelPos.x, modelPos.y, transform.position.z);

		// EnterFromOffScreen sets m_waiting before its first yield, so Update stops at once and
		// the coroutine is not restarted each frame.
		if (m_seekPointsRemaining <= 0 && IsOutOfBounds())
		{
			StartCoroutine(EnterFromOffScreen(Random.Range(m_minTimeBetweenCues, m_maxTimeBetweenCues)));
		}
	}

	protected void GeneratePath()
	{
		m_pathPoint1 = new Vector2(transform.position.x, transform.position.y);
		if (!m_hasOldPath)
		{
			float angle = Random.Range(0f, Mathf.PI * 2f);
			m_pathPoint2 = m_pathPoint1 + new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * m_pathLength;
			m_hasOldPath = true;
		}
		else
		{
			// The new control point repeats the previous end-minus-control offset, keeping the
			// tangent continuous, e.g. old control (0,0), end (32,0) and start (32,0) give (64,0).
			m_pathPoint2 = m_pathPoint1 + m_pathPoint3 - m_pathPoint2;
		}
		float angle2;
		if (m_seekPointsRemaining > 0)
		{
			--m_seekPointsRemaining;
			// With the default 140 degree arc the end point lies within 70 degrees of the seek
			// heading.
			angle2 = (m_seekAngle + Random.Range(-m_centerSeekingArc / 2f, m_centerSeekingArc / 2f)) * Mathf.Deg2Rad;
			if (m_seekPointsRemaining == 0)
			{
				// Get random angle for flee phase.
				m_seekAngle = Random.Range(0f, 360f);
			}
		}
		else
		{
			// flee
			angle2 = (m_seekAngle + Random.Range(-m_centerFleeingArc / 2f, m_centerFleeingArc / 2f)) * Mathf.Deg2Rad;
		}
		m_pathPoint3 = m_pathPoint2 + new Vector2(Mathf.Cos(angle2), Mathf.Sin(angle2)) * m_pathLength;
	}

	protected bool IsOutOfBounds()
	{
		// Check whether we are entirely out of bounds.
		return !m_boundary.Contains(new Vector2(transform.position.x, transform.position.y));
	}
}
