/*
 * Penalises clicks on empty background. Each click adds heat that drains over time. Once heat
 * passes a threshold, the absorber moves 1000 units along -z for a set time, and a substitute
 * cursor sprite replaces the system cursor.
 */
using UnityEngine;

/// <summary>
/// Provides a penalty for clicking away from objects, otherwise every pixel on a level
/// would be clickable.
/// </summary>
[AddComponentMenu("Hidden Object Scenes/HiddenObjectClickAbsorber")]
public class HiddenObjectClickAbsorber : MonoBehaviour {
    public ParticleEmitter emitter;
    public Sprite clickypantsCursor;

    public float m_heatPerClick = 0.5f;
    public float m_heatLossRate = 0.3f;
    public float m_blockHeat = 1.0f;
    public float m_blockLength = 4.0f;

    protected float m_currentHeat;

    protected float m_startedBlocking = float.MinValue;
    protected bool m_blocking = false;

    public void OnInputDown(Vector2 position) {
        if(!m_blocking) {
            // With the defaults, heat rises 0.5 per click and must exceed 1.0. Two quick clicks
            // reach exactly 1.0, and a third starts the block. Clicks during a block add nothing.
            m_currentHeat += m_heatPerClick;
            if(m_currentHeat > m_blockHeat) {
                m_blocking = true;
                m_startedBlocking = Time.time;

                // Goodbye...
                transform.Translate(0, 0, -1000f);

                MissEffect(position);
            }
        }
    }

    protected void MissEffect(Vector2 position) {
        Vector3 posThreeD = position;
        posThreeD.z = -1000;
        emitter.transform.position = posThreeD;
        emitter.Emit();
    }

    protected void Update() {
        if(m_blocking) {
            clickypantsCursor.renderer.enabled = true;
            Screen.showCursor = false;
            // When the block ends, heat restarts from zero and the absorber returns to its earlier
            // depth.
            if(Time.time > m_startedBlocking + m_blockLength) {
                m_currentHeat = 0;
                m_blocking = false;
                
                // Welcome back...
                transform.Translate(0, 0, 1000f);
            }
        } else {
            Screen.showCursor = true;
            clickypantsCursor.renderer.enabled = false;
            m_currentHeat = Mathf.Max(m_currentHeat - m_heatLossRate * Time.deltaTime, 0);
        }
    }
}
