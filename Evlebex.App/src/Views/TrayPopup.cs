using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Evlebex.App.Native;
using Evlebex.App.Tray;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Evlebex.App.Views;

/// <summary>
/// What the tray flyout and the tray menu share: kept out of Alt+Tab, and shown beside the tray
/// icon against the taskbar's edge, placed in device pixels of the icon's monitor.
/// </summary>
internal static class TrayPopup
{
    /// <summary>Marks the window as a tool window, so Alt+Tab does not list it.</summary>
    internal static void HideFromAltTab(Window window)
    {
        var handle = new HWND(new WindowInteropHelper(window).Handle);
        var style = PInvoke.GetWindowLongPtr(handle, WINDOW_LONG_PTR_INDEX.GWL_EXSTYLE);
        PInvoke.SetWindowLongPtr(handle, WINDOW_LONG_PTR_INDEX.GWL_EXSTYLE, style | (nint)WINDOW_EX_STYLE.WS_EX_TOOLWINDOW);
    }

    /// <summary>
    /// Shows the window beside <paramref name="anchor"/>, topmost and active; from the keyboard,
    /// focus goes to its first control.
    /// </summary>
    internal static void ShowNear(Window window, PixelRect anchor, bool keyboard)
    {
        var monitor = Monitors.Of(anchor);
        var handle = new WindowInteropHelper(window).EnsureHandle();
        // Shown first (off screen, where the XAML puts it) so the content has a laid-out size to
        // place.
        window.Show();
        window.UpdateLayout();
        var width = (int)Math.Round(window.ActualWidth * monitor.Scale);
        var height = (int)Math.Round(window.ActualHeight * monitor.Scale);
        var (left, top) = Place(monitor.WorkArea, anchor, Monitors.TaskbarEdge(), width, height);
        PInvoke.SetWindowPos(new HWND(handle), HWND.HWND_TOPMOST, left, top, width, height, SET_WINDOW_POS_FLAGS.SWP_SHOWWINDOW);
        window.Activate();
        if (keyboard)
        {
            window.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
        }
    }

    /// <summary>Against the taskbar's edge, centred on the anchor along it, kept inside the work area.</summary>
    private static (int Left, int Top) Place(PixelRect work, PixelRect anchor, TaskbarEdge edge, int width, int height)
    {
        var centerX = anchor.Left + (anchor.Width / 2);
        var centerY = anchor.Top + (anchor.Height / 2);
        var (left, top) = edge switch
        {
            TaskbarEdge.Left => (work.Left, centerY - (height / 2)),
            TaskbarEdge.Top => (centerX - (width / 2), work.Top),
            TaskbarEdge.Right => (work.Right - width, centerY - (height / 2)),
            _ => (centerX - (width / 2), work.Bottom - height),
        };
        return (Math.Clamp(left, work.Left, Math.Max(work.Left, work.Right - width)),
                Math.Clamp(top, work.Top, Math.Max(work.Top, work.Bottom - height)));
    }
}
