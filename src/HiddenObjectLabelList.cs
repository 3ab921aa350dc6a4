using System;
using UnityEngine;

/// <summary>
/// Labels and strikeouts are set in the inspector; callers must not replace entries.
/// </summary>
[AddComponentMenu("Hidden Object Scenes/Label List")]
public class HiddenObjectLabelList : MonoBehaviour {

    [SerializeField]
    private HiddenObjectLabel[] m_labels;

    /// <summary>
    /// Through C# properties we lend read-only access to these labels
    /// </summary>
    public HiddenObjectLabel[] Labels {
        get {
            return m_labels;
        }
    }

    [SerializeField]
    private Sprite[] m_strikeouts;

    /// <summary>
    /// Through C# properties we lend read-only access to these strikeout sprites
    /// </summary>
    public Sprite[] Strikeouts {
        get {
            return m_strikeouts;
        }
    }
}
