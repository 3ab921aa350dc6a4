/*
 * Runs the jade scroll through a single static instance. Open starts the open or close coroutine,
 * and NextPage and PrevPage move s_currentPage and start a page slide. Opening first places any
 * collected but unplaced jade pieces, then picks a page, unrolls the scroll heads and plays that
 * page's subtitle. m_jadePlacedCountVar bounds which pages can be reached. After each slide
 * m_mainPage and m_altPage are swapped, and each open or slide coroutine calls
 * SkippableLockout.Add at its start and Subtract near its end.
 */
using UnityEngine;
using System;
using System.Collections;

public class Scroll : MonoBehaviour
{
    /// <summary>
    /// Shared across the class; Open reads and sets it, and CloseScrollCoroutine checks it again
    /// after its wait.
    /// </summary>
    protected static bool s_visibility = false;
    protected static Scroll s_instance;
    /// <summary>
    /// Index of the shown page. It is kept between openings and clamped on the next open only if it
    /// exceeds the collected count.
    /// </summary>
    protected static int s_currentPage;

    /// <summary>
    /// Scene to load when the scroll closes; an empty value means the scroll closes without
    /// loading.
    /// </summary>
    public StateString m_ejectToVar;
    /// <summary>
    /// Number of jade pieces already set into the scroll, which also limits the reachable pages to
    /// 0 through this value minus 1.
    /// </summary>
    public StateInt m_jadePlacedCountVar;
    public StateBool[] m_jadeCollectedVars;

    public SpriteUV[] m_scrollPageUVs;
    public Sprite[] m_jadePieces;
    public Sprite m_mainPage;
    public Sprite m_altPage;
    public SubtitledAudio[] m_firstViewSubs;
    public SubtitledAudio[] m_laterViewSubs;
    public SubtitledAudio m_zeroJadeSub;
    public ParticleEmitter m_emitter;
    public Sprite m_leftHead; 
    public Sprite m_rightHead; 
    public Sprite m_jadePlacementGlow;

    public Vector3 m_leftHeadClosedPosition;
    public Vector3 m_leftHeadOpenPosition;
    public Vector3 m_rightHeadClosedPosition;
    public Vector3 m_rightHeadOpenPosition;

    public float m_scrollOpenTime;
    public float m_scrollPageTime;
	public AudioClip m_pageTurnSound;
    public AudioClip m_jadeAddedSFX;
    public AudioClip m_bgm;

    /// <summary>
    /// Page on which the water wheel sequence plays; leaving that page fades the water wheel sprite
    /// out.
    /// </summary>
    public int m_waterWheelPage;
    public Sprite m_waterWheelSprite;
    public SpriteUV m_waterWheelUV;
    public SpriteUV m_trigramUV;

    public Sprite m_leftButtonSprite;
    public Sprite m_rightButtonSprite;
    /// <summary>
    /// Cached in Start from the button sprites' initial UVs, so the buttons can fade back in after
    /// being cleared.
    /// </summary>
    protected SpriteUV m_leftButtonUV;
    protected SpriteUV m_rightButtonUV;

    public StateBool m_waterwheelSeenVar;

    /// <summary>
    /// Non-null while this scroll's music request is active; it stops a second request on reopen
    /// and is cleared on close.
    /// </summary>
    protected AudioRequest m_bgmRequest;

    // Accessors
    
    public static bool Open
    {
        get
        {
            return s_visibility;
        }
        // Only a change of state starts a coroutine: setting true while open, or false while
        // closed, does nothing.
        set
        {
            if (s_instance == null)
            {
                Debug.LogWarning("Trying to open/close scroll, but there's no instance yet.");
            }

            if (value && !s_visibility)
            {
                ShowScroll();
            }

            if (!value && s_visibility)
            {
                HideScroll();
            }
        }
    }

    public static string EjectToOnClose
    {
        get
        {
            if (s_instance == null)
            {
                Debug.LogWarning("Trying to get scroll ejection point, but no scroll instance yet.");
            }

            return s_instance.m_ejectToVar.Value;
        }
        set
        {
            if (s_instance == null)
            {
                Debug.LogWarning("Trying to set scroll ejection point, but no scroll instance yet.");
            }
            
            s_instance.m_ejectToVar.Value = value;
        }
    }

    /// <summary>
    /// Stops at the last placed page: with 3 pieces placed the pages are 0 to 2, so page 2 returns
    /// here, and with 0 placed every call returns.
    /// </summary>
    public static void NextPage()

