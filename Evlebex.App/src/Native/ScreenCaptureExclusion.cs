using System.Windows;
using Windows.Win32;
using Evlebex.App.Hud;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Evlebex.App.Native;

/// <summary>
/// Window-level screen-capture exclusion for the window that renders the pairing
/// code.
/// </summary>
internal static class ScreenCaptureExclusion
{
    /// <summary>
    /// Sets whether the window is excluded from screen capture. Returns
    /// <see langword="true"/> when the window already has the wanted affinity or the
    /// native call succeeds, and <see langword="false"/> when the window has no handle
    /// yet or the call fails.
    /// </summary>
    internal static bool Apply(Window window, bool exclude)
    {
        // Without a handle nothing is applied, so callers must retry once the handle exists, as
        // the shell does on SourceInitialized.
        if (ForegroundWindow.HandleOf(window) is not { } handle)
        {
            return false;
        }

        WINDOW_DISPLAY_AFFINITY target = exclude
            ? WINDOW_DISPLAY_AFFINITY.WDA_EXCLUDEFROMCAPTURE
            : WINDOW_DISPLAY_AFFINITY.WDA_NONE;

        // The native call is skipped when the affinity already matches, since the shell reapplies
        // this on every first-run property change.
        if (PInvoke.GetWindowDisplayAffinity(handle, out uint current) && current == (uint)target)
        {
            return true;
        }

        return PInvoke.SetWindowDisplayAffinity(handle, target);
    }

    internal static bool IsExcluded(Window window)
    {
        // A window without a handle, or one whose affinity cannot be read, reports not excluded.
        if (ForegroundWindow.HandleOf(window) is { } handle
            && PInvoke.GetWindowDisplayAffinity(handle, out uint current))
        {
            return current == (uint)WINDOW_DISPLAY_AFFINITY.WDA_EXCLUDEFROMCAPTURE;
        }

        return false;
    }
}
