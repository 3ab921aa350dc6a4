/*
 * Turns the scroll one page: a negative m_pageTurn goes back, while zero or positive goes forward,
 * and the size of the value is ignored.
 */
using UnityEngine;

public class ScrollPageButton : MonoBehaviour
{
    public int m_pageTurn;

    public void OnInputUp(Vector2 position)
    {
        if (m_pageTurn < 0)
        {
            Scroll.PrevPage();
        }
        else
        {
            Scroll.NextPage();
        }
    }
}