    {
        if (s_currentPage >= s_instance.m_jadePlacedCountVar.Value - 1)
        {
            return;
        }

		AudioManager.PlaySFX(s_instance.m_pageTurnSound);

        if (s_currentPage == s_instance.m_waterWheelPage)
        {
            s_instance.m_waterWheelSprite.FadeToSpriteUV(null, 0.2f);
        }

        // The index moves before the slide starts, so ScrollRightCoroutine loads the new page into
        // m_altPage.
        s_currentPage++;
        ScrollRight();
    }

    public static void PrevPage()
    {
        // Page 0 is the first page, so going back stops there.
        if (s_currentPage <= 0)
        {
            return;
        }

		AudioManager.PlaySFX(s_instance.m_pageTurnSound);

        if (s_currentPage == s_instance.m_waterWheelPage)
        {
            s_instance.m_waterWheelSprite.FadeToSpriteUV(null, 0.2f);
        }

        s_currentPage--;
        ScrollLeft();
    }

    // Internal stuff
    protected static void HideScroll()
    {
        s_visibility = false;
        s_instance.StartCoroutine(s_instance.CloseScrollCoroutine());
    }

    protected static void ShowScroll()
    {
        s_visibility = true;

        // Activated before the coroutine starts because Start left the object inactive, and
        // coroutines only run on active objects.
        s_instance.gameObject.SetActiveRecursively(true);
        s_instance.StartCoroutine(s_instance.OpenScrollCoroutine());
    }

    protected static void ScrollLeft()
    {
        s_instance.StartCoroutine(s_instance.ScrollLeftCoroutine());
    }

    protected static void ScrollRight()
    {
        s_instance.StartCoroutine(s_instance.ScrollRightCoroutine());
    }

    protected IEnumerator OpenScrollCoroutine()
    {
        SkippableLockout.Add();

        if (m_bgmRequest == null)
        {
            m_bgmRequest = AudioManager.PlayBGM(m_bgm, 15);
        }

        m_leftButtonSprite.SetSpriteUV(null);
        m_rightButtonSprite.SetSpriteUV(null);

        // Counts the collected flags that are true. This can exceed the placed count, and the loop
        // below fills the gap.
        int jadeCount = Array.FindAll(m_jadeCollectedVars, delegate(StateBool sb) { return sb.Value; }).Length;

        // Shows only the pieces placed before this opening; new ones appear as they are placed.
        for (int i = 0; i < m_jadePieces.Length; i++)
        {
            m_jadePieces[i].renderer.enabled = (i < m_jadePlacedCountVar.Value);
        }

        // Both pages start with left border 1. The unroll loop then drives the main page's
        // borders, while the alt page keeps this value until a slide sets it.
        m_mainPage.m_leftBorder = 1;
        m_mainPage.SyncWithAtlas();
        m_altPage.m_leftBorder = 1;
        m_altPage.SyncWithAtlas();

        SetScrollHeads(0);

        bool newScrollPage = false;

        // Each PlaceNextJadePiece raises the placed count by one, so this loop runs once per
        // missing piece: 3 collected and 1 placed gives two placements.
        while (jadeCount > m_jadePlacedCountVar.Value)
        {
            yield return StartCoroutine(PlaceNextJadePiece());
            newScrollPage = true;
        }

        if (jadeCount == 0)
        {
            Subtitles.PlaySubtitle(m_zeroJadeSub);
        }
        else
        {
            int page;

            // After a placement the newest page is shown, for example page 2 for 3 pieces.
            // Otherwise the last viewed page is shown, clamped to the last collected page.
            if (newScrollPage)
            {
                page = jadeCount - 1;
            }
            else
            {
                page = s_currentPage;
                if (page > jadeCount - 1)
                {
                    page = jadeCount - 1;
                }
            }
            
            m_mainPage.SetSpriteUV(m_scrollPageUVs[page]);

            s_currentPage = page;
            
            // Unroll step: both borders shrink from 0.5 towards 0 as u rises, reaching 0.25 at u =
            // 0.5, while the heads move apart.
            float t = 0;
            while (t < m_scrollOpenTime)
            {
                // u runs from 0 towards 1; the open position is set after the loop.
                float u = t / m_scrollOpenTime;

                m_mainPage.m_leftBorder = 0.5f * (1f - u);
                m_mainPage.m_rightBorder = 0.5f * (1f - u);
                m_mainPage.SyncWithAtlas();

                SetScrollHeads(u);

                yield return 1;
                t += Time.deltaTime;
            }

            m_mainPage.m_leftBorder = m_mainPage.m_rightBorder = 0;
            m_mainPage.SyncWithAtlas();
            SetScrollHeads(1);

            // First-view subtitles play only for a page revealed by a placement during this
            // opening.
            if (newScrollPage)
            {
                Subtitles.PlaySubtitle(m_firstViewSubs[page]);
            }
            else
            {
                Subtitles.PlaySubtitle(m_laterViewSubs[page]);
            }

            if (page == m_waterWheelPage)
            {
                yield return StartCoroutine(ShowWaterwheel());
            }
        }

        // Released only after the unroll, the subtitle call and any water wheel sequence have
        // finished.
        SkippableLockout.Subtract();

        // Each page button fades in only where a neighbouring page exists.
        if (s_currentPage < s_instance.m_jadePlacedCountVar.Value - 1)
        {
            m_rightButtonSprite.FadeToSpriteUV(m_rightButtonUV, 0.6f);
        }
        
        if (s_currentPage > 0)
        {
            m_leftButtonSprite.FadeToSpriteUV(m_leftButtonUV, 0.6f);
        }
    }
    
