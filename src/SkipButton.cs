/*
 * Shows and hides the skip button, reports hovering on it through a static instance, and triggers
 * SkipManager on release. Hiding clears the sprite and moves the object to IgnoreRaycast. Showing
 * restores the sprite UV captured in Awake and the Default layer, fading when the object is active
 * and setting instantly when it is not.
 */
using UnityEngine;

public class SkipButton : MonoBehaviour
{
    // Statics and accessors

    public static SkipButton m_instance;

    public float m_fadeTime;

    protected bool m_enabled = false;
    public static void Show()
    {
        m_instance.InstanceShow();
    }

    public static void Hide()
    {
        m_instance.InstanceHide();
    }

    public static bool IsHovered()
    {
        return HybridInput.LastHovered == m_instance.gameObject;
    }

    // Event handling

    public void OnInputUp()
    {
        SkipManager.TriggerSkip();
    }

    // Unity events
    protected SpriteUV m_spriteUV;
    /// <summary>
    /// The UV must be captured before the Hide call below clears it, and the button starts out
    /// hidden.
    /// </summary>
    protected void Awake()
    {
        m_instance = this;
        m_spriteUV = GetComponent<Sprite>().m_spriteUV;

        Hide();
    }

    protected void InstanceShow()
    {
        Layer.SetLayerRecursive(gameObject, Layer.Default);
        m_enabled = true;
        
        Sprite self = GetComponent<Sprite>();

        if (gameObject.active)
        {
            self.FadeToSpriteUV(m_spriteUV, m_fadeTime);
        }
        else
        {
            self.SetSpriteUV(m_spriteUV);
        }
    }

    protected void InstanceHide()
    {
        // IgnoreRaycast takes the button out of input while hidden; Show restores Default.
        Layer.SetLayerRecursive(gameObject, Layer.IgnoreRaycast);
        m_enabled = false;
        
        Sprite self = GetComponent<Sprite>();

        if (gameObject.active)
        {
            self.FadeToSpriteUV(null, m_fadeTime);
        }
        else
        {
            self.SetSpriteUV(null);
        }
    }
}
