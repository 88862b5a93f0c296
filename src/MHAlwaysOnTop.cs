using System;
using System.Runtime.InteropServices;

/// <summary>
/// Keeps the game window above other programs; only the Windows player has a window to raise.
/// </summary>
public class MHAlwaysOnTop : SingletonA<MHAlwaysOnTop>
{
#if UNITY_STANDALONE_WIN
    static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
    const uint SWP_NOSIZE = 0x0001;
    const uint SWP_NOMOVE = 0x0002;

    [DllImport("user32.dll")]
    static extern IntPtr GetActiveWindow();

    [DllImport("user32.dll")]
    static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);
#endif

    MHAlwaysOnTop()
    {

    }

    public void BringWindowToTop()
    {
#if UNITY_STANDALONE_WIN
        SetWindowPos(GetActiveWindow(), HWND_TOPMOST, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE);
#endif
    }
}
