/*
 * Shows a localised object name on a TextMesh with the count of copies still to find, and fades
 * the text once none remain.
 */
using System;
using UnityEngine;

[AddComponentMenu("Hidden Object Scenes/HiddenObjectLabel")]
[RequireComponent(typeof(TextMesh))]
public class HiddenObjectLabel : MonoBehaviour {
    /// <summary>
    /// Shared by every label and built once, from the first caller's material with its alpha
    /// halved.
    /// </summary>
    protected static Material m_fadedFontMaterial;
    protected Material FadedFontMaterial {
        get {
            if(!m_fadedFontMaterial) {
                m_fadedFontMaterial = new Material(renderer.material);
                Color fadedColor = m_fadedFontMaterial.color;
                fadedColor.a *= 0.5f;
                m_fadedFontMaterial.color = fadedColor;
            }

            return m_fadedFontMaterial;
        }
    }

    protected int m_currentCount;
    protected int m_totalCount;
    protected string m_name = string.Empty;
    public string Name {
        get {
            return m_name;
        }
    }

    /// <summary>
    /// Each Add raises both counts to the new total; the last name given is the one shown.
    /// </summary>
    public void Add(string newName) {
        m_name = newName;
        m_currentCount = ++m_totalCount;
    }

    public void Remove() {
        --m_currentCount;
    }

    public void Clear() {
        m_name = string.Empty;
        m_currentCount = 0;
        m_totalCount = 0;
    }

    /// <summary>
    /// Returns true when nothing remains. After three Adds and one Remove the text reads 'name x 2'
    /// and false is returned. At zero it reads 'name x 3', is faded, and returns true. A single
    /// copy shows no count.
    /// </summary>
    public bool UpdateName()
    {
        string currentName = string.Empty;
        if (m_name != string.Empty)
        {
            currentName = LocalText.Get(m_name);
        }

        // If there are none here...
        if ( m_currentCount == 0 ) {
            // Then there's only one option
            GetComponent<TextMesh>().text = currentName + (m_totalCount > 1 ? " x " + m_totalCount : string.Empty);

            // And it won't be found, so we fade it
            renderer.material = FadedFontMaterial;

            return true;
        }
        else
        {
            // Otherwise, we only support adding one at a time
            GetComponent<TextMesh>().text = currentName + (m_totalCount > 1 ? " x " + m_currentCount : string.Empty);
            return false;
        }
    }
}
