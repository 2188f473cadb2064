/*
 * Watches the screen size and raises EventScreenSizeChanged when its width or height changes.
 */
using UnityEngine;

public class ScreenManager : SingletonMonoBehaviour<ScreenManager>
{
    public delegate void ScreenSizeChangedDelegate();

    public event ScreenSizeChangedDelegate EventScreenSizeChanged;

    private int width;
    private int height;

    /// <summary>
    /// Records the starting size so that the first Update fires only if the size has changed since
    /// Awake.
    /// </summary>
    private void Awake()
    {
        width = Screen.width;
        height = Screen.height;
    }

    private void Update()
    {
        if (Screen.width == width && Screen.height == height)
        {
            return;
        }
        width = Screen.width;
        height = Screen.height;
        // The event is null when nothing is subscribed, so the check skips the call.
        if (EventScreenSizeChanged != null)
        {
            EventScreenSizeChanged();
        }
    }
}
