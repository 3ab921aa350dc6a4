/*
 * Shows a row of gems whose count is the number of true state booleans plus the sum of the state
 * ints, updating whenever any of them changes. Decreases hide gems at once. Increases run one
 * AddGem coroutine per new gem, and each plays an appear effect and particles before showing its
 * gem. m_gemCountVar stores the count already shown and is raised as each coroutine starts.
 */
using UnityEngine;
using System.Collections;

public class Wheelometer : MonoBehaviour, IStateListener
{
    public StateBool[] m_bools;
    public StateInt[] m_ints;
    public SpriteAnimation m_appearEffectPrefab;
    public Sprite[] m_gems;
    public ParticleEmitter m_emitterSmall;
    public ParticleEmitter m_emitterLarge;

    public StateInt m_gemCountVar;
    protected bool m_started;

    public AudioClip m_gemAddSFX;

    /// <summary>
    /// When the count is equal or lower, it is written and visibility refreshes immediately. For
    /// example, going from 2 to 5 starts three AddGem coroutines instead.
    /// </summary>
    public void UpdateDisplay(int newCount)
    {
       
        if (newCount <= m_gemCountVar.Value)
        {
            m_gemCountVar.Value = newCount;
            RefreshGemVisibility();
        }
        else
        {
            for (int i = m_gemCountVar.Value; i < newCount; ++i)
            {
                StartCoroutine(AddGem());
            }
        }
    }

    public void OnStateChange()
    {
        int newCount = System.Array.FindAll(m_bools, (StateBool sb)=>sb.Value).Length;

        foreach (StateInt i in m_ints)
        {
            newCount += i.Value;
        }

        UpdateDisplay(newCount);
    }

    // Use this for initialization
    protected void Start()
    {
        foreach (StateBool b in m_bools)
        {
            StateManager.Subscribe(b, this);
        }

        foreach (StateInt i in m_ints)
        {
            StateManager.Subscribe(i, this);
        }

        // Shows the stored count right away, before OnStateChange animates any new gems.
        RefreshGemVisibility();
        OnStateChange();
        m_started = true;
    }
    /// <summary>
    /// Only resubscribes on re-enable and does not recount, so changes made while disabled appear
    /// at the next state change.
    /// </summary>
    protected void OnEnable()
    {
        if (!m_started) return;
        foreach (StateBool b in m_bools)
        {
            StateManager.Subscribe(b, this);
        }

        foreach (StateInt i in m_ints)
        {
            StateManager.Subscribe(i, this);
        }
    }
    protected void OnDisable()
    {
        foreach (StateBool b in m_bools)
        {
            StateManager.Unsubscribe(b, this);
        }

        foreach (StateInt i in m_ints)
        {
            StateManager.Unsubscribe(i, this);
        }
    }

    protected void RefreshGemVisibility()
    {
        for (int i = 0; i < m_gemCountVar.Value; ++i)
        {
            m_gems[i].renderer.enabled = true;
        }
        for (int i = m_gemCountVar.Value; i < m_gems.Length; ++i)
        {
            m_gems[i].renderer.enabled = false;
        }
    }

    protected IEnumerator AddGem()
    {
        // The slot index is taken and the count raised in the same step, so coroutines started
        // together get consecutive slots. Starting from 2, they get 2, 3 and 4.
        int newGem = m_gemCountVar.Value;

        m_gemCountVar.Value++;

        // Waits while the object's own animation is playing.
        while (animation.isPlaying)
        {
            yield return 0;
        }

        AudioManager.PlaySFX(m_gemAddSFX);

        SpriteAnimation appearAnim = (SpriteAnimation)Instantiate(m_appearEffectPrefab, m_gems[newGem].transform.position, Quaternion.identity);

        // Slots other than those IsLargeGem lists get the appear effect at half scale.
        if (!IsLargeGem(newGem))
        {
            appearAnim.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
        }

        yield return new WaitForSeconds(appearAnim.Duration);
        Destroy(appearAnim.gameObject);

        if (IsLargeGem(newGem))
        {
            // The emitter is placed 10 units in front of the gem along negative z.
            m_emitterLarge.transform.position = m_gems[newGem].transform.position - Vector3.forward * 10.0f;
            m_emitterLarge.Emit();
        }
        else
        {
            m_emitterSmall.transform.position = m_gems[newGem].transform.position - Vector3.forward * 10.0f;
            m_emitterSmall.Emit();
        }

        // If the count dropped below this slot while the animation ran, the gem stays hidden.
        m_gems[newGem].renderer.enabled = newGem < m_gemCountVar.Value;
    }

    protected bool IsLargeGem(int gemSlot)
    {
        return gemSlot == 3 || gemSlot == 8 || gemSlot == 17 || gemSlot == 20;
    }
}
