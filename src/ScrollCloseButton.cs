/*
 * Toggles the scroll through Scroll.Open: a press opens it when closed and closes it when open.
 */
using UnityEngine;

public class ScrollCloseButton : MonoBehaviour
{
    private void OnButtonPressed()
    {
        Scroll.Open = !Scroll.Open;
    }
}