    /// <summary>
    /// Animates the piece at index m_jadePlacedCountVar, so the placed count must stay below
    /// m_jadePieces.Length. Each call waits 3.7 seconds in total (1.2 plus 2.5).
    /// </summary>
    protected IEnumerator PlaceNextJadePiece()
    {
        Sprite jadeSprite = m_jadePieces[m_jadePlacedCountVar.Value];

        // The glow is set 5 units lower on z than the piece, and the emitter below is set 10 units
        // lower.
        m_jadePlacementGlow.transform.position = jadeSprite.transform.position - Vector3.forward * 5;

		AudioManager.PlaySFX(m_jadeAddedSFX);

        m_jadePlacementGlow.GetComponent<SpriteAnimation>().Play();

        yield return new WaitForSeconds(1.2f);

        m_jadePlacementGlow.GetComponent<SpriteAnimation>().Stop();

        m_emitter.transform.position = jadeSprite.transform.position - Vector3.forward * 10;
        m_emitter.Emit();

        jadeSprite.renderer.enabled = true;
        // Incremented only after the piece is shown, so the next call animates the following
        // piece.
        m_jadePlacedCountVar.Value++;

        yield return new WaitForSeconds(2.5f);
    }

    protected IEnumerator CloseScrollCoroutine()
    {
        // Music is cancelled first, so it stops even when a scene load follows.
        if (m_bgmRequest != null)
        {
            AudioManager.CancelBGM(m_bgmRequest);
            m_bgmRequest = null;
        }

        if (s_currentPage == m_waterWheelPage)
        {
            m_waterWheelSprite.SetSpriteUV(null);
        }

        // only load scene if exit grants one.
        if (EjectToOnClose != string.Empty)
        {
            // The target is copied and then cleared before loading, so a later close does not load
            // the same scene again.
            string load = EjectToOnClose;

            EjectToOnClose = string.Empty;
            // Waits for the duration that LoadSceneThroughWhite returns before deciding whether to
            // deactivate.
            yield return new WaitForSeconds(SceneLoader.LoadSceneThroughWhite(load));
        }

        // A scroll opened again during the wait stays open.
        if (!s_visibility)
            s_instance.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// u = 0 places both heads at their closed positions and u = 1 at their open ones; values in
    /// between interpolate linearly.
    /// </summary>
    protected void SetScrollHeads(float u)
    {
        m_leftHead.transform.localPosition = Vector3.Lerp(m_leftHeadClosedPosition, m_leftHeadOpenPosition, u);
        m_rightHead.transform.localPosition = Vector3.Lerp(m_rightHeadClosedPosition, m_rightHeadOpenPosition, u);
    }

    // Boilerplate Unity stuff
    
    protected void Awake()
    {
        s_instance = this;
    }

    protected void Start()
    {
        // Captured before the object is deactivated and before any opening clears the button UVs.
        m_leftButtonUV = m_leftButtonSprite.GetSpriteUV();
        m_rightButtonUV = m_rightButtonSprite.GetSpriteUV();

        gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Slides in page s_currentPage, which PrevPage has already decremented, from the left.
    /// m_mainPage moves right with bias u while m_altPage follows at u - 1, and then the two are
    /// swapped.
    /// </summary>
    protected IEnumerator ScrollLeftCoroutine()
    {
        SkippableLockout.Add();
        m_altPage.SetSpriteUV(m_scrollPageUVs[s_currentPage]);

        // Reaching page 0 hides the left button at the start of the slide.
        if (s_currentPage == 0)
        {
            m_leftButtonSprite.FadeToSpriteUV(null, 0.6f);
        }
        
        float t = 0;
        while (t < m_scrollPageTime)
        {
            float u = t / m_scrollPageTime;
            SetSpriteBias(m_mainPage, u);
            SetSpriteBias(m_altPage, u - 1);
            yield return 1;
            t += Time.deltaTime;
        }

        SetSpriteBias(m_mainPage, 1);
        SetSpriteBias(m_altPage, 0);
        SwapSprites();

        Subtitles.PlaySubtitle(m_laterViewSubs[s_currentPage]);

        if (s_currentPage == s_instance.m_waterWheelPage)
        {
            yield return StartCoroutine(ShowWaterwheel());
        }

        if (s_currentPage < s_instance.m_jadePlacedCountVar.Value - 1)
        {
            m_rightButtonSprite.FadeToSpriteUV(m_rightButtonUV, 0.6f);
        }

        SkippableLockout.Subtract();
    }

    /// <summary>
    /// Mirrors ScrollLeftCoroutine: m_mainPage leaves to the left with bias -u, and m_altPage
    /// enters from the right at 1 - u.
    /// </summary>
    protected IEnumerator ScrollRightCoroutine()
    {
        SkippableLockout.Add();

        // Reaching the last placed page hides the right button before the slide.
        if (s_currentPage >= s_instance.m_jadePlacedCountVar.Value - 1)
        {
            m_rightButtonSprite.FadeToSpriteUV(null, 0.6f);
        }

        m_altPage.SetSpriteUV(m_scrollPageUVs[s_currentPage]);

        float t = 0;
        while (t < m_scrollPageTime)
        {
            float u = t / m_scrollPageTime;
            SetSpriteBias(m_mainPage, -u);
            SetSpriteBias(m_altPage, 1 - u);
            yield return 1;
            t += Time.deltaTime;
        }

        SetSpriteBias(m_mainPage, -1);
        SetSpriteBias(m_altPage, 0);
        SwapSprites();

        Subtitles.PlaySubtitle(m_laterViewSubs[s_currentPage]);

        if (s_currentPage == s_instance.m_waterWheelPage)
        {
            yield return StartCoroutine(ShowWaterwheel());
        }

        if (s_currentPage > 0)
        {
            m_leftButtonSprite.FadeToSpriteUV(m_leftButtonUV, 0.6f);
        }
        
        SkippableLockout.Subtract();
    }

    /// <summary>
    /// After the swap, m_mainPage names the page now on screen, and the next slide pushes that page
    /// out.
    /// </summary>
    protected void SwapSprites()
    {
        Sprite swap = m_mainPage;
        m_mainPage = m_altPage;
        m_altPage = swap;
    }

    /// <summary>
    /// Positive u crops the right border and shifts the sprite right; negative u crops the left
    /// border and shifts it left. With a UV width of 100, u = 0.25 gives right border 0.25 and x =
    /// 25, and u = -0.25 gives left border 0.25 and x = -25. Only x is set, and it is set
    /// absolutely.
    /// </summary>
    protected void SetSpriteBias(Sprite sprite, float u)
    {
        sprite.m_rightBorder = Mathf.Clamp01(u);
        sprite.m_leftBorder = Mathf.Clamp01(-u);
        Vector3 position = sprite.transform.position;
        position.x = u * sprite.GetSpriteUV().size.x;
        sprite.transform.position = position;
        sprite.SyncWithAtlas();
    }

    /// <summary>
    /// On the first viewing (m_waterwheelSeenVar false) it waits 4 seconds, fades in the water
    /// wheel, waits 1 second, then fades to the trigram. Later viewings wait 0.5 seconds and fade
    /// straight to the trigram.
    /// </summary>
    protected IEnumerator ShowWaterwheel()
    {
        if (m_waterwheelSeenVar.Value)
        {
            yield return new WaitForSeconds(0.5f);
            yield return m_waterWheelSprite.FadeToSpriteUV(m_trigramUV, 0.5f);
        }
        else
        {
            // Set before the waits, so an interrupted first viewing still counts as seen.
            m_waterwheelSeenVar.Value = true;

            yield return new WaitForSeconds(4f);
            yield return m_waterWheelSprite.FadeToSpriteUV(m_waterWheelUV, 1f);
            yield return new WaitForSeconds(1f);
            yield return m_waterWheelSprite.FadeToSpriteUV(m_trigramUV, 1f);
        }
    }
}
