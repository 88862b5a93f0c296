/*
 * Turns full-screen mode on whenever the window is not full screen.
 */
using UnityEngine;

public class NativeInternaluart : Singleton<NativeInternaluart>
{
    public void FullScreenCheck()
    {
        if (Screen.fullScreen == false)
        {
            Screen.fullScreen = true;
        }
    }
}
