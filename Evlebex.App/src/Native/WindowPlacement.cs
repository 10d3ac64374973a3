using System.Windows;
using System.Windows.Interop;
using Evlebex.App.Tray;
using Windows.Win32;
using Evlebex.App.Hud;
using Windows.Win32.Foundation;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Evlebex.App.Native;

/// <summary>
/// Placing windows in device pixels. WPF positions windows in device-independent
/// units, which land in the wrong place on anything but a 100% display.
/// </summary>
internal static class WindowPlacement
{
    /// <summary>
    /// Centres a window, topmost and without activating it, over a monitor's work
    /// area. Creates the window's native handle if it has none yet.
    /// </summary>
    internal static void CenterOn(Window window, MonitorInfo monitor)
    {
        // EnsureHandle lets the window be placed before it is ever shown.
        nint windowHandle = new WindowInteropHelper(window).EnsureHandle();

        // Measure the content so the height matches what it will render at.
        double heightDip = window.Height;
        if (window.Content is FrameworkElement content)
        {
            // Measured at the fixed width with unbounded height, so wrapped text sets the height,
            // not the declared Height.
            content.Measure(new System.Windows.Size(window.Width, double.PositiveInfinity));
            heightDip = content.DesiredSize.Height;
        }

        int width = (int)Math.Round(window.Width * monitor.Scale);
        int height = (int)Math.Round(heightDip * monitor.Scale);
        PixelRect work = monitor.WorkArea;
        // Centred in device pixels: a 1920-wide work area at Left 0 with a 400 DIP window at 1.5
        // scale gives width 600 and left 660.
        int left = work.Left + (work.Width - width) / 2;
        int top = work.Top + (work.Height - height) / 2;

        // HWND_TOPMOST with SWP_NOACTIVATE keeps the window above others without taking focus from
        // the app being typed into.
        PInvoke.SetWindowPos(new HWND(windowHandle), HWND.HWND_TOPMOST, left, top, width, height,
            SET_WINDOW_POS_FLAGS.SWP_NOACTIVATE);
    }
}
