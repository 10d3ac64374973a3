using System.Windows;
using System.Windows.Interop;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Evlebex.App.Native;

/// <summary>
/// Bringing the Evlebex window forward. Windows decides whether a process may take
/// the foreground; <see cref="Window.Activate"/> alone is silently ignored when
/// another application owns it, which is exactly the tray-click case.
/// </summary>
internal static class ForegroundWindow
{
    /// <summary>The window's handle, or <see langword="null"/> when it has none yet.</summary>
    internal static HWND? HandleOf(Window window)
    {
        nint handle = new WindowInteropHelper(window).Handle;
        // A window that has never been shown has no handle yet, which reads as zero.
        return handle == nint.Zero ? null : new HWND(handle);
    }

    internal static bool IsForeground(Window window)
    {
        return HandleOf(window) is { } handle && PInvoke.GetForegroundWindow() == handle;
    }

    /// <summary>
    /// Brings the window to the front and reports whether it worked.
    /// <para>
    /// When plain activation fails, the foreground thread's input state is borrowed
    /// for one forced retry and released right after. If that also fails, the window
    /// is flashed in the taskbar.
    /// </para>
    /// </summary>
    internal static bool Bring(Window window)
    {
        if (!window.IsVisible)
        {
            // Shown and restored first because activation has no effect on a hidden or minimized
            // window.
            window.Show();
        }
        if (window.WindowState == WindowState.Minimized)
        {
            window.WindowState = WindowState.Normal;
        }

        window.Activate();
        if (IsForeground(window))
        {
            return true;
        }

        if (HandleOf(window) is not { } handle)
        {
            return false;
        }

        uint foregroundThread = PInvoke.GetWindowThreadProcessId(PInvoke.GetForegroundWindow(), out _);
        uint windowThread = PInvoke.GetWindowThreadProcessId(handle, out _);
        // Attaching is skipped when there is no foreground thread or it is already the window's
        // own thread.
        bool attached = foregroundThread != 0
            && foregroundThread != windowThread
            && PInvoke.AttachThreadInput(foregroundThread, windowThread, true);
        try
        {
            PInvoke.SetForegroundWindow(handle);
        }
        finally
        {
            if (attached)
            {
                // Detached in finally so the borrowed input state never stays shared if
                // SetForegroundWindow throws.
                PInvoke.AttachThreadInput(foregroundThread, windowThread, false);
            }
        }

        if (IsForeground(window))
        {
            return true;
        }

        Flash(handle);
        return false;
    }

    internal static unsafe void Flash(HWND handle)
    {
        FLASHWINFO flash = new()
        {
            cbSize = (uint)sizeof(FLASHWINFO),
            hwnd = handle,
            dwFlags = FLASHWINFO_FLAGS.FLASHW_ALL | FLASHWINFO_FLAGS.FLASHW_TIMERNOFG,
            uCount = 0,
            dwTimeout = 0
        };
        PInvoke.FlashWindowEx(in flash);
    }
}
