/*
 * Drives the on-screen button that opens the scroll, through a static instance set in Awake.
 * Releasing a press on it opens the scroll. ScrollDance makes the button circle a target while
 * emitting particles, and StopScrollDance returns it to the position captured in Awake, either at
 * once or over about a second. CollectScrollItem flies a temporary sprite copy of a picked-up item
 * into the button while shrinking it. While dancing, the button sits on the ignore layer and takes
 * no input.
 */
using UnityEngine;
using System;
using System.Collections;

public class ScrollButton : MonoBehaviour
{
    protected static ScrollButton m_instance;
    public ParticleEmitter m_emitter;

    public StateBool m_visibleVar;

    public float m_danceSpeed;
    public float m_danceSize;

    /// <summary>
    /// Rest position captured in Awake. Every dance ends back here, and dancing keeps this z.
    /// </summary>
    protected Vector3 m_basePosition;

    /// <summary>
    /// True while a dance runs. Clearing it ends ScrollDanceCoroutine on its next frame and lets
    /// Update restore the input layer.
    /// </summary>
    protected bool m_dance;

    /// <summary>
    /// Fly-in speed of collected items, in world units per second.
    /// </summary>
    public float m_attractRate = 750;

    public AudioClip m_scrollItemAdded;

    public static Coroutine CollectScrollItem(Transform trans, SpriteUV spriteUV, SpriteMaterial material)
    {
		AudioManager.PlaySFX(m_instance.m_scrollItemAdded);
        return m_instance.StartCoroutine(m_instance._CollectScrollItem(trans, spriteUV, material));
    }

    public static Coroutine ScrollDance(Transform target)
    {
        return m_instance.StartCoroutine(m_instance.ScrollDanceCoroutine(target));
    }

    public static Coroutine StopScrollDance(bool animate)
    {
        // The emitter is optional.
        if(m_instance.m_emitter)
            m_instance.m_emitter.emit = false;
        m_instance.m_dance = false;
        
        // With animate false or an inactive object, the button snaps back to its layer and rest
        // position at once and returns null; OnDisable uses this path.
        if(animate && m_instance.gameObject.active)
        {
            return m_instance.StartCoroutine(m_instance.StopScrollDanceCoroutine());
        }
        else
        {
            Layer.SetLayerRecursive(m_instance.gameObject, Layer.GetDefault(m_instance.gameObject));
            m_instance.transform.position = m_instance.m_basePosition;
            return null;
        }
    }

    protected void Awake()
    {
        m_instance = this;
        m_basePosition = transform.position;

        renderer.enabled = m_visibleVar.Value;
    }

    protected void Update()
    {
        renderer.enabled = GameGUIManager.Visible && m_visibleVar.Value;
        // IgnoreRaycast takes the button out of input while hidden, non-interactive or dancing.
        gameObject.layer = (GameGUIManager.Interactive && m_visibleVar.Value && !m_dance) ? Layer.Default : Layer.IgnoreRaycast;
    }

    protected void OnInputUp()
    {
        Scroll.Open = true;
    }

    protected IEnumerator ScrollDanceCoroutine(Transform target)
    {
        m_dance = true;
        if(m_emitter)
            m_emitter.emit = true;

        Layer.SetLayerRecursive(gameObject, Layer.GetIgnore(gameObject));

        float decayRate = 1;
        // Ends when the target is destroyed or when StopScrollDance clears m_dance.
        while(target != null && m_dance)
        {
            Vector3 dancePos = target.position + GetDanceOffset();
            // Each frame closes the fraction deltaTime * decayRate of the gap to the dance point.
            // At 60 fps that is about 1.7% at first, and since decayRate grows by 0.25 per second
            // it is about 3.3% after 4 seconds. Clamp01 stops a long frame from overshooting.
            Vector3 pos = transform.position * Mathf.Clamp01(1 - Time.deltaTime * decayRate) + dancePos * Mathf.Clamp01(Time.deltaTime * decayRate);
            pos.z = m_basePosition.z;
            transform.position = pos;

            decayRate += Time.deltaTime * 0.25f;
            yield return 1;
        }
    }

    protected IEnumerator StopScrollDanceCoroutine()
    {
        Vector3 startPosition = transform.position;

        float lerp = 0;
        // Takes about one second whatever the distance, because lerp rises by deltaTime.
        while(lerp <= 1)
        {
            transform.position = Vector3.Lerp(startPosition, m_basePosition, lerp);
            yield return 1;
            lerp += Time.deltaTime;
        }

        transform.position = m_basePosition;
        Layer.SetLayerRecursive(gameObject, Layer.GetDefault(gameObject));
    }

    protected void OnDisable()
    {
        StopScrollDance(false);
    }

    /// <summary>
    /// Gives a point circling at m_danceSpeed whose radius swings between -m_danceSize and
    /// m_danceSize at 2.2 times that rate, passing through the target's position.
    /// </summary>
    protected Vector3 GetDanceOffset()
    {
        return new Vector3(Mathf.Cos(Time.time * m_danceSpeed), Mathf.Sin(Time.time * m_danceSpeed), 0)
            * m_danceSize
            * Mathf.Sin(Time.time * 2.2f * m_danceSpeed);
    }

    protected IEnumerator _CollectScrollItem(Transform trans, SpriteUV spriteUV, SpriteMaterial material)
    {
        if(trans == null)
        {
            Debug.LogWarning("Can't animate acquisition without transform.");
            yield break;
        }

        // The new Sprite object copies the item's material, UV and transform; trans is read only
        // here, so the flight does not depend on it afterwards.
        GameObject actor = new GameObject("Scroll Pickup Actor", new Type[]{ typeof(Sprite) });
        Sprite sprite = actor.GetComponent<Sprite>();
        sprite.SpriteMaterial = material;
        sprite.SetSpriteUV(spriteUV);
        sprite.transform.position = trans.position;
        sprite.transform.localScale = trans.localScale;
        sprite.transform.eulerAngles = trans.eulerAngles;

        Vector3 startScale = actor.transform.localScale;
        Vector3 endScale = startScale * 0.25f;

        Vector3 start = actor.transform.position;
        // The flight starts 20 units below the button on z.
        start.z = transform.position.z - 20;

        float distance = (start - transform.position).magnitude;
        // Duration scales with distance: 1500 units at the default rate of 750 takes 2 seconds.
        float duration = distance / m_attractRate;

        for(float time = 0; time < duration; time += Time.deltaTime)
        {
            // Stops early if the actor was destroyed elsewhere.
            if(!actor)
                break;

            float u = time / duration;
            // The button's current position is read each frame, so the sprite follows the button
            // if it moves; SmoothStep eases the start and end.
            actor.transform.position = Vector3.Lerp(start, transform.position, Mathf.SmoothStep(0, 1, u));
            actor.transform.localScale = Vector3.Lerp(startScale, endScale, Mathf.SmoothStep(0, 1, u));
            yield return 1;
        }

        if(actor)
            Destroy(actor);
    }
}
